/*
 * Shows dynamic calculations as a tree with an extra Active check command, and draws inactive
 * calculations in grey. The Active toggle is recorded in the collection's undo manager and then
 * applied through that undo entry. Renames are reported back to the calculation, and a "Dynamic"
 * folder is created if it is missing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;

using SolutionData;

namespace SolutionBuilder
{
	class DynamicCalcGroupView : TreeView
	{
		BarCheckItem chkActive=null;
		public DynamicCalcGroupView(string Text)
		{
			Construct(Solution.DynamicCalculations, typeof(SolutionEditors.DynamicCalcEditor), true, Text, true, false, true, true, false, true, true, false, true, false, true, true, true, false, int.MaxValue, -1, false, null, true, false);
			// chkActive stays null until this line runs, and EnableMenuItems relies on that.
			chkActive = AddCheck(Resources.ACTIVE, "Active", false);
			{
				TreeList tl = _Tree.Control as TreeList;
				if (tl != null)
					tl.CustomDrawNodeCell += GridView1_CustomDrawCell;
			}
			EnsureFoldersExist(new string[] { "Dynamic" });
		}


		private void GridView1_CustomDrawCell(object sender, CustomDrawNodeCellEventArgs e)
		{
			DynamicCalc dc = e.Node.Tag as DynamicCalc;
			if (dc == null)
				return;

			// Only inactive calculations are redrawn, in grey. The original colour is restored
			// afterwards and Handled stops the default paint.
			if (!dc.Active)
			{
				Color Orgc = e.Appearance.ForeColor;
				e.Appearance.ForeColor = Color.Gray;
				e.DefaultDraw();
				e.Appearance.ForeColor = Orgc;
				e.Handled = true;
			}
		}

		protected override void EnableMenuItems(bool DisableAll = false)
		{
			
			// Returns early until the check has been added, so menu updates made before the
			// constructor reaches AddCheck change nothing.
			if (chkActive == null)
				return;
			base.EnableMenuItems(DisableAll);
			// With no item but a group selected, only Add can be enabled, and only when the group
			// has a sub-directory. Active, Remove and Rename are switched off.
			if(this._ContextItem == null)
			{
				GroupItem gi = ContextGroupItem;
				if (gi != null)
				{
					btnAdd.Enabled = (gi.SubDir != "");
					chkActive.Enabled = false;
					btnRemove.Enabled = false;
					btnRename.Enabled = false;
				}
			}

			var solItem = ContextSolutionItem;
			DynamicCalc dc = ContextSolutionItem as DynamicCalc;

			chkActive.Checked = dc != null && dc.Active;
		}

		protected override bool HandleCommand(string Command)
		{
			DynamicCalc dc = ContextSolutionItem as DynamicCalc;
			if (string.Compare(Command , "Active", true) == 0)
			{
				DynamicCalcCollection col = _Collection as DynamicCalcCollection;
				// Switching a calculation on is refused when the collection disallows another
				// active one. Switching it off is never blocked. Returning true marks the command
				// as handled either way.
				if (dc != null && !dc.Active && !col.CanActivateDynamicCalc())
					return true;
				if (dc != null)
				{
					// The undo entry holds the old and new values. UndoRedo(false) then applies
					// the new value, so the toggle and its undo record cannot drift apart.
					Console.Shared.UndoPropertyChange upc = new Console.Shared.UndoPropertyChange(dc, "Active", dc.Active, !dc.Active);
					dc.Collection.UndoManager.Add(upc);
					upc.UndoRedo(false);
					_Tree.Invalidate(this._ContextItem);
				}
				return true;
			}
			return base.HandleCommand(Command);
		}

		public override void ItemRenamed(SolutionItem Item, string OldName)
		{
			DynamicCalc dc = Item as DynamicCalc;
			if (dc == null) 
				return;
			// Passes both the old and new names so that the calculation can record its original
			// file name.
			dc.RecordOrgLabCalcFile(OldName,dc.Name);
		}
	}

}
