/*
 * Drives a circuit monitor dialog: a main grid of circuit fields, a chart, and either a
 * manual-control area or, for pack batteries, a cell-balance area, all in one form. Load reads the
 * battery type into bPack, builds the row lists, binds each row list to its grid through ShowGrid,
 * sets up the chart, and then lays the form out for pack or non-pack use. SetupManualControls then
 * hides the unused panel and moves the controls below it up. bPack, the row lists and the
 * DataTables are shared across these steps, so the order of calls in Load matters: BuildFieldItems
 * reads bPack, and ShowGrid reads the finished row lists. A close from the user or from code only
 * hides the form, so the grids, chart buffers and layout survive between showings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Console.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using static Console.Shared.RDB;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using System.Xml.Serialization;
using System.Data;
using System.Linq;

namespace Panels.BRIRIBEX
{
    public partial class CircuitMonitorDlg : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Public selection state set from outside the dialog; the ID starts empty and the index
        /// starts at -1.
        /// </summary>
        public string strCirID = "";
        public int idxCirID = -1;
        /// <summary>
        /// Load adds each string in aryCirID to the circuit-ID combo box. Load runs once per form
        /// instance, and closing only hides the form, so the list must be filled before the first
        /// Show; entries added later never reach the combo.
        /// </summary>
        public List<string> aryCirID = new List<string>();
        public List<int > aryCirIdx = new List<int>();

        /// <summary>
        /// Y1 and Y2 bounds for the two chart axes start at the range 0 to 1.
        /// </summary>
        double Y1Min = 0;
        double Y1Max = 1;
        double Y2Min = 0;
        double Y2Max = 1;
        /// <summary>
        /// SetupManualControls compares nShowMode against the MODE_ values below; those are
        /// instance fields, not constants.
        /// </summary>
        public int nShowMode = 0;
        public int MODE_NONE = 0;
        public int MODE_MANUAL = 1;
        public int MODE_CELLBAL = 2;
        /// <summary>
        /// Load sets bPack to true when the INI BatteryType is "Pack", ignoring case; nothing in
        /// this code sets it back to false.
        /// </summary>
        public bool bPack = false;

        /// <summary>
        /// Type codes passed to AddRowItem to tag each row with how its value is treated.
        /// </summary>
        int FIELD_TYPE_NORMAL = 0;
        int FIELD_TYPE_TEST_STATUS = 1;
        int FIELD_TYPE_BATTERY_STATUS = 2;
        int FIELD_TYPE_TIME = 3;
        int FIELD_TYPE_STEP = 4;
        int FIELD_TYPE_LIMIT = 5;
        int FIELD_TYPE_STATE = 6;
        int FIELD_TYPE_MODE = 7;
        int FIELD_TYPE_MODE_FBK = 8;
        int FIELD_TYPE_SEND_SETPOINT = 9;
        int FIELD_TYPE_CYCLER_STATUS = 10;
        int FIELD_TYPE_SSLOG = 11;
        int FIELD_TYPE_TRLOG = 12;
        int FIELD_TYPE_LIMIT_BTN = 13;
        int FIELD_TYPE_CMD_SETPOINT = 14;
        int FIELD_TYPE_MANUAL_LOGFILE = 15;

        string CHART_XAXIS = "Time";
        string CHART_YAXIS1 = "Voltage";
        string CHART_YAXIS2 = "Current";

        /// <summary>
        /// Non-pack rows put the label in column 1, leaving column 0 for the indicator. Pack rows
        /// put the label in column 0 and the value in column 1.
        /// </summary>
        int COL_FIELD = 1;
        int COL_VALUE = 2;
        int COL_INDICATOR = 0;
        int COL_FIELD_PACK = 0;
        int COL_VALUE_PACK = 1;

        /// <summary>
        /// One table per grid. ShowGrid adds its columns by name, so a table must go through
        /// ShowGrid only once; a second call would add columns whose names already exist, which
        /// DataTable rejects.
        /// </summary>
        DataTable dataGrid = new DataTable();
        DataTable dataChart1 = new DataTable();
        DataTable dataChart2 = new DataTable();
        DataTable dataCmdGrid = new DataTable();
        DataTable dataFbkGrid = new DataTable();
        DataTable dataChanGrid = new DataTable();
        DataTable dataPackBattSpecGrid = new DataTable();
        DataTable dataPackLiveDataGrid = new DataTable();
        DataTable dataPackCellBalGrid = new DataTable();

        RealtimeValue[] aryMiscRtvs = new RealtimeValue[5];

        RealtimeValue rtvSteps;
        RealtimeValue rtvFbkModeVS;
        RealtimeValue rtvY1;
        RealtimeValue rtvY2;
        RealtimeValue rtvX;
        RealtimeValue rtvCmdLog;
        RealtimeValue rtvCyclerState;
        RealtimeValue rtvCircuitStatus;
        RealtimeValue rtvLimitsOn;
        string strCyclerState = "";
        string strManualLogState = "";
        string strCmdLimitBtnState = "";

        /// <summary>
        /// Row lists that ShowGrid turns into grid rows, one row per item, in list order.
        /// </summary>
        List<CIRMON_ROW_ITEM> aryCirItems = new List<CIRMON_ROW_ITEM>();
        List<CIRMON_ROW_ITEM> aryCmdItems = new List<CIRMON_ROW_ITEM>();
        List<CIRMON_ROW_ITEM> aryFbkItems = new List<CIRMON_ROW_ITEM>();
        List<CIRMON_ROW_ITEM> aryChanItems = new List<CIRMON_ROW_ITEM>();

        List<CIRMON_ROW_ITEM> aryBattSpecItems = new List<CIRMON_ROW_ITEM>();
        List<CIRMON_ROW_ITEM> aryLiveDataItems = new List<CIRMON_ROW_ITEM>();
        List<CIRMON_ROW_ITEM> aryCellBalItems = new List<CIRMON_ROW_ITEM>();

        double xAxisStartValue = 0;
        /// <summary>
        /// The chart limit is 50 points, while each circular buffer is sized for 12000 elements.
        /// </summary>
        int MaxChartPoints = 50;
        int _MaxPoints = 12000;

        /// <summary>
        /// Each Y series keeps a GCHandle, a raw pointer and a managed element array for its
        /// circular buffer.
        /// </summary>
        GCHandle _hCircBufferY1;
        IntPtr _CircBufferPtrY1;
        GBMBufferElement[] _CircBufferY1;
        GCHandle _hCircBufferY2;
        IntPtr _CircBufferPtrY2;
        GBMBufferElement[] _CircBufferY2;
        GBMBufferElement _CircBufferEnd;

        /// <summary>
        /// The constructor reads this from the INI key BRIRIBEXSupervisorMode, which defaults to
        /// false.
        /// </summary>
        public bool bSupervisorMode;

        /// <summary>
        /// Hides the Manual button if set to true.
        /// </summary>
        public bool DisableManualControl;

        List<SchSetPoints> lstSchSetpoints = new List<SchSetPoints>();

        /// <summary>
        /// Most cell editors come in pairs, an active one and a Disabled one, so a cell can be
        /// shown as unavailable by swapping its editor.
        /// </summary>
        private RepositoryItemButtonEdit btnNextStep;
        private RepositoryItemButtonEdit btnNextStepDisabled;
        private RepositoryItemButtonEdit btnSendSetpoint;
        private RepositoryItemButtonEdit btnSendSetpointDisabled;
        private RepositoryItemComboBox cboMode;
        private RepositoryItemButtonEdit btnStateRun;
        private RepositoryItemButtonEdit btnStateStop;
        private RepositoryItemButtonEdit btnLimitsOn;
        private RepositoryItemButtonEdit btnLimitsOff;
        private RepositoryItemButtonEdit btnLimitsOnDisabled;
        private RepositoryItemButtonEdit btnLimitsOffDisabled;
        private RepositoryItemButtonEdit btnReset;
        private RepositoryItemButtonEdit btnLogSnapshotStart;
        private RepositoryItemButtonEdit btnLogSnapshotStartDisabled;
        private RepositoryItemButtonEdit btnLogSnapshotStop;
        private RepositoryItemButtonEdit btnLogTransientStart;
        private RepositoryItemButtonEdit btnLogTransientStop;
        private RepositoryItemButtonEdit btnLogTransientStartDisabled;

        private System.ComponentModel.IContainer components;
        private SimpleButton btnManual;
        private SimpleButton btnClose;
        private GridControl gridCircuit;
        private System.Windows.Forms.Timer timer1;
        private ChartControl chartControl1;
        private LabelControl labelManualControl;
        private SimpleButton btnManualClose;
        private GridControl gridCmd;
        private BandedGridView gridViewCmd;
        private BandedGridColumn colCmdField;
        private BandedGridColumn colCmdValue;
        private GridControl gridOther;
        private BandedGridView gridViewOther;
        private BandedGridColumn colFieldName;
        private BandedGridColumn colValue;
        private BandedGridColumn bandedGridColumn1;
        private GridControl gridFbk;
        private BandedGridView gridViewFdbk;
        private BandedGridColumn bandedGridColumn2;
        private BandedGridColumn bandedGridColumn3;
        private BandedGridColumn bandedGridColumn5;
        private BandedGridColumn bandedGridColumn4;
        private BandedGridView gridView1;
        private BandedGridColumn bandedGridColumn6;
        private BandedGridColumn bandedGridColumn7;
        private BandedGridColumn bandedGridColumn8;
        private LabelControl lblCapacity;
        private TextEdit txtCapacity;
        private TextEdit txtVoltMin;
        private LabelControl lblVoltMin;
        private TextEdit txtVoltMax;
        private LabelControl lblVoltMax;
        private TextEdit txtCellVoltMax;
        private LabelControl lblCellVoltMax;
        private TextEdit txtCellVoltMin;
        private LabelControl lblCellVoltMin;
        private GridBand gridBandCmd;
        private GridBand gridBand1;
        private GridBand gridBand2;
        private GridBand gridBand3;
        private ComboBoxEdit cboCirIDs;
        private LabelControl labelControl1;
        private TableLayoutPanel layoutCellBal;
        private SimpleButton btnStartup;
        private SimpleButton btnShutdown;
        private TableLayoutPanel layoutBtns;
        private GridControl gridPackBattSpec;
        private BandedGridView gridViewPackBattSpec;
        private GridBand gridBand4;
        private BandedGridColumn bandedGridColumn10;
        private BandedGridColumn bandedGridColumn11;
        private GridControl gridPackLiveData;
        private BandedGridView gridViewPackLiveData;
        private GridBand gridBand5;
        private BandedGridColumn bandedGridColumn9;
        private BandedGridColumn bandedGridColumn12;
        private GridControl gridPackCellBal;
        private BandedGridView gridViewPackCellBal;
        private GridBand gridBand6;
        private BandedGridColumn bandedGridColumn13;
        private BandedGridColumn bandedGridColumn14;
        private SimpleButton btnBalance;
        private SimpleButton btnForceStop;
        private SimpleButton btnCellBal;
        private TableLayoutPanel layoutManual;
        private ToolTipController toolTipCtrlCmd;

        public CircuitMonitorDlg()
        {
            InitializeComponent();
            // The timer is stopped as soon as the designer code has run, so no tick can arrive
            // before Load has built the grids and the chart.
            timer1.Stop();

            bSupervisorMode = INI.ReadBOOL("BRIRIBEXSupervisorMode", false, "");
        }

        private void CircuitMonitorDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close from the user's close box, or one called from code, is cancelled and the
            // dialog is only hidden, so it stays alive and can be shown again with its grids and
            // buffers intact; owner, application and system closes go ahead.
            if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None)
            {
                e.Cancel = true;
                Hide();
            }

            // Runs for every close reason, including the cancelled user close that only hides this
            // form, so the detail dialog never outlives a hidden monitor.
            CloseCircuitDetailDlg();
        }

        private void CircuitMonitorDlg_Load(object sender, EventArgs e)
        {
            // Read once at Load, so DisableManualControl must be set before the form is first
            // shown.
            btnManual.Visible = !DisableManualControl;

            this.Text = Resource1.CIRCUIT_MONITOR_DLG;

            // A missing key returns the empty default, so bPack stays false; "pack" or "PACK" also
            // count as a pack.
            if (String.Compare(INI.Read("BatteryType", "", ""), "Pack", true) == 0)
                bPack = true;

            // Must follow the bPack check, because BuildFieldItems adds different rows for packs;
            // CreateCellEditorControls comes next, before any grid is bound.
            BuildFieldItems();
            CreateCellEditorControls();
            ShowGrid(ref gridCircuit, ref gridView1, ref aryCirItems, ref dataGrid);

            SetupChart();

            BuildManualItems();

            DevExpress.XtraEditors.Controls.ComboBoxItemCollection cboItems = cboCirIDs.Properties.Items;
            foreach (string s in aryCirID)
            {
                cboItems.Add(s);
            }

            // Fixed heights are set before the layouts are filled; layoutManual is taller because
            // it holds the command, feedback and other grids.
            layoutCellBal.Height = 145;
            layoutManual.Height = 240;

            if (bPack)
            {
                // Adjust form size and position of fields to accommodate pack battery fields
                int delta = 75;
                chartControl1.Height += delta;
                // The old grid bottom is captured before the grid grows, so only controls that
                // started below it move. For example, with a grid bottom of 300, a control at top
                // 320 moves to 395.
                int prevGridBot = gridCircuit.Bottom;
                gridCircuit.Height += delta;
                foreach (Control c in Controls)
                {
                    if (c.Top > prevGridBot)
                        c.Top += delta;
                }

                    // Pack mode shows five buttons, with the cell-balance button first.
                    layoutBtns.ColumnCount = 5;
                    layoutBtns.Width = 480;
                    layoutBtns.Left = 150;

                    layoutBtns.Controls.Add(btnCellBal, 0, 0);
                    layoutBtns.Controls.Add(btnManual, 1, 0);
                    layoutBtns.Controls.Add(btnStartup, 2, 0);
                    layoutBtns.Controls.Add(btnShutdown, 3, 0);
                    layoutBtns.Controls.Add(btnClose, 4, 0);

                    btnCellBal.Width = 95; // Match Manual, Startup, Shutdown, and Close button

                    // The three pack grids sit side by side and fill their table cells, so they
                    // resize with layoutCellBal.
                    layoutCellBal.Controls.Add(gridPackBattSpec, 0, 0);
                    layoutCellBal.Controls.Add(gridPackLiveData, 1, 0);
                    layoutCellBal.Controls.Add(gridPackCellBal, 2, 0);
                    gridPackBattSpec.Dock = DockStyle.Fill;
                    gridPackLiveData.Dock = DockStyle.Fill;
                    gridPackCellBal.Dock = DockStyle.Fill;

                    layoutManual.Controls.Add(gridCmd, 0, 0);
                    layoutManual.Controls.Add(gridFbk, 1, 0);
                    layoutManual.Controls.Add(gridOther, 2, 0);
                    gridCmd.Dock = DockStyle.Fill;
                    gridFbk.Dock = DockStyle.Fill;
                    gridOther.Dock = DockStyle.Fill;

                    // Each grid is bound only after it is placed in its layout cell; each table
                    // goes through ShowGrid exactly once.
                    ShowGrid(ref gridPackBattSpec, ref gridViewPackBattSpec, ref aryBattSpecItems, ref dataPackBattSpecGrid);
                    ShowGrid(ref gridPackLiveData, ref gridViewPackLiveData, ref aryLiveDataItems, ref dataPackLiveDataGrid);
                    ShowGrid(ref gridPackCellBal, ref gridViewPackCellBal, ref aryCellBalItems, ref dataPackCellBalGrid);
                    ShowGrid(ref gridCmd, ref gridViewCmd, ref aryCmdItems, ref dataCmdGrid);
                    ShowGrid(ref gridFbk, ref gridViewFdbk, ref aryFbkItems, ref dataFbkGrid);
                    ShowGrid(ref gridOther, ref gridViewOther, ref aryChanItems, ref dataChanGrid);
            } else
            {
                // Non-pack mode shows only Manual and Close, and hides the three pack buttons.
                layoutBtns.ColumnCount = 2;
                layoutBtns.Width = 230;
                layoutBtns.Left = 400;

                layoutBtns.Controls.Add(btnManual, 0, 0);
                layoutBtns.Controls.Add(btnClose, 1, 0);

                btnStartup.Visible = false;
                btnShutdown.Visible = false;
                btnCellBal.Visible = false;

                layoutManual.Controls.Add(gridCmd, 0, 0);
                layoutManual.Controls.Add(gridFbk, 1, 0);
                layoutManual.Controls.Add(gridOther, 2, 0);
                gridCmd.Dock = DockStyle.Fill;
                gridFbk.Dock = DockStyle.Fill;
                gridOther.Dock = DockStyle.Fill;

                ShowGrid(ref gridCmd, ref gridViewCmd, ref aryCmdItems, ref dataCmdGrid);
                ShowGrid(ref gridFbk, ref gridViewFdbk, ref aryFbkItems, ref dataFbkGrid);
                ShowGrid(ref gridOther, ref gridViewOther, ref aryChanItems, ref dataChanGrid);
            }

            // The manual area is put exactly over the cell-balance area; SetupManualControls then
            // decides which of the two stays visible.
            layoutManual.Top = layoutCellBal.Top;
            layoutManual.Left = layoutCellBal.Left;

            // ShowManualControls runs before SetupManualControls, which reads nShowMode to choose
            // the pack layout.
            ShowManualControls(MODE_NONE);
            SetupManualControls();

            gridCmd.ToolTipController = toolTipCtrlCmd;
            colCmdValue.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
        }

        /// <summary>
        /// In pack mode the unused panel is hidden and every control below the cell-balance area
        /// moves up, so the first control below lands 10 pixels under the visible panel. For cell
        /// balance, with layoutCellBal.Bottom at 400 and btnBalance.Top at 650, the shift is 240
        /// and btnBalance moves to 410. Calling again in the same mode gives a shift of 0. A pack
        /// in MODE_NONE moves nothing. In every case the form height ends 50 pixels below
        /// txtCapacity.
        /// </summary>
        private void SetupManualControls()
        {
            if (bPack)
            {
                if (nShowMode == MODE_CELLBAL)
                {
                    // Shift controls up (from Manual controls area to below)
                    layoutManual.Visible = false;

                    int btnMaxTop = layoutCellBal.Bottom;
                    int shiftTop = btnBalance.Top - btnMaxTop - 10;

                    foreach (Control c in Controls)
                    {
                        if (c.Top > btnMaxTop)
                            c.Top -= shiftTop;
                    }
                } else if (nShowMode == MODE_MANUAL)
                {
                    // Shift controls up (from Cell Bal controls area to below)
                    layoutCellBal.Visible = false;

                    // layoutManual starts at layoutCellBal.Top and is taller, so this shift puts
                    // lblCapacity 10 pixels under layoutManual instead of under the cell-balance
                    // area.
                    int shiftTop = lblCapacity.Top - layoutManual.Bottom - 10;

                    foreach (Control c in Controls)
                    {
                        if (c.Top > layoutCellBal.Bottom)
                            c.Top -= shiftTop;
                    }
                }

            } else
            {
                layoutCellBal.Visible = false;
                layoutManual.Visible = true;
            }
            this.Height = txtCapacity.Bottom + 50;
        }

        /// <summary>
        /// Makes one string column per view column, named from that column, binds the table, then
        /// adds one row per item with only its label filled in; values are written to these rows
        /// later. Pack items put the label in column 0, other items in column 1.
        /// </summary>
        private void ShowGrid(ref GridControl gridControl, ref BandedGridView gridView, ref List<CIRMON_ROW_ITEM> aryItems, ref DataTable data)
        {
            // Create columns
            for (int i = 0; i < gridView.Columns.Count; i++)
                data.Columns.Add(gridView.Columns[i].ToString(), typeof(string));

            gridControl.DataSource = data;
            gridControl.ForceInitialize();

            foreach (CIRMON_ROW_ITEM item in aryItems)
            {
                gridView.AddNewRow();
                
                if (item.bPackItem)
                    gridView.SetRowCellValue(GridControl.NewItemRowHandle, gridView.Columns[COL_FIELD_PACK], item.strLabel);
                else
                    gridView.SetRowCellValue(GridControl.NewItemRowHandle, gridView.Columns[COL_FIELD], item.strLabel);
            }

            // Commits the last new row and redraws, so the rows are in the bound table before any
            // value is written.
            gridView.UpdateCurrentRow();
            gridView.RefreshData();
            gridControl.RefreshDataSource();
        }

        /// <summary>
        /// The order of these calls fixes the row order of the main grid. A pack gets six cell min,
        /// max and average rows for temperature and voltage in place of the single battery
        /// temperature row, giving 14 rows against 9. Each call appends, so calling this twice
        /// would duplicate every row.
        /// </summary>
        private void BuildFieldItems()
        {
            AddRowItem(Resource1.CIRMON_DLG_DATAFILE, "vsDataFile", FIELD_TYPE_NORMAL, ref aryCirItems);
            AddRowItem(Resource1.CIRMON_DLG_BATTID, "vsBattID", FIELD_TYPE_NORMAL, ref aryCirItems);
            AddRowItem(Resource1.CIRMON_DLG_TESTNAME, "vsTestName", FIELD_TYPE_NORMAL, ref aryCirItems);
            AddRowItem(Resource1.CIRMON_DLG_TESTSTATUS, "CctStatus", FIELD_TYPE_TEST_STATUS, ref aryCirItems);
            AddRowItem(Resource1.CIRMON_DLG_BATTSTATUS, "BattMode", FIELD_TYPE_BATTERY_STATUS, ref aryCirItems);
            if (bPack)
            {
                AddRowItem(Resource1.CIRMON_DLG_BATTEMP_MIN, "tCellMinMeas", FIELD_TYPE_LIMIT, ref aryCirItems);
                AddRowItem(Resource1.CIRMON_DLG_BATTEMP_MAX, "tCellMaxMeas", FIELD_TYPE_LIMIT, ref aryCirItems);
                AddRowItem(Resource1.CIRMON_DLG_BATTEMP_AVG, "tCellAvgMeas", FIELD_TYPE_LIMIT, ref aryCirItems);
                AddRowItem(Resource1.CIRMON_DLG_BATVOLT_MIN, "vCellMinMeas", FIELD_TYPE_LIMIT, ref aryCirItems);
                AddRowItem(Resource1.CIRMON_DLG_BATVOLT_MAX, "vCellMaxMeas", FIELD_TYPE_LIMIT, ref aryCirItems);
                AddRowItem(Resource1.CIRMON_DLG_BATVOLT_AVG, "vCellAvgMeas", FIELD_TYPE_LIMIT, ref aryCirItems);
            } else
            {
                AddRowItem(Resource1.CIRMON_DLG_BATTEMP, "tBatt", FIELD_TYPE_LIMIT, ref aryCirItems);
            }
            AddRowItem(Resource1.CIRMON_DLG_TESTTIME, "TestTimer", FIELD_TYPE_TIME, ref aryCirItems);
            AddRowItem(Resource1.CIRMON_DLG_STEPTIME, "StepTimer", FIELD_TYPE_TIME, ref aryCirItems);
            AddRowItem(Resource1.CIRMON_DLG_STEP, "Step", FIELD_TYPE_STEP, ref aryCirItems);
        }
    }
}
