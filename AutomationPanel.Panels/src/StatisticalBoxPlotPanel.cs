/*
 * Shows one box-and-whisker figure per channel on a LightningChart view, with a statistics table
 * below it, inside a console panel. A caller polls OnUpdateData, which throttles by Frequency,
 * refreshes each channel's values under _lockUpdate and drains mailslot messages. OnUpdateUI then
 * redraws on the GUI thread when _iRefresh shows new data. Boxes are PolygonSeries and whiskers
 * are LineCollections, both kept in the chart at the same index as their channel in Channels.
 * Settings round-trip through ReadWrite as XML elements named after the properties. Without
 * hardware rendering support no chart is built, and the polling, message and layout entry points
 * return at once.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Arction.WinForms.Charting;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.ChartManager;
using Arction.WinForms.Charting.Markers;
using Arction.WinForms.Charting.SeriesXY;
using Arction.WinForms.Charting.Views.ViewXY;
using Console.Shared;
using DevExpress.XtraBars;

namespace Console
{
    /// <summary>
    /// Box plot graphic indicator.
    /// </summary>
    [DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT")]
    [ConsolePanel]
    public class StatisticalBoxPlotPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport
    {
        #region IConsolePanel

        /// <summary>
        /// Called to query for data and process notification messages.
        /// </summary>
        public void OnUpdateData()
        {
            // With no hardware rendering the constructor never created _chart, so this method
            // leaves before touching it.
            if (!_bHWOK)
                return;

            // Called on every poll despite its name; TimerHandler itself decides from elapsed
            // ticks whether enough time has passed to refresh channel data.
            TimerHandler(null);

            if (null != _mailslot)
            {
                // Check fills source and message by reference, and the loop drains every queued
                // message in one poll until Check returns false; only the message text decides
                // what OnMessage does.
                string source = string.Empty;
                string message = string.Empty;
                while (_mailslot.Check(ref source, ref message))
                {
                    OnMessage(message);
                }
            }
        }

        /// <summary>
        /// Called from the gui thread to refresh the indicator.
        /// </summary>
        public void OnUpdateUI()
        {
            // Drawing happens here rather than in OnUpdateData, so chart and grid controls are
            // only touched from the GUI thread that calls this method.
            if (!_bHWOK)
                return;

            // _iRefresh counts data updates since the last redraw, so several updates collapse
            // into one OnTick. Nothing is drawn while a deactivated message keeps the chart
            // hidden, but the counter keeps rising, so the first redraw after activation happens
            // on the next call.
            if (_chart.Visible && 0 < _iRefresh)
            {
                _iRefresh = 0;
                OnTick();
            }
        }

        /// <summary>
        /// Handle a notification message.
        /// </summary>
        /// <param name="message"></param>
        public void OnMessage(string message)
        {
            if (!_bHWOK)
                return;
            // ViewXY doubles as the lock object that UpdateChart also takes, so a visibility
            // change never interleaves with a redraw in progress.
            if (_chart.ViewXY == null)
                return;

            // Comparisons ignore case, so Activated and activated act alike; any other message
            // text is ignored.
            if (message.Equals(msg_deactivated, StringComparison.OrdinalIgnoreCase))
            {
                lock (_chart.ViewXY)
                {
                    _chart.Visible = false;
                }
            }
            else if (message.Equals(msg_activated, StringComparison.OrdinalIgnoreCase))
            {
                lock (_chart.ViewXY)
                {
                    _chart.Visible = true;
                }
            }
            else if (message.Equals(msg_DisplayLabelTypeChanged, StringComparison.OrdinalIgnoreCase))
            {
                // The self-assignment matters: the LabelField setter pushes the value to every
                // channel even when it is unchanged, so each channel receives it again.
                LabelField = LabelField;
            }
            else if (message.Equals(msg_DisplayUnitsTypeChanged, StringComparison.OrdinalIgnoreCase))
            {
                // Same self-assignment: the UnitSystem setter re-pushes the unit system to each
                // channel, recomputes the Y axis units text and refits the axis in FIT mode.
                UnitSystem = UnitSystem;
            }
        }

        /// <summary>
        /// Set the circuit index.
        /// </summary>
        public int CircuitIndex
        {
            set { _CircuitIndex = value; }
        }

        /// <summary>
        /// Get/set dirty flag, external callers will only check this.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // The panel counts as dirty when its own flag is set or any channel reports dirty;
                // the first dirty channel ends the scan.
                bool isDirty = this._Dirty;
                if (!isDirty && Channels != null)
                {
                    foreach (StatisticalBoxPlotChannel ch in Channels)
                    {
                        if (ch.IsDirty)
                        {
                            isDirty = ch.IsDirty;
                            break;
                        }

                    }
                }
                return isDirty;
            }
            set
            {
                this._Dirty = value;
                // Clearing propagates to every channel so the getter stops reporting dirty;
                // setting true marks only the panel and leaves channel flags alone.
                if (value == false && Channels.Count > 0)
                {
                    foreach (StatisticalBoxPlotChannel ch in Channels)
                    {
                        ch.IsDirty = value;
                    }
                }
            }
        }
        #region IAutomationSupport

        /// <summary>
        /// Automation id of the panel.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                // Remove, assign, Add in that order, so the panel is put back into
                // AutomatedProperties only after _ID carries the new value.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Implemented explicitly, so this auto-property is reachable only through an
        /// IAutomationSupport reference.
        /// </summary>
        IAutomationSupport IAutomationSupport.AutomationParent { get; set; }

        #endregion
        /// <summary>
        /// Backs APID; empty until APID is assigned or read from XML.
        /// </summary>
        private string _ID = "";
        private int _CircuitIndex = -1;

        #region Popup menu actions
        /// <summary>
        /// Do not display a menu 
        /// </summary>
        public PopupMenu Actions
        {
            get { return null; }
        }
        #endregion

        /// <summary>
        /// Panel-level half of IsDirty; AxisLabelFont and the collection-change handler set it
        /// directly to mark the panel alone.
        /// </summary>
        internal bool _Dirty;
        private bool _ReadOnly = false;
        /// <summary>
        /// Copy of the layout node kept while hardware rendering is missing, so ReadWrite can write
        /// the same settings back unchanged.
        /// </summary>
        private XmlNode _savedNode;

        /// <summary>
        /// Get/set ReadOnly
        /// Set ReadOnly to true is required before doing any automation property changes.
        /// Otherwise you will break the checker validation.
        /// </summary>
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }
        #region System Drawing - Not localized.

        public void ReadWrite(bool read, XmlNode node)
        {
            // Without a chart no property can be applied. Reading keeps a deep clone of the node,
            // and writing re-imports its children into the target, so a layout saved on a machine
            // without hardware support keeps all its settings. If nothing was read first, writing
            // adds nothing.
            if (!_bHWOK)
            {
                if (read)
                {
                    _savedNode = node.Clone();
                }
                else if (_savedNode != null)
                {
                    foreach (XmlNode n in _savedNode.ChildNodes)
                    {
                        // ImportNode is needed because the saved children belong to another
                        // document; appending them directly would throw.
                        XmlNode temp = node.OwnerDocument.ImportNode(n, true);
                        node.AppendChild(temp);
                    }
                }
                return;
            }

            // These two go through the shared Xml helper with defaults; every other property below
            // is handled by hand with type converters.
            Xml.ReadWritePropertyElement(read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(read, node, this, "VisibleEx", true);

            // The converters work in the invariant culture in both directions, so colours and
            // fonts read the same whatever the machine locale.
            ColorConverter colorConverter = new ColorConverter();
            FontConverter fontConverter = new FontConverter();
            PointConverter pointConverter = new PointConverter();

            if (read)
            {
                // _loading stops Frequency from marking the panel dirty, lets MaximumValue accept
                // a value equal to the current minimum, and makes UpdateValues return false while
                // properties are only half applied.
                _loading = true;
                // Each element is optional; a missing one leaves the current value, so a layout
                // lacking an element still loads with that setting at its default.
                XmlNode InnerColorNode = node.SelectSingleNode(GetName(() => InnerColor));
                if (InnerColorNode != null)
                    this.InnerColor = (Color)colorConverter.ConvertFromInvariantString(InnerColorNode.InnerText);

                InnerColorNode = node.SelectSingleNode(GetName(() => InnerGradientColor));
                if (InnerColorNode != null)
                    this.InnerGradientColor = (Color)colorConverter.ConvertFromInvariantString(InnerColorNode.InnerText);

                InnerColorNode = node.SelectSingleNode(GetName(() => OuterColor));
                if (InnerColorNode != null)
                    this.OuterColor = (Color)colorConverter.ConvertFromInvariantString(InnerColorNode.InnerText);

                InnerColorNode = node.SelectSingleNode(GetName(() => OuterGradientColor));
                if (InnerColorNode != null)
                    this.OuterGradientColor = (Color)colorConverter.ConvertFromInvariantString(InnerColorNode.InnerText);

                // Convert.ToBoolean accepts the True/False text written by bool.ToString and
                // throws on anything else.
                XmlNode ShowTableNode = node.SelectSingleNode(GetName(() => ShowTable));
                if (ShowTableNode != null)
                    this.ShowTable = Convert.ToBoolean(ShowTableNode.InnerText);

                // Enum.Parse takes the member name written by ToString, such as Hz2; an unknown
                // name throws and stops the rest of the read.
                XmlNode UpdateRateNode = node.SelectSingleNode(GetName(() => Frequency));
                if (UpdateRateNode != null)
                    this.Frequency = (STATISTICALBOXPLOT_UPDATE_RATE)Enum.Parse(typeof(STATISTICALBOXPLOT_UPDATE_RATE), UpdateRateNode.InnerText);

                // Goes through the MailslotName setter, which adds the prefix and opens the
                // mailslot.
                XmlNode MailslotNode = node.SelectSingleNode(GetName(() => MailslotName));
                if (MailslotNode != null)
                    this.MailslotName = MailslotNode.InnerText;

                XmlNode LabelFieldNode = node.SelectSingleNode(GetName(() => LabelField));
                if (LabelFieldNode != null)
                    this.LabelField = (RealtimeValue.LABEL_FIELD_TYPE)Enum.Parse(typeof(RealtimeValue.LABEL_FIELD_TYPE), LabelFieldNode.InnerText);

                // Only the axis labels and units get this font, and each gets its own clone.
                XmlNode AxisLabFontNode = node.SelectSingleNode(GetName(() => AxisLabelFont));
                if (AxisLabFontNode != null)
                    this.AxisLabelFont = (Font)fontConverter.ConvertFromInvariantString(AxisLabFontNode.InnerText);

                XmlNode AxisColorNode = node.SelectSingleNode(GetName(() => AxisColor));
                if (AxisColorNode != null)
                    this.AxisColor = (Color)colorConverter.ConvertFromInvariantString(AxisColorNode.InnerText);

                XmlNode GridVisibleNode = node.SelectSingleNode(GetName(() => GridVisible));
                if (GridVisibleNode != null)
                    this.GridVisible = Convert.ToBoolean(GridVisibleNode.InnerText);

                // Doubles go through ParseStoredDouble, which tries invariant text first and then
                // falls back to the current culture.
                XmlNode MajorTickSpacingNode = node.SelectSingleNode(GetName(() => MajorTickSpacing));
                if (MajorTickSpacingNode != null)
                    this.MajorTickSpacing = ParseStoredDouble(MajorTickSpacingNode.InnerText);

                // Maximum is applied before Minimum. With defaults 0 and 1, a layout holding max 0
                // and min -5 loads only because _loading lets the maximum equal the current
                // minimum 0; the minimum -5 then differs from the new maximum 0 and is accepted.
                XmlNode MaximumValueNode = node.SelectSingleNode(GetName(() => MaximumValue));
                if (MaximumValueNode != null)
                    this.MaximumValue = ParseStoredDouble(MaximumValueNode.InnerText);

                XmlNode MinimumValueNode = node.SelectSingleNode(GetName(() => MinimumValue));
                if (MinimumValueNode != null)
                    this.MinimumValue = ParseStoredDouble(MinimumValueNode.InnerText);

                XmlNode MinorTickCountNode = node.SelectSingleNode(GetName(() => MinorTickCount));
                if (MinorTickCountNode != null)
                    this.MinorTickCount = Convert.ToInt32(MinorTickCountNode.InnerText);

                XmlNode PrecisionNode = node.SelectSingleNode(GetName(() => Precision));
                if (PrecisionNode != null)
                    this.Precision = (RealtimeValue.PRECISION_TYPE)Enum.Parse(typeof(RealtimeValue.PRECISION_TYPE), PrecisionNode.InnerText);

                // RangeOptions is read after the range, tick and precision values, because in
                // FIXED mode its setter copies those values onto the Y axis.
                XmlNode RangeOptionsNode = node.SelectSingleNode(GetName(() => RangeOptions));
                if (RangeOptionsNode != null)
                    this.RangeOptions = (AXIS_RANGE_OPTIONS)Enum.Parse(typeof(AXIS_RANGE_OPTIONS), RangeOptionsNode.InnerText);
                
                // Read before Channels, so the setter only reaches channels already in the
                // collection; channels read below keep whatever their own XML holds.
                XmlNode UnitSystemNode = node.SelectSingleNode(GetName(() => UnitSystem));
                if (UnitSystemNode != null)
                    this.UnitSystem = (RealtimeValue.UNIT_SYSTEM_TYPE)Enum.Parse(typeof(RealtimeValue.UNIT_SYSTEM_TYPE), UnitSystemNode.InnerText);

                // Channels are appended, not replaced. Each Add raises CollectionChanged, which
                // draws its box and rebuilds the table, so reading into a panel that already has
                // channels adds to them.
                XmlNode ChannelsNode = node.SelectSingleNode(GetName(() => Channels));
                if (ChannelsNode != null)
                {
                    int count = ChannelsNode.ChildNodes.Count;
                    for (int i = 0; count > i; i++)
                    {
                        XmlNode Child = ChannelsNode.ChildNodes[i];
                        StatisticalBoxPlotChannel item = new StatisticalBoxPlotChannel();
                        // The same read flag is passed down, so each channel parses its own child
                        // element.
                        item.ReadWrite(read, Child);
                        this.Channels.Add(item);
                    }
                }

                _loading = false;
            }
            else
            {
                // Elements are written in the same order as they are read, each named by GetName,
                // so renaming a property renames its element, and stored layouts that use the old
                // name are no longer found.
                XmlNode InnerColorNode = node.OwnerDocument.CreateElement(GetName(() => InnerColor));
                InnerColorNode.InnerText = colorConverter.ConvertToInvariantString(InnerColor);
                node.AppendChild(InnerColorNode);

                InnerColorNode = node.OwnerDocument.CreateElement(GetName(() => InnerGradientColor));
                InnerColorNode.InnerText = colorConverter.ConvertToInvariantString(InnerGradientColor);
                node.AppendChild(InnerColorNode);

                InnerColorNode = node.OwnerDocument.CreateElement(GetName(() => OuterColor));
                InnerColorNode.InnerText = colorConverter.ConvertToInvariantString(OuterColor);
                node.AppendChild(InnerColorNode);

                InnerColorNode = node.OwnerDocument.CreateElement(GetName(() => OuterGradientColor));
                InnerColorNode.InnerText = colorConverter.ConvertToInvariantString(OuterGradientColor);
                node.AppendChild(InnerColorNode);

                XmlNode ShowTableNode = node.OwnerDocument.CreateElement(GetName(() => ShowTable));
                // bool.ToString gives True or False, which Convert.ToBoolean reads back.
                ShowTableNode.InnerText = this.ShowTable.ToString();
                node.AppendChild(ShowTableNode);

                XmlNode UpdateRateNode = node.OwnerDocument.CreateElement(GetName(() => Frequency));
                UpdateRateNode.InnerText = this.Frequency.ToString();
                node.AppendChild(UpdateRateNode);

                XmlNode MailslotNode = node.OwnerDocument.CreateElement(GetName(() => MailslotName));
                MailslotNode.InnerText = MailslotName;
                node.AppendChild(MailslotNode);

                XmlNode LabelFieldNode = node.OwnerDocument.CreateElement(GetName(() => LabelField));
                LabelFieldNode.InnerText = this.LabelField.ToString();
                node.AppendChild(LabelFieldNode);

                XmlNode AxisLabFontNode = node.OwnerDocument.CreateElement(GetName(() => AxisLabelFont));
                AxisLabFontNode.InnerText = fontConverter.ConvertToInvariantString(AxisLabelFont);
                node.AppendChild(AxisLabFontNode);

                XmlNode AxisColorNode = node.OwnerDocument.CreateElement(GetName(() => AxisColor));
                AxisColorNode.InnerText = colorConverter.ConvertToInvariantString(AxisColor);
                node.AppendChild(AxisColorNode);

                XmlNode GridVisibleNode = node.OwnerDocument.CreateElement(GetName(() => GridVisible));
                GridVisibleNode.InnerText = this.GridVisible.ToString();
                node.AppendChild(GridVisibleNode);

                XmlNode MajorTickSpacingNode = node.OwnerDocument.CreateElement(GetName(() => MajorTickSpacing));
                // Doubles are written in the invariant culture, e.g. 0.25 as 0.25 rather than
                // 0,25, so the first attempt in ParseStoredDouble succeeds.
                MajorTickSpacingNode.InnerText = this.MajorTickSpacing.ToString(CultureInfo.InvariantCulture);
                node.AppendChild(MajorTickSpacingNode);

                XmlNode MaximumValueNode = node.OwnerDocument.CreateElement(GetName(() => MaximumValue));
                MaximumValueNode.InnerText = this.MaximumValue.ToString(CultureInfo.InvariantCulture);
                node.AppendChild(MaximumValueNode);

                XmlNode MinimumValueNode = node.OwnerDocument.CreateElement(GetName(() => MinimumValue));
                MinimumValueNode.InnerText = this.MinimumValue.ToString(CultureInfo.InvariantCulture);
                node.AppendChild(MinimumValueNode);

                XmlNode MinorTickCountNode = node.OwnerDocument.CreateElement(GetName(() => MinorTickCount));
                MinorTickCountNode.InnerText = this.MinorTickCount.ToString();
                node.AppendChild(MinorTickCountNode);

                XmlNode PrecisionNode = node.OwnerDocument.CreateElement(GetName(() => Precision));
                PrecisionNode.InnerText = this.Precision.ToString();
                node.AppendChild(PrecisionNode);

                XmlNode RangeOptionsNode = node.OwnerDocument.CreateElement(GetName(() => RangeOptions));
                RangeOptionsNode.InnerText = this.RangeOptions.ToString();
                node.AppendChild(RangeOptionsNode);

                XmlNode UnitSystemNode = node.OwnerDocument.CreateElement(GetName(() => UnitSystem));
                UnitSystemNode.InnerText = this.UnitSystem.ToString();
                node.AppendChild(UnitSystemNode);

                // Each channel becomes a child element named after the StatisticalBoxPlotChannel
                // type; reading does not check that name and parses every child in order.
                XmlNode ChannelsNode = node.OwnerDocument.CreateElement(GetName(() => Channels));
                foreach (StatisticalBoxPlotChannel item in Channels)
                {
                    XmlNode Child = node.OwnerDocument.CreateElement(typeof(StatisticalBoxPlotChannel).Name);
                    item.ReadWrite(read, Child);
                    ChannelsNode.AppendChild(Child);
                }
                node.AppendChild(ChannelsNode);

            }
        }
        #endregion

        /// <summary>
        /// Refresh the channel handles.
        /// </summary>
        public void UpdateHandles()
        {
            // No chart exists without hardware support, and no refresh happens while the panel is
            // deactivated and the chart is hidden.
            if (!_bHWOK)
                return;
            if (!_chart.Visible)
                return;

            // The dirty state is captured first and restored afterwards, so re-resolving handles
            // never counts as an edit.
            bool isDirty = IsDirty;
            foreach (StatisticalBoxPlotChannel ch in Channels)
            {
                // Reassigning ChannelName makes each channel run its setter again; any dirty flag
                // this raises is undone below.
                ch.ChannelName = ch.ChannelName;
            }
            // Restoring a clean state also clears every channel flag through the IsDirty setter.
            IsDirty = isDirty;
        }
        #endregion

        #region Constructor & Destructor

        public StatisticalBoxPlotPanel()
            : base(false)
        {
            // Without hardware rendering the panel shows only a centred orange notice and returns
            // before InitializeComponent, so _chart, dataGridView1 and the event hooks never
            // exist.
            if (!_bHWOK)
            {
                Label XT = new Label();
                XT.Font = new Font(SystemFonts.CaptionFont.FontFamily, 16, FontStyle.Bold);
                XT.Dock = DockStyle.Fill;
                XT.ForeColor = Color.Orange;
                XT.Text = PanelsResources.CHART_UNSUPPORTED_DRIVER;
                XT.TextAlign = ContentAlignment.MiddleCenter;
                this.Controls.Add(XT);
                XT.Show();
                return;
            }

            // Must come first, because the axes, the grid and the Load hook used below are created
            // here.
            InitializeComponent();

            // Starts from a clone of the chart's own label font, so the property reports what the
            // axis already uses without sharing the Font object.
            _AxisLabelFont = (YAxis.LabelsFont.Clone() as Font);
            // The chart is disposed through this event; the Dispose override only handles
            // components.
            this.Disposed += new EventHandler(ChartPanel_Disposed);
            // From here on, every change to Channels redraws the chart and rebuilds the table.
            Channels.CollectionChanged += Channels_CollectionChanged;

            // Registration in AutomatedProperties follows the window handle: added when the handle
            // is created and removed when it is destroyed.
            HandleCreated += StatisticalBoxPlotPanel_HandleCreated;

            HandleDestroyed += StatisticalBoxPlotPanel_HandleDestroyed;

            // Runs last, so SetAxisColor and the range setup see the field defaults and the chart
            // built above.
            InitializeSetup();
        }        

        private void StatisticalBoxPlotPanel_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        private void StatisticalBoxPlotPanel_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }

        private void StatisticalBoxPlotPanel_Load(object sender, EventArgs e)
        {
            // Load is wired only inside InitializeComponent, which runs only with hardware
            // support, so this always makes the chart visible.
            _chart.Visible = _bHWOK;
            // With scroll bars off, the grid is sized to its visible rows plus the header so every
            // row shows; e.g. 5 visible rows of 22 px and a 23 px header give 133 px.
            dataGridView1.Height = dataGridView1.Rows.GetRowsHeight(DataGridViewElementStates.Visible) + dataGridView1.ColumnHeadersHeight;
            // The panel cannot shrink below the chart's minimum plus the table's height.
            this.MinimumSize = new Size(_chart.MinimumSize.Width, _chart.MinimumSize.Height + dataGridView1.Height);
            ApplyPrecision(Precision);
            // Cleared last, so the setup work done so far is not reported as a change.
            IsDirty = false;
        }

        /// <summary>
        /// Initial chart and table layout.
        /// </summary>
        private void InitializeSetup()
        {
            _chart.Name = string.Empty;
            _chart.Title.Visible = false;
            _chart.Dock = DockStyle.Fill;
            // The chart's own legend is hidden; the grid below serves as the value table.
            _chart.ViewXY.LegendBoxes.First().Visible = false;
            // Replaces the designer's 80 x 30 minimum; Load adds the table height to this for the
            // panel minimum.
            _chart.MinimumSize = new Size(100, 100);
            SetAxisColor(AxisColor);

            // X is a plain numeric axis with no title, scrolling, zooming or automatic label
            // formatting, since it only positions boxes at 1, 2, 3 and so on.
            XAxis.Title.Visible = false;
            XAxis.SetRange(0.0, 1.0);
            XAxis.ScrollMode = XAxisScrollMode.None;
            XAxis.ValueType = AxisValueType.Number;
            XAxis.CustomTicksEnabled = true;
            XAxis.AutoFormatLabels = false;
            XAxis.ZoomingEnabled = false;
            XAxis.MouseScrolling = false;

            YAxis.Title.Visible = false;
            YAxis.Maximum = MaximumValue;
            YAxis.Minimum = MinimumValue;
            YAxis.Units.Visible = true;
            // The units text is drawn turned 90 degrees, centred on the axis, and cannot be
            // dragged with the mouse.
            YAxis.Units.Angle = 90;
            YAxis.Units.MoveByMouse = false;
            YAxis.Units.HorizontalAlign = YAxisTitleAlignmentHorizontal.Center;
            YAxis.Units.VerticalAlign = YAxisTitleAlignmentVertical.Center;
            YAxis.AutoFormatLabels = false;
            // FIT lets the chart fit the axis; FIXED pins it to the configured bounds, which are 0
            // and 1 at construction.
            if (RangeOptions == AXIS_RANGE_OPTIONS.FIT)
                YAxis.AllowAutoYFit = true;
            else
                YAxis.SetRange(MinimumValue, MaximumValue);

            // The grid is rebuilt from scratch: read-only, with no user resizing and no scroll
            // bars, and one column until CreateLegend makes one per channel.
            dataGridView1.Rows.Clear();
            dataGridView1.Columns.Clear();
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToResizeColumns = false;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedHeaders;
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.ReadOnly = true;
            dataGridView1.ScrollBars = ScrollBars.None;
            dataGridView1.ForeColor = Color.Black;
            dataGridView1.ColumnCount = 1;
            dataGridView1.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView1.RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridView1.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridView1.RowsDefaultCellStyle.BackColor = Color.FromArgb(240, 240, 240);
            dataGridView1.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(220, 220, 255);
            // SetRows adds one row per FieldsEnum name, so row indexes equal the enum values used
            // elsewhere.
            SetRows();
            // The row header width matches the chart's left margin, so the value columns begin
            // roughly under the plot area.
            dataGridView1.RowHeadersWidth = _chart.ViewXY.Margins.Left;
        }

        private void ChartPanel_Disposed(object sender, EventArgs e)
        {
            // Setting _chart to null after disposing lets a second Disposed event pass the check
            // and do nothing.
            if (_chart != null)
            {
                _chart.Dispose();
                _chart = null;
            }
        }

        /// <summary>
        /// Row order of the statistics table. SetRows adds rows in declaration order, so
        /// Convert.ToInt32(FieldsEnum.Std), which is 4, is the index of the Std row; reordering
        /// members reorders the rows and every lookup together.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        enum FieldsEnum
        {
            Value,
            Min,
            Mean,
            Max,
            Std,
            CoV,
            LNV,
            MNV
        }

        /// <summary>
        /// UpdateRate - Rate in HZ to query for data and update indicator.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum STATISTICALBOXPLOT_UPDATE_RATE
        {
            /// <summary>
            /// Each value is the refresh period in milliseconds, not a frequency. TimerHandler
            /// multiplies it by 10000 ticks per ms, so Hz10 = 100 ms = 1,000,000 ticks and HzPt5 =
            /// 2000 ms.
            /// </summary>
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_10HZ_UNBUFFERED")]
            Hz10 = 100,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_5HZ")]
            Hz5 = 200,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_2HZ")]
            Hz2 = 500,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_1HZ")]
            Hz1 = 1000,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_PT5HZ")]
            HzPt5 = 2000
        };

        /// <summary>
        /// AXIS_RANGE_OPTIONS - Y Axis range type.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum AXIS_RANGE_OPTIONS
        {
            /// <summary>
            /// FIXED uses MinimumValue, MaximumValue and the tick settings; FIT lets the chart and
            /// ApplyRange size the axis.
            /// </summary>
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_OPTION_FIXED")]
            FIXED,
            [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_OPTION_FIT")]
            FIT
        };

        #endregion

        #region Properties

        /// <summary>
        /// Evaluated once when the type is first used and shared by every instance; the guards
        /// throughout this class read it.
        /// </summary>
        static bool _bHWOK = LightningChartUltimate.IsHardwareRenderingSupported();

        /// <summary>
        /// Box width in X axis units. Boxes sit at x = 1, 2, 3, so a width of 0.5 leaves a 0.5 gap
        /// between neighbouring boxes.
        /// </summary>
        private static double DEFAULTWIDTH = 0.5;
        /// <summary>
        /// Number of upcoming polls to skip; raised when TimerHandler finds _lockUpdate held by a
        /// chart rebuild.
        /// </summary>
        private int _iScanSkip;
        /// <summary>
        /// Data updates not yet drawn; TimerHandler raises it and OnUpdateUI resets it.
        /// </summary>
        private int _iRefresh;
        /// <summary>
        /// True while ReadWrite applies a layout.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Keeps channel data refresh apart from CreateChart and ResetChart. Monitor locks are
        /// reentrant, so CreateChart can call ResetChart while holding it.
        /// </summary>
        private object _lockUpdate = new object();
        /// <summary>
        /// Time of the last data refresh in DateTime ticks of 100 ns, compared against Frequency in
        /// TimerHandler.
        /// </summary>
        private long _ticksLast = DateTime.Now.Ticks;

        public const int _maxChannel = 12;

        #region Private variables
        #region Spectreader properties
        private bool _showTable = true;
        private STATISTICALBOXPLOT_UPDATE_RATE _frequency = STATISTICALBOXPLOT_UPDATE_RATE.Hz10;

        #region Constants
        /// <summary>
        /// Message texts that OnMessage matches without regard to case.
        /// </summary>
        const string msg_deactivated = "deactivated";
        const string msg_activated = "activated";
        const string msg_DisplayLabelTypeChanged = "DisplayLabelTypeChanged";
        const string msg_DisplayUnitsTypeChanged = "DisplayUnitsTypeChanged";
        #endregion
        /// <summary>
        /// Null when no name is set or the mailslot failed to open; OnUpdateData and MailslotName
        /// both treat null as no mailslot.
        /// </summary>
        private MailslotHelper _mailslot;
        #endregion
        private RealtimeValue.LABEL_FIELD_TYPE _labelField = RealtimeValue.LABEL_FIELD_TYPE.CIRCUIT_NAME;
        private Font _AxisLabelFont;
        private double _majorTickSpacing = 1;
        private int _minorTickCount = 5;
        private bool _gridVisible = true;
        private Color _axisColor = System.Drawing.Color.FromName("Orange");
        /// <summary>
        /// The default fixed range is 0 to 1; MinimumValue and MaximumValue refuse values that
        /// would make the two bounds equal.
        /// </summary>
        private double _maximumValue = 1;
        private double _minimumValue = 0;
        protected RealtimeValue.PRECISION_TYPE _precision = RealtimeValue.PRECISION_TYPE.PRECISION_DEFAULT;
        /// <summary>
        /// FIT by default, so the Y axis follows the data until FIXED is chosen.
        /// </summary>
        protected AXIS_RANGE_OPTIONS _rangeOptions = AXIS_RANGE_OPTIONS.FIT;
        #endregion
        private RealtimeValue.UNIT_SYSTEM_TYPE _unitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.UNIT_SYSTEM_OFF;
        private ObservableCollectionEx<StatisticalBoxPlotChannel> _channels = new ObservableCollectionEx<StatisticalBoxPlotChannel>();
        #endregion

        /// <summary>
        /// Hide/Show properties from the browser, used in conjunction with Display panel type code.
        /// </summary>
        [ConsoleBrowsable(false, false)]
        public bool HideProperties
        {
            get
            {
                // Properties are hidden when there is no chart to apply them to.
                return !_bHWOK;
            }
        }

        #region Bound Arction objects

        ///<summary>
        ///Access the Arction XAxis.
        ///</summary>
        [ConsoleBrowsable(false, false)]
        public AxisX XAxis
        {
            // First X axis of the view; only valid when hardware rendering created _chart.
            get { return _chart.ViewXY.XAxes[0]; }            
        }

        ///<summary>
        ///Access the Arction YAxis.
        ///</summary>
        [ConsoleBrowsable(false, false)]
        public AxisY YAxis
        {
            get { return _chart.ViewXY.YAxes[0]; }
        }
        #endregion

        #region Publicly exposed properties

        #region Spectreader specific - Appearance properties

        /// <summary>
        /// Inner color of the chart panel (excluding the margin area)
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_INNER_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_INNER_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color InnerColor
        {
            get
            {
                // Reads straight from the chart with no backing field, so ReadWrite saves whatever
                // the chart currently shows.
                return this._chart.ViewXY.GraphBackground.Color;
            }
            set
            {
                // Only a real change touches the chart and marks the panel dirty; the change is
                // wrapped in BeginUpdate and EndUpdate.
                if (InnerColor != value)
                {
                    this._chart.BeginUpdate();
                    this._chart.ViewXY.GraphBackground.Color = value;
                    this._chart.EndUpdate();
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Inner gradient color of the chart panel (excluding the margin area)
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_INNER_GRADIENT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_INNER_GRADIENT_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color InnerGradientColor
        {
            get
            {
                return this._chart.ViewXY.GraphBackground.GradientColor;
            }
            set
            {
                if (InnerGradientColor != value)
                {
                    this._chart.BeginUpdate();
                    this._chart.ViewXY.GraphBackground.GradientColor = value;
                    this._chart.EndUpdate();
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Color of the margin area of the chart panel
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_OUTER_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_OUTER_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color OuterColor
        {
            get
            {
                // The outer colours belong to the chart background, the margin area; the inner
                // colours belong to the view's graph background.
                return this._chart.Background.Color;
            }
            set
            {
                if (OuterColor != value)
                {
                    this._chart.BeginUpdate();
                    this._chart.Background.Color = value;
                    this._chart.EndUpdate();
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Color of the margin area of the chart panel
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_OUTER_GRADIENT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_OUTER_GRADIENT_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color OuterGradientColor
        {
            get
            {
                return this._chart.Background.GradientColor;
            }
            set
            {
                if (OuterGradientColor != value)
                {
                    this._chart.BeginUpdate();
                    this._chart.Background.GradientColor = value;
                    this._chart.EndUpdate();
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// ShowTable - Indicator is instructed to list variables in table below  
        /// indicator using same property settings as plot.
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_SHOWTABLE")]
        [DescriptionLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_SHOWTABLE_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowTable
        {
            get
            {
                return this._showTable;
            }
            set
            {
                // Assigning the same value does nothing, so the default true read from a layout
                // changes no rows.
                if (this._showTable != value)
                {
                    this._showTable = value;
                    // The Value row is never hidden; Min, Mean, Max and Std follow the flag.
                    dataGridView1.Rows[Convert.ToInt32(FieldsEnum.Min)].Visible = value;
                    dataGridView1.Rows[Convert.ToInt32(FieldsEnum.Mean)].Visible = value;
                    dataGridView1.Rows[Convert.ToInt32(FieldsEnum.Max)].Visible = value;
                    dataGridView1.Rows[Convert.ToInt32(FieldsEnum.Std)].Visible = value;
                    // The CoV, LNV and MNV rows follow the flag only when INI.IsSolutionCAS()
                    // holds; otherwise they stay hidden, as in SetRows.
                    if (INI.IsSolutionCAS())
                    {
                        dataGridView1.Rows[Convert.ToInt32(FieldsEnum.CoV)].Visible = value;
                        dataGridView1.Rows[Convert.ToInt32(FieldsEnum.LNV)].Visible = value;
                        dataGridView1.Rows[Convert.ToInt32(FieldsEnum.MNV)].Visible = value;
                    }
                    else
                    {
                        dataGridView1.Rows[Convert.ToInt32(FieldsEnum.CoV)].Visible = false;
                        dataGridView1.Rows[Convert.ToInt32(FieldsEnum.LNV)].Visible = false;
                        dataGridView1.Rows[Convert.ToInt32(FieldsEnum.MNV)].Visible = false;
                    }
                    // Resized to the visible rows plus the header, as in Load, so hiding rows
                    // shrinks the table.
                    dataGridView1.Height = dataGridView1.Rows.GetRowsHeight(DataGridViewElementStates.Visible) + dataGridView1.ColumnHeadersHeight;
                    IsDirty = true;
                }
            }
        }

        #endregion

        #region Spectreader specific - Behavior properties

        /// <summary>
        /// UpdateRate - Rate in HZ to query for data and update indicator.
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_DESC")]
        [ConsoleBrowsable(true, false)]
        public STATISTICALBOXPLOT_UPDATE_RATE Frequency
        {
            get
            {
                return this._frequency;
            }
            set
            {
                // During a layout read the new rate is taken without marking the panel dirty;
                // TimerHandler reads _frequency on every poll, so the rate takes effect on the
                // next one.
                if (this._frequency != value)
                {
                    this._frequency = value;
                    if (!_loading)
                    {
                        IsDirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// Mailslot name for notification messages
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_MAILSLOT_NAME")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_MAILSLOT_NAME_DESC")]
        [ConsoleBrowsable(true, false)]
        public string MailslotName
        {
            get
            {
                // No open mailslot reads as an empty name, which the setter below compares
                // against.
                if (null == _mailslot)
                    return "";

                return _mailslot.Name;
            }
            set
            {
                // ensure that the name always starts with \\.\mailslot\
                string name = "";
                // For example panel1 gets the \\.\mailslot\ prefix, a name that already starts
                // with it in any case is kept as it is, and an empty or null value stays empty.
                if (!String.IsNullOrEmpty(value) &&
                    value.StartsWith("\\\\.\\mailslot\\", StringComparison.OrdinalIgnoreCase) == false)
                    name = "\\\\.\\mailslot\\";
                name += value;

                // A name equal to the current one, ignoring case, leaves the open mailslot alone;
                // with no mailslot open, an empty name also returns here.
                if (MailslotName.Equals(name, StringComparison.OrdinalIgnoreCase))
                    return;

                // The old mailslot is closed before a new one is created, so at most one is held.
                if (null != _mailslot)
                    _mailslot.Close();

                // When Open fails the field is cleared, so the getter reports an empty name and
                // polling skips the mailslot; the panel is still marked dirty.
                _mailslot = new Console.Shared.MailslotHelper(name, 0);
                if (!_mailslot.Open())
                    _mailslot = null;

                IsDirty = true;
            }
        }
        #endregion

        #region Spectreader specific - Data properties

        /// <summary>
        /// Spectre display label
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_LABEL_FIELD")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_LABEL_FIELD_DESC")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.LABEL_FIELD_TYPE LabelField
        {
            get { return this._labelField; }
            set
            {
                if (this._labelField != value)
                {
                    this._labelField = value;

                    IsDirty = true;
                }

                // The push to the channels sits outside the change check, which the
                // self-assignment in OnMessage relies on.
                foreach (StatisticalBoxPlotChannel item in Channels)
                    item.LabelField = value;
            }
        }

        /// <summary>
        /// Axis label font
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_LABEL_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_LABEL_FONT_DESC")]
        [ConsoleBrowsable(true, false)]
        public Font AxisLabelFont
        {
            get
            {
                return this._AxisLabelFont;
            }
            set
            {
                // The caller's font is stored as given, while the axis labels and units each get
                // their own clone; with no equality check, every assignment marks the panel dirty.
                this._AxisLabelFont = value;
                this.YAxis.LabelsFont = value.Clone() as Font;
                this.YAxis.Units.Font = value.Clone() as Font;
                _Dirty = true;
            }
        }

        #region Axis Properties

        /// <summary>
        /// Value between axis major ticks
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_MAJOR_TICK_SPACING")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_MAJOR_TICK_SPACING_DESC")]
        [ConsoleBrowsable(true, false)]
        public double MajorTickSpacing
        {
            get { return _majorTickSpacing; }
            set
            {
                if (this._majorTickSpacing != value)
                {
                    this._majorTickSpacing = value;
                    IsDirty = true;
                }
                // In FIT mode the spacing is only stored; the RangeOptions setter applies it when
                // switching to FIXED.
                if (YAxis != null && RangeOptions != AXIS_RANGE_OPTIONS.FIT)
                    YAxis.MajorDiv = _majorTickSpacing;
            }
        }

        /// <summary>
        /// Number of ticks between each major axis tick mark
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_MINOR_TICK_COUNT")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_MINOR_TICK_COUNT_DESC")]
        [ConsoleBrowsable(true, false)]
        public int MinorTickCount
        {
            get { return this._minorTickCount; }
            set {
                if (this._minorTickCount != value)
                {
                    // Clamped to 0..100, e.g. 250 is stored as 100; the axis is updated below even
                    // when the value did not change.
                    this._minorTickCount = SysLimits.Enforce(value, 0, 100);
                    IsDirty = true;
                }
                if (YAxis != null)
                    YAxis.MinorDivCount = _minorTickCount;
            }
        }

        /// <summary>
        /// Set Visible to true to show grid lines
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_BOXPLOT_AXIS_GRID_VISIBLE")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_BOXPLOT_AXIS_GRID_VISIBLE_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool GridVisible
        {
            get
            {
                return this._gridVisible;
            }
            set
            {
                if (this._gridVisible != value)
                {
                    this._gridVisible = value;
                    IsDirty = true;
                }
                // The grid is re-applied on every assignment, changed or not.
                if (YAxis != null)
                    YAxis.MajorGrid.Visible = _gridVisible;
            }
        }

        /// <summary>
        /// Axis color - This applies to all axis (L/R, T/B)
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_AXIS_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_AXIS_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public virtual Color AxisColor
        {
            get
            {
                return this._axisColor;
            }
            set
            {
                if (this._axisColor != value)
                {
                    this._axisColor = value;
                    IsDirty = true;
                }
                // The chart is recoloured on every assignment, even when the value is unchanged.
                SetAxisColor(this._axisColor);
            }
        }


        /// <summary>
        /// Minimum axis value
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_MINIMUM_VALUE")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_MINIMUM_VALUE_DESC")]
        [ConsoleBrowsable(true, false)]
        public double MinimumValue
        {
            get { return this._minimumValue; }
            set
            {
                // Clamped to plus or minus 1e20. Unlike MaximumValue, this check also applies
                // during a layout read, so a minimum equal to the current maximum is ignored, e.g.
                // setting 1 while the maximum is 1.
                double val = SysLimits.Enforce(value, -1e20, 1e20);
                if (MaximumValue == val)
                    return;

                this._minimumValue = val;
                // In FIT mode the bound is only stored, for later use by the RangeOptions setter
                // and the fixed range.
                if (YAxis != null && RangeOptions != AXIS_RANGE_OPTIONS.FIT)
                    YAxis.Minimum = _minimumValue;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Maximum axis value
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_MAXIMUM_VALUE")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_MAXIMUM_VALUE_DESC")]
        [ConsoleBrowsable(true, false)]
        public double MaximumValue
        {
            get { return this._maximumValue; }
            set
            {
                // Values are clamped to ±1e20. Except while a layout is loading, a value equal to
                // the current minimum is ignored, so the fixed range keeps a nonzero width.
                double val = SysLimits.Enforce(value, -1e20, 1e20);
                if (!_loading && MinimumValue == val)
                    return;

                this._maximumValue = val;
                if (YAxis != null && RangeOptions != AXIS_RANGE_OPTIONS.FIT)
                    YAxis.Maximum = _maximumValue;
                IsDirty = true;
            }
        }

        /// <summary>
        /// DataTable - Number of decimals to display
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_PRECISION")]
        [DescriptionLocalized(typeof(PanelsResources), "DECIMAL_POINT_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.PRECISION_TYPE Precision
        {
            get { return _precision; }
            set
            {
                if (this._precision != value)
                {
                    this._precision = value;
                    IsDirty = true;
                }
                // Runs even when the value is unchanged, reformatting the axis labels and every
                // table column.
                ApplyPrecision(value);
            }
        }

        /// <summary>
        /// Set to fixed or fit.
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_OPTION")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_RANGE_OPTION_DESC")]
        [ConsoleBrowsable(true, false)]
        public AXIS_RANGE_OPTIONS RangeOptions
        {
            get
            {
                return this._rangeOptions;
            }
            set
            {
                if (this._rangeOptions != value)
                {
                    this._rangeOptions = value;
                    IsDirty = true;
                }
                // The axis part runs on every assignment, so reassigning the same option reapplies
                // it.
                if (YAxis != null)
                {
                    // FIT hands range and tick spacing to the chart; ApplyRange then only widens
                    // the range to hold every channel's minimum and maximum.
                    if (value == AXIS_RANGE_OPTIONS.FIT)
                    {
                        YAxis.AllowAutoYFit = true;
                        YAxis.AutoDivSpacing = true;
                        YAxis.KeepDivCountOnRangeChange = true;
                    }
                    else
                    {
                        /// Cause LC to update extend range between min/max values.
                        YAxis.AllowAutoYFit = false;
                        // FIXED restores every stored axis setting: the range, the minor tick
                        // count, the major spacing with automatic spacing off, and the label
                        // format.
                        YAxis.ValueType = AxisValueType.Number;
                        YAxis.Maximum = MaximumValue;
                        YAxis.Minimum = MinimumValue;
                        YAxis.MinorDivCount = MinorTickCount;
                        YAxis.AutoDivSpacing = false;
                        YAxis.KeepDivCountOnRangeChange = false;
                        YAxis.MajorDiv = MajorTickSpacing;
                        ApplyPrecision(Precision);
                    }
                }
            }
        }

        /// <summary>
        /// UnitSystem - Determines whether value should be EU, IS or CUSTOM.
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_UNITS")]
        [DescriptionLocalized(typeof(PanelsResources), "CHART_UNITS_DESC")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem
        {
            get { return this._unitSystem; }
            set
            {
                if (this._unitSystem != value)
                {
                    this._unitSystem = value;
                    IsDirty = true;
                }

                foreach (StatisticalBoxPlotChannel item in Channels)
                    item.UnitSystem = value;

                // The units text comes from the first channel with non-empty units.
                YAxis.Units.Text = GetUnit();

                if (RangeOptions == AXIS_RANGE_OPTIONS.FIT)
                {
                    bool done;
                    // In FIT mode the axis is asked to fit its data again right away.
                    YAxis.Fit(20, out done, false, true);
                }
            }
        }
        #endregion // Axis Properties

        #endregion // Panel properties

        #region Channels Property
        /// <summary>
        /// Channels - Indicator data sources.
        /// </summary>
        [ConsoleBrowsableObjects]
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNELS")]
        [DescriptionLocalized(typeof(PanelsResources), "STATISTICALBOXPLOT_CHANNELS_DESC")]
        [Editor(typeof(CollectionEditorNoCancel), typeof(UITypeEditor))]
        public ObservableCollectionEx<StatisticalBoxPlotChannel> Channels
        {
            get { return _channels; }
            set { _channels = value; }
        }

        void Channels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                /// CollectionChanged event was raised when user added or removed a new plotchannel.
                /// We will respond with correct action to get chart to sync.
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    // Reset clears every box and whisker series; the table is left as it is.
                    ResetChart();
                }
                else if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // New channels are appended as new series without touching existing ones. The
                    // index Channels.Count passed here is provisional, since
                    // UpdateStatisticalBoxPlot places series i at x = i + 1 on the next redraw.
                    this._chart.BeginUpdate();
                    foreach (StatisticalBoxPlotChannel item in e.NewItems)
                    {
                        CreateStatisticalBoxPlot(item, Channels.Count, DEFAULTWIDTH);
                    }

                    YAxis.Units.Text = GetUnit();
                    this._chart.EndUpdate();
                    
                    // CreateLegend rebuilds the whole table, so it gains a column for the new
                    // channel.
                    CreateLegend();
                    _Dirty = true;
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove ||
                         e.Action == NotifyCollectionChangedAction.Replace ||
                         e.Action == NotifyCollectionChangedAction.Move)
                {
                    // Removal, replacement and moves rebuild every series, because series are
                    // matched to channels only by index; patching them in place would pair a box
                    // with the wrong channel.
                    CreateChart();
                    CreateLegend();
                    _Dirty = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions go to DebugWriteLine and are not rethrown, so a failed sync leaves
                // the chart as it stands.
                DebugWriteLine(ex);
            }
        }
        #endregion // Channels Property
        #endregion // Properties

        #region Drawing methods

        #region Draw chart
        /// <summary>
        /// Draw or show chart.
        /// </summary>
        void CreateChart()
        {
            // Holding _lockUpdate keeps TimerHandler from refreshing channel values while series
            // are rebuilt; a poll that finds the lock taken schedules a skip instead.
            lock (_lockUpdate)
            {
                try
                {
                    // Shown first; the catch hides the chart again if building fails.
                    this._chart.Visible = true;

                    // begin chart update
                    this._chart.BeginUpdate();

                    ResetChart();

                    if (Channels.Count > 0)
                    {
                        // Series are added in channel order, so PolygonSeries[i] and
                        // LineCollections[i] belong to Channels[i].
                        for (int i = 0; i < Channels.Count; i++)
                        {
                            /// Create a statisticalBoxPlot for each channel.
                            StatisticalBoxPlotChannel boxPlot = Channels[i];
                            CreateStatisticalBoxPlot(boxPlot, i, DEFAULTWIDTH);
                        }
                    }

                    YAxis.Units.Text = GetUnit();

                    // ApplyRange widens Y in FIT mode and sets the X range so all boxes fit.
                    ApplyRange();
                }
                catch (Exception ex)
                {
                    DebugWriteLine(ex);
                    this._chart.Visible = false;
                }
                finally
                {
                    // end chart update
                    this._chart.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Create a statisticalBoxPlot in chart.
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="index"></param>
        /// <param name="widthX"></param>
        void CreateStatisticalBoxPlot(StatisticalBoxPlotChannel channel, int index, double widthX)
        {
            // Channel k is centred at x = k + 1, e.g. index 0 at 1; the X range set here is
            // replaced by ApplyRange.
            int x = index + 1;
            XAxis.SetRange(0.0, x);

            // The box spans one standard deviation centred on the mean, and the whiskers reach the
            // minimum and maximum. Mean 10, Std 4, min 5 and max 16 give a box from 8 to 12 and
            // whiskers from 12 up to 16 and from 8 down to 5.
            double mean = channel.Values.Mean;            
            double max = channel.Values.Maximum;
            double upper = channel.Values.Std / 2 + mean;
            double min = channel.Values.Minimum;
            double lower = mean - channel.Values.Std / 2; ;

            PolygonSeries polySeries = new PolygonSeries(this._chart.ViewXY, XAxis, YAxis);
            polySeries.Fill.Color = channel.BoxColor;
            // The fill fades from the channel colour toward black and the title colour toward
            // white; the title is hidden and only carries the channel name.
            polySeries.Fill.GradientColor = ChartTools.CalcGradient(channel.BoxColor, Color.Black, 20);
            polySeries.Fill.GradientFill = Arction.WinForms.Charting.GradientFill.Linear;
            polySeries.Fill.GradientDirection = 0.0;
            polySeries.Behind = true;
            polySeries.Border.Color = Color.White;
            polySeries.Border.Width = 1;
            polySeries.MouseInteraction = false;
            polySeries.Title.Visible = false;
            polySeries.Title.Text = channel.ChannelName;
            polySeries.Title.Color = ChartTools.CalcGradient(channel.BoxColor, Color.White, 70);
            polySeries.Visible = channel.BoxVisible;
            // Corners run counter-clockwise from the bottom left: for x = 1 and width 0.5 they are
            // (0.75, lower), (1.25, lower), (1.25, upper), (0.75, upper).
            PointDouble2D[] boxPointsXY = new PointDouble2D[4];
            boxPointsXY[0].X = x - widthX / 2.0;
            boxPointsXY[0].Y = lower;
            boxPointsXY[1].X = x + widthX / 2.0;
            boxPointsXY[1].Y = lower;
            boxPointsXY[2].X = x + widthX / 2.0;
            boxPointsXY[2].Y = upper;
            boxPointsXY[3].X = x - widthX / 2.0;
            boxPointsXY[3].Y = upper;
            polySeries.Points = boxPointsXY;
            this._chart.ViewXY.PolygonSeries.Add(polySeries);

            LineCollection lineCollection = new LineCollection(this._chart.ViewXY, XAxis, YAxis);
            lineCollection.LineStyle.Color = channel.LineColor;
            lineCollection.MouseInteraction = false;
            lineCollection.LineStyle.Width = (float)channel.LineThickness;
            lineCollection.Visible = channel.LineVisible;
            lineCollection.LineStyle.AntiAliasing = LineAntialias.None;
            // Five segments: the mean across the full box width, the upper and lower whiskers from
            // the box edge to max and min, and caps a quarter of the box width wide at max and
            // min, e.g. 0.125 for width 0.5.
            lineCollection.Lines = new[]{
                            new SegmentLine(x - widthX / 2.0, mean, x + widthX / 2.0, mean),
                            new SegmentLine(x, max, x, upper),//Max upper
                            new SegmentLine(x - widthX / 8.0, max, x + widthX / 8.0 , max),//Max
                            new SegmentLine(x, min, x, lower),//min lower
                            new SegmentLine(x - widthX / 8.0, min, x + widthX / 8.0 , min),//Min
                        };
            this._chart.ViewXY.LineCollections.Add(lineCollection);
        }

        /// <summary>
        /// Rebuilds the statistics table from scratch to match Channels; called after each add,
        /// removal, replacement or move.
        /// </summary>
        void CreateLegend()
        {
            // Nothing happens until at least one box exists, so before any channel is added the
            // table keeps the single column from InitializeSetup.
            if (this._chart.ViewXY.PolygonSeries.Count > 0)
            {
                // Start edit the table rows and columns
                dataGridView1.SuspendLayout();

                // Rows and columns are cleared and recreated, one column per channel, and SetRows
                // then re-adds the FieldsEnum rows with their visibility rules.
                dataGridView1.Rows.Clear();
                dataGridView1.Columns.Clear();
                dataGridView1.ColumnCount = Channels.Count;
                SetRows();
                for (int i = 0; i < Channels.Count; i++)
                {
                    // The header uses DisplayLabel when the channel has a ChannelLabel, and Label
                    // otherwise.
                    dataGridView1.Columns[i].Name = Channels[i].ChannelLabel != string.Empty ? Channels[i].DisplayLabel : Channels[i].Label;
                    // Channels without a ChannelName keep empty cells; UpdateValues gives them
                    // zeroed statistics.
                    if (Channels[i].ChannelName != string.Empty)
                    {
                        dataGridView1.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                        dataGridView1[i, Convert.ToInt32(FieldsEnum.Value)].Value = Channels[i].Values.EU.ToString();
                        dataGridView1[i, Convert.ToInt32(FieldsEnum.Min)].Value = Channels[i].Values.Minimum.ToString();
                        dataGridView1[i, Convert.ToInt32(FieldsEnum.Mean)].Value = Channels[i].Values.Mean.ToString();
                        dataGridView1[i, Convert.ToInt32(FieldsEnum.Max)].Value = Channels[i].Values.Maximum.ToString();
                        dataGridView1[i, Convert.ToInt32(FieldsEnum.Std)].Value = Channels[i].Values.Std.ToString();
                        dataGridView1[i, Convert.ToInt32(FieldsEnum.CoV)].Value = Channels[i].Values.CoV.ToString();
                        dataGridView1[i, Convert.ToInt32(FieldsEnum.LNV)].Value = Channels[i].Values.LNV.ToString();
                        dataGridView1[i, Convert.ToInt32(FieldsEnum.MNV)].Value = Channels[i].Values.MNV.ToString();
                    }
                }

                //Apply precision for data grid cell value.
                ApplyPrecision(Precision);

                // End edit rows and columns and apply all changes
                dataGridView1.ResumeLayout();
            }
        }

        /// <summary>
        /// Reset chart to initial state.
        /// </summary>
        void ResetChart()
        {
            // Takes the same lock as CreateChart; when called from CreateChart the thread already
            // holds it and re-enters.
            lock (_lockUpdate)
            {
                try
                {
                    this._chart.BeginUpdate();
                    // Both lists are emptied together, so series indexes keep matching channel
                    // indexes.
                    this._chart.ViewXY.PolygonSeries.Clear();
                    this._chart.ViewXY.LineCollections.Clear();
                }
                catch (Exception ex)
                {
                    DebugWriteLine(ex);
                    this._chart.Visible = false;
                }
                finally
                {
                    // end chart update
                    this._chart.EndUpdate();
                }
            }
        }
        #endregion // Draw chart

        #region Update chart
        /// <summary>
        /// Called on OnUpdateData to update chart at Frequency rate. 
        /// </summary>
        /// <param name="o"></param>
        void TimerHandler(object o)
        {
            try
            {
                if (!(IsHandleCreated || IsDisposed))
                    return;

                // One poll is skipped per pending count left by earlier polls that found
                // _lockUpdate busy; a rebuild that blocks two polls makes the next two skip as
                // well.
                if (_iScanSkip > 0)
                {
                    _iScanSkip--;
                    return;
                }

                long ticks = DateTime.Now.Ticks;
                // Elapsed ticks must reach the period in ms times 10000 ticks per ms. At Hz2 (500)
                // that is 5,000,000 ticks, half a second; faster polls return without work.
                if (ticks - _ticksLast < ((int)_frequency) * 10000)
                    return;

                // The timestamp is taken before trying the lock, so a busy lock still costs a full
                // period before the next attempt.
                _ticksLast = ticks;

                // TryEnter never blocks the polling thread; when CreateChart or ResetChart hold
                // the lock, the skip counter grows instead.
                if (Monitor.TryEnter(_lockUpdate))
                {
                    try
                    {
                        // Only an update with at least one channel asks OnUpdateUI for a redraw.
                        if (UpdateValues())
                            _iRefresh += 1;
                    }
                    catch (System.ObjectDisposedException ex)
                    {
                        // Disposal during an update is caught here, and the finally still releases
                        // the lock.
                        DebugWriteLine(ex);
                        return;
                    }
                    finally
                    {
                        Monitor.Exit(_lockUpdate);
                    }
                }
                else
                {
                    _iScanSkip++;
                }
            }
            catch (Exception ex)
            {
                DebugWriteLine(ex);
            }
        }

        ///<summary>
        /// Indicator tick event used to refresh the indicator.
        /// This is called from the main gui thread.
        ///</summary>
        void OnTick()
        {
            try
            {

                // Chart first and then table, both on the GUI thread, with the values from the
                // last poll.
                UpdateChart(true);
                UpdateLegend(true);
            }
            catch (Exception ex)
            {
                DebugWriteLine(ex);
            }
        }

        /// <summary>
        /// Update value read from Channel.
        /// </summary>
        /// <returns></returns>
        bool UpdateValues()
        {
            bool updated = false;

            // No refresh while a layout is loading or before the chart and its X axis exist.
            if (_loading)
                return false;
            if (_chart.ViewXY == null)
                return false;
            if (XAxis == null)
                return false;

            if (Channels.Count > 0)
            {
                // Query channel for indicator data.
                foreach (StatisticalBoxPlotChannel boxplotChannel in Channels)
                {
                    // Channels without a ChannelName get a fresh all-zero StatisticalBoxPlotValues
                    // instead of a query, so they keep their place in the chart.
                    if (boxplotChannel.ChannelName != string.Empty)
                        boxplotChannel.UpdateValues();
                    else
                        boxplotChannel.Values = new StatisticalBoxPlotValues(0, 0, 0, 0, 0);
                }
                // True whenever channels exist, whether or not any channel actually had new data.
                updated = true;
            }
            else
                updated = false;

            return updated;
        }

        /// <summary>
        /// Update chart's each statisticalBoxplot.
        /// </summary>
        /// <param name="updatedata"></param>
        void UpdateChart(bool updatedata)
        {
            // The timed redraw only tries the ViewXY lock and skips this frame when OnMessage
            // holds it; the other path waits for the lock.
            if (updatedata)
            {
                if (!Monitor.TryEnter(_chart.ViewXY))
                    return;
            }
            else
                Monitor.Enter(_chart.ViewXY);

            try
            {
                this._chart.BeginUpdate();

                if (Channels.Count > 0)
                {
                    for (int i = 0; i < Channels.Count; i++)
                    {
                        StatisticalBoxPlotChannel boxplot = Channels[i];
                        UpdateStatisticalBoxPlot(boxplot, i, DEFAULTWIDTH);
                    }
                }

                // The range is reapplied every frame, so FIT mode widens the Y axis as new
                // extremes arrive.
                ApplyRange();
            }
            catch (Exception ex)
            {
                DebugWriteLine(ex);
                // A failing redraw hides the chart; it stays hidden until CreateChart or an
                // activated message shows it again.
                this._chart.Visible = false;
            }
            finally
            {
                this._chart.EndUpdate();
                // Released in finally, pairing with the Enter or successful TryEnter above.
                Monitor.Exit(_chart.ViewXY);
            }
        }

        void UpdateStatisticalBoxPlot(StatisticalBoxPlotChannel boxPlotItem, int index, double widthX)
        {
            // Same geometry as CreateStatisticalBoxPlot, recomputed from the channel's latest
            // values.
            int x = index + 1;

            double mean = boxPlotItem.Values.Mean;
            double max = boxPlotItem.Values.Maximum;
            double upper = boxPlotItem.Values.Std / 2 + mean;
            double min = boxPlotItem.Values.Minimum;
            double lower = mean - boxPlotItem.Values.Std / 2; ;

            // A channel whose series does not exist yet is skipped.
            if (index < this._chart.ViewXY.PolygonSeries.Count)
            {
                PolygonSeries polySeries = this._chart.ViewXY.PolygonSeries[index];
                polySeries.Fill.Color = boxPlotItem.BoxColor;
                polySeries.Fill.GradientColor = ChartTools.CalcGradient(boxPlotItem.BoxColor, Color.Black, 20);
                polySeries.Visible = boxPlotItem.BoxVisible;
                PointDouble2D[] boxPointsXY = new PointDouble2D[4];
                boxPointsXY[0].X = x - widthX / 2.0;
                boxPointsXY[0].Y = lower;
                boxPointsXY[1].X = x + widthX / 2.0;
                boxPointsXY[1].Y = lower;
                boxPointsXY[2].X = x + widthX / 2.0;
                boxPointsXY[2].Y = upper;
                boxPointsXY[3].X = x - widthX / 2.0;
                boxPointsXY[3].Y = upper;
                polySeries.Points = boxPointsXY;
                this._chart.ViewXY.PolygonSeries[index] = polySeries;
            }

            if(index < this._chart.ViewXY.LineCollections.Count)
            {
                LineCollection lineCollection = this._chart.ViewXY.LineCollections[index];
                lineCollection.LineStyle.Color = boxPlotItem.LineColor;
                lineCollection.LineStyle.Width = (float)boxPlotItem.LineThickness;
                lineCollection.Visible = boxPlotItem.LineVisible;
                // Line colour, width and visibility follow the channel settings on every frame, so
                // edits show without rebuilding the chart.
                lineCollection.Lines = new[]{
                            new SegmentLine(x - widthX / 2.0, mean, x + widthX / 2.0, mean),
                            new SegmentLine(x, max, x, upper),//Max upper
                            new SegmentLine(x - widthX / 8.0, max, x + widthX / 8.0 , max),//Max
                            new SegmentLine(x, min, x, lower),//min lower
                            new SegmentLine(x - widthX / 8.0, min, x + widthX / 8.0 , min),//Min
                        };
                this._chart.ViewXY.LineCollections[index] = lineCollection;
            }            
        }

        /// <summary>
        /// Refreshes table cells in place each frame, without rebuilding rows or columns.
        /// </summary>
        void UpdateLegend(bool updatedata)
        {
            if (Channels.Count > 0)
            {
                for (int i = 0; i < Channels.Count; i++)
                {
                    // Assumes CreateLegend built one column per channel; the header is refreshed
                    // each frame so label changes appear.
                    dataGridView1.Columns[i].Name = Channels[i].ChannelLabel != string.Empty ? Channels[i].DisplayLabel : Channels[i].Label;
                    if (Channels[i].ChannelName != string.Empty)
                    {
                        // Values are stored as numbers here, so the column format from
                        // ApplyPrecision applies to them; cells in hidden rows are not written.
                        dataGridView1[i, Convert.ToInt32(FieldsEnum.Value)].Value = Channels[i].Values.EU;
                        if(dataGridView1.Rows[Convert.ToInt32(FieldsEnum.Min)].Visible)
                            dataGridView1[i, Convert.ToInt32(FieldsEnum.Min)].Value = Channels[i].Values.Minimum;
                        if (dataGridView1.Rows[Convert.ToInt32(FieldsEnum.Mean)].Visible)
                            dataGridView1[i, Convert.ToInt32(FieldsEnum.Mean)].Value = Channels[i].Values.Mean;
                        if (dataGridView1.Rows[Convert.ToInt32(FieldsEnum.Max)].Visible)
                            dataGridView1[i, Convert.ToInt32(FieldsEnum.Max)].Value = Channels[i].Values.Maximum;
                        if (dataGridView1.Rows[Convert.ToInt32(FieldsEnum.Std)].Visible)
                            dataGridView1[i, Convert.ToInt32(FieldsEnum.Std)].Value = Channels[i].Values.Std;
                        if (dataGridView1.Rows[Convert.ToInt32(FieldsEnum.CoV)].Visible)
                            dataGridView1[i, Convert.ToInt32(FieldsEnum.CoV)].Value = Channels[i].Values.CoV;
                        if (dataGridView1.Rows[Convert.ToInt32(FieldsEnum.LNV)].Visible)
                            dataGridView1[i, Convert.ToInt32(FieldsEnum.LNV)].Value = Channels[i].Values.LNV;
                        if (dataGridView1.Rows[Convert.ToInt32(FieldsEnum.MNV)].Visible)
                            dataGridView1[i, Convert.ToInt32(FieldsEnum.MNV)].Value = Channels[i].Values.MNV;
                    }
                }
            }
        }
        #endregion //Update chart 

        #region Chart style

        /// <summary>
        /// Chart should adjust axis scale from max/min value.
        /// </summary>
        void ApplyRange()
        {
            // With no channels both axes are left unchanged.
            if (Channels.Count < 1)
                return;

            if (RangeOptions == AXIS_RANGE_OPTIONS.FIT)
            {
                double chMaxValue = GetChannelsMaxValue();
                double chMinValue = GetChannelsMinValue();
                // FIT only widens. The maximum grows by 10% above zero (50 gives 55) and goes to
                // 90% when negative (-10 gives -9), so there is always headroom above the top
                // value. The minimum mirrors this: -20 gives -22 and 10 gives 9. A value of
                // exactly 0 gets no margin.
                if (YAxis.Maximum < chMaxValue)
                {
                    YAxis.Maximum = chMaxValue > 0 ? chMaxValue * 1.1 : chMaxValue * 0.9;
                }
                if (YAxis.Minimum > chMinValue)
                {
                    YAxis.Minimum = chMinValue < 0 ? chMinValue * 1.1 : chMinValue * 0.9;
                }
            }
            // X spans 0.5 to count + 0.4. With 3 channels that is 0.5 to 3.4, enough for boxes at
            // 1 to 3 whose edges reach 0.75 and 3.25.
            XAxis.SetRange(0.5, Channels.Count + 0.4);
        }

        /// <summary>
        /// Data y axis labels and table indicator number format.
        /// </summary>
        /// <param name="newPrecision"></param>
        void ApplyPrecision(RealtimeValue.PRECISION_TYPE newPrecision)
        {
            // PRECISION_DEFAULT gives two decimals; any other member's integer value becomes the
            // decimal count, e.g. a member whose value is 3 gives F3.
            string format = "F2";
            if (newPrecision != RealtimeValue.PRECISION_TYPE.PRECISION_DEFAULT)
            {
                format = "F" + ((int)newPrecision).ToString();
            }
            // Y Axis label are not mirroring top(L) bottom(R) changes, we need to force update here.
            YAxis.LabelsNumberFormat = format;

            // apply LabelsNumberFormat to DataTable cell value
            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                // Numeric cells written by UpdateLegend pick up this format; columns created later
                // need this call again, which CreateLegend makes.
                column.DefaultCellStyle.Format = format;
            }
        }

        string GetUnit()
        {
            // The first non-empty unit wins: channels with "", bar and psi give bar, and with no
            // units the result is an empty string.
            string result = string.Empty;
            foreach (StatisticalBoxPlotChannel item in Channels)
            {
                if(item.Units != string.Empty)
                {
                    result = item.Units;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Chart should adjust axis scale from max/min value.
        /// </summary>
        double GetChannelsMaxValue()
        {
            // Starting at double.MinValue means an empty list returns it; ApplyRange only calls
            // this when channels exist.
            double max = double.MinValue;
            foreach (StatisticalBoxPlotChannel channel in Channels)
            {
                if(max < channel.Values.Maximum)
                {
                    max = channel.Values.Maximum;
                }
            }
            return max;
        }

        /// <summary>
        /// Chart should adjust axis scale from max/min value.
        /// </summary>
        double GetChannelsMinValue()
        {
            // Mirrors GetChannelsMaxValue: starts at double.MaxValue and keeps the smallest
            // channel minimum.
            double min = double.MaxValue;
            foreach (StatisticalBoxPlotChannel channel in Channels)
            {
                if (min > channel.Values.Minimum)
                {
                    min = channel.Values.Minimum;
                }
            }
            return min;
        }

        /// <summary>
        /// Chart's value list layout settings.
        /// </summary>
        void SetRows()
        {
            // Enum.GetNames keeps declaration order, so the FieldsEnum names become row headers in
            // index order.
            string[] rowHeaders = Enum.GetNames(typeof(FieldsEnum));
            foreach (string rowHeader in rowHeaders)
            {
                DataGridViewRow row = new DataGridViewRow
                {
                    HeaderCell = { Value = rowHeader }
                };
                // Outside a CAS solution the CoV, LNV and MNV rows are added hidden; ShowTable
                // applies the same rule.
                if (!INI.IsSolutionCAS())
                {
                    if (rowHeader == "CoV" || rowHeader == "LNV" || rowHeader == "MNV")
                    {
                        row.Visible = false;
                    }
                }
                dataGridView1.Rows.Add(row);
            }
        }
        /// <summary>
        /// Set whole chart range axis color.
        /// </summary>
        /// <param name="color"></param>
        void SetAxisColor(Color color)
        {
            // Skipped while the view has no Y axis; of the X axis, only its axis line takes the
            // colour.
            if (YAxis != null)
            {
                YAxis.AxisColor = color;
                YAxis.MajorGrid.Color = color;
                YAxis.LabelsColor = color;
                YAxis.Units.Color = color;
                YAxis.MajorDivTickStyle.Color = color;
                YAxis.MinorDivTickStyle.Color = color;

                XAxis.AxisColor = color;
            }
        }
        #endregion //Chart style
        #endregion // Drawing methods

        #region Private Utility methods
        /// <summary>
        /// Throws and catches an exception only to read its Source into sourceCodeFilename; the
        /// returned text is a fixed description.
        /// </summary>
        public string GetDescription(out string sourceCodeFilename)
        {
            sourceCodeFilename = "";
            try
            {
                throw new System.Exception();
            }
            catch (System.Exception ex)
            {
                DebugWriteLine(ex);
                sourceCodeFilename = ex.Source;
            }

            return "Box / whisker plot. PolygonSeries and LineCollections used for box plot.";
        }

        private void DebugWriteLine(Exception ex)
        {
        }

        private static double ParseStoredDouble(string text)
        {
            double value;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return Convert.ToDouble(text);
        }

        /// <summary>
        /// Returns the member name of a lambda body, e.g. GetName(() =&gt; InnerColor) gives
        /// InnerColor; a body that is not a plain member access makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public static string GetName<T>(System.Linq.Expressions.Expression<Func<T>> e)
        {
            var member = (System.Linq.Expressions.MemberExpression)e.Body;
            return member.Member.Name;
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private Arction.WinForms.Charting.LightningChartUltimate _chart;
        private System.Windows.Forms.DataGridView dataGridView1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only components is disposed here; the chart is released by ChartPanel_Disposed on
            // the Disposed event.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A two-row table: the chart row takes all spare height at 100 percent and the grid row
        /// sizes to its content, so the grid height set in Load and ShowTable decides the split.
        /// InitializeSetup later sets several of these grid options again.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticalBoxPlotPanel));
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._chart = new Arction.WinForms.Charting.LightningChartUltimate();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // mainTableLayoutPanel
            // 
            this.mainTableLayoutPanel.ColumnCount = 1;
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.Controls.Add(this._chart, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.dataGridView1, 0, 1);
            this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            this.mainTableLayoutPanel.RowCount = 2;
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.Size = new System.Drawing.Size(308, 435);
            this.mainTableLayoutPanel.TabIndex = 0;
            // 
            // _chart
            // 
            this._chart.BackColor = System.Drawing.Color.Gray;
            this._chart.ChartManager = null;
            this._chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chart.Location = new System.Drawing.Point(3, 3);
            this._chart.MinimumSize = new System.Drawing.Size(80, 30);
            this._chart.Name = "_chart";
            this._chart.Size = new System.Drawing.Size(302, 227);
            this._chart.TabIndex = 0;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllHeaders;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(3, 236);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dataGridView1.Size = new System.Drawing.Size(302, 196);
            this.dataGridView1.TabIndex = 1;
            // 
            // StatisticalBoxPlotPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.Name = "StatisticalBoxPlotPanel";
            this.Size = new System.Drawing.Size(308, 435);
            this.Load += new System.EventHandler(this.StatisticalBoxPlotPanel_Load);
            this.mainTableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
