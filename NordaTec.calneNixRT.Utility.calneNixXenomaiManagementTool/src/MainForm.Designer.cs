namespace NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainerTargetAthersSplit = new System.Windows.Forms.SplitContainer();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSystemInfoUpdate = new System.Windows.Forms.Button();
            this.btnTargetConnect = new System.Windows.Forms.Button();
            this.btnTargetRegistration = new System.Windows.Forms.Button();
            this.dgvRegisteredTarget = new System.Windows.Forms.DataGridView();
            this.columnTargetName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIPAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pictureBoxTargetStatus1 = new System.Windows.Forms.PictureBox();
            this.splitContainerFunctionLogSplit = new System.Windows.Forms.SplitContainer();
            this.tabFunction = new System.Windows.Forms.TabControl();
            this.tabPageTargetInfo = new System.Windows.Forms.TabPage();
            this.lblSoftwareInfo = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbIPAddress = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnReadInfo = new System.Windows.Forms.Button();
            this.tbLog = new System.Windows.Forms.TextBox();
            this.splitContainerLogoAthersSplit = new System.Windows.Forms.SplitContainer();
            this.pictureBoxANDLogo = new System.Windows.Forms.PictureBox();
            this.splitContainerTargetAthersSplit.Panel1.SuspendLayout();
            this.splitContainerTargetAthersSplit.Panel2.SuspendLayout();
            this.splitContainerTargetAthersSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegisteredTarget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetStatus1)).BeginInit();
            this.splitContainerFunctionLogSplit.Panel1.SuspendLayout();
            this.splitContainerFunctionLogSplit.Panel2.SuspendLayout();
            this.splitContainerFunctionLogSplit.SuspendLayout();
            this.tabFunction.SuspendLayout();
            this.tabPageTargetInfo.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.splitContainerLogoAthersSplit.Panel1.SuspendLayout();
            this.splitContainerLogoAthersSplit.Panel2.SuspendLayout();
            this.splitContainerLogoAthersSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxANDLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerTargetAthersSplit
            // 
            resources.ApplyResources(this.splitContainerTargetAthersSplit, "splitContainerTargetAthersSplit");
            this.splitContainerTargetAthersSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerTargetAthersSplit.Name = "splitContainerTargetAthersSplit";
            // 
            // splitContainerTargetAthersSplit.Panel1
            // 
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btnClose);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btnSystemInfoUpdate);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btnTargetConnect);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btnTargetRegistration);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.dgvRegisteredTarget);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.pictureBoxTargetStatus1);
            // 
            // splitContainerTargetAthersSplit.Panel2
            // 
            this.splitContainerTargetAthersSplit.Panel2.Controls.Add(this.splitContainerFunctionLogSplit);
            this.splitContainerTargetAthersSplit.TabStop = false;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.closeXToolStripMenuItem_Click);
            // 
            // btnSystemInfoUpdate
            // 
            resources.ApplyResources(this.btnSystemInfoUpdate, "btnSystemInfoUpdate");
            this.btnSystemInfoUpdate.Name = "btnSystemInfoUpdate";
            this.btnSystemInfoUpdate.UseVisualStyleBackColor = true;
            this.btnSystemInfoUpdate.Click += new System.EventHandler(this.btnSystemInfoUpdate_Click);
            // 
            // btnTargetConnect
            // 
            resources.ApplyResources(this.btnTargetConnect, "btnTargetConnect");
            this.btnTargetConnect.Name = "btnTargetConnect";
            this.btnTargetConnect.UseVisualStyleBackColor = true;
            this.btnTargetConnect.Click += new System.EventHandler(this.btnTargetConnect_Click);
            // 
            // btnTargetRegistration
            // 
            resources.ApplyResources(this.btnTargetRegistration, "btnTargetRegistration");
            this.btnTargetRegistration.Name = "btnTargetRegistration";
            this.btnTargetRegistration.UseVisualStyleBackColor = true;
            this.btnTargetRegistration.Click += new System.EventHandler(this.btnTargetRegistration_Click);
            // 
            // dgvRegisteredTarget
            // 
            this.dgvRegisteredTarget.AllowUserToAddRows = false;
            this.dgvRegisteredTarget.AllowUserToDeleteRows = false;
            this.dgvRegisteredTarget.AllowUserToResizeRows = false;
            this.dgvRegisteredTarget.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRegisteredTarget.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvRegisteredTarget.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRegisteredTarget.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnTargetName,
            this.colIPAddress});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvRegisteredTarget.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvRegisteredTarget.GridColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.dgvRegisteredTarget, "dgvRegisteredTarget");
            this.dgvRegisteredTarget.Name = "dgvRegisteredTarget";
            this.dgvRegisteredTarget.ReadOnly = true;
            this.dgvRegisteredTarget.RowHeadersVisible = false;
            this.dgvRegisteredTarget.RowTemplate.Height = 28;
            // 
            // columnTargetName
            // 
            this.columnTargetName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.columnTargetName.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.columnTargetName, "columnTargetName");
            this.columnTargetName.Name = "columnTargetName";
            this.columnTargetName.ReadOnly = true;
            this.columnTargetName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.columnTargetName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colIPAddress
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colIPAddress.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.colIPAddress, "colIPAddress");
            this.colIPAddress.Name = "colIPAddress";
            this.colIPAddress.ReadOnly = true;
            this.colIPAddress.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colIPAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // pictureBoxTargetStatus1
            // 
            this.pictureBoxTargetStatus1.Image = global::NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool.Properties.Resources.Status_Offline;
            resources.ApplyResources(this.pictureBoxTargetStatus1, "pictureBoxTargetStatus1");
            this.pictureBoxTargetStatus1.Name = "pictureBoxTargetStatus1";
            this.pictureBoxTargetStatus1.TabStop = false;
            // 
            // splitContainerFunctionLogSplit
            // 
            resources.ApplyResources(this.splitContainerFunctionLogSplit, "splitContainerFunctionLogSplit");
            this.splitContainerFunctionLogSplit.Name = "splitContainerFunctionLogSplit";
            // 
            // splitContainerFunctionLogSplit.Panel1
            // 
            this.splitContainerFunctionLogSplit.Panel1.Controls.Add(this.tabFunction);
            // 
            // splitContainerFunctionLogSplit.Panel2
            // 
            this.splitContainerFunctionLogSplit.Panel2.Controls.Add(this.tbLog);
            this.splitContainerFunctionLogSplit.TabStop = false;
            // 
            // tabFunction
            // 
            this.tabFunction.Controls.Add(this.tabPageTargetInfo);
            resources.ApplyResources(this.tabFunction, "tabFunction");
            this.tabFunction.Name = "tabFunction";
            this.tabFunction.SelectedIndex = 0;
            // 
            // tabPageTargetInfo
            // 
            resources.ApplyResources(this.tabPageTargetInfo, "tabPageTargetInfo");
            this.tabPageTargetInfo.BackColor = System.Drawing.Color.Transparent;
            this.tabPageTargetInfo.Controls.Add(this.lblSoftwareInfo);
            this.tabPageTargetInfo.Controls.Add(this.label6);
            this.tabPageTargetInfo.Controls.Add(this.groupBox2);
            this.tabPageTargetInfo.Controls.Add(this.btnReadInfo);
            this.tabPageTargetInfo.Name = "tabPageTargetInfo";
            // 
            // lblSoftwareInfo
            // 
            resources.ApplyResources(this.lblSoftwareInfo, "lblSoftwareInfo");
            this.lblSoftwareInfo.Name = "lblSoftwareInfo";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.tbIPAddress);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tbIPAddress
            // 
            resources.ApplyResources(this.tbIPAddress, "tbIPAddress");
            this.tbIPAddress.Name = "tbIPAddress";
            this.tbIPAddress.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // btnReadInfo
            // 
            resources.ApplyResources(this.btnReadInfo, "btnReadInfo");
            this.btnReadInfo.Name = "btnReadInfo";
            this.btnReadInfo.UseVisualStyleBackColor = true;
            this.btnReadInfo.Click += new System.EventHandler(this.btnReadInfo_Click);
            // 
            // tbLog
            // 
            this.tbLog.BackColor = System.Drawing.SystemColors.Window;
            this.tbLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.tbLog, "tbLog");
            this.tbLog.Name = "tbLog";
            this.tbLog.ReadOnly = true;
            this.tbLog.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbLog_KeyDown);
            // 
            // splitContainerLogoAthersSplit
            // 
            resources.ApplyResources(this.splitContainerLogoAthersSplit, "splitContainerLogoAthersSplit");
            this.splitContainerLogoAthersSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerLogoAthersSplit.Name = "splitContainerLogoAthersSplit";
            // 
            // splitContainerLogoAthersSplit.Panel1
            // 
            this.splitContainerLogoAthersSplit.Panel1.Controls.Add(this.pictureBoxANDLogo);
            // 
            // splitContainerLogoAthersSplit.Panel2
            // 
            this.splitContainerLogoAthersSplit.Panel2.Controls.Add(this.splitContainerTargetAthersSplit);
            this.splitContainerLogoAthersSplit.TabStop = false;
            // 
            // pictureBoxANDLogo
            // 
            this.pictureBoxANDLogo.Image = global::NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool.Properties.Resources.AND_logo;
            resources.ApplyResources(this.pictureBoxANDLogo, "pictureBoxANDLogo");
            this.pictureBoxANDLogo.Name = "pictureBoxANDLogo";
            this.pictureBoxANDLogo.TabStop = false;
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splitContainerLogoAthersSplit);
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.splitContainerTargetAthersSplit.Panel1.ResumeLayout(false);
            this.splitContainerTargetAthersSplit.Panel2.ResumeLayout(false);
            this.splitContainerTargetAthersSplit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegisteredTarget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetStatus1)).EndInit();
            this.splitContainerFunctionLogSplit.Panel1.ResumeLayout(false);
            this.splitContainerFunctionLogSplit.Panel2.ResumeLayout(false);
            this.splitContainerFunctionLogSplit.Panel2.PerformLayout();
            this.splitContainerFunctionLogSplit.ResumeLayout(false);
            this.tabFunction.ResumeLayout(false);
            this.tabPageTargetInfo.ResumeLayout(false);
            this.tabPageTargetInfo.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.splitContainerLogoAthersSplit.Panel1.ResumeLayout(false);
            this.splitContainerLogoAthersSplit.Panel2.ResumeLayout(false);
            this.splitContainerLogoAthersSplit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxANDLogo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainerTargetAthersSplit;
        private System.Windows.Forms.SplitContainer splitContainerFunctionLogSplit;
        private System.Windows.Forms.SplitContainer splitContainerLogoAthersSplit;
        private System.Windows.Forms.PictureBox pictureBoxANDLogo;
        private System.Windows.Forms.PictureBox pictureBoxTargetStatus1;
        private System.Windows.Forms.DataGridView dgvRegisteredTarget;
        private System.Windows.Forms.Button btnTargetRegistration;
        private System.Windows.Forms.TextBox tbLog;
        private System.Windows.Forms.Button btnTargetConnect;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnTargetName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIPAddress;
        private System.Windows.Forms.TabControl tabFunction;
        private System.Windows.Forms.TabPage tabPageTargetInfo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbIPAddress;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnReadInfo;
        private System.Windows.Forms.Button btnSystemInfoUpdate;
        private System.Windows.Forms.Label lblSoftwareInfo;
        private System.Windows.Forms.Button btnClose;
    }
}
