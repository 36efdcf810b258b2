/*
 * Hosts a LightningChart plot inside a console panel and sets up its X axis, a default Y axis
 * holding one channel, the legend, the popup menus and drag-and-drop of channel names onto Y axes.
 * If the hardware check fails, the constructor shows only an orange error label and returns before
 * the chart or its locks exist. When the window handle is created, the panel, its axes and their
 * series are registered with AutomatedProperties and the mailslot is opened. When the handle is
 * destroyed, the panel is unregistered under both locks and the mailslot is closed, and disposal
 * frees the pinned buffer handles under lockChart. Chart error messages hide the chart and are
 * also sent over a mailslot, while the zoom and pan handlers decide which mouse gestures may
 * change the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Arction.WinForms.Charting;
using Arction.WinForms.Charting.Annotations;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.SeriesXY;
using Arction.WinForms.Charting.Views;
using Arction.WinForms.Charting.Views.ViewXY;
using System.Collections.Specialized;
using Console.Shared;

namespace Console
{
    [DisplayNameLocalized(typeof(PanelsResources), "CHART")]
    [ConsolePanelAttribute()]
    [LayoutInstanceLimit(8)]
    public partial class ChartPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport, Console.Shared.IPropertyManagerSupport

    {
        /// <summary>
        /// Upper bound on the number of 2D series in the whole chart, counted across all Y axes;
        /// CanAddChannels compares against it before channels are dropped in.
        /// </summary>
        private const int MAX_SERIES = 20;
        private DateTime _tUpdateLast = DateTime.Now;
        private bool _stopped = false;
        /// <summary>
        /// Rotating index into _DefaultSeriesColors; GetNextSeriesColor reads it and then
        /// increments it, and the modulo wraps the result back to the start of the table.
        /// </summary>
        private int _iDefaultSeriesColor = 0;
        private int _iScanSkip = 0;
        private bool _Updating = false;
        private int _iRefresh = 0;
        internal bool _Dirty = false;
        private bool _ReadOnly;
        private bool? _CanModifyTemplate = null;
        private XmlNode _nodeRestore;
        private RDB.GBMBufferElement[] _CircBufferX = null; // Source of X-axis data
        private GCHandle _hCircBufferX;
        private IntPtr _CircBufferPtrX;
        private GCHandle _hCircBufferY;
        private IntPtr _CircBufferPtrY;
        private RDB.GBMBufferElement[] _CircBufferY = null; // Source of Y-axis data
        private RDB.GBMBufferElement _CircBufferEnd; // Pointer to defining end of circular buffer
        private Queue<PanelSamplePoint> _xVals;
        /// <summary>
        /// Running maximum widths of the legend columns: label, integer part of the value,
        /// fractional part, units. -1 means nothing has been measured yet. FormatLegendText only
        /// ever widens these, so the columns line up across entries.
        /// </summary>
        int[] _aLegendLengths = { -1, -1, -1, -1 };
        private bool _loading = false;
        private bool _bActive = true;
        private int _CircuitIndex = -1;
        private string _ID = "";
        private int _MaxPoints = 100; // Number of time/value points shown at once
        private CHART_UPDATE_RATE _Frequency = CHART_UPDATE_RATE.Hz10;
        private string _TitleText = PanelsResources.CHART_TITLE_DEFAULT;
        private Font _TitleFont;
        private Console.Shared.RealtimeValue.LABEL_FIELD_TYPE _LabelField = Console.Shared.RealtimeValue.LABEL_FIELD_TYPE.NONE;
        private Console.Shared.RealtimeValue.UNIT_SYSTEM_TYPE _UnitSystem = Console.Shared.RealtimeValue.UNIT_SYSTEM_TYPE.NONE;
        private string _MailslotName = "";
        private MailslotHelper _Mailslot = null;
        StringDictionary _mapChannelNames = new StringDictionary();
        private AnnotationXY cursorValueDisplay = null;
        private LineSeriesCursor cursor = null;
        private LineSeriesCursor cursorRef = null;
        private System.Drawing.Point _ptPopup;
        /// <summary>
        /// The delegate is built once in the constructor so that the same instance can be attached
        /// to cursors and later detached from them.
        /// </summary>
        private LineSeriesCursor.PositionChangedEventHandler _LineSeriesCursor_PositionChangedHandler;
        /// <summary>
        /// The label is added to Controls before the hardware check, so the panel always has
        /// something to show, even when the chart is never created.
        /// </summary>
        private Label _labelError = new Label();
        /// <summary>
        /// Created in the constructor only in design mode. At runtime it is created in
        /// ChartPanel_HandleCreated and set to null in ChartPanel_HandleDestroyed, so it lives only
        /// while a window handle exists.
        /// </summary>
        private object _lockUpdate;
        internal object lockChart;
        private long _ticksLast = DateTime.Now.Ticks;
        private Font _AxisTitleFont;
        private Font _AxisLabelFont;
        private PanelAxisX _AxisX = null;
        /// <summary>
        /// DateTime ticks are 100 ns each, which gives 10,000,000 ticks per second.
        /// </summary>
        private const int secsToTicks = 10000000;
        private bool _LimitLinesVisible;
        private bool _LegendCategorization;
        private Font _LegendCategoryFont;
        private bool _WheelZoomXYAltRequired;
        /// <summary>
        /// Observable, so that _AxesY_CollectionChanged, subscribed in the constructor, reacts
        /// whenever axes are added or removed.
        /// </summary>
        private ObservableCollection<PanelAxisY> _AxesY = new ObservableCollection<PanelAxisY>();
        float _LegendFontSize = _DEFAULT_LEGEND_FONT_SIZE;
        private bool _LegendFloat = true;
        private PlacementAxesY _YAxesPlacement = PlacementAxesY.AllLeft;
        private int _iGlobalBufferInstance = -1;
        private string _GlobalBuffer = "Global_Memory_Buffer";
        private DateTime _tLastConnectTry = DateTime.Now;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem menuPause;
        private DevExpress.XtraBars.BarButtonItem menuItemResume;
        private DevExpress.XtraBars.BarButtonItem menuItemClear;
        private DevExpress.XtraBars.BarButtonItem menuItemRestore;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem menuItemPrint;
        private DevExpress.XtraBars.BarButtonItem menuItemQuickPrint;
        private DevExpress.XtraBars.BarCheckItem menuItemShowCursorX;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarCheckItem menuItemShowCursorRefX;
        private DevExpress.XtraBars.BarCheckItem barCheckItem2;
        private DevExpress.XtraBars.BarButtonItem menuItemExport;
        private LightningChartUltimate _chart;
        private DevExpress.XtraBars.BarSubItem menuAddChannel;
        private DevExpress.XtraBars.BarButtonItem menuAddYAxis;
        private DevExpress.XtraBars.BarButtonItem menuAddSeries;
        private DevExpress.XtraBars.PopupMenu popupMenuPM_Panel;
        private DevExpress.XtraBars.PopupMenu popupMenuPM_YAxis;
        private DevExpress.XtraBars.PopupMenu popupMenuPM_Series;
        private DevExpress.XtraBars.BarButtonItem menuRemoveYAxis;
        private DevExpress.XtraBars.BarButtonItem menuRemoveSeries;
        private DevExpress.XtraBars.BarButtonItem menuDuplicateSeries;
        private DevExpress.XtraBars.BarSubItem menuRemoveChannel;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;


        public ChartPanel() : base(false)
        {
            _labelError.Visible = false;
            _labelError.Dock = DockStyle.Fill;
            _labelError.ForeColor = Color.Orange;
            _labelError.Text = global::Console.PanelsResources.CHART_UNSUPPORTED_DRIVER;
            _labelError.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(_labelError);
            // When the hardware check fails, the constructor stops here. _chart, lockChart and
            // _AxisX stay null and only the error label is visible.
            if (!_bHWOK)
            {
                _labelError.Show();
                return;
            }
            lockChart = new object();
            if (AppInfo.DesignMode)
                _lockUpdate = new object();
            InitializeComponent();
            // Forces the software-only Direct3D 11 renderer when software rendering is configured;
            // otherwise the chart picks a device but prefers D3D11.
            _chart.RenderOptions.DeviceType = _bSoftwareRendering ? RendererDeviceType.SoftwareOnlyD11 : RendererDeviceType.AutoPreferD11;
            _TitleFont = _chart.Title.Font.Clone() as Font;
            _AxisX = new PanelAxisX();
            // A hidden stationary X axis is appended to the chart. Init then receives whatever
            // axis is first in XAxes, and that axis becomes the visible time axis.
            _AxisX._axisStationary = new AxisX();
            _AxisX._axisStationary.Visible = false;
            _chart.ViewXY.XAxes.Add(_AxisX._axisStationary);
            _AxisX.Init(this, _chart.ViewXY.XAxes[0]);
            _AxisX.PropertyChanged += _AxisX_PropertyChanged;
            _AxesY.CollectionChanged += _AxesY_CollectionChanged;
            // The fonts are cloned so that the panel's stored fonts are separate Font objects from
            // the ones the chart axis uses.
            _AxisTitleFont = _AxisX.axisChartX.Title.Font.Clone() as Font;
            _AxisLabelFont = _AxisX.axisChartX.LabelsFont.Clone() as Font;
            _chart.ViewXY.XAxes[0].ValueType = AxisValueType.DateTimeUnspecified;
            _chart.ViewXY.LegendBoxes.First().Layout = LegendBoxLayout.VerticalNonWrapping;
            _chart.ViewXY.LegendBoxes.First().Position = LegendBoxPositionXY.RightCenter;
            _chart.ViewXY.LegendBoxes.First().UseSeriesTitlesColors = true;
            // Routing the default through the MaxPoints property setter applies it to the chart
            // exactly as a later user change would.
            MaxPoints = _MaxPoints;
            _chart.MouseDoubleClick += _chart_MouseDoubleClick;
            _LineSeriesCursor_PositionChangedHandler = new LineSeriesCursor.PositionChangedEventHandler(cursor_PositionChanged);
            TitleText = _TitleText;
            updatePopupMenu1();
            menuAddChannel.Popup += menuAddChannel_Popup;
            menuRemoveChannel.Popup += menuRemoveChannel_Popup;
            Disposed += ChartPanel_Disposed;
            _chart.Visible = _bHWOK;
            UpdateLegendFont(); // Must be after HW init
            _LegendCategoryFont = _chart.ViewXY.LegendBoxes.First().CategoryFont.Clone() as Font;
            _chart.Title.MoveByMouse = false;
            HandleDestroyed += ChartPanel_HandleDestroyed;
            HandleCreated += ChartPanel_HandleCreated;
            // Starts from an empty axis set and then adds exactly one Y axis with the channel
            // "Cntr1", so a new panel shows a single series.
            ClearAxes();
            var axisY = new PanelAxisY();
            _AxesY.Add(axisY);
            axisY.AddChannel("Cntr1", false);
            // In the designer, the chart is disabled so the view cannot be scrolled or zoomed, and
            // the runtime-only commands are hidden from the popup menu.
            if (AppInfo.DesignMode)
            {
                _chart.Enabled = false; // Overrides background color
                                        // Do not allow user to change view (scroll etc) in design mode
                foreach (DevExpress.XtraBars.BarItem item in new DevExpress.XtraBars.BarItem[] {
                    menuPause, menuItemResume, menuItemPrint, menuItemQuickPrint,
                    menuItemRestore, menuItemExport, menuItemClear,
                    menuItemShowCursorX, menuItemShowCursorRefX })
                    item.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
            _chart.ViewXY.BeforeZooming += new ViewXY.BeforeZoomingEventHandler(ViewXY_BeforeZooming);
            popupMenu1.BeforePopup += new System.ComponentModel.CancelEventHandler(PopupMenu1_BeforePopup);
            _chart.ViewXY.BeforePanning += new ViewXY.BeforePanningEventHandler(ViewXY_BeforePanning);
            _chart.DragEnter += new DragEventHandler(_chart_DragEnter);
            _chart.DragOver += new DragEventHandler(_chart_DragOver);
            _chart.DragDrop += new DragEventHandler(_chart_DragDrop);
            // Without AllowDrop the three drag handlers above would never be raised.
            _chart.AllowDrop = true;
            _chart.ChartMessage += onChartMessage;
        }

        /// <summary>
        /// Only Error, Bug and Fatal severities are acted on; every other severity leaves sMessage
        /// empty, so nothing is shown and nothing is sent. On a serious message the chart is hidden
        /// and its description replaces the error label text. A hint about software rendering is
        /// appended only while hardware rendering is in use. The sender name is MailslotName, or
        /// "ChartPanel" when that is empty.
        /// </summary>
        private void onChartMessage(ChartMessageInfo info)
        {
            string sMessage = "";
            switch (info.MessageSeverity)
            {
                case Arction.WinForms.Charting.MessageSeverity.Error:
                case Arction.WinForms.Charting.MessageSeverity.Bug:
                case Arction.WinForms.Charting.MessageSeverity.Fatal:
                    sMessage = $"CHART ERROR: {info.Description}.";
                    if (!_bSoftwareRendering)
                    {
                        sMessage += " Set ChartPanelSoftwareRendering=TRUE in config.ini.";
                    }
                    _chart.Visible = false;
                    _labelError.Text = sMessage;
                    _labelError.Show();
                    break;
                default:
                    break;
            }
            if (!string.IsNullOrEmpty(sMessage))
            {
                Mailbox.Send(!string.IsNullOrEmpty(MailslotName) ? MailslotName : "ChartPanel", @"\\.\mailslot\softpanel", sMessage);
            }            
        }

        /// <summary>
        /// Hands out default series colors in rotation. For example, with a table of 8 colors the
        /// ninth call returns entry 0 again.
        /// </summary>
        internal Color GetNextSeriesColor()
        {
            return _DefaultSeriesColors[_iDefaultSeriesColor++ % _DefaultSeriesColors.Length];
        }


        /// <summary>
        /// Takes screen coordinates (as drag events supply them) and converts them to this panel's
        /// client coordinates. It returns the first Y axis under that point, or null when the point
        /// is not over any axis.
        /// </summary>
        private AxisY GetAxisAt(int x, int y)
        {
            var pt = new Point(x, y);
            Point ptClient = this.PointToClient(pt);
            foreach (var item in this._chart.ViewXY.YAxes)
            {
                if (item.IsMouseOver(ptClient.X, ptClient.Y, false))
                    return item;
            }
            return null;
        }


        /// <summary>
        /// Counts every existing 2D series plus the requested ones. For example, 18 series plus 3
        /// new ones is 21, which is over 20, so a message box is shown and false is returned; 18
        /// plus 2 is exactly 20 and is allowed.
        /// </summary>
        private bool CanAddChannels(int nChannels)
        {
            bool bOK = _chart.ViewXY.GetAll2DSeries().Count + nChannels <= MAX_SERIES;
            if (!bOK)
            {
                XtraMessageBox.Show(this, string.Format(PanelsResources.CHART_PANEL_SERIES_MAX_REACHED, MAX_SERIES), AppInfo.Name);
            }
            return bOK;
        }

        private void _chart_DragDrop(object sender, DragEventArgs e)
        {
            // The drop is refused only when the panel is read-only or lacks the modify permission,
            // and templates cannot be modified either.
            if (ReadOnly || !SecurityHelper.CheckMenu("AP: Modify Panel Properties", true)) {
                if (!CanModifyTemplate)
                    return;
            }
            // Maps the chart's AxisY under the cursor back to the PanelAxisY that owns it. A drop
            // outside any Y axis does nothing.
            PanelAxisY axis = null;
            var axisY = GetAxisAt(e.X, e.Y);
            if (axisY != null)
            {
                foreach (var it in AxesY)
                {
                    if (it.axisChartY == axisY)
                    {
                        axis = it;
                        break;
                    }
                }
            }
            if (axis != null)
            {
                var sChan = e.Data.GetData(DataFormats.Text) as string;
                // The text is a ';'-separated channel list. For "A;B;" the split gives
                // ["A","B",""], and the trailing empty entry is not counted, so nChannels is 2.
                string[] asChan = sChan.Split(';');
                // AccessApp.exe writes trailing ";"
                int nChannels = asChan.Length;
                if (asChan.Length > 0 && string.IsNullOrEmpty(asChan.Last()))
                    nChannels--;
                if (nChannels == 0)
                    return;
                // The limit is checked against nChannels before any entries are skipped, so
                // skipped entries still count toward MAX_SERIES.
                if (!CanAddChannels(nChannels))
                    return;
                for (int i = 0; i < nChannels; i++)
                {
                    if (RDB.IsChanString(asChan[i]))
                        continue; // 9311
                    axis.AddChannel(asChan[i], true);
                }
            }
        }

        /// <summary>
        /// The Copy effect is offered only while the cursor is over a Y axis and the data carries
        /// text. That matches the conditions _chart_DragDrop needs before it adds anything.
        /// </summary>
        private void _chart_DragOver(object sender, DragEventArgs e)
        {
            if (ReadOnly || !SecurityHelper.CheckMenu("AP: Modify Panel Properties", true))
            {
                if (!CanModifyTemplate)
                    return;
            }
            var axisY = GetAxisAt(e.X, e.Y);
            e.Effect = axisY == null || !e.Data.GetDataPresent(DataFormats.Text) ? DragDropEffects.None : DragDropEffects.Copy;
        }

        /// <summary>
        /// Accepts any text payload on entry; DragOver then narrows this to positions over a Y
        /// axis.
        /// </summary>
        private void _chart_DragEnter(object sender, DragEventArgs e)
        {
            if (ReadOnly || !SecurityHelper.CheckMenu("AP: Modify Panel Properties", true))
            {
                if (!CanModifyTemplate)
                    return;
            }
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Panning is allowed only while the right mouse button is held, so left-drag gestures do
        /// not pan the view.
        /// </summary>
        private void ViewXY_BeforePanning(object sender, BeforePanningXYEventArgs e)
        {
            if (!MouseButtons.HasFlag(MouseButtons.Right))
                e.Cancel = true;
        }

        private void PopupMenu1_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            updatePopupMenu1();
        }



        /// <summary>
        /// The layout host is the parent of the form containing this panel. This is null when there
        /// is no form or when that parent is not a LayoutForm.
        /// </summary>
        private LayoutForm LayoutForm
        {
            get
            {
                var form = ParentForm;
                if (form == null)
                    return null;
                return form.Parent as LayoutForm;
            }
        }

        /// <summary>
        /// When _WheelZoomXYAltRequired is set, a wheel zoom needs Alt, Ctrl or Shift to be held. Y
        /// ranges are checked only when the axes are not stacked or the zoom comes from the wheel.
        /// </summary>
        private void ViewXY_BeforeZooming(object sender, BeforeZoomingXYEventArgs e)
        {
            if (_WheelZoomXYAltRequired && e.ByWheel)
            {
                if (!(ModifierKeys.HasFlag(Keys.Alt) || ModifierKeys.HasFlag(Keys.Control) || ModifierKeys.HasFlag(Keys.Shift)))
                {
                    e.Cancel = true; // by wheel mouse, should we move chart view area?
                    return;
                }
            }
            bool bCheckYRange = (PanelAxesYLayout != YAxesLayout.Stacked) || e.ByWheel;
            int i = 0;
            while ((i < e.YRanges.Count) && !e.Cancel && bCheckYRange)
            {
                RangeChangeInfo r = e.YRanges[i];
                // A zoom is cancelled if any Y range would go beyond ±1e20 or become narrower than
                // 1e-20. X ranges are checked only for being too narrow.
                if (r.NewMax > 1e+20 || r.NewMin < -1e+20 || r.NewMax - r.NewMin < 1e-20)
                    e.Cancel = true; // 7955 No zoom when range too wide or tiny
                i++;
            }
            for (i = 0; i < e.XRanges.Count && !e.Cancel; i++)
            {
                RangeChangeInfo r = e.XRanges[i];
                if (r.NewMax - r.NewMin < 1e-20)
                    e.Cancel = true; // No zoom when range too tiny
            }
            // After an accepted wheel zoom, IgnoreWheel is set on the hosting LayoutForm, if there
            // is one.
            if (!e.Cancel && e.ByWheel)
            {
                var form = this.LayoutForm;
                if (form != null)
                    form.IgnoreWheel = true;
            }
        }




        /// <summary>
        /// A floating legend only needs margins the chart adjusts itself. A docked legend gets
        /// extra room reserved on its side of the plot.
        /// </summary>
        private void UpdateLegend()
        {
            if (LegendFloat)
            {
                _chart.ViewXY.AxisLayout.AutoAdjustMargins = true;
                return;
            }


            {
                // The first update lets the chart auto-compute its margins. The second update
                // reads those margins, turns auto-adjust off and widens them by the legend's
                // rendered size. For example, a RightCenter legend 120 px wide with a right margin
                // of 40 gives a margin of 160.
                _chart.BeginUpdate();
                _chart.ViewXY.AxisLayout.AutoAdjustMargins = true;
                _chart.EndUpdate();
                _chart.BeginUpdate();
                // Padding is a struct, so margins is a copy, and it only takes effect when it is
                // assigned back below.
                Padding margins = _chart.ViewXY.Margins;
                _chart.ViewXY.AxisLayout.AutoAdjustMargins = false;
                var r = _chart.ViewXY.LegendBoxes.First().GetRenderedRect();
                switch (_chart.ViewXY.LegendBoxes.First().Position)
                {
                    case LegendBoxPositionXY.TopRight:
                    case LegendBoxPositionXY.RightCenter:
                    case LegendBoxPositionXY.BottomRight:
                        margins.Right += r.Width;
                        break;
                    case LegendBoxPositionXY.TopLeft:
                    case LegendBoxPositionXY.LeftCenter:
                    case LegendBoxPositionXY.BottomLeft:
                        margins.Left += r.Width;
                        break;
                    case LegendBoxPositionXY.TopCenter:
                        margins.Top += r.Height;
                        break;
                    case LegendBoxPositionXY.BottomCenter:
                        margins.Bottom += r.Height;
                        break;
                }
                var odd = YAxesPlacement == PlacementAxesY.LeftThenRight;
                // Walks the Y axes at odd indices (1, 3, …). With LeftThenRight placement, their
                // titles are aligned right and their ticks far; otherwise titles are aligned left
                // and ticks near.
                for (int i = 1; i < _chart.ViewXY.YAxes.Count; i += 2)
                {
                    var axisChartY = _chart.ViewXY.YAxes[i];
                    axisChartY.Title.HorizontalAlign = odd ? YAxisTitleAlignmentHorizontal.Right : YAxisTitleAlignmentHorizontal.Left;
                    axisChartY.MajorDivTickStyle.Alignment = axisChartY.MinorDivTickStyle.Alignment = odd ? Alignment.Far : Alignment.Near;
                }
                _chart.ViewXY.Margins = margins;
                _chart.ViewXY.LegendBoxes.First().ResetLocation();
                _chart.EndUpdate();
            }
        }




        // Interface

        public IAutomationSupport AutomationParent { get; set; }


        /// <summary>
        /// Does nothing in design mode or when a mailslot is already open. If Open fails, the field
        /// returns to null, so the next call tries again.
        /// </summary>
        private void OpenMailslot()
        {
            if (AppInfo.DesignMode)
                return;
            if (_Mailslot != null) // --------- Already open?
                return; // ------------------ Yes
            _Mailslot = new MailslotHelper(_MailslotName, 0);
            if (_Mailslot.Open() == false)
                _Mailslot = null;
        }



        // ----------------------------------------------------------------
        // CloseMailslot - emergency close mailslot
        // ----------------------------------------------------------------

        private void CloseMailslot()
        {
            if (_Mailslot != null)
            {
                _Mailslot.Close();
                _Mailslot = null;
            }
        }

        /// <summary>
        /// Runs each time a window handle is created. It makes a fresh update lock, registers the
        /// panel, every series of every Y axis and every Y axis with AutomatedProperties, opens the
        /// mailslot and clears the stopped flag.
        /// </summary>
        private void ChartPanel_HandleCreated(object sender, EventArgs e)
        {
            if (AppInfo.DesignMode)
                return;
            _lockUpdate = new object();
            AutomatedProperties.Add(this);
            foreach (var axisY in this.AxesY)
            {
                foreach (var ser in axisY.Series)
                {
                    AutomatedProperties.Add(ser);
                }
                AutomatedProperties.Add(axisY);
            }
            // open mailslot at this point if not done so already
            OpenMailslot();
            _stopped = false;
        }

        private void ChartPanel_HandleDestroyed(object sender, EventArgs e)
        {
            if (AppInfo.DesignMode)
                return;
            // Both locks are only tried at first. If an update holds _lockUpdate but the chart
            // lock was free, _stopped is set. If the chart lock is busy, the method waits for it
            // before unregistering the panel.
            bool bTelemetryLocked = Monitor.TryEnter(_lockUpdate);
            bool bChartLocked = Monitor.TryEnter(lockChart);
            if (!bTelemetryLocked && bChartLocked)
            {
                _stopped = true; // prevent double lock
            }
            if (!bChartLocked)
                Monitor.Enter(lockChart);
            AutomatedProperties.Remove(this);
            Monitor.Exit(lockChart);
            if (bTelemetryLocked)
                Monitor.Exit(_lockUpdate);
            CloseMailslot();
            // Set to null so that the next ChartPanel_HandleCreated creates a new lock object.
            _lockUpdate = null;
        }

        /// <summary>
        /// Build a formatted legend entry.  
        /// </summary>
        /// <param name="sLabel"></param>
        /// <param name="sValue"></param>
        /// <param name="sUnits"></param>
        /// <returns></returns>
        string FormatLegendText(string sLabel, string sValue, string sUnits)
        {
            // Pads the label right, aligns the value on its decimal point and pads the units,
            // growing _aLegendLengths as it goes. Starting from -1 widths, ("Temp","12.5","C")
            // gives "Temp: 12.5 C". A following ("Pressure","3.25","bar") gives "Pressure:  3.25
            // bar", because the integer column stays at width 2. Entries formatted earlier are not
            // re-padded.
            _aLegendLengths[0] = Math.Max(sLabel.Length, _aLegendLengths[0]);
            string sRetL = sLabel.PadRight(_aLegendLengths[0]);
            string[] _as = sValue.Split(".".ToCharArray(), 2);
            string sRetM = "";
            // A value without a '.' is right-aligned to the integer column width.
            if (_as.Length == 1)
            {
                _aLegendLengths[1] = Math.Max(sValue.Length, _aLegendLengths[1]);
                _aLegendLengths[2] = Math.Max(0, _aLegendLengths[1]);
                sRetM = _as[0].PadLeft(_aLegendLengths[1]);
                sRetM.PadRight(_aLegendLengths[1] + _aLegendLengths[2] + 1);
            }
            else if (_as.Length == 2)
            {
                _aLegendLengths[1] = Math.Max(_as[0].Length, _aLegendLengths[1]);
                _aLegendLengths[2] = Math.Max(_as[1].Length, _aLegendLengths[2]);
                sRetM = _as[0].PadLeft(_aLegendLengths[1]) + "." + _as[1].PadRight(_aLegendLengths[2]);
            }
            _aLegendLengths[3] = Math.Max(sUnits.Length, _aLegendLengths[3]);
            string sRetR = sUnits.PadRight(_aLegendLengths[3]);
            return sRetL + @": " + sRetM + @" " + sRetR;
        }

        /// <summary>
        /// Each menu item tagged with a PanelAxisY takes that axis's translated title. An untitled
        /// axis falls back to the axis caption followed by its 1-based menu position, for example
        /// "… - 2".
        /// </summary>
        private void UpdateYAxisTitles(BarSubItem menuAxisY)
        {
            for (int iMenu = 0; iMenu < menuAxisY.ItemLinks.Count; iMenu++)
            {
                var item = menuAxisY.ItemLinks[iMenu];
                var cp = item.Item.Tag as PanelAxisY;
                if (cp != null)
                {
                    if (!string.IsNullOrEmpty(cp.TitleText))
                    {
                        item.Item.Caption = Translate.TranslateString(cp.TitleText);
                    }
                    else
                    {
                        item.Item.Caption = $"{PanelsResources.CHART_PANEL_AXIS} - {iMenu + 1}";
                    }
                }
            }
        }


        private void menuAddChannel_Popup(object sender, EventArgs e)
        {
            UpdateYAxisTitles(this.menuAddChannel);
        }

        private void menuRemoveChannel_Popup(object sender, EventArgs e)
        {
            UpdateYAxisTitles(this.menuRemoveChannel);
        }

        /// <summary>
        /// Renames each item tagged with a PanelSeries to the series' DisplayLabel; items whose
        /// label is empty keep their current caption.
        /// </summary>
        private void axisRemoveChan_Popup(object sender, EventArgs e)
        {
            foreach (BarItemLink item in (sender as BarSubItem).ItemLinks)
            {
                if (item.Item.Tag is PanelSeries cp && !string.IsNullOrEmpty(cp.DisplayLabel))
                {
                    item.Item.Caption = cp.DisplayLabel;
                }
            }
        }

        /// <summary>
        /// Hides the base member so that the property grid is suppressed whenever the hardware
        /// check failed.
        /// </summary>
        public new bool HideProperties
        {
            get
            {
                return !_bHWOK;
            }
        }

        /// <summary>
        /// Frees the pinned X and Y buffer handles under lockChart, so no chart update is holding
        /// the buffers while they are unpinned, and zeroes the raw pointers that refer to them.
        /// </summary>
        private void ChartPanel_Disposed(object sender, EventArgs e)
        {
            if (AppInfo.DesignMode)
                return;
            Monitor.Enter(lockChart);
            if (_hCircBufferX.IsAllocated)
            {
                _hCircBufferX.Free();
                _CircBufferPtrX = new IntPtr(0);
            }
            if (_hCircBufferY.IsAllocated)
            {
                _hCircBufferY.Free();
                _CircBufferPtrY = new IntPtr(0);
            }
            Monitor.Exit(lockChart);
        }

        /// <summary>
        /// Pause and Resume are mutually exclusive. The X cursors are usable only on a time axis
        /// while paused, and they are unchecked whenever they become unusable. Export needs a
        /// paused chart. Adding and removing channels is disabled while the hosting LayoutForm is
        /// in editing mode, and stays enabled when there is no such form.
        /// </summary>
        private void updatePopupMenu1()
        {
            menuPause.Enabled = !(Paused);
            menuItemResume.Enabled = Paused;
            bool bCursors = _AxisX.IsTime && Paused;
            menuItemShowCursorRefX.Checked = menuItemShowCursorRefX.Checked && bCursors;
            menuItemShowCursorRefX.Enabled = bCursors;
            menuItemShowCursorX.Checked = menuItemShowCursorX.Checked && bCursors;
            menuItemShowCursorX.Enabled = bCursors;
            menuItemExport.Enabled = Paused;
            {
                var form = LayoutForm;
                bool canChangeChannels = form == null || !form.IsEditing;
                menuAddChannel.Enabled = canChangeChannels;
                menuRemoveChannel.Enabled = canChangeChannels;
            }
        }

        /// <summary>
        /// Stores the click location and opens the main popup menu at that point in screen
        /// coordinates. Without hardware support, nothing happens.
        /// </summary>
        private void _chart_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!_bHWOK)
                return;
            _ptPopup = e.Location;
            popupMenu1.ShowPopup(this.PointToScreen(_ptPopup));
        }

    }
}
