/*
 * Shows a fixed-size dialog where the user named at construction enters the old password and a new
 * one twice, then changes the password through ConsoleNativeUtil when OK is clicked. The OK button
 * carries DialogResult.OK, so clicking it would close the dialog. btnOK_Click runs its checks in
 * order. On each failure it shows a warning or error box and resets DialogResult to None, which
 * keeps the dialog open. Only a successful ChangePassword call leaves DialogResult at OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Console.Shared
{
    public class ChangePasswordDlg : DevExpress.XtraEditors.XtraForm
    {
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.TextEdit NewPassword;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit OldPassword;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit NewPasswordConfirm;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit UsernameEdit;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Setting the name also copies it into the read-only UsernameEdit box, so the box shows
        /// the account the dialog acts on.
        /// </summary>
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName = value;
                UsernameEdit.Text = value;
            }
        }
        private string _UserName = "";

        public ChangePasswordDlg(string userName)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The designer code leaves these boxes unmasked, so each is set to show '*' here,
            // after InitializeComponent has created them.
            OldPassword.Properties.PasswordChar = '*';
            NewPassword.Properties.PasswordChar = '*';
            NewPasswordConfirm.Properties.PasswordChar = '*';

            // This goes through the UserName setter, which writes to UsernameEdit, so it must
            // follow InitializeComponent.
            UserName = userName;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // The checks run in this order: confirm match, then the new password's format, then
            // that it differs from the old one. Only after these is the old password verified and
            // the change made.
            if (NewPassword.Text != NewPasswordConfirm.Text)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resources.PASSWORDS_NO_MATCH, 
                                                           AppInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Without this reset, the OK button's DialogResult would close the dialog once the
                // handler returns.
                this.DialogResult = DialogResult.None;
                return;
            }

            System.Text.StringBuilder errMessage = new System.Text.StringBuilder(256);
            // The native check writes its reason into errMessage, with the builder's capacity of
            // 256 given as the limit, and that text is shown as the warning.
            if (!ConsoleNativeUtil.IsValidPassword(NewPassword.Text, errMessage, errMessage.Capacity))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(errMessage.ToString(), 
                                                           AppInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.None;
                return;
            }

            // A new password equal to the old one is refused, even if it passed the format check.
            if (NewPassword.Text == OldPassword.Text)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resources.PASSWORDS_NOT_DIFFERENT,
                                                           AppInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.None;
                return;
            }

            // The old password is verified separately before ChangePassword, so a wrong old
            // password gets the PASSWORD_CHANGE_LOGIN_FAIL message rather than
            // PASSWORD_CHANGE_FAIL.
            if (!ConsoleNativeUtil.VerifyUserPassword(UserName, OldPassword.Text))
            {
                this.DialogResult = DialogResult.None;
                DevExpress.XtraEditors.XtraMessageBox.Show(Resources.PASSWORD_CHANGE_LOGIN_FAIL,
                                                           AppInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (ConsoleNativeUtil.ChangePassword(UserName, OldPassword.Text, NewPassword.Text))
            {
                this.DialogResult = DialogResult.OK;
                // Unlike the other boxes, this one is shown without a caption or icon, and the
                // dialog closes with OK after the handler returns.
                DevExpress.XtraEditors.XtraMessageBox.Show(Resources.PASSWORD_CHANGE_SUCCESS);
            }

            else
            {
                this.DialogResult = DialogResult.None;
                DevExpress.XtraEditors.XtraMessageBox.Show(Resources.PASSWORD_CHANGE_FAIL,
                                                           AppInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components such as imageList1 are released only on an explicit dispose.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordDlg));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.NewPassword = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.OldPassword = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.NewPasswordConfirm = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.UsernameEdit = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.NewPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OldPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewPasswordConfirm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UsernameEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ChangePassword.png");
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(212, 172);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 28);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(92, 172);
            this.btnOK.Margin = new System.Windows.Forms.Padding(0, 0, 12, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 28);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // NewPassword
            // 
            this.NewPassword.Location = new System.Drawing.Point(152, 86);
            this.NewPassword.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.NewPassword.Name = "NewPassword";
            this.NewPassword.Size = new System.Drawing.Size(190, 22);
            this.NewPassword.TabIndex = 5;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(12, 86);
            this.labelControl2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(84, 16);
            this.labelControl2.TabIndex = 4;
            this.labelControl2.Text = "New Password";
            // 
            // OldPassword
            // 
            this.OldPassword.Location = new System.Drawing.Point(152, 47);
            this.OldPassword.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.OldPassword.Name = "OldPassword";
            this.OldPassword.Size = new System.Drawing.Size(190, 22);
            this.OldPassword.TabIndex = 3;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(14, 47);
            this.labelControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(78, 16);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "Old Password";
            // 
            // NewPasswordConfirm
            // 
            this.NewPasswordConfirm.Location = new System.Drawing.Point(152, 125);
            this.NewPasswordConfirm.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.NewPasswordConfirm.Name = "NewPasswordConfirm";
            this.NewPasswordConfirm.Size = new System.Drawing.Size(190, 22);
            this.NewPasswordConfirm.TabIndex = 7;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(12, 125);
            this.labelControl3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(104, 16);
            this.labelControl3.TabIndex = 6;
            this.labelControl3.Text = "Confirm Password";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(14, 8);
            this.labelControl4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(58, 16);
            this.labelControl4.TabIndex = 0;
            this.labelControl4.Text = "Username";
            // 
            // UsernameEdit
            // 
            this.UsernameEdit.Location = new System.Drawing.Point(152, 8);
            this.UsernameEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.UsernameEdit.Name = "UsernameEdit";
            this.UsernameEdit.Properties.ReadOnly = true;
            this.UsernameEdit.Size = new System.Drawing.Size(190, 22);
            this.UsernameEdit.TabIndex = 10;
            // 
            // ChangePasswordDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 216);
            this.Controls.Add(this.UsernameEdit);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.NewPasswordConfirm);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.NewPassword);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.OldPassword);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePasswordDlg";
            this.Text = "Change Password";
            ((System.ComponentModel.ISupportInitialize)(this.NewPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OldPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewPasswordConfirm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UsernameEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
