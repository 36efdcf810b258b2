/*
 * Presents the solution's VCL scripts as a tree edited through CalcEditor, grouped by module and
 * subfolder. It adds commands for properties, a hierarchy dialog, and including or excluding
 * procedure subfolders. Folder state lives in the collection's allowed-subfolder list: an include
 * or exclude updates that list, sets Active on every group with the same subfolder, refreshes
 * their node images and records an undo item. Custom cell drawing greys out inactive groups and
 * scripts in excluded folders, and colours other scripts red or black by build-error state. Undo
 * and redo of folder changes come back through UndoCalled, which replays the same include and
 * exclude methods.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Drawing;
using SolutionData;
using Console.Shared;
using DevExpress.XtraLayout;
using SolutionEditors;
using System.Runtime.InteropServices;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using System.Runtime.Serialization.Json;
using DevExpress.Data;

namespace SolutionBuilder
{
    class VCLScriptsView : TreeView
    {
        BarButtonItem btnProperties;
        BarButtonItem btnHierarchy;
        BarButtonItem btnExcludeFolder;
        BarButtonItem btnIncludeFolder;

        public VCLScriptsView(string Caption, bool IsBRIRIBEX)
        {
            // IsBRIRIBEX is passed negated as one of the construction options.
            Construct(Solution.VCLScripts, typeof(SolutionEditors.CalcEditor), false, Caption, true, false, true, true, true, true, true, true, !IsBRIRIBEX, false, true, true, true, false, int.MaxValue, -1, false, null, true, true);

            // The enabled state of all four buttons is decided later in EnableMenuItems.
            btnIncludeFolder = AddButton(Resources.PROCEDURE_FOLDER_INCLUDE, "ProcFolderInclude", false, null, true);
            btnExcludeFolder = AddButton(Resources.PROCEDUER_FOLDER_EXCLUDE, "ProcFolderExclude");
            btnHierarchy = AddButton(Resources.VIEW_HIERARCHY, "Hierarchy", false, null, true);
            btnProperties = AddButton(Resources.PROPERTIES, "Properties");
            // Custom drawing is hooked only when the tree control is a TreeList.
            DevExpress.XtraTreeList.TreeList tl = _Tree.Control as DevExpress.XtraTreeList.TreeList;
            if (tl != null)
            {
                tl.CustomDrawNodeCell += Tl_CustomDrawNodeCell;
            }
        }

        /// <summary>
        /// Each branch sets a colour, draws with the default renderer, restores the previous colour
        /// and marks the cell handled, so the colour applies only while this cell is drawn.
        /// </summary>
        private void Tl_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            var gi = e.Node.Tag as TreeView.GroupItem;
            if (gi != null)
            {
                // Inactive groups are drawn grey; active groups are left to normal drawing.
                if (!gi.Active)
                {
                    Color OriginalColor = e.Appearance.ForeColor;
                    e.Appearance.ForeColor = System.Drawing.Color.Gray;
                    e.DefaultDraw();
                    e.Appearance.ForeColor = OriginalColor;
                    e.Handled = true;
                }
            }
            else
            {
                var scr = e.Node.Tag as Script;
                if (scr != null)
                {
                    // only procedures have folders
                    if (scr.SubDir.Length > 0)
                    {
                        // A script in a folder that is not included is grey whatever its build
                        // state; scripts in the root folder, with an empty SubDir, skip this
                        // check.
                        if (!(_Collection as VCLScriptCollection).IsFolderIndcluded(scr.SubDir))
                        {
                            Color OriginalColor = e.Appearance.ForeColor;
                            e.Appearance.ForeColor = System.Drawing.Color.Gray;
                            e.DefaultDraw();
                            e.Appearance.ForeColor = OriginalColor;
                            e.Handled = true;
                            return;
                        }
                    }
                    Color OriginalColor1 = e.Appearance.ForeColor;
                    // Build errors are looked up by script name: red when the script has one,
                    // black otherwise.
                    if (Console.Shared.BuildErrors.ScriptHasBuildError(scr.Name))
                    {
                        e.Appearance.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        e.Appearance.ForeColor = System.Drawing.Color.Black;
                    }
                    e.DefaultDraw();
                    e.Appearance.ForeColor = OriginalColor1;
                    e.Handled = true;
                }
            }
        }

        protected override bool HandleCommand(string Command)
        {
            if (string.Compare("Properties", Command, true) == 0)
            {
                // With a group focused and no script, Properties opens the settings dialog for the
                // whole collection instead of a script's editor.
                if (ContextSolutionItem == null && ContextGroupItem != null)
                {
                    var CalcProcedureSettingsForm = new DlgProcedureSettings(Solution.VCLScripts);
                    CalcProcedureSettingsForm.ShowDialog();
                    return true;
                }

                object o = ContextSolutionItem?.Editor;
                // A script without an editor leaves the command handled but does nothing.
                if (o == null)
                {
                    return true;
                }

                // The editor is searched by reflection for a public instance method named
                // OnProperties, so any editor type that has one works, and other types are
                // ignored.
                System.Reflection.MethodInfo m = o.GetType()?.GetMethod("OnProperties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                if (null != m)
                {
                    m.Invoke(o, new object[] { });
                }
            }
            else if (string.Compare("Hierarchy", Command, true) == 0)
            {
                // The dialog is keyed by the script's name and shown modally, centred on its
                // parent; EnableMenuItems enables it only for a writable, non-user script.
                var dlg = new DlgHierarchy((ContextSolutionItem as Script).Name);
                dlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                dlg.ShowDialog();
            }
            else if (string.Compare("ProcFolderInclude", Command, true) == 0)
            {
                if (ContextGroupItem != null)
                {
                    TreeView.GroupItem gi = ContextGroupItem;
                    VCLScriptCollection scrCol = _Collection as VCLScriptCollection;
                    // The change is applied directly and the undo item is only recorded; later
                    // undo and redo arrive through UndoCalled.
                    IncludeProcedureSubDir(scrCol, gi);

                    // Make an undo
                    UndoIncludeExcludeProcSubDir undo = new UndoIncludeExcludeProcSubDir(scrCol, gi.SubDir, gi.Module, true);
                    AddUndo(undo);
                }
            }
            else if (string.Compare("ProcFolderExclude", Command, true) == 0)
            {
                if (ContextGroupItem != null)
                {
                    TreeView.GroupItem gi = ContextGroupItem;
                    VCLScriptCollection scrCol = _Collection as VCLScriptCollection;
                    ExcludeProcedureSubDir(scrCol, gi);

                    // Make an undo
                    UndoIncludeExcludeProcSubDir undo = new UndoIncludeExcludeProcSubDir(scrCol, gi.SubDir, gi.Module, false);
                    AddUndo(undo);
                }

            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// PathComparer matches the subfolder across every module's groups, so a folder that
        /// appears under several modules is included or excluded everywhere at once, and each
        /// matching node's images are refreshed.
        /// </summary>
        private void UpdateTreeIncludeExclude(TreeView.GroupItem gi)
        {
            foreach (TreeView.GroupItem gi_t in _Groups.Values)
            {
                if (0 == SolutionData.PathComparer.Compare(gi.SubDir, gi_t.SubDir))
                {
                    gi_t.Active = gi.Active;

                    TreeListNode tln = gi_t.Tag as TreeListNode;
                    UpdateNodeImages(tln);
                }
            }
        }

        public void IncludeProcedureSubDir(SolutionData.VCLScriptCollection vclCollection, TreeView.GroupItem gi)
        {
            // Active is set before the shared update because UpdateTreeIncludeExclude copies
            // gi.Active to every matching group.
            gi.Active = true;

            // Add to allowed folder list
            vclCollection.AddAllowedSubDir(gi.SubDir);
            UpdateTreeIncludeExclude(gi);
        }

        public void ExcludeProcedureSubDir(SolutionData.VCLScriptCollection vclCollection, TreeView.GroupItem gi)
        {
            gi.Active = false;

            // Remove from the allowed folder list
            vclCollection.RemoveAllowedSubDir(gi.Name);
            UpdateTreeIncludeExclude(gi);
        }

        /// <summary>
        /// Called when an undo or redo on Properties editor is performed
        /// </summary>
        public override bool UndoCalled(bool Undo, IUndoItem Item)
        {
            // Undo runs the opposite of the recorded direction and redo repeats it, using the same
            // include and exclude methods as the commands; the group is found by Module and
            // SubDir, and if it no longer exists nothing changes.
            UndoIncludeExcludeProcSubDir undoProcInclExcl = Item as UndoIncludeExcludeProcSubDir;
            UndoRenameGroup undoRenameGroup = Item as UndoRenameGroup;

            if (undoProcInclExcl != null)
            {
                GroupItem gi = null;

                TreeView.GroupKey gk = new TreeView.GroupKey();
                gk.Module = undoProcInclExcl.Module;
                gk.SubDir = undoProcInclExcl.SubDir;
                _Groups.TryGetValue(gk, out gi);

                if (gi != null)
                {
                    if (Undo)
                    {
                        if (undoProcInclExcl.IsInclude)
                        {
                            ExcludeProcedureSubDir(undoProcInclExcl.Collection, gi);
                        }
                        else
                        {
                            IncludeProcedureSubDir(undoProcInclExcl.Collection, gi);
                        }
                    }
                    else
                    {
                        if (undoProcInclExcl.IsInclude)
                        {
                            IncludeProcedureSubDir(undoProcInclExcl.Collection, gi);
                        }
                        else
                        {
                            ExcludeProcedureSubDir(undoProcInclExcl.Collection, gi);
                        }
                    }
                }
            }
            else if (undoRenameGroup != null)
            {
                // The direction decides which name the group has now. Example: OldName "A" and
                // NewName "B" on undo give sOldName "B" and sNewName "A", so the group found under
                // B has its allowed-folder entry renamed back to A.
                string sNewName = Undo ? undoRenameGroup.OldName : undoRenameGroup.NewName;
                string sOldName = !Undo ? undoRenameGroup.OldName : undoRenameGroup.NewName;

                TreeView.GroupItem gi = null;

                TreeView.GroupKey gk = new TreeView.GroupKey();
                gk.Module = undoRenameGroup.Module;
                gk.SubDir = sOldName;
                _Groups.TryGetValue(gk, out gi);

                if (gi != null)
                {
                    var coll = _Collection as VCLScriptCollection;
                    coll.RenameAllowedSubDir(sOldName, sNewName);
                }
            }
            return false;
        }

        protected override void EnableMenuItems(bool DisableAll = false)
        {
            // Without development features the base is told to disable everything, and the buttons
            // handled below are left untouched.
            if (!SolutionBuilderLock.AllowDevelopmentFeatures)
            {
                base.EnableMenuItems(true);
                return;
            }

            if (btnProperties == null)
                return;

            base.EnableMenuItems(DisableAll);

            // Script commands need a script that is neither read-only nor a user item.
            bool SolutionItemItemActive = ContextSolutionItem != null 
                    && !ContextSolutionItem.ReadOnly 
                    && !ContextSolutionItem.IsUser;

            // A group counts only when no script is focused.
            bool GroupItemActive = ContextSolutionItem == null && ContextGroupItem != null;

            // Properties
            btnProperties.Enabled = !DisableAll && (SolutionItemItemActive || GroupItemActive);

            // Hierarchy
            btnHierarchy.Enabled = !DisableAll && SolutionItemItemActive;

            // Add-group is offered only while the button is visible and the solution has no
            // procedure folders.
            if (btnAddGroup.Visibility == DevExpress.XtraBars.BarItemVisibility.Always)
                btnAddGroup.Enabled = !DisableAll && Solution.ProcedureFolders.Count == 0; 

            // Check folder status
            bool gActive = true;
            // The root group has an empty SubDir and can never be included or excluded; with no
            // group focused the defaults disable both buttons.
            bool gNotRootFocus = false;
            if (GroupItemActive)
            {
                GroupItem gi = ContextGroupItem;

                gActive = gi.Active;
                gNotRootFocus = gi.SubDir.Length > 0;
            }

            // At most one of Include and Exclude is enabled: Include for an inactive folder,
            // Exclude for an active one.
            btnIncludeFolder.Enabled = GroupItemActive && !gActive && gNotRootFocus;
            btnExcludeFolder.Enabled = GroupItemActive && gActive && gNotRootFocus;
        }

        public override void AddItem(object o)
        {
            base.AddItem(o);

            // If a new item was added by the users click, set it focus
            // and open the other document window with properties
            if (o == null)
            {
                // Item is read after the base has added the entry, and its editor's properties
                // open straight away.
                var new_scr = Item as Script;
                if (new_scr != null)
                {
                    (new_scr.Editor as CalcEditor)?.OnProperties();
                }
            }
        }
    }

    /// <summary>
    /// Records one include or exclude of a procedure subfolder; undo makes the opposite change in
    /// the allowed list and redo repeats the original, both directly on the collection.
    /// </summary>
    class UndoIncludeExcludeProcSubDir: IUndoItem
    {
        bool _Including;

        SolutionData.VCLScriptCollection _Collection;
        string _SubDir;
        /// <summary>
        /// This field also backs the Module property; UndoCalled uses it together with SubDir to
        /// find the tree group.
        /// </summary>
        public SolutionData.Module _Module;

        public UndoIncludeExcludeProcSubDir(SolutionData.VCLScriptCollection vclCollection, string SubDir, Module Module, bool bInclude)
        {
            _Collection = vclCollection;
            _SubDir = SubDir;
            _Including = bInclude;
            _Module = Module;
        }

        public bool UndoRedo(bool Undo)
        {
            if (Undo)
            {
                if (_Including)
                    _Collection.RemoveAllowedSubDir(_SubDir);
                else
                    _Collection.AddAllowedSubDir(_SubDir);
            }
            else
            {
                if (_Including)
                    _Collection.AddAllowedSubDir(_SubDir);
                else
                    _Collection.RemoveAllowedSubDir(_SubDir);
            }

            return true;
        }

        public bool IsInclude
        {
            get { return _Including; }
        }

        public SolutionData.VCLScriptCollection Collection
        {
            get { return _Collection; }
        }

        public Module Module 
        {
            get { return _Module; }
        }

        public string SubDir
        {
            get { return _SubDir; }
        }
    }

    /// <summary>
    /// Records adding or removing a subfolder in a solution collection, with an optional module.
    /// </summary>
    class UndoAddRemoveSubDir : IUndoItem
    {
        public bool Adding;
        public ISolutionCollection2 sc2;
        public string SubDir;
        public Module Module;

        public UndoAddRemoveSubDir(bool _Adding, ISolutionCollection2 _sc2, string _SubDir, Module Module = null)
        {
            Adding = _Adding;
            sc2 = _sc2;
            SubDir = _SubDir;
            this.Module = Module;
        }

        public bool UndoRedo(bool Undo)
        {
            // Adds when undoing a removal or redoing an addition, and removes in the other two
            // cases.
            if ((Undo && !Adding) || (!Undo && Adding))
                sc2.AddSubDir(Module, SubDir);
            else
                sc2.RemoveSubDir(Module, SubDir);

            return true;
        }
    }

}
