namespace Console
{
    partial class MasterScheduleRestartDlg
    {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.CheckEdit btnApplyAll;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl labelResumeSchedule;
        private DevExpress.XtraEditors.CheckEdit btnResumeSchedule;
        private DevExpress.XtraEditors.LabelControl labelResumeMasterSchedule;
        private DevExpress.XtraEditors.CheckEdit btnResumeMasterSchedule;
        private DevExpress.XtraEditors.LabelControl labelRestart;
        private DevExpress.XtraEditors.CheckEdit btnRestart;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panelResumeSchedule;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Panel panelMasterSchAdvOptions;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit btnResumeNext;
        private DevExpress.XtraEditors.CheckEdit btnResumePrev;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MasterScheduleRestartDlg));
            this.btnApplyAll = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelResumeSchedule = new DevExpress.XtraEditors.LabelControl();
            this.btnResumeSchedule = new DevExpress.XtraEditors.CheckEdit();
            this.labelResumeMasterSchedule = new DevExpress.XtraEditors.LabelControl();
            this.btnResumeMasterSchedule = new DevExpress.XtraEditors.CheckEdit();
            this.labelRestart = new DevExpress.XtraEditors.LabelControl();
            this.btnRestart = new DevExpress.XtraEditors.CheckEdit();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panelMasterSchAdvOptions = new System.Windows.Forms.Panel();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.btnResumeNext = new DevExpress.XtraEditors.CheckEdit();
            this.btnResumePrev = new DevExpress.XtraEditors.CheckEdit();
            this.panelResumeSchedule = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.btnApplyAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResumeSchedule.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResumeMasterSchedule.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRestart.Properties)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelMasterSchAdvOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnResumeNext.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResumePrev.Properties)).BeginInit();
            this.panelResumeSchedule.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnApplyAll
            // 
            resources.ApplyResources(this.btnApplyAll, "btnApplyAll");
            this.btnApplyAll.Name = "btnApplyAll";
            this.btnApplyAll.Properties.Caption = resources.GetString("btnApplyAll.Properties.Caption");
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Options.UseTextOptions = true;
            this.labelControl4.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelControl4.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // labelResumeSchedule
            // 
            this.labelResumeSchedule.Appearance.Options.UseTextOptions = true;
            this.labelResumeSchedule.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelResumeSchedule.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.labelResumeSchedule, "labelResumeSchedule");
            this.labelResumeSchedule.Name = "labelResumeSchedule";
            // 
            // btnResumeSchedule
            // 
            resources.ApplyResources(this.btnResumeSchedule, "btnResumeSchedule");
            this.btnResumeSchedule.Name = "btnResumeSchedule";
            this.btnResumeSchedule.Properties.Caption = resources.GetString("btnResumeSchedule.Properties.Caption");
            this.btnResumeSchedule.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgCheckBox1;
            this.btnResumeSchedule.Properties.RadioGroupIndex = 1;
            this.btnResumeSchedule.TabStop = false;
            // 
            // labelResumeMasterSchedule
            // 
            this.labelResumeMasterSchedule.Appearance.Options.UseTextOptions = true;
            this.labelResumeMasterSchedule.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelResumeMasterSchedule.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.labelResumeMasterSchedule, "labelResumeMasterSchedule");
            this.labelResumeMasterSchedule.Name = "labelResumeMasterSchedule";
            // 
            // btnResumeMasterSchedule
            // 
            resources.ApplyResources(this.btnResumeMasterSchedule, "btnResumeMasterSchedule");
            this.btnResumeMasterSchedule.Name = "btnResumeMasterSchedule";
            this.btnResumeMasterSchedule.Properties.Caption = resources.GetString("btnResumeMasterSchedule.Properties.Caption");
            this.btnResumeMasterSchedule.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgCheckBox1;
            this.btnResumeMasterSchedule.Properties.RadioGroupIndex = 1;
            this.btnResumeMasterSchedule.TabStop = false;
            // 
            // labelRestart
            // 
            resources.ApplyResources(this.labelRestart, "labelRestart");
            this.labelRestart.Name = "labelRestart";
            // 
            // btnRestart
            // 
            resources.ApplyResources(this.btnRestart, "btnRestart");
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Properties.Caption = resources.GetString("btnRestart.Properties.Caption");
            this.btnRestart.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgCheckBox1;
            this.btnRestart.Properties.RadioGroupIndex = 1;
            this.btnRestart.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.panelMasterSchAdvOptions);
            this.flowLayoutPanel1.Controls.Add(this.panelResumeSchedule);
            this.flowLayoutPanel1.Controls.Add(this.panelButtons);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // panelMasterSchAdvOptions
            // 
            resources.ApplyResources(this.panelMasterSchAdvOptions, "panelMasterSchAdvOptions");
            this.panelMasterSchAdvOptions.Controls.Add(this.labelControl2);
            this.panelMasterSchAdvOptions.Controls.Add(this.labelControl1);
            this.panelMasterSchAdvOptions.Controls.Add(this.btnResumeNext);
            this.panelMasterSchAdvOptions.Controls.Add(this.btnResumePrev);
            this.panelMasterSchAdvOptions.Name = "panelMasterSchAdvOptions";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Options.UseTextOptions = true;
            this.labelControl2.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // btnResumeNext
            // 
            resources.ApplyResources(this.btnResumeNext, "btnResumeNext");
            this.btnResumeNext.Name = "btnResumeNext";
            this.btnResumeNext.Properties.Caption = resources.GetString("btnResumeNext.Properties.Caption");
            this.btnResumeNext.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgCheckBox1;
            this.btnResumeNext.Properties.RadioGroupIndex = 1;
            this.btnResumeNext.TabStop = false;
            // 
            // btnResumePrev
            // 
            resources.ApplyResources(this.btnResumePrev, "btnResumePrev");
            this.btnResumePrev.Name = "btnResumePrev";
            this.btnResumePrev.Properties.Caption = resources.GetString("btnResumePrev.Properties.Caption");
            this.btnResumePrev.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgCheckBox1;
            this.btnResumePrev.Properties.RadioGroupIndex = 1;
            this.btnResumePrev.TabStop = false;
            // 
            // panelResumeSchedule
            // 
            resources.ApplyResources(this.panelResumeSchedule, "panelResumeSchedule");
            this.panelResumeSchedule.Controls.Add(this.labelResumeSchedule);
            this.panelResumeSchedule.Controls.Add(this.btnResumeSchedule);
            this.panelResumeSchedule.Name = "panelResumeSchedule";
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.btnApplyAll);
            this.panelButtons.Controls.Add(this.btnOK);
            this.panelButtons.Controls.Add(this.btnCancel);
            this.panelButtons.Name = "panelButtons";
            // 
            // MasterScheduleRestartDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.labelResumeMasterSchedule);
            this.Controls.Add(this.btnResumeMasterSchedule);
            this.Controls.Add(this.labelRestart);
            this.Controls.Add(this.btnRestart);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MasterScheduleRestartDlg";
            ((System.ComponentModel.ISupportInitialize)(this.btnApplyAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResumeSchedule.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResumeMasterSchedule.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRestart.Properties)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelMasterSchAdvOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnResumeNext.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResumePrev.Properties)).EndInit();
            this.panelResumeSchedule.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
