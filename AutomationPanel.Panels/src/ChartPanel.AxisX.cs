/*
 * Keeps the chart's X axis labels and sample times consistent when a stopwatch channel restarts or
 * the axis shows elapsed time. UpdateResetTime walks each batch of queued sample points. It
 * rewrites each point's dVal from DiffTime against the first recorded reset point, and it records
 * a new reset point whenever a stopwatch raw value drops below the one before it. GetResetTime
 * then finds the reset offset that applies to an axis value, so FormatValueLabel can show time
 * since the latest restart. HandleStopWatchReset clears the chart series when a reset is pending,
 * and the property setters mark the axis dirty so ReadWrite can persist them to XML.
 */
#pragma warning disable 0067

using System;
using System.Collections.Generic;
using System.Management;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Xml;

using Console.Shared;

using Arction.WinForms.Charting;
using Arction.WinForms.Charting.SeriesXY;
using Arction.WinForms.Charting.LineStyles;
using Arction.WinForms.Charting.FillStyles;
using Arction.WinForms.Charting.MarkerStyles;
using Arction.WinForms.Charting.Views.ViewXY;
using Arction.WinForms.Charting.Axes;

namespace Console
{
    public partial class ChartPanel : ConsolePanelBase
    {
        public partial class PanelAxisX : PanelAxis, IAutomationSupport
        {
            /// <summary>
            /// Chooses how X values are labeled. FormatValueLabel converts Absolute values to a
            /// DateTime. Elapsed works like a stopwatch channel: the active reset offset is
            /// subtracted and the result is printed as a number. UpdateResetTime also keeps reset
            /// points only for Elapsed when no stopwatch applies.
            /// </summary>
            public enum TIME_TYPE
            {
                [DescriptionLocalized(typeof(PanelsResources), "CHART_XAXIS_TIME_ABSOLUTE")]
                Absolute,
                [DescriptionLocalized(typeof(PanelsResources), "CHART_XAXIS_TIME_ELAPSED")]
                Elapsed,
            }
            /// <summary>
            /// Selects the format string that the TimeFormat setter stores in _sTimeFormat.
            /// </summary>
            public enum TIME_FORMAT_TYPE
            {
                [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_TIME_FORMAT_HHMMSS")]
                HHmmss,
                [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_TIME_FORMAT_MMSS")]
                mmss,
            }

            /// <summary>
            /// Recomputes the dVal of each queued X sample and keeps _listResetTimes in step with
            /// the queue. It returns at once on a non-time axis.
            /// </summary>
            internal void UpdateResetTime(Queue<PanelSamplePoint> xVals)
            {
                ChartPanel cp = _cp as ChartPanel;
                if (!IsTime)
                {
                    return;
                }
                if (xVals.Count > 0)
                {
                    // _SampleMax is taken from the newest point before the loop below rewrites
                    // dVal; ClockTimeOrigin uses it as the reference for TimeOrigin.
                    _SampleMax = xVals.Last().dVal;
                }
                if (_rvStopWatch != null && _StopwatchClear)
                {
                    UpdateSkipCount(xVals);
                }
                // With no stopwatch channel, or with StopwatchClear on, reset points are kept only
                // for an Elapsed axis; any other type discards them and leaves dVal untouched.
                if (_rvStopWatch == null || _StopwatchClear)
                {
                    if (TIME_TYPE.Elapsed != _TimeType)
                    {
                        ClearResetTimes();
                        return;
                    }
                }
                IList<PointLineSeriesBase> al = cp._chart.ViewXY.Get2DDataSeries();
                // If the chart has no series, its first series is empty, or the queue has reached
                // MaxPoints, the stored reset points are discarded, and the first queued point
                // becomes the new base below.
                if (al.Count == 0 || al[0].PointCount == 0 || xVals.Count == cp.MaxPoints)
                {
                    ClearResetTimes();
                }
                PanelSamplePoint psExists = null, psReset = null;
                if (xVals.Count == 0)
                {
                    return;
                }
                // With no reset points, the oldest queued point becomes both the base (psReset)
                // and the latest reset (psExists). Its dVal is set to its raw value, so
                // GetResetTime gives it an offset of zero less the small margin.
                if (_listResetTimes.Count() == 0)
                {
                    psExists = psReset = xVals.First();
                    AddResetTime(psExists);
                    psExists.dVal = _dStopWatchPrev = psExists.raw.dVal;
                }
                else
                {
                    // Otherwise the first reset point stays the base for DiffTime, and the last
                    // one marks the newest restart already recorded.
                    psExists = _listResetTimes.Last();
                    psReset = _listResetTimes.First();
                }
                double lastTime = _dStopWatchPrev;
                foreach (PanelSamplePoint ps in xVals)
                {
                    // Each point is placed against the base: its DiffTime from psReset plus the
                    // base's raw value.
                    ps.dVal = DiffTime(ps, psReset) + psReset.raw.dVal;
                    if (_rvStopWatch != null)
                    {
                        // Points not past the latest reset point are not tested again, so a
                        // restart is recorded once; lastTime still follows their raw value.
                        if (ps.dVal <= psExists.dVal)
                        {
                            lastTime = ps.raw.dVal;
                            continue;
                        }
                        // A raw value below the previous one is taken as a stopwatch restart.
                        // Example: raw values 8, 9, 2 add a reset point at the sample whose raw
                        // value is 2.
                        if (ps.raw.dVal < lastTime)
                        {
                            AddResetTime(ps);
                        }
                    }
                    lastTime = ps.raw.dVal;
                }
                // Saved so the next batch compares its first raw value against the last one seen
                // here.
                _dStopWatchPrev = lastTime;
            }
            /// <summary>
            /// When set, HandleStopWatchReset clears the chart on a pending reset. UpdateResetTime
            /// also treats the axis as having no stopwatch when it decides whether to keep reset
            /// points.
            /// </summary>
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_STOP_WATCH_CLEAR")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_STOP_WATCH_CLEAR_DESC")]
            [ConsoleBrowsable(true, false)]
            public bool StopwatchClear
            {
                get { return _StopwatchClear; }
                set
                {
                    _StopwatchClear = value;
                    IsDirty = true;
                }
            }


            /// <summary>
            /// Returns true only when StopwatchClear is on and _StopwatchReset is pending. It then
            /// empties every 2D series and restarts sample data series timestamps at zero. It
            /// clears the pending flag last, so each reset is handled once.
            /// </summary>
            public bool HandleStopWatchReset()
            {
                ChartPanel cp = _cp as ChartPanel;
                // Runs before the early returns: with StopwatchClear on, _dStopWatchPrev follows
                // the newest raw value even when no reset is pending.
                if (StopwatchClear && cp._xVals.Count != 0)
                {
                    PanelSamplePoint psp = cp._xVals.Last();
                    _dStopWatchPrev = psp.raw.dVal;
                }

                if (false == _StopwatchClear)
                {
                    return false;
                }

                if (false == _StopwatchReset)
                {
                    return false;
                }
                foreach (var seris in cp._chart.ViewXY.GetAll2DSeries())
                {
                    seris.Clear();
                }

                if (this.DataInterval == 0)
                {
                    axisChartX.Minimum = 0;
                }

                foreach (SampleDataSeries sampleSeries in cp._chart.ViewXY.SampleDataSeries)
                {
                    sampleSeries.FirstSampleTimeStamp = 0;
                }

                _StopwatchReset = false;
                return true;
            }

            /// <summary>
            /// Reset points are added and cleared under a lock on the list itself, the same lock
            /// GetResetTime takes while it scans.
            /// </summary>
            void AddResetTime(PanelSamplePoint psp)
            {
                lock (_listResetTimes)
                {
                    _listResetTimes.Add(psp);
                }
            }
            void ClearResetTimes()
            {
                lock (_listResetTimes)
                {

                    _listResetTimes.Clear();
                }
            }

            /// <summary>
            /// Returns the offset to subtract from an axis value to get time since the restart that
            /// value falls after. Each reset point's offset is its adjusted dVal minus its raw
            /// value, less 1e-9 so a value equal to the offset still matches after rounding. The
            /// newest point whose offset is not above dTime wins. Example: points with dVal 0/raw 0
            /// and dVal 120/raw 0 give offsets of about 0 and 120, so a value of 125 returns about
            /// 120 and its label reads about 5. With no reset points it returns 0.
            /// </summary>
            double GetResetTime(double dTime)
            {
                double dRet = 0.0;
                lock (_listResetTimes)
                {

                    if (_listResetTimes.Count > 0)
                    {
                        for (int i = _listResetTimes.Count - 1; i >= 0; i--)
                        {
                            PanelSamplePoint psp = _listResetTimes[i];
                            double time = psp.dVal - psp.raw.dVal - 1e-9;
                            if (dTime >= time)
                            {
                                dRet = time;
                                break;
                            }
                        }
                    }
                }

                return dRet;
            }

            /// <summary>
            /// Formats value minus dRef. Only a clock-time axis that has no stopwatch and is not
            /// stationary gets a time string; every other case gets a number in the axis number
            /// format.
            /// </summary>
            internal string FormatRelativeValue(double value, double dRef)
            {
                double relative = value - dRef;
                if ((IsTime) && (null == _rvStopWatch) && !_Stationary)
                {
                    return axisChartX.TimeString(relative, axisChartX.LabelsTimeFormat);
                }
                return relative.ToString(axisChartX.LabelsNumberFormat);
            }
            /// <summary>
            /// Picks the label format in order. A bound X channel uses that channel's numeric
            /// format at _Precision. On an attached axis, stopwatch, Elapsed or stationary modes
            /// show a number after removing the reset offset, and Absolute mode shows a date-time.
            /// With no axis, the default numeric format is used.
            /// </summary>
            internal override string FormatValueLabel(double value)
            {
                if (_rvChannel != null)
                {
                    return value.ToString(RealtimeValue.GetNumericFormat(_rvChannel, _Precision));
                }
                if (axisChartX != null)
                {
                    if ((null != _rvStopWatch) || (TIME_TYPE.Elapsed == _TimeType) || _Stationary)
                    {
                        value -= GetResetTime(value);
                        if (_Stationary)
                        {
                            // A stationary axis also counts from its current minimum, so the label
                            // gives the distance from the axis start.
                            value -= axisChartX.Minimum;
                        }
                        return value.ToString(axisChartX.LabelsNumberFormat);
                    }
                    return axisChartX.AxisValueToDateTime(value).ToString(axisChartX.LabelsTimeFormat);
                }
                return value.ToString(RealtimeValue.GetNumericFormat(null, _Precision));
            }


            [DisplayNameLocalized(typeof(PanelsResources), "CHART_XAXIS_TIME_TYPE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_XAXIS_TIME_TYPE_DESC")]
            [ConsoleBrowsable(true, false)]
            public TIME_TYPE TimeType
            {
                get { return _TimeType; }
                // The owning ChartPanel, when there is one, is reset after the new type is stored;
                // UpdateResetTime and FormatValueLabel both read _TimeType.
                set
                {
                    _TimeType = value;
                    (_cp as ChartPanel)?.ResetChart();
                    IsDirty = true;
                }
            }

            /// <summary>
            /// Reads or writes the X axis settings as child elements of nodeAxis, with one sequence
            /// serving both directions. Channel and DataInterval are handled by hand, and the rest
            /// go through Xml.ReadWritePropertyElement with their defaults.
            /// </summary>
            public override void ReadWrite(bool Read, XmlNode nodeAxis)
            {
                if (Read)
                {
                    var node = nodeAxis.SelectSingleNode("Channel");
                    if (node != null)
                    {
                        Channel = node.InnerText;
                    }

                    node = nodeAxis.SelectSingleNode("DataInterval");
                    if (node != null)
                    {
                        // Double.Parse throws on text that is not a number in the current culture,
                        // which ends the read at this point.
                        DataInterval = Double.Parse(node.InnerText);
                    }
                }
                else
                {
                    var node = nodeAxis.OwnerDocument.CreateElement("Channel");
                    node.InnerText = Channel;
                    nodeAxis.AppendChild(node);

                    node = nodeAxis.OwnerDocument.CreateElement("DataInterval");
                    node.InnerText = DataInterval.ToString();
                    nodeAxis.AppendChild(node);
                }
                Xml.ReadWritePropertyElement(Read, nodeAxis, this, "MarkerVisible", false);
                Xml.ReadWritePropertyElement(Read, nodeAxis, this, "MarkerPosition", 0.0);
                Xml.ReadWritePropertyElement(Read, nodeAxis, this, "MarkerSize", 16.0f);
                Xml.ReadWritePropertyElement(Read, nodeAxis, this, "MarkerColor", Color.Blue);

                Xml.ReadWritePropertyElement(Read, nodeAxis, this, "StopwatchClear", false);
                Xml.ReadWritePropertyElement(Read, nodeAxis, this, "TimeType", _TimeType);
                Xml.ReadWritePropertyElement(Read, nodeAxis, this, "TimeFormat", _eTimeFormat);

                // Stationary is read after the base axis settings and left out of that group. Keep
                // this order when adding elements. Only the X axis has a stopwatch channel.
                Xml.ReadWritePropertyElement(Read, nodeAxis, this, "StopWatchChannel", "");
                base.ReadWrite(Read, nodeAxis);
                Xml.ReadWritePropertyElement(Read, nodeAxis, this, "Stationary", _Stationary);

                // Setters called during a read mark the axis dirty, so the flag is cleared last;
                // after a write the saved state matches the properties as well.
                IsDirty = false;
            }

            /// <summary>
            /// An axis that is not yet attached counts as a time axis; otherwise only a DateTime
            /// value type does.
            /// </summary>
            public bool IsTime
            {
                get
                {
                    if (axisChartX == null)
                    {
                        return true;
                    }
                    return axisChartX.ValueType == AxisValueType.DateTime;
                }
            }

            internal override int CircuitIndex
            {
                get
                {
                    return base.CircuitIndex;
                }
                // Changing the circuit index resolves the X channel and stopwatch channel names
                // again for that circuit and recreates their realtime values. An empty name leaves
                // the matching realtime value as it was.
                set
                {
                    base.CircuitIndex = value;
                    if (false == string.IsNullOrEmpty(_channel))
                    {
                        string sChannelName = BcTS.GetBcTSChannelName(_channel, value);
                        _rvChannel = RealtimeValue.Create(sChannelName, -1);
                    }
                    if (false == string.IsNullOrEmpty(_StopWatchChannel))
                    {
                        string sChannelName = BcTS.GetBcTSChannelName(_StopWatchChannel, value);
                        _rvStopWatch = RealtimeValue.Create(sChannelName, -1);
                    }
                }
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_MARKER_VISIBLE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_MARKER_VISIBLE_DESC")]
            [ConsoleBrowsable(true, false)]
            public bool MarkerVisible
            {
                get { return _MarkerVisible; }
                set
                {
                    _MarkerVisible = value;
                    IsDirty = true;
                }
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_MARKER_POSITION")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_MARKER_POSITION_DESC")]
            [AutomationEnabled]
            public double MarkerPosition
            {
                get { return _MarkerPosition; }
                set
                {
                    _MarkerPosition = value;
                    IsDirty = true;
                }
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_MARKER_SIZE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_MARKER_SIZE_DESC")]
            [ConsoleBrowsable(true, false)]
            [AutomationEnabled]
            public float MarkerSize
            {
                get { return _MarkerSize; }
                set
                {
                    _MarkerSize = value;
                    IsDirty = true;
                }
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_MARKER_COLOR")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_MARKER_COLOR_DESC")]
            [ConsoleBrowsable(true, false)]
            public Color MarkerColor
            {
                get { return _MarkerColor; }
                set
                {
                    _MarkerColor = value;
                    IsDirty = true;
                }
            }

            /// <summary>
            /// Setting a new value aligns TimeOrigin with the CLOCK_TIME database value. The handle
            /// is looked up once and cached, with -1 meaning not found yet. Example: if the clock
            /// reads 500 and the origin is 480, the delta is 20; with _SampleMax at 1000,
            /// TimeOrigin becomes 980. If no handle is found, only the stored origin changes.
            /// </summary>
            [AutomationEnabled]
            public double ClockTimeOrigin
            {
                get { return _ClockTimeOrigin; }
                set
                {
                    if (value != _ClockTimeOrigin)
                    {
                        lock (_cp)
                        {
                            _ClockTimeOrigin = value;
                            // dVal starts as the new origin, so if the read leaves it unchanged
                            // the delta is zero.
                            double dVal = _ClockTimeOrigin;
                            if (-1 == _iClockTimeHandle)
                            {
                                short sFlag = (short)-1;
                                RDB.RDBGetHandle("CLOCK_TIME", "dEU", ref sFlag, ref _iClockTimeHandle);
                            }
                            if (-1 != _iClockTimeHandle)
                            {
                                short flag = 0;
                                RDB.RDBRead(_iClockTimeHandle, ref dVal, ref flag, (short)8);
                                double deltaTime = dVal - _ClockTimeOrigin;
                                TimeOrigin = _SampleMax - deltaTime;
                            }
                        }
                    }
                }
            }
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_TIME_FORMAT")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_TIME_FORMAT_DESC")]
            [ConsoleBrowsable(true, false)]
            public TIME_FORMAT_TYPE TimeFormat
            {
                get { return _eTimeFormat; }
                set
                {
                    _eTimeFormat = value;
                    // Any value other than these two cases leaves _sTimeFormat as it was;
                    // ApplyPrecision runs only after the string has been updated.
                    switch (value)
                    {
                        case TIME_FORMAT_TYPE.HHmmss:
                            _sTimeFormat = "HH:mm:ss";
                            break;
                        case TIME_FORMAT_TYPE.mmss:
                            _sTimeFormat = "mm:ss"; break;
                    }
                    ApplyPrecision(Precision);
                    IsDirty = true;
                }
            }

        }
    }
}
