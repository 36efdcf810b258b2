/*
 * Shows a log order list as a grid of channel rows, where users add channels (through a picker
 * dialog or by dropping ';'-separated text), delete, reorder, cut, copy, paste and undo edits. The
 * Item setter binds the grid to the list's Rows, takes the list's UndoManager and picks black-box
 * mode, which hides the statistic columns and changes the channel limit. Every change goes through
 * the shared _UndoManager and sets a dirty flag on the list or its collection. _ContextRowHandle
 * (the row the popup menu or focus points at) and EnableMenuItems together decide which menu
 * commands are enabled. An old cell value is captured in CellValueChanging and consumed in
 * CellValueChanged to build an undo entry.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using Console.Shared;
using SolutionData;
using SolutionEditors.Properties;
using Resources = SolutionEditors.Properties.Resources;

namespace SolutionEditors
{
    public partial class LogOrderListEditor : XtraUserControl, ISolutionEditor
    {
        #region Members

        /// <summary>
        /// Non-modal find dialog. It is created lazily by the Find command, reset whenever focus
        /// moves to another row or column, and closed when a new list is assigned.
        /// </summary>
        DlgFindGrid _Find;
        /// <summary>
        /// Result of the settings check, read once in the constructor.
        /// </summary>
        private bool _ShowItems = true;
        /// <summary>
        /// Wires the handlers the designer does not attach, makes the grid's right-click open
        /// popupMenu1, and turns on text drag-and-drop onto the grid.
        /// </summary>
        public LogOrderListEditor()
        {
            InitializeComponent();
            HandleDestroyed += LogOrderListEditor_HandleDestroyed;
            barManager1.SetPopupContextMenu(gridRows, popupMenu1);
            popupMenu1.BeforePopup += PopupMenu1_BeforePopup;
            popupMenu1.CloseUp += PopupMenu1_CloseUp;
            gridView1.HiddenEditor += GridView1_HiddenEditor;
            gridView1.CustomDrawRowIndicator += GridView1_CustomDrawRowIndicator;
            gridView1.TopRowChanged += GridView1_TopRowChanged;

            gridView1.FocusedColumnChanged += GridView1_FocusedColumnChanged;
            gridView1.FocusedRowChanged += GridView1_FocusedRowChanged;
            // Uses the same setting name that the Item setter checks before it forces the list
            // read-only.
            _ShowItems = CheckSettingsShowError();
            gridRows.AllowDrop = true;
            // DragEnter and DragOver share one handler, so the drop effect is decided again each
            // time the cursor moves over another part of the grid.
            gridRows.DragEnter += gridRows_DragOver;
            gridRows.DragOver += gridRows_DragOver;

            gridRows.DragDrop += gridRows_DragDrop;
        }

        /// <summary>
        /// Any focus move resets an open find dialog. FocusedColumnChanged below does the same.
        /// </summary>
        private void GridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            _Find?.Reset();
        }

        private void GridView1_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
        {
            _Find?.Reset();
        }

        /// <summary>
        /// Copy is offered only where CanDrop accepts the data and the cursor position. Everywhere
        /// else the drop is refused.
        /// </summary>
        private void gridRows_DragOver(object sender, DragEventArgs e)
        {
            if (CanDrop(e.Data))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Takes text only, and only over a data cell or the empty area below the last row.
        /// Headers, indicators and other areas are refused.
        /// </summary>
        private bool CanDrop(IDataObject d)
        {
            if (!d.GetDataPresent(DataFormats.Text))
            {
                return false;
            }
            var info = gridView1.CalcHitInfo(gridRows.PointToClient(Cursor.Position));
            if (info.InRowCell || info.HitTest == GridHitTest.EmptyRow)
                return true;
            return false;
        }

        /// <summary>
        /// Adds the dropped channel names, separated by ';'. Dropping on a cell inserts them before
        /// that row; dropping on the empty area appends them. The whole drop forms one undo batch.
        /// </summary>
        private void gridRows_DragDrop(object sender, DragEventArgs e)
        {
            var d = (string)e.Data.GetData(DataFormats.Text);

            // Black-box lists use their own channel limit; other lists use the shared
            // logged-parameter limit.
            var max = _IsBlackbox ? TORSANORUtil.GetMaxBlackBoxChannels() : Console.Shared.calneNixLimits.MAXLOGGEDPARAMS;
            if (_LogOrderList.Rows.Count >= max)
            {
                XtraMessageBox.Show(String.Format(Resources.LOG_LIST_MAX_CHANNELS, max));
                return;
            }
            // Example: "A;B;C" where B is already in the list leaves items as A, C and reports
            // "B".
            var items = d.ToString().Split(';').ToList<string>();

            string exists = "";
            int count = items.Count;
            int i = 0;
            // j only counts passes. i is the read position, and it stays put after a removal
            // because the next item slides into that slot.
            for (int j = 0; j < count; j++)
            {
                var item = items[i];
                bool found = false;
                for (int k = 0; k < _LogOrderList.Rows.Count; k++)
                {
                    var row = _LogOrderList.Rows[k];
                    if (row.ChannelName == item)
                    {
                        exists += item + ", ";
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    items.RemoveAt(i);
                }
                else
                    i++;
            }
            if (exists.Length > 0)
            {
                // Drops the trailing ", " left by the last name.
                exists = exists.Substring(0, exists.Length - 2);
                XtraMessageBox.Show(String.Format(Resources.LOG_LIST_CHANS_EXIST, exists));
            }
            if (items.Count == 0)
            {
                return;
            }
            // This is only a warning. The add loop below still adds names until the list reaches
            // max, so some names may be left out.
            if (_LogOrderList.Rows.Count + items.Count > max)
            {
                XtraMessageBox.Show(String.Format(Resources.LOG_LIST_CANNOT_ADD_ALL, max));
            }

            // Index -1 means append. A hit on a row cell gives the row handle to insert at and the
            // row to record as the insert anchor for undo.
            int Index = -1;
            LogOrderListRow Row = null;
            GridHitInfo hitInfo = gridView1.CalcHitInfo(gridRows.PointToClient(Cursor.Position));
            if (hitInfo.InRowCell)
            {
                Index = hitInfo.RowHandle;
                Row = gridView1.GetRow(Index) as LogOrderListRow;
                if (Row == null)
                {
                    return;
                }
            }
            LogOrderListRow NewRow = null;

            string s = "\tV";
            _UndoManager.BatchBegin(false);
            // The count is checked again on every pass, so the list never grows past max.
            for (int j = 0; j < items.Count; j++)
            {
                if (_LogOrderList.Rows.Count >= max)
                {
                    break;
                }
                if (Index == -1)
                {
                    NewRow = _LogOrderList.Rows.AddNew();
                    NewRow.ChannelName = items[j];
                }
                else
                {
                    // Inserted rows are built directly with the "\tV" string and the list's
                    // LogSigma. Appended rows come from AddNew instead.
                    NewRow = new LogOrderListRow(_LogOrderList, s, _LogOrderList.LogSigma);
                    NewRow.ChannelName = items[j];
                    _LogOrderList.Rows.Insert(Index, NewRow);
                }
                _UndoManager.Add(new UndoListAdd(_LogOrderList.Rows, NewRow, Row));
                // Index moves past each inserted row, so the dropped names keep their order. For
                // example, inserting A, C at 2 puts A at 2 and C at 3.
                if (Index != -1)
                    Index++;
            }
            _UndoManager.BatchEnd();
            _LogOrderList.Collection.IsDirty = true;
        }

        private void GridView1_TopRowChanged(object sender, EventArgs e)
        {
            SetIndicatorWidth();
        }

        /// <summary>
        /// Widens the indicator column with the digit count of RowCount. For example, 9 rows give
        /// 50 px and 1234 rows give 50 + 3*10 = 80 px.
        /// </summary>
        private void SetIndicatorWidth()
        {
            var length = gridView1.RowCount.ToString().Length;
            gridView1.IndicatorWidth = 50 + (length - 1) * 10;
        }

        /// <summary>
        /// Shows 1-based row numbers in the indicator instead of images, then draws the default
        /// indicator plus a separator line along its bottom edge.
        /// </summary>
        private void GridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
                e.Info.ImageIndex = -1;
                e.Appearance.Font = new Font("Segoe UI", 10, FontStyle.Regular);
            }
            // The line uses the grid's horizontal-line pen and is lifted by the pen width so it
            // stays inside the cell bounds.
            Pen pen = gridView1.PaintAppearance.HorzLine.GetBackPen(e.Cache);
            Point pt1 = new Point(e.Bounds.Location.X, e.Bounds.Bottom - (int)pen.Width);
            Point pt2 = new Point(e.Bounds.Right, e.Bounds.Bottom - (int)pen.Width);
            e.DefaultDraw();
            e.Cache.DrawLine(pen, pt1, pt2);
        }

        private void GridView1_HiddenEditor(object sender, EventArgs e)
        {
            // Deferred with BeginInvoke, so the menu state is recomputed only after the grid has
            // finished closing the editor.
            BeginInvoke(new Action(EnableMenuItems));
        }

        /// <summary>
        /// No menu is shown when no list is bound or the list is read-only.
        /// </summary>
        private void PopupMenu1_BeforePopup(object sender, CancelEventArgs e)
        {
            if (_LogOrderList == null || _LogOrderList.ReadOnly)
            {
                e.Cancel = true;
                return;
            }

            var gridView = gridView1;
            gridView.Focus();
            GridHitInfo hitInfo = gridView.CalcHitInfo(gridRows.PointToClient(Cursor.Position));
            // The row under the mouse becomes the context row. A click outside the rows gives a
            // negative handle, and that disables the row commands.
            _ContextRowHandle = hitInfo.RowHandle;
            EnableMenuItems();
        }

        /// <summary>
        /// After the menu closes, the context goes back to the focused row, so keyboard shortcuts
        /// act on that row.
        /// </summary>
        private void PopupMenu1_CloseUp(object sender, EventArgs e)
        {
            _ContextRowHandle = gridView1.FocusedRowHandle;
            EnableMenuItems();
        }

        public static bool CheckSettingsShowError()
        {
            return EditorHelper.CheckSettingsShowError(SettingName);
        }

        /// <summary>
        /// The bound list. Its Rows are the grid's data source and are edited directly by the
        /// commands below.
        /// </summary>
        LogOrderList _LogOrderList;
        UndoManager _UndoManager;
        /// <summary>
        /// Value of the cell before the current edit, captured in CellValueChanging. Null means no
        /// undo entry is pending.
        /// </summary>
        object _OldValue;
        const string SettingName = "LogListFilePath";
        /// <summary>
        /// True when the bound list is named "blackbox" in any letter case.
        /// </summary>
        bool _IsBlackbox = false;

        /// <summary>
        /// Binding a new list sets up the columns, the read-only state, the undo subscription, the
        /// find dialog and the focus for that list.
        /// </summary>
        public object Item
        {
            get { return _LogOrderList; }
            set
            {
                _LogOrderList = value as LogOrderList;

                // Black-box lists hide the seven statistic columns; all other lists show them.
                _IsBlackbox = _LogOrderList.Name.Equals("blackbox", StringComparison.CurrentCultureIgnoreCase);
                var visible = !_IsBlackbox;
                gridView1.Columns["StdDev"].Visible = visible;
                gridView1.Columns["Min"].Visible = visible;
                gridView1.Columns["Max"].Visible = visible;
                gridView1.Columns["Delta"].Visible = visible;
                gridView1.Columns["CV"].Visible = visible;
                gridView1.Columns["RMS"].Visible = visible;
                gridView1.Columns["DataQuality"].Visible = visible;
                LoadShowAliasCustomerName();
                gridRows.DataSource = _LogOrderList.Rows;
                // When the settings check fails, the list itself is marked read-only, and the
                // grid's read-only option follows it.
                if (!EditorHelper.CheckSettings(SettingName))
                {
                    _LogOrderList.ReadOnly = true;
                }
                gridView1.OptionsBehavior.ReadOnly = _LogOrderList.ReadOnly;


                // The handler is moved from the previous list's undo manager to the new one, so
                // undo events from an old list no longer reach this editor.
                if (_UndoManager != null)
                {
                    _UndoManager.UndoCalled -= UndoManager_UndoCalled;
                }

                _UndoManager = _LogOrderList.UndoManager;
                if (_UndoManager != null)
                {
                    _UndoManager.UndoCalled += UndoManager_UndoCalled;
                }
                SetIndicatorWidth();
                // A find dialog tied to the old data is closed and dropped. The next Find command
                // creates a new one.
                if (_Find != null)
                {
                    if (!_Find.IsDisposed)
                        _Find.Close();
                    _Find = null;
                }
                // int.MinValue is not a valid row handle, so this clears the focused row; with no
                // focused column, nothing starts out selected.
                gridView1.FocusedRowHandle = int.MinValue;
                gridView1.FocusedColumn = null;


            }

        }

        /// <summary>
        /// The button caption offers the opposite view: while Alias is shown it offers Customer
        /// Name, and the other way round.
        /// </summary>
        private void SetShowAliasCustomerName(bool showAlias)
        {
            _ShowAlias = showAlias;
            btnShowAliasCustomerName.Caption = _ShowAlias ? Resources.SHOW_CUSTOMER_NAME : Resources.SHOW_ALIAS;
            ShowAliasCustomerName();
        }

        /// <summary>
        /// A missing setting reads as 1, so Alias is shown by default. Any nonzero value means
        /// Alias.
        /// </summary>
        private void LoadShowAliasCustomerName()
        {
            var iniFile = Path.Combine(Solution.Dir, SettingsFileName);
            bool showAlias = INI.ReadLong(ShowAliasSetting, 1, iniFile) != 0;
            SetShowAliasCustomerName(showAlias);
        }


        /// <summary>
        /// Stores the choice as "1" or "0" in settings.ini under the solution directory.
        /// </summary>
        private void SaveShowAliasCustomerName()
        {
            var iniFile = Path.Combine(Solution.Dir, SettingsFileName);
            var val = _ShowAlias ? "1" : "0";
            INI.Write(ShowAliasSection, ShowAliasSetting, val, iniFile);
        }

        /// <summary>
        /// The column being shown is always made visible before the other is hidden, so Alias and
        /// Customer Name are never both hidden at once.
        /// </summary>
        private void ShowAliasCustomerName()
        {
            if (_ShowAlias)
            {
                gridView1.Columns["Alias"].Visible = _ShowAlias;
                gridView1.Columns["CustomerName"].Visible = !_ShowAlias;
            }
            else
            {
                gridView1.Columns["CustomerName"].Visible = !_ShowAlias;
                gridView1.Columns["Alias"].Visible = _ShowAlias;
            }
        }


        /// <summary>
        /// Moves focus to the cell that a find result names by row object and field name. Results
        /// of any other type, rows no longer in the grid and unknown fields are ignored.
        /// </summary>
        public FindItem FindItem
        {
            set
            {
                var row = value as DelimitedFieldRowFindItem;
                if (row == null)
                    return;
                var rowHandle = gridView1.FindRow(row.Row);
                var column = gridView1.Columns.ColumnByFieldName(row.FieldName);
                // FindRow returns int.MinValue when the row object is not in the view.
                if (int.MinValue != rowHandle && column != null)
                {
                    gridView1.Focus();
                    gridView1.FocusedRowHandle = rowHandle;
                    gridView1.FocusedColumn = column;
                }
            }
        }
        /// <summary>
        /// Detaches from the undo manager when the control's window goes away.
        /// </summary>
        private void LogOrderListEditor_HandleDestroyed(object sender, EventArgs e)
        {
            if (_UndoManager != null)
            {
                _UndoManager.UndoCalled -= UndoManager_UndoCalled;
            }
        }

        /// <summary>
        /// After an undo or redo of a cell edit, focus moves to the affected cell so the user can
        /// see what changed. A row move writes its two rows back (a second time, the moved order);
        /// list add and remove items only refresh the menu.
        /// </summary>
        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            EnableMenuItems();
            if (Item is LogOrderListUndoListRowMove mv)
            {
                _LogOrderList.Rows[mv.MovedRowIdx] = mv.MovedToRow;
                _LogOrderList.Rows[mv.MovedRowIdx + mv.MoveRowOffset] = mv.MovedRow;
            }
            UndoPropertyChange ur = Item as UndoPropertyChange;
            if (ur == null)
                return;
            LogOrderListRow lRow = ur.Object as LogOrderListRow;
            if (lRow == null)
                return;
            var column = gridView1.Columns.ColumnByFieldName(ur.PropertyName);
            if (column == null)
                return;
            // A row that is no longer shown in the grid leaves the focus where it is.
            var rowHandle = gridView1.FindRow(lRow);
            if (rowHandle < 0)
                return;
            gridView1.Focus();
            gridView1.FocusedColumn = column;
            gridView1.FocusedRowHandle = rowHandle;
        }

        /// <summary>
        /// Pairs the value captured in CellValueChanging with the new value to make one undo entry.
        /// When the captured value was null, no undo entry is made, but the list is still marked
        /// dirty.
        /// </summary>
        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            var row = (sender as GridView).GetRow(e.RowHandle) as LogOrderListRow;
            string field = e.Column.FieldName;
            if (_OldValue != null)
            {
                _UndoManager.Add(new UndoPropertyChange(row, field, _OldValue, e.Value));
                _LogOrderList.Collection.IsDirty = true;
                EnableMenuItems();
                // Cleared so the next change needs a fresh capture.
                _OldValue = null;
            }
            _LogOrderList.IsDirty = true;
        }

        /// <summary>
        /// Blocks editing of the DataQuality cell on rows whose DQReadOnly is set. When there is no
        /// focused row or column, any pending old value is dropped.
        /// </summary>
        private void gridView1_ShowEditor(object sender, CancelEventArgs e)
        {
            var gridView = sender as GridView;
            LogOrderListRow row = gridView.GetRow(gridView.FocusedRowHandle) as LogOrderListRow;
            GridColumn column = gridView.FocusedColumn;
            if (row != null && column != null)
            {
                if (column.FieldName == "DataQuality")
                {
                    e.Cancel = row.DQReadOnly;
                }
            }
            else
            {
                _OldValue = null;
            }

        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Computes the enabled state of every command. Delete works on a multi-cell selection;
        /// insert, move, copy, cut and paste need a single context row.
        /// </summary>
        private void EnableMenuItems()
        {
            int[] SelectedRows = gridView1.GetSelectedRows();
            bool ReadOnly = _LogOrderList == null || _LogOrderList.ReadOnly;
            // A negative or int.MinValue context handle means no row, which disables all row
            // commands.
            bool Focused = _ContextRowHandle >= 0 && !ReadOnly;
            bool MultiSelect = SelectedRows != null && SelectedRows.Length > 1;
            btnAddToEnd.Enabled = !ReadOnly;
            btnInsertBefore.Enabled = Focused && !MultiSelect;
            btnDelete.Enabled = Focused;
            barMoveUp.Enabled = Focused && !MultiSelect;
            barMoveDown.Enabled = Focused && !MultiSelect;
            btnCopy.Enabled = Focused && !MultiSelect;
            btnCut.Enabled = Focused && !MultiSelect;
            btnPaste.Enabled = Focused && !MultiSelect && Clipboard.ContainsText();
            bool UndoEnabled = !ReadOnly && _UndoManager != null;
            // Undo and redo also need the manager to report an available step for this editor.
            btnUndo.Enabled = UndoEnabled && _UndoManager.CanUndoRedo(true, this);
            btnRedo.Enabled = UndoEnabled && _UndoManager.CanUndoRedo(false, this);
        }
        /// <summary>
        /// Inserts picked channels before the context row, at that row's current index in Rows.
        /// </summary>
        private void btnInsertBefore_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_ContextRowHandle < 0)
            {
                return;
            }
            LogOrderListRow row = gridView1.GetRow(_ContextRowHandle) as LogOrderListRow;
            if (row == null)
            {
                return;
            }
            var index = _LogOrderList.Rows.IndexOf(row);
            AddLOLChannels(index, row);
        }

        /// <summary>
        /// Index -1 tells AddLOLChannels to append.
        /// </summary>
        private void btnAddToEnd_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddLOLChannels(-1, null);
        }

        /// <summary>
        /// Removes the context row, or every selected row when two or more are selected. The
        /// removal is applied right away and then recorded so it can be undone.
        /// </summary>
        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            LogOrderListRow row = gridView1.GetRow(_ContextRowHandle) as LogOrderListRow;
            if (row == null)
            {
                return;
            }

            int[] SelectedRows = gridView1.GetSelectedRows();
            IUndoItem addRemove;
            if (SelectedRows.Length < 2)
            {
                addRemove = new UndoListRemove(_LogOrderList.Rows, row);
            }
            else
            {
                // Each row is stored with its current index in Rows, for the multi-row remove
                // entry.
                var list = new List<KeyValuePair<LogOrderListRow, int>>();
                foreach (int handle in SelectedRows)
                {
                    row = gridView1.GetRow(handle) as LogOrderListRow;
                    var index = _LogOrderList.Rows.IndexOf(row);

                    list.Add(new KeyValuePair<LogOrderListRow, int>(row, index));
                }
                addRemove = new UndoListAddRemoveMany<LogOrderListRow>(_LogOrderList.Rows, false, list);
            }
            // Runs the item in the redo direction, which applies the removal, before it is added
            // to the manager.
            addRemove.UndoRedo(false);
            _UndoManager.Add(addRemove);
            _LogOrderList.Collection.IsDirty = true;
            EnableMenuItems();
        }

        /// <summary>
        /// Copies the grid selection as text. When there is nothing to copy, Cut does nothing
        /// either.
        /// </summary>
        private void CutCopy(bool Cut)
        {
            // Copy to clipboard
            string buf = CopyPasteHelper.GetCopyText(gridView1);
            if (string.IsNullOrEmpty(buf))
                return;
            Clipboard.SetText(buf);
            // Cut?
            if (Cut)
            {
                // The cleared cells are collected into one undo group.
                var up = new UndoPropertyChangeMany();
                CopyPasteHelper.Cut(gridView1, up);
                _UndoManager.Add(up);
                _LogOrderList.IsDirty = true;
            }
        }

        private void btnCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(true);
        }

        private void btnCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(false);
        }

        /// <summary>
        /// Pastes clipboard text into the grid. The undo group is recorded and the list marked
        /// dirty only when PasteText reports success.
        /// </summary>
        private void btnPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!Clipboard.ContainsText())
                return;

            // Create new undo group
            var up = new UndoPropertyChangeMany();
            bool Ok = CopyPasteHelper.PasteText(gridView1, Clipboard.GetText(), up);
            if (Ok)
            {
                _LogOrderList.IsDirty = true;
                _UndoManager.Add(up);
                EnableMenuItems();
            }
        }

        /// <summary>
        /// The focused row becomes the context row for the menu commands.
        /// </summary>
        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            _ContextRowHandle = e.FocusedRowHandle;
            EnableMenuItems();
        }

        /// <summary>
        /// Undo and redo pass this editor as context to the manager.
        /// </summary>
        private void btnUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            _UndoManager?.UndoRedo(true, this);
        }

        private void btnRedo_ItemClick(object sender, ItemClickEventArgs e)
        {
            _UndoManager?.UndoRedo(false, this);
        }

        /// <summary>
        /// Opens the channel picker for several names and adds each one, appending when Index is -1
        /// and otherwise inserting at Index with Row as the undo anchor. The whole call forms one
        /// undo batch.
        /// </summary>
        private void AddLOLChannels(int Index, LogOrderListRow Row)
        {
            var max = _IsBlackbox ? TORSANORUtil.GetMaxBlackBoxChannels() : Console.Shared.calneNixLimits.MAXLOGGEDPARAMS;
            if (_LogOrderList.Rows.Count >= max)
            {
                XtraMessageBox.Show(String.Format(Resources.LOG_LIST_MAX_CHANNELS, max));
                return;
            }

            // Leaves room for max names, each MAX_CHANNAME_CHARS long plus one separator
            // character.
            int size = (Console.Shared.calneNixLimits.MAX_CHANNAME_CHARS + 1) * max;
            StringBuilder pszChannels = new StringBuilder(size);
            // Same rule as the single-channel picker in RowCellClick: 2048 is OR-ed in for
            // black-box lists or when the solution is not BRIRIBEX.
            uint Flags = 5u;
            if (_IsBlackbox || !Solution.IsBRIRIBEX)
            {
                Flags |= 2048u;
            }
            // Any return value other than 1 ends the call with nothing added.
            if (1 != Displays.SelectChannelNameEx("", pszChannels, size, Flags, Solution.IsBRIRIBEX, ""))
            {
                return;
            }
            // The picker returns its names separated by spaces.
            string[] items = pszChannels.ToString().Split(' ');
            LogOrderListRow NewRow = null;
            string s = "\tV";
            _UndoManager.BatchBegin(false);
            for (int i = 0; i < items.Length; i++)
            {

                // The count is checked again on every pass. Reaching the limit shows a message and
                // stops, leaving the remaining names out.
                if (_LogOrderList.Rows.Count >= max)
                {
                    XtraMessageBox.Show(String.Format(Resources.LOG_LIST_CANNOT_ADD_ALL, max));
                    break;
                }

                if (Index == -1)
                {
                    NewRow = _LogOrderList.Rows.AddNew();
                    NewRow.ChannelName = items[i];
                    _UndoManager.Add(new UndoListAdd(_LogOrderList.Rows, NewRow, null));
                }
                else
                {
                    // Index is not advanced here, so each later name is inserted above the one
                    // added before it.
                    NewRow = new LogOrderListRow(_LogOrderList, s, _LogOrderList.LogSigma);
                    NewRow.ChannelName = items[i];
                    _LogOrderList.Rows.Insert(Index, NewRow);
                    _UndoManager.Add(new UndoListAdd(_LogOrderList.Rows, NewRow, Row));
                }
            }
            _UndoManager.BatchEnd();
            _LogOrderList.Collection.IsDirty = true;
        }

        #endregion

        /// <summary>
        /// Clicking a Channel cell on a writable grid opens the picker with the current name. A
        /// valid choice replaces the row's channel through a recorded, undoable property change.
        /// </summary>
        private void gridView1_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            var gridView = sender as GridView;
            if (gridView.OptionsBehavior.ReadOnly)
            {
                return;
            }

            if (e.Column == colChannelName)
            {
                var rowHandle = gridView.FocusedRowHandle;
                var row = gridView.GetRow(rowHandle) as LogOrderListRow;
                if (row == null)
                {
                    return;
                }
                StringBuilder buf = new StringBuilder(256);
                // Starts from 4, with 2048 added under the same condition as in AddLOLChannels.
                uint flags = 4u;
                if (_IsBlackbox || !Solution.IsBRIRIBEX)
                {
                    flags = flags | 2048u;
                }
                if (1 == Displays.SelectChannelNameEx(row.ChannelName, buf, buf.Capacity, flags, Solution.IsBRIRIBEX, ""))
                {
                    var name = buf.ToString();
                    // The channel type string decides what is rejected: black-box lists refuse the
                    // two virtual string types.
                    var chanType = RDB.GetChanType((int)RDB.GetChannelType(name));
                    if (_IsBlackbox)
                    {
                        if (chanType == "Virtual String Array" || chanType == "Virtual String")
                        {
                            Solution.MsgBox(Resources.STRING_CHANNELS_NOT_ALLOWED);
                            return;
                        }
                    }
                    // name is passed by ref, so the name stored below is the value this call
                    // leaves.
                    var indexed = RDB.RDBParseIndexedName(ref name);
                    // An array channel without an index is rejected unless this is a BRIRIBEX solution
                    // and not a black-box list.
                    if (chanType.IndexOf("Array", StringComparison.Ordinal) >= 0 && !indexed)
                    {
                        if (!Solution.IsBRIRIBEX || _IsBlackbox)
                        {
                            Solution.MsgBox(Resources.UNINDEX_VIRTUAL_ARRAY_CHANNEL);
                            return;
                        }
                    }

                    // The change is applied through the undo item itself, so applying it and
                    // undoing it follow the same path.
                    var ur = new UndoPropertyChange(row, "ChannelName", row.ChannelName, name);
                    ur.UndoRedo(false);
                    _UndoManager?.Add(ur);
                }
            }
        }


        /// <summary>
        /// Shades cells that cannot be edited: columns with AllowEdit off, and DataQuality cells on
        /// rows with DQReadOnly set. Any exception while styling is ignored, and the cell keeps its
        /// default look.
        /// </summary>
        private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            try
            {
                LogOrderListRow row = (LogOrderListRow)gridView1.GetRow(e.RowHandle);
                var column = e.Column;
                var editAllowed = column.OptionsColumn.AllowEdit;

                if (column.FieldName == "DataQuality" && row.DQReadOnly)
                {
                    editAllowed = !row.DQReadOnly;
                }
                if (!editAllowed)
                {
                    var Even = false;
                    // Ordinary rows alternate by the parity of their handle: handle 0 gets
                    // (199,211,219) and handle 1 gets (225,225,225). The auto-filter row uses the
                    // parity of DataRowCount instead.
                    if (e.RowHandle != GridControl.AutoFilterRowHandle)
                    {
                        if (e.RowHandle % 2 == 0)
                        {
                            Even = true;
                        }
                    }
                    else if (gridView1.DataRowCount % 2 == 0)
                    {
                        Even = true;
                    }

                    if (Even)
                    {
                        e.Appearance.BackColor = Color.FromArgb(199, 211, 219);
                    }
                    else
                    {
                        e.Appearance.BackColor = Color.FromArgb(225, 225, 225);
                    }
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Swaps the context row with its neighbour at offset (-1 is up, 1 is down). The row handle
        /// is used directly as the index into Rows.
        /// </summary>
        private void MoveRow(int offset)
        {
            if (_ContextRowHandle < 0)
            {
                return;
            }
            LogOrderListRow origRow = gridView1.GetRow(_ContextRowHandle) as LogOrderListRow;
            if (origRow == null)
            {
                return;
            }

            // GetRow finds no row past either end, so the top row cannot move up and the last row
            // cannot move down.
            LogOrderListRow row = gridView1.GetRow(_ContextRowHandle + offset) as LogOrderListRow;
            if (row == null)
            {
                return;
            }
            _LogOrderList.Rows[_ContextRowHandle] = row;
            _LogOrderList.Rows[_ContextRowHandle + offset] = origRow;

            // Records both rows, the start index and the offset. On undo, UndoManager_UndoCalled
            // writes the pair back into Rows.
            _UndoManager.Add(new LogOrderListUndoListRowMove(origRow, row, _ContextRowHandle, offset));
            _LogOrderList.IsDirty = true;
            gridView1.RefreshRow(_ContextRowHandle);
            gridView1.RefreshRow(_ContextRowHandle + offset);
        }

        /// <summary>
        /// Moves the context row up by one.
        /// </summary>
        private void barMoveUp_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveRow(-1);
        }

        /// <summary>
        /// Moves the context row down by one.
        /// </summary>
        private void barMoveDown_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveRow(1);
        }

        /// <summary>
        /// Reads the current property value by reflection, using the column's FieldName as the
        /// property name on the row. This is the old value that CellValueChanged turns into an undo
        /// entry.
        /// </summary>
        private void gridView1_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            var row = (sender as GridView).GetRow(e.RowHandle) as LogOrderListRow;
            var column = e.Column;
            string field = column.FieldName;

            if (row != null && column != null)
            {
                _OldValue = ((object)row).GetType().GetProperty(field).GetValue(row, null);

            }
        }

        /// <summary>
        /// The section used when the alias choice is saved in settings.ini.
        /// </summary>
        const string ShowAliasSection = "TMSpreadSheet";
        const string ShowAliasSetting = "LOLShowAlias";
        const string SettingsFileName = "settings.ini";
        /// <summary>
        /// True while Alias is shown instead of Customer Name.
        /// </summary>
        private bool _ShowAlias = true;

        /// <summary>
        /// Flips between Alias and Customer Name and saves the choice right away.
        /// </summary>
        private void btnShowAliasCustomerName_ItemClick(object sender, ItemClickEventArgs e)
        {
            var showAlias = !_ShowAlias;
            SetShowAliasCustomerName(showAlias);
            SaveShowAliasCustomerName();
        }

        /// <summary>
        /// Row that the menu commands act on, set from the focused row or the right-click position.
        /// It starts as int.MinValue, meaning no row.
        /// </summary>
        int _ContextRowHandle = int.MinValue;
        /// <summary>
        /// Reuses the find dialog unless it has been disposed, resets it and shows it non-modally
        /// in front.
        /// </summary>
        private void btnFind_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Find == null || _Find.IsDisposed)
            {
                _Find = new DlgFindGrid(gridView1);
            }
            _Find.Reset();
            _Find.Show();
            _Find.BringToFront();

        }
    }
}
