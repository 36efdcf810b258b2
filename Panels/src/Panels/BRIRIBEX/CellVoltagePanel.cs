/*
 * Shows per-cell voltages for up to four battery circuits, with one chart per circuit and a grid
 * of extra per-circuit channels, and saves its appearance settings to XML. Load reads the circuit
 * count from a profile file, sizes the per-circuit arrays, then builds the charts and the grid;
 * the Y-axis channel setters may read that count earlier. A timer polls each circuit's cell count
 * and rebuilds the charts when it changes. OnUpdateUI drives UpdateData, which writes readings
 * into the chart tables and grid cells and reacts to changes in the system label and unit
 * settings. Chart tables, realtime values and grid columns are all indexed by circuit, and grid
 * row i matches entry i of every circuit's value list.
 */
using Console;
using Console.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Panels.BRIRIBEX
{
    [ConsolePanel, SingleInstance(true), DisplayNameLocalized(typeof(Resource1), "CELL_VOLTAGE")]
    public partial class CellVoltagePanel : ConsoleGridBase, IXmlNodeSerialize, IConsolePanel, IAutomationSupport
    {
        /// <summary>
        /// Circuit count, where 0 means not yet read. Load and both Y-axis channel setters call
        /// GetNumOfCharts only while it is still 0.
        /// </summary>
        private int numCharts = 0;
        /// <summary>
        /// One chart and one data table per circuit; row i of a circuit's table holds the value of
        /// cell i+1 of that circuit.
        /// </summary>
        DevExpress.XtraCharts.ChartControl[] charts;
        DataTable[] chartData ;
        /// <summary>
        /// Default Y-axis bounds shared by all charts, used when no min/max channel applies.
        /// UpdateData lowers YMin and raises YMax with each raw cell reading, so the span only ever
        /// widens.
        /// </summary>
        private double YMin = 0;
        private double YMax = 1;
        /// <summary>
        /// One realtime value per circuit, used for unit conversion and for the units in the Y-axis
        /// title; UpdateData skips the chart of any circuit whose entry is null.
        /// </summary>
        RealtimeValue[] rtvCells;
        /// <summary>
        /// Last cell count the timer read for each circuit. Because it starts at 0, the first
        /// positive reading counts as a change and triggers SetupCharts.
        /// </summary>
        int[] numCellsInPack;
        /// <summary>
        /// Backing table for the grid, with one string column per grid column.
        /// </summary>
        private DataTable gridData = new DataTable();
        /// <summary>
        /// Label field currently used for the channel names in the first grid column; UpdateData
        /// compares it with the system setting and relabels the rows when they differ.
        /// </summary>
        private string strDisplayLabelField = "Channel Name";
        /// <summary>
        /// Last unit system applied. Starting at -1 makes a first reading of any other value count
        /// as a change, so units are applied to the grid and charts on that pass.
        /// </summary>
        private int iDisplayUnitType = -1;
        /// <summary>
        /// Indexed [circuit][row]: entry i of each list belongs to grid row i, because SetupGrid
        /// adds one entry to every list for each row it creates.
        /// </summary>
        public List<RealtimeValue>[] rtvGrid;
        #region Member variables

        /// <summary>
        /// Set by every property setter, by APID and by OnPropertyChanged; read and cleared through
        /// IsDirty.
        /// </summary>
        private bool _Dirty;
        private bool _ReadOnly;

        #endregion Member variables

        public CellVoltagePanel()
        {
            InitializeComponent();

            // Register for Automation
            this.HandleCreated += new EventHandler(CellVoltagePanel_HandleCreated);
            // Registration with AutomatedProperties follows the window handle: the panel is added
            // when the handle is created and removed when it is destroyed.
            this.HandleDestroyed += new EventHandler(CellVoltagePanel_HandleDestroyed);
        }

        /// <summary>
        /// Reads the circuit count from the first line of the file whose path INI.Read returns,
        /// then clamps it to the range 1..4. An unopenable or empty file, a non-numeric line or a
        /// value below 1 gives 0. For example a first line of " 6 " trims to 6 and returns 4, "2"
        /// returns 2, and "x" or "0" returns 0.
        /// </summary>
        private int GetNumOfCharts()
        {
            //Number of Battery Circuits is determined by profile(Circuit.ary) in vxi folder
            String cAryFile = INI.Read("", "$SUPPORTDIR\\vxi\\Circuit.ary", "");
            System.IO.StreamReader cAryReader;
            try
            {
                // A missing or unopenable file throws here, and the method returns 0 circuits.
                cAryReader = new System.IO.StreamReader(cAryFile);
            }
            catch { return 0; }
            if (cAryReader == null)
            {
                return 0;
            }

            // Only the first line is used. The reader is closed before parsing, so the file is not
            // kept open whatever the parse result.
            string strLine = cAryReader.ReadLine();
            cAryReader.Close();
            cAryFile = (strLine == null) ? "" : strLine.Trim();
            int iNumCircuits = 0;
            try
            {
                iNumCircuits = Convert.ToInt32(cAryFile);
            }
            catch { }//Be it null or non-numerical, don't care, return NumOfCharts = 0
            if (iNumCircuits < 1) return 0;
            if (iNumCircuits > 4) iNumCircuits = 4;
            return iNumCircuits;
        }
        
        /// <summary>
        /// Reads the circuit count only if a Y-axis setter has not already done so, then sizes the
        /// per-circuit arrays to that count before SetupCharts and SetupGrid, which index them. The
        /// timer is started first, but a Windows Forms timer ticks on the UI thread, so no tick can
        /// run until this handler returns.
        /// </summary>
        private void CellVoltagePanel_Load(object sender, EventArgs e)
        {
            if (this.numCharts == 0)
            {
                this.numCharts = GetNumOfCharts();
            }
            this.RDBChkTimer.Start();

            // Entries start null; UpdateData skips any circuit whose entry stays null.
            this.rtvCells = new RealtimeValue[this.numCharts];

            this.numCellsInPack = new int[this.numCharts];
            for (int i = 0; i < this.numCharts; i++)
            {
                this.numCellsInPack[i] = 0;
            }

            this.SetupCharts();
            this.SetupGrid();
        }

        #region IConsolePanel Members

        /// <summary>
        /// This panel offers no action menu.
        /// </summary>
        DevExpress.XtraBars.PopupMenu IConsolePanel.Actions
        {
            get { return null; }
        }

        /// <summary>
        /// Write-only, and the value is ignored; the circuits come from the profile count instead.
        /// </summary>
        public int CircuitIndex
        {
            set { ; }
        }

        public bool IsDirty
        {
            get { return _Dirty; }
            set { _Dirty = value; }
        }

        void IConsolePanel.OnMessage(string Message)
        {
        }

        void IConsolePanel.OnUpdateData()
        {
        }

        /// <summary>
        /// A UI refresh drives UpdateData, which pulls new readings into the charts and the grid.
        /// </summary>
        void IConsolePanel.OnUpdateUI()
        {
            UpdateData(this, EventArgs.Empty);   
        }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        #endregion IConsolePanel Members

        #region IXmlNodeSerialize Members

        /// <summary>
        /// Loads or saves the base grid settings, then the chart appearance, the Y-axis channels
        /// and APID as child elements named after the properties. Reading assigns through the
        /// public setters, so each loaded value also calls RefreshChartProperties or rebuilds a
        /// channel list, and marks the panel dirty. An element that is absent leaves the current
        /// value unchanged. Colors use ColorConverter's plain string calls and fonts use invariant
        /// strings, so the read side must mirror the write side for each element.
        /// </summary>
        void IXmlNodeSerialize.ReadWrite(bool Read, XmlNode node)
        {
            base.GridBasePropertyReadWrite(Read, node);

            ColorConverter converter = new ColorConverter();
            FontConverter fontConverter = new FontConverter();

            XmlNode node2;
            if (Read)
            {
                node2 = node.SelectSingleNode("ChartTitleColor");
                if (node2 != null)
                {
                    ChartTitleColor = (Color)converter.ConvertFromString(node2.InnerText);
                }

                node2 = node.SelectSingleNode("ChartYTitleColor");
                if (node2 != null)
                {
                    ChartYTitleColor = (Color)converter.ConvertFromString(node2.InnerText);
                }

                node2 = node.SelectSingleNode("ChartBackColor");
                if (node2 != null)
                {
                    ChartBackColor = (Color)converter.ConvertFromString(node2.InnerText);
                }

                node2 = node.SelectSingleNode("ChartBarColor");
                if (node2 != null)
                {
                    ChartBarColor = (Color)converter.ConvertFromString(node2.InnerText);
                }

                node2 = node.SelectSingleNode("ChartAxisLabelColor");
                if (node2 != null)
                {
                    ChartAxisLabelColor = (Color)converter.ConvertFromString(node2.InnerText);
                }

                node2 = node.SelectSingleNode("ChartTitleFont");
                if (node2 != null)
                {
                    ChartTitleFont = (Font)fontConverter.ConvertFromInvariantString(node2.InnerText);
                }

                node2 = node.SelectSingleNode("ChartYTitleFont");
                if (node2 != null)
                {
                    ChartYTitleFont = (Font)fontConverter.ConvertFromInvariantString(node2.InnerText);
                }

                node2 = node.SelectSingleNode("ChartAxisLabelFont");
                if (node2 != null)
                {
                    ChartAxisLabelFont = (Font)fontConverter.ConvertFromInvariantString(node2.InnerText);
                }

                // Assigning these channels can read the circuit count from the profile, because
                // the per-chart lists need it and Load may not have run yet.
                node2 = node.SelectSingleNode("YAxisMinChannel");
                if (node2 != null)
                {
                    YAxisMinChannel = node2.InnerText;
                }

                node2 = node.SelectSingleNode("YAxisMaxChannel");
                if (node2 != null)
                {
                    YAxisMaxChannel = node2.InnerText;
                }

                // Automation ID
                node2 = node.SelectSingleNode("APID");
                if (node2 != null)
                {
                    APID = node2.InnerText;
                }
            }
            else
            {
                // Elements are appended in a fixed order, but reading looks each one up by name,
                // so ReadWrite does not depend on that order.
                node2 = node.OwnerDocument.CreateElement("ChartTitleColor");
                node2.InnerText = converter.ConvertToString(ChartTitleColor);
                node.AppendChild(node2);

                node2 = node.OwnerDocument.CreateElement("ChartYTitleColor");
                node2.InnerText = converter.ConvertToString(ChartYTitleColor);
                node.AppendChild(node2);

                node2 = node.OwnerDocument.CreateElement("ChartBackColor");
                node2.InnerText = converter.ConvertToString(ChartBackColor);
                node.AppendChild(node2);

                node2 = node.OwnerDocument.CreateElement("ChartBarColor");
                node2.InnerText = converter.ConvertToString(ChartBarColor);
                node.AppendChild(node2);

                node2 = node.OwnerDocument.CreateElement("ChartAxisLabelColor");
                node2.InnerText = converter.ConvertToString(ChartAxisLabelColor);
                node.AppendChild(node2);

                node2 = node.OwnerDocument.CreateElement("ChartTitleFont");
                node2.InnerText = fontConverter.ConvertToInvariantString(ChartTitleFont);
                node.AppendChild(node2);

                node2 = node.OwnerDocument.CreateElement("ChartYTitleFont");
                node2.InnerText = fontConverter.ConvertToInvariantString(ChartYTitleFont);
                node.AppendChild(node2);

                node2 = node.OwnerDocument.CreateElement("ChartAxisLabelFont");
                node2.InnerText = fontConverter.ConvertToInvariantString(ChartAxisLabelFont);
                node.AppendChild(node2);

                node2 = node.OwnerDocument.CreateElement("YAxisMinChannel");
                node2.InnerText = YAxisMinChannel;
                node.AppendChild(node2);

                node2 = node.OwnerDocument.CreateElement("YAxisMaxChannel");
                node2.InnerText = YAxisMaxChannel;
                node.AppendChild(node2);

                // Automation ID
                if (!string.IsNullOrEmpty(this.APID))
                {
                    // APID is written only when it is non-empty. A blank ID therefore leaves no
                    // element, and reading keeps the empty default.
                    node2 = node.OwnerDocument.CreateElement("APID");
                    node2.InnerText = APID;
                    node.AppendChild(node2);
                }
            }
        }

        #endregion IXmlNodeSerialize Members

        #region Automation

        private void CellVoltagePanel_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        void CellVoltagePanel_HandleCreated(object sender, EventArgs e)
        {
            Console.Shared.AutomatedProperties.Add(this);
        }

        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// Backing store for APID, empty by default.
        /// </summary>
        string _ID = "";
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]

        public string APID
        {
            get { return _ID; }
            // The panel is removed from AutomatedProperties before the ID changes and added back
            // afterwards, so its registration is made again with the new value; the panel is also
            // marked dirty.
            set
            {
                Console.Shared.AutomatedProperties.Remove(this);
                _ID = value;
                Console.Shared.AutomatedProperties.Add(this);
                _Dirty = true;
            }
        }

        #endregion Automation

        #region Panel Properties

        /// <summary>
        /// Each appearance setter stores the value, calls RefreshChartProperties and marks the
        /// panel dirty; the same happens when ReadWrite loads these values.
        /// </summary>
        private Color _ChartTitleColor = Color.Black;
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(Resource1), "CELL_CHART_TITLE_COLOR"),
        DescriptionLocalized(typeof(Resource1), "CELL_CHART_TITLE_COLOR_DESC"),
        ConsoleBrowsable(true, false)]
        public Color ChartTitleColor
        {
            get { return _ChartTitleColor; }
            set { _ChartTitleColor = value; RefreshChartProperties(); _Dirty = true; }
        }

        private Color _ChartYTitleColor = Color.Black;
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(Resource1), "CELL_CHART_YTITLE_COLOR"),
        DescriptionLocalized(typeof(Resource1), "CELL_CHART_YTITLE_COLOR_DESC"),
        ConsoleBrowsable(true, false)]
        public Color ChartYTitleColor
        {
            get { return _ChartYTitleColor; }
            set { _ChartYTitleColor = value; RefreshChartProperties(); _Dirty = true; }
        }

        /// <summary>
        /// Also copied into the grid's empty-area background in SetupGrid.
        /// </summary>
        private Color _ChartBackColor = Color.LightGray;
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(Resource1), "CELL_CHART_BACKCOLOR"),
        DescriptionLocalized(typeof(Resource1), "CELL_CHART_BACKCOLOR_DESC"),
        ConsoleBrowsable(true, false)]
        public Color ChartBackColor
        {
            get { return _ChartBackColor; }
            set { _ChartBackColor = value; RefreshChartProperties(); _Dirty = true; }
        }

        private Color _ChartBarColor = Color.Blue;
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(Resource1), "CELL_CHART_BARCOLOR"),
        DescriptionLocalized(typeof(Resource1), "CELL_CHART_BARCOLOR_DESC"),
        ConsoleBrowsable(true, false)]
        public Color ChartBarColor
        {
            get { return _ChartBarColor; }
            set { _ChartBarColor = value; RefreshChartProperties(); _Dirty = true; }
        }

        /// <summary>
        /// Applied while drawing, through OnChart_CustomDrawAxisLabel.
        /// </summary>
        private Color _ChartAxisLabelColor = Color.Black;
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(Resource1), "CELL_CHART_AXIS_LABELCOLOR"),
        DescriptionLocalized(typeof(Resource1), "CELL_CHART_AXIS_LABELCOLOR_DESC"),
        ConsoleBrowsable(true, false)]
        public Color ChartAxisLabelColor
        {
            get { return _ChartAxisLabelColor; }
            set { _ChartAxisLabelColor = value; RefreshChartProperties(); _Dirty = true; }
        }

        private Font _ChartTitleFont = Defaults.DefaultFont;
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(Resource1), "CELL_CHART_TITLE_FONT"),
        DescriptionLocalized(typeof(Resource1), "CELL_CHART_TITLE_FONT_DESC"),
        ConsoleBrowsable(true, false)]
        public Font ChartTitleFont
        {
            get { return _ChartTitleFont; }
            set { _ChartTitleFont = value; RefreshChartProperties(); _Dirty = true; }
        }

        private Font _ChartYTitleFont = Defaults.DefaultFont;
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(Resource1), "CELL_CHART_YTITLE_FONT"),
        DescriptionLocalized(typeof(Resource1), "CELL_CHART_YTITLE_FONT_DESC"),
        ConsoleBrowsable(true, false)]
        public Font ChartYTitleFont
        {
            get { return _ChartYTitleFont; }
            set { _ChartYTitleFont = value; RefreshChartProperties(); _Dirty = true; }
        }

        private Font _ChartAxisLabelFont = Defaults.DefaultFont;
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(Resource1), "CELL_CHART_AXIS_LABELFONT"),
        DescriptionLocalized(typeof(Resource1), "CELL_CHART_AXIS_LABELFONT_DESC"),
        ConsoleBrowsable(true, false)]
        public Font ChartAxisLabelFont
        {
            get { return _ChartAxisLabelFont; }
            set { _ChartAxisLabelFont = value; RefreshChartProperties(); _Dirty = true; }
        }

        /// <summary>
        /// Entry 0 holds the channel exactly as given; entries 1..numCharts hold the per-chart
        /// channels, which SetChartYAxisRange reads at index chart+1.
        /// </summary>
        private List<RealtimeValue> _rvLstYAxisMin = new List<RealtimeValue>() ;
        private string _sYAxisMinChannel = string.Empty;
        [ConsoleBrowsable(true, false), AutomationEnabled]
        [Editor(typeof(ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(Resource1), "CELL_CHART_YAXIS_MIN_CHANNEL"),
        DescriptionLocalized(typeof(Resource1), "CELL_CHART_YAXIS_MIN_CHANNEL_DESC")]
        public string YAxisMinChannel
        {
            get
            {
                return _sYAxisMinChannel;
            }
            // Rebuilds the list from scratch on every assignment. When the channel's type text
            // contains "Array" and the name has no "[" index, each chart gets its own element: a
            // channel vMin with 2 circuits gives vMin, vMin[1], vMin[2]. In every other case each
            // chart entry repeats the channel unchanged.
            set
            {
                _sYAxisMinChannel = value;
                _Dirty = true;
                _rvLstYAxisMin.Clear();
                // The count is needed here because ReadWrite can assign this property before Load
                // runs.
                if (this.numCharts == 0)
                {
                    this.numCharts = GetNumOfCharts();
                }
                _rvLstYAxisMin.Add(RealtimeValue.Create(_sYAxisMinChannel, -1));

                string strUnits = RDB.GetChanType(RDB.GetChannelType(_sYAxisMinChannel));
                if ((0 > strUnits.IndexOf("Array")) || (0 <= _sYAxisMinChannel.IndexOf("[")))
                {
                    for (int i = 0; i < this.numCharts; i++)
                    {
                        _rvLstYAxisMin.Add(RealtimeValue.Create(_sYAxisMinChannel, -1));
                    }
                }
                else
                {
                    for (int i = 0; i < this.numCharts; i++)
                    {
                        _rvLstYAxisMin.Add(RealtimeValue.Create(_sYAxisMinChannel + "[" + (i + 1).ToString() + "]", -1));
                    }
                }
            }
        }

        /// <summary>
        /// Built the same way as the minimum list, with entry 0 holding the channel as given and
        /// entry i+1 feeding chart i.
        /// </summary>
        private List<RealtimeValue> _rvLstYAxisMax = new List<RealtimeValue>();
        private string _sYAxisMaxChannel = string.Empty;
        [ConsoleBrowsable(true, false), AutomationEnabled]
        [Editor(typeof(ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(Resource1), "CELL_CHART_YAXIS_MAX_CHANNEL"),
        DescriptionLocalized(typeof(Resource1), "CELL_CHART_YAXIS_MAX_CHANNEL_DESC")]
        public string YAxisMaxChannel
        {
            get
            {
                return _sYAxisMaxChannel;
            }
            // Mirrors the YAxisMinChannel setter, including the per-chart "[n]" suffix applied to
            // unindexed array channels.
            set
            {
                _sYAxisMaxChannel = value;
                _Dirty = true;
                _rvLstYAxisMax.Clear();
                if (this.numCharts == 0)
                {
                    this.numCharts = GetNumOfCharts();
                }
                _rvLstYAxisMax.Add(RealtimeValue.Create(_sYAxisMaxChannel, -1));

                string strUnits = RDB.GetChanType(RDB.GetChannelType(_sYAxisMaxChannel));
                if ((0 > strUnits.IndexOf("Array")) || (0 <= _sYAxisMaxChannel.IndexOf("[")))
                {
                    for (int i = 0; i < this.numCharts; i++)
                    {
                        _rvLstYAxisMax.Add(RealtimeValue.Create(_sYAxisMaxChannel, -1));
                    }
                }
                else 
                {
                    for (int i = 0; i < this.numCharts; i++)
                    {
                        _rvLstYAxisMax.Add(RealtimeValue.Create(_sYAxisMaxChannel + "[" + (i + 1).ToString() + "]", -1));
                    }
                }
            }
        }


        #endregion Panel Properties

        #region Run Panel Functions

        /// <summary>
        /// Changes from the property grid are passed to the base class together with gridView1,
        /// which is given by reference; the panel is then marked dirty.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.SetGridProperty(e, ref this.gridView1);
            _Dirty = true;
        }

        /// <summary>
        /// Disposes the first numCharts charts and tables, so whenever charts is not null both
        /// arrays must hold at least that many entries. The arrays themselves stay assigned.
        /// </summary>
        private void CleanupCharts()
        {
            if (this.charts != null)
            {
                for (int i = 0; i < this.numCharts; i++)
                {
                    this.charts[i].Dispose();
                    this.chartData[i].Dispose();
                }
            }
        }

        /// <summary>
        /// Sets one chart's Y range from the min/max channel values at list index iChart+1. It
        /// falls back to the shared YMin/YMax fields when a list is too short or the entry is null.
        /// For example, with no channel configured both lists are empty, so chart 0 spans
        /// YMin..YMax as widened by UpdateData. Both the whole range and the visual range are set,
        /// so the visible span matches the full span.
        /// </summary>
        private void SetChartYAxisRange(int iChart)
        {
            // These locals shadow the fields, so a channel reading changes only this chart's range
            // and leaves the shared defaults as they are.
            double YMin = this.YMin;
            if ((_rvLstYAxisMin.Count > (iChart + 1)) && (null != _rvLstYAxisMin[iChart + 1]))
            {
                _rvLstYAxisMin[iChart + 1].OnUpdateData();
                _rvLstYAxisMin[iChart + 1].GetDisplayValue(ref YMin);
            }
            double YMax = this.YMax;
            if ((_rvLstYAxisMax.Count > (iChart + 1)) && (null != _rvLstYAxisMax[iChart + 1]))
            {
                _rvLstYAxisMax[iChart + 1].OnUpdateData();
                _rvLstYAxisMax[iChart + 1].GetDisplayValue(ref YMax);
            }
            ((DevExpress.XtraCharts.XYDiagram)this.charts[iChart].Diagram).AxisY.WholeRange.MinValue = YMin;
            ((DevExpress.XtraCharts.XYDiagram)this.charts[iChart].Diagram).AxisY.WholeRange.MaxValue = YMax;
            ((DevExpress.XtraCharts.XYDiagram)this.charts[iChart].Diagram).AxisY.VisualRange.MinValue = YMin;
            ((DevExpress.XtraCharts.XYDiagram)this.charts[iChart].Diagram).AxisY.VisualRange.MaxValue = YMax;
        }

        /// <summary>
        /// Adds a read-only column whose caption and field name are both strCaption. The index
        /// returned by Add becomes the column's visible index, so display order follows insertion
        /// order.
        /// </summary>
        private void AddColumn(string strCaption)
        {
            DevExpress.XtraGrid.Columns.GridColumn gridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn.Caption = strCaption;
            gridColumn.FieldName = strCaption;
            gridColumn.OptionsColumn.ReadOnly = true;
            gridColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            gridColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
            int iColumnIndex = this.gridView1.Columns.Add(gridColumn);
            gridColumn.VisibleIndex = iColumnIndex;
        }

        /// <summary>
        /// Builds the columns in this order: channel name, one column per circuit named from
        /// BcTS.GetCircuitNames, then units. With 2 circuits that gives indexes 0..3, and
        /// UpdateData writes circuit c into column c+1 and units into column numCharts+1. Each
        /// non-empty trimmed name in the CellVoltagePanelChannels list adds one row and one
        /// RealtimeValue per circuit, named name[c+1]. For "vA, ,vB" with 2 circuits, the rows are
        /// vA and vB, rtvGrid[0] holds vA[1] and vB[1], and rtvGrid[1] holds vA[2] and vB[2].
        /// </summary>
        private void SetupGrid()
        {
            //setup grid - 1st column Name, 2nd col - Circuit 1, 3nd col - Circuit 2
            AddColumn(Resource1.CELL_VOLTAGE_CHANNEL);
            string strCircuitName = "";
            for (int i = 0; i < this.numCharts; i++)
            {
                strCircuitName = BcTS.GetCircuitNames()[i];
                AddColumn(strCircuitName);
            }
            AddColumn(Resource1.CELL_VOLTAGE_UNITS);

            for (int i = 0; i < this.gridView1.Columns.Count; i++)
            {
                // One string column per grid column, in the same order, each named from that
                // column's ToString.
                this.gridData.Columns.Add(this.gridView1.Columns[i].ToString(), typeof(string));
            }
            this.gridControl1.DataSource = this.gridData;
            this.gridControl1.ForceInitialize();

            // get names of all rtv's to monitor
            StringBuilder rtvsChannels = new StringBuilder(2048);
            // The builder's capacity is passed as the buffer size for the read.
            Console.Shared.INI.INIRead("", "CellVoltagePanelChannels", "", rtvsChannels, rtvsChannels.Capacity, null);
            string[] sChannels = rtvsChannels.ToString().Split(',');

            //Setup list of rtv's to monitor for grid
            this.rtvGrid = new List<RealtimeValue>[this.numCharts];
            for (int i = 0; i < this.numCharts; i++)
            {
                this.rtvGrid[i] = new List<RealtimeValue>();
            }
            RealtimeValue rtvSetup = null;
            for (int iChannelNum = 0; iChannelNum < sChannels.Length; iChannelNum++)
            {
                string strChannel = sChannels[iChannelNum].Trim();
                if (strChannel.Length != 0)
                {
                    // The cells of the row being added are set through NewItemRowHandle.
                    this.gridView1.AddNewRow();
                    strCircuitName = RDB.GetChannelDisplayLabel(strChannel, this.strDisplayLabelField);
                    this.gridView1.SetRowCellValue(DevExpress.XtraGrid.GridControl.NewItemRowHandle,this.gridView1.Columns[0],strCircuitName);
                    for (int iCircuitNum = 0; iCircuitNum < this.numCharts; iCircuitNum++)
                    {
                        strCircuitName = strChannel + "[" + (iCircuitNum + 1).ToString() + "]";
                        rtvSetup = RealtimeValue.Create(strCircuitName, -1);
                        this.rtvGrid[iCircuitNum].Add(rtvSetup);
                    }
                    // The units cell takes the units of the last circuit's value for this row.
                    // With zero circuits no value is created, and the null check skips the cell.
                    if (null != rtvSetup) this.gridView1.SetRowCellValue(DevExpress.XtraGrid.GridControl.NewItemRowHandle, this.gridView1.Columns[this.numCharts + 1], rtvSetup.Units);
                }
            }
            // Commits the last added row before the data is refreshed.
            this.gridView1.UpdateCurrentRow();
            this.gridView1.Appearance.Empty.BackColor = this._ChartBackColor ;
            this.gridView1.RefreshData();
             this.gridControl1.RefreshDataSource();
        }

        /// <summary>
        /// Recolors the labels on both the X and Y axes with the current axis label color each time
        /// they are drawn, so a color change shows at the next redraw.
        /// </summary>
        private void OnChart_CustomDrawAxisLabel(object sender, DevExpress.XtraCharts.CustomDrawAxisLabelEventArgs e)
        {
            DevExpress.XtraCharts.AxisBase axis = e.Item.Axis;

            if (axis is DevExpress.XtraCharts.AxisY || axis is DevExpress.XtraCharts.AxisX)
                e.Item.TextColor = this._ChartAxisLabelColor;
        }

        /// <summary>
        /// Returns early while the chart tables are missing. For each circuit that has a realtime
        /// value, it reads every cell handle: row i of circuit c reads vCellPack{c+1}CAN[i+1], so
        /// circuit 0 row 2 reads vCellPack1CAN[3]. It stores the unit-converted value, widens the
        /// shared YMin/YMax with the raw reading, then applies the chart's Y range. After that it
        /// refreshes the grid values and, if the system label or unit setting changed since the
        /// last call, updates the grid labels, the units and the chart axis titles.
        /// </summary>
        private void UpdateData(object o, EventArgs e)
        {
            for (int i = 0; i < this.numCharts; i++)
            {
                if (this.chartData == null || this.chartData[i] == null)
                    return;
            }

            DataRow dr = null;
            double value = 0;
            for (int iCircuit = 0; iCircuit < this.numCharts; iCircuit++)
            {
                if (null != this.rtvCells[iCircuit])
                {
                    this.rtvCells[iCircuit].OnUpdateData();
                    for (int i = 0; i < this.chartData[iCircuit].Rows.Count; i++)
                    {
                        dr = this.chartData[iCircuit].Rows[i];
                        //Reading RDBHandle for the selected Voltage for the pack
                        Console.Shared.RDB.RDBGetHandleRead("vCellPack" + (iCircuit + 1).ToString() + "CAN[" + (i + 1).ToString() + "]", "dEU", ref value);
                        dr["Value"] = this.rtvCells[iCircuit].UnitsConvert(value);
                        if (value > YMax)
                            YMax = value;
                        if (value < YMin)
                            YMin = value;
                    }
                    SetChartYAxisRange(iCircuit);
                    this.charts[iCircuit].RefreshData();
                }
            }

            //grid updates per cell
            if (null == this.rtvGrid || 0 == this.rtvGrid.Length) return;

            for (int iCircuit = 0; iCircuit < this.numCharts; iCircuit++)
            {
                if (null == this.rtvGrid[iCircuit]) continue;
                for (int i = 0; i < this.rtvGrid[iCircuit].Count; i++)
                {
                    if (null == this.rtvGrid[iCircuit][i]) continue;
                    this.rtvGrid[iCircuit][i].OnUpdateData();
                    // Formatted text is written when a display value is available; otherwise the
                    // value's Value is written as it is. Grid row i pairs with list entry i
                    // because SetupGrid built them together.
                    if (this.rtvGrid[iCircuit][i].GetDisplayValue(ref value))
                        this.gridView1.SetRowCellValue(i, this.gridView1.Columns[iCircuit + 1], this.rtvGrid[iCircuit][i].FormatValue(value));
                    else
                        this.gridView1.SetRowCellValue(i, this.gridView1.Columns[iCircuit + 1], this.rtvGrid[iCircuit][i].Value);
                }
            }

            float fValue = 0.0F;
            //Check to see if Channel Display type (raw name format/A429) was changed
            RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref fValue);
            // The setting is read as a float and truncated to an integer that indexes LabelFields.
            string strLabelField = RDB.LabelFields[(int)fValue];

            // Names come from circuit 0's values only, since each circuit's entry for a row shares
            // the same base channel. Text from "[" onward is dropped, so Cell[1] is shown as Cell.
            if (strLabelField != this.strDisplayLabelField)
            {
                this.strDisplayLabelField = strLabelField;
                for (int i = 0; i < this.rtvGrid[0].Count; i++)
                {
                    if (null == this.rtvGrid[0][i]) continue;
                    //Update the grid first column with the new label name
                    this.rtvGrid[0][i].UpdateLabel(this.strDisplayLabelField);
                    string strChannelName = RDB.GetChannelDisplayLabel(this.rtvGrid[0][i].GetName(), this.strDisplayLabelField);
                    int index = strChannelName.IndexOf("[");
                    if (index != -1)
                    {
                        strChannelName = strChannelName.Substring(0, index);
                    }
                    this.gridView1.SetRowCellValue(i, this.gridView1.Columns[0], strChannelName);
                }
            }

            //Check to see if Channel unit system (EU or DU) was changed
            RDB.RDBGetHandleRead("voSysDisplayUnitsType", "EU", ref fValue);
            // A change of unit system updates every circuit's value in each row, resets the units
            // column from circuit 0 and rebuilds the Y-axis title of each chart.
            if ((int)fValue != this.iDisplayUnitType)
            {
                this.iDisplayUnitType = (int)fValue;
                for (int i = 0; i < this.rtvGrid[0].Count; i++)
                {
                    if (null == this.rtvGrid[0][i]) continue;
                    //Update the grid with the new unit system

                    for (int j = 0; j < this.numCharts; j++)
                        this.rtvGrid[j][i].UpdateUnits(this.iDisplayUnitType);

                    this.gridView1.SetRowCellValue(i, this.gridView1.Columns[this.numCharts + 1], this.rtvGrid[0][i].Units);
                }

                // Everything from the first "(" of the title onward is replaced by the current
                // units in parentheses, so a title of the form "Text (old)" becomes "Text (new)".
                string strYTitle = Resource1.CELL_CHART_YTITLE;
                //Updating the y-axis unit-type
                int index = strYTitle.IndexOf("(");
                if (index != -1)
                {
                    strYTitle = strYTitle.Substring(0, index);
                }

                for (int i = 0; i < this.charts.Length; i++)
                {
                    if (null == this.rtvCells[i]) continue;

                    this.rtvCells[i].UpdateUnits(this.iDisplayUnitType);
                    ((DevExpress.XtraCharts.XYDiagram)this.charts[i].Diagram).AxisY.Title.Text = strYTitle + "(" + this.rtvCells[i].Units + ")";
                }
            }
        }

        /// <summary>
        /// On each tick, reads the cell-count handle numCellPack[c+1] for every circuit. A negative
        /// reading is ignored. Any change is stored and causes a single SetupCharts call for all
        /// circuits after the loop. For example, stored counts 12 and 12 read as 12 and 14 rebuild
        /// the charts once and store 14 for circuit 1.
        /// </summary>
        private void RDBChkTimer_Tick(object sender, EventArgs e)
        {
            bool bNumChannelsUpdated = false;

            for (int iCircuit = 0; iCircuit < this.numCharts; iCircuit++)
            {
                //dynamic chart updates/change 
                double dValue = 0;
                //Read the handle for the number of channels in the pack
                RDB.RDBGetHandleRead("numCellPack[" + (iCircuit + 1).ToString() + "]", "dEU", ref dValue);
                // The cast truncates toward zero, so a reading of 11.9 counts as 11 cells.
                int numChannels = (int)dValue;
                if (this.numCellsInPack[iCircuit] != numChannels && numChannels >= 0)
                {
                    this.numCellsInPack[iCircuit] = numChannels;
                    bNumChannelsUpdated = true;
                }
            }

            if (bNumChannelsUpdated)
            {
                this.SetupCharts();
            }
        }
        #endregion Run Panel Functions
    }
}
