/*
 * Dialog that edits one interface's IPv4 address and mask bits. The caller fills it with the Set
 * methods, shows it, and reads the values back with the Get methods. OK closes the dialog with
 * DialogResult.OK only when the trimmed text passes DSPSysTargetIP.CheckValidIPAddress. Cancel and
 * Escape close it through the Cancel button's DialogResult.
 */
using System;
using System.Windows.Forms;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    /// <summary>
    /// Asks for the IPv4 address and the prefix length (mask bits) of one network interface.
    /// </summary>
    public class SetIPForm : Form
    {
        private Label lblNic;
        private Label lblIp;
        private Label lblMask;
        private TextBox tbIpAddress;
        private NumericUpDown nudMask;
        private Button btnOK;
        private Button btnCancel;

        public SetIPForm()
        {
            InitializeComponent();
        }

        public void SetNicName(string name)
        {
            lblNic.Text = name;
        }

        public void SetIpAddress(string ipAddress)
        {
            tbIpAddress.Text = ipAddress;
        }

        public void SetIpMask(int maskBits)
        {
            // Clamps to the control's 0–32 range, because assigning a Value outside Minimum and
            // Maximum throws. For example, 40 becomes 32 and -1 becomes 0.
            nudMask.Value = Math.Max(0, Math.Min(32, maskBits));
        }

        public string GetIpAddress()
        {
            // Trimmed, so the text that btnOK_Click validates is the same text the caller
            // receives.
            return tbIpAddress.Text.Trim();
        }

        public int GetIpMask()
        {
            return (int)nudMask.Value;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!NordaTec.VELBELIA.Utility.DSPSysTargetIP.CheckValidIPAddress(GetIpAddress()))
            {
                MessageBox.Show(this, "Enter a correct IP address.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                tbIpAddress.Focus();
                // Returning here leaves the dialog open with the focus on the address box.
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.lblNic = new System.Windows.Forms.Label();
            this.lblIp = new System.Windows.Forms.Label();
            this.lblMask = new System.Windows.Forms.Label();
            this.tbIpAddress = new System.Windows.Forms.TextBox();
            this.nudMask = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudMask)).BeginInit();
            this.SuspendLayout();
            // 
            // lblNic
            // 
            this.lblNic.Location = new System.Drawing.Point(12, 9);
            this.lblNic.Name = "lblNic";
            this.lblNic.Size = new System.Drawing.Size(260, 18);
            // 
            // lblIp
            // 
            this.lblIp.Location = new System.Drawing.Point(12, 36);
            this.lblIp.Name = "lblIp";
            this.lblIp.Size = new System.Drawing.Size(80, 18);
            this.lblIp.Text = "IP Address";
            // 
            // tbIpAddress
            // 
            this.tbIpAddress.Location = new System.Drawing.Point(100, 33);
            this.tbIpAddress.MaxLength = 15;
            this.tbIpAddress.Name = "tbIpAddress";
            this.tbIpAddress.Size = new System.Drawing.Size(172, 19);
            this.tbIpAddress.TabIndex = 0;
            // 
            // lblMask
            // 
            this.lblMask.Location = new System.Drawing.Point(12, 63);
            this.lblMask.Name = "lblMask";
            this.lblMask.Size = new System.Drawing.Size(80, 18);
            this.lblMask.Text = "Mask bits";
            // 
            // nudMask
            // 
            this.nudMask.Location = new System.Drawing.Point(100, 60);
            this.nudMask.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            this.nudMask.Name = "nudMask";
            this.nudMask.Size = new System.Drawing.Size(60, 19);
            this.nudMask.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(116, 94);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(197, 94);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // SetIPForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 131);
            this.Controls.Add(this.lblNic);
            this.Controls.Add(this.lblIp);
            this.Controls.Add(this.tbIpAddress);
            this.Controls.Add(this.lblMask);
            this.Controls.Add(this.nudMask);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetIPForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Network Settings";
            ((System.ComponentModel.ISupportInitialize)(this.nudMask)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
