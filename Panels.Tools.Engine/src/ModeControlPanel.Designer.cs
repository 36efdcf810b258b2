namespace Panels.Tools.Engine
{
    partial class ModeControlPanel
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelRamp1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelRampTarget1 = new DevExpress.XtraEditors.LabelControl();
            this.labelRampTime1 = new DevExpress.XtraEditors.LabelControl();
            this.textEditRampTarget1 = new DevExpress.XtraEditors.TextEdit();
            this.styleController1 = new DevExpress.XtraEditors.StyleController(this.components);
            this.textEditRampTime1 = new DevExpress.XtraEditors.TextEdit();
            this.tableLayoutPanelRampButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnRampBegin = new DevExpress.XtraEditors.SimpleButton();
            this.btnRampStop = new DevExpress.XtraEditors.SimpleButton();
            this.btnRampClose = new DevExpress.XtraEditors.SimpleButton();
            this.tableLayoutPanelRamp2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelRampTarget2 = new DevExpress.XtraEditors.LabelControl();
            this.labelRampTime2 = new DevExpress.XtraEditors.LabelControl();
            this.textEditRampTarget2 = new DevExpress.XtraEditors.TextEdit();
            this.textEditRampTime2 = new DevExpress.XtraEditors.TextEdit();
            this.tableLayoutPanelRange2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelUnits2 = new DevExpress.XtraEditors.LabelControl();
            this.labelMax2 = new DevExpress.XtraEditors.LabelControl();
            this.labelMin2 = new DevExpress.XtraEditors.LabelControl();
            this.trackBarControl2 = new DevExpress.XtraEditors.TrackBarControl();
            this.textEditValue2 = new DevExpress.XtraEditors.TextEdit();
            this.labelName2 = new DevExpress.XtraEditors.LabelControl();
            this.labelName1 = new DevExpress.XtraEditors.LabelControl();
            this.textEditValue1 = new DevExpress.XtraEditors.TextEdit();
            this.trackBarControl1 = new DevExpress.XtraEditors.TrackBarControl();
            this.dropDownButtonMode = new DevExpress.XtraEditors.DropDownButton();
            this.popupMenuModes = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.labelRamp = new DevExpress.XtraEditors.LabelControl();
            this.labelGroup1 = new DevExpress.XtraEditors.LabelControl();
            this.labelGroup2 = new DevExpress.XtraEditors.LabelControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelRange1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelUnits1 = new DevExpress.XtraEditors.LabelControl();
            this.labelMax1 = new DevExpress.XtraEditors.LabelControl();
            this.labelMin1 = new DevExpress.XtraEditors.LabelControl();
            this.popupMenuActions = new DevExpress.XtraBars.PopupMenu(this.components);
            this.menuShowRamp = new DevExpress.XtraBars.BarCheckItem();
            this.barManager2 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanelRamp1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRampTarget1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.styleController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRampTime1.Properties)).BeginInit();
            this.tableLayoutPanelRampButtons.SuspendLayout();
            this.tableLayoutPanelRamp2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRampTarget2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRampTime2.Properties)).BeginInit();
            this.tableLayoutPanelRange2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditValue2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditValue1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuModes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.tableLayoutPanelRange1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager2)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelRamp1, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelRampButtons, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelRamp2, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelRange2, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.trackBarControl2, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.textEditValue2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelName2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelName1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textEditValue1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.trackBarControl1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dropDownButtonMode, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelRamp, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.labelGroup1, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.labelGroup2, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelRange1, 0, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 11;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(382, 273);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanelRamp1
            // 
            this.tableLayoutPanelRamp1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelRamp1.AutoSize = true;
            this.tableLayoutPanelRamp1.ColumnCount = 2;
            this.tableLayoutPanelRamp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelRamp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelRamp1.Controls.Add(this.labelRampTarget1, 0, 0);
            this.tableLayoutPanelRamp1.Controls.Add(this.labelRampTime1, 0, 1);
            this.tableLayoutPanelRamp1.Controls.Add(this.textEditRampTarget1, 1, 0);
            this.tableLayoutPanelRamp1.Controls.Add(this.textEditRampTime1, 1, 1);
            this.tableLayoutPanelRamp1.Location = new System.Drawing.Point(3, 180);
            this.tableLayoutPanelRamp1.Name = "tableLayoutPanelRamp1";
            this.tableLayoutPanelRamp1.RowCount = 1;
            this.tableLayoutPanelRamp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelRamp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelRamp1.Size = new System.Drawing.Size(185, 52);
            this.tableLayoutPanelRamp1.TabIndex = 12;
            // 
            // labelRampTarget1
            // 
            this.labelRampTarget1.Location = new System.Drawing.Point(3, 3);
            this.labelRampTarget1.Name = "labelRampTarget1";
            this.labelRampTarget1.Size = new System.Drawing.Size(36, 13);
            this.labelRampTarget1.TabIndex = 0;
            this.labelRampTarget1.Text = "Target:";
            // 
            // labelRampTime1
            // 
            this.labelRampTime1.Location = new System.Drawing.Point(3, 29);
            this.labelRampTime1.Name = "labelRampTime1";
            this.labelRampTime1.Size = new System.Drawing.Size(53, 13);
            this.labelRampTime1.TabIndex = 1;
            this.labelRampTime1.Text = "Time (sec):";
            // 
            // textEditRampTarget1
            // 
            this.textEditRampTarget1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditRampTarget1.Location = new System.Drawing.Point(62, 3);
            this.textEditRampTarget1.Name = "textEditRampTarget1";
            this.textEditRampTarget1.Size = new System.Drawing.Size(120, 20);
            this.textEditRampTarget1.StyleController = this.styleController1;
            this.textEditRampTarget1.TabIndex = 2;
            // 
            // styleController1
            // 
            this.styleController1.AppearanceDisabled.ForeColor = System.Drawing.Color.White;
            this.styleController1.AppearanceDisabled.Options.UseForeColor = true;
            // 
            // textEditRampTime1
            // 
            this.textEditRampTime1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditRampTime1.Location = new System.Drawing.Point(62, 29);
            this.textEditRampTime1.Name = "textEditRampTime1";
            this.textEditRampTime1.Size = new System.Drawing.Size(120, 20);
            this.textEditRampTime1.StyleController = this.styleController1;
            this.textEditRampTime1.TabIndex = 3;
            // 
            // tableLayoutPanelRampButtons
            // 
            this.tableLayoutPanelRampButtons.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tableLayoutPanelRampButtons.AutoSize = true;
            this.tableLayoutPanelRampButtons.ColumnCount = 3;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanelRampButtons, 2);
            this.tableLayoutPanelRampButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelRampButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelRampButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelRampButtons.Controls.Add(this.btnRampBegin, 0, 0);
            this.tableLayoutPanelRampButtons.Controls.Add(this.btnRampStop, 1, 0);
            this.tableLayoutPanelRampButtons.Controls.Add(this.btnRampClose, 2, 0);
            this.tableLayoutPanelRampButtons.Location = new System.Drawing.Point(30, 238);
            this.tableLayoutPanelRampButtons.Name = "tableLayoutPanelRampButtons";
            this.tableLayoutPanelRampButtons.RowCount = 1;
            this.tableLayoutPanelRampButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelRampButtons.Size = new System.Drawing.Size(321, 29);
            this.tableLayoutPanelRampButtons.TabIndex = 15;
            // 
            // btnRampBegin
            // 
            this.btnRampBegin.Location = new System.Drawing.Point(16, 3);
            this.btnRampBegin.Margin = new System.Windows.Forms.Padding(16, 3, 16, 3);
            this.btnRampBegin.Name = "btnRampBegin";
            this.btnRampBegin.Size = new System.Drawing.Size(75, 23);
            this.btnRampBegin.TabIndex = 0;
            this.btnRampBegin.Text = "Begin Ramp";
            this.btnRampBegin.Click += new System.EventHandler(this.btnRampBegin_Click);
            // 
            // btnRampStop
            // 
            this.btnRampStop.Enabled = false;
            this.btnRampStop.Location = new System.Drawing.Point(123, 3);
            this.btnRampStop.Margin = new System.Windows.Forms.Padding(16, 3, 16, 3);
            this.btnRampStop.Name = "btnRampStop";
            this.btnRampStop.Size = new System.Drawing.Size(75, 23);
            this.btnRampStop.TabIndex = 1;
            this.btnRampStop.Text = "Stop Ramp";
            this.btnRampStop.Click += new System.EventHandler(this.btnRampStop_Click);
            // 
            // btnRampClose
            // 
            this.btnRampClose.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.btnRampClose.Appearance.Options.UseBackColor = true;
            this.btnRampClose.Location = new System.Drawing.Point(230, 3);
            this.btnRampClose.Margin = new System.Windows.Forms.Padding(16, 3, 16, 3);
            this.btnRampClose.Name = "btnRampClose";
            this.btnRampClose.Size = new System.Drawing.Size(75, 23);
            this.btnRampClose.TabIndex = 2;
            this.btnRampClose.Text = "Close Ramp";
            this.btnRampClose.Click += new System.EventHandler(this.btnRampClose_Click);
            // 
            // tableLayoutPanelRamp2
            // 
            this.tableLayoutPanelRamp2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelRamp2.AutoSize = true;
            this.tableLayoutPanelRamp2.ColumnCount = 2;
            this.tableLayoutPanelRamp2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelRamp2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelRamp2.Controls.Add(this.labelRampTarget2, 0, 0);
            this.tableLayoutPanelRamp2.Controls.Add(this.labelRampTime2, 0, 1);
            this.tableLayoutPanelRamp2.Controls.Add(this.textEditRampTarget2, 1, 0);
            this.tableLayoutPanelRamp2.Controls.Add(this.textEditRampTime2, 1, 1);
            this.tableLayoutPanelRamp2.Location = new System.Drawing.Point(194, 180);
            this.tableLayoutPanelRamp2.Name = "tableLayoutPanelRamp2";
            this.tableLayoutPanelRamp2.RowCount = 2;
            this.tableLayoutPanelRamp2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelRamp2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelRamp2.Size = new System.Drawing.Size(185, 52);
            this.tableLayoutPanelRamp2.TabIndex = 13;
            // 
            // labelRampTarget2
            // 
            this.labelRampTarget2.Location = new System.Drawing.Point(3, 3);
            this.labelRampTarget2.Name = "labelRampTarget2";
            this.labelRampTarget2.Size = new System.Drawing.Size(36, 13);
            this.labelRampTarget2.TabIndex = 0;
            this.labelRampTarget2.Text = "Target:";
            // 
            // labelRampTime2
            // 
            this.labelRampTime2.Location = new System.Drawing.Point(3, 29);
            this.labelRampTime2.Name = "labelRampTime2";
            this.labelRampTime2.Size = new System.Drawing.Size(53, 13);
            this.labelRampTime2.TabIndex = 1;
            this.labelRampTime2.Text = "Time (sec):";
            // 
            // textEditRampTarget2
            // 
            this.textEditRampTarget2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditRampTarget2.Location = new System.Drawing.Point(62, 3);
            this.textEditRampTarget2.Name = "textEditRampTarget2";
            this.textEditRampTarget2.Size = new System.Drawing.Size(120, 20);
            this.textEditRampTarget2.StyleController = this.styleController1;
            this.textEditRampTarget2.TabIndex = 2;
            // 
            // textEditRampTime2
            // 
            this.textEditRampTime2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditRampTime2.Location = new System.Drawing.Point(62, 29);
            this.textEditRampTime2.Name = "textEditRampTime2";
            this.textEditRampTime2.Size = new System.Drawing.Size(120, 20);
            this.textEditRampTime2.StyleController = this.styleController1;
            this.textEditRampTime2.TabIndex = 3;
            // 
            // tableLayoutPanelRange2
            // 
            this.tableLayoutPanelRange2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelRange2.AutoSize = true;
            this.tableLayoutPanelRange2.ColumnCount = 3;
            this.tableLayoutPanelRange2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelRange2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelRange2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelRange2.Controls.Add(this.labelUnits2, 1, 0);
            this.tableLayoutPanelRange2.Controls.Add(this.labelMax2, 2, 0);
            this.tableLayoutPanelRange2.Controls.Add(this.labelMin2, 0, 0);
            this.tableLayoutPanelRange2.Location = new System.Drawing.Point(194, 80);
            this.tableLayoutPanelRange2.Name = "tableLayoutPanelRange2";
            this.tableLayoutPanelRange2.RowCount = 1;
            this.tableLayoutPanelRange2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelRange2.Size = new System.Drawing.Size(185, 19);
            this.tableLayoutPanelRange2.TabIndex = 8;
            // 
            // labelUnits2
            // 
            this.labelUnits2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelUnits2.Location = new System.Drawing.Point(76, 3);
            this.labelUnits2.Name = "labelUnits2";
            this.labelUnits2.Size = new System.Drawing.Size(30, 13);
            this.labelUnits2.TabIndex = 3;
            this.labelUnits2.Text = "Units2";
            // 
            // labelMax2
            // 
            this.labelMax2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMax2.Location = new System.Drawing.Point(156, 3);
            this.labelMax2.Name = "labelMax2";
            this.labelMax2.Size = new System.Drawing.Size(26, 13);
            this.labelMax2.TabIndex = 1;
            this.labelMax2.Text = "Max2";
            // 
            // labelMin2
            // 
            this.labelMin2.Location = new System.Drawing.Point(3, 3);
            this.labelMin2.Name = "labelMin2";
            this.labelMin2.Size = new System.Drawing.Size(22, 13);
            this.labelMin2.TabIndex = 0;
            this.labelMin2.Text = "Min2";
            // 
            // trackBarControl2
            // 
            this.trackBarControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarControl2.EditValue = null;
            this.trackBarControl2.Location = new System.Drawing.Point(194, 48);
            this.trackBarControl2.Name = "trackBarControl2";
            this.trackBarControl2.Properties.LabelAppearance.Options.UseTextOptions = true;
            this.trackBarControl2.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.trackBarControl2.Properties.LargeChange = 200;
            this.trackBarControl2.Properties.Maximum = 2000;
            this.trackBarControl2.Properties.TickFrequency = 200;
            this.trackBarControl2.Size = new System.Drawing.Size(185, 26);
            this.trackBarControl2.TabIndex = 7;
            this.trackBarControl2.EditValueChanged += new System.EventHandler(this.OnTrackBarValueChanged);
            this.trackBarControl2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnTrackBarKeyDown);
            this.trackBarControl2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTrackBarKeyUp);
            this.trackBarControl2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTrackBarMouseDown);
            this.trackBarControl2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTrackBarMouseUp);
            // 
            // textEditValue2
            // 
            this.textEditValue2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textEditValue2.Location = new System.Drawing.Point(194, 22);
            this.textEditValue2.Name = "textEditValue2";
            this.textEditValue2.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditValue2.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditValue2.Size = new System.Drawing.Size(185, 20);
            this.textEditValue2.StyleController = this.styleController1;
            this.textEditValue2.TabIndex = 6;
            this.textEditValue2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditValueKeyPress);
            this.textEditValue2.Leave += new System.EventHandler(this.OnEditValueLeave);
            // 
            // labelName2
            // 
            this.labelName2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelName2.Location = new System.Drawing.Point(256, 3);
            this.labelName2.Name = "labelName2";
            this.labelName2.Size = new System.Drawing.Size(60, 13);
            this.labelName2.TabIndex = 5;
            this.labelName2.Text = "<HS2Label>";
            // 
            // labelName1
            // 
            this.labelName1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelName1.Location = new System.Drawing.Point(65, 3);
            this.labelName1.Name = "labelName1";
            this.labelName1.Size = new System.Drawing.Size(60, 13);
            this.labelName1.TabIndex = 0;
            this.labelName1.Text = "<HS1Label>";
            // 
            // textEditValue1
            // 
            this.textEditValue1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textEditValue1.Location = new System.Drawing.Point(3, 22);
            this.textEditValue1.Name = "textEditValue1";
            this.textEditValue1.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditValue1.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditValue1.Size = new System.Drawing.Size(185, 20);
            this.textEditValue1.StyleController = this.styleController1;
            this.textEditValue1.TabIndex = 1;
            this.textEditValue1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnEditValueKeyPress);
            this.textEditValue1.Leave += new System.EventHandler(this.OnEditValueLeave);
            // 
            // trackBarControl1
            // 
            this.trackBarControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarControl1.EditValue = null;
            this.trackBarControl1.Location = new System.Drawing.Point(3, 48);
            this.trackBarControl1.Name = "trackBarControl1";
            this.trackBarControl1.Properties.LabelAppearance.Options.UseTextOptions = true;
            this.trackBarControl1.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.trackBarControl1.Properties.LargeChange = 200;
            this.trackBarControl1.Properties.Maximum = 2000;
            this.trackBarControl1.Properties.TickFrequency = 200;
            this.trackBarControl1.Size = new System.Drawing.Size(185, 26);
            this.trackBarControl1.TabIndex = 2;
            this.trackBarControl1.EditValueChanged += new System.EventHandler(this.OnTrackBarValueChanged);
            this.trackBarControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnTrackBarKeyDown);
            this.trackBarControl1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTrackBarKeyUp);
            this.trackBarControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTrackBarMouseDown);
            this.trackBarControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTrackBarMouseUp);
            // 
            // dropDownButtonMode
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.dropDownButtonMode, 2);
            this.dropDownButtonMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.dropDownButtonMode.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.dropDownButtonMode.DropDownControl = this.popupMenuModes;
            this.dropDownButtonMode.Location = new System.Drawing.Point(3, 105);
            this.dropDownButtonMode.MenuManager = this.barManager1;
            this.dropDownButtonMode.Name = "dropDownButtonMode";
            this.dropDownButtonMode.Size = new System.Drawing.Size(376, 23);
            this.dropDownButtonMode.TabIndex = 3;
            this.dropDownButtonMode.Text = "<Selected Mode>";
            // 
            // popupMenuModes
            // 
            this.popupMenuModes.Manager = this.barManager1;
            this.popupMenuModes.MenuAppearance.AppearanceMenu.Normal.Options.UseTextOptions = true;
            this.popupMenuModes.MenuAppearance.AppearanceMenu.Normal.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.popupMenuModes.MenuDrawMode = DevExpress.XtraBars.MenuDrawMode.LargeImagesText;
            this.popupMenuModes.Name = "popupMenuModes";
            this.popupMenuModes.Popup += new System.EventHandler(this.popupMenuModes_Popup);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 6;
            this.barManager1.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barManager1_ItemPress);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(382, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 273);
            this.barDockControlBottom.Size = new System.Drawing.Size(382, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 273);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(382, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 273);
            // 
            // labelRamp
            // 
            this.labelRamp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tableLayoutPanel1.SetColumnSpan(this.labelRamp, 2);
            this.labelRamp.Location = new System.Drawing.Point(140, 142);
            this.labelRamp.Name = "labelRamp";
            this.labelRamp.Size = new System.Drawing.Size(102, 13);
            this.labelRamp.TabIndex = 15;
            this.labelRamp.Text = "Manual Ramp Control";
            // 
            // labelGroup1
            // 
            this.labelGroup1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelGroup1.Location = new System.Drawing.Point(20, 161);
            this.labelGroup1.Name = "labelGroup1";
            this.labelGroup1.Size = new System.Drawing.Size(150, 13);
            this.labelGroup1.TabIndex = 16;
            this.labelGroup1.Text = "<PidControlLoopGroup1Name>";
            // 
            // labelGroup2
            // 
            this.labelGroup2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelGroup2.Location = new System.Drawing.Point(211, 161);
            this.labelGroup2.Name = "labelGroup2";
            this.labelGroup2.Size = new System.Drawing.Size(150, 13);
            this.labelGroup2.TabIndex = 17;
            this.labelGroup2.Text = "<PidControlLoopGroup2Name>";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox1, 2);
            this.groupBox1.Location = new System.Drawing.Point(3, 134);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(376, 2);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanelRange1
            // 
            this.tableLayoutPanelRange1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelRange1.AutoSize = true;
            this.tableLayoutPanelRange1.ColumnCount = 3;
            this.tableLayoutPanelRange1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelRange1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelRange1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelRange1.Controls.Add(this.labelUnits1, 1, 0);
            this.tableLayoutPanelRange1.Controls.Add(this.labelMax1, 2, 0);
            this.tableLayoutPanelRange1.Controls.Add(this.labelMin1, 0, 0);
            this.tableLayoutPanelRange1.Location = new System.Drawing.Point(3, 80);
            this.tableLayoutPanelRange1.Name = "tableLayoutPanelRange1";
            this.tableLayoutPanelRange1.RowCount = 1;
            this.tableLayoutPanelRange1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelRange1.Size = new System.Drawing.Size(185, 19);
            this.tableLayoutPanelRange1.TabIndex = 4;
            // 
            // labelUnits1
            // 
            this.labelUnits1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelUnits1.Location = new System.Drawing.Point(76, 3);
            this.labelUnits1.Name = "labelUnits1";
            this.labelUnits1.Size = new System.Drawing.Size(30, 13);
            this.labelUnits1.TabIndex = 2;
            this.labelUnits1.Text = "Units1";
            // 
            // labelMax1
            // 
            this.labelMax1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMax1.Location = new System.Drawing.Point(156, 3);
            this.labelMax1.Name = "labelMax1";
            this.labelMax1.Size = new System.Drawing.Size(26, 13);
            this.labelMax1.TabIndex = 1;
            this.labelMax1.Text = "Max1";
            // 
            // labelMin1
            // 
            this.labelMin1.Location = new System.Drawing.Point(3, 3);
            this.labelMin1.Name = "labelMin1";
            this.labelMin1.Size = new System.Drawing.Size(22, 13);
            this.labelMin1.TabIndex = 0;
            this.labelMin1.Text = "Min1";
            // 
            // popupMenuActions
            // 
            this.popupMenuActions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuShowRamp)});
            this.popupMenuActions.Manager = this.barManager2;
            this.popupMenuActions.Name = "popupMenuActions";
            // 
            // menuShowRamp
            // 
            this.menuShowRamp.Caption = "Show Ramp Controls";
            this.menuShowRamp.Id = 6;
            this.menuShowRamp.Name = "menuShowRamp";
            this.menuShowRamp.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.menuShowRamp_CheckedChanged);
            // 
            // barManager2
            // 
            this.barManager2.DockControls.Add(this.barDockControl1);
            this.barManager2.DockControls.Add(this.barDockControl2);
            this.barManager2.DockControls.Add(this.barDockControl3);
            this.barManager2.DockControls.Add(this.barDockControl4);
            this.barManager2.Form = this;
            this.barManager2.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuShowRamp});
            this.barManager2.MaxItemId = 7;
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControl1.Location = new System.Drawing.Point(0, 0);
            this.barDockControl1.Size = new System.Drawing.Size(382, 0);
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControl2.Location = new System.Drawing.Point(0, 273);
            this.barDockControl2.Size = new System.Drawing.Size(382, 0);
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControl3.Location = new System.Drawing.Point(0, 0);
            this.barDockControl3.Size = new System.Drawing.Size(0, 273);
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControl4.Location = new System.Drawing.Point(382, 0);
            this.barDockControl4.Size = new System.Drawing.Size(0, 273);
            // 
            // ModeControlPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.Name = "ModeControlPanel";
            this.Size = new System.Drawing.Size(382, 273);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanelRamp1.ResumeLayout(false);
            this.tableLayoutPanelRamp1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRampTarget1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.styleController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRampTime1.Properties)).EndInit();
            this.tableLayoutPanelRampButtons.ResumeLayout(false);
            this.tableLayoutPanelRamp2.ResumeLayout(false);
            this.tableLayoutPanelRamp2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRampTarget2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRampTime2.Properties)).EndInit();
            this.tableLayoutPanelRange2.ResumeLayout(false);
            this.tableLayoutPanelRange2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditValue2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditValue1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuModes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.tableLayoutPanelRange1.ResumeLayout(false);
            this.tableLayoutPanelRange1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager2)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.TextEdit textEditValue2;
        private DevExpress.XtraEditors.LabelControl labelName2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRange2;
        private DevExpress.XtraEditors.LabelControl labelMax2;
        private DevExpress.XtraEditors.LabelControl labelMin2;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRamp2;
        private DevExpress.XtraEditors.LabelControl labelRampTarget2;
        private DevExpress.XtraEditors.LabelControl labelRampTime2;
        private DevExpress.XtraEditors.TextEdit textEditRampTarget2;
        private DevExpress.XtraEditors.TextEdit textEditRampTime2;
        private DevExpress.XtraEditors.LabelControl labelGroup2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRamp1;
        private DevExpress.XtraEditors.LabelControl labelRampTarget1;
        private DevExpress.XtraEditors.LabelControl labelRampTime1;
        private DevExpress.XtraEditors.TextEdit textEditRampTarget1;
        private DevExpress.XtraEditors.TextEdit textEditRampTime1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRampButtons;
        private DevExpress.XtraEditors.SimpleButton btnRampBegin;
        private DevExpress.XtraEditors.SimpleButton btnRampStop;
        private DevExpress.XtraEditors.SimpleButton btnRampClose;
        private DevExpress.XtraEditors.LabelControl labelName1;
        private DevExpress.XtraEditors.TextEdit textEditValue1;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl1;
        private DevExpress.XtraEditors.DropDownButton dropDownButtonMode;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRange1;
        private DevExpress.XtraEditors.LabelControl labelMax1;
        private DevExpress.XtraEditors.LabelControl labelMin1;
        private DevExpress.XtraEditors.LabelControl labelRamp;
        private DevExpress.XtraEditors.LabelControl labelGroup1;
        private System.Windows.Forms.GroupBox groupBox1;
        private DevExpress.XtraBars.PopupMenu popupMenuModes;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.PopupMenu popupMenuActions;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarManager barManager2;
        private DevExpress.XtraBars.BarCheckItem menuShowRamp;
        private DevExpress.XtraEditors.StyleController styleController1;
        private DevExpress.XtraEditors.LabelControl labelUnits2;
        private DevExpress.XtraEditors.LabelControl labelUnits1;

    }
}
