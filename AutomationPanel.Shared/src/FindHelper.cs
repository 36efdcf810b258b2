/*
 * Finds case-insensitive occurrences of a channel name in text and replaces them. The channel
 * search keeps a hit only when the characters on both sides are not valid channel-name characters,
 * as judged by RDB.RDBIsCharValidForChanName, so a name embedded in a longer name is skipped. The
 * FindType overload uses that search except for text searches, which keep every hit. Both return
 * null when nothing is found, and their offsets feed ReplaceChanInLine.
 */
using System;
using System.Collections.Generic;

namespace Console.Shared
{
  public static class FindHelper
  {
    /// <summary>
    /// Find characters of the given string as a proper channel string.
    /// </summary>
    /// <returns>List of indices of found occurances.</returns>
    public static List<int> FindChanInLine(string FullText, string ChanName, int LineStart = 0, int LineEnd = -1)
    {
      if (string.IsNullOrEmpty(FullText))
        return null;

      List<int> Ret = null;
      if (LineEnd < 0)
      {
        LineEnd = FullText.Length - 1;

        // The loop below needs LineStart < LineEnd, so it would never search a one-character text.
        // This case handles that text directly and matches only when the whole text equals
        // ChanName.
        if (LineEnd == 0 && 1 == FullText.Length && StringComparer.InvariantCultureIgnoreCase.Compare(FullText, ChanName) == 0)
        {
          Ret = new List<int>() { 0 };
        }
      }

      while (LineStart < LineEnd)
      {
        int Found = FullText.IndexOf(ChanName, LineStart, LineEnd - LineStart + 1, StringComparison.InvariantCultureIgnoreCase);
        if (Found < 0)
          return Ret;

        bool PerfectMatch = false;
        if (Found == 0 || !RDB.RDBIsCharValidForChanName(FullText[Found - 1]))
        { // Exact match
          // A hit that ends exactly at LineEnd needs no right-hand check.
          if ((Found + ChanName.Length - 1 == LineEnd) || !RDB.RDBIsCharValidForChanName(FullText[Found + ChanName.Length]))
            PerfectMatch = true;
        } // if
        if (PerfectMatch)
        {
          if (Ret == null)
            Ret = new List<int>();
          Ret.Add(Found);
        }

        // Searching resumes after the whole hit, so overlapping occurrences are never reported.
        LineStart = Found + ChanName.Length;
      } // while

      return Ret;
    }

    /// <summary>
    /// Finds ChanName in FullText the way a search asks for: as plain text (Text, FindText) or
    /// as a proper channel string (every other kind).
    /// </summary>
    /// <returns>List of indices of found occurances.</returns>
    public static List<int> FindChanInLine(string FullText, string ChanName, PropertyManager.FindTypeEnum FindType, int LineStart = 0, int LineEnd = -1)
    {
      if (FindType != PropertyManager.FindTypeEnum.Text && FindType != PropertyManager.FindTypeEnum.FindText)
        return FindChanInLine(FullText, ChanName, LineStart, LineEnd);
      if (string.IsNullOrEmpty(FullText) || string.IsNullOrEmpty(ChanName))
        return null;
      if (LineEnd < 0)
        LineEnd = FullText.Length - 1;
      List<int> Ret = null;
      while (LineStart <= LineEnd - ChanName.Length + 1)
      {
        int Found = FullText.IndexOf(ChanName, LineStart, LineEnd - LineStart + 1, StringComparison.InvariantCultureIgnoreCase);
        if (Found < 0)
          break;
        if (Ret == null)
          Ret = new List<int>();
        Ret.Add(Found);
        LineStart = Found + ChanName.Length;
      }
      return Ret;
    }

    public static void ReplaceChanInLine(ref string FullText, string OldName, string NewName, List<int> Found, ref int Tweak)
    {
      Tweak = 0;
      for (int nInst = 0; nInst < Found.Count; nInst++)
      {
        // Each offset is shifted by the growth from earlier replacements and written back, so
        // Found ends up holding positions in the new text. Offsets must be ascending. Replacing
        // "A1" with "ABC1" at 0 and 5 leaves 0 and 7.
        int nIdx = (Found[nInst] += Tweak);

        FullText = FullText.Substring(0, nIdx) + NewName + FullText.Substring(nIdx + OldName.Length);
        Tweak += NewName.Length - OldName.Length;
      } // for
    }

    public static void ReplaceChanInLine(ref string FullText, string OldName, string NewName, List<int> Found)
    {
      int Tweak = 0;
      ReplaceChanInLine(ref FullText, OldName, NewName, Found, ref Tweak);
    }
  }
}
