using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

using System.Reflection;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Data;

using SolutionData;
using SolutionEditors;

using Console.Shared;
using Module = SolutionData.Module;

namespace SolutionBuilder
{
	/// <summary>
	/// Device tree panel that prompts to save at construction and blocks adding, removing or
	/// editing devices while a test runs on the active solution.
	/// </summary>
	public class DeviceTreeView : TreeView
	{
		public DeviceSelector DeviceSelector;
		private EGateDrvEditor eGateDrvEditor = null;

		public DeviceTreeView(DeviceSelector _DeviceSelector, string RootLabel)
			: base()
		{
			DeviceSelector = _DeviceSelector;

			bool bSaveFileChanged = false;

			// reload original devices prior to saving changes, that way the file date doesn't get a refresh before the "are you sure you want to save" prompt
			if (Solution.IsDirty)
			{
				DialogResult ret = Solution.MsgBox(Resources.DEVICES_PRESAVE, MessageBoxButtons.YesNo, MessageBoxIcon.None, null);
				if (DialogResult.Yes == ret)
					Solution.Save();
				else
					bSaveFileChanged = true;
			}

			// bSaveFileChanged is true when the user declined the save prompt above.
			Construct(Solution.Devices, typeof(OptionPageEditor), true, RootLabel, false, true, false, false, false, false, true, false, true, false, true, true, true, false, int.MaxValue, -1, bSaveFileChanged, true);
			FillList();
			// A path left by Reopen on the previous instance is consumed once and cleared before
			// lookup, so a failed lookup cannot repeat on the next reopen.
			if (!string.IsNullOrEmpty(ReopenItemPath))
			{
				string itempath = ReopenItemPath;
				ReopenItemPath = "";
				try
				{
					SolutionItem si = _Collection.FindItem(itempath, FindItemReason.FindToSelect) as SolutionItem;
					if (si != null)
						Item = si;
				}
				catch (Exception) { }
			}
		}


		protected override void FillModuleItems(Module mod, GroupItem giParent, Dictionary<string, SolutionItem> CollectionItems, HashSet<SolutionItem> ModuleItems)
		{
			// A device is listed under the module whose prefix matches its ModuleID, at most once,
			// and never when FilterFile rejects it.
			foreach (Device SubDevice in this._BindingList)
			{
				if (FilterFile(SubDevice))
					continue;
				if (SubDevice.ModuleID != mod.prefix)
					continue;
				if (ModuleItems.Contains(SubDevice))
					continue;
				AddSolutionItem(SubDevice, giParent);
				ModuleItems.Add(SubDevice);
			}
		}

		protected override void InitEditor(DevExpress.XtraEditors.XtraUserControl Editor)
		{
			if (Editor == null)// or no editor
				return;

			// The editor is forced read-only while a test runs; CheckIsRunning also shows a
			// message each time it fires.
			bool bReadOnly = ReadOnly;
			if (!bReadOnly)
			{
				if (CheckIsRunning())	// no adding/remove devices while running.
					bReadOnly = true;
			}

			// ReadOnly is found by reflection, so editors without a public instance ReadOnly
			// property are left as they are.
			PropertyInfo fi = Editor.GetType().GetProperty("ReadOnly", BindingFlags.Instance | BindingFlags.Public);
			if (null != fi)
			{
				fi.SetValue(Editor, bReadOnly);
			}
			return;
		}


		protected override DevExpress.XtraEditors.XtraUserControl GetCreateEditor()
		{
			Device sd = ContextSolutionItem as Device;
			if (sd != null && string.Compare("eGateDrv", sd.DeviceClass, true) == 0)
			{
				DevExpress.XtraEditors.XtraUserControl uc = eGateDrvEditor;
				if (uc == null)
				{
					eGateDrvEditor = new EGateDrvEditor();
					uc = eGateDrvEditor;
				}

				// The cached eGateDrv editor bypasses the base editor setup, so its read-only
				// state is applied here on every request.
				InitEditor(uc);
				ISolutionEditor se = uc as ISolutionEditor;
				if (se != null)
					se.Item = sd;

				return uc;
			}
			return base.GetCreateEditor();
		}


		public override bool FilterFile(SolutionItem Item)
		{
			Device sd = Item as Device;
			if (sd == null)
				return true;

			// Returning true hides the item: non-devices, devices the selector rejects, and child
			// devices listed under a parent.
			return (!DeviceSelector.Match(sd.DeviceDef) || sd.Parent != null);
		}

		/// <summary>
		/// Returns false if the user declines or the save fails; callers abort then, since
		/// reopening would drop unsaved changes.
		/// </summary>
		private bool SaveModified(string MsgSave)
		{

			// If the solution has been modified, ask if they want to save it before saving new device.
			if (Solution.IsDirty)
			{
				DialogResult ret = MsgBox.Show(MsgSave, MessageBoxButtons.YesNo);
				if (DialogResult.Yes != ret)
					return false;	// No
				if (!Solution.Save())	// yes
				{
					MsgBox.Show(Resources.DEVICE_SAVEMODIFIED_FAILED, MessageBoxButtons.OK);
					return false;
				}
			}
			return true;
		}

		static private string ReopenItemPath = "";

		/// <summary>
		/// The parameter shadows the static field, so the static is named by its class; with no
		/// path given, the selected item's name is kept instead.
		/// </summary>
		private void Reopen(string ReopenItemPath = "")
		{

			//  Reopen the solution with the new device.
			DeviceTreeView.ReopenItemPath = "";	// clear it anyway, don't want to inlcude in the next change.
			if (!string.IsNullOrEmpty(ReopenItemPath))
				DeviceTreeView.ReopenItemPath = ReopenItemPath;
			else
			{
				SolutionItem si = ContextSolutionItem;
				if (si != null)
					DeviceTreeView.ReopenItemPath = si.Name;
			}

			(Application.OpenForms[0] as MainForm).SelectSupport(Solution.Dir, true);
		}

		private bool CheckIsRunning()
		{
			// In a read-only panel this never reports running, so no message is shown there.
			if (!ReadOnly && Solution.IsActive && Solution.IsiTestRunning)
			{
				Solution.MsgBox(Resources.DEVICES_CALNENIX_RUNNING, MessageBoxButtons.OK);
				return true;
			}
			return false;
		}


		public override void AddItem(object o)
		{


			// Adding devices needs a development licence.
			if (!Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(Resources.NOT_DEVELOPMENT_LICENSE);
				return;
				}

			// Do not allow though the GUI while running.
			if (CheckIsRunning())
				return;

			// Show dialog
			if(!SaveModified(Resources.ADD_DEVICE_SAVEMODIFIED))
			{
				return;
			}

			DlgAddDevice dlg = new DlgAddDevice(this.DeviceSelector);	// Derived from DeviceSelector
			if (DialogResult.OK != dlg.ShowDialog()) return;

			// Add device to solution
			string ReopenPath = "";
			bool added = false;
			DeviceDef dev = dlg.SelectedDevice;
			string instance = "";
			// PIN devices never get an instance number; an instance of 0 or less also gives an
			// empty instance string.
			if (dlg.Instance > 0 && dev.DeviceType != DeviceDef.DeviceTypeEnum.PIN)
			{
				instance = string.Format("{0}", dlg.Instance);
			}
			
			try
			{
					SolutionData.DeviceCollection.AddNewArgs args = new SolutionData.DeviceCollection.AddNewArgs();
					args.DeviceDef = dev;
					// With no group item selected no module is passed here; gi is also
					// checked further down.
					args.Module = ContextGroupItem?.Module;
					SolutionItem si = Solution.Devices.AddNew(instance, args) as SolutionItem;

					if(si != null)
					{
						ReopenPath = si.Name;
					}


					// Configure new device with the same module as the module where the device was added.
					GroupItem gi = ContextGroupItem;

					// Set the ModuleID.
					Device d = si as Device;
					// The new device takes the prefix of the module it was added under, so
					// FillModuleItems lists it in that module.
					if (gi != null && gi.Module != null)
					{
						d.ModuleID = gi.Module.prefix;
					}
					added = true;
			}
			catch (Exception _error)
			{
				MsgBox.Show(_error.Message, MessageBoxButtons.OK);

				
			}

			// Reopen the solution with the new device.
			try
			{
				// Unlike DeviceGroupView, the solution is reopened only after a successful add.
				if (added)
				{
					Console.Shared.RDB.RDBResetCreateDBErrorNotified();// so message shows next time
					// Reopening reselects the new device by its name.
					Reopen(ReopenPath);
				}
			}
			catch (Exception ex)
			{
				MsgBox.Show(ex.Message, MessageBoxButtons.OK);
		}

		}

		public override void RemoveItem(object Item)
		{

			// Removing devices needs a development licence.
			if (!Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(Resources.NOT_DEVELOPMENT_LICENSE);
				return;
			}

			Device dev = Item as Device;
			DialogResult ret = MsgBox.Show("Are you sure you would like to delete \"" + dev.DisplayName + "\"?", MessageBoxButtons.YesNo);
			if (DialogResult.Yes != ret)
				return;

			// Not allow to remove through the GUI while running.
			if (CheckIsRunning())
				return;

			// Asked only after delete is confirmed, so declining the save aborts the removal.
			if(!SaveModified(Resources.REMOVE_DEVICE_SAVEMODIFIED))
			{
				return;
			}

			// Remove device from solution
				try
				{
					((_Collection as DeviceCollection)).RemoveEx(Item,  ContextGroupItem?.Module);

					// Reopen the solution with the new device.
					Reopen();
				}
				catch (Exception ex)
				{
					MsgBox.Show(ex.Message, MessageBoxButtons.OK);
				}
			

		}

	}//mainclass


}//namespace
