using System.Text.RegularExpressions;
using Model;

namespace BrariVan
{
  /// <summary>
  /// Support for cutting and handling portions of a string
  /// </summary>
  /// <remarks></remarks>
  public static class ModelFullPathHelper
  {
    /// <summary>
    /// Regular expression for index part
    /// </summary>
    /// <remarks></remarks>
    private const string k_FullPathWithoutArrayPattern = @"\[\]|\[\]\[\]$";
    /// <summary>
    /// Regular expressions for numbers in parentheses
    /// </summary>
    /// <remarks></remarks>
    private const string k_FullPathArrayPattern = @"\[\d+\]";
    /// <summary>
    /// element = 0
    /// </summary>
    /// <remarks></remarks>
    private const string k_FullPathElementZero = "[0]";

    /// <summary>
    /// Return the array pattern regular expression from the full path of the array variable (that is, the regular expression without the index)
    /// </summary>
    /// <param name="fullPathArray"></param>
    /// <returns></returns>
    /// <remarks>
    /// @inputs
    /// (ex.1)aaa.bbb[]
    /// 
    /// @returns
    /// (ex.1)aaa.bbb\[\d+\]
    /// </remarks>
    public static string GetFullPathArrayPattern(string fullPathArray)
    {
      if (string.IsNullOrEmpty(fullPathArray))
        return null;

      // Strips a trailing "[]" or "[][]" and adds a digit-index pattern: "a.b[]" gives
      // "a.b\[\d+\]". Only the first "[]" form is matched anywhere in the path.
      return Regex.Replace(fullPathArray, k_FullPathWithoutArrayPattern, string.Empty) + k_FullPathArrayPattern;
    }

    /// <summary>
    /// Return the array pattern regular expression with element=0.
    /// </summary>
    /// <param name="fullPathArray"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    public static string GetFullPathArrayZeroPattern(string fullPathArray)
    {
      if (string.IsNullOrEmpty(fullPathArray))
        return null;

      // Same stripping, but it adds a literal "[0]", giving a plain name rather than a pattern.
      return Regex.Replace(fullPathArray, k_FullPathWithoutArrayPattern, string.Empty) + k_FullPathElementZero;
    }

    /// <summary>
    /// Get a list of full-path variable names from a single-variable array setting.
    /// </summary>
    /// <param name="settingInfo">Setting Definition Information</param>
    /// <returns></returns>
    /// <remarks></remarks>
    public static string[] GetFullPathArrayVariableNames(SettingInfo settingInfo)
    {
      if (settingInfo == null)
        return null;

      var fullPathArrayVariableNames = new System.Collections.Generic.List<string>();
      // Only multi-dimensional settings are expanded; one dimension or none gives an empty array.
      var dimensionNums = Regex.Matches(settingInfo.Dimensions, @"\d+");
      if (dimensionNums.Count > 1)
      {
        int totalElement = 1;
        for (int i = 0; i < dimensionNums.Count; i++)
        {
          // Elements are numbered with one flat index: dimensions "3,4" give names [0] to [11],
          // not [i][j].
          totalElement *= int.Parse(dimensionNums[i].Value);
        }

        // All numeric indexes are removed from the name before the flat index is added.
        var fullPathArrayVariableName = Regex.Replace(settingInfo.Name, k_FullPathArrayPattern, string.Empty);
        for (int j = 0; j < totalElement; j++)
        {
          fullPathArrayVariableNames.Add(fullPathArrayVariableName + "[" + j.ToString() + "]");
        }
      }

      return fullPathArrayVariableNames.ToArray();
    }
  }
}
