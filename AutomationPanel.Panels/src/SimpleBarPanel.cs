/*
 * Shows one or more realtime channel values as segmented bar gauges, each drawn as NUM_BLOCKS
 * rectangles in a LightningChart XY view whose hidden axes both run from 0 to 1000. Setting
 * Channel or CircuitIndex rebuilds the ChannelInfo list, and then InitUI rebuilds every polygon
 * and value annotation. OnUpdateData refreshes each channel's value under a lock on _Channels, and
 * works out the highest block the value reaches and whether the limit colours must be
 * reclassified. OnUpdateUI then repaints only the blocks between the last drawn block and the new
 * one, and writes the value text. Polygons are stored channel-major, so the polygon for channel c,
 * block b is at c * NUM_BLOCKS + b, and every repaint method relies on this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Console.Panels;
using Console.Shared;
using System.Xml;
using Arction.WinForms.Charting;
using System.ComponentModel;
using System.Drawing;
using Arction.WinForms.Charting.Views.ViewXY;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.SeriesXY;
using Arction.WinForms.Charting.Annotations;
using System.Drawing.Design;

namespace Console
{
        [ConsolePanel()]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_BAR")]
        public partial class SimpleBarPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport
        {
            /// <summary>
            /// Holds the state for one bar: its realtime value, a colour class per block, the block
            /// the data step computed (Block) and the block the UI last painted (LastBlock), plus
            /// cached limits used to notice when the classes are stale.
            /// </summary>
            class ChannelInfo
            {
                public RealtimeValue rtv;
                public ColorType[] ColorTypes;
                /// <summary>
                /// -1 means the value is at or below the scale low, so no block is lit; otherwise
                /// it is 0 to NUM_BLOCKS - 1.
                /// </summary>
                public int Block = -1;
                /// <summary>
                /// Block last painted by UpdateUI; InitUI resets it to -1 because the polygons it
                /// creates all start unlit.
                /// </summary>
                public int LastBlock = -1;
                public bool LastLimitsActive;
                /// <summary>
                /// Set by OnUpdateData when the limits are reclassified, and cleared by UpdateUI
                /// once the whole channel has been repainted.
                /// </summary>
                public bool ColorsChanged;
                /// <summary>
                /// Large starting values that any real limit will differ from; they are replaced by
                /// InitColors whenever the limits are active.
                /// </summary>
                private float LastLowLimit = 1e+30f;
                private float LastLowWarning = 1e+30f;
                private float LastHighWarning = 1e+30f;
                private float LastHighLimit = 1e+30f;
                private float LastLow = 1e+30f;
                private float LastHigh = 1e+30f;
                private SimpleBarPanel _bar;
                public ChannelInfo(SimpleBarPanel bar)
                {
                    _bar = bar;
                    
                }
                public void Init(string Name)
                {
                    // The first data refresh happens before InitColors, so LimitsActive and the
                    // limit fields hold current values when the blocks are classified.
                    rtv = RealtimeValue.Create(Name);
                    rtv.OnUpdateData();
                    InitColors();
                }
                /// <summary>
                /// With RTDB scaling the bar spans the channel's own LOW_LIMIT to HIGH_LIMIT
                /// fields; any other scaling uses the panel's ScaleMin and ScaleMax.
                /// </summary>
                private void GetLowHigh(ref float dLow, ref float dHigh)
                {
                    if (_bar.Scaling == SCALING_TYPE.RTDB)
                    {
                        rtv.GetFieldValue(RealtimeValue.RTField.LOW_LIMIT, ref dLow,false);
                        rtv.GetFieldValue(RealtimeValue.RTField.HIGH_LIMIT, ref dHigh,false);
                    }
                    else
                    {
                        dLow = _bar.ScaleMin;
                        dHigh = _bar.ScaleMax;
                    }
                }
                /// <summary>
                /// Classifies each block by the value at its lower edge. Example: Low 0, High 100,
                /// 20 blocks, so the edges are 0, 5, 10, and so on. With low limit 10, low warning
                /// 20, high warning 80 and high limit 90, blocks 0-2 are LIMIT, 3-4 WARNING, 5-15
                /// INRANGE, 16-17 WARNING and 18-19 LIMIT.
                /// </summary>
                public void InitColors()
                {
                    if (rtv.LimitsActive)
                    {
                        // The array is only allocated while limits are active, and GetBlockColor
                        // checks LimitsActive before it reads it.
                        if (ColorTypes == null)
                        {
                            ColorTypes = new ColorType[NUM_BLOCKS];
                        }

                        float Low = 0F, High = 0F;
                        GetLowHigh(ref Low, ref High);
                        rtv.GetFieldValue(RealtimeValue.RTField.LOW_LIMIT, ref LastLowLimit,false);
                        rtv.GetFieldValue(RealtimeValue.RTField.LOW_WARN, ref LastLowWarning,false);
                        rtv.GetFieldValue(RealtimeValue.RTField.HIGH_WARN, ref LastHighWarning,false);
                        rtv.GetFieldValue(RealtimeValue.RTField.HIGH_LIMIT, ref LastHighLimit,false);

                        for (int i = 0; i < NUM_BLOCKS; i ++)
                        {
                            float Value = ((High - Low) * i / NUM_BLOCKS) + Low;
                            // Comparisons are inclusive, so an edge that lands exactly on a limit
                            // or warning value takes the stronger class; the limit test runs
                            // before the warning test.
                            if (Value <= LastLowLimit || Value >= LastHighLimit )
                            {
                                ColorTypes[i] = ColorType.LIMIT;
                            }
                            else if (Value <= LastLowWarning || Value >= LastHighWarning )
                            {
                                ColorTypes[i] = ColorType.WARNING;
                            }
                            else
                            {
                                ColorTypes[i] = ColorType.INRANGE;
                            }
                        }
                        // The range is cached so OnUpdateData can tell when a scale change needs a
                        // reclassification.
                        LastLow = Low;
                        LastHigh = High;
                    }
                    // This is recorded even when limits are off, so that a later switch to on is
                    // seen as a change.
                    LastLimitsActive = rtv.LimitsActive;
                }
                /// <summary>
                /// Refreshes the value, reclassifies the blocks if any limit, the range or the
                /// limits-active flag changed, and then maps the display value to a block. Example:
                /// range 0-100 with value 37 gives 37*20/100 = 7.4, so Block 7; a value of 4 gives
                /// block 0; a value of 0 gives -1; 100 or above gives 19.
                /// </summary>
                public void OnUpdateData()
                {
                    rtv.OnUpdateData();
                    float Low = 0F, High = 0F;
                    GetLowHigh(ref Low, ref High);
                    bool LimitsChanged = false;
                    if (LastLimitsActive)
                    {
                        // One scratch variable serves all four reads, and each comparison happens
                        // only when GetFieldValue reports that the read succeeded.
                        float Value = 0F;
                       
                        if(rtv.GetFieldValue(RealtimeValue.RTField.LOW_LIMIT, ref Value,false))
                        {
                            if (Value != LastLowLimit) LimitsChanged = true;
                        }
                        if (rtv.GetFieldValue(RealtimeValue.RTField.LOW_WARN, ref Value,false))
                        {
                            if (Value != LastLowWarning) LimitsChanged = true;
                        }
                        if (rtv.GetFieldValue(RealtimeValue.RTField.HIGH_WARN, ref Value,false))
                        {
                            if (Value != LastHighWarning) LimitsChanged = true;
                        }
                        if (rtv.GetFieldValue(RealtimeValue.RTField.HIGH_LIMIT, ref Value,false))
                        {
                            if (Value != LastHighLimit) LimitsChanged = true;
                        }

                        // A changed range counts only while limits were already active; an
                        // inactive bar has no classes to redo.
                        if (Low != LastLow || High != LastHigh)
                        {
                            LimitsChanged = true;
                        }
                    }
                    if (rtv.LimitsActive != LastLimitsActive)
                    {
                        LimitsChanged = true;
                    }
                    if (LimitsChanged)
                    {
                        InitColors();
                        ColorsChanged = true;
                    }
                    // When the range is empty or inverted, Block keeps its previous value.
                    if (High > Low)
                    {
                        double Value = 0;
                        rtv.GetDisplayValue(ref Value);
                        if (Value <= Low)
                        {
                            Block = -1;
                        }
                        else if (Value >= High)
                        {
                            Block = NUM_BLOCKS - 1;
                        }
                        else
                        {
                            double dblBlock = (Value - Low) * NUM_BLOCKS / (High - Low);
                            Block = (int)Math.Floor(dblBlock);
                        }
                    }
                }
            }
            enum ColorType
            {
                WARNING,
                INRANGE,
                LIMIT
            }
            /// <summary>
            /// Alpha used for the unlit variant of the panel Color (63 of 255), so blocks above the
            /// value show as a faint version of the lit colour.
            /// </summary>
            const int AlphaAdjust = 63;
            /// <summary>
            /// True while ReadWrite is reading. During that time InitUI and UpdateColors return at
            /// once, so the setters that fire during loading do not rebuild the chart with a
            /// half-loaded configuration.
            /// </summary>
            bool _Loading = false;
            private System.ComponentModel.IContainer components;
            private Arction.WinForms.Charting.LightningChartUltimate _chart;
            private int _CircuitIndex = -1;
            /// <summary>
            /// Write-only selector for an element of an array channel given without brackets; a
            /// value of 0 or less shows every element as its own bar.
            /// </summary>
            public int CircuitIndex
            {
                set
                {
                    _CircuitIndex = value;
                    UpdateChannels();
                }
            }
            private string _APID = "";
            private STACKING_TYPE _Stacking = STACKING_TYPE.Horizontal;
            private SCALING_TYPE _Scaling = SCALING_TYPE.RTDB;
            private float _ScaleMin = 0F;
            private float _ScaleMax = 0F;
            /// <summary>
            /// Blocks per bar; both the layout and the polygon index arithmetic depend on this
            /// count.
            /// </summary>
            private static int NUM_BLOCKS = 20;
            /// <summary>
            /// Each class has a lit colour and a dim "Out" colour; the Out colour is used for
            /// blocks above the current value.
            /// </summary>
            private Color _LimitColor = Color.FromArgb(182,55,72);
            private Color _LimitColorOut = Color.FromArgb(62,37,43);
            private Color _WarningColor = Color.FromArgb(217,139,72);
            private Color _WarningColorOut = Color.FromArgb(62,45,35);
            private Color _InRangeColor = Color.FromArgb(110,164,106);
            private Color _InRangeColorOut = Color.FromArgb(41,52,42);
            private Color _Color = Color.White;
            private Color _ColorOut = Color.FromArgb(AlphaAdjust,Color.White);
            private RealtimeValue.PRECISION_TYPE _ScalePrecision = RealtimeValue.PRECISION_TYPE.DEFAULT;
            /// <summary>
            /// Locked by OnUpdateData and UpdateChannels while they walk or rebuild the list.
            /// </summary>
            private List<ChannelInfo> _Channels = new List<ChannelInfo>();
            private string _Channel = "";
            private Font _TextFont = Defaults.DefaultFont;
            private bool _ShowValue = true;
            /// <summary>
            /// Hides the default legend box and title so that only the blocks and value text are
            /// drawn, and ties automation registration to the lifetime of the window handle.
            /// </summary>
            public SimpleBarPanel()
                : base(false)
            {
                InitializeComponent();
                _chart.ViewXY.LegendBoxes.First().Visible = false;
                _chart.Title.Visible = false;
                HandleCreated += new EventHandler(SimpleBarPanel_HandleCreated);
                HandleDestroyed += new EventHandler(SimpleBarPanel_HandleDestroyed);
            }
            private void SimpleBarPanel_HandleCreated(object sender, EventArgs e)
            {
                // The panel stays in AutomatedProperties only while it has a window handle; the
                // HandleDestroyed handler removes it.
                AutomatedProperties.Add(this);
            }
            private void SimpleBarPanel_HandleDestroyed(object sender, EventArgs e)
            {
                AutomatedProperties.Remove(this);
            }
            public bool IsDirty
            {
                get;
                set;
            }
            public DevExpress.XtraBars.PopupMenu Actions
            {
                get { return null; }
            }
            public bool ReadOnly
            {
                get;
                set;
            }
            public void OnMessage(string Message)
            {
            }
            /// <summary>
            /// Data step only: it touches no chart objects, and OnUpdateUI paints the results
            /// afterwards.
            /// </summary>
            public void OnUpdateData()
            {
                lock (_Channels)
                {
                    foreach (ChannelInfo ci in _Channels)
                    {
                        ci.OnUpdateData();
                    }
                }
            }
            public void OnUpdateUI()
            {
                UpdateUI();
            }
            /// <summary>
            /// Reads or writes each persisted property as an XML element with the default shown. On
            /// read, _Loading suppresses the rebuilds that the setters would trigger, so the
            /// Channel setter builds the channel list but not the chart. A single InitUI then runs
            /// once every property is in place.
            /// </summary>
            public void ReadWrite(bool Read, XmlNode node)
            {
                if (Read) _Loading = true;
                Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
                Xml.ReadWritePropertyElement(Read, node, this, "Channel", "");
                Xml.ReadWritePropertyElement(Read, node, this, "Stacking", STACKING_TYPE.Horizontal);
                Xml.ReadWritePropertyElement(Read, node, this, "ScalePrecision", RealtimeValue.PRECISION_TYPE.DEFAULT);
                Xml.ReadWritePropertyElement(Read, node, this, "Scaling", SCALING_TYPE.RTDB);
                Xml.ReadWritePropertyElement(Read, node, this, "ScaleMin", 0F);
                Xml.ReadWritePropertyElement(Read, node, this, "ScaleMax", 0F);
                Xml.ReadWritePropertyElement(Read, node, this, "TextFont", Defaults.DefaultFont);
                Xml.ReadWritePropertyElement(Read, node, this, "Color", Color.White);
                Xml.ReadWritePropertyElement(Read, node, this, "ShowValue", true);

                if (Read)
                {
                    _Loading = false;
                    InitUI();
                }
            }
            public void UpdateHandles()
            {
            }
            [ConsoleBrowsable(true)]
            [DisplayNameLocalized(typeof(Shared.Resources), "APID")]
            [DescriptionLocalized(typeof(Shared.Resources), "APID_DESC")]
            public string APID
            {
                get { return _APID; }
                set
                {
                    // The panel is taken out of AutomatedProperties before the APID changes and
                    // added back afterwards, so its registration is made with the new value.
                    AutomatedProperties.Remove(this);
                    _APID = value;
                    AutomatedProperties.Add(this);                 
                    IsDirty = true;
                }
            }
            IAutomationSupport IAutomationSupport.AutomationParent
            {
                get;
                set;
            }
            [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
            [DisplayNameLocalized(typeof(PanelsResources), "PANEL_STACKING")]
            [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_STACKING_DESC")]
            [ConsoleBrowsable(true)]
            public STACKING_TYPE Stacking
            {
                get { return _Stacking; }
                set
                {
                    _Stacking = value;
                    IsDirty = true;
                    // Switching orientation changes the geometry of every polygon, so a full
                    // rebuild is needed rather than a recolour.
                    InitUI();
                }
            }
            [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
            [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_BAR_COLOR")]
            [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_BAR_COLOR_DESC")]
            [ConsoleBrowsable(true)]
            public Color Color
            {
                get {
                    return _Color;
                }
                set
                {
                    _Color = value;
                    // The unlit colour is derived each time Color is set, keeping it in step with
                    // the lit colour.
                    _ColorOut = Color.FromArgb(AlphaAdjust, _Color);
                    IsDirty = true;
                    UpdateColors();
                }
            }
            [ConsoleBrowsable(true)]
            [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
            [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALING")]
            [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_BAR_SCALING_DESC")]
            public SCALING_TYPE Scaling
            {
                get { return _Scaling; }
                set
                {
                    _Scaling = value;
                    // Only repaints with the existing classes; a reclassification for a new range
                    // happens in the next OnUpdateData, once Low and High differ from the cached
                    // ones.
                    UpdateColors();
                    IsDirty = true;
                }
            }
            [AutomationEnabled()]
            [ConsoleBrowsable(true)]
            [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
            [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_MIN")]
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_MIN_DESC")]
            public float ScaleMin
            {
                get { return _ScaleMin; }
                set
                {
                    _ScaleMin = value;
                    // ScaleMin and ScaleMax only move the range when Scaling is not RTDB, as
                    // GetLowHigh shows.
                    UpdateColors();
                    IsDirty = true;
                }
            }
            [AutomationEnabled()]
            [ConsoleBrowsable(true)]
            [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
            [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_MAX")]
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_MAX_DESC")]
            public float ScaleMax
            {
                get { return _ScaleMax; }
                set
                {
                    _ScaleMax = value;
                    UpdateColors();
                    IsDirty = true;
                }
            }
            [ConsoleBrowsable(true)]
            [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
            [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_PRECISION")]
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_PRECISION_DESC")]
            [AutomationEnabled()]
            public RealtimeValue.PRECISION_TYPE ScalePrecision
            {
                get { return _ScalePrecision; }
                set
                {
                    _ScalePrecision = value;
                    IsDirty = true;
                    // Applies the new precision to every channel's realtime value.
                    UpdatePrecision();
                }
            }
            [ConsoleBrowsable(true)]
            [AutomationEnabled()]
            [Editor(typeof(NumericChannelEditor), typeof(UITypeEditor))]
            [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
            [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_BAR_CHANNEL")]
            [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_BAR_CHANNEL_DESC")]
            public string Channel
            {
                get { return _Channel; }
                set
                {
                    _Channel = value;
                    IsDirty = true;
                    // Rebuilds the channel list and, through it, the chart.
                    UpdateChannels();

                }
            }

            [ConsoleBrowsable(true)]
            [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
            [DisplayNameLocalized(typeof(PanelsResources), "CELL_FONT")]
            [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_BAR_FONT_DESC")]
            public Font TextFont
            {
                get { return _TextFont; }
                set
                {
                    _TextFont = value;
                    IsDirty = true;
                    UpdateFont();
                }
            }
            [ConsoleBrowsable(true)]
            [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
            [DisplayNameLocalized(typeof(PanelsResources), "BAR_PANEL_SHOW_VALUE")]
            [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_SHOW_VALUE_DESC")]
            public bool ShowValue
            {
                get { return _ShowValue; }
                set
                {
                    _ShowValue = value;
                    IsDirty = true;
                    InitUI();
                }
            }
            /// <summary>
            /// Builds the channel list from _Channel. A string or unknown channel type gives no
            /// bars. An array named without brackets, with CircuitIndex at 0 or less, gives one bar
            /// per element. Any other case gives a single bar. Existing entries are replaced in
            /// place, and any entries left over from before are trimmed.
            /// </summary>
            private void UpdateChannels()
            {
                lock (_Channels)
                {
                    string chanType = RDB.GetChanType((int)RDB.GetChannelType(_Channel));
                    bool BracketExists = _Channel.IndexOf('[') >= 0;
                    bool IsArray = chanType.IndexOf("Array",StringComparison.OrdinalIgnoreCase) >= 0;
                    int NumChannels = 0;
                    if (chanType.IndexOf("String",StringComparison.OrdinalIgnoreCase) >= 0 || String.IsNullOrEmpty(chanType))
                    {
                        NumChannels = 0;
                    }
                    else if(IsArray && !BracketExists && _CircuitIndex <= 0)
                    {
                        // Example: five array fields give NumChannels 4, and the bars read Chan[1]
                        // to Chan[4]; element names count from 1.
                        NumChannels = RDB.RDBGetNumArrayFields(_Channel) - 1; // discard last item
                        for(int i = 0; i < NumChannels; i++)
                        {
                            string chanName = string.Format("{0}[{1}]", _Channel, i + 1);
                            ChannelInfo ci = new ChannelInfo(this);
                            ci.Init(chanName);
                            if(_Channels.Count <= i)
                            {
                                _Channels.Add(ci);
                            }
                            else
                            {
                                _Channels[i] = ci;
                            }
                        }
                    }
                    else
                    {
                        NumChannels = 1;
                        string chanName;
                        if(IsArray && !BracketExists)
                        {
                            // An array named without brackets but with a positive CircuitIndex
                            // shows only that element, for example Chan[3].
                            chanName = string.Format("{0}[{1}]", _Channel, _CircuitIndex);
                        }
                        else
                        {
                            chanName = _Channel;
                        }
                        ChannelInfo ci = new ChannelInfo(this);
                        ci.Init(chanName);
                        if(_Channels.Count > 0)
                        {
                            _Channels[0] = ci;
                        }
                        else
                        {
                            _Channels.Add(ci);
                        }
                    }
                    // Drops bars left over from an earlier channel that had more elements.
                    if(_Channels.Count > NumChannels)
                    {
                        _Channels.RemoveRange(NumChannels, _Channels.Count - NumChannels);
                    }
                    // The new realtime values are created with default precision, so the panel's
                    // precision is applied again before the chart is rebuilt.
                    UpdatePrecision();
                    InitUI();
                }
            }
            private void UpdatePrecision()
            {
                for(int i = 0; i < _Channels.Count; i++)
                {
                    _Channels[i].rtv.Precision = _ScalePrecision;
                }
            }

            /// <summary>
            /// Gives each annotation its own clone of the font rather than one shared Font object.
            /// </summary>
            private void UpdateFont()
            {
                if (_TextFont == null) return;
                for (int i = 0; i < _chart.ViewXY.Annotations.Count; i++)
                {
                    _chart.ViewXY.Annotations[i].TextStyle.Font = _TextFont.Clone() as Font;
                }
            }
            /// <summary>
            /// The In flag chooses the lit colour for blocks at or below the value and the dim
            /// colour for blocks above it; without active limits, every block uses the panel Color
            /// pair.
            /// </summary>
            private Color GetBlockColor(int Block, ChannelInfo ci,bool In)
            {
                if (!ci.rtv.LimitsActive)
                {
                    return In ? _Color : _ColorOut;
                }
                if (ci.ColorTypes[Block] == ColorType.WARNING)
                {
                    return In ? _WarningColor : _WarningColorOut;
                }
                else if (ColorType.LIMIT == ci.ColorTypes[Block])
                {
                    return In ? _LimitColor : _LimitColorOut;
                }
                else
                {
                    return In ? _InRangeColor : _InRangeColorOut;
                }
            }

            /// <summary>
            /// Creates a borderless, transparent text box with white text, positioned in axis
            /// coordinates so it scales with the 0-1000 layout.
            /// </summary>
            private AnnotationXY CreateValueAnnotation(ChannelInfo ci)
            {
                AnnotationXY ann = new AnnotationXY(_chart.ViewXY, _chart.ViewXY.XAxes[0], _chart.ViewXY.YAxes[0]);
                ann.Style = AnnotationStyle.Plain;
                ann.Fill.Style = RectFillStyle.Plain;
                ann.Fill.Color = Color.Transparent;
                ann.BorderVisible = false;
                ann.TextStyle.Color = Color.White;
                ann.Sizing = AnnotationXYSizing.FreeText;
                ann.LocationCoordinateSystem = CoordinateSystem.AxisValues;
                return ann;
            }
            /// <summary>
            /// Rebuilds every polygon and annotation from scratch. In Horizontal stacking the bars
            /// are side-by-side columns filling from the bottom, with the top 5% kept for text.
            /// Otherwise they are rows filling from the left, with the left 15% kept for text. The
            /// text space is reserved only when ShowValue is true.
            /// </summary>
            private void InitUI()
            {
                if (_Loading) return;
                _chart.BeginUpdate();
                _chart.ViewXY.Margins = new Padding(0);
                _chart.ViewXY.XAxes[0].Minimum = 0;
                _chart.ViewXY.XAxes[0].Maximum = 1000;
                _chart.ViewXY.XAxes[0].Visible = false;
                _chart.ViewXY.YAxes[0].Minimum = 0;
                _chart.ViewXY.YAxes[0].Maximum = 1000;
                _chart.ViewXY.YAxes[0].Visible = false;
                int NumChannels = _Channels.Count;
                // Both insets are 4 axis units, so neighbouring blocks and bars are separated by
                // an 8-unit gap.
                double margin = 4;
                double marginMulti = 4;
               
                double initSize;
                double blockSize;
                int ChannelIndex, Block;
                List<PolygonSeries> ps = new List<PolygonSeries>();
                List<AnnotationXY> annotations = new List<AnnotationXY>();
                if (STACKING_TYPE.Horizontal == _Stacking) 
                {
                    double stackSizePercent = _ShowValue ? 0.05 : 0;
                    // Example with two channels and ShowValue: initSize is 1000*0.95/20 = 47.5 and
                    // blockSize is 500, so channel 1, block 3 spans X 504-996 and Y 146.5-186.
                    initSize = _chart.ViewXY.YAxes[0].Maximum * (1 - stackSizePercent) / NUM_BLOCKS;
                    blockSize = _chart.ViewXY.XAxes[0].Maximum / NumChannels;
                    for (ChannelIndex = 0; ChannelIndex < NumChannels; ChannelIndex++)
                    {
                        ChannelInfo ci = _Channels[ChannelIndex];
                        for (Block = 0; Block < NUM_BLOCKS; Block++)
                        {
                            PolygonSeries separateRectangle = new PolygonSeries();
                            Arction.WinForms.Charting.PointDouble2D[] r = new Arction.WinForms.Charting.PointDouble2D[4];
                            r[0].X = ChannelIndex * blockSize + margin;
                            r[0].Y = Block * initSize + margin;
                            r[2].X = (ChannelIndex + 1) * blockSize - margin;
                            r[2].Y = (Block + 1) * initSize - marginMulti;
                            // The two remaining corners are taken from the opposite corners to
                            // close the rectangle.
                            r[1].X = r[0].X;
                            r[1].Y = r[2].Y;
                            r[3].X = r[2].X;
                            r[3].Y = r[0].Y;
                            separateRectangle.Points = r;
                            // Every block starts unlit; the first UpdateUI after the reset of
                            // LastBlock lights blocks 0 to Block.
                            separateRectangle.Fill.Color = GetBlockColor(Block, ci, false);
                            separateRectangle.Fill.GradientFill = GradientFill.Solid;
                            separateRectangle.Fill.GradientColor = Color.Transparent;
                            ps.Add(separateRectangle);
                        }
                        if (_ShowValue == true)
                        {
                            AnnotationXY ann = CreateValueAnnotation(ci);
                            // The last polygon added is this channel's top block, whose X centre
                            // is used to centre the text.
                            PolygonSeries p = ps[ps.Count - 1];
                            ann.AxisValuesBoundaries.XMin = blockSize * ChannelIndex;
                            ann.AxisValuesBoundaries.XMax = blockSize * (ChannelIndex + 1);
                            // The text box covers the reserved band above the blocks, for example
                            // Y 950 to 1000, and is centred in it.
                            ann.AxisValuesBoundaries.YMin = initSize * NUM_BLOCKS;
                            double size = _chart.ViewXY.YAxes[0].Maximum - ann.AxisValuesBoundaries.YMin;
                            ann.AxisValuesBoundaries.YMax = ann.AxisValuesBoundaries.YMin + size;
                            ann.LocationAxisValues = new PointDoubleXY((p.Points[0].X + p.Points[2].X) / 2, (ann.AxisValuesBoundaries.YMax +ann.AxisValuesBoundaries.YMin) / 2);
                            // In design mode there is no live value, so the channel name and units
                            // are shown instead.
                            if (AppInfo.DesignMode)
                            {
                                ann.Text = ci.rtv.GetName() + " " + ci.rtv.Units;
                            }
                            annotations.Add(ann);
                        }
                    }
                }
                else
                {
                    double stackSizePercent = _ShowValue ? 0.15 : 0;
                    double stackSize = _chart.ViewXY.XAxes[0].Maximum * stackSizePercent;
                    initSize = _chart.ViewXY.YAxes[0].Maximum / NumChannels;
                    // Example with one channel and ShowValue: stackSize is 150 and blockSize is
                    // 1000*0.85/20 = 42.5, so block 0 spans X 154-188.5 and Y 4-996.
                    blockSize = _chart.ViewXY.XAxes[0].Maximum * (1 - stackSizePercent) / NUM_BLOCKS;
                    for (ChannelIndex = 0; ChannelIndex < NumChannels; ChannelIndex++)
                    {
                        ChannelInfo ci = _Channels[ChannelIndex];
                        for (Block = 0; Block < NUM_BLOCKS; Block++)
                        {
                            PolygonSeries separateRectangle = new PolygonSeries();
                            Arction.WinForms.Charting.PointDouble2D[] r = new Arction.WinForms.Charting.PointDouble2D[4];
                            r[0].X = Block * blockSize + margin + stackSize;
                            r[0].Y = ChannelIndex * initSize + margin;
                            r[2].X = (Block + 1) * blockSize - marginMulti + stackSize;
                            r[2].Y = (ChannelIndex + 1) * initSize - marginMulti;
                            r[1].X = r[0].X;
                            r[1].Y = r[2].Y;
                            r[3].X = r[2].X;
                            r[3].Y = r[0].Y;
                            separateRectangle.Points = r;
                            separateRectangle.Fill.Color = GetBlockColor(Block, ci, false);
                            separateRectangle.Fill.GradientFill = GradientFill.Solid;
                            separateRectangle.Fill.GradientColor = Color.Transparent;
                            ps.Add(separateRectangle);
                        }
                        if(_ShowValue == true)
                        {
                            AnnotationXY ann = CreateValueAnnotation(ci);
                            // In this orientation the text box fills the reserved left strip,
                            // level with its bar.
                            ann.AxisValuesBoundaries.XMin = _chart.ViewXY.XAxes[0].Minimum;
                            ann.AxisValuesBoundaries.XMax = ann.AxisValuesBoundaries.XMin + stackSize;
                            ann.AxisValuesBoundaries.YMin = initSize * ChannelIndex;
                            ann.AxisValuesBoundaries.YMax = ann.AxisValuesBoundaries.YMin + initSize;
                            double x = stackSize / 2;
                            ann.LocationAxisValues = new PointDoubleXY(x, (ann.AxisValuesBoundaries.YMax + ann.AxisValuesBoundaries.YMin) / 2);
                            ann.TextStyle.VerticalAlign = AlignmentVertical.Bottom;
                            if (AppInfo.DesignMode)
                            {
                                ann.Text = ci.rtv.GetName() + " " + ci.rtv.Units;
                            }
                            annotations.Add(ann);
                        }
                    }
                }
                // The new series are added in channel-major order, which is the order UpdateUI and
                // UpdateColors compute their indices from.
                _chart.ViewXY.PolygonSeries.Clear();
                _chart.ViewXY.PolygonSeries.AddRange(ps);
                _chart.ViewXY.Annotations.Clear();
                if (annotations.Count > 0)
                {
                    _chart.ViewXY.Annotations.AddRange(annotations);
                }
                UpdateFont();
                // The new polygons are all unlit, so LastBlock must match that; otherwise UpdateUI
                // would skip blocks it assumes are already lit.
                foreach (ChannelInfo ci in _Channels)
                {
                    ci.LastBlock = -1;
                }
                _chart.EndUpdate();
            }
            /// <summary>
            /// Repaints each bar incrementally. Example: with LastBlock 7 and Block 3, blocks 7
            /// down to 4 are dimmed. With LastBlock 3 and Block 7, blocks 3 to 7 are lit. With
            /// LastBlock -1 and Block 2, the -1 index is skipped and blocks 0 to 2 are lit.
            /// </summary>
            private void UpdateUI()
            {
                _chart.BeginUpdate();
                int ChannelIndex;
                int AnnotationIndex = 0;
                for (ChannelIndex = 0; ChannelIndex < _Channels.Count; ChannelIndex++)
                {
                    ChannelInfo ci = _Channels[ChannelIndex];
                    // A reclassification repaints the whole bar against the old LastBlock first,
                    // and then the incremental step moves it to the new block.
                    if (ci.ColorsChanged)
                    {
                        UpdateColors(ChannelIndex);
                        ci.ColorsChanged = false;

                    }
                    int oldBlock = ci.LastBlock;
                    int newBlock = ci.Block;
                    int OffsetIndex = ChannelIndex * NUM_BLOCKS;
                    if (newBlock < oldBlock)
                    {
                        for(int i = oldBlock; i > newBlock; i--)
                        {
                            if (i < 0) break;
                            if (i < NUM_BLOCKS)
                            {
                                _chart.ViewXY.PolygonSeries[OffsetIndex + i].Fill.Color = GetBlockColor(i, ci, false);
                            }
                        }
                    }
                    else if (newBlock > oldBlock)
                    {
                        for (int i = oldBlock; i <= newBlock; i ++)
                        {
                            if (i >= NUM_BLOCKS) break;
                            if (i >= 0)
                            {
                                _chart.ViewXY.PolygonSeries[OffsetIndex + i].Fill.Color = GetBlockColor(i, ci, true);
                            }
                        }
                    }
                    ci.LastBlock = newBlock;
                    if (_ShowValue == true)
                    {
                        if (AnnotationIndex < _chart.ViewXY.Annotations.Count)
                        {
                            // Annotations were created one per channel in channel order, so a
                            // running index pairs them; the count check covers a list that is
                            // shorter than the channels.
                            _chart.ViewXY.Annotations[AnnotationIndex].Text =
                                (!string.IsNullOrEmpty(ci.rtv.Units)) ? ci.rtv.Value + " " + ci.rtv.Units : ci.rtv.Value;
                        }
                        AnnotationIndex++;
                    }
                }
                _chart.EndUpdate();
            }
            /// <summary>
            /// Repaints every block of every bar with its current class and lit state; it is
            /// skipped while loading, because the polygons may not match the channel list yet.
            /// </summary>
            private void UpdateColors()
            {
                if (this._Loading) return;
                _chart.BeginUpdate();
                for (int ChannelIndex = 0; ChannelIndex < _Channels.Count; ChannelIndex++)
                {
                    UpdateColors(ChannelIndex);
                }
                _chart.EndUpdate();
            }
            /// <summary>
            /// A block is drawn lit when it is at or below LastBlock, so a LastBlock of -1 leaves
            /// the whole bar dim.
            /// </summary>
            private void UpdateColors(int ChannelIndex)
            {
                ChannelInfo ci = _Channels[ChannelIndex];
                int baseIndex = ChannelIndex * NUM_BLOCKS;
                for (int Block = 0; Block < NUM_BLOCKS; Block++)
                {
                    _chart.ViewXY.PolygonSeries[baseIndex + Block].Fill.Color = GetBlockColor(Block, ci,Block <= ci.LastBlock);
                }
            }
            /// <summary>
            /// Drag-and-drop changes are refused when the panel is read-only or when the security
            /// check for the named menu permission fails.
            /// </summary>
            private bool CanModify()
            {
                return !ReadOnly && SecurityHelper.CheckMenu("AP: Modify Panel Properties", true, null);
            }
            private void _chart_DragEnter(object sender, DragEventArgs e)
            {
                if (!CanModify()) return;
                Common.DragEnterChannelHelper(sender, e);
            }

            private void _chart_DragDrop(object sender, DragEventArgs e)
            {
                if (!CanModify()) return;
                // A dropped channel is assigned through the Channel property, so it runs
                // UpdateChannels just as an edit in the property grid does.
                Common.DragDropChannelHelper(this, "Channel", sender, e);
            }
            /// <summary> 
            /// Clean up any resources being used.
            /// </summary>
            /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            #region Component Designer generated code

            /// <summary> 
            /// Required method for Designer support - do not modify 
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
                this.components = new System.ComponentModel.Container();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleBarPanel));
                this._chart = new global::Arction.WinForms.Charting.LightningChartUltimate();
                this.SuspendLayout();
                // 
                // _chart
                // 
                this._chart.AllowDrop = true;
                this._chart.BackColor = System.Drawing.Color.Black;
                this._chart.ChartManager = null;
                this._chart.Dock = System.Windows.Forms.DockStyle.Fill;
                this._chart.Location = new System.Drawing.Point(0, 0);
                this._chart.Margin = new System.Windows.Forms.Padding(0);
                this._chart.MinimumSize = new System.Drawing.Size(120, 100);
                this._chart.Options.MouseInteraction = false;
                this._chart.Name = "_chart";
                this._chart.Size = new System.Drawing.Size(135, 254);
                this._chart.TabIndex = 0;
                this._chart.DragDrop += new System.Windows.Forms.DragEventHandler(this._chart_DragDrop);
                this._chart.DragEnter += new System.Windows.Forms.DragEventHandler(this._chart_DragEnter);
                // 
                // SimpleBarPanel
                // 
                this.AllowDrop = true;
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(this._chart);
                this.LookAndFeel.UseDefaultLookAndFeel = false;
                this.Margin = new System.Windows.Forms.Padding(0);
                this.Name = "SimpleBarPanel";
                this.Size = new System.Drawing.Size(135, 254);
                this.ResumeLayout(false);
            }
            #endregion

        }
}
