/*
 * Handles grid events for schedule pages: choosing cell editors, filtering and numbering list
 * rows, sending double-clicks to cell setup dialogs, tidying edited values and recording undo
 * entries, and setting up the right-click and header-click menus. Every handler finds its
 * SchedulePage by the GridView's Name through schdata.GetPage. Matrix pages index p.aryCols by
 * column absolute index, while list pages index it by row handle, since each list row describes
 * one column. MouseDown stores gridViewClicked, idxRowClicked and idxColClicked, and the Enable*
 * helpers, HasFreezedColumn and GetSelectedColumns read that state afterwards. Battery test and
 * battery type test pages shift row handling, so their data writes go to gridData row RowHandle +
 * 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Console.Shared;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid;
using SolutionData;
using SolutionEditors.Properties;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Localization;

namespace SolutionEditors;


public partial class ScheduleEditor : XtraUserControl, ISolutionEditor
{
    #region Events
    /// <summary>
    /// Only row 0 is changed here; every other non-negative row keeps the editor its column already
    /// has.
    /// </summary>
    private void GridMatrixView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
    {
        if (e.RowHandle < 0) return;  // Skip header.

        if (e.RowHandle == 0)
        {
            // Unit type caption is not allowed to edit.
            e.RepositoryItem = null;
        }
    }

    /// <summary>
    /// On list pages the row handle indexes p.aryCols, so row 3 describes aryCols[3]. Columns after
    /// the first get that entry's own editor, and column 0 gets one of the grid's first two
    /// repository items. Rows at or beyond aryCols.Count keep their default editor.
    /// </summary>
    private void GridListView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
    {
        GridView gv = (sender as GridView);

        // The view's Name must match a page name, or nothing is changed.
        SchedulePage p = schdata.GetPage(gv.Name);


        if (p == null) return;
        if (gv.FocusedColumn == null) return;

        if (e.RowHandle >= 0 && e.RowHandle < p.aryCols.Count && e.Column.AbsoluteIndex > 0)
        {
            // The 'as' cast leaves the cell with no editor when the stored editor is not a
            // RepositoryItem.
            e.RepositoryItem = p.aryCols[e.RowHandle].editor as RepositoryItem;
        }

        // Set repository controls
        if (e.RowHandle >= 0 && e.RowHandle < p.aryCols.Count && e.Column.AbsoluteIndex == 0)
        {
            // These checks run in order, so a row that is both locked online and hidden at runtime
            // ends up with RepositoryItems[1].
            if (AppInfo.Online && p.aryCols[e.RowHandle].bLock)
            {
                e.RepositoryItem = gv.GridControl.RepositoryItems[0];
            }
            if (!p.aryCols[e.RowHandle].bRuntimeShow)
            {
                e.RepositoryItem = gv.GridControl.RepositoryItems[1];
            }
        }
    }

    /// <summary>
    /// e.ListSourceRow is used as an index into p.aryCols, so the list's data rows must keep the
    /// same order as aryCols.
    /// </summary>
    private void GridListView_CustomRowFilter(object sender, RowFilterEventArgs e)
    {
        GridView gv = sender as GridView;
        SchedulePage p = schdata.GetPage(gv.Name);
        // Only list pages of a battery schedule are filtered, and only these three channel names
        // are hidden.
        if (schdata.bBattery && p.PageType == SchedulePageType.LIST)
        {
            string colname = p.aryCols[e.ListSourceRow].Channel;
            if (colname == "ScheduleRunner" || colname == "TestType" || colname == "ScheduleStatusChannel")
            {
                e.Visible = false;
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// Opens the setup dialog that matches the double-clicked cell's column type. Unknown types
    /// fall through and do nothing.
    /// </summary>
    private void GridMatrixView_DoubleClick(object sender, EventArgs e)
    {
        GridView view = (sender as GridView);
        // The cast assumes the grid raises DoubleClick with DXMouseEventArgs, which carries the
        // click position and button.
        DevExpress.Utils.DXMouseEventArgs me = (DevExpress.Utils.DXMouseEventArgs)e;
        System.Drawing.Point mousePosition = new System.Drawing.Point(me.X, me.Y);
        GridHitInfo info = view.CalcHitInfo(mousePosition);

        // Exit if step delimiter/name row or none columns are clicked
        if (info.RowHandle <= 0 || info.Column == null) return;

        // Exit if double clicked on an empty area
        int gridWidth = GetGridWidth(view);
        // A right-button double-click past the combined width of the visible columns returns here;
        // other buttons go on.
        if (mousePosition.X > gridWidth)
        {
            if (me.Button == MouseButtons.Right)
            {
                return;
            }
        }

        // Exit if button cell doesn't contain mouse cursor
        RepositoryItemButtonEdit button = info.Column.ColumnEdit as RepositoryItemButtonEdit;
        if (button != null)
        {
            // A button-edit cell responds only when it is already the focused cell.
            if (view.FocusedColumn != info.Column || view.FocusedRowHandle != info.RowHandle)
            {
                return;
            }
        }

        // Exit if column is locked.
        if (schdata.GetPage(view.Name).aryCols[info.Column.AbsoluteIndex].bLock && AppInfo.Online)
        {
            return;
        }


        // Show schedule selection forms
        string ct = schdata.GetColumnType(view.Name, info.Column.AbsoluteIndex);

        // Capacity
        if (ct == ScheduleColType.CAPACITY)
        {
            // The cell's current text is passed in so the dialog can start from it.
            string value = info.View.GetRowCellValue(info.RowHandle, info.Column).ToString();
            CapacityCellSetup(ref view, info.Column.AbsoluteIndex, info.RowHandle, value);
            return;
        }

        // Setpoint Options
        if (ct == ScheduleColType.SETPOINTOPTIONS)
        {
            string value = info.View.GetRowCellValue(info.RowHandle, info.Column).ToString();
            SetpointOptionsSetup(ref view, info.Column.AbsoluteIndex, info.RowHandle, value);
            return;
        }

        // Jump
        if (ct == ScheduleColType.JUMPCOUNTER || ct == ScheduleColType.JUMPS || ct == ScheduleColType.JUMPTO)
        {
            // Jump dialogs are refused when the view has more rows than the edit limit, and the
            // user is told the limit.
            if (info.View.RowCount > calneNixLimits.MAX_SCHEDULE_CELL_EDIT_ROWS)
            {
                Solution.MsgBox(String.Format(SolutionEditors.Properties.Resources.SCHEDULE_EDITOR_CANNOT_EDIT_JUMP_CELLS, calneNixLimits.MAX_SCHEDULE_CELL_EDIT_ROWS));
                return;
            }

            // The three jump columns are read as one group, with JUMPTO first, then JUMPS, then
            // JUMPCOUNTER. For example, a double-click on JUMPCOUNTER at index 7 gives iColIndex
            // 5, and values are read from columns 5, 6 and 7.
            int iColIndex = info.Column.AbsoluteIndex;
            if (ct == ScheduleColType.JUMPS)
            {
                iColIndex = info.Column.AbsoluteIndex - 1;
            }
            else if (ct == ScheduleColType.JUMPCOUNTER)
            {
                iColIndex = info.Column.AbsoluteIndex - 2;
            }

            string value1 = info.View.GetRowCellValue(info.RowHandle, view.Columns[iColIndex]).ToString();
            string value2 = info.View.GetRowCellValue(info.RowHandle, view.Columns[iColIndex + 1]).ToString();
            string value3 = info.View.GetRowCellValue(info.RowHandle, view.Columns[iColIndex + 2]).ToString();

            JumpSetup(ref view, iColIndex, info.RowHandle, value1, value2, value3);
            return;
        }

        // Step / Task
        if (ct == ScheduleColType.EOS)
        {
            // The step/task dialog uses the same row-count limit as the jump dialog.
            if (info.View.RowCount > calneNixLimits.MAX_SCHEDULE_CELL_EDIT_ROWS)
            {
                Solution.MsgBox(String.Format(SolutionEditors.Properties.Resources.SCHEDULE_EDITOR_CANNOT_EDIT_STEPTASK_CELLS, calneNixLimits.MAX_SCHEDULE_CELL_EDIT_ROWS));
                return;
            }

            StepTaskSetup(ref view, info.Column.AbsoluteIndex, info.RowHandle);
            return;
        }


        // Channel
        if (ct == ScheduleColType.CHANNEL)
        {
            ChannelCellSetup(ref view, info.Column.AbsoluteIndex, info.RowHandle);
            return;
        }
    }

    /// <summary>
    /// Only column 1, the value column of a list row, opens a dialog. RowHandle &lt;= 0 also leaves
    /// out the first list row.
    /// </summary>
    private void GridListView_DoubleClick(object sender, EventArgs e)
    {
        GridView view = (sender as GridView);
        DevExpress.Utils.DXMouseEventArgs me = (DevExpress.Utils.DXMouseEventArgs)e;
        System.Drawing.Point mousePosition = new System.Drawing.Point(me.X, me.Y);
        GridHitInfo info = view.CalcHitInfo(mousePosition);

        // Exit if not clicked a cell
        if (info.RowHandle <= 0 || info.Column == null || info.Column.AbsoluteIndex != 1) return;

        // The row handle indexes aryCols, matching how list rows map to column definitions.
        if (schdata.GetPage(view.Name).aryCols[info.RowHandle].Type == ScheduleColType.CHANNEL)
        {
            ChannelCellSetup(ref view, info.Column.AbsoluteIndex, info.RowHandle);
        }

    }

    /// <summary>
    /// Shows 1-based row numbers in the indicator, so row handle 0 is drawn as "1".
    /// </summary>
    private void GridListView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
    {
        if (e.Info.IsRowIndicator)
        {
            if (e.RowHandle >= 0)
            {
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
                e.Info.ImageIndex = -1; // to clear default image
                e.Appearance.Font = new Font("Segoe UI", 10f, FontStyle.Regular);
            }
        }
    }



    /// <summary>
    /// Tidies an edited value according to its column type, writes it back to the page's gridData
    /// and records one undo entry.
    /// </summary>
    private void GridMatrixView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
    {
        // The editor is marked modified before the paste check, so pasted rows still count as
        // changes even though they skip tidying and undo.
        SetModified(true);
        GridView view = sender as GridView;
        SchedulePage p = schdata.GetPage(view.Name);
        string sCol = e.Column.FieldName;
        // The column type comes from aryCols at the column's absolute index, so grid columns and
        // aryCols must stay in the same order.
        string sColType = p.aryCols[e.Column.AbsoluteIndex].Type;

        // Exit if pasting a row
        if (bPastingRows == true) return;

        // Exit, not applicable columns
        if (sColType == ScheduleColType.EOSCONDITION || sColType == ScheduleColType.EOSACTION ||
            sColType == ScheduleColType.EOSGOTO || sColType == ScheduleColType.EOSIGNORETIME ||
            sColType == ScheduleColType.JUMPS || sColType == ScheduleColType.JUMPCOUNTER) return;

        // fixup the values and the column.
        object v = e.Value;
        // Tells the undo entry how the value is grouped: 0 for a single cell, 1 for the step/task
        // group, 2 for the jump group.
        int iVariables = 0;
        if (sColType == ScheduleColType.EOS)
        {
            // The value and field names are tab-joined across the EOS column and the next three
            // columns. For EOS at index 4 this covers columns 4 to 7, and column 8 too if it is
            // EOSIGNORETIME, giving "a\tb\tc\td" or "a\tb\tc\td\te".
            v += "\t" + p.gridData.Rows[e.RowHandle].ItemArray[e.Column.AbsoluteIndex + 1] + "\t";
            sCol += "\t" + view.Columns[e.Column.AbsoluteIndex + 1].FieldName + "\t";

            v += p.gridData.Rows[e.RowHandle].ItemArray[e.Column.AbsoluteIndex + 2] + "\t";
            sCol += view.Columns[e.Column.AbsoluteIndex + 2].FieldName + "\t";

            v += p.gridData.Rows[e.RowHandle].ItemArray[e.Column.AbsoluteIndex + 3].ToString();
            sCol += view.Columns[e.Column.AbsoluteIndex + 3].FieldName;
            // set and ignore time value if exists
            if (e.Column.AbsoluteIndex + 4 < p.aryCols.Count)
            {
                if (p.aryCols[e.Column.AbsoluteIndex + 4].Type == ScheduleColType.EOSIGNORETIME)
                {
                    v += "\t" + p.gridData.Rows[e.RowHandle].ItemArray[e.Column.AbsoluteIndex + 4];
                    sCol += "\t" + view.Columns[e.Column.AbsoluteIndex + 4].FieldName;
                }
            }
            iVariables = 1;
        }
        else if (sColType == ScheduleColType.JUMPTO)
        {
            // JUMPTO and its next two columns are joined the same way, giving three tab-separated
            // values and field names.
            v += "\t" + p.gridData.Rows[e.RowHandle].ItemArray[e.Column.AbsoluteIndex + 1] + "\t";
            sCol += "\t" + view.Columns[e.Column.AbsoluteIndex + 1].FieldName + "\t";

            v += p.gridData.Rows[e.RowHandle].ItemArray[e.Column.AbsoluteIndex + 2].ToString();
            sCol += view.Columns[e.Column.AbsoluteIndex + 2].FieldName;
            iVariables = 2;
        }
        else if (ScheduleColDef.IsNumericColumn(sColType))
        {
            // The number is formatted to the column's iDecimalPoints and written back to gridData.
            v = schdata.GetFormattedNumericValue(v.ToString(), p.aryCols[e.Column.AbsoluteIndex].iDecimalPoints);
            if (schdata.IsBatteryTestPage(p.PageName) || schdata.IsBatteryTypeTestPage(p.PageName))
            {
                // On battery pages gridData has one extra row ahead of the view's rows, so view
                // row N is gridData row N + 1.
                p.gridData.Rows[e.RowHandle + 1][e.Column.AbsoluteIndex] = v;
            }
            else
            {
                p.gridData.Rows[e.RowHandle][e.Column.AbsoluteIndex] = v;
            }
        }
        else if (sColType == ScheduleColType.TIME)
        {
            // Only values split into exactly three parts are changed; anything else is recorded
            // unchanged. A part that is not an integer makes Convert.ToInt32 throw.
            string[] s = v.ToString().Split(':');
            if (s.Length == 3)
            {
                // Limit input to range
                if (Convert.ToInt32(s[0]) > 23) { s[0] = "23"; }
                // Each part is capped but not padded, so "25:61:10" becomes "23:59:10".
                if (Convert.ToInt32(s[1]) > 59) { s[1] = "59"; }
                if (Convert.ToInt32(s[2]) > 59) { s[2] = "59"; }

                v = s[0] + ":" + s[1] + ":" + s[2];
                p.gridData.Rows[e.RowHandle][e.Column.AbsoluteIndex] = v;
            }
        }

        if (schdata.IsBatteryTestPage(p.PageName) || schdata.IsBatteryTypeTestPage(p.PageName))
        {
            // The undo entry pairs _OldValue with the final v, using the same row offset as the
            // write above.
            _UndoManager.Add(new ScheduleEditorUndoPropertyChange(schdata, p.gridData.Rows[e.RowHandle + 1], sCol, _OldValue, v, p.TabIndex, iVariables));
        }
        else
        {
            _UndoManager.Add(new ScheduleEditorUndoPropertyChange(schdata, p.gridData.Rows[e.RowHandle], sCol, _OldValue, v, p.TabIndex, iVariables));
        }
    }

    #endregion
    #region PopupMenu
    /// <summary>
    /// Returns true if any column of gridViewClicked is pinned. It decides whether Unfreeze is
    /// enabled, so gridViewClicked must already be set.
    /// </summary>
    private bool HasFreezedColumn()
    {
        for (int i = 0; i < gridViewClicked.Columns.Count; ++i)
        {
            if (gridViewClicked.Columns[i].Fixed != FixedStyle.None)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds up the widths of columns with a VisibleIndex of 0 or more; hidden columns do not count.
    /// Widths 80 and 120 plus a hidden 50 give 200.
    /// </summary>
    private int GetGridWidth(GridView view)
    {
        int gridWidth = 0;
        for (int i = 0; i < view.Columns.Count; ++i)
        {
            GridColumn col = view.Columns[i];
            if (col.VisibleIndex < 0)
                continue;
            gridWidth += col.Width;
        }

        return gridWidth;
    }

    /// <summary>
    /// Records the clicked view, row and column for the menu handlers. On a right button it sets up
    /// and shows the page menu; on a left click on a column header it selects that column's cells.
    /// </summary>
    private void GridMatrixView_MouseDown(object sender, MouseEventArgs e)
    {
        // Exit, skip popup menu because matrix view is in edit mode
        if (bAddingDeleting == true)
        {
            return;
        }

        // Cast sender to grid.
        gridViewClicked = sender as GridView;

        // Find the row, column, cell under the mouse
        // If the row clicked is not the first row, the step /range name row
        GridHitInfo info = gridViewClicked.CalcHitInfo(e.Location);
        // A click that is neither in a cell nor on a header leaves idxRowClicked at its previous
        // value.
        if (info == null) return;
        if (info.InRowCell)
        {
            // On non-battery pages a click on row 0 is moved to row 1, so menu actions never
            // target row 0 there.
            idxRowClicked = info.RowHandle;
            // For battery model or battery type schedules, show the context menu for the first row
            if (idxRowClicked == 0 && !(schdata.IsBatteryTestPage(gridViewClicked.Name) || schdata.IsBatteryTypeTestPage(gridViewClicked.Name)))
            {
                idxRowClicked = 1;  // Should be the first row on schedules, and the second row on battery tests
            }
        }
        else if (info.InColumn)
        {
            // For battery model or battery type schedules, show the context menu for the first row.
            if (schdata.IsBatteryTestPage(gridViewClicked.Name) || schdata.IsBatteryTypeTestPage(gridViewClicked.Name))
            {
                // A header click focuses the first editable row, which is row 0 on battery pages
                // and row 1 elsewhere, so later menu actions have a real cell.
                idxRowClicked = 0;
            }
            else
            {
                idxRowClicked = 1;  // Should be the first row on schedules, and the second row on battery tests
            }
            // Even if context menu is initiated by a header, set the focused cell to the right one and select it.
            gridViewClicked.FocusedColumn = info.Column;
            gridViewClicked.FocusedRowHandle = idxRowClicked;
        }

        if ((info.InColumn || info.InColumnPanel || info.InRowCell) && info.Column != null)
        {
            idxColClicked = info.Column.AbsoluteIndex;
        }
        else
        {
            // -1 means no column, and the freeze, move, edit, insert and delete items use it to
            // disable themselves.
            idxColClicked = -1;
        }

        // check if mouse click is on empty area (not on any cell)
        var mouseProcessed = IsMouseClickOnEmptySpace(e);

        if (e.Button == MouseButtons.Right)
        {
            menuAddStep.Enabled = true;
            menuAddManySteps.Enabled = true;
            // Row actions apply to a data row that is not empty space, or to row 0 on battery
            // pages.
            if ((info.RowHandle > 0 && !mouseProcessed) || (idxRowClicked == 0 && (schdata.IsBatteryTypeTestPage(gridViewClicked.Name) || schdata.IsBatteryTestPage(gridViewClicked.Name))))
            {
                bool bStep = true;
                bool bInsert = true;
                if (schdata.IsBatteryTestPage(gridViewClicked.Name) || schdata.IsBatteryTypeTestPage(gridViewClicked.Name))
                {
                    // Battery Test and battery type tests does not allow inserting/deleting new rows.
                    bool bFirstRow = idxRowClicked < schdata.iBattTestPageRequiredRows;
                    bInsert = !bFirstRow;
                    if (info.Column != null && info.Column.AbsoluteIndex == 0)
                    {
                        bStep = !bFirstRow;
                    }
                }

                // Grey out the Insert Step function if the first row is click for a battery test page
                menuInsertStep.Enabled = bInsert;
                menuInsetManySteps.Enabled = bInsert;
                menuDeleteStep.Enabled = bInsert;
                menuMatrixCopy.Enabled = true;
                menuMatrixPaste.Enabled = bStep;
            }
            else
            {
                menuInsertStep.Enabled = false;
                menuInsetManySteps.Enabled = false;
                menuDeleteStep.Enabled = false;
                // For clicks outside rows, copy and paste depend only on whether the click landed
                // on a cell.
                menuMatrixCopy.Enabled = !mouseProcessed;
                menuMatrixPaste.Enabled = !mouseProcessed;
            }

            menuFreezeColumn.Enabled = idxColClicked == -1 ? false : true;
            menuUnfreezeColumn.Enabled = HasFreezedColumn();


            if (schdata.IsBatteryTypeTestPage(gridViewClicked.Name) || schdata.IsBatteryTestPage(gridViewClicked.Name))
            {
                menuEditColumn.Visibility = BarItemVisibility.Never;
            }
            else
            {
                menuEditColumn.Visibility = BarItemVisibility.Always;
            }

            // A battery application hides all four column items. The block below then brings back
            // add, insert and delete for battery pages, but edit stays hidden.
            menuAddColumn.Visibility = menuInsertColumn.Visibility = menuDeleteColumn.Visibility
                = menuEditColumn.Visibility = Console.Shared.INI.IsApplicationBattery() ? BarItemVisibility.Never : BarItemVisibility.Always;

            if (schdata.IsBatteryTypeTestPage(gridViewClicked.Name) || schdata.IsBatteryTestPage(gridViewClicked.Name))
            {
                menuAddColumn.Visibility = BarItemVisibility.Always;
                menuInsertColumn.Visibility = BarItemVisibility.Always;
                menuDeleteColumn.Visibility = BarItemVisibility.Always;
            }

            // Adding a schedule component needs modularity enabled and is never offered in the
            // battery editor.
            menuAddScheduleComponent.Enabled = Solution.Modularity && !IsBatteryEditor;
            menuAddScheduleComponent.Visibility = IsBatteryEditor ? BarItemVisibility.Never : BarItemVisibility.Always;

            // If developer has disabled development materials, disable the column add function from context menu
            menuAddColumn.Enabled = EnableAddColumn();
            // Edit, insert and delete also need a click on a cell rather than on empty space.
            menuEditColumn.Enabled = EnableEditColumn() && !mouseProcessed;
            menuInsertColumn.Enabled = EnableInsertColumn() && !mouseProcessed;
            menuDeleteColumn.Enabled = EnableDeleteColumn() && !mouseProcessed;

            if (schdata.IsBatteryTypeTestPage(gridViewClicked.Name))
            {
                menuCopyToBatteries.Visibility = BarItemVisibility.Always;
            }
            else
            {
                menuCopyToBatteries.Visibility = BarItemVisibility.Never;
            }

            EnableMenuItems();

            if (schdata.CanPreview(gridViewClicked.Name))
            {
                menuPreview.Visibility = BarItemVisibility.Always;
            }
            else
            {
                menuPreview.Visibility = BarItemVisibility.Never;
            }

            // A battery application outside DeveloperMode hides the move items. Otherwise they are
            // enabled by the clicked column's position.
            if (Console.Shared.INI.IsApplicationBattery() && !Console.Shared.INI.ReadBOOL("DeveloperMode", false))
            {
                menuMoveColumnRight.Visibility = BarItemVisibility.Never;
                menuMoveColumnLeft.Visibility = BarItemVisibility.Never;
            }
            else
            {
                menuMoveColumnRight.Enabled = EnableMoveColumnRight();
                menuMoveColumnLeft.Enabled = EnableMoveColumnLeft();
            }
            // Cursor.Position is in screen coordinates, which is what ShowPopup takes.
            popupMatrixPage.ShowPopup(Cursor.Position);
        }
        else if (info.InColumn && info.RowHandle < 0)
        {
            GridColumn srcColumn = info.Column;
            GridColumn destColumn = info.Column;
            // Select multiple column in one operation using Shift
            if (Control.ModifierKeys == Keys.Shift)
            {
                // With Shift held, the selection runs from the left edge of the current selection
                // to the clicked column, for example from column 2 to 5, or from 1 to 2. A left of
                // -1 selects only the clicked column.
                int left = -1;
                int right = -1;
                int newClicked = info.Column.AbsoluteIndex;
                GetSelectedColRange(ref left, ref right);
                if ((newClicked > left) && (left >= 0))
                {
                    srcColumn = gridViewClicked.Columns[left];
                }
                else if ((newClicked < left) && (left >= 0))
                {
                    destColumn = gridViewClicked.Columns[left];
                }
            }

            gridViewClicked.ClearSelection();
            // Battery type schedules select the first row always.
            if (schdata.IsBatteryTypeTestPage(gridViewClicked.Name) || schdata.IsBatteryTestPage(gridViewClicked.Name))
            {
                // Column selection covers every row from the first editable row to the last: row 0
                // on battery pages, row 1 elsewhere.
                gridViewClicked.SelectCells(0, srcColumn, gridViewClicked.RowCount - 1, destColumn);
            }
            // All other schedules select a row starting at index 1.
            else
            {
                gridViewClicked.SelectCells(1, srcColumn, gridViewClicked.RowCount - 1, destColumn);
            }
        }
        else
        {
            gridViewClicked.ClearSelection();
        }
    }

    /// <summary>
    /// Returns the highest VisibleIndex, or 0 if there are no columns or every column is hidden
    /// (-1).
    /// </summary>
    private int GetLastColumnVisibleIndex(GridView view)
    {
        int lastColIndex = 0;
        for (int i = 0; i < view.Columns.Count; ++i)
        {
            if (view.Columns[i].VisibleIndex > lastColIndex)
            {
                lastColIndex = view.Columns[i].VisibleIndex;
            }
        }

        return lastColIndex;
    }

    /// <summary>
    /// Returns the selected cells' columns in the clicked row. If none are selected, it returns the
    /// clicked column, and an empty array if no column was clicked either.
    /// </summary>
    private GridColumn[] GetSelectedColumns()
    {
        GridColumn[] cols = gridViewClicked.GetSelectedCells(idxRowClicked);
        if (cols.Length == 0 && idxColClicked != -1)
        {
            cols = new List<GridColumn>() { gridViewClicked.Columns[idxColClicked] }.ToArray();
        }
        return cols;
    }

    /// <summary>
    /// Moving right is refused online, when no column was clicked, and when the column is already
    /// at or past the last visible position.
    /// </summary>
    private bool EnableMoveColumnRight()
    {
        if (AppInfo.Online) return false;
        if (idxColClicked == -1) return false;

        GridColumn col = gridViewClicked.Columns[idxColClicked];
        if (col == null) return false;

        if (col.VisibleIndex >= GetLastColumnVisibleIndex(gridViewClicked)) return false;

        return true;
    }

    /// <summary>
    /// Moving left is refused online, when no column was clicked, and when the column is already
    /// the leftmost visible one.
    /// </summary>
    private bool EnableMoveColumnLeft()
    {
        if (AppInfo.Online) return false;
        if (idxColClicked == -1) return false;

        GridColumn col = gridViewClicked.Columns[idxColClicked];
        if (col == null) return false;

        if (col.VisibleIndex == 0) return false;

        return true;
    }

    /// <summary>
    /// Adding needs development features turned on and offline mode, but no clicked column.
    /// </summary>
    private bool EnableAddColumn()
    {
        // Check if it's development materials mode
        if (!SolutionBuilderLock.AllowDevelopmentFeatures) return false;

        // Check if it's in online mode
        if (AppInfo.Online)  return false; // Do not allow user to Add,Insert, or Delete column in online mode

        return true;
    }

    /// <summary>
    /// Editing needs offline mode and a clicked column, but not development features.
    /// </summary>
    private bool EnableEditColumn()
    {
        // Check if it's in online mode
        if (AppInfo.Online)  return false; // Do not allow user to Add,Insert, or Delete column in online mode

        if (idxColClicked == -1) return false;

        return true;
    }

    /// <summary>
    /// Inserting needs development features, offline mode and a clicked column. On battery pages,
    /// column 0 cannot be the insert point.
    /// </summary>
    private bool EnableInsertColumn()
    {
        // Check if it's development materials mode
        if (!SolutionBuilderLock.AllowDevelopmentFeatures) return false;

        // Check if it's in online mode
        if (AppInfo.Online) return false; // Do not allow user to Add,Insert, or Delete column in online mode

        if (idxColClicked == -1) return false;

        if (schdata.IsBatteryTypeTestPage(gridViewClicked.Name) || schdata.IsBatteryTestPage(gridViewClicked.Name))
        {
            if (idxColClicked < 1) return false; // The first column cannot be inserted.
        }

        return true;
    }

    /// <summary>
    /// Deleting is allowed only if GetDeleteColumnsRange gives a range starting from the clicked
    /// column, no column in that range is required, and on battery pages the clicked column is not
    /// the first.
    /// </summary>
    private bool EnableDeleteColumn()
    {
        // If developer's materials are disabled or it's online model, hide and disable delete column
        if (!SolutionBuilderLock.AllowDevelopmentFeatures) return false;
        if (AppInfo.Online) return false;

        int delLeft = idxColClicked;
        int delRight = idxColClicked;
        // A false result from the range lookup disables delete. Both ends being -1 means nothing
        // is selected.
        if (!GetDeleteColumnsRange(ref delLeft, ref delRight)) return false;

        // Exit if nothing selected
        if (-1 == delLeft && -1 == delRight) return false;

        SchedulePage page = schdata.GetPage(gridViewClicked.Name);
        if (page == null) return false;

        // If any columns marked required, exit
        for (var i = delLeft; i <= delRight; i++)
        {
            // One required column anywhere in delLeft..delRight blocks the whole delete.
            if (page.aryCols[i].bRequired) return false;
        }

        // If battery page, exit if first column or last column selected
        if (schdata.IsBatteryTypeTestPage(page.PageName) || schdata.IsBatteryTestPage(page.PageName))
        {
            // Battery pages also refuse deletion when they hold fewer than three columns.
            if (idxColClicked == 0 || page.aryCols.Count < 3) return false;
        }

        return true;
    }
    #endregion
}
