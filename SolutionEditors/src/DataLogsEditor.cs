/*
 * Edits the data-log rows of the solution's first DataLogs entry in a grid, with a side list that
 * filters rows by log type or module and hides columns that don't apply to that type. Every edit
 * (cell change, add, delete, cut, paste) is recorded as an undo item on the UndoManager taken from
 * that DataLogs object and sets the collection's IsDirty flag. A typed cell edit takes two steps:
 * gridView1_ShowEditor stores the cell's old value in _OldValue, and gridView1_CellValueChanged
 * turns it into an UndoPropertyChange and clears it; gridView1_ValidatingEditor runs ValidateField
 * before the value is stored. EnableMenuItems recomputes the context menu from _ContextRowHandle,
 * the cell selection and the undo stack, and most event handlers call it. Cells that don't apply
 * to a row's log type are both blocked from editing and shaded grey by the same IsCellReadOnly
 * rule.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraBars;
using DevExpress.XtraSplashScreen;

using Microsoft.Win32;

using Console.Shared;
using SolutionData;

namespace SolutionEditors
{
    public partial class DataLogsEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionBuilderView, ISolutionEditor
    {
        /// <summary>
        /// Log type codes stored in a row's LogType field and offered by the Log Type dropdown; the
        /// constructor builds filter strings from the same codes.
        /// </summary>
        public static LookUpEditValue[] LogTypeValues = new LookUpEditValue[]
        {
            new LookUpEditValue("A", Properties.Resources.LOGTYPE_AVERAGE),
            new LookUpEditValue("S", Properties.Resources.LOGTYPE_SNAPSHOT),
            new LookUpEditValue("T", Properties.Resources.LOGTYPE_TRANSIENT),
        };

        /// <summary>
        /// Output types offered to transient rows; the empty code is the DAT entry.
        /// </summary>
        public static LookUpEditValue[] OutputTypeValues = new LookUpEditValue[]
        {
            new LookUpEditValue("", Properties.Resources.OUTPUTTYPE_DAT),
            new LookUpEditValue("B", Properties.Resources.OUTPUTTYPE_BIN),
            new LookUpEditValue("M", Properties.Resources.OUTPUTTYPE_MDF),
            new LookUpEditValue("MM", Properties.Resources.OUTPUTTYPE_MDFMULTIRATE),
        };
        /// <summary>
        /// Single-entry list that gridView1_CustomRowCellEdit gives to non-transient rows, so they
        /// can only pick DAT.
        /// </summary>
        public static LookUpEditValue[] OutputTypeDatValues = new LookUpEditValue[]
        {
            new LookUpEditValue("", Properties.Resources.OUTPUTTYPE_DAT),
        };
     
        /// <summary>
        /// The edited logs, always the first entry of Solution.DataLogs, assigned in the
        /// constructor.
        /// </summary>
        DataLogs _DataLogs = null;
        UndoManager _UndoManager = null;

        /// <summary>
        /// Cell value captured when an editor opens or before the actions dialog changes a cell;
        /// while it is null, gridView1_CellValueChanged records no undo item, and that handler
        /// resets it to null after each change.
        /// </summary>
        object _OldValue = null;
        /// <summary>
        /// False when the log-setup settings check fails or the logs are read-only; the grid is
        /// then disabled and PopupMenu1_BeforePopup cancels the context menu.
        /// </summary>
        bool _ShowItems = true;
        /// <summary>
        /// Positions saved once the grid is bound; ListBoxControl1_SelectedValueChanged1 puts the
        /// optional columns back at these indexes before deciding which of them to show.
        /// </summary>
        int _colTimeAlignChannelsVisibleIndex = -1;
        int _colRateVisibleIndex = -1;
        int _colDurationVisibleIndex = -1;
        int _colAvgsToRecordVisibleIndex = -1;
        int _colAvgIncludePartialVisibleIndex = -1;
        /// <summary>
        /// Settings key passed to EditorHelper.CheckSettingsShowError.
        /// </summary>
        const string SettingName = "LogSetupFilePath";
        /// <summary>
        /// Row under the mouse when the menu opened, otherwise the focused row; int.MinValue means
        /// none, and any negative value disables the row-based menu items.
        /// </summary>
        int _ContextRowHandle = int.MinValue;
        /// <summary>
        /// Length of the "%&lt;" marker, which is 2; ValidFilename also uses it to step past
        /// "&gt;%", which has the same length.
        /// </summary>
        int SubstitutionLength = "%<".Length;

        public DataLogsEditor()
        {
            InitializeComponent();
            this.HandleDestroyed += DataLogsEditor_HandleDestroyed;
            this.gridView1.HiddenEditor += GridView1_HiddenEditor;
            this.gridView1.InvalidValueException += GridView1_InvalidValueException;
            this.gridView1.CustomColumnDisplayText += GridView1_CustomColumnDisplayText;
            // Column filtering is turned off everywhere, so the only grid filter is the one set
            // from the side list.
            foreach (GridColumn col in this.gridView1.Columns)
            {
                col.OptionsFilter.AllowFilter = false;
            }
            // Makes popupMenu1 the grid's right-click menu; PopupMenu1_BeforePopup decides which
            // Add to End variant it shows.
            barManager1.SetPopupContextMenu(this.gridRows, this.popupMenu1);
            this.popupMenu1.BeforePopup += PopupMenu1_BeforePopup;
            this.popupMenu1.CloseUp += PopupMenu1_CloseUp;
            CreateRepositoryItemLookUpEdit(cmbLogType, LogTypeValues);
            CreateRepositoryItemLookUpEdit(cmbOutputType, OutputTypeValues);
            CreateRepositoryItemLookUpEdit(cmbOutputTypeDat, OutputTypeDatValues);

            // The LOL choices are a fixed "ALL.LOL" entry followed by the bare file name, with no
            // folder, of each log order list in the solution.
            cmbLOL.Items.Add("ALL.LOL");
            foreach (LogOrderList item in Solution.LogOrderLists.List)
            {
                string file = System.IO.Path.GetFileName(item.RelativeFilePath);
                cmbLOL.Items.Add(file);

            }

            // The IPA column holds the text TRUE or FALSE, chosen from a list with typing disabled
            // by the designer settings.
            cmbAvgIPA.Items.Add("TRUE");
            cmbAvgIPA.Items.Add("FALSE");

            // One slot more than there are log header forms, for the leading "<Default>" entry:
            // with three forms the array holds four values. The guard stops filling once the array
            // is full.
            var uvlValues = new LookUpEditValue[Solution.LogHeaderForms.List.Count + 1];
            int i = 0;
            uvlValues[i++] = new LookUpEditValue("<Default>", null);
            foreach (LogHeaderForms item in Solution.LogHeaderForms.List)
            {
                if (i >= uvlValues.Length)
                    break;

                uvlValues[i++] = new LookUpEditValue(item.Name, null);
            }


            CreateRepositoryItemLookUpEdit(cmbUvl, uvlValues);

            // Editing needs both a passing settings check and logs that are not read-only; when
            // either fails, the grid is disabled but still shows the rows.
            _DataLogs = Solution.DataLogs.List[0];
            _ShowItems = CheckSettingsShowError() && !_DataLogs.ReadOnly;
            if (!_ShowItems)
            {
                this.gridRows.Enabled = false;
            }

            // The UndoCalled subscription is removed again in DataLogsEditor_HandleDestroyed.
            _UndoManager = _DataLogs.UndoManager;
            _UndoManager.UndoCalled += UndoManager_UndoCalled;

            gridRows.DataSource = _DataLogs.Rows;
            gridView1.BestFitColumns();
            _colTimeAlignChannelsVisibleIndex = colTimeAlignChannels.VisibleIndex;
            _colRateVisibleIndex = colRate.VisibleIndex;
            _colDurationVisibleIndex = colDuration.VisibleIndex;
            _colAvgsToRecordVisibleIndex = colAvgsToRecord.VisibleIndex;
            _colAvgIncludePartialVisibleIndex = colAvgIncludePartial.VisibleIndex;

            // Each side-list value is a grid filter string that ExtractLogType and ExtractModuleID
            // parse back later; the empty value shows every row.
            var tableValues = new List<LookUpEditValue>();

            tableValues.Add(new LookUpEditValue("", Properties.Resources.ALL));
            tableValues.Add(new LookUpEditValue("[LogType] = 'A'", Properties.Resources.LOGTYPE_AVERAGE));
            tableValues.Add(new LookUpEditValue("[LogType] = 'S'", Properties.Resources.LOGTYPE_SNAPSHOT));
            tableValues.Add(new LookUpEditValue("[LogType] = 'T'", Properties.Resources.LOGTYPE_TRANSIENT));

            // With modularity on, adds one filter for rows with an empty ModuleID, labelled SYS,
            // and one per module, each with a matching Add to End submenu item tagged with that
            // module ID.
            if (Solution.Modularity)
            {
                tableValues.Add(new LookUpEditValue("[ModuleID] = ''", Properties.Resources.SYS));
                CreateAddToEndButton(Properties.Resources.SYS, "");

                foreach (SolutionData.Module module in Solution.Modules.List)
                {
                    tableValues.Add(new LookUpEditValue($"[ModuleID] = '{module.prefix}'", module.prefix));
                    CreateAddToEndButton(module.prefix, module.prefix);

                }
            }

            listBoxControl1.DataSource = tableValues;
            listBoxControl1.DisplayMember = "Display";
            listBoxControl1.ValueMember = "Value";
            this.listBoxControl1.SelectedValueChanged += ListBoxControl1_SelectedValueChanged1;
            // Selects the All entry, whose empty value clears the grid filter.
            listBoxControl1.SelectedValue = "";
        }

        /// <summary>
        /// Creates a submenu item under btnAddToEndModuleID. Its Tag holds the module ID ("" for
        /// SYS) that btnAddToEnd_ItemClick gives to the new row.
        /// </summary>
        BarButtonItem CreateAddToEndButton(string Name, string ModuleID)
        {
            var item = new BarButtonItem(barManager1, Name);
            item.Tag = ModuleID;

            item.ItemClick += btnAddToEnd_ItemClick;
            btnAddToEndModuleID.AddItem(item);
            return item;
        }

        /// <summary>
        /// The Module ID column shows SYS for a null or empty ID. The Name column prefixes "*" on
        /// rows whose IsDirty is set, so "Log1" shows as "*Log1"; UpdateDirtyMarks repaints to
        /// refresh these marks.
        /// </summary>
        void GridView1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column == colModuleID)
            {
                if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
                    e.DisplayText = Properties.Resources.SYS;
            }
            else if (e.Column == colName)
            {
                // Guards the row lookup. The upper bound uses <, so an index equal to Count is
                // excluded.
                if (e.ListSourceRowIndex >= 0 && e.ListSourceRowIndex < _DataLogs.Rows.Count)
                {
                    if (_DataLogs.Rows[e.ListSourceRowIndex].IsDirty)
                    {
                        e.DisplayText = "*" + e.Value?.ToString();
                    }

                }
            }
        }

        /// <summary>
        /// Returns the selected side-list value, such as "[LogType] = 'A'", or "" for All.
        /// </summary>
        string GetFilter()
        {
            return listBoxControl1.SelectedValue.ToString();
        }

        /// <summary>
        /// Splitting on single quotes puts the quoted code at index 1, so "[LogType] = 'S'" yields
        /// "S". Any other filter leaves Value unchanged, which is why callers set it to "" first.
        /// </summary>
        void ExtractLogType(string Filter, ref string Value)
        {
            if (Filter.StartsWith("[LogType]"))
            {
                var values = Filter.Split('\'');
                if (values.Length >= 2)
                    Value = values[1];
            }
        }

        /// <summary>
        /// Parses module filters the same way. It returns true for every [ModuleID] filter,
        /// including SYS, whose value is "", so callers can tell the SYS filter apart from having
        /// no module filter.
        /// </summary>
        bool ExtractModuleID(string Filter, ref string Value)
        {
            bool hasValue = false;
            if (Filter.StartsWith("[ModuleID]"))
            {
                var values = Filter.Split('\'');
                if (values.Length >= 2)
                {
                    Value = values[1];
                    hasValue = true;
                }
            }
            return hasValue;
        }
        /// <summary>
        /// Repaints the grid so the "*" marks drawn by GridView1_CustomColumnDisplayText match the
        /// rows' current IsDirty state.
        /// </summary>
        public void UpdateDirtyMarks()
        {
            gridView1.Invalidate();
        }
        /// <summary>
        /// Applies the chosen filter, then resets the optional columns to their saved positions
        /// before setting visibility. Snapshot hides Rate, Duration, Time Align and both averaging
        /// columns; Average hides Time Align; Transient hides the two averaging columns.
        /// </summary>
        void ListBoxControl1_SelectedValueChanged1(object sender, EventArgs e)
        {
            var value = GetFilter();
            var LogType = "";
            ExtractLogType(value, ref LogType);

            gridView1.ActiveFilterString = value;

            var isSnapshot = DataLogsRow.IsLogTypeSnapshot(LogType);
            var isAverage = DataLogsRow.IsLogTypeAverage(LogType);
            var isTransient = DataLogsRow.IsLogTypeTransient(LogType);

            this.colTimeAlignChannels.VisibleIndex = _colTimeAlignChannelsVisibleIndex;
            this.colRate.VisibleIndex = _colRateVisibleIndex;
            this.colDuration.VisibleIndex = _colDurationVisibleIndex;
            this.colAvgsToRecord.VisibleIndex = _colAvgsToRecordVisibleIndex;
            this.colAvgIncludePartial.VisibleIndex = _colAvgIncludePartialVisibleIndex;

            colDuration.Visible = !isSnapshot;
            colRate.Visible = !isSnapshot;
            colTimeAlignChannels.Visible = !isAverage && !isSnapshot;
            colAvgsToRecord.Visible = !isTransient && !isSnapshot;
            colAvgIncludePartial.Visible = !isTransient && !isSnapshot;
        }

        /// <summary>
        /// Clears the captured value when the editor closes, so a later cell change cannot reuse
        /// it. BeginInvoke defers the menu refresh until the grid has finished hiding the editor.
        /// </summary>
        void GridView1_HiddenEditor(object sender, EventArgs e)
        {
            _OldValue = null;
            BeginInvoke(new Action(EnableMenuItems));
        }

        /// <summary>
        /// When editing is disabled the menu does not open. Otherwise the row under the cursor
        /// becomes the context row. With modularity on, any module filter, SYS included, shows the
        /// plain Add to End, which takes the module from the filter; without one, the submenu lets
        /// the user choose the module.
        /// </summary>
        void PopupMenu1_BeforePopup(object sender, CancelEventArgs e)
        {
            if (!_ShowItems)
            {
                e.Cancel = true;
                return;
            }
            var view = gridView1;
            view.Focus();
            var info = view.CalcHitInfo(gridRows.PointToClient(Cursor.Position));
            _ContextRowHandle = info.RowHandle;

            if (Solution.Modularity)
            {
                var filter = GetFilter();
                var v = "";
                bool hasValue = ExtractModuleID(filter, ref v);

                btnAddToEnd.Visibility = hasValue ? BarItemVisibility.Always : BarItemVisibility.Never;
                btnAddToEndModuleID.Visibility = hasValue ? BarItemVisibility.Never : BarItemVisibility.Always;

            }

            EnableMenuItems();
        }

        /// <summary>
        /// Once the menu closes, the focused row becomes the context row again.
        /// </summary>
        void PopupMenu1_CloseUp(object sender, System.EventArgs e)
        {
            _ContextRowHandle = gridView1.FocusedRowHandle;
            EnableMenuItems();
        }

        public static bool CheckSettingsShowError()
        {
            return EditorHelper.CheckSettingsShowError(SettingName);
        }

        #region ISolutionEditor
        /// <summary>
        /// The setter ignores its value; this editor always works on the first DataLogs entry.
        /// </summary>
        public object Item { get { return _DataLogs; } set{} }

        /// <summary>
        /// Moves to a search hit. Other FindItem types are ignored, and so are rows FindRow can't
        /// map (it returns int.MinValue) and field names with no column; otherwise only the
        /// matching cell is left selected and focused.
        /// </summary>
        public FindItem FindItem
        {
            set
            {
                var fi = value as DelimitedFieldRowFindItem;
                if (fi == null)
                    return;

                int row = gridView1.FindRow(fi.Row);
                if(row != int.MinValue)
                {
                    GridColumn col = gridView1.Columns.ColumnByFieldName(fi.FieldName);
                    if (col != null)
                    {
                        gridView1.ClearSelection();
                        gridView1.FocusedRowHandle = row;
                        gridView1.FocusedColumn = col;
                        gridView1.SelectCell(row, col);
                    }
                }
            }
        } 
        #endregion

        /// <summary>
        /// Detaches from the undo manager so it stops calling into this control once the handle is
        /// gone.
        /// </summary>
        void DataLogsEditor_HandleDestroyed(object sender, EventArgs e)
        {
            if (_UndoManager != null)
            {
                _UndoManager.UndoCalled -= UndoManager_UndoCalled;
            }
        }

        /// <summary>
        /// After any undo or redo, refreshes the menu. For a single property change on a row that
        /// this grid shows, it also focuses the changed cell; other undo kinds, such as adds,
        /// removes or grouped changes, stop after the refresh.
        /// </summary>
        void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            EnableMenuItems();

            var pc = Item as UndoPropertyChange;
            if (pc == null)
                return;

            var row = pc.Object as DataLogsRow;
            if (row == null)
                return;

            var col = gridView1.Columns.ColumnByFieldName(pc.PropertyName);
            if (col == null)
                return;
            int rowHandle = gridView1.FindRow(row);
            if (rowHandle < 0)
                return;
            gridView1.Focus();
            gridView1.FocusedColumn = col;
            gridView1.FocusedRowHandle = rowHandle;
        }

        /// <summary>
        /// Records an undo item, holding the row, the field name, the captured old value and the
        /// new value, only when a value was captured. A change made while _OldValue is null records
        /// nothing here.
        /// </summary>
        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (_OldValue != null)
            {
                var row = (sender as GridView).GetRow(e.RowHandle) as DataLogsRow;
                var ffn = e.Column.FieldName;
                var uo = new UndoPropertyChange(row, ffn, _OldValue, e.Value);
                _DataLogs.Collection.IsDirty = true;
                _UndoManager.Add(uo);
                EnableMenuItems();
            }
            _OldValue = null;
        }

        /// <summary>
        /// Snapshot rows lock Rate and Duration; non-average rows lock Avgs To Record and Include
        /// Partial Avg; average and snapshot rows lock Time Align Channels. For a transient row
        /// only the two averaging columns are locked, and every other column is always editable.
        /// </summary>
        bool IsCellReadOnly(DataLogsRow Row, GridColumn Col)
        {
            bool readOnly = false;
            if (Col == colRate)
            {
                if (Row.IsSnapshot)
                    readOnly = true;
            }
            else if (Col == colDuration)
            {
                if (Row.IsSnapshot)
                    readOnly = true;
            }
            else if (Col == colAvgsToRecord)
            {
                if (!Row.IsAverage)
                    readOnly = true;
            }
            else if (Col == colAvgIncludePartial)
            {
                if (!Row.IsAverage)
                    readOnly = true;
            }
            else if (Col == colTimeAlignChannels)
            {
                if (Row.IsAverage || Row.IsSnapshot)
                    readOnly = true;
            }
            return readOnly;
        }

        /// <summary>
        /// Cancels editing of locked cells. For an editable cell it reads the old value by
        /// reflection on the property named by the column's FieldName, so every editable column's
        /// FieldName must match a DataLogsRow property.
        /// </summary>
        void gridView1_ShowEditor(object sender, CancelEventArgs e)
        {
            var view = sender as GridView;
            var row = view.GetRow(view.FocusedRowHandle) as DataLogsRow;
            var col = view.FocusedColumn;
            var ro = IsCellReadOnly(row, col);
            e.Cancel = ro;
            if (!ro)
            {
                if (row != null && col != null)
                {
                    _OldValue = row.GetType().GetProperty(col.FieldName).GetValue(row, null);
                }
                else
                    _OldValue = null;
            }
        }

        /// <summary>
        /// Delete is enabled only when the context row is a DataLogsRow. Copy needs a context row
        /// or a selection.
        /// </summary>
        void EnableMenuItems()
        {
            var view=gridView1;
            var rowSelected = _ContextRowHandle >= 0;
            var targetIsButterfly = false;
            if (rowSelected)
            {
                var row = view.GetRow(_ContextRowHandle);
                if (row is DataLogsRow)
                    targetIsButterfly = true;
            }

            btnDelete.Enabled = targetIsButterfly;

            int[] rows = null;
            GridColumn[] columns = null;
            bool copy = CopyPasteHelper.GetSelection(view, out rows, out columns);
            btnCopy.Enabled = rowSelected || copy;
            bool readOnly = false;
            // Stops at the first locked cell in the selection; one locked cell is enough to
            // disable Cut.
            if (rows != null && columns != null)
            {
                for (int r = 0; r < rows.Length; r++)
                {
                    int rowHandle = rows[r];
                    var row = view.GetRow(rowHandle) as DataLogsRow;
                    for (int c = 0; c < columns.Length; c++)
                    {
                        if (IsCellReadOnly(row, columns[c]))
                        {
                            readOnly = true;
                            break;
                        }
                    }
                    if(readOnly)
                        break;
                }
            }

            var focusedRow = view.GetRow(view.FocusedRowHandle) as  DataLogsRow;
            var focusedColumn = view.FocusedColumn;

            btnCut.Enabled = copy && !readOnly;
            // Paste needs a selection and clipboard text. A selection with a locked cell is still
            // accepted when it spans every grid column, that is, whole rows.
            btnPaste.Enabled = copy && Clipboard.ContainsText() &&
                (!readOnly || columns.Length == gridView1.Columns.Count);
            var canUndoRedo = _UndoManager != null;
            btnUndo.Enabled = canUndoRedo && _UndoManager.CanUndoRedo(true, this);
            btnRedo.Enabled = canUndoRedo && _UndoManager.CanUndoRedo(false, this);
            // Because && binds tighter than ||, the Wait Channel column enables Select Channel on
            // its own; Rate, Duration and the two averaging columns also need a context row and a
            // non-snapshot focused row.
            btnSelectChannel.Enabled = rowSelected && !focusedRow.IsSnapshot &&
                (focusedColumn == colRate || focusedColumn == colDuration || focusedColumn == colAvgsToRecord || focusedColumn == colAvgIncludePartial) || focusedColumn == colChannelWaitFor;
        }
        /// <summary>
        /// Refuses to go past MAX_LOGS and shows a message. The plain button takes the module from
        /// the filter and a submenu item from its Tag. If the filter names a log type that differs
        /// from the new row's type, that type is set, and non-snapshot rows get Rate and Duration
        /// of "10". The add is recorded as an UndoListAdd.
        /// </summary>
        void btnAddToEnd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_DataLogs.Rows.Count >= calneNixLimits.MAX_LOGS)
            {
                XtraMessageBox.Show(string.Format(Properties.Resources.DATALOG_MAX_LOGS, calneNixLimits.MAX_LOGS));
                return;
            }
            var value = GetFilter();
            var LogType = "";
            ExtractLogType(value, ref LogType);
            var moduleID = "";
            if (e.Item == btnAddToEnd)
            {
                ExtractModuleID(value, ref moduleID);
            }
            else if (e.Item.Tag != null)
            {
                moduleID = e.Item.Tag.ToString();
            }

            DataLogsRow row = _DataLogs.AddNew(moduleID);
            if (!string.IsNullOrEmpty(LogType) && string.Compare(row.LogType, LogType, true) != 0)
            {
                row.LogType = LogType;
                if (!row.IsSnapshot)
                {
                    row.Duration = "10";
                    row.Rate = "10";
                }
            }

            var uo = new UndoListAdd(_DataLogs.Rows, row);
            _DataLogs.Collection.IsDirty = true;
            _UndoManager.Add(uo);
        }

        /// <summary>
        /// Does nothing when the context row is not a data-log row, for example when there is no
        /// row under the cursor. Otherwise the row is removed from its parent's Rows first and then
        /// recorded as an UndoListRemove.
        /// </summary>
        void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var view = gridView1;
            var row = view.GetRow(_ContextRowHandle) as DataLogsRow;
            if (row == null)
            {
                return;
            }
            var dataLogs = row.Parent;

            dataLogs.Rows.Remove(row);
            var uo = new UndoListRemove(dataLogs.Rows, row);
            dataLogs.Collection.IsDirty = true;
            _UndoManager.Add(uo);
        }

        /// <summary>
        /// Refreshes the menu state first, because Ctrl+X and Ctrl+C reach here without the menu
        /// opening. Null text aborts; empty text skips the clipboard but a cut still goes ahead. A
        /// cut clears the cells through CopyPasteHelper and gathers their changes into one group,
        /// so a single undo restores them all.
        /// </summary>
        void CutCopy(bool Cut)
        {
            EnableMenuItems();
            if (Cut && !btnCut.Enabled)
                return;
            var text = CopyPasteHelper.GetCopyText(gridView1);
            if (text == null)
                return;
            if(text.Length > 0)
                Clipboard.SetText(text);
            if (Cut)
            {
                var group = new UndoPropertyChangeMany(null);
                CopyPasteHelper.Cut(gridView1, group);
                _DataLogs.Collection.IsDirty = true;
                _UndoManager.Add(group);
            }
        }

        void btnCut_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CutCopy(true);
        }

        void btnCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CutCopy(false);
        }

        /// <summary>
        /// Callback for CopyPasteHelper.ValidatePasteText that checks each pasted value with the
        /// same rules as typing, leaving the target row out of the name-uniqueness check.
        /// </summary>
        string ValidatePaste(int RowHandle, GridColumn Col, string Text)
        {
            var row = gridView1.GetRow(RowHandle) as DataLogsRow;
            return ValidateField(ref Text, Col, row);
        }

        /// <summary>
        /// Rechecks the clipboard and menu state, because Ctrl+V can fire without the menu. The
        /// whole paste is validated before any cell changes, and any message stops it. With an
        /// editor open, the captured value is dropped so only the group records the change. The
        /// group is added only when PasteText reports success.
        /// </summary>
        void btnPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!Clipboard.ContainsText())
                return;
            EnableMenuItems();
            if (!btnPaste.Enabled)
                return;
            var text = Clipboard.GetText();
            int[] Rows = null;
            GridColumn[] Columns = null;
            CopyPasteHelper.GetSelection(gridView1, out Rows, out Columns);
            string msg = CopyPasteHelper.ValidatePasteText(Rows, Columns, text, ValidatePaste);
            if(!string.IsNullOrEmpty(msg))
            {
                Solution.MsgBox(msg, MessageBoxButtons.OK);
                return;
            }

            if (gridView1.ActiveEditor != null)
            {
                _OldValue = null;
            }

            var group = new UndoPropertyChangeMany(null);

            if (CopyPasteHelper.PasteText(gridView1, text, group))
            {
                _DataLogs.Collection.IsDirty = true;
                _UndoManager.Add(group);
            }
        }

        /// <summary>
        /// The context row follows the focused row whenever focus moves.
        /// </summary>
        void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            _ContextRowHandle = e.FocusedRowHandle;
            EnableMenuItems();
        }

        /// <summary>
        /// Undo and redo pass this control to the manager, which CanUndoRedo in EnableMenuItems
        /// also receives.
        /// </summary>
        void btnUndo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_UndoManager != null)
                _UndoManager.UndoRedo(true, this);
        }

        void btnRedo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_UndoManager != null)
                _UndoManager.UndoRedo(false, this);
        }
        /// <summary>
        /// Sets up a lookup editor with a single Display column and no header or footer. It stores
        /// the Value member, and its dropdown is as tall as the number of items, so three log types
        /// show three rows.
        /// </summary>
        public static void CreateRepositoryItemLookUpEdit(RepositoryItemLookUpEdit le, ICollection<LookUpEditValue> values)
        {
            le.ShowFooter = false;
            le.ShowHeader = false;

            le.DisplayMember = "Display";
            le.ValueMember = "Value";
            le.DropDownRows = values.Count;
            le.Columns.Clear();
            le.Columns.Add(new LookUpColumnInfo("Display"));
            le.DataSource = values;
        }

        /// <summary>
        /// Accepts one or more ASCII letters, digits or underscores: "Log_1" passes, "Log 1" fails.
        /// </summary>
        bool ValidName(string name)
        {
            return Regex.IsMatch(name, "^[a-zA-Z0-9_]+$");

        }
        /// <summary>
        /// Each "%&lt;" must be closed by a later "&gt;%" with text between them, markers may not
        /// nest, and no stray "&gt;%" is allowed. After the markers are removed, the name may
        /// contain neither invalid file-name characters nor spaces, so "run_%&lt;n&gt;%.dat"
        /// passes.
        /// </summary>
        bool ValidFilename(string filename)
        {
            int iBegin = filename.IndexOf("%<");
            int iEnd = filename.IndexOf(">%");
            // A ">%" before the first "%<", or any ">%" when there is no "%<", fails: "a>%b" is
            // rejected here.
            if (iEnd >= 0 && (iBegin < 0 || iEnd < iBegin))
                return false;

            while (iBegin >= 0)
            {
                iEnd = filename.IndexOf(">%", iBegin + SubstitutionLength);
                if (iEnd < 0)
                    return false;
                // An empty substitution fails: for "%<>%x", iBegin 0 finds iEnd 2, and 2 <= 0 + 2.
                if (iEnd <= iBegin + SubstitutionLength)
                    return false;
                iBegin = filename.IndexOf("%<", iBegin + SubstitutionLength);
                // A new "%<" before the current end means nesting: in "%<a%<b>%" the second start,
                // at 3, precedes the end at 6.
                if (iBegin >= 0 && iBegin < iEnd)
                    return false;
                // After the last pair, any further ">%" fails, so "%<a>%b>%" is rejected.
                if (iBegin < 0)
                {
                    iEnd = filename.IndexOf(">%", iEnd + SubstitutionLength);
                    if (iEnd >= 0)
                        return false;
                }
            }

            // Only the markers are removed, so the text inside a substitution is also checked:
            // "%<a b>%" fails on its space.
            filename = filename.Replace("%<", "");
            filename = filename.Replace(">%", "");

            return filename.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && filename.IndexOf(" ")<0;

        }

        /// <summary>
        /// Returns "" for a valid channel, otherwise a message. It accepts "name" or "name[index]",
        /// where "[" must come before "]" and cannot be the first character. The name's type comes
        /// from RDB. By default only types whose text contains "Virtual Output" pass; with
        /// OnlyVirtualOutputs false, any type without "String" passes.
        /// </summary>
        string ValidateChannel(string ChannelName, bool OnlyVirtualOutputs = true)
        {
            ChannelName = ChannelName.Trim();
            int lIndex = ChannelName.IndexOf("[");
            int rIndex = ChannelName.IndexOf("]");
            if (lIndex >= 0 && rIndex < lIndex)
                return Properties.Resources.DATALOG_CHANNEL_INVALID_INDEX_FORMAT;
            // Catches a "]" with no "[", and a "[" at position 0, which leaves no name.
            if (lIndex <= 0 && rIndex >= 0)
                return Properties.Resources.DATALOG_CHANNEL_INVALID_INDEX_FORMAT;

            string name;
            string index = null;
            if (lIndex < 0 && rIndex < 0)
            {
                name = ChannelName;
            }
            else
            {
                name = ChannelName.Substring(0, lIndex).Trim();
                index = ChannelName.Substring(lIndex + 1, rIndex - lIndex - 1).Trim();
            }

            short ct = RDB.GetChannelType(name);
            if (ct < 0)
                return Properties.Resources.DATALOG_CHANNEL_UNKNOWN;
            string type = RDB.GetChanType(ct);

            if (OnlyVirtualOutputs)
            {
                if (string.IsNullOrEmpty(type) || type.IndexOf("Virtual Output", System.StringComparison.OrdinalIgnoreCase) < 0)
                    return Properties.Resources.DATALOG_ONLY_VIRTUAL_OUTPUT_ALLOWED;
            }
            else if (string.IsNullOrEmpty(type) || type.IndexOf("String", System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return string.Format(Properties.Resources.DATALOG_ONLY_NUMERIC_ALLOWED, this.colChannelWaitFor.Caption);
            }

            // Array types need an index and non-arrays may not have one. The index is either
            // "$index$" in any case, or a number of at least 0: "Ch[3]" passes and "Ch[-1]" fails.
            var isArray = type.IndexOf("Array", System.StringComparison.OrdinalIgnoreCase) > 0;
            if (!string.IsNullOrEmpty(index))
            {
                if (!isArray)
                    return Properties.Resources.DATALOG_CHANNEL_INDEX_REQUIRES_ARRAY;
                // Strips the dollar signs, so "$INDEX$" becomes "INDEX" and is then compared with
                // "index" ignoring case.
                if (index.Length > 2 && '$' == index[0] && '$' == index[index.Length - 1])
                {
                    index = index.Substring(1, index.Length - 2);
                    if (string.Compare(index, "index", true) != 0)
                        return Properties.Resources.DATALOG_CHANNEL_INVALID_INDEX;
                }
                else
                {
                    double val = -1;
                    if (!double.TryParse(index, out val))
                        return Properties.Resources.DATALOG_CHANNEL_INVALID_INDEX;
                    if (val < 0)
                        return Properties.Resources.DATALOG_CHANNEL_INVALID_INDEX;
                }
            }
            else if (isArray)
                return Properties.Resources.DATA_CHANNEL_ARRAY_REQUIRES_INDEX;
            return string.Empty;
        }

        /// <summary>
        /// A numeric rate is checked by ControlGroup.CheckFrequency on the original text. Any other
        /// text must name a virtual-output channel.
        /// </summary>
        bool ValidRate(string rate, out string messages)
        {
            messages = string.Empty;
            float val = 0;
            if (float.TryParse(rate, out val))
            {
                messages = ControlGroup.CheckFrequency(rate, string.Empty);
            }
            else
                messages = ValidateChannel(rate);
            return string.IsNullOrEmpty(messages);
        }

        /// <summary>
        /// A numeric duration must be above zero, so "0" and "-5" fail; any other text must name a
        /// valid virtual-output channel. ValidateField applies the same rule to Avgs To Record.
        /// </summary>
        bool ValidDuration(string duration, out string messages)
        {
            bool valid = false;
            messages =  string.Empty;
            float val = 0;
            if (float.TryParse(duration, out val))
            {
                valid = val > 0;
                if (!valid)
                    messages = Properties.Resources.DATALOG_INVALID_DURATION_VALUE;
            }
            else
            {
                messages = ValidateChannel(duration);
                valid = string.IsNullOrEmpty(messages);
            }

            return valid; ;
        }

        /// <summary>
        /// An empty wait channel is allowed. Otherwise any non-string channel passes, not just
        /// virtual outputs.
        /// </summary>
        bool ValidChannelWaitFor(string WaitFor, out string Messages)
        {
            if (string.IsNullOrEmpty(WaitFor))
                Messages = string.Empty;
            else
                Messages = ValidateChannel(WaitFor, false);
            return string.IsNullOrEmpty(Messages);
        }

        /// <summary>
        /// ValidatingEditor has already shown its own message before marking a value invalid, so
        /// the grid's default error handling is suppressed.
        /// </summary>
        void GridView1_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            e.ExceptionMode = ExceptionMode.Ignore;
        }

        /// <summary>
        /// Posted through BeginInvoke from gridView1_ValidatingEditor so it runs after validation
        /// ends; it reselects the rejected cell and reopens its editor.
        /// </summary>
        void HandleErrorFocus(GridColumn Col, int Row)
        {
            gridView1.FocusedColumn = Col;
            gridView1.FocusedRowHandle = Row;
            gridView1.ClearSelection();
            gridView1.SelectCell(Row, Col);
            gridView1.ShowEditor();
        }

        /// <summary>
        /// Trims Value through ref so that callers store the trimmed text. It returns null when the
        /// value is valid, otherwise a message. A name must be non-empty, use valid characters and
        /// be unique among rows other than Ignore. An output filename is required. Columns not
        /// listed here always pass.
        /// </summary>
        string ValidateField(ref string Value, GridColumn Col, DataLogsRow Ignore)
        {
            string messages=null;
            Value = Value.Trim();
            if (Col == colName)
            {
                if (Value.Length == 0 || !ValidName(Value))
                {
                    messages = Properties.Resources.DATALOG_INVALID_NAME;
                }
                else if (!ValidName(Value))
                {
                    Solution.MsgBox(Properties.Resources.DATALOG_INVALID_NAME, MessageBoxButtons.OK);
                    Value = RemoveInvalidCharsName(Value);
                }
                else if (this._DataLogs.NameExists(Value, Ignore))
                {
                    messages = string.Format(Properties.Resources.DATALOG_NAME_IN_USE, Value);
                }
            }
            else if (Col == colOutputFilename)
            {
                if (Value.Length == 0 || !ValidFilename(Value))
                {
                    messages =string.Format(Properties.Resources.DATALOG_INVALID_FILENAME, Value);
                }
            }
            else if (Col == colRate)
            {
                string msg;
                if (!ValidRate(Value, out msg))
                    messages = msg;
            }
            else if (Col == colDuration)
            {
                string msg;
                if (!ValidDuration(Value, out msg))
                    messages = msg;
            }
            else if(Col == colAvgsToRecord)
            {
                string msg;
                if (!ValidDuration(Value, out msg))
                    messages = msg;
            }
            else if (Col == colChannelWaitFor)
            {
                string msg;
                if (!ValidChannelWaitFor(Value, out msg))
                    messages = msg;
            }
            return messages;
        }
        /// <summary>
        /// On failure it shows the message, marks the value invalid and posts the refocus. On
        /// success the trimmed text replaces what was typed.
        /// </summary>
        void gridView1_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            var view = sender as GridView;
            var col = view.FocusedColumn;
            var row = view.GetRow(view.FocusedRowHandle) as DataLogsRow;
            var v = e.Value.ToString().Trim();
          
           var msg = ValidateField(ref v, col, row);
            if (!string.IsNullOrEmpty(msg))
            {
                Solution.MsgBox(msg, MessageBoxButtons.OK);
                e.Valid = false;

                BeginInvoke(new Action<GridColumn,int>(HandleErrorFocus), col, view.FocusedRowHandle);
                return;
            }
            e.Value = v;
        }

        /// <summary>
        /// Drops every character that is not an ASCII letter, digit or underscore: "Log 1!" becomes
        /// "Log1".
        /// </summary>
        string RemoveInvalidCharsName(string name)
        {
            name = Regex.Replace(name, @"[^a-zA-Z0-9_]", string.Empty);
            return name;
        }

        /// <summary>
        /// Greys locked cells unless they are selected, so the selection highlight stays visible.
        /// Any exception, such as a handle that does not map to a DataLogsRow, leaves the default
        /// style.
        /// </summary>
        void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            try
            {
                DataLogsRow row = (DataLogsRow)gridView1.GetRow(e.RowHandle);
                GridColumn col = e.Column;
                if (IsCellReadOnly(row, col))
                {
                    if (!gridView1.IsCellSelected(e.RowHandle, col))
                        e.Appearance.BackColor = Color.LightGray;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps the enabled flags current while typing, because the shortcut handlers check them.
        /// </summary>
        void gridView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            EnableMenuItems();

        }

        /// <summary>
        /// The action columns are not edited inline; a click opens DataLogActionsForm on the
        /// focused cell. On OK, the old text goes into _OldValue before the new value is set, so
        /// gridView1_CellValueChanged records the undo item.
        /// </summary>
        void gridView1_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            var view = sender as GridView;
            if (e.Column == colPostLogActions || e.Column == colPreLogActions)
            {
                int rowHandle = view.FocusedRowHandle;
                GridColumn col = view.FocusedColumn;
                string old = (string)view.GetRowCellValue(rowHandle, col);

                var form = new DataLogActionsForm();
                form.Actions = old;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    _OldValue = old;
                    view.SetRowCellValue(rowHandle, col, form.Actions);
                    view.RefreshData();

                }
            }
        }

        /// <summary>
        /// Opens the channel picker with the cell's current value and a 256-character buffer. A
        /// return of 1 means a name was chosen. That name is checked with the wait-channel rule or
        /// the virtual-output rule, depending on the column, and is then written to that column in
        /// every selected row.
        /// </summary>
        void btnSelectChannel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var rowHandle = gridView1.FocusedRowHandle;
            GridColumn col = gridView1.FocusedColumn;
            var old = (string)gridView1.GetRowCellValue(rowHandle, col);
            StringBuilder data = new StringBuilder(256);
            uint flags = 4u;
            if (1 == Displays.SelectChannelNameEx(old,
                data, 256, flags, INI.IsSolutionBcTS(), ""))
            {
                old = data.ToString().Trim();
                string messages;
                if (col == colChannelWaitFor)
                    ValidChannelWaitFor(old, out messages);
                else
                    messages = ValidateChannel(old);
                if (!string.IsNullOrEmpty(messages))
                {
                    Solution.MsgBox(messages, MessageBoxButtons.OK);
                    return;
                }
                foreach (var index in gridView1.GetSelectedRows())
                {
                    gridView1.SetRowCellValue(index, col, old);
                }
                gridView1.RefreshData();
            }
        }

        /// <summary>
        /// Transient rows get the full output-type list; other rows can choose only DAT. A handle
        /// with no DataLogsRow keeps the column's default editor.
        /// </summary>
        private void gridView1_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column == colOutputType)
            {
                var view = sender as GridView;
                DataLogsRow row = view.GetRow(e.RowHandle) as DataLogsRow;
                if (row == null)
                    return;
                if (row.IsTransient)
                    e.RepositoryItem = this.cmbOutputType;
                else
                    e.RepositoryItem = this.cmbOutputTypeDat;
            }
        }
    }
}
