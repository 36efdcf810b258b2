using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolutionData;

namespace SolutionBuilder
{
	/// <summary>
	/// Validates a saved schedule the way a save does (the checks show their own messages) and
	/// lists the result: the design-time errors, and that the run-time checks are left to the
	/// device.
	/// </summary>
	public class DlgScheduleValidate : XtraForm
	{
		private MemoEdit _Result = new MemoEdit();
		private string _Name;
		private string _FilePath;

		public bool IsValid { get; private set; }

		public DlgScheduleValidate(string Name, string FilePath)
		{
			_Name = Name;
			_FilePath = FilePath;
			Text = Resources.VALIDATE + " - " + Name;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 160);
			_Result.Dock = DockStyle.Fill;
			_Result.Properties.ReadOnly = true;
			Controls.Add(_Result);
			SimpleButton close = new SimpleButton() { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(close);
			AcceptButton = close;
			Shown += (s, e) => Validate_();
		}

		private void Validate_()
		{
			Schedule sc = Solution.Schedules.FindItem(_Name) as Schedule;
			IsValid = sc != null && sc.ValidateSc2Data();
			_Result.Text = string.Join(Environment.NewLine, new[] {
				_FilePath,
				"Design time errors: " + (IsValid ? Resources.SCHEDULE_VALIDATE_ERR_NONE_DESIGNTIME : Resources.BUILD_ERRORS),
				"Run time errors: " + Resources.SCHEDULE_VALIDATE_ERR_NONE_RUNTIME });
		}
	}
}
