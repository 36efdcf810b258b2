/*
 * Manages the main window's menus, opens supports and single files, hosts the current editor view,
 * and starts the runtime. SelectSupport keeps asking for and opening a support until one opens,
 * then saves the recent list, clears the view, and calls ModifyMenu, which rebuilds the tile bars
 * through CreateMenu and sets button visibility. OpenSolutionFile opens a solution from one file
 * path and chooses an editor by extension. ShowView and CloseView share the _View field and the
 * viewHost container. Run checks permission, saves if needed, waits for a running runtime to
 * close, and then calls StartiTest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.WindowsUI;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using SolutionBuilder.Properties;
using SolutionData;
using SolutionEditors;

namespace SolutionBuilder
{
	public partial class MainForm
	{
		private void StartiTest(string sLauncher)
		{
			// A null or empty launcher means calneNix.exe. Only calneNix.exe receives the solution name;
			// any other launcher is told to skip support selection.
			if (string.IsNullOrEmpty(sLauncher))
				sLauncher = "calneNix.exe";
			// The launcher is found in the executing assembly's folder, not the working directory:
			// "calneNix.exe" becomes "<assembly folder>\calneNix.exe".
			string calnenixDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string calnenixExe = Path.Combine(calnenixDir, sLauncher);
			// With a solution named "Demo", calneNix.exe is started with the argument "/solution
			// Demo".
			string args = sLauncher.Equals("calneNix.exe", StringComparison.OrdinalIgnoreCase) ? String.Format("/solution {0}", Solution.Name) : "/skipselectsupport";
			Process.Start(calnenixExe, args);
		}

		/// <summary>
		/// Returns false if permission is missing, the user cancels a prompt, or WaitForiTestClose
		/// fails. Returns true only after a launcher has been started.
		/// </summary>
		private bool Run()
		{
			if (!CheckMenuPermission("Run Solution", "Run Solution"))
			{ // skip if no permission
				return false;
			}
			// Pending edits are committed before IsDirty is read, so unsaved editor input counts
			// as a change and triggers the save prompt.
			CommitPendingChanges();
			string dir = INI.Read("SupportDir", "", @"\powertek.app\config.ini");
			// Trimming must come before GetFileName, because GetFileName returns an empty string
			// for a path that ends in a separator. "\Sys\Demo\" becomes "Sys\Demo" and then
			// "Demo".
			dir = dir.Trim('\\', '/');
			dir = Path.GetFileName(dir);
			// The save decision is made here, but the save itself is done further down, after any
			// running runtime has closed.
			bool bSave = Solution.IsDirty;
			if (bSave)
			{
				DialogResult result = MsgBox.Show(
					string.Format((Solution.IsiTestRunning) ? Resources.RUN_SAVE_MODIFIED_CALNENIX_RUNNING : Resources.RUN_SAVE_MODIFIED, dir, Solution.Name),
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				if (result != DialogResult.OK)
					return false;
			}
			else if (Solution.IsiTestRunning)
			{
				DialogResult result = MsgBox.Show(
					string.Format(Resources.RUN_CALNENIX_RUNNING, dir, Solution.Name), 
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				if (result != DialogResult.OK)
					return false;
			}

			string sLauncher = "calneNix.exe";
			if (Solution.IsiTestRunning)
			{
				// SysLauncher is used only when the running runtime's support folder is this
				// solution; any other running solution is restarted with calneNix.exe.
				if (dir.Equals(Solution.Name, StringComparison.OrdinalIgnoreCase))
					sLauncher = Solution.SysLauncher;
				// If the wait does not complete, nothing is saved and nothing is launched.
				if (!WaitForiTestClose())
					return false;
			}

			if (bSave)
			{
				Solution.Save();
				// AFTERSAVE actions run after the save and before the runtime is started.
				Solution.PerformActions("AFTERSAVE");
			}

			StartiTest(sLauncher);
			return true;
		}

		/// <summary>
		/// Asks the runtime to close, then blocks the calling thread and checks every 100 ms. It
		/// stops when the runtime is no longer running or _Wait is canceled; there is no timeout.
		/// </summary>
		private void CloseThread()
		{
			Solution.CloseiTest();
			while(Solution.IsiTestRunning)
			{
				if (_Wait.IsCanceled)
					return;
				System.Threading.Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Bars and drop-down containers created here are given no Name. Removing unnamed ones
		/// therefore discards the previous build and keeps named controls. They are gathered into a
		/// list first, because changing Parent while looping over Controls would change the
		/// collection during the loop.
		/// </summary>
		private void CreateMenu()
		{
			List<Control> lst = new List<Control>();
			foreach(Control ctrl in this.Controls)
				if (string.IsNullOrEmpty(ctrl.Name))
				{
					var bar = ctrl as TileBar;
					var dd = ctrl as TileBarDropDownContainer;
					if (bar != null || dd != null)
						lst.Add(ctrl);
				}
			foreach(Control ctrl in lst)
				ctrl.Parent = null;
			// Clears the selection and the dirty marks left on the previous editor buttons before
			// those buttons are forgotten.
			_tbiSelected = null;
			foreach (TileBarItem btn in _EditorButtons)
				SetDirtyMark(btn, false);
			_EditorButtons.Clear();
			// With no custom menus, the fixed tileBar1 is used, hidden when a plugin is present.
			// Each registered editor is tied to its predefined button.
			if (Solution.Menus.Count == 0)
			{
				tileBar1.Visible = !HasPlugin;
				_TileBarRoot = tileBar1;
				foreach (var info in _Editors.Values)
					AssociateEditor(info.Predefined, info.ID);
			} 
			else
			{
				tileBar1.Visible = false;
				Dictionary<string, TileBar> dictBar = new Dictionary<string, TileBar>();
				Dictionary<TileBarItem, string> dictSubMenu = new Dictionary<TileBarItem, string>();
				// Each SBMenu becomes one TileBar. A menu with an empty ID is a root bar docked on
				// top; if several have empty IDs, the last one becomes _TileBarRoot. Other bars
				// are wrapped in drop-down containers.
				foreach (var itemMenu in Solution.Menus)
				{
					SBMenu sbm = itemMenu.Value;
					bool bRoot = string.IsNullOrEmpty(sbm.ID);
                    TileBar bar = new TileBar();
					if (bRoot)
					{
						bar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                        bar.SelectionBorderWidth = 2;
						bar.Padding = new System.Windows.Forms.Padding(22, 0, 22, 0);
						bar.Dock = DockStyle.Top;
						bar.Location = new Point(0, 0);
						bar.Size = new Size(1284, 85);
						_TileBarRoot = bar;
					} 
					else
					{
                        bar.BackColor = MyBlue;
						bar.ItemSize = 40;
						bar.Dock = DockStyle.Fill;
						bar.Location = new Point(0, 0);
						bar.Size = new Size(958, 100);
					}
                    bar.AllowSelectedItem = true;
                    bar.DropDownOptions.BeakColor = MyBlue;
                    TileBarGroup group = new TileBarGroup();
					foreach(var itemMenuItem in sbm.Items)
					{
						TileBarItem item = new TileBarItem();
						item.Text = itemMenuItem.Name;
						item.ItemSize = TileBarItemSize.Wide;
						if (bRoot)
						{
							item.AppearanceItem.Normal.BackColor = MyBlue;
							item.AppearanceItem.Normal.Font = RootFont;
							item.AppearanceItem.Normal.Options.UseBackColor = true;
							item.AppearanceItem.Normal.Options.UseFont = true;
						}
						else
							item.ImageAlignment = TileItemContentAlignment.TopRight;
						item.ImageScaleMode = TileItemImageScaleMode.StretchHorizontal;
						EditorInfo info = AssociateEditor(item, itemMenuItem.Editor);
						Image img = null;
						if (info != null && info.Predefined != null)
							img = info.Predefined.Image;
						// An image given on the menu item replaces the editor's predefined image
						// when LookupImage finds one.
						if (itemMenuItem.Image != null)
							LookupImage(itemMenuItem.Image, ref img);
						if (img != null)
							item.Image = img;
						group.Items.Add(item);
						// Submenu links are only recorded here. They are resolved after every menu
						// is built, so an item can point to a menu that appears later in
						// Solution.Menus.
						if(!string.IsNullOrEmpty(itemMenuItem.SubMenu))
							dictSubMenu.Add(item, itemMenuItem.SubMenu);
					}
                    bar.Groups.Add(group);
					if (bRoot)
						Controls.Add(bar);
					else
					{
                        var dd = new TileBarDropDownContainer();
                        dd.Controls.Add(bar);
						Controls.Add(dd);
					}
					// Dictionary.Add throws if two menus share an ID.
					if (!string.IsNullOrEmpty(sbm.ID))
						dictBar.Add(sbm.ID, bar);
				} // foreach(var itemMenu in Solution.Menus)
				foreach(var item in dictSubMenu)
				{
					TileBar bar = null;
					// An unknown submenu ID leaves bar null, and the item then gets no drop-down.
					dictBar.TryGetValue(item.Value, out bar);
					if(bar != null)
					{
                        // Only non-root menus have IDs, so each bar found here was placed inside a
                        // drop-down container earlier.
                        TileBarDropDownContainer dd = bar.Parent as TileBarDropDownContainer;
						item.Key.DropDownControl = dd;
						item.Key.ItemClick += this.TileBarItem_ShowDropDown;
					}
				}
            } // if (Solution.Menus.Count == 0)
			// Every bar inside a drop-down container takes its item appearance and back color from
			// tileBar2. This replaces the MyBlue color set while building.
			foreach(Control ctrl in Controls)
			{
				TileBarDropDownContainer dd = ctrl as TileBarDropDownContainer;
				if (dd != null)
				{
					foreach(Control cdc in ctrl.Controls)
					{
						TileBar bar = cdc as TileBar;
						if (bar != null && bar != tileBar2)
						{
							bar.AppearanceItem.Assign(tileBar2.AppearanceItem);
							bar.BackColor = tileBar2.BackColor;
						}
					}
				}
			}
		}

		private void ModifyMenu()
		{
			// When the command line opens an editor directly, tileBar1 is hidden and viewHost
			// expands upward into its space. With tileBar1.Top 0, viewHost.Left 4, Top 90 and
			// Height 500, the new Top is 4 and the new Height is 586.
			if (CommandLineArgs.OpeningEditor)
			{
				tileBar1.Visible = false;
				int nTopOld = tileBar1.Top + viewHost.Left;
				int nBottomOld = viewHost.Top;
				viewHost.Top = tileBar1.Top + viewHost.Left;
				viewHost.Height += nBottomOld - nTopOld;
				return;
			}
			CreateMenu();
			bool bririBex = Console.Shared.INI.IsSolutionBcTS();
			// The five buttons listed here keep their visibility. Every other item in
			// tileBarGroup2 is set from bririBex or from the module state of the solution.
			foreach(TileBarItem item in tileBarGroup2.Items)
			{
				if (item != this.btnDisplays && item != this.btnTests &&
					item != this.btnSettings && item != this.btnHome && item != this.btnDataLogging)
				{
					if (item == this.tileBarItem2)
						item.DropDownControl = bririBex ? this.tileBarDropDownDevices : null;
					else if (item == this.btnModuleProperties)
					{
						// Module properties are shown for a module, or for a modular solution that
						// has no modules yet.
						bool visible = Solution.IsModule || (Solution.Modules.List.Count == 0 && Solution.Modularity);
						item.Visible = visible;
					}
					else if (item == this.btnModules)
					{
						bool visible = !bririBex && !Solution.IsModule && Solution.Modularity;
						item.Visible = visible;
					}
					else
						item.Visible = bririBex;
				}
			}
			// tileBarItem2 is removed before IndexOf runs, so the index ignores it and it cannot
			// appear twice. It goes first when bririBex is set, otherwise just before btnModules,
			// or at the end if btnModules is not in the group.
			tileBarGroup2.Items.Remove(this.tileBarItem2);
			int nIndex = bririBex ? 0 : tileBarGroup2.Items.IndexOf(this.btnModules);
			if (nIndex >= 0)
				tileBarGroup2.Items.Insert(nIndex, this.tileBarItem2);
			else
				tileBarGroup2.Items.Add(this.tileBarItem2);
			tileBarItemCircuitCalculations.Visible = bririBex;
			btnChannels.Visible = !bririBex;
			btnParameters.Visible = bririBex;
			btnControlLoops.Visible = !bririBex;
			btnDataLogging.Visible = !bririBex;
			btnChannelDefinitions.Visible = !bririBex;
			btnCalculations.Visible = !bririBex;
			tileBarItemDynamicCalc.Visible = !bririBex;
            this.tileBarItemSetValueTables.Visible = !bririBex;
			// bModule is true when the solution is not a module. Run, build, export and the tools
			// below are shown only in that case.
			bool bModule = !Solution.IsModule;
			btnRun.Visible = bModule;
			btnBuild.Visible = bModule;
			btnExport.Visible = bModule;
			this.tileBarItemPlotBuffer.Visible = bModule;
			this.tileBarItemPIDSettings.Visible = bModule;
			tileBarItemToolbars.Visible = bModule;
			tileBarItemBlackBox.Visible = bModule;
            // This assignment comes last, so tileBarItemPlotBuffer's visibility depends only on
            // bririBex.
            this.tileBarItemPlotBuffer.Visible = !bririBex;
			btnOpen.Visible = string.IsNullOrEmpty(Solution.XmlFile);
			if (Solution.HiddenButtons.Count > 0)
			{
				// The first five buttons are checked only while still visible, so the hidden list
				// can hide them but never show one hidden above. The remaining buttons are set
				// directly from the list.
				if (btnRun.Visible)
					btnRun.Visible = !Solution.HiddenButtons.Contains("run");
				if (btnBuild.Visible)
					btnBuild.Visible = !Solution.HiddenButtons.Contains("build");
				if (btnExport.Visible)
					btnExport.Visible = !Solution.HiddenButtons.Contains("export");
				if (btnLock.Visible)
					btnLock.Visible = !Solution.HiddenButtons.Contains("lock");
				if (btnOpen.Visible)
					btnOpen.Visible = !Solution.HiddenButtons.Contains("open");
				btnChannelHelper.Visible = !Solution.HiddenButtons.Contains("channelhelper");
				btnExit.Visible = !Solution.HiddenButtons.Contains("exit");
				btnFind.Visible = !Solution.HiddenButtons.Contains("find");
				btnHelp.Visible = !Solution.HiddenButtons.Contains("help");
				btnHomeBarButton.Visible = !Solution.HiddenButtons.Contains("home");
				btnReport.Visible = !Solution.HiddenButtons.Contains("report");
				btnSave.Visible = !Solution.HiddenButtons.Contains("save");
				btnSaveAs.Visible = !Solution.HiddenButtons.Contains("saveas");
			}
			// Counts modules whose ClassGroup is "Other", ignoring case. btnModulesOther is shown
			// only if at least one exists.
			int nInternal = Solution.Modules.List.Where(x => string.Compare("Other", x.ClassGroup, true) == 0).Count();
            btnModulesOther.Visible = nInternal > 0;
		}

		/// <summary>
		/// Returns true only after a support opens successfully. Reopen reopens Solution.Dir, and a
		/// given NewSolutionDir opens that folder without a dialog. Otherwise a dialog opens,
		/// filled in from the current folder, the latest recent entry or the INI $SUPPORTDIR,
		/// reduced to its last folder name.
		/// </summary>
		public bool SelectSupport(string NewSolutionDir = null, bool Reopen = false)
		{
			if (Reopen)
				NewSolutionDir = Solution.Dir;
			bool bPreDefined = !string.IsNullOrEmpty(NewSolutionDir);
			string strPreDefinedSupportName;
			if (bPreDefined == false)
			{
				strPreDefinedSupportName = Solution.Dir;
				if (string.IsNullOrEmpty(strPreDefinedSupportName))
				{
					if (Recent.Count > 0)
						strPreDefinedSupportName = Path.Combine(Solution.SystemDir, Recent[0].Name);
					if (string.IsNullOrEmpty(strPreDefinedSupportName))
						strPreDefinedSupportName = INI.Read(null, "$SUPPORTDIR", "").TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
				}
				if (!string.IsNullOrEmpty(strPreDefinedSupportName))
					strPreDefinedSupportName = System.IO.Path.GetFileName(strPreDefinedSupportName);
			}
			else
				strPreDefinedSupportName = NewSolutionDir;

			while (true)
			{
				string strSupportName;
				if (bPreDefined == false)
				{
					// The buffer holds 256 characters and the call is given one less as the limit.
					// A nonzero result, such as a cancel, ends with false.
					StringBuilder strBuilder = new StringBuilder(strPreDefinedSupportName, 256);
					int nResult = Console.Shared.TORSANORUtil.SelectSupportEx2(strBuilder, strBuilder.Capacity - 1, false, true);
					if (nResult != 0)
						return false;
					strSupportName = strBuilder.ToString();
				}
				else
				{
					// Only the last folder name is used, and it is placed under $SYSTEMDIR:
					// "D:\X\Demo" becomes "<SYSTEMDIR>\Demo".
					strSupportName = Path.GetFileName(NewSolutionDir);
				}

				string strSupportPath = System.IO.Path.Combine(INI.Read(null, "$SYSTEMDIR", ""), strSupportName);
				// Choosing the support that is already open returns false unless this is a reopen.
				if (!Reopen && PathComparer.Compare(strSupportPath, Solution.Dir) == 0)
					return false;

				Solution.OpenResult nOpenResult = Solution.Open(strSupportPath, "", Reopen);
				// If the dialog was used, a failed open goes back to the dialog. If a folder was
				// given, the method returns false. The already-open message is skipped for a given
				// folder when NoInitErrDlg is set.
				if (Solution.OpenResult.ModuleInPath == nOpenResult)
				{
					MsgBox.Show(string.Format(Resources.ERR_IS_MODULE, strSupportName), MessageBoxButtons.OK);
					if (bPreDefined)
						return false;
				}
				else if (Solution.OpenResult.AlreadyOpen == nOpenResult)
				{
					if (!bPreDefined || !CommandLineArgs.NoInitErrDlg)
						MsgBox.Show(string.Format(Console.Shared.Resources.ERR_SOLUTION_ALREADYOPEN, strSupportName), MessageBoxButtons.OK);
					if (!bPreDefined)
						continue;
					return false;
				}
				else if (Solution.OpenResult.Success == nOpenResult)
				{
					break;
				}
				else
				{
					MsgBox.Show(Resources.ERR_UKNOWN, MessageBoxButtons.OK);
					if (bPreDefined)
						return false;
				}
			}
			// On success, the recent list is saved and the old view is closed before the menu is
			// rebuilt. A reopen clicks the breadcrumb button again to restore the current page.
			Recent.Add(Path.GetFileName(Solution.Dir));
			SolutionData.Settings.Save("Recent", Recent.ToString());
			CloseView();
			UpdateTitle(Solution.Name);
			ModifyMenu();
			if (Reopen)
				this._BreadcrumbBtn.PerformItemClick();
			else
				UpdateBreadcrumb(null);
			Console.Shared.ConsoleNativeUtil.ClearDevices();
			return true;
		}

		/// <summary>
		/// A null argument keeps the previous document name. Any other value, even an empty one,
		/// replaces it.
		/// </summary>
		private void UpdateTitle(string sDocumentName = null)
		{
			if (sDocumentName == null)
				sDocumentName = _DocumentName;
			else
				_DocumentName = sDocumentName;
			string strMainTitle = string.IsNullOrEmpty(Solution.Title) ? Resources.SOLUTIONBUILDER : Solution.Title;
			bool isUser = !string.IsNullOrEmpty(_SecurityUserName);
			string strFormat = isUser ? Resources.TITLE_FORMAT_USER : Resources.TITLE_FORMAT;
			this.Text = string.Format(strFormat, strMainTitle, _DocumentName, isUser ? _SecurityUserName: "");
		}

		/// <summary>
		/// The loop ends when the user cancels, enters the same name ignoring case, or enters a
		/// free name. A change that only alters letter case is therefore ignored.
		/// </summary>
		private void PromptNewName(SolutionItem item)
		{
			if (item == null)
				return;
			object foundItem = null;
			DlgText dlg = new DlgText(Resources.RENAME_TITLE, Resources.RENAME_DESCRIPTION, item.Name);
			do
			{
				// Each new try starts from the current name, so a rejected entry is not shown
				// again.
				dlg.Value = item.Name;
				if (DialogResult.OK != dlg.ShowDialog(this))
					break;
				string value = dlg.Value.Trim();
				if (string.Equals(value, item.Name, StringComparison.OrdinalIgnoreCase))
					break;
				string path = Path.Combine(item.SubDir, value);
				// A collision is checked on the full path in the item's SubDir, not on the bare
				// name.
				foundItem = item.Collection.FindItem(path, FindItemReason.Rename);
				if (foundItem == null)
				{
					item.Name = value;
					break;
				}
				MsgBox.Show(string.Format(Resources.ERR_RENAME_NAME_IN_USE, dlg.Value), MessageBoxButtons.OK);
			}
			while (foundItem != null);
		}

		/// <summary>
		/// Panel buttons whose caption is missing from btnShow are hidden; none is made visible
		/// here. Nothing is shown if the editor is not a UserControl.
		/// </summary>
		public void ShowFileEditor(SolutionEditors.ISolutionEditor editor, SolutionItem item, bool bNew, string sFindName, HashSet<string> btnShow)
		{
			foreach (WindowsUIButton btn in windowsUIButtonPanel1.Buttons)
				if (!btnShow.Contains(btn.Caption))
					btn.Visible = false;
			UserControl view = editor as UserControl;
			if (view != null)
			{
				editor.Item = item;
				ShowView(null, view);
				UpdateTitle(sFindName);
				if (bNew)
					item.IsDirty = true;
			}
		}

		/// <summary>
		/// Shows the editor stored when OpenSolutionFile chose to wait until the window handle
		/// exists.
		/// </summary>
		private void MainForm_HandleCreated(object sender, EventArgs e)
		{
			if (_ShowFileEditorArgs != null)
			{
				ShowFileEditor(_ShowFileEditorArgs.editor, _ShowFileEditorArgs.item, _ShowFileEditorArgs.bNew, _ShowFileEditorArgs.sFindName, _ShowFileEditorArgs.btnShow);
			}
		}

		/// <summary>
		/// Opens a solution from a single file and picks an editor by extension. Returns false if
		/// the open fails, permission is missing, no item or editor is found, or the extension is
		/// not handled.
		/// </summary>
		public bool OpenSolutionFile(string sSolutionFilePath)
		{
			if (string.IsNullOrEmpty(sSolutionFilePath))
				return false;
			ModifyMenu();
			UpdateBreadcrumb(null);
			var strNameExt = Path.GetExtension(sSolutionFilePath);
			SolutionData.Solution.OpenResult nOpenResult = SolutionData.Solution.Open(null, sSolutionFilePath);
			bool rv = (nOpenResult == Solution.OpenResult.Success);
			if (rv)
			{
				Console.Shared.RDB.RDBConnect("LOCAL");

				SolutionItem item = null;
				SolutionEditors.ISolutionEditor editor = null;
				string sFindName = "";
				HashSet<string> btnShow = new HashSet<string>(new string[] { Resources.SAVE, Resources.HELP, Resources.EXIT });
				bool bShowWeb = false;
				bool bNotSolution = false;
				bool bNew = false;
				if (string.Equals(strNameExt, ".layout", StringComparison.OrdinalIgnoreCase))
				{
					sFindName = Path.GetFileNameWithoutExtension(sSolutionFilePath);
					item = Solution.Layouts.FindItem(sFindName) as SolutionData.Layout;
					if (item != null)
						editor = new SolutionEditors.LayoutEditor();
				}
				else if (string.Equals(strNameExt, ".sc2", StringComparison.OrdinalIgnoreCase))
				{
					string strExt = null, strDir1 = null;
					// The relative path is split twice. If the second part taken off is not
					// "Schedules", it is kept as a prefix of the lookup name; the extension is
					// then removed.
					SolutionFile.SplitPathReverse(Solution.GetRelativePath(sSolutionFilePath), out strDir1, out strExt);
					string strDir2 = null;
					SolutionFile.SplitPathReverse(strDir1, out strDir1, out strDir2);
					if (!string.Equals("Schedules", strDir2, StringComparison.OrdinalIgnoreCase))
						sFindName = Path.Combine(strDir2, strExt);
					else
						sFindName = strExt;
					sFindName = Path.ChangeExtension(sFindName, null);
					item = Solution.Schedules.FindItem(sFindName) as SolutionData.Schedule;
					if (item != null)
						editor = new SolutionEditors.ScheduleEditor();
					bNotSolution = true;
				}
				else if (string.Equals(strNameExt, ".msf", StringComparison.OrdinalIgnoreCase))
				{
					sFindName = Path.GetFileNameWithoutExtension(sSolutionFilePath);
					// A file name with nothing before the extension creates a new master schedule.
					// It is kept in _itemOpenNew and marked dirty when shown.
					bNew = string.IsNullOrEmpty(sFindName);
					if (bNew)
					{
						item = Solution.MasterSchedules.AddNew("", null) as MasterSchedule;
					}
					else
					{
						item = Solution.MasterSchedules.FindItem(sFindName) as MasterSchedule;
					}
					if (item != null)
					{
						editor = new SolutionEditors.MasterScheduleEditor();
						MasterSchedule masterSchedule = item as MasterSchedule;
						if (bNew)
						{
							_itemOpenNew = masterSchedule;
						}
						// The solution's FilePath is pointed at the master schedule's own file.
						Solution.FilePath = masterSchedule.FilePath;
						sFindName = item.Name;
						bNotSolution = true;
					}
				}
				else if (string.Equals(strNameExt, ".py", StringComparison.OrdinalIgnoreCase))

				{
					if (!CheckMenuPermission("Tests - Scripts|Scripts", tileBarItemScripts.Text))
					{ // check edit permission
						rv = false; 
					}

					if (rv)
					{
						sFindName = Path.GetFileNameWithoutExtension(sSolutionFilePath);
						item = Solution.PythonScripts.FindItem(sFindName) as SolutionData.Script;
						if (item != null)
							editor = new SolutionEditors.ScriptEditor();
					}
				}
				else if (string.Equals(strNameExt, ".wrpt", StringComparison.OrdinalIgnoreCase))
				{
					if (!CheckMenuPermission("Displays - Reports|Reports", btnReports.Text))
					{ // check edit permission
						rv = false; 
					}
					if (rv)
					{ // skip if no permission
						sFindName = Path.GetFileNameWithoutExtension(sSolutionFilePath);
						item = Solution.WebReports.FindItem(sFindName) as SolutionData.WebReport;
						if (item != null)
							editor = new SolutionEditors.WebReportEditor();
						bShowWeb = true;
					}
				}
				// Save As is offered only for schedules and master schedules.
				if (bNotSolution)
					btnShow.Add(Resources.SAVEAS);
				if (editor != null && item != null)
				{
					// Web report editors are shown only once the form's handle has been created.
					// Their arguments are kept in _ShowFileEditorArgs until then.
					if (bShowWeb)
					{
						HandleCreated += MainForm_HandleCreated;
						_ShowFileEditorArgs = new ShowFileEditorArgs() { editor = editor, item = item, bNew = bNew, sFindName = sFindName, btnShow = btnShow };
					}
					else
					{
						ShowFileEditor(editor, item, bNew, sFindName, btnShow);
					}
				}
				else
				{
					rv = false;
				}
			}
			return rv;
		}

		/// <summary>
		/// The view is always unhooked and removed from viewHost. It is disposed and _View cleared
		/// only when its item has an UndoManager; otherwise _View keeps its reference until
		/// ShowView replaces it.
		/// </summary>
		private void CloseView()
		{
			if (_View != null)
			{
				SolutionEditors.IFileView ifv = _View as IFileView;
				if (ifv != null)
					ifv.FileChanged -= View_FileChanged;

				viewHost.Controls.Remove(_View);

                SolutionEditors.ISolutionEditor j = _View as ISolutionEditor;
                SolutionItem i = j?.Item as SolutionItem;
                if (i?.UndoManager != null)
                {
                    _View.Dispose();
                    _View = null;
                }
			}
		}

        private void ShowView(object btn, UserControl View)
        {
            // The previous view is closed first, so its FileChanged handler is removed before the
            // new view is added.
            CloseView();

            _View = View;

            _View.Dock = DockStyle.Fill;
            viewHost.Controls.Add(_View);

            IFileView ifv = _View as IFileView;
            if (ifv != null)
			{
				// A pending recent-file target is applied once, preferring FileID over FilePath.
				// It is then cleared so a later view does not reuse it.
				if(_MRUNav != null)
				{
					if (_MRUNav.FileID != null)
						ifv.FileID = _MRUNav.FileID;
					else
						ifv.FilePath = _MRUNav.FilePath;
				}
				ifv.FileChanged += View_FileChanged;
			}
			_MRUNav = null;

			_TileBarRoot?.HideDropDownWindow();

            // The breadcrumb is updated only when a button started the change.
            if (btn != null)
                UpdateBreadcrumb(btn);

            UpdateViewUI();
        }

        /// <summary>
        /// Any file change reported by the hosted view refreshes the view's UI.
        /// </summary>
        private void View_FileChanged(object sender, EventArgs args)
        {
            UpdateViewUI();
        }

    } // class MainForm
} // namespace SolutionBuilder
