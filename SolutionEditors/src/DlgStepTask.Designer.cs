namespace SolutionEditors
{
    partial class DlgStepTask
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lblDescription = new DevExpress.XtraEditors.LabelControl();
            this.txtDescription = new DevExpress.XtraEditors.TextEdit();
            this.lblCondition = new DevExpress.XtraEditors.LabelControl();
            this.cboCondition = new System.Windows.Forms.ComboBox();
            this.labelIgnoreTime = new DevExpress.XtraEditors.LabelControl();
            this.txtIgnoreTime = new DevExpress.XtraEditors.TextEdit();
            this.chkNewCondition = new DevExpress.XtraEditors.CheckEdit();
            this.gridBuiltInCond = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new GridViewSolutionEditor();
            this.colParameter = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOperator = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOperand = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLogic = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lblAction = new DevExpress.XtraEditors.LabelControl();
            this.cboAction = new System.Windows.Forms.ComboBox();
            this.cboActionArg1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblActionArg1 = new DevExpress.XtraEditors.LabelControl();
            this.lblActionArg2 = new DevExpress.XtraEditors.LabelControl();
            this.cboActionArg2 = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIgnoreTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkNewCondition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridBuiltInCond)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboActionArg1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboActionArg2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Location = new System.Drawing.Point(20, 55);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(5);
            this.groupBox1.Size = new System.Drawing.Size(1358, 18);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnCancel.Location = new System.Drawing.Point(988, 708);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(125, 41);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelControl1.Appearance.Options.UseForeColor = true;
            this.labelControl1.Location = new System.Drawing.Point(83, 21);
            this.labelControl1.Margin = new System.Windows.Forms.Padding(5);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(451, 23);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "Use this dialog to setup step task condition and action";
            // 
            // lblDescription
            // 
            this.lblDescription.Appearance.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblDescription.Appearance.Options.UseForeColor = true;
            this.lblDescription.Location = new System.Drawing.Point(53, 104);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(5);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(93, 23);
            this.lblDescription.TabIndex = 3;
            this.lblDescription.Text = "Description";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(208, 99);
            this.txtDescription.Margin = new System.Windows.Forms.Padding(5);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(622, 36);
            this.txtDescription.TabIndex = 4;
            // 
            // lblCondition
            // 
            this.lblCondition.Appearance.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblCondition.Appearance.Options.UseForeColor = true;
            this.lblCondition.Location = new System.Drawing.Point(55, 167);
            this.lblCondition.Margin = new System.Windows.Forms.Padding(5);
            this.lblCondition.Name = "lblCondition";
            this.lblCondition.Size = new System.Drawing.Size(78, 23);
            this.lblCondition.TabIndex = 5;
            this.lblCondition.Text = "Condition";
            // 
            // cboCondition
            // 
            this.cboCondition.FormattingEnabled = true;
            this.cboCondition.Location = new System.Drawing.Point(208, 162);
            this.cboCondition.Margin = new System.Windows.Forms.Padding(5);
            this.cboCondition.Name = "cboCondition";
            this.cboCondition.Size = new System.Drawing.Size(622, 31);
            this.cboCondition.TabIndex = 6;
            this.cboCondition.SelectedValueChanged += new System.EventHandler(this.cboConditions_SelectedValueChanged);
            // 
            // labelIgnoreTime
            // 
            this.labelIgnoreTime.Appearance.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelIgnoreTime.Appearance.Options.UseForeColor = true;
            this.labelIgnoreTime.Location = new System.Drawing.Point(912, 104);
            this.labelIgnoreTime.Margin = new System.Windows.Forms.Padding(5);
            this.labelIgnoreTime.Name = "labelIgnoreTime";
            this.labelIgnoreTime.Size = new System.Drawing.Size(131, 23);
            this.labelIgnoreTime.TabIndex = 7;
            this.labelIgnoreTime.Text = "Ignore Time (s)";
            // 
            // txtIgnoreTime
            // 
            this.txtIgnoreTime.Location = new System.Drawing.Point(1053, 99);
            this.txtIgnoreTime.Margin = new System.Windows.Forms.Padding(5);
            this.txtIgnoreTime.Name = "txtIgnoreTime";
            this.txtIgnoreTime.Size = new System.Drawing.Size(248, 36);
            this.txtIgnoreTime.TabIndex = 8;
            // 
            // chkNewCondition
            // 
            this.chkNewCondition.Location = new System.Drawing.Point(912, 154);
            this.chkNewCondition.Margin = new System.Windows.Forms.Padding(5);
            this.chkNewCondition.Name = "chkNewCondition";
            this.chkNewCondition.Properties.Caption = "New Condition";
            this.chkNewCondition.Size = new System.Drawing.Size(202, 33);
            this.chkNewCondition.TabIndex = 9;
            this.chkNewCondition.CheckedChanged += new System.EventHandler(this.chkNewCondition_CheckedChanged);
            // 
            // gridBuiltInCond
            // 
            this.gridBuiltInCond.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(5);
            this.gridBuiltInCond.Location = new System.Drawing.Point(53, 225);
            this.gridBuiltInCond.MainView = this.gridView1;
            this.gridBuiltInCond.Margin = new System.Windows.Forms.Padding(5);
            this.gridBuiltInCond.Name = "gridBuiltInCond";
            this.gridBuiltInCond.Size = new System.Drawing.Size(1248, 263);
            this.gridBuiltInCond.TabIndex = 10;
            this.gridBuiltInCond.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ColumnOrder = "";
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colParameter,
            this.colOperator,
            this.colOperand,
            this.colLogic});
            this.gridView1.DetailHeight = 619;
            this.gridView1.FixedLineWidth = 4;
            this.gridView1.GridControl = this.gridBuiltInCond;
            this.gridView1.IndicatorWidth = 33;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            this.gridView1.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.gridView1_CustomRowFilter);
            // 
            // colParameter
            // 
            this.colParameter.AppearanceHeader.Options.UseTextOptions = true;
            this.colParameter.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colParameter.Caption = "Parameter";
            this.colParameter.MinWidth = 33;
            this.colParameter.Name = "colParameter";
            this.colParameter.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.colParameter.OptionsColumn.AllowMove = false;
            this.colParameter.OptionsColumn.AllowShowHide = false;
            this.colParameter.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colParameter.OptionsFilter.AllowAutoFilter = false;
            this.colParameter.OptionsFilter.AllowFilter = false;
            this.colParameter.OptionsFilter.ShowBlanksFilterItems = DevExpress.Utils.DefaultBoolean.False;
            this.colParameter.Visible = true;
            this.colParameter.VisibleIndex = 0;
            this.colParameter.Width = 125;
            // 
            // colOperator
            // 
            this.colOperator.AppearanceHeader.Options.UseTextOptions = true;
            this.colOperator.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colOperator.Caption = "Operator";
            this.colOperator.MinWidth = 33;
            this.colOperator.Name = "colOperator";
            this.colOperator.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.colOperator.OptionsColumn.AllowMove = false;
            this.colOperator.OptionsColumn.AllowShowHide = false;
            this.colOperator.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colOperator.OptionsFilter.AllowAutoFilter = false;
            this.colOperator.OptionsFilter.AllowFilter = false;
            this.colOperator.OptionsFilter.ShowBlanksFilterItems = DevExpress.Utils.DefaultBoolean.False;
            this.colOperator.Visible = true;
            this.colOperator.VisibleIndex = 1;
            this.colOperator.Width = 125;
            // 
            // colOperand
            // 
            this.colOperand.AppearanceHeader.Options.UseTextOptions = true;
            this.colOperand.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colOperand.Caption = "Operand";
            this.colOperand.MinWidth = 33;
            this.colOperand.Name = "colOperand";
            this.colOperand.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.colOperand.OptionsColumn.AllowMove = false;
            this.colOperand.OptionsColumn.AllowShowHide = false;
            this.colOperand.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colOperand.OptionsFilter.AllowAutoFilter = false;
            this.colOperand.OptionsFilter.AllowFilter = false;
            this.colOperand.OptionsFilter.ShowBlanksFilterItems = DevExpress.Utils.DefaultBoolean.False;
            this.colOperand.Visible = true;
            this.colOperand.VisibleIndex = 2;
            this.colOperand.Width = 125;
            // 
            // colLogic
            // 
            this.colLogic.AppearanceHeader.Options.UseTextOptions = true;
            this.colLogic.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colLogic.Caption = "Logic";
            this.colLogic.MinWidth = 33;
            this.colLogic.Name = "colLogic";
            this.colLogic.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.colLogic.OptionsColumn.AllowMove = false;
            this.colLogic.OptionsColumn.AllowShowHide = false;
            this.colLogic.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colLogic.OptionsFilter.AllowAutoFilter = false;
            this.colLogic.OptionsFilter.AllowFilter = false;
            this.colLogic.OptionsFilter.ShowBlanksFilterItems = DevExpress.Utils.DefaultBoolean.False;
            this.colLogic.Visible = true;
            this.colLogic.VisibleIndex = 3;
            this.colLogic.Width = 125;
            // 
            // lblAction
            // 
            this.lblAction.Appearance.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblAction.Appearance.Options.UseForeColor = true;
            this.lblAction.Location = new System.Drawing.Point(65, 509);
            this.lblAction.Margin = new System.Windows.Forms.Padding(5);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(66, 23);
            this.lblAction.TabIndex = 11;
            this.lblAction.Text = "Execute";
            // 
            // cboAction
            // 
            this.cboAction.FormattingEnabled = true;
            this.cboAction.Location = new System.Drawing.Point(208, 501);
            this.cboAction.Margin = new System.Windows.Forms.Padding(5);
            this.cboAction.Name = "cboAction";
            this.cboAction.Size = new System.Drawing.Size(622, 31);
            this.cboAction.TabIndex = 12;
            this.cboAction.SelectedValueChanged += new System.EventHandler(this.cboActions_SelectedValueChanged);
            // 
            // cboActionArg1
            // 
            this.cboActionArg1.Location = new System.Drawing.Point(208, 563);
            this.cboActionArg1.Margin = new System.Windows.Forms.Padding(5);
            this.cboActionArg1.Name = "cboActionArg1";
            this.cboActionArg1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboActionArg1.Size = new System.Drawing.Size(625, 36);
            this.cboActionArg1.TabIndex = 13;
            // 
            // btnClear
            // 
            this.btnClear.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnClear.Location = new System.Drawing.Point(652, 708);
            this.btnClear.Margin = new System.Windows.Forms.Padding(5);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(125, 41);
            this.btnClear.TabIndex = 14;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnOK
            // 
            this.btnOK.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnOK.Location = new System.Drawing.Point(335, 708);
            this.btnOK.Margin = new System.Windows.Forms.Padding(5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(125, 41);
            this.btnOK.TabIndex = 15;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblActionArg1
            // 
            this.lblActionArg1.Appearance.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblActionArg1.Appearance.Options.UseForeColor = true;
            this.lblActionArg1.Location = new System.Drawing.Point(65, 574);
            this.lblActionArg1.Margin = new System.Windows.Forms.Padding(5);
            this.lblActionArg1.Name = "lblActionArg1";
            this.lblActionArg1.Size = new System.Drawing.Size(86, 23);
            this.lblActionArg1.TabIndex = 16;
            this.lblActionArg1.Text = "Action Arg";
            // 
            // lblActionArg2
            // 
            this.lblActionArg2.Appearance.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblActionArg2.Appearance.Options.UseForeColor = true;
            this.lblActionArg2.Location = new System.Drawing.Point(65, 635);
            this.lblActionArg2.Margin = new System.Windows.Forms.Padding(5);
            this.lblActionArg2.Name = "lblActionArg2";
            this.lblActionArg2.Size = new System.Drawing.Size(118, 23);
            this.lblActionArg2.TabIndex = 17;
            this.lblActionArg2.Text = "Module Action";
            // 
            // cboActionArg2
            // 
            this.cboActionArg2.Location = new System.Drawing.Point(208, 628);
            this.cboActionArg2.Margin = new System.Windows.Forms.Padding(5);
            this.cboActionArg2.Name = "cboActionArg2";
            this.cboActionArg2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboActionArg2.Size = new System.Drawing.Size(625, 36);
            this.cboActionArg2.TabIndex = 18;
            // 
            // DlgStepTask
            // 
            this.AcceptButton = this.btnOK;
            this.Appearance.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.Appearance.Options.UseForeColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 23F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(1353, 770);
            this.Controls.Add(this.cboActionArg2);
            this.Controls.Add(this.lblActionArg2);
            this.Controls.Add(this.lblActionArg1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.cboActionArg1);
            this.Controls.Add(this.cboAction);
            this.Controls.Add(this.lblAction);
            this.Controls.Add(this.gridBuiltInCond);
            this.Controls.Add(this.chkNewCondition);
            this.Controls.Add(this.txtIgnoreTime);
            this.Controls.Add(this.labelIgnoreTime);
            this.Controls.Add(this.cboCondition);
            this.Controls.Add(this.lblCondition);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox1);
            this.IconOptions.ShowIcon = false;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgStepTask";
            this.Text = "Step Task Check Setup";
            this.Load += new System.EventHandler(this.DlgStepTask_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIgnoreTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkNewCondition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridBuiltInCond)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboActionArg1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboActionArg2.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnCancel;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl lblDescription;
        private DevExpress.XtraEditors.TextEdit txtDescription;
        private DevExpress.XtraEditors.LabelControl lblCondition;
        private System.Windows.Forms.ComboBox cboCondition;
        private DevExpress.XtraEditors.LabelControl labelIgnoreTime;
        private DevExpress.XtraEditors.TextEdit txtIgnoreTime;
        private DevExpress.XtraEditors.CheckEdit chkNewCondition;
        private DevExpress.XtraGrid.GridControl gridBuiltInCond;
        private DevExpress.XtraGrid.Columns.GridColumn colParameter;
        private DevExpress.XtraGrid.Columns.GridColumn colOperator;
        private DevExpress.XtraGrid.Columns.GridColumn colOperand;
        private DevExpress.XtraGrid.Columns.GridColumn colLogic;
        private DevExpress.XtraEditors.LabelControl lblAction;
        private System.Windows.Forms.ComboBox cboAction;
        private DevExpress.XtraEditors.ComboBoxEdit cboActionArg1;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnOK;
        private DevExpress.XtraEditors.LabelControl lblActionArg1;
        private DevExpress.XtraEditors.LabelControl lblActionArg2;
        private DevExpress.XtraEditors.ComboBoxEdit cboActionArg2;
        private GridViewSolutionEditor gridView1;
    }
}
