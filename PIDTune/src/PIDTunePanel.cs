/*
 * Loads a PID loop file through PidData, creates RealtimeValue handles for the loop's channels,
 * and then refreshes a scrolling three-series chart, a values grid and the tuning trackbars on
 * each update. Updates come from timer1 in the main instance, and from SimultaneousPIDUpdate when
 * bSimultaneousPID is set. Edits to P, I, D, loop rate, hold and the advanced settings are written
 * into piddata.aryPidFileItems and raise bPIDChanged; SendTuningMessage then mails a tuning
 * message to Data_Engine on odd timer counts. OpenPIDLoop must succeed before any update runs,
 * because the chart code uses rtvX, rtvSetpoint, rtvFeedback and rtvOutput without null checks.
 * lockPIDTune serialises the edit handlers against the message sender.
 */
using DevExpress.XtraEditors;
using System;
using System.Data;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace PIDTune
{

    public partial class PIDTunePanel : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Only PID_MODE_MANUAL is ever compared against, so SetupSetpointControls treats any other
        /// value of iPidMode as square-wave mode.
        /// </summary>
        public static int PID_MODE_MANUAL = 0;
        public static int PID_MODE_SQUAREWAVE = 1;
        /// <summary>
        /// OpenPIDLoop resets this to manual on every successful open, whatever mode the previous
        /// loop used.
        /// </summary>
        public int iPidMode = PID_MODE_MANUAL;

        /// <summary>
        /// Holds the loop file's fields as strings indexed by position; the panel reads channel
        /// names and values from fixed indices and writes edits back into the same slots before
        /// saving.
        /// </summary>
        private PidData piddata = new PidData();

        /// <summary>
        /// Each table has an x column (CHART_XTITLE) and one value column, and is bound to chart
        /// series 0, 1 or 2 in SetupPidChart. UpdateChart fills all three in lockstep, so they
        /// always have the same row count.
        /// </summary>
        private DataTable dataChartSetpoint = new DataTable();
        private DataTable dataChartFeedback = new DataTable();
        private DataTable dataChartOutput = new DataTable();

        /// <summary>
        /// The same colours paint the chart lines in SetupPidChart and the row-indicator text of
        /// grid rows 0–2, so a grid row matches its line in the chart.
        /// </summary>
        public static Color SETPOINT_COLOR = Color.Red;
        public static Color FEEDBACK_COLOR = Color.Brown;
        public static Color OUTPUT_COLOR = Color.Green;

        /// <summary>
        /// Methods cast this to Form1 to reach the simultaneous PID dialog, the main window's
        /// advanced-setting fields and its simultaneous update call.
        /// </summary>
        public Form parentForm = null;
        /// <summary>
        /// Read by UpdateControlValues on every update: while true, the setpoint channel is toggled
        /// between squarewave_low and squarewave_high.
        /// </summary>
        public bool bWaveOn = false;
        /// <summary>
        /// These four are the ranges the chart applies right now; in auto range ScrollDataPoints
        /// only ever widens them.
        /// </summary>
        public double yAxisLeftLow = 0;
        public double yAxisLeftHigh = 1;
        public double yAxisRightLow = 0;
        public double yAxisRightHigh = 1;
        /// <summary>
        /// The Org copies keep the last fixed ranges, from the RDB or from the range dialog, so
        /// YAxisRangesSetup can show them even after auto range has widened the live values.
        /// </summary>
        public double yAxisLeftLowOrg = 0;
        public double yAxisLeftHighOrg = 1;
        public double yAxisRightLowOrg = 0;
        public double yAxisRightHighOrg = 1;
        /// <summary>
        /// When true, every sample can widen the axis ranges and UpdateChart reapplies them each
        /// update; YAxisRangeSettingsChanged is the only place it turns on.
        /// </summary>
        public bool bAutoRange = false;
        
        /// <summary>
        /// All created in OpenPIDLoop from channel names in the loop file. The chart and grid use
        /// setpoint, feedback, output and rtvX directly; the advanced handles are checked for null
        /// before every use.
        /// </summary>
        private Console.Shared.RealtimeValue rtvSetpoint = null;
        private Console.Shared.RealtimeValue rtvFeedback = null;
        private Console.Shared.RealtimeValue rtvOutput = null;
        private Console.Shared.RealtimeValue rtvX = null;
        private Console.Shared.RealtimeValue rtvPIDError = null;
        private Console.Shared.RealtimeValue rtvKpTotal = null;
        private Console.Shared.RealtimeValue rtvKiTotal = null;
        private Console.Shared.RealtimeValue rtvKdTotal = null;
        private Console.Shared.RealtimeValue rtvKpidTotal = null;
        private Console.Shared.RealtimeValue rtvFoldbackStatus = null;
        private Console.Shared.RealtimeValue rtvFeedForward = null;
        private Console.Shared.RealtimeValue rtvFollowVal = null;
        private Console.Shared.RealtimeValue rtvFoldbackPct = null;
        private Console.Shared.RealtimeValue rtvFoldbackThr = null;
        private Console.Shared.RealtimeValue rtvMinOutputPct = null;
        private Console.Shared.RealtimeValue rtvMaxOutputPct = null;

        /// <summary>
        /// Width of the scrolling window in samples. FillEmptyDataPoints seeds MaxChartPoints + 1
        /// rows, so with 400 points and 10 samples per second the window spans 0 to 40 seconds.
        /// </summary>
        private int MaxChartPoints = 400;
        /// <summary>
        /// Clock value at the start of the current graph; UpdateChart subtracts it from each sample
        /// so the x values start near zero.
        /// </summary>
        private double xAxisStartValue = 0.0;
        /// <summary>
        /// Samples per second, set in the constructor from timer1.Interval; x spacing between
        /// padding rows is 1 / chartUpdateRate seconds.
        /// </summary>
        double chartUpdateRate = 10;
        /// <summary>
        /// Environment tick count, masked to be non-negative, at the last square-wave flip;
        /// bSquareWaveUp records which half of the wave was last written.
        /// </summary>
        private int numTicks = 0;
        private bool bSquareWaveUp = false;
        /// <summary>
        /// Data source of the values grid; its columns are created once from the grid view's
        /// columns in SetupPidValuesGrid.
        /// </summary>
        private DataTable dataPidValues = new DataTable();

        /// <summary>
        /// An empty string means no loop is open; IsModified, SavePIDLoop and YAxisRangesSetup test
        /// for it before doing anything.
        /// </summary>
        public string strCurPidFile = "";
        /// <summary>
        /// Square-wave parameters: period in seconds, low and high as setpoint values. OpenPIDLoop
        /// reloads low and high from the file and resets the period to 5; the text boxes' Validated
        /// handlers change them afterwards.
        /// </summary>
        public double squarewave_period = 5;
        public double squarewave_low = 0;
        public double squarewave_high = 100;
        /// <summary>
        /// Set by every edit path; SendTuningMessage clears it only after a message has been sent,
        /// so an edit stays pending until then.
        /// </summary>
        private bool bPIDChanged = false;
        /// <summary>
        /// Incremented once per UpdateOnTimer; its parity decides on which updates
        /// SendTuningMessage may send.
        /// </summary>
        private long iTimerCount = 0;
        /// <summary>
        /// Starts true and stays true through most of OpenPIDLoop, so that setting cboLoopRate.Text
        /// while loading does not count as a user change of the loop rate.
        /// </summary>
        private bool bInitializingControls = true;

        /// <summary>
        /// Guards aryPidFileItems and bPIDChanged between the edit handlers and SendTuningMessage,
        /// so a message is never built from a half-written set of values.
        /// </summary>
        private Object lockPIDTune = new Object();

        // for simultaneous PID:
        public string strSimultaneousPIDLoopRate = "";
        /// <summary>
        /// True for the instance in the simultaneous window: OpenPIDLoop then performs one update,
        /// disables the loop-rate combo and does not start timer1.
        /// </summary>
        public bool bSimultaneousPID = false;
        /// <summary>
        /// Gates SimultaneousPIDUpdate: false while a loop is loading or closed, true only after
        /// OpenPIDLoop's first update.
        /// </summary>
        private bool bCanUpdateSimultaneousPID = false;
        /// <summary>
        /// Used during the first simultaneous update to remember whether the loop rate or the
        /// advanced settings changed, so the modified flag can be set from those alone.
        /// </summary>
        public bool bFirstUpdateSimultaneousPID = false;
        public bool bFirstSimultaneousLoopRateChanged = false;
        public bool bFirstSimultaneousAdvSettingChanged = false;

        /// <summary>
        /// Builds the designer controls, applies one INI slider setting to all nine trackbars,
        /// derives the chart sample rate from the timer and then nests the controls into their
        /// layout tables.
        /// </summary>
        public PIDTunePanel()
        {
            InitializeComponent();

            // Read once with a default of false; the same flag is passed to EnableSlider on every
            // trackbar.
            bool bUseFloatTrackBar = Console.Shared.INI.ReadBOOL("EnablePIDTuneSliders", false, "");
            // tune setpoint:
            fltTrackBarPIDSetpoint.FontSize = 12;
            // Fill docking lets each trackbar take the whole table cell that SetupControls places
            // it in; the designer's Location and Size no longer apply.
            fltTrackBarPIDSetpoint.Dock = DockStyle.Fill;
            fltTrackBarPIDSetpoint.EnableSlider(bUseFloatTrackBar);

            // tune P:
            fltTrackBarP.FontSize = 12;
            fltTrackBarP.Dock = DockStyle.Fill;
            fltTrackBarP.EnableSlider(bUseFloatTrackBar);

            // tune I:
            fltTrackBarI.FontSize = 12;
            fltTrackBarI.Dock = DockStyle.Fill;
            fltTrackBarI.EnableSlider(bUseFloatTrackBar);

            // tune D:
            fltTrackBarD.FontSize = 12;
            fltTrackBarD.Dock = DockStyle.Fill;
            fltTrackBarD.EnableSlider(bUseFloatTrackBar);

            // tune feed forward:
            fltTrackBarFeedForward.FontSize = 12;
            fltTrackBarFeedForward.Dock = DockStyle.Fill;
            fltTrackBarFeedForward.EnableSlider(bUseFloatTrackBar);
            // The foldback and output-limit trackbars get the same font, docking and slider
            // setting as the others.
            fltTrackBarFoldbackPct.FontSize = 12;
            fltTrackBarFoldbackPct.Dock = DockStyle.Fill;
            fltTrackBarFoldbackPct.EnableSlider(bUseFloatTrackBar);
            fltTrackBarFoldbackThr.FontSize = 12;
            fltTrackBarFoldbackThr.Dock = DockStyle.Fill;
            fltTrackBarFoldbackThr.EnableSlider(bUseFloatTrackBar);
            fltTrackBarOutputMin.FontSize = 12;
            fltTrackBarOutputMin.Dock = DockStyle.Fill;
            fltTrackBarOutputMin.EnableSlider(bUseFloatTrackBar);
            fltTrackBarOutputMax.FontSize = 12;
            fltTrackBarOutputMax.Dock = DockStyle.Fill;
            fltTrackBarOutputMax.EnableSlider(bUseFloatTrackBar);

            // timer1 keeps the default 100 ms interval, which gives 10 samples per second. The
            // padding x spacing and the scrolled x offset both depend on this rate matching the
            // timer.
            chartUpdateRate = 1000.0 / timer1.Interval;

            // setup the tableLayout control positions:
            SetupControls();
        }

        /// <summary>
        /// Nests the layouts: layoutBase holds the chart above layoutLowerControls; that splits
        /// into layoutLowerLeft (45 %) and layoutPIDParams (55 %); layoutLowerLeft stacks the
        /// setpoint bar, the loop-rate row, the grid and a spare row.
        /// </summary>
        private void SetupControls()
        {
            // layoutSquarWave:
            layoutSquarWave.Controls.Add(labelLowSetting, 0, 0);
            // Row 0 of the square-wave table holds the labels and row 1 the matching inputs, so
            // each label sits above its own field in the same column.
            layoutSquarWave.Controls.Add(labelHighSetting, 1, 0);
            layoutSquarWave.Controls.Add(labelPeriod, 2, 0);
            layoutSquarWave.Controls.Add(labelStartWave, 3, 0);
            layoutSquarWave.Controls.Add(textLowSetting, 0, 1);
            layoutSquarWave.Controls.Add(textHighSetting, 1, 1);
            layoutSquarWave.Controls.Add(textPeriod, 2, 1);
            layoutSquarWave.Controls.Add(btnStartSquareWave, 3, 1);

            // layoutLoopRate:
            layoutLoopRate.Controls.Add(labelLoopRate, 0, 0);
            // Loop-rate label, combo and Hold check box share one row, in the first three of the
            // four 25 % columns.
            layoutLoopRate.Controls.Add(cboLoopRate, 1, 0);
            layoutLoopRate.Controls.Add(chkHold, 2, 0);

            // layoutPIDParams:
            layoutPIDParams.Controls.Add(fltTrackBarP, 0, 0);
            // One trackbar per row in the eight-row parameter table; the row order decides the
            // order the parameters appear on screen.
            layoutPIDParams.Controls.Add(fltTrackBarI, 0, 1);
            layoutPIDParams.Controls.Add(fltTrackBarD, 0, 2);
            layoutPIDParams.Controls.Add(fltTrackBarFeedForward, 0, 3);
            layoutPIDParams.Controls.Add(fltTrackBarFoldbackPct, 0, 4);
            layoutPIDParams.Controls.Add(fltTrackBarFoldbackThr, 0, 5);
            layoutPIDParams.Controls.Add(fltTrackBarOutputMin, 0, 6);
            layoutPIDParams.Controls.Add(fltTrackBarOutputMax, 0, 7);
            // Fill docking makes the parameter table grow with its cell in layoutLowerControls.
            layoutPIDParams.Dock = DockStyle.Fill;

            // Add the loop rate layout to the layoutLowerLeft:
            layoutLoopRate.Dock = DockStyle.Fill;

            // layoutLowerLeft:
            gridCtrlPidValues.Dock = DockStyle.Fill;
            // Row 0 is the cell SetupSetpointControls swaps between the setpoint trackbar and the
            // square-wave panel.
            layoutLowerLeft.Controls.Add(fltTrackBarPIDSetpoint, 0, 0);
            layoutLowerLeft.Controls.Add(layoutLoopRate, 0, 1);
            layoutLowerLeft.Controls.Add(gridCtrlPidValues, 0, 2);
            layoutLowerLeft.Dock = DockStyle.Fill;
            // These percentages (15/25/55/5) replace the designer's 35/25/35/5;
            // SetupSetpointControls later changes row 0 to 15 or 30 depending on the mode.
            layoutLowerLeft.RowStyles[0].Height = 15;
            layoutLowerLeft.RowStyles[1].Height = 25;
            layoutLowerLeft.RowStyles[2].Height = 55;
            layoutLowerLeft.RowStyles[3].Height = 5;

            // layoutLowerControls:
            layoutLowerControls.Controls.Add(layoutLowerLeft, 0, 0);
            layoutLowerControls.Controls.Add(layoutPIDParams, 1, 0);
            // The widths are set again to the designer's 45/55 split now that both child tables
            // are in place.
            layoutLowerControls.ColumnStyles[0].Width = 45;
            layoutLowerControls.ColumnStyles[1].Width = 55;

            // layoutBase:
            layoutBase.Controls.Add(chartPID, 0, 0);
            layoutBase.Controls.Add(layoutLowerControls, 0, 1);
            layoutBase.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Switches the contents of row 0 of layoutLowerLeft between the setpoint trackbar and the
        /// square-wave panel, according to iPidMode, and always shows the parameter table. When
        /// bFromSimultaneousDlg is true, the start button and its label are hidden.
        /// </summary>
        public void SetupSetpointControls(bool bFromSimultaneousDlg)
        {
            layoutPIDParams.Visible = true;
            // 'Manual Setpoint' mode:
            if (iPidMode == PID_MODE_MANUAL)
            {
                // Leaving square-wave mode clears bWaveOn and unchecks the button, so
                // UpdateControlValues stops writing the setpoint.
                fltTrackBarPIDSetpoint.Visible = true;
                layoutLowerLeft.SetRow(fltTrackBarPIDSetpoint, 0);
                layoutSquarWave.Visible = false;
                bWaveOn = false;
                // Setting Checked to false raises CheckedChanged only if the button was checked;
                // that handler also resets the text and passes the state on to the simultaneous
                // dialog.
                btnStartSquareWave.Text = Resource1.START;// "Start";
                btnStartSquareWave.Checked = false;
                // Row 0 goes back to 15 % because it holds a single-line trackbar again.
                layoutLowerLeft.RowStyles[0].Height = 15;
            }
            // 'Square Wave' mode:
            else
            {
                // The setpoint trackbar is hidden rather than removed, so switching back to manual
                // mode only needs SetRow and Visible.
                fltTrackBarPIDSetpoint.Visible = false;
                layoutSquarWave.Visible = true;
                // The square-wave panel is placed in row 0, the cell the setpoint bar uses in
                // manual mode; the hidden bar leaves it (Mono keeps a cell for hidden controls).
                layoutLowerLeft.SetRow(fltTrackBarPIDSetpoint, 3);
                layoutLowerLeft.Controls.Add(layoutSquarWave, 0, 0);
                // The boxes show the stored values; typed changes reach the fields only through
                // the Validated handlers.
                textLowSetting.Text = squarewave_low.ToString();
                textHighSetting.Text = squarewave_high.ToString();
                textPeriod.Text = squarewave_period.ToString();
                // Twice the manual height, because the square-wave panel has a label row and an
                // input row.
                layoutLowerLeft.RowStyles[0].Height = 30;
                // The caller passes true only for the simultaneous window; hiding the button there
                // leaves starting the wave to the other window.
                btnStartSquareWave.Visible = !bFromSimultaneousDlg;
                labelStartWave.Visible = !bFromSimultaneousDlg;
            }
        }

        /// <summary>
        /// Shows a file picker whose start folder comes from Console.Shared.INI.Read. It returns
        /// false if the user cancels and otherwise returns OpenPIDLoop's result.
        /// </summary>
        public bool BrowsePIDLoopToOpen()
        {
            // CheckFileExists makes the dialog accept only existing files, though OpenPIDLoop
            // still checks File.Exists itself.
            OpenFileDialog openpid = new OpenFileDialog();
            openpid.InitialDirectory = Console.Shared.INI.Read(null, "$SUPPORTDIR\\pid\\", "");
            openpid.CheckFileExists = true;
            if (DialogResult.OK != openpid.ShowDialog())
                return false;

            return OpenPIDLoop(openpid.FileName);
        }

        /// <summary>
        /// Opens a loop in this order: reject the current file, a missing file or one already in
        /// the simultaneous window; offer to save changes; let PidData check and load the file;
        /// stop updates; rebuild the RTVs, trackbars, grid and chart; restart updates. An early
        /// return leaves the previous loop current.
        /// </summary>
        public bool OpenPIDLoop(string strPIDFile)
        {
            // A fixed minimum scroll size makes the lower controls scroll instead of shrinking
            // below 1575 by 315 pixels.
            layoutLowerControls.AutoScroll = true;
            layoutLowerControls.AutoScrollMinSize = new Size(1575, 315);

            // A case-insensitive match with the current file returns false with no prompt, so
            // reopening the same loop changes nothing.
            if (String.Compare(strCurPidFile, strPIDFile, true) == 0)
                return false;

            // Checked before any state changes, so a missing file only shows a message.
            if (!File.Exists(strPIDFile))
            {
                MessageBox.Show(String.Format(Resource1.ERR_MSG_PIDFILE_NOT_FOUND, strPIDFile));
                return false;
            }

            // first, check with MainWindow to not open the same simultaneous PID window; also, to save the current ini to file (if checked):
            if (!bSimultaneousPID)
            {
                // Only the main instance checks; the comparison with the simultaneous dialog's
                // file name is case-insensitive, like the one above.
                Form1 frm1 = parentForm as Form1;
                if (frm1 != null && frm1.pidSimultaneousDlg != null && String.Compare(strPIDFile, frm1.pidSimultaneousDlg.GetSimultaneousPIDFile(), true) == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(Resource1.ERR_PID_OPENED_IN_SIMWINDOW, Path.GetFileName(strPIDFile)));
                    return false;
                }
            }

            // if there's a currently open document and it has been modified, ask the user
            // whether the current changes should be saved first:
            if (strCurPidFile.Length > 0 && piddata.GetModified())
            {
                // Cancel aborts the open and keeps the current loop; Yes saves before continuing;
                // No drops the changes.
                DialogResult res = DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(Resource1.MSG_SAVE_LOOP, Path.GetFileName(strCurPidFile)), Resource1.APPNAME, MessageBoxButtons.YesNoCancel);
                if (res == DialogResult.Cancel)
                    return false;

                if (res == DialogResult.Yes)
                    SavePIDLoop();
            }

            // PidData may refuse the file here; nothing in the panel has changed yet, so returning
            // false is enough.
            if (!piddata.OnPreOpenDocument(strPIDFile))
                return false;

            // MainWindow.yAxisRange needs to be saved to the current ini (if there is one open)
            // in case it was changed, and needs to be read from the new ini:
            string strOldIni = "";
            string strNewIni = "";
            // Fills strOldIni and strNewIni, which are compared near the end to decide whether
            // PostOpenLoop runs.
            if (!piddata.IsLoopStarted(strPIDFile, out strOldIni, out strNewIni, false))
                return false;

            // read the loop file items into piddata.aryPidFileItems[]; return false on error:
            if (!piddata.LoadPidData(strPIDFile))
            {
                // Failing to load leaves the previous loop's RTVs and timer untouched, because the
                // timer is stopped only after this point.
                DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(Resource1.ERR_MSG_OPEN_PID, strPIDFile), Resource1.APPNAME);
                return false;
            }

            // Stopping updates before the RTV fields are replaced keeps a tick from reading a mix
            // of old and new channels; bCanUpdateSimultaneousPID does the same for the
            // simultaneous path.
            timer1.Stop();
            bCanUpdateSimultaneousPID = false;

            squarewave_low = Convert.ToDouble(piddata.aryPidFileItems[16]);
            squarewave_high = Convert.ToDouble(piddata.aryPidFileItems[15]);
            // The period is not read from the file; every open starts with 5 seconds.
            squarewave_period = 5;

            // Must be set before SetupLoopRateCombo changes cboLoopRate.Text, or
            // cboLoopRate_SelectedValueChanged would record that change as a user edit.
            bInitializingControls = true;

            layoutBase.Visible = true;
            // Every handle is created from a channel name in the loop file with -1 as the second
            // argument; the item index decides which role each handle plays.
            rtvSetpoint = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[11], -1);
            rtvFeedback = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[1], -1);
            rtvOutput = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[2], -1);
            // RTVs that depend on lead/lag and insert lead/lag:
            rtvPIDError = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[28], -1);
            rtvKpTotal = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[29], -1);
            rtvKiTotal = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[30], -1);
            rtvKdTotal = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[31], -1);
            rtvKpidTotal = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[32], -1);
            rtvFoldbackStatus = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[27], -1);
            // RTVs from 'Advanced PID' with default channel values from the loop file:
            rtvFeedForward = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[12], -1);
            rtvFollowVal = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[24], -1);
            rtvFoldbackPct = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[25], -1);
            rtvFoldbackThr = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[26], -1);
            rtvMinOutputPct = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[33], -1);
            rtvMaxOutputPct = Console.Shared.RealtimeValue.Create(piddata.aryPidFileItems[34], -1);
            // The x axis always uses the CLOCK_TIME channel, whatever the loop file says.
            rtvX = Console.Shared.RealtimeValue.Create("CLOCK_TIME", -1);

            // tuning setpoint:
            fltTrackBarPIDSetpoint.Label = Resource1.CHART_Y1_TITLE1;
            // The setpoint limits come from items 16 and 15, and MaxTextInputValue copies
            // MaxValue, so the slider and typed input share the same top limit.
            fltTrackBarPIDSetpoint.MinValue = Convert.ToDouble(piddata.aryPidFileItems[16]);
            fltTrackBarPIDSetpoint.MaxValue = Convert.ToDouble(piddata.aryPidFileItems[15]);
            fltTrackBarPIDSetpoint.MaxTextInputValue = fltTrackBarPIDSetpoint.MaxValue;
            fltTrackBarPIDSetpoint.Channel = piddata.aryPidFileItems[11];
            fltTrackBarPIDSetpoint.MinChannel = piddata.aryPidFileItems[21];
            fltTrackBarPIDSetpoint.MaxChannel = piddata.aryPidFileItems[22];

            // tuning P:
            fltTrackBarP.Label = Resource1.LABEL_P;
            // Four decimals for P; the minimum depends on the loop format (1 for PT, -100
            // otherwise) and the maximum is 100.
            fltTrackBarP.ValueFormat = "{0:0.0000}";
            // if Analog(PT), the minimum value is 1:
            if (piddata.m_iFormat == PidData.PIDFORMAT_PT)
                fltTrackBarP.MinValue = 1;
            else fltTrackBarP.MinValue = -100;
            fltTrackBarP.MaxValue = 100;
            fltTrackBarP.MaxTextInputValue = 100;
            fltTrackBarP.Value = Convert.ToDouble(piddata.aryPidFileItems[5]);
            fltTrackBarP.Channel = piddata.aryPidFileItems[18];

            // tuning I:
            fltTrackBarI.Label = Resource1.LABEL_I;
            fltTrackBarI.ValueFormat = "{0:0.000000}";
            // if Analog(PT), the minimum value is 0.0001:
            if (piddata.m_iFormat == PidData.PIDFORMAT_PT)
                fltTrackBarI.MinValue = 0.0001;
            else fltTrackBarI.MinValue = -100;
            fltTrackBarI.MaxValue = 100;
            fltTrackBarI.MaxTextInputValue = 100;
            fltTrackBarI.Value = Convert.ToDouble(piddata.aryPidFileItems[6]);
            fltTrackBarI.Channel = piddata.aryPidFileItems[19];

            // tuning D:
            fltTrackBarD.Label = Resource1.LABEL_D;
            fltTrackBarD.ValueFormat = "{0:0.0000}";
            // if Analog(PT), the minimum value is 0:
            if (piddata.m_iFormat == PidData.PIDFORMAT_PT)
                fltTrackBarD.MinValue = 0;
            else fltTrackBarD.MinValue = -100;
            fltTrackBarD.MaxValue = 100;
            // Unlike P and I, D has a MaxTextInputValue of 50000 while its MaxValue stays at 100.
            fltTrackBarD.MaxTextInputValue = 50000;
            fltTrackBarD.Value = Convert.ToDouble(piddata.aryPidFileItems[7]);
            fltTrackBarD.Channel = piddata.aryPidFileItems[20];

            // show feed forward, fold back, output min and output max controls only if new format:
            bool bIsNew = (piddata.aryPidFileItems[10] == "6");

            // feed forward:
            fltTrackBarFeedForward.Visible = bIsNew;
            fltTrackBarFeedForward.Label = Resource1.LABEL_FEEDFORWARD;
            fltTrackBarFeedForward.ValueFormat = "{0:0.0000}";
            fltTrackBarFeedForward.MinValue = -100;
            fltTrackBarFeedForward.MaxValue = 100;
            fltTrackBarFeedForward.MaxTextInputValue = 100;
            fltTrackBarFeedForward.Value = 0;
            fltTrackBarFeedForward.Channel = piddata.aryPidFileItems[12];

            // folback pct:
            fltTrackBarFoldbackPct.Visible = bIsNew;
            fltTrackBarFoldbackPct.Label = Resource1.LABEL_FOLDBACKPCT;
            fltTrackBarFoldbackPct.ValueFormat = "{0:0.0000}";
            fltTrackBarFoldbackPct.MinValue = 0;
            fltTrackBarFoldbackPct.MaxValue = 100;
            fltTrackBarFoldbackPct.MaxTextInputValue = 100;
            fltTrackBarFoldbackPct.Value = 0;
            fltTrackBarFoldbackPct.Channel = piddata.aryPidFileItems[25];

            // fold back thr:
            fltTrackBarFoldbackThr.Visible = bIsNew;
            fltTrackBarFoldbackThr.Label = Resource1.LABEL_FOLDBACKTHR;
            fltTrackBarFoldbackThr.ValueFormat = "{0:0.0000}";
            fltTrackBarFoldbackThr.MinValue = -100;
            fltTrackBarFoldbackThr.MaxValue = 100;
            fltTrackBarFoldbackThr.MaxTextInputValue = 100;
            fltTrackBarFoldbackThr.Value = 0;
            fltTrackBarFoldbackThr.Channel = piddata.aryPidFileItems[26];

            // output min:
            fltTrackBarOutputMin.Visible = bIsNew;
            fltTrackBarOutputMin.Label = Resource1.LABEL_OUTPUTMIN;
            fltTrackBarOutputMin.ValueFormat = "{0:0.0000}";
            fltTrackBarOutputMin.MinValue = 0;
            fltTrackBarOutputMin.MaxValue = 100;
            fltTrackBarOutputMin.MaxTextInputValue = 100;
            fltTrackBarOutputMin.Value = 0;
            fltTrackBarOutputMin.Channel = piddata.aryPidFileItems[33];

            // output max:
            fltTrackBarOutputMax.Visible = bIsNew;
            fltTrackBarOutputMax.Label = Resource1.LABEL_OUTPUTMAX;
            fltTrackBarOutputMax.ValueFormat = "{0:0.0000}";
            fltTrackBarOutputMax.MinValue = 0;
            fltTrackBarOutputMax.MaxValue = 100;
            fltTrackBarOutputMax.MaxTextInputValue = 100;
            fltTrackBarOutputMax.Value = 100;
            fltTrackBarOutputMax.Channel = piddata.aryPidFileItems[34];

            // start in manual mode:
            iPidMode = PID_MODE_MANUAL;
            // Unchecking raises CheckedChanged only if the button was checked, which also passes
            // the stopped state on to the simultaneous dialog.
            bWaveOn = false;
            btnStartSquareWave.Checked = false;

            chartPID.Visible = true;
            gridCtrlPidValues.Visible = true;
            // Titles[0] is the single title added in the designer; it shows only the file name,
            // not the path.
            chartPID.Titles[0].Text = Path.GetFileName(strPIDFile);

            labelLoopRate.Visible = true;
            cboLoopRate.Visible = true;
            chkHold.Visible = true;
            // Item 8 equal to "1" checks Hold. Setting Checked in code does not raise Click, so
            // this does not mark the loop as modified.
            if (piddata.aryPidFileItems[8] == "1")
                chkHold.Checked = true;
            else chkHold.Checked = false;

            if (!bSimultaneousPID)
            {
                Form1 frm = parentForm as Form1;
                if (frm != null)
                {
                    // The main instance clears the main window's copies of the advanced settings,
                    // so the previous loop's values are not shown for the new loop.
                    frm.strAdvSettingFeedForwardChan = "";
                    frm.strAdvSettingReverse = "";
                }
            }

            // Runs while bInitializingControls is still true, so its change to cboLoopRate.Text is
            // not recorded as an edit.
            SetupLoopRateCombo();
            
            SetupSetpointControls(false);
            
            bAutoRange = false;

            // Reads the axis ranges before SetupPidChart or UpdateChartYAxisRanges applies them.
            GetChartYAxisRanges();
            SetupPidValuesGrid();
            // setup the chart only once:
            if (dataChartSetpoint.Columns.Count == 0)
                SetupPidChart();
            else // update RTV names or else new plot lines will reference the old RTV names!
            {
                // On later opens the series keep their table bindings and only get the new RTV
                // names, so new lines are labelled with the current channels.
                chartPID.Series[0].Name = rtvSetpoint.GetName();
                chartPID.Series[1].Name = rtvFeedback.GetName();
                chartPID.Series[2].Name = rtvOutput.GetName();
                UpdateChartYAxisRanges();
                // Rows 0 to 2 are always setpoint, feedback and output, in the order the row
                // indicator and UpdatePidValuesGrid expect.
                gridViewPidValues.SetRowCellValue(0, ColName, rtvSetpoint.GetName());
                gridViewPidValues.SetRowCellValue(1, ColName, rtvFeedback.GetName());
                gridViewPidValues.SetRowCellValue(2, ColName, rtvOutput.GetName());
                gridViewPidValues.SetRowCellValue(0, ColUnits, rtvSetpoint.Units);
                gridViewPidValues.SetRowCellValue(1, ColUnits, rtvFeedback.Units);
                gridViewPidValues.SetRowCellValue(2, ColUnits, rtvOutput.Units);

                // 6 = format 'B'..format ? needs advanced pid display in the grid:
                int iPIDGridRow = 3;
                if (piddata.aryPidFileItems[10] == "6")
                {
                    // format B (6) has more pid items in the table:
                    if (rtvPIDError != null)
                    {
                        gridViewPidValues.SetRowCellValue(iPIDGridRow, ColName, rtvPIDError.GetName());
                        gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColUnits, rtvPIDError.Units);
                    }
                    if (rtvKpTotal != null)
                    {
                        gridViewPidValues.SetRowCellValue(iPIDGridRow, ColName, rtvKpTotal.GetName());
                        gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColUnits, rtvKpTotal.Units);
                    }
                    if (rtvKiTotal != null)
                    {
                        gridViewPidValues.SetRowCellValue(iPIDGridRow, ColName, rtvKiTotal.GetName());
                        gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColUnits, rtvKiTotal.Units);
                    }

                    if (rtvKdTotal != null)
                    {
                        gridViewPidValues.SetRowCellValue(iPIDGridRow, ColName, rtvKdTotal.GetName());
                        gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColUnits, rtvKdTotal.Units);
                    }
                    if (rtvKpidTotal != null)
                    {
                        gridViewPidValues.SetRowCellValue(iPIDGridRow, ColName, rtvKpidTotal.GetName());
                        gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColUnits, rtvKpidTotal.Units);
                    }
                    if (rtvFoldbackStatus != null)
                    {
                        gridViewPidValues.SetRowCellValue(iPIDGridRow, ColName, rtvFoldbackStatus.GetName());
                        gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColUnits, rtvFoldbackStatus.Units);
                    }
                }
            }

            // if the old and new ini's are different, let the main app start the loop:
            if (String.Compare(strOldIni, strNewIni, true) != 0)
                piddata.PostOpenLoop(strPIDFile);

            // clear all existing graph data so that a new graph can begin:
            ClearChartData();


            // The file is recorded only after every step has succeeded, so the early returns above
            // leave the previous file current.
            strCurPidFile = strPIDFile;
            bInitializingControls = false;

            // when a new file is created, it counts as "changes", so clear the changes flag:
            piddata.SetModified(false);

            if (!bSimultaneousPID)
            {
                // The main instance updates on its own timer; each tick also drives the
                // simultaneous window through Form1.
                timer1.Start();
            }
            else // simultaneous PID:
            {
                // perform a single update before starting the MainWindow simultaneousPIDTimer,
                // and reset bCanUpdateSimultaneousPID, for update order:
                UpdateOnTimer();
                // Set only after the first update, so the main window's calls to
                // SimultaneousPIDUpdate cannot run during loading.
                bCanUpdateSimultaneousPID = true;
                bFirstUpdateSimultaneousPID = true;
                SetSimultaneousLoopRate();
                // The simultaneous window's loop rate follows the main window, so the user cannot
                // change it here.
                cboLoopRate.Enabled = false;
            }

            return true;
        }

        /// <summary>
        /// Copies the main window's loop rate into the combo when they differ, and marks a tuning
        /// change. The comparison is of exact strings, so "10" and "10.0" count as different.
        /// </summary>
        public void SetSimultaneousLoopRate()
        {
            // set the simultaneous PID loop rate from the already existing 'Independent' PID window: 
            // NOTE: ONLY set when FIRST opened:
            if (GetLoopRate() != strSimultaneousPIDLoopRate)
            {
                cboLoopRate.Text = strSimultaneousPIDLoopRate;
                bPIDChanged = true;
                // Recorded only during the first simultaneous update, so SimultaneousPIDUpdate can
                // still keep the loop marked as modified for this change.
                if (bFirstUpdateSimultaneousPID)
                    bFirstSimultaneousLoopRateChanged = true;
            }
        }

        /// <summary>
        /// Reads the "Low EU" and "High EU" fields from the RDB: the feedback channel sets the left
        /// axis, which setpoint shares, and the output channel sets the right axis. The Org copies
        /// keep these as the fixed values the range dialog shows.
        /// </summary>
        private void GetChartYAxisRanges()
        {
            // The RDB read fills floats, which are widened to double for the chart.
            float flow = 0, fhigh = 0;
            Console.Shared.RDB.RDBGetHandleRead(rtvFeedback.GetName(), "Low EU", ref flow);
            yAxisLeftLow = Convert.ToDouble(flow);
            Console.Shared.RDB.RDBGetHandleRead(rtvFeedback.GetName(), "High EU", ref fhigh);
            yAxisLeftHigh = Convert.ToDouble(fhigh);
            Console.Shared.RDB.RDBGetHandleRead(rtvOutput.GetName(), "Low EU", ref flow);
            yAxisRightLow = Convert.ToDouble(flow);
            Console.Shared.RDB.RDBGetHandleRead(rtvOutput.GetName(), "High EU", ref fhigh);
            yAxisRightHigh = Convert.ToDouble(fhigh);

            yAxisLeftLowOrg = yAxisLeftLow;
            yAxisLeftHighOrg = yAxisLeftHigh;
            yAxisRightLowOrg = yAxisRightLow;
            yAxisRightHighOrg = yAxisRightHigh;
        }

        /// <summary>
        /// Removes loop rates faster than SystemScanRateHz (default "100"), then shows item 17, or
        /// the system rate if item 17 is faster, and adds that text to the list if it is not
        /// already there. Removed items are not restored when another loop is opened.
        /// </summary>
        private void SetupLoopRateCombo()
        {
            StringBuilder value = new StringBuilder(128);
            Console.Shared.INI.INIRead("", "SystemScanRateHz", "100", value, value.Capacity, null);
            double dSysRateHz = Convert.ToDouble(value.ToString());

            // remove any loop rate > than SystemScanRateHz
            int iIndex = 0;
            // The loop runs once per original item, but iIndex advances only past kept items, so a
            // removal does not skip the next one. With a system rate of 20, the first two passes
            // remove "100" and "50" at index 0, and the remaining seven are kept.
            int n = cboLoopRate.Items.Count;
            for (int i = 0; i < n; i++)
            {
                if (Convert.ToDouble(cboLoopRate.Items[iIndex]) > dSysRateHz)
                    cboLoopRate.Items.RemoveAt(iIndex);
                else iIndex++;
            }

            // the max loop rate item could be > SystemScanRateHz' and deleted from the loop rate combo,
            // so fix it to the max rate:
            if (Convert.ToDouble(piddata.aryPidFileItems[17]) > dSysRateHz)
                cboLoopRate.Text = dSysRateHz.ToString();
            else cboLoopRate.Text = piddata.aryPidFileItems[17];

            // if the text was not found, add it to the loop rate list:
            if (cboLoopRate.FindStringExact(cboLoopRate.Text) == -1)
                cboLoopRate.Items.Add(cboLoopRate.Text);
        }

        /// <summary>
        /// Binds each table to its series by column name. Setpoint and feedback share the primary Y
        /// axis; output gets a new secondary axis. This is called only while the setpoint table has
        /// no columns, because a second call would add the columns and the secondary axis again.
        /// </summary>
        private void SetupPidChart()
        {
            // setup chart with setpoint, feedback and output:
            dataChartSetpoint.Columns.Add(Resource1.CHART_XTITLE, typeof(Double));
            dataChartSetpoint.Columns.Add(Resource1.CHART_Y1_TITLE1, typeof(Double));
            // The three series come from the designer; their order decides which table, colour and
            // axis each one gets.
            Series seriesContSetpoint = chartPID.Series[0];
            seriesContSetpoint.DataSource = dataChartSetpoint;
            seriesContSetpoint.Name = rtvSetpoint.GetName();
            seriesContSetpoint.ArgumentScaleType = ScaleType.Numerical;
            seriesContSetpoint.ArgumentDataMember = Resource1.CHART_XTITLE;
            seriesContSetpoint.ValueScaleType = ScaleType.Numerical;
            seriesContSetpoint.ValueDataMembers.AddRange(new string[] { Resource1.CHART_Y1_TITLE1 });
            ((XYDiagram)chartPID.Diagram).AxisY.WholeRange.Auto = bAutoRange;
            ((XYDiagram)chartPID.Diagram).AxisY.VisualRange.Auto = bAutoRange;
            ((XYDiagram)chartPID.Diagram).AxisY.WholeRange.MinValue = yAxisLeftLow;
            ((XYDiagram)chartPID.Diagram).AxisY.WholeRange.MaxValue = yAxisLeftHigh;
            ((XYDiagram)chartPID.Diagram).AxisY.VisualRange.MinValue = yAxisLeftLow;
            ((XYDiagram)chartPID.Diagram).AxisY.VisualRange.MaxValue = yAxisLeftHigh;
            ((XYDiagram)chartPID.Diagram).AxisY.Title.Text = Resource1.CHART_Y1_TITLE1 + ", " + Resource1.CHART_Y1_TITLE2;
            ((LineSeriesView)seriesContSetpoint.View).AxisY = ((XYDiagram)chartPID.Diagram).AxisY;
            ((LineSeriesView)seriesContSetpoint.View).Color = SETPOINT_COLOR;
            ((XYDiagram)chartPID.Diagram).AxisY.Color = Color.Black;
            ((XYDiagram)chartPID.Diagram).AxisY.Title.TextColor = Color.Black;
            ((XYDiagram)chartPID.Diagram).AxisY.Title.Visible = true;

            // Feedback uses its own value column but the same primary axis as setpoint, so both
            // are drawn against the feedback channel's EU range.
            dataChartFeedback.Columns.Add(Resource1.CHART_XTITLE, typeof(Double));
            dataChartFeedback.Columns.Add(Resource1.CHART_Y1_TITLE2, typeof(Double));
            Series seriesContFeedback = chartPID.Series[1];
            seriesContFeedback.DataSource = dataChartFeedback;
            seriesContFeedback.Name = rtvFeedback.GetName();
            seriesContFeedback.ArgumentScaleType = ScaleType.Numerical;
            seriesContFeedback.ArgumentDataMember = Resource1.CHART_XTITLE;
            seriesContFeedback.ValueScaleType = ScaleType.Numerical;
            seriesContFeedback.ValueDataMembers.AddRange(new string[] { Resource1.CHART_Y1_TITLE2 });
            ((LineSeriesView)seriesContFeedback.View).AxisY = ((XYDiagram)chartPID.Diagram).AxisY;
            ((LineSeriesView)seriesContFeedback.View).Color = FEEDBACK_COLOR;

            // Output is drawn against its own scale, because the right axis range comes from the
            // output channel.
            dataChartOutput.Columns.Add(Resource1.CHART_XTITLE, typeof(Double));
            dataChartOutput.Columns.Add(Resource1.CHART_Y2_TITLE1, typeof(Double));
            Series seriesMecOutput = chartPID.Series[2];
            seriesMecOutput.DataSource = dataChartOutput;
            seriesMecOutput.Name = rtvOutput.GetName();
            seriesMecOutput.ArgumentScaleType = ScaleType.Numerical;
            seriesMecOutput.ArgumentDataMember = Resource1.CHART_XTITLE;
            seriesMecOutput.ValueScaleType = ScaleType.Numerical;
            seriesMecOutput.ValueDataMembers.AddRange(new string[] { Resource1.CHART_Y2_TITLE1 });
            // This becomes SecondaryAxesY[0], the index that UpdateChartYAxisRanges and the lines
            // below rely on.
            SecondaryAxisY axisY2 = new SecondaryAxisY(seriesMecOutput.Name);
            ((XYDiagram)chartPID.Diagram).SecondaryAxesY.Add(axisY2);
            ((LineSeriesView)seriesMecOutput.View).AxisY = axisY2;
            axisY2.Title.Text = Resource1.CHART_Y2_TITLE1;
            axisY2.Title.Visible = true;
            ((LineSeriesView)seriesMecOutput.View).Color = OUTPUT_COLOR;
            axisY2.Title.TextColor = Color.Black;
            axisY2.Color = Color.Green;
            // no extra space to the left and right:
            ((XYDiagram)chartPID.Diagram).AxisX.WholeRange.SideMarginsValue = 0;
            ((XYDiagram)chartPID.Diagram).SecondaryAxesY[0].WholeRange.Auto = false;
            ((XYDiagram)chartPID.Diagram).SecondaryAxesY[0].VisualRange.Auto = false;
            ((XYDiagram)chartPID.Diagram).SecondaryAxesY[0].WholeRange.MinValue = yAxisRightLow;
            ((XYDiagram)chartPID.Diagram).SecondaryAxesY[0].WholeRange.MaxValue = yAxisRightHigh;
            ((XYDiagram)chartPID.Diagram).SecondaryAxesY[0].VisualRange.MinValue = yAxisRightLow;
            ((XYDiagram)chartPID.Diagram).SecondaryAxesY[0].VisualRange.MaxValue = yAxisRightHigh;
        }

        /// <summary>
        /// Empties all three chart tables and sets a new x start: -1 when all three plot channels
        /// are buffered, otherwise the current clock from rtvX or from the RDB's CLOCK_TIME entry.
        /// Removing row 0 as many times as there are rows empties each table.
        /// </summary>
        private void ClearChartData()
        {
            int iRow1 = dataChartSetpoint.Rows.Count;
            for (int i = 0; i < iRow1; i++)
                dataChartSetpoint.Rows.RemoveAt(0);

            iRow1 = dataChartFeedback.Rows.Count;
            for (int i = 0; i < iRow1; i++)
                dataChartFeedback.Rows.RemoveAt(0);

            iRow1 = dataChartOutput.Rows.Count;
            for (int i = 0; i < iRow1; i++)
                dataChartOutput.Rows.RemoveAt(0);

            // Before the first loop is opened the RTVs are null, so only the tables are cleared.
            if (rtvSetpoint == null || rtvFeedback == null || rtvOutput == null)
                return;

            if (rtvX != null)
            {
                // this needs to be in increasing time, so roundoff errors are not encountered and checked below:
                if (rtvSetpoint.IsBuffered && rtvFeedback.IsBuffered && rtvOutput.IsBuffered)
                {
                    xAxisStartValue = -1;
                    return;
                }

                // The clock handle is refreshed first so the start value is the current time, not
                // a stale one.
                rtvX.OnUpdateData();
                rtvX.GetDisplayValue(ref xAxisStartValue);
            }
            else
                Console.Shared.RDB.RDBGetHandleRead("CLOCK_TIME", "dEU", ref xAxisStartValue);
        }

        /// <summary>
        /// Refreshes the clock and the three plotted channels, makes x relative to xAxisStartValue,
        /// pads the tables on the first sample and appends one new point per series. With a start
        /// of 1000.0 and a clock of 1003.5, x is 3.5 and the new row lands at 400 / 10 + 3.5 =
        /// 43.5.
        /// </summary>
        private void UpdateChart()
        {
            // update rtv's, so they can be included in the graph:
            rtvX.OnUpdateData();
            rtvSetpoint.OnUpdateData();
            rtvFeedback.OnUpdateData();
            rtvOutput.OnUpdateData();

            // update the scrolling graph here:
            double dXAxisValue = 0;
            // While the tables are empty the start is taken from this sample, so the first point
            // lands at x = 0 before the window offset.
            rtvX.GetDisplayValue(ref dXAxisValue);
            // restart graph when first launched:
            if (dataChartSetpoint.Rows.Count == 0)
                xAxisStartValue = dXAxisValue;

            // A negative result means the clock moved below the start value; the tables are
            // cleared and this sample is skipped, so the next call begins a new graph.
            dXAxisValue -= xAxisStartValue;
            // restart graph when x-axis restarts:
            if (dXAxisValue < 0)
            {
                ClearChartData();
                return;
            }

            if (dataChartSetpoint.Rows.Count == 0)
            {
                // NaN padding gives a full-width window from the first sample without drawing a
                // line through the padding.
                FillEmptyDataPoints(ref dataChartSetpoint, Resource1.CHART_Y1_TITLE1);
                FillEmptyDataPoints(ref dataChartFeedback, Resource1.CHART_Y1_TITLE2);
                FillEmptyDataPoints(ref dataChartOutput, Resource1.CHART_Y2_TITLE1);
            }

            // Setpoint and feedback both widen the left ranges and output widens the right ones,
            // matching the axes the series are bound to.
            ScrollDataPoints(ref dataChartSetpoint, dXAxisValue, ref rtvSetpoint, ref yAxisLeftLow, ref yAxisLeftHigh, Resource1.CHART_Y1_TITLE1);
            ScrollDataPoints(ref dataChartFeedback, dXAxisValue, ref rtvFeedback, ref yAxisLeftLow, ref yAxisLeftHigh, Resource1.CHART_Y1_TITLE2);
            ScrollDataPoints(ref dataChartOutput, dXAxisValue, ref rtvOutput, ref yAxisRightLow, ref yAxisRightHigh, Resource1.CHART_Y2_TITLE1);
            // Only auto range reapplies the ranges each update; fixed ranges are applied only when
            // they change.
            if (bAutoRange)
                UpdateChartYAxisRanges();

            chartPID.RefreshData();
        }

        /// <summary>
        /// Adds MaxChartPoints + 1 rows because i runs from 0 through MaxChartPoints. At 10 samples
        /// per second that is 401 rows with x from 0.0 to 40.0.
        /// </summary>
        private void FillEmptyDataPoints(ref DataTable datatable, String yTitle)
        {
            for (int i = 0; i <= MaxChartPoints; i++)
            {
                DataRow datarowPID = datatable.NewRow();
                datarowPID[Resource1.CHART_XTITLE] = i / chartUpdateRate; // argument ==> 'x-axis'
                datarowPID[yTitle] = double.NaN; // value ==> 'y-axis'
                datatable.Rows.Add(datarowPID);
            }
        }

        /// <summary>
        /// Adds MaxChartPoints - 1 zero rows at x = 1 … MaxChartPoints - 1 and then one row at x =
        /// MaxChartPoints holding the current value. Here x counts points rather than seconds. In
        /// auto range that value can widen the axis chosen by yTitle.
        /// </summary>
        private void FillDataPoints(ref DataTable datatable, double xValue, ref Console.Shared.RealtimeValue rtvY, ref double yMin, ref double yMax, String yTitle)
        {
            // fill all but the last point with hardwired ZERO values; there is no RTV data to fill chart points with:
            DataRow datarowPID = null;
            for (int i = 0; i < (MaxChartPoints - 1); i++)
            {
                datarowPID = datatable.NewRow();
                datarowPID[Resource1.CHART_XTITLE] = i + 1;
                datarowPID[yTitle] = 0;
                datatable.Rows.Add(datarowPID);
            }

            datarowPID = datatable.NewRow();
            datarowPID[Resource1.CHART_XTITLE] = MaxChartPoints;
            double dY = 0;
            rtvY.GetDisplayValue(ref dY);
            datarowPID[yTitle] = dY;
            datatable.Rows.Add(datarowPID);

            if (bAutoRange)
            {
                // The axis is chosen by comparing yTitle with the output column's title, not from
                // the yMin and yMax parameters.
                if (yTitle == Resource1.CHART_Y2_TITLE1)
                {
                    if (yAxisRightLow > dY)
                        yAxisRightLow = dY;
                    if (yAxisRightHigh < dY)
                        yAxisRightHigh = dY;
                }
                else
                {
                    if (yAxisLeftLow > dY)
                        yAxisLeftLow = dY;
                    if (yAxisLeftHigh < dY)
                        yAxisLeftHigh = dY;
                }
            }
        }

        /// <summary>
        /// Drops the oldest row and appends the newest, so each table keeps a constant length. The
        /// new x is the window span plus the relative time, which keeps the newest point at the
        /// right edge. In auto range the ranges passed by reference only grow.
        /// </summary>
        private void ScrollDataPoints(ref DataTable datatable, double xValue, ref Console.Shared.RealtimeValue rtvY, ref double yMin, ref double yMax, String yTitle)
        {
            // Requires a non-empty table, which UpdateChart ensures by padding before the first
            // scroll.
            datatable.Rows.RemoveAt(0);
            DataRow datarowPID = datatable.NewRow();
            datarowPID[Resource1.CHART_XTITLE] = MaxChartPoints / chartUpdateRate + xValue;

            double dY = 0;
            // Reads the value already refreshed by OnUpdateData in UpdateChart; no fresh read
            // happens here.
            rtvY.GetDisplayValue(ref dY);
            datarowPID[yTitle] = dY;
            datatable.Rows.Add(datarowPID);

            // TAR 288215 - Tuning Window does not autorange:
            if (bAutoRange)
            {
                if (yMin > dY)
                    yMin = dY;
                if (yMax < dY)
                    yMax = dY;
            }
        }

        /// <summary>
        /// Pushes the four range fields to the primary axis and to SecondaryAxesY[0]. It needs
        /// SetupPidChart to have created that secondary axis. The secondary axis's Auto flags stay
        /// false, as SetupPidChart left them.
        /// </summary>
        private void UpdateChartYAxisRanges()
        {
            ((XYDiagram)chartPID.Diagram).AxisY.WholeRange.Auto = bAutoRange;
            ((XYDiagram)chartPID.Diagram).AxisY.VisualRange.Auto = bAutoRange;
            ((XYDiagram)chartPID.Diagram).AxisY.WholeRange.MinValue = yAxisLeftLow;
            ((XYDiagram)chartPID.Diagram).AxisY.WholeRange.MaxValue = yAxisLeftHigh;
            ((XYDiagram)chartPID.Diagram).AxisY.VisualRange.MinValue = yAxisLeftLow;
            ((XYDiagram)chartPID.Diagram).AxisY.VisualRange.MaxValue = yAxisLeftHigh;
            ((XYDiagram)chartPID.Diagram).SecondaryAxesY[0].WholeRange.MinValue = yAxisRightLow;
            ((XYDiagram)chartPID.Diagram).SecondaryAxesY[0].WholeRange.MaxValue = yAxisRightHigh;
            ((XYDiagram)chartPID.Diagram).SecondaryAxesY[0].VisualRange.MinValue = yAxisRightLow;
            ((XYDiagram)chartPID.Diagram).SecondaryAxesY[0].VisualRange.MaxValue = yAxisRightHigh;
        }

        /// <summary>
        /// Copies the advanced channel values into the five advanced trackbars on every update,
        /// using 0 (or 100 for output max) when a handle is null. Then it drives the square wave.
        /// </summary>
        private void UpdateControlValues()
        {
            // Each block either reads a value or assigns the default, so a value never carries
            // over from the previous block.
            double dValue = 0;

            // update the advanced rtv's if not -1; set to default if not there (for graph and new format):
            // FF:
            if (rtvFeedForward != null)
            {
                rtvFeedForward.OnUpdateData();
                rtvFeedForward.GetDisplayValue(ref dValue);
            }
            else dValue = 0;
            fltTrackBarFeedForward.Value = dValue;

            // Foldback Pct:
            if (rtvFoldbackPct != null)
            {
                rtvFoldbackPct.OnUpdateData();
                rtvFoldbackPct.GetDisplayValue(ref dValue);
            }
            else dValue = 0;
            fltTrackBarFoldbackPct.Value = dValue;
            
            // Foldback Thr:
            if (rtvFoldbackThr != null)
            {
                rtvFoldbackThr.OnUpdateData();
                rtvFoldbackThr.GetDisplayValue(ref dValue);
            }
            else dValue = 0;
            fltTrackBarFoldbackThr.Value = dValue;

            // Min Output Pct:
            if (rtvMinOutputPct != null)
            {
                rtvMinOutputPct.OnUpdateData();
                rtvMinOutputPct.GetDisplayValue(ref dValue);
            }
            else dValue = 0;
            fltTrackBarOutputMin.Value = dValue;

            // Max Output Pct:
            if (rtvMaxOutputPct != null)
            {
                rtvMaxOutputPct.OnUpdateData();
                rtvMaxOutputPct.GetDisplayValue(ref dValue);
            }
            else dValue = 100;
            fltTrackBarOutputMax.Value = dValue;

            // setup the square wave in the timer:
            if (bWaveOn)
            {
                // A period of zero or less stops the toggling but leaves bWaveOn set.
                if (squarewave_period <= 0)
                    return;

                // Masking the sign bit keeps the tick count non-negative even after
                // Environment.TickCount turns negative.
                int iTicks = Environment.TickCount & Int32.MaxValue;
                // The period in seconds becomes milliseconds: 5 s gives 5000 ms, so the setpoint
                // flips every 5 s and a full cycle takes 10 s. numTicks starts at 0, so the first
                // check after start compares against 0.
                if ((iTicks - numTicks) >= Convert.ToInt32(squarewave_period * 1000))
                {
                    // The first flip after start sets bSquareWaveUp to true, so high is written
                    // first; the value goes straight to the setpoint channel, item 11.
                    bSquareWaveUp = !bSquareWaveUp;
                    numTicks = iTicks;
                    if (bSquareWaveUp)
                        Console.Shared.RDB.RDBGetHandleWriteDouble(piddata.aryPidFileItems[11], squarewave_high);
                    else Console.Shared.RDB.RDBGetHandleWriteDouble(piddata.aryPidFileItems[11], squarewave_low);
                }
            }
        }

        // write to RDB; write E[] channel or F() an E() member?:
        private void SetPIDParameterValues(PidData.PIDFILE_ITEM type, double value)
        {
            // Stores the new gain in item 5, 6 or 7 in every case, but writes it to its RDB
            // channel (item 18, 19 or 20) only when PidData's bPChan, bIChan or bDChan flag is
            // set. Other item types are ignored.
            lock (lockPIDTune)
            {
                if (type == PidData.PIDFILE_ITEM.LEAD)
                {
                    if (piddata.bPChan)
                        Console.Shared.RDB.RDBGetHandleWriteDouble(piddata.aryPidFileItems[18], value);
                    // saving double value to file, so it can be restored to the loop:
                    piddata.aryPidFileItems[5] = value.ToString();
                }
                else if (type == PidData.PIDFILE_ITEM.INTEGRAL)
                {
                    if (piddata.bIChan)
                        Console.Shared.RDB.RDBGetHandleWriteDouble(piddata.aryPidFileItems[19], value);
                    piddata.aryPidFileItems[6] = value.ToString();
                }
                else if (type == PidData.PIDFILE_ITEM.DERIVATIVE)
                {
                    if (piddata.bDChan)
                        Console.Shared.RDB.RDBGetHandleWriteDouble(piddata.aryPidFileItems[20], value);
                    piddata.aryPidFileItems[7] = value.ToString();
                }
            }
        }

        public void UpdateOnTimer()
        {
            // read all the doubles at once:
            Console.Shared.RealtimeValue.SharedDoubleReader.ReadMany();

            // update the chart, grid and controls:
            UpdateChart();
            // Runs after UpdateChart, which already refreshed the setpoint, feedback and output
            // handles this grid reads.
            UpdatePidValuesGrid();
            UpdateControlValues();

            // update the float track bar for PID setpoint
            fltTrackBarPIDSetpoint.UpdateValues();
            // UpdateValues runs before the Modified checks below, so edits made since the last
            // update are seen on this pass.
            fltTrackBarP.UpdateValues();
            fltTrackBarI.UpdateValues();
            fltTrackBarD.UpdateValues();
            fltTrackBarFeedForward.UpdateValues();
            fltTrackBarFoldbackPct.UpdateValues();
            fltTrackBarFoldbackThr.UpdateValues();
            fltTrackBarOutputMin.UpdateValues();
            fltTrackBarOutputMax.UpdateValues();

            // tune P modified?
            if (fltTrackBarP.Modified)
            {
                // Marks the loop as modified, so saving or switching files will offer to keep the
                // new gain.
                SetPIDParameterValues(PidData.PIDFILE_ITEM.LEAD, fltTrackBarP.Value);
                bPIDChanged = true; // write channels from dlg and outside app can read/write
                piddata.SetModified(true);
            }
            // tune I modified?
            if (fltTrackBarI.Modified)
            {
                // if I is 0, set it to 0.0001; div by 0 or else console crashes:
                if (fltTrackBarI.Value == 0)
                    fltTrackBarI.Value = 0.0001;

                SetPIDParameterValues(PidData.PIDFILE_ITEM.INTEGRAL, fltTrackBarI.Value);
                bPIDChanged = true; // write channels from dlg and outside app can read/write
                piddata.SetModified(true);
            }
            // tune D modified?
            if (fltTrackBarD.Modified)
            {
                SetPIDParameterValues(PidData.PIDFILE_ITEM.DERIVATIVE, fltTrackBarD.Value);
                bPIDChanged = true; // write channels from dlg and outside app can read/write
                piddata.SetModified(true);
            }

            // Called on every update; the change flag and the counter parity decide whether
            // anything is sent.
            SendTuningMessage();

            // The counter increases after SendTuningMessage, so its value at the call decides the
            // parity.
            iTimerCount++;
        }

        /// <summary>
        /// Each main-instance tick also drives the simultaneous window through
        /// Form1.UpdateSimultaneousPID, so both update at the same rate.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // update timer:
            UpdateOnTimer();

            // update the simultaneous pid window:
            Form1 frm = parentForm as Form1;
            frm.UpdateSimultaneousPID();
        }

        /// <summary>
        /// Does nothing until OpenPIDLoop has finished its first update. On the first call after
        /// that, the modified flag is set only from the loop-rate and advanced-setting changes made
        /// while opening, and the first-pass flags are cleared.
        /// </summary>
        public void SimultaneousPIDUpdate()
        {
            if (bCanUpdateSimultaneousPID)
            {
                UpdateOnTimer();

                if (bFirstUpdateSimultaneousPID)
                {
                    piddata.SetModified(bFirstSimultaneousLoopRateChanged || bFirstSimultaneousAdvSettingChanged);
                    bFirstUpdateSimultaneousPID = false;
                    bFirstSimultaneousLoopRateChanged = false;
                    bFirstSimultaneousAdvSettingChanged = false;
                }
            }
        }

        /// <summary>
        /// Creates the columns once, named after the grid view's columns, then clears the rows,
        /// rebinds the table and adds setpoint, feedback and output. When item 10 is "6" it adds
        /// one row for each advanced handle that is not null.
        /// </summary>
        private void SetupPidValuesGrid()
        {
            if (dataPidValues.Columns.Count == 0)
            {
                for (int i = 0; i < gridViewPidValues.Columns.Count; i++)
                    dataPidValues.Columns.Add(gridViewPidValues.Columns[i].ToString());
            }
            dataPidValues.Clear();
            gridCtrlPidValues.DataSource = dataPidValues;
            gridCtrlPidValues.ForceInitialize();

            // The array order fixes rows 0, 1 and 2, which the row indicator and
            // UpdatePidValuesGrid address by number.
            String[] strName = new String[] { rtvSetpoint.GetName(), rtvFeedback.GetName(), rtvOutput.GetName() };
            String[] strUnits = new String[] { rtvSetpoint.Units, rtvFeedback.Units, rtvOutput.Units };

            // add three rows:
            // "Setpoint" <default args>
            // "Feedback"
            // "Output"
            for (int i = 0; i < strName.Length; i++)
            {
                // Each new row is filled through NewItemRowHandle; UpdateCurrentRow at the end
                // commits the last row still pending.
                gridViewPidValues.AddNewRow();
                gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColName, strName[i]);
                gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColUnits, strUnits[i]);
            }

            // 6 = format 'B'..format ? needs advanced pid display in the grid:
            if (piddata.aryPidFileItems[10] == "6")
            {
                // format B (6) has more pid items in the table:
                if (rtvPIDError != null)
                {
                    gridViewPidValues.AddNewRow();
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColName, rtvPIDError.GetName());
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColUnits, rtvPIDError.Units);
                }
                if (rtvKpTotal != null)
                {
                    gridViewPidValues.AddNewRow();
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColName, rtvKpTotal.GetName());
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColUnits, rtvKpTotal.Units);
                }
                if (rtvKiTotal != null)
                {
                    gridViewPidValues.AddNewRow();
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColName, rtvKiTotal.GetName());
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColUnits, rtvKiTotal.Units);
                }

                if (rtvKdTotal != null)
                {
                    gridViewPidValues.AddNewRow();
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColName, rtvKdTotal.GetName());
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColUnits, rtvKdTotal.Units);
                }
                if (rtvKpidTotal != null)
                {
                    gridViewPidValues.AddNewRow();
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColName, rtvKpidTotal.GetName());
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColUnits, rtvKpidTotal.Units);
                }
                if (rtvFoldbackStatus != null)
                {
                    gridViewPidValues.AddNewRow();
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColName, rtvFoldbackStatus.GetName());
                    gridViewPidValues.SetRowCellValue(GridControl.NewItemRowHandle, ColUnits, rtvFoldbackStatus.Units);
                }
            }
            
            // Commits the last pending row and refreshes, so all rows are visible before the first
            // update writes values.
            gridViewPidValues.UpdateCurrentRow();
            gridViewPidValues.RefreshData();
            gridCtrlPidValues.RefreshDataSource();
        }

        /// <summary>
        /// Writes each value with four decimals (12.3456789 shows as "12.3457"), or asterisks when
        /// the value equals 1e+30. Setpoint, feedback and output are not refreshed here because
        /// UpdateChart already refreshed them; the advanced handles are refreshed here.
        /// </summary>
        private void UpdatePidValuesGrid()
        {
            double dVal = 0;

            rtvSetpoint.GetDisplayValue(ref dVal);
            if (dVal == 1e+30)
                gridViewPidValues.SetRowCellValue(0, ColValue, "*********");
            else gridViewPidValues.SetRowCellValue(0, ColValue, String.Format("{0:0.0000}", dVal));

            rtvFeedback.GetDisplayValue(ref dVal);
            if (dVal == 1e+30)
                gridViewPidValues.SetRowCellValue(1, ColValue, "*********");
            else gridViewPidValues.SetRowCellValue(1, ColValue, String.Format("{0:0.0000}", dVal));

            rtvOutput.GetDisplayValue(ref dVal);
            if (dVal == 1e+30)
                gridViewPidValues.SetRowCellValue(2, ColValue, "*********");
            else gridViewPidValues.SetRowCellValue(2, ColValue, String.Format("{0:0.0000}", dVal));

            // The index advances only for handles that are not null, which matches the rows
            // SetupPidValuesGrid added.
            int iPIDGridRow = 3;
            if (rtvPIDError != null)
            {
                rtvPIDError.OnUpdateData();
                rtvPIDError.GetDisplayValue(ref dVal);
                if (dVal == 1e+30)
                    gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, "*********");
                else gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, String.Format("{0:0.0000}", dVal));
            }

            if (rtvKpTotal != null)
            {
                rtvKpTotal.OnUpdateData();
                rtvKpTotal.GetDisplayValue(ref dVal);
                if (dVal == 1e+30)
                    gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, "*********");
                else gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, String.Format("{0:0.0000}", dVal));
            }
            if (rtvKiTotal != null)
            {
                rtvKiTotal.OnUpdateData();
                rtvKiTotal.GetDisplayValue(ref dVal);
                if (dVal == 1e+30)
                    gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, "*********");
                else gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, String.Format("{0:0.0000}", dVal));
            }

            if (rtvKdTotal != null)
            {
                rtvKdTotal.OnUpdateData();
                rtvKdTotal.GetDisplayValue(ref dVal);
                if (dVal == 1e+30)
                    gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, "*********");
                else gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, String.Format("{0:0.0000}", dVal));
            }
            if (rtvKpidTotal != null)
            {
                rtvKpidTotal.OnUpdateData();
                rtvKpidTotal.GetDisplayValue(ref dVal);
                if (dVal == 1e+30)
                    gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, "*********");
                else gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, String.Format("{0:0.0000}", dVal));
            }
            if (rtvFoldbackStatus != null)
            {
                rtvFoldbackStatus.OnUpdateData();
                rtvFoldbackStatus.GetDisplayValue(ref dVal);
                if (dVal == 1e+30)
                    gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, "*********");
                else gridViewPidValues.SetRowCellValue(iPIDGridRow++, ColValue, String.Format("{0:0.0000}", dVal));
            }
        }

        /// <summary>
        /// Gives rows 0 to 2 fixed titles in their chart colours. Other rows get a label chosen by
        /// matching the row's ColName text against each advanced handle's Label, drawn in black; a
        /// row with no match gets empty text.
        /// </summary>
        private void gridViewPidValues_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            // Only data rows are drawn here; negative handles, such as the header, keep the
            // default drawing.
            if((e.Info.IsRowIndicator) && (e.RowHandle >= 0))
            {
                e.Info.DisplayText = "";
                e.Info.ImageIndex = -1;
                if (e.RowHandle == 0)
                {
                    e.Info.DisplayText = Resource1.CHART_Y1_TITLE1;
                    e.Info.Appearance.ForeColor = SETPOINT_COLOR;
                }
                else if (e.RowHandle == 1)
                {
                    e.Info.DisplayText = Resource1.CHART_Y1_TITLE2;
                    e.Info.Appearance.ForeColor = FEEDBACK_COLOR;
                }
                else if (e.RowHandle == 2)
                {
                    e.Info.DisplayText = Resource1.CHART_Y2_TITLE1;
                    e.Info.Appearance.ForeColor = OUTPUT_COLOR;
                }
                else
                {
                    // Reads the Name cell of the row being drawn and compares it with each
                    // advanced handle's Label in turn.
                    String strText = gridViewPidValues.GetRowCellValue(e.RowHandle, ColName).ToString();
                    if(rtvPIDError != null && strText == rtvPIDError.Label)
                        e.Info.DisplayText = Resource1.LABEL_PID_ERROR;
                    else if(rtvKpTotal != null && strText == rtvKpTotal.Label)
                        e.Info.DisplayText = Resource1.LABEL_KP_TOTAL;
                    else if(rtvKiTotal != null && strText == rtvKiTotal.Label)
                        e.Info.DisplayText = Resource1.LABEL_KI_TOTAL;
                    else if(rtvKdTotal != null && strText == rtvKdTotal.Label)
                        e.Info.DisplayText = Resource1.LABEL_KD_TOTAL;
                    else if(rtvKpidTotal != null && strText == rtvKpidTotal.Label)
                        e.Info.DisplayText = Resource1.LABEL_KPID_TOTAL;
                    else if(rtvFoldbackStatus != null && strText == rtvFoldbackStatus.Label)
                        e.Info.DisplayText = Resource1.LABEL_FOLDBACK_STATUS;

                    e.Info.Appearance.ForeColor = System.Drawing.Color.Black;
                }
            }
        }

        // don't allow editing the cells:
        private void gridViewPidValues_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling every editor, together with the read-only columns set in the designer,
            // keeps the grid display-only.
            e.Cancel = true;
        }

        /// <summary>
        /// The button's checked state becomes bWaveOn, which UpdateControlValues reads on the next
        /// update. The state is also passed to the simultaneous dialog when it exists.
        /// </summary>
        private void btnStartSquareWave_CheckedChanged(object sender, EventArgs e)
        {
            // toggle the button on/off:
            bWaveOn = btnStartSquareWave.Checked;
            if (bWaveOn)
                btnStartSquareWave.Text = Resource1.STOP;
            else btnStartSquareWave.Text = Resource1.START;

            // do we have a simultaneous PID? If so, set it to run/stop:
            Form1 frm = parentForm as Form1;
            if (frm.pidSimultaneousDlg != null)
                frm.pidSimultaneousDlg.SetPidSetpointWaveOn(bWaveOn);
        }

        /// <summary>
        /// Sends only when a change is pending and iTimerCount is odd. With counts 2 and 3, an edit
        /// made at count 2 goes out at count 3, so at the default 100 ms interval messages leave at
        /// most every 200 ms.
        /// </summary>
        private void SendTuningMessage()
        {
            // don't send a message if nothing has changed,
            // and only every other timer cycle:
            if (!bPIDChanged || 1 != (iTimerCount % 2))
                return;

            // The message is built and the flag cleared under the same lock the edit handlers use,
            // so an edit cannot slip in between and be cleared without being sent.
            lock (lockPIDTune)
            {
                // create the PIDTUNE message and send to DATA_ENGINE:
                string PIDTuneMsg = piddata.GetPIDTuneMessage(strCurPidFile);
                // Sent from "PIDTune" to "Data_Engine", with the text PidData builds for the
                // current file.
                Console.Shared.Mailbox.Send("PIDTune", "Data_Engine", PIDTuneMsg);
                bPIDChanged = false;
                // Only these four Modified flags are cleared here; the other five trackbars' flags
                // are not read by UpdateOnTimer.
                fltTrackBarPIDSetpoint.Modified = false;
                fltTrackBarP.Modified = false;
                fltTrackBarI.Modified = false;
                fltTrackBarD.Modified = false;
            }
        }

        /// <summary>
        /// Returns the combo's text as it stands; SetSimultaneousLoopRate compares it with the main
        /// window's rate as an exact string.
        /// </summary>
        public String GetLoopRate()
        {
            return cboLoopRate.Text;
        }

        /// <summary>
        /// Ignored while OpenPIDLoop is loading. Otherwise it stores the rate in item 17, marks a
        /// tuning change and passes the rate on to the main window.
        /// </summary>
        private void cboLoopRate_SelectedValueChanged(object sender, EventArgs e)
        {
            if (bInitializingControls)
                return;

            lock (lockPIDTune)
            {
                // save it to the array, so it can be written to file on Save or when closing a file:
                piddata.aryPidFileItems[17] = cboLoopRate.Text;
                bPIDChanged = true;
                piddata.SetModified(true);

                // if the main form has the independent tuning window open, pass in the changed loop rate:
                Form1 frm = parentForm as Form1;
                if (frm != null)
                    frm.SetSimultaneousPIDLoopRate(cboLoopRate.Text);
            }
        }

        /// <summary>
        /// Click fires after the check box has toggled, so Checked already holds the new state.
        /// Setting Checked in code does not raise Click.
        /// </summary>
        private void chkHold_Click(object sender, EventArgs e)
        {
            lock (lockPIDTune)
            {
                // save it to the array, so it can be written to file on Save or when closing a file:
                if (chkHold.Checked == true)
                    piddata.aryPidFileItems[8] = "1";
                else piddata.aryPidFileItems[8] = "0";
                bPIDChanged = true;
                piddata.SetModified(true);
            }
        }

        public void SavePIDLoop()
        {
            if (strCurPidFile == "")
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.ERR_MSG_NOPID_OPEN, Resource1.APPNAME);
                return;
            }

            piddata.aryPidFileItems[5] = fltTrackBarP.Value.ToString();
            piddata.aryPidFileItems[6] = fltTrackBarI.Value.ToString();
            piddata.aryPidFileItems[7] = fltTrackBarD.Value.ToString();
            piddata.SavePIDLoop(strCurPidFile);
        }

        /// <summary>
        /// Acts only when the feed-forward channel (item 12) or the reverse setting (item 9)
        /// differs from the current one. It then recreates the feed-forward handle, stores both
        /// items and marks a tuning change.
        /// </summary>
        public void SetAdvancedTuningSettings(string strFeedForwardChan, string strReverse)
        {
            lock (lockPIDTune)
            {
                // if the 'Advanced PID' channel or reverse values/RTV(s) have changed, change them and save to file on close:
                string strCurFeedForwardChan = piddata.aryPidFileItems[12];
                string strCurReverse = piddata.aryPidFileItems[9];
                if (strCurFeedForwardChan != strFeedForwardChan || strCurReverse != strReverse)
                {
                    rtvFeedForward = Console.Shared.RealtimeValue.Create(strFeedForwardChan, -1);
                    piddata.aryPidFileItems[12] = strFeedForwardChan;
                    piddata.aryPidFileItems[9] = strReverse;
                    bPIDChanged = true;
                    piddata.SetModified(true);

                    // Recorded only for the simultaneous instance's first update, so
                    // SimultaneousPIDUpdate keeps the loop marked as modified.
                    if (bSimultaneousPID && bFirstUpdateSimultaneousPID)
                        bFirstSimultaneousAdvSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Applies the settings to this panel and also stores them in the main window's fields;
        /// OpenPIDLoop clears those fields when the main instance opens a new loop.
        /// </summary>
        public void AdvancedTuningChanged(string strFeedForwardChan, string strReverse)
        {
            // update my variables:
            SetAdvancedTuningSettings(strFeedForwardChan, strReverse);

            // update the main window variables, so that they can be displayed when opened:
            Form1 frm = parentForm as Form1;
            frm.strAdvSettingFeedForwardChan = strFeedForwardChan;
            frm.strAdvSettingReverse = strReverse;
        }

        /// <summary>
        /// Copies every item into a new PidData so the format conversion runs on the copy and
        /// leaves the live piddata unchanged. The trackbar values replace items 5 to 7 before the
        /// conversion, so the returned strings reflect what is shown.
        /// </summary>
        public void GetPIDParameterSaveValues(ref String strP, ref String strI, ref String strD)
        {
            // save the gain values as doubles; has to be converted to comma separated with something that has 5 columns for saving:
            // jam the values in a 'cloned' PidData:
            PidData piddataSaveValues = new PidData();
            for (int i = 0; i < piddata.aryPidFileItems.Length; i++)
                piddataSaveValues.aryPidFileItems[i] = piddata.aryPidFileItems[i];
            piddataSaveValues.aryPidFileItems[5] = fltTrackBarP.Value.ToString();
            piddataSaveValues.aryPidFileItems[6] = fltTrackBarI.Value.ToString();
            piddataSaveValues.aryPidFileItems[7] = fltTrackBarD.Value.ToString();

            // The copy needs the live format, because ConvertPIDValuesForSaveGroup is called with
            // that format.
            piddataSaveValues.m_iFormat = piddata.m_iFormat;
            piddataSaveValues.ConvertPIDValuesForSaveGroup(piddataSaveValues.m_iFormat, true);
            strP = piddataSaveValues.aryPidFileItems[5];
            strI = piddataSaveValues.aryPidFileItems[6];
            strD = piddataSaveValues.aryPidFileItems[7];
        }

        /// <summary>
        /// Converts the live values with the flag true, stores the three strings, converts back
        /// with false and loads the results into the trackbars. Setting Modified makes the next
        /// update write them to their channels and send a tuning message.
        /// </summary>
        public void ApplyPIDParameters(string strP, string strI, string strD)
        {
            // when 'applied', convert back, set them, convert them, and set the tuning track bar values:
            piddata.ConvertPIDValues(piddata.m_iFormat, true);
            piddata.SetPIDString(5, strP);
            piddata.SetPIDString(6, strI);
            piddata.SetPIDString(7, strD);
            piddata.ConvertPIDValues(piddata.m_iFormat, false);
            fltTrackBarP.Value = Convert.ToDouble(piddata.aryPidFileItems[5]);
            fltTrackBarI.Value = Convert.ToDouble(piddata.aryPidFileItems[6]);
            fltTrackBarD.Value = Convert.ToDouble(piddata.aryPidFileItems[7]);
            fltTrackBarP.Modified = true;
            fltTrackBarI.Modified = true;
            fltTrackBarD.Modified = true;
        }

        /// <summary>
        /// The dialog gets the Org ranges, the last fixed values, rather than ranges widened by
        /// auto range, plus the auto flag and a reference to this panel.
        /// </summary>
        public void YAxisRangesSetup()
        {
            if (strCurPidFile == "")
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.ERR_MSG_NOPID_OPEN, Resource1.APPNAME);
                return;
            }

            YAxisRangeDlg yaxisDlg = new YAxisRangeDlg();
            yaxisDlg.parent = this;
            yaxisDlg.leftLow = yAxisLeftLowOrg.ToString();
            yaxisDlg.leftHigh = yAxisLeftHighOrg.ToString();
            yaxisDlg.rightLow = yAxisRightLowOrg.ToString();
            yaxisDlg.rightHigh = yAxisRightHighOrg.ToString();
            yaxisDlg.bAutoRange = bAutoRange;
            yaxisDlg.ShowDialog();
        }

        /// <summary>
        /// Switching from fixed to auto rescans the chart data; staying in auto keeps the ranges
        /// widened so far. Fixed values replace both the live and the Org ranges. Either way the
        /// ranges are applied and the chart redrawn.
        /// </summary>
        public void YAxisRangeSettingsChanged(bool bAuto, double dLeftLow, double dLeftHigh, double dRightLow, double dRightHigh)
        {
            if (bAuto)
            {
                // calculate the minimum and maximum range and assign the scale range:
                // don't update the scale values if the new range is auto - it will use the scale values on the next scan:
                if (!bAutoRange)
                {
                    // init the low/high values:
                    yAxisLeftLow = 0;
                    // The scan starts from 0 to 1, so the result always covers that span: feedback
                    // between 20 and 80 gives a left range of 0 to 80. NaN padding never wins a
                    // comparison, so it is skipped.
                    yAxisLeftHigh = 1;
                    yAxisRightLow = 0;
                    yAxisRightHigh = 1;
                    // loop through all the entries to best determine the min/max values:
                    double dVal = 0;
                    // The feedback and output tables are read with the setpoint table's row count;
                    // UpdateChart fills all three together, so they have the same length.
                    for (int i = 0; i < dataChartSetpoint.Rows.Count; i++)
                    {
                        // ItemArray[1] is the value column; column 0 holds x.
                        dVal = Convert.ToDouble(dataChartSetpoint.Rows[i].ItemArray[1]);
                        if (yAxisLeftLow > dVal)
                            yAxisLeftLow = dVal;
                        if (yAxisLeftHigh < dVal)
                            yAxisLeftHigh = dVal;

                        dVal = Convert.ToDouble(dataChartFeedback.Rows[i].ItemArray[1]);
                        if (yAxisLeftLow > dVal)
                            yAxisLeftLow = dVal;
                        if (yAxisLeftHigh < dVal)
                            yAxisLeftHigh = dVal;

                        dVal = Convert.ToDouble(dataChartOutput.Rows[i].ItemArray[1]);
                        if (yAxisRightLow > dVal)
                            yAxisRightLow = dVal;
                        if (yAxisRightHigh < dVal)
                            yAxisRightHigh = dVal;
                    }
                }
            }
            else
            {
                // when not auto, use the values entered, and save them for the next time this 
                // dlg is opened:
                yAxisLeftLow = dLeftLow;
                yAxisLeftHigh = dLeftHigh;
                yAxisRightLow = dRightLow;
                yAxisRightHigh = dRightHigh;
                yAxisLeftLowOrg = yAxisLeftLow;
                yAxisLeftHighOrg = yAxisLeftHigh;
                yAxisRightLowOrg = yAxisRightLow;
                yAxisRightHighOrg = yAxisRightHigh;
            }
            bAutoRange = bAuto;
            UpdateChartYAxisRanges();
            chartPID.Refresh();
        }

        /// <summary>
        /// With no file open the answer is false, whatever PidData's flag says.
        /// </summary>
        public bool IsModified()
        {
            if (strCurPidFile == "")
                return false;

            return piddata.GetModified();
        }

        /// <summary>
        /// Stops both update paths before clearing anything. It then clears and hides the chart,
        /// forgets the file, closes every form except Form1, resets PidData and clears all Modified
        /// flags, so a later open does not write stale edits.
        /// </summary>
        public void CloseCurrentPIDLoop()
        {
            timer1.Stop();
            bCanUpdateSimultaneousPID = false;
            ClearChartData();

            // hide the charts, grid controls etc - all the controls on the main page:
            layoutBase.Visible = false;

            strCurPidFile = "";

            // close all secondary dialogs:
            int iNumforms = Application.OpenForms.Count;
            int iStop = 0;
            for (int i = 0; i < iNumforms; i++)
            {
                Form curForm = Application.OpenForms[iStop];
                if (curForm.Name == "Form1")
                    iStop++;
                else
                {
                    // The simultaneous dialog's bCloseFromMainForm flag is set before it is
                    // closed, so the dialog can tell this close from one started by the user.
                    if(curForm.Name == "SimultaneousPIDDlg")
                        (curForm as SimultaneousPIDDlg).bCloseFromMainForm = true;
                    curForm.Close();
                }
            }

            // Resets PidData after the forms are closed, so the simultaneous dialog closes while
            // the loop data is still present.
            piddata.Reset();

            // reset the switches so they don't write when reopened:
            fltTrackBarPIDSetpoint.Modified = false;
            // Cleared so the next OpenPIDLoop does not start with pending writes from this loop.
            fltTrackBarP.Modified = false;
            fltTrackBarI.Modified = false;
            fltTrackBarD.Modified = false;
            fltTrackBarFeedForward.Modified = false;
            fltTrackBarFoldbackPct.Modified = false;
            fltTrackBarFoldbackThr.Modified = false;
            fltTrackBarOutputMin.Modified = false;
            fltTrackBarOutputMax.Modified = false;
        }

        // used by main window when opening simultaneous PID dlg ini values and Y-axis Range Settings:
        public void SetSimultaneousPIDYAxisRangeSettings(bool bAuto, double dLeftLow, double dLeftHigh, double dRightLow, double dRightHigh)
        {
            // do we have a simultaneous PID? If so, set the simultaneous PID Y-axis ranges for the first showing:
            Form1 frm = parentForm as Form1;
            // Does nothing when no simultaneous dialog is open.
            if (frm.pidSimultaneousDlg != null)
                frm.pidSimultaneousDlg.SetSimultaneousPIDYAxisRangeSettings(bAuto, dLeftLow, dLeftHigh, dRightLow, dRightHigh);
        }

        /// <summary>
        /// A successfully parsed period, in seconds, is read by UpdateControlValues on the next
        /// update, so a new period applies from the next flip check.
        /// </summary>
        private void textPeriod_Validated(object sender, EventArgs e)
        {
            double dVal = 1;
            if (!Double.TryParse(textPeriod.Text, out dVal))
                squarewave_period = -1;

            squarewave_period = dVal;
        }

        private void textLowSetting_Validated(object sender, EventArgs e)
        {
            double dVal = 0;
            // Text that does not parse leaves squarewave_low unchanged while the box keeps showing
            // the typed text.
            if (!Double.TryParse(textLowSetting.Text, out dVal))
                return;

            squarewave_low = dVal;
        }

        private void textHighSetting_Validated(object sender, EventArgs e)
        {
            double dVal = 0;
            // Same rule as the low setting: only text that parses replaces squarewave_high.
            if (!Double.TryParse(textHighSetting.Text, out dVal))
                return;

            squarewave_high = dVal;
        }

        // used by simultaneous pid:
        public void SetSimultaneousSquareWaveLowText(double dValue)
        {
            // Setting Text in code does not raise Validated, so squarewave_low changes only when
            // the box is next validated.
            textLowSetting.Text = dValue.ToString();
        }

        public void SetSimultaneousSquareWaveHighText(double dValue)
        {
            // As with the low text, squarewave_high follows only after the box is validated.
            textHighSetting.Text = dValue.ToString();
        }

        public void SetSimultaneousPeriodText(double dValue)
        {
            // squarewave_period also follows only after validation.
            textPeriod.Text = dValue.ToString();
        }

        public void RevertPIDChangesFromFile()
        {
            if (!piddata.LoadPidData(strCurPidFile))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(Resource1.ERR_MSG_OPEN_PID, strCurPidFile), Resource1.APPNAME);
                return;
            }
            // The trackbars' Modified flags are not set here, so no tuning message is sent for the
            // reloaded values.
            fltTrackBarP.Value = Convert.ToDouble(piddata.aryPidFileItems[5]);
            fltTrackBarI.Value = Convert.ToDouble(piddata.aryPidFileItems[6]);
            fltTrackBarD.Value = Convert.ToDouble(piddata.aryPidFileItems[7]);
            piddata.PostOpenLoop(strCurPidFile);
        }

        // used by simultaneous dlg to get loop rate text to pass to main window:
        public String GetPIDDataValue(PidData.PIDFILE_ITEM pidItem)
        {
            // The enum value is used directly as the index into the item array, so the enum's
            // numbers must match the item positions used elsewhere in this class.
            return piddata.aryPidFileItems[(int)pidItem];
        }
    }
}
