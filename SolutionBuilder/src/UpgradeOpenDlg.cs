using System.ComponentModel;
using System.Windows.Forms;
using SolutionData;
using SolutionEditors;
using Console;
using DevExpress.XtraEditors;
using System.IO;

namespace SolutionBuilder
{
	/// <summary>
	/// Communication between three way xml files.
	/// This class is used to open/resolve xml files.
	/// </summary>
	internal class UpgradeOpenDlg : WorkerDlg
	{
		/// <summary>
		/// merge must not be null, because DoWork calls Open on it without a check.
		/// </summary>
		public UpgradeOpenDlg(UpgradeMerge merge)
		{
			_merge = merge;
			this.Caption = Resources.UPGRADE_CHECKING_CHANGES;
			this.Description = Resources.UPGRADE_PLEASE_WAIT;
		}

		// Solution File Open Worker Function
		public override void DoWork()
		{
			// The result is stored rather than returned, so the parent thread can read it once the
			// worker finishes.
			Error = _merge.Open();
		}

		// PUBLIC
		// these member variable(s) are accessed by parent thread
		public ThreeWayMerge.OpenError Error;

		// PRIVATE
		// these member variable(s) is are accessed by worker thread
		UpgradeMerge _merge = null;
	}
}
