/*
 * A modal dialog that asks for a circuit group name. Its title comes from bAdd and its text box is
 * prefilled from strCurGroupName. OK copies the edited text back into strCurGroupName and closes
 * with DialogResult.OK, while Cancel closes through the button's DialogResult.
 */
using System;


namespace Panels.BRIRIBEX
{
    public class AddRenameGroupDlg : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.LabelControl labelGroup;
        private DevExpress.XtraEditors.TextEdit textGroupName;

        /// <summary>
        /// The caller sets bAdd and strCurGroupName before showing the dialog; Load reads them only
        /// once.
        /// </summary>
        public bool bAdd = true;
        public string strCurGroupName = "";
        public AddRenameGroupDlg()
        {
            InitializeComponent();
        }
        private void AddRenameGroupDlg_Load(object sender, EventArgs e)
        {
            if (bAdd)
            {
                this.Text = "Add Circuit Group";
            }
            else
            {
                this.Text = "Rename Circuit Group";
            }
            labelGroup.Text = "Input group name:";
            textGroupName.Text = strCurGroupName;
            textGroupName.Focus();
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            strCurGroupName = textGroupName.Text;
            // Setting DialogResult closes the modal dialog and tells the caller to read
            // strCurGroupName.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.labelGroup = new DevExpress.XtraEditors.LabelControl();
            this.textGroupName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textGroupName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(27, 107);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(78, 27);
            this.simpleButton1.TabIndex = 0;
            this.simpleButton1.Text = "OK";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // simpleButton2
            // 
            this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton2.Location = new System.Drawing.Point(182, 107);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(80, 27);
            this.simpleButton2.TabIndex = 1;
            this.simpleButton2.Text = "Cancel";
            // 
            // labelGroup
            // 
            this.labelGroup.Location = new System.Drawing.Point(21, 18);
            this.labelGroup.Name = "labelGroup";
            this.labelGroup.Size = new System.Drawing.Size(59, 13);
            this.labelGroup.TabIndex = 2;
            this.labelGroup.Text = "Group Name";
            // 
            // textGroupName
            // 
            this.textGroupName.Location = new System.Drawing.Point(23, 53);
            this.textGroupName.Name = "textGroupName";
            this.textGroupName.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.textGroupName.Properties.Appearance.Options.UseBackColor = true;
            this.textGroupName.Size = new System.Drawing.Size(249, 20);
            this.textGroupName.TabIndex = 3;
            // 
            // AddRenameGroupDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(305, 164);
            this.Controls.Add(this.textGroupName);
            this.Controls.Add(this.labelGroup);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.simpleButton1);
            this.Name = "AddRenameGroupDlg";
            this.Text = "AddRenameGroupDlg";
            this.Load += new System.EventHandler(this.AddRenameGroupDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textGroupName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
