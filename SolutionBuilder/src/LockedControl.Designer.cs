using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using SolutionData;

namespace SolutionBuilder
{
	public class LockedControl : DevExpress.XtraEditors.XtraUserControl
	{
		private System.ComponentModel.IContainer components = null;
		private LabelControl labelControl1;
		private LabelControl labelControl2;
		private LabelControl labelControl3;
		private LabelControl labelControl4;
		private TextEdit editUserName;
		public TextEdit editPassword;
		public SimpleButton btnUnlock;

		public LockedControl(string UserName)
		{
			InitializeComponent();
			this.editUserName.Text = UserName;
			this.editPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditPassword_KeyPress);
		}

		private void EditPassword_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Enter)
			{
				e.Handled = true;
				btnUnlock.PerformClick();
			}
		}

		public void Show(Control Parent)
		{
			Parent.Controls.Add(this);
			Parent.Controls.SetChildIndex(this, 0);
			Center();
		}

		public void Center()
		{
			Control control = this.Parent;
			this.Location = new Point((control.Width - this.Width) / 2, (control.Height - this.Height) / 2);
		}

		public string Password { get { return editPassword.Text; } }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LockedControl));
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.editUserName = new DevExpress.XtraEditors.TextEdit();
			this.editPassword = new DevExpress.XtraEditors.TextEdit();
			this.btnUnlock = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.editUserName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editPassword.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl1.Appearance.Font")));
			this.labelControl1.Appearance.Options.UseFont = true;
			this.labelControl1.Appearance.Options.UseTextOptions = true;
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl1.Name = "labelControl1";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// editUserName
			// 
			resources.ApplyResources(this.editUserName, "editUserName");
			this.editUserName.Name = "editUserName";
			this.editUserName.Properties.ReadOnly = true;
			// 
			// editPassword
			// 
			resources.ApplyResources(this.editPassword, "editPassword");
			this.editPassword.Name = "editPassword";
			this.editPassword.Properties.PasswordChar = '*';
			// 
			// btnUnlock
			// 
			resources.ApplyResources(this.btnUnlock, "btnUnlock");
			this.btnUnlock.Name = "btnUnlock";
			// 
			// LockedControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.btnUnlock);
			this.Controls.Add(this.editPassword);
			this.Controls.Add(this.editUserName);
			this.Controls.Add(this.labelControl4);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.labelControl1);
			this.Name = "LockedControl";
			((System.ComponentModel.ISupportInitialize)(this.editUserName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editPassword.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
