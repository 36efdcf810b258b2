/*
 * Builds a step-profile preview chart of a schedule's charge, rest and discharge steps. Callers
 * pass each step's mode, duration, jump target and jump count to AddScheduleStepData, which keeps
 * them in parallel lists. They then call GenerateChartData, which walks the steps, follows the
 * jumps and turns each step into two points of a stepped line. When the form loads, SetupChart
 * binds the single series to a two-column DataTable fixed to the -1..1 mode codes, PlotChart
 * copies the points into that table, and the axis-label handler shows the codes as words.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using Console.Shared;

namespace Console.Shared
{
    public partial class SchedulePreviewForm : XtraForm
    {
        /// <summary>
        /// Used as the DataTable column names and as the series argument and value members, so all
        /// of these uses must keep the same strings.
        /// </summary>
        private string CHART_XAXIS_TITLE = "Time";
        private string CHART_YAXIS1_TITLE = "Mode";

        /// <summary>
        /// Appended to the window title on load, so it must be set before the form is shown.
        /// </summary>
        public string ScheduleName = "";

        DataTable dataMode = new DataTable();
        /// <summary>
        /// The fixed Y range matches the discharge code (-1) and the charge code (1).
        /// </summary>
        private double YModeMin = -1.0;
        private double YModeMax = 1.0;

        /// <summary>
        /// Filled by GenerateChartData; entry k of each list forms one chart point.
        /// </summary>
        private List<double> xData = new List<double>();
        private List<double> y1Data = new List<double>();
        /// <summary>
        /// AddScheduleStepData appends to every per-step list together, so index i means the same
        /// step in each.
        /// </summary>
        private List<double> lstStepTimes = new List<double>();
        private List<double> lstMode = new List<double>();

        /// <summary>
        /// lstJumps is the countdown used up during GenerateChartData, while lstJumpsOrg keeps the
        /// parsed counts used to restore it.
        /// </summary>
        private List<int> lstJumpTo = new List<int>();
        private List<int> lstJumps = new List<int>();
        private List<int> lstJumpsOrg = new List<int>();

        public SchedulePreviewForm()
        {
            InitializeComponent();
        }

        public void AddScheduleStepData(string strMode, string strStepTime, string strJumpTo, string strJumps)
        {
            double dblStepTime = 0.0;
            int nJumpTo = 0;
            int nJumps = 0;
            string strMode_lower = "";

            // An unparsable duration drops the whole step and adds nothing to any list, so the
            // lists stay aligned.
            if (double.TryParse(strStepTime, out dblStepTime) == false)
                return;

            // A zero duration is drawn as one second so the step still has visible width.
            if (dblStepTime == 0.0)
                dblStepTime = 1.0;

            lstStepTimes.Add(dblStepTime);

            // Modes that match none of these names get the 999 sentinel, which GenerateChartData
            // skips.
            strMode_lower = strMode.ToLower();
            if ((strMode_lower == "hidischg") || (strMode_lower == "discharge") || (strMode_lower == "lodischg"))
                lstMode.Add(-1.0);
            else if (strMode_lower == "rest")
                lstMode.Add(0.0);
            else if ((strMode_lower == "locharge") || (strMode_lower == "charge") || (strMode_lower == "hicharge"))
                lstMode.Add(1.0);
            else
                lstMode.Add(999.0);

            // A jump target or count that is not an integer becomes 0, which turns off the jump
            // for that step.
            if (int.TryParse(strJumpTo, out nJumpTo) == false)
                lstJumpTo.Add(0);
            else
                lstJumpTo.Add(nJumpTo);

            if (int.TryParse(strJumps, out nJumps) == false)
            {
                lstJumps.Add(0);
                lstJumpsOrg.Add(0);
            }
            else
            {
                lstJumps.Add(nJumps);
                lstJumpsOrg.Add(nJumps);
            }
        }

        /// <summary>
        /// Adds each step's time to x2 and adds two points at the step's mode, from the previous
        /// end x1 to the new end, giving flat segments joined by vertical edges. The point lists
        /// are never cleared, so a second call appends another copy.
        /// </summary>
        public void GenerateChartData()
        {
            double x1 = 0.0;
            double x2 = 0.0;
            bool bFirst = true;

            for(int i = 0; i < lstStepTimes.Count; i++)
            {
                // Sentinel-mode steps add no time, and their jump settings are ignored.
                if (lstMode[i] != 999.0)
                {
                    x2 = x2 + lstStepTimes[i];
                    if(bFirst)
                    {
                        x1 = 0.0;
                        bFirst = false;
                    }

                    AddModeChartPoint(x1, lstMode[i]);
                    AddModeChartPoint(x2, lstMode[i]);

                    x1 = x2;

                    // Jump targets are 1-based step numbers. Example: step 1 is charge for 10 s
                    // and step 2 is rest for 5 s with jump to 1 and 2 jumps; the chart shows
                    // charge 0-10, rest 10-15, charge 15-25, rest 25-30, charge 30-40, rest 40-45,
                    // so the pair runs three times.
                    if((lstJumpTo[i] > 0) && (lstJumps[i] > 0))
                    {
                        // Restores entries lstJumpTo[i] through i-1 to their parsed counts so that
                        // jumps inside this loop repeat fully on each pass.
                        for (int j = lstJumpTo[i]; j < i; j++)
                            lstJumps[j] = lstJumpsOrg[j];

                        lstJumps[i]--;
                        // The loop's i++ then lands on index lstJumpTo[i]-1, the 0-based index of
                        // the target step.
                        i = lstJumpTo[i] - 2;
                    }
                }
            }
        }

        public void AddModeChartPoint(double x, double y)
        {
            xData.Add(x);
            y1Data.Add(y);
        }

        private void SchedulePreviewForm_Load(object sender, EventArgs e)
        {
            SetupChart();
            PlotChart();

            this.Text = Resources.SCHEDULE_PREVIEW_DLG_TITLE + " - " + ScheduleName;
        }

        /// <summary>
        /// Adding the same column names a second time would throw, so this runs once, from Load.
        /// </summary>
        private void SetupChart()
        {
            // first series setup...
            dataMode.Columns.Add(CHART_XAXIS_TITLE, typeof(Double));
            dataMode.Columns.Add(CHART_YAXIS1_TITLE, typeof(Double));

            Series seriesMode = chartPreview.Series[0];

            seriesMode.DataSource = dataMode;
            seriesMode.ArgumentScaleType = ScaleType.Numerical;
            seriesMode.ArgumentDataMember = CHART_XAXIS_TITLE;

            seriesMode.ValueScaleType = ScaleType.Numerical;
            seriesMode.ValueDataMembers.AddRange(new string[] { CHART_YAXIS1_TITLE });

            // setup mode axis...
            ((XYDiagram)chartPreview.Diagram).AxisY.WholeRange.Auto = false;
            ((XYDiagram)chartPreview.Diagram).AxisY.VisualRange.Auto = false;
            ((XYDiagram)chartPreview.Diagram).AxisY.WholeRange.MinValue = YModeMin;
            ((XYDiagram)chartPreview.Diagram).AxisY.WholeRange.MaxValue = YModeMax;
            ((XYDiagram)chartPreview.Diagram).AxisY.VisualRange.MinValue = YModeMin;
            ((XYDiagram)chartPreview.Diagram).AxisY.VisualRange.MaxValue = YModeMax;
            ((XYDiagram)chartPreview.Diagram).AxisY.Title.Text = CHART_YAXIS1_TITLE;
            ((LineSeriesView)seriesMode.View).AxisY = ((XYDiagram)chartPreview.Diagram).AxisY;
            ((LineSeriesView)seriesMode.View).Color = Color.DarkBlue;
            ((XYDiagram)chartPreview.Diagram).AxisY.Color = Color.DarkBlue;
            ((XYDiagram)chartPreview.Diagram).AxisY.Title.TextColor = Color.DarkBlue;
            ((XYDiagram)chartPreview.Diagram).AxisY.Title.Visibility = DefaultBoolean.False;
            ((XYDiagram)chartPreview.Diagram).AxisY.Label.TextPattern = "{V:N0}";

            // setup x-axis
            ((XYDiagram)chartPreview.Diagram).AxisX.Title.Text = CHART_XAXIS_TITLE + " (seconds)";
            ((XYDiagram)chartPreview.Diagram).AxisX.Title.Visibility = DefaultBoolean.False;
            chartPreview.Legend.Visibility = DefaultBoolean.True;
        }

        private void PlotChart()
        {
            DataRow _row = null;

            // Each point becomes one row, and RefreshData then redraws the series from the bound
            // table.
            for (int i = 0; i < xData.Count; i++)
            {
                _row = dataMode.NewRow();
                _row[CHART_XAXIS_TITLE] = xData[i];
                _row[CHART_YAXIS1_TITLE] = y1Data[i];
                dataMode.Rows.Add(_row);
            }
            chartPreview.RefreshData();
        }

        private void chartPreview_CustomDrawAxisLabel(object sender, CustomDrawAxisLabelEventArgs e)
        {
            // Only Y-axis labels are changed; any value other than the three mode codes gets blank
            // text, so only the Discharge, Rest and Charge ticks are labelled.
            if (e.Item.Axis.GetType().Name == "AxisY")
            {
                if (e.Item.AxisValueInternal == -1.0)
                {
                    e.Item.Text = "Discharge";
                }
                else if (e.Item.AxisValueInternal == 0.0)
                {
                    e.Item.Text = "Rest";
                }
                else if (e.Item.AxisValueInternal == 1.0)
                {
                    e.Item.Text = "Charge";
                }
                else
                {
                    e.Item.Text = "";
                    return;
                }
            }
        }
    }
}
