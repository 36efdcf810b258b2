/*
 * Handles context-menu actions on the schedule editor's grids, keeping the page data, the grid
 * columns and the undo history in step. A column move finds the nearest visible neighbour and
 * shifts the page's columns, moving an EOS column group as a block. It then corrects the grid
 * columns' AbsoluteIndex values, records one undo entry, renames the data columns and re-applies
 * column freezing, all while _MovingColumn is set. Adding a component turns pipe-delimited lines
 * from AddScheduleComponent into columns appended to the page. Fail-condition items blank grid
 * cells inside an undo batch, and battery schedules whose file name matches get missing rows
 * copied from a battery-type page.
 */
using Console.Shared;
using DevExpress.Data;
using DevExpress.Data.Mask;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraDataLayout.Customization;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraLayout;
using DevExpress.XtraPrinting;
using DevExpress.XtraVerticalGrid.Rows;
using SolutionData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Customization;

namespace SolutionEditors
{
    public partial class ScheduleEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        //////////////////////////////////////////////////////////////////////////////////
        private void UpdateBatteryTestPageFromBatteryType(SolutionData.SchedulePage pageBattType, string strBatt)
        {
            // Copies rows from pageBattType into the battery test page of every battery schedule
            // whose file name matches strBatt. The loop does not stop at the first match, so each
            // matching schedule is updated.
            BindingList<Schedule> lstBatteryFiles = Solution.Batteries.Items as BindingList<Schedule>;
            string strBattery = "";
            int ind = -1;
            for (int i = 0; i < lstBatteryFiles.Count; i++)
            {
                Schedule schBatt = lstBatteryFiles[i];
                strBattery = schBatt.RelativeFilePath;
                // Only the text after the first backslash is kept, and a trailing ".sc2" is
                // dropped in any case. For example, "Batteries\Lead.SC2" becomes "Lead", and
                // "a\b\c.sc2" becomes "b\c". The result is then compared with strBatt, ignoring
                // case.
                ind = strBattery.IndexOf("\\");
                if (ind != -1)
                {
                    strBattery = strBattery.Substring(ind+1);
                }
                if (strBattery.Length > 4 && (strBattery.Substring(strBattery.Length-4).ToLower()==".sc2"))
                {
                    strBattery = strBattery.Substring(0, strBattery.Length - 4);
                }
                if (string.Compare(strBattery, strBatt, true)==0)
                {
                    // The schedule is loaded before its pages are read, so aryPages reflects the
                    // file's current contents.
                    schBatt.Load(null);
                    for (int j=0;j<schBatt.aryPages.Count;j++)
                    {
                        if (schBatt.IsBatteryTestPage(schBatt.aryPages[j].PageName))
                        {
                            // Every row added to this schedule goes into one undo batch. The break
                            // after BatchEnd means only the first battery test page is updated.
                            schBatt.UndoManager.BatchBegin(false);
                            foreach (DataRow drBatt in pageBattType.gridData.Rows)
                            {
                                // Rows are matched by the text of their first cell only. A source
                                // row whose first value already exists on the target page is
                                // skipped, so repeated calls do not add duplicates.
                                string strRowType = drBatt.ItemArray[0].ToString();
                                bool found = false;
                                SchedulePage curBattPage = null;
                                foreach(DataRow drCur in schBatt.aryPages[j].gridData.Rows)
                                {
                                    curBattPage = schBatt.aryPages[j];
                                    if (strRowType == drCur.ItemArray[0].ToString())
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    // curBattPage stays null when the target page has no rows,
                                    // because the inner loop never runs. In that case it is set
                                    // here.
                                    if (curBattPage == null)
                                    {
                                        curBattPage = schBatt.aryPages[j];
                                    }
                                    DataRow drNew = curBattPage.gridData.NewRow();
                                    // Target columns that also exist in the source take the source
                                    // value by position. Any extra target columns are filled with
                                    // "0.0". The source width is taken from pageBattType.aryCols,
                                    // not from the source DataTable.
                                    for (int k=0;k<curBattPage.aryCols.Count;k++)
                                    {
                                        if (k<pageBattType.aryCols.Count)
                                        {
                                            drNew.SetField(curBattPage.gridData.Columns[k], drBatt.ItemArray[k]);
                                        }
                                        else
                                        {
                                            drNew.SetField(curBattPage.gridData.Columns[k], "0.0");
                                        }
                                    }
                                    curBattPage.gridData.Rows.Add(drNew);
                                    schBatt.UndoManager.Add(new BatteryTestPageAdd(curBattPage.gridData));
                                }
                            }
                            schBatt.UndoManager.BatchEnd();
                            break;
                        }
                    }
                }
            }
        }
        
        private void menuFailCondClear_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The SchedulePage is looked up by the clicked view's Name, which must equal the page
            // name. If there is no page, nothing is changed.
            SchedulePage page = schdata.GetPage(((DevExpress.XtraGrid.Views.Base.BaseView)gridViewClicked).Name);
            if (page == null) return;
            // Only the first FailConditionTab.MaxRows rows are checked. Rows that are already
            // empty are skipped, so they are not written to.
            _UndoManager.BatchBegin(false);
            for (int i = 0; i < FailConditionTab.MaxRows; i++)
            {
                if (!IsFailCondGridRowEmpty(i, gridViewClicked))
                {
                    for (int j = 0; j < gridViewClicked.Columns.Count; j++)
                    {
                        // _OldValue is set to each cell's previous value just before that cell is
                        // blanked, and the whole clear is wrapped in one undo batch.
                        _OldValue = gridViewClicked.GetRowCellValue(i, this.gridViewClicked.Columns[j]);
                        gridViewClicked.SetRowCellValue(i, this.gridViewClicked.Columns[j], "");
                    }
                }
            }
            _UndoManager.BatchEnd();
        }

        /// <summary>
        /// Returns true only when every cell of iRow converts to an empty string. Columns are
        /// looked up through gridViewClicked.Columns and read through gridFailCondView.
        /// </summary>
        private bool IsFailCondGridRowEmpty(int iRow, GridView gridFailCondView)
        {
            for (int i = 0; i < gridFailCondView.Columns.Count; i++)
            {
                if (gridFailCondView.GetRowCellValue(iRow, gridViewClicked.Columns[i]).ToString().Length > 0)
                {
                    return false;
                }
            }
            return true;
        }
        private void menuFailCondClearRow_ItemClick(object sender, ItemClickEventArgs e)
        {
            SchedulePage page = schdata.GetPage(((DevExpress.XtraGrid.Views.Base.BaseView)gridViewClicked).Name);
            if (page == null) return;
            int curRow = gridViewClicked.FocusedRowHandle;
            // Negative handles, which DevExpress uses for rows such as the new-item row, are
            // ignored. So are rows past the fail-condition limit.
            if (curRow < 0 || curRow >= FailConditionTab.MaxRows) return;
            _UndoManager.BatchBegin(false);
            for (int i = 0; i < gridViewClicked.Columns.Count; i++)
            {
                _OldValue = gridViewClicked.GetRowCellValue(curRow, this.gridViewClicked.Columns[i]);
                gridViewClicked.SetRowCellValue(curRow, this.gridViewClicked.Columns[i], "");
            }
            _UndoManager.BatchEnd();
        }

        private void menuFailCondUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            ScheduleEditorUndo();
        }

        private void menuFailCondRedo_ItemClick(object sender, ItemClickEventArgs e)
        {
            ScheduleEditorRedo();
        }

        private void menuMoveColumnRight_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveColumn(1);
        }

        /// <summary>
        /// Scans forward from iCurCol when iOffset is 1, and backward for any other value, stopping
        /// at the first column with VisibleIndex other than -1. It returns that column's
        /// AbsoluteIndex and stores its position in the collection in idxColNext. If no such column
        /// exists, it returns iCurCol and leaves idxColNext as the caller set it.
        /// </summary>
        private int GetNextVisbleColumnAbsoluteIndex(int iCurCol, ref int idxColNext, int iOffset)
        {
            int idxAbsoluteCol = iCurCol;
            if (iOffset == 1)
            {
                for (int i = iCurCol + 1; i < gridViewClicked.Columns.Count; i++)
                {
                    if (gridViewClicked.Columns[i].VisibleIndex != -1)
                    {
                        idxAbsoluteCol = gridViewClicked.Columns[i].AbsoluteIndex;
                        idxColNext = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = iCurCol - 1; i >= 0; i--)
                {
                    if (gridViewClicked.Columns[i].VisibleIndex != -1)
                    {
                        idxAbsoluteCol = gridViewClicked.Columns[i].AbsoluteIndex;
                        idxColNext = i;
                        break;
                    }
                }
            }
            return idxAbsoluteCol;
        }

        private void MoveColumn(int iOffset)
        {
            // page is not null-checked here; the code relies on the clicked view always having a
            // matching page.
            SchedulePage page = schdata.GetPage(((DevExpress.XtraGrid.Views.Base.BaseView)gridViewClicked).Name);
            GridColumn curColumn = gridViewClicked.Columns[idxColClicked];
            if (curColumn == null)
            {
                return;
            }
            int idxCurOP = curColumn.VisibleIndex;
            int curAbsCol = curColumn.AbsoluteIndex;
            // Starting at -1 lets the check below detect that no visible neighbour exists in the
            // chosen direction. This happens at either end of the grid.
            int idxColNext = -1;
            int nextAbsCol = GetNextVisbleColumnAbsoluteIndex(idxColClicked, ref idxColNext, iOffset);
            if (idxColNext == -1)
            {
                return;
            }
            // _MovingColumn stays true from the first grid change until renaming and freezing are
            // done, so other code can tell these changes apart from user edits.
            _MovingColumn = true;
            if (iOffset == 1)
            {
                // For a right move, the neighbour takes the clicked column's visible position.
                // DevExpress then shifts the other visible columns to make room.
                gridViewClicked.Columns[idxColNext].VisibleIndex = idxCurOP;
                if (page.aryCols[curAbsCol].Type == ScheduleColType.EOS)
                {
                    // An EOS column heads a group of numCols columns that move together. When
                    // shifting right, the group is walked from its last column back to its first,
                    // so each column moves into a slot its neighbour has already left.
                    int numCols = page.GetEOSNumberOfColumns(curAbsCol);
                    if (page.aryCols[nextAbsCol].Type == ScheduleColType.EOS)
                    {
                        for (int i = (numCols - 1); i >= 0; i--)
                        {
                            page.MoveColumn(curAbsCol + i, nextAbsCol + i);
                            gridViewClicked.Columns[curAbsCol + i].AbsoluteIndex += numCols;
                        }
                        _UndoManager.Add(new ScheduleEditorUndoMoveColumn(schdata, page, curAbsCol, idxCurOP, nextAbsCol, page.TabIndex));
                    }
                    else
                    {
                        // An EOS group next to a plain column moves one slot right, and each grid
                        // column's AbsoluteIndex goes up by one. The undo entry records
                        // curAbsCol+1 as the destination.
                        for (int i = (numCols - 1); i >= 0; i--)
                        {
                            page.MoveColumn(curAbsCol + i, curAbsCol + i + 1);
                            gridViewClicked.Columns[curAbsCol + i].AbsoluteIndex++;
                        }
                        _UndoManager.Add(new ScheduleEditorUndoMoveColumn(schdata, page, curAbsCol, idxCurOP, curAbsCol + 1, page.TabIndex));
                    }
                }
                else if (page.aryCols[gridViewClicked.Columns[idxColNext].AbsoluteIndex].Type == ScheduleColType.EOS)
                {
                    // A plain column moving right past an EOS group steps one slot per pass. With
                    // curAbsCol 2 and a three-column group, the passes are 2→3, 3→4 and 4→5, and
                    // the undo entry records curAbsCol+numCols, which is 5.
                    int numCols = page.GetEOSNumberOfColumns(nextAbsCol);
                    for (int i = 0; i < numCols; i++)
                    {
                        page.MoveColumn(curAbsCol + i, curAbsCol + i + 1);
                        gridViewClicked.Columns[curAbsCol + i].AbsoluteIndex++;
                    }
                    _UndoManager.Add(new ScheduleEditorUndoMoveColumn(schdata, page, curAbsCol, idxCurOP, curAbsCol + numCols, page.TabIndex));
                }
                else
                {
                    page.MoveColumn(curAbsCol, nextAbsCol);
                    gridViewClicked.Columns[curAbsCol].AbsoluteIndex++;
                    _UndoManager.Add(new ScheduleEditorUndoMoveColumn(schdata, page, curAbsCol, idxCurOP, nextAbsCol, page.TabIndex));

                }
            }
            else
            {
                // For a left move, the clicked column's own VisibleIndex drops by one. The
                // branches below then reorder the page data to match.
                gridViewClicked.Columns[curAbsCol].VisibleIndex = (idxCurOP + iOffset);
                if (page.aryCols[curAbsCol].Type == ScheduleColType.EOS)
                {
                    int numCols = page.GetEOSNumberOfColumns(curAbsCol);
                    if (page.aryCols[nextAbsCol].Type == ScheduleColType.EOS)
                    {
                        // When shifting left, the group is walked from its first column to its
                        // last, the mirror of the right-move order.
                        for (int i = 0; i < numCols; i++)
                        {
                            page.MoveColumn(curAbsCol + i, nextAbsCol + i);
                            gridViewClicked.Columns[curAbsCol + i].AbsoluteIndex -= numCols;
                        }
                        _UndoManager.Add(new ScheduleEditorUndoMoveColumn(schdata, page, curAbsCol, idxCurOP, nextAbsCol, page.TabIndex));
                    }
                    else
                    {
                        for (int i = 0; i < numCols; i++)
                        {
                            page.MoveColumn(curAbsCol + i, curAbsCol + i - 1);
                            gridViewClicked.Columns[curAbsCol + i].AbsoluteIndex--;
                        }
                        // The undo entry records nextAbsCol+numCols as the source, which is where
                        // the group starts after the data moves.
                        _UndoManager.Add(new ScheduleEditorUndoMoveColumn(schdata, page, (nextAbsCol + numCols), idxCurOP, nextAbsCol, page.TabIndex));
                    }
                }
                else if (page.aryCols[nextAbsCol].Type == ScheduleColType.EOS)
                {
                    // When a plain column moves left past an EOS group, the group is what moves:
                    // each of its columns shifts one slot right, starting from the last. The
                    // clicked column ends up where the group started.
                    int numColsEOS = page.GetEOSNumberOfColumns(nextAbsCol);
                    for (int i = (numColsEOS - 1); i >= 0; i--)
                    {
                        page.MoveColumn(nextAbsCol + i, nextAbsCol + i + 1);
                        gridViewClicked.Columns[nextAbsCol + i].AbsoluteIndex++;
                    }
                    _UndoManager.Add(new ScheduleEditorUndoMoveColumn(schdata, page, nextAbsCol + 1, idxCurOP, nextAbsCol, page.TabIndex));
                }
                else
                {
                    page.MoveColumn(nextAbsCol, curAbsCol);
                    gridViewClicked.Columns[nextAbsCol].AbsoluteIndex++;
                    _UndoManager.Add(new ScheduleEditorUndoMoveColumn(schdata, page, curAbsCol, idxCurOP, nextAbsCol, page.TabIndex));
                }

            }
            // The data columns' names must match their new positions before freezing is re-applied
            // by AbsoluteIndex.
            AdjustEditorColumnNamesAfterOrderChange(ref page);
            AdjustFrozenColumnsAfterOrderChange(gridViewClicked);
            _MovingColumn = false;
        }

        /// <summary>
        /// Freezes on the left every column whose AbsoluteIndex is below schdata.iFreezeCol and
        /// unfreezes the rest. For example, with iFreezeCol 2, columns 0 and 1 are frozen. A value
        /// below 1 leaves freezing as it is.
        /// </summary>
        public void AdjustFrozenColumnsAfterOrderChange(GridView gv)
        {
            if (gv == null) return;
            if (schdata == null || schdata.iFreezeCol < 1) return;
            for (int i=0;i< gv.Columns.Count;i++)
            {
                GridColumn column = gv.Columns[i];
                if (column.AbsoluteIndex < schdata.iFreezeCol)
                {
                    column.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
                }
                else
                {
                    column.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.None;
                }
            }
        }

        public void AdjustEditorColumnNamesAfterOrderChange(ref SchedulePage page, GridView view= null)
        {
            // If a view is passed in, it temporarily replaces gridViewClicked and is restored at
            // the end. This lets callers rename columns for a view other than the one that was
            // clicked.
            GridView viewRestore = null;
            if (view != null)
            {
                viewRestore = gridViewClicked;
                gridViewClicked = view;
            }
            // DataTable column names must be unique. Renaming straight to "ColumnN" could
            // therefore hit a name another column still holds after a move, so every column first
            // gets a temporary "ColumnX" name.
            for (int j = 0; j < page.gridData.Columns.Count; j++)
            {
                page.gridData.Columns[j].ColumnName = "ColumnX" + (j + 1).ToString();
            }
                for (int j = 0; j < page.gridData.Columns.Count; j++)
            {
                page.gridData.Columns[j].ColumnName = "Column" + (j + 1).ToString();
                // Grid column j is bound to data column j by position. The grid must therefore
                // have at least as many columns as the DataTable, in the same order.
                gridViewClicked.Columns[j].FieldName = page.gridData.Columns[j].ColumnName;
            }
            if (viewRestore != null)
            {
                gridViewClicked = viewRestore;
            }
        }


        private void menuMoveColumnLeft_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveColumn(-1);
        }

        private void menuAddScheduleComponent_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (gridViewClicked == null) return;
            string columns = "";
            SchedulePage page = schdata.GetPage(((DevExpress.XtraGrid.Views.Base.BaseView)gridViewClicked).Name);
            if (page == null) return;
            // Builds a space-separated list of the channels already on the page, skipping columns
            // with no channel, and passes it to AddScheduleComponent.
            for (int i = 0; i < page.aryCols.Count; i++)
            {
                if (String.IsNullOrEmpty(page.aryCols[i].Channel) == false)
                {
                    if (String.IsNullOrEmpty(columns) == false)
                        columns += " ";
                    columns += page.aryCols[i].Channel;
                }
            }
            string result = "";
            AddScheduleComponent(columns, IntPtr.Zero, out result);
            bool bAddedNew = false;
            // Each result line is expected to read
            // channel|type|default|required|description|show|units. Lines with fewer than seven
            // fields, including an empty trailing line, are skipped.
            string[] lines = result.Split('\n');
            _AddingColumn = true;
            foreach (string line in lines)
            {
                string[] fields = line.Split('|');
                if (fields.Length >= 7)
                {
                    string chan = fields[0];
                    string type = fields[1];
                    string def = fields[2];
                    string required = fields[3];
                    string desc = fields[4];
                    string show = fields[5];
                    string units = fields[6];
                    ScheduleColumn newCol = new ScheduleColumn();

                    newCol.iColWidth = 16;
                    newCol.Description = desc;
                    newCol.ColTitle = chan;
                    newCol.ColUnits = units;
                    if (String.IsNullOrEmpty(newCol.ColUnits))
                        newCol.ColUnits = "<none>";
                    newCol.ColValue = "";
                    newCol.Channel = chan;
                    // A type written as "abc<def>" gives Type "abc" and TypeValue "def". If there
                    // is no closing '>', everything after '<' becomes TypeValue. A type with no
                    // '<' keeps TypeValue empty.
                    int index = type.IndexOf("<");
                    if (index == -1)
                    {
                        newCol.TypeValue = "";
                        newCol.Type = type;
                    }
                    else
                    {
                        newCol.Type = type.Substring(0, index);
                        type = type.Substring(index + 1);
                        index = type.LastIndexOf(">");
                        if (index == -1)
                            newCol.TypeValue = type;
                        else
                            newCol.TypeValue = type.Substring(0, index);
                    }
                    // Only the text "true", in any case, sets these flags. Any other value leaves
                    // them false.
                    newCol.bRequired = String.Equals(required, "true", StringComparison.OrdinalIgnoreCase);
                    newCol.Default = def;
                    newCol.bRuntimeShow = String.Equals(show, "true", StringComparison.OrdinalIgnoreCase);
                    newCol.iDecimalPoints = Schedule.GetColumnDecimalPoints(newCol.Type, newCol.Channel);
                    List<String> lstColValues = new List<string>();
                    lstColValues.Add(newCol.Channel);
                    lstColValues.Add(newCol.Type);
                    lstColValues.Add(Convert.ToString(newCol.bRequired));
                    lstColValues.Add(newCol.Default);
                    string desc2 = newCol.Description.Trim();
                    if (desc2.Length == 0)
                    {
                        lstColValues.Add(newCol.Channel);
                    }
                    else
                    {
                        lstColValues.Add(desc2);
                    }
                    lstColValues.Add(Convert.ToString(newCol.bRuntimeShow));
                    lstColValues.Add(Convert.ToString(newCol.bLock));
                    lstColValues.Add("true");
                    lstColValues.Add("false");
                    lstColValues.Add(newCol.iColWidth.ToString());
                    lstColValues.Add(newCol.ColTitle);
                    desc2 = newCol.ColUnits.Trim();
                    if (desc2.Length == 0)
                    {
                        desc2 = "<none>";
                    }
                    lstColValues.Add(desc2);
                    lstColValues.Add(newCol.TypeValue);
                    int newAbsCol;
                    // New columns are always appended after the page's existing columns. The grid
                    // column is created at the same index, so data and grid stay aligned.
                    newAbsCol = page.aryCols.Count;
                    page.AddColumn(lstColValues.ToArray(), newAbsCol, false, def);
                    CreateColumn(ref gridViewClicked, ref page, newAbsCol);
                    // For an EOS column, the single undo entry is wrapped in its own batch.
                    if (newCol.Type == ScheduleColType.EOS)
                    {
                        _UndoManager.BatchBegin(false);
                    }
                    _UndoManager.Add(new ScheduleEditorUndoMatrixAddColumn(schdata, gridViewClicked, page, -1, page.TabIndex));
                    if (newCol.Type == ScheduleColType.EOS)
                    {
                        _UndoManager.BatchEnd();
                    }
                    bAddedNew = true;
                }
            }
            _AddingColumn = false;
            // The view is refreshed and the editor marked modified only if at least one line
            // produced a column.
            if (bAddedNew)
            {
                if (gridViewClicked != null)
                    ((DevExpress.XtraGrid.Views.Base.BaseView)gridViewClicked).RefreshData();
                SetModified(true);
            }
        }

        /// <summary>
        /// Standard disposal: the designer's components container is disposed only on an explicit
        /// Dispose, not from a finalizer, before the base control cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
