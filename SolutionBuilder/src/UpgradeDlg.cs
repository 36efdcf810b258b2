/*
 * Lists the pending upgrade in a read-only memo (one line per merge action, then one per module)
 * and runs it when Upgrade is clicked. Before calling _Merge.Upgrade, any existing solution files
 * that the actions touch are copied into a time-stamped folder under logs. The memo is then
 * replaced by the backup note, the merge messages and a success or failure line. Ignore sets
 * IgnoreUpgrade and closes. Close only closes, so Result stays false unless Upgrade ran and
 * returned true.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolutionData;

namespace SolutionBuilder
{
	/// <summary>
	/// Lists what an upgrade will do (files added, replaced, merged or kept, modules upgraded)
	/// and runs it on Upgrade. The files it changes are first copied to a backup folder under
	/// logs. Result is true when the upgrade ran without errors; IgnoreUpgrade when the user
	/// chose not to be asked again for this version.
	/// </summary>
	public class UpgradeDlg : XtraForm
	{
		private UpgradeMerge _Merge;
		private MemoEdit _List = new MemoEdit();
		private SimpleButton _btnUpgrade = new SimpleButton();
		private SimpleButton _btnIgnore = new SimpleButton();
		private SimpleButton _btnClose = new SimpleButton();

		public bool Result { get; private set; }
		public bool IgnoreUpgrade { get; private set; }

		public UpgradeDlg(UpgradeMerge Merge)
		{
			_Merge = Merge;
			Text = Resources.UPGRADE_CHANGES;
			ClientSize = new Size(560, 360);
			MinimizeBox = false;

			LabelControl label = new LabelControl() { Text = Resources.UPGRADE_AVAILABLE, Dock = DockStyle.Top, Padding = new Padding(6) };
			_List.Dock = DockStyle.Fill;
			_List.Properties.ReadOnly = true;
			// Describe runs once, here, so the list shows _Merge.Actions and Modules as they are
			// when the dialog is built.
			_List.Text = string.Join(Environment.NewLine, Describe());

			Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 36 };
			_btnUpgrade.Text = Resources.UPGRADE_CHANGES;
			_btnUpgrade.Bounds = new Rectangle(8, 6, 130, 24);
			_btnUpgrade.Click += (s, e) => DoUpgrade();
			_btnIgnore.Text = "Ignore";
			_btnIgnore.Bounds = new Rectangle(146, 6, 90, 24);
			_btnIgnore.Click += (s, e) => { IgnoreUpgrade = true; Close(); };
			_btnClose.Text = "Close";
			_btnClose.Bounds = new Rectangle(244, 6, 90, 24);
			_btnClose.Click += (s, e) => Close();
			buttons.Controls.AddRange(new Control[] { _btnUpgrade, _btnIgnore, _btnClose });

			// The Fill memo is added before the docked label and panel, so those edge controls
			// claim their space first and the memo fills what remains.
			Controls.Add(_List);
			Controls.Add(label);
			Controls.Add(buttons);
		}

		private System.Collections.Generic.List<string> Describe()
		{
			var lines = new System.Collections.Generic.List<string>();
			foreach (var action in _Merge.Actions)
			{
				string what;
				switch (action.ActionType)
				{
					case ThreeWayMerge.ActionEnum.Adding: what = Resources.ACTIONENUM_ADDING; break;
					case ThreeWayMerge.ActionEnum.Replacing: what = Resources.ACTIONENUM_REPLACING; break;
					case ThreeWayMerge.ActionEnum.Merging: what = Resources.ACTIONENUM_MERGING; break;
					// Any other action type is shown by its enum name rather than a resource
					// string.
					default: what = action.ActionType.ToString(); break;
				}
				// A tab separates the action word from the path relative to the solution folder.
				lines.Add(what + "\t" + action.FilePath);
			}
			foreach (string m in _Merge.Modules)
				lines.Add(Resources.UPGRADE_MODULE + "\t" + m);
			return lines;
		}

		private void DoUpgrade()
		{
			// Upgrade and Ignore are disabled so the upgrade cannot start twice or be ignored
			// after it ran. DoEvents paints the "upgrading" text before the work blocks the UI
			// thread.
			_btnUpgrade.Enabled = false;
			_btnIgnore.Enabled = false;
			_List.Text = Resources.UPGRADE_RESULTS_UPGRADING;
			Application.DoEvents();

			var report = new System.Collections.Generic.List<string>();
			// The folder name carries the time to the second, so each run backs up into its own
			// folder.
			string backup = Path.Combine(Solution.Dir, "logs", "Upgrade" + DateTime.Now.ToString("yyyyMMddHHmmss"));
			try
			{
				foreach (var action in _Merge.Actions)
				{
					string mine = Path.Combine(Solution.Dir, action.FilePath);
					// Only files that already exist are saved; an action that adds a new file has
					// nothing to back up.
					if (!File.Exists(mine))
						continue;
					string copy = Path.Combine(backup, action.FilePath);
					// Subfolders of action.FilePath are recreated under the backup folder, so
					// every copy keeps its relative path.
					Directory.CreateDirectory(Path.GetDirectoryName(copy));
					File.Copy(mine, copy, true);
				}
				// The folder exists only if at least one file was copied, so the note is left out
				// when nothing needed saving.
				if (Directory.Exists(backup))
					report.Add(string.Format(Resources.UPGRADE_BACKUP_CREATED, backup));
			}
			catch (Exception)
			{
				// A failed copy ends the backup loop but not the upgrade, which still runs below;
				// only this line in the report records the failure.
				report.Add(string.Format(Resources.ERR_UPGRADE_BACKUP_FAILED, Solution.Name, backup));
			}

			// Result depends only on Upgrade; a failed backup does not change it.
			Result = _Merge.Upgrade();
			report.AddRange(_Merge.Messages);
			report.Add(Result ? Resources.UPGRADE_RESULTS_SUCCESS : Resources.UPGRADE_RESULTS_FAILED);
			_List.Text = string.Join(Environment.NewLine, report);
		}
	}
}
