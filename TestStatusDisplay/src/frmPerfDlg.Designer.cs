namespace TestStatusDisplay
{
    partial class frmPerfDlg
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

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnReset = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.toggleSwitch1 = new DevExpress.XtraEditors.ToggleSwitch();
            this.labelSamplingLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelSamplingValue = new DevExpress.XtraEditors.LabelControl();
            this.labelSamplingUnits = new DevExpress.XtraEditors.LabelControl();
            this.labelUpdateLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelUpdateValue = new DevExpress.XtraEditors.LabelControl();
            this.labelUpdateUnits = new DevExpress.XtraEditors.LabelControl();
            this.dataGridViewMetrics = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toggleSwitch1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMetrics)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dataGridViewMetrics, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(881, 614);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btnReset);
            this.flowLayoutPanel1.Controls.Add(this.labelControl1);
            this.flowLayoutPanel1.Controls.Add(this.toggleSwitch1);
            this.flowLayoutPanel1.Controls.Add(this.labelSamplingLabel);
            this.flowLayoutPanel1.Controls.Add(this.labelSamplingValue);
            this.flowLayoutPanel1.Controls.Add(this.labelSamplingUnits);
            this.flowLayoutPanel1.Controls.Add(this.labelUpdateLabel);
            this.flowLayoutPanel1.Controls.Add(this.labelUpdateValue);
            this.flowLayoutPanel1.Controls.Add(this.labelUpdateUnits);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(875, 29);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(3, 3);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.TabIndex = 1;
            this.btnReset.Text = "Reset";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelControl1.Location = new System.Drawing.Point(84, 8);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.labelControl1.Size = new System.Drawing.Size(47, 13);
            this.labelControl1.TabIndex = 3;
            this.labelControl1.Text = "Update:";
            // 
            // toggleSwitch1
            // 
            this.toggleSwitch1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.toggleSwitch1.EditValue = true;
            this.toggleSwitch1.Location = new System.Drawing.Point(137, 5);
            this.toggleSwitch1.Name = "toggleSwitch1";
            this.toggleSwitch1.Properties.OffText = "Off";
            this.toggleSwitch1.Properties.OnText = "On";
            this.toggleSwitch1.Properties.Toggled += new System.EventHandler(this.toggleSwitch1_Properties_Toggled);
            this.toggleSwitch1.Size = new System.Drawing.Size(104, 18);
            this.toggleSwitch1.TabIndex = 4;
            // 
            // labelSamplingLabel
            // 
            this.labelSamplingLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelSamplingLabel.Location = new System.Drawing.Point(247, 8);
            this.labelSamplingLabel.Name = "labelSamplingLabel";
            this.labelSamplingLabel.Size = new System.Drawing.Size(72, 13);
            this.labelSamplingLabel.TabIndex = 5;
            this.labelSamplingLabel.Text = "Sampling Rate:";
            // 
            // labelSamplingValue
            // 
            this.labelSamplingValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelSamplingValue.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.labelSamplingValue.Location = new System.Drawing.Point(325, 3);
            this.labelSamplingValue.Name = "labelSamplingValue";
            this.labelSamplingValue.Padding = new System.Windows.Forms.Padding(4);
            this.labelSamplingValue.Size = new System.Drawing.Size(44, 23);
            this.labelSamplingValue.TabIndex = 6;
            this.labelSamplingValue.Text = "(value)";
            // 
            // labelSamplingUnits
            // 
            this.labelSamplingUnits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelSamplingUnits.Location = new System.Drawing.Point(375, 8);
            this.labelSamplingUnits.Name = "labelSamplingUnits";
            this.labelSamplingUnits.Size = new System.Drawing.Size(12, 13);
            this.labelSamplingUnits.TabIndex = 7;
            this.labelSamplingUnits.Text = "Hz";
            // 
            // labelUpdateLabel
            // 
            this.labelUpdateLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelUpdateLabel.Location = new System.Drawing.Point(393, 8);
            this.labelUpdateLabel.Name = "labelUpdateLabel";
            this.labelUpdateLabel.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.labelUpdateLabel.Size = new System.Drawing.Size(73, 13);
            this.labelUpdateLabel.TabIndex = 8;
            this.labelUpdateLabel.Text = "Update Rate:";
            // 
            // labelUpdateValue
            // 
            this.labelUpdateValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelUpdateValue.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.labelUpdateValue.Location = new System.Drawing.Point(472, 3);
            this.labelUpdateValue.Name = "labelUpdateValue";
            this.labelUpdateValue.Padding = new System.Windows.Forms.Padding(4);
            this.labelUpdateValue.Size = new System.Drawing.Size(44, 23);
            this.labelUpdateValue.TabIndex = 9;
            this.labelUpdateValue.Text = "(value)";
            // 
            // labelUpdateUnits
            // 
            this.labelUpdateUnits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelUpdateUnits.Location = new System.Drawing.Point(522, 8);
            this.labelUpdateUnits.Name = "labelUpdateUnits";
            this.labelUpdateUnits.Size = new System.Drawing.Size(12, 13);
            this.labelUpdateUnits.TabIndex = 10;
            this.labelUpdateUnits.Text = "Hz";
            // 
            // dataGridViewMetrics
            // 
            this.dataGridViewMetrics.AllowUserToAddRows = false;
            this.dataGridViewMetrics.AllowUserToDeleteRows = false;
            this.dataGridViewMetrics.AllowUserToResizeRows = false;
            this.dataGridViewMetrics.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMetrics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewMetrics.Location = new System.Drawing.Point(3, 38);
            this.dataGridViewMetrics.Name = "dataGridViewMetrics";
            this.dataGridViewMetrics.ReadOnly = true;
            this.dataGridViewMetrics.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridViewMetrics.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewMetrics.Size = new System.Drawing.Size(875, 573);
            this.dataGridViewMetrics.TabIndex = 2;
            // 
            // frmPerfDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(881, 614);
            this.Controls.Add(this.tableLayoutPanel1);
            this.IconOptions.Image = global::TestStatusDisplay.Properties.Resources.icon2;
            this.Name = "frmPerfDlg";
            this.Text = "Performance Details";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toggleSwitch1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMetrics)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.DataGridView dataGridViewMetrics;
        private DevExpress.XtraEditors.SimpleButton btnReset;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ToggleSwitch toggleSwitch1;
        private DevExpress.XtraEditors.LabelControl labelSamplingLabel;
        private DevExpress.XtraEditors.LabelControl labelSamplingValue;
        private DevExpress.XtraEditors.LabelControl labelSamplingUnits;
        private DevExpress.XtraEditors.LabelControl labelUpdateLabel;
        private DevExpress.XtraEditors.LabelControl labelUpdateValue;
        private DevExpress.XtraEditors.LabelControl labelUpdateUnits;
    }
}
