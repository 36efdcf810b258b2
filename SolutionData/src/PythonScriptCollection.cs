using System;

namespace SolutionData
{
  public class PythonScriptCollection : SolutionFileCollection<Script>
  {
    public PythonScriptCollection()
      : base("PythonScripts", "*.py", "NewScript", false, true, false, false, true, -1, false, int.MaxValue)
    { }

    /// <summary>
    /// Only the first load marks scripts read-only, so a later reload does not change flags the
    /// user has set since.
    /// </summary>
    protected override void Load()
    {
      bool wasNotLoaded = !IsLoaded;
      base.Load();

      if (!wasNotLoaded) return;

      foreach (var script in _Items)
      {
        if (script != null && !Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures &&
            script.FilePath.Replace('/', '\\').IndexOf("\\user", StringComparison.CurrentCultureIgnoreCase) == -1)
        {
          script.ReadOnly = true;
        }
      }
    }

  }

}
