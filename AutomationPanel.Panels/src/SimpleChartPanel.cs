/*
 * Plots one realtime channel against time as a filled area chart. A host calls OnUpdateData to
 * refresh the clock and channel values and keep the global-buffer connection current; each success
 * adds to a pending-refresh count. A later OnUpdateUI draws once if anything is pending and the
 * chart is visible and active. Drawing takes one of two paths: buffered channels pull batches of
 * timestamped samples into a pinned array, and others add a single clock-time sample. Both paths
 * share the running y range (Y1Min, Y1Max) and the x origin (xAxisStartValue), which
 * ClearChartData resets whenever the channel or the buffer connection changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Arction.WinForms.Charting;
using Arction.WinForms.Charting.SeriesXY;
using System.Xml;
using Console.Shared;
using static Console.Shared.RDB;
using DevExpress.XtraBars;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.Views.ViewXY;
using Arction.WinForms.Charting.LabelsAndMarkers;

namespace Console
{
    #region SimpleChartPanel
    /// <summary>
    /// A simple chart for displaying a single channel value
    /// </summary>
    [ConsolePanel]
    [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_CHART")]
    public class SimpleChartPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport
    {
        #region Private Member Variables

        private int _CircuitIndex = -1;
        /// <summary>
        /// Running minimum and maximum of every plotted value. They start at 0 and 1, so the y
        /// range always includes 0..1 and only ever widens until ClearChartData resets it.
        /// </summary>
        private double Y1Min = 0;
        private double Y1Max = 1;
        /// <summary>
        /// Time of the first plotted sample, which is subtracted from every later sample so the x
        /// axis starts at zero. The value -1 means the origin is not yet fixed.
        /// </summary>
        private double xAxisStartValue = -1;
        /// <summary>
        /// Size of the pinned sample array, and also the largest number of samples requested in one
        /// buffered read.
        /// </summary>
        private int _MaxPoints = 12000;
        /// <summary>
        /// Pins _CircBufferY1 so that the address in _CircBufferPtrY1 stays valid while samples are
        /// written through it. It must be freed before the array is replaced, and again on Dispose.
        /// </summary>
        private GCHandle _hCircBufferY1;
        private IntPtr _CircBufferPtrY1;
        private GBMBufferElement[] _CircBufferY1;
        /// <summary>
        /// Copy of the last sample read. Its time is passed to the next buffered read as the
        /// last-seen position, and it is zeroed whenever the array is reallocated.
        /// </summary>
        private GBMBufferElement _CircBufferEnd;
        /// <summary>
        /// Clock channel that gives the x value on the unbuffered path.
        /// </summary>
        private RealtimeValue _rvX = RealtimeValue.Create("CLOCK_TIME");

        // Series
        AreaSeries _Serie;

        #endregion Private Member Variables

        #region Constructors and Destructors

        public SimpleChartPanel() : base(false)
        {
            this.InitializeComponent();

            // Setup control events
            this.HandleDestroyed += SimpleChartPanel_HandleDestroyed;
            this.HandleCreated += SimpleChartPanel_HandleCreated;

            this.DragEnter += SimpleChartPanel_DragEnter;
            this.DragDrop += SimpleChartPanel_DragDrop;
            this.AllowDrop = true;

            chart.ViewXY.XAxes[0].Title.Text = "Seconds";
            // _sChannelName is still empty here, so the y title stays blank until ChartChannel is
            // set.
            chart.ViewXY.YAxes[0].Title.Text = _sChannelName;
            chart.ViewXY.XAxes[0].ValueType = AxisValueType.Number;
            chart.ViewXY.YAxes[0].ValueType = AxisValueType.Number;

            // Every update sets ScrollPosition to the newest sample time, so the hidden x axis
            // follows the incoming data.
            chart.ViewXY.XAxes[0].ScrollMode = XAxisScrollMode.Scrolling;
            chart.ViewXY.XAxes[0].Visible = false;

            _Serie = new AreaSeries(chart.ViewXY, chart.ViewXY.XAxes[0], chart.ViewXY.YAxes[0]);
            _Serie.LineStyle.Color = _Color;
            _Serie.BaseValue = -100000;
            _Serie.LineStyle.Width = 2;
            // The fill uses the line color moved 30% toward white; for example, Blue (0,0,255)
            // becomes (76,76,255).
            _Serie.Fill.Color = ChangeColorBrightness(_Color, 0.3f);
            _Serie.Fill.GradientFill = GradientFill.Solid;
            _Serie.MouseHighlight = MouseOverHighlight.None;

            chart.ViewXY.AreaSeries.Add(_Serie);

            chart.ViewXY.LegendBoxes.First().Visible = false;
            chart.ViewXY.GraphBackground.GradientFill = GradientFill.Solid;

            // The chart title is not a heading: it shows the current formatted value, and it stays
            // hidden until ShowChannelValue is turned on.
            chart.Title.Visible = ShowChannelValue;
            chart.Title.Text = "";
            chart.Title.Color = Color;
            chart.Title.MoveByMouse = true;
            chart.Title.Align = ChartTitleAlignment.BottomCenter;
            chart.Title.Offset.Y = -150;
            chart.Dock = DockStyle.Fill;
            chart.BackColor = Color.Black;
        }
        #endregion Constructors and Destructors

        #region Color Hck                 
        /// <summary>
        /// A negative factor scales each channel toward 0 by (1 + factor), so 200 with -0.5 gives
        /// 100. A positive factor moves each channel that fraction of the way to 255, so 100 with
        /// 0.3 gives 146.5, truncated to 146. Alpha is kept. Factors outside -1..1 produce channel
        /// values outside 0..255, which Color.FromArgb rejects with an exception.
        /// </summary>
        public static Color ChangeColorBrightness(Color color, float correctionFactor)
        {
            float red = (float)color.R;
            float green = (float)color.G;
            float blue = (float)color.B;

            if (correctionFactor < 0)
            {
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            return Color.FromArgb(color.A,(int)red, (int)green, (int)blue);
        }
        #endregion 

        #region Event Handlers

        /// <summary>
        /// Does nothing while the ChartChannel setter is swapping the channel and its buffer.
        /// Otherwise it counts one pending refresh for each successful UpdateValues, and OnUpdateUI
        /// consumes that count.
        /// </summary>
        private void TimerHandler(object o)
        {
            if (_Updating) return;

            if (this.IsHandleCreated || this.IsDisposed)
                _iRefresh += UpdateValues() ? 1 : 0;
        }

        /// <summary>
        /// Data-phase entry point: it reads new values but never draws.
        /// </summary>
        public void OnUpdateData()
        {
            TimerHandler(null);
        }

        /// <summary>
        /// Draws at most once however many data updates are pending, because the counter is reset
        /// before drawing. If CanRefresh is false, the count is kept, so the first cycle where the
        /// panel is visible again still draws. An ObjectDisposedException from a draw that overlaps
        /// disposal is swallowed.
        /// </summary>
        public void OnUpdateUI()
        {
            if (_iRefresh > 0 && CanRefresh)
            {
                _iRefresh = 0;

                try
                {
                    OnTick();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// Reacts to global display-setting changes by updating the channel and rebuilding the
        /// y-axis title. The activated and deactivated messages toggle _bActive, which gates
        /// drawing through CanRefresh.
        /// </summary>
        public void OnMessage(string Message)
        {
            if (Message == "DisplayLabelTypeChanged")
            {
                float displayLabelType = 0;
                // The label type is read from RDB as a float and then used as a label-field enum
                // value. Nothing changes if the read does not succeed.
                if (RDBGetHandleRead("voSysDisplayLabelType", "EU", ref displayLabelType) == RDBReturnCodes.RDB_SUCCESS)
                {
                    string label = LabelFields[(int)displayLabelType];

                    if (_rvChannel != null)
                    {
                        // The title is "Label (Units)", or just the label when the channel has no
                        // units.
                        _rvChannel.LabelField = (RealtimeValue.LABEL_FIELD_TYPE)displayLabelType;
                        if (_rvChannel.Units.Length > 0)
                            chart.ViewXY.YAxes[0].Title.Text = _rvChannel.Label + " (" + _rvChannel.Units + ")";
                        else
                            chart.ViewXY.YAxes[0].Title.Text = _rvChannel.Label;
                    }
                }
            }
            else if (Message == "DisplayUnitsTypeChanged")
            {
                if (_rvChannel != null)
                {
                    // After the unit system is reset, the title is rebuilt only when units exist;
                    // otherwise the previous title text stays.
                    _rvChannel.UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.NULL;
                    if (_rvChannel.Units.Length > 0)
                        chart.ViewXY.YAxes[0].Title.Text = _rvChannel.Label + " (" + _rvChannel.Units + ")";
                }
            }
            else if (Message.Equals("deactivated", StringComparison.OrdinalIgnoreCase))
                _bActive = false;
            else if (Message.Equals("activated", StringComparison.OrdinalIgnoreCase))
                _bActive = true;
        }
        #endregion Event Handlers

        #region Public Properties

        public int CircuitIndex { set { _CircuitIndex = value; } }

        public bool IsDirty { get; set; }

        public PopupMenu Actions
        {
            // This panel offers no popup menu of actions.
            get { return null; }
        }

        public bool ReadOnly { get; set; }
        #endregion Public Properties

        #region Local Private Variables
        private RealtimeValue _rvChannel;
        private bool _bActive = true;

        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [Editor(typeof(GlobalBufferEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_GLOBAL_BUFFER")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_GLOBAL_BUFFER_DESC")]
        [ConsoleBrowsable(true, false)]
        public string GlobalBuffer
        {
            get { return _GlobalBuffer; }
            // A null or empty name is ignored and the current name is kept. A new name sets the
            // instance to -1, so the next ConnectGlobalBuffer reconnects, still subject to its
            // 5-second retry spacing.
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                else
                {
                    _GlobalBuffer = value;
                    _iGlobalBufferInstance = -1;
                    IsDirty = true;
                }
            }
        }

        private int GlobalBufferInstance
        {
            get { return _iGlobalBufferInstance; }
        }
        private int _iGlobalBufferInstance = -1;
        private string _GlobalBuffer = "Global_Memory_Buffer";

        // -- Chart Stuff --- // 
        private DateTime _tLastConnectTry = DateTime.Now;

        /// <summary>
        /// Once connected, it only checks that the instance is still valid and drops to -1 if it is
        /// not, so a later call reconnects. While disconnected, it retries at most every 5 seconds.
        /// Because _tLastConnectTry starts at construction time, the first attempt comes about 5
        /// seconds after the panel is created. When the instance changes, it passes the new
        /// instance to the channel, rebuilds the pinned array if the channel is buffered, and
        /// clears the chart so old and new data do not share an origin.
        /// </summary>
        private void ConnectGlobalBuffer()
        {
            if (0 <= _iGlobalBufferInstance)
            {
                if (!GBMIsValid(_iGlobalBufferInstance))
                    _iGlobalBufferInstance = -1;

                return;
            }

            if ((DateTime.Now - _tLastConnectTry).TotalSeconds < 5)
                return;

            _tLastConnectTry = DateTime.Now;

            int instance = GBMConnect(_GlobalBuffer);
            // Every negative result becomes -1, so repeated failures compare equal to the stored
            // -1 and do not clear the chart each time.
            if (instance < 0)
                instance = -1;

            if (_iGlobalBufferInstance != instance)
            {
                _iGlobalBufferInstance = instance;

                if (_rvChannel != null)
                {
                    _rvChannel.GlobalBufferInstance = _iGlobalBufferInstance;

                    if (_rvChannel.IsBuffered)
                    {
                        // The old handle is freed first; otherwise the previous array would stay
                        // pinned after it is replaced.
                        if (_hCircBufferY1.IsAllocated)
                            _hCircBufferY1.Free();

                        _CircBufferY1 = new GBMBufferElement[_MaxPoints];
                        _hCircBufferY1 = GCHandle.Alloc(_CircBufferY1, GCHandleType.Pinned);
                        _CircBufferPtrY1 = _hCircBufferY1.AddrOfPinnedObject();

                        // A zeroed end time is passed as the last-seen time on the next read from
                        // the new source.
                        _CircBufferEnd.ulTimeSecs = 0;
                        _CircBufferEnd.ulTimeNSecs = 0;

                    }
                    ClearChartData();
                }
            }
        }

        #endregion Local Private Variables

        #region IXmlNodeSerialize members
        /// <summary>
        /// A single method both saves (Read false) and loads (Read true). _Loading stays true
        /// during the call so that UpdateValues skips data updates while properties are being
        /// applied. Simple properties go through the Xml helper with defaults. The colors and the
        /// font are written as child elements through converters; on load, a missing element leaves
        /// the current value unchanged.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            _Loading = Read;

            FontConverter fc = new FontConverter();
            ColorConverter cc = new ColorConverter();

            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(Read, node, this, "ChartChannel", _sChannelName);
            Xml.ReadWritePropertyElement(Read, node, this, "ShowChannelValue", _bShowChannelvalue);
            Xml.ReadWritePropertyElement(Read, node, this, "GlobalBuffer", "Global_Memory_Buffer");

            if (!Read)
            {
                XmlNode n = node.OwnerDocument.CreateElement("Color");
                n.InnerText = cc.ConvertToString(Color);
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("BackgroundColor");
                n.InnerText = cc.ConvertToString(BackgroundColor);
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("ValueFont");
                // The font uses the invariant-culture string form, so a saved layout reads back
                // the same under any culture.
                n.InnerText = fc.ConvertToInvariantString(ValueFont);
                node.AppendChild(n);
            }
            else
            {
                XmlNode n = node.SelectSingleNode("Color");
                if (n != null)
                    Color = (Color)cc.ConvertFromString(n.InnerText);
                n = node.SelectSingleNode("BackgroundColor");
                if (n != null)
                    BackgroundColor = (Color)cc.ConvertFromString(n.InnerText);
                n = node.SelectSingleNode("ValueFont");
                if (n != null)
                    ValueFont = fc.ConvertFromInvariantString(n.InnerText) as Font;
            }

            _Loading = false;
        }
        #endregion IXmlNodeSerialize members

        #region IUpdateHandles Members

        /// <summary>
        /// This panel keeps no handles to refresh.
        /// </summary>
        public void UpdateHandles()
        {
        }
        #endregion IUpdateHandles Members

        #region Public Properties
        private string _ID = "";
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            // The registry entry is removed under the old id and re-added under the new one, so
            // AutomatedProperties stays keyed by the current APID.
            set
            {
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);

                IsDirty = true;
            }
        }

        public IAutomationSupport AutomationParent
        {
            get;
            set;
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_CHART_CHANNEL")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_CHART_CHANNEL_DESC")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        public string ChartChannel
        {
            get { return _sChannelName; }
            set
            {
                // _Updating makes TimerHandler skip data updates while the channel object and its
                // buffer are being replaced.
                _Updating = true;
                _sChannelName = value;

                // If Create returns null, the y title keeps its old text, and UpdateValues returns
                // false, so nothing is drawn.
                _rvChannel = RealtimeValue.Create(_sChannelName);
                if (_rvChannel != null)
                {
                    if (_rvChannel.Units.Length > 0)
                        chart.ViewXY.YAxes[0].Title.Text = _rvChannel.Label + " (" + _rvChannel.Units + ")";
                    else
                        chart.ViewXY.YAxes[0].Title.Text = _rvChannel.Label;
                }

                // Clearing resets the y range and the x origin, so the new channel's data starts
                // fresh at x = 0.
                ClearChartData();

                if (_rvChannel != null && _rvChannel.IsBuffered)
                {
                    if (_hCircBufferY1.IsAllocated)
                    {
                        _hCircBufferY1.Free();
                    }

                    // A buffered channel gets a new pinned array of _MaxPoints samples, and its
                    // read position starts from a zeroed end time.
                    _CircBufferY1 = new GBMBufferElement[_MaxPoints];
                    _hCircBufferY1 = GCHandle.Alloc(_CircBufferY1, GCHandleType.Pinned);
                    _CircBufferPtrY1 = _hCircBufferY1.AddrOfPinnedObject();

                    _CircBufferEnd.ulTimeSecs = 0;
                    _CircBufferEnd.ulTimeNSecs = 0;
                }

                IsDirty = true;
                _Updating = false;
            }
        }
        private string _sChannelName = string.Empty;

        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_CHART_BACKGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_CHART_BACKGROUND_COLOR_DESC")]
        public Color BackgroundColor
        {
            get { return _BackgroundColor; }
            set
            {
                _BackgroundColor = value;
                // This sets the background of the plot area, not the control's own back color,
                // which the constructor sets to black.
                chart.ViewXY.GraphBackground.Color = value;
                IsDirty = true;
            }
        }
        private Color _BackgroundColor = Color.Transparent;

        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_CHART_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_CHART_COLOR_DESC")]
        public Color Color
        {
            get { return _Color; }
            set
            {
                // One color drives the line, the fill (30% lighter), and the value text.
                _Color = value;
                _Serie.LineStyle.Color = _Color;
                _Serie.Fill.Color = ChangeColorBrightness(_Color, 0.3f);
                chart.Title.Color = _Color;
                IsDirty = true;
            }
        }
        private Color _Color = Color.Blue;

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_CHART_VALUE_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_CHART_VALUE_FONT_DESC")]
        public Font ValueFont                                           
        {
            get { return _ValueFont; }
            set
            {
                _ValueFont = value;
                // The chart gets its own copy of the font rather than sharing _ValueFont.
                chart.Title.Font = value.Clone() as Font;
                IsDirty = true;
            }
        }
        private Font _ValueFont = Defaults.DefaultFont;

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_CHART_SHOW_VALUE")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_CHART_SHOW_VALUE_DESC")]
        public bool ShowChannelValue
        {
            get { return _bShowChannelvalue; }
            set
            {
                _bShowChannelvalue = value;
                chart.Title.Visible = value;
                IsDirty = true;
            }
        }
        private bool _bShowChannelvalue;
        #endregion Public Properties

        #region Private Methods

        private void OnTick()
        {
            // The drawing path is chosen on every tick from the channel's current IsBuffered
            // state.
            if (_rvChannel.IsBuffered)
                UpdateChartWithBufferedData();
            else
                UpdateChart();
        }

        /// <summary>
        /// Adds one point per draw: the clock time minus the origin as x, and the channel's display
        /// value as y. A failed read plots 0.
        /// </summary>
        private void UpdateChart()
        {
            //Parameter# 1
            double dTimeSeconds = 0;
            _rvX.GetDisplayValue(ref dTimeSeconds);

            // The first call fixes the origin, so the first point lands at x = 0.
            if (xAxisStartValue == -1)
                xAxisStartValue = dTimeSeconds;

            dTimeSeconds = dTimeSeconds - xAxisStartValue;

            double dValue = 0;
            if (!_rvChannel.GetDisplayValue(ref dValue))
                dValue = 0;

            if (Y1Min > dValue)
                Y1Min = dValue;

            if (Y1Max < dValue)
                Y1Max = dValue;


            // ---------- Add Data ---------- //
            chart.BeginUpdate();

            AreaSeriesPoint[] data = new AreaSeriesPoint[1];
            data[0].X = dTimeSeconds;
            data[0].Y = dValue;

            _Serie.AddValues(data);
            chart.ViewXY.XAxes[0].ScrollPosition = dTimeSeconds;

            // The y range gets a 5% margin on each side; for example, a min of 0 and a max of 10
            // give a range of -0.5..10.5.
            double offset = (Y1Max - Y1Min) * 0.05;
            chart.ViewXY.YAxes[0].SetRange(Y1Min - offset, Y1Max + offset);

            if (ShowChannelValue)
                chart.Title.Text = _rvChannel.FormatValue(dValue);

            chart.EndUpdate();
        }

        /// <summary>
        /// Asks the channel for up to _MaxPoints samples newer than the last one seen, written
        /// straight into the pinned array. If none arrive, it returns without touching the chart.
        /// </summary>
        private void UpdateChartWithBufferedData()
        {
            int count = 0;
            UInt32 last_ulTimeSecs = _CircBufferEnd.ulTimeSecs;
            UInt32 last_ulTimeNSecs = _CircBufferEnd.ulTimeNSecs;

            // [1] Get latest values:
            count = _rvChannel.OnUpdateDataBuffered(last_ulTimeSecs, last_ulTimeNSecs, _MaxPoints, _CircBufferPtrY1);

            if (count == 0)
            {
                return;
            }

            unsafe
            {
                // The last sample becomes the position for the next read. Pointer access stays
                // inside the array because the read is limited to _MaxPoints elements and the
                // array is pinned.
                GBMBufferElement* last = ((GBMBufferElement*)_CircBufferPtrY1) + (count - 1); // go to last element
                _CircBufferEnd = *last;
            }

            double AreaTimesstamp = 0;
            double AreaValue = 0;

            // Set new chart data
            chart.BeginUpdate();

            AreaSeriesPoint[] data = new AreaSeriesPoint[count];
            for (int i = 0; i < count; i++)
            {
                unsafe
                {
                    GBMBufferElement* rec = ((GBMBufferElement*)_CircBufferPtrY1) + (i); //Y1
                                        
                    if (xAxisStartValue == -1)
                        xAxisStartValue = rec->ulTimeSecs + (((double)rec->ulTimeNSecs) / 1000000000.0f);

                    // Each sample's time is seconds plus nanoseconds divided by 1e9, minus the
                    // origin. For example, 100 s and 500000000 ns give 100.5, which plots at x =
                    // 0.5 when the origin is 100.0.
                    AreaTimesstamp = rec->ulTimeSecs + (((double)rec->ulTimeNSecs) / 1000000000.0f) - xAxisStartValue;                    
                    // Raw buffer values are converted to the channel's display units before they
                    // affect the range.
                    AreaValue = _rvChannel.UnitsConvert(rec->dVal);   
                              
                    if (Y1Min > AreaValue)
                        Y1Min = AreaValue;

                    if (Y1Max < AreaValue)
                        Y1Max = AreaValue;

                    data[i].X = AreaTimesstamp;
                    data[i].Y = AreaValue;

                }
            }

            _Serie.AddValues(data);
            // Scrolls to the newest sample in the batch.
            chart.ViewXY.XAxes[0].ScrollPosition = data[count - 1].X;

            double offset = (Y1Max - Y1Min) * 0.05;
            chart.ViewXY.YAxes[0].SetRange(Y1Min - offset, Y1Max + offset);

            if (ShowChannelValue)
                chart.Title.Text = _rvChannel.FormatValue(data[count - 1].Y);

            chart.EndUpdate();
        }

        /// <summary>
        /// Removes all points, restores the initial 0..1 range and its tracking values, and unsets
        /// the origin so the next sample becomes x = 0. It runs on every channel change and
        /// whenever the buffer instance changes.
        /// </summary>
        private void ClearChartData()
        {
            _Serie.Clear();

            chart.ViewXY.YAxes[0].SetRange(0, 1);

            Y1Min = 0;
            Y1Max = 1;
            xAxisStartValue = -1f;
        }

        private void SimpleChartPanel_HandleDestroyed(object sender, EventArgs e)
        {
        }

        private void SimpleChartPanel_HandleCreated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns false, which means no refresh is counted, while loading, when either channel is
        /// missing, or before the chart has a window handle. Otherwise it connects or validates the
        /// global buffer before refreshing the values, so the channel already holds the current
        /// instance. It returns true even when the values did not change, so every successful data
        /// cycle leads to a redraw.
        /// </summary>
        private bool UpdateValues()
        {
            if (_Loading) return false;

            if (_rvX == null || _rvChannel == null)
                return false;

            if (!chart.IsHandleCreated)
                return false;

            ConnectGlobalBuffer();

            _rvX.OnUpdateData();
            _rvChannel.OnUpdateData();

            return true;
        }
        #endregion Private Methods

        #region Drop Handlers
        private void SimpleChartPanel_DragDrop(object sender, DragEventArgs e)
        {
            // A dropped channel is applied through the shared helper by naming the ChartChannel
            // property.
            Panels.Common.DragDropChannelHelper(this, "ChartChannel", sender, e);
        }
        private void SimpleChartPanel_DragEnter(object sender, DragEventArgs e)
        {
            Panels.Common.DragEnterChannelHelper(sender, e);
        }
        #endregion

        #region Private Member Variables
        /// <summary>
        /// Number of successful data updates since the last draw; OnUpdateUI only checks whether it
        /// is above zero.
        /// </summary>
        private int _iRefresh;
        private bool _Updating;
        private bool _Loading;
        /// <summary>
        /// Drawing is skipped while the chart is hidden or the panel has been deactivated through
        /// OnMessage.
        /// </summary>
        private bool CanRefresh { get { return chart.Visible && _bActive; } }
        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Arction.WinForms.Charting.LightningChartUltimate chart;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The pinned handle is freed whether or not disposing is true, because the garbage
            // collector cannot release pinned memory. The IsAllocated check makes a repeated
            // Dispose harmless.
            if (_hCircBufferY1.IsAllocated)
                _hCircBufferY1.Free();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleChartPanel));
            this.chart = new Arction.WinForms.Charting.LightningChartUltimate();
            this.SuspendLayout();
            // 
            // chart
            // 
            this.chart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chart.BackColor = System.Drawing.Color.Gray;
            this.chart.ChartManager = null;
            this.chart.Location = new System.Drawing.Point(3, 3);
            this.chart.MinimumSize = new System.Drawing.Size(120, 100);
            this.chart.Name = "chart";
            this.chart.Size = new System.Drawing.Size(535, 268);
            this.chart.TabIndex = 5;
            // 
            // SimpleChartPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chart);
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "SimpleChartPanel";
            this.Size = new System.Drawing.Size(553, 278);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
    #endregion SimpleChartPanel
}
