using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;

namespace Panels.BRIRIBEX
{
    public partial class CircuitMonitorDlg : XtraForm
    {
        /// <summary>
        /// Builds every control and wires its handlers; the chart's Y axis is fixed at 0 to 1 with
        /// auto range off, and timer1 ticks every 500 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.LineSeriesView lineSeriesView1 = new DevExpress.XtraCharts.LineSeriesView();
            DevExpress.XtraCharts.Series series2 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.LineSeriesView lineSeriesView2 = new DevExpress.XtraCharts.LineSeriesView();
            DevExpress.XtraCharts.LineSeriesView lineSeriesView3 = new DevExpress.XtraCharts.LineSeriesView();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode2 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode3 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode4 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode5 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode6 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode7 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode8 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode9 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode10 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode11 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode12 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode13 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode14 = new DevExpress.XtraGrid.GridLevelNode();
            this.btnManual = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.gridCircuit = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.bandedGridColumn6 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandedGridColumn7 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandedGridColumn8 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.chartControl1 = new DevExpress.XtraCharts.ChartControl();
            this.labelManualControl = new DevExpress.XtraEditors.LabelControl();
            this.btnManualClose = new DevExpress.XtraEditors.SimpleButton();
            this.gridCmd = new DevExpress.XtraGrid.GridControl();
            this.gridViewCmd = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBandCmd = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.bandedGridColumn5 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colCmdField = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colCmdValue = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridOther = new DevExpress.XtraGrid.GridControl();
            this.gridViewOther = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.bandedGridColumn1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colFieldName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colValue = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridFbk = new DevExpress.XtraGrid.GridControl();
            this.gridViewFdbk = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.bandedGridColumn4 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandedGridColumn2 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandedGridColumn3 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.lblCapacity = new DevExpress.XtraEditors.LabelControl();
            this.txtCapacity = new DevExpress.XtraEditors.TextEdit();
            this.txtVoltMin = new DevExpress.XtraEditors.TextEdit();
            this.lblVoltMin = new DevExpress.XtraEditors.LabelControl();
            this.txtVoltMax = new DevExpress.XtraEditors.TextEdit();
            this.lblVoltMax = new DevExpress.XtraEditors.LabelControl();
            this.txtCellVoltMax = new DevExpress.XtraEditors.TextEdit();
            this.lblCellVoltMax = new DevExpress.XtraEditors.LabelControl();
            this.txtCellVoltMin = new DevExpress.XtraEditors.TextEdit();
            this.lblCellVoltMin = new DevExpress.XtraEditors.LabelControl();
            this.cboCirIDs = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.layoutCellBal = new System.Windows.Forms.TableLayoutPanel();
            this.btnStartup = new DevExpress.XtraEditors.SimpleButton();
            this.btnShutdown = new DevExpress.XtraEditors.SimpleButton();
            this.layoutBtns = new System.Windows.Forms.TableLayoutPanel();
            this.btnCellBal = new DevExpress.XtraEditors.SimpleButton();
            this.gridPackBattSpec = new DevExpress.XtraGrid.GridControl();
            this.gridViewPackBattSpec = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.bandedGridColumn10 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandedGridColumn11 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridPackLiveData = new DevExpress.XtraGrid.GridControl();
            this.gridViewPackLiveData = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.bandedGridColumn9 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandedGridColumn12 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridPackCellBal = new DevExpress.XtraGrid.GridControl();
            this.gridViewPackCellBal = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand6 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.bandedGridColumn13 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandedGridColumn14 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.btnBalance = new DevExpress.XtraEditors.SimpleButton();
            this.btnForceStop = new DevExpress.XtraEditors.SimpleButton();
            this.layoutManual = new System.Windows.Forms.TableLayoutPanel();
            this.toolTipCtrlCmd = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridCircuit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCmd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCmd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridOther)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOther)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridFbk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFdbk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCapacity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVoltMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVoltMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCellVoltMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCellVoltMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboCirIDs.Properties)).BeginInit();
            this.layoutBtns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackBattSpec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPackBattSpec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackLiveData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPackLiveData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackCellBal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPackCellBal)).BeginInit();
            this.SuspendLayout();
            // 
            // btnManual
            // 
            this.btnManual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnManual.Location = new System.Drawing.Point(577, 10);
            this.btnManual.Name = "btnManual";
            this.btnManual.Size = new System.Drawing.Size(85, 23);
            this.btnManual.TabIndex = 0;
            this.btnManual.Text = "Manual";
            this.btnManual.Click += new System.EventHandler(this.btnManual_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(739, 10);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // gridCircuit
            // 
            this.gridCircuit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            gridLevelNode1.RelationName = "Level1";
            this.gridCircuit.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridCircuit.Location = new System.Drawing.Point(498, 50);
            this.gridCircuit.LookAndFeel.SkinName = "VS2010";
            this.gridCircuit.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridCircuit.MainView = this.gridView1;
            this.gridCircuit.Name = "gridCircuit";
            this.gridCircuit.Size = new System.Drawing.Size(322, 240);
            this.gridCircuit.TabIndex = 4;
            this.gridCircuit.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(220, 220, 255);
            this.gridView1.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView1.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.gridView1.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand3});
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.bandedGridColumn6,
            this.bandedGridColumn7,
            this.bandedGridColumn8});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridCircuit;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.ReadOnly = true;
            this.gridView1.OptionsCustomization.AllowBandMoving = false;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gridView1.OptionsView.ShowDetailButtons = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.None;
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridView1.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEdit);
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView_ShowingEditor);
            // 
            // gridBand3
            // 
            this.gridBand3.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.gridBand3.AppearanceHeader.Options.UseFont = true;
            this.gridBand3.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand3.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridBand3.Caption = "Circuit";
            this.gridBand3.Columns.Add(this.bandedGridColumn6);
            this.gridBand3.Columns.Add(this.bandedGridColumn7);
            this.gridBand3.Columns.Add(this.bandedGridColumn8);
            this.gridBand3.Name = "gridBand3";
            this.gridBand3.VisibleIndex = 0;
            this.gridBand3.Width = 320;
            // 
            // bandedGridColumn6
            // 
            this.bandedGridColumn6.Name = "bandedGridColumn6";
            this.bandedGridColumn6.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn6.Visible = true;
            this.bandedGridColumn6.Width = 40;
            // 
            // bandedGridColumn7
            // 
            this.bandedGridColumn7.Caption = "Field";
            this.bandedGridColumn7.FieldName = "Field";
            this.bandedGridColumn7.Name = "bandedGridColumn7";
            this.bandedGridColumn7.OptionsColumn.AllowEdit = false;
            this.bandedGridColumn7.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn7.Visible = true;
            this.bandedGridColumn7.Width = 140;
            // 
            // bandedGridColumn8
            // 
            this.bandedGridColumn8.Caption = "Value";
            this.bandedGridColumn8.FieldName = "Value";
            this.bandedGridColumn8.Name = "bandedGridColumn8";
            this.bandedGridColumn8.OptionsColumn.AllowEdit = false;
            this.bandedGridColumn8.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn8.Visible = true;
            this.bandedGridColumn8.Width = 140;
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // chartControl1
            // 
            this.chartControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.VisualRange.Auto = false;
            xyDiagram1.AxisY.VisualRange.MaxValueSerializable = "1";
            xyDiagram1.AxisY.VisualRange.MinValueSerializable = "0";
            xyDiagram1.AxisY.WholeRange.AlwaysShowZeroLevel = false;
            xyDiagram1.AxisY.WholeRange.Auto = false;
            xyDiagram1.AxisY.WholeRange.MaxValueSerializable = "1";
            xyDiagram1.AxisY.WholeRange.MinValueSerializable = "0";
            this.chartControl1.Diagram = xyDiagram1;
            this.chartControl1.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartControl1.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.TopOutside;
            this.chartControl1.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartControl1.Legend.Name = "Default Legend";
            this.chartControl1.Location = new System.Drawing.Point(0, 50);
            this.chartControl1.LookAndFeel.SkinName = "VS2010";
            this.chartControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.chartControl1.Name = "chartControl1";
            series1.Name = "Voltage (Volts)";
            series1.View = lineSeriesView1;
            series2.Name = "Current (Amps)";
            series2.View = lineSeriesView2;
            this.chartControl1.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
            series1,
            series2};
            this.chartControl1.SeriesTemplate.View = lineSeriesView3;
            this.chartControl1.Size = new System.Drawing.Size(492, 240);
            this.chartControl1.TabIndex = 3;
            // 
            // labelManualControl
            // 
            this.labelManualControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelManualControl.Appearance.BackColor = System.Drawing.Color.Silver;
            this.labelManualControl.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelManualControl.Appearance.Options.UseBackColor = true;
            this.labelManualControl.Appearance.Options.UseFont = true;
            this.labelManualControl.Appearance.Options.UseTextOptions = true;
            this.labelManualControl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelManualControl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelManualControl.Location = new System.Drawing.Point(-6, 320);
            this.labelManualControl.Name = "labelManualControl";
            this.labelManualControl.Size = new System.Drawing.Size(832, 32);
            this.labelManualControl.TabIndex = 5;
            this.labelManualControl.Text = "Manual Control";
            // 
            // btnManualClose
            // 
            this.btnManualClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnManualClose.Location = new System.Drawing.Point(746, 325);
            this.btnManualClose.Name = "btnManualClose";
            this.btnManualClose.Size = new System.Drawing.Size(75, 22);
            this.btnManualClose.TabIndex = 6;
            this.btnManualClose.Text = " Close";
            this.btnManualClose.Click += new System.EventHandler(this.btnManualClose_Click);
            // 
            // gridCmd
            // 
            gridLevelNode2.RelationName = "Level1";
            gridLevelNode3.RelationName = "Level2";
            this.gridCmd.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode2,
            gridLevelNode3});
            this.gridCmd.Location = new System.Drawing.Point(20, 476);
            this.gridCmd.LookAndFeel.SkinName = "VS2010";
            this.gridCmd.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridCmd.MainView = this.gridViewCmd;
            this.gridCmd.Name = "gridCmd";
            this.gridCmd.Size = new System.Drawing.Size(113, 80);
            this.gridCmd.TabIndex = 7;
            this.gridCmd.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewCmd});
            // 
            // gridViewCmd
            // 
            this.gridViewCmd.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(220, 220, 255);
            this.gridViewCmd.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewCmd.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.gridViewCmd.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewCmd.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBandCmd});
            this.gridViewCmd.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.bandedGridColumn5,
            this.colCmdField,
            this.colCmdValue});
            this.gridViewCmd.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewCmd.GridControl = this.gridCmd;
            this.gridViewCmd.Name = "gridViewCmd";
            this.gridViewCmd.OptionsCustomization.AllowBandMoving = false;
            this.gridViewCmd.OptionsCustomization.AllowBandResizing = false;
            this.gridViewCmd.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewCmd.OptionsCustomization.AllowFilter = false;
            this.gridViewCmd.OptionsCustomization.AllowGroup = false;
            this.gridViewCmd.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewCmd.OptionsCustomization.AllowSort = false;
            this.gridViewCmd.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.gridViewCmd.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewCmd.OptionsFilter.AllowFilterEditor = false;
            this.gridViewCmd.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.gridViewCmd.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewCmd.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            this.gridViewCmd.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
            this.gridViewCmd.OptionsMenu.EnableColumnMenu = false;
            this.gridViewCmd.OptionsMenu.EnableFooterMenu = false;
            this.gridViewCmd.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewCmd.OptionsMenu.ShowAddNewSummaryItem = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewCmd.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridViewCmd.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridViewCmd.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewCmd.OptionsMenu.ShowSplitItem = false;
            this.gridViewCmd.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewCmd.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewCmd.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.NeverAnimate;
            this.gridViewCmd.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewCmd.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewCmd.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gridViewCmd.OptionsView.ShowDetailButtons = false;
            this.gridViewCmd.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewCmd.OptionsView.ShowGroupPanel = false;
            this.gridViewCmd.OptionsView.ShowIndicator = false;
            this.gridViewCmd.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridViewCmd.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewCmd_CustomRowCellEdit);
            this.gridViewCmd.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView_ShowingEditor);
            this.gridViewCmd.ShownEditor += new System.EventHandler(this.gridView_ShownEditor);
            this.gridViewCmd.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewCmd_CellValueChanged);
            // 
            // gridBandCmd
            // 
            this.gridBandCmd.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.gridBandCmd.AppearanceHeader.Options.UseFont = true;
            this.gridBandCmd.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBandCmd.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridBandCmd.Caption = "Command";
            this.gridBandCmd.Columns.Add(this.bandedGridColumn5);
            this.gridBandCmd.Columns.Add(this.colCmdField);
            this.gridBandCmd.Columns.Add(this.colCmdValue);
            this.gridBandCmd.Name = "gridBandCmd";
            this.gridBandCmd.VisibleIndex = 0;
            this.gridBandCmd.Width = 220;
            // 
            // bandedGridColumn5
            // 
            this.bandedGridColumn5.Name = "bandedGridColumn5";
            this.bandedGridColumn5.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn5.Visible = true;
            this.bandedGridColumn5.Width = 40;
            // 
            // colCmdField
            // 
            this.colCmdField.Caption = "Field";
            this.colCmdField.FieldName = "Field";
            this.colCmdField.Name = "colCmdField";
            this.colCmdField.OptionsColumn.AllowEdit = false;
            this.colCmdField.OptionsColumn.AllowFocus = false;
            this.colCmdField.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colCmdField.Visible = true;
            this.colCmdField.Width = 90;
            // 
            // colCmdValue
            // 
            this.colCmdValue.Caption = "Value";
            this.colCmdValue.FieldName = "Value";
            this.colCmdValue.Name = "colCmdValue";
            this.colCmdValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colCmdValue.Visible = true;
            this.colCmdValue.Width = 90;
            // 
            // gridOther
            // 
            gridLevelNode4.RelationName = "Level1";
            gridLevelNode5.RelationName = "Level2";
            gridLevelNode6.RelationName = "Level3";
            this.gridOther.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode4,
            gridLevelNode5,
            gridLevelNode6});
            this.gridOther.Location = new System.Drawing.Point(280, 476);
            this.gridOther.LookAndFeel.SkinName = "VS2010";
            this.gridOther.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridOther.MainView = this.gridViewOther;
            this.gridOther.Name = "gridOther";
            this.gridOther.Size = new System.Drawing.Size(81, 80);
            this.gridOther.TabIndex = 8;
            this.gridOther.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewOther});
            // 
            // gridViewOther
            // 
            this.gridViewOther.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(220, 220, 255);
            this.gridViewOther.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewOther.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.gridViewOther.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewOther.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1});
            this.gridViewOther.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.bandedGridColumn1,
            this.colFieldName,
            this.colValue});
            this.gridViewOther.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewOther.GridControl = this.gridOther;
            this.gridViewOther.Name = "gridViewOther";
            this.gridViewOther.OptionsBehavior.ReadOnly = true;
            this.gridViewOther.OptionsCustomization.AllowBandMoving = false;
            this.gridViewOther.OptionsCustomization.AllowBandResizing = false;
            this.gridViewOther.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewOther.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewOther.OptionsCustomization.AllowFilter = false;
            this.gridViewOther.OptionsCustomization.AllowGroup = false;
            this.gridViewOther.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewOther.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewOther.OptionsFilter.AllowFilterEditor = false;
            this.gridViewOther.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.gridViewOther.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewOther.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            this.gridViewOther.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
            this.gridViewOther.OptionsMenu.EnableColumnMenu = false;
            this.gridViewOther.OptionsMenu.EnableFooterMenu = false;
            this.gridViewOther.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewOther.OptionsMenu.ShowAddNewSummaryItem = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewOther.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridViewOther.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridViewOther.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewOther.OptionsMenu.ShowSplitItem = false;
            this.gridViewOther.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewOther.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewOther.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.NeverAnimate;
            this.gridViewOther.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewOther.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewOther.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gridViewOther.OptionsView.ShowDetailButtons = false;
            this.gridViewOther.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewOther.OptionsView.ShowGroupPanel = false;
            this.gridViewOther.OptionsView.ShowIndicator = false;
            this.gridViewOther.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.None;
            this.gridViewOther.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridViewOther.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewOther_CustomRowCellEdit);
            this.gridViewOther.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView_ShowingEditor);
            // 
            // gridBand1
            // 
            this.gridBand1.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.gridBand1.AppearanceHeader.Options.UseFont = true;
            this.gridBand1.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridBand1.Caption = "Other";
            this.gridBand1.Columns.Add(this.bandedGridColumn1);
            this.gridBand1.Columns.Add(this.colFieldName);
            this.gridBand1.Columns.Add(this.colValue);
            this.gridBand1.Name = "gridBand1";
            this.gridBand1.VisibleIndex = 0;
            this.gridBand1.Width = 220;
            // 
            // bandedGridColumn1
            // 
            this.bandedGridColumn1.Name = "bandedGridColumn1";
            this.bandedGridColumn1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn1.Visible = true;
            this.bandedGridColumn1.Width = 40;
            // 
            // colFieldName
            // 
            this.colFieldName.Caption = "Field";
            this.colFieldName.FieldName = "Field";
            this.colFieldName.Name = "colFieldName";
            this.colFieldName.OptionsColumn.AllowEdit = false;
            this.colFieldName.OptionsColumn.AllowFocus = false;
            this.colFieldName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colFieldName.Visible = true;
            this.colFieldName.Width = 90;
            // 
            // colValue
            // 
            this.colValue.Caption = "Value";
            this.colValue.FieldName = "Value";
            this.colValue.Name = "colValue";
            this.colValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colValue.Visible = true;
            this.colValue.Width = 90;
            // 
            // gridFbk
            // 
            gridLevelNode7.RelationName = "Level1";
            gridLevelNode8.RelationName = "Level2";
            this.gridFbk.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode7,
            gridLevelNode8});
            this.gridFbk.Location = new System.Drawing.Point(164, 476);
            this.gridFbk.LookAndFeel.SkinName = "VS2010";
            this.gridFbk.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridFbk.MainView = this.gridViewFdbk;
            this.gridFbk.Name = "gridFbk";
            this.gridFbk.Size = new System.Drawing.Size(103, 80);
            this.gridFbk.TabIndex = 9;
            this.gridFbk.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewFdbk});
            // 
            // gridViewFdbk
            // 
            this.gridViewFdbk.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(220, 220, 255);
            this.gridViewFdbk.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewFdbk.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.gridViewFdbk.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewFdbk.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand2});
            this.gridViewFdbk.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.bandedGridColumn4,
            this.bandedGridColumn2,
            this.bandedGridColumn3});
            this.gridViewFdbk.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewFdbk.GridControl = this.gridFbk;
            this.gridViewFdbk.Name = "gridViewFdbk";
            this.gridViewFdbk.OptionsBehavior.ReadOnly = true;
            this.gridViewFdbk.OptionsCustomization.AllowBandMoving = false;
            this.gridViewFdbk.OptionsCustomization.AllowBandResizing = false;
            this.gridViewFdbk.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewFdbk.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewFdbk.OptionsCustomization.AllowFilter = false;
            this.gridViewFdbk.OptionsCustomization.AllowGroup = false;
            this.gridViewFdbk.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewFdbk.OptionsCustomization.AllowSort = false;
            this.gridViewFdbk.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.gridViewFdbk.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewFdbk.OptionsFilter.AllowFilterEditor = false;
            this.gridViewFdbk.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.gridViewFdbk.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewFdbk.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            this.gridViewFdbk.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
            this.gridViewFdbk.OptionsMenu.EnableColumnMenu = false;
            this.gridViewFdbk.OptionsMenu.EnableFooterMenu = false;
            this.gridViewFdbk.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewFdbk.OptionsMenu.ShowAddNewSummaryItem = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewFdbk.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridViewFdbk.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridViewFdbk.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewFdbk.OptionsMenu.ShowSplitItem = false;
            this.gridViewFdbk.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewFdbk.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewFdbk.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.NeverAnimate;
            this.gridViewFdbk.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewFdbk.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewFdbk.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gridViewFdbk.OptionsView.ShowDetailButtons = false;
            this.gridViewFdbk.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewFdbk.OptionsView.ShowGroupPanel = false;
            this.gridViewFdbk.OptionsView.ShowIndicator = false;
            this.gridViewFdbk.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridViewFdbk.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView_ShowingEditor);
            // 
            // gridBand2
            // 
            this.gridBand2.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.gridBand2.AppearanceHeader.Options.UseFont = true;
            this.gridBand2.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridBand2.Caption = "Feedback";
            this.gridBand2.Columns.Add(this.bandedGridColumn4);
            this.gridBand2.Columns.Add(this.bandedGridColumn2);
            this.gridBand2.Columns.Add(this.bandedGridColumn3);
            this.gridBand2.Name = "gridBand2";
            this.gridBand2.VisibleIndex = 0;
            this.gridBand2.Width = 220;
            // 
            // bandedGridColumn4
            // 
            this.bandedGridColumn4.Name = "bandedGridColumn4";
            this.bandedGridColumn4.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn4.Visible = true;
            this.bandedGridColumn4.Width = 40;
            // 
            // bandedGridColumn2
            // 
            this.bandedGridColumn2.Caption = "Field";
            this.bandedGridColumn2.FieldName = "Field";
            this.bandedGridColumn2.Name = "bandedGridColumn2";
            this.bandedGridColumn2.OptionsColumn.AllowEdit = false;
            this.bandedGridColumn2.OptionsColumn.AllowFocus = false;
            this.bandedGridColumn2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn2.Visible = true;
            this.bandedGridColumn2.Width = 90;
            // 
            // bandedGridColumn3
            // 
            this.bandedGridColumn3.Caption = "Value";
            this.bandedGridColumn3.FieldName = "Value";
            this.bandedGridColumn3.Name = "bandedGridColumn3";
            this.bandedGridColumn3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn3.Visible = true;
            this.bandedGridColumn3.Width = 90;
            // 
            // lblCapacity
            // 
            this.lblCapacity.Location = new System.Drawing.Point(20, 607);
            this.lblCapacity.Name = "lblCapacity";
            this.lblCapacity.Size = new System.Drawing.Size(42, 13);
            this.lblCapacity.TabIndex = 10;
            this.lblCapacity.Text = "Capacity";
            // 
            // txtCapacity
            // 
            this.txtCapacity.Location = new System.Drawing.Point(20, 626);
            this.txtCapacity.Name = "txtCapacity";
            this.txtCapacity.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtCapacity.Properties.Appearance.Options.UseBackColor = true;
            this.txtCapacity.Properties.Appearance.Options.UseTextOptions = true;
            this.txtCapacity.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtCapacity.Properties.ReadOnly = true;
            this.txtCapacity.Size = new System.Drawing.Size(77, 20);
            this.txtCapacity.TabIndex = 11;
            // 
            // txtVoltMin
            // 
            this.txtVoltMin.Location = new System.Drawing.Point(150, 626);
            this.txtVoltMin.Name = "txtVoltMin";
            this.txtVoltMin.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtVoltMin.Properties.Appearance.Options.UseBackColor = true;
            this.txtVoltMin.Properties.Appearance.Options.UseTextOptions = true;
            this.txtVoltMin.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtVoltMin.Properties.ReadOnly = true;
            this.txtVoltMin.Size = new System.Drawing.Size(77, 20);
            this.txtVoltMin.TabIndex = 13;
            // 
            // lblVoltMin
            // 
            this.lblVoltMin.Location = new System.Drawing.Point(150, 608);
            this.lblVoltMin.Name = "lblVoltMin";
            this.lblVoltMin.Size = new System.Drawing.Size(55, 13);
            this.lblVoltMin.TabIndex = 12;
            this.lblVoltMin.Text = "Voltage Min";
            // 
            // txtVoltMax
            // 
            this.txtVoltMax.Location = new System.Drawing.Point(280, 627);
            this.txtVoltMax.Name = "txtVoltMax";
            this.txtVoltMax.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtVoltMax.Properties.Appearance.Options.UseBackColor = true;
            this.txtVoltMax.Properties.Appearance.Options.UseTextOptions = true;
            this.txtVoltMax.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtVoltMax.Properties.ReadOnly = true;
            this.txtVoltMax.Size = new System.Drawing.Size(77, 20);
            this.txtVoltMax.TabIndex = 15;
            // 
            // lblVoltMax
            // 
            this.lblVoltMax.Location = new System.Drawing.Point(280, 607);
            this.lblVoltMax.Name = "lblVoltMax";
            this.lblVoltMax.Size = new System.Drawing.Size(59, 13);
            this.lblVoltMax.TabIndex = 14;
            this.lblVoltMax.Text = "Voltage Max";
            // 
            // txtCellVoltMax
            // 
            this.txtCellVoltMax.Location = new System.Drawing.Point(540, 625);
            this.txtCellVoltMax.Name = "txtCellVoltMax";
            this.txtCellVoltMax.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtCellVoltMax.Properties.Appearance.Options.UseBackColor = true;
            this.txtCellVoltMax.Properties.Appearance.Options.UseTextOptions = true;
            this.txtCellVoltMax.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtCellVoltMax.Properties.ReadOnly = true;
            this.txtCellVoltMax.Size = new System.Drawing.Size(77, 20);
            this.txtCellVoltMax.TabIndex = 19;
            // 
            // lblCellVoltMax
            // 
            this.lblCellVoltMax.Location = new System.Drawing.Point(540, 608);
            this.lblCellVoltMax.Name = "lblCellVoltMax";
            this.lblCellVoltMax.Size = new System.Drawing.Size(79, 13);
            this.lblCellVoltMax.TabIndex = 18;
            this.lblCellVoltMax.Text = "Cell Voltage Max";
            // 
            // txtCellVoltMin
            // 
            this.txtCellVoltMin.Location = new System.Drawing.Point(410, 626);
            this.txtCellVoltMin.Name = "txtCellVoltMin";
            this.txtCellVoltMin.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtCellVoltMin.Properties.Appearance.Options.UseBackColor = true;
            this.txtCellVoltMin.Properties.Appearance.Options.UseTextOptions = true;
            this.txtCellVoltMin.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtCellVoltMin.Properties.ReadOnly = true;
            this.txtCellVoltMin.Size = new System.Drawing.Size(77, 20);
            this.txtCellVoltMin.TabIndex = 17;
            // 
            // lblCellVoltMin
            // 
            this.lblCellVoltMin.Location = new System.Drawing.Point(410, 608);
            this.lblCellVoltMin.Name = "lblCellVoltMin";
            this.lblCellVoltMin.Size = new System.Drawing.Size(75, 13);
            this.lblCellVoltMin.TabIndex = 16;
            this.lblCellVoltMin.Text = "Cell Voltage Min";
            // 
            // cboCirIDs
            // 
            this.cboCirIDs.Location = new System.Drawing.Point(54, 15);
            this.cboCirIDs.Name = "cboCirIDs";
            this.cboCirIDs.Properties.Appearance.BackColor = System.Drawing.Color.WhiteSmoke;
            this.cboCirIDs.Properties.Appearance.Options.UseBackColor = true;
            this.cboCirIDs.Properties.AppearanceDropDown.BackColor = System.Drawing.Color.White;
            this.cboCirIDs.Properties.AppearanceDropDown.Options.UseBackColor = true;
            this.cboCirIDs.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboCirIDs.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboCirIDs.Size = new System.Drawing.Size(72, 20);
            this.cboCirIDs.TabIndex = 20;
            this.cboCirIDs.SelectedIndexChanged += new System.EventHandler(this.cboCirIDs_SelectedIndexChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 18);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(30, 13);
            this.labelControl1.TabIndex = 21;
            this.labelControl1.Text = "Circuit";
            // 
            // layoutCellBal
            // 
            this.layoutCellBal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.layoutCellBal.ColumnCount = 3;
            this.layoutCellBal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3F));
            this.layoutCellBal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3F));
            this.layoutCellBal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.4F));
            this.layoutCellBal.Location = new System.Drawing.Point(0, 354);
            this.layoutCellBal.Name = "layoutCellBal";
            this.layoutCellBal.RowCount = 1;
            this.layoutCellBal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutCellBal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.layoutCellBal.Size = new System.Drawing.Size(826, 46);
            this.layoutCellBal.TabIndex = 22;
            // 
            // btnStartup
            // 
            this.btnStartup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartup.Location = new System.Drawing.Point(423, 10);
            this.btnStartup.Name = "btnStartup";
            this.btnStartup.Size = new System.Drawing.Size(75, 23);
            this.btnStartup.TabIndex = 23;
            this.btnStartup.Text = "Startup";
            this.btnStartup.Click += new System.EventHandler(this.btnStartup_Click);
            // 
            // btnShutdown
            // 
            this.btnShutdown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShutdown.Location = new System.Drawing.Point(501, 10);
            this.btnShutdown.Name = "btnShutdown";
            this.btnShutdown.Size = new System.Drawing.Size(75, 23);
            this.btnShutdown.TabIndex = 24;
            this.btnShutdown.Text = "Shutdown";
            this.btnShutdown.Click += new System.EventHandler(this.btnShutdown_Click);
            // 
            // layoutBtns
            // 
            this.layoutBtns.AutoSize = true;
            this.layoutBtns.ColumnCount = 3;
            this.layoutBtns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutBtns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutBtns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutBtns.Controls.Add(this.btnCellBal, 0, 0);
            this.layoutBtns.Location = new System.Drawing.Point(164, 8);
            this.layoutBtns.Name = "layoutBtns";
            this.layoutBtns.RowCount = 1;
            this.layoutBtns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutBtns.Size = new System.Drawing.Size(498, 36);
            this.layoutBtns.TabIndex = 26;
            // 
            // btnCellBal
            // 
            this.btnCellBal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCellBal.Location = new System.Drawing.Point(3, 3);
            this.btnCellBal.Name = "btnCellBal";
            this.btnCellBal.Size = new System.Drawing.Size(105, 23);
            this.btnCellBal.TabIndex = 24;
            this.btnCellBal.Text = "Cell Balancing";
            this.btnCellBal.Click += new System.EventHandler(this.btnCellBal_Click);
            // 
            // gridPackBattSpec
            // 
            gridLevelNode9.RelationName = "Level1";
            gridLevelNode10.RelationName = "Level2";
            this.gridPackBattSpec.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode9,
            gridLevelNode10});
            this.gridPackBattSpec.Location = new System.Drawing.Point(383, 476);
            this.gridPackBattSpec.LookAndFeel.SkinName = "VS2010";
            this.gridPackBattSpec.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridPackBattSpec.MainView = this.gridViewPackBattSpec;
            this.gridPackBattSpec.Name = "gridPackBattSpec";
            this.gridPackBattSpec.Size = new System.Drawing.Size(89, 80);
            this.gridPackBattSpec.TabIndex = 27;
            this.gridPackBattSpec.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewPackBattSpec});
            // 
            // gridViewPackBattSpec
            // 
            this.gridViewPackBattSpec.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(220, 220, 255);
            this.gridViewPackBattSpec.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewPackBattSpec.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.gridViewPackBattSpec.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewPackBattSpec.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand4});
            this.gridViewPackBattSpec.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.bandedGridColumn10,
            this.bandedGridColumn11});
            this.gridViewPackBattSpec.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewPackBattSpec.GridControl = this.gridPackBattSpec;
            this.gridViewPackBattSpec.Name = "gridViewPackBattSpec";
            this.gridViewPackBattSpec.OptionsCustomization.AllowBandMoving = false;
            this.gridViewPackBattSpec.OptionsCustomization.AllowBandResizing = false;
            this.gridViewPackBattSpec.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewPackBattSpec.OptionsCustomization.AllowFilter = false;
            this.gridViewPackBattSpec.OptionsCustomization.AllowGroup = false;
            this.gridViewPackBattSpec.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewPackBattSpec.OptionsCustomization.AllowSort = false;
            this.gridViewPackBattSpec.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.gridViewPackBattSpec.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewPackBattSpec.OptionsFilter.AllowFilterEditor = false;
            this.gridViewPackBattSpec.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.gridViewPackBattSpec.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewPackBattSpec.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            this.gridViewPackBattSpec.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
            this.gridViewPackBattSpec.OptionsMenu.EnableColumnMenu = false;
            this.gridViewPackBattSpec.OptionsMenu.EnableFooterMenu = false;
            this.gridViewPackBattSpec.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewPackBattSpec.OptionsMenu.ShowAddNewSummaryItem = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewPackBattSpec.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridViewPackBattSpec.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridViewPackBattSpec.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewPackBattSpec.OptionsMenu.ShowSplitItem = false;
            this.gridViewPackBattSpec.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewPackBattSpec.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewPackBattSpec.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.NeverAnimate;
            this.gridViewPackBattSpec.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewPackBattSpec.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewPackBattSpec.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gridViewPackBattSpec.OptionsView.ShowDetailButtons = false;
            this.gridViewPackBattSpec.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewPackBattSpec.OptionsView.ShowGroupPanel = false;
            this.gridViewPackBattSpec.OptionsView.ShowIndicator = false;
            // 
            // gridBand4
            // 
            this.gridBand4.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.gridBand4.AppearanceHeader.Options.UseFont = true;
            this.gridBand4.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand4.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridBand4.Caption = "Battery Specification";
            this.gridBand4.Columns.Add(this.bandedGridColumn10);
            this.gridBand4.Columns.Add(this.bandedGridColumn11);
            this.gridBand4.Name = "gridBand4";
            this.gridBand4.VisibleIndex = 0;
            // 
            // bandedGridColumn10
            // 
            this.bandedGridColumn10.Caption = "Field";
            this.bandedGridColumn10.FieldName = "Field";
            this.bandedGridColumn10.Name = "bandedGridColumn10";
            this.bandedGridColumn10.OptionsColumn.AllowEdit = false;
            this.bandedGridColumn10.OptionsColumn.AllowFocus = false;
            this.bandedGridColumn10.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn10.Visible = true;
            this.bandedGridColumn10.Width = 35;
            // 
            // bandedGridColumn11
            // 
            this.bandedGridColumn11.Caption = "Value";
            this.bandedGridColumn11.FieldName = "Value";
            this.bandedGridColumn11.Name = "bandedGridColumn11";
            this.bandedGridColumn11.OptionsColumn.AllowEdit = false;
            this.bandedGridColumn11.OptionsColumn.AllowFocus = false;
            this.bandedGridColumn11.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn11.Visible = true;
            this.bandedGridColumn11.Width = 35;
            // 
            // gridPackLiveData
            // 
            gridLevelNode11.RelationName = "Level1";
            gridLevelNode12.RelationName = "Level2";
            this.gridPackLiveData.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode11,
            gridLevelNode12});
            this.gridPackLiveData.Location = new System.Drawing.Point(481, 476);
            this.gridPackLiveData.LookAndFeel.SkinName = "VS2010";
            this.gridPackLiveData.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridPackLiveData.MainView = this.gridViewPackLiveData;
            this.gridPackLiveData.Name = "gridPackLiveData";
            this.gridPackLiveData.Size = new System.Drawing.Size(89, 80);
            this.gridPackLiveData.TabIndex = 28;
            this.gridPackLiveData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewPackLiveData});
            // 
            // gridViewPackLiveData
            // 
            this.gridViewPackLiveData.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(220, 220, 255);
            this.gridViewPackLiveData.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewPackLiveData.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.gridViewPackLiveData.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewPackLiveData.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand5});
            this.gridViewPackLiveData.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.bandedGridColumn9,
            this.bandedGridColumn12});
            this.gridViewPackLiveData.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewPackLiveData.GridControl = this.gridPackLiveData;
            this.gridViewPackLiveData.Name = "gridViewPackLiveData";
            this.gridViewPackLiveData.OptionsCustomization.AllowBandMoving = false;
            this.gridViewPackLiveData.OptionsCustomization.AllowBandResizing = false;
            this.gridViewPackLiveData.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewPackLiveData.OptionsCustomization.AllowFilter = false;
            this.gridViewPackLiveData.OptionsCustomization.AllowGroup = false;
            this.gridViewPackLiveData.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewPackLiveData.OptionsCustomization.AllowSort = false;
            this.gridViewPackLiveData.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.gridViewPackLiveData.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewPackLiveData.OptionsFilter.AllowFilterEditor = false;
            this.gridViewPackLiveData.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.gridViewPackLiveData.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewPackLiveData.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            this.gridViewPackLiveData.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
            this.gridViewPackLiveData.OptionsMenu.EnableColumnMenu = false;
            this.gridViewPackLiveData.OptionsMenu.EnableFooterMenu = false;
            this.gridViewPackLiveData.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewPackLiveData.OptionsMenu.ShowAddNewSummaryItem = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewPackLiveData.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridViewPackLiveData.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridViewPackLiveData.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewPackLiveData.OptionsMenu.ShowSplitItem = false;
            this.gridViewPackLiveData.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewPackLiveData.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewPackLiveData.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.NeverAnimate;
            this.gridViewPackLiveData.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewPackLiveData.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewPackLiveData.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gridViewPackLiveData.OptionsView.ShowDetailButtons = false;
            this.gridViewPackLiveData.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewPackLiveData.OptionsView.ShowGroupPanel = false;
            this.gridViewPackLiveData.OptionsView.ShowIndicator = false;
            // 
            // gridBand5
            // 
            this.gridBand5.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.gridBand5.AppearanceHeader.Options.UseFont = true;
            this.gridBand5.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand5.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridBand5.Caption = "Live Data";
            this.gridBand5.Columns.Add(this.bandedGridColumn9);
            this.gridBand5.Columns.Add(this.bandedGridColumn12);
            this.gridBand5.Name = "gridBand5";
            this.gridBand5.VisibleIndex = 0;
            this.gridBand5.Width = 180;
            // 
            // bandedGridColumn9
            // 
            this.bandedGridColumn9.Caption = "Field";
            this.bandedGridColumn9.FieldName = "Field";
            this.bandedGridColumn9.Name = "bandedGridColumn9";
            this.bandedGridColumn9.OptionsColumn.AllowEdit = false;
            this.bandedGridColumn9.OptionsColumn.AllowFocus = false;
            this.bandedGridColumn9.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn9.Visible = true;
            this.bandedGridColumn9.Width = 90;
            // 
            // bandedGridColumn12
            // 
            this.bandedGridColumn12.Caption = "Value";
            this.bandedGridColumn12.FieldName = "Value";
            this.bandedGridColumn12.Name = "bandedGridColumn12";
            this.bandedGridColumn12.OptionsColumn.AllowEdit = false;
            this.bandedGridColumn12.OptionsColumn.AllowFocus = false;
            this.bandedGridColumn12.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn12.Visible = true;
            this.bandedGridColumn12.Width = 90;
            // 
            // gridPackCellBal
            // 
            gridLevelNode13.RelationName = "Level1";
            gridLevelNode14.RelationName = "Level2";
            this.gridPackCellBal.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode13,
            gridLevelNode14});
            this.gridPackCellBal.Location = new System.Drawing.Point(580, 476);
            this.gridPackCellBal.LookAndFeel.SkinName = "VS2010";
            this.gridPackCellBal.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridPackCellBal.MainView = this.gridViewPackCellBal;
            this.gridPackCellBal.Name = "gridPackCellBal";
            this.gridPackCellBal.Size = new System.Drawing.Size(89, 80);
            this.gridPackCellBal.TabIndex = 29;
            this.gridPackCellBal.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewPackCellBal});
            // 
            // gridViewPackCellBal
            // 
            this.gridViewPackCellBal.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(220, 220, 255);
            this.gridViewPackCellBal.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewPackCellBal.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.gridViewPackCellBal.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewPackCellBal.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand6});
            this.gridViewPackCellBal.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.bandedGridColumn13,
            this.bandedGridColumn14});
            this.gridViewPackCellBal.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewPackCellBal.GridControl = this.gridPackCellBal;
            this.gridViewPackCellBal.Name = "gridViewPackCellBal";
            this.gridViewPackCellBal.OptionsCustomization.AllowBandMoving = false;
            this.gridViewPackCellBal.OptionsCustomization.AllowBandResizing = false;
            this.gridViewPackCellBal.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewPackCellBal.OptionsCustomization.AllowFilter = false;
            this.gridViewPackCellBal.OptionsCustomization.AllowGroup = false;
            this.gridViewPackCellBal.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewPackCellBal.OptionsCustomization.AllowSort = false;
            this.gridViewPackCellBal.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.gridViewPackCellBal.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewPackCellBal.OptionsFilter.AllowFilterEditor = false;
            this.gridViewPackCellBal.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.gridViewPackCellBal.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewPackCellBal.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            this.gridViewPackCellBal.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
            this.gridViewPackCellBal.OptionsMenu.EnableColumnMenu = false;
            this.gridViewPackCellBal.OptionsMenu.EnableFooterMenu = false;
            this.gridViewPackCellBal.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewPackCellBal.OptionsMenu.ShowAddNewSummaryItem = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewPackCellBal.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridViewPackCellBal.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridViewPackCellBal.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewPackCellBal.OptionsMenu.ShowSplitItem = false;
            this.gridViewPackCellBal.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewPackCellBal.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewPackCellBal.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.NeverAnimate;
            this.gridViewPackCellBal.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewPackCellBal.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewPackCellBal.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gridViewPackCellBal.OptionsView.ShowDetailButtons = false;
            this.gridViewPackCellBal.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewPackCellBal.OptionsView.ShowGroupPanel = false;
            this.gridViewPackCellBal.OptionsView.ShowIndicator = false;
            // 
            // gridBand6
            // 
            this.gridBand6.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.gridBand6.AppearanceHeader.Options.UseFont = true;
            this.gridBand6.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand6.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridBand6.Caption = "Cell Balancing Data";
            this.gridBand6.Columns.Add(this.bandedGridColumn13);
            this.gridBand6.Columns.Add(this.bandedGridColumn14);
            this.gridBand6.Name = "gridBand6";
            this.gridBand6.VisibleIndex = 0;
            // 
            // bandedGridColumn13
            // 
            this.bandedGridColumn13.Caption = "Field";
            this.bandedGridColumn13.FieldName = "Field";
            this.bandedGridColumn13.Name = "bandedGridColumn13";
            this.bandedGridColumn13.OptionsColumn.AllowEdit = false;
            this.bandedGridColumn13.OptionsColumn.AllowFocus = false;
            this.bandedGridColumn13.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn13.Visible = true;
            this.bandedGridColumn13.Width = 38;
            // 
            // bandedGridColumn14
            // 
            this.bandedGridColumn14.Caption = "Value";
            this.bandedGridColumn14.FieldName = "Value";
            this.bandedGridColumn14.Name = "bandedGridColumn14";
            this.bandedGridColumn14.OptionsColumn.AllowEdit = false;
            this.bandedGridColumn14.OptionsColumn.AllowFocus = false;
            this.bandedGridColumn14.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.bandedGridColumn14.Visible = true;
            this.bandedGridColumn14.Width = 32;
            // 
            // btnBalance
            // 
            this.btnBalance.Location = new System.Drawing.Point(20, 562);
            this.btnBalance.Name = "btnBalance";
            this.btnBalance.Size = new System.Drawing.Size(120, 23);
            this.btnBalance.TabIndex = 31;
            this.btnBalance.Text = "Balance";
            this.btnBalance.Click += new System.EventHandler(this.btnBalance_Click);
            // 
            // btnForceStop
            // 
            this.btnForceStop.Location = new System.Drawing.Point(165, 562);
            this.btnForceStop.Name = "btnForceStop";
            this.btnForceStop.Size = new System.Drawing.Size(120, 23);
            this.btnForceStop.TabIndex = 32;
            this.btnForceStop.Text = "Force Stop && Close";
            this.btnForceStop.Click += new System.EventHandler(this.btnForceStop_Click);
            // 
            // layoutManual
            // 
            this.layoutManual.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.layoutManual.ColumnCount = 3;
            this.layoutManual.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3F));
            this.layoutManual.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3F));
            this.layoutManual.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.4F));
            this.layoutManual.Location = new System.Drawing.Point(0, 407);
            this.layoutManual.Name = "layoutManual";
            this.layoutManual.RowCount = 1;
            this.layoutManual.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutManual.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.layoutManual.Size = new System.Drawing.Size(826, 46);
            this.layoutManual.TabIndex = 33;
            // 
            // toolTipCtrlCmd
            // 
            this.toolTipCtrlCmd.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipCtrlCmd_GetActiveObjectInfo);
            // 
            // CircuitMonitorDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(825, 652);
            this.Controls.Add(this.layoutManual);
            this.Controls.Add(this.btnForceStop);
            this.Controls.Add(this.btnBalance);
            this.Controls.Add(this.gridPackCellBal);
            this.Controls.Add(this.gridPackLiveData);
            this.Controls.Add(this.gridPackBattSpec);
            this.Controls.Add(this.gridOther);
            this.Controls.Add(this.gridFbk);
            this.Controls.Add(this.gridCmd);
            this.Controls.Add(this.btnShutdown);
            this.Controls.Add(this.btnStartup);
            this.Controls.Add(this.layoutCellBal);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.cboCirIDs);
            this.Controls.Add(this.txtCellVoltMax);
            this.Controls.Add(this.lblCellVoltMax);
            this.Controls.Add(this.txtCellVoltMin);
            this.Controls.Add(this.lblCellVoltMin);
            this.Controls.Add(this.txtVoltMax);
            this.Controls.Add(this.lblVoltMax);
            this.Controls.Add(this.txtVoltMin);
            this.Controls.Add(this.lblVoltMin);
            this.Controls.Add(this.txtCapacity);
            this.Controls.Add(this.lblCapacity);
            this.Controls.Add(this.btnManualClose);
            this.Controls.Add(this.labelManualControl);
            this.Controls.Add(this.chartControl1);
            this.Controls.Add(this.gridCircuit);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnManual);
            this.Controls.Add(this.layoutBtns);
            this.Name = "CircuitMonitorDlg";
            this.Text = "Circuit Monitor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CircuitMonitorDlg_FormClosing);
            this.Load += new System.EventHandler(this.CircuitMonitorDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridCircuit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lineSeriesView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCmd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCmd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridOther)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOther)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridFbk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFdbk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCapacity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVoltMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVoltMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCellVoltMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCellVoltMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboCirIDs.Properties)).EndInit();
            this.layoutBtns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridPackBattSpec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPackBattSpec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackLiveData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPackLiveData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackCellBal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPackCellBal)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
