/*
 * Lists the devices that the DeviceSelector accepts, and opens a single cached editor for devices
 * of class eGateDrv. Adding or removing a device first requires any unsaved solution changes to be
 * saved. The whole solution is then reloaded through MainForm.SelectSupport. The name of the item
 * to reselect is carried across that reload in the static ReopenItemPath, which the next
 * instance's constructor reads and clears.
 */
using System;
using System.Linq;
using System.Windows.Forms;


using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Data;

using SolutionData;
using SolutionEditors;

using Console;
using Console.Shared;

namespace SolutionBuilder
{
	public class DeviceGroupView : GroupView
	{
		public DeviceSelector DeviceSelector;
		/// <summary>
		/// Created on first use and then reused for every eGateDrv device shown, with only its Item
		/// swapped.
		/// </summary>
		private EGateDrvEditor eGateDrvEditor = null;

		public DeviceGroupView(DeviceSelector _DeviceSelector, string RootLabel)
			: base(Solution.Devices, typeof(OptionPageEditor), true, RootLabel, false, false, true, false, false, false, false, false, false, true, false, true, true, true, false, int.MaxValue, -1, false)
		{
			DeviceSelector = _DeviceSelector;
			FillList();
			// The path is cleared before the lookup, so a failed or throwing lookup is not retried
			// by the next view. Exceptions from FindItem are ignored and leave nothing selected.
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

		protected override DevExpress.XtraEditors.XtraUserControl GetCreateEditor()
		{
			Device sd = ContextSolutionItem as Device;
			// The class name is compared case-insensitively, so "EGATEDRV" also selects the
			// eGateDrv editor.
			if (sd!=null && string.Compare("eGateDrv",sd.DeviceClass, true) == 0)
			{
				DevExpress.XtraEditors.XtraUserControl uc = eGateDrvEditor;
				if (uc == null)
				{
					eGateDrvEditor = new EGateDrvEditor();
					uc = eGateDrvEditor;
				}
				ISolutionEditor se = uc as ISolutionEditor;
				if (se != null)
					se.Item = sd;

				return uc;
			}
			return base.GetCreateEditor();
		}

		/// <summary>
		/// Returning true hides the item. This happens for items that are not devices, for devices
		/// the selector does not match, and for devices that have a Parent, so only top-level
		/// matching devices are listed.
		/// </summary>
		public override bool FilterFile(SolutionItem Item)
		{
			Device sd = Item as Device;
			if (sd == null)
				return true;

			return (!DeviceSelector.Match(sd.DeviceDef) || sd.Parent != null);
		}

		/// <summary>
		/// Returns true when the solution is not dirty or was saved. Returns false when the user
		/// answers No or the save fails; in both cases the caller aborts.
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

		/// <summary>
		/// Static so that the value outlives this instance, because the reload builds a new view.
		/// </summary>
		static private string ReopenItemPath = "";

		/// <summary>
		/// The parameter has the same name as the static field, which is why the field is written
		/// with the class name. Without an explicit path, the name of the current context item is
		/// used.
		/// </summary>
		private void Reopen(string ReopenItemPath = "")
		{

			//  Reopen the solution with the new device.
			DeviceGroupView.ReopenItemPath = "";	
			if (!string.IsNullOrEmpty(ReopenItemPath))
				DeviceGroupView.ReopenItemPath = ReopenItemPath;
			else
			{
				SolutionItem si = ContextSolutionItem;
				if (si != null)
					DeviceGroupView.ReopenItemPath = si.Name;
			}

			(Application.OpenForms[0] as MainForm).SelectSupport(Solution.Dir, true);
		}

		public override void AddItem(object o)
		{

			// Show dialog
		  if(!SaveModified(Resources.ADD_DEVICE_SAVEMODIFIED))
		{
				return;
			}

			DlgAddDevice dlg = new DlgAddDevice(this.DeviceSelector);	// Derived from DeviceSelector
			if (DialogResult.OK != dlg.ShowDialog()) return;

			// Add device to solution
			DeviceDef dev = dlg.SelectedDevice;
			string instance = "";
			// An instance suffix is passed only for positive numbers on non-PIN devices. For
			// example, Instance 2 gives "2", while Instance 0 or any PIN device gives "".
			if (dlg.Instance > 0 && dev.DeviceType != DeviceDef.DeviceTypeEnum.PIN)
			{
				instance = string.Format("{0}", dlg.Instance);
			}

			try
			{
                Solution.Devices.AddNew(instance, dev);
			}
			catch (Exception _error)
			{
				// The error is shown, but the reload below still runs.
				MsgBox.Show(_error.Message, MessageBoxButtons.OK);
			}

			// Reopen the solution with the new device.
			try
			{
				Reopen();
			}
			catch (Exception ex)
			{
				MsgBox.Show(ex.Message, MessageBoxButtons.OK);
			}
		}//add item





		public override void RemoveItem(object Item)
		{

			Device dev = Item as Device;
			// Asks for confirmation first and then for the save of pending changes. Either refusal
			// leaves the device in place.
			DialogResult ret = MsgBox.Show("Are you sure you would like to delete \"" + dev.DisplayName + "\"?", MessageBoxButtons.YesNo);
			if (DialogResult.Yes != ret)
				return;
				if(!SaveModified(Resources.REMOVE_DEVICE_SAVEMODIFIED))
			{
					return;
				}

			  // Remove device from solution
				try
				{
					// The solution reloads only if the base removal does not throw. Otherwise the
					// exception message is shown.
					base.RemoveItem(Item);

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
