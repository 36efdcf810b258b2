using SolutionData;

namespace SolutionBuilder
{
	/// <summary>
	/// Upgrade of a calneNix solution: a file changed both in the solution and in the new zip
	/// keeps the solution's version (it is reported as ignored); all other changes are taken.
	/// </summary>
	public class calneNixUpgradeMerge : UpgradeMerge
	{
		public calneNixUpgradeMerge()
		{
			AddIgnoredFolder("logs");
			AddIgnoredFolder("RCS");
			AddIgnoredFile("Base.zip");
		}

		public override void CreateActions()
		{
			base.CreateActions();
			foreach (var Action in Actions)
			{
				if (Action.ActionType == ActionEnum.Merging)
					Action.ActionType = ActionEnum.Ignoring;
			}
		}
	}
}
