/*
 * Shows step conditions as a tree. Two Construct options are turned off when names are generated
 * automatically. Removal and renaming are handed to the condition itself, so its own rules decide
 * whether it may go and how a new name spreads.
 */
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;


using SolutionData;
using SolutionEditors;

namespace SolutionBuilder
{
	class StepConditionGroupView : TreeView
	{
		public StepConditionGroupView(string Text, bool AutoName)
		{
			// AutoName switches off the third and fourth Construct flags.
			Construct(Solution.StepConditions, typeof(StepConditionEditor), true, Text, true, false, !AutoName,!AutoName, false, true, true, false, true, false, true, true, true, false, int.MaxValue, -1);
		}

		public override bool CanRemove(SolutionItem si)
		{
			StepCondition sc = si as StepCondition;
			// Removal is allowed only if the condition's own CanRemove(false) check agrees.
			return (sc.CanRemove(false));
		}

		public override void ItemRenamed(SolutionItem Item, string OldName)
		{
			StepCondition si = Item as StepCondition;
			if (si == null) return;
			si.PropagateNameChange(OldName,si.Name);
		}
	}
}
