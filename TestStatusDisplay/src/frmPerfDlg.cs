/*
 * Shows a live grid of performance channels, one row per entry of the static channel table, with a
 * sampling rate and an update rate in the toolbar. The constructor turns the table into
 * PerfDetailsRow objects in a BindingList bound to the grid, then starts a timer whose every tick
 * runs UpdateData. UpdateData updates every row on each tick but refreshes the grid and rate
 * labels only on every twentieth sample. The static PerfDetailsRow.s_nCounts sample counter,
 * _nUpdates and the stopwatch together give both rates, so the toggle switch and the Reset button
 * zero them together. Reset also asks the data engine, through a mailslot, to log its performance
 * counters.
 */
using DevExpress.Utils.Extensions;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace TestStatusDisplay
{
    public partial class frmPerfDlg : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Rows are created and bound before any column is touched, because Columns["Channel"],
        /// Columns["Desc"] and the numeric columns used below exist only after DataSource is set,
        /// generated from PerfDetailsRow's properties.
        /// </summary>
        public frmPerfDlg()
        {
            InitializeComponent();

            // Initial creation of rows
            foreach (PERF_CHAN_ENTRY perf_entry in _aPerfChans)
            {
                _data.Add(PerfDetailsRow.Create(perf_entry.ChannelName, perf_entry.ShowStats, perf_entry.IsChild));
            }

            // associate list with grid
            dataGridViewMetrics.DataSource = _data;
            dataGridViewMetrics.CellFormatting += DataGridViewMetrics_CellFormatting;

            foreach (System.Windows.Forms.DataGridViewColumn col in dataGridViewMetrics.Columns)
            {
                // Each header is the resource string named "PerfDetails_" plus the bound property
                // name, so a Channel column reads the PerfDetails_Channel string.
                col.HeaderText = Properties.Resources.ResourceManager.GetString("PerfDetails_" + col.DataPropertyName);
            }
            dataGridViewMetrics.Columns["Channel"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewMetrics.Columns["Desc"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            // Setup numeric formatting
            for (int colIndex = 1; colIndex <= 4; colIndex++)
            {
                // Columns 1 to 4 are treated as the numeric statistics; F6 shows six decimals, so
                // 0.0125 appears as 0.012500 unless CellFormatting replaces the text.
                dataGridViewMetrics.Columns[colIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dataGridViewMetrics.Columns[colIndex].DefaultCellStyle.Format = "F6";
            }

            // Start timer
            _timer.Interval = 1;
            // Starting before Tick is attached is harmless: a Windows Forms timer raises Tick
            // through the UI message loop, which cannot run until this constructor returns.
            _timer.Start();
            _timer.Tick += _timer_Tick;
            // Disposing the timer on close keeps further ticks from reaching a closed form.
            FormClosed += (s, e) => _timer.Dispose();

            if (!DesignMode)
            {
                // s_nCounts is static and so shared by every instance of this dialog; it is zeroed
                // here so a new dialog's sampling rate starts from zero.
                PerfDetailsRow.s_nCounts = 0;
                _stopwatch.Start();
            }
        }

        /// <summary>
        /// One row of the channel table: the channel name passed to PerfDetailsRow.Create and two
        /// flags that CellFormatting reads back from the row.
        /// </summary>
        public struct PERF_CHAN_ENTRY
        {
            public string ChannelName;
            public bool ShowStats; // When false, only the value is shown
            public bool IsChild; // Just for a rendering/format question
            public PERF_CHAN_ENTRY(string _ChannelName, bool _ShowStats, bool _IsChild )
            {
                ChannelName = _ChannelName;
                ShowStats = _ShowStats;
                IsChild = _IsChild;
            }
        }

        /// <summary>
        /// Table order is grid row order. Entries marked as children are drawn indented, and
        /// entries without stats show a single whole-number value with the other numeric cells
        /// blank.
        /// </summary>
        private static PERF_CHAN_ENTRY[] _aPerfChans = new PERF_CHAN_ENTRY[]
        {
            new PERF_CHAN_ENTRY("voSysExecScanTime",                  true,  true  ), 
            new PERF_CHAN_ENTRY("voSysInputsTime",                    true,  true ), 
            new PERF_CHAN_ENTRY("voSysPIDsTime",                      true,  true ), 
            new PERF_CHAN_ENTRY("voSysCalcsTime",                     true , true ),
            new PERF_CHAN_ENTRY("voSysTestTime",                      true , true ), 
            new PERF_CHAN_ENTRY("voSysOutputsTime",                   true , true ), 
            new PERF_CHAN_ENTRY("voSysLogTime",                       true , true ), 
            new PERF_CHAN_ENTRY("voSysExecIdleTime",                  true , false ), 
            new PERF_CHAN_ENTRY("voSysExecCycleTime",                 true , false ), 
            new PERF_CHAN_ENTRY("voSysLoggingThreadTime",             true , false ), 
            new PERF_CHAN_ENTRY("voSysMessageThreadTime",             true , false ), 
            new PERF_CHAN_ENTRY("voSysHSTime",                        true , false ), 
            new PERF_CHAN_ENTRY("voSysSSTime",                        true , false ), 
            new PERF_CHAN_ENTRY("voSys1000HzCalcTime",                true , false ), 
            new PERF_CHAN_ENTRY("voSys100HzCalcTime",                 true , false ),
            new PERF_CHAN_ENTRY("voSys10HzCalcTime",                  true , false ), 
            new PERF_CHAN_ENTRY("voSys1HzCalcTime",                   true , false ), 
            new PERF_CHAN_ENTRY("voSys1000HzPyCalcTime",              true , false ), 
            new PERF_CHAN_ENTRY("voSys100HzPyCalcTime",               true , false ), 
            new PERF_CHAN_ENTRY("voSys10HzPyCalcTime",                true , false ), 
            new PERF_CHAN_ENTRY("voSys1HzPyCalcTime",                 true , false ), 
            new PERF_CHAN_ENTRY("voSysRatePyCalcTime",                true , false ), 
            new PERF_CHAN_ENTRY("voSysNetSendTime",                   true , false ), 
            new PERF_CHAN_ENTRY("voSysSV2Time",                       true , false ), 
            new PERF_CHAN_ENTRY("voSys1kHzTotalCounts",               false, false ), 
            new PERF_CHAN_ENTRY("voSys1kHzNumOverRuns",               false, false ), 
            new PERF_CHAN_ENTRY("voSysInOurRT1KCnt",                  false, false ), 
            new PERF_CHAN_ENTRY("voSysTotalCounts",                   false, false ), 
            new PERF_CHAN_ENTRY("voSysNumOverRuns",                   false, false ), 
            new PERF_CHAN_ENTRY("voSys1000HzPyCalcOverRuns",          false, false ), 
            new PERF_CHAN_ENTRY("voSys100HzPyCalcOverRuns",           false, false ), 
            new PERF_CHAN_ENTRY("voSys10HzPyCalcOverRuns",            false, false ), 
            new PERF_CHAN_ENTRY("voSys1HzPyCalcOverRuns",             false, false ), 
            new PERF_CHAN_ENTRY("voSysRatePyCalcOverRuns",            false, false ), 
            new PERF_CHAN_ENTRY("voSysInOurRTCnt",                    false, false ),
            new PERF_CHAN_ENTRY("voSysNumInstrs_CALC1000",            true , false ), 
            new PERF_CHAN_ENTRY("voSysNumInstrs_CALC100",             true , false ), 
            new PERF_CHAN_ENTRY("voSysNumInstrs_CALC10",              true , false ), 
            new PERF_CHAN_ENTRY("voSysNumInstrs_CALC1",               true , false )
        };

        /// <summary>
        /// CellFormatting indexes this list by grid row index, so the grid must keep the list's
        /// order.
        /// </summary>
        private BindingList<PerfDetailsRow> _data = new BindingList<PerfDetailsRow>();

        /// <summary>
        /// Changes only the displayed text; the row objects keep their values. Row 0 fails both
        /// checks and keeps the default formatting.
        /// </summary>
        private void DataGridViewMetrics_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex > 0)
            {
                const int indentSpaces = 7;
                var row = _data[e.RowIndex];
                if (_data[e.RowIndex].IsChild)
                {
                    // A child row named voSysInputsTime is shown as seven spaces followed by the
                    // name.
                    e.Value = string.Format("{0}{1}", new string(' ', indentSpaces), row.Channel);
                    e.FormattingApplied = true;
                }
            }

            if (e.ColumnIndex >= 1 && e.ColumnIndex <= 4 && e.RowIndex > 0)
            {
                PerfDetailsRow row = _data[e.RowIndex];
                if (!_data[e.RowIndex].ShowStats)
                {
                    // If we don't want to see stats, just show the value. Don't show the stats.
                    if (e.ColumnIndex == 1)
                    {
                        // F0 drops the decimals, so a count of 1234 shows as 1234 rather than the
                        // column's default 1234.000000.
                        e.Value = row.Value.ToString("F0");
                    }
                    else
                    {
                        e.Value = "";
                    }

                    // Setting FormattingApplied tells the grid to use the string set here instead
                    // of applying the column's F6 format.
                    e.FormattingApplied = true;
                }
            }
        }

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so UpdateData can touch the grid and
        /// labels directly.
        /// </summary>
        private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Measures time since the last Reset or toggle-on; both rates divide by its elapsed time.
        /// </summary>
        private Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// Number of label and grid refreshes since the last reset or toggle-off, the numerator of
        /// the update rate.
        /// </summary>
        private int _nUpdates = 0;

        /// <summary>
        /// Called on each tick with false and from Reset with true. With false it updates every
        /// row, refreshes when s_nCounts is a multiple of 20 and then counts the sample; with true
        /// it zeroes both counters, resets every row and refreshes at once without counting.
        /// </summary>
        private void UpdateData(bool bReset)
        {
            long nElaspedTicks = _stopwatch.ElapsedTicks;
            if (bReset)
            {
                // On reset, zero the data update counter
                PerfDetailsRow.s_nCounts = 0;
                _nUpdates = 0;
            }

            foreach (PerfDetailsRow r in _data)
            {
                if (bReset) r.Reset();
                else r.Update();
            }

            // Rate calc:
            if (bReset || (PerfDetailsRow.s_nCounts % 20 == 0))
            {
                // Ticks are taken as tenths of a microsecond, and a rate is count times 1,000,000
                // over microseconds: 10,000,000 ticks give 1,000,000 µs, so 200 samples show
                // 200.00 Hz and 10 refreshes show 10.00 Hz.
                double nElaspedTicksMicrosecs = (double)nElaspedTicks / 10.0;
                // With no refreshes counted yet the rate shows 0.0, which covers the first refresh
                // after a reset, when the stopwatch has barely run.
                double updateRate = (_nUpdates > 0) ? ((double)_nUpdates) * (1000000 / nElaspedTicksMicrosecs) : 0.0;
                labelUpdateValue.Text = $"{updateRate:F2}";

                double samplingRate = (PerfDetailsRow.s_nCounts > 0) ? ((double)PerfDetailsRow.s_nCounts) * (1000000 / nElaspedTicksMicrosecs) : 0.0;
                labelSamplingValue.Text = $"{samplingRate:F2}";

                // The grid repaints only here, so row values change on every tick but are seen to
                // change once per 20 samples.
                dataGridViewMetrics.Refresh();

                // update rate counter
                if (!bReset)
                {
                    // Counted after the labels are set, so this refresh is included from the next
                    // rate calculation onward.
                    _nUpdates++;
                }
            }

            // update scanning
            if (!bReset)
            {
                // Counted last, so the first tick after a reset sees 0 and refreshes at once;
                // later refreshes come at 20, 40 and so on.
                PerfDetailsRow.s_nCounts++;
            }


        }

        /// <summary>
        /// Takes the same lock as btnReset_Click so a tick's update and a reset do not run at the
        /// same time.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            lock (_timer)
            {
                UpdateData(false);
            }
        }

        private void toggleSwitch1_Properties_Toggled(object sender, EventArgs e)
        {
            // Switching off stops the timer and zeroes the stopwatch and both counters, while rows
            // keep their last values until Reset; switching on resumes, and the first tick
            // refreshes at once because s_nCounts is 0.
            if (this.toggleSwitch1.IsOn)
            {
                _stopwatch.Start();
                _timer.Start();
            }
            else
            {
                _timer.Stop();
                _stopwatch.Stop();
                _stopwatch.Reset();
                PerfDetailsRow.s_nCounts = 0;
                _nUpdates = 0;
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            // start reset
            lock (_timer)
            {
                // Asks the data engine, through its local mailslot, to log its performance
                // counters before the display is zeroed.
                Program.MyMailslot.Send(@"\\.\mailslot\data_engine", "GenericMsg LogPerfCounters");
                // Restarting the stopwatch together with zeroing the counters makes the next rates
                // cover only samples taken after the reset.
                _stopwatch.Restart();
                UpdateData(true);
            }
        }
    }
}
