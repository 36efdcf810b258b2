/*
 * Connects the solution's collections to editor tiles and keeps the main window's navigation,
 * dirty tracking and save flow in step with them. When a solution opens, Solution_Opened registers
 * one editor per collection, device class or module class through AddEditor. It also subscribes to
 * each collection's undo changes and hooks the reset event once, so those subscriptions can be
 * removed later. ShowEditor maps a search hit, item or collection back to its registered editor
 * and tile, and switches the view only when the current editor cannot show the item. Closing the
 * form runs SaveModified, which may prompt, save, run after-save actions and relaunch a launcher,
 * while a timer keeps a license flag refreshed at most once a minute.
 */
using Console.Shared;
using DevExpress.Utils.Extensions;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.WindowsUI;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using SolutionData;
using SolutionEditors;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SolutionBuilder
{
	public partial class MainForm : Form, ICmdHandler, SolutionData.ISolutionBuilder
	{
		/// <summary>
		/// Returns the cached license flag and refreshes it through SecurityKey only when at least
		/// 60000 ms have passed since the last refresh, so frequent timer ticks don't query the key
		/// each time. While unlicensed, LicenseErrorDlgPumpMessages is called on every call,
		/// including calls between refreshes.
		/// </summary>
		private bool CheckLicense()
		{
			bool result;
			// The absolute difference means a clock moved back by a minute or more also forces a
			// refresh. For example, 59500 ms since the last refresh reuses the cached flag, and
			// 60000 ms or more refreshes it.
			if (Math.Abs((DateTime.Now - MainForm._LastUpdateLicense).TotalMilliseconds) >= 60000.0)
			{
				// The product and feature IDs are passed by ref, so the call may update these
				// static fields, which every MainForm instance shares.
				MainForm._Licensed = SecurityKey.calneNixLicensedNonModal(ref MainForm._ProductID, ref MainForm._iFeatureID, this._StartedWithAllowDevelopmentFeatures);
				MainForm._LastUpdateLicense = DateTime.Now;
			}
			if (!MainForm._Licensed)
			{
				SecurityKey.LicenseErrorDlgPumpMessages();
			}
			result = MainForm._Licensed;
			return result;
		}

		
		/// <summary>
		/// Runs the GUI resource check and then the throttled license check; the license result is
		/// not used here.
		/// </summary>
		private void _timerResMon_Tick(object sender, EventArgs e)
		{
			GUIResourceMonitor.CheckStatus(this, null);
			this.CheckLicense();
		}

		public DialogResult HandleMsgBox(string Text, MessageBoxButtons Buttons, MessageBoxIcon Icon, IWin32Window Parent)
		{
			return MsgBox.Show(Text, Buttons, Icon, Parent);
		}

		/// <summary>
		/// Calls from other threads are marshalled with a blocking Invoke, so InvokeHandleCmd
		/// always runs on the thread that owns the form.
		/// </summary>
		public void HandleCmd(string Cmd, object Data)
		{
			if (this.InvokeRequired)
			{
				base.Invoke(new Action<string, object>(this.InvokeHandleCmd), new object[]
				{
					Cmd,
					Data
				});
				return;
			}
			this.InvokeHandleCmd(Cmd, Data);
		}

		/// <summary>
		/// Only "RenameChan" is acted on, matched case-insensitively, and Data is passed to Find as
		/// the channel name. Other commands are ignored, and non-string Data reaches Find as null.
		/// </summary>
		public void InvokeHandleCmd(string Cmd, object Data)
		{
			if (String.Compare(Cmd, "RenameChan", true) == 0)
			{
				string chanName = Data as string;
				this.Find(chanName);
			}
		}

		/// <summary>
		/// Each registration gives an editor ID, the collection it edits, the tile that opens it
		/// (null for none), the click handler and an optional device selector. reopened is true
		/// when editors are already registered from an earlier open.
		/// </summary>
		private void Solution_Opened(object sender, EventArgs e)
		{
			bool reopened = this._Editors.Count > 0;
			this.AddEditor("TestNotes", SolutionData.Solution.TestNotes, this.btnTestNotes, new TileItemClickEventHandler(this.EditTestNotes), null);
			this.AddEditor("Layouts", SolutionData.Solution.Layouts, this.tileBarItemLayouts, new TileItemClickEventHandler(this.EditLayouts), null);
			this.AddEditor("InterVars", SolutionData.Solution.InterVars, this.tileBarItemInterVars, new TileItemClickEventHandler(this.EditInterVars), null);
			this.AddEditor("Schedules", SolutionData.Solution.Schedules, this.tileBarItemSchedules, new TileItemClickEventHandler(this.EditSchedules), null);
			this.AddEditor("Procedures", SolutionData.Solution.VCLScripts, this.tileBarItemVCLScripts, new TileItemClickEventHandler(this.EditVCLScripts), null);
			this.AddEditor("CircuitCalculations", SolutionData.Solution.Calc10Hz, this.tileBarItemCircuitCalculations, new TileItemClickEventHandler(this.EditCircuitCalculations), null);
			this.AddEditor("Toolbars", SolutionData.Solution.Toolbars, this.tileBarItemToolbars, new TileItemClickEventHandler(this.EditToolbars), null);
			this.AddEditor("StepConditions", SolutionData.Solution.StepConditions, this.tileBarItemStepConditions, new TileItemClickEventHandler(this.EditStepConditions), null);
			this.AddEditor("MasterSchedules", SolutionData.Solution.MasterSchedules, this.tileBarItemMasterSchedules, new TileItemClickEventHandler(this.EditMasterSchedules), null);
			this.AddEditor("Parameters", SolutionData.Solution.Parameters, this.btnParameters, new TileItemClickEventHandler(this.EditParameters), null);
			this.AddEditor("BatterySpecimens", SolutionData.Solution.Batteries, this.tileBarItemSpecimens, new TileItemClickEventHandler(this.EditSpecimens), null);
			this.AddEditor("Picklists", SolutionData.Solution.Picklists, this.tileBarItemPicklists, new TileItemClickEventHandler(this.EditPicklists), null);
			this.AddEditor("Circuits", SolutionData.Solution.Circuits, this.tileBarItemCircuits, new TileItemClickEventHandler(this.EditCircuits), null);
			this.AddEditor("BatteryTypes", SolutionData.Solution.BatteryTypes, this.tileBarItemBatteryTypes, new TileItemClickEventHandler(this.EditBatteryTypes), null);
			this.AddEditor("Scripts", SolutionData.Solution.PythonScripts, this.tileBarItemScripts, new TileItemClickEventHandler(this.EditPythonScripts), null);
			this.AddEditor("LogOrderLists", SolutionData.Solution.LogOrderLists, this.tileBarItemLogOrderLists, new TileItemClickEventHandler(this.EditLogOrderLists), null);
			this.AddEditor("LogHeaderForms", SolutionData.Solution.LogHeaderForms, this.tileBarItemLogHeaderForms, new TileItemClickEventHandler(this.EditLogHeaderForms), null);
			this.AddEditor("Reports", SolutionData.Solution.WebReports, this.btnReports, new TileItemClickEventHandler(this.EditReports), null);
			this.AddEditor("LimitGroups", SolutionData.Solution.Limits, this.tileBarItemLimitGroups, new TileItemClickEventHandler(this.EditLimitGroups), null);
			this.AddEditor("DataLogs", SolutionData.Solution.DataLogs, this.tileBarItemDataLogs, new TileItemClickEventHandler(this.EditDataLogs), null);
			this.AddEditor("ControlModes", SolutionData.Solution.ControlModes, this.tileBarItemControlModes, new TileItemClickEventHandler(this.EditControlModes), null);
			this.AddEditor("ControlGroups", SolutionData.Solution.ControlGroups, this.tileBarItemControlGroups, new TileItemClickEventHandler(this.EditControlGroups), null);
			this.AddEditor("PIDSettings", SolutionData.Solution.PIDSettings, this.tileBarItemPIDSettings, new TileItemClickEventHandler(this.EditPIDSettings), null);
			this.AddEditor("ChannelDefinitions", SolutionData.Solution.DBFiles, this.btnChannelDefinitions, new TileItemClickEventHandler(this.EditChannelDefinitions), null);
			this.AddEditor("MapTables", SolutionData.Solution.LookupTables, this.btnLookupTables, new TileItemClickEventHandler(this.EditLookupTables), null);
			this.AddEditor("PlotBuffer", SolutionData.Solution.PlotBuffer, this.tileBarItemPlotBuffer, new TileItemClickEventHandler(this.EditPlotBuffer), null);
			this.AddEditor("DynamicCalc", SolutionData.Solution.DynamicCalculations, this.tileBarItemDynamicCalc, new TileItemClickEventHandler(this.EditDynamicCalc), null);
			this.AddEditor("DataQualityGroups", SolutionData.Solution.DataQualityGroups, this.btnDataQualityGroups, new TileItemClickEventHandler(this.EditDataQualityGroups), null);
			this.AddEditor("Calculations", SolutionData.Solution.Calculations, this.btnCalculations, new TileItemClickEventHandler(this.EditCalculations), null);
			this.AddEditor("PythonCalcs", SolutionData.Solution.PythonCalcs, this.tileBarItemPythonCalcs, new TileItemClickEventHandler(this.EditPythonCalcs), null);
			this.AddEditor("TopBar", SolutionData.Solution.TopBar, this.btnTopBar, new TileItemClickEventHandler(this.EditTopBar), null);
			this.AddEditor("BlackBoxSettings", SolutionData.Solution.BlackBoxSettings, this.tileBarItemBlackBox, new TileItemClickEventHandler(this.EditBlackBoxSettings), null);
			this.AddEditor("Lookup1DTable", SolutionData.Solution.Lookup1DTables, this.tileBarItemLookup1DTable, new TileItemClickEventHandler(this.EditLookup1DTable), null);
			// These device editors share the Devices collection and the EditDevices handler, and
			// only their DeviceSelector class filter tells them apart. ShowEditor uses that filter
			// to route a device to the first editor whose selector matches.
			this.AddEditor("Cameras", SolutionData.Solution.Devices, this.btnCameras, new TileItemClickEventHandler(this.EditDevices), new SolutionData.DeviceSelector
			{
				DeviceClass = "Camera"
			});
			this.AddEditor("Cyclers", SolutionData.Solution.Devices, this.btnCyclers, new TileItemClickEventHandler(this.EditDevices), new SolutionData.DeviceSelector
			{
				DeviceClass = "Cycler"
			});
			this.AddEditor("Chambers", SolutionData.Solution.Devices, this.btnChambers, new TileItemClickEventHandler(this.EditDevices), new SolutionData.DeviceSelector
			{
				DeviceClass = "Chamber"
			});
			this.AddEditor("Chillers", SolutionData.Solution.Devices, this.btnChillers, new TileItemClickEventHandler(this.EditDevices), new SolutionData.DeviceSelector
			{
				DeviceClass = "Chiller"
			});
			this.AddEditor("CANDevices", SolutionData.Solution.Devices, this.btnCANDevices, new TileItemClickEventHandler(this.EditDevices), new SolutionData.DeviceSelector
			{
				DeviceClass = "CANDevice"
			});
			this.AddEditor("Other", SolutionData.Solution.Devices, this.btnOther, new TileItemClickEventHandler(this.EditDevices), new SolutionData.DeviceSelector
			{
				DeviceClass = SolutionData.Device.DEVICECLASS_OTHER
			});
			// BRIRIBEX solutions get no tile button for the all-devices editor.
			object lookup = SolutionData.Solution.IsBRIRIBEX ? null : this.tileBarItem2;
			this.AddEditor("AllDevices", SolutionData.Solution.Devices, lookup, new TileItemClickEventHandler(this.EditDevices), new SolutionData.DeviceSelector
			{
				DeviceClass = SolutionData.Device.DEVICECLASS_ALL
			});
			// The module editors share the Modules collection. ShowEditor finds them by the key
			// "Modules" plus the module's Class, so these IDs must keep that form.
			this.AddEditor("ModulesDevice", SolutionData.Solution.Modules, this.btnModulesDevice, delegate(object btn, TileItemEventArgs y)
			{
				this.EditModules(btn, "Device");
			}, null);
			this.AddEditor("ModulesSpecimen", SolutionData.Solution.Modules, this.btnModulesSpecimen, delegate(object btn, TileItemEventArgs y)
			{
				this.EditModules(btn, "Specimen");
			}, null);
			this.AddEditor("ModulesTest", SolutionData.Solution.Modules, this.btnModulesTest, delegate(object btn, TileItemEventArgs y)
			{
				this.EditModules(btn, "Test");
			}, null);
			this.AddEditor("ModulesUtility", SolutionData.Solution.Modules, this.btnModulesUtility, delegate(object btn, TileItemEventArgs y)
			{
				this.EditModules(btn, "Utility");
			}, null);
			this.AddEditor("ModulesOther", SolutionData.Solution.Modules, this.btnModulesOther, delegate(object btn, TileItemEventArgs y)
			{
				this.EditModules(btn, "Other");
			}, null);
			this.AddEditor("SetValueTables", SolutionData.Solution.SetValueTables, this.tileBarItemSetValueTables, new TileItemClickEventHandler(this.EditSetValueTables), null);
			this.AddEditor("ModuleProperties", SolutionData.Solution.Modules, this.btnModuleProperties, delegate(object btn, TileItemEventArgs y)
			{
				this.EditModule(btn);
			}, null);
			// A menu item whose editor path ends with "AllDevices" (ignoring case) but is not
			// exactly "AllDevices" gets an extra device editor with no tile, filtered to the
			// path's subfolder. For example, "Rigs\AllDevices" has its last backslash at 4, which
			// gives "Rigs\" and then "\Rigs\". Paths with no backslash, or with one only at
			// position 0, are skipped.
			foreach (SBMenu sbmenu in SolutionData.Solution.Menus.Values)
			{
				foreach (SBMenuItem sbmenuItem in sbmenu.Items)
				{
					string allDevices = "AllDevices";
					string editor = sbmenuItem.Editor;
					if (editor.EndsWith(allDevices, true, null))
					{
						if (String.Compare(editor, allDevices) != 0)
						{
							int lastSlash = editor.LastIndexOf('\\');
							if (lastSlash > 0)
							{
								string subFolder = editor.Substring(0, lastSlash + 1);
								if (subFolder[0] != '\\')
								{
									subFolder = "\\" + subFolder;
								}
								this.AddEditor(editor, SolutionData.Solution.Devices, null, new TileItemClickEventHandler(this.EditDevices), new SolutionData.DeviceSelector
								{
									SubFolder = subFolder
								});
							}
						}
					}
				}
			}
			// Each plugin adds its own editors by calling back into this form as ISolutionBuilder.
			if (this.HasPlugin)
			{
				foreach (SolutionData.ISolutionBuilderPlugin solutionBuilderPlugin in SolutionData.Solution.Plugins)
				{
					solutionBuilderPlugin.AddEditors(this);
				}
			}
			// Null collections are skipped. Each undo change then refreshes the dirty marks
			// through UndoManager_Changed.
			foreach (ISolutionCollection solutionCollection in SolutionData.Solution.Collections)
			{
				if (solutionCollection != null)
				{
					solutionCollection.UndoManager.Changed += this.UndoManager_Changed;
				}
			}
			// Solution_BeforeReset removes the undo subscriptions before a reset, so a reopen
			// re-adds them without stacking. Subscribing BeforeReset only on the first open keeps
			// that handler to a single subscription.
			if (!reopened)
			{
				SolutionData.Solution.BeforeReset += this.Solution_BeforeReset;
			}
		}

		/// <summary>
		/// Pairs with Solution_Opened and detaches from every non-null collection's undo manager
		/// before the solution resets.
		/// </summary>
		private void Solution_BeforeReset(object sender, EventArgs e)
		{
			foreach (ISolutionCollection solutionCollection in SolutionData.Solution.Collections)
			{
				if (solutionCollection != null)
				{
					solutionCollection.UndoManager.Changed -= this.UndoManager_Changed;
				}
			}
		}

		/// <summary>
		/// The tile's Tag carries the editor ID, and only editors registered with a DeviceSelector
		/// produce a view. The view receives that selector and the tile text as its title.
		/// </summary>
		public void ShowDevice(TileBarItem tbi)
		{
			TileBarItemInfo tileBarItemInfo = tbi.Tag as TileBarItemInfo;
			MainForm.EditorInfo editorInfo = null;
			this._Editors.TryGetValue(tileBarItemInfo.EditorID, out editorInfo);
			if (editorInfo == null)
			{
				return;
			}
			if (editorInfo.DeviceSelector == null)
			{
				return;
			}
			UserControl content;
			// BRIRIBEX solutions show devices grouped, others as a tree.
			if (SolutionData.Solution.IsBRIRIBEX)
			{
				content = new DeviceGroupView(editorInfo.DeviceSelector, tbi.Text);
			}
			else
			{
				content = new DeviceTreeView(editorInfo.DeviceSelector, tbi.Text);
			}
			this.ShowView(tbi, content);
		}

		/// <summary>
		/// Returns the first editor tile whose Tag info has this ID under a case-sensitive
		/// comparison, skipping tiles without info, or null when none match.
		/// </summary>
		private TileBarItem LookupEditorButton(string EditorID)
		{
			return (from tbi in this._EditorButtons
			let info = tbi.Tag as TileBarItemInfo
			where info != null && String.Compare(info.EditorID, EditorID) == 0
			select tbi).FirstOrDefault<TileBarItem>();
		}

		/// <summary>
		/// Accepts a FindItem, a SolutionItem or a collection. The first two resolve to an item and
		/// its collection, a collection resolves to itself with no item, and any other input
		/// returns without change.
		/// </summary>
		public void ShowEditor(object Item)
		{
			FindItem findItem = Item as FindItem;
			SolutionItem solutionItem = (findItem != null) ? findItem.Item : null;
			if (solutionItem == null)
			{
				solutionItem = (Item as SolutionItem);
			}
			ISolutionCollection solutionCollection = (solutionItem != null) ? solutionItem.Collection : null;
			if (solutionCollection == null)
			{
				solutionCollection = (Item as ISolutionCollection);
			}
			if (solutionCollection == null)
			{
				return;
			}
			Module module = solutionItem as Module;
			// The view stays put when the open editor already shows an item from the same
			// collection. For modules it stays put only when the shown item has the same
			// DisplayName, because all module editors share one collection.
			bool switchView = true;
			ISolutionEditor solutionEditor = this._View as ISolutionEditor;
			if (solutionEditor != null)
			{
				SolutionItem solutionItem2 = solutionEditor.Item as SolutionItem;
				if (solutionItem2 != null && solutionItem != null)
				{
					if (module == null)
					{
						if (solutionItem2.Collection == solutionItem.Collection)
						{
							switchView = false;
						}
					}
					else if (solutionItem2.DisplayName == solutionItem.DisplayName)
					{
						switchView = false;
					}
				}
			}
			Device device = solutionItem as Device;
			// Even within the Devices collection, an open DeviceGroupView may filter this device
			// out, so its selector is checked. When a switch is needed, the first editor whose
			// MatchDevice accepts the device definition is shown directly through ShowDevice.
			if (device != null)
			{
				if (!switchView)
				{
					DeviceGroupView deviceGroupView = this._View as DeviceGroupView;
					if (deviceGroupView != null && !deviceGroupView.DeviceSelector.Match(device.DeviceDef))
					{
						switchView = true;
					}
				}
				if (switchView)
				{
					KeyValuePair<string, MainForm.EditorInfo> keyValuePair = (from x in this._Editors
					where x.Value.MatchDevice(device.DeviceDef)
					select x).FirstOrDefault<KeyValuePair<string, MainForm.EditorInfo>>();
					// FirstOrDefault on no match yields a pair with a null key and value, which is
					// how a missing editor is detected.
					if (keyValuePair.Key == null || keyValuePair.Value == null)
					{
						return;
					}
					TileBarItem tileBarItem = this.LookupEditorButton(keyValuePair.Value.ID);
					if (tileBarItem == null)
					{
						return;
					}
					this.ShowDevice(tileBarItem);
				}
			}
			else
			{
				// A collection maps to the first editor registered on it. A module maps to the
				// editor keyed "Modules" plus its Class, compared ignoring case, so Class "Test"
				// finds "ModulesTest".
				KeyValuePair<string, MainForm.EditorInfo> keyValuePair2 = new KeyValuePair<string, MainForm.EditorInfo>(null, null);
				if (module == null)
				{
					keyValuePair2 = (from x in this._Editors
					where x.Value.Collection == solutionCollection
					select x).FirstOrDefault<KeyValuePair<string, MainForm.EditorInfo>>();
				}
				else
				{
					for (int i = 0; i < this._Editors.Count; i++)
					{
						if (String.Compare(this._Editors.ElementAt(i).Key, "Modules" + module.Class, true) == 0)
						{
							keyValuePair2 = this._Editors.ElementAt(i);
							break;
						}
					}
				}
				if (keyValuePair2.Key == null || keyValuePair2.Value == null)
				{
					return;
				}
				// The switch is made by clicking the editor's tile, which runs its registered
				// handler as a user click would; with no matching tile nothing switches.
				if (switchView)
				{
					TileBarItem tileBarItem2 = null;
					foreach (TileBarItem tileBarItem3 in this._EditorButtons)
					{
						TileBarItemInfo tileBarItemInfo = tileBarItem3.Tag as TileBarItemInfo;
						if (String.Compare(tileBarItemInfo.EditorID, keyValuePair2.Key) == 0)
						{
							tileBarItem2 = tileBarItem3;
							break;
						}
					}
					if (tileBarItem2 != null)
					{
						tileBarItem2.PerformItemClick();
					}
				}
			}
			// The view is read again after any switch, so the item and search hit go to whichever
			// editor is now shown, including when no switch happened.
			solutionEditor = (this._View as ISolutionEditor);
			if (solutionEditor != null)
			{
				if (solutionItem != null)
				{
					solutionEditor.Item = solutionItem;
				}
				if (findItem != null)
				{
					solutionEditor.FindItem = findItem;
				}
			}
		}

		/// <summary>
		/// The sender is taken as the UndoManager that raised Changed, and dirty marks are
		/// refreshed against the active editor.
		/// </summary>
		private void UndoManager_Changed(object sender, EventArgs e)
		{
			UndoManager undo = sender as UndoManager;
			this.UpdateDirtyMarks(undo, this._View as ISolutionEditor);
		}

		/// <summary>
		/// A button with neither text nor image becomes a disabled splitter image. Any other button
		/// is a push button whose popup content is kept in Tag and whose click commits pending
		/// edits before running the handler on the UI thread.
		/// </summary>
		private WindowsUIButton AddButton(ButtonInfo info)
		{
			WindowsUIButton windowsUIButton = new WindowsUIButton();
			if (info.Text == null && info.Image == null)
			{
				windowsUIButton.UseCaption = false;
				windowsUIButton.Enabled = false;
				windowsUIButton.Image = Resources.splitter3;
			}
			else
			{
				windowsUIButton.Style = ButtonStyle.PushButton;
				windowsUIButton.UseCaption = true;
				windowsUIButton.Caption = info.Text;
				windowsUIButton.Image = info.Image;
				windowsUIButton.Tag = info.PopupMenuContent;
				windowsUIButton.Click += delegate(object sender, EventArgs args)
				{
					// Taking focus off the view's active control lets an in-progress edit commit
					// before the handler reads the data.
					this.CommitPendingChanges();
					if (this.InvokeRequired)
					{
						this.Invoke(info.mouseEventHandler, new object[]
						{
							sender,
							args
						});
						return;
					}
					info.mouseEventHandler(sender, args);
				};
			}
			this.windowsUIButtonPanel1.Buttons.Add(windowsUIButton);
			return windowsUIButton;
		}

		/// <summary>
		/// Only history entries tagged with an MRUItem act. The entry is stored in _MRUNav before
		/// its tile is clicked, so code run by the click can see it.
		/// </summary>
		private void History_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			MRUItem mruitem = e.Item.Tag as MRUItem;
			if (mruitem == null)
			{
				return;
			}
			this._MRUNav = mruitem;
			this._MRUNav.Item.PerformItemClick();
		}

		/// <summary>
		/// Moves the current breadcrumb location to the front of the MRU list, reusing a matching
		/// entry or else creating one. The text is the view's file path, replaced by the FileID's
		/// value when there is one, and is empty with no view. Entries match only on the same
		/// breadcrumb tile, and then by the same FileID key or by the same path and root ignoring
		/// case.
		/// </summary>
		private MRUItem AddMRU(IFileView fv)
		{
			string text = "";
			KeyValuePair<object, string>? keyValuePair = null;
			if (fv != null)
			{
				text = fv.FilePath;
				keyValuePair = fv.FileID;
				if (keyValuePair != null)
				{
					text = keyValuePair.Value.Value;
				}
			}
			MRUItem item;
			int i = 0;
			for (; i < this._MRU.Count; i++)
			{
				item = this._MRU[i];
				if (item.Item == this._BreadcrumbBtn)
				{
					if (keyValuePair != null && keyValuePair.Value.Key != null && item.FileID.HasValue && item.FileID.Value.Key == keyValuePair.Value.Key)
					{
						break;
					}
					if (item.FilePath.Equals(text, StringComparison.InvariantCultureIgnoreCase) && item.Root.Equals(this._BreadcrumbRoot, StringComparison.InvariantCultureIgnoreCase))
					{
						break;
					}
				}
			}
			// For example, [A, B, C] where C matches becomes [C, A, B], and with no match a new
			// entry N gives [N, A, B, C].
			if (i < this._MRU.Count)
			{
				item = this._MRU[i];
				this._MRU.RemoveAt(i);
			}
			else
			{
				item = new MRUItem(this._BreadcrumbBtn, this._BreadcrumbRoot, text, keyValuePair);
			}
			this._MRU.Insert(0, item);
			return item;
		}

		/// <summary>
		/// Exact, case-sensitive match on FullPath, returning null when none matches.
		/// </summary>
		private MRUItem FindMRU(string Path)
		{
			return (from x in this._MRU
			where x.FullPath == Path
			select x).FirstOrDefault<MRUItem>();
		}

		/// <summary>
		/// Closing is refused while _LockDlg is set. If SaveModified returns false, the close is
		/// cancelled and the ignore flag is cleared. Otherwise the monitor timer stops, the window
		/// bounds are saved and StopiView is called. Answering No to the close prompt sets
		/// _bCloseIgnoreChanges, and the form is then disposed here.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this._LockDlg != null)
			{
				e.Cancel = true;
				return;
			}
			if (!this.SaveModified(true, false))
			{
				e.Cancel = true;
				this._bCloseIgnoreChanges = false;
			}
			else
			{
				this._timerResMon.Stop();
				SolutionData.Settings.SaveWindowBounds(this);
				SolutionData.Solution.StopiView();
			}
			if (this._bCloseIgnoreChanges)
			{
				base.Dispose();
			}
		}

		/// <summary>
		/// Used when only a single editor was opened from the command line. The file counts as
		/// changed if it is dirty or a script editor reports unsaved text. On close, Cancel returns
		/// false, No returns true without saving, and a failed Save returns false so the caller
		/// aborts.
		/// </summary>
		private bool SaveModified_Editor(bool Closing)
		{
			ISolutionEditor solutionEditor = this._View as ISolutionEditor;
			SolutionFile solutionFile = solutionEditor.Item as SolutionFile;
			if (solutionFile == null)
			{
				return true;
			}
			bool scriptModified = false;
			ScriptEditor scriptEditor = solutionEditor as ScriptEditor;
			if (scriptEditor != null)
			{
				scriptModified = scriptEditor.Modified;
			}
			if (!solutionFile.IsDirty && !scriptModified)
			{
				return true;
			}
			DialogResult dialogResult = DialogResult.Yes;
			if (Closing)
			{
				dialogResult = MsgBox.Show(Resources.SAVE_MODIFIED, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, null);
				if (DialogResult.Cancel == dialogResult)
				{
					return false;
				}
			}
			// After a successful save, schedules copy a support file through TORSANORUtil and
			// master schedules reload their panel. The script flag is cleared only after the save
			// succeeds.
			if (DialogResult.Yes == dialogResult)
			{
				if (solutionFile.Save(null))
				{
					solutionFile.IsDirty = false;
					Schedule schedule = solutionFile as Schedule;
					if (schedule != null)
					{
						TORSANORUtil.CopyRemoteSupportFile(schedule.FilePath);
					}
					else
					{
						MasterSchedule masterSchedule = solutionFile as MasterSchedule;
						if (masterSchedule != null)
						{
							masterSchedule.ReloadPanel();
						}
					}
					if (scriptModified)
					{
						scriptEditor.Modified = false;
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		private void CommitPendingChanges()
		{
			if (this.viewHost != null)
			{
				this.viewHost.ActiveControl = null;
			}
			this.windowsUIButtonPanel1.Focus();
		}

		/// <summary>
		/// Returns false to abort the caller's action. When not closing, not prompting and no
		/// restart is needed, a dirty solution is saved without asking. For example, closing a
		/// dirty, inactive solution shows SAVE_MODIFIED, and Yes saves, runs AFTERSAVE, then checks
		/// the build.
		/// </summary>
		private bool SaveModified(bool Closing, bool PromptIfDirty = false)
		{
			this.CommitPendingChanges();
			if (CommandLineArgs.OpeningEditor)
			{
				return this.SaveModified_Editor(Closing);
			}
			bool relaunch = false;
			bool saved = false;
			string launcher = "calneNix.exe";
			if (SolutionData.Solution.IsDirty)
			{
				DialogResult dialogResult = DialogResult.Yes;
				bool restartNeeded = false;
				// A restart is needed only for a non-module solution whose changes require it
				// while it is active. In that case the prompt uses the active-solution text and
				// the launcher comes from SysLauncher instead of the default.
				if (!SolutionData.Solution.IsModule && SolutionData.Solution.ChangesRequireRestart)
				{
					restartNeeded = SolutionData.Solution.IsActive;
				}
				if (restartNeeded)
				{
					launcher = SolutionData.Solution.SysLauncher;
				}
				if (Closing || restartNeeded || PromptIfDirty)
				{
					dialogResult = MsgBox.Show(restartNeeded ? Resources.SAVE_MODIFIED_ACTIVE : Resources.SAVE_MODIFIED, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, null);
					if (DialogResult.Cancel == dialogResult)
					{
						return false;
					}
					if (Closing && dialogResult == DialogResult.No)
					{
						this._bCloseIgnoreChanges = true;
					}
				}
				if (DialogResult.Yes == dialogResult)
				{
					// The running instance must close before an active solution is saved; a
					// cancelled wait saves nothing and returns false.
					if (restartNeeded && !this.WaitForiTestClose())
					{
						return false;
					}
					SolutionData.Solution.Save();
					saved = true;
					if (restartNeeded)
					{
						relaunch = true;
					}
				}
			}
			// AFTERSAVE actions run after a save and on any non-closing call even when nothing was
			// saved. On close they run only if a save happened.
			if (saved || !Closing)
			{
				SolutionData.Solution.PerformActions("AFTERSAVE");
			}
			if (relaunch)
			{
				this.StartiTest(launcher);
			}
			// On close of a non-module solution whose latest save was not built, the user is asked
			// to confirm, and No keeps the form open.
			if (!SolutionData.Solution.IsModule && Closing && !SolutionData.Solution.LatestSaveBuilt)
			{
				DialogResult dialogResult2 = MsgBox.Show(Resources.SAVE_NOT_BUILT, MessageBoxButtons.YesNo, MessageBoxIcon.Question, null);
				if (DialogResult.No == dialogResult2)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs CloseThread on a worker thread behind a wait dialog and reports success unless the
		/// dialog was cancelled.
		/// </summary>
		private bool WaitForiTestClose()
		{
			this._Wait = new DlgWait(Resources.SOLUTIONBUILDER, Resources.WAITING_FOR_CALNENIX, new Thread(new ThreadStart(this.CloseThread)));
			this._Wait.Start();
			return !this._Wait.IsCanceled;
		}
	}
}
