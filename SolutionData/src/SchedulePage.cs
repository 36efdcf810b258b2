/*
 * Models one page of a schedule: NOTE pages keep text lines, and grid pages keep a DataTable whose
 * columns run in step with the aryCols definitions. Column edits (add, delete, move) change
 * aryCols, gridData and the page definition text lines together. UpdatePageDefLines does the text
 * part and must run after aryCols is updated, because it rewrites the Columns= count from aryCols.
 * Find and ReplaceText search or rewrite note and cell text, and Find reports hits as
 * ScheduleFindItem entries that say where each hit lies. BatteryTestPageAdd is an undo item that
 * removes and restores the last row of a table.
 */
using Console.Shared;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace SolutionData
{
public class SchedulePage
{
  public object Editor { get; set; }
  public string PageType;
  public string PageName;
  /// <summary>
  /// Column definitions, indexed in step with gridData's columns; AddColumn, DeleteColumn and
  /// MoveColumn change both at the same index.
  /// </summary>
  public List<ScheduleColumn> aryCols = new List<ScheduleColumn>();
  public DataTable gridData;
  /// <summary>
  /// Text lines of a NOTE page; Find and ReplaceText use these instead of gridData on such pages.
  /// </summary>
  public List<string> aryNotesLines;
  /// <summary>
  /// Page definition text: one Columns= count line and one Column.N= line per column, with N
  /// 1-based; UpdatePageDefLines keeps them in step with aryCols.
  /// </summary>
  public List<string> aryPageDefLines = new List<string>();
  public int TabIndex;
  public bool bHasStepLabelCol;

  /// <summary>
  /// Builds a tab-joined snapshot of a cell and the cells after it: up to three more where they
  /// exist, and a fourth only if that column is EOSIGNORETIME. E.g. cells a,b,c,d,e, with the fifth
  /// column typed EOSIGNORETIME, give "a\tb\tc\td\te".
  /// </summary>
  public string GetStepConditionUndoString(int iRow, int iCol)
  {
    int numCols = aryCols.Count;
    string sXtraUndoVal = gridData.Rows[iRow].ItemArray[iCol] + "\t";
    if (iCol + 1 < numCols)
      sXtraUndoVal += gridData.Rows[iRow].ItemArray[iCol + 1] + "\t";
    if (iCol + 2 < numCols)
      sXtraUndoVal += gridData.Rows[iRow].ItemArray[iCol + 2] + "\t";
    if (iCol + 3 < numCols)
      sXtraUndoVal += gridData.Rows[iRow].ItemArray[iCol + 3] + "\t";
    if (iCol + 4 < numCols)
    {
      if (aryCols[iCol + 4].Type == ScheduleColType.EOSIGNORETIME)
        sXtraUndoVal += gridData.Rows[iRow].ItemArray[iCol + 4] + "\t";
    }
    // Drops the tab added after the last value.
    if (sXtraUndoVal.Length > 0 || sXtraUndoVal[sXtraUndoVal.Length - 1] == '\t')
    {
      sXtraUndoVal = sXtraUndoVal.Substring(0, sXtraUndoVal.Length - 1);
    }
    return sXtraUndoVal;
  }

  /// <summary>
  /// Joins the cell at iCol and the two after it with tabs; iCol + 2 must be a valid column.
  /// </summary>
  public string GetJumpUndoString(int iRow, int iCol)
  {
    return gridData.Rows[iRow].ItemArray[iCol] + "\t" + gridData.Rows[iRow].ItemArray[iCol + 1] + "\t" + gridData.Rows[iRow].ItemArray[iCol + 2];
  }

  /// <summary>
  /// Returns cells iColStart..iColEnd of a row joined with tabs. The row is clamped into range, and
  /// an empty table gives an empty string. A negative or reversed range selects the whole row, and
  /// iColEnd is cut to the last column; e.g. columns 2 to 4 give "c2\tc3\tc4".
  /// </summary>
  public string GetRowString(int iRow, int iColStart, int iColEnd)
  {
    string strRet = "";
    if (iRow < 0)
      iRow = 0;
    if (iRow >= gridData.Rows.Count)
      iRow = gridData.Rows.Count - 1;
    if (iRow < 0)
      return "";
    if (iColStart < 0 || iColEnd < 0 || iColEnd < iColStart)
    {
      iColStart = 0;
      // Row 0 gives the column count, which every row of a DataTable shares.
      iColEnd = gridData.Rows[0].ItemArray.Length - 1;
    }
    if (iColEnd > gridData.Rows[0].ItemArray.Length - 1)
      iColEnd = gridData.Rows[0].ItemArray.Length - 1;

    DataRow drNext = gridData.Rows[iRow];
    for (int iCol = iColStart; iCol < iColEnd; iCol++)
      strRet += drNext.ItemArray[iCol] + "\t";
    strRet += drNext.ItemArray[iColEnd];
    return strRet;
  }

  /// <summary>
  /// Returns the description of the first column whose channel equals strChan, or an empty string.
  /// </summary>
  public string GetColumnDescription(string strChan)
  {
    for (int i = 0; i < aryCols.Count; i++)
      if (aryCols[i].Channel == strChan)
        return aryCols[i].Description;
    return "";
  }

  /// <summary>
  /// Searches the page for every term in Params.SearchText. Each hit is either added to Found as a
  /// ScheduleFindItem or, when Params.IsReplacing, rewritten in place, with the number of replaced
  /// offsets added to Params.ReplaceCount.
  /// </summary>
  public void Find(
    Schedule Schedule,
    FindParams Params,
    List<FindItem> Found)
  {
    // NOTE pages report hits by 1-based line number and the first match offset in that line.
    if (PageType == SchedulePageType.NOTE)
    {
      for (int i = 0; i < aryNotesLines.Count; i++)
      {
        string strLine = aryNotesLines[i];
        foreach (string chan in Params.SearchText)
        {
          List<int> offsets = FindHelper.FindChanInLine(aryNotesLines[i], chan, Params.FindType);
          if (offsets != null && offsets.Count > 0)
          {
            if (Params.IsReplacing)
            {
              // The line is re-read from the list, so a later term works on text already changed
              // by an earlier one.
              string strCurLine = aryNotesLines[i];
              FindHelper.ReplaceChanInLine(ref strCurLine, chan, Params.ReplaceText, offsets);
              aryNotesLines[i] = strCurLine;
              Params.ReplaceCount += offsets.Count;
            }
            else
            {
              Found.Add(
                new ScheduleFindItem(Schedule, this, i + 1, offsets[0],
                chan.Length, strLine));
            }
          }
        }
      }
    }
    else if (PageType == SchedulePageType.FAILCONDITION)
    {
      // FAILCONDITION pages search every grid column and label a hit by the column caption instead
      // of a ScheduleColumn.
      int n = gridData.Columns.Count;
      foreach (DataRow row in gridData.Rows)
      {
        for (int i = 0; i < n; ++i)
        {
          string s = row.ItemArray[i].ToString();
          string col = "Column: " + gridData.Columns[i].Caption;
          foreach (string chan in Params.SearchText)
          {
            List<int> offsets = FindHelper.FindChanInLine(s, chan, Params.FindType);
            if (offsets != null && offsets.Count > 0)
            {
              if (Params.IsReplacing)
              {
                // s is updated by reference, so later terms in the loop search the replaced text.
                FindHelper.ReplaceChanInLine(ref s, chan, Params.ReplaceText, offsets);
                row.SetField<string>(i, s);
                Params.ReplaceCount += offsets.Count;
              }
              else
              {
                Found.Add(new ScheduleFindItem(Schedule, this, row, col, s));
              }
            }
          }
        }
      }
    }
    else
    {
      foreach (DataRow row in gridData.Rows)
      {
        // Only cells that have a matching column definition are searched.
        int nCols = Math.Min(row.ItemArray.Count(), aryCols.Count);
        for (int i = 0; i < nCols; ++i)
        {
          ScheduleColumn Col = aryCols[i];

          // An EOS column starts a group of up to five columns: the EOS column and its hidden
          // companions. The group is searched together and reported against the EOS column.
          if (ScheduleColType.EOS == Col.Type)
          {
            const int kEOSNumColumns = 5;
            for (int k = 0; k < kEOSNumColumns; ++k)
            {
              if (i + k >= row.ItemArray.Count())
                break;
              // A visible column before the group's fifth member ends the group early.
              if (k > 0 && !ScheduleColDef.IsHiddenEOSColumn(aryCols[i + k].Type))
              {
                // Combined with the step after the k loop, this leaves the next pass on the
                // visible column. E.g. k = 2 gives i - 3, then + 4, and the for loop's ++ lands on
                // i + 2.
                i += k - kEOSNumColumns;
                break;
              }

              string strValue = row.Field<string>(i + k);
              foreach (string chan in Params.SearchText)
              {
                List<int> offsets = FindHelper.FindChanInLine(strValue, chan, Params.FindType);
                if (offsets != null && offsets.Count > 0)
                {
                  if (Params.IsReplacing)
                  {
                    string strNew = strValue;
                    FindHelper.ReplaceChanInLine(ref strNew, chan, Params.ReplaceText, offsets);
                    row.SetField<string>(i + k, strNew);
                    // Later search terms run on the replaced value.
                    strValue = strNew;
                    Params.ReplaceCount += offsets.Count;
                  }
                  else
                  {
                    Found.Add(new ScheduleFindItem(Schedule, this, row, Col, strValue));
                    // Stops checking further terms for this cell, so one cell gives at most one
                    // hit.
                    break;
                  }
                }
              }
            }
            i += kEOSNumColumns - 1; // subtract 1, because after the if loop is finished, the for loop adds 1 more to i
          }
          else
          {
            string strValue = row.Field<string>(i);
            foreach (string chan in Params.SearchText)
            {
              List<int> offsets = FindHelper.FindChanInLine(strValue, chan, Params.FindType);
              if (offsets != null && offsets.Count > 0)
              {
                if (Params.IsReplacing)
                {
                  string strNew = strValue;
                  FindHelper.ReplaceChanInLine(ref strNew, chan, Params.ReplaceText, offsets);
                  row.SetField<string>(i, strNew);
                  strValue = strNew;
                  Params.ReplaceCount += offsets.Count;
                }
                else
                {
                  Found.Add(new ScheduleFindItem(Schedule, this, row, Col, strValue));
                }
              }
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Replaces strOld with strNew in every note line or every grid cell, as
  /// StepConditionHelper.ReplaceStringText decides, and returns whether anything changed. Cells are
  /// read through ToString and written back as strings.
  /// </summary>
  public bool ReplaceText(string strOld, string strNew)
  {
    bool bChanged = false;
    bool bReplaceFound;
    if (PageType == SchedulePageType.NOTE)
    {
      for (int i = 0; i < aryNotesLines.Count; i++)
      {
        string strLine = StepConditionHelper.ReplaceStringText(
          aryNotesLines[i], strOld, strNew,
          out bReplaceFound
          );
        if (bReplaceFound)
        {
          aryNotesLines[i] = strLine;
          bChanged = true;
        }
      }
    }
    else
    {
      for (int iRow = 0; iRow < gridData.Rows.Count; iRow++)
      {
        int numCols = gridData.Rows[iRow].ItemArray.Length;
        for (int iCol = 0; iCol < numCols; iCol++)
        {
          string strLine = StepConditionHelper.ReplaceStringText(
            gridData.Rows[iRow].ItemArray[iCol].ToString(),
            strOld, strNew, out bReplaceFound);
          if (bReplaceFound)
          {
            gridData.Rows[iRow][iCol] = strLine;
            bChanged = true;
          }
        }
      }
    }
    return bChanged;
  }

  /// <summary>
  /// Overwrites column iCol's definition from the 13-field layout that GetColumnDefItems produces.
  /// Boolean fields must parse with Convert.ToBoolean (e.g. "True") and the width with
  /// Convert.ToInt32, or a FormatException is thrown.
  /// </summary>
  public void SetColumn(string[] aryFields, int iCol)
  {
    ScheduleColumn sc = aryCols[iCol];
    sc.Channel = aryFields[0];
    sc.Type = aryFields[1];
    sc.bRequired = Convert.ToBoolean(aryFields[2]);
    sc.Default = aryFields[3];
    // A default of "?" is stored as empty.
    if (sc.Default == "?")
      sc.Default = "";
    sc.Description = aryFields[4];
    sc.bRuntimeShow = Convert.ToBoolean(aryFields[5]);
    sc.bLock = Convert.ToBoolean(aryFields[6]);
    sc.bAllowEdit = Convert.ToBoolean(aryFields[7]);
    sc.bTMHide = Convert.ToBoolean(aryFields[8]);
    sc.iColWidth = Convert.ToInt32(aryFields[9]);
    sc.ColTitle = aryFields[10];
    sc.ColUnits = aryFields[11];
    sc.TypeValue = aryFields[12];
    sc.iDecimalPoints = Schedule.GetColumnDecimalPoints(sc.Type, sc.Channel);
  }

  /// <summary>
  /// On MATRIX pages only, inserts a column definition at iCol, or appends it when iCol equals the
  /// column count. It adds a matching grid column, writes the units into row 0 and fills the other
  /// rows with strResetValue or the default. Fewer than 13 fields or another page type returns
  /// false with nothing changed.
  /// </summary>
  public bool AddColumn(
    string[] aryFields,
    int iCol,
    bool bResetCell = false,
    string strResetValue = "")
  {
    if (aryFields.Length < 13 || PageType != SchedulePageType.MATRIX)
      return false;

    ScheduleColumn sc = new ScheduleColumn();
    sc.Channel = aryFields[0];
    sc.Type = aryFields[1];
    sc.bRequired = Convert.ToBoolean(aryFields[2]);
    sc.Default = aryFields[3];
    if (sc.Default == "?")
      sc.Default = "";
    sc.Description = aryFields[4];
    sc.bRuntimeShow = Convert.ToBoolean(aryFields[5]);
    sc.bLock = Convert.ToBoolean(aryFields[6]);
    sc.bAllowEdit = Convert.ToBoolean(aryFields[7]);
    sc.bTMHide = Convert.ToBoolean(aryFields[8]);
    sc.iColWidth = Convert.ToInt32(aryFields[9]);
    sc.ColTitle = aryFields[10];
    sc.ColUnits = aryFields[11];
    sc.TypeValue = aryFields[12];

    bool bAppend = false;
    if (iCol == aryCols.Count)
      bAppend = true;
    if (bAppend)
      aryCols.Add(sc);
    else
      aryCols.Insert(iCol, sc);
    sc.iDecimalPoints = Schedule.GetColumnDecimalPoints(sc.Type, sc.Channel);
    // When appending, the name is Column followed by the new column count.
    string strColName = "Column" + aryCols.Count.ToString();
    DataColumn dc;
    dc = gridData.Columns.Add(strColName);
    // Puts the new grid column at the same index as its definition in aryCols.
    dc.SetOrdinal(iCol);
    if (!bAppend)
    {
      // Renames in two passes so that no step sets a name another column still holds, which
      // DataColumnCollection rejects; afterwards the names run Column1, Column2, ... by position.
      for (int rename = 0; rename < gridData.Columns.Count; ++rename)
        gridData.Columns[rename].ColumnName = "ColumnX" + (rename + 1).ToString();
      for (int rename = 0; rename < gridData.Columns.Count; ++rename)
        gridData.Columns[rename].ColumnName = "Column" + (rename + 1).ToString();
    }
    gridData.Columns[iCol].Caption = sc.ColTitle;
    gridData.Rows[0][iCol] = sc.ColUnits;
    for (int iRow = 1; iRow < gridData.Rows.Count; iRow++)
    {
      if (bResetCell)
      {
        gridData.Rows[iRow][iCol] = strResetValue;
      }
      else
      {
        gridData.Rows[iRow][iCol] = sc.Default;
      }
    }

    // Mode 0 appends a Column.N= line; mode 1 inserts one and renumbers the lines after it.
    if (bAppend)
      UpdatePageDefLines(aryFields, iCol, 0);
    else
      UpdatePageDefLines(aryFields, iCol, 1); // Insert
    return true;
  }

  /// <summary>
  /// Removes column iCol from the definitions, the grid and the page definition lines, then renames
  /// the grid columns Column1, Column2, ... by position.
  /// </summary>
  public bool DeleteColumn(int iCol)
  {
    aryCols.RemoveAt(iCol);
    gridData.Columns.RemoveAt(iCol);
    for (int rename = 0; rename < gridData.Columns.Count; ++rename)
      gridData.Columns[rename].ColumnName = "ColumnX" + (rename + 1).ToString();
    for (int rename = 0; rename < gridData.Columns.Count; ++rename)
      gridData.Columns[rename].ColumnName = "Column" + (rename + 1).ToString();
    // Runs after aryCols.RemoveAt, so the Columns= line gets the reduced count.
    UpdatePageDefLines(null, iCol, 2);
    return true;
  }

  /// <summary>
  /// Swaps the definitions of two columns in aryCols and in the page definition lines, then moves
  /// the grid column from iColFrom to iColTo. Both definitions are read before any write, so
  /// neither is lost.
  /// </summary>
  public bool MoveColumn(int iColFrom, int iColTo)
  {
    string[] aryFrom = GetColumnDefItems(iColFrom);
    string[] aryTo = GetColumnDefItems(iColTo);
    // Swap in manager
    UpdatePageDefLines(aryTo, iColFrom, 3);
    UpdatePageDefLines(aryFrom, iColTo, 3);
    SetColumn(aryFrom, iColTo);
    SetColumn(aryTo, iColFrom);
    gridData.Columns[iColFrom].SetOrdinal(iColTo);
    return true;
  }

  /// <summary>
  /// Returns the index of the first column whose Description equals colTitle, counting every
  /// column. With no match it ends at aryCols.Count - 1, and it gives -1 for an empty list.
  /// </summary>
  public int GetColumnAbsoluteIndex(string colTitle)
  {
    int iAbsolIndex = -1;
    for (int i = 0; i < aryCols.Count; i++)
    {
      iAbsolIndex++;
      if (aryCols[i].Description == colTitle)
        break;
    }
    return iAbsolIndex;
  }

  /// <summary>
  /// Like GetColumnAbsoluteIndex, but counts only columns that are not EOSACTION, EOSCONDITION,
  /// EOSGOTO or EOSIGNORETIME. E.g. types EOS, EOSACTION, Number, with a match on the Number
  /// column, give 1.
  /// </summary>
  public int GetColumnVisibleIndex(string colTitle)
  {
    int iVisibleIndex = -1;

    for (int i = 0; i < aryCols.Count; i++)
    {
      if (aryCols[i].Type != ScheduleColType.EOSACTION &&
       aryCols[i].Type != ScheduleColType.EOSCONDITION &&
       aryCols[i].Type != ScheduleColType.EOSGOTO &&
       aryCols[i].Type != ScheduleColType.EOSIGNORETIME
       )
        iVisibleIndex++;
      if (aryCols[i].Description == colTitle)
        break;
    }

    return iVisibleIndex;
  }

  /// <summary>
  /// Counts the column at idx plus the hidden EOS companion columns directly after it. E.g. idx
  /// followed by EOSACTION, EOSCONDITION and then a Number column gives 3.
  /// </summary>
  public int GetEOSNumberOfColumns(int idx)
  {
    int nCols = 1;
    for (int i = idx + 1; i < aryCols.Count; i++)
    {
      if (!(aryCols[i].Type == ScheduleColType.EOSACTION || aryCols[i].Type == ScheduleColType.EOSCONDITION
       || aryCols[i].Type == ScheduleColType.EOSGOTO || aryCols[i].Type == ScheduleColType.EOSIGNORETIME))
        break;
      nCols++;
    }

    return nCols;
  }

  /// <summary>
  /// Same swap as MoveColumn, without moving the grid column.
  /// </summary>
  public bool MoveColumnUndo(int iColFrom, int iColTo)
  {
    string[] aryFrom = GetColumnDefItems(iColFrom);
    string[] aryTo = GetColumnDefItems(iColTo);
    // Swap in manager
    UpdatePageDefLines(aryTo, iColFrom, 3);
    UpdatePageDefLines(aryFrom, iColTo, 3);
    SetColumn(aryFrom, iColTo);
    SetColumn(aryTo, iColFrom);
    return true;
  }

  /// <summary>
  /// First sets the Columns= line to aryCols.Count. Then mode 2 deletes, 0 appends, 1 inserts and 3
  /// replaces the Column.N= line for iCol, where N = iCol + 1.
  /// </summary>
  public void UpdatePageDefLines(string[] aryFields, int iCol, int iMode)
  {
    string strLine;
    int i;
    for (i = 0; i < aryPageDefLines.Count; ++i)
    {
      strLine = aryPageDefLines[i];
      if (strLine.IndexOf("Columns=") == 0)
      {
        strLine = "Columns=" + aryCols.Count.ToString();
        aryPageDefLines[i] = strLine;
        break;
      }
    }
    string strOldColTag = "Column." + (iCol + 1).ToString() + "=";
    // Delete
    if (iMode == 2)
    {
      for (i = 0; i < aryPageDefLines.Count; ++i)
      {
        strLine = aryPageDefLines[i];
        if (strLine.IndexOf(strOldColTag) == 0)
        {
          aryPageDefLines.RemoveAt(i);
          break;
        }
      }

      // Lines after the removed one are renumbered down by one. E.g. deleting iCol 1 removes
      // Column.2= and turns Column.3= into Column.2=. If no line matched, i equals the count and
      // nothing shifts.
      int iCount = 0;
      for (int k = i; k < aryPageDefLines.Count; ++k)
      {
        string strAft = "Column." + (iCol + 2 + iCount).ToString() + "=";
        string strBef = "Column." + (iCol + 1 + iCount).ToString() + "=";
        // Need to shift.
        aryPageDefLines[k] = aryPageDefLines[k].Replace(strAft, strBef);
        iCount++;
      }
      return;
    }

    // The rebuilt line holds, in order: quoted channel, type, required as 0 or 1, default, quoted
    // description, the four flags as 0 or 1, and the width. Fields 10 to 12 (title, units and type
    // value) are not written.
    string strNewLine = "Column." + (iCol + 1).ToString() + "= \"" + aryFields[0] + "\" ";
    strNewLine += aryFields[1] + " ";
    strNewLine += Convert.ToInt32(Convert.ToBoolean(aryFields[2])).ToString() + " ";
    strNewLine += aryFields[3] + " ";
    strNewLine += "\"" + aryFields[4] + "\" ";
    strNewLine += Convert.ToInt32(Convert.ToBoolean(aryFields[5])).ToString() + " ";
    strNewLine += Convert.ToInt32(Convert.ToBoolean(aryFields[6])).ToString() + " ";
    strNewLine += Convert.ToInt32(Convert.ToBoolean(aryFields[7])).ToString() + " ";
    strNewLine += Convert.ToInt32(Convert.ToBoolean(aryFields[8])).ToString() + " ";
    strNewLine += Convert.ToDouble(aryFields[9]).ToString() + " ";
    // Append
    if (iMode == 0)
    {
      aryPageDefLines.Add(strNewLine);
      return;
    }
    // Insert
    if (iMode == 1)
    {
      // The new line goes before the current Column.N= line, and that line and the ones after it
      // are renumbered up by one. E.g. inserting at iCol 1 adds a new Column.2=, and the old one
      // becomes Column.3=.
      for (i = 0; i < aryPageDefLines.Count; ++i)
      {
        strLine = aryPageDefLines[i];
        if (strLine.IndexOf(strOldColTag) == 0)
        {
          aryPageDefLines.Insert(i, strNewLine);
          break;
        }
      }

      int iCount = 0;
      for (int k = i + 1; k < aryPageDefLines.Count; ++k)
      {
        string strBef = "Column." + (iCol + 1 + iCount).ToString() + "=";
        string strAft = "Column." + (iCol + 2 + iCount).ToString() + "=";
        // Need to shift.
        aryPageDefLines[k] = aryPageDefLines[k].Replace(strBef, strAft);
        iCount++;
      }
      return;
    }
    // Swap
    if (iMode == 3)
    {
      // Replaces the line for iCol; nothing changes if there is none.
      for (i = 0; i < aryPageDefLines.Count; ++i)
      {
        strLine = aryPageDefLines[i];
        if (strLine.IndexOf(strOldColTag) == 0)
        {
          aryPageDefLines[i] = strNewLine;
          return;
        }
      }
    }
  }

  /// <summary>
  /// Returns the 13 fields of column iCol in the order SetColumn and AddColumn read them, with
  /// booleans as "True"/"False". An index out of range gives an empty array.
  /// </summary>
  public string[] GetColumnDefItems(int iCol)
  {
    List<string> aryLines = new List<string>();
    if (iCol >= 0 && iCol < aryCols.Count)
    {
      aryLines.Add(aryCols[iCol].Channel);
      aryLines.Add(aryCols[iCol].Type);
      aryLines.Add(aryCols[iCol].bRequired.ToString());
      aryLines.Add(aryCols[iCol].Default);
      aryLines.Add(aryCols[iCol].Description);
      aryLines.Add(aryCols[iCol].bRuntimeShow.ToString());
      aryLines.Add(aryCols[iCol].bLock.ToString());
      aryLines.Add(aryCols[iCol].bAllowEdit.ToString());
      aryLines.Add(aryCols[iCol].bTMHide.ToString());
      aryLines.Add(aryCols[iCol].iColWidth.ToString());
      aryLines.Add(aryCols[iCol].ColTitle);
      aryLines.Add(aryCols[iCol].ColUnits);
      aryLines.Add(aryCols[iCol].TypeValue);
    }
    return aryLines.ToArray();
  }
}

/// <summary>
/// Locates one search hit on a schedule page: either a grid row with a column or label, or a note
/// line with offset and length.
/// </summary>
public class ScheduleFindItem : FindItem
{
  public SchedulePage Page;
  public ScheduleColumn Col;
  public DataRow Row;
  public int Line;
  public int Offset;
  public int Length;

  /// <summary>
  /// Reads Item as a Schedule, so each constructor sets Item before building Description from
  /// Schedule.Name.
  /// </summary>
  public Schedule Schedule
  {
    get { return this.Item as Schedule; }
  }

  public ScheduleFindItem(
      Schedule Item,
      SchedulePage Page,
      DataRow Row,
      ScheduleColumn Col,
      string Text)
  {
    this.Item = Item;
    this.Page = Page;
    this.Row = Row;
    this.Col = Col;
    this.Text = Text;

    // MATRIX hits give the row's 0-based index in gridData and the column description. LIST hits
    // give the row's first cell, and other page types leave Description unset here.
    if (Page.PageType == SchedulePageType.MATRIX)
    {
      Description = string.Format(Resources.SCHEDULE_FIND_DATA, Schedule.Name, Page.PageName,
          Page.gridData.Rows.IndexOf(Row), Col.Description, Item.TypeName);
    }
    else if (Page.PageType == SchedulePageType.LIST)
    {
      Description = string.Format(Resources.SCHEDULE_FIND_HEADER, Schedule.Name, Page.PageName,
          Row.Field<string>(0), Item.TypeName);
    }
  }

  public ScheduleFindItem(
    Schedule Item,
    SchedulePage Page,
    DataRow Row,
    string strDescription,
    string Text)
  {
    this.Item = Item;
    this.Page = Page;
    this.Row = Row;
    this.Text = Text;

    // The row number here is 1-based.
    Description = string.Format(Resources.SCHEDULE_FIND_DATA, Schedule.Name, Page.PageName,
        Page.gridData.Rows.IndexOf(Row) + 1, strDescription, Item.TypeName);
  }

  public ScheduleFindItem(
      Schedule Item,
      SchedulePage Page,
      int Line,
      int Offset,
      int Length,
      string Text)
  {
    this.Item = Item;
    this.Page = Page;
    this.Line = Line;
    this.Offset = Offset;
    this.Length = Length;
    this.Text = Text;

    Description = string.Format(Resources.SCHEDULE_FIND_NOTE, Schedule.Name, Page.PageName,
        Line, Item.TypeName);
  }
}

/// <summary>
/// Undo item for a row appended to a table. Undo copies the last row's values into a new detached
/// row and then removes the last row; redo adds that copy back, so an undo must come before each
/// redo.
/// </summary>
public class BatteryTestPageAdd : Console.Shared.IUndoItem
{
  private DataTable _DataTable;
  private DataRow _RowRedo;

  public BatteryTestPageAdd(DataTable DataTable)
  {
    _DataTable = DataTable;
  }

  public bool UndoRedo(bool Undo)
  {
    if (Undo)
    {
      int index = _DataTable.Rows.Count - 1;
      if (index >= 0)
      {
        DataRow row = _DataTable.Rows[index];
        _RowRedo = _DataTable.NewRow();
        // Clone gives the copy its own value array.
        _RowRedo.ItemArray = row.ItemArray.Clone() as object[];

        _DataTable.Rows.Remove(row);
      }
    }
    else
    {
      _DataTable.Rows.Add(_RowRedo);
    }
    return true;
  }
}

}
