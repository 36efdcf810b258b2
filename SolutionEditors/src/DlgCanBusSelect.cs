/*
 * Lets the user pick a CAN bus from a drop-down list. The caller fills lstCanBus before showing
 * the dialog, Load swaps the designer's entries "1" to "10" for that list, and OK stores the
 * combo's text in strCanBus.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Console;

namespace SolutionEditors
{
    public class DlgCanBusSelect : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private DevExpress.XtraEditors.LabelControl labelTitle;
        private DevExpress.XtraEditors.ComboBoxEdit cboCanBus;

        /// <summary>
        /// Result read by the caller after an OK close; it is empty if nothing was chosen.
        /// </summary>
        public string strCanBus = "";
        public List<string> lstCanBus = new List<string>();

        public DlgCanBusSelect()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            strCanBus = cboCanBus.Text;
            DialogResult = DialogResult.OK;
        }

        private void DlgCanBusSelect_Load(object sender, EventArgs e)
        {
            // Clearing first means only the caller's entries are offered; an empty lstCanBus
            // leaves the drop-down empty.
            cboCanBus.Properties.Items.Clear();
            for (int i = 0; i < lstCanBus.Count; i++)
            {
                cboCanBus.Properties.Items.Add(lstCanBus[i]);
            }

            CenterToParent();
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.labelTitle = new DevExpress.XtraEditors.LabelControl();
            this.cboCanBus = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.cboCanBus.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnCancel.Location = new System.Drawing.Point(165, 117);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnOK.Location = new System.Drawing.Point(42, 117);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 18;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.Appearance.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelTitle.Location = new System.Drawing.Point(42, 26);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(115, 13);
            this.labelTitle.TabIndex = 20;
            this.labelTitle.Text = "Please select a CAN Bus";
            // 
            // cboCanBus
            // 
            this.cboCanBus.Location = new System.Drawing.Point(42, 64);
            this.cboCanBus.Name = "cboCanBus";
            this.cboCanBus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboCanBus.Properties.Items.AddRange(new object[] {
                "1", "2", "3", "4", "5", "6", "7", "8", "9", "10"});
            this.cboCanBus.Size = new System.Drawing.Size(198, 20);
            this.cboCanBus.TabIndex = 21;
            // 
            // DlgCanBusSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(276, 179);
            this.Controls.Add(this.cboCanBus);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgCanBusSelect";
            this.ShowIcon = false;
            this.Text = "CAN Bus Selection";
            this.Load += new System.EventHandler(this.DlgCanBusSelect_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cboCanBus.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
