namespace SolutionEditors
{
    partial class DlgNewBattery
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.cboBatteryType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtNewBattName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.cboBatteryType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNewBattName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(230, 160);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(70, 160);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(25, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(239, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Create a new battery by selecting a Battery Type";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(25, 49);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(63, 13);
            this.labelControl1.TabIndex = 11;
            this.labelControl1.Text = "Battery Type";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(25, 98);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(90, 13);
            this.labelControl2.TabIndex = 12;
            this.labelControl2.Text = "New Battery Name";
            // 
            // cboBatteryType
            // 
            this.cboBatteryType.Location = new System.Drawing.Point(144, 46);
            this.cboBatteryType.Name = "cboBatteryType";
            this.cboBatteryType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboBatteryType.Properties.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.cboBatteryType.Size = new System.Drawing.Size(197, 20);
            this.cboBatteryType.TabIndex = 13;
            // 
            // txtNewBattName
            // 
            this.txtNewBattName.Location = new System.Drawing.Point(144, 95);
            this.txtNewBattName.Name = "txtNewBattName";
            this.txtNewBattName.Size = new System.Drawing.Size(197, 20);
            this.txtNewBattName.TabIndex = 14;
            // 
            // DlgNewBattery
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(361, 226);
            this.Controls.Add(this.txtNewBattName);
            this.Controls.Add(this.cboBatteryType);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgNewBattery";
            this.ShowIcon = false;
            this.Text = "New Battery";
            this.Load += new System.EventHandler(this.DlgNewBattery_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cboBatteryType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNewBattName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.ComboBoxEdit cboBatteryType;
        private DevExpress.XtraEditors.TextEdit txtNewBattName;
    }
}
