/*
 * Lists the items of a solution collection in a grid, with an alternative card layout view, on the
 * left of a split panel, and shows an editor for the chosen item on the right. Focus changes,
 * popup-menu opening and closing, and undo callbacks all update _ContextRowHandle.
 * ContextSolutionItem, FilePath, menu enabling and editor selection all read that field. Menu
 * commands add, remove, rename, duplicate, cut, copy and paste items through the collection and
 * record each change with the collection's undo manager; subclasses can take over a command
 * through HandleCommand. Splitter and column layout are read from Settings in the constructor and
 * written back when the handle is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Console.Shared;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using SolutionData;
using SolutionEditors;

namespace SolutionBuilder
{
    public class FlatView : XtraUserControl, IFileView, ISolutionEditor, ISolutionBuilderView
    {
        /// <summary>
        /// Type to instantiate for an item's editor when no shared editor exists; when null,
        /// GetEditorType chooses a type per item.
        /// </summary>
        Type _EditorType;
        /// <summary>
        /// Shared editor created once in the constructor; when non-null, every item is shown in
        /// this one control and IsEditorShared is true.
        /// </summary>
        XtraUserControl _Editor;
        /// <summary>
        /// Taken from the collection; may be null here and is fetched again lazily by AddUndo.
        /// </summary>
        UndoManager _UndoManager;
        ISolutionCollection _Collection;
        /// <summary>
        /// Items kept by FillList when filtering; bound to the grid instead of the collection's own
        /// list.
        /// </summary>
        List<SolutionItem> _FilteredItems;
        /// <summary>
        /// True only when requested by the caller and Solution.Modularity holds; it gates the
        /// module ID column, its menu button and its saved settings.
        /// </summary>
        bool _ShowModules;

        /// <summary>
        /// Suffixes passed to Settings.GetCollectionSettingName, so each collection keeps its own
        /// module column state.
        /// </summary>
        const string HIDE_MODULEID = "HideModuleID";
        const string NAME_WIDTH = "NameWidth";
        const string MODULEID_WIDTH = "ModuleIDWidth";

        public event FileChangedHandler FileChanged;

        //
        // IFileView
        public string FilePath
        {
            // Uses the context row rather than the focused row; no row in context gives an empty
            // string.
            get { return null == ContextSolutionItem ? "" : ContextSolutionItem.DisplayName; }
            set
            {
                // An unknown name leaves the current focus unchanged.
                var Found = _Collection.FindItem(value);
                if (null == Found)
                    return;
                Item = Found;
            }
        }
        void FireFileChanged() { FileChanged?.Invoke(this, null); }
        /// <summary>
        /// Only SolutionFile items carry a read-only flag; other item types report as writable.
        /// </summary>
        public bool ReadOnly { get { return ContextSolutionItem is SolutionFile sf && sf.ReadOnly; } }

        /// <summary>
        /// Default hooks return null and ignore values; subclasses override them to back FileID.
        /// </summary>
        virtual protected KeyValuePair<object, string>? OnGetFileID() { return null; }
        virtual protected void OnSetFileID(KeyValuePair<object, string>? Pair) { }

        public KeyValuePair<object, string>? FileID
        {
            get { return OnGetFileID(); }
            set { OnSetFileID(value); }
        }

        //
        // ISolutionEditor
        public object Item
        {
            get {
                // The view reports int.MinValue when no row is focused, for example on an empty
                // list; that is mapped to null.
                var r = _CurrentView.FocusedRowHandle;
                return int.MinValue == r ? null : _CurrentView.GetRow(r);
            }
            set
            {
                var v = _CurrentView;
                // FindRow gives a negative handle when the object is not among the rows, for
                // example when it is filtered out, and then nothing changes.
                var row = v.FindRow(value);
                if (row >= 0)
                {
                    v.FocusedRowHandle = row;
                    if (v is GridView gv)
                        gv.MakeRowVisible(row);
                }
            }
        }
        public FindItem FindItem
        {
            set
            {
                // Forwards the search to the shared editor if there is one, otherwise to the
                // editor already attached to the focused item; with neither, the value is dropped.
                SolutionEditors.ISolutionEditor sbe;
                if (null == _Editor)
                    sbe = (_CurrentView.GetRow(_CurrentView.FocusedRowHandle) as SolutionItem)?.Editor as SolutionEditors.ISolutionEditor;
                else
                    sbe = _Editor as SolutionEditors.ISolutionEditor;
                if (null != sbe)
                    sbe.FindItem = value;
            }
        }

        //
        // private stuff 
        ColumnView _CurrentView { get { return gridControl1.MainView as ColumnView; } }
        protected bool IsEditorShared { get { return null != _Editor; } }
        /// <summary>
        /// Reads _ContextRowHandle, not the focused row, so popup commands act on the row that was
        /// under the cursor when the menu opened; negative handles give null.
        /// </summary>
        protected SolutionItem ContextSolutionItem
        {
            get
            {
                var r = _ContextRowHandle;
                if (r < 0)
                    return null;
                return _CurrentView.GetRow(r) as SolutionItem;
            }
        }
        /// <summary>
        /// Hiding the module column turns auto width on so the name column fills the grid; showing
        /// it turns auto width off so the saved widths apply, and places it at visible index 2.
        /// </summary>
        public bool HideModuleID
        {
            get { return !colModuleID.Visible; }
            set
            {
                colModuleID.Visible = !value;
                gridView1.OptionsView.ColumnAutoWidth = !colModuleID.Visible;
                if (colModuleID.Visible)
                    colModuleID.VisibleIndex = 2;
            }
        }

        /// <summary>
        /// Row that menu commands and the editor act on; int.MinValue means none.
        /// </summary>
        protected int _ContextRowHandle = int.MinValue;
        /// <summary>
        /// When true, both views are made uneditable and the popup menu is cancelled before it
        /// shows.
        /// </summary>
        bool _ReadOnly = true;

        public FlatView(SolutionData.ISolutionCollection Collection, Type EditorType,                    
            bool bEditorShared, bool HideHidden = false, bool ReadOnly = false,
            bool AllowExportToLabCentral = false, bool Filter = false, bool InplaceRename = true,
            bool ShowModules = false, bool AllowReorder = false)
        {
            Solution.CurrentCollection = Collection;
            InitializeComponent();

            HandleDestroyed += FlatView_HandleDestroyed;
            _Collection = Collection;
            _EditorType = EditorType;
            // A shared editor is created from EditorType; if that type is not an XtraUserControl,
            // the cast yields null and the view behaves as unshared.
            if (bEditorShared)
                _Editor = Activator.CreateInstance(_EditorType) as XtraUserControl;            
            _ReadOnly = ReadOnly;
            _ShowModules = ShowModules && Solution.Modularity;

            if(_ShowModules)
            {
                gridView1.OptionsView.ColumnAutoWidth = false;
                colModuleID.Visible = true;
                
                colModuleID.FieldName = "ModuleID";

                btnShowModuleID.Visibility = BarItemVisibility.Always;
                btnShowModuleID.ItemClick += btnShowModuleID_ItemClick;

                // Module IDs are edited with a checked combo that lists the module prefixes sorted
                // case-insensitively; an empty value is displayed as "Sys".
                RepositoryItemCheckedComboBoxEdit Combo = new RepositoryItemCheckedComboBoxEdit();
                Combo.CustomDisplayText += ModuleID_CustomDisplayText;
                Combo.SelectAllItemVisible = false;
                var l = new List<string>();
                l.AddRange(Solution.Modules.List.Select(x => x.prefix));
                l.Sort(StringComparer.OrdinalIgnoreCase);
                Combo.DataSource = l;
                colModuleID.ColumnEdit = Combo;
            }

            // Lets undo and redo refocus and refresh this view; the handler is removed in
            // FlatView_HandleDestroyed.
            _UndoManager = Collection.UndoManager;
            if (null != _UndoManager)
                _UndoManager.UndoCalled += UndoManager_UndoCalled;

            popupMenu1.BeforePopup += PopupMenu1_BeforePopup;
            popupMenu1.CloseUp += PopupMenu1_CloseUp;
            barManager1.SetPopupContextMenu(gridControl1, popupMenu1);
            // Gaining focus recomputes the menu items normally, and losing it disables them all
            // (EnableMenuItems(true) means disable all).
            gridControl1.GotFocus += GridControl1_GotFocus;
            gridControl1.LostFocus += GridControl1_LostFocus;
            // Hides names ending in "_h" in every view, including the layout view.
            if (HideHidden)
                foreach(ColumnView c in gridControl1.ViewCollection)
                    c.ActiveFilterString = "Not EndsWith([Name],'_h')";

            //
            // Setup Column layout
            string n = Settings.GetCollectionWidthName(_Collection);
            // -1 means nothing was saved, and the designer layout is kept. Otherwise the control
            // gets 100 px more than the splitter; for example, a saved 300 gives width 400 with
            // the splitter at 300.
            int w = Settings.Read(n, -1);
            if (w > 0)
            {
                Width = w + 100;
                splitContainerControl1.SplitterPosition = w;
            }
            if(_ShowModules)
            {
                // These keys are only read when the module column exists, matching what
                // FlatView_HandleDestroyed saves.
                n = Settings.GetCollectionSettingName(_Collection, HIDE_MODULEID);
                HideModuleID = Settings.Read(n, false);
                n = Settings.GetCollectionSettingName(_Collection, NAME_WIDTH);
                w = Settings.Read(n, -1);
                if (w > 0)
                    colName.Width = w;
                n = Settings.GetCollectionSettingName(_Collection, MODULEID_WIDTH);
                w = Settings.Read(n, -1);
                if(w > 0)
                    colModuleID.Width = w;
            }
            
            // Adorn displayed values
            layoutView1.CustomColumnDisplayText += CurrentView_CustomColumnDisplayText;
            gridView1.CustomColumnDisplayText += CurrentView_CustomColumnDisplayText;

            // Draw the row ndicator
            gridView1.CustomDrawRowIndicator += GridView1_CustomDrawRowIndicator;

            // Validate the name editor
            gridView1.ValidatingEditor += GridView1_ValidatingEditor;

            // Don't allow readonly items to be edited           
            layoutView1.ShowingEditor += LayoutView1_ShowingEditor;            

            // Draw readonly items in gray
            layoutView1.CustomDrawCardFieldValue += LayoutView1_CustomDrawCardFieldValue;

            // Don't show external files
            if (!string.IsNullOrEmpty(Solution.ExternalFolder))
                layoutView1.CustomRowFilter += LayoutView1_CustomRowFilter;

            // With the module column shown, only the name column is locked so module IDs stay
            // editable; otherwise the whole grid is made uneditable.
            if(!InplaceRename)
            {
                if (_ShowModules)
                    colName.OptionsColumn.ReadOnly = true;
                else
                    gridView1.OptionsBehavior.Editable = false;
                layoutView1.OptionsBehavior.Editable = false;                
            }
            // Applied after the rename settings, so read-only overrides whatever they enabled.
            if (_ReadOnly)
            {
                gridView1.OptionsBehavior.Editable = false;
                gridView1.OptionsBehavior.ReadOnly = true;
                layoutView1.OptionsBehavior.Editable = false;
                layoutView1.OptionsBehavior.ReadOnly = true;
            }
            // DragHelper starts drags, and DragEnter and DragOver share one handler, so the drop
            // effect is set from the first moment.
            if(AllowReorder)
            {
                var dh = new DragHelper(gridControl1);
                dh.BeginDrag += Drag_BeginDrag;
                gridControl1.AllowDrop = true;
                gridControl1.DragEnter += GridControl1_DragOver;
                gridControl1.DragOver += GridControl1_DragOver;
                gridControl1.DragDrop += GridControl1_DragDrop;
            }

            // When filtering is requested, nothing is bound until FillList is called later.
            if(!Filter)
                FillList(false);
        }

        /// <summary>
        /// With filtering, builds a fresh list of the items that FilterItem does not reject and
        /// binds that list. Items added to the collection afterwards do not appear until FillList
        /// runs again. Without filtering, it binds the collection's Items directly.
        /// </summary>
        virtual protected void FillList(bool Filter)
        {            
            if (Filter)
            {
                var l = _Collection.Items as IEnumerable<SolutionData.SolutionItem>;
                _FilteredItems = new List<SolutionItem>();
                foreach (var item in l)
                {
                    if (!FilterItem(item))
                        _FilteredItems.Add(item);
                }
            }
            gridControl1.DataSource = Filter ? _FilteredItems : _Collection.Items;
        }

        /// <summary>
        /// Return true to exclude an item; the default keeps every item.
        /// </summary>
        virtual protected bool FilterItem(SolutionItem si)
        { return false;  }

        /// <summary>
        /// Attached only when Solution.ExternalFolder is set; it hides external files in the layout
        /// view and leaves other rows to the default filter.
        /// </summary>
        private void LayoutView1_CustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
            // The event gives a data-source index, which is converted to a row handle to fetch the
            // object.
            var handle = _CurrentView.GetRowHandle(e.ListSourceRow);
            if (!(_CurrentView.GetRow(handle) is SolutionFile f))
                return;            
            if(f.IsExternal)
            {
                e.Handled = true;
                e.Visible = false;
            }
        }

        /// <summary>
        /// Grays the name of read-only files on layout cards; other columns and writable items keep
        /// their default colors.
        /// </summary>
        private void LayoutView1_CustomDrawCardFieldValue(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column != colName2)
                return;
            var r = e.RowHandle;
            if (-1 == r)
                return;
            if (!(layoutView1.GetRow(r) is SolutionFile f) || !f.ReadOnly)
                return;
            e.Appearance.ForeColor = Color.Gray;
        }

        /// <summary>
        /// Uses the context row, which focus changes keep equal to the focused card.
        /// </summary>
        private void LayoutView1_ShowingEditor(object sender, CancelEventArgs e)
        {
            e.Cancel = (ContextSolutionItem is SolutionFile sf) && sf.ReadOnly;
        }

        /// <summary>
        /// Shared by both views: the name column shows DisplayNameDecorated instead of the raw
        /// Name, and an empty module ID shows as "Sys".
        /// </summary>
        private void CurrentView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if(e.Column == colName)
            {
                var v = sender as ColumnView;
                var r = v.GetRowHandle(e.ListSourceRowIndex);
                if (-1 != r)
                {
                    if (v.GetRow(r) is SolutionItem si && null != si)
                        e.DisplayText = si.DisplayNameDecorated;
                }
            }
            else if(e.Column == colModuleID)
            {
                if (IsSystemModuleID(e.Value))
                    e.DisplayText = "Sys";
            }
        }

        private void ModuleID_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (IsSystemModuleID(e.Value))
                e.DisplayText = "Sys";
        }

        /// <summary>
        /// Null, an empty string, or any value whose ToString is empty counts as the system module.
        /// </summary>
        private bool IsSystemModuleID(object Value)
        {
            return string.IsNullOrEmpty(Value?.ToString());
        }

        /// <summary>
        /// Records a module ID edit before the grid commits it, using the editor's old and new
        /// values; other columns are left to ColumnView_ValidatingEditor.
        /// </summary>
        private void GridView1_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            var c = gridView1.FocusedColumn;
            if (c != colModuleID)
                return;

            var BE = gridView1.ActiveEditor;
            if (null == BE)
                return;
            var r = gridView1.FocusedRowHandle;
            var si = gridView1.GetRow(r) as SolutionItem;
            if (null == si)
                return;

            // Uses the collection's current manager; when it is null, the change is built but not
            // stored.
            var um = _Collection.UndoManager;
            var u = new UndoPropertyChange(si, c.FieldName, BE.OldEditValue, BE.EditValue, um);
            um?.Add(u);
        }

        /// <summary>
        /// Replaces the default indicator painting with a plain background fill and a centred
        /// image. For example, bounds from 0 to 20 with a 16 px image give X = (0 + 20 - 16) / 2 =
        /// 2.
        /// </summary>
        private void GridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {            
            // int.MinValue is the header indicator; it keeps the default drawing.
            if (e.RowHandle == int.MinValue)
                return;
            e.Handled = true;            
            e.Cache.FillRectangle(e.Appearance.GetBackBrush(e.Info.Cache), e.Info.Bounds);

            if (e.Info.ImageIndex >= 0)
            {
                ImageCollection ImgCollection = e.Info.ImageCollection as ImageCollection;
                Point p = new Point();
                p.X = (e.Info.Bounds.Left + e.Info.Bounds.Right - ImgCollection.ImageSize.Width) / 2;
                p.Y = (e.Info.Bounds.Top + e.Info.Bounds.Bottom - ImgCollection.ImageSize.Height) / 2;
                e.Cache.DrawImage(ImgCollection.Images[e.Info.ImageIndex], p);
            }
        }

        private void GridControl1_LostFocus(object sender, EventArgs e)
        {
            EnableMenuItems(true);
        }

        private void GridControl1_GotFocus(object sender, EventArgs e)
        {
            EnableMenuItems(false);
        }

        /// <summary>
        /// Hit-tests the cursor so commands target the row under the mouse, which may differ from
        /// the focused row; headers and empty space give int.MinValue or a negative handle. The
        /// context row is set even when the menu is then cancelled for read-only views.
        /// </summary>
        private void PopupMenu1_BeforePopup(object sender, CancelEventArgs e)
        {
            var v = _CurrentView;
            v.Focus();
            var p = gridControl1.PointToClient(Cursor.Position);
            var info = v.CalcHitInfo(p);
            if (info.View == gridView1)
                _ContextRowHandle = (info as GridHitInfo).RowHandle;
            else if (info.View == layoutView1)
                _ContextRowHandle = (info as LayoutViewHitInfo).RowHandle;
            else
                _ContextRowHandle = int.MinValue;

            EnableMenuItems();
            
            if (_ReadOnly)
                e.Cancel = true;
        }

        private void PopupMenu1_CloseUp(object sender, EventArgs e)
        {
            // Once the menu is gone, the context row goes back to the focused row.
            _ContextRowHandle = _CurrentView.FocusedRowHandle;
            EnableMenuItems();
        }

        /// <summary>
        /// Saves with the same keys the constructor reads. A per-item editor is detached from the
        /// panel, while a shared editor stays in place.
        /// </summary>
        private void FlatView_HandleDestroyed(object sender, EventArgs e)
        {
            Settings.Save(Settings.GetCollectionWidthName(_Collection), splitContainerControl1.SplitterPosition);
            if(_ShowModules)
            {
                Settings.Save(Settings.GetCollectionSettingName(_Collection, HIDE_MODULEID), HideModuleID);
                Settings.Save(Settings.GetCollectionSettingName(_Collection, NAME_WIDTH), colName.Width);
                Settings.Save(Settings.GetCollectionSettingName(_Collection, MODULEID_WIDTH), colModuleID.Width);
            }
            if (null != _UndoManager)
                _UndoManager.UndoCalled -= UndoManager_UndoCalled;

            if (!IsEditorShared)
                splitContainerControl1.Panel2.Controls.Clear();
        }

        /// <summary>
        /// A property change refocuses and repaints its row if the row is still shown. An
        /// add/remove that makes an item disappear (undo of an add, or redo of a remove) reruns the
        /// focus handler, so the editor and menus follow the new focused row.
        /// </summary>
        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            if (Item is UndoPropertyChange u)
            {
                var v = _CurrentView;
                var h = v.FindRow(u.Object);
                if (h < 0)
                    return;
                v.FocusedRowHandle = h;
                v.RefreshRow(h);
            }
            if (Item is UndoAddRemove ar)
            {
                if((!Undo && !ar.IsAdd) || (Undo && ar.IsAdd))
                {
                    var r = _CurrentView.FocusedRowHandle;
                    ColumnView_FocusedRowChanged(_CurrentView, new FocusedRowChangedEventArgs(int.MinValue, r));
                }
            }
        }

        /// <summary>
        /// Both views raise this. The context row follows focus, then the editor and menus are
        /// refreshed.
        /// </summary>
        private void ColumnView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (sender is ColumnView v)
                _ContextRowHandle = v.FocusedRowHandle;
            else
                _ContextRowHandle = int.MinValue;
            ShowEditor();
            EnableMenuItems();
        }

        /// <summary>
        /// Validates name edits in both views: the value is trimmed and an empty result is
        /// rejected. A name held by another item is also rejected, but keeping the item's own name
        /// passes. For example, " B " becomes "B"; if FindItem("B") returns a different item, the
        /// edit is invalid with the "external" or "in use" message. ErrorText is filled either way,
        /// but only an invalid result shows it.
        /// </summary>
        private void ColumnView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            var v = sender as ColumnView;
            if(v.FocusedColumn != colName && v.FocusedColumn != colName2)
                return;
            var si = v.GetRow(v.FocusedRowHandle) as SolutionItem;
            if (null == si)
                return;

            var newName = e.Value.ToString().Trim();
            if (string.IsNullOrEmpty(newName))
            {
                e.Valid = false;
                e.ErrorText = Resources.ERR_RENAME_IS_EMPTY;
            }
            else
            {
                var i = _Collection.FindItem(newName);
                e.Valid = (null == i || i == si);
                if(i is SolutionFile sf && sf.IsExternal)
                    e.ErrorText = string.Format(Resources.ERR_RENAME_NAME_EXTERNAL, newName);
                else
                    e.ErrorText = string.Format(Resources.ERR_RENAME_NAME_IN_USE, newName);
            }

            if (e.Valid)
            {
                // Undo is recorded here, before the grid writes the new value.
                AddUndo(new UndoPropertyChange(si, "Name", si.Name, newName));
            }
        }

        private void btnShowModuleID_ItemClick(object sender, ItemClickEventArgs e)
        {
            HideModuleID = !HideModuleID;
        }
        
        /// <summary>
        /// A subclass that handles "Add" replaces the default, which adds at the root with no
        /// template.
        /// </summary>
        private void btnAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (HandleCommand("Add"))
                return;

            AddNew("", null);
        }

        /// <summary>
        /// Returns without an undo entry when the collection creates nothing. Otherwise it records
        /// the add and focuses the new row if the row is visible.
        /// </summary>
        protected void AddNew(string SubDir, object o = null)
        { 
            var nsi = _Collection.AddNew(SubDir, o);
            if (null != nsi)
            {
                AddUndo(new UndoAddRemove(_Collection, true, nsi));
                var v = _CurrentView;
                var r = v.FindRow(nsi);
                if (r >= 0)
                    v.FocusedRowHandle = r;
            }
        }

        /// <summary>
        /// Falls back to the focused row when nothing is selected; int.MinValue handles and null
        /// rows are skipped, and no view gives an empty list.
        /// </summary>
        protected IList<object> GetSelectedObjects()
        {
            var v = _CurrentView;
            if (null == v)
                return Array.Empty<object>();
            var l = v.GetSelectedRows();
            if (null == l || 0 == l.Length)
            {
                var r = v.FocusedRowHandle;
                if (int.MinValue == r)
                    return Array.Empty<object>();
                return new List<object>() { v.GetRow(r) };
            }
            List<object> Selected = new List<object>(l.Length);
            foreach (var r in l)
            {
                if (int.MinValue == r)
                    continue;
                var o = v.GetRow(r);
                if (null == o)
                    continue;
                Selected.Add(o);
            }
            return Selected;
        }        

        /// <summary>
        /// Removes each selected item with its own undo entry. The index in the bound list is
        /// recorded so undo can reinsert at the same position; it is null when Items is not an
        /// IBindingList.
        /// </summary>
        private void btnRemove_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (HandleCommand("Remove"))
                return;

            var SelectedObjects = GetSelectedObjects();            
            if(null == SelectedObjects || 0 == SelectedObjects.Count)
                return;

            foreach(var si in SelectedObjects)
            {
                if (null == si)
                    continue;

                // The index must be read before Remove, which takes the item out of the list.
                int? i;
                i = null;
                if (_Collection.Items is IBindingList bl)
                    i = bl.IndexOf(si);

                _Collection.Remove(si);
                AddUndo(new UndoAddRemove(_Collection, false, si, null, i));
            }
            
            ShowEditor();
        }

        /// <summary>
        /// Starts in-place editing of the name on the context row. It returns before HandleCommand
        /// when no row is in context, so subclasses see "Rename" only with a row.
        /// </summary>
        private void btnRename_ItemClick(object sender, ItemClickEventArgs e)
        {
            var r = _ContextRowHandle;
            if (r < 0)
                return;
            if (HandleCommand("Rename"))
                return;

            var v = _CurrentView;
            if (v == gridView1)
                v.FocusedColumn = colName;
            else if (v == layoutView1)
                v.FocusedColumn = colName2;

            // The column is chosen first, because the focused row must be set before ShowEditor
            // opens the cell.
            v.FocusedRowHandle = r;
            v.ShowEditor();
        }

        private void btnUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            _UndoManager?.UndoRedo(true);
        }

        private void btnRedo_ItemClick(object sender, ItemClickEventArgs e)
        {
            _UndoManager?.UndoRedo(false);
        }

        /// <summary>
        /// Duplicates by passing the context item to AddNew as a template; undo and focus work as
        /// in AddNew.
        /// </summary>
        private void btnDuplicate_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (HandleCommand("Duplicate"))
                return;

            var Obj = ContextSolutionItem;
            if (null == Obj)
                return;
            var v = _CurrentView;
            var NewItem = _Collection.AddNew("", Obj);
            if (null == NewItem)
                return;
            AddUndo(new UndoAddRemove(_Collection, true, NewItem));
            var r = v.FindRow(NewItem);
            if (r >= 0)
                v.FocusedRowHandle = r;
        }

        private void btnCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(false);
        }

        private void btnCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(true);
        }

        /// <summary>
        /// Hands the whole clipboard object to the collection, which decides whether it holds
        /// usable data; null means nothing was pasted and no undo entry is made.
        /// </summary>
        private void btnPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            var iData = Clipboard.GetDataObject();
            var NewItem = _Collection.AddNew("", iData);
            if (null != NewItem)
                AddUndo(new UndoAddRemove(_Collection, true, NewItem));
        }

        protected bool OnItem { get { return _ContextRowHandle >= 0; } }

        /// <summary>
        /// First enables or disables every popup item. A shared editor that is not Ready forces all
        /// of them off. The rest then refines this: read-only files cannot be removed, renamed or
        /// cut; copy needs a copy/paste format; paste needs clipboard data in that format; undo and
        /// redo follow the manager.
        /// </summary>
        virtual protected void EnableMenuItems(bool DisableAll = false)
        {
            if(!DisableAll)
                if (IsEditorShared)
                    if (_Editor is ISolutionEditor2 s && !s.Ready)
                        DisableAll = true;

            foreach(BarItemLink Link in popupMenu1.ItemLinks)
                Link.Item.Enabled = !DisableAll;
            if (DisableAll)
                return;

            var final = ContextSolutionItem is SolutionFile sf && sf.ReadOnly;
            var OnItem = this.OnItem;
            btnRemove.Enabled = OnItem && !final;
            btnRename.Enabled = OnItem && !final;
            
            var FormatAvailable = !string.IsNullOrEmpty(_Collection.CopyPasteFormat);
            btnDuplicate.Enabled = OnItem;
            btnCut.Enabled = OnItem && !final;
            btnCopy.Enabled = OnItem & FormatAvailable;
            btnPaste.Enabled = FormatAvailable && Clipboard.ContainsData(_Collection.CopyPasteFormat);
            btnUndo.Enabled = null != _UndoManager && _UndoManager.CanUndoRedo(true);
            btnRedo.Enabled = null != _UndoManager && _UndoManager.CanUndoRedo(false);
        }

        /// <summary>
        /// The shared editor is returned even when no item is in context. Otherwise the item's
        /// cached editor is reused, or one is created from _EditorType, falling back to
        /// GetEditorType, and stored on the item so the item keeps its editor instance.
        /// </summary>
        private void GetCreateEditor(ref object Item, ref XtraUserControl Editor)
        {
            Item = ContextSolutionItem;
            Editor = null;

            var si = Item as SolutionItem;

            if (null != _Editor)
            {
                Editor = _Editor;
                return;
            }

            if (null == si)
                return;

            Editor = si.Editor as XtraUserControl;
            if (null == Editor)
            {
                var Type = (null == _EditorType) ? GetEditorType(si) : _EditorType;
                Editor = Activator.CreateInstance(Type) as XtraUserControl;
            }
            
            si.Editor = Editor;            
        }

        /// <summary>
        /// The Layouts collection is wrapped in the main form's wait indicator. The item is
        /// assigned to the editor, and the panel is refilled only when the editor differs from the
        /// one already docked. With no editor, the panel keeps its old content.
        /// </summary>
        private void ShowEditor()
        {
            var f = _Collection == Solution.Layouts;
            if(f)
                MainForm.LoadWaitBegin();

            object Item = null;
            XtraUserControl Editor = null;
            GetCreateEditor(ref Item, ref Editor);


            if (null != Editor)
            {
                if (Editor is ISolutionEditor sbe)
                    sbe.Item = Item;
                bool FillEditor = true;
                // The panel holds at most one control, the current editor.
                if (splitContainerControl1.Panel2.Controls.Count > 0)
                {
                    if (Editor == splitContainerControl1.Panel2.Controls[0])
                        FillEditor = false;
                    else
                        splitContainerControl1.Panel2.Controls.Clear();
                }
                if (FillEditor)
                {
                    Editor.Dock = DockStyle.Fill;
                    splitContainerControl1.Panel2.Controls.Add(Editor);
                }
            }
            // Raised on every call, including when no editor was found.
            FireFileChanged();

            if (f)
                MainForm.LoadWaitEnd();
        }

        public void UpdateDirtyMarks()
        {
            _CurrentView?.Invalidate();
        }

        /// <summary>
        /// Picks up the manager lazily when the collection had none at construction, and subscribes
        /// once so later undo calls reach this view.
        /// </summary>
        private void AddUndo(IUndoItem Item)
        { 
            if(null == _UndoManager)
            {
                _UndoManager = _Collection.UndoManager;
                if (null != _UndoManager)
                    _UndoManager.UndoCalled += UndoManager_UndoCalled;
            }
            _UndoManager?.Add(Item);
        }

        /// <summary>
        /// Serializes the context item with BinaryFormatter into a memory stream, which goes on the
        /// clipboard under the collection's format. Passing true keeps the data after the
        /// application exits. Any exception, such as a non-serializable item, shows the copy error.
        /// </summary>
        private void CutCopy(bool Cut)
        {            
            try
            {
                var Object = ContextSolutionItem;
                var Formatter = new BinaryFormatter();
                MemoryStream mem = new MemoryStream();
                Formatter.Serialize(mem, Object);
                mem.Seek(0, SeekOrigin.Begin);  // the paste reads the stream from its start

                DataObject Data = new DataObject();
                Data.SetData(_Collection.CopyPasteFormat, mem);
                Clipboard.SetDataObject(Data, true);

                // Cut goes through btnRemove_ItemClick, so a subclass that handles "Remove" also
                // handles the removal part of the cut.
                if (Cut)
                {
                    // Only the copied item is left selected and focused, so the removal acts on it alone.
                    var v = _CurrentView;
                    var r = v.FindRow(Object);
                    v.ClearSelection();
                    v.FocusedRowHandle = r;
                    v.SelectRow(r);
                    btnRemove_ItemClick(null, null);
                }
                EnableMenuItems();
            }
            catch (Exception)
            {
                MsgBox.Show(Resources.ERR_COPY_SOLUTIONITEM);
            }
        }

        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            FireFileChanged();
        }

        //
        // Export to LabCentral
        private void btnExportToLabCentral_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Passes null when the context item is not a SolutionFile.
            MainForm.ExportToLabCentral(ContextSolutionItem as SolutionData.SolutionFile);
        }


        //
        // Context menu stuff
        protected void AddButton(BarBaseButtonItem btn, string Command, bool AddToTop = false, BarSubItem SubItem = null)
        {
            // The Tag holds the command string that btn_ItemClick passes to HandleCommand.
            btn.Tag = Command;
            btn.ItemClick += btn_ItemClick;
            if (null != SubItem)
            {
                // Inserting at the top of an empty submenu falls back to AddItem, because there is
                // no first link to insert before.
                if (!AddToTop || 0 == SubItem.ItemLinks.Count)
                    SubItem.AddItem(btn);
                else
                    SubItem.InsertItem(SubItem.ItemLinks[0], btn);
            }
            else
            {
                var bi = new LinkPersistInfo(btn);
                if (AddToTop)
                    popupMenu1.LinksPersistInfo.Insert(0, bi);
                else
                    popupMenu1.LinksPersistInfo.Add(bi);
            }
        }
        /// <summary>
        /// Adds a named submenu to the popup, first or last; callers then pass it to AddButton as
        /// SubItem.
        /// </summary>
        protected BarSubItem AddSubMenu(string Caption, bool AddToTop = false)
        {
            var si = new BarSubItem();
            si.Caption = Caption;
            var bi = new LinkPersistInfo(si);
            if (AddToTop)
                popupMenu1.LinksPersistInfo.Insert(0, bi);
            else
                popupMenu1.LinksPersistInfo.Add(bi);
            return si;
        }
        protected BarButtonItem AddButton(string Caption, string Command, bool AddToTop = false, BarSubItem SubItem = null)
        {
            var btn = new BarButtonItem(popupMenu1.Manager, Caption);
            AddButton(btn, Command, AddToTop, SubItem);
            return btn;
        }
        /// <summary>
        /// The check item is created unchecked and always goes onto the popup itself, not into a
        /// submenu.
        /// </summary>
        protected BarCheckItem AddCheck(string Caption, string Command, bool AddToTop = false)
        {
            var btn = popupMenu1.Manager.Items.CreateCheckItem(Caption, false);
            AddButton(btn, Command, AddToTop);
            return btn;
        }
        /// <summary>
        /// Items without a non-empty string Tag are ignored.
        /// </summary>
        private void btn_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!(e.Item.Tag is string cmd) || string.IsNullOrEmpty(cmd))
                return;
            HandleCommand(cmd);
        }
        /// <summary>
        /// Return true when the command is handled; the default handles none, so the built-in
        /// actions run.
        /// </summary>
        virtual protected bool HandleCommand(string Command) { return false; }
        virtual protected Type GetEditorType(SolutionData.SolutionItem si) { return null; }

        //
        // Drag & Drop
        DataObject _DragData;
        /// <summary>
        /// The drop target row is null when the item is dropped in the empty area below the rows.
        /// The move is made by running the UndoListMove entry as a redo, and then it is recorded,
        /// so undo reverses exactly this move.
        /// </summary>
        private void GridControl1_DragDrop(object sender, DragEventArgs e)
        {
            _DragData = null;
            object Row = null;

            var si = e.Data.GetData(typeof(SolutionData.SolutionItem));
            if (null == si)
                return;

            if (!GetDragRow(e, ref Row))
                return;

            var u = new SolutionEditors.UndoListMove(_Collection.Items as System.Collections.IList, si, Row);
            u.UndoRedo(false);
            AddUndo(u);

            var r = gridView1.FindRow(si);
            if (int.MinValue != r)
                gridView1.FocusedRowHandle = r;
            
            EnableMenuItems();
        }

        /// <summary>
        /// Allows Move only for drags started in this control and only over a row, other than the
        /// dragged item, or over the empty area; the repaint refreshes the view during the drag.
        /// </summary>
        private void GridControl1_DragOver(object sender, DragEventArgs e)
        {
            object Row = null;

            if (CanDrop(e.Data) && GetDragRow(e, ref Row))            
                e.Effect = DragDropEffects.Move;
            else            
                e.Effect = DragDropEffects.None;
            gridView1.Invalidate();            
        }

        /// <summary>
        /// The start point is converted to screen coordinates because GetDragRow converts back with
        /// PointToClient. The event args carry no data, so the self-drop check is skipped when
        /// finding the dragged row.
        /// </summary>
        private void Drag_BeginDrag(object sender, CancelEventArgs e)
        {
            var dh = sender as DragHelper;
            var p = gridControl1.PointToScreen(dh.BeginPoint);
            var dea = new DragEventArgs(null, 0, p.X, p.Y,
                System.Windows.Forms.DragDropEffects.Move,
                System.Windows.Forms.DragDropEffects.Move);
            object Row = null;
            if (GetDragRow(dea, ref Row))
                if (null != Row)
                {
                    _DragData = new DataObject();
                    // Kept in _DragData so CanDrop accepts only this drag.
                    _DragData.SetData(typeof(SolutionData.SolutionItem), Row);
                    dh.Control.DoDragDrop(_DragData, DragDropEffects.Move);
                }
        }

        /// <summary>
        /// Succeeds for a row cell, a row indicator or the empty area, and Row stays null for the
        /// empty area. It fails when the target is the dragged item itself; for example, dropping
        /// an item on its own row gives no drop effect.
        /// </summary>
        bool GetDragRow(DragEventArgs e, ref object Row)
        {
            var p = gridView1.CalcHitInfo(gridControl1.PointToClient(new Point(e.X, e.Y)));
            bool RowHit = p.HitTest == GridHitTest.RowCell
                || p.HitTest == GridHitTest.RowIndicator;
            if (!RowHit && p.HitTest != GridHitTest.EmptyRow)
                return false;
            if (RowHit)
                Row = gridView1.GetRow(p.RowHandle);
            if (null != Row && null != e.Data && e.Data.GetData(typeof(SolutionData.SolutionItem)) == Row)
                return false;
            return true;
        }

        /// <summary>
        /// Compares by reference, so drags from other controls or applications are refused.
        /// </summary>
        bool CanDrop(IDataObject d)
        {
            if (d != _DragData)
                return false;
            return d.GetDataPresent(typeof(SolutionData.SolutionItem));
        }

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        protected DevExpress.XtraGrid.GridControl gridControl1;
        protected DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        protected DevExpress.XtraGrid.Columns.GridColumn colName;
        protected DevExpress.XtraBars.PopupMenu popupMenu1;
        protected DevExpress.XtraBars.BarManager barManager1;
        protected DevExpress.XtraBars.BarButtonItem btnAdd;
        protected DevExpress.XtraBars.BarButtonItem btnRemove;
        protected DevExpress.XtraBars.BarButtonItem btnRename;
        protected DevExpress.XtraBars.BarButtonItem btnUndo;
        protected DevExpress.XtraBars.BarButtonItem btnRedo;
        protected DevExpress.XtraBars.BarButtonItem btnDuplicate;
        protected DevExpress.XtraBars.BarButtonItem btnCopy;
        protected DevExpress.XtraBars.BarButtonItem btnPaste;
        protected DevExpress.XtraBars.BarButtonItem btnCut;
        private DevExpress.XtraGrid.Views.Layout.LayoutView layoutView1;
        private DevExpress.XtraGrid.Columns.LayoutViewColumn colName2;
        private DevExpress.XtraGrid.Columns.LayoutViewColumn colPreview;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit1;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField layoutViewField_layoutViewColumn1;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField layoutViewField_layoutViewColumn2;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewCard layoutViewCard1;
        private DevExpress.XtraGrid.Columns.GridColumn colModuleID;
        private DevExpress.XtraBars.BarButtonItem btnShowModuleID;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls: gridView1 is the main view, and layoutView1 is registered through
        /// the level tree and the view collection. Both views share the focus-changed and
        /// name-validation handlers. The module column gets its field name only from the
        /// constructor, and btnShowModuleID stays hidden until modules are shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlatView));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.layoutView1 = new DevExpress.XtraGrid.Views.Layout.LayoutView();
            this.colName2 = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.layoutViewField_layoutViewColumn1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.colPreview = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.layoutViewField_layoutViewColumn2 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.layoutViewCard1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewCard();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModuleID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.btnAdd = new DevExpress.XtraBars.BarButtonItem();
            this.btnRemove = new DevExpress.XtraBars.BarButtonItem();
            this.btnRename = new DevExpress.XtraBars.BarButtonItem();
            this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
            this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
            this.btnDuplicate = new DevExpress.XtraBars.BarButtonItem();
            this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.btnPaste = new DevExpress.XtraBars.BarButtonItem();
            this.btnCut = new DevExpress.XtraBars.BarButtonItem();
            this.btnShowModuleID = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.gridControl1);
            resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
            // 
            // splitContainerControl1.Panel2
            // 
            resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
            this.splitContainerControl1.SplitterPosition = 273;
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            gridLevelNode1.LevelTemplate = this.layoutView1;
            gridLevelNode1.RelationName = "Level1";
            this.gridControl1.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageEdit1});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.layoutView1,
            this.gridView1});
            // 
            // layoutView1
            // 
            this.layoutView1.Appearance.Card.BackColor = System.Drawing.Color.Navy;
            this.layoutView1.Appearance.Card.Options.UseBackColor = true;
            this.layoutView1.Appearance.Card.Options.UseFont = true;
            this.layoutView1.Appearance.CardCaption.Font = ((System.Drawing.Font)(resources.GetObject("layoutView1.Appearance.CardCaption.Font")));
            this.layoutView1.Appearance.CardCaption.Options.UseFont = true;
            this.layoutView1.Appearance.FieldCaption.Font = ((System.Drawing.Font)(resources.GetObject("layoutView1.Appearance.FieldCaption.Font")));
            this.layoutView1.Appearance.FieldCaption.Options.UseFont = true;
            this.layoutView1.Appearance.FieldEditingValue.Font = ((System.Drawing.Font)(resources.GetObject("layoutView1.Appearance.FieldEditingValue.Font")));
            this.layoutView1.Appearance.FieldEditingValue.Options.UseFont = true;
            this.layoutView1.Appearance.FieldEditingValue.Options.UseTextOptions = true;
            this.layoutView1.Appearance.FieldEditingValue.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.layoutView1.Appearance.FieldValue.Font = ((System.Drawing.Font)(resources.GetObject("layoutView1.Appearance.FieldValue.Font")));
            this.layoutView1.Appearance.FieldValue.Options.UseFont = true;
            this.layoutView1.Appearance.FieldValue.Options.UseTextOptions = true;
            this.layoutView1.Appearance.FieldValue.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.layoutView1.AppearancePrint.Card.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.layoutView1.AppearancePrint.Card.Options.UseBackColor = true;
            this.layoutView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.LayoutViewColumn[] {
            this.colName2,
            this.colPreview});
            this.layoutView1.GridControl = this.gridControl1;
            this.layoutView1.Name = "layoutView1";
            this.layoutView1.OptionsBehavior.AutoFocusNewCard = true;
            this.layoutView1.OptionsCustomization.AllowFilter = false;
            this.layoutView1.OptionsCustomization.AllowSort = false;
            this.layoutView1.OptionsSelection.MultiSelect = true;
            this.layoutView1.OptionsView.ShowCardCaption = false;
            this.layoutView1.OptionsView.ShowHeaderPanel = false;
            this.layoutView1.OptionsView.ViewMode = DevExpress.XtraGrid.Views.Layout.LayoutViewMode.Column;
            this.layoutView1.TemplateCard = this.layoutViewCard1;
            this.layoutView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.ColumnView_FocusedRowChanged);
            this.layoutView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.ColumnView_ValidatingEditor);
            // 
            // colName2
            // 
            resources.ApplyResources(this.colName2, "colName2");
            this.colName2.FieldName = "Name";
            this.colName2.LayoutViewField = this.layoutViewField_layoutViewColumn1;
            this.colName2.Name = "colName2";
            // 
            // layoutViewField_layoutViewColumn1
            // 
            this.layoutViewField_layoutViewColumn1.EditorPreferredWidth = 176;
            this.layoutViewField_layoutViewColumn1.Location = new System.Drawing.Point(0, 0);
            this.layoutViewField_layoutViewColumn1.Name = "layoutViewField_layoutViewColumn1";
            this.layoutViewField_layoutViewColumn1.Size = new System.Drawing.Size(180, 24);
            this.layoutViewField_layoutViewColumn1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutViewField_layoutViewColumn1.TextVisible = false;
            // 
            // colPreview
            // 
            this.colPreview.FieldName = "Preview";
            this.colPreview.LayoutViewField = this.layoutViewField_layoutViewColumn2;
            this.colPreview.Name = "colPreview";
            this.colPreview.OptionsColumn.ReadOnly = true;
            // 
            // layoutViewField_layoutViewColumn2
            // 
            this.layoutViewField_layoutViewColumn2.EditorPreferredWidth = 176;
            this.layoutViewField_layoutViewColumn2.Location = new System.Drawing.Point(0, 24);
            this.layoutViewField_layoutViewColumn2.Name = "layoutViewField_layoutViewColumn2";
            this.layoutViewField_layoutViewColumn2.Size = new System.Drawing.Size(180, 24);
            this.layoutViewField_layoutViewColumn2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutViewField_layoutViewColumn2.TextVisible = false;
            // 
            // layoutViewCard1
            // 
            resources.ApplyResources(this.layoutViewCard1, "layoutViewCard1");
            this.layoutViewCard1.GroupBordersVisible = false;
            this.layoutViewCard1.HeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.layoutViewCard1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutViewField_layoutViewColumn1,
            this.layoutViewField_layoutViewColumn2});
            this.layoutViewCard1.Name = "layoutViewCard1";
            this.layoutViewCard1.OptionsItemText.TextToControlDistance = 5;
            // 
            // gridView1
            // 
            this.gridView1.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(115)))), ((int)(((byte)(196)))));
            this.gridView1.Appearance.FocusedCell.Font = ((System.Drawing.Font)(resources.GetObject("gridView1.Appearance.FocusedCell.Font")));
            this.gridView1.Appearance.FocusedCell.ForeColor = System.Drawing.Color.White;
            this.gridView1.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridView1.Appearance.FocusedCell.Options.UseFont = true;
            this.gridView1.Appearance.FocusedCell.Options.UseForeColor = true;
            this.gridView1.Appearance.FocusedRow.Font = ((System.Drawing.Font)(resources.GetObject("gridView1.Appearance.FocusedRow.Font")));
            this.gridView1.Appearance.FocusedRow.Options.UseFont = true;
            this.gridView1.Appearance.HeaderPanel.Font = ((System.Drawing.Font)(resources.GetObject("gridView1.Appearance.HeaderPanel.Font")));
            this.gridView1.Appearance.HeaderPanel.Options.UseFont = true;
            this.gridView1.Appearance.Row.Font = ((System.Drawing.Font)(resources.GetObject("gridView1.Appearance.Row.Font")));
            this.gridView1.Appearance.Row.Options.UseFont = true;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colModuleID});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.Click;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsView.ShowDetailButtons = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.ColumnView_FocusedRowChanged);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            this.gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.ColumnView_ValidatingEditor);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // colModuleID
            // 
            resources.ApplyResources(this.colModuleID, "colModuleID");
            this.colModuleID.Name = "colModuleID";
            // 
            // repositoryItemImageEdit1
            // 
            resources.ApplyResources(this.repositoryItemImageEdit1, "repositoryItemImageEdit1");
            this.repositoryItemImageEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageEdit1.Buttons"))))});
            this.repositoryItemImageEdit1.Name = "repositoryItemImageEdit1";
            // 
            // barManager1
            // 
            this.barManager1.DockingEnabled = false;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnAdd,
            this.btnRemove,
            this.btnRename,
            this.btnUndo,
            this.btnRedo,
            this.btnDuplicate,
            this.btnCopy,
            this.btnPaste,
            this.btnCut,
            this.btnShowModuleID});
            this.barManager1.MaxItemId = 15;
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Id = 0;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAdd_ItemClick);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Id = 1;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRemove_ItemClick);
            // 
            // btnRename
            // 
            resources.ApplyResources(this.btnRename, "btnRename");
            this.btnRename.Id = 2;
            this.btnRename.Name = "btnRename";
            this.btnRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRename_ItemClick);
            // 
            // btnUndo
            // 
            resources.ApplyResources(this.btnUndo, "btnUndo");
            this.btnUndo.Id = 4;
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUndo_ItemClick);
            // 
            // btnRedo
            // 
            resources.ApplyResources(this.btnRedo, "btnRedo");
            this.btnRedo.Id = 5;
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRedo_ItemClick);
            // 
            // btnDuplicate
            // 
            resources.ApplyResources(this.btnDuplicate, "btnDuplicate");
            this.btnDuplicate.Id = 6;
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDuplicate_ItemClick);
            // 
            // btnCopy
            // 
            resources.ApplyResources(this.btnCopy, "btnCopy");
            this.btnCopy.Id = 7;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopy_ItemClick);
            // 
            // btnPaste
            // 
            resources.ApplyResources(this.btnPaste, "btnPaste");
            this.btnPaste.Id = 8;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPaste_ItemClick);
            // 
            // btnCut
            // 
            resources.ApplyResources(this.btnCut, "btnCut");
            this.btnCut.Id = 9;
            this.btnCut.Name = "btnCut";
            this.btnCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCut_ItemClick);
            // 
            // btnShowModuleID
            // 
            resources.ApplyResources(this.btnShowModuleID, "btnShowModuleID");
            this.btnShowModuleID.Id = 14;
            this.btnShowModuleID.Name = "btnShowModuleID";
            this.btnShowModuleID.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRemove),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRename),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDuplicate),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCut, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnShowModuleID)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // FlatView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "FlatView";
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
