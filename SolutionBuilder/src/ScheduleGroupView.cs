/*
 * Shows schedules, batteries or battery types in one tree. The integer mode picks the dialog used
 * by Add. Publish and Validate buttons are added only for the matching collection and INI setting,
 * and are enabled only while an item is selected. A new item is added under the selected group's
 * sub-directory, recorded for undo, and scrolled into view.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Navigation;


using SolutionData;
using SolutionEditors;

using Console;

namespace SolutionBuilder
{
	public class ScheduleGroupView : TreeView
	{
		/// <summary>
		/// Any value other than 0, 1 or 2 sends AddItem to AddNew with only the module set.
		/// </summary>
		int Mode;	// 0 = Schedule , 1 = Battery, 2 = BatteryType
		public ScheduleGroupView(ISolutionCollection Collection, TileBarItem tbi, int iMode) 
		{
			Construct(Collection, typeof(ScheduleEditor), true, tbi.Text);
			Mode = iMode;

			if (Collection == Solution.BatteryTypes || Collection == Solution.Batteries)
			{
				// Publish is available for battery types and batteries only when
				// IncludeLabScheduler is true in that INI file.
				if (Console.Shared.INI.ReadBOOL("IncludeLabScheduler", false, "\\zenrelia.app\\config.ini"))
				{
					btnPublishAsPartTemplate = AddButton(Resources.PUBLISH_PART_TEMPLATE, "Publish", false, btnExportToLabCentral, false);
				}
			}

			// Validate is available only for the schedules collection in the battery application.
			if (Collection == Solution.Schedules && Console.Shared.INI.IsApplicationBattery())
			{
				btnValidate = AddButton(Resources.VALIDATE, "Validate", false, btnExportToLabCentral, false);
			}
		}

		/// <summary>
		/// Returns false for any command other than Publish or Validate.
		/// </summary>
		protected override bool HandleCommand(string Command)
		{
			if (string.Compare("Publish", Command, true) == 0)
			{
				MainForm.ExportToLabCentral(ContextSolutionItem as SolutionFile, true);
			}
			else if (string.Compare("Validate", Command, true) == 0)
			{
				Schedule Schedule = ContextSolutionItem as Schedule;
				if (Schedule == null)
					return true;
				
				// Validation is refused while the schedule has unsaved changes. The dialog
				// receives only the name and the file path.
				if (Schedule.IsDirty)
				{
					MsgBox.Show(Resources.SCHEDULE_VALIDATE_FILE_CHANGED, MessageBoxButtons.OK);
					return true;
				}

				new DlgScheduleValidate(Schedule.Name, Schedule.FilePath).ShowDialog(this);
			}
			else
				return false;
			return true;
		}
		protected override void EnableMenuItems(bool DisableAll = false)
		{
			base.EnableMenuItems(DisableAll);
			// Both extra buttons are off when everything is disabled or when no solution item is
			// selected.
			bool bDisable = (DisableAll || ContextSolutionItem == null);
			if (btnPublishAsPartTemplate != null)
				btnPublishAsPartTemplate.Enabled = !bDisable;
			if(btnValidate != null)
				btnValidate.Enabled = !bDisable;
		}


		public override void AddItem(object o)
		{
			// Nothing is added without a group, because the group gives both the module and the
			// target sub-directory.
			GroupItem gi = ContextGroupItem;
			if (gi == null)
				return;
			SolutionData.AddNewSchedule Data = new SolutionData.AddNewSchedule();
			Data.Module = GetGroupModule(gi.Tag as DevExpress.XtraTreeList.Nodes.TreeListNode);
			if (Mode==0)
			{
				DlgNewSchedule dlg = new DlgNewSchedule();
				if (DialogResult.OK != dlg.ShowDialog()) return;
				Data.Name = dlg.Value;
			}
			else if(Mode == 1)
			{
				DlgNewBattery dlg = new DlgNewBattery();
				dlg.FolderName = gi.SubDir;
				if (DialogResult.OK != dlg.ShowDialog()) return;
				Data.Name = dlg.Value;
				Data.strFile = dlg.BattFile;
				Data.strSrcFile = dlg.BattSrcFile;
			}
			else if (Mode == 2)
			{
				// Battery Type
				// Create the new batterytype sc2 file based on the CELL or PACK base file.

				System.Text.StringBuilder Cell = new System.Text.StringBuilder(512);
				Console.Shared.INI.INIRead(null, "BatteryType", "CELL", Cell, Cell.Capacity);
				// The INI value is upper-cased and defaults to "CELL". For example, "pack" becomes
				// "PACK" and selects P_BatteryTypeBase.sc2; any other value keeps
				// BatteryTypeBase.sc2.
				string sCellType = Cell.ToString().ToUpper();
				string strBaseFile = Solution.SystemDir + @"\Installation\Battery\BatteryTypeBase.sc2";
				if (sCellType == "PACK")
					strBaseFile = Solution.SystemDir + @"\Installation\Battery\P_BatteryTypeBase.sc2";

				if (!System.IO.File.Exists(strBaseFile))
				{
					Solution.MsgBox(Resources.NEWBATTTYPE_NO_BASEFILE.Replace("{0}", strBaseFile), MessageBoxButtons.OK);
					return;
				}
				// The new file is placed in the solution directory under a free relative name
				// built from the collection's base name. The item name is that file name without
				// its extension.
				Data.strFile = System.IO.Path.Combine(Solution.Dir, Solution.BatteryTypes.GetNewRelativeFilePath("", Solution.BatteryTypes.BaseName, false));
				Data.Name = System.IO.Path.GetFileNameWithoutExtension(Data.strFile);
				Data.strSrcFile = strBaseFile;
			}
			string SubDir = gi.SubDir;
			object Added = _Collection.AddNew(SubDir, Data);
			if (Added != null)
			{
				// Undo is recorded only when AddNew returns an object.
				AddUndo(new UndoAddRemove(_Collection, true, Added, Data.Module));// no need for index since not deleting a file.
			}
			SolutionItem si = Added as SolutionItem;
			if(si != null)
			{
				// The new node is looked up under the group's node and scrolled into view.
				object tln = _Tree.FindSolutionItem(gi.Tag, si);
				_Tree.EnsureVisible(tln);
			}
		}

		private DevExpress.XtraBars.BarButtonItem btnPublishAsPartTemplate;
		private DevExpress.XtraBars.BarButtonItem btnValidate;
	}
}
