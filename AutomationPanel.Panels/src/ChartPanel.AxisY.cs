/*
 * Manages the Y axes of a chart panel and the data series plotted against each one, on top of the
 * LightningChart WinForms axis and series types. When a series is created or its X axis changes,
 * PanelAxisY picks one of three chart series types from the X axis configuration, registers it in
 * the owning view and attaches it to the PanelSeries. The axis then pushes its units, precision,
 * label and point-limit settings down to every series it holds. ApplyRange turns the range option,
 * fit increment, padding and tick settings into chart ranges and division counts. Incoming samples
 * fan out through the axis to each series. Chart-structure work runs under the owner panel's
 * lockChart, and two undo items replay series and axis insertion or removal under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml;
using Arction.WinForms.Charting;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.LineIntensity;
using Arction.WinForms.Charting.Markers;
using Arction.WinForms.Charting.SeriesXY;
using DevExpress.XtraBars;
using Console.Shared;
using static Console.Shared.RDB;

namespace Console
{
    public partial class ChartPanel : ConsolePanelBase
    {
        internal static class Defaults
        {
            /// <summary>
            /// Default point count; the axis MaxPoints property has no default of its own in this
            /// file.
            /// </summary>
            internal const int _MAX_POINTS = 100;
        }

        internal static class Limits
        {
            /// <summary>
            /// Bound of ±1e20 for the chart range magnitude, used to clamp copies of the axis
            /// limits in ApplyRange.
            /// </summary>
            public const double MAX_CHART_RANGE_ABS = 1e+20;
            public const int MAX_POINTS_LINE_SERIES = 360000; // = (1 hour * 60 mins/hour * 60 secs/min * 100 Hz) 
        }

        private delegate void MailslotMessageHandler(string message, string sender);

        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum CHART_UPDATE_RATE : int
        {
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_10HZ_BUFFERED")] Hz100 = 10,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_10HZ_UNBUFFERED")] Hz10 = 100,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_5HZ")] Hz5 = 200,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_2HZ")] Hz2 = 500,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_1HZ")] Hz1 = 1000,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_PT5HZ")] HzPt5 = 2000,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_PERMIN")] PerMinute = 60000,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_PER5MIN")] Per5Min = 300000,
        }

        public enum PlacementAxesY : int
        {
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_YAXES_PLACEMENT_LEFT")] AllLeft = 1,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_YAXES_PLACEMENT_LEFTRIGHT")] LeftThenRight = 3,
        }

        public enum YAxesLayout : int
        {
            /// <summary>
            /// Layout options for multiple Y axes; only the names and values are given here.
            /// </summary>
            Stacked = 1,
            Layered = 2,
        }

        /// <summary>
        /// Pairs a numeric value with the raw buffer element it was read from. The two are kept
        /// separately, so dVal and raw.dVal need not agree.
        /// </summary>
        public class PanelSamplePoint
        {
            private GBMBufferElement _raw;
            /// <summary>
            /// Plotted value, writable from within the assembly.
            /// </summary>
            internal double dVal;

            public PanelSamplePoint(double dValIn, GBMBufferElement rawIn)
            {
                dVal = dValIn;
                _raw = rawIn;
            }

            internal GBMBufferElement raw
            {
                get
                {
                    return _raw;
                }
            }
        }

        public class PanelSeriesPoint
        {
            private GBMBufferElement _raw;
            private double _rawX;

            /// <summary>
            /// X comes from ptX.raw.dVal, the raw element's value, not from ptX.dVal. Only the Y
            /// point's raw element is kept.
            /// </summary>
            public PanelSeriesPoint(PanelSamplePoint ptX, PanelSamplePoint ptY)
            {
                _rawX = ptX.raw.dVal;
                _raw = ptY.raw;
            }

            internal GBMBufferElement raw
            {
                get
                {
                    return _raw;
                }
            }

            internal double rawX
            {
                get
                {
                    return _rawX;
                }
            }
        }

        public partial class PanelAxisY : PanelAxis, IAutomationSupport, IPropertyManagerSupport, UnitsEditor.IUnitsProvider
        {
            public enum ScaleTypeEx : int
            {
                [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_SCALE_TYPE_LINEAR")]
                Linear = 0,
                [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_SCALE_TYPE_LOGARITHMIC")]
                Logarithmic = 1
            }

            /// <summary>
            /// Builds or reuses the chart series behind ps and registers it in the owner view. The
            /// type depends on the first X axis: with no X channel, a PointLineSeries for normal
            /// data or a SampleDataSeries for sample data; with an X channel, a
            /// FreeformPointLineSeries. An existing series is reused only when its exact runtime
            /// type matches. Any other series object is replaced by a new one, and its display
            /// flags are set only on creation.
            /// </summary>
            private void CreateSeries(PanelSeries ps)
            {
                // Holds the chart lock while the view's series collections change, so updates
                // taking the same lock never see a half-built series.
                lock (OwnerPanel.lockChart)
                {
                    AxisX axisX = axisChartY.OwnerView.XAxes[0];
                    // The chart X axis carries its PanelAxisX in Tag, which is how the X
                    // configuration is read here.
                    PanelAxisX panelAxisX = (PanelAxisX)axisX.Tag;

                    ps.ConsolePanel = _cp;
                    ps.CircuitIndex = CircuitIndex;
                    // These are set before Attach so that the series already has its panel,
                    // circuit and point limit when the chart series is bound.
                    ps.MaxPoints = MaxPoints;                    

                    if (string.IsNullOrEmpty(panelAxisX?.Channel))
                    {
                        // X-axis data
                        if (!panelAxisX.IsSampleData)
                        {
                            // ...is not <sample data>; use it as a series structure

                            PointLineSeries plSeries;
                            if (ps.Series == null || ps.Series.GetType() != typeof(PointLineSeries))
                            {
                                plSeries = new PointLineSeries(axisChartY.OwnerView, axisX, axisChartY);

                                plSeries.LineVisible = true;
                                plSeries.PointsVisible = false;
                                plSeries.MouseInteraction = false;
                            }
                            else
                            {
                                plSeries = (PointLineSeries)ps.Series;
                            }

                            // An Index of -1 means append. Any other value inserts at that
                            // position in the view's collection; the undo code uses this to
                            // restore a series where it was.
                            if (-1 == ps.Index)
                            {
                                axisChartY.OwnerView.PointLineSeries.Add(plSeries);
                            }
                            else
                            {
                                axisChartY.OwnerView.PointLineSeries.Insert(ps.Index, plSeries);
                            }

                            ps.Attach(plSeries);
                        }
                        else
                        {
                            // ...is <sample data>; use its series structure

                            SampleDataSeries sdSeries;
                            if (ps.Series == null || ps.Series.GetType() != typeof(SampleDataSeries))
                            {
                                sdSeries = new SampleDataSeries(axisChartY.OwnerView, axisX, axisChartY);
                            }
                            else
                            {
                                sdSeries = (SampleDataSeries)ps.Series;
                            }

                            // Unlike the point-line branch, these settings are applied every time,
                            // whether the series is new or reused.
                            sdSeries.LineVisible = false;
                            sdSeries.PointsVisible = true;

                            sdSeries.SampleFormat = SampleFormat.SingleFloat;
                            // A sample series is spaced evenly, so its frequency is the reciprocal
                            // of the X data interval: an interval of 0.01 gives 100 samples per
                            // second.
                            sdSeries.SamplingFrequency = 1 / panelAxisX.DataInterval;

                            sdSeries.MouseInteraction = false;
                            sdSeries.LineStyle.AntiAliasing = LineAntialias.None;

                            if (-1 == ps.Index)
                            {
                                axisChartY.OwnerView.SampleDataSeries.Add(sdSeries);
                            }
                            else
                            {
                                axisChartY.OwnerView.SampleDataSeries.Insert(ps.Index, sdSeries);
                            }

                            ps.Attach(sdSeries);
                        }
                    }
                    else
                    {
                        // X-axis channel reference            
                        {
                            FreeformPointLineSeries ffplSeries;
                            if (ps.Series == null || ps.Series.GetType() != typeof(FreeformPointLineSeries))
                            {
                                ffplSeries = new FreeformPointLineSeries(axisChartY.OwnerView, axisX, axisChartY);
                            }
                            else
                            {
                                ffplSeries = (FreeformPointLineSeries)ps.Series;
                            }

                            // Turns on the point-count cap of the freeform series; its size is not
                            // set in this method.
                            ffplSeries.PointCountLimitEnabled = true;

                            ffplSeries.LineVisible = false;
                            ffplSeries.PointsVisible = true;
                            ffplSeries.MouseInteraction = false;

                            if (-1 == ps.Index)
                            {
                                axisChartY.OwnerView.FreeformPointLineSeries.Add(ffplSeries);
                            }
                            else
                            {
                                axisChartY.OwnerView.FreeformPointLineSeries.Insert(ps.Index, ffplSeries);
                            }

                            ps.Attach(ffplSeries);
                        }
                    }

                    // Default all the user-editable properties of new series from the
                    // limits of the containing y-axis...
                    ps.Precision = Precision;

                    ps.UnitSystem = UnitSystem;
                    ps.UserUnits = UserUnits;

                    ps.LabelField = LabelField;
                }
            }

            /// <summary>
            /// Rebuilds every series after the X axis channel changes, because the chart series
            /// type depends on the X configuration. Each old chart series is removed from the view
            /// collection matching its type, then CreateSeries builds the replacement.
            /// </summary>
            internal void OnChannelChangedX()
            {
                lock (OwnerPanel.lockChart)
                {
                    foreach (PanelSeries ps in Series)
                    {
                        // The handler is detached here and added back once the series is rebuilt.
                        ps.SeriesPropChangedEvent -= series_SeriesPropChangedEvent;

                        PanelSeries.SeriesTypeEnum type = PanelSeries.GetSeriesType(ps.Series);
                        switch (type)
                        {
                            case PanelSeries.SeriesTypeEnum.PointLineSeries:
                                axisChartY.OwnerView.PointLineSeries.Remove((PointLineSeries)ps.Series);
                                break;
                            case PanelSeries.SeriesTypeEnum.SampleDataSeries:
                                axisChartY.OwnerView.SampleDataSeries.Remove((SampleDataSeries)ps.Series);
                                break;
                            // Any type other than the two named cases is treated as a
                            // FreeformPointLineSeries, the only other type CreateSeries produces.
                            default:
                                axisChartY.OwnerView.FreeformPointLineSeries.Remove((FreeformPointLineSeries)ps.Series);
                                break;
                        }

                        CreateSeries(ps);

                        ps.SeriesPropChangedEvent += series_SeriesPropChangedEvent;
                    }
                }

                // Set after the lock is released so the range settings are re-evaluated for the
                // rebuilt series.
                RangeOptionsChanged = true;
            }

            /// <summary>
            /// Moves this wrapper onto a chart axis. The previous chart axis is taken out of its
            /// view first, so the old and new axes never both sit in the view for the same
            /// PanelAxisY.
            /// </summary>
            private void Attach(AxisY axis)
            {
                if (axisChartY != null && axisChartY != axis)
                {
                    // NOTE: Clean up any previous attachment before making a new one...
                    axisChartY.OwnerView.YAxes.Remove(axisChartY);
                }

                // The title is assigned after base.Attach, and the TitleText setter writes to the
                // chart only when axisChartY is non-null.
                base.Attach(axis);

                // Setting the title text resets the "MoveByMouse" property of the
                // title to 'true'...so we have to set it again afterwards.
                //
                TitleText = TitleText;
                axis.Title.MoveByMouse = false;
            }

            [ConsoleBrowsable(true), DisplayNameLocalized(typeof(Console.Shared.Resources), "APID"), DescriptionLocalized(typeof(Console.Shared.Resources), "APID_DESC")]
            public string APID
            {
                get
                {
                    return _ID;
                }
                set
                {
                    // The entry is removed under the old ID and added back under the new one, so
                    // the automation registration always matches the current ID.
                    AutomatedProperties.Remove(this);
                    _ID = value;
                    AutomatedProperties.Add(this);

                    IsDirty = true;
                }
            }

            /// <summary>
            /// Each of these three setters stores the value and copies it to every existing series.
            /// CreateSeries copies the same values to new series, so all series on an axis stay in
            /// step.
            /// </summary>
            internal RealtimeValue.LABEL_FIELD_TYPE LabelField
            {
                get { return _LabelField; }
                set
                {
                    _LabelField = value;
                    foreach (var ps in _seriesCollection)
                    {
                        ps.LabelField = LabelField;
                    }
                }
            }

            internal RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem
            {
                get { return _UnitSystem; }
                set
                {
                    _UnitSystem = value;
                    foreach (var ps in _seriesCollection)
                    {
                        ps.UnitSystem = UnitSystem;
                    }
                }
            }

            internal int MaxPoints
            {
                get { return _MaxPoints; }
                set
                {
                    _MaxPoints = value;
                    foreach (var ps in _seriesCollection)
                    {
                        ps.MaxPoints = _MaxPoints;
                    }
                }
            }

            [AutomationEnabled()]
            public override string TitleText
            {
                get { return base.TitleText; }

                set
                {
                    // The base keeps the untranslated text; only the chart title shows the
                    // translated form.
                    base.TitleText = value;
                    if (axisChartY != null)
                    {
                        axisChartY.Title.Text = Translate.TranslateString(base.TitleText);
                    }
                }
            }

            [AutomationEnabled()]
            public override Color Color
            {
                get { return base.Color; }

                set
                {
                    base.Color = value;
                    if (axisChartY != null)
                    {
                        axisChartY.Title.Color = value;
                    }
                }
            }

            /// <summary>
            /// Derives the axis label number format from the precision. With a fixed digit count it
            /// is "F" or "E" plus the enum's integer value: a value of 3 gives "F3" on a linear
            /// scale and "E3" on a log scale. With Num_Digits_Max it uses the NumericFormat of the
            /// first series that has a channel. If neither yields a format, it falls back to "F2"
            /// or "E2".
            /// </summary>
            protected override void ApplyPrecision(RealtimeValue.PRECISION_TYPE newPrecision)
            {
                _Precision = newPrecision;

                string fmt = null;
                if (_seriesCollection != null)
                {
                    foreach (var ps in _seriesCollection)
                    {
                        // Every series also gets the new precision and notation, so per-series
                        // labels match the axis.
                        ps.Precision = _Precision;
                        ps.FormatScientific = FormatScientific;

                        if (string.IsNullOrEmpty(fmt) && (ps._rvChannel != null && newPrecision == RealtimeValue.PRECISION_TYPE.Num_Digits_Max))
                        {
                            fmt = ps._rvChannel.NumericFormat;
                        }
                    }
                }

                // Replaces any format taken from a channel, so a channel format is used only with
                // Num_Digits_Max.
                if (newPrecision != RealtimeValue.PRECISION_TYPE.Num_Digits_Max) fmt = (FormatScientific ? "E" : "F") + ((int)newPrecision).ToString();

                axisChartY.LabelsNumberFormat = !string.IsNullOrEmpty(fmt) ? fmt : (FormatScientific ? "E2" : "F2");
            }

            [ConsoleBrowsableObjects()]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_SERIES"), DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_AXIS_SERIES_DESC")]
            public ObservableCollection<PanelSeries> Series { get { return _seriesCollection; } }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_YAXIS_FIT_INCREMENT"), DescriptionLocalized(typeof(PanelsResources), "CHART_YAXIS_FIT_INCREMENT_DESC")]
            [ConsoleBrowsable(true)]
            public double FitIncrement
            {
                get
                {
                    return _FitIncrement;
                }

                set
                {
                    _FitIncrement = value;

                    // Passing true makes ApplyRange reset both ends from the data, skipping the
                    // hysteresis that would otherwise keep the old range.
                    ApplyRange(true);

                    IsDirty = true;
                }
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_YAXIS_FIT_PADDING"), DescriptionLocalized(typeof(PanelsResources), "CHART_YAXIS_FIT_PADDING_DESC")]
            [ConsoleBrowsable(true)]
            public double FitPadding
            {
                get
                {
                    return _FitPadding;
                }

                set
                {
                    _FitPadding = value;

                    ApplyRange();

                    IsDirty = true;
                }
            }

            /// <summary>
            /// Scientific notation is used only on a logarithmic scale.
            /// </summary>
            private bool FormatScientific => ScaleTypeEx.Logarithmic == _ScaleType;

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_SCALE_TYPE"), DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_SCALE_TYPE_DESC")]
            [ConsoleBrowsable(true), AutomationEnabled()]
            public ScaleTypeEx ScaleType
            {
                get
                {
                    return _ScaleType;
                }

                set
                {
                    // Relies on ScaleTypeEx having the same integer values as the chart's
                    // AxisScaleType (0 linear, 1 logarithmic).
                    _axisBase.ScaleType = (AxisScaleType)value;
                    // The backing field must be set before ApplyPrecision, because
                    // FormatScientific reads it.
                    _ScaleType = value;

                    // Assure that precision respects the 'FormatScientific' property...
                    ApplyPrecision(_Precision);

                    // Log scaling can't handle zero or negative values.
                    // AutoRange calculates the range of the y axis to fit the data.
                    if (_ScaleType == ScaleTypeEx.Logarithmic)
                    {
                        ApplyRange();
                    }

                    IsDirty = true;
                }
            }

            [ConsoleBrowsable(true), AutomationEnabled(), Editor(typeof(UnitsEditor), typeof(System.Drawing.Design.UITypeEditor)), DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_USER_UNITS"), DescriptionLocalized(typeof(PanelsResources), "CHANNEL_USER_UNITS_DESC"), TextEditSuppressed()]
            public string UserUnits
            {
                get { return _UserUnits; }

                set
                {
                    _UserUnits = value;
                    // Unlike the other pushed settings, a change here also marks the axis dirty.
                    foreach (var ps in _seriesCollection)
                    {
                        ps.UserUnits = value;
                    }
                    IsDirty = true;
                }
            }

            /// <summary>
            /// Sets the Y range from the range option. CHANNEL uses the union of the series channel
            /// ranges, FIXED uses the stored minimum and maximum, and any other option fits the
            /// range to the live data.
            /// </summary>
            public override void ApplyRange(bool bFitIncrementChanged = false)
            {
                // CHANNEL with an empty or null series list leaves the axis range unchanged.
                if (AXIS_RANGE_OPTIONS.CHANNEL == _RangeOptions)
                {
                    if (_seriesCollection != null && 0 < _seriesCollection.Count)
                    {
                        // Starts from the int extremes and takes the union of every series'
                        // channel range: [0, 10] and [-5, 5] give [-5, 10].
                        double min = Int32.MaxValue;
                        double max = Int32.MinValue;
                        foreach (var ps in _seriesCollection)
                        {
                            min = Math.Min(min, ps.RangeMin);
                            max = Math.Max(max, ps.RangeMax);
                        }

                        //NOTE (enhancement): Seems a poor way to ensure, but can prevent exception...
                        if (min == max)
                        {
                            // A single-point range, for example every series reporting 0 to 0,
                            // falls back to the stored minimum and maximum.
                            min = MinimumValue;
                            max = MaximumValue;
                        }
                        axisChartY.SetRange(min, max);

                        if (AXIS_MAJOR_TICK_TYPE.COUNT == MajorTickType)
                        {
                            // The current division count is clamped into 1..100.
                            axisChartY.MajorDivCount = SysLimits.Enforce(axisChartY.MajorDivCount, 1, 100);    // Default (4) will cause too few gridlines
                        }
                    }
                }
                else if (AXIS_RANGE_OPTIONS.FIXED == _RangeOptions)
                {
                    axisChartY.SetRange(MinimumValue, MaximumValue);

                    if (AXIS_MAJOR_TICK_TYPE.SPACING == MajorTickType)
                    {
                        // NOTE: Seems like a reasonable course of action...
                        axisChartY.MajorDiv = MajorTickSpacing;
                        axisChartY.MajorDivCount = SysLimits.Enforce(axisChartY.MajorDivCount, 1, 100);    // Default (4) will cause too few gridlines
                    }
                }
                else
                {
                    if (AppInfo.DesignMode)
                    {
                        // In the designer there is no live data, so a fixed 0..1 range is shown.
                        axisChartY.SetRange(0, 1);
                        return;
                    }

                    bool haveSeries = (_seriesCollection != null && 0 < _seriesCollection.Count);
                    if (haveSeries)
                    {
                        haveSeries = false;
                        foreach (var ps in _seriesCollection)
                        {
                            // Auto fitting needs at least one series with a channel and more than
                            // two points; otherwise the empty-data range below is used.
                            if (ps._rvChannel != null && ps.Series.PointCount > 2)
                            {
                                haveSeries = true;
                                break;
                            }
                        }
                    }

                    if (haveSeries)
                    {
                        double min = MinimumValue;
                        double max = MaximumValue;

                        // Only a linear axis reads the data extremes. A log axis keeps the stored
                        // minimum and maximum as its starting values.
                        if (ScaleType == ScaleTypeEx.Linear)
                        {
                            axisChartY.GetSeriesMinMax(ref min, ref max);
                        }

                        // Hysteresis on the lower edge. The minimum moves only when the data
                        // touches or passes it, or rises more than FitIncrement above it. With
                        // FitIncrement 2 and Minimum 0: data min 1 leaves it unchanged, data min 3
                        // sets it to 1, and data min -1 sets it to -3.
                        if (bFitIncrementChanged || min <= axisChartY.Minimum || min > axisChartY.Minimum + _FitIncrement)
                        {
                            axisChartY.Minimum = min - _FitIncrement;
                        }

                        // Mirror rule for the upper edge: the maximum moves only when the data
                        // reaches it or falls more than FitIncrement below it, and then becomes
                        // max + FitIncrement.
                        if (bFitIncrementChanged || max >= axisChartY.Maximum || max < axisChartY.Maximum - _FitIncrement)
                        {
                            axisChartY.Maximum = max + _FitIncrement;
                        }
                    }
                    else
                    {
                        // LEGACY: Was in 'InitializeComponent' where Chart.YAxesFitIncrement = 2...
                        axisChartY.Minimum = -_FitIncrement;
                        // With no usable data the axis is centred on zero: a FitIncrement of 2
                        // gives -2..2.
                        axisChartY.Maximum = _FitIncrement;
                    }

                    if (haveSeries)
                    {
                        int priorTickCount = axisChartY.MajorDivCount;
                        // Fit pads the chosen range by _FitPadding and reports through
                        // autoIntervalChanged whether the automatic tick interval moved.
                        axisChartY.Fit(_FitPadding, out bool autoIntervalChanged, false, false);

                        if (AXIS_MAJOR_TICK_TYPE.COUNT == MajorTickType)
                        {
                            // Division counts are recomputed only when Fit changed the interval or
                            // the division count differs from before the fit.
                            if (autoIntervalChanged || priorTickCount != _axisBase.MajorDivCount)
                            {
                                double min1 = _axisBase.Minimum;
                                double max1 = _axisBase.Maximum;

                                min1 = Math.Max(min1, -Limits.MAX_CHART_RANGE_ABS);
                                max1 = Math.Min(max1, Limits.MAX_CHART_RANGE_ABS);

                                // For example, a range of -3..12 with spacing 4 gives ceil(3.75) =
                                // 4, and 0..10 with spacing 4 gives ceil(2.5) = 3.
                                int divCount = (int)Math.Ceiling((_axisBase.Maximum - _axisBase.Minimum) / MajorTickSpacing);
                                divCount += divCount % 2;                                                   // Ensure an even count
                                divCount = SysLimits.Enforce(divCount, 1, 100);                             // Default (4) will cause too few gridlines
                                // The count only ever grows here. A smaller computed count leaves
                                // the existing divisions in place.
                                if (divCount > axisChartY.MajorDivCount)
                                {
                                    axisChartY.MajorDivCount = divCount;
                                }
                            }
                        }
                    }
                }
            }

            internal override string FormatValueLabel(double value)
            {
                // At maximum precision, labels are formatted by the first series, which can apply
                // its channel formatting. Otherwise the axis format string is used directly:
                // 3.14159 with "F2" gives "3.14".
                return (_seriesCollection != null && 0 < _seriesCollection.Count && RealtimeValue.PRECISION_TYPE.Num_Digits_Max == _Precision) ?
                    _seriesCollection[0].FormatValueLabel(value, axisChartY.LabelsNumberFormat) : value.ToString(axisChartY.LabelsNumberFormat);
            }

            /// <summary>
            /// Loads or saves the axis with its series and fit settings. On read, each Series
            /// element becomes a new PanelSeries appended to the collection. The series is wired to
            /// this axis and added before its own properties are read, so collection listeners see
            /// it while its settings are still defaults. On write, all series go under one
            /// SeriesCollection element, which comes before the fit and units elements.
            /// </summary>
            public override void ReadWrite(bool Read, XmlNode nodeAxis)
            {
                base.ReadWrite(Read, nodeAxis);
                Console.Shared.Xml.ReadWritePropertyElement(Read, nodeAxis, this, "APID", "");

                if (Read)
                {
                    foreach (XmlNode node in nodeAxis.SelectNodes("SeriesCollection/Series"))
                    {
                        PanelSeries ps = new PanelSeries();
                        ps.ConsolePanel = _cp;
                        ps.AutomationParent = this;

                        // The property-change handler is attached here; OnChannelChangedX detaches
                        // and reattaches it around rebuilds.
                        ps.SeriesPropChangedEvent += series_SeriesPropChangedEvent;
                        _seriesCollection.Add(ps);

                        ps.ReadWrite(Read, node);
                    }
                }
                else    // Write
                {
                    XmlNode nodeSeries = nodeAxis.OwnerDocument.CreateElement("SeriesCollection");
                    foreach (PanelSeries ps in _seriesCollection)
                    {
                        XmlNode node = nodeAxis.OwnerDocument.CreateElement("Series");
                        ps.ReadWrite(Read, node);
                        nodeSeries.AppendChild(node);
                    }
                    nodeAxis.AppendChild(nodeSeries);
                }

                Console.Shared.Xml.ReadWritePropertyElement(Read, nodeAxis, this, "FitIncrement", _FitIncrement);
                Console.Shared.Xml.ReadWritePropertyElement(Read, nodeAxis, this, "FitPadding", _FitPadding);
                Console.Shared.Xml.ReadWritePropertyElement(Read, nodeAxis, this, "UserUnits", _UserUnits);
                Console.Shared.Xml.ReadWritePropertyElement(Read, nodeAxis, this, "ScaleType", _ScaleType);


                // Cleared after both loading and saving, since the axis then matches its XML.
                IsDirty = false;
            }

            /// <summary>
            /// Passes a single sample to each series, in collection order.
            /// </summary>
            public void OnUpdateData(PanelSamplePoint x)
            {
                if (_seriesCollection == null) return;

                foreach (var ps in _seriesCollection)
                {
                    ps.OnUpdateData(x);
                }
            }

            /// <summary>
            /// Buffered form: the X value, time stamp and the two circular buffer pointers are
            /// handed unchanged to each series, which reads nPoints entries.
            /// </summary>
            public void OnUpdateData(double x, uint ulTimeSecs, uint ulUTimeNSecs, int nPoints, IntPtr CircBufferPtrX, IntPtr CircBufferPtrY)
            {
                if (_seriesCollection == null) return;

                foreach (var ps in _seriesCollection)
                {
                    ps.OnUpdateDataBuffered(x, ulTimeSecs, ulUTimeNSecs, nPoints, CircBufferPtrX, CircBufferPtrY);
                }
            }

            /// <summary>
            /// Redraw request passed to each series with the shared X values and skip count.
            /// </summary>
            public void UpdateChart(PanelSamplePoint[] xVals, int nSkip)
            {
                if (_seriesCollection == null) return;

                foreach (var ps in _seriesCollection)
                {
                    ps.UpdateChart(xVals, nSkip);
                }
            }

            List<string> UnitsEditor.IUnitsProvider.GetUnitsEditorList()
            {
                List<string> strUnits = new List<string>();

                string unitsType = null;
                // The unit list comes from the first series' channel only. With no series, no
                // channel or no unit type, an empty list is returned.
                var rv = _seriesCollection.FirstOrDefault()?._rvChannel;
                if (rv != null) unitsType = ConsoleNativeUtil.GetUnitType(rv.Units);
                if (!string.IsNullOrEmpty(unitsType)) strUnits.AddRange(ConsoleNativeUtil.GetUnits(unitsType));

                return strUnits;
            }

            internal override int CircuitIndex
            {
                get
                {
                    return base.CircuitIndex;
                }

                // The new circuit index is passed on to every series, and CreateSeries also copies
                // it to each new series.
                set
                {
                    base.CircuitIndex = value;

                    if (_seriesCollection != null)
                    {
                        foreach (var ps in _seriesCollection)
                        {
                            ps.CircuitIndex = value;
                        }
                    }
                }
            }

            PopupMenu IPropertyManagerSupport.ContextMenuActions
            {
                get
                {
                    // The shared Y-axis menu is refreshed before it is returned, since the same
                    // menu object serves every Y axis.
                    OwnerPanel.UpdatePopupMenu(OwnerPanel.popupMenuPM_YAxis);
                    return OwnerPanel.popupMenuPM_YAxis;
                }
            }
        }

        /// <summary>
        /// Undo record for adding or removing one series from an axis, keeping the series object
        /// and its position so either direction can be replayed.
        /// </summary>
        private class UndoSeriesAddRemove : IUndoItem
        {
            private ChartPanel _panel;

            private PanelAxisY _axis;
            private PanelSeries _series;
            private int _idxSeries;
            private bool _bRemove;

            public UndoSeriesAddRemove(ChartPanel panel, PanelAxisY axis, PanelSeries series, int idxSeries, bool bRemove)
            {
                _panel = panel;

                _axis = axis;
                _series = series;
                _idxSeries = idxSeries;
                _bRemove = bRemove;
            }

            public bool UndoRedo(bool Undo)
            {
                lock (_panel.lockChart)
                {
                    // True when undoing a removal or redoing an add, which both mean putting the
                    // series back; the other two cases take it out.
                    if (Undo && _bRemove || !Undo && !_bRemove)
                    {
                        _panel.SuspendLayout();
                        // Index is set before the insert because CreateSeries reads it to insert
                        // the chart series at this position instead of appending it.
                        _series.Index = _idxSeries;
                        _axis.Series.Insert(_idxSeries, _series);
                        _panel.ResumeLayout();
                    }
                    else
                    {
                        _axis.Series.Remove(_series);
                    }
                }

                // Always reports success.
                return true;
            }
        }

        /// <summary>
        /// Undo record for adding or removing a whole Y axis at a stored position, following the
        /// same rule as the series record.
        /// </summary>
        private class UndoAxisAddRemove : IUndoItem
        {
            private ChartPanel _panel;

            private PanelAxisY _axis;
            private int _idxAxis;
            private bool _bRemove;

            public UndoAxisAddRemove(ChartPanel panel, PanelAxisY axis, int idxAxis, bool bRemove)
            {
                _panel = panel;

                _axis = axis;
                _idxAxis = idxAxis;
                _bRemove = bRemove;
            }

            public bool UndoRedo(bool Undo)
            {
                lock (_panel.lockChart)
                {
                    // Same four-way choice as the series record: undoing a removal or redoing an
                    // add reinserts the axis at its old index; the other two cases remove it.
                    if (Undo && _bRemove || !Undo && !_bRemove)
                    {
                        _panel.SuspendLayout();
                        _panel.AxesY.Insert(_idxAxis, _axis);
                        _panel.ResumeLayout();
                    }
                    else
                    {
                        _panel.AxesY.Remove(_axis);
                    }
                }

                return true;
            }
        }
    }
}
