using DevExpress.XtraEditors;

namespace SolutionEditors {
  partial class BlackBoxEditor {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.RadioButton radioLogOnLimits;
    private System.Windows.Forms.RadioButton radioLogOnChan;
    private LabelControl labelPreTrig;
    private TextEdit editPreTrig;
    private LabelControl labelPreTrigUnits;
    private LabelControl labelPostTrigUnits;
    private TextEdit editPostTrig;
    private LabelControl labelPostTrig;
    private LabelControl labelFileSize;
    private LabelControl labelFileSizeUnits;
    private TextEdit editFileSize;
    private System.Windows.Forms.GroupBox groupLogOnLimit;
    private System.Windows.Forms.GroupBox groupLogOnChan;
    private System.Windows.Forms.GroupBox groupGeneral;
    private LabelControl labelRateUnits;
    private System.Windows.Forms.ComboBox comboBoxRate;
    private LabelControl labelRate;
    private CheckEdit checkSaveOnNewProject;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose ( bool disposing ) {
      if ( disposing && ( components != null ) ) {
        components.Dispose ();
      }
      base.Dispose ( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent () {
      this.radioLogOnLimits = new System.Windows.Forms.RadioButton(); this.radioLogOnChan = new System.Windows.Forms.RadioButton(); this.labelPreTrig = new DevExpress.XtraEditors.LabelControl(); this.editPreTrig = new DevExpress.XtraEditors.TextEdit(); this.labelPreTrigUnits = new DevExpress.XtraEditors.LabelControl(); this.labelPostTrigUnits = new DevExpress.XtraEditors.LabelControl(); this.editPostTrig = new DevExpress.XtraEditors.TextEdit(); this.labelPostTrig = new DevExpress.XtraEditors.LabelControl(); this.labelFileSize = new DevExpress.XtraEditors.LabelControl(); this.labelFileSizeUnits = new DevExpress.XtraEditors.LabelControl(); this.editFileSize = new DevExpress.XtraEditors.TextEdit(); this.groupLogOnLimit = new System.Windows.Forms.GroupBox(); this.groupLogOnChan = new System.Windows.Forms.GroupBox(); this.groupGeneral = new System.Windows.Forms.GroupBox(); this.labelRateUnits = new DevExpress.XtraEditors.LabelControl(); this.comboBoxRate = new System.Windows.Forms.ComboBox(); this.labelRate = new DevExpress.XtraEditors.LabelControl(); this.checkSaveOnNewProject = new DevExpress.XtraEditors.CheckEdit(); ( ( System.ComponentModel.ISupportInitialize ) ( this.editPreTrig.Properties ) ).BeginInit(); ( ( System.ComponentModel.ISupportInitialize ) ( this.editPostTrig.Properties ) ).BeginInit(); ( ( System.ComponentModel.ISupportInitialize ) ( this.editFileSize.Properties ) ).BeginInit(); this.groupGeneral.SuspendLayout(); ( ( System.ComponentModel.ISupportInitialize ) ( this.checkSaveOnNewProject.Properties ) ).BeginInit(); this.SuspendLayout();
      // 
      // radioLogOnLimits
      // 
      this.radioLogOnLimits.AutoSize = true;
      this.radioLogOnLimits.Checked = true;
      this.radioLogOnLimits.Location = new System.Drawing.Point ( 32, 21 );
      this.radioLogOnLimits.Name = "radioLogOnLimits";
      this.radioLogOnLimits.Size = new System.Drawing.Size ( 236, 17 );
      this.radioLogOnLimits.TabIndex = 0;
      this.radioLogOnLimits.TabStop = true;
      this.radioLogOnLimits.Text = "Log on limit enable, trigger on limits violation";
      this.radioLogOnLimits.UseVisualStyleBackColor = true;
      // 
      // radioLogOnChan
      // 
      this.radioLogOnChan.AutoSize = true;
      this.radioLogOnChan.Location = new System.Drawing.Point ( 32, 117 );
      this.radioLogOnChan.Name = "radioLogOnChan";
      this.radioLogOnChan.Size = new System.Drawing.Size ( 293, 17 );
      this.radioLogOnChan.TabIndex = 1;
      this.radioLogOnChan.Text = "Log on CRS_CONTROL=1, trigger on CRS_CONTROL=0";
      this.radioLogOnChan.UseVisualStyleBackColor = true;
      // 
      // labelPreTrig
      // 
      this.labelPreTrig.Location = new System.Drawing.Point ( 66, 56 );
      this.labelPreTrig.Name = "labelPreTrig";
      this.labelPreTrig.Size = new System.Drawing.Size ( 52, 13 );
      this.labelPreTrig.TabIndex = 2;
      this.labelPreTrig.Text = "Pre-trigger";
      // 
      // editPreTrig
      // 
      this.editPreTrig.EditValue = "1";
      this.editPreTrig.Location = new System.Drawing.Point ( 156, 52 );
      this.editPreTrig.Name = "editPreTrig";
      this.editPreTrig.Properties.Appearance.Options.UseTextOptions = true;
      this.editPreTrig.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.editPreTrig.Size = new System.Drawing.Size ( 100, 20 );
      this.editPreTrig.TabIndex = 3;
      // 
      // labelPreTrigUnits
      // 
      this.labelPreTrigUnits.Location = new System.Drawing.Point ( 261, 55 );
      this.labelPreTrigUnits.Name = "labelPreTrigUnits";
      this.labelPreTrigUnits.Size = new System.Drawing.Size ( 5, 13 );
      this.labelPreTrigUnits.TabIndex = 4;
      this.labelPreTrigUnits.Text = "s";
      // 
      // labelPostTrigUnits
      // 
      this.labelPostTrigUnits.Location = new System.Drawing.Point ( 261, 81 );
      this.labelPostTrigUnits.Name = "labelPostTrigUnits";
      this.labelPostTrigUnits.Size = new System.Drawing.Size ( 5, 13 );
      this.labelPostTrigUnits.TabIndex = 7;
      this.labelPostTrigUnits.Text = "s";
      // 
      // editPostTrig
      // 
      this.editPostTrig.EditValue = "0";
      this.editPostTrig.Location = new System.Drawing.Point ( 156, 78 );
      this.editPostTrig.Name = "editPostTrig";
      this.editPostTrig.Properties.Appearance.Options.UseTextOptions = true;
      this.editPostTrig.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.editPostTrig.Size = new System.Drawing.Size ( 100, 20 );
      this.editPostTrig.TabIndex = 6;
      // 
      // labelPostTrig
      // 
      this.labelPostTrig.Location = new System.Drawing.Point ( 66, 82 );
      this.labelPostTrig.Name = "labelPostTrig";
      this.labelPostTrig.Size = new System.Drawing.Size ( 57, 13 );
      this.labelPostTrig.TabIndex = 5;
      this.labelPostTrig.Text = "Post-trigger";
      // 
      // labelFileSize
      // 
      this.labelFileSize.Location = new System.Drawing.Point ( 66, 150 );
      this.labelFileSize.Name = "labelFileSize";
      this.labelFileSize.Size = new System.Drawing.Size ( 42, 13 );
      this.labelFileSize.TabIndex = 8;
      this.labelFileSize.Text = "File Size:";
      // 
      // labelFileSizeUnits
      // 
      this.labelFileSizeUnits.Location = new System.Drawing.Point ( 261, 150 );
      this.labelFileSizeUnits.Name = "labelFileSizeUnits";
      this.labelFileSizeUnits.Size = new System.Drawing.Size ( 16, 13 );
      this.labelFileSizeUnits.TabIndex = 10;
      this.labelFileSizeUnits.Text = "min";
      // 
      // editFileSize
      // 
      this.editFileSize.EditValue = "0";
      this.editFileSize.Location = new System.Drawing.Point ( 156, 147 );
      this.editFileSize.Name = "editFileSize";
      this.editFileSize.Properties.Appearance.Options.UseTextOptions = true;
      this.editFileSize.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.editFileSize.Size = new System.Drawing.Size ( 100, 20 );
      this.editFileSize.TabIndex = 9;
      // 
      // groupLogOnLimit
      // 
      this.groupLogOnLimit.Location = new System.Drawing.Point ( 22, 21 );
      this.groupLogOnLimit.Name = "groupLogOnLimit";
      this.groupLogOnLimit.Size = new System.Drawing.Size ( 333, 90 );
      this.groupLogOnLimit.TabIndex = 11;
      this.groupLogOnLimit.TabStop = false;
      // 
      // groupLogOnChan
      // 
      this.groupLogOnChan.Location = new System.Drawing.Point ( 22, 117 );
      this.groupLogOnChan.Name = "groupLogOnChan";
      this.groupLogOnChan.Size = new System.Drawing.Size ( 333, 69 );
      this.groupLogOnChan.TabIndex = 12;
      this.groupLogOnChan.TabStop = false;
      // 
      // groupGeneral
      // 
      this.groupGeneral.Controls.Add ( this.labelRateUnits );
      this.groupGeneral.Controls.Add ( this.comboBoxRate );
      this.groupGeneral.Controls.Add ( this.labelRate );
      this.groupGeneral.Controls.Add ( this.checkSaveOnNewProject );
      this.groupGeneral.Location = new System.Drawing.Point ( 22, 201 );
      this.groupGeneral.Name = "groupGeneral";
      this.groupGeneral.Size = new System.Drawing.Size ( 333, 100 );
      this.groupGeneral.TabIndex = 13;
      this.groupGeneral.TabStop = false;
      this.groupGeneral.Text = "General";
      // 
      // labelRateUnits
      // 
      this.labelRateUnits.Location = new System.Drawing.Point ( 239, 61 );
      this.labelRateUnits.Name = "labelRateUnits";
      this.labelRateUnits.Size = new System.Drawing.Size ( 12, 13 );
      this.labelRateUnits.TabIndex = 11;
      this.labelRateUnits.Text = "Hz";
      // 
      // comboBoxRate
      // 
      this.comboBoxRate.FormattingEnabled = true;
      this.comboBoxRate.Location = new System.Drawing.Point ( 134, 58 );
      this.comboBoxRate.Name = "comboBoxRate";
      this.comboBoxRate.Size = new System.Drawing.Size ( 100, 21 );
      this.comboBoxRate.TabIndex = 2;
      // 
      // labelRate
      // 
      this.labelRate.Location = new System.Drawing.Point ( 44, 61 );
      this.labelRate.Name = "labelRate";
      this.labelRate.Size = new System.Drawing.Size ( 27, 13 );
      this.labelRate.TabIndex = 1;
      this.labelRate.Text = "Rate:";
      // 
      // checkSaveOnNewProject
      // 
      this.checkSaveOnNewProject.Location = new System.Drawing.Point ( 44, 31 );
      this.checkSaveOnNewProject.Name = "checkSaveOnNewProject";
      this.checkSaveOnNewProject.Properties.Caption = "Save black box on new project creation";
      this.checkSaveOnNewProject.Size = new System.Drawing.Size ( 283, 20 );
      this.checkSaveOnNewProject.TabIndex = 0;
      // 
      // BlackBoxEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF ( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add ( this.groupGeneral );
      this.Controls.Add ( this.labelFileSizeUnits );
      this.Controls.Add ( this.editFileSize );
      this.Controls.Add ( this.labelFileSize );
      this.Controls.Add ( this.labelPostTrigUnits );
      this.Controls.Add ( this.editPostTrig );
      this.Controls.Add ( this.labelPostTrig );
      this.Controls.Add ( this.labelPreTrigUnits );
      this.Controls.Add ( this.editPreTrig );
      this.Controls.Add ( this.labelPreTrig );
      this.Controls.Add ( this.radioLogOnChan );
      this.Controls.Add ( this.radioLogOnLimits );
      this.Controls.Add ( this.groupLogOnLimit );
      this.Controls.Add ( this.groupLogOnChan );
      this.Name = "BlackBoxEditor";
      this.Size = new System.Drawing.Size ( 379, 322 );
      ( ( System.ComponentModel.ISupportInitialize ) ( this.editPreTrig.Properties ) ).EndInit();
      ( ( System.ComponentModel.ISupportInitialize ) ( this.editPostTrig.Properties ) ).EndInit();
      ( ( System.ComponentModel.ISupportInitialize ) ( this.editFileSize.Properties ) ).EndInit();
      this.groupGeneral.ResumeLayout ( false );
      this.groupGeneral.PerformLayout();
      ( ( System.ComponentModel.ISupportInitialize ) ( this.checkSaveOnNewProject.Properties ) ).EndInit();
      this.ResumeLayout ( false );
      this.PerformLayout();

    }

    #endregion

  }
}
