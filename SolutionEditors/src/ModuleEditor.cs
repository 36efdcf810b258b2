/*
 * Edits one module's properties. Setting Item loads the module if needed, binds each editor to a
 * named module property, fills the file tree from the module's file list and fills the grid from
 * its parameters. Edits in the hooked editors pass through Edit_Validating, which records each
 * change as an UndoPropertyChange on the module's UndoManager, and Escape restores an editor's old
 * value. Prefix changes go through a dialog that validates on closing, then propagate across the
 * module directory and reload the enclosing view. Load makes everything read-only when development
 * features are off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using System.IO;
using Console.Shared;
using SolutionData;
using DevExpress.Utils.Behaviors;
using DevExpress.XtraTreeList.Nodes;

namespace SolutionEditors
{
    public partial class ModuleEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        #region members

        /// <summary>
        /// The module being edited. It stays null until Item is set, and the event handlers
        /// dereference it, so Item must be set before any editing.
        /// </summary>
        SolutionData.Module _Module = null;
        /// <summary>
        /// Shared empty menus given to each editor in InitializeEdit, so right-clicking shows these
        /// instead of the editor's own default menu.
        /// </summary>
        ContextMenu _DummyContextMenu = new ContextMenu();
        ContextMenuStrip _DummyContextMenuStrip = new ContextMenuStrip();

        #endregion members

        #region constructors

        public ModuleEditor()
        {
            // Must run first, because InitializeEdit and the event hookups use the controls it
            // creates.
            InitializeComponent();

            // editClass and editPrefix are not passed here, so their changes are neither recorded
            // for undo nor reverted by Escape.
            InitializeEdit(editSubclass);
            InitializeEdit(editVersion);
            InitializeEdit(editProcessOrder);
            InitializeEdit(editGLvl);
            InitializeEdit(editIcon);
            InitializeEdit(editDescription);

            // Enter moves focus onward, which fires Validating and so records the change for undo.
            editGLvl.EnterMoveNextControl = true;

            treeList1.DoubleClick += new EventHandler(TreeList1_DoubleClick);
            btnChangePrefix.Click += new EventHandler(btnChangePrefix_Click);
            btnChangeIcon.Click += new EventHandler(btnChangeIcon_Click);
        }

        private void InitializeEdit(BaseEdit be)
        {
            // Disabling shortcuts on the inner mask box blocks the keyboard clipboard shortcuts,
            // alongside the empty context menus.
            if (be is TextEdit)
                (be as TextEdit).MaskBox.ShortcutsEnabled = false;

            be.ContextMenu = _DummyContextMenu;
            be.ContextMenuStrip = _DummyContextMenuStrip;
            // Validating records undo entries; PreviewKeyDown handles Escape to revert.
            be.Validating += new CancelEventHandler(Edit_Validating);
            be.PreviewKeyDown += new PreviewKeyDownEventHandler(TextExitPreviewKeyDown);
        }
        #endregion constructors

        #region properties

        public object Item
        {
            get { return _Module; }
            set
            {
                // Setting a new module rebinds every editor and rebuilds the tree and grid, so the
                // control can be reused for another module.
                _Module = value as SolutionData.Module;
                // Loading before binding means the bound properties, Files and Parameters are
                // already populated when read below.
                if (_Module.IsLoaded == false)
                    _Module.Load(null);

                AddBinding(editClass, "Text", "Class");
                AddBinding(editSubclass, "Text", "subclass");
                AddBinding(editVersion, "Text", "version");
                AddBinding(editPrefix, "Text", "prefix");
                AddBinding(editProcessOrder, "EditValue", "processorder");
                AddBinding(editGLvl, "EditValue", "glevel");
                AddBinding(editIcon, "Text", "icon");
                AddBinding(editDescription, "Text", "description");

                // Cleared first so nodes from a previously shown module do not remain.
                treeList1.ClearNodes();
                foreach (string FileName in _Module.Files)
                    treeList1.Add(FileName);
                treeList1.SortAll();
                treeList1.ExpandAll();

                gridControl1.DataSource = _Module.Parameters;
                gridControl1.Refresh();

                // The level field is editable when the solution is a module, or when it has no
                // modules, modularity is on, and it is either inactive or IsiTestRunning is false.
                // With no modules, modularity on, active and IsiTestRunning true, this gives
                // false.
                bool isModule = (Solution.IsModule || ((Solution.Modules.List.Count == 0) && Solution.Modularity && (!Solution.IsActive || !Solution.IsiTestRunning)));
                // Compared case-insensitively, so "system" also disables the prefix button.
                bool isNotSystem = !_Module.Class.Equals("SYSTEM", StringComparison.OrdinalIgnoreCase);
                editGLvl.Enabled = isModule;
                btnChangePrefix.Enabled = isNotSystem;
            }
        }
        void AddBinding(BaseEdit be, string PropertyName, string ItemPropertyName)
        {
            // WinForms refuses a second binding to the same control property, so old bindings are
            // cleared before binding to the new module.
            be.DataBindings.Clear();
            be.DataBindings.Add(PropertyName, _Module, ItemPropertyName);
        }

        #endregion properties

        #region methods

        void Edit_Validating(object sender, CancelEventArgs e)
        {
            // Changes applied by undo itself must not be recorded as new undo entries.
            if (_Module.UndoManager.IsUndoing)
                return;

            BaseEdit be = sender as BaseEdit;
            // Skips unbound editors, since the undo entry needs the bound field name.
            if (0 >= be.DataBindings.Count)
                return;

            object OldValue = be.OldEditValue;
            object NewValue = be.EditValue;
            if (null == OldValue)
                return;
            if (OldValue == NewValue)
                return;


            // The bound field is the module property name given to AddBinding, for example
            // "subclass" for editSubclass.
            string FieldName = be.DataBindings[0].BindingMemberInfo.BindingField;
            UndoPropertyChange upc = new UndoPropertyChange(_Module, FieldName, OldValue, NewValue, null, null);
            _Module.UndoManager.Add(upc);
        }
        void TreeList1_DoubleClick(object sender, EventArgs e)
        {
            // Opening files from the tree is only allowed when development features are on.
            if (!SolutionBuilderLock.AllowDevelopmentFeatures)
                return;

			// open file node
			FileListTree fileTree = sender as FileListTree;
			TreeListNode node = fileTree.Selection.FirstOrDefault();
			if (null == node)
                return;
            // Only leaf nodes resolve to files; nodes with children are ignored.
            if (node.HasChildren)
                return;

            string FilePath = fileTree.GetNodeFilePath(node);
            if (String.IsNullOrEmpty(FilePath))
                return;

            // find file in current solution
            SolutionData.SolutionFile SolutionFile = Solution.FindSolutionFile(FilePath);
            // The path must match a file in the current solution for an editor to be opened.
            if (null == SolutionFile)
            {
                Solution.MsgBox(Resource1.ERR_MODULE_FILE_EDIT_NOT_FOUND, System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }

            // open file
            try
			{
                // Any exception while opening the editor is reported in a message box instead of
                // propagating.
                Solution.ShowEditor(new FindItem() { Item = SolutionFile });
            }
            catch (Exception)
			{
                Solution.MsgBox(Resource1.ERR_MODULE_FILE_EDIT_EXCEPTION, System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        private void btnChangePrefix_Click(object sender, EventArgs e)
        {
            if (!SolutionData.Module.CanChange(true))
                return;

            // prepare dialog
            DlgText dlg = new DlgText(Resource1.MODULE_CHANGE_PREFIX, Resource1.MODULE_CHANGE_PREFIX_DESC, "");
            // The closing handler can cancel the close, so an OK result here always carries a
            // prefix that passed ValidatePrefix.
            dlg.FormClosing += Validate_Prefix;

            // show dialog
            if (DialogResult.OK == dlg.ShowDialog())
            {
                string NewPrefix = dlg.Value.Trim();
                // Renames from the current prefix to the new one within the module's directory,
                // then reloads so the whole view reflects the change.
                SolutionData.Module.PropogatePrefix(Path.GetDirectoryName(_Module.FilePath), _Module.prefix, NewPrefix);
                Reload();
            }
        }
        private void Reload() // reload the root solution
        {
            // Walks up the parent chain to the first ISolutionBuilderView; if none is found,
            // nothing is reloaded.
            Control p = this.Parent; // panel
            for (; p != null; p = p.Parent)
                if (p is ISolutionBuilderView) break;
            if (p == null) return; // done
            // Reload is looked up by name and invoked with no arguments only if the view's type
            // has a public method of that name.
            MethodInfo meth = p.GetType().GetMethod("Reload");
            if (null != meth)
                meth.Invoke(p, null);
        }
        void Validate_Prefix(object sender, FormClosingEventArgs e)
        {
            DlgText dlg = sender as DlgText;
            // Cancelling the dialog closes it without validation.
            if (DialogResult.OK != dlg.DialogResult)
                return;

            dlg.Value = dlg.Value.Trim();
            if (!SolutionData.Module.ValidatePrefix(dlg.Value, _Module.prefix, _Module))
                e.Cancel = true;
        }

        private void btnChangeIcon_Click(object sender, EventArgs e)
        {
            BaseEdit be = editIcon;
            // The stored icon text is resolved through INI.Read so the dialog can start in that
            // file's directory.
            string path = INI.Read(null, be.Text, "");

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = Resource1.SELECT_ICON;
            dlg.InitialDirectory = System.IO.Path.GetDirectoryName(path);
            dlg.Filter = Resource1.ICON_FILTER;
            if (DialogResult.OK == dlg.ShowDialog())
            {
                // The chosen path is stored with macros substituted back, marked modified and
                // validated, so Edit_Validating records the change for undo.
                be.Text = INI.ReplacePathWithMacros(dlg.FileName);
                be.IsModified = true;
                be.DoValidate();
            }
        }

        public FindItem FindItem
        {
            set
            {
                // Only a ModuleFindItem with a non-empty channel name moves the grid focus.
                ModuleFindItem fi = value as ModuleFindItem;
                if (null == fi)
                    return;
                if (fi.ChannelName.Length > 0)
                    SelectModuleParameterCell(fi.ChannelName, fi.FieldName);
            }
        }

        void SelectModuleParameterCell(string strChanName, string strFieldName)
        {
            // Compares the first column's text, ChannelName in the designer's order, with the
            // name, and focuses the first matching row together with the column whose field name
            // is given.
            for (int i = 0; i < gridView1.RowCount; i++)
            {
                bool bBreakRecord = false;
                if (gridView1.GetRowCellValue(i, gridView1.Columns[0]).ToString() == strChanName)
                {
                    gridView1.FocusedRowHandle = i;
                    gridView1.FocusedColumn = gridView1.Columns[strFieldName];
                    bBreakRecord = true;
                    break;
                }
                if (bBreakRecord == true)
                    break;
            }
        }

        #endregion methods

        private void ModuleEditor_Load(object sender, EventArgs e)
        {
            bool bEnable = SolutionBuilderLock.AllowDevelopmentFeatures;
            // Only direct children are visited; disabling the split container also disables the
            // tree and grid inside it.
            foreach (Control c in this.Controls)
                if (c is TextEdit)
                {
                    if (!bEnable)
                        (c as TextEdit).ReadOnly = true;
                }
                else if (c is MemoEdit)
                {
                    if (!bEnable)
                        (c as MemoEdit).ReadOnly = true;
                }
                else if (c is SimpleButton)
                {
                    if (!bEnable)
                        (c as SimpleButton).Enabled = false;
                }
                else if (c is ButtonEdit)
                {
                    if (!bEnable)
                        (c as ButtonEdit).ReadOnly = true;
                }
                else if (!bEnable)
                    c.Enabled = false;
        }

        private void TextExitPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            BaseEdit edit = sender as BaseEdit;
            if (null == edit) return;

            // Escape puts back the value the editor held before editing, but only when that old
            // value is not null.
            if (e.KeyCode == Keys.Escape && edit.OldEditValue != null)
            {
                edit.EditValue = edit.OldEditValue;
                edit.Reset();
            }
        }
    }
}
