namespace SolutionEditors
{
    partial class ControlGroupEditor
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.btnCut = new DevExpress.XtraBars.BarButtonItem();
            this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.btnPaste = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.labelPIDName = new DevExpress.XtraEditors.LabelControl();
            this.txtPIDName = new DevExpress.XtraEditors.TextEdit();
            this.txtModeName = new DevExpress.XtraEditors.TextEdit();
            this.lblModeName = new DevExpress.XtraEditors.LabelControl();
            this.controlGroupEditorBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cmbFrequency = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.chkReverseActing = new DevExpress.XtraEditors.CheckEdit();
            this.cmbPIDType = new DevExpress.XtraEditors.LookUpEdit();
            this.cmbLoopSetpoint = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.btnLoopSetpoint = new DevExpress.XtraEditors.SimpleButton();
            this.cmbLoopSetpointMin = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbLoopSetpointMax = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.btnFeedback = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.cmbFeedback = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnOutput = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.cmbOutput = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnFeedforward = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.cmbFeedforward = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblD = new DevExpress.XtraEditors.LabelControl();
            this.cmbD = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblI = new DevExpress.XtraEditors.LabelControl();
            this.cmbI = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.cmbP = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtFeedbackMin = new DevExpress.XtraEditors.TextEdit();
            this.txtFeedbackMax = new DevExpress.XtraEditors.TextEdit();
            this.txtOutputMax = new DevExpress.XtraEditors.TextEdit();
            this.txtOutputMin = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit3 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton4 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit4 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton5 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit5 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton6 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit6 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton7 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit7 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton8 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit8 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton9 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit9 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton10 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit10 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton11 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl22 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit11 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton12 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit12 = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPIDName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtModeName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.controlGroupEditorBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFrequency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReverseActing.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPIDType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLoopSetpoint.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLoopSetpointMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLoopSetpointMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFeedback.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOutput.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFeedforward.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbD.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbI.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbP.Properties)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFeedbackMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFeedbackMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutputMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutputMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit6.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit7.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit8.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit9.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit10.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit11.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit12.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.DockingEnabled = false;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnCut,
            this.btnCopy,
            this.btnPaste});
            this.barManager1.MaxItemId = 13;
            // 
            // btnCut
            // 
            this.btnCut.Caption = "Cut";
            this.btnCut.Id = 5;
            this.btnCut.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X));
            this.btnCut.Name = "btnCut";
            this.btnCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnCut_ItemClick);
            // 
            // btnCopy
            // 
            this.btnCopy.Caption = "Copy";
            this.btnCopy.Id = 6;
            this.btnCopy.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C));
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnCopy_ItemClick);
            // 
            // btnPaste
            // 
            this.btnPaste.Caption = "Paste";
            this.btnPaste.Id = 7;
            this.btnPaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V));
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnPaste_ItemClick);
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCut),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPaste)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // labelPIDName
            // 
            this.labelPIDName.Location = new System.Drawing.Point(12, 16);
            this.labelPIDName.Name = "labelPIDName";
            this.labelPIDName.Size = new System.Drawing.Size(47, 13);
            this.labelPIDName.TabIndex = 0;
            this.labelPIDName.Text = "PID Name";
            // 
            // txtPIDName
            // 
            this.txtPIDName.Location = new System.Drawing.Point(100, 13);
            this.txtPIDName.MenuManager = this.barManager1;
            this.txtPIDName.Name = "txtPIDName";
            this.txtPIDName.Properties.ReadOnly = true;
            this.txtPIDName.Size = new System.Drawing.Size(128, 20);
            this.txtPIDName.TabIndex = 1;
            // 
            // txtModeName
            // 
            this.txtModeName.Location = new System.Drawing.Point(376, 13);
            this.txtModeName.MenuManager = this.barManager1;
            this.txtModeName.Name = "txtModeName";
            this.txtModeName.Properties.ReadOnly = true;
            this.txtModeName.Size = new System.Drawing.Size(128, 20);
            this.txtModeName.TabIndex = 3;
            // 
            // lblModeName
            // 
            this.lblModeName.Location = new System.Drawing.Point(287, 16);
            this.lblModeName.Name = "lblModeName";
            this.lblModeName.Size = new System.Drawing.Size(56, 13);
            this.lblModeName.TabIndex = 2;
            this.lblModeName.Text = "Mode Name";
            // 
            // controlGroupEditorBindingSource
            // 
            this.controlGroupEditorBindingSource.DataSource = typeof(SolutionEditors.ControlGroupEditor);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 61);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(44, 13);
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "PID Type";
            // 
            // cmbFrequency
            // 
            this.cmbFrequency.Location = new System.Drawing.Point(376, 54);
            this.cmbFrequency.MenuManager = this.barManager1;
            this.cmbFrequency.Name = "cmbFrequency";
            this.cmbFrequency.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbFrequency.Properties.Items.AddRange(new object[] {
            "100",
            "50",
            "10",
            "5",
            "2",
            "1"});
            this.cmbFrequency.Size = new System.Drawing.Size(58, 20);
            this.cmbFrequency.TabIndex = 7;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(288, 61);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(51, 13);
            this.labelControl2.TabIndex = 6;
            this.labelControl2.Text = "Frequency";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(440, 61);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(12, 13);
            this.labelControl3.TabIndex = 8;
            this.labelControl3.Text = "Hz";
            // 
            // chkReverseActing
            // 
            this.chkReverseActing.Location = new System.Drawing.Point(509, 58);
            this.chkReverseActing.MenuManager = this.barManager1;
            this.chkReverseActing.Name = "chkReverseActing";
            this.chkReverseActing.Properties.Caption = "Reverse Acting";
            this.chkReverseActing.Size = new System.Drawing.Size(159, 20);
            this.chkReverseActing.TabIndex = 9;
            // 
            // cmbPIDType
            // 
            this.cmbPIDType.Location = new System.Drawing.Point(100, 58);
            this.cmbPIDType.MenuManager = this.barManager1;
            this.cmbPIDType.Name = "cmbPIDType";
            this.cmbPIDType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbPIDType.Size = new System.Drawing.Size(128, 20);
            this.cmbPIDType.TabIndex = 10;
            this.cmbPIDType.EditValueChanged += new System.EventHandler(this.cmbPIDType_EditValueChanged);
            // 
            // cmbLoopSetpoint
            // 
            this.cmbLoopSetpoint.Location = new System.Drawing.Point(100, 122);
            this.cmbLoopSetpoint.MenuManager = this.barManager1;
            this.cmbLoopSetpoint.Name = "cmbLoopSetpoint";
            this.cmbLoopSetpoint.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLoopSetpoint.Size = new System.Drawing.Size(164, 20);
            this.cmbLoopSetpoint.TabIndex = 11;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(12, 125);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(66, 13);
            this.labelControl4.TabIndex = 12;
            this.labelControl4.Text = "Loop Setpoint";
            // 
            // btnLoopSetpoint
            // 
            this.btnLoopSetpoint.Location = new System.Drawing.Point(274, 122);
            this.btnLoopSetpoint.Name = "btnLoopSetpoint";
            this.btnLoopSetpoint.Size = new System.Drawing.Size(34, 20);
            this.btnLoopSetpoint.TabIndex = 13;
            this.btnLoopSetpoint.Text = "...";
            this.btnLoopSetpoint.Click += new System.EventHandler(this.btnLoopSetpoint_Click);
            // 
            // cmbLoopSetpointMin
            // 
            this.cmbLoopSetpointMin.Location = new System.Drawing.Point(350, 119);
            this.cmbLoopSetpointMin.MenuManager = this.barManager1;
            this.cmbLoopSetpointMin.Name = "cmbLoopSetpointMin";
            this.cmbLoopSetpointMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLoopSetpointMin.Size = new System.Drawing.Size(164, 20);
            this.cmbLoopSetpointMin.TabIndex = 14;
            // 
            // cmbLoopSetpointMax
            // 
            this.cmbLoopSetpointMax.Location = new System.Drawing.Point(540, 118);
            this.cmbLoopSetpointMax.MenuManager = this.barManager1;
            this.cmbLoopSetpointMax.Name = "cmbLoopSetpointMax";
            this.cmbLoopSetpointMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLoopSetpointMax.Size = new System.Drawing.Size(164, 20);
            this.cmbLoopSetpointMax.TabIndex = 15;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(100, 96);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(39, 13);
            this.labelControl5.TabIndex = 16;
            this.labelControl5.Text = "Channel";
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(426, 96);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(16, 13);
            this.labelControl6.TabIndex = 17;
            this.labelControl6.Text = "Min";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(618, 96);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(20, 13);
            this.labelControl7.TabIndex = 18;
            this.labelControl7.Text = "Max";
            // 
            // btnFeedback
            // 
            this.btnFeedback.Location = new System.Drawing.Point(274, 170);
            this.btnFeedback.Name = "btnFeedback";
            this.btnFeedback.Size = new System.Drawing.Size(34, 20);
            this.btnFeedback.TabIndex = 21;
            this.btnFeedback.Text = "...";
            this.btnFeedback.Click += new System.EventHandler(this.btnFeedback_Click);
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(12, 173);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(46, 13);
            this.labelControl8.TabIndex = 20;
            this.labelControl8.Text = "Feedback";
            // 
            // cmbFeedback
            // 
            this.cmbFeedback.Location = new System.Drawing.Point(100, 170);
            this.cmbFeedback.MenuManager = this.barManager1;
            this.cmbFeedback.Name = "cmbFeedback";
            this.cmbFeedback.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbFeedback.Size = new System.Drawing.Size(164, 20);
            this.cmbFeedback.TabIndex = 19;
            this.cmbFeedback.EditValueChanged += new System.EventHandler(this.cmbFeedback_EditValueChanged);
            // 
            // btnOutput
            // 
            this.btnOutput.Location = new System.Drawing.Point(274, 214);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.Size = new System.Drawing.Size(34, 20);
            this.btnOutput.TabIndex = 24;
            this.btnOutput.Text = "...";
            this.btnOutput.Click += new System.EventHandler(this.btnOutput_Click);
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(12, 217);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(34, 13);
            this.labelControl9.TabIndex = 23;
            this.labelControl9.Text = "Output";
            // 
            // cmbOutput
            // 
            this.cmbOutput.Location = new System.Drawing.Point(100, 214);
            this.cmbOutput.MenuManager = this.barManager1;
            this.cmbOutput.Name = "cmbOutput";
            this.cmbOutput.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbOutput.Size = new System.Drawing.Size(164, 20);
            this.cmbOutput.TabIndex = 22;
            this.cmbOutput.EditValueChanged += new System.EventHandler(this.cmbOutput_EditValueChanged);
            // 
            // btnFeedforward
            // 
            this.btnFeedforward.Location = new System.Drawing.Point(274, 261);
            this.btnFeedforward.Name = "btnFeedforward";
            this.btnFeedforward.Size = new System.Drawing.Size(34, 20);
            this.btnFeedforward.TabIndex = 27;
            this.btnFeedforward.Text = "...";
            this.btnFeedforward.Click += new System.EventHandler(this.btnFeedforward_Click);
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(12, 264);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(62, 13);
            this.labelControl10.TabIndex = 26;
            this.labelControl10.Text = "Feedforward";
            // 
            // cmbFeedforward
            // 
            this.cmbFeedforward.Location = new System.Drawing.Point(100, 261);
            this.cmbFeedforward.MenuManager = this.barManager1;
            this.cmbFeedforward.Name = "cmbFeedforward";
            this.cmbFeedforward.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbFeedforward.Size = new System.Drawing.Size(164, 20);
            this.cmbFeedforward.TabIndex = 25;
            // 
            // lblD
            // 
            this.lblD.Location = new System.Drawing.Point(29, 105);
            this.lblD.Name = "lblD";
            this.lblD.Size = new System.Drawing.Size(7, 13);
            this.lblD.TabIndex = 33;
            this.lblD.Text = "D";
            // 
            // cmbD
            // 
            this.cmbD.Location = new System.Drawing.Point(56, 101);
            this.cmbD.MenuManager = this.barManager1;
            this.cmbD.Name = "cmbD";
            this.cmbD.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbD.Size = new System.Drawing.Size(164, 20);
            this.cmbD.TabIndex = 32;
            // 
            // lblI
            // 
            this.lblI.Location = new System.Drawing.Point(29, 70);
            this.lblI.Name = "lblI";
            this.lblI.Size = new System.Drawing.Size(4, 13);
            this.lblI.TabIndex = 31;
            this.lblI.Text = "I";
            // 
            // cmbI
            // 
            this.cmbI.Location = new System.Drawing.Point(56, 67);
            this.cmbI.MenuManager = this.barManager1;
            this.cmbI.Name = "cmbI";
            this.cmbI.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbI.Size = new System.Drawing.Size(164, 20);
            this.cmbI.TabIndex = 30;
            // 
            // labelControl13
            // 
            this.labelControl13.Location = new System.Drawing.Point(29, 36);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(6, 13);
            this.labelControl13.TabIndex = 29;
            this.labelControl13.Text = "P";
            // 
            // cmbP
            // 
            this.cmbP.Location = new System.Drawing.Point(56, 33);
            this.cmbP.MenuManager = this.barManager1;
            this.cmbP.Name = "cmbP";
            this.cmbP.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbP.Size = new System.Drawing.Size(164, 20);
            this.cmbP.TabIndex = 28;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbP);
            this.groupBox1.Controls.Add(this.lblI);
            this.groupBox1.Controls.Add(this.cmbI);
            this.groupBox1.Controls.Add(this.lblD);
            this.groupBox1.Controls.Add(this.cmbD);
            this.groupBox1.Controls.Add(this.labelControl13);
            this.groupBox1.Location = new System.Drawing.Point(12, 313);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(393, 144);
            this.groupBox1.TabIndex = 35;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Tuning Parameters";
            // 
            // txtFeedbackMin
            // 
            this.txtFeedbackMin.Location = new System.Drawing.Point(350, 170);
            this.txtFeedbackMin.MenuManager = this.barManager1;
            this.txtFeedbackMin.Name = "txtFeedbackMin";
            this.txtFeedbackMin.Properties.ReadOnly = true;
            this.txtFeedbackMin.Size = new System.Drawing.Size(164, 20);
            this.txtFeedbackMin.TabIndex = 36;
            // 
            // txtFeedbackMax
            // 
            this.txtFeedbackMax.Location = new System.Drawing.Point(540, 170);
            this.txtFeedbackMax.MenuManager = this.barManager1;
            this.txtFeedbackMax.Name = "txtFeedbackMax";
            this.txtFeedbackMax.Properties.ReadOnly = true;
            this.txtFeedbackMax.Size = new System.Drawing.Size(164, 20);
            this.txtFeedbackMax.TabIndex = 37;
            // 
            // txtOutputMax
            // 
            this.txtOutputMax.Location = new System.Drawing.Point(540, 214);
            this.txtOutputMax.MenuManager = this.barManager1;
            this.txtOutputMax.Name = "txtOutputMax";
            this.txtOutputMax.Properties.ReadOnly = true;
            this.txtOutputMax.Size = new System.Drawing.Size(164, 20);
            this.txtOutputMax.TabIndex = 39;
            // 
            // txtOutputMin
            // 
            this.txtOutputMin.Location = new System.Drawing.Point(350, 214);
            this.txtOutputMin.MenuManager = this.barManager1;
            this.txtOutputMin.Name = "txtOutputMin";
            this.txtOutputMin.Properties.ReadOnly = true;
            this.txtOutputMin.Size = new System.Drawing.Size(164, 20);
            this.txtOutputMin.TabIndex = 38;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(728, 301);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(34, 20);
            this.simpleButton1.TabIndex = 42;
            this.simpleButton1.Text = "...";
            // 
            // labelControl11
            // 
            this.labelControl11.CausesValidation = false;
            this.labelControl11.Location = new System.Drawing.Point(458, 304);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(52, 13);
            this.labelControl11.TabIndex = 41;
            this.labelControl11.Text = "Enable PID";
            // 
            // comboBoxEdit1
            // 
            this.comboBoxEdit1.Location = new System.Drawing.Point(554, 301);
            this.comboBoxEdit1.MenuManager = this.barManager1;
            this.comboBoxEdit1.Name = "comboBoxEdit1";
            this.comboBoxEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit1.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit1.TabIndex = 40;
            // 
            // simpleButton2
            // 
            this.simpleButton2.Location = new System.Drawing.Point(728, 327);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(34, 20);
            this.simpleButton2.TabIndex = 45;
            this.simpleButton2.Text = "...";
            // 
            // labelControl12
            // 
            this.labelControl12.CausesValidation = false;
            this.labelControl12.Location = new System.Drawing.Point(458, 330);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(30, 13);
            this.labelControl12.TabIndex = 44;
            this.labelControl12.Text = "Follow";
            // 
            // comboBoxEdit2
            // 
            this.comboBoxEdit2.Location = new System.Drawing.Point(554, 327);
            this.comboBoxEdit2.MenuManager = this.barManager1;
            this.comboBoxEdit2.Name = "comboBoxEdit2";
            this.comboBoxEdit2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit2.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit2.TabIndex = 43;
            // 
            // simpleButton3
            // 
            this.simpleButton3.Location = new System.Drawing.Point(728, 353);
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Size = new System.Drawing.Size(34, 20);
            this.simpleButton3.TabIndex = 48;
            this.simpleButton3.Text = "...";
            // 
            // labelControl14
            // 
            this.labelControl14.CausesValidation = false;
            this.labelControl14.Location = new System.Drawing.Point(458, 356);
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Size = new System.Drawing.Size(42, 13);
            this.labelControl14.TabIndex = 47;
            this.labelControl14.Text = "Foldback";
            // 
            // comboBoxEdit3
            // 
            this.comboBoxEdit3.Location = new System.Drawing.Point(554, 353);
            this.comboBoxEdit3.MenuManager = this.barManager1;
            this.comboBoxEdit3.Name = "comboBoxEdit3";
            this.comboBoxEdit3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit3.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit3.TabIndex = 46;
            // 
            // simpleButton4
            // 
            this.simpleButton4.Location = new System.Drawing.Point(728, 380);
            this.simpleButton4.Name = "simpleButton4";
            this.simpleButton4.Size = new System.Drawing.Size(34, 20);
            this.simpleButton4.TabIndex = 51;
            this.simpleButton4.Text = "...";
            // 
            // labelControl15
            // 
            this.labelControl15.CausesValidation = false;
            this.labelControl15.Location = new System.Drawing.Point(458, 383);
            this.labelControl15.Name = "labelControl15";
            this.labelControl15.Size = new System.Drawing.Size(72, 13);
            this.labelControl15.TabIndex = 50;
            this.labelControl15.Text = "Foldback Thres";
            // 
            // comboBoxEdit4
            // 
            this.comboBoxEdit4.Location = new System.Drawing.Point(554, 380);
            this.comboBoxEdit4.MenuManager = this.barManager1;
            this.comboBoxEdit4.Name = "comboBoxEdit4";
            this.comboBoxEdit4.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit4.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit4.TabIndex = 49;
            // 
            // simpleButton5
            // 
            this.simpleButton5.Location = new System.Drawing.Point(728, 406);
            this.simpleButton5.Name = "simpleButton5";
            this.simpleButton5.Size = new System.Drawing.Size(34, 20);
            this.simpleButton5.TabIndex = 54;
            this.simpleButton5.Text = "...";
            // 
            // labelControl16
            // 
            this.labelControl16.CausesValidation = false;
            this.labelControl16.Location = new System.Drawing.Point(458, 409);
            this.labelControl16.Name = "labelControl16";
            this.labelControl16.Size = new System.Drawing.Size(76, 13);
            this.labelControl16.TabIndex = 53;
            this.labelControl16.Text = "Foldback Status";
            // 
            // comboBoxEdit5
            // 
            this.comboBoxEdit5.Location = new System.Drawing.Point(554, 406);
            this.comboBoxEdit5.MenuManager = this.barManager1;
            this.comboBoxEdit5.Name = "comboBoxEdit5";
            this.comboBoxEdit5.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit5.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit5.TabIndex = 52;
            // 
            // simpleButton6
            // 
            this.simpleButton6.Location = new System.Drawing.Point(728, 432);
            this.simpleButton6.Name = "simpleButton6";
            this.simpleButton6.Size = new System.Drawing.Size(34, 20);
            this.simpleButton6.TabIndex = 57;
            this.simpleButton6.Text = "...";
            // 
            // labelControl17
            // 
            this.labelControl17.CausesValidation = false;
            this.labelControl17.Location = new System.Drawing.Point(458, 435);
            this.labelControl17.Name = "labelControl17";
            this.labelControl17.Size = new System.Drawing.Size(44, 13);
            this.labelControl17.TabIndex = 56;
            this.labelControl17.Text = "PID Error";
            // 
            // comboBoxEdit6
            // 
            this.comboBoxEdit6.Location = new System.Drawing.Point(554, 432);
            this.comboBoxEdit6.MenuManager = this.barManager1;
            this.comboBoxEdit6.Name = "comboBoxEdit6";
            this.comboBoxEdit6.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit6.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit6.TabIndex = 55;
            // 
            // simpleButton7
            // 
            this.simpleButton7.Location = new System.Drawing.Point(728, 458);
            this.simpleButton7.Name = "simpleButton7";
            this.simpleButton7.Size = new System.Drawing.Size(34, 20);
            this.simpleButton7.TabIndex = 60;
            this.simpleButton7.Text = "...";
            // 
            // labelControl18
            // 
            this.labelControl18.CausesValidation = false;
            this.labelControl18.Location = new System.Drawing.Point(458, 461);
            this.labelControl18.Name = "labelControl18";
            this.labelControl18.Size = new System.Drawing.Size(39, 13);
            this.labelControl18.TabIndex = 59;
            this.labelControl18.Text = "Kp Total";
            // 
            // comboBoxEdit7
            // 
            this.comboBoxEdit7.Location = new System.Drawing.Point(554, 458);
            this.comboBoxEdit7.MenuManager = this.barManager1;
            this.comboBoxEdit7.Name = "comboBoxEdit7";
            this.comboBoxEdit7.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit7.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit7.TabIndex = 58;
            // 
            // simpleButton8
            // 
            this.simpleButton8.Location = new System.Drawing.Point(728, 484);
            this.simpleButton8.Name = "simpleButton8";
            this.simpleButton8.Size = new System.Drawing.Size(34, 20);
            this.simpleButton8.TabIndex = 63;
            this.simpleButton8.Text = "...";
            // 
            // labelControl19
            // 
            this.labelControl19.CausesValidation = false;
            this.labelControl19.Location = new System.Drawing.Point(458, 487);
            this.labelControl19.Name = "labelControl19";
            this.labelControl19.Size = new System.Drawing.Size(35, 13);
            this.labelControl19.TabIndex = 62;
            this.labelControl19.Text = "Ki Total";
            // 
            // comboBoxEdit8
            // 
            this.comboBoxEdit8.Location = new System.Drawing.Point(554, 484);
            this.comboBoxEdit8.MenuManager = this.barManager1;
            this.comboBoxEdit8.Name = "comboBoxEdit8";
            this.comboBoxEdit8.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit8.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit8.TabIndex = 61;
            // 
            // simpleButton9
            // 
            this.simpleButton9.Location = new System.Drawing.Point(728, 510);
            this.simpleButton9.Name = "simpleButton9";
            this.simpleButton9.Size = new System.Drawing.Size(34, 20);
            this.simpleButton9.TabIndex = 66;
            this.simpleButton9.Text = "...";
            // 
            // labelControl20
            // 
            this.labelControl20.CausesValidation = false;
            this.labelControl20.Location = new System.Drawing.Point(458, 513);
            this.labelControl20.Name = "labelControl20";
            this.labelControl20.Size = new System.Drawing.Size(39, 13);
            this.labelControl20.TabIndex = 65;
            this.labelControl20.Text = "Kd Total";
            // 
            // comboBoxEdit9
            // 
            this.comboBoxEdit9.Location = new System.Drawing.Point(554, 510);
            this.comboBoxEdit9.MenuManager = this.barManager1;
            this.comboBoxEdit9.Name = "comboBoxEdit9";
            this.comboBoxEdit9.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit9.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit9.TabIndex = 64;
            // 
            // simpleButton10
            // 
            this.simpleButton10.Location = new System.Drawing.Point(728, 536);
            this.simpleButton10.Name = "simpleButton10";
            this.simpleButton10.Size = new System.Drawing.Size(34, 20);
            this.simpleButton10.TabIndex = 69;
            this.simpleButton10.Text = "...";
            // 
            // labelControl21
            // 
            this.labelControl21.CausesValidation = false;
            this.labelControl21.Location = new System.Drawing.Point(458, 539);
            this.labelControl21.Name = "labelControl21";
            this.labelControl21.Size = new System.Drawing.Size(47, 13);
            this.labelControl21.TabIndex = 68;
            this.labelControl21.Text = "Kpid Total";
            // 
            // comboBoxEdit10
            // 
            this.comboBoxEdit10.Location = new System.Drawing.Point(554, 536);
            this.comboBoxEdit10.MenuManager = this.barManager1;
            this.comboBoxEdit10.Name = "comboBoxEdit10";
            this.comboBoxEdit10.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit10.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit10.TabIndex = 67;
            // 
            // simpleButton11
            // 
            this.simpleButton11.Location = new System.Drawing.Point(728, 562);
            this.simpleButton11.Name = "simpleButton11";
            this.simpleButton11.Size = new System.Drawing.Size(34, 20);
            this.simpleButton11.TabIndex = 72;
            this.simpleButton11.Text = "...";
            // 
            // labelControl22
            // 
            this.labelControl22.CausesValidation = false;
            this.labelControl22.Location = new System.Drawing.Point(458, 565);
            this.labelControl22.Name = "labelControl22";
            this.labelControl22.Size = new System.Drawing.Size(67, 13);
            this.labelControl22.TabIndex = 71;
            this.labelControl22.Text = "Min Output %";
            // 
            // comboBoxEdit11
            // 
            this.comboBoxEdit11.Location = new System.Drawing.Point(554, 562);
            this.comboBoxEdit11.MenuManager = this.barManager1;
            this.comboBoxEdit11.Name = "comboBoxEdit11";
            this.comboBoxEdit11.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit11.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit11.TabIndex = 70;
            // 
            // simpleButton12
            // 
            this.simpleButton12.Location = new System.Drawing.Point(728, 588);
            this.simpleButton12.Name = "simpleButton12";
            this.simpleButton12.Size = new System.Drawing.Size(34, 20);
            this.simpleButton12.TabIndex = 75;
            this.simpleButton12.Text = "...";
            // 
            // labelControl23
            // 
            this.labelControl23.CausesValidation = false;
            this.labelControl23.Location = new System.Drawing.Point(458, 591);
            this.labelControl23.Name = "labelControl23";
            this.labelControl23.Size = new System.Drawing.Size(71, 13);
            this.labelControl23.TabIndex = 74;
            this.labelControl23.Text = "Max Output %";
            // 
            // comboBoxEdit12
            // 
            this.comboBoxEdit12.Location = new System.Drawing.Point(554, 588);
            this.comboBoxEdit12.MenuManager = this.barManager1;
            this.comboBoxEdit12.Name = "comboBoxEdit12";
            this.comboBoxEdit12.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit12.Size = new System.Drawing.Size(164, 20);
            this.comboBoxEdit12.TabIndex = 73;
            // 
            // ControlGroupEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButton12);
            this.Controls.Add(this.labelControl23);
            this.Controls.Add(this.comboBoxEdit12);
            this.Controls.Add(this.simpleButton11);
            this.Controls.Add(this.labelControl22);
            this.Controls.Add(this.comboBoxEdit11);
            this.Controls.Add(this.simpleButton10);
            this.Controls.Add(this.labelControl21);
            this.Controls.Add(this.comboBoxEdit10);
            this.Controls.Add(this.simpleButton9);
            this.Controls.Add(this.labelControl20);
            this.Controls.Add(this.comboBoxEdit9);
            this.Controls.Add(this.simpleButton8);
            this.Controls.Add(this.labelControl19);
            this.Controls.Add(this.comboBoxEdit8);
            this.Controls.Add(this.simpleButton7);
            this.Controls.Add(this.labelControl18);
            this.Controls.Add(this.comboBoxEdit7);
            this.Controls.Add(this.simpleButton6);
            this.Controls.Add(this.labelControl17);
            this.Controls.Add(this.comboBoxEdit6);
            this.Controls.Add(this.simpleButton5);
            this.Controls.Add(this.labelControl16);
            this.Controls.Add(this.comboBoxEdit5);
            this.Controls.Add(this.simpleButton4);
            this.Controls.Add(this.labelControl15);
            this.Controls.Add(this.comboBoxEdit4);
            this.Controls.Add(this.simpleButton3);
            this.Controls.Add(this.labelControl14);
            this.Controls.Add(this.comboBoxEdit3);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.labelControl12);
            this.Controls.Add(this.comboBoxEdit2);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.labelControl11);
            this.Controls.Add(this.comboBoxEdit1);
            this.Controls.Add(this.txtOutputMax);
            this.Controls.Add(this.txtOutputMin);
            this.Controls.Add(this.txtFeedbackMax);
            this.Controls.Add(this.txtFeedbackMin);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnFeedforward);
            this.Controls.Add(this.labelControl10);
            this.Controls.Add(this.cmbFeedforward);
            this.Controls.Add(this.btnOutput);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.cmbOutput);
            this.Controls.Add(this.btnFeedback);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.cmbFeedback);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.cmbLoopSetpointMax);
            this.Controls.Add(this.cmbLoopSetpointMin);
            this.Controls.Add(this.btnLoopSetpoint);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.cmbLoopSetpoint);
            this.Controls.Add(this.cmbPIDType);
            this.Controls.Add(this.chkReverseActing);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.cmbFrequency);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.txtModeName);
            this.Controls.Add(this.lblModeName);
            this.Controls.Add(this.txtPIDName);
            this.Controls.Add(this.labelPIDName);
            this.Name = "ControlGroupEditor";
            this.Size = new System.Drawing.Size(892, 627);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPIDName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtModeName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.controlGroupEditorBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFrequency.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReverseActing.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPIDType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLoopSetpoint.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLoopSetpointMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLoopSetpointMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFeedback.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOutput.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFeedforward.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbD.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbI.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbP.Properties)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFeedbackMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFeedbackMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutputMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutputMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit5.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit6.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit7.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit8.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit9.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit10.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit11.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit12.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem btnCut;
        private DevExpress.XtraBars.BarButtonItem btnCopy;
        private DevExpress.XtraBars.BarButtonItem btnPaste;
        private DevExpress.XtraEditors.TextEdit txtPIDName;
        private DevExpress.XtraEditors.LabelControl labelPIDName;
        private DevExpress.XtraEditors.TextEdit txtModeName;
        private DevExpress.XtraEditors.LabelControl lblModeName;
        private System.Windows.Forms.BindingSource controlGroupEditorBindingSource;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit cmbFrequency;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.CheckEdit chkReverseActing;
        private DevExpress.XtraEditors.LookUpEdit cmbPIDType;
        private DevExpress.XtraEditors.SimpleButton btnLoopSetpoint;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLoopSetpoint;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLoopSetpointMax;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLoopSetpointMin;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.SimpleButton btnOutput;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.ComboBoxEdit cmbOutput;
        private DevExpress.XtraEditors.SimpleButton btnFeedback;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.ComboBoxEdit cmbFeedback;
        private DevExpress.XtraEditors.SimpleButton btnFeedforward;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.ComboBoxEdit cmbFeedforward;
        private DevExpress.XtraEditors.ComboBoxEdit cmbP;
        private DevExpress.XtraEditors.LabelControl lblD;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.ComboBoxEdit cmbD;
        private DevExpress.XtraEditors.ComboBoxEdit cmbI;
        private DevExpress.XtraEditors.LabelControl lblI;
        private System.Windows.Forms.GroupBox groupBox1;
        private DevExpress.XtraEditors.TextEdit txtOutputMax;
        private DevExpress.XtraEditors.TextEdit txtOutputMin;
        private DevExpress.XtraEditors.TextEdit txtFeedbackMax;
        private DevExpress.XtraEditors.TextEdit txtFeedbackMin;
        private DevExpress.XtraEditors.SimpleButton simpleButton12;
        private DevExpress.XtraEditors.LabelControl labelControl23;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit12;
        private DevExpress.XtraEditors.SimpleButton simpleButton11;
        private DevExpress.XtraEditors.LabelControl labelControl22;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit11;
        private DevExpress.XtraEditors.SimpleButton simpleButton10;
        private DevExpress.XtraEditors.LabelControl labelControl21;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit10;
        private DevExpress.XtraEditors.SimpleButton simpleButton9;
        private DevExpress.XtraEditors.LabelControl labelControl20;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit9;
        private DevExpress.XtraEditors.SimpleButton simpleButton8;
        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit8;
        private DevExpress.XtraEditors.SimpleButton simpleButton7;
        private DevExpress.XtraEditors.LabelControl labelControl18;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit7;
        private DevExpress.XtraEditors.SimpleButton simpleButton6;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit6;
        private DevExpress.XtraEditors.SimpleButton simpleButton5;
        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit5;
        private DevExpress.XtraEditors.SimpleButton simpleButton4;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit4;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit3;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit2;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;
    }
}
