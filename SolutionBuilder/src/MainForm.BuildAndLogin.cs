/*
 * Handles the main window's editor tiles, the solution build, the help and home page commands, the
 * new solution and upgrade flows, and user login. Most tile handlers follow one path:
 * CheckMenuPermission tests the user's rights, then an editor or tree view is created and passed
 * to ShowView. Build runs the solution build on a worker thread behind a wait dialog and then
 * reloads build errors into the open view. MainForm_Load hides the window and repeats UserLogin
 * until it gets a final result; a successful login sets _SecurityUserName, which the permission
 * messages use.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using Console.Shared;
using System.Runtime.InteropServices;
using System.Diagnostics;
using SolutionBuilder.Properties;
using SolutionData;
using DevExpress.XtraBars.Ribbon;

namespace SolutionBuilder
{
    public partial class MainForm : System.Windows.Forms.Form, SolutionData.ICmdHandler, SolutionData.ISolutionBuilder
    {
        /// <summary>
        /// Checks permission under either of two menu names. A system pack then opens a group view;
        /// otherwise the CctUser script in Calc10Hz opens, and nothing opens when that script is
        /// missing.
        /// </summary>
        private void EditCircuitCalculations(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (!CheckMenuPermission("Tests - Circuit Calculations|Circuit Calculations", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }
            UserControl editor;
            if (Console.Shared.BcTS.IsSystemPack())
            {
                string ItemName = barItem.Text;
                editor = new CircuitCalcGroupView(ItemName);
                ShowView(barItem, editor);
            }
            else
            {
                Script Script = Solution.Calc10Hz.FindItem("10Hz\\CctUser") as Script;
                if (Script != null)
                {
                    // The editor is created once and kept on the script, so opening the tile again
                    // shows the same editor with its state.
                    if (Script.Editor == null)
                    {
                        Script.Editor = new SolutionEditors.CalcEditor((Script)Script);
                    }
                    ShowView(barItem, Script.Editor as XtraUserControl);
                }
            }
        }
        /// <summary>
        /// Opens the set value tables as a tree view. Unlike master schedules, it sorts by the flag
        /// column, has no shortcut keys, uses mode condition models and turns empty folders into
        /// mode folders.
        /// </summary>
        private void EditSetValueTables(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (!CheckMenuPermission("Tests - Set Value Tables", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }
            TreeView tree = new TreeView();
            tree.Construct(Solution.SetValueTables,
                typeof(SolutionEditors.SetValueTablesEditor),
                true, //noFolderCircuitTags
                barItem.Text,
                true, //bSortFlgColumn
                false,//bAddCopy
                true,//bHasConditionModel
                true,//bEnableAddAllConditionModelsButton,
                true,//bEnableMoveConditionModelsButton,
                true,//bEnableDisableConditionModelsButton,
                true,//bEnableEnableIfEmptyConditionModelsButton,
                true,//bEnableRemoveAllConditionModelsButton,
                true,//bEnableTestSettingsButton,
                false,//bEnableShortcutKeys,
                true,//bHasModeConditionModel,
                true,//bEnableModeSettingsButton,
                true,//bEnableImportModeSettings
                true,//bConvertEmptyFolderToModeFolder             
                Int32.MaxValue,//Format Column: flag, filename, title, description,  condition bits must all be "width zero" in .resx resource file.                   
                -1        // copyColumnIndex
                );
            ShowView(barItem, tree);
        }

        /// <summary>
        /// Tries each "|"-separated menu name in turn, prefixed with "SolutionBuilder: ", and
        /// returns true at the first one that is granted. Example: "Tests - Step Conditions|Step
        /// Conditions" checks "SolutionBuilder: Tests - Step Conditions" and then "SolutionBuilder:
        /// Step Conditions". Only when every name fails is the no-permission message shown, once;
        /// it is built from _SecurityUserName and the tile text.
        /// </summary>
        private bool CheckMenuPermission(string strMenu, string strMenuText)
        {
            string[] strMenuArray = strMenu.Split(new char[] { '|' });
            string strMessage = String.Format(Resources.ERR_USER_NO_PERMISSION, _SecurityUserName, strMenuText);
            for (int i = 0; i < strMenuArray.Length; ++i)
            {
                if (SecurityHelper.CheckMenu("SolutionBuilder: " + strMenuArray[i], false, strMessage))
                {
                    return true;
                }
            }
            XtraMessageBox.Show(strMessage);
            return false;
        }

        /// <summary>
        /// BRIRIBEX solutions check one right per editor, named "Device - " plus the tile's
        /// EditorID. Other solutions need the single "Device - All" right.
        /// </summary>
        private void EditDevices(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (SolutionData.Solution.IsBRIRIBEX)
            {
                //Menu item Devices-> Add/Edit path is Tag.EditorID
                if (!CheckMenuPermission("Device - " + (barItem.Tag as TileBarItemInfo).EditorID, (barItem.Tag as TileBarItemInfo).Text))
                {
                    return;
                }
            }
            else if (!CheckMenuPermission("Device - All", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }
            ShowDevice(barItem);
        }

        private void EditParameters(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (!CheckMenuPermission("Parameters", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }

            SolutionEditors.ParametersEditor editor = new SolutionEditors.ParametersEditor();
            ShowView(barItem, editor);

        }

        private void EditStepConditions(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (!CheckMenuPermission("Tests - Step Conditions|Step Conditions", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }

            // The AutoNameConditions INI flag, false when it is absent, is passed to the view.
            bool bTestEvaluateConditions = (Console.Shared.INI.ReadBOOL("AutoNameConditions", false));
            UserControl editor = new StepConditionGroupView(barItem.Text, bTestEvaluateConditions);
            ShowView(barItem, editor);
        }

        private void EditToolbars(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (!CheckMenuPermission("Displays - Toolbars|Toolbars", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }

            UserControl editor = new ToolbarView(SolutionData.Solution.Toolbars);
            ShowView(barItem, editor);
        }

        /// <summary>
        /// Opens master schedules in a tree view with shortcut keys on, no sorting by the flag
        /// column and no mode condition model.
        /// </summary>
        private void EditMasterSchedules(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (!CheckMenuPermission("Tests - Master Schedules|Master Schedules", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }
            TreeView tree = new TreeView();
            tree.Construct(Solution.MasterSchedules, typeof(SolutionEditors.MasterScheduleEditor),
                true, //noFolderCircuitTags
                barItem.Text,
                false,//bSortFlgColumn
                false,//bAddCopy
                true,//bHasConditionModel
                true,//bEnableAddAllConditionModelsButton,
                true,//bEnableMoveConditionModelsButton,
                true,//bEnableDisableConditionModelsButton,
                true,//bEnableEnableIfEmptyConditionModelsButton,
                true,//bEnableRemoveAllConditionModelsButton,
                true,//bEnableTestSettingsButton,
                true,//bEnableShortcutKeys,
                false,//bHasModeConditionModel,
                true,//bEnableModeSettingsButton,
                true,//bEnableImportModeSettings,
                false,//bConvertEmptyFolderToModeFolder
                Int32.MaxValue,//Format Column: flag, filename, title, description,  condition bits must all be "width zero" in .resx resource file.                 
                -1         // copyColumnIndex

                );
            ShowView(barItem, tree);
        }

        private void btnBuild_ItemClick(object sender, EventArgs e)
        {
            Build();
        }

        /// <summary>
        /// Returns true only when the build ran to the end with exit code 0. A modified solution is
        /// refused. Exit code -2 gets a timeout warning, and other nonzero codes get no message.
        /// Build errors are reloaded in every case, a cancel included, so the open view shows the
        /// latest list.
        /// </summary>
        private bool Build()
        {
            if (!CheckMenuPermission("Build Solution", "Build Solution"))
            {
                return false;
            }
            if (Solution.IsDirty)
            {
                MsgBox.Show(Resources.ERR_BUILD_DIRTY);
                return false;
            }
            // The caption names the solution folder, taken as the last part of Solution.Dir.
            _Wait = new DlgWait(Resources.SOLUTIONBUILDER, String.Format(Resources.BUILDING, Path.GetFileName(Solution.Dir)), new Thread(BuildThread));
            _Wait.Start(); // blocks until thread is finished or it is canceled
            bool not_an_error = false;
            // A cancelled build shows no message and returns false.
            if (!_Wait.IsCanceled)
            {
                if (0 == SolutionData.Solution.BuildExitCode)
                {
                    not_an_error = true;
                    MsgBox.Show(Resources.BUILD_NO_ERRORS,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);		// Asterisk == Information
                }
                else if (-2 == SolutionData.Solution.BuildExitCode)
                {
                    MsgBox.Show(Resources.BUILD_TIMEOUT, MessageBoxButtons.OK, MessageBoxIcon.Warning);	// Exclamation == Warning
                }
            }
            // Load latest build errors
            Console.Shared.BuildErrors.LoadBuildErrors();
            RefreshBuildErrorOutputBar();
            RefreshBuildErrorTreeItems();
            return not_an_error;
        }

        /// <summary>
        /// Finds the CalcEditor shown by the current view and refreshes its output bar. Views are
        /// matched by type name strings, so renaming one of these classes silently stops the
        /// refresh. For the three tree view types, the editor comes from the script selected in the
        /// tree; any other item, or no item, ends the method.
        /// </summary>
        public void RefreshBuildErrorOutputBar()
        {
            if (_View == null)
            {
                return;
            }
            SolutionEditors.CalcEditor calcEditor = null;
            if (_View.GetType().Name == "VCLScriptsView" ||
                _View.GetType().Name == "CalculationsView" ||
                _View.GetType().Name == "CircuitCalcGroupView")
            {
                TreeView tv = this._View as TreeView;
                SolutionData.SolutionItem scriptItem = tv.Item as SolutionData.SolutionItem;
                if (scriptItem == null)
                {
                    return;
                }
                SolutionData.Script script = scriptItem as SolutionData.Script;
                if (script == null)
                {
                    return;
                }
                calcEditor = script.Editor as SolutionEditors.CalcEditor;

            }
            else if (_View.GetType().Name == "CalcEditor")
            {
                calcEditor = this._View as SolutionEditors.CalcEditor;
            }
            if (calcEditor != null)
            {
                calcEditor.RefreshOutputBar();
            }
        }
        /// <summary>
        /// Redraws the current view when it is a tree view, so it repaints after the build errors
        /// were reloaded.
        /// </summary>
        public void RefreshBuildErrorTreeItems()
        {
            if (_View == null)
            {
                return;
            }
            TreeView tree = this._View as TreeView;
            if (tree != null)
            {
                tree.Refresh();
            }
        }

        // This thread starts the JBUILD process that actually does all of
        // the work of the build
        public void BuildThread()
        {
            SolutionData.Solution.Build();
        }

        /// <summary>
        /// Keeps one find window for the whole session: it is created on first use or after it was
        /// closed and disposed, and reused otherwise. Reuse takes the FindControl from Controls[0],
        /// which holds because it is the only control added to that form. The window is brought up
        /// before the channel name is passed in.
        /// </summary>
        private void Find(string ChanName)
        {
            FindControl findControl = null;

            if (_FindForm == null || _FindForm.IsDisposed)
            {
                findControl = new FindControl();

                findControl.Dock = DockStyle.Fill;

                Form frm = new Form();

                frm.Text = Resources.FIND;

                frm.StartPosition = FormStartPosition.CenterScreen;

                frm.MaximizeBox = false;

                frm.MinimizeBox = false;

                frm.ShowIcon = false;

                frm.FormBorderStyle = FormBorderStyle.Sizable;

                frm.SizeGripStyle = SizeGripStyle.Show;

                frm.Width = 800;
                frm.Height = 350;

                //dgrid hscollbar was not visible when docked right
                frm.Padding = new Padding(0, 0, 10, 10);

                frm.Controls.Add(findControl);

                _FindForm = frm;
            }
            else
            {
                findControl = _FindForm.Controls[0] as FindControl;
            }

            _FindForm.Restore();
            _FindForm.Show();
            _FindForm.Activate();

            findControl.SetChanName(ChanName);
        }

        private void EditCircuits(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (!CheckMenuPermission("Circuits", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }
            SolutionEditors.CircuitEditor editor = new SolutionEditors.CircuitEditor();
            ShowView(barItem, editor);
        }

        private void TileBarItem_ShowDropDown(Object sender, TileItemEventArgs e)
        {
            (sender as TileBarItem).ShowDropDown();
        }

        private void ShowSolutionBuilderHelp()
        {
            TORSANORUtil.HtmlHelpW(this.Handle, null, (uint)TORSANOR.WinHtmlHelp.Constants.Enum_Control.HH_DISPLAY_TOPIC, System.IntPtr.Zero);
            return;
        }
        /// <summary>
        /// Reads AppHelpCaption and AppHelpLink from the INI. Only when both are set does a popup
        /// offer the standard help and the application link; otherwise the standard help opens at
        /// once. sender and e are never used, which is why ProcessHomePageUrl can call this with
        /// nulls.
        /// </summary>
        private void btnHelp_ItemClick(object sender, TileItemEventArgs e)
        {
            StringBuilder sb = new StringBuilder(1024);
            INI.INIRead("", "AppHelpCaption", "", sb, sb.Capacity);

            StringBuilder sbLink = new StringBuilder(1024);
            INI.INIRead("", "AppHelpLink", "", sbLink, sbLink.Capacity);

            if (sb.Length > 0 && sbLink.Length > 0)
            {
                PopupMenu menu = new PopupMenu(barManager1);

                BarButtonItem menuHelp = new BarButtonItem(barManager1, Resources.HELP);
                menuHelp.ItemClick += menuHelp_ItemClick;
                menu.AddItem(menuHelp);

                BarButtonItem menuAppLink = new BarButtonItem(barManager1, sb.ToString());
                // Kept in a field because the click handler runs after this method has returned.
                _AppLink = sbLink.ToString();
                menuAppLink.ItemClick += menuAppHelp_ItemClick;
                menu.AddItem(menuAppLink);
                menu.ShowPopup(Cursor.Position);
            }
            else
            {
                ShowSolutionBuilderHelp();
            }
        }
        void menuHelp_ItemClick(Object sender, ItemClickEventArgs e)
        {
            ShowSolutionBuilderHelp();
        }
        /// <summary>
        /// Starts the stored link with Process.Start; when no link was stored, nothing happens.
        /// </summary>
        void menuAppHelp_ItemClick(Object sender, ItemClickEventArgs e)
        {
            if (!String.IsNullOrEmpty(_AppLink))
            {
                Process.Start(_AppLink);
            }
        }

        /// <summary>
        /// A new home page is built on every click.
        /// </summary>
        private void btnHome_ItemClick(object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = this.btnHome as TileBarItem;
            ShowView(barItem, new HomePage());
        }

        /// <summary>
        /// Sends a home page link to the matching action. Prefixed links carry an argument after
        /// the prefix, which is cut off by its length: "OpenEditor-" is 11 characters, "OpenSln-"
        /// 8, "Pin-" 4 and "Unpin-" 6. So "OpenSln-Demo" opens the Demo folder under SystemDir.
        /// Returns true only when an upgrade check reports true; unknown links do nothing.
        /// </summary>
        public bool ProcessHomePageUrl(string Url)
        {
            bool UpgradeResult = false;
            if (Url == "About")
            {
                TORSANORUtil.ShowAboutDialog(System.Reflection.Assembly.GetExecutingAssembly().Location, this.Text);
            }
            else if (Url == "ParametersEditor")
            {
                this.btnParameters.PerformItemClick();
            }
            else if (Url == "CircuitCalculations")
            {
                this.tileBarItemCircuitCalculations.PerformItemClick();
            }
            else if (Url == "SchedulesEditor")
            {
                this.tileBarItemSchedules.PerformItemClick();
            }
            else if (Url == "MasterSchedulesEditor")
            {
                this.tileBarItemMasterSchedules.PerformItemClick();
            }
            else if (Url == "NewSolution")
            {
                NewSolution();
            }
            else if (Url == "UpgradeSolution")
            {
                if (CheckUpgrade(true))
                {
                    UpgradeResult = true;
                }
            }
            else if (Url == "DataLogsEditor")
            {
                this.tileBarItemDataLogs.PerformItemClick();
            }
            else if (Url.StartsWith("OpenEditor-"))
            {
                OpenEditor(Url.Substring(11));
            }
            else if (Url.StartsWith("OpenSln-"))
            {
                string Nickname = Url.Substring(8);
                string FileName = Path.Combine(SolutionData.Solution.SystemDir, Nickname);
                // Unsaved changes are handled first, and when SaveModified returns false the
                // current solution stays open.
                if (this.SaveModified(false, false))
                {
                    this.SelectSupport(FileName, false);
                }
            }
            else if (Url.StartsWith("Pin-"))
            {
                string Nickname = Url.Substring(4);
                Recent.Pin(Nickname, true);
                // The whole recent list is saved after each pin change.
                SolutionData.Settings.Save("Recent", Recent.ToString());
            }
            else if (Url.StartsWith("Unpin-"))
            {
                string Nickname = Url.Substring(6);
                Recent.Pin(Nickname, false);
                SolutionData.Settings.Save("Recent", Recent.ToString());
            }
            else if (string.Compare(Url, "Help-ReleaseNotes") == 0)
            {
                // Open latest release notes PDF file.
                //
                string SearchPattern = "Release Notes*.pdf";
                string HelpDir = Path.Combine(SolutionData.Solution.SystemDir, "Help");
                if (Directory.Exists(HelpDir))
                {
                    List<string> FilePaths = Directory.GetFiles(HelpDir, SearchPattern).ToList();
                    // Names are sorted ignoring case and the last one is opened. The comparison
                    // goes by characters, not numbers, so "Release Notes 2.pdf" comes after
                    // "Release Notes 10.pdf".
                    FilePaths.Sort((a, b) => { return string.Compare(a, b, true); });
                    if (FilePaths.Count > 0)
                    {
                        Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = FilePaths[FilePaths.Count - 1], UseShellExecute = true });
                    }
                }
            }
            else if (string.Compare(Url, "Help-Documentation") == 0)
            {
                // Open help documentation
                //
                btnHelp_ItemClick(null, null);
            }
            else if (string.Compare(Url, "Help-Drivers") == 0)
            {
                // Open drivers dialog
                //
                Process.Start(Path.Combine(SolutionData.Solution.SystemDir, "Help\\Drivers"));
            }
            return UpgradeResult;
        }

        /// <summary>
        /// Slashes in the link become backslashes before the lookup; an unknown editor ID does
        /// nothing.
        /// </summary>
        void OpenEditor(string EditorID)
        {
            EditorID = EditorID.Replace("/", "\\");
            TileBarItem tileBarItem = LookupEditorButton(EditorID);
            if (tileBarItem != null)
            {
                tileBarItem.PerformItemClick();
            }
        }

        /// <summary>
        /// When a new solution zip is available, the user names the solution in a dialog. The
        /// default name is "Solution.CASWorX_" or "Solution.Battery_" plus the current time as
        /// yyyy.MM.dd_HH.mm.ss. The name is checked as the dialog closes, and the solution is
        /// created and selected under SystemDir. Otherwise NewSolutionEx creates the solution
        /// itself and writes its path into the buffer. In both calls a return of 1 means success.
        /// </summary>
        private void NewSolution()
        {
            // A ProductID of 4130 selects the CASWorX name and the "ZIP" type; any other value
            // gives "Battery" and "BRIRIBEX".
            bool isCASWorX = ProductID == 4130;
            if (SolutionData.Solution.GetNewSolutionZip((StringBuilder)null, 0))
            {
                DlgText dlg = new DlgText(Resources.NEW_SOLUTION, Resources.NEW_SOLUTION_DESC, String.Format("Solution.{1}_{0:yyyy.MM.dd_HH.mm.ss}", DateTime.Now, isCASWorX ? "CASWorX" : "Battery"));
                // The check handler is attached only for this dialog and removed after it closes.
                dlg.FormClosing += NewSolution_FormClosing;
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    string strNewName = dlg.Value;
                    if (1 != SolutionData.Solution.NewSolutionEx(null, 0, isCASWorX ? "ZIP" : "BRIRIBEX", strNewName))
                    {
                        MsgBox.Show(String.Format(Resources.ERR_NEWSOLUTION_FAILED, dlg.Value));
                        //returned an error, no need to reposition selection
                    }
                    else
                    {
                        // The new solution is selected from SystemDir under the name that was just
                        // checked.
                        SelectSupport(Path.Combine(SolutionData.Solution.SystemDir, strNewName), false);
                    }
                }
                dlg.FormClosing -= NewSolution_FormClosing;
            }
            else
            {
                //For python, it will create the new solution and return the new path.
                StringBuilder sb = new StringBuilder(1024);
                if (1 == SolutionData.Solution.NewSolutionEx(sb, sb.Capacity, null, null))
                {
                    SelectSupport(sb.ToString(), false);
                }
            }
        }
        /// <summary>
        /// Refuses OK for an empty, invalid or already existing name, shows a message and keeps the
        /// dialog open. An accepted name is written back trimmed, so NewSolution creates the folder
        /// without surrounding spaces.
        /// </summary>
        private void NewSolution_FormClosing(Object sender, FormClosingEventArgs e)
        {
            DlgText dlg = sender as DlgText;
            if (DialogResult.OK != dlg.DialogResult)
            {
                return;
            }
            string strNewName = dlg.Value.Trim();
            // ValidateDirectory judges the name itself, and the existence check below looks under
            // SystemDir.
            SolutionData.Solution.ValidateDirectoryResult result = SolutionData.Solution.ValidateDirectory(strNewName);
            if (SolutionData.Solution.ValidateDirectoryResult.SOLUTIONDIR_IS_EMPTY == result)
            {
                MsgBox.Show(String.Format(Resources.ERR_NEWSOLUTION_EMPTY));
                e.Cancel = true;
            }
            else if (SolutionData.Solution.ValidateDirectoryResult.SOLUTIONDIR_IS_INVALID == result)
            {
                MsgBox.Show(String.Format(Resources.ERR_NEWSOLUTION_INVALID, strNewName));
                e.Cancel = true;
            }
            else if (Directory.Exists(Path.Combine(SolutionData.Solution.SystemDir, strNewName)))
            {
                MsgBox.Show(String.Format(Resources.ERR_NEWSOLUTION_EXISTS, strNewName));
                e.Cancel = true;
            }
            if (!e.Cancel)
            {
                dlg.Value = strNewName;
            }
        }

        /// <summary>
        /// Only the first test notes script is edited. Its ScriptEditor is created once and kept on
        /// the script, and with no script nothing opens.
        /// </summary>
        private void EditTestNotes(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (!CheckMenuPermission("Test Notes", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }
            Script Script = null;
            if (SolutionData.Solution.TestNotes.List.Count > 0)
            {
                Script = SolutionData.Solution.TestNotes.List.First();
            }
            if (Script != null)
            {
                if (Script.Editor == null)
                {
                    Script.Editor = new SolutionEditors.ScriptEditor((Script)Script);
                }
                ShowView(barItem, Script.Editor as XtraUserControl);
            }
        }

        private void EditInterVars(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (!CheckMenuPermission("Channels - Internal Variables", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }

            ShowView(barItem, new InterVarsView());
        }

        private void EditPIDSettings(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (!CheckMenuPermission("Control Loops - PID Settings", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }

            SolutionEditors.PIDSettingsEditor editor = new SolutionEditors.PIDSettingsEditor();
            ShowView(barItem, editor);
        }

        private void EditBlackBoxSettings(Object sender, TileItemEventArgs e)
        {
            TileBarItem barItem = sender as TileBarItem;
            if (!CheckMenuPermission("Data Logging - Blackbox Settings", (barItem.Tag as TileBarItemInfo).Text))
            {
                return;
            }

            SolutionEditors.BlackBoxEditor editor = new SolutionEditors.BlackBoxEditor();
            ShowView(barItem, editor);
        }

        /// <summary>
        /// Runs one upgrade check. With Check set, it first needs Solution.CanUpgrade to be true
        /// and the solution to be inactive. BRIRIBEX solutions ask how to upgrade: Skip marks the
        /// upgrade as ignored at once, Simple picks the simple merge and any other choice the full
        /// merge. Other solutions always use calneNixUpgradeMerge. Returns true after Skip, after a
        /// merge with no changes, or when the user chose to ignore the upgrade in the upgrade
        /// dialog; otherwise it returns false.
        /// </summary>
        private bool CheckUpgrade(bool Check = true)
        {
            // Called from either Solution Load or Help Menu > Utilities > Check for Upgrades
            //
            // If Check==false do special checking ignoring Preference "CheckUpgradeAfter" number of days
            if (Check)
            {
                if (!Solution.CanUpgrade())
                {
                    return false;
                }
                if (SolutionData.Solution.IsActive)
                {
                    // P5 Upgrade locks the database so we cannot have an active build
                    Solution.MsgBox(Resources.ERR_UPGRADE_IS_RUNNING, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                    return false;
                }
            }
            DialogResult result;

            UpgradeMerge Merge;
            if (SolutionData.Solution.IsBRIRIBEX)
            {
                UpgradeOptionsDlg dlgOptions = new UpgradeOptionsDlg();
                dlgOptions.StartPosition = FormStartPosition.CenterParent;
                result = dlgOptions.ShowDialog(this);
                if (DialogResult.OK != result)
                {
                    return false;
                }
                else
                {
                    if ("Skip" == dlgOptions.Action)
                    {
                        Solution.IgnoreUpgrade();
                        return true;
                    }
                    else if ("Simple" == dlgOptions.Action)
                    {
                        Merge = new SimpleUpgradeMerge();
                    }
                    else
                    {
                        Merge = new FullUpgradeMerge();
                    }
                }
            }
            else
            {
                Merge = new calneNixUpgradeMerge();
            }
            bool bUserIgnoredUpgrade = false;
            // The finally block deletes the merge contents on every path once the merge exists,
            // the early returns included.
            try
            {
                UpgradeOpenDlg open = new UpgradeOpenDlg(Merge);
                result = open.ShowDialog(this);
                if (DialogResult.OK != result)
                {
                    return false; // Auto Check, so dismiss if user fails to press OK
                }
                // An error while opening the upgrade ends the check with a message and returns
                // false.
                if (ThreeWayMerge.OpenError.NO_ERROR != open.Error)
                {
                    Solution.MsgBox(Resources.UPGRADE_ERROR_CHECKING, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                    return false; // Auto Check, so dismiss if can't check for upgrade
                }
                if (!Merge.HasChanges())
                {
                    Solution.MsgBox(Resources.UPGRADE_NO_CHANGES, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                    // With nothing to merge, the upgrade is completed directly and the upgrade
                    // dialog is never shown.
                    Merge.Upgrade(); // Complete the merge without asking user about changes since there is no need
                    return true;
                }
                UpgradeDlg dlgUpgrade = new UpgradeDlg(Merge);
                dlgUpgrade.StartPosition = FormStartPosition.CenterParent;
                dlgUpgrade.ShowDialog(this);
                // SelectSupport(null, true) runs only after the upgrade dialog reports success.
                if (dlgUpgrade.Result)
                {
                    SelectSupport(null, true);
                }
                if (dlgUpgrade.IgnoreUpgrade)
                {
                    Solution.IgnoreUpgrade();
                    bUserIgnoredUpgrade = true;
                }
            }
            finally
            {
                Merge.DeleteContents();
            }
            return bUserIgnoredUpgrade;
        }

        /// <summary>
        /// Logs the user in and returns the login code as a UserLoginResult; without calneNixLogin
        /// it returns success at once. The user name is taken from the first source that has one.
        /// The sources, in order: an open session; the command line user when bDoLogin is false;
        /// the DefaultUser INI entry; then the login dialog, or the Username RDB value when
        /// bDoLogin is false. Only the dialog login passes the typed password and true to LogIn.
        /// The loop runs again only after an expired password was changed successfully.
        /// </summary>
        public UserLoginResult UserLogin(bool bDoLogin)
        {
            string msg;

            UserLoginResult result = UserLoginResult.eSuccess;
            if (!calneNixLogin)
            {
                // no need for login for a non Sys_Pack
                return result;
            }
            // The lock button is shown only when a login is needed.
            btnLock.Visible = true;
            int loginCode = 0;
            bool bBreakLoop = true;
            while (bBreakLoop)
            {
                // Cleared at the start of each round; only the expired password path sets it again
                // to repeat the loop.
                bBreakLoop = false;
                msg = "";
                loginCode = 0;
                bool bLoginDone = false;
                StringBuilder sb = new StringBuilder(256);
                // A session that is already open takes priority over every other source, and its
                // user name is read from sb.
                bool bLoggedIn = ConsoleNativeUtil.GetLogInStatus(sb);
                string userName = "";
                string loginStyle = "Login";
                if (bLoggedIn)
                {
                    //app was started from user explorer, we are already logged in
                    userName = sb.ToString();
                    loginCode = 0;
                    bLoginDone = true;
                    loginStyle = "Single User Login";
                }
                else
                {
                    if (!bDoLogin && !String.IsNullOrEmpty(CommandLineArgs.RDBUsername))
                    {
                        userName = CommandLineArgs.RDBUsername;
                        loginStyle = "Channel 'Username' Login";
                    }
                    else
                    {
                        userName = Console.Shared.INI.Read("DefaultUser", "Operator", "");
                        loginStyle = "DefaultUser Login";
                    }
                    if (!String.IsNullOrEmpty(userName))
                    {
                        // The return value of LogIn is not used here; code 0 is set in any case.
                        ConsoleNativeUtil.LogIn(userName, "BlahBlah", false);
                        loginCode = 0;
                        bLoginDone = true;
                    }
                }
                if (!bLoginDone)
                {
                    if (bDoLogin)
                    {
                        UserLoginDlg dlg = new UserLoginDlg();
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            userName = dlg.GetUserName();
                            string Password = dlg.GetPassWord();
                            loginCode = ConsoleNativeUtil.LogIn(userName, Password, true);
                            bLoginDone = true;
                        }
                        else // dlg cancel
                        {
                            // Cancelling the dialog gives code 1, which skips the switch below and
                            // is returned unchanged.
                            loginCode = 1;
                        }
                    }
                    else
                    {
                        // called from pre-login tasks
                        userName = Console.Shared.RDB.RDBGetHandleReadStr("Username");
                        loginCode = 0;
                        bLoginDone = true;
                    }
                }
                if (bLoginDone)
                {
                    switch (loginCode)
                    {
                        case 0:
                            // Only code 0 sets the user name that the permission messages use.
                            _SecurityUserName = userName;
                            LogSecurityMessage(String.Format("{0} success for {1}", loginStyle, _SecurityUserName));
                            break;
                        case -1:
                            msg = String.Format(String.Format("{0} failed for {1}: User does not have permission to access this Solution.", loginStyle, userName));
                            LogSecurityMessage(msg);
                            XtraMessageBox.Show(msg, AppInfo.Name, MessageBoxButtons.OK);
                            break;
                        case -12:
                            msg = "Login failed for " + userName + ": User is disabled";
                            LogSecurityMessage(msg);
                            XtraMessageBox.Show(msg, AppInfo.Name, MessageBoxButtons.OK);
                            break;
                        case -14:
                            msg = "Login failed for " + userName + ": Password is expired";
                            LogSecurityMessage(msg);
                            XtraMessageBox.Show(msg, AppInfo.Name, MessageBoxButtons.OK);
                            // After the expired password message the user may change the password,
                            // and OK repeats the whole login loop.
                            ChangePasswordDlg dlg = new ChangePasswordDlg(userName);
                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                bBreakLoop = true;
                            }
                            break;
                        case -13:
                            msg = "Login failed for " + userName + ": User is disabled after too many failed logins";
                            LogSecurityMessage(msg);
                            XtraMessageBox.Show(msg, AppInfo.Name, MessageBoxButtons.OK);
                            break;
                        default:
                            // Other negative codes get a generic failure message, and positive
                            // codes pass without one.
                            if (loginCode < 0)
                            {
                                msg = String.Format("{0} failed for {1}", loginStyle, userName);
                                LogSecurityMessage(msg);
                                XtraMessageBox.Show(msg, AppInfo.Name, MessageBoxButtons.OK);
                            }
                            break;
                    }
                }
            }
            // The raw code (0, 1 or a negative failure code) is cast directly to UserLoginResult.
            result = (UserLoginResult)loginCode;
            return result;
        }

        void LogSecurityMessage(string Msg)
        {
            Console.Shared.TORSANORUtil.LogSecurityMessage(true, "SolutionBuilder.exe: " + Msg);
        }

        /// <summary>
        /// The window stays hidden during login. UserLogin is repeated while its result compares
        /// below eSuccess, and it may show the login dialog only when no editor is being opened
        /// from the command line. A result equal to eSuccess shows the window; any other result
        /// closes it.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            this.Hide();
            UserLoginResult result = UserLoginResult.eUnknown;
            do
            {
                result = UserLogin(!CommandLineArgs.OpeningEditor);
            } while (result < UserLoginResult.eSuccess);

            if (result == UserLoginResult.eSuccess)
            {
                UpdateTitle(null);
                this.Show();
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Asks for a comment in a dialog titled with the file's name, then uploads the file with
        /// that comment and shows the upload's message. A null file or a cancelled comment dialog
        /// stops before any upload. With bPublishAsPartTemplate, the dialog shows the part template
        /// text and the flag is passed on to UploadDlg.
        /// </summary>
        public static void ExportToLabCentral(SolutionData.SolutionFile sf, bool bPublishAsPartTemplate = false)
        {
            if (sf == null)
            {
                return;
            }
            string dlgTitle = Path.GetFileName(sf.RelativeFilePath);
            string MsgFmt = String.Format(Resources.EXPORT_TO_LABCENTRAL, dlgTitle);
            if (bPublishAsPartTemplate)
            {
                MsgFmt = String.Format(Resources.PUBLISH_AS_PART_TEMPLATE, dlgTitle);
            }
            // Get Comments
            DlgText dlg = new DlgText(MsgFmt, Resources.EXPORT_COMMENT, "");
            if (DialogResult.OK != dlg.ShowDialog())
            {
                return;
            }
            UploadDlg uploadDlg = new UploadDlg(sf, dlg.Value, bPublishAsPartTemplate);
            uploadDlg.ShowDialog();

            SolutionData.Solution.MsgBox(uploadDlg.Message, MessageBoxButtons.OK, MessageBoxIcon.None, null);
        }

        private void btnCalculations_ItemClick(object sender, TileItemEventArgs e)
        {

        }
    }
}
