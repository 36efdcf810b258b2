/*
 * Keeps one chart series' display settings in step with its chart object, buffers incoming samples
 * and plots them. Property setters store a value, push it to _seriesChart when that exists and set
 * IsDirty. ReadWrite clears IsDirty after it loads or saves the settings as XML child elements.
 * OnUpdateData and OnUpdateDataBuffered either load a file or pull values from _rvChannel into the
 * bounded _yVals queue, and UpdateChart later drains that queue into the chart through AddSamples
 * and refreshes the limit and warning lines. The queue and the flags _bFileUpdateData and
 * _bFileUpdateChart are shared between the data and chart passes, so UpdateChart must run after
 * the data calls.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Drawing;
using System.Drawing.Design;

using Arction.WinForms.Charting;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.LabelPlacement;
using Arction.WinForms.Charting.SeriesXY;

using Console.Shared;
using static Console.Shared.RDB;

using DevExpress.XtraBars;

namespace Console
{
    public partial class ChartPanel
    {
        public partial class PanelSeries :
                       IXmlNodeSerialize,
                       IAutomationSupport,
                       IPropertyManagerSupport,
                       ISelectChannelContext
        {
            #region Fields

            /// <summary>
            /// Chooses where samples come from: the update methods act only on the FILE and RDB
            /// values. The setter does not touch the chart. It raises SeriesPropChangedEvent with
            /// the name "DataSource" after storing the value, so listeners read the new source, and
            /// then marks the series dirty.
            /// </summary>
            [AutomationEnabled]
            [ConsoleBrowsable(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_SERIES_DATA_SOURCE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_SERIES_DATA_SOURCE_DESC")]
            public CHART_DATA_SOURCE DataSource
            {
                get
                {
                    return _DataSource;
                }
                set
                {
                    _DataSource = value;
                    SeriesPropChangedEvent?.Invoke(this, new PropertyChangedEventArgs("DataSource"));
                    IsDirty = true;
                }
            }

            [AutomationEnabled]
            [Editor(typeof(FilePathEditor), typeof(UITypeEditor))]
            [FilterStringLocalized(typeof(PanelsResources), "CHART_PANEL_IMPORT_FILTER")]
            [ConsoleBrowsable(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_SERIES_FILE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_SERIES_FILE_DESC")]
            public string FileConfig
            {
                get
                {
                    return _FileConfig;
                }
                set
                {
                    // The path is stored after INI.ReplacePathWithMacros, so the getter may return
                    // a different string than the one assigned. Setting _bFileUpdateData asks the
                    // next OnUpdateData to reload the file when the source is FILE.
                    _FileConfig = INI.ReplacePathWithMacros(value);
                    _bFileUpdateData = true;
                    IsDirty = true;
                }
            }

            /// <summary>
            /// Text last shown as the chart title. Only the TitleText setter assigns it, and only
            /// while a chart series exists.
            /// </summary>
            internal string DisplayLabel
            {
                get
                {
                    return _DisplayLabel;
                }
            }

            [AutomationEnabled]
            [ConsoleBrowsable(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_LABEL")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_LABEL_DESC")]
            public string TitleText
            {
                get
                {
                    return _TitleText;
                }
                set
                {
                    _TitleText = value;

                    // Without a chart series only _TitleText changes, so _DisplayLabel keeps its
                    // old text until TitleText is set again.
                    if (_seriesChart != null)
                    {
                        var newText = _TitleText;
                        // The fallback label prefers the bound realtime channel's label and
                        // otherwise uses the raw Channel string. For example, an empty TitleText
                        // with a channel labelled "Temp" shows "Temp".
                        var rtLabel = _rvChannel != null ? _rvChannel.Label : Channel;

                        if (String.IsNullOrEmpty(newText))
                        {
                            newText = rtLabel;
                        }
                        else
                        {
                            // A non-empty title goes through Translate.TranslateString for
                            // display. _TitleText keeps the untranslated text, and that is what
                            // ReadWrite saves.
                            newText = Translate.TranslateString(_TitleText);
                        }

                        _DisplayLabel = newText;
                        _seriesChart.Title.Text = newText;
                    }

                    IsDirty = true;
                }
            }

            [AutomationEnabled]
            [ConsoleBrowsable(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_LINE_COLOR")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_LINE_COLOR_DESC")]
            public Color LineColor
            {
                get
                {
                    return _LineColor;
                }
                set
                {
                    // The series color is also read by RefreshLimitLine, so the limit and warning
                    // lines take this color on the next UpdateChart.
                    _LineColor = value;

                    if (_seriesChart != null)
                    {
                        _seriesChart.LineStyle.Color = _LineColor;
                    }

                    IsDirty = true;
                }
            }

            [ConsoleBrowsable(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_LINE_PATTERN")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_LINE_PATTERN_DESC")]
            public LinePattern LinePattern
            {
                get
                {
                    return _LinePattern;
                }
                set
                {
                    _LinePattern = value;

                    if (_seriesChart != null)
                    {
                        _seriesChart.LineStyle.Pattern = _LinePattern;
                    }

                    IsDirty = true;
                }
            }

            [ConsoleBrowsable(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_LINE_THICKNESS")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_LINE_THICKNESS_DESC")]
            public int LineThickness
            {
                get
                {
                    return _LineThickness;
                }
                set
                {
                    // Limited to the range 0 to 24 through SysLimits.Enforce before it is stored
                    // and applied to the chart line width.
                    _LineThickness = SysLimits.Enforce(value, 0, 24);

                    if (_seriesChart != null)
                    {
                        _seriesChart.LineStyle.Width = _LineThickness;
                    }

                    IsDirty = true;
                }
            }

            [ConsoleBrowsable(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_LINE_VISIBLE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_LINE_VISIBLE_DESC")]
            [AutomationEnabled]
            public bool LineVisible
            {
                get
                {
                    return _LineVisible;
                }
                set
                {
                    _LineVisible = value;

                    if (_seriesChart != null)
                    {
                        _seriesChart.LineVisible = _LineVisible;
                        // The series appears in the legend while its line or its points are
                        // visible. Hiding both removes it from the legend, and PointsVisible
                        // applies the same rule.
                        _seriesChart.ShowInLegendBox = _LineVisible || _PointsVisible;
                    }

                    IsDirty = true;
                }
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_POINT_VISIBLE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_POINT_VISIBLE_DESC")]
            [ConsoleBrowsable(true, false)]
            [AutomationEnabled]
            public bool PointsVisible
            {
                get
                {
                    return _PointsVisible;
                }
                set
                {
                    _PointsVisible = value;

                    if (_seriesChart != null)
                    {
                        _seriesChart.PointsVisible = _PointsVisible;
                        _seriesChart.ShowInLegendBox = _LineVisible || _PointsVisible;
                    }

                    IsDirty = true;
                }
            }

            [ConsoleBrowsable(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_POINT_SIZE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_POINT_SIZE_DESC")]
            public int PointSize
            {
                get
                {
                    return _PointSize;
                }
                set
                {
                    // Limited to the range 1 to 32 through SysLimits.Enforce. The chart's point
                    // width and height are set to one value, so points keep equal sides.
                    _PointSize = SysLimits.Enforce(value, 1, 32);

                    if (_seriesChart != null)
                    {
                        _seriesChart.PointStyle.Width = _seriesChart.PointStyle.Height = value;
                    }

                    IsDirty = true;
                }
            }

            [ConsoleBrowsable(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_POINT_COLOR")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_POINT_COLOR_DESC")]
            public Color PointColor1
            {
                get
                {
                    return _PointColor1;
                }
                set
                {
                    _PointColor1 = value;
                    if (_seriesChart != null)
                    {
                        // The chart is updated only when a series exists; the stored color is
                        // still saved by ReadWrite as the "PointColor" element.
                        _seriesChart.PointStyle.Color1 = value;
                    }
                    IsDirty = true;
                }
            }

            [ConsoleBrowsable(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_POINT_BORDER_COLOR")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_POINT_BORDER_COLOR_DESC")]
            public Color PointBorderColor
            {
                get
                {
                    return _PointBorderColor;
                }
                set
                {
                    _PointBorderColor = value;

                    if (_seriesChart != null)
                    {
                        // PointBorderColor drives PointStyle.Color2, while PointColor1 drives
                        // Color1.
                        _seriesChart.PointStyle.Color2 = value;
                    }

                    IsDirty = true;
                }
            }

            #endregion Fields

            #region Properties

            /// <summary>
            /// Represents the max number of data points to plot.  
            /// As more points are added, it will automatically drop the oldest off the list.
            /// </summary>
            internal int MaxPoints
            {
                get
                {
                    return _MaxPoints;
                }
                set
                {
                    // Stored first, because both the new queue's capacity and the clipping loop
                    // below read MaxPoints.
                    _MaxPoints = value;

                    //resize the queue
                    Queue<PanelSamplePoint> newQ = new Queue<PanelSamplePoint>(MaxPoints);
                    if (_yVals != null)
                    {
                        // Existing samples are copied oldest first, and the front is dequeued once
                        // the new queue is full, so only the newest MaxPoints samples survive. For
                        // example, 10 queued samples with MaxPoints 4 keep the last 4 in their
                        // original order.
                        foreach (var x in _yVals)
                        {
                            //clip the contents of the q
                            if (newQ.Count == MaxPoints)
                                newQ.Dequeue();  //remove the oldest point if u already max'd
                            newQ.Enqueue(x);
                        }
                    }
                    _yVals = newQ;

                    //resize the chart
                    if (_seriesChart != null &&
                        GetSeriesType(_seriesChart) == SeriesTypeEnum.FreeFormPointSeries)
                    {
                        // Only a free-form series enforces the limit inside the chart. The limit
                        // is switched off while it is changed and then back on. Other series types
                        // are trimmed in AddSamples instead.
                        var series = (FreeformPointLineSeries)_seriesChart;
                        series.PointCountLimitEnabled = false;
                        series.PointCountLimit = _MaxPoints;
                        series.PointCountLimitEnabled = true;
                    }

                    // Flags a file reload so that a FILE source is read again into the resized
                    // queue on the next OnUpdateData.
                    _bFileUpdateData = true;
                    IsDirty = true;
                }
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_LIMIT_LINES_PATTERN")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_LIMIT_LINES_PATTERN_DESC")]
            [ConsoleBrowsable(true, false)]
            [AutomationEnabled]
            public LIMIT_LINE_PATTERN LimitLinesPattern
            {
                get
                {
                    return _LimitLinesPattern;
                }
                set
                {
                    // Only stored here. The limit lines pick up the pattern in UpdateLimitLines on
                    // the next UpdateChart; WarningLinesPattern works the same way for the warning
                    // lines.
                    _LimitLinesPattern = value;
                    IsDirty = true;
                }
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_WARNING_LINES_PATTERN")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_WARNING_LINES_PATTERN_DESC")]
            [ConsoleBrowsable(true, false)]
            [AutomationEnabled]
            public LIMIT_LINE_PATTERN WarningLinesPattern
            {
                get
                {
                    return _WarningLinesPattern;
                }
                set
                {
                    _WarningLinesPattern = value;
                    IsDirty = true;
                }
            }

            #endregion Properties

            #region Protected Members

            internal string UserUnits
            {
                get
                {
                    return _UserUnits;
                }
                set
                {
                    // Also forwarded to the realtime channel when one is bound. Unlike the public
                    // settings, this setter does not mark the series dirty.
                    _UserUnits = value;
                    if (_rvChannel != null)
                        _rvChannel.UserUnits = value;
                }
            }

            /// <summary>
            /// A bound realtime channel formats the value itself. Otherwise the .NET format string
            /// applies, so 3.14159 with "F2" gives "3.14".
            /// </summary>
            public string FormatValueLabel(double value, string format_default)
            {
                if (_rvChannel != null)
                    return _rvChannel.FormatValue(value);
                else
                    return value.ToString(format_default);
            }

            /// <summary>
            /// Read true loads settings from the children of node; false appends them as new child
            /// elements. APID and the two limit patterns go through Xml.ReadWritePropertyElement
            /// with the defaults shown; the other settings are handled element by element below.
            /// </summary>
            public void ReadWrite(bool Read, XmlNode node)
            {
                // ColorConverter invariant strings keep the saved colors independent of the
                // current culture.
                ColorConverter cv = new ColorConverter();

                Xml.ReadWritePropertyElement(Read, node, this, "APID", "");

                Xml.ReadWritePropertyElement(Read, node, this, "LimitLinesPattern", LIMIT_LINE_PATTERN.None);
                Xml.ReadWritePropertyElement(Read, node, this, "WarningLinesPattern", LIMIT_LINE_PATTERN.None);

                // Every element is optional on read, and a missing one leaves the current value.
                // Values pass through the property setters, so they are clamped, applied to the
                // chart and mark the series dirty, which the last line undoes. A malformed number,
                // boolean, enum name or color throws from its parse call and leaves the load
                // partly applied.
                if (Read)
                {
                    var field = node.SelectSingleNode("Channel");
                    // Channel is read before Label, so the TitleText setter's fallback label
                    // already sees the new Channel.
                    if (field != null)
                        Channel = field.InnerText;
                    field = node.SelectSingleNode("Label");
                    if (field != null)
                        TitleText = field.InnerText;
                    field = node.SelectSingleNode("LineColor");
                    if (field != null)
                        LineColor = (Color)cv.ConvertFromInvariantString(field.InnerText);
                    field = node.SelectSingleNode("LineThickness");
                    if (field != null)
                        LineThickness = Int32.Parse(field.InnerText);
                    field = node.SelectSingleNode("LinePattern");
                    if (field != null)
                        LinePattern = (LinePattern)Enum.Parse(typeof(LinePattern), field.InnerText);
                    field = node.SelectSingleNode("LineVisible");
                    if (field != null)
                        LineVisible = Boolean.Parse(field.InnerText);
                    field = node.SelectSingleNode("PointsVisible");
                    if (field != null)
                        PointsVisible = Boolean.Parse(field.InnerText);
                    field = node.SelectSingleNode("PointColor");
                    if (field != null)
                        PointColor1 = (Color)cv.ConvertFromInvariantString(field.InnerText);
                    field = node.SelectSingleNode("PointBorderColor");
                    if (field != null)
                        PointBorderColor = (Color)cv.ConvertFromInvariantString(field.InnerText);
                    field = node.SelectSingleNode("PointSize");
                    if (field != null)
                        PointSize = Int32.Parse(field.InnerText);
                    field = node.SelectSingleNode("DataSource");
                    if (field != null)
                        DataSource = (CHART_DATA_SOURCE)Enum.Parse(typeof(CHART_DATA_SOURCE), field.InnerText);
                    // File is read after DataSource, and its setter flags a reload, so a FILE
                    // source loads on the next update.
                    field = node.SelectSingleNode("File");
                    if (field != null)
                        FileConfig = field.InnerText;
                }
                else
                {
                    // Elements are appended in a fixed order. No existing children are removed, so
                    // this branch expects a node without these elements.
                    var field = node.OwnerDocument.CreateElement("Channel");
                    field.InnerText = Channel;
                    node.AppendChild(field);
                    field = node.OwnerDocument.CreateElement("Label");
                    // Saves the untranslated TitleText, not the translated _DisplayLabel.
                    field.InnerText = this.TitleText;
                    node.AppendChild(field);
                    field = node.OwnerDocument.CreateElement("LineColor");
                    field.InnerText = cv.ConvertToInvariantString(this.LineColor);
                    node.AppendChild(field);
                    field = node.OwnerDocument.CreateElement("LineThickness");
                    field.InnerText = this.LineThickness.ToString();
                    node.AppendChild(field);
                    field = node.OwnerDocument.CreateElement("LinePattern");
                    field.InnerText = this.LinePattern.ToString();
                    node.AppendChild(field);
                    field = node.OwnerDocument.CreateElement("LineVisible");
                    field.InnerText = this.LineVisible.ToString();
                    node.AppendChild(field);
                    field = node.OwnerDocument.CreateElement("PointsVisible");
                    field.InnerText = this.PointsVisible.ToString();
                    node.AppendChild(field);
                    field = node.OwnerDocument.CreateElement("PointColor");
                    field.InnerText = cv.ConvertToInvariantString(this.PointColor1);
                    node.AppendChild(field);
                    field = node.OwnerDocument.CreateElement("PointBorderColor");
                    field.InnerText = cv.ConvertToInvariantString(this.PointBorderColor);
                    node.AppendChild(field);
                    field = node.OwnerDocument.CreateElement("PointSize");
                    field.InnerText = cv.ConvertToInvariantString(this.PointSize);
                    node.AppendChild(field);
                    field = node.OwnerDocument.CreateElement("DataSource");
                    field.InnerText = this.DataSource.ToString();
                    node.AppendChild(field);
                    field = node.OwnerDocument.CreateElement("File");
                    field.InnerText = cv.ConvertToInvariantString(this.FileConfig);
                    node.AppendChild(field);
                }

                // Cleared on both paths. After a load the setters have marked the series dirty,
                // and after a save the stored XML matches the object.
                IsDirty = false;
            }

            /// <summary>
            /// Handles one sample tick. With a FILE source and a pending reload it loads the file
            /// instead of taking the sample. With an RDB source it reads the current raw and
            /// display values from the realtime channel and queues them as one point.
            /// </summary>
            public void OnUpdateData(PanelSamplePoint x)
            {
                // The countdown drops on every call, whatever the source, so after a failed load
                // the next attempt comes 100 calls later.
                if (_nFileRetryCountdown > 0)
                    _nFileRetryCountdown--;

                // A reload runs only when all four hold: it is flagged, the source is FILE,
                // CurrentFile is non-empty and no retry wait is pending.
                if (_bFileUpdateData &&
                    (DataSource == CHART_DATA_SOURCE.FILE) &&
                    String.IsNullOrEmpty(CurrentFile) == false &&
                    _nFileRetryCountdown == 0)
                {
                    try
                    {
                        LoadFile();

                        // A successful load clears the reload flag and asks the next UpdateChart
                        // to redraw from the file data.
                        _bFileUpdateData = false;
                        _bFileUpdateChart = true;
                        _nFileRetryCountdown = 0;
                    }
                    catch (IOException)
                    {
                        // An IOException leaves _bFileUpdateData set and starts a 100-call wait
                        // before retrying. Other exceptions are not caught here.
                        _nFileRetryCountdown = 100;
                    }

                    // The sample x is not queued on this path, whether or not the load succeeded.
                    return;
                }
                else
                {
                    // Nothing is queued without a sample, a queue, a bound channel or an RDB
                    // source. A FILE source with no reload pending therefore ignores incoming
                    // samples.
                    if (x == null ||
                        _yVals == null ||
                        _rvChannel == null ||
                        CHART_DATA_SOURCE.RDB != DataSource
                       )
                        return;

                    _rvChannel.OnUpdateData();

                    double tmp = 0;
                    // buf_val is a copy of the sample's raw element. Its dVal is replaced by the
                    // channel's raw value, and the display value becomes the point's plotted
                    // value.
                    var buf_val = x.raw;
                    _rvChannel.GetRawValue(ref buf_val.dVal);
                    _rvChannel.GetDisplayValue(ref tmp);

                    var p = new PanelSamplePoint(tmp, buf_val);
                    // Drops the oldest point when the queue is full, so at most MaxPoints points
                    // wait for UpdateChart.
                    if (_yVals.Count >= MaxPoints)
                        _yVals.Dequeue();
                    _yVals.Enqueue(p);
                }
            }

            /// <summary>
            /// False when no realtime channel is bound; otherwise the channel's own buffering flag.
            /// </summary>
            internal bool IsBuffered
            {
                get
                {
                    if (_rvChannel == null)
                        return false;
                    return _rvChannel.IsBuffered;
                }
            }

            /// <summary>
            /// Takes a block of nPoints elements and returns how many points were queued.
            /// BufferPtrX and BufferPtrY are read as arrays of GBMBufferElement through unsafe
            /// pointer arithmetic.
            /// </summary>
            public unsafe int OnUpdateDataBuffered(double x,
                                                   uint ulTimeSecs,
                                                   uint ulTimeNSecs,
                                                   int nPoints,
                                                   IntPtr BufferPtrX,
                                                   IntPtr BufferPtrY)
            {
                // A pending file reload is handed to OnUpdateData with no sample and reports
                // nothing processed.
                if (_bFileUpdateData &&
                    (CHART_DATA_SOURCE.FILE == DataSource))
                {
                    OnUpdateData(null);
                    return 0;
                }

                // Returns 0 for any source other than RDB, for an empty block and for an unbound
                // channel, so the caller sees no points consumed.
                if (CHART_DATA_SOURCE.RDB != DataSource)
                    return 0;

                if (nPoints == 0)
                    return 0;

                int nProcessed = 0;

                if (_rvChannel == null)
                    return 0;

                if (IsBuffered)
                {
                    // In buffered mode the channel reports how many of the nPoints elements at
                    // BufferPtrY it handled, and only that many are read back.
                    nProcessed = _rvChannel.OnUpdateDataBuffered(ulTimeSecs,
                                                                 ulTimeNSecs,
                                                                 nPoints, 
                                                                 BufferPtrY);

                    for (int i = 0; i < nProcessed; i++)
                    {
                        var buf_val = (GBMBufferElement*)BufferPtrY.ToPointer() + i;
                        // Each element's dVal is converted with UnitsConvert to give the plotted
                        // value. The element itself becomes the raw part of the point.
                        var p = new PanelSamplePoint(_rvChannel.UnitsConvert(buf_val->dVal), *buf_val);

                        if (_yVals.Count >= MaxPoints)
                            _yVals.Dequeue();
                        _yVals.Enqueue(p);
                    }
                }
                else //not buffered... just read current val off channel
                {
                    // Without buffering every point counts as processed, but all of them share the
                    // channel's single current raw and display value.
                    nProcessed = nPoints;

                    _rvChannel.OnUpdateData();
                    double tmp = 0;
                    double raw = 0;
                    _rvChannel.GetRawValue(ref raw);
                    _rvChannel.GetDisplayValue(ref tmp);

                    //update entire series 
                    for (int i = 0; i < nPoints; i++)
                    {
                        // The raw value is written into each element of the caller's X buffer
                        // before it is copied into the point, so that buffer changes in place.
                        var buf_val = (GBMBufferElement*)BufferPtrX.ToPointer() + i;
                        buf_val->dVal = raw;  //hack for now...just continually update the plot... remove some apparent lag

                        var p = new PanelSamplePoint(tmp, *buf_val);

                        if (_yVals.Count >= MaxPoints)
                            _yVals.Dequeue();
                        _yVals.Enqueue(p);
                    }
                }

                return nProcessed;
            }

            /// <summary>
            /// Drains queued samples into the chart and pairs them with x values: the stored file x
            /// values for a FILE source, or the caller's xVals for RDB. AddSamples leaves out the
            /// first nSkip pairs. Limit lines, marker and legend refresh on every call, even when
            /// nothing is queued.
            /// </summary>
            public void UpdateChart(PanelSamplePoint[] xVals, int nSkip)
            {
                UpdateLimitLines();

                if (_yVals != null && _yVals.Count != 0)
                {
                    if (CHART_DATA_SOURCE.FILE == DataSource && _bFileUpdateChart)
                    {
                        // A file redraw replaces the whole chart content. The queue is kept, so a
                        // later redraw can reuse it.
                        _seriesChart.Clear();

                        //repopulate chart... need to convert queue to array of TimeValues
                        if (_xFileVals != null && _xFileVals.Count != 0)
                        {
                            // Needs _xFileVals filled by LoadFile. If it is empty, the chart stays
                            // cleared.
                            AddSamples(_xFileVals.ToArray(), _yVals.ToArray(), nSkip);
                        }

                        _bFileUpdateChart = false;
                    }
                    else if (CHART_DATA_SOURCE.RDB == DataSource)
                    {
                        // When xVals is longer than the queue, only its newest entries are used,
                        // so x and y line up at their ends. For example, 10 x values and 4 queued
                        // samples use xVals[6] to xVals[9]. When xVals is shorter, the lengths
                        // differ and AddSamples adds nothing.
                        if (xVals.Length > _yVals.Count)
                        {
                            var z = xVals.Skip(xVals.Length - _yVals.Count);
                            AddSamples(z.ToArray(), _yVals.ToArray(), nSkip);
                        }
                        else
                        {
                            AddSamples(xVals, _yVals.ToArray(), nSkip);
                        }

                        // The queue is emptied after every RDB draw, so each sample is plotted
                        // only once.
                        _yVals.Clear();
                    }
                }

                UpdateMarker();
                UpdateLegend();
            }

            /// <summary>
            /// Keeps one horizontal constant line in step with a channel limit field. cl is passed
            /// by reference because the line is created on first need and set back to null when
            /// removed. Pattern None removes the line; otherwise the line takes lineStyle as its
            /// pattern, the series LineColor and the field's current value.
            /// </summary>
            void RefreshLimitLine(ref ConstantLine cl, ChartPanel cp, AxisY axisY, RealtimeValue.RTField field, LIMIT_LINE_PATTERN lineStyle)
            {
                bool bDirty = false;
                if (lineStyle == LIMIT_LINE_PATTERN.None)
                {
                    if (cl != null)
                    {
                        cp._chart.ViewXY.ConstantLines.Remove(cl);
                        cl = null;
                    }
                    return;
                }

                if (cl == null)
                {
                    // A new line uses the panel's X axis and the given Y axis. It is drawn behind
                    // the data, kept out of auto-fit and the legend, and ignores the mouse.
                    cl = new ConstantLine(cp._chart.ViewXY, cp.AxisX.axisChartX, axisY);
                    cl.LimitYToStackSegment = true;
                    cl.DisableDragToAnotherAxis = true;
                    cl.Behind = true;
                    cl.IncludeInAutoFit = false;
                    cl.LineStyle.Width = 1;
                    cl.MouseInteraction = false;
                    cl.ShowInLegendBox = false;
                    cp._chart.ViewXY.ConstantLines.Add(cl);
                }

                // LIMIT_LINE_PATTERN is cast straight to LinePattern, so the two enums are matched
                // by numeric value.
                if ((LinePattern)lineStyle != cl.LineStyle.Pattern)
                {
                    cl.LineStyle.Pattern = (LinePattern)lineStyle;
                    bDirty = true;
                }
                if (LineColor != cl.LineStyle.Color)
                {
                    cl.LineStyle.Color = LineColor;
                    bDirty = true;
                }

                // The line moves only when GetFieldValue reports success, so a failed read leaves
                // it at its previous value.
                float tmp = 0;
                bool flag = _rvChannel.GetFieldValue(field, ref tmp, true);
                if (flag && (cl.Value != tmp))
                {
                    cl.Value = tmp;
                    bDirty = true;
                }

                // The line is invalidated only when its pattern, color or value changed, which
                // avoids a redraw on every update.
                if (bDirty)
                    cl.InvalidateData();
            }

            void UpdateLimitLines()
            {
                // Needs a ChartPanel owner and a PanelAxisY parent. Without either, any existing
                // lines are left as they are.
                var cp = _cp as ChartPanel;
                if (cp == null)
                    return;

                var axis = AutomationParent as PanelAxisY;
                if (axis == null)
                    return;

                // Lines show only when the channel has active limits and the panel's
                // LimitLinesVisible is on. Otherwise the pattern None removes all four lines.
                bool bLimitsActive = _rvChannel != null && _rvChannel.LimitsActive;
                bool bShowLines = bLimitsActive && cp.LimitLinesVisible;

                // High and low limits share LimitLinesPattern, and high and low warnings share
                // WarningLinesPattern.
                var pattern = bShowLines ? LimitLinesPattern : LIMIT_LINE_PATTERN.None;
                RefreshLimitLine(ref _lineHL, cp, axis.axisChartY, RealtimeValue.RTField.HighLimit, pattern);
                RefreshLimitLine(ref _lineLL, cp, axis.axisChartY, RealtimeValue.RTField.LowLimit, pattern);

                pattern = bShowLines ? WarningLinesPattern : LIMIT_LINE_PATTERN.None;
                RefreshLimitLine(ref _lineHW, cp, axis.axisChartY, RealtimeValue.RTField.HighWarning, pattern);
                RefreshLimitLine(ref _lineLW, cp, axis.axisChartY, RealtimeValue.RTField.LowWarning, pattern);
            }

            /// <summary>
            /// Appends the pairs ax[i], ay[i] from nSkip to the end in the way the series type
            /// needs, then trims to _MaxPoints. Nothing happens without a chart series, when nSkip
            /// covers every input, or when the arrays differ in length. For example, 8 inputs with
            /// nSkip 3 add 5 points.
            /// </summary>
            void AddSamples(PanelSamplePoint[] ax, PanelSamplePoint[] ay, int nSkip)
            {
                var cp = _cp as ChartPanel;
                var nTotalInputs = ax.Length;
                var nToAdd = nTotalInputs - nSkip;
                
                if (_seriesChart == null || nToAdd <= 0)
                    return;

                if (nTotalInputs != ay.Length)
                    return;

                SeriesTypeEnum sType = GetSeriesType(_seriesChart);

                switch (sType)
                {
                    case SeriesTypeEnum.PointLineSeries:
                        {
                            // Point-line points carry x and y together with a PanelSeriesPoint tag
                            // that holds both source samples.
                            var points = new SeriesPoint[nToAdd];
                            for (int i = nSkip; i < nTotalInputs; i++)
                            {
                                PanelSeriesPoint d = new PanelSeriesPoint(ax[i], ay[i]);
                                points[i - nSkip] = new SeriesPoint(ax[i].dVal, ay[i].dVal, d);
                            }

                            var par = (PointLineSeries)_seriesChart;
                            int nPtCount = par.AddPoints(points, false);
                            // AddPoints returns the new count. Points before the x value at index
                            // nPtCount - _MaxPoints are deleted, keeping the newest _MaxPoints.
                            // For example, 120 points with a limit of 100 delete everything before
                            // xvals[20].
                            if (nPtCount <= _MaxPoints)
                                break;

                            var xvals = par.GetXValues();
                            par.DeletePointsBeforeX(xvals[nPtCount - _MaxPoints]);
                        }
                        break;
                    case SeriesTypeEnum.SampleDataSeries:
                        {
                            var par = ((SampleDataSeries)_seriesChart);
                            var nPtCount = par.PointCount;
                            // An empty sample series is filled in one call. Its start time is the
                            // first x for a strip chart and 0 otherwise.
                            if (nPtCount == 0)
                            {
                                var points = new double[nToAdd];
                                for (int i = nSkip; i < nTotalInputs; i++)
                                {
                                    points[i - nSkip] = ay[i].dVal;
                                }

                                par.AddSamples(points, false);
                                if (_IsStripChart)
                                    par.FirstSampleTimeStamp = ax[nSkip].dVal;
                                else
                                    par.FirstSampleTimeStamp = 0.0;
                                break;
                            }

                            // Sample series store only y values; time comes from
                            // FirstSampleTimeStamp and SamplingFrequency.
                            var yvals = new double[nToAdd];
                            for (int i = nSkip; i < nTotalInputs; i++)
                            {
                                yvals[i - nSkip] = ay[i].dVal;
                            }

                            //strip chart for time series data... if locked onto stopwatch, use it...
                            if (yvals.Length == _MaxPoints) //i.e. token
                            {
                                // A batch exactly _MaxPoints long replaces the whole plot. Time
                                // restarts at the first x, or at that sample's raw value when the
                                // X axis has a StopWatchChannel.
                                par.Clear();
                                par.FirstSampleTimeStamp = (cp.AxisX.StopWatchChannel == null) ? ax[nSkip].dVal : ax[nSkip].raw.dVal;
                            }
                            nPtCount = par.AddSamples(yvals, false);
                            if (nPtCount <= _MaxPoints)
                                break;

                            //prune anything at beginning of plot
                            var ts = ((double)(nPtCount - _MaxPoints)) / par.SamplingFrequency;
                            // The surplus count becomes a time span. For example, 1100 samples
                            // with a limit of 1000 at 100 Hz give 1 second, so samples before
                            // FirstSampleTimeStamp + 1 are deleted.
                            par.DeleteSamplesBeforeX((double)(par.FirstSampleTimeStamp + ts), true);
                        }
                        break;
                    case SeriesTypeEnum.FreeFormPointSeries:
                        {
                            var par = ((FreeformPointLineSeries)_seriesChart);
                            var nPtCount = par.PointCount;

                            // A free-form series relies on the PointCountLimit set in MaxPoints
                            // for trimming, so both of its branches only append.
                            if (nPtCount == 0)
                            {
                                var points = new SeriesPoint[nToAdd];
                                for (int i = nSkip; i < nTotalInputs; i++)
                                {
                                    PanelSeriesPoint d = new PanelSeriesPoint(ax[i], ay[i]);
                                    points[i - nSkip] = new SeriesPoint(ax[i].dVal, ay[i].dVal, d);
                                }

                                par.AddPoints(points, false);
                                break;
                            }

                            System.Collections.Generic.List<SeriesPoint> lstp = new System.Collections.Generic.List<SeriesPoint>(nToAdd);

                            for (int i = nSkip; i < nTotalInputs; i++)
                            {
                                var lastp = par.Points[nPtCount - 1];
                                PanelSeriesPoint d = new PanelSeriesPoint(ax[i], ay[i]);
                                lstp.Add(new SeriesPoint(ax[i].dVal, ay[i].dVal, d));
                            }

                            par.AddPoints(lstp.ToArray(), false);
                        }
                        break;
                }
            }
            #endregion Protected Members

            #region Internal Members
            internal int CircuitIndex
            {
                get
                {
                    return _CircuitIndex;
                }
                set
                {
                    // Assigning Channel its own stored value runs the Channel setter again with
                    // the new index.
                    _CircuitIndex = value;
                    //change up the Channel property... now targeted at a different relay set...
                    this.Channel = _Channel;
                }
            }
            #endregion Internal Members

            #region Other junk
            /// <summary>
            /// The mailslot name wins when set; otherwise the configured FileConfig path is used.
            /// OnUpdateData needs this to be non-empty before it loads a file.
            /// </summary>
            internal string CurrentFile
            {
                get
                {
                    if (String.IsNullOrEmpty(_FileMailslot))
                        return _FileConfig;
                    return _FileMailslot;
                }
            }

            PopupMenu IPropertyManagerSupport.ContextMenuActions
            {
                get
                {
                    // Expects _cp to be a ChartPanel and returns that panel's series popup menu.
                    ChartPanel cp = _cp as ChartPanel;
                    return cp.popupMenuPM_Series;
                }
            }
            #endregion Other junk
        }
    }
}
