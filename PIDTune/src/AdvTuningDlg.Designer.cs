namespace PIDTune
{
    partial class AdvTuningDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cboFeedForwardChanMainPID = new System.Windows.Forms.ComboBox();
            this.chkReverseMainPID = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btbCancel = new System.Windows.Forms.Button();
            this.btnApplyMainPID = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnApplySimulPID = new System.Windows.Forms.Button();
            this.chkReverseSimulPID = new System.Windows.Forms.CheckBox();
            this.cboFeedForwardChanSimulPID = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.mainGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.simulGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupControl)).BeginInit();
            this.mainGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.simulGroupControl)).BeginInit();
            this.simulGroupControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label1.Location = new System.Drawing.Point(28, 34);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(171, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Feed Forward Channel";
            // 
            // cboFeedForwardChanMainPID
            // 
            this.cboFeedForwardChanMainPID.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.cboFeedForwardChanMainPID.FormattingEnabled = true;
            this.cboFeedForwardChanMainPID.Location = new System.Drawing.Point(32, 73);
            this.cboFeedForwardChanMainPID.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cboFeedForwardChanMainPID.Name = "cboFeedForwardChanMainPID";
            this.cboFeedForwardChanMainPID.Size = new System.Drawing.Size(277, 28);
            this.cboFeedForwardChanMainPID.TabIndex = 1;
            // 
            // chkReverseMainPID
            // 
            this.chkReverseMainPID.AutoSize = true;
            this.chkReverseMainPID.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.chkReverseMainPID.Location = new System.Drawing.Point(32, 111);
            this.chkReverseMainPID.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkReverseMainPID.Name = "chkReverseMainPID";
            this.chkReverseMainPID.Size = new System.Drawing.Size(136, 24);
            this.chkReverseMainPID.TabIndex = 2;
            this.chkReverseMainPID.Text = "Reverse Acting";
            this.chkReverseMainPID.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(233, 212);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(112, 35);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btbCancel
            // 
            this.btbCancel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btbCancel.Location = new System.Drawing.Point(357, 212);
            this.btbCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btbCancel.Name = "btbCancel";
            this.btbCancel.Size = new System.Drawing.Size(112, 35);
            this.btbCancel.TabIndex = 8;
            this.btbCancel.Text = "Cancel";
            this.btbCancel.UseVisualStyleBackColor = true;
            // 
            // btnApplyMainPID
            // 
            this.btnApplyMainPID.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnApplyMainPID.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.btnApplyMainPID.Location = new System.Drawing.Point(116, 145);
            this.btnApplyMainPID.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnApplyMainPID.Name = "btnApplyMainPID";
            this.btnApplyMainPID.Size = new System.Drawing.Size(112, 35);
            this.btnApplyMainPID.TabIndex = 3;
            this.btnApplyMainPID.Text = "Apply";
            this.btnApplyMainPID.UseVisualStyleBackColor = true;
            this.btnApplyMainPID.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.mainGroupControl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.simulGroupControl, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(700, 192);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // btnApplySimulPID
            // 
            this.btnApplySimulPID.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnApplySimulPID.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.btnApplySimulPID.Location = new System.Drawing.Point(116, 145);
            this.btnApplySimulPID.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnApplySimulPID.Name = "btnApplySimulPID";
            this.btnApplySimulPID.Size = new System.Drawing.Size(112, 35);
            this.btnApplySimulPID.TabIndex = 6;
            this.btnApplySimulPID.Text = "Apply";
            this.btnApplySimulPID.UseVisualStyleBackColor = true;
            this.btnApplySimulPID.Click += new System.EventHandler(this.btnApplySimul_Click);
            // 
            // chkReverseSimulPID
            // 
            this.chkReverseSimulPID.AutoSize = true;
            this.chkReverseSimulPID.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.chkReverseSimulPID.Location = new System.Drawing.Point(32, 111);
            this.chkReverseSimulPID.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkReverseSimulPID.Name = "chkReverseSimulPID";
            this.chkReverseSimulPID.Size = new System.Drawing.Size(136, 24);
            this.chkReverseSimulPID.TabIndex = 5;
            this.chkReverseSimulPID.Text = "Reverse Acting";
            this.chkReverseSimulPID.UseVisualStyleBackColor = true;
            // 
            // cboFeedForwardChanSimulPID
            // 
            this.cboFeedForwardChanSimulPID.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.cboFeedForwardChanSimulPID.FormattingEnabled = true;
            this.cboFeedForwardChanSimulPID.Location = new System.Drawing.Point(32, 73);
            this.cboFeedForwardChanSimulPID.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cboFeedForwardChanSimulPID.Name = "cboFeedForwardChanSimulPID";
            this.cboFeedForwardChanSimulPID.Size = new System.Drawing.Size(277, 28);
            this.cboFeedForwardChanSimulPID.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label2.Location = new System.Drawing.Point(28, 34);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(171, 20);
            this.label2.TabIndex = 7;
            this.label2.Text = "Feed Forward Channel";
            // 
            // mainGroupControl
            // 
            this.mainGroupControl.Controls.Add(this.btnApplyMainPID);
            this.mainGroupControl.Controls.Add(this.label1);
            this.mainGroupControl.Controls.Add(this.cboFeedForwardChanMainPID);
            this.mainGroupControl.Controls.Add(this.chkReverseMainPID);
            this.mainGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainGroupControl.Location = new System.Drawing.Point(3, 3);
            this.mainGroupControl.Name = "mainGroupControl";
            this.mainGroupControl.Size = new System.Drawing.Size(344, 186);
            this.mainGroupControl.TabIndex = 9;
            this.mainGroupControl.Text = "Main PID";
            // 
            // simulGroupControl
            // 
            this.simulGroupControl.Controls.Add(this.btnApplySimulPID);
            this.simulGroupControl.Controls.Add(this.chkReverseSimulPID);
            this.simulGroupControl.Controls.Add(this.cboFeedForwardChanSimulPID);
            this.simulGroupControl.Controls.Add(this.label2);
            this.simulGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.simulGroupControl.Location = new System.Drawing.Point(353, 3);
            this.simulGroupControl.Name = "simulGroupControl";
            this.simulGroupControl.Size = new System.Drawing.Size(344, 186);
            this.simulGroupControl.TabIndex = 0;
            this.simulGroupControl.Text = "Simultaneous PID";
            // 
            // AdvTuningDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 248);
            this.Controls.Add(this.btbCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "AdvTuningDlg";
            this.Text = "Advanced Tuning Parameters";
            this.Load += new System.EventHandler(this.AdvTuningDlg_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupControl)).EndInit();
            this.mainGroupControl.ResumeLayout(false);
            this.mainGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.simulGroupControl)).EndInit();
            this.simulGroupControl.ResumeLayout(false);
            this.simulGroupControl.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboFeedForwardChanMainPID;
        private System.Windows.Forms.CheckBox chkReverseMainPID;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btbCancel;
        private System.Windows.Forms.Button btnApplyMainPID;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnApplySimulPID;
        private System.Windows.Forms.CheckBox chkReverseSimulPID;
        private System.Windows.Forms.ComboBox cboFeedForwardChanSimulPID;
        private DevExpress.XtraEditors.GroupControl mainGroupControl;
        private DevExpress.XtraEditors.GroupControl simulGroupControl;
        private System.Windows.Forms.ColumnStyle _style;
        private PIDTunePanel _parent;
        private SimultaneousPIDDlg _parentSimul;

    }
}
