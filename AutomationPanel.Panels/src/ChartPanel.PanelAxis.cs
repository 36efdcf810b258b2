/*
 * Wraps a chart-library axis, plus an optional stationary twin axis, so that panel settings such
 * as grid visibility, colour, range, precision and title are stored in backing fields and copied
 * onto whichever axes are attached. Each setter stores its value first, pushes it to the chart
 * only when _axisBase is set, and marks IsDirty. Attach replays most settings onto a newly
 * attached axis by assigning each property to itself. ReadWrite moves the same settings to and
 * from child XML elements. PanelAxisX adds channel and stopwatch data binding, keeps the
 * stationary axis moving with the main X axis, and converts seconds-plus-nanoseconds timestamps
 * into axis values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Console.Shared;
using static Console.Shared.RDB;
using Arction.WinForms.Charting;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.MarkerTools;
using System.Drawing.Design;

namespace Console
{
    public partial class ChartPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport, IPropertyManagerSupport
    {
        #region PANEL AXIS CLASS
        public abstract partial class PanelAxis : IXmlNodeSerialize, INotifyPropertyChanged
        {
            /// <summary>
            /// How an axis range is chosen. In PanelAxisX.ApplyRange, FIXED uses
            /// MinimumValue/MaximumValue and CHANNEL uses the channel's MIN/MAX display values. FIT
            /// leaves the range alone there. Display text comes from localized resources through
            /// EnumDescriptionConverter.
            /// </summary>
            [TypeConverterAttribute(typeof(EnumDescriptionConverter))]
            public enum AXIS_RANGE_OPTIONS
            {
                [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_OPTION_FIXED")]
                FIXED,
                [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_OPTION_CHANNEL")]
                CHANNEL,
                [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_OPTION_FIT")]
                FIT,
            }
            /// <summary>
            /// Read and written through the MajorTickType element in ReadWrite.
            /// </summary>
            [TypeConverterAttribute(typeof(EnumDescriptionConverter))]
            public enum AXIS_MAJOR_TICK_TYPE
            {
                [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_MAJOR_TICK_TYPE_SPACING")]
                SPACING,
                [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_MAJOR_TICK_TYPE_COUNT")]
                COUNT
            }
            #region Properties
            #region Axis Properties and Panel Logic
            #region Tick and Grid Properties
            /// <summary>
            /// A value set before Attach is only stored; Attach assigns the property to itself, so
            /// it then reaches the chart. IsDirty is set even when the value is unchanged.
            /// </summary>
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_GRID_VISIBLE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_GRID_VISIBLE_DESC")]
            [ConsoleBrowsableAttribute(true, false)]
            [AutomationEnabled]
            public bool GridVisible
            {
                get => _GridVisible;
                set
                {
                    _GridVisible = value;
                    if (_axisBase != null)
                    {
                        ApplyGridVisible();
                    }
                    IsDirty = true;
                }
            }
            /// <summary>
            /// Exactly one axis can show the minor grid. The base axis shows it when not Stationary
            /// and the stationary axis shows it when Stationary; for example, enabled and
            /// Stationary gives base false and stationary true. _axisBase is dereferenced without a
            /// check, so callers must ensure it is attached.
            /// </summary>
            protected void ApplyMinorGridVisible()
            {
                _axisBase.MinorGrid.Visible = (_MinorGridVisible && (!Stationary));
                if (_axisStationary != null)
                {
                    _axisStationary.MinorGrid.Visible = (_MinorGridVisible && Stationary);
                }
            }
            /// <summary>
            /// Unlike GridVisible, Attach does not reassign this property. It reaches the chart
            /// through this setter or through ApplyMinorGridVisible calls such as the one in
            /// PanelAxisX.ApplyStationary.
            /// </summary>
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_MINOR_GRID_VISIBLE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_MINOR_GRID_VISIBLE_DESC")]
            [ConsoleBrowsableAttribute(true, false)]
            [AutomationEnabled]
            public bool MinorGridVisible
            {
                get => _MinorGridVisible;
                set
                {
                    _MinorGridVisible = value;
                    if (_axisBase != null)
                    {
                        ApplyMinorGridVisible();
                    }
                    IsDirty = true;
                }
            }
            #endregion
            #region Style Properties
            /// <summary>
            /// One colour drives the axis line, both grids, the labels and both tick styles, on the
            /// base axis and, if present, the stationary axis. PanelAxisX overrides this to colour
            /// the title too.
            /// </summary>
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_COLOR")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_COLOR_DESC")]
            [ConsoleBrowsableAttribute(true, false)]
            [AutomationEnabled]
            public virtual Color Color
            {
                get => _Color;
                set
                {
                    _Color = value;
                    if (_axisBase != null)
                    {
                        _axisBase.AxisColor = _Color;
                        _axisBase.MajorGrid.Color = _Color;
                        _axisBase.MinorGrid.Color = _Color;
                        _axisBase.LabelsColor = _Color;
                        _axisBase.MinorDivTickStyle.Color = _Color;
                        _axisBase.MajorDivTickStyle.Color = _Color;
                        if (_axisStationary != null)
                        {
                            _axisStationary.AxisColor = _Color;
                            _axisStationary.MajorGrid.Color = _Color;
                            _axisStationary.MinorGrid.Color = _Color;
                            _axisStationary.LabelsColor = _Color;
                            _axisStationary.MinorDivTickStyle.Color = _Color;
                            _axisStationary.MajorDivTickStyle.Color = _Color;
                        }
                    }
                    IsDirty = true;
                }
            }
            #endregion
            #region Range Properties
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_MINIMUM_VALUE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_MINIMUM_VALUE")]
            [ConsoleBrowsableAttribute(true, false)]
            [AutomationEnabled]
            public double MinimumValue
            {
                set
                {
                    // The input is bounded to ±1e20 before any comparison. Only a value equal to
                    // the current maximum is rejected, which prevents a zero-width range.
                    double val = SysLimits.Enforce(value, -1e20, 1e20);
                    if (MaximumValue == val)
                    {
                        // invalid new value.
                        return;
                    }
                    _MinimumValue = val;
                    // update range?
                    if ((_axisBase != null))
                    {
                        // make sure order of range is retained. otherwise Axis.Minimum will throw exception
                        if (_axisBase.Maximum > _MinimumValue)
                        {
                            // Example: the chart shows 0..10 while the stored maximum is 100.
                            // Setting the minimum to 5 applies here because 10 > 5, and the block
                            // below then raises the chart maximum to 100, giving 5..100.
                            _axisBase.Minimum = _MinimumValue;
                            if (_axisStationary != null)
                            {
                                _axisStationary.Minimum = _MinimumValue;
                            }
                        }
                        // then restore the other value if it differs
                        if (_axisBase.Maximum != MaximumValue)
                        {
                            _axisBase.Maximum = MaximumValue;
                            if (_axisStationary != null)
                            {
                                _axisStationary.Maximum = _MaximumValue;
                            }
                        }
                    }
                    // Set after the early return, so a rejected value does not mark the axis
                    // dirty.
                    IsDirty = true;
                }
                get => _MinimumValue;
            }

            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_MAXIMUM_VALUE")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_MAXIMUM_VALUE_DESC")]
            [ConsoleBrowsableAttribute(true, false)]
            [AutomationEnabled]
            public double MaximumValue
            {
                set
                {
                    // Mirrors MinimumValue: the value is bounded to ±1e20, and a value equal to
                    // the stored minimum is dropped.
                    double val = SysLimits.Enforce(value, -1e20, 1e20);

                    if (MinimumValue == val)
                    {
                        // invalid new value.
                        return;
                    }

                    _MaximumValue = val;

                    // update range?
                    if ((_axisBase != null))
                    {
                        // make sure order of range is retained. otherwise Axis.Minimum will throw exception
                        if (_axisBase.Minimum < _MaximumValue)
                        {
                            // Example: the chart shows 0..10 while the stored minimum is -5.
                            // Setting the maximum to 20 applies because 0 < 20, and the block
                            // below then lowers the chart minimum to -5, giving -5..20.
                            _axisBase.Maximum = _MaximumValue;
                            if (_axisStationary != null)
                            {
                                _axisStationary.Maximum = _MaximumValue;
                            }
                        }
                        // then restore the other value if it differs
                        if (_axisBase.Minimum != MinimumValue)
                        {
                            _axisBase.Minimum = MinimumValue;
                            if (_axisStationary != null)
                            {
                                _axisStationary.Minimum = _MinimumValue;
                            }
                        }
                    }
                    IsDirty = true;
                }
                get => _MaximumValue;
            }
            /// <summary>
            /// When attached, RangeOptionsChanged is raised in both modes. Only design mode
            /// immediately makes the panel update data, restore and reapply the range, so the
            /// designer shows the effect at once.
            /// </summary>
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_OPTION")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_OPTION_DESC")]
            [ConsoleBrowsableAttribute(true, false)]
            [AutomationEnabled]
            public AXIS_RANGE_OPTIONS RangeOptions
            {
                set
                {
                    _RangeOptions = value;

                    if (_axisBase != null)
                    {
                        if (AppInfo.DesignMode)
                        {
                            // The flag is set before OnUpdateData and OnRestore run, so those
                            // calls already see the change.
                            RangeOptionsChanged = true;
                            ChartPanel cp = _cp as ChartPanel;
                            if (cp != null)
                            {
                                cp.OnUpdateData();
                                cp.OnRestore();
                            }
                        }
                        else
                        {
                            RangeOptionsChanged = true;
                        }
                    }
                    if (AppInfo.DesignMode)
                    {
                        // Runs in design mode whether or not an axis is attached.
                        ApplyRange();
                    }
                    IsDirty = true;
                }
                get => _RangeOptions;
            }
            #endregion
            #region Precision
            /// <summary>
            /// The value is stored by the virtual ApplyPrecision, not by this setter, so an
            /// override must store _Precision for the getter to return it; PanelAxisX does.
            /// </summary>
            [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_PRECISION")]
            [ConsoleBrowsableAttribute(true, false)]
            [AutomationEnabled]
            public RealtimeValue.PRECISION_TYPE Precision
            {
                set
                {
                    ApplyPrecision(value);
                    IsDirty = true;
                }
                get => _Precision;
            }
            #endregion
            #endregion
            #endregion
            #region Methods
            /// <summary>
            /// Passing null clears _axisBase and returns, so later setters stop touching the chart.
            /// Tag lets code holding the chart axis find this wrapper again. Every self-assignment
            /// below goes through its setter, so IsDirty ends up true after attaching.
            /// </summary>
            internal virtual void Attach(AxisXYBase axis)
            {
                _axisBase = axis;
                if (_axisBase == null)
                {
                    return;
                }
                _axisBase.Tag = this;
                MajorTickSpacing = MajorTickSpacing;
                MinorTickCount = MinorTickCount;
                GridVisible = GridVisible;
                Color = Color;
                Precision = Precision;
                // Written directly, bypassing the setters' ordering checks; the maximum goes
                // first, then the minimum.
                _axisBase.Maximum = MaximumValue;
                _axisBase.Minimum = MinimumValue;
                // Reassigned after the limits so that ApplyRange, in design mode, works on the
                // restored minimum and maximum.
                RangeOptions = RangeOptions;
                TitleText = TitleText;
                // From here on, every value label the chart draws is produced by FormatValueLabel
                // through the handler below.
                _axisBase.FormatValueLabel += _axisBase_FormatValueLabel;
            }
            string _axisBase_FormatValueLabel(object sender, FormatValueLabelEventArgs e)
            {
                return FormatValueLabel(e.Value);
            }
            /// <summary>
            /// Used by PanelAxisX when channel names are resolved through BcTS.GetBcTSChannelName.
            /// </summary>
            internal virtual int CircuitIndex { get; set; }
            #endregion
            #region File Access Members
            //###########################################################
            //##                                                       ##
            //##              PUBLIC SERIALIZATION MEMBERS             ##
            //##                                                       ##
            //###########################################################

            /// <summary>
            /// General  read-write method to allow access to select axis settings and configurations.
            /// </summary>
            public virtual void ReadWrite(bool Read, XmlNode nodeAxis)
            {
                // In read mode, only the elements that are present are applied, each through its
                // property setter so an attached axis updates; missing elements keep their current
                // values. In write mode, one element is appended per setting in the same order.
                // Bad text makes Parse or Enum.Parse throw.
                ColorConverter cc = new ColorConverter();
                // Read/write XML axis data.
                Xml.ReadWritePropertyElement(Read, nodeAxis, this, "MajorTickType", _MajorTickType);
                if (Read)
                {
                    XmlNode node = nodeAxis.SelectSingleNode("Label");
                    if (node != null)
                    {
                        TitleText = node.InnerText;
                    }

                    node = nodeAxis.SelectSingleNode("MajorTickSpacing");
                    if (node != null)
                    {
                        // double.Parse uses the current culture, matching the ToString used when
                        // writing.
                        MajorTickSpacing = double.Parse(node.InnerText);
                    }

                    node = nodeAxis.SelectSingleNode("MinorTickCount");
                    if (node != null)
                    {
                        MinorTickCount = int.Parse(node.InnerText);
                    }

                    node = nodeAxis.SelectSingleNode("GridVisible");
                    if (node != null)
                    {
                        GridVisible = bool.Parse(node.InnerText);
                    }

                    node = nodeAxis.SelectSingleNode("Color");
                    if (node != null)
                    {
                        // The invariant colour string written by ConvertToInvariantString is
                        // parsed back here.
                        this.Color = (Color)cc.ConvertFromInvariantString(node.InnerText);
                    }

                    node = nodeAxis.SelectSingleNode("MinimumValue");
                    if (node != null)
                    {
                        // Minimum is read before maximum; each goes through its setter and that
                        // setter's equality check.
                        MinimumValue = double.Parse(node.InnerText);
                    }

                    node = nodeAxis.SelectSingleNode("MaximumValue");
                    if (node != null)
                    {
                        MaximumValue = double.Parse(node.InnerText);
                    }

                    node = nodeAxis.SelectSingleNode("RangeOptions");
                    if (node != null)
                    {
                        // Expects the enum member name that RangeOptions.ToString wrote; an
                        // unknown name throws ArgumentException.
                        RangeOptions = (AXIS_RANGE_OPTIONS)Enum.Parse(typeof(AXIS_RANGE_OPTIONS), node.InnerText);
                    }

                    node = nodeAxis.SelectSingleNode("Precision");
                    if (node != null)
                    {
                        Precision = (RealtimeValue.PRECISION_TYPE)Enum.Parse(typeof(RealtimeValue.PRECISION_TYPE), node.InnerText);
                    }
                }
                else
                {
                    // TitleText is saved under the element name Label, matching the read branch.
                    XmlNode node = nodeAxis.OwnerDocument.CreateElement("Label");
                    node.InnerText = TitleText;
                    nodeAxis.AppendChild(node);

                    node = nodeAxis.OwnerDocument.CreateElement("MajorTickSpacing");
                    node.InnerText = MajorTickSpacing.ToString();
                    nodeAxis.AppendChild(node);

                    node = nodeAxis.OwnerDocument.CreateElement("MinorTickCount");
                    node.InnerText = MinorTickCount.ToString();
                    nodeAxis.AppendChild(node);

                    node = nodeAxis.OwnerDocument.CreateElement("GridVisible");
                    node.InnerText = GridVisible.ToString();
                    nodeAxis.AppendChild(node);

                    node = nodeAxis.OwnerDocument.CreateElement("Color");
                    node.InnerText = cc.ConvertToInvariantString(this.Color);
                    nodeAxis.AppendChild(node);

                    node = nodeAxis.OwnerDocument.CreateElement("MinimumValue");
                    node.InnerText = MinimumValue.ToString();
                    nodeAxis.AppendChild(node);

                    node = nodeAxis.OwnerDocument.CreateElement("MaximumValue");
                    node.InnerText = MaximumValue.ToString();
                    nodeAxis.AppendChild(node);

                    node = nodeAxis.OwnerDocument.CreateElement("RangeOptions");
                    node.InnerText = RangeOptions.ToString();
                    nodeAxis.AppendChild(node);

                    node = nodeAxis.OwnerDocument.CreateElement("Precision");
                    node.InnerText = Precision.ToString();
                    nodeAxis.AppendChild(node);
                }
                // Handled after the branch, by one helper call for both directions, like
                // MajorTickType at the start.
                Xml.ReadWritePropertyElement(Read, nodeAxis, this, "MinorGridVisible", _MinorGridVisible);
                // Cleared last because every setter called while reading set IsDirty to true.
                IsDirty = false;
            }
            #endregion
            #region INotifyPropertyChanged Members
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Only raises the event when someone is subscribed, avoiding a null delegate call.
            /// </summary>
            public virtual void RaisePropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion
        }
        #endregion PANEL AXIS CLASS

        #region PANEL AXIS X CLASS
        public partial class PanelAxisX : PanelAxis, IAutomationSupport
        {
            #region Variables
            /// <summary>
            /// Realtime value for Channel; null means no channel. IsSampleData, ApplyRange and
            /// ApplyPrecision branch on it.
            /// </summary>
            internal RealtimeValue _rvChannel;
            /// <summary>
            /// Bounded to 0..100 by DataInterval. Zero together with no channel makes ApplyRange do
            /// nothing.
            /// </summary>
            private double _dataInterval;
            internal RealtimeValue _rvStopWatch;
            public DateTime FirstSampleTime;
            /// <summary>
            /// Number of leading queued stopwatch samples before and including the last detected
            /// reset, set by UpdateSkipCount.
            /// </summary>
            private int _StopwatchSkipCount = 0;
            private bool _StopwatchClear = false;
            private bool _StopwatchReset = false;
            TIME_TYPE _TimeType;
            #endregion
            #region Properties
            private bool _MarkerVisible = false;
            private double _MarkerPosition = 0;
            #region Window Range Properties
            private double _SampleMax = 0;
            private double _ClockTimeOrigin;
            public double TimeOrigin;
            private TIME_FORMAT_TYPE _eTimeFormat;
            #endregion
            /// <summary>
            /// Assigning an AxisX resolves to the AxisX overload of Attach below, which also locks
            /// the title against mouse moves. The RangeChanged subscription is added on each
            /// assignment.
            /// </summary>
            internal Arction.WinForms.Charting.Axes.AxisX axisChartX
            {
                get => (Arction.WinForms.Charting.Axes.AxisX)this._axisBase;
                set
                {
                    Attach(value);
                    _axisBase.RangeChanged += _axisBase_RangeChanged;
                }
            }
            /// <summary>
            /// Moves the stationary axis by the same amounts the main axis is moving, measured from
            /// its current Minimum/Maximum. Example: main 0..10 moving to 2..12 gives offsets
            /// +2/+2, so the stationary axis goes from 100..110 to 102..112.
            /// </summary>
            private void _axisBase_RangeChanged(object sender, RangeChangedEventArgs e)
            {
                // copy range change to other axis
                if (_axisStationary != null)
                {
                    double dOffsetMin = e.NewMin - _axisBase.Minimum;
                    double dOffsetMax = e.NewMax - _axisBase.Maximum;
                    _axisStationary.SetRange(_axisStationary.Minimum + dOffsetMin, _axisStationary.Maximum + dOffsetMax);
                }
            }
            #endregion
            #region Datasource Properties and Setters
            string _ID = "";
            string _channel = "";
            string _StopWatchChannel = "";
            private RealtimeValue.LABEL_FIELD_TYPE _LabelField = RealtimeValue.LABEL_FIELD_TYPE.LABEL;
            private RealtimeValue.UNIT_SYSTEM_TYPE _UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.STANDARD;
            List<PanelSamplePoint> _listResetTimes = new List<PanelSamplePoint>();
            /// <summary>
            /// Starts at double.MaxValue, so while it keeps that value the fallback check in
            /// UpdateSkipCount treats any finite first sample as a reset.
            /// </summary>
            private double _dStopWatchPrev = double.MaxValue;
            /// <summary>
            /// Unix epoch in UTC; GetAxisValue adds timestamp ticks to it.
            /// </summary>
            private DateTime _tEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            private float _MarkerSize = 16f;
            private Color _MarkerColor = System.Drawing.Color.Blue;
            private int _iClockTimeHandle = -1;
            /// <summary>
            /// Base time pattern; ApplyPrecision appends fractional-second digits to it.
            /// </summary>
            private string _sTimeFormat = "HH:mm:ss";
            #region Data Source Properties
            /// <summary>
            /// X axes default to FIT, unlike the range option a base axis would otherwise start
            /// with.
            /// </summary>
            public PanelAxisX()
            {
                _RangeOptions = AXIS_RANGE_OPTIONS.FIT;
            }
            [DisplayNameLocalized(typeof(Resources), "APID")]
            [DescriptionLocalized(typeof(Resources), "APID_DESC")]
            public string APID
            {
                get { return _ID; }
                set
                {
                    // The instance is removed before the ID changes and re-added afterwards, so
                    // AutomatedProperties never holds it during the change.
                    AutomatedProperties.Remove(this);
                    _ID = value;
                    AutomatedProperties.Add(this);
                }
            }
            public IAutomationSupport AutomationParent { get; set; }
            /// <summary>
            /// The automation parent is set before base initialization runs.
            /// </summary>
            public void Init(Console.Shared.IConsolePanel cp, Arction.WinForms.Charting.Axes.AxisX axisX)
            {
                AutomationParent = cp as IAutomationSupport;
                base.Init(cp, axisX);
            }
            #endregion
            #endregion
            #region Styling Properties and Setters
            internal void Attach(Arction.WinForms.Charting.Axes.AxisX axisX)
            {
                base.Attach(axisX);
                this.axisChartX.Title.MoveByMouse = false;
            }
            /// <summary>
            /// The stationary axis is shown only when Stationary, a FIXED range and IsTime all
            /// hold; otherwise the main axis is shown. Exactly one of the two is visible. Both axes
            /// are dereferenced, so _axisStationary must exist. Grid visibility is then reapplied
            /// for the new state.
            /// </summary>
            internal void ApplyStationary()
            {
                // Axis visibility
                bool bShowStationary = (Stationary && RangeOptions == AXIS_RANGE_OPTIONS.FIXED && IsTime);
                _axisBase.Visible = (!bShowStationary);
                _axisStationary.Visible = (bShowStationary);
                ApplyGridVisible();
                ApplyMinorGridVisible();
            }
            [ConsoleBrowsableAttribute(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_STATIONARY")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_STATIONARY_DESC")]
            public override bool Stationary
            {
                get => base.Stationary;
                set
                {
                    base.Stationary = value;
                    // Runs after the base value is stored, so ApplyStationary reads the new state.
                    ApplyStationary();
                    if (AppInfo.DesignMode)
                    {
                        ChartPanel cp = this._cp as ChartPanel;
                        if (cp != null)
                        {
                            cp.OnRestore();
                        }
                    }
                    IsDirty = true;
                }
            }
            [AutomationEnabled]
            [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
            [ConsoleBrowsableAttribute(true, false)]
            public virtual string Channel
            {
                get => _channel;
                set
                {
                    // The raw name is stored. The realtime value is built from the
                    // circuit-specific name returned by BcTS.GetBcTSChannelName using
                    // CircuitIndex.
                    _channel = value;
                    string strChan = BcTS.GetBcTSChannelName(value, CircuitIndex);
                    _rvChannel = RealtimeValue.Create(strChan, -1);
                    if (_rvChannel != null)
                    {
                        // A new realtime value does not inherit the axis label and unit choices,
                        // so they are copied here.
                        _rvChannel.LabelField = LabelField;
                        _rvChannel.UnitSystem = UnitSystem;
                    }
                    if (axisChartX != null)
                    {
                        axisChartX.ScrollMode = string.IsNullOrEmpty(Channel) ? XAxisScrollMode.Stepping : XAxisScrollMode.Stepping;
                    }
                    // Reapplied because ApplyPrecision chooses between channel and sample-data
                    // formatting based on whether _rvChannel is null.
                    this.ApplyPrecision(this.Precision);
                    RaisePropertyChanged("Channel");
                    IsDirty = true;
                }
            }
            internal int StopwatchSkipCount => _StopwatchSkipCount;

            /// <summary>
            /// Only acts when StopwatchClear is set and the queue is non-empty. It walks backwards
            /// from the second-to-last sample and stops at the first sample not below its
            /// successor, which is treated as a reset, and skips everything up to and including it.
            /// Example: 5,6,7,1,2 reaches 7 &gt;= 1 at index 2, so the skip count is 3 and 5,6,7
            /// are skipped. The method only ever sets _StopwatchReset to true.
            /// </summary>
            internal void UpdateSkipCount(Queue<PanelSamplePoint> xStopwatchVals)
            {
                _StopwatchSkipCount = 0;
                int iReadCount = xStopwatchVals.Count;
                if (StopwatchClear && iReadCount > 0)
                {
                    double dNext = xStopwatchVals.Last().dVal;
                    var data = xStopwatchVals.ToArray();
                    for (int i = iReadCount - 2; i >= 0; i--)
                    {
                        PanelSamplePoint psp = data[i];
                        if (psp.dVal >= dNext)
                        {
                            _StopwatchSkipCount = i + 1;
                            _StopwatchReset = true;
                            break;
                        }
                        dNext = psp.dVal;
                    }
                    // did reset occur outside of the dataset?
                    if (!_StopwatchReset)
                    {
                        // If no drop was found inside the queue, a reset between batches is
                        // detected when the first sample's raw value is below the previous
                        // stopwatch value.
                        _StopwatchReset = (xStopwatchVals.First().raw.dVal) < _dStopWatchPrev;
                    }
                }
            }
            [ConsoleBrowsableAttribute(true, false)]
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_DATAINTERVAL")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_DATAINTERVAL_DESC")]
            public virtual double DataInterval
            {
                set
                {
                    // Any value outside 0..100 is bounded into that range before it is stored.
                    _dataInterval = (SysLimits.Enforce(value, 0.0, 100.0));
                    RaisePropertyChanged("DataInterval");
                    IsDirty = true;
                }
                get => _dataInterval;
            }
            internal DateTime EpochTime => _tEpoch;
            [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_STOP_WATCH")]
            [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_STOP_WATCH_DESC")]
            [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
            [ConsoleBrowsableAttribute(true, false)]
            public virtual string StopWatchChannel
            {
                get { return _StopWatchChannel; }
                set
                {
                    string strChan = BcTS.GetBcTSChannelName(value, CircuitIndex);
                    _StopWatchChannel = value;
                    ChartPanel cp = _cp as ChartPanel;
                    // _cp must be a ChartPanel here, because GlobalBufferInstance is read through
                    // cp without a check.
                    _rvStopWatch = RealtimeValue.Create(strChan, cp.GlobalBufferInstance);
                    IsDirty = true;
                }
            }
            /// <summary>
            /// Forwarded to the current channel value. Channel also copies it whenever it builds a
            /// new one.
            /// </summary>
            internal RealtimeValue.LABEL_FIELD_TYPE LabelField
            {
                get { return _LabelField; }
                set
                {
                    _LabelField = value;
                    if (_rvChannel != null)
                    {
                        _rvChannel.LabelField = this.LabelField;
                    }
                }
            }
            internal RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem
            {
                get { return _UnitSystem; }
                set
                {
                    _UnitSystem = value;
                    if (_rvChannel != null)
                    {
                        _rvChannel.UnitSystem = value;
                    }
                }
            }
            [AutomationEnabled]
            public override string TitleText
            {
                get { return base.TitleText; }
                set
                {
                    base.TitleText = value;
                    if (axisChartX != null)
                    {
                        // The stationary axis copies the already translated main title, so both
                        // axes show the same text.
                        axisChartX.Title.Text = Translate.TranslateString(base.TitleText);
                        if (_axisStationary != null)
                        {
                            _axisStationary.Title.Text = axisChartX.Title.Text;
                        }
                    }
                }
            }
            [AutomationEnabled]
            public override Color Color
            {
                get { return base.Color; }
                set
                {
                    // The base setter colours the axis parts; the title is coloured only on the
                    // main X axis.
                    base.Color = value;
                    if (axisChartX != null)
                    {
                        axisChartX.Title.Color = value;
                    }
                }
            }
            /// <summary>
            /// True only for a positive interval with no channel.
            /// </summary>
            public bool IsSampleData => (_dataInterval > 0) && (_rvChannel == null);
            #endregion
            #region Range Properties Setters 
            /// <summary>
            /// With neither a channel nor a data interval there is nothing to fit. CHANNEL sets
            /// only the main axis, from the channel's display MIN/MAX, and does nothing without a
            /// channel. FIXED sets both axes from the stored limits. FIT changes nothing here.
            /// </summary>
            public override void ApplyRange(bool bFitIncrementChanged = false)
            {
                if (_rvChannel == null && _dataInterval == 0)
                {
                    return;
                }
                if ((AXIS_RANGE_OPTIONS.CHANNEL == _RangeOptions))
                {
                    if (_rvChannel != null)
                    {
                        axisChartX.SetRange(_rvChannel.GetDisplayValue(RealtimeValue.RTField.MIN), _rvChannel.GetDisplayValue(RealtimeValue.RTField.MAX));
                        return;
                    }
                }
                else if ((AXIS_RANGE_OPTIONS.FIXED == _RangeOptions))
                {
                    axisChartX.SetRange(MinimumValue, MaximumValue);
                    if (_axisStationary != null)
                    {
                        _axisStationary.SetRange(MinimumValue, MaximumValue);
                    }
                }
            }
            #endregion
            #region Tick and Grid Methods
            /// <summary>
            /// With a channel, precision is handed to the realtime value. Otherwise the enum's
            /// integer value, bounded to 0..7, becomes the number of fractional digits. For
            /// example, 3 gives the time format HH:mm:ss.fff and the number format F3, and 0 gives
            /// HH:mm:ss and F0.
            /// </summary>
            protected override void ApplyPrecision(RealtimeValue.PRECISION_TYPE newPrecision)
            {
                _Precision = newPrecision;
                if (_rvChannel != null)
                {
                    _rvChannel.Precision = newPrecision;
                }
                else  // sample data
                {
                    var intType = (int)newPrecision; // limited to 8 active precision types
                    intType = Math.Max(intType, 0);
                    intType = Math.Min(intType, 7);
                    string strToolTip = _sTimeFormat;
                    if (1 <= intType)
                        strToolTip += ".";
                    for (int i = 0; i < intType; ++i)
                        strToolTip += "f";
                    if (axisChartX != null)
                    {
                        axisChartX.LabelsTimeFormat = strToolTip;
                        axisChartX.LabelsNumberFormat = String.Format("F{0}", intType);
                    }
                }
            }
            #endregion
            /// <summary>
            /// Seconds become 10,000,000 ticks each and nanoseconds become one tick per 100 ns.
            /// Example: 1 s plus 500,000,000 ns gives 15,000,000 ticks, 1.5 s after the epoch. The
            /// UTC result is converted to local time before the chart maps it, and axisChartX must
            /// be attached.
            /// </summary>
            public double GetAxisValue(uint ulTimeSecs, uint ulTimeNSecs)
            {
                long ticks = ((long)ulTimeSecs) * TimeSpan.TicksPerSecond + ((long)ulTimeNSecs / 100);
                long longSum = EpochTime.Ticks + ticks;
                var x = new DateTime(longSum, DateTimeKind.Utc);
                return axisChartX.DateTimeToAxisValue(x.ToLocalTime());
            }
            /// <summary>
            /// The first recorded reset time, or null when none has been recorded.
            /// </summary>
            internal PanelSamplePoint StopwatchStartTime
            {
                get
                {
                    if (0 < _listResetTimes.Count)
                    {
                        return _listResetTimes.First();
                    }
                    return null;
                }
            }
            /// <summary>
            /// When e1 is later than e2 in both seconds and nanoseconds, the result is the seconds
            /// difference plus the nanoseconds difference times 1e-9; for example, 12 s 500 ns
            /// minus 10 s 200 ns gives 2.0000003.
            /// </summary>
            internal double DiffTime(GBMBufferElement e1, GBMBufferElement e2)
            {
                ulong diff1 = (e1.ulTimeSecs > e2.ulTimeSecs) ?
                    e1.ulTimeSecs - e2.ulTimeSecs : (ulong.MaxValue * (e2.ulTimeSecs - e1.ulTimeSecs));
                long diff2 = (long)((e1.ulTimeNSecs > e2.ulTimeNSecs) ?
                    e1.ulTimeNSecs - e2.ulTimeNSecs : (ulong.MaxValue * (e2.ulTimeNSecs - e1.ulTimeNSecs)));
                return (long)diff1 + 1E-9 * diff2;
            }
            /// <summary>
            /// Compares the raw buffer elements behind two sample points.
            /// </summary>
            private double DiffTime(PanelSamplePoint psp1, PanelSamplePoint psp2)
            {
                return DiffTime(psp1.raw, psp2.raw);
            }
        }
        #endregion
    }
}
