/*
 * Handles the main form's navigation and file commands. Most tile handlers check a menu
 * permission, build an editor or view for one part of the Solution and pass it with the clicked
 * tile to ShowView. UpdateBreadcrumb stores the tile path in _BreadcrumbRoot, and UpdateViewUI
 * later appends the current view's file and read-only state to it and rebuilds the MRU history.
 * The save, save-as, export, open, lock and report commands call into Solution, the dialogs and
 * external tools. Shared state includes _View, _BreadcrumbRoot, _BreadcrumbBtn, _MRU, _LockDlg and
 * the static _cursorOld used by the wait-cursor pair.
 */
using DevExpress.Data.Mask;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking.Helpers;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Console.Shared;
using SolutionEditors;
using SolutionData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SolutionBuilder
{
    public partial class MainForm : Form, ICmdHandler, ISolutionBuilder
    {
        #region Navigation events
        /// <summary>
        /// Rebuilds the breadcrumb text from the root set by UpdateBreadcrumb plus the current
        /// view's file and a read-only suffix, then records the view in the MRU list and refills
        /// the breadcrumb history. For example, root "Tests\Schedules", file "a.sch" and a
        /// read-only view give "Tests\Schedules\a.sch" followed by a space and
        /// Resources.ReadOnlySuffix.
        /// </summary>
        private void UpdateViewUI()
        {
            IFileView _FileView = _View as IFileView;
            string viewfile = "";
            bool readOnly = false;
            string readOnlyText = "";

            if (_FileView != null)
            {
                // When the file view has a FileID, its inner value is shown instead of FilePath.
                var v = _FileView.FileID;
                if (v != null)
                    viewfile = v.Value.Value;
                else
                    viewfile = _FileView.FilePath;
                readOnly = _FileView.ReadOnly;
            }
            else
            {
                // Views that are not file views add no file part, so the path stays the bare root;
                // only a SolutionFile item can mark them read-only.
                var item = ((_View as ISolutionEditor)?.Item as SolutionFile);
                if (item != null)
                    readOnly = item.ReadOnly;
            }

            if (readOnly)
                readOnlyText = " " + Resources.ReadOnlySuffix;

            // The separator is added only when there is a file part, so a bare root gets no
            // trailing backslash.
            if (!string.IsNullOrEmpty(viewfile))
                viewfile = @"\" + viewfile;

            breadCrumbEdit1.Path = _BreadcrumbRoot + viewfile + readOnlyText;

            // _FileView is null here for views that are not file views.
            AddMRU(_FileView);

            //update MRU menu
            const int MaxMRUCount = 10;
            // Keeps only the first ten entries. For example, 13 entries give RemoveRange(10, 3).
            if (_MRU.Count > MaxMRUCount)
                _MRU.RemoveRange(MaxMRUCount, _MRU.Count - MaxMRUCount);

            // The history is cleared and refilled in _MRU order on every call, so it always
            // mirrors the trimmed list.
            breadCrumbEdit1.ClearHistory();
            foreach (MRUItem item in _MRU)
                breadCrumbEdit1.AddHistory(item.FullPath, item);
        }

        /// <summary>
        /// Sets the breadcrumb root from the clicked tile by walking up through drop-down
        /// containers and prepending each owner tile's text. For example, "Schedules" inside a
        /// drop-down owned by "Tests" gives "Tests\Schedules". Any sender that is not a TileBarItem
        /// hides the breadcrumb and goes home, unless the program was started to open an editor.
        /// </summary>
        private void UpdateBreadcrumb(object btn)
        {
            TileBarItem childitem = btn as TileBarItem;
            if (childitem == null)
            {
                breadCrumbEdit1.Visible = false;
                if (!CommandLineArgs.OpeningEditor)
                    btnHome_ItemClick(null, null);
                return;
            }
            else
                breadCrumbEdit1.Visible = true;

            string path = GetTileBarItemText(childitem);
            while (true)
            {
                // Continues only while the item's Control is a TileBar whose parent is a
                // TileBarDropDownContainer; anything else ends the walk.
                TileBarDropDownContainer dd = (childitem != null && childitem.Control is TileBar ? childitem.Control.Parent : null) as TileBarDropDownContainer;
                if (dd == null)
                    break;

                // The owning tile is read through reflection from the container's non-public
                // instance property "OwnerItem".
                childitem = dd.GetType().GetProperty("OwnerItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                             .GetValue(dd, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, null, null) as TileBarItem;
                if (childitem == null)
                    break;
                else
                    path = GetTileBarItemText(childitem) + @"\" + path;
            }

            // Stores the originally clicked tile, not the outermost owner reached by the walk.
            _BreadcrumbBtn = btn as TileBarItem;
            _BreadcrumbRoot = path;
            breadCrumbEdit1.Path = _BreadcrumbRoot;
        }

        /// <summary>
        /// Every permission-checked handler here expects sender to be a TileBarItem whose Tag is a
        /// TileBarItemInfo, and it returns without showing a view when CheckMenuPermission refuses.
        /// </summary>
        private void EditLookupTables(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Tests - Map Tables", (childitem.Tag as TileBarItemInfo).Text))
                return;

            UserControl control = new LookupTablesView();
            ShowView(childitem, control);
        }

        private void EditChannelDefinitions(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Channels - Definitions", (childitem.Tag as TileBarItemInfo).Text))
                return;

            UserControl control = new DBFilesView();
            ShowView(childitem, control);
        }

        void EditPicklists(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            // The permission argument can hold several names joined by '|'.
            if (!CheckMenuPermission(@"Displays - Picklists|Picklists", (childitem.Tag as TileBarItemInfo).Text))
                return;

            // This Construct flag list is repeated for log order lists, log header forms and
            // Python scripts; Python scripts pass false as the third argument.
            TreeView control = new TreeView();
            control.Construct(Solution.Picklists, typeof(PicklistEditor), true, childitem.Text,
                              true, false, true, true, true, true, true, true, true, false, true, true, true, false, Int32.MaxValue);
            ShowView(childitem, control);
        }

        void EditLogOrderLists(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Data Logging - Log Order Lists", (childitem.Tag as TileBarItemInfo).Text))
                return;

            TreeView control = new TreeView();
            control.Construct(Solution.LogOrderLists, typeof(LogOrderListEditor), true, childitem.Text,
                              true, false, true, true, true, true, true, true, true, false, true, true, true, false, int.MaxValue);
            ShowView(childitem, control);
        }

        void EditLogHeaderForms(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Data Logging - Log Header Forms", (childitem.Tag as TileBarItemInfo).Text))
                return;

            TreeView control = new TreeView();
            control.Construct(Solution.LogHeaderForms, typeof(LogHeaderFormsEditor), true, childitem.Text,
                              true, false, true, true, true, true, true, true, true, false, true, true, true, false, int.MaxValue);
            ShowView(childitem, control);
        }

        void EditDataLogs(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Data Logging - Data Logs", (childitem.Tag as TileBarItemInfo).Text))
                return;

            // With no data log setup, no view is shown (as for control modes).
            if (Solution.DataLogs.List.Count == 0)
                return;
            // Only the first DataLogs entry is edited.
            DataLogsEditor editor = new DataLogsEditor();
            DataLogs item = Solution.DataLogs.List.First();
            editor.Item = item;
            ShowView(childitem, editor);
        }

        void EditControlModes(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Control Loops - Control Modes", (childitem.Tag as TileBarItemInfo).Text))
                return;

            ControlModesEditor control = new ControlModesEditor();
            // Items is read only to trigger loading when IsLoaded is false, so that List is
            // checked after the load.
            if (!Solution.ControlModes.IsLoaded)
                _ = Solution.ControlModes.Items;
            // With no control modes, no view is shown.
            if (Solution.ControlModes.List.Count > 0)
            {
                ControlModes item = Solution.ControlModes.List.First();
                control.Item = item;
                ShowView(childitem, control);
            }
        }

        void EditControlGroups(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Control Loops - Control Groups", (childitem.Tag as TileBarItemInfo).Text))
                return;

            UserControl control = new ControlGroupsGroupView(childitem.Text);
            ShowView(childitem, control);
        }

        void EditReports(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Displays - Reports|Reports", (childitem.Tag as TileBarItemInfo).Text))
                return;

            UserControl control = new WebReportsView();
            ShowView(childitem, control);
        }

        void EditLimitGroups(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Channels - Limit Groups|Channels - LimitsGroups", (childitem.Tag as TileBarItemInfo).Text))
                return;

            // In legacy mode a warning is shown, but the view still opens.
            if (Solution.Limits.LegacyMode)
                Solution.MsgBox(Resources.LEGACY_LIMITS_WARNING, MessageBoxButtons.OK, MessageBoxIcon.None, null);

            TreeView control = new LimitGroupsView(childitem.Text);
            ShowView(childitem, control);
        }

        void EditPlotBuffer(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Displays - Plot Buffer", (childitem.Tag as TileBarItemInfo).Text))
                return;

            PlotBufferEditor control = new PlotBufferEditor();

            // An empty list gets a new PlotBuffer added to the solution, so the editor always has
            // an item at index 0.
            if (Solution.PlotBuffer.List.Count < 1)
                Solution.PlotBuffer.List.Add(new PlotBuffer());

            control.Item = Solution.PlotBuffer.List[0];
            ShowView(childitem, control);
        }

        void EditDataQualityGroups(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Channels - Data Quality Groups", (childitem.Tag as TileBarItemInfo).Text))
                return;

            TreeView control = new TreeView();
            // Unlike the other Construct calls, this one passes false for the fifth argument and
            // adds three trailing arguments (-1, false, false).
            control.Construct(Solution.DataQualityGroups, typeof(DataQualityGroupEditor), true, childitem.Text,
                              false, false, true, true, true, true, true, true, true, false, true, true, true, false, Int32.MaxValue, -1, false, false);
            ShowView(childitem, control);
        }

        void EditCalculations(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Tests - Calculations", (childitem.Tag as TileBarItemInfo).Text))
                return;

            // Regular and Python calculations share CalculationsView and differ only in the
            // collection and the editor type.
            UserControl control = new CalculationsView(childitem.Text, Solution.Calculations, typeof(CalcEditor));
            ShowView(childitem, control);
        }


        void EditPythonCalcs(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Tests - Python Calculations", (childitem.Tag as TileBarItemInfo).Text))
                return;

            UserControl control = new CalculationsView(childitem.Text, Solution.PythonCalcs, typeof(ScriptEditor));
            ShowView(childitem, control);
        }

        void EditDynamicCalc(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Tests - Dynamic Calculations", (childitem.Tag as TileBarItemInfo).Text))
                return;

            TreeView control = new DynamicCalcGroupView(childitem.Text);
            ShowView(childitem, control);
        }

        void EditLookup1DTable(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Tests - Lookup Tables", (childitem.Tag as TileBarItemInfo).Text))
                return;

            UserControl control = new Lookup1DTableView();
            ShowView(childitem, control);
        }

        /// <summary>
        /// Builds the permission name from ClassGroup. For "Utility" it becomes "Modules -
        /// Utility|Modules - Utitliy". The description passed for the check is prefixed with
        /// "Module ".
        /// </summary>
        void EditModules(object sender, string ClassGroup)
        {
            TileBarItem childitem = sender as TileBarItem;
            string perm = "Modules - " + ClassGroup;
            if (ClassGroup == "Utility")
                perm+="|Modules - Utitliy";

            if (!CheckMenuPermission(perm, "Module " + (childitem.Tag as TileBarItemInfo).Text))
                return;

            UserControl control = new ModulesView(ClassGroup);
            ShowView(childitem, control);
        }

        /// <summary>
        /// Unlike the tile handlers, this one does no permission check and always edits the first
        /// SysModule entry.
        /// </summary>
        void EditModule(object sender)
        {
            TileBarItem childitem = sender as TileBarItem;

            // With no system module, no view is shown (as for control modes).
            if (Solution.SysModule.List.Count == 0)
                return;
            ModuleEditor control = new ModuleEditor();
            control.Item = Solution.SysModule.List[0];

            ShowView(childitem, control);
        }

        void EditTopBar(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Displays - TopBar", (childitem.Tag as TileBarItemInfo).Text))
                return;

            TopBarView control = new TopBarView();
            ShowView(childitem, control);
        }

        private void btnSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveModified(false, false);
        }

        /// <summary>
        /// Save-as for the single-editor mode, used only when the edited item is a Schedule or
        /// MasterSchedule; the item must also be a SolutionFile. After a successful save it updates
        /// the relative path and title, copies the remote support file for schedules, reloads the
        /// panel for master schedules, sends the lock notice and clears IsDirty.
        /// </summary>
        private void SaveAs_Editor()
        {
            ISolutionEditor editor = _View as ISolutionEditor;
            SolutionFile item = editor.Item as SolutionFile;
            Schedule sch = editor.Item as Schedule;
            MasterSchedule msch = editor.Item as MasterSchedule;
            if (sch == null && msch == null)
                return;

            DlgSaveAsEditor dlg = new DlgSaveAsEditor(item.FilePath, false);
            if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog(this))
                return;

            // The master schedule is renamed before saving, so the new name goes into the saved
            // file. For example, a new path ending in "Run2.msch" gives the name "Run2".
            if (msch != null)
                msch.Name = Path.GetFileNameWithoutExtension(dlg.NewPath);

            // If Save returns false, nothing after this is updated and the item keeps its old path
            // and dirty state.
            if (item.Save(dlg.NewPath))
            {
                item.RelativeFilePath = Solution.GetRelativePath(dlg.NewPath);
                UpdateTitle(Path.Combine(item.SubDir, item.DisplayName));

                if (sch != null)
                    Console.Shared.TORSANORUtil.CopyRemoteSupportFile(sch.FilePath);

                if(msch != null)
                    msch.ReloadPanel();

                Console.Shared.SolutionBuilderLock.NotifySaveAs(item.FilePath);
                item.IsDirty = false;
            }
        }

        /// <summary>
        /// Export goes ahead only after SaveModified succeeds; on WINPLC systems Build must also
        /// succeed.
        /// </summary>
        private void btnExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!SaveModified(false, true))
                return;

            if (INI.IsSystemWINPLC(INI.GetSystemType(null)))
            {
                if (!Build())
                    return;
            }

            Solution.Export();
        }

        /// <summary>
        /// Pending edits are committed first, so both save-as paths see them.
        /// </summary>
        private void btnSaveAs_ItemClick(object sender, ItemClickEventArgs e)
        {
            CommitPendingChanges();
            if (CommandLineArgs.OpeningEditor)
            {
                //save editor
                SaveAs_Editor();
                return;
            }

            // Proposes a folder name by appending "-Copy" until no folder of that name exists
            // under $SYSTEMDIR. For example, "Rig" becomes "Rig-Copy", or "Rig-Copy-Copy" if that
            // folder exists too.
            string saveas = Solution.Name;
            DlgText dlg;
            do
            {
                saveas += "-Copy";
            } while (Directory.Exists(Path.Combine(INI.Read(null, "$SYSTEMDIR", ""), saveas)));

            dlg = new DlgText(Resources.SAVEAS, Resources.SAVEAS_DESCRIPTION, saveas);
            dlg.StartPosition = FormStartPosition.CenterParent;
            // The validating handler is attached only while this dialog is shown, and it rewrites
            // dlg.Value to a full path before the dialog closes.
            dlg.FormClosing += SaveAs_FormClosing;
            DialogResult result = dlg.ShowDialog();
            dlg.FormClosing -= SaveAs_FormClosing;

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                string folder = dlg.Value;
                // folder holds the full path set by SaveAs_FormClosing, not the name the user
                // typed.
                var err = Solution.SaveAs(folder);
                if (err == Solution.SaveAsResult.NoError)
                {
                    // Only after a successful SaveAs is the new copy selected and the "AFTERSAVE"
                    // actions run.
                    SelectSupport(dlg.Value, false);
                    // Take any user specified post-save actions
                    Solution.PerformActions("AFTERSAVE");
                }
                else
                    MsgBox.Show(Solution.GetSaveAsError(err, folder), MessageBoxButtons.OK, MessageBoxIcon.None, null);
            }
        }

        /// <summary>
        /// The buffer's capacity (1024) is passed as its size. The returned handle is kept on
        /// Solution.
        /// </summary>
        private void btnChannleSelect_ItemClick(object sender, ItemClickEventArgs e)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(1024);
            Solution.HandleChannelSelectDlg = Displays.SelectChannelNameEx("", sb, sb.Capacity, 0x1000, INI.IsSolutionBcTS(), "");
        }

        /// <summary>
        /// Checks the save-as name before the dialog may close. Setting e.Cancel keeps the dialog
        /// open when the name is empty, when the target is being edited, when it is active, or when
        /// it exists and the user does not answer Yes. On success dlg.Value is replaced with the
        /// combined full path.
        /// </summary>
        private void SaveAs_FormClosing(object sender, FormClosingEventArgs e)
        {
            DlgText dlg = sender as DlgText;
            if (dlg == null)
                return;

            // Cancelling skips all checks, so the dialog can always be dismissed.
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                return;

            // Whitespace is trimmed first, then leading and trailing separators of both kinds. For
            // example, " \Rig\ " becomes "Rig".
            string relpath = dlg.Value.Trim().Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (string.IsNullOrEmpty(relpath))
            {
                e.Cancel = true;
                return;
            }

            string path = Path.Combine(INI.Read(null, "$SYSTEMDIR", ""), relpath);
            // The editing check runs before the existence check, so it applies even to folders
            // that do not exist yet.
            if (Solution.CheckEditing(path))
            {
                MsgBox.Show(Solution.GetSaveAsError(Solution.SaveAsResult.SolutionBeingEdited, path), MessageBoxButtons.OK, MessageBoxIcon.None, null);
                e.Cancel = true;
                return;
            }

            if (Directory.Exists(path))
            {
                if (Solution.CheckActive(path))
                {
                    MsgBox.Show(Solution.GetSaveAsError(Solution.SaveAsResult.SolutionIsActive, path), MessageBoxButtons.OK, MessageBoxIcon.None, null);
                    e.Cancel = true;
                    return;
                }
                // Overwriting an existing folder needs an explicit Yes.
                DialogResult result = MsgBox.Show(string.Format(Resources.SAVEAS_EXISTS, relpath), MessageBoxButtons.YesNo, MessageBoxIcon.Question, null);
                if (System.Windows.Forms.DialogResult.Yes != result)
                {
                    e.Cancel = true;
                }
            }

            if (!e.Cancel)
                dlg.Value = path;
        }

        /// <summary>
        /// _cursorOld doubles as the "waiting" flag. A second Begin before End changes nothing, so
        /// the first saved cursor is kept, and one End then restores it. The form is disabled while
        /// waiting.
        /// </summary>
        public static void LoadWaitBegin()
        {
            if (null == _cursorOld)
            {
                _cursorOld = CurrentForm.Cursor;
                CurrentForm.Enabled = false;
                CurrentForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Does nothing unless LoadWaitBegin saved a cursor; it re-enables the form and clears the
        /// flag.
        /// </summary>
        public static void LoadWaitEnd()
        {
            if (null != _cursorOld)
            {
                CurrentForm.Enabled = true;
                CurrentForm.Cursor = _cursorOld;
                _cursorOld = null;
            }
        }

        void EditLayouts(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Displays - Layouts|Layouts", (childitem.Tag as TileBarItemInfo).Text))
                return;

            // The wait state covers both building the view and ShowView.
            LoadWaitBegin();
            UserControl control = new LayoutsView();
            ShowView(childitem, control);
            LoadWaitEnd();
        }

        void EditSchedules(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Tests - Schedules|Schedules", (childitem.Tag as TileBarItemInfo).Text))
                return;

            LoadWaitBegin();
            // Schedules, specimens and battery types share ScheduleGroupView and pass 0, 1 and 2
            // as the last argument.
            ScheduleGroupView control = new ScheduleGroupView(Solution.Schedules, childitem, 0);
            ShowView(childitem, control);
            LoadWaitEnd();
        }

        void EditPythonScripts(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Tests - Scripts|Scripts", (childitem.Tag as TileBarItemInfo).Text))
                return;

            LoadWaitBegin();
            TreeView control = new TreeView();
            control.Construct(Solution.PythonScripts, typeof(ScriptEditor), false, childitem.Text,
                              true, false, true, true, true, true, true, true, true, false, true, true, true, false, Int32.MaxValue);
            ShowView(childitem, control);
            LoadWaitEnd();
        }

        void EditVCLScripts(object sender, TileItemEventArgs e)
        {
            // The system type is read before the permission check and passed to the view.
            bool bcts = INI.IsSolutionBcTS();
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Tests - Procedures|Procedures", (childitem.Tag as TileBarItemInfo).Text))
                return;

            LoadWaitBegin();
            VCLScriptsView control = new VCLScriptsView(childitem.Text,bcts);
            ShowView(childitem, control);
            LoadWaitEnd();
        }

        void EditBatteryTypes(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Batteries - Types|Battery Types", (childitem.Tag as TileBarItemInfo).Text))
                return;

            ScheduleGroupView control = new ScheduleGroupView(Solution.BatteryTypes, childitem, 2);
            ShowView(childitem, control);
        }

        void EditSpecimens(object sender, TileItemEventArgs e)
        {
            TileBarItem childitem = sender as TileBarItem;
            if (!CheckMenuPermission(@"Batteries - Specimens|Battery Specimens", (childitem.Tag as TileBarItemInfo).Text))
                return;

            ScheduleGroupView control = new ScheduleGroupView(Solution.Batteries, childitem, 1);
            ShowView(childitem, control);
        }

        /// <summary>
        /// Locks the form. It logs the lock, disables every control already in Controls, then shows
        /// the lock control and focuses its password box. Only btnUnlock_Click undoes this.
        /// </summary>
        private void btnLock_ItemClick(object sender, ItemClickEventArgs e)
        {
            LogSecurityMessage(string.Format("Locked by {0}", _SecurityUserName));

            _LockDlg = new LockedControl(_SecurityUserName);
            _LockDlg.BorderStyle = BorderStyle.FixedSingle;
            // The unlock handler is attached to the new lock control each time, and that control
            // is disposed on unlock.
            _LockDlg.btnUnlock.Click += btnUnlock_Click;

            foreach (Control c in Controls)
                c.Enabled = false;

            _LockDlg.Show(this);
            _LockDlg.editPassword.Focus();
        }

        void btnUnlock_Click(object sender, EventArgs e)
        {
            // A non-zero result from LogIn counts as failure: the form stays locked, the failure
            // is logged and shown, and the password is selected for retyping.
            if (ConsoleNativeUtil.LogIn(_SecurityUserName, _LockDlg.Password, true) != 0)
            {
                string msg = Resources.ERR_UNLOCK;
                LogSecurityMessage(msg);
                Solution.MsgBox(msg, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                _LockDlg.editPassword.SelectAll();
                _LockDlg.editPassword.Focus();
                return;
            }

            LogSecurityMessage(string.Format("Unlocked by {0}", _SecurityUserName));

            // The lock control is removed from Controls before the re-enable loop, so only the
            // form's own controls are enabled again.
            Controls.Remove(_LockDlg);
            foreach (Control c in Controls)
                c.Enabled = true;

            _LockDlg.Dispose();
            _LockDlg = null;
        }
        #endregion

        #region Explorer events
        private void btnExit_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        private void btnOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opening another solution goes ahead only if SaveModified returns true; a null name
            // is passed to SelectSupport.
            if (!SaveModified(true, false))
                return;

            SelectSupport(null, false);
        }

        /// <summary>
        /// Builds the configuration report. The HTML is generated first, with its path returned in
        /// dll. Any old ConfigReport.pdf in the solution folder is deleted, wkhtmltopdf.exe is
        /// started to convert the HTML to that file, and the PDF is then opened as a file URL.
        /// </summary>
        private void btnConfigReport_ItemClick(object sender, ItemClickEventArgs e)
        {
            string dll;
            if (!ConfigReport.GenerateSolutionReportHtml(out dll))
                return;

            string file = Solution.Dir + @"\ConfigReport.pdf";
            // A delete that throws is reported as the PDF being open elsewhere, and no new report
            // is made.
            if (File.Exists(file))
            {
                try
                {
                    File.Delete(file);
                }
                catch
                {
                    Solution.MsgBox(Resources.CONFIGREPORT_PDF_ALREADY_OPEN, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                    return;
                }
            }

            // Both paths are quoted so that spaces in them survive as single arguments.
            string args = "\"" + dll + "\" \"" + file + "\"";
            try
            {
                System.Diagnostics.Process.Start(@"wkhtmltopdf.exe", args);
            }
            catch (Exception)
            {
                // The message gets the current directory in place of {0} and the HTML path in
                // place of {1}.
                Solution.MsgBox(Resources.HTMLTOPDF_TOOL_NOT_FOUNT.Replace("{0}", Directory.GetCurrentDirectory()).Replace("{1}", dll), MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return;
            }
            
            // Waits on the calling thread: one second, then one-second polls until the PDF exists
            // or waitingTime passes 20, so about 22 seconds at most.
            Thread.Sleep(1000);
            int waitingTime = 0;
            while(!File.Exists(file))
            {
                Thread.Sleep(1000);
                waitingTime += 1;
                if (waitingTime > 20)
                {
                    break;
                }
            }
            
            args = @"file:///" + file.Replace(@"\", @"/");
            System.Diagnostics.Process.Start(args);
            
        }

        #endregion


    }
}
