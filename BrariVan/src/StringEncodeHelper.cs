/*
 * Converts strings to integer lists terminated by 0, with one integer per character, and converts
 * such lists back. Shift_JIS packs each character's bytes big-end-first into an int, and other
 * encodings use the UTF-16 code unit.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BrariVan
{
  /// <summary>
  /// 
  /// </summary>
  /// <remarks></remarks>
  public static class StringEncodeHelper
  {
    /// <summary>
    /// 
    /// </summary>
    /// <remarks></remarks>
    private const string k_encodingString = "Shift_JIS";
    /// <summary>
    /// 
    /// </summary>
    /// <remarks></remarks>
    private const string k_nullStringValue = "0";

    /// <summary>
    /// 
    /// </summary>
    /// <param name="stringValue"></param>
    /// <param name="encoding"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    public static List<int> StringToInt(string stringValue, Encoding encoding)
    {
      var returnValue = new List<int>();
      foreach (char crrChar in stringValue)
      {
        // Only an encoding equal to Shift_JIS gets byte packing; any other encoding stores the raw
        // char value.
        if (encoding == Encoding.GetEncoding(k_encodingString))
        {
          var byteValue = encoding.GetBytes(new char[] { crrChar });
          var byteBitValue = new byte[0];
          // The bytes are reversed before BitConverter reads them, which on a little-endian
          // machine puts the first byte highest. For example, bytes 0x82 0xA0 become 0x82A0, and
          // one byte 0x41 becomes 0x41.
          switch (byteValue.Length)
          {
            case 1:
              {
                byteBitValue = new byte[] { byteValue[0], 0, 0, 0 };
                break;
              }
            case 2:
              {
                byteBitValue = new byte[] { byteValue[1], byteValue[0], 0, 0 };
                break;
              }
            case 3:
              {
                byteBitValue = new byte[] { byteValue[2], byteValue[1], byteValue[0], 0 };
                break;
              }
            case 4:
              {
                byteBitValue = new byte[] { byteValue[3], byteValue[2], byteValue[1], byteValue[0] };
                break;
              }
          }
          var intValue = BitConverter.ToInt32(byteBitValue, 0);
          returnValue.Add(intValue);
        }
        else
        {
          var intValue = Convert.ToInt32(crrChar);
          returnValue.Add(intValue);
        }
      }
      // The trailing 0 marks the end; an empty string yields just [0].
      returnValue.Add(0);
      return returnValue;
    }
    /// <summary>
    /// 
    /// </summary>
    /// <param name="intValues"></param>
    /// <param name="encoding"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    public static string IntToString(List<int> intValues, Encoding encoding)
    {
      var sb = new StringBuilder();
      foreach (var intValue in intValues)
      {
        // Reading stops at the first 0, so anything after the terminator is ignored.
        if (intValue == 0)
        {
          break;
        }
        if (encoding == Encoding.GetEncoding(k_encodingString))
        {
          try
          {
            var byteValue = BitConverter.GetBytes(intValue);
            // This reverses the packing: 0x82A0 becomes bytes 00 00 82 A0, and TrimStart removes
            // the leading NUL characters after decoding.
            var byteBitValue = new byte[] { byteValue[3], byteValue[2], byteValue[1], byteValue[0] };
            sb.Append(encoding.GetString(byteBitValue).TrimStart('\0'));
          }
          catch
          {
            sb.Append(k_nullStringValue);
          }
        }
        else
        {
          try
          {
            // Convert.ToChar throws on negative values or values above 0xFFFF, and such values are
            // written as "0".
            var crrChar = Convert.ToChar(intValue);
            sb.Append(crrChar.ToString());
          }
          catch
          {
            sb.Append(k_nullStringValue);
          }
        }

      }
      return sb.ToString();
    }
  }
}
