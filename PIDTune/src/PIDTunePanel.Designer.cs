namespace PIDTune
{
    partial class PIDTunePanel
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
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.LineSeriesView lineSeriesView1 = new DevExpress.XtraCharts.LineSeriesView();
            DevExpress.XtraCharts.Series series2 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.LineSeriesView lineSeriesView2 = new DevExpress.XtraCharts.LineSeriesView();
            DevExpress.XtraCharts.Series series3 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.LineSeriesView lineSeriesView3 = new DevExpress.XtraCharts.LineSeriesView();
            DevExpress.XtraCharts.LineSeriesView lineSeriesView4 = new DevExpress.XtraCharts.LineSeriesView();
            DevExpress.XtraCharts.ChartTitle chartTitle1 = new DevExpress.XtraCharts.ChartTitle();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.chartPID = new DevExpress.XtraCharts.ChartControl();
            this.gridCtrlPidValues = new DevExpress.XtraGrid.GridControl();
            this.gridViewPidValues = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ColName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ColValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ColUnits = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.layoutSquarWave = new System.Windows.Forms.TableLayoutPanel();
            this.labelLowSetting = new System.Windows.Forms.Label();
            this.labelHighSetting = new System.Windows.Forms.Label();
            this.labelPeriod = new System.Windows.Forms.Label();
            this.textLowSetting = new System.Windows.Forms.TextBox();
            this.textHighSetting = new System.Windows.Forms.TextBox();
            this.textPeriod = new System.Windows.Forms.TextBox();
            this.labelStartWave = new System.Windows.Forms.Label();
            this.layoutPIDParams = new System.Windows.Forms.TableLayoutPanel();
            this.labelLoopRate = new System.Windows.Forms.Label();
            this.cboLoopRate = new System.Windows.Forms.ComboBox();
            this.chkHold = new System.Windows.Forms.CheckBox();
            this.layoutLoopRate = new System.Windows.Forms.TableLayoutPanel();
            this.layoutLowerControls = new System.Windows.Forms.TableLayoutPanel();
            this.layoutBase = new System.Windows.Forms.TableLayoutPanel();
            this.layoutLowerLeft = new System.Windows.Forms.TableLayoutPanel();
            this.fltTrackBarPIDSetpoint = new Console.FloatTrackBarCtrl();
            this.fltTrackBarP = new Console.FloatTrackBarCtrl();
            this.fltTrackBarI = new Console.FloatTrackBarCtrl();
            this.fltTrackBarD = new Console.FloatTrackBarCtrl();
            this.btnStartSquareWave = new DevExpress.XtraEditors.CheckButton();
            this.fltTrackBarFeedForward = new Console.FloatTrackBarCtrl();
            this.fltTrackBarFoldbackPct = new Console.FloatTrackBarCtrl();
            this.fltTrackBarFoldbackThr = new Console.FloatTrackBarCtrl();
            this.fltTrackBarOutputMin = new Console.FloatTrackBarCtrl();
            this.fltTrackBarOutputMax = new Console.FloatTrackBarCtrl();
            ((System.ComponentModel.ISupportInitialize)(this.chartPID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCtrlPidValues)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPidValues)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // chartPID
            // 
            this.chartPID.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chartPID.CrosshairEnabled = DevExpress.Utils.DefaultBoolean.False;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.VisualRange.Auto = false;
            xyDiagram1.AxisY.VisualRange.MaxValueSerializable = "1";
            xyDiagram1.AxisY.VisualRange.MinValueSerializable = "0";
            xyDiagram1.AxisY.WholeRange.AlwaysShowZeroLevel = false;
            xyDiagram1.AxisY.WholeRange.Auto = false;
            xyDiagram1.AxisY.WholeRange.MaxValueSerializable = "1";
            xyDiagram1.AxisY.WholeRange.MinValueSerializable = "0";
            this.chartPID.Diagram = xyDiagram1;
            this.chartPID.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartPID.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.BottomOutside;
            this.chartPID.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartPID.Legend.Name = "Default Legend";
            this.chartPID.Location = new System.Drawing.Point(9, 7);
            this.chartPID.LookAndFeel.SkinName = "VS2010";
            this.chartPID.LookAndFeel.UseDefaultLookAndFeel = false;
            this.chartPID.Margin = new System.Windows.Forms.Padding(4);
            this.chartPID.Name = "chartPID";
            series1.Name = "Series 1";
            series1.View = lineSeriesView1;
            series2.Name = "Series 2";
            series2.View = lineSeriesView2;
            series3.Name = "Series 3";
            series3.View = lineSeriesView3;
            this.chartPID.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series1,
        series2,
        series3};
            this.chartPID.SeriesTemplate.View = lineSeriesView4;
            this.chartPID.Size = new System.Drawing.Size(2032, 399);
            this.chartPID.TabIndex = 4;
            chartTitle1.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chartPID.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
        chartTitle1});
            this.chartPID.Visible = false;
            // 
            // gridCtrlPidValues
            // 
            this.gridCtrlPidValues.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.gridCtrlPidValues.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(4);
            this.gridCtrlPidValues.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridCtrlPidValues.Location = new System.Drawing.Point(37, 482);
            this.gridCtrlPidValues.LookAndFeel.SkinName = "VS2010";
            this.gridCtrlPidValues.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridCtrlPidValues.MainView = this.gridViewPidValues;
            this.gridCtrlPidValues.Margin = new System.Windows.Forms.Padding(4);
            this.gridCtrlPidValues.Name = "gridCtrlPidValues";
            this.gridCtrlPidValues.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2,
            this.repositoryItemButtonEdit1});
            this.gridCtrlPidValues.Size = new System.Drawing.Size(587, 114);
            this.gridCtrlPidValues.TabIndex = 5;
            this.gridCtrlPidValues.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewPidValues});
            this.gridCtrlPidValues.Visible = false;
            // 
            // gridViewPidValues
            // 
            this.gridViewPidValues.Appearance.HorzLine.BorderColor = System.Drawing.Color.Transparent;
            this.gridViewPidValues.Appearance.HorzLine.ForeColor = System.Drawing.Color.Transparent;
            this.gridViewPidValues.Appearance.HorzLine.Options.UseBorderColor = true;
            this.gridViewPidValues.Appearance.HorzLine.Options.UseForeColor = true;
            this.gridViewPidValues.Appearance.VertLine.BorderColor = System.Drawing.Color.Transparent;
            this.gridViewPidValues.Appearance.VertLine.Options.UseBorderColor = true;
            this.gridViewPidValues.ColumnPanelRowHeight = 25;
            this.gridViewPidValues.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.ColName,
            this.ColValue,
            this.ColUnits});
            this.gridViewPidValues.GridControl = this.gridCtrlPidValues;
            this.gridViewPidValues.IndicatorWidth = 100;
            this.gridViewPidValues.Name = "gridViewPidValues";
            this.gridViewPidValues.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewPidValues.OptionsCustomization.AllowFilter = false;
            this.gridViewPidValues.OptionsCustomization.AllowGroup = false;
            this.gridViewPidValues.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewPidValues.OptionsCustomization.AllowSort = false;
            this.gridViewPidValues.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewPidValues.OptionsFilter.AllowFilterEditor = false;
            this.gridViewPidValues.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.gridViewPidValues.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewPidValues.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            this.gridViewPidValues.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
            this.gridViewPidValues.OptionsMenu.EnableColumnMenu = false;
            this.gridViewPidValues.OptionsMenu.EnableFooterMenu = false;
            this.gridViewPidValues.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewPidValues.OptionsMenu.ShowAddNewSummaryItem = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewPidValues.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridViewPidValues.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridViewPidValues.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewPidValues.OptionsMenu.ShowSplitItem = false;
            this.gridViewPidValues.OptionsView.ShowDetailButtons = false;
            this.gridViewPidValues.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewPidValues.OptionsView.ShowGroupPanel = false;
            this.gridViewPidValues.RowHeight = 25;
            this.gridViewPidValues.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridViewPidValues_CustomDrawRowIndicator);
            this.gridViewPidValues.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridViewPidValues_ShowingEditor);
            // 
            // ColName
            // 
            this.ColName.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ColName.AppearanceCell.Options.UseFont = true;
            this.ColName.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ColName.AppearanceHeader.Options.UseFont = true;
            this.ColName.Caption = "Name";
            this.ColName.FieldName = "Name";
            this.ColName.MaxWidth = 250;
            this.ColName.Name = "ColName";
            this.ColName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.ColName.OptionsColumn.ReadOnly = true;
            this.ColName.Visible = true;
            this.ColName.VisibleIndex = 0;
            this.ColName.Width = 202;
            // 
            // ColValue
            // 
            this.ColValue.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ColValue.AppearanceCell.Options.UseFont = true;
            this.ColValue.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ColValue.AppearanceHeader.Options.UseFont = true;
            this.ColValue.Caption = "Value";
            this.ColValue.FieldName = "Value";
            this.ColValue.MaxWidth = 250;
            this.ColValue.Name = "ColValue";
            this.ColValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.ColValue.OptionsColumn.ReadOnly = true;
            this.ColValue.Visible = true;
            this.ColValue.VisibleIndex = 1;
            this.ColValue.Width = 125;
            // 
            // ColUnits
            // 
            this.ColUnits.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ColUnits.AppearanceCell.Options.UseFont = true;
            this.ColUnits.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ColUnits.AppearanceHeader.Options.UseFont = true;
            this.ColUnits.Caption = "Units";
            this.ColUnits.FieldName = "Units";
            this.ColUnits.MaxWidth = 150;
            this.ColUnits.Name = "ColUnits";
            this.ColUnits.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.ColUnits.OptionsColumn.ReadOnly = true;
            this.ColUnits.Visible = true;
            this.ColUnits.VisibleIndex = 2;
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.Sorted = true;
            // 
            // repositoryItemComboBox2
            // 
            this.repositoryItemComboBox2.AutoHeight = false;
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            this.repositoryItemComboBox2.Sorted = true;
            // 
            // repositoryItemButtonEdit1
            // 
            this.repositoryItemButtonEdit1.Appearance.Options.UseTextOptions = true;
            this.repositoryItemButtonEdit1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.repositoryItemButtonEdit1.AutoHeight = false;
            this.repositoryItemButtonEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.repositoryItemButtonEdit1.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // layoutSquarWave
            // 
            this.layoutSquarWave.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.layoutSquarWave.ColumnCount = 4;
            this.layoutSquarWave.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layoutSquarWave.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layoutSquarWave.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layoutSquarWave.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layoutSquarWave.Location = new System.Drawing.Point(599, 745);
            this.layoutSquarWave.Margin = new System.Windows.Forms.Padding(4);
            this.layoutSquarWave.Name = "layoutSquarWave";
            this.layoutSquarWave.RowCount = 2;
            this.layoutSquarWave.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layoutSquarWave.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layoutSquarWave.Size = new System.Drawing.Size(148, 101);
            this.layoutSquarWave.TabIndex = 15;
            this.layoutSquarWave.Visible = false;
            // 
            // labelLowSetting
            // 
            this.labelLowSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLowSetting.AutoSize = true;
            this.labelLowSetting.Location = new System.Drawing.Point(46, 750);
            this.labelLowSetting.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLowSetting.Name = "labelLowSetting";
            this.labelLowSetting.Size = new System.Drawing.Size(92, 19);
            this.labelLowSetting.TabIndex = 16;
            this.labelLowSetting.Text = "Low Setting";
            this.labelLowSetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelHighSetting
            // 
            this.labelHighSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHighSetting.AutoSize = true;
            this.labelHighSetting.Location = new System.Drawing.Point(163, 750);
            this.labelHighSetting.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelHighSetting.Name = "labelHighSetting";
            this.labelHighSetting.Size = new System.Drawing.Size(96, 19);
            this.labelHighSetting.TabIndex = 17;
            this.labelHighSetting.Text = "High Setting";
            this.labelHighSetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelPeriod
            // 
            this.labelPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPeriod.AutoSize = true;
            this.labelPeriod.Location = new System.Drawing.Point(269, 750);
            this.labelPeriod.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelPeriod.Name = "labelPeriod";
            this.labelPeriod.Size = new System.Drawing.Size(73, 19);
            this.labelPeriod.TabIndex = 18;
            this.labelPeriod.Text = "Period(s)";
            this.labelPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textLowSetting
            // 
            this.textLowSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textLowSetting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.textLowSetting.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textLowSetting.Location = new System.Drawing.Point(31, 786);
            this.textLowSetting.Margin = new System.Windows.Forms.Padding(4);
            this.textLowSetting.Name = "textLowSetting";
            this.textLowSetting.Size = new System.Drawing.Size(155, 27);
            this.textLowSetting.TabIndex = 19;
            this.textLowSetting.Text = "Low Setting";
            this.textLowSetting.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textLowSetting.Validated += new System.EventHandler(this.textLowSetting_Validated);
            // 
            // textHighSetting
            // 
            this.textHighSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textHighSetting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.textHighSetting.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textHighSetting.Location = new System.Drawing.Point(167, 786);
            this.textHighSetting.Margin = new System.Windows.Forms.Padding(4);
            this.textHighSetting.Name = "textHighSetting";
            this.textHighSetting.Size = new System.Drawing.Size(138, 27);
            this.textHighSetting.TabIndex = 20;
            this.textHighSetting.Text = "High Setting";
            this.textHighSetting.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textHighSetting.Validated += new System.EventHandler(this.textHighSetting_Validated);
            // 
            // textPeriod
            // 
            this.textPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textPeriod.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.textPeriod.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textPeriod.Location = new System.Drawing.Point(274, 786);
            this.textPeriod.Margin = new System.Windows.Forms.Padding(4);
            this.textPeriod.Name = "textPeriod";
            this.textPeriod.Size = new System.Drawing.Size(148, 27);
            this.textPeriod.TabIndex = 21;
            this.textPeriod.Text = "Period";
            this.textPeriod.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textPeriod.Validated += new System.EventHandler(this.textPeriod_Validated);
            // 
            // labelStartWave
            // 
            this.labelStartWave.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStartWave.AutoSize = true;
            this.labelStartWave.Location = new System.Drawing.Point(376, 748);
            this.labelStartWave.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelStartWave.Name = "labelStartWave";
            this.labelStartWave.Size = new System.Drawing.Size(101, 19);
            this.labelStartWave.TabIndex = 22;
            this.labelStartWave.Text = "Square Wave";
            this.labelStartWave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // layoutPIDParams
            // 
            this.layoutPIDParams.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.layoutPIDParams.ColumnCount = 1;
            this.layoutPIDParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutPIDParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.Location = new System.Drawing.Point(1152, 482);
            this.layoutPIDParams.Margin = new System.Windows.Forms.Padding(4);
            this.layoutPIDParams.Name = "layoutPIDParams";
            this.layoutPIDParams.RowCount = 8;
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPIDParams.Size = new System.Drawing.Size(766, 181);
            this.layoutPIDParams.TabIndex = 24;
            this.layoutPIDParams.Visible = false;
            // 
            // labelLoopRate
            // 
            this.labelLoopRate.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelLoopRate.AutoSize = true;
            this.labelLoopRate.Location = new System.Drawing.Point(632, 573);
            this.labelLoopRate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLoopRate.Name = "labelLoopRate";
            this.labelLoopRate.Size = new System.Drawing.Size(115, 19);
            this.labelLoopRate.TabIndex = 40;
            this.labelLoopRate.Text = "Loop Rate (Hz)";
            this.labelLoopRate.Visible = false;
            // 
            // cboLoopRate
            // 
            this.cboLoopRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboLoopRate.FormattingEnabled = true;
            this.cboLoopRate.Items.AddRange(new object[] {
            "100",
            "50",
            "10",
            "5",
            "2",
            "1",
            "0.5",
            "0.1",
            "0.05"});
            this.cboLoopRate.Location = new System.Drawing.Point(774, 570);
            this.cboLoopRate.Margin = new System.Windows.Forms.Padding(4);
            this.cboLoopRate.Name = "cboLoopRate";
            this.cboLoopRate.Size = new System.Drawing.Size(55, 27);
            this.cboLoopRate.TabIndex = 41;
            this.cboLoopRate.Visible = false;
            this.cboLoopRate.SelectedValueChanged += new System.EventHandler(this.cboLoopRate_SelectedValueChanged);
            // 
            // chkHold
            // 
            this.chkHold.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkHold.AutoSize = true;
            this.chkHold.Location = new System.Drawing.Point(929, 571);
            this.chkHold.Margin = new System.Windows.Forms.Padding(4);
            this.chkHold.Name = "chkHold";
            this.chkHold.Size = new System.Drawing.Size(61, 23);
            this.chkHold.TabIndex = 42;
            this.chkHold.Text = "Hold";
            this.chkHold.UseVisualStyleBackColor = true;
            this.chkHold.Visible = false;
            this.chkHold.Click += new System.EventHandler(this.chkHold_Click);
            // 
            // layoutLoopRate
            // 
            this.layoutLoopRate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.layoutLoopRate.ColumnCount = 4;
            this.layoutLoopRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layoutLoopRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layoutLoopRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layoutLoopRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layoutLoopRate.Location = new System.Drawing.Point(636, 609);
            this.layoutLoopRate.Margin = new System.Windows.Forms.Padding(4);
            this.layoutLoopRate.Name = "layoutLoopRate";
            this.layoutLoopRate.RowCount = 1;
            this.layoutLoopRate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutLoopRate.Size = new System.Drawing.Size(474, 30);
            this.layoutLoopRate.TabIndex = 43;
            // 
            // layoutLowerControls
            // 
            this.layoutLowerControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.layoutLowerControls.ColumnCount = 2;
            this.layoutLowerControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.layoutLowerControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.layoutLowerControls.Location = new System.Drawing.Point(9, 415);
            this.layoutLowerControls.Margin = new System.Windows.Forms.Padding(4);
            this.layoutLowerControls.Name = "layoutLowerControls";
            this.layoutLowerControls.RowCount = 1;
            this.layoutLowerControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutLowerControls.Size = new System.Drawing.Size(1246, 38);
            this.layoutLowerControls.TabIndex = 44;
            // 
            // layoutBase
            // 
            this.layoutBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.layoutBase.ColumnCount = 1;
            this.layoutBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.layoutBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.layoutBase.Location = new System.Drawing.Point(1341, 415);
            this.layoutBase.Margin = new System.Windows.Forms.Padding(4);
            this.layoutBase.Name = "layoutBase";
            this.layoutBase.RowCount = 2;
            this.layoutBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layoutBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layoutBase.Size = new System.Drawing.Size(362, 63);
            this.layoutBase.TabIndex = 45;
            // 
            // layoutLowerLeft
            // 
            this.layoutLowerLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.layoutLowerLeft.ColumnCount = 1;
            this.layoutLowerLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutLowerLeft.Location = new System.Drawing.Point(505, 647);
            this.layoutLowerLeft.Margin = new System.Windows.Forms.Padding(4);
            this.layoutLowerLeft.Name = "layoutLowerLeft";
            this.layoutLowerLeft.RowCount = 4;
            this.layoutLowerLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.layoutLowerLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layoutLowerLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.layoutLowerLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.layoutLowerLeft.Size = new System.Drawing.Size(335, 69);
            this.layoutLowerLeft.TabIndex = 46;
            // 
            // fltTrackBarPIDSetpoint
            // 
            this.fltTrackBarPIDSetpoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fltTrackBarPIDSetpoint.Location = new System.Drawing.Point(50, 671);
            this.fltTrackBarPIDSetpoint.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.fltTrackBarPIDSetpoint.MaxTextInputValue = 100D;
            this.fltTrackBarPIDSetpoint.MaxValue = 100D;
            this.fltTrackBarPIDSetpoint.MinValue = 0D;
            this.fltTrackBarPIDSetpoint.Modified = false;
            this.fltTrackBarPIDSetpoint.Name = "fltTrackBarPIDSetpoint";
            this.fltTrackBarPIDSetpoint.Size = new System.Drawing.Size(372, 29);
            this.fltTrackBarPIDSetpoint.TabIndex = 47;
            this.fltTrackBarPIDSetpoint.Value = 0D;
            this.fltTrackBarPIDSetpoint.Visible = false;
            // 
            // fltTrackBarP
            // 
            this.fltTrackBarP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fltTrackBarP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fltTrackBarP.Location = new System.Drawing.Point(1285, 683);
            this.fltTrackBarP.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.fltTrackBarP.MaxTextInputValue = 100D;
            this.fltTrackBarP.MaxValue = 100D;
            this.fltTrackBarP.MinValue = 0D;
            this.fltTrackBarP.Modified = false;
            this.fltTrackBarP.Name = "fltTrackBarP";
            this.fltTrackBarP.Size = new System.Drawing.Size(215, 56);
            this.fltTrackBarP.TabIndex = 48;
            this.fltTrackBarP.Value = 0D;
            // 
            // fltTrackBarI
            // 
            this.fltTrackBarI.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fltTrackBarI.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fltTrackBarI.Location = new System.Drawing.Point(1285, 752);
            this.fltTrackBarI.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.fltTrackBarI.MaxTextInputValue = 100D;
            this.fltTrackBarI.MaxValue = 100D;
            this.fltTrackBarI.MinValue = 0D;
            this.fltTrackBarI.Modified = false;
            this.fltTrackBarI.Name = "fltTrackBarI";
            this.fltTrackBarI.Size = new System.Drawing.Size(215, 56);
            this.fltTrackBarI.TabIndex = 49;
            this.fltTrackBarI.Value = 0D;
            // 
            // fltTrackBarD
            // 
            this.fltTrackBarD.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fltTrackBarD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fltTrackBarD.Location = new System.Drawing.Point(1285, 802);
            this.fltTrackBarD.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.fltTrackBarD.MaxTextInputValue = 100D;
            this.fltTrackBarD.MaxValue = 100D;
            this.fltTrackBarD.MinValue = 0D;
            this.fltTrackBarD.Modified = false;
            this.fltTrackBarD.Name = "fltTrackBarD";
            this.fltTrackBarD.Size = new System.Drawing.Size(215, 56);
            this.fltTrackBarD.TabIndex = 50;
            this.fltTrackBarD.Value = 0D;
            // 
            // btnStartSquareWave
            // 
            this.btnStartSquareWave.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnStartSquareWave.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStartSquareWave.Appearance.Options.UseFont = true;
            this.btnStartSquareWave.Location = new System.Drawing.Point(429, 786);
            this.btnStartSquareWave.Name = "btnStartSquareWave";
            this.btnStartSquareWave.Size = new System.Drawing.Size(80, 29);
            this.btnStartSquareWave.TabIndex = 51;
            this.btnStartSquareWave.Text = "Start";
            this.btnStartSquareWave.CheckedChanged += new System.EventHandler(this.btnStartSquareWave_CheckedChanged);
            // 
            // fltTrackBarFeedForward
            // 
            this.fltTrackBarFeedForward.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fltTrackBarFeedForward.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fltTrackBarFeedForward.Location = new System.Drawing.Point(1556, 683);
            this.fltTrackBarFeedForward.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.fltTrackBarFeedForward.MaxTextInputValue = 100D;
            this.fltTrackBarFeedForward.MaxValue = 100D;
            this.fltTrackBarFeedForward.MinValue = 0D;
            this.fltTrackBarFeedForward.Modified = false;
            this.fltTrackBarFeedForward.Name = "fltTrackBarFeedForward";
            this.fltTrackBarFeedForward.Size = new System.Drawing.Size(215, 56);
            this.fltTrackBarFeedForward.TabIndex = 52;
            this.fltTrackBarFeedForward.Value = 0D;
            // 
            // fltTrackBarFoldbackPct
            // 
            this.fltTrackBarFoldbackPct.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fltTrackBarFoldbackPct.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fltTrackBarFoldbackPct.Location = new System.Drawing.Point(1556, 748);
            this.fltTrackBarFoldbackPct.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.fltTrackBarFoldbackPct.MaxTextInputValue = 100D;
            this.fltTrackBarFoldbackPct.MaxValue = 100D;
            this.fltTrackBarFoldbackPct.MinValue = 0D;
            this.fltTrackBarFoldbackPct.Modified = false;
            this.fltTrackBarFoldbackPct.Name = "fltTrackBarFoldbackPct";
            this.fltTrackBarFoldbackPct.Size = new System.Drawing.Size(215, 56);
            this.fltTrackBarFoldbackPct.TabIndex = 53;
            this.fltTrackBarFoldbackPct.Value = 0D;
            // 
            // fltTrackBarFoldbackThr
            // 
            this.fltTrackBarFoldbackThr.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fltTrackBarFoldbackThr.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fltTrackBarFoldbackThr.Location = new System.Drawing.Point(1556, 802);
            this.fltTrackBarFoldbackThr.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.fltTrackBarFoldbackThr.MaxTextInputValue = 100D;
            this.fltTrackBarFoldbackThr.MaxValue = 100D;
            this.fltTrackBarFoldbackThr.MinValue = 0D;
            this.fltTrackBarFoldbackThr.Modified = false;
            this.fltTrackBarFoldbackThr.Name = "fltTrackBarFoldbackThr";
            this.fltTrackBarFoldbackThr.Size = new System.Drawing.Size(215, 56);
            this.fltTrackBarFoldbackThr.TabIndex = 54;
            this.fltTrackBarFoldbackThr.Value = 0D;
            // 
            // fltTrackBarOutputMin
            // 
            this.fltTrackBarOutputMin.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fltTrackBarOutputMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fltTrackBarOutputMin.Location = new System.Drawing.Point(1792, 683);
            this.fltTrackBarOutputMin.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.fltTrackBarOutputMin.MaxTextInputValue = 100D;
            this.fltTrackBarOutputMin.MaxValue = 100D;
            this.fltTrackBarOutputMin.MinValue = 0D;
            this.fltTrackBarOutputMin.Modified = false;
            this.fltTrackBarOutputMin.Name = "fltTrackBarOutputMin";
            this.fltTrackBarOutputMin.Size = new System.Drawing.Size(215, 56);
            this.fltTrackBarOutputMin.TabIndex = 55;
            this.fltTrackBarOutputMin.Value = 0D;
            // 
            // fltTrackBarOutputMax
            // 
            this.fltTrackBarOutputMax.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fltTrackBarOutputMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fltTrackBarOutputMax.Location = new System.Drawing.Point(1792, 745);
            this.fltTrackBarOutputMax.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.fltTrackBarOutputMax.MaxTextInputValue = 100D;
            this.fltTrackBarOutputMax.MaxValue = 100D;
            this.fltTrackBarOutputMax.MinValue = 0D;
            this.fltTrackBarOutputMax.Modified = false;
            this.fltTrackBarOutputMax.Name = "fltTrackBarOutputMax";
            this.fltTrackBarOutputMax.Size = new System.Drawing.Size(215, 56);
            this.fltTrackBarOutputMax.TabIndex = 56;
            this.fltTrackBarOutputMax.Value = 0D;
            // 
            // PIDTunePanel
            // 
            this.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fltTrackBarOutputMax);
            this.Controls.Add(this.fltTrackBarOutputMin);
            this.Controls.Add(this.fltTrackBarFoldbackThr);
            this.Controls.Add(this.fltTrackBarFoldbackPct);
            this.Controls.Add(this.fltTrackBarFeedForward);
            this.Controls.Add(this.btnStartSquareWave);
            this.Controls.Add(this.fltTrackBarD);
            this.Controls.Add(this.fltTrackBarI);
            this.Controls.Add(this.fltTrackBarP);
            this.Controls.Add(this.fltTrackBarPIDSetpoint);
            this.Controls.Add(this.layoutLowerLeft);
            this.Controls.Add(this.layoutBase);
            this.Controls.Add(this.layoutLowerControls);
            this.Controls.Add(this.layoutLoopRate);
            this.Controls.Add(this.chkHold);
            this.Controls.Add(this.cboLoopRate);
            this.Controls.Add(this.labelLoopRate);
            this.Controls.Add(this.layoutPIDParams);
            this.Controls.Add(this.labelStartWave);
            this.Controls.Add(this.textPeriod);
            this.Controls.Add(this.textHighSetting);
            this.Controls.Add(this.textLowSetting);
            this.Controls.Add(this.labelPeriod);
            this.Controls.Add(this.labelHighSetting);
            this.Controls.Add(this.labelLowSetting);
            this.Controls.Add(this.layoutSquarWave);
            this.Controls.Add(this.gridCtrlPidValues);
            this.Controls.Add(this.chartPID);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PIDTunePanel";
            this.Size = new System.Drawing.Size(2061, 859);
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartPID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCtrlPidValues)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPidValues)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Timer timer1;
        private DevExpress.XtraCharts.ChartControl chartPID;
        private DevExpress.XtraGrid.GridControl gridCtrlPidValues;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewPidValues;
        private DevExpress.XtraGrid.Columns.GridColumn ColName;
        private DevExpress.XtraGrid.Columns.GridColumn ColValue;
        private DevExpress.XtraGrid.Columns.GridColumn ColUnits;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private System.Windows.Forms.TableLayoutPanel layoutSquarWave;
        private System.Windows.Forms.Label labelLowSetting;
        private System.Windows.Forms.Label labelHighSetting;
        private System.Windows.Forms.Label labelPeriod;
        private System.Windows.Forms.TextBox textLowSetting;
        private System.Windows.Forms.TextBox textHighSetting;
        private System.Windows.Forms.TextBox textPeriod;
        private System.Windows.Forms.Label labelStartWave;
        private System.Windows.Forms.TableLayoutPanel layoutPIDParams;
        private System.Windows.Forms.Label labelLoopRate;
        private System.Windows.Forms.ComboBox cboLoopRate;
        private System.Windows.Forms.CheckBox chkHold;
        private System.Windows.Forms.TableLayoutPanel layoutLoopRate;
        private System.Windows.Forms.TableLayoutPanel layoutLowerControls;
        private System.Windows.Forms.TableLayoutPanel layoutBase;
        private System.Windows.Forms.TableLayoutPanel layoutLowerLeft;
        private Console.FloatTrackBarCtrl fltTrackBarPIDSetpoint;
        private Console.FloatTrackBarCtrl fltTrackBarP;
        private Console.FloatTrackBarCtrl fltTrackBarI;
        private Console.FloatTrackBarCtrl fltTrackBarD;
        private DevExpress.XtraEditors.CheckButton btnStartSquareWave;
        private Console.FloatTrackBarCtrl fltTrackBarFeedForward;
        private Console.FloatTrackBarCtrl fltTrackBarFoldbackPct;
        private Console.FloatTrackBarCtrl fltTrackBarFoldbackThr;
        private Console.FloatTrackBarCtrl fltTrackBarOutputMin;
        private Console.FloatTrackBarCtrl fltTrackBarOutputMax;
    }
}
