/*
 * Loads a chart series' points from a tab-separated .dat log or an .mf4 file, places and restyles
 * the series' position marker, formats its legend entry, and defines part of the shared axis
 * wrapper. LoadFile resolves the file path and picks a loader by extension. Each loader refills
 * _xFileVals and _yVals as parallel queues capped at MaxPoints, converting values through the
 * channels' unit conversion when a channel object is present. GetMarkerPoint builds on
 * GetLastPoint to pick the series point nearest the X axis marker; UpdateMarker places the marker
 * there, and UpdateLegend can read the marker's value back. PanelAxis mirrors its tick and grid
 * settings onto up to two chart axes and marks the owning panel dirty when its title or tick
 * settings change.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using Console.Panels;
using Console.Shared;
using Arction.WinForms.Charting;
using Arction.WinForms.Charting.SeriesXY;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.Annotations;
using Arction.WinForms.Charting.Views;
using Arction.WinForms.Charting.Views.ViewXY;
using Arction.WinForms.Charting.LineStyles;
using Arction.WinForms.Charting.Tools;
using Arction.WinForms.Charting.EventMarkers;
using Arction.WinForms.Charting.Titles;

namespace Console
{
    public partial class ChartPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport, IPropertyManagerSupport
    {
        #region Panel series

        public partial class PanelSeries : IXmlNodeSerialize, IAutomationSupport, IPropertyManagerSupport, ISelectChannelContext
        {
            /// <summary>
            /// Selects where the series gets its data. For a non-empty series, GetMarkerPoint
            /// returns the newest point in RDB mode. In FILE mode the marker can sit on any point,
            /// and UpdateLegend shows the marker's Y value.
            /// </summary>
            [TypeConverter(typeof(EnumDescriptionConverter))]
            public enum CHART_DATA_SOURCE
            {
                [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_SERIES_SOURCE_RDB")]
                RDB,            // RDB names
                [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_SERIES_FILE")]
                FILE            // file names
            };
            /// <summary>
            /// Members carry explicit integer values rather than 0, 1, 2 and so on, so any cast to
            /// or from int, or any stored numeric form, uses these exact values; None is 0 and
            /// Solid is -1.
            /// </summary>
            [TypeConverter(typeof(EnumDescriptionConverter))]
            public enum LIMIT_LINE_PATTERN
            {
                None = 0,
                Solid = -1,
                Dash = 0x0000FFFF,
                DashDot = 0x03FFC030,
                Dot = 0x0F0F0F0F,
                SmallDot = 0x55555555 
            };
            /// <summary>
            /// The three chart series kinds that GetLastPoint and GetMarkerPoint switch on.
            /// PointLineSeries gets no case of its own in GetMarkerPoint and falls to the default
            /// branch, which keeps the newest point.
            /// </summary>
            public enum SeriesTypeEnum
            {
                SampleDataSeries,
                PointLineSeries,
                FreeFormPointSeries
            }

            #region File import methods

            /// <summary>
            /// Reads a tab-separated .dat log line by line. Header rows, identified by the text in
            /// their fifth field, give the column names from which the X and Y channel columns are
            /// located. Later DATA rows supply a timestamp from the second field and values from
            /// those columns. When the X axis uses sample data instead of a channel, X starts at
            /// the current time as an axis value (at 100 Hz, that value minus the axis value of a
            /// fixed epoch DateTime) and steps by axis.DataInterval per DATA row.
            /// </summary>
            private void LoadDatFile(string sFilePath)
            {
                // The reader is disposed on every return path, including the early returns taken
                // when no X axis or X source is configured.
                using (StreamReader sr = new StreamReader(sFilePath, Encoding.Default))
                {
                    // initialize the data
                    _xFileVals = new Queue<PanelSamplePoint>(MaxPoints);
                    // _xFileVals gets a new queue with MaxPoints initial capacity, while _yVals is
                    // emptied in place. Both are empty even when the method returns early, so an
                    // unusable configuration leaves the series with no file points.
                    _yVals.Clear();
                    // locate the fields we are looking for
                    int yIndex = -1;
                    int xIndex = -1;
                    bool useSampleData = false;
                    PanelAxisX axis;
                    PointLineSeriesBase chartSeries = _seriesChart;
                    // Only the first X axis is used. Its Tag is expected to hold the PanelAxisX
                    // wrapper that carries the channel, the sample-data flag and the unit
                    // conversion.
                    if (chartSeries.OwnerView.XAxes.Count > 0)
                    {
                        axis = chartSeries.OwnerView.XAxes[0].Tag as PanelAxisX;
                    }
                    else
                    {
                        return;
                    }

                    // If we use sample data for x, then verify if we still have file import set under x axis.                    
                    if (string.IsNullOrEmpty(axis.Channel))
                    {
                        if (axis.IsSampleData == true)
                        {
                            // x axis used sample data
                            useSampleData = true;
                        }
                        else
                        {
                            // Not sample data, and nothing set on x axis.
                            return;
                        }
                    }

                    /* Using: axisChartX.DateTimeToAxisValue(dt) - Automatically handles time zone transitions, adjusting for daylight savings in dateTime transitions/
                       Instead of using: (dt - this.chart.ViewXY.XAxes[0].TimeStampEpoch).TotalMilliseconds, which calculates without offsetting daylings savings UTC hour differences.*/
                    double sampleDataStart = ((ChartPanel)_cp).Frequency != CHART_UPDATE_RATE.Hz100 ?
                                                    axis.axisChartX.DateTimeToAxisValue(DateTime.Now) :
                                                    axis.axisChartX.DateTimeToAxisValue(DateTime.Now) - axis.axisChartX.DateTimeToAxisValue(new DateTime(1970, 1, 1));
                    // Each header kind has its own collection, but all of them feed the same
                    // xIndex and yIndex. An index is only set while it is still -1, so the first
                    // header row that contains a channel's name fixes that column for the rest of
                    // the file.
                    StringCollection tabFields = new StringCollection();
                    StringCollection csvFields = new StringCollection();
                    StringCollection csv2Fields = new StringCollection();

                    // DATA rows that come before a header row naming the Y channel are skipped,
                    // because yIndex is still -1 at that point.
                    while ((null != sr) && (sr.EndOfStream == false))
                    {
                        string s = sr.ReadLine();

                        // Lines shorter than two characters, and rows with fewer than eight
                        // tab-separated fields, are neither headers nor data and are ignored. The
                        // eight-field minimum also guarantees that tabs[1] and tabs[4] exist.
                        if (s.Length < 2)
                            continue;

                        string[] tabs = s.Split(new char[] { '\t' });

                        if (tabs.Length < 8)
                            continue;

                        tabs[4].Trim();

                        // The fifth field tags the row: PARAMS or Channel Name rows, Module Name
                        // rows and Customer Name rows list column names, and DATA rows hold
                        // samples.
                        if (tabs[4].Equals("PARAMS") || tabs[4].Equals("Channel Name"))
                        {
                            tabFields.Clear();
                            tabFields.AddRange(tabs);
                            if (-1 == xIndex)
                            {
                                xIndex = tabFields.IndexOf(axis.Channel);
                            }
                            if (-1 == yIndex)
                            {
                                yIndex = tabFields.IndexOf(Channel);
                            }
                        }
                        else if (tabs[4].Equals("Module Name"))
                        {
                            csvFields.Clear();
                            csvFields.AddRange(tabs);
                            if (-1 == xIndex)
                            {
                                xIndex = csvFields.IndexOf(axis.Channel);
                            }
                            if (-1 == yIndex)
                            {
                                yIndex = csvFields.IndexOf(Channel);
                            }
                        }
                        else if (tabs[4].Equals("Customer Name"))
                        {
                            csv2Fields.Clear();
                            csv2Fields.AddRange(tabs);
                            if (-1 == xIndex)
                            {
                                xIndex = csv2Fields.IndexOf(axis.Channel);
                            }
                            if (-1 == yIndex)
                            {
                                yIndex = csv2Fields.IndexOf(Channel);
                            }
                        }
                        else if (tabs[4].Equals("DATA"))
                            if (-1 != yIndex)
                            if (tabs.Count() > yIndex)
                                if ((-1 != xIndex) && (tabs.Count() > xIndex) || useSampleData)
                                {
                                    // A DATA row is used only when the Y column was found and
                                    // exists in this row, and either the X column was found and
                                    // exists or X comes from sample data. Because && binds tighter
                                    // than ||, sample data alone satisfies the X test.
                                    uint secs = 0;
                                    uint nanoSecs = 0;

                                    // The second field is parsed as a timestamp into whole seconds
                                    // and a sub-second part. The same time is given to both the X
                                    // and Y elements, with the sub-second part multiplied by 1000
                                    // before it is stored as ulTimeNSecs.
                                    ConsoleNativeUtil.DataLog_TimeStampFromString(tabs[1], ref secs, ref nanoSecs);
                                    RDB.GBMBufferElement msgX = new RDB.GBMBufferElement();

                                    RDB.GBMBufferElement msgY = new RDB.GBMBufferElement();

                                    msgX.ulTimeSecs = msgY.ulTimeSecs = secs;
                                    msgX.ulTimeNSecs = msgY.ulTimeNSecs = nanoSecs * 1000;

                                    if (useSampleData)
                                    {
                                        msgX.dVal = sampleDataStart;
                                    }
                                    else
                                    {
                                        // A value that does not parse as a double becomes -999, so
                                        // the row still adds a point and the X and Y queues stay
                                        // the same length.
                                        if (false == Double.TryParse(tabs[xIndex], out msgX.dVal))
                                        {
                                            msgX.dVal = -999;
                                        }
                                    }
                                    // The point's value is converted through the axis channel's
                                    // UnitsConvert when a channel object exists, while msgX keeps
                                    // the raw value alongside it.
                                    PanelSamplePoint xFilePt = new PanelSamplePoint(axis._rvChannel != null ?
                                        axis._rvChannel.UnitsConvert(msgX.dVal) :
                                        msgX.dVal, msgX);

                                    // Once the queue holds MaxPoints entries, the oldest is
                                    // dropped before adding, so only the newest MaxPoints rows
                                    // survive. With MaxPoints 1000 and 1500 DATA rows, rows 501 to
                                    // 1500 remain.
                                    if (MaxPoints == _xFileVals.Count)
                                    {
                                        _xFileVals.Dequeue();
                                    }
                                    _xFileVals.Enqueue(xFilePt);

                                    if (false == Double.TryParse(tabs[yIndex], out msgY.dVal))
                                    {
                                        msgY.dVal = -999;
                                    }

                                    // The Y point is built the same way as X, but uses this
                                    // series' own channel for unit conversion.
                                    PanelSamplePoint yFilePt = new PanelSamplePoint(_rvChannel != null ? _rvChannel.UnitsConvert(msgY.dVal) : msgY.dVal, msgY);
                                    if (MaxPoints == _yVals.Count)
                                    {
                                        _yVals.Dequeue();
                                    }
                                    _yVals.Enqueue(yFilePt);

                                    // assume the data is at this rate, this is a hack, the file has no identifiers for it's time spacing
                                    if (useSampleData)
                                    {
                                        // With a start value S and DataInterval 0.01, successive
                                        // DATA rows get X values S, S+0.01, S+0.02, whatever
                                        // timestamps the file holds.
                                        sampleDataStart += axis.DataInterval;
                                    }
                                }
                    }
                }
            }

            // Converts a unmanaged array of structures into a managed array of structures
            public static T[] MarshalUnmananagedArray2Struct<T>(IntPtr unmanagedArray, int length)
            {
                // Elements are read at a fixed stride of Marshal.SizeOf(T) from the start address;
                // with a 16-byte struct, element 3 is read at offset 48. The caller keeps
                // ownership of the unmanaged block and must free it afterwards, as LoadMdfFile
                // does after copying. A length of 0 returns an empty array without reading the
                // pointer.
                var size = Marshal.SizeOf(typeof(T));
                T[] retVal = new T[length];
                for (int i = 0; i < length; i++)
                {
                    IntPtr current = new IntPtr((unmanagedArray.ToInt64() + (i * size)));
                    retVal[i] = (T)Marshal.PtrToStructure(current, typeof(T));
                }
                return retVal;
            }

            /// <summary>
            /// Looks up a field of the named channel through RDB.RDBGetHandleRead into a
            /// 256-character buffer. When the call returns nonzero or yields an empty string, the
            /// channel name itself is returned. For example, a channel with no customer name gives
            /// back its own name.
            /// </summary>
            private string GetChannelFieldName(string name, string field)
            {
                string parameterName = "";
                StringBuilder sb = new StringBuilder(256);
                if (RDB.RDBGetHandleRead(name, field, sb) == 0)
                {
                    parameterName = sb.ToString();
                }
                if (parameterName.Length <= 0)
                {
                    parameterName = name;
                }
                return parameterName;
            }

            private string GetChannelName(string name)
            {
                return GetChannelFieldName(name, "Channel Name");
            }

            private string GetCustomerName(string name)
            {
                return GetChannelFieldName(name, "Customer Name");
            }

            /// <summary>
            /// Reads the X and Y channels from an .mf4 file through native MDF calls, then pairs
            /// them by index into _xFileVals and _yVals. The same early returns, queue capping and
            /// sample-data X handling as in LoadDatFile apply.
            /// </summary>
            private void LoadMdfFile(string sFilePath)
            {
                // initialize the data
                _xFileVals = new Queue<PanelSamplePoint>(MaxPoints);
                _yVals.Clear();
                PanelAxisX axis;
                PointLineSeriesBase chartSeries = _seriesChart;
                if (chartSeries.OwnerView.XAxes.Count > 0)
                {
                    axis = chartSeries.OwnerView.XAxes[0].Tag as PanelAxisX;
                }
                else
                {
                    return;
                }

                // If we use sample data for x, then verify if we still have file import set under x axis.
                bool useSampleData = false;
                if (string.IsNullOrEmpty(axis.Channel))
                {
                    if (axis.IsSampleData == true)
                    {
                        // x axis used sample data
                        useSampleData = true;
                    }
                    else
                    {
                        // Not sample data, and nothing set on x axis.
                        return;
                    }
                }

                // At 100 Hz the sample-data start is the current time's axis value minus the axis
                // value of a fixed epoch DateTime; at any other rate it is the current time's axis
                // value directly.
                double sampleDataStart = ((ChartPanel)_cp).Frequency != CHART_UPDATE_RATE.Hz100 ?
                                axis.axisChartX.DateTimeToAxisValue(DateTime.Now) :
                                axis.axisChartX.DateTimeToAxisValue(DateTime.Now) - axis.axisChartX.DateTimeToAxisValue(new DateTime(1970, 1, 1));

                // X channel
                IntPtr rawOut1 = IntPtr.Zero;
                int nOut1 = 0;
                // The channel is requested under its Channel Name, with ';' and its Customer Name
                // appended when the two differ. Because GetChannelFieldName falls back to the
                // input name, a missing customer name adds no suffix. For example, channel name A
                // and customer name B give the query A;B.
                string xChannelName = GetChannelName(axis.Channel);
                string xCustomerName = GetCustomerName(axis.Channel);
                if (xCustomerName.Length > 0 && xChannelName != xCustomerName)
                {
                    xChannelName = xChannelName + ";" + xCustomerName;
                }
                // The native reader reports the address and count of its value array through the
                // ref arguments. The array is copied into managed memory at once and released at
                // the end of the method.
                ConsoleNativeUtil.MDF_ReadMDF(sFilePath, xChannelName, MaxPoints, 1, ref rawOut1, ref nOut1);
                ConsoleNativeUtil.CChannelValue[] xOut = MarshalUnmananagedArray2Struct<ConsoleNativeUtil.CChannelValue>(rawOut1, nOut1);

                // Y channel
                IntPtr rawOut2 = IntPtr.Zero;
                int nOut2 = 0;
                string yChannelName = GetChannelName(this.Channel);
                string yCustomerName = GetCustomerName(this.Channel);
                if (yCustomerName.Length > 0 && yChannelName != yCustomerName)
                {
                    yChannelName = yChannelName + ";" + yCustomerName;
                }
                ConsoleNativeUtil.MDF_ReadMDF(sFilePath, yChannelName, MaxPoints, 1, ref rawOut2, ref nOut2);
                ConsoleNativeUtil.CChannelValue[] yOut = MarshalUnmananagedArray2Struct<ConsoleNativeUtil.CChannelValue>(rawOut2, nOut2);

                // Points are only added when both reads returned the same count, since X and Y are
                // paired by index. On a mismatch both queues stay empty, but the native buffers
                // are still freed below.
                if (xOut.Length == yOut.Length)
                {
                    for (int i = 0; i < xOut.Length; ++i)
                    {
                        ConsoleNativeUtil.CChannelValue cx = xOut[i];
                        ConsoleNativeUtil.CChannelValue cy = yOut[i];
                        RDB.GBMBufferElement msgX = new RDB.GBMBufferElement();

                        RDB.GBMBufferElement msgY = new RDB.GBMBufferElement();

                        // dTime is split into whole seconds and nanoseconds; for example, 12.25
                        // gives 12 seconds and 250000000 nanoseconds.
                        msgX.ulTimeSecs = (uint)Math.Truncate(cx.dTime);
                        msgY.ulTimeSecs = (uint)Math.Truncate(cy.dTime);
                        msgX.ulTimeNSecs = (uint)((cx.dTime - Math.Truncate(cx.dTime)) * 1000000000);
                        msgY.ulTimeNSecs = (uint)((cy.dTime - Math.Truncate(cy.dTime)) * 1000000000);

                        if (useSampleData)
                        {
                            msgX.dVal = sampleDataStart;
                        }
                        else
                        {
                            msgX.dVal = cx.dValue;
                        }
                        PanelSamplePoint xFilePt = new PanelSamplePoint(
                            axis._rvChannel != null ?
                            axis._rvChannel.UnitsConvert(msgX.dVal) :
                            msgX.dVal, msgX);

                        if (MaxPoints == _xFileVals.Count)
                        {
                            _xFileVals.Dequeue();
                        }

                        _xFileVals.Enqueue(xFilePt);
                        // X is enqueued before Y in each iteration, so the two queues grow in
                        // step, one pair per index.
                        msgY.dVal = cy.dValue;

                        PanelSamplePoint yFilePt = new PanelSamplePoint(_rvChannel != null ? _rvChannel.UnitsConvert(msgY.dVal) : msgY.dVal, msgY);
                        if (MaxPoints == _yVals.Count)
                        {
                            _yVals.Dequeue();
                        }

                        _yVals.Enqueue(yFilePt);

                        // assume the data is at this rate, this is a hack, the file has no identifiers for it's time spacing
                        if (useSampleData)
                        {
                            sampleDataStart += axis.DataInterval;
                        }
                    }
                }

                // Both native buffers are released whether or not any points were added, and each
                // pointer is reset to zero after release.
                ConsoleNativeUtil.MDF_FreeChannelValues(rawOut1);
                rawOut1 = IntPtr.Zero;
                ConsoleNativeUtil.MDF_FreeChannelValues(rawOut2);
                rawOut2 = IntPtr.Zero;
            }

            /// <summary>
            /// Resolves CurrentFile to a path. It first tries what INI.Read returns for CurrentFile
            /// under "Dummy". If that is not an existing file, it tries CurrentFile appended to the
            /// DRHoldForReviewDir setting; the concatenation adds no separator, so that setting
            /// must end with one. It returns quietly when neither path exists.
            /// </summary>
            private void LoadFile()
            {
                string xFile = INI.Read("Dummy", CurrentFile, "");
                if (File.Exists(xFile) == false)
                {
                    xFile = INI.Read("DRHoldForReviewDir", "$DATADIR", "") + CurrentFile;
                    if (File.Exists(xFile) == false)
                    {
                        return;
                    }
                }

                // The extension test ignores case, so .DAT and .MF4 also match. Any other
                // extension loads nothing and leaves the existing file points as they were.
                string ext = Path.GetExtension(xFile);

                if (0 == string.Compare(ext, ".dat", true))
                {
                    LoadDatFile(xFile);
                }
                else if (0 == string.Compare(ext, ".mf4", true))
                {
                    LoadMdfFile(xFile);
                }
            }
            #endregion

            /// <summary>
            /// Returns the newest point, or a default SeriesPoint when the series is empty. A
            /// SampleDataSeries stores only Y samples, so its X is taken as the series' X maximum
            /// from GetXMinMax.
            /// </summary>
            private SeriesPoint GetLastPoint()
            {
                var lastPoint = new SeriesPoint();
                if (_seriesChart.PointCount == 0)
                {
                    return lastPoint;
                }
                var seriesType = GetSeriesType(_seriesChart);
                switch (seriesType)
                {
                    case SeriesTypeEnum.FreeFormPointSeries:
                        lastPoint = (_seriesChart as FreeformPointLineSeries).GetLastPoint();
                        break;
                    case SeriesTypeEnum.PointLineSeries:
                        var series = _seriesChart as PointLineSeries;
                        lastPoint = series.Points[series.PointCount - 1];
                        break;
                    case SeriesTypeEnum.SampleDataSeries:
                        var sampleSeries = _seriesChart as SampleDataSeries;
                        double yVal = sampleSeries.SamplesDouble[sampleSeries.PointCount - 1];
                        double xMin;
                        double xMax;
                        sampleSeries.GetXMinMax(out xMin, out xMax);
                        lastPoint = new SeriesPoint(xMax, yVal);
                        break;
                    default:
                        break;
                }
                return lastPoint;
            }

            /// <summary>
            /// Finds the series point nearest an X position. The position is first clamped into the
            /// series' X range, so with a range of 0 to 100 a marker at 120 is treated as 100. For
            /// RDB data, and for PointLineSeries, the newest point is returned.
            /// </summary>
            private SeriesPoint GetMarkerPoint(double xMarker)
            {
                if (_seriesChart.PointCount == 0)
                {
                    return new SeriesPoint();
                }

                // This is the X value that is appropriate for the marker

                double xMin;
                double xMax;
                _seriesChart.GetXMinMax(out xMin, out xMax);

                xMarker = Math.Max(xMarker, xMin);
                xMarker = Math.Min(xMarker, xMax);

                // Then go through the series to find the best Y 

                var res = GetLastPoint();
                if (DataSource == CHART_DATA_SOURCE.RDB)
                {
                    return res;
                }
                var seriesType = GetSeriesType(_seriesChart);
                switch (seriesType)
                {
                    case SeriesTypeEnum.FreeFormPointSeries:
                        var series = _seriesChart as FreeformPointLineSeries;
                        // Scans adjacent pairs from the newest end and stops at the first pair
                        // whose X values bracket the marker, in either order, taking whichever of
                        // the two is nearer; a tie goes to the later point. If no pair brackets
                        // the marker, as with a single point, res stays the newest point.
                        for (int i = series.PointCount - 1; i > 0; --i)
                        {
                            var currPt = series.Points[i];
                            var prevPt = series.Points[i - 1];
                            if ((currPt.X >= xMarker && prevPt.X <= xMarker) ||
                                (currPt.X <= xMarker && prevPt.X >= xMarker))
                            {
                                if (Math.Abs(currPt.X - xMarker) <= Math.Abs(prevPt.X - xMarker))
                                {
                                    res = currPt;
                                }
                                else
                                {
                                    res = prevPt;
                                }
                                break;
                            }
                        }
                        break;
                    case SeriesTypeEnum.SampleDataSeries:
                        var sampleSeries = _seriesChart as SampleDataSeries;
                        // After clamping, xMarker equals xMin or xMax at the ends, so these two
                        // branches return the first or last sample directly.
                        if (xMarker <= xMin)
                        {
                            res.X = xMin;
                            res.Y = sampleSeries.SamplesDouble[0];
                        }
                        else if (xMarker >= xMax)
                        {
                            res.X = xMax;
                            res.Y = sampleSeries.SamplesDouble[sampleSeries.PointCount - 1];
                        }
                        else
                        {
                            // Sample X values are not stored, so each is rebuilt from the first
                            // timestamp and the sampling frequency. With first timestamp 10,
                            // frequency 100 and i 5, xCurr is 10.05 and xPrev is 10.04. A marker
                            // at 10.046 is 0.004 from xCurr and 0.006 from xPrev, so sample 5 is
                            // chosen.
                            for (int i = sampleSeries.PointCount - 1; i > 0; --i)
                            {
                                double xCurr = sampleSeries.FirstSampleTimeStamp + i / sampleSeries.SamplingFrequency;
                                double xPrev = xCurr - 1.0 / sampleSeries.SamplingFrequency;
                                if ((xCurr >= xMarker && xPrev <= xMarker) ||
                                    (xCurr <= xMarker && xPrev >= xMarker))
                                {
                                    if (Math.Abs(xCurr - xMarker) <= Math.Abs(xPrev - xMarker))
                                    {
                                        res.X = xCurr;
                                        res.Y = sampleSeries.SamplesDouble[i];
                                    }
                                    else
                                    {
                                        res.X = xPrev;
                                        res.Y = sampleSeries.SamplesDouble[i - 1];
                                    }
                                    break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
                return res;
            }


            /// <summary>
            /// Places one event marker on the series at the point nearest the X axis marker
            /// position. The marker is created on first use; afterwards only its color and size are
            /// updated, and only when they differ from the axis settings. Clearing the marker list
            /// when the axis marker or the series is hidden makes the next visible call create the
            /// marker again.
            /// </summary>
            internal void UpdateMarker()
            {
                ChartPanel chart = _cp as ChartPanel;
                // For a DateTime axis, MarkerPosition is added to the axis minimum, so it acts as
                // an offset from the axis start. For any other axis it is used as an absolute X
                // value.
                double targetMarkerPosition = chart.AxisX.MarkerPosition;
                if (AxisValueType.DateTime == chart.AxisX.axisChartX.ValueType)
                {
                    targetMarkerPosition += chart.AxisX.axisChartX.Minimum;
                }                

                PointLineSeriesBase chartSeries = _seriesChart;
                if (!chart.AxisX.MarkerVisible || !chartSeries.Visible)
                {
                    chartSeries.SeriesEventMarkers.Clear();
                    return;
                }
                SeriesEventMarker eventMarker;

                if (chartSeries.SeriesEventMarkers.Count == 0)
                {
                    var symbol = new SeriesMarkerPointShapeStyle(
                        null,
                        SeriesMarkerPointShape.UpTriangle,
                        chart.AxisX.MarkerColor,
                        Color.FromArgb(0, 255, 255, 255),
                        Color.White,
                        Color.Red,
                        chart.AxisX.MarkerSize,
                        chart.AxisX.MarkerSize,
                        0,
                        0,
                        0,
                        GradientFillPoint.CenterBottom,
                        Direction.UpwardDiagonal,
                        null);
                    var title = new EventMarkerTitle(null);
                    title.Visible = false;
                    eventMarker = new SeriesEventMarker(
                        chartSeries,
                        symbol,
                        SeriesEventMarkerVerticalPosition.CenterBottom,
                        0,
                        0,
                        title
                    );
                    // This method creates and reads only index 0 of SeriesEventMarkers, and the
                    // else branch relies on that one marker existing.
                    chartSeries.SeriesEventMarkers.Add(eventMarker);
                }
                else
                {
                    eventMarker = chartSeries.SeriesEventMarkers[0];
                    if (eventMarker.Symbol.Color1 != chart.AxisX.MarkerColor)
                    {
                        eventMarker.Symbol.Color1 = chart.AxisX.MarkerColor;
                    }
                    // Only Width is compared, but Width and Height are both set, so the triangle
                    // stays as square as it was created above.
                    if (eventMarker.Symbol.Width != chart.AxisX.MarkerSize)
                    {
                        eventMarker.Symbol.Width = eventMarker.Symbol.Height = chart.AxisX.MarkerSize;
                    }
                }

                // The marker's Y is what UpdateLegend shows for FILE data, so calling UpdateMarker
                // first keeps the legend value in step with the marker.
                SeriesPoint p = GetMarkerPoint(targetMarkerPosition);
                eventMarker.XValue = p.X;
                eventMarker.YValue = p.Y;
            }


            /// <summary>
            /// Builds the legend title from the display label, the current value and the units, and
            /// colors it by the channel's limits. Without a channel, the units are empty and the
            /// format is F2.
            /// </summary>
            internal void UpdateLegend()
            {
                string units = "";
                string numericFormat = "F2";

                if (_rvChannel != null)
                {
                    units = _rvChannel.Units;
                    numericFormat = _rvChannel.NumericFormat;
                }
                else
                {
                    units = "";
                    numericFormat = "F2";
                }

                // With FILE data and a placed marker, the value is the marker's Y; otherwise it is
                // the newest point's Y.
                double value = (_seriesChart.SeriesEventMarkers.Count != 0 && CHART_DATA_SOURCE.FILE == DataSource) ? _seriesChart.SeriesEventMarkers[0].YValue :
                    GetLastPoint().Y;
                string valueStr = FormatValueLabel(value, numericFormat);
                ChartPanel chart = _cp as ChartPanel;
                _seriesChart.Title.Text = chart.FormatLegendText(_DisplayLabel, valueStr, units);
                // First() throws if the chart has no legend box, so at least one must exist. Its
                // series title color is the fallback passed to GetLimitColor.
                _seriesChart.Title.Color = Panels.Common.GetLimitColor(_rvChannel, chart._chart.ViewXY.LegendBoxes.First().SeriesTitleColor);
            }

            #region ISelectChannelContext Members

            /// <summary>
            /// Resolves a context name for channel selection, compared case-insensitively. A null
            /// or empty name, or "series", returns this series; "xaxis" returns the chart's X axis;
            /// "chart" returns the chart panel. Unknown names, or an owner that is not a
            /// ChartPanel, give null.
            /// </summary>
            object ISelectChannelContext.GetObject(string name)
            {
                if (string.IsNullOrEmpty(name))
                {
                    return this;
                }

                ChartPanel chartPanel = _cp as ChartPanel;
                if (chartPanel == null)
                {
                    return null;
                }

                object o = null;

                switch (name.ToLower())
                {
                    case "series":
                        o = this;
                        break;
                    case "xaxis":
                        o = (chartPanel == null) ? null : chartPanel.AxisX;
                        break;
                    case "chart":
                        o = chartPanel;
                        break;
                }

                return o;
            }

            #endregion
        }

        #endregion

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public abstract partial class PanelAxis : IXmlNodeSerialize, INotifyPropertyChanged
        {
            /// <summary>
            /// Two chart axes can back one wrapper: _axisBase and, when set, _axisStationary. Tick
            /// settings are written to both, and ApplyGridVisible shows the major grid on the one
            /// that matches Stationary.
            /// </summary>
            internal Arction.WinForms.Charting.Axes.AxisXYBase _axisBase;
            internal Arction.WinForms.Charting.Axes.AxisX _axisStationary;
            internal IConsolePanel _cp;
            protected bool _Stationary;
            private AXIS_MAJOR_TICK_TYPE _MajorTickType;
            private bool _MinorGridVisible;
            private double _MinimumValue;
            private string _titleText = "";
            private double _MajorTickSpacing = 1.0;
            private int _MinorTickCount = 5;
            private bool _GridVisible = true;
            private Color _Color = Color.FromName("Orange");
            private double _MaximumValue = 1.0;
            protected AXIS_RANGE_OPTIONS _RangeOptions = AXIS_RANGE_OPTIONS.FIT;
            protected RealtimeValue.PRECISION_TYPE _Precision = RealtimeValue.PRECISION_TYPE.DEFAULT;

            public abstract void ApplyRange(bool bFitIncrementChanged = false);
            protected abstract void ApplyPrecision(RealtimeValue.PRECISION_TYPE newPrecision);
            internal abstract string FormatValueLabel(double value);
            
            /// <summary>
            /// Shows the localized axis label, followed by " - " and the title when one is set.
            /// </summary>
            public override string ToString()
            {
                string title = PanelsResources.CHART_PANEL_AXIS;
                if (!string.IsNullOrEmpty(TitleText))
                {
                    title += " - " + TitleText;
                }
                return title;
            }

            public PanelAxis()
            {
                RangeOptionsChanged = false;
            }

            /// <summary>
            /// _cp must be assigned before anything sets IsDirty, because the IsDirty setter writes
            /// straight through to it. The method ends with the panel marked not dirty.
            /// </summary>
            internal void Init(IConsolePanel cp, Arction.WinForms.Charting.Axes.AxisXYBase axis)
            {
                _cp = cp;
                Attach(axis);
                IsDirty = false;
            }

            public bool RangeOptionsChanged { get; internal set; }

            /// <summary>
            /// Write-only: the value goes straight to the owning panel's flag. Every setter below
            /// that marks a change therefore needs Init to have run first, or _cp is null and the
            /// write throws.
            /// </summary>
            internal virtual bool IsDirty
            {
                set { _cp.IsDirty = value; }
            }

            /// <summary>
            /// Changing Stationary does not reapply the grid. ApplyGridVisible reads this value, so
            /// it must run afterwards for the change to show.
            /// </summary>
            public virtual bool Stationary
            {
                get { return _Stationary; }
                set { _Stationary = value; }
            }

            [AutomationEnabled]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_LABEL")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_LABEL_DESC")]
            [ConsoleBrowsable(true, false)]
            public virtual string TitleText
            {
                get { return _titleText; }
                set
                {
                    _titleText = value;
                    IsDirty = true;
                }
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_MAJOR_TICK_TYPE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_MAJOR_TICK_TYPE_DESC")]
            [ConsoleBrowsable(true, false)]
            public AXIS_MAJOR_TICK_TYPE MajorTickType
            {
                get { return _MajorTickType; }
                set
                {
                    _MajorTickType = value;
                    // re-apply the spacing for the new tick type
                    MajorTickSpacing = MajorTickSpacing;
                    IsDirty = true;
                }
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_MAJOR_TICK_SPACING")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_MAJOR_TICK_SPACING_DESC")]
            [ConsoleBrowsable(true, false)]
            [AutomationEnabled]
            public double MajorTickSpacing
            {
                get { return _MajorTickSpacing; }
                set
                {
                    // The tick type decides how the value is read. SPACING uses it as the distance
                    // between major ticks and lets the tick count change when the range changes.
                    // COUNT uses it as a number of divisions kept across range changes, passed
                    // through SysLimits.Enforce with bounds 1 and 100 and rounded up, so 3.2 gives
                    // 4 divisions. Either way the unrounded value is what is stored and returned.
                    _MajorTickSpacing = value;
                    if (_axisBase != null)
                    {
                        _axisBase.AutoDivSpacing = false;
                        switch (_MajorTickType)
                        {
                            case AXIS_MAJOR_TICK_TYPE.SPACING:
                                _axisBase.KeepDivCountOnRangeChange = false;
                                _axisBase.MajorDiv = _MajorTickSpacing;
                                break;
                            case AXIS_MAJOR_TICK_TYPE.COUNT:
                                _axisBase.KeepDivCountOnRangeChange = true;
                                _axisBase.MajorDivCount = (int)Math.Ceiling(SysLimits.Enforce(_MajorTickSpacing, 1.0, 100.0));
                                break;
                        }
                    }
                    // The stationary axis receives the same settings on its own, so it is updated
                    // even when _axisBase is null.
                    if (_axisStationary != null)
                    {
                        _axisStationary.AutoDivSpacing = false;
                        switch (_MajorTickType)
                        {
                            case AXIS_MAJOR_TICK_TYPE.SPACING:
                                _axisStationary.KeepDivCountOnRangeChange = false;
                                _axisStationary.MajorDiv = _MajorTickSpacing;
                                break;
                            case AXIS_MAJOR_TICK_TYPE.COUNT:
                                _axisStationary.KeepDivCountOnRangeChange = true;
                                _axisStationary.MajorDivCount = (int)Math.Ceiling(SysLimits.Enforce(_MajorTickSpacing, 1.0, 100.0));
                                break;
                        }
                    }
                    IsDirty = true;
                }
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_MINOR_TICK_COUNT")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_MINOR_TICK_COUNT_DESC")]
            [ConsoleBrowsable(true, false)]
            [AutomationEnabled]
            public int MinorTickCount
            {
                get { return _MinorTickCount; }
                set
                {
                    // The count is passed through SysLimits.Enforce with bounds 0 and 100 before
                    // being stored. The stationary axis is only updated inside the _axisBase
                    // check, so without a base axis neither chart axis changes.
                    _MinorTickCount = SysLimits.Enforce(value, 0, 100);
                    if (_axisBase != null)
                    {
                        _axisBase.MinorDivCount = _MinorTickCount;
                        if (_axisStationary != null)
                        {
                            _axisStationary.MinorDivCount = _MinorTickCount;
                        }
                    }
                    IsDirty = true;
                }
            }

            /// <summary>
            /// At most one of the two axes shows its major grid: the stationary one when Stationary
            /// is set, otherwise the base axis, and only while _GridVisible is true. _axisBase is
            /// used without a null check, so it must be set before this runs.
            /// </summary>
            protected void ApplyGridVisible()
            {
                _axisBase.MajorGrid.Visible = _GridVisible && !Stationary;
                if (_axisStationary != null)
                {
                    _axisStationary.MajorGrid.Visible = _GridVisible && Stationary;
                }
            }
        }
    }
}
