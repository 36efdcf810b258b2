using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolutionData;

namespace SolutionBuilder
{
	/// <summary>
	/// Asks for the ID (prefix) and folder name of a copy of the module SrcId. Both are checked
	/// as the module rules require before the dialog closes with OK.
	/// </summary>
	public class DlgCopyModule : XtraForm
	{
		private TextEdit _Id = new TextEdit();
		private TextEdit _Name = new TextEdit();

		public string Id { get { return _Id.Text.Trim(); } }
		public string NewName { get { return _Name.Text.Trim(); } }

		public DlgCopyModule(string SrcId)
		{
			Text = Resources.COPY_MODULE;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(340, 110);

			Controls.Add(new LabelControl() { Text = "Module ID:", Location = new Point(12, 15) });
			_Id.Bounds = new Rectangle(110, 12, 218, 20);
			_Id.Text = SrcId;
			Controls.Add(_Id);
			Controls.Add(new LabelControl() { Text = "Module name:", Location = new Point(12, 45) });
			_Name.Bounds = new Rectangle(110, 42, 218, 20);
			Controls.Add(_Name);

			SimpleButton ok = new SimpleButton() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(172, 76) };
			SimpleButton cancel = new SimpleButton() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 76) };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			FormClosing += (s, e) =>
			{
				if (DialogResult != DialogResult.OK)
					return;
				// The checks show their own message when they refuse.
				if (!Module.ValidatePrefix(Id, null) || !Module.ValidateName(NewName))
					e.Cancel = true;
			};
		}
	}
}
