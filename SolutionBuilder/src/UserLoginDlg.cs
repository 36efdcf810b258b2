using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SolutionBuilder
{
	/// <summary>
	/// Result of a login: the login code of ConsoleNativeUtil.LogIn (0 success, a negative code a
	/// refusal that asks again, 1 when the user cancelled).
	/// </summary>
	public enum UserLoginResult
	{
		eUnknown = -1,
		eSuccess = 0,
		eCancel = 1,
	}

	/// <summary>
	/// Asks for the user name and password of a calneNix login.
	/// </summary>
	public class UserLoginDlg : XtraForm
	{
		private TextEdit _User = new TextEdit();
		private TextEdit _Password = new TextEdit();

		public UserLoginDlg()
		{
			Text = "Login";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(300, 110);

			Controls.Add(new LabelControl() { Text = "User name:", Location = new Point(12, 15) });
			_User.Location = new Point(100, 12);
			_User.Width = 188;
			Controls.Add(_User);
			Controls.Add(new LabelControl() { Text = "Password:", Location = new Point(12, 45) });
			_Password.Location = new Point(100, 42);
			_Password.Width = 188;
			_Password.Properties.PasswordChar = '*';
			Controls.Add(_Password);

			SimpleButton ok = new SimpleButton() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 76) };
			SimpleButton cancel = new SimpleButton() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 76) };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string GetUserName()
		{
			return _User.Text.Trim();
		}

		public string GetPassWord()
		{
			return _Password.Text;
		}
	}
}
