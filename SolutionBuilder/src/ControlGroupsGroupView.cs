/*
 * Shows the ControlGroups collection as a tree, capped by the PID group maximum passed as the last
 * Construct argument. After the base class sets the menu state, Duplicate stays on only for a
 * control group that validates without error, and Add stays on only inside a group that has a
 * sub-directory.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;


using SolutionData;
using SolutionEditors;

namespace SolutionBuilder
{
	/// <summary>
	/// Control groups are capped at the calneNixLimits PID group maximum.
	/// </summary>
	class ControlGroupsGroupView : TreeView
	{
		public ControlGroupsGroupView(string label)
		{
			Construct(Solution.ControlGroups, typeof(ControlGroupEditor), true, label, true, false, true, true, false, true, false, true, true, false, true, true, true, true, int.MaxValue, Console.Shared.calneNixLimits.MAX_PID_GROUPS);
		}
		protected override void EnableMenuItems(bool DisableAll = false)
		{
			base.EnableMenuItems(DisableAll);
			if(btnDuplicate.Enabled)
			{
				// Duplicate is switched off unless the context item is a ControlGroup whose
				// Validate returns an empty or null message.
				bool bNoError = false;
				ControlGroup cg = ContextSolutionItem as ControlGroup;
				if(cg != null)
				{
					bNoError = string.IsNullOrEmpty( cg.Validate());
				}

				btnDuplicate.Enabled = bNoError;
			}
			if(btnAdd.Enabled)
			{
				// Add is switched off when there is no group item, or when the group's SubDir is
				// empty, as it is at the root group.
				bool bOk = false;
				SolutionBuilder.TreeView.GroupItem gi = ContextGroupItem;
				if (gi != null)
				{
					bOk = !string.IsNullOrEmpty(gi.SubDir);
				}
				btnAdd.Enabled = bOk;
			}
		}
	}
}
