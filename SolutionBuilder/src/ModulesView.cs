/*
 * Shows the solution's modules in a grid and offers the module commands on them: add, remove,
 * rename, duplicate, export, channel assignment, module configuration and update. Filling the list
 * sends one file-info request per module with a source to Solution.Modules.ModuleMgr. The
 * manager's OnFileInfo callback repaints the matching rows, and the repaint reads the status again
 * through GetModuleState to choose the icon beside the name. Each long-running command runs its
 * Module call on a worker thread behind a modal dialog and reads the results from captured locals
 * once the dialog closes. A successful change then asks the main form to reload the solution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using SolutionData;
using SolutionEditors;
using Console.Shared;
using DevExpress.XtraEditors;
using Module = SolutionData.Module;

namespace SolutionBuilder
{
	/// <summary>
	/// Grid view over Solution.Modules, optionally narrowed to one class group, with tooltips and
	/// status icons fed by the module manager.
	/// </summary>
	class ModulesView : FlatView
	{
		/// <summary>
		/// Class group this view shows; an empty group means the list is not filtered.
		/// </summary>
		string _ClassGroup = "";
		BarButtonItem btnExport;
		BarButtonItem btnChanAssignDlg;
		BarButtonItem btnModuleConfigDlg;
		BarButtonItem btnUpdate;
		/// <summary>
		/// Reused for every tooltip hover; only its Object changes, set to the module under the
		/// mouse.
		/// </summary>
		ToolTipControlInfo _ToolTipControlInfo = new ToolTipControlInfo();

		/// <summary>
		/// The base receives true for its last argument only when a class group is given, the same
		/// condition later passed to FillList.
		/// </summary>
		public ModulesView(string ClassGroup) : base(Solution.Modules, typeof(SolutionEditors.ModuleEditor), true, false, false, false, !String.IsNullOrEmpty(ClassGroup)) {
			_ClassGroup = ClassGroup;

			// Flat view enables cut, copy, paste, undo, and redo but this should be handled by the editors.
			// Therefore, hide them.
			btnCut.Visibility = BarItemVisibility.Never;
			// These buttons stay hidden in every state; EnableMenuItems never shows them again.
			btnCopy.Visibility = BarItemVisibility.Never;
			btnPaste.Visibility = BarItemVisibility.Never;
			btnUndo.Visibility = BarItemVisibility.Never;
			btnRedo.Visibility = BarItemVisibility.Never;

			// Module specific commands
			btnExport = AddButton(Resources.EXPORT, "Export");
			if (Solution.ModuleRevisionControl) {
				btnUpdate = AddButton(Resources.UPDATE, "Update");
			}
			btnChanAssignDlg = AddButton(Resources.CHANNEL_ASSIGNMENT, "ChanAssignDlg");
			btnModuleConfigDlg = AddButton(Resources.MODULE_CONFIGURATION, "ModuleConfigDlg");

			// Filtering is requested only for a non-empty group, so FilterItem's group comparison
			// applies only then.
			FillList(!String.IsNullOrEmpty(ClassGroup));

			// the "Other" category does not allow modules to be added, renamed or duplicated
			BarItemVisibility vis = ((String.Compare("Other", ClassGroup, true) == 0) ? BarItemVisibility.Never : BarItemVisibility.Always);
			// The comparison ignores case, so "other" or "OTHER" also hides Add, Rename and
			// Duplicate; Remove is not affected.
			btnAdd.Visibility = vis;
			btnRename.Visibility = vis;
			btnDuplicate.Visibility = vis;

			// enable multi-selection to support multiple removes at once
			if (gridView1 != null) {
				// Row multi-selection lets EnableMenuItems detect more than one selected row and
				// lets Remove act on all of them.
				gridView1.OptionsSelection.MultiSelect = true;
				gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;
			}
		}

		/// <summary>
		/// Pairs the current module with its display name; any item that is not a Module yields
		/// null.
		/// </summary>
		protected override KeyValuePair<object, string>? OnGetFileID() {
			Module mod = Item as Module;
			if (mod == null) return null;
			return new KeyValuePair<object, string>(mod, mod.DisplayName);
		}

		/// <summary>
		/// Selects the given module only if it is in the grid's current data source, so a module
		/// outside this group's list leaves the selection unchanged.
		/// </summary>
		protected override void OnSetFileID(KeyValuePair<object, string>? Pair) {
			if (!Pair.HasValue) return;
			Module mod = Pair.Value.Key as Module;
			if (!ModuleList.Contains(mod)) return;
			Item = mod;
		}

		/// <summary>
		/// Returns true for non-module items and for modules whose ClassGroup differs from this
		/// view's group (ignoring case). A module is loaded on first test so that its ClassGroup is
		/// filled in before the comparison.
		/// </summary>
		protected override bool FilterItem(SolutionItem si) {
			Module mod = si as Module;
			if (mod == null) return true;
			if (!mod.IsLoaded) mod.Load(null);
			return (String.Compare(_ClassGroup, mod.ClassGroup, true) != 0);
		}

		/// <summary>
		/// Null when the grid has no data source or the source is not a sequence of solution items;
		/// FillList checks for that before using it.
		/// </summary>
		IEnumerable<SolutionItem> ModuleList {
			get { return gridView1.DataSource as IEnumerable<SolutionItem>; }
		}

		/// <summary>
		/// The tooltip, drawing and callback hookups below happen only when both a list and a
		/// module manager exist, so a solution without a manager gets a plain grid.
		/// </summary>
		protected override void FillList(bool Filter) {
			base.FillList(Filter);

			if (ModuleList != null && Solution.Modules.ModuleMgr != null) {
				// Hover over tool tip
				ToolTipController toolTipController = new ToolTipController();
				toolTipController.Active = true;
				toolTipController.ToolTipType = ToolTipType.SuperTip;
				toolTipController.GetActiveObjectInfo += ToolTip_GetActiveObjectInfo;
				toolTipController.BeforeShow += ToolTip_BeforeShow;
				gridControl1.ToolTipController = toolTipController;

				// status image
				gridView1.CustomDrawCell += GridView1_CustomDrawCell;

				// Update on selected focus change(s)
				gridView1.FocusedRowChanged += GridView1_FocusedRowChanged;

				// Listen for callbacks on file info calls so that this list can be updated asynchronously
				Solution.Modules.ModuleMgr.OnFileInfo += ModuleMgr_OnFileInfo;

				// disable the handler when this form closes
				HandleDestroyed += (sender, e) => {
					// The manager can be gone by the time the handle is destroyed, so it is
					// checked again before the handler is removed.
					if (Solution.Modules.ModuleMgr != null) {
						Solution.Modules.ModuleMgr.OnFileInfo -= ModuleMgr_OnFileInfo;
					}
				};

				// read a list of the modules
				foreach (Module mod in ModuleList) {
					// Modules with an empty Source are skipped, because every status lookup is
					// keyed by Source.
					if (!String.IsNullOrEmpty(mod.Source)) Solution.Modules.ModuleMgr.AddRequest(IntPtr.Zero, mod.Source);
				}
			}
		}

		/// <summary>
		/// Hides the tooltip unless the manager reports a non-empty Id for the hovered module's
		/// source. The Id is then shown as the holder of the lock in the LOCKED_BY text.
		/// </summary>
		private void ToolTip_BeforeShow(object sender, ToolTipControllerShowEventArgs e) {
			e.Show = false;
			e.ToolTipType = ToolTipType.SuperTip;

			Module mod = e.SelectedObject as Module;
			if (mod != null) {
				if (!String.IsNullOrEmpty(mod.Source)) {
					string Id = "", Revision = "";
					Solution.Modules.ModuleMgr.GetInfo(mod.Source, out Id, out Revision);
					if (!String.IsNullOrEmpty(Id)) {
						e.Show = true;
						e.ToolTip = String.Format(Resources.LOCKED_BY, mod.DisplayName, Id);
					}
				}
			}
		}

		/// <summary>
		/// Hit-tests the mouse position; only data rows (handle 0 or above) whose module has a
		/// source get tooltip info, and every other position leaves e.Info unset.
		/// </summary>
		private void ToolTip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e) {
			DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = gridView1.CalcHitInfo(e.ControlMousePosition);

			if (info.InRowCell && info.RowHandle >= 0) {
				Module mod = gridView1.GetRow(info.RowHandle) as Module;
				if (mod != null && !String.IsNullOrEmpty(mod.Source)) {
					// Recreated only if it was cleared, so a single instance serves all hovers.
					if (_ToolTipControlInfo == null) _ToolTipControlInfo = new ToolTipControlInfo();
					_ToolTipControlInfo.Object = mod;
					e.Info = _ToolTipControlInfo;
				}
			}
		}

		/// <summary>
		/// Asks again for file info each time focus moves to a module with a source, so the focused
		/// row's status is refreshed and the row repaints when the callback arrives.
		/// </summary>
		private void GridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
			Module mod = gridView1.GetRow(e.FocusedRowHandle) as Module;
			if (mod != null && !String.IsNullOrEmpty(mod.Source)) {
				Solution.Modules.ModuleMgr.AddRequest(IntPtr.Zero, mod.Source);
			}
		}

		/// <summary>
		/// Status that picks the name-column icon and decides whether Update is enabled; None draws
		/// no icon.
		/// </summary>
		private enum ModuleState {
			None,
			Unknown,
			Current,
			Modified,
			Locked
		};

		/// <summary>
		/// Maps each state to its resource image; None falls through every branch and returns null,
		/// so no icon is drawn.
		/// </summary>
		private Image GetModuleImage(Module mod) {
			Image img = null;
			ModuleState state = GetModuleState(mod);

			if (ModuleState.Modified == state) {
				img = Resources.Modified;  
			}
			else if (ModuleState.Locked == state) {
				img = Resources.Locked;
			}
			else if (ModuleState.Unknown == state) {
				img = Resources.Unknown;
			}
			else if (ModuleState.Current == state) {
				img = Resources.Current;
			}

			return img;
		}

		/// <summary>
		/// Asks the manager for the Id and revision of the module's source. A failed lookup gives
		/// Unknown. When both revisions are non-empty they are compared ignoring case: "12" against
		/// "12" gives Current, "13" against "12" gives Modified. A lock is reported only when no
		/// revision comparison was possible and the Id is non-empty. A null module, empty Source or
		/// missing manager gives None.
		/// </summary>
		private ModuleState GetModuleState(Module mod) {
			ModuleState state = ModuleState.None;

			// The manager is null-checked here because this runs while painting and while the menu
			// is enabled.
			if (mod != null && !String.IsNullOrEmpty(mod.Source) && Solution.Modules.ModuleMgr != null) {
				string Id = "", Revision = "";
				if (!Solution.Modules.ModuleMgr.GetInfo(mod.Source, out Id, out Revision)) {
					state = ModuleState.Unknown;
				}
				else if (!String.IsNullOrEmpty(Revision) && !String.IsNullOrEmpty(mod.Revision)) {
					// The comparison ignores case.
					if (String.Compare(Revision, mod.Revision, true) == 0) state = ModuleState.Current;
					else state = ModuleState.Modified;
				}
				else if (!String.IsNullOrEmpty(Id)) {
					// Reached only when one of the revisions is empty.
					state = ModuleState.Locked;
				}
			}

			return state;
		}

		private void GridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) {
			// change the module's name to include an status image
			//
			if (e.Column == colName) {
				// Only the name column is drawn by hand; other columns keep the grid's default
				// drawing.
				Rectangle bounds = e.Bounds;
				// The background is painted first so the icon and text lie on the row's normal
				// appearance.
				e.Appearance.DrawBackground(e.Cache, bounds);

				if (e.RowHandle >= 0) {
					Module mod = gridView1.GetRow(e.RowHandle) as Module;
					Image img = GetModuleImage(mod);

					if (img != null) {
						// Centers the icon vertically: a 20-pixel cell with a 16-pixel image gives
						// yPos = Top + 2.
						int yPos = e.Bounds.Top + (e.Bounds.Height - img.Height) / 2;
						e.Cache.DrawImage(img, e.Bounds.Left, yPos);
					}
				}
				// The text moves 20 pixels right even when no icon is drawn, so names stay aligned
				// in all rows.
				bounds.Offset(20, 0);

				StringFormat sf = new StringFormat() {
					FormatFlags = StringFormatFlags.NoWrap,
					Trimming = StringTrimming.EllipsisCharacter
				};
				// No wrapping and ellipsis trimming keep a long name on one line, cut off with
				// "…".
				e.Appearance.DrawString(e.Cache, e.DisplayText, bounds, sf);

				// Handled stops the grid from drawing the cell again over the custom output.
				e.Handled = true;
			}
		}

		/// <summary>
		/// The manager may call this from another thread, so the call is re-posted to the UI thread
		/// with the same arguments before the grid is touched.
		/// </summary>
		private void ModuleMgr_OnFileInfo(IntPtr lParam, string Id) {
			if (InvokeRequired) {
				BeginInvoke(new Action<IntPtr, string>(ModuleMgr_OnFileInfo), lParam, Id);
			}
			else {
				// Update any matching IDs in the grid
				//
				foreach (Module mod in ModuleList) {
					// The Id from the callback is matched against each module's Source ignoring
					// case, and more than one row can match.
					if (String.Compare(mod.Source, Id, true) == 0) {
						// Invalidating the row repaints it through GridView1_CustomDrawCell, which
						// reads the new status.
						int rowHandle = gridView1.FindRow(mod);
						if (rowHandle >= 0) {
							gridView1.InvalidateRow(rowHandle);
						}
					}
				}
			}
		}

		/// <summary>
		/// Posted with BeginInvoke so the reload runs after the current handler or dialog returns.
		/// It assumes the first open form is the MainForm and asks it to select the solution
		/// directory again.
		/// </summary>
		public void Reload() {
			BeginInvoke(new Action(() => {
				// Reload the total solution item
				(Application.OpenForms[0] as MainForm).SelectSupport(Solution.Dir, true);
			}));
		}
		#region Commands

		/// <summary>
		/// Applied after the base has set its own states. When modules cannot be changed, every
		/// command button is disabled and nothing else runs.
		/// </summary>
		protected override void EnableMenuItems(bool DisableAll = false) {
			base.EnableMenuItems(DisableAll);

			bool CanChange = Module.CanChange(false);
			if (!CanChange) {
				if (btnAdd != null) btnAdd.Enabled = false;
				if (btnRemove != null) btnRemove.Enabled = false;
				if (btnRename != null) btnRename.Enabled = false;
				if (btnDuplicate != null) btnDuplicate.Enabled = false;
				if (btnExport != null) btnExport.Enabled = false;
				if (btnChanAssignDlg != null) btnChanAssignDlg.Enabled = false;
				if (btnModuleConfigDlg != null) btnModuleConfigDlg.Enabled = false;
				if (btnUpdate != null) btnUpdate.Enabled = false;
				return;
			}

			// disable everything other than remove when multiple are selected
			int[] RowIds = gridView1?.GetSelectedRows();
			// With two or more rows selected, every item in the popup menu except Remove is
			// disabled, and Remove is forced enabled and visible even where the base or the
			// constructor hid it.
			if (RowIds != null && RowIds.Length > 1) {
				foreach (BarItemLink link in popupMenu1.ItemLinks) {
					if (link.Item == btnRemove) {
						// re-enable remove here, just in case
						link.Item.Enabled = true;
						link.Item.Visibility = BarItemVisibility.Always;
					}
					else {
						link.Item.Enabled = false;
					}
				}
				return;
			}

			// In single selection Add is always enabled, and the item-bound commands follow
			// whether an item is under the context.
			bool onItem = OnItem;
			if (btnAdd != null) btnAdd.Enabled = true;
			if (btnExport != null) btnExport.Enabled = onItem;
			if (btnChanAssignDlg != null) btnChanAssignDlg.Enabled = onItem;
			if (btnModuleConfigDlg != null) btnModuleConfigDlg.Enabled = onItem;

			if (btnUpdate != null) {
				bool enable = false;

				// Update is enabled only for a module in the Modified state, that is, one whose
				// source revision differs from the module's revision.
				if (onItem && CanChange) {
					Module mod = ContextSolutionItem as Module;
					if (mod != null) {
						ModuleState state = GetModuleState(mod);
						enable = (ModuleState.Modified == state);
					}
				}
				btnUpdate.Enabled = enable;
			}
		}

		/// <summary>
		/// Command names match the ids given to AddButton and the base buttons, ignoring case.
		/// </summary>
		protected override bool HandleCommand(string Command) {
			if      (String.Compare(Command, "Add", true) == 0) Add();
			else if (String.Compare(Command, "Remove", true) == 0) Remove();
			else if (String.Compare(Command, "Rename", true) == 0) Rename();
			else if (String.Compare(Command, "Duplicate", true) == 0) Duplicate();
			else if (String.Compare(Command, "Export", true) == 0) Export();
			else if (String.Compare(Command, "ChanAssignDlg", true) == 0) ChanAssignDlg();
			else if (String.Compare(Command, "ModuleConfigDlg", true) == 0) ModuleConfigDlg();
			else if (String.Compare(Command, "Update", true) == 0) ModuleUpdate();
			else return false;
			// Unknown commands return false so the caller can handle them elsewhere.
			return true;
		}
		#endregion
		#region Module commands

		/// <summary>
		/// Runs the source check, the remove and the re-add on the worker thread. The outcome is
		/// read from CheckSourceRet and Result after the modal dialog returns.
		/// </summary>
		private void ModuleUpdate() {
			Module mod = ContextSolutionItem as Module;
			if (mod == null) return;

			// this can take a couple seconds, so disable the UI while this is working
			ModuleMgr.CheckSourceResult CheckSourceRet = ModuleMgr.CheckSourceResult.Success;
			bool Result = false;
			// If the check fails, Result stays false. If Remove fails, Add is never tried, so a
			// failed update can still leave the module removed.
			ThreadWorkerDlg dlg = new ThreadWorkerDlg(new Thread(() => {
				CheckSourceRet = Solution.Modules.ModuleMgr.CheckSource(mod.Source);
				if (ModuleMgr.CheckSourceResult.Success != CheckSourceRet) return;

				// Does this module already exist? if so, remove the module first
				Result = Module.Remove(mod.prefix, false);

				// add the module again, but always from the manage lab files folder
				if (Result) {
					// The relative path is ManageLabFiles joined with the module's Source.
					string Path = System.IO.Path.Combine("ManageLabFiles", mod.Source);
					Result = Module.Add(Path, mod.prefix, mod.ModuleName, false);
				}
			}));
			dlg.Text = Resources.UPDATE_MODULE;
			dlg.Caption = String.Format(Resources.UPDATE_MODULE_DESC, mod.DisplayName);
			// NoServer and NoSource each get their own message. Any other failed check leaves
			// Result false and ends in the generic failure message.
			dlg.ShowDialog();

			// Report Errors
			if (ModuleMgr.CheckSourceResult.NoServer == CheckSourceRet) {
				Solution.MsgBox(Resources.UPDATE_MODULE_NO_SERVER);
				return;
			}
			if (ModuleMgr.CheckSourceResult.NoSource == CheckSourceRet) {
				Solution.MsgBox(Resources.UPDATE_MODULE_NO_SOURCE);
				return;
			}
			// Reload runs only on success.
			if (Result) {
				Solution.MsgBox(String.Format(Resources.UPDATE_MODULE_SUCCESS, mod.DisplayName));
				Reload();
			}
			else {
				Solution.MsgBox("Failed to update: " + mod.DisplayName);
			}
		}

		/// <summary>
		/// Needs a development license and permission to change modules. The selection dialog can
		/// return several modules as semicolon-separated lists in four buffers.
		/// </summary>
		private void Add() {
			if (!SolutionBuilderLock.AllowDevelopmentFeatures) {
				XtraMessageBox.Show(Resources.NOT_DEVELOPMENT_LICENSE);
				return;
			}
			// Passing true presumably lets CanChange report the refusal itself, since the method
			// just returns here.
			if (!Module.CanChange(true)) return;

			// Buffers for dialog outputs (multi-line)
			var namesSB = new StringBuilder(256);
			var typesSB = new StringBuilder(256);
			var pathsSB = new StringBuilder(1024);
			var prefixesSB = new StringBuilder(256);

			// Each buffer's capacity is passed as its size. A non-zero return means the selection
			// was cancelled or failed, and nothing is added.
			int ret = Module.SelectNewModule(Solution.Dir,
				Resources.SOLUTIONBUILDER,
				namesSB, namesSB.Capacity,
				typesSB, typesSB.Capacity,
				pathsSB, pathsSB.Capacity,
				prefixesSB, prefixesSB.Capacity);

			if (ret != 0) return;

			// Split semicolon-delimited lists into per-item entries
			Func<string, List<string>> splitSemis = (s) => {
				// Splits on ';', trims each part and drops empty parts: " a ; ;b" gives ["a",
				// "b"]. Blank input gives an empty list.
				if (string.IsNullOrWhiteSpace(s)) return new List<string>();
				return s
					.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
					.Select(x => x.Trim())
					.Where(x => !string.IsNullOrEmpty(x))
					.ToList();
			};

			var names = splitSemis(namesSB.ToString());
			var types = splitSemis(typesSB.ToString());
			var paths = splitSemis(pathsSB.ToString());
			var prefixes = splitSemis(prefixesSB.ToString());

			// Fallbacks:
			// 1) if SelectNewModule returned a single non-empty value but delimiters are missing,
			//    keep it as a single item.
			if (names.Count == 0 && !string.IsNullOrEmpty(namesSB.ToString())) names.Add(namesSB.ToString());
			// When splitting leaves no entries from non-empty text, the whole raw text becomes a
			// single entry.
			if (types.Count == 0 && !string.IsNullOrEmpty(typesSB.ToString())) types.Add(typesSB.ToString());
			if (paths.Count == 0 && !string.IsNullOrEmpty(pathsSB.ToString())) paths.Add(pathsSB.ToString());
			if (prefixes.Count == 0 && !string.IsNullOrEmpty(prefixesSB.ToString())) prefixes.Add(prefixesSB.ToString());

			// If users intend multiple entries, all non-empty lists must line up
			int counts = new[] { names.Count, types.Count, paths.Count, prefixes.Count }
				.Where(c => c > 0)
				.Distinct()
				.Count();

			// Counts the distinct sizes among the non-empty lists. For 2 names, 1 type, 2 paths
			// and 2 prefixes the sizes are {2, 1}, so the count is 2 and the add is refused. Empty
			// lists are ignored here.
			if (counts > 1) {
				MsgBox.Show("The number of items for Name, Type, Path, and Prefix must match when using semicolons.");
				return;
			}

			// Loop bounds come from names. If names is empty nothing is added; the path and prefix
			// lists must hold one entry per name.
			int total = names.Count;
			// Names set the number of modules. Paths and prefixes must match that number exactly;
			// types are checked only by the distinct-size test above.
			if (total <= 0) return;
			if (paths.Count != total || prefixes.Count != total) {
				MsgBox.Show("The number of items for Name, Type, Path, and Prefix must match when using semicolons.");
				return;
			}

			// Every prefix is validated before any module is added, so one bad prefix stops the
			// whole batch.
			for (int i = 0; i < total; i++) {
				string pfx = prefixes[i];
				if (!Module.ValidatePrefix(pfx, string.Empty, null)) {
					return; // Validate already showed errors
				}
			}

			// Filled on the worker thread and read only after the progress dialog's ShowDialog has
			// returned.
			var added = new List<string>();
			var failed = new List<string>();

			// Queued progress dialog
			AddModulesProgressDlg prog = new AddModulesProgressDlg(total);

			// Adds modules one at a time in list order, reporting progress before each one.
			Thread worker = new Thread(() => {
				try {
					for (int i = 0; i < total; i++) {
						string moduleName = names[i];
						string path = paths[i];
						string prefix = prefixes[i];

						// The 1-based index drives the label and the bar.
						prog.Report(i + 1, total, moduleName);

						if (Module.Add(path, prefix, moduleName)) {
							added.Add(prefix);

							// If the module has an IO file, prompt the UI thread to open ChanAssign
							if (Module.HasIOFile(prefix)) {
								// Channel assignment is posted to this view's UI thread, because
								// the worker thread must not open dialogs.
								BeginInvoke(new Action<string>((pfx) => {
									Module.ChanAssignDlg(pfx, "ChanAssignDlg");
								}), prefix);
							}
						}
						else {
							failed.Add(prefix);
						}
					}
				}
				finally {
					// In finally, so the progress dialog closes and ShowDialog returns even if an
					// add throws.
					prog.SafeClose();
				}
			});

			// A background thread does not keep the process alive on exit.
			worker.IsBackground = true;
			// Starting on Shown makes sure the dialog's handle exists before Report and SafeClose
			// use InvokeRequired and BeginInvoke.
			prog.Shown += (s, e) => worker.Start();

			prog.ShowDialog();

			// Report results at the end of the queue
			if (added.Count > 0) {
				// Successes and failures are reported separately; the list reloads only if at
				// least one module was added.
				Solution.MsgBox("Successfully added: " + string.Join(", ", added));
				Reload();
			}

			if (failed.Count > 0) {
				Solution.MsgBox("Failed to add: " + string.Join(", ", failed));
			}
		}

		/// <summary>
		/// Removes every selected item that is a Module, each by its prefix, on a worker thread.
		/// Failures are skipped without a message.
		/// </summary>
		private void Remove() {
			if (!Module.CanChange(true)) return;

			IList<object> objs = GetSelectedObjects();
			List<Module> mods = new List<Module>();
			foreach (object obj in objs) {
				Module mod = obj as Module;
				if (mod != null) mods.Add(mod);
			}
			// Selections holding no modules do nothing.
			if (mods.Count == 0) return;

			bool anyRemoved = false;
			List<string> removedPrefixes = new List<string>();

			ThreadWorkerDlg dlg = new ThreadWorkerDlg(new Thread(() => {
				foreach (Module mod in mods) {
					string pfx = mod.prefix;
					if (Module.Remove(pfx, false)) {
						anyRemoved = true;
						removedPrefixes.Add(pfx);
					}
				}
			}));

			dlg.Text = Resources.REMOVE_MODULE;
			// The caption names the prefix for one module and the count for several, for example
			// "3 " followed by the MODULES text.
			string label = (mods.Count == 1) ? mods[0].prefix : String.Format("{0} {1}", mods.Count, Resources.MODULES);
			dlg.Caption = String.Format(Resources.REMOVE_MODULE_PROGRESS, label);
			dlg.ShowDialog();

			// The message lists only the prefixes that were actually removed.
			if (anyRemoved) {
				Solution.MsgBox(String.Format(Resources.REMOVE_MODULE_SUCCESS, String.Join(", ", removedPrefixes)));
				Reload();
			}
		}

		private void Rename() {
			if (!Module.CanChange(true)) return;

			Module mod = ContextSolutionItem as Module;
			// The new name is checked in Validate_NewName while the dialog closes, so an invalid
			// name keeps the dialog open.
			DlgText renameDlg = new DlgText(Resources.RENAME_MODULE, Resources.RENAME_MODULE_DESC, "");
			// Tag carries the module being renamed so the duplicate check can skip it.
			renameDlg.Tag = mod; // Used to validate that this item has a unique name
			renameDlg.FormClosing += Validate_NewName;
			if (DialogResult.OK != renameDlg.ShowDialog()) return;

			// Execute the rename
			string NewName = renameDlg.Value;
			// The rename runs on the worker thread, and its result is read after the progress
			// dialog closes.
			bool Success = false;
			ThreadWorkerDlg dlg = new ThreadWorkerDlg(new Thread(() => {
				Success = mod.Rename(NewName);
			}));
			dlg.Text = Resources.RENAME_MODULE;
			dlg.Caption = String.Format(Resources.RENAME_MODULE_PROGRESS, mod.prefix, NewName);
			dlg.ShowDialog();

			// The success message shows the prefix and the new name, and the list is reloaded.
			if (Success) {
				Solution.MsgBox(String.Format(Resources.RENAME_MODULE_SUCCESS, mod.prefix, NewName));
				Reload();
			}
		}

		/// <summary>
		/// Checks run only when the dialog is closing with OK, so Cancel always closes it.
		/// </summary>
		private void Validate_NewName(object sender, FormClosingEventArgs e) {
			DlgText Dlg = sender as DlgText;
			Module ModToRename = Dlg.Tag as Module;
			if (DialogResult.OK != Dlg.DialogResult) return;

			// Validation uses the trimmed text.
			string Value = Dlg.Value.Trim();
			if (!Module.ValidateName(Value)) {
				e.Cancel = true;
				return;
			}

			foreach (Module mod in Solution.Modules.List) {
				// A name already used by another module, ignoring case, shows an error and cancels
				// the close.
				if (mod != ModToRename && String.Compare(mod.ModuleName, Value, true) == 0) {
					Solution.MsgBox(String.Format(Resources.ERR_MODULE_NAME_EXISTS, mod.ModuleName));
					e.Cancel = true;
					return;
				}
			}
		}

		/// <summary>
		/// Copies the context module under a new id and name chosen in DlgCopyModule. Module.Copy
		/// fills Errors when it fails.
		/// </summary>
		private void Duplicate() {
			if (!Module.CanChange(true)) return;

			Module SrcMod = ContextSolutionItem as Module;
			if (SrcMod == null) return;
			string SrcId = SrcMod.prefix;

			DlgCopyModule dlg = new DlgCopyModule(SrcId);
			if (DialogResult.OK != dlg.ShowDialog()) return;

			List<string> Errors = new List<string>();
			bool Success = false;
			ThreadWorkerDlg threadDlg = new ThreadWorkerDlg(new Thread(() => {
				// The dialog's NewName and Id are read on the worker thread after the dialog has
				// closed with OK.
				Success = Module.Copy(SrcId, dlg.NewName, dlg.Id, Errors);
			}));
			threadDlg.Text = Resources.COPY_MODULE;
			threadDlg.Caption = String.Format(Resources.COPY_MODULE_PROGRESS, SrcId, dlg.Id, dlg.NewName);
			threadDlg.ShowDialog();

			// After a successful copy, channel assignment opens only when the new module has an IO
			// file, and the list is then reloaded.
			if (Success) {
				Solution.MsgBox(String.Format(Resources.COPY_MODULE_SUCCESS, SrcId, dlg.Id, dlg.NewName));

				// Some modules have IO files, run channel assignment so the entries can be mapped to the new IO file
				if (Module.HasIOFile(dlg.Id)) {
					Module.ChanAssignDlg(dlg.Id, "ChanAssignDlg");
				}

				Reload(); // Scan for new files
			}
			else {
				// On failure the collected error strings are shown in a list dialog.
				DlgList par = new DlgList();
				par.Title = Resources.COPY_MODULE;
				par.Caption = String.Format(Resources.COPY_MODULE_FAILED);
				par.DataSource = Errors;
				par.ShowDialog();
			}
		}

		/// <summary>
		/// Needs a development license, and exports the context module with the paths, name and
		/// comment from DlgExportModule.
		/// </summary>
		private void Export() {
			if (!SolutionBuilderLock.AllowDevelopmentFeatures) {
				XtraMessageBox.Show(Resources.NOT_DEVELOPMENT_LICENSE);
				return;
			}

			Module ModToExport = ContextSolutionItem as Module;
			if (ModToExport == null) return;
			// The prefix is read before the dialog runs so that the thread and the messages use
			// that value.
			string Prefix = ModToExport.prefix; // Remember the prefix before closing the dialog

			DlgExportModule dlg = new DlgExportModule();
			dlg.Init(ModToExport);
			DialogResult ret = dlg.ShowDialog();
			if (DialogResult.OK != ret) return;

			List<string> Errors = new List<string>();
			bool Success = false;
			ThreadWorkerDlg threadDlg = new ThreadWorkerDlg(new Thread(() => {
				// Export runs on the worker thread, and its errors are collected for the failure
				// list.
				Success = Module.Export(Prefix, dlg.SrcPath, dlg.iCentral, dlg.DstPath, dlg.NewName, dlg.Comment, Errors);
			}));
			threadDlg.Text = Resources.EXPORT_MODULE;
			threadDlg.Caption = String.Format(Resources.EXPORT_MODULE_PROGRESS, Prefix, dlg.DstPath);
			threadDlg.ShowDialog();

			if (Success) {
				// reload dirty modules that may have just been updated
				ModToExport.IsLoaded = false;
				// With IsLoaded cleared, Load reads the module again instead of keeping its loaded
				// data.
				ModToExport.Load(null);
				if (!String.IsNullOrEmpty(ModToExport.Source) && Solution.Modules.ModuleMgr != null) {
					// A new file-info request makes the row's status icon refresh when the manager
					// calls back.
					Solution.Modules.ModuleMgr.AddRequest(IntPtr.Zero, ModToExport.Source);
				}

				Solution.MsgBox(String.Format(Resources.EXPORT_MODULE_SUCCESS, Prefix, dlg.DstPath));
			}
			else {
				DlgList par = new DlgList();
				par.Title = Resources.EXPORT_MODULE;
				par.Caption = String.Format(Resources.EXPORT_MODULE_FAILED);
				par.DataSource = Errors;
				par.ShowDialog();
			}
		}

		/// <summary>
		/// Reloads only when the channel assignment dialog returns true.
		/// </summary>
		private void ChanAssignDlg() {
			Module ModToAssign = ContextSolutionItem as Module;
			if (ModToAssign == null) return;

			if (Module.ChanAssignDlg(ModToAssign.prefix, "ChanAssignDlg")) {
				Reload(); // some binaries may have been recompiled
			}
		}

		/// <summary>
		/// Opens module configuration for the context module; the list is not reloaded afterwards.
		/// </summary>
		private void ModuleConfigDlg() {
			Module ModToConfigure = ContextSolutionItem as Module;
			if (ModToConfigure == null) return;
			Module.ModuleConfigDlg(ModToConfigure.prefix);
		}
		#endregion

		/// <summary>
		/// Modal progress form for Add. With no control box the user cannot close it, so it closes
		/// only through SafeClose.
		/// </summary>
		private sealed class AddModulesProgressDlg : XtraForm
		{
			private readonly LabelControl _lblProgress;
			private readonly LabelControl _lblModule;
			private readonly ProgressBarControl _progress;

			public AddModulesProgressDlg(int total)
			{
				Text = Resources.ADD_MODULE;
				FormBorderStyle = FormBorderStyle.FixedDialog;
				StartPosition = FormStartPosition.CenterParent;

				// Hiding the control box removes the close button, so the worker's finally block
				// is the path that ends the dialog.
				ControlBox = false;
				MinimizeBox = false;
				MaximizeBox = false;

				Width = 520;
				Height = 150;

				_lblProgress = new LabelControl
				{
					Dock = DockStyle.Top,
					Padding = new Padding(10, 10, 10, 2),
					AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical
				};

				_lblModule = new LabelControl
				{
					Dock = DockStyle.Top,
					Padding = new Padding(10, 2, 10, 8),
					AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical
				};

				_progress = new ProgressBarControl
				{
					Dock = DockStyle.Top,
					Height = 24
				};

				_progress.Properties.Minimum = 0;
				// The bar runs from 0 to total in steps of 1, so after reporting module k of total
				// it sits at k.
				_progress.Properties.Maximum = total;
				_progress.Properties.Step = 1;
				_progress.Position = 0;

				var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
				// Top-docked controls stack from the last one added, so adding them in reverse
				// puts the progress label first, then the module label, then the bar.
				panel.Controls.Add(_progress);
				panel.Controls.Add(_lblModule);
				panel.Controls.Add(_lblProgress);
				Controls.Add(panel);
			}

			/// <summary>
			/// Can be called from the worker thread; off the UI thread the call is re-posted with
			/// the same arguments.
			/// </summary>
			public void Report(int indexOneBased, int total, string moduleName)
			{
				if (InvokeRequired)
				{
					BeginInvoke(new Action<int, int, string>(Report), indexOneBased, total, moduleName);
					return;
				}

				// Shows the queue position (for example 2 and 5) and the name of the module being
				// added.
				_lblProgress.Text = string.Format(Resources.ADD_MODULE_QUEUE_PROGRESS, indexOneBased, total);
				_lblModule.Text = string.Format(Resources.ADD_MODULE_ADDING, moduleName);

				// Set the position, then step
				_progress.Position = indexOneBased - 1;
				// The position is set to index − 1 and then stepped by 1, so the third of five
				// modules leaves the bar at 3.
				_progress.PerformStep();

				// Ensure the bar updates immediately
				_progress.Update();
			}

			/// <summary>
			/// Called from the worker's finally block. Off the UI thread the call is re-posted
			/// before the form is closed.
			/// </summary>
			public void SafeClose()
			{
				if (InvokeRequired)
				{
					BeginInvoke(new Action(SafeClose));
					return;
				}

				// Setting DialogResult and closing ends the ShowDialog call in Add, which then
				// reports the results.
				DialogResult = DialogResult.OK;
				Close();
			}
		}


	}
}
