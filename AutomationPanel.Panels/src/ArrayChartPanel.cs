/*
 * Shows each element of an array channel as one horizontal bar in a LightningChart view, with the
 * element index on the X axis and the element's display value on the Y axis. Setting ValueChannel
 * or MaxElements locks the chart, clears it and rebuilds it from one RealtimeValue per element,
 * named Channel[0], Channel[1] and so on, until creation returns null or the element limit is
 * reached. OnUpdateData then refreshes those values, and OnUpdateUI copies them into the bars,
 * sizes the bars to the plot width and widens the Y range when a value nears its edges. The chart
 * object is the lock shared by these paths; the periodic ones skip a cycle rather than wait.
 * Settings persist through ReadWrite, and the panel is registered with AutomatedProperties while
 * its window handle exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using Arction.WinForms.Charting;
using Console.Shared;
using DevExpress.Utils;
using DevExpress.XtraBars;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.Layouting;
using Arction.WinForms.Charting.LegendBoxItems;
using Arction.WinForms.Charting.MarkerItems;
using Arction.WinForms.Charting.RangeAnnotations;
using Arction.WinForms.Charting.RangeBands;
using Arction.WinForms.Charting.SeriesXY;
using Arction.WinForms.Charting.Titles;
using Arction.WinForms.Charting.ToolArrows;
using Arction.WinForms.Charting.Tools;
using Arction.WinForms.Charting.Views;
using Arction.WinForms.Charting.Views.ViewPolar;
using Arction.WinForms.Charting.Views.ViewXY;

namespace Console
{
    [ConsolePanelAttribute]
    [DisplayNameLocalized(typeof(PanelsResources), "ARRAY_CHART")]
    public class ArrayChartPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport
    {
        /// <summary>
        /// The single series that holds every bar; bar i sits at X position i.
        /// </summary>
        BarSeries _barSeries = new BarSeries();
        /// <summary>
        /// Running extremes of the Y data, padded, used to size the Y axis; ClearChartData and the
        /// units-change message reset them to 0 and 1.
        /// </summary>
        double _minY, _maxY;
        /// <summary>
        /// One refreshed value per bar, in bar-index order, so entry i feeds bar i in OnUpdateUI.
        /// </summary>
        List<RealtimeValue> _lstArrayRV = new List<RealtimeValue>();
        List<RealtimeValue> _lstLabelRV = new List<RealtimeValue>();

        public ArrayChartPanel() : base(false)
        {
            InitializeComponent();

            // Registration with AutomatedProperties follows the handle's lifetime: added on
            // create, removed on destroy, skipped entirely in design mode.
            HandleDestroyed += ArrayChartPanel_HandleDestroyed;
            HandleCreated += ArrayChartPanel_HandleCreated;

            // The chart starts with placeholder bars so the panel shows something before a channel
            // is chosen.
            InitBarChart();
        }

        void ArrayChartPanel_HandleDestroyed(object sender, EventArgs e)
        {
            if (AppInfo.DesignMode)
                return;

            AutomatedProperties.Remove(this);
        }

        void ArrayChartPanel_HandleCreated(object sender, EventArgs e)
        {
            if (AppInfo.DesignMode)
                return;

            AutomatedProperties.Add(this);
        }

        void InitBarChart()
        {
            chart.BeginUpdate();

            //create bar-series with sample data 
            _barSeries.AddValue(0, -5, "-5", false);
            // The placeholder bars use X positions 0 to 4, matching the index positions real
            // elements get in SetupBarChart.
            _barSeries.AddValue(1, 75, "75", false);
            _barSeries.AddValue(2, 15, "15", false);
            _barSeries.AddValue(3, 35, "35", false);
            _barSeries.AddValue(4, 55, "55", false);
            chart.ViewXY.BarSeries.Add(_barSeries);

            //Configure value labels
            _barSeries.LabelStyle.Angle = 0;
            _barSeries.LabelStyle.VerticalAlign = BarsTitleVerticalAlign.Inside;
            // A negative distance together with Inside alignment places the value text within the
            // bar rather than beyond its end.
            _barSeries.LabelStyle.Distance = -15;

            //Configure stack mode
            chart.ViewXY.BarViewOptions.Grouping = BarsGrouping.ByLocation;

            //Configure bar spacing
            chart.ViewXY.BarViewOptions.BarSpacing = 0; //%

            //Configure bar orientation
            chart.ViewXY.BarViewOptions.Orientation = BarsOrientation.Horizontal;

            //Set chart to fit parent
            chart.Dock = DockStyle.Fill;

            //Titles
            chart.ViewXY.YAxes[0].Title.Text = "Array Channel Units";
            // A fixed 0 to 100 range fits the placeholder values; SetupBarChart replaces it once
            // real data is loaded.
            chart.ViewXY.YAxes[0].Minimum = 0;
            chart.ViewXY.YAxes[0].Maximum = 100;
            chart.ViewXY.YAxes[0].MajorGrid.Visible = _bShowYGrid;
            chart.ViewXY.XAxes[0].Title.Text = "";

            // Separation of value axis values should be auto, so everytime a value value is added, the axis min and max should be re-calculated
            chart.ViewXY.XAxes[0].ValueType = AxisValueType.Number;
            // The X range runs from -1 to the bar count, leaving one empty slot on each side; with
            // the 5 placeholder bars it is -1 to 5.
            chart.ViewXY.XAxes[0].SetRange(-1, _barSeries.ValuesCount);
            chart.ViewXY.XAxes[0].AutoFormatLabels = false;
            chart.ViewXY.XAxes[0].ZoomingEnabled = false;
            chart.ViewXY.XAxes[0].AutoDivSpacing = false;
            chart.ViewXY.XAxes[0].MajorGrid.Visible = _bShowXGrid;
            chart.ViewXY.XAxes[0].MajorDiv = 1D;
            // One major division per integer position: 5 bars give 6 divisions over the span -1 to
            // 5, so every bar index gets a tick.
            chart.ViewXY.XAxes[0].MajorDivCount = _barSeries.ValuesCount + 1;
            chart.ViewXY.XAxes[0].MinorDivCount = 1;
            chart.ViewXY.XAxes[0].AutoDivSpacing = false;
            chart.ViewXY.XAxes[0].MinorGrid.Visible = false;
            chart.ViewXY.XAxes[0].LabelsNumberFormat = "0";

            //Set title
            chart.Title.Text = "Array Channel Name";

            //Hide legend box
            chart.ViewXY.LegendBoxes.First().Visible = false;

            chart.ViewXY.BarViewOptions.IndexGroupingFitSideMargins = 0;

            // Reading from an empty element runs the read path once at construction; any setter it
            // reaches runs with _Loading true, so ValueChannel does not throw for a name that is
            // not a virtual output array.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<dummy/>");
            ReadWrite(true, doc.DocumentElement);

            chart.Title.MouseInteraction = false;
            // Title and axis mouse interaction, zooming, panning and mouse-button actions are all
            // switched off, so the user cannot move the view away from the layout the code
            // computes.
            chart.ViewXY.YAxes[0].Title.MouseInteraction = chart.ViewXY.XAxes[0].MouseInteraction = chart.ViewXY.YAxes[0].MouseInteraction = false;

			//Disable Y axis resizing using mouse.
			AxisY ytene = chart.ViewXY.YAxes[0];
			ytene.ZoomingEnabled = ytene.ZoomingEnabled = false;
            ytene.PanningEnabled = ytene.PanningEnabled = false;
            chart.ViewXY.ZoomPanOptions.AxisMouseWheelAction = AxisMouseWheelAction.None;
            var zoompan = chart.ViewXY.ZoomPanOptions;
            zoompan.LeftMouseButtonAction = zoompan.MiddleMouseButtonAction = zoompan.RightMouseButtonAction = MouseButtonAction.None;

            // A constant line in the X axis colour is added and made non-interactive so it cannot
            // be dragged.
            ConstantLine cl = new ConstantLine(chart.ViewXY, chart.ViewXY.XAxes[0], chart.ViewXY.YAxes[0]);
            cl.LineStyle.Color = chart.ViewXY.XAxes[0].AxisColor;
            cl.MouseInteraction = false;
            chart.ViewXY.ConstantLines.Add(cl);

            // Tick labels go through ArrayChartPanel_FormatValueLabel, which blanks ticks outside
            // the bar positions.
            chart.ViewXY.XAxes[0].FormatValueLabel += ArrayChartPanel_FormatValueLabel;
            chart.EndUpdate();
        }

        /// <summary>
        /// Labels only ticks that fall on a bar. With 5 bars the accepted window is -0.5 to 4.5, so
        /// ticks 0 to 4 print as integers and the padding ticks -1 and 5 print as a single space.
        /// </summary>
        string ArrayChartPanel_FormatValueLabel(object sender, FormatValueLabelEventArgs e)
        {
            double dVal = e.Value;
            if (dVal > -0.5 && dVal < (_barSeries.ValuesCount - 0.5))
                return dVal.ToString(chart.ViewXY.XAxes[0].LabelsNumberFormat);
            else
                return " ";
        }

        /// <summary>
        /// Callers lock the chart around this rebuild. It always clears first, so with no channel
        /// set the chart is simply left empty.
        /// </summary>
        void SetupBarChart()
        {
            ClearChartData();
            if (_rvValueChannel == null)
                return;
            chart.BeginUpdate();

            //Titles
            chart.Title.Text = _rvValueChannel.Label;
            chart.ViewXY.YAxes[0].Title.Text = _rvValueChannel.Units;
            chart.ViewXY.XAxes[0].Title.Text = "";

            // Create barchart data
            int nIndex = 0;
            double YAxisVal = 0;
            string ChannelName = _rvValueChannel.GetName();

            //Add values
            while (0 >= _nMaxElements || _barSeries.ValuesCount < _nMaxElements)
            {
                String Name = ChannelName + "[" + nIndex.ToString() + "]";
                RealtimeValue rv = RealtimeValue.Create(Name, -1);
                if (rv == null)
                    break;
                // Each element is refreshed once before its display value is read, so the initial
                // bar height is current rather than the default.
                rv.OnUpdateData();
                YAxisVal = 0;
                // YAxisVal is reset beforehand so that, if GetDisplayValue leaves it unchanged,
                // the bar gets 0 instead of the previous element's value.
                rv.GetDisplayValue(ref YAxisVal);
                if (_bShowChannelvalue == true)
                    _barSeries.AddValue(Convert.ToDouble(nIndex), YAxisVal, rv.Value, true);
                else
                    _barSeries.AddValue(Convert.ToDouble(nIndex), YAxisVal, "", true);
                _lstArrayRV.Add(rv);
                nIndex++;
                // The extremes start at 0 and 1 from ClearChartData, so the range always includes
                // 0 to 1 as well as every element value.
                if (YAxisVal > _maxY)
                    _maxY = YAxisVal;
                if (YAxisVal < _minY)
                    _minY = YAxisVal;
            }

            // Separation of value axis values should be auto, so everytime a value value is added, the axis min and max should be re-calculated
            chart.ViewXY.XAxes[0].SetRange(-1, _barSeries.ValuesCount);
            // The Y axis is padded by 10% of the span on each side. Values -5 and 75 give span 80,
            // so the axis runs from -13 to 83.
            chart.ViewXY.YAxes[0].Minimum = _minY - (_maxY - _minY) * 0.1;
            chart.ViewXY.YAxes[0].Maximum = _maxY + (_maxY - _minY) * 0.1;

            chart.ViewXY.XAxes[0].MajorDiv = 1;
            chart.ViewXY.XAxes[0].MajorDivCount = _barSeries.ValuesCount + 1;
            chart.ViewXY.XAxes[0].AutoDivSpacing = false;
            chart.EndUpdate();
        }

        /// <summary>
        /// Resets the series, element list and titles. _maxY is set to 1, not 0, so the span stays
        /// non-zero even when every value is 0; that case gives an axis of -0.1 to 1.1.
        /// </summary>
        void ClearChartData()
        {
            _barSeries.Clear();
            _lstArrayRV.Clear();
            _lstLabelRV.Clear();
            chart.ViewXY.XAxes[0].CustomTicks.Clear();
            _minY = 0;
            _maxY = 1;
            chart.Title.Text = "";
            chart.ViewXY.YAxes[0].Title.Text = "";
        }

        /// <summary>
        /// Only refreshes the element values; OnUpdateUI later reads what this pulled. If another
        /// thread holds the chart lock, this cycle is skipped instead of blocking.
        /// </summary>
        public void OnUpdateData()
        {
            if (!Monitor.TryEnter(chart))
                return;

            for (int index = 0; index < _lstArrayRV.Count; index++)
                _lstArrayRV[index].OnUpdateData();

            Monitor.Exit(chart);
        }

        /// <summary>
        /// Copies the element values into the bars, resizes the bars and widens the Y axis. It also
        /// runs from the ShowChannelValue setter to relabel the bars at once.
        /// </summary>
        public void OnUpdateUI()
        {
            //Handle not displayable case, but only if EX-panel has been displayed at least once.
            if (!IsHandleCreated && !IsDisposed)
                return;

            //Skip if there are no rows or columns in the chart
            if (_barSeries.ValuesCount == 0)
                return;

            //Exit silently if chart has been locked
            if (!Monitor.TryEnter(chart))
                return;

            // Adjust the bar thickness to fill the whole window (at least horizontally)
            Rectangle MarginsRectangle = chart.ViewXY.GetMarginsRect();
            // Bars fill three quarters of the plot width. With a 400 pixel wide plot and 5 bars
            // that is 1200 / 20 = 60 pixels; integer division can reach 0 for many bars, so the
            // result is kept at least 1.
            int NewBarThickness = Math.Max((3 * MarginsRectangle.Width) / (4 * _barSeries.ValuesCount), 1);

            chart.BeginUpdate();
            // Only assigning the thickness when it differs avoids touching the series when the
            // size has not changed.
            if (_barSeries.BarThickness != NewBarThickness)
                _barSeries.BarThickness = NewBarThickness;

            // Update values
            double YAxisVal = 0;
            string BarLabel;
            for (int i = 0; i < _barSeries.ValuesCount; i++)
            {
                // Bars with no matching element, such as the placeholder bars, keep their current
                // value and are only relabelled.
                if (i < _lstArrayRV.Count)
                {
                    _lstArrayRV[i].GetDisplayValue(ref YAxisVal);

                    if (_bShowChannelvalue == true)
                        BarLabel = _lstArrayRV[i].Value;
                    else
                        BarLabel = "";
                }
                else
                {
                    YAxisVal = _barSeries.Values[i].Value;
                    if (_bShowChannelvalue == true)
                        BarLabel = YAxisVal.ToString();
                    else
                        BarLabel = "";
                }
                _barSeries.SetValue(i, Convert.ToDouble(i), YAxisVal, BarLabel, false);

                // The range widens whenever a value comes within 10% of the span of an edge. With
                // 0 to 100 and a value of 95, 95 + 10 exceeds 100, so _maxY becomes 105.
                double Delta = _maxY - _minY;
                if (YAxisVal + 0.1 * Delta > _maxY)
                    _maxY = YAxisVal + 0.1 * Delta;
                if (YAxisVal - 0.1 * Delta < _minY)
                    _minY = YAxisVal - 0.1 * Delta;
            }

            // The axis limits are only ever pushed outward here, so the axis grows with the data
            // and does not shrink between rebuilds.
            if (chart.ViewXY.YAxes[0].Minimum > _minY)
                chart.ViewXY.YAxes[0].Minimum = _minY;
            if (chart.ViewXY.YAxes[0].Maximum < _maxY)
                chart.ViewXY.YAxes[0].Maximum = _maxY;

            chart.EndUpdate();
            Monitor.Exit(chart);
        }

        public void OnMessage(string Message)
        {
            if (Message == "DisplayLabelTypeChanged")
            {
                if (_rvValueChannel != null)
                {
                    // After LabelField is reassigned, the title is re-read from the channel's
                    // Label.
                    _rvValueChannel.LabelField = RealtimeValue.LABEL_FIELD_TYPE.None - 1;
                    chart.Title.Text = _rvValueChannel.Label;
                }
            }
            else if (Message == "DisplayUnitsTypeChanged")
            {
                if (_rvValueChannel != null)
                {
                    // The channel and every element get the same unit-system value, so the axis
                    // title and the bar values switch units together.
                    _rvValueChannel.UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.None - 1;
                    foreach (RealtimeValue rv in _lstArrayRV)
                        rv.UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.None - 1;

                    chart.ViewXY.YAxes[0].Title.Text = _rvValueChannel.Units;
                    // The extremes and axis are reset to 0 and 1 so that values in the new units
                    // rebuild the range in OnUpdateUI instead of keeping limits from the old
                    // units.
                    chart.ViewXY.YAxes[0].Minimum = _minY = 0;
                    chart.ViewXY.YAxes[0].Maximum = _maxY = 1;
                }
            }
        }

        int _CircuitIndex = -1;
        public int CircuitIndex { set { _CircuitIndex = value; } }

        bool _Loading = false;
        RealtimeValue _rvValueChannel = null;
        string _sValueChannelName = string.Empty;
        string _ID = "";

        bool _bShowXGrid;
        bool _bShowYGrid;
        public bool IsDirty { get; set; }

        public DevExpress.XtraBars.PopupMenu Actions { get { return null; } }
        public bool ReadOnly { get; set; }
        bool CanRefresh { get { return true; } }

        /// <summary>
        /// The same call loads (Read true) or saves (Read false) every persisted property. _Loading
        /// is true only during a read, which lets ValueChannel accept names it would otherwise
        /// reject.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            _Loading = Read;
            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(Read, node, this, "ValueChannel", _sValueChannelName);
            Xml.ReadWritePropertyElement(Read, node, this, "ShowChannelValue", _bShowChannelvalue);
            Xml.ReadWritePropertyElement(Read, node, this, "ShowXGrid", _bShowXGrid);
            Xml.ReadWritePropertyElement(Read, node, this, "ShowYGrid", _bShowYGrid);
            Xml.ReadWritePropertyElement(Read, node, this, "BarColor", Color.Blue);
            Xml.ReadWritePropertyElement(Read, node, this, "BackgroundColor", Color.Transparent);
            Xml.ReadWritePropertyElement(Read, node, this, "ForegroundColor", Color.White);
            Xml.ReadWritePropertyElement(Read, node, this, "BarValueColor", Color.White);
            Xml.ReadWritePropertyElement(Read, node, this, "BarValueFont", Defaults.DefaultFont);
            Xml.ReadWritePropertyElement(Read, node, this, "ChartFont", Defaults.DefaultFont);
            Xml.ReadWritePropertyElement(Read, node, this, "MaxElements", _nMaxElements);

            _Loading = false;
        }

        public void UpdateHandles()
        {
        }

        [ConsoleBrowsable(true)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                // The panel is removed from AutomatedProperties before the ID changes and added
                // again after it.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        public IAutomationSupport AutomationParent { get; set; }

        [ConsoleBrowsable(true)]
        [AutomationEnabled()]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "ARRAY_CHART_CHANNEL")]
        [DescriptionLocalized(typeof(PanelsResources), "ARRAY_CHART_CHANNEL_DESC")]
        [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ValueChannel
        {
            get
            {
                return _sValueChannelName;
            }
            set
            {
                // Any index suffix is dropped from the stored name, so "Pump[3]" is stored as
                // "Pump". The channel type, though, is checked on the full value as given.
                int nBracket = value.IndexOf('[');
                string strChannelNoArray = (nBracket == -1) ? value : value.Substring(0, nBracket);
                if (RDB.GetChannelType(value) == RDB.RDBGetChanTypeNum("Virtual Output Array"))
                {
                    // The chart lock keeps OnUpdateData and OnUpdateUI out while the series and
                    // element list are rebuilt; both give up on TryEnter rather than wait.
                    Monitor.Enter(chart);
                    _sValueChannelName = strChannelNoArray;
                    _rvValueChannel = RealtimeValue.Create(_sValueChannelName, -1);
                    SetupBarChart();
                    IsDirty = true;
                    Monitor.Exit(chart);
                }
                else if (!_Loading && !String.IsNullOrEmpty(value))
                    throw new ArgumentException(PanelsResources.ARRAY_CHART_INVALID_CHANTYPE);
            }
        }

        [ConsoleBrowsableAttribute(true)]
        [AutomationEnabledAttribute()]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_CHART_BACKGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "ARRAY_CHART_BACKGROUND_COLOR_DESC")]
        public Color BackgroundColor
        {
            get
            {
                return chart.ViewXY.GraphBackground.Color;
            }
            set
            {
                // Setting the gradient colour to the same value gives a flat, single-colour
                // background.
                chart.ViewXY.GraphBackground.Color = chart.ViewXY.GraphBackground.GradientColor = value;
                IsDirty = true;
            }
        }

        [ConsoleBrowsableAttribute(true)]
        [AutomationEnabledAttribute()]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ARRAY_CHART_FOREGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "ARRAY_CHART_FOREGROUND_COLOR_DESC")]
        public Color ForegroundColor
        {
            get
            {
                return chart.Title.Color;
            }
            set
            {
                // One colour is applied to the title and to both axes' labels and titles.
                chart.Title.Color = chart.ViewXY.XAxes[0].LabelsColor = chart.ViewXY.XAxes[0].Title.Color = chart.ViewXY.YAxes[0].LabelsColor = chart.ViewXY.YAxes[0].Title.Color = value;
                IsDirty = true;
            }
        }

        [ConsoleBrowsableAttribute(true)]
        [AutomationEnabledAttribute()]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ARRAY_CHART_BAR_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "ARRAY_CHART_BAR_COLOR_DESC")]
        public Color BarColor
        {
            get
            {
                return _barSeries.Fill.Color;
            }
            set
            {
                // The fill and gradient colours are set equal, so every bar is drawn in one flat
                // colour.
                _barSeries.Fill.Color = _barSeries.Fill.GradientColor = value;
                IsDirty = true;
            }
        }

        Font _ChartFont = Defaults.DefaultFont;
        [ConsoleBrowsableAttribute(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ARRAY_CHART_VALUE_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "ARRAY_CHART_VALUE_FONT_DESC")]
        public Font ChartFont
        {
            get
            {
                return _ChartFont;
            }
            set
            {
                _ChartFont = value;
                // Each chart element gets its own result from Clonable.Clone instead of sharing
                // the Font instance kept in _ChartFont.
                chart.Title.Font = Clonable.Clone<Font>(value, null);
                chart.ViewXY.XAxes[0].LabelsFont = Clonable.Clone<Font>(value, null);
                chart.ViewXY.XAxes[0].Title.Font = Clonable.Clone<Font>(value, null);
                chart.ViewXY.YAxes[0].Title.Font = Clonable.Clone<Font>(value, null);
                chart.ViewXY.YAxes[0].LabelsFont = Clonable.Clone<Font>(value, null);
                IsDirty = true;
            }
        }

        [ConsoleBrowsableAttribute(true)]
        [AutomationEnabledAttribute()]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ARRAY_CHART_BARVALUE_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "ARRAY_CHART_BARVALUE_COLOR_DESC")]
        public Color BarValueColor
        {
            get
            {
                return _barSeries.LabelStyle.Color;
            }
            set
            {
                _barSeries.LabelStyle.Color = value;
                IsDirty = true;
            }
        }

        Font _BarValueFont = Defaults.DefaultFont;
        [ConsoleBrowsableAttribute(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ARRAY_CHART_BARVALUE_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "ARRAY_CHART_BARVALUE_FONT_DESC")]
        public Font BarValueFont
        {
            get
            {
                return _BarValueFont;
            }
            set
            {
                _BarValueFont = value;
                // The label style gets a clone; _BarValueFont keeps the value that was passed in,
                // and that is what the getter returns.
                _barSeries.LabelStyle.Font = Clonable.Clone<Font>(value, null);
                IsDirty = true;
            }
        }

        bool _bShowChannelvalue = true;
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ARRAY_CHART_SHOW_VALUE")]
        [DescriptionLocalized(typeof(PanelsResources), "ARRAY_CHART_SHOW_VALUE_DESC")]
        public bool ShowChannelValue
        {
            get
            {
                return _bShowChannelvalue;
            }
            set
            {
                _bShowChannelvalue = value;
                // Relabels the bars immediately instead of waiting for the next update cycle.
                OnUpdateUI();
                IsDirty = true;
            }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ARRAY_CHART_SHOW_XGRID")]
        [DescriptionLocalized(typeof(PanelsResources), "ARRAY_CHART_SHOW_XGRID_DESC")]
        public bool ShowXGrid
        {
            get
            {
                return _bShowXGrid;
            }
            set
            {
                _bShowXGrid = value;
                // The flag is stored so InitBarChart can apply the same visibility when the chart
                // is set up.
                chart.ViewXY.XAxes[0].MajorGrid.Visible = value;
                IsDirty = true;
            }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ARRAY_CHART_SHOW_YGRID")]
        [DescriptionLocalized(typeof(PanelsResources), "ARRAY_CHART_SHOW_YGRID_DESC")]
        public bool ShowYGrid
        {
            get
            {
                return _bShowYGrid;
            }
            set
            {
                _bShowYGrid = value;
                chart.ViewXY.YAxes[0].MajorGrid.Visible = value;
                IsDirty = true;
            }
        }

        int _nMaxElements;
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ARRAY_CHART_MAX_ELEMENTS")]
        [DescriptionLocalized(typeof(PanelsResources), "ARRAY_CHART_MAX_ELEMENTS_DESC")]
        [AutomationEnabledAttribute()]
        public int MaxElements
        {
            get
            {
                return _nMaxElements;
            }
            set
            {
                // A change rebuilds the bars only when a channel is set; with no channel the new
                // limit takes effect on the next ValueChannel assignment.
                _nMaxElements = value;
                if (_rvValueChannel != null)
                {
                    Monitor.Enter(chart);
                    SetupBarChart();
                    Monitor.Exit(chart);
                }
                IsDirty = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when disposing, then defers to the base class.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Arction.WinForms.Charting.LightningChartUltimate chart;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArrayChartPanel));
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
            this.chart.Location = new System.Drawing.Point(3, 0);
            this.chart.MinimumSize = new System.Drawing.Size(120, 100);
            this.chart.Name = "chart";
            this.chart.Size = new System.Drawing.Size(434, 261);
            this.chart.TabIndex = 6;
            // 
            // ArrayChartPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chart);
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "ArrayChartPanel";
            this.Size = new System.Drawing.Size(440, 264);
            this.ResumeLayout(false);
        }
    }
}
