/*
 * Exports the chart's series to a delimited text file and handles the chart's context-menu
 * actions. Export holds lockChart while it writes rows of extra fields for the configured channel
 * IDs, a row of channel names, a row of units, and then one DATA row per point of the series with
 * the most points. Other series are aligned to the end of that series. Menu handlers add and
 * remove Y axes and series under the same lock, recording undo items in design mode. A
 * channel-name cache filled by UpdateChannelNames lets HaveCustomerNamesChanged detect renamed
 * channels.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

using Console.Shared;

using Arction.WinForms.Charting;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.Views.ViewXY;
using SeriesXY = Arction.WinForms.Charting.SeriesXY;

namespace Console
{
    public partial class ChartPanel : ConsolePanelBase
    {
        /// <summary>
        /// Returns true when writing finishes. An exception thrown before the data rows leaves the
        /// method after the finally releases lockChart. An exception inside the data rows only
        /// stops further rows, and the file is still flushed and closed.
        /// </summary>
        private bool Export(string sPath)
        {
            bool isStopWatch = AxisX._rvStopWatch != null;
            bool isRawData = AxisX._rvChannel != null;
            bool hasChannel = !string.IsNullOrEmpty(AxisX.Channel);
            // Marks whether the X column is written in DATA rows and whether units are written. A
            // non-time axis with a raw channel, or with no channel (time count), gives true. A
            // non-time axis with a channel that is not raw, or any time axis, gives false.
            bool hasValue2 = !AxisX.IsTime && (isRawData || !hasChannel);

            // Only a .csv extension, in any case, gives commas; .dat, .txt and everything else get
            // tabs.
            char fieldDelimiter = sPath.EndsWith(".csv", StringComparison.OrdinalIgnoreCase) ? ',' : '\t';

            // The lock is taken before the try, so the finally only releases a lock that is
            // actually held.
            Monitor.Enter(lockChart);
            try
            {
                // Opens with append set to false, so an existing file is overwritten, and uses the
                // system's default encoding.
                using (StreamWriter sw = new StreamWriter(sPath, false, System.Text.Encoding.Default))
                {
                    var lines = _chart.ViewXY.GetAllLineSeries();

                    // channel IDs that will give desired headers

                    var headerAdds = INI.Read("RDBHeaderAdditions", "", "").Split(',');

                    var valueList = new List<string>();
                    // Reused buffer for text returned by RDB; it is cleared after each read so
                    // values do not run together.
                    var chanIdStr = new System.Text.StringBuilder(RDB.MaxStrLength);

                    // HEADER

                    for (int i = 0; i < headerAdds.Length; i++)
                    {
                        // Each configured ID yields one row. An empty INI setting still splits
                        // into one empty ID, so at least one such row is written.
                        var chanId = headerAdds[i].Trim();

                        valueList.Add("1");                     // reading type or data type
                        // The four leading columns and the next three mirror the seven fixed
                        // columns of DATA rows: "1", timestamp, two blanks, row label, date and
                        // time.
                        valueList.Add("");
                        valueList.Add("");
                        valueList.Add("");

                        valueList.Add(chanId);
                        valueList.Add("Date");
                        valueList.Add("Time");

                        // The optional X column matches the DATA rows: Elapsed for a stopwatch,
                        // the X channel's own field for a raw channel, "Time Count" when there is
                        // no channel, and nothing on a time axis.
                        if (isStopWatch)
                        {
                            valueList.Add("Elapsed");
                        }
                        else if (!AxisX.IsTime)
                        {
                            if (hasChannel)
                            {
                                if (isRawData)
                                {
                                    // Reads the field named chanId from the X channel into
                                    // chanIdStr.
                                    RDB.RDBGetHandleRead(AxisX.Channel, chanId, chanIdStr);
                                    valueList.Add(chanIdStr.ToString());
                                    chanIdStr.Clear();
                                }
                            }
                            else
                            {
                                valueList.Add("Time Count");
                            }
                        }

                        // fill from channel
                        foreach (var line in lines)
                        {
                            // Every line's Tag must be a PanelSeries, or the cast throws.
                            var panelSeries = (PanelSeries)line.Tag;
                            var val = "";

                            var d = 0.0;
                            var f = 0.0f;
                            var i32 = 0;
                            var ch = (short)0;

                            int handle = -1;
                            short count = -1;
                            short elemBytes = 0;
                            RDB.FieldType type = 0;

                            //GetHandleEx now accepts samples as well as live data
                            if (RDB.RDBGetHandleEx(panelSeries.Channel, chanId, ref type, ref count, ref handle) == 0)
                            {
                                switch (type)
                                {
                                    case RDB.FieldType.C:
                                        RDB.RDBRead(handle, ref val);
                                        break;
                                    case RDB.FieldType.D:
                                        RDB.RDBRead(handle, ref d, ref elemBytes, (short)8);
                                        val = panelSeries.FormatValueLabel(d, "F2");
                                        break;
                                    case RDB.FieldType.F:
                                        RDB.RDBRead(handle, ref f, ref elemBytes, (short)4);
                                        val = panelSeries.FormatValueLabel(f, "F2");
                                        break;
                                    case RDB.FieldType.I:
                                        RDB.RDBRead(handle, ref i32, ref elemBytes, (short)4);
                                        val = i32.ToString();
                                        break;
                                    case RDB.FieldType.S:
                                        val = ch.ToString();
                                        break;
                                }
                            }
                            valueList.Add(val);
                        }

                        // Joins one row, then empties the list so the next ID starts fresh.
                        sw.WriteLine(String.Join(fieldDelimiter.ToString(), valueList));
                        valueList.Clear();
                    }

                    // header for axis
                    valueList.Clear();

                    valueList.Add("1");                     // reading type or data type
                    valueList.Add("");
                    valueList.Add("");
                    valueList.Add("");

                    // PARAMS row: the display name of each series' channel, preceded by the X
                    // channel name only when the X channel is raw.
                    valueList.Add("PARAMS");
                    valueList.Add("Date");
                    valueList.Add("Time");

                    if (isStopWatch)
                    {
                        valueList.Add("Elapsed");
                    }
                    else if (!AxisX.IsTime)
                    {
                        if (hasChannel)
                        {
                            if (isRawData)
                            {
                                RDB.RDBGetHandleRead(AxisX.Channel, "Channel Name", chanIdStr);
                                valueList.Add(chanIdStr.ToString());
                                chanIdStr.Clear();
                            }
                        }
                        else
                        {
                            valueList.Add("Time Count");
                        }
                    }

                    // fill from channel name

                    SeriesXY.PointLineSeriesBase someLine = null;
                    // Tracks the first series with the strictly largest PointCount; that series
                    // drives the data rows. For counts 10, 25, 25 the second series is chosen. If
                    // every series is empty, someLine stays null and no DATA rows are written.
                    var maxIndex = 0;

                    foreach (var line in lines)
                    {
                        if (line.PointCount > maxIndex)
                        {
                            maxIndex = line.PointCount;
                            someLine = line;
                        }

                        // Reads the "Channel Name" field of each series' channel in chart order,
                        // which matches the column order of the other rows.
                        RDB.RDBGetHandleRead(((PanelSeries)line.Tag).Channel, "Channel Name", chanIdStr);
                        valueList.Add(chanIdStr.ToString());
                        chanIdStr.Clear();
                    }

                    sw.WriteLine(String.Join(fieldDelimiter.ToString(), valueList));
                    valueList.Clear();

                    // UNITS

                    valueList.Add("1");                     // reading type or data type
                    valueList.Add("");
                    valueList.Add("");
                    valueList.Add("");

                    // Date and Time we'll get from the channel data

                    valueList.Add("UNITS");
                    // Labels for the Date and Time columns written by the DATA rows.
                    valueList.Add("YYYY/MM/DD");
                    valueList.Add("HH:MM:SS.SSS");

                    if (isStopWatch)
                    {
                        valueList.Add("s");
                    }
                    else if (!AxisX.IsTime)
                    {
                        // A stopwatch unit is always seconds. Otherwise a unit column is added
                        // only when hasValue2 holds, empty unless the X channel is raw.
                        var unit = isRawData ? AxisX._rvChannel.Units : "";
                        if (hasValue2)
                        {
                            valueList.Add(unit);
                        }
                    }

                    foreach (var line in lines)
                    {
                        var serie = (PanelSeries)line.Tag;
                        // Whether the X axis is raw decides whether each series' own channel units
                        // are read. When hasValue2 is false the UNITS row ends after the fixed
                        // columns.
                        var unit = isRawData ? serie._rvChannel.Units : "";
                        if (hasValue2)
                        {
                            valueList.Add(unit);
                        }
                    }

                    sw.WriteLine(String.Join(fieldDelimiter.ToString(), valueList));

                    // data

                    Int64 nStartTicks = 0, nDeltaTicks = 0;
                    // A sample-data driver has no stored times, so they are synthesised. The first
                    // time is offset from EpochTime, and each step is secsToTicks divided by the
                    // sampling frequency; at 1000 Hz a step is secsToTicks/1000 ticks.
                    var sample = someLine as SeriesXY.SampleDataSeries;
                    if (sample != null)
                    {
                        DateTime t1 = AxisX.FirstSampleTime;
                        nStartTicks = t1.Ticks - AxisX.EpochTime.Ticks;
                        nDeltaTicks = (Int64)Decimal.ToInt64((Decimal)(secsToTicks / sample.SamplingFrequency));
                    }

                    // Set by a free-form driver to its oldest point index and reused to index the
                    // other free-form series.
                    var pointOffset = 0;
                    PanelSeriesPoint firstPoint = null;
                    try
                    {
                        // The null check stops the loop before any row when no series has points.
                        for (Int32 i = 0; someLine != null && i < someLine.PointCount; ++i)
                        {
                            SeriesPoint point;

                            switch (PanelSeries.GetSeriesType(someLine))
                            {
                                case PanelSeries.SeriesTypeEnum.PointLineSeries:
                                    point = ((SeriesXY.PointLineSeries)someLine).Points[i];
                                    break;

                                case PanelSeries.SeriesTypeEnum.SampleDataSeries:
                                    {
                                        Double dTimeInSecs = Decimal.ToDouble(Decimal.Divide(nStartTicks, secsToTicks));
                                        Double dSample = sample.SamplesDouble[i];

                                        RDB.GBMBufferElement raw = new RDB.GBMBufferElement();
                                        raw.dVal = dTimeInSecs;
                                        // Decimal.ToUInt32 throws if the seconds do not fit, which
                                        // ends the data rows through the catch below.
                                        raw.ulTimeSecs = Decimal.ToUInt32(Decimal.Divide(nStartTicks, secsToTicks));
                                        raw.ulTimeNSecs = 100 * Decimal.ToUInt32(Decimal.Remainder(nStartTicks, secsToTicks));
                                        point = new SeriesPoint(dTimeInSecs, dSample);
                                        point.Tag = new PanelSeriesPoint(new PanelSamplePoint(dTimeInSecs, raw), new PanelSamplePoint(dSample, raw));
                                        nStartTicks += nDeltaTicks;
                                    }
                                    break;

                                default:
                                // The default case falls into the free-form case, so any other
                                // series type is cast to FreeformPointLineSeries. Points sit in a
                                // ring buffer starting at OldestPointIndex. For example, with a
                                // limit of 100, oldest 70 and i 40, the index is 10.
                                case PanelSeries.SeriesTypeEnum.FreeFormPointSeries:
                                    {
                                        SeriesXY.FreeformPointLineSeries freeLine = (SeriesXY.FreeformPointLineSeries)someLine;
                                        pointOffset = freeLine.OldestPointIndex;
                                        var actualIndex = (i + pointOffset) % freeLine.PointCountLimit;
                                        point = freeLine.Points[actualIndex];
                                    }
                                    break;
                            }

                            // Every point's Tag must be a PanelSeriesPoint; the raw time and
                            // values come from it.
                            var sPoint = (PanelSeriesPoint)point.Tag;

                            // make date / time from epoch
                            if (firstPoint == null)
                            {
                                // The first point is kept as the reference time for stopwatch
                                // elapsed values.
                                firstPoint = sPoint;
                            }

                            // Rebuilds absolute ticks from seconds times 10,000,000 plus
                            // nanoseconds / 100 plus EpochTime. For example, 2 s and 500,000,000
                            // ns give 25,000,000 ticks past the epoch. The result is treated as
                            // UTC and shown in local time.
                            Int64 nEpochTicks = (Int64)sPoint.raw.ulTimeSecs * 10000000 + sPoint.raw.ulTimeNSecs / 100 + AxisX.EpochTime.Ticks;
                            DateTime dtRDB = new DateTime(nEpochTicks, DateTimeKind.Utc).ToLocalTime();
                            // Microseconds within the second. Ticks / 10 gives microseconds, and
                            // the remainder modulo 1,000,000 keeps the fraction. For example,
                            // 25,000,000 ticks give 2,500,000 µs, leaving 500,000.
                            Int64 nExtraTicks = (nEpochTicks / 10) % 1000000;

                            sw.Write("1");
                            sw.Write(fieldDelimiter);

                            // santity check
                            sw.Write(sPoint.raw.ulTimeSecs);
                            // Writes the second column as raw seconds plus six-digit microseconds,
                            // such as "2.500000".
                            sw.Write(".");
                            sw.Write(String.Format("{0:D6}", nExtraTicks));
                            sw.Write(fieldDelimiter);

                            sw.Write(fieldDelimiter);
                            sw.Write(fieldDelimiter);

                            sw.Write("DATA");
                            sw.Write(fieldDelimiter);

                            // compose date time
                            sw.Write(String.Format("{0:D4}/{1:D2}/{2:D2}", dtRDB.Year, dtRDB.Month, dtRDB.Day));
                            sw.Write(fieldDelimiter);
                            // The time column carries six fraction digits taken from nExtraTicks,
                            // not from dtRDB.
                            sw.Write(String.Format("{0:D2}:{1:D2}:{2:D2}.{3:D6}", dtRDB.Hour, dtRDB.Minute, dtRDB.Second, nExtraTicks));

                            // depending on type value2 goes by stopwatch or channel
                            if (someLine != null)
                            {
                                Double d1 = 0;
                                // Writes the X column only in the same cases the header rows added
                                // it. Elapsed time is measured from the first exported point
                                // through DiffTime.
                                if (isStopWatch)
                                {
                                    sw.Write(fieldDelimiter);
                                    var dDurationSecs = AxisX.DiffTime(sPoint.raw, firstPoint.raw);
                                    sw.Write(String.Format("{0:F6}", dDurationSecs));
                                }
                                else if (hasValue2)
                                {
                                    d1 = sPoint.rawX;
                                    var axis1 = AxisX.axisChartX;
                                    // A raw X channel supplies its own numeric format; otherwise
                                    // the default double formatting is used.
                                    var s1 = isRawData ? d1.ToString(AxisX._rvChannel.NumericFormat) : d1.ToString();

                                    sw.Write(fieldDelimiter);
                                    sw.Write(s1);
                                }
                            }

                            // do additional fields
                            foreach (var line in lines)
                            {
                                var serie = (PanelSeries)line.Tag;
                                var someLine2 = line;
                                Double d2 = 0;

                                // Aligns series to the end of the driver. With a driver of 100
                                // points and a series of 80, offset is 20. Rows 0 to 19 then write
                                // 0 for that series, and row 20 reads its first point.
                                var offset = someLine.PointCount - someLine2.PointCount;
                                if (i >= offset)
                                {
                                    SeriesPoint value2;
                                    switch (PanelSeries.GetSeriesType(someLine2))
                                    {
                                        case PanelSeries.SeriesTypeEnum.PointLineSeries:
                                            value2 = ((SeriesXY.PointLineSeries)someLine2).Points[i - offset];
                                            break;

                                        case PanelSeries.SeriesTypeEnum.SampleDataSeries:
                                            RDB.GBMBufferElement raw = new RDB.GBMBufferElement();
                                            raw.dVal = ((SeriesXY.SampleDataSeries)someLine2).SamplesDouble[i];
                                            value2 = new SeriesPoint();
                                            // Sample-data series get a synthetic point whose X is
                                            // i divided by the sampling frequency.
                                            value2.Tag = new PanelSeriesPoint(
                                                new PanelSamplePoint(i / ((SeriesXY.SampleDataSeries)someLine2).SamplingFrequency, raw),
                                                new PanelSamplePoint(((SeriesXY.SampleDataSeries)someLine2).SamplesDouble[i], raw));
                                            break;

                                        default:
                                        case PanelSeries.SeriesTypeEnum.FreeFormPointSeries:
                                            {
                                                var freeLine = (SeriesXY.FreeformPointLineSeries)someLine2;
                                                // Shifts by the driver's pointOffset minus the
                                                // alignment offset and wraps by this series' own
                                                // PointCountLimit.
                                                var actualIndex = (i + pointOffset - offset) % freeLine.PointCountLimit;
                                                value2 = freeLine.Points[actualIndex];
                                            }
                                            break;
                                    }
                                    // The exported value is the raw dVal stored in the tag, not
                                    // the plotted Y.
                                    d2 = ((PanelSeriesPoint)value2.Tag).raw.dVal;
                                }

                                // Series with no point for this row write 0 formatted like a real
                                // value, so every row has the same column count.
                                var s2 = serie.FormatValueLabel(d2, "F2");

                                sw.Write(fieldDelimiter);
                                sw.Write(s2);
                            }

                            sw.WriteLine();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Reached even after an exception in the data rows, so rows written so far
                    // reach the file.
                    sw.Flush();
                }
            }
            finally
            {
                Monitor.Exit(lockChart);
            }
            return true;
        }

        private void menuItemExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var dlg = new SaveFileDialog();
            dlg.AddExtension = true;
            // The INI entry supplies the start folder; the default path is passed as written, with
            // its $SUPPORTDIR token.
            dlg.InitialDirectory = INI.Read("DRHoldForReviewDir", @"$SUPPORTDIR\Data\HoldForReview", "");
            dlg.FileName = TitleText;
            // The default .dat extension means Export writes tab-separated output unless the user
            // picks .csv.
            dlg.DefaultExt = ".dat";
            dlg.Filter = PanelsResources.CHART_PANEL_EXPORT_FILTER;

            // for .csv.tsv or .txt
            dlg.SupportMultiDottedExtensions = true;

            if (DialogResult.OK == dlg.ShowDialog())
            {
                // Export runs on the UI thread and blocks it while it holds lockChart.
                var ret = Export(dlg.FileName);
                if (ret)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(PanelsResources.CHART_PANEL_EXPORT_COMPLETE, dlg.FileName), PanelsResources.CHART);
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(PanelsResources.CHART_PANEL_EXPORT_FAILED, new object[0]), PanelsResources.CHART);
                }
            }
        }

        /// <summary>
        /// Gives the property manager the panel's own popup menu.
        /// </summary>
        DevExpress.XtraBars.PopupMenu IPropertyManagerSupport.ContextMenuActions { get { return popupMenuPM_Panel; } }

        private void SelectSubObject(object o)
        {
            // If no host panel is found, the selection is silently dropped. Otherwise the single
            // object is passed as a one-item list.
            var host = PanelItemHelper.FindConsolePanelHost(this);
            if (host != null)
            {
                var objects = new List<object>();
                objects.Add(o);
                host.SubObjectsSelected(objects);
            }
        }

        private void menuAddYAxis_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PanelAxisY axis;
            // BeginUpdate and EndUpdate batch the chart changes inside the lock so no redraw sees
            // a half-added axis.
            lock (lockChart)
            {
                _chart.BeginUpdate();
                axis = new PanelAxisY();
                _AxesY.Add(axis);

                if (AppInfo.DesignMode)
                {
                    // The undo item records the axis and its index so undo can remove it from the
                    // same place.
                    var item = new UndoAxisAddRemove(this, axis, AxesY.IndexOf(axis), false);
                    UndoManager?.Add(item);
                }
                _chart.EndUpdate();
            }
            // Selection happens after the lock is released, so host code run by the selection does
            // not execute while lockChart is held.
            SelectSubObject(axis);
        }

        private void menuRemoveYAxis_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var axis = e.Item.Tag as PanelAxisY;

            lock (lockChart)
            {
                _chart.BeginUpdate();
                // The index is captured before removal; it both finds the constant lines tied to
                // the axis and lets undo reinsert the axis there.
                var index = _AxesY.IndexOf(axis);

                var constLines = new List<SeriesXY.ConstantLine>();
                // Matches are collected first and removed afterwards, because removing from
                // ConstantLines while enumerating it would break the enumeration.
                foreach (SeriesXY.ConstantLine constLine in _chart.ViewXY.ConstantLines)
                {
                    // A constant line is read as SeriesBaseXY to get the Y axis index it is
                    // assigned to.
                    if (((SeriesXY.SeriesBaseXY)constLine).AssignYAxisIndex == index)
                    {
                        constLines.Add(constLine);
                    }
                }

                foreach (var constLine in constLines)
                {
                    _chart.ViewXY.ConstantLines.Remove(constLine);
                }

                _AxesY.Remove(axis);

                if (AppInfo.DesignMode)
                {
                    var item = new UndoAxisAddRemove(this, axis, index, true);
                    UndoManager?.Add(item);
                }
                _chart.EndUpdate();
            }
        }

        private void menuAddSeries_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Adding a series reuses the axis channel-add handler with the same sender and event
            // arguments.
            axisAddChan_ItemClick(sender, e);
        }

        private void menuRemoveSeries_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var series = e.Item.Tag as PanelSeries;
            var yAxis = series.AutomationParent as PanelAxisY;

            lock (lockChart)
            {
                _chart.BeginUpdate();
                // The position is read before Remove so undo can put the series back at the same
                // place on its axis.
                var index = yAxis._seriesCollection.IndexOf(series);
                yAxis._seriesCollection.Remove(series);

                if (AppInfo.DesignMode)
                {
                    var item = new UndoSeriesAddRemove(this, yAxis, series, index, true);
                    UndoManager?.Add(item);
                }
                _chart.EndUpdate();
            }
        }

        private void menuDuplicateSeries_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var series = e.Item.Tag as PanelSeries;
            var yAxis = series.AutomationParent as PanelAxisY;

            // A series whose parent is not a PanelAxisY is left alone.
            yAxis?.DuplicateSeries(series, true);
        }

        internal void UpdatePopupMenu(DevExpress.XtraBars.PopupMenu popupMenu)
        {
            if (popupMenu == popupMenuPM_YAxis)
            {
                // Removal is disabled while only one Y axis exists, so the chart always keeps at
                // least one.
                menuRemoveYAxis.Enabled = AxesY.Count > 1;
            }
        }

        public void UpdateChannelNames()
        {
            // Rebuilds the cache from scratch: each channel maps to the "Channel Name" field read
            // from RDB, starting with the X channel.
            _mapChannelNames.Clear();
            var sb = new System.Text.StringBuilder(64);

            if (!string.IsNullOrEmpty(AxisX.Channel))
            {
                RDB.RDBGetHandleRead(AxisX.Channel, "Channel Name", sb);
                _mapChannelNames.Add(AxisX.Channel, sb.ToString());
            }

            foreach (var axisY in AxesY)
            {
                foreach (var series in axisY.Series)
                {
                    // The buffer is cleared before each read so one name does not carry over into
                    // the next.
                    sb.Clear();
                    RDB.RDBGetHandleRead(series.Channel, "Channel Name", sb);

                    // A channel shared by several series, or by a series and the X axis, keeps its
                    // first entry; a second Add would throw.
                    if (!_mapChannelNames.ContainsKey(series.Channel))
                    {
                        _mapChannelNames.Add(series.Channel, sb.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Compares cached names with current RDB names, ignoring case. Channels missing from the
        /// cache are skipped, so an empty cache gives false. The X channel is checked first, then
        /// each series, stopping at the first change.
        /// </summary>
        private bool HaveCustomerNamesChanged()
        {
            var changed = false;
            var sb = new System.Text.StringBuilder(64);

            if (!string.IsNullOrEmpty(AxisX.Channel) && _mapChannelNames.ContainsKey(AxisX.Channel))
            {
                var oldName = _mapChannelNames[AxisX.Channel];

                RDB.RDBGetHandleRead(AxisX.Channel, "Channel Name", sb);
                var newName = sb.ToString();

                changed = !oldName.Equals(newName, StringComparison.OrdinalIgnoreCase);
            }

            if (!changed)
            {
                foreach (var axisY in AxesY)
                {
                    foreach (var series in axisY.Series)
                    {
                        sb.Clear();
                        if (_mapChannelNames.ContainsKey(series.Channel))
                        {
                            var oldName = _mapChannelNames[series.Channel];

                            RDB.RDBGetHandleRead(series.Channel, "Channel Name", sb);
                            var newName = sb.ToString();

                            changed = !oldName.Equals(newName, StringComparison.OrdinalIgnoreCase);
                            if (changed)
                            {
                                break;
                            }
                        }
                    }
                    // The inner break only leaves the series loop; this one ends the axis loop
                    // too.
                    if (changed)
                    {
                        break;
                    }
                }
            }
            return changed;
        }

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            // Owned components are disposed only on an explicit Dispose call, not from a
            // finalizer. The base class always runs afterwards.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
