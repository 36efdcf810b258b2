/*
 * Draws a scrolling speed chart inside a WinForms control. A host passes one row of values per
 * update to SetParameterValues, which appends each value to one of 17 history lists keyed by the
 * _DEMAND.._TIMEPARAM constants and trims each list to a length derived from TimeRange,
 * PreviewRatio and the update rate. Each Paint event lays out the plot from the parent's bounds
 * and can recentre the speed axis on the demand value at the preview cursor. It then draws, in
 * order, labels, grid, cursor, gear-change, declutch and trace-message markers, curves and an
 * overlay message. In VerticalScroll mode speed runs along X and sample age runs down Y; in the
 * other mode speed runs up Y and age runs leftward along X.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Console.Shared;

#endregion

namespace Console
{
    /// <summary>
    /// Keeps all chart state in fields. Most properties only store settings that Paint reads;
    /// TimeRange, PreviewRatio, AutoScale, MinSpeed, MaxSpeed and AutoScaleRange also recompute
    /// history lengths or axis limits.
    /// </summary>
    public class DriversAidChart : UserControl
    {
        #region Variables

        /// <summary>
        /// Slot indexes shared by the dValues row given to SetParameterValues, the data lists,
        /// CurveColors and both channel-name arrays, so every index must stay below NUM_PARAMS.
        /// </summary>
        public static int _DEMAND = 0;
        public static int _ACTUAL = 1;
        public static int _STARTSTOP = 2;
        public static int _CLEARGRAPH = 3;
        public static int _GEARDEMAND = 4;
        public static int _AUX1 = 5;
        public static int _AUX2 = 6;
        public static int _AUX3 = 7;
        public static int _AUX4 = 8;
        public static int _CURSORWIDTH_HIGH = 9;
        public static int _CURSORWIDTH_LOW = 10;
        public static int _PREVIEW = 11;
        public static int _ALARM = 12;
        public static int _DECLUTCH = 13;
        public static int _GEARACTUAL = 14;
        public static int _TRACEMESSAGE = 15;
        public static int _TIMEPARAM = 16;

        /// <summary>
        /// Count of slots. The constructor creates exactly this many data lists and array entries,
        /// so a new index constant needs this raised too.
        /// </summary>
        public static int NUM_PARAMS = 17;

        /// <summary>
        /// Marks a missing value. A dValues entry equal to it clears that slot's history instead of
        /// appending, and it makes the START/STOP and CLEARGRAPH checks in SetParameterValues treat
        /// the slot as not set.
        /// </summary>
        private const double DBL_MAX = 1e+30;

        /// <summary>
        /// Values compared with _GearChangeSymbol. Only dot and cross draw a marker; any other
        /// value, SYMBOL_NONE included, draws none.
        /// </summary>
        private static int SYMBOL_DOT = 0;
        private static int SYMBOL_CROSS = 1;
        private static int SYMBOL_NONE = 2;

        /// <summary>
        /// Values compared with _CursorStyle. The box styles draw a rectangle and the aperture
        /// styles draw a bracket with a gap at the centre. Any other value, cross hair included,
        /// reaches the cross drawing. The AUTO styles take their edges from the CURSORWIDTH lists
        /// and force the demand location.
        /// </summary>
        private static int CURSOR_FIXED_BOX = 0;
        private static int CURSOR_AUTO_BOX = 1;
        private static int CURSOR_FIXED_APERTURE = 2;
        private static int CURSOR_AUTO_APERTURE = 3;
        private static int CURSOR_CROSS_HAIR = 4;
        /// <summary>
        /// Selects which trace the cursor box follows. The filled dot at the cursor line is then
        /// drawn on the other trace.
        /// </summary>
        private static int CURSOR_LOCATION_DEMAND = 0;
        private static int CURSOR_LOCATION_ACTUAL = 1;

        /// <summary>
        /// DrawCursor uses a solid pen for SOLID and a dotted pen for any other value.
        /// </summary>
        private static int CURSORLINE_TYPE_SOLID = 0;
        private static int CURSORLINE_TYPE_DOTTED = 1;

        /// <summary>
        /// Margin in pixels between the parent's edges and the plot. The bottom uses 1.5 times this
        /// (60 px) to leave room for the speed labels under the plot.
        /// </summary>
        private static int PlotRgnOffset = 40;
        /// <summary>
        /// Length in pixels of the short tick marks drawn when the grid is off.
        /// </summary>
        private static int TickHeight = 5;

        /// <summary>
        /// Plot rectangle recomputed at the start of every paint. All Draw* methods read these
        /// fields, so their values only hold inside a Paint pass.
        /// </summary>
        int left, top, xRange, yRange;

        private int right = 100;
        private int bottom = 100;

        /// <summary>
        /// Both lengths are recomputed by the constructor and by the TimeRange and PreviewRatio
        /// setters. With TimeRange 100, update rate 10 and PreviewRatio 60 they come to 401 and
        /// 1000. ACTUAL and GEARACTUAL keep the shorter length, and their curve and gear markers
        /// are drawn from the cursor line onward.
        /// </summary>
        private int m_nActualCount;   // 현재위치까지의 Speed Data 개수
        private int m_nDemandCount;   // View에 존재하는 Speed Data 개수
        /// <summary>
        /// Latest ALARM value. 1.0 turns labels, border and cursor yellow; 2.0 turns them red. Any
        /// other value keeps the normal colours.
        /// </summary>
        private double m_fAlarmParam;
        /// <summary>
        /// Last DECLUTCH value seen. Starting at 1.0 means a channel already at 1 on the first
        /// sample is not counted as a rising edge.
        /// </summary>
        private double m_fDeclutch = 1.0;

        /// <summary>
        /// Per-aux input ranges indexed 0..3 for AUX1..AUX4. DrawTimeRangeCurve uses them to map
        /// aux values onto the speed axis when AutoScale is off.
        /// </summary>
        private double[] AuxMins = new double[4];
        private double[] AuxMaxs = new double[4] { 100, 1000, 100, 100 };

        /// <summary>
        /// Last PREVIEW value received. Starting at -1 matches neither 0 nor 1, so before any
        /// sample arrives every paint passes the preview state to RDB.
        /// </summary>
        private double m_fPreviewFlag = -1;
        /// <summary>
        /// Half the cursor box's thickness along the time axis, as a fraction of the plot size.
        /// With yRange 500 it gives (int)12.5 = 12 px on each side of the cursor line.
        /// </summary>
        private double CURSOR_HEIGHT = 0.025;

        /// <summary>
        /// Axis limits the drawing code actually uses. Manual mode copies them from
        /// _MinSpeed/_MaxSpeed in SetSpeedRange, and AutoScale recomputes them each paint. Until
        /// one of those runs they keep the 0..1000 set here.
        /// </summary>
        private double m_fSpeedMax = 1000;
        private double m_fSpeedMin;
        private double m_fSpeedRange = 1000;

        /// <summary>
        /// Pixel position of the cursor line on the time axis, set by DrawCursor. DrawCurves and
        /// the actual-gear markers read it, so DrawCursor must run before them in each paint.
        /// </summary>
        private int m_nCursorPos;
        /// <summary>
        /// Samples per unit of TIMEPARAM used to size the history lists. Nothing in the class
        /// changes it.
        /// </summary>
        private double _UpdateRate = 10.0;

        /// <summary>
        /// Per-slot curve and label colours, all black until SetChartColor changes them.
        /// </summary>
        private Color[] CurveColors = new Color[NUM_PARAMS];
        private string[] ChartChanNames = new string[NUM_PARAMS];
        private string[] ChartChanDisplayName = new string[NUM_PARAMS];

        /// <summary>
        /// One history list per slot. Most hold one value per accepted sample, oldest first. The
        /// DECLUTCH list instead holds the TIMEPARAM values at which declutch rose to 1.
        /// </summary>
        private List<List<double>> data = new List<List<double>>();
        /// <summary>
        /// One entry per accepted sample, including empty strings. DrawTraceMessge pairs it with
        /// the demand list counting back from the newest end.
        /// </summary>
        private List<string> lstTraceMessage = new List<string>();

        /// <summary>
        /// Font shared by trace messages, gear-change labels and the declutch "D" marker.
        /// </summary>
        Font fontMessage = new Font("Times New Roman", 12, FontStyle.Bold, GraphicsUnit.Pixel);
        private SolidBrush brushMessage = new SolidBrush(Color.Black);
        private SolidBrush brushGearChangeDot = new SolidBrush(Color.Black);
        private SolidBrush brushLabel = new SolidBrush(Color.Black);
        private SolidBrush brushCursorDot = new SolidBrush(Color.Black);
        private SolidBrush brushChanName = new SolidBrush(Color.Black);
        private SolidBrush brushMsgFromMailslot = new SolidBrush(Color.Black);
        private SolidBrush brushTraceMsgSymbol = new SolidBrush(Color.Black);

        /// <summary>
        /// The gear-change pens and dot brush all follow GearChangeSymbolColor. The dotted pen
        /// draws the full-width gear line and the solid pen draws the cross marker.
        /// </summary>
        private Pen penGearChangeDottedLine = new Pen(Color.Black);
        private Pen penGearChangeLine = new Pen(Color.Black, 2.0f);
        private Pen penBorder = new Pen(Color.Black);
        private Pen penGrid = new Pen(Color.Black);
        private Pen penCurrentTimeLine = new Pen(Color.Black);
        private Pen penCursor = new Pen(Color.Black);
        private Pen penCurve = new Pen(Color.Black, 2.0f);

        /// <summary>
        /// fontChanName draws the row of channel names above the plot. fontMsgFromMailslot draws
        /// the overlay message and is replaced by MessageFontSize.
        /// </summary>
        Font fontChanName = new Font("Tahoma", 12, FontStyle.Regular, GraphicsUnit.Pixel);
        Font fontMsgFromMailslot = new Font("Tahoma", 22, FontStyle.Bold, GraphicsUnit.Pixel);

        /// <summary>
        /// Alignments are set in the constructor. The label format centres text on its point; the
        /// Vert and Horz formats place message text beside or below a marker; the mailslot format
        /// centres the overlay horizontally and places it above its point.
        /// </summary>
        StringFormat stringFormatLabel = new StringFormat();
        StringFormat stringFormatMessageVert = new StringFormat();
        StringFormat stringFormatMessageHorz = new StringFormat();
        StringFormat stringFromatMailslotMsg = new StringFormat();

        Font _XAxisFont = new Font("Times New Roman", 10, FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>
        /// VerticalScroll puts time on the vertical axis and speed on the horizontal one; any other
        /// value swaps them.
        /// </summary>
        ScrollOrientation _ScrollMode = ScrollOrientation.VerticalScroll;
        bool _AutoScale;
        /// <summary>
        /// Manual axis limits and tick spacing in speed units. They reach the drawing only through
        /// SetSpeedRange, which the AutoScale, MinSpeed and MaxSpeed setters call.
        /// </summary>
        double _MaxSpeed = 2000;
        double _MinSpeed;
        double _AutoScaleRange = 1000;
        double _IntervalSpeed = 100;

        bool _GridOn = true;
        Color _GridColor = Color.Black;
        /// <summary>
        /// _TimeRange is the span of TIMEPARAM shown across the whole plot. _PreviewRatio is the
        /// percentage of that span between the newest demand sample and the cursor line.
        /// </summary>
        double _TimeRange = 100.0;
        double _PreviewRatio = 60.0;

        bool _ShowCursorLine = true;
        Color _CursorLineColor = Color.DarkCyan;
        Color _GearChangeSymbolColor = Color.Black;

        /// <summary>
        /// Defaults to 0, which is SYMBOL_DOT.
        /// </summary>
        int _GearChangeSymbol;

        int _CursorLineType = CURSORLINE_TYPE_SOLID;
        /// <summary>
        /// Pen width of the cursor line. The property setter raises 0 to 1.
        /// </summary>
        uint _CursorLineThickness = 3;
        bool _bGearChangeLineOn;

        bool _ShowCursor;
        Color _CursorColor = Color.Black;
        int _CursorStyle = CURSOR_FIXED_BOX;
        int _CursorLocation = CURSOR_LOCATION_DEMAND;
        /// <summary>
        /// Full cursor width in speed units, used only by the FIXED styles.
        /// </summary>
        uint _CursorWidth = 20;

        /// <summary>
        /// Overlay text; an empty string makes ShowMessage draw nothing.
        /// </summary>
        string _MessageFromMailslot = string.Empty;
        bool _MessageFlashOn;

        private IContainer components;
        #endregion

        #region Interface Functions/Procedures

        /// <summary>
        /// Builds the empty lists and default colours and names for all 17 slots, configures text
        /// formats and pens, and computes the history lengths from the default time settings.
        /// </summary>
        public DriversAidChart(IAutomationSupport _Parent)
        {
            AutomationParent = _Parent;

            for (int i = 0; i < NUM_PARAMS; i++)
            {
                data.Add(new List<double>());
                CurveColors[i] = Color.Black;
                ChartChanNames[i] = string.Empty;
                ChartChanDisplayName[i] = string.Empty;
            }

            stringFormatLabel.Alignment = StringAlignment.Center;
            stringFormatLabel.LineAlignment = StringAlignment.Center;

            stringFormatMessageVert.Alignment = StringAlignment.Near;
            stringFormatMessageVert.LineAlignment = StringAlignment.Center;

            stringFormatMessageHorz.Alignment = StringAlignment.Center;
            stringFormatMessageHorz.LineAlignment = StringAlignment.Near;

            stringFromatMailslotMsg.Alignment = StringAlignment.Center;
            stringFromatMailslotMsg.LineAlignment = StringAlignment.Far;

            penGearChangeDottedLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            penGearChangeLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

            penCursor.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            penCurve.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

            penGrid.Width = 1.0f;

            // With TimeRange 100, update rate 10 and PreviewRatio 60 this gives m_nDemandCount
            // 1000 and m_nActualCount (int)(0.4 × 1000) + 1 = 401.
            m_nDemandCount = (int)(_TimeRange * _UpdateRate);
            m_nActualCount = (int)((1.0 - _PreviewRatio / 100.0) * _TimeRange * _UpdateRate) + 1;

            // InitializeComponent attaches DriversAidChart_Paint, so nothing is drawn until this
            // has run.
            InitializeComponent();
        }

        public void ReadWrite(bool Read, XmlNode node)
        {
        }

        /// <summary>
        /// Stores the colour for slot idx. For the trace-message slot it also recolours the brush
        /// used for the message text.
        /// </summary>
        public void SetChartColor(Color clr, int idx)
        {
            CurveColors[idx] = clr;
            if (idx == INDEX_TRACEMESSAGE)
                brushMessage.Color = clr;
        }

        /// <summary>
        /// Stores the channel name and looks up its display label now. It also clears that slot's
        /// history so samples from the previous channel are never drawn with the new name.
        /// </summary>
        public void SetChartChannelName(string name, int idx)
        {
            ChartChanNames[idx] = name;
            ChartChanDisplayName[idx] = GetChannelDisplayName(name);

            data[idx].Clear();
        }

        /// <summary>
        /// i is 1-based: 1 sets AUX1's minimum in AuxMins[0]. SetAuxMax follows the same rule.
        /// </summary>
        public void SetAuxMin(double min, int i)
        {
            AuxMins[i - 1] = min;
        }

        public void SetAuxMax(double max, int i)
        {
            AuxMaxs[i - 1] = max;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only stored here; no member in this class reads it.
        /// </summary>
        public IAutomationSupport AutomationParent
        {
            get;
            set;
        }

        /// <summary>
        /// This and the INDEX_ and TIMEPARAM properties below are read-only instance views of the
        /// static slot constants.
        /// </summary>
        public int INDEX_DEMAND
        {
            get
            {
                return _DEMAND;
            }
        }

        public int INDEX_ACTUAL
        {
            get
            {
                return _ACTUAL;
            }
        }

        public int INDEX_STARTSTOP
        {
            get
            {
                return _STARTSTOP;
            }
        }

        public int INDEX_CLEARGRAPH
        {
            get
            {
                return _CLEARGRAPH;
            }
        }

        public int INDEX_GEARDEMAND
        {
            get
            {
                return _GEARDEMAND;
            }
        }

        public int INDEX_AUX1
        {
            get
            {
                return _AUX1;
            }
        }

        public int INDEX_AUX2
        {
            get
            {
                return _AUX2;
            }
        }

        public int INDEX_AUX3
        {
            get
            {
                return _AUX3;
            }
        }

        public int INDEX_AUX4
        {
            get
            {
                return _AUX4;
            }
        }

        public int INDEX_CURSORWIDTH_HIGH
        {
            get
            {
                return _CURSORWIDTH_HIGH;
            }
        }

        public int INDEX_CURSORWIDTH_LOW
        {
            get
            {
                return _CURSORWIDTH_LOW;
            }
        }

        public int INDEX_PREVIEW
        {
            get
            {
                return _PREVIEW;
            }
        }

        public int INDEX_ALARM
        {
            get
            {
                return _ALARM;
            }
        }

        public int INDEX_DECLUTCH
        {
            get
            {
                return _DECLUTCH;
            }
        }

        public int INDEX_GEARACTUAL
        {
            get
            {
                return _GEARACTUAL;
            }
        }

        public int INDEX_TRACEMESSAGE
        {
            get
            {
                return _TRACEMESSAGE;
            }
        }

        public int TIMEPARAM
        {
            get
            {
                return _TIMEPARAM;
            }
        }

        /// <summary>
        /// Switching modes recomputes the axis. On it only the range is set here, and Paint picks
        /// the limits; off copies the manual limits.
        /// </summary>
        public bool AutoScale
        {
            get 
            { 
                return _AutoScale; 
            }
            set 
            { 
                _AutoScale = value;
                SetSpeedRange();
            }
        }

        /// <summary>
        /// In AutoScale mode only the range is fixed here, because Paint sets m_fSpeedMin/Max
        /// around the demand at the cursor. In manual mode the limits are copied, e.g. 500..2500
        /// gives a range of 2000.
        /// </summary>
        private void SetSpeedRange()
        {
            if (_AutoScale)
            {
                m_fSpeedRange = _AutoScaleRange;
            }
            else
            {
                m_fSpeedMin = _MinSpeed;
                m_fSpeedMax = _MaxSpeed;

                m_fSpeedRange = _MaxSpeed - _MinSpeed;
            }
        }

        public Font XAxisFont
        {
            get
            {
                return _XAxisFont;
            }
            set
            {
                _XAxisFont = value;
            }
        }

        public Font ChannelLabelFont
        {
            get
            {
                return fontChanName;
            }
            set
            {
                fontChanName = value;
            }
        }

        public ScrollOrientation ScrollMode
        {
            get
            {
                return _ScrollMode;
            }
            set
            {
                _ScrollMode = value;
            }
        }

        /// <summary>
        /// MaxSpeed and MinSpeed both re-run SetSpeedRange. While AutoScale is on the new value is
        /// stored but does not reach the axis until AutoScale is turned off.
        /// </summary>
        public double MaxSpeed
        {
            get
            {
                return _MaxSpeed;
            }
            set
            {
                _MaxSpeed = value;
                SetSpeedRange();
            }
        }

        public double MinSpeed
        {
            get
            {
                return _MinSpeed;
            }
            set
            {
                _MinSpeed = value;
                SetSpeedRange();
            }
        }

        /// <summary>
        /// While AutoScale is off the new range is only stored. SetSpeedRange or the next paint
        /// with AutoScale on applies it.
        /// </summary>
        public double AutoScaleRange
        {
            get
            {
                return _AutoScaleRange;
            }
            set
            {
                _AutoScaleRange = value;

                if (_AutoScale)
                {
                    m_fSpeedRange = _AutoScaleRange;
                }
            }
        }

        /// <summary>
        /// Tick spacing for labels and grid lines. Both loops stop only when a tick reaches the
        /// maximum, so they rely on a positive value.
        /// </summary>
        public double IntervalSpeed
        {
            get
            {
                return _IntervalSpeed;
            }
            set
            {
                _IntervalSpeed = value;
            }
        }

        public bool GridOn
        {
            get
            {
                return _GridOn;
            }
            set
            {
                _GridOn = value;
            }
        }

        public Color GridColor
        {
            get
            {
                return _GridColor;
            }
            set
            {
                _GridColor = value;
            }
        }

        /// <summary>
        /// Values below 1 are raised to 1 before the history lengths are recomputed. Lists longer
        /// than the new lengths are only trimmed on the next SetParameterValues call.
        /// </summary>
        public double TimeRange
        {
            get
            {
                return _TimeRange;
            }
            set
            {
                _TimeRange = value;
                if (_TimeRange < 1.0)
                    _TimeRange = 1.0;

                m_nDemandCount = (int)(_TimeRange * _UpdateRate);
                m_nActualCount = (int)((1.0 - _PreviewRatio / 100.0) * _TimeRange * _UpdateRate) + 1;
            }
        }

        /// <summary>
        /// Clamped to 0..99.99, so DrawCurves' division by (100 - _PreviewRatio) never divides by
        /// zero. E.g. 150 becomes 99.99, giving m_nActualCount (int)(0.0001 × 1000) + 1 = 1 at the
        /// default time settings.
        /// </summary>
        public double PreviewRatio
        {
            get
            {
                return _PreviewRatio;
            }
            set
            {
                _PreviewRatio = value;
                if (_PreviewRatio < 0.0)
                    _PreviewRatio = 0.0;
                if (_PreviewRatio >= 100.0)
                    _PreviewRatio = 99.99;

                m_nDemandCount = (int)(_TimeRange * _UpdateRate);
                m_nActualCount = (int)((1.0 - _PreviewRatio / 100.0) * _TimeRange * _UpdateRate) + 1;
            }
        }

        public bool ShowCursorLine
        {
            get
            {
                return _ShowCursorLine;
            }
            set
            {
                _ShowCursorLine = value;
            }
        }

        public Color CursorLineColor
        {
            get
            {
                return _CursorLineColor;
            }
            set
            {
                _CursorLineColor = value;
            }
        }

        /// <summary>
        /// Keeps the dot brush and both gear-change pens in step with the stored colour.
        /// </summary>
        public Color GearChangeSymbolColor
        {
            get
            {
                return _GearChangeSymbolColor;
            }
            set
            {
                _GearChangeSymbolColor = value;
                brushGearChangeDot.Color = value;
                penGearChangeDottedLine.Color = value;
                penGearChangeLine.Color = value;
            }
        }

        public void SetGearChangeSymbol(int iSym)
        {
            _GearChangeSymbol = iSym;
        }

        public void SetCursorLineType(int iType)
        {
            _CursorLineType = iType;
        }

        /// <summary>
        /// Being unsigned, the only value below 1 is 0, which becomes 1.
        /// </summary>
        public uint CursorLineThickness
        {
            get
            {
                return _CursorLineThickness;
            }
            set
            {
                _CursorLineThickness = value;
                if (_CursorLineThickness < 1)
                    _CursorLineThickness = 1;
            }
        }

        public bool GearChangeLineOn
        {
            get
            {
                return _bGearChangeLineOn;
            }
            set
            {
                _bGearChangeLineOn = value;
            }
        }

        public bool ShowCursor
        {
            get
            {
                return _ShowCursor;
            }
            set
            {
                _ShowCursor = value;
            }
        }

        public Color CursorColor
        {
            get
            {
                return _CursorColor;
            }
            set
            {
                _CursorColor = value;
            }
        }

        public void SetCursorStyle(int iStyle)
        {
            _CursorStyle = iStyle;
        }

        public void SetCursorLocation(int iLocation)
        {
            _CursorLocation = iLocation;
        }

        public uint CursorWidth
        {
            get
            {
                return _CursorWidth;
            }
            set
            {
                _CursorWidth = value;
            }
        }

        /// <summary>
        /// Write-only. An empty string hides the overlay.
        /// </summary>
        public string Message
        {
            set
            {
                _MessageFromMailslot = value;
            }
        }

        public Color MessageColor
        {
            set
            {
                brushMsgFromMailslot.Color = value;
            }
        }

        public bool MessageFlashOn
        {
            set
            {
                _MessageFlashOn = value;
            }
        }

        /// <summary>
        /// Disposes the current overlay font and replaces it with bold Tahoma of the given pixel
        /// size.
        /// </summary>
        public int MessageFontSize
        {
            set
            {
                fontMsgFromMailslot.Dispose();
                fontMsgFromMailslot = new Font("Tahoma", value, FontStyle.Bold, GraphicsUnit.Pixel);
            }
        }

        #endregion

        /// <summary>
        /// Paint holds this lock for its whole body. SetParameterValues does not take it, so a
        /// caller on another thread can lock on it around SetParameterValues to keep a paint from
        /// seeing half-updated lists.
        /// </summary>
        public object _lockPaint = new object();

        #region Class Functions/Procedures

        /// <summary>
        /// Finds the sample shown at the cursor line. It scans back from the second-newest
        /// timestamp for the newest one at least TimeRange × PreviewRatio / 100 older than the
        /// latest. With defaults that is 60 units, so for times 0..100 step 0.1 it returns index
        /// 400 (time 40.0). It returns -1 when the history is empty, has one sample or does not yet
        /// span that far.
        /// </summary>
        private int GetCursorTimeIndex()
        {
            int ret = -1;

            double cursorTimePassed = _TimeRange * _PreviewRatio / 100.0;
            int cnt = data[_TIMEPARAM].Count;

            if (cnt > 0)
            {
                double lastTime = data[_TIMEPARAM][cnt - 1];

                for (int i = cnt - 2; i >= 0; i--)
                {
                    if (lastTime - data[_TIMEPARAM][i] >= cursorTimePassed)
                    {
                        ret = i;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Takes one row indexed by the slot constants, plus the trace message for that row.
        /// dValues must have no more entries than there are data lists. Rows are ignored while
        /// START/STOP is zero or missing, and rows whose time does not advance are dropped.
        /// Otherwise each slot is trimmed and appended, or cleared when its value is missing.
        /// </summary>
        public void SetParameterValues(double[] dValues, string strTraceMsg)
        {
            if (dValues[_STARTSTOP] == DBL_MAX || dValues[_STARTSTOP] == 0)
                return;

            // A positive clear request empties every history and the message list. It then passes
            // the clear channel's name and 0 to RDB.RDBGetHandleWriteDouble and returns without
            // storing this row.
            if (dValues[_CLEARGRAPH] != DBL_MAX && dValues[_CLEARGRAPH] > 0)
            {
                // Clear the data
                for (int i = 0; i < data.Count; i++)
                {
                    data[i].Clear();
                }

                lstTraceMessage.Clear(); 

                RDB.RDBGetHandleWriteDouble(ChartChanNames[_CLEARGRAPH], 0);
                return;
            }

            // Keeps TIMEPARAM strictly increasing. A row with an equal or older time is discarded
            // whole, so the parallel lists never gain an entry for it.
            int cnt = data[_TIMEPARAM].Count;

            if (cnt > 0)
            {
                double lastTime = data[_TIMEPARAM][cnt - 1];

                if (dValues[_TIMEPARAM] <= lastTime)
                    return;
            }


            // Trimming happens before the append, so each list ends at its limit. E.g. with
            // m_nActualCount 401, a list of 401 loses 1 entry and is back to 401 after the add.
            for (int i = 0; i < dValues.Length; i++)
            {
                if (dValues[i] != DBL_MAX)
                {
                    // Remove unnecessary old data.
                    if (i == _ACTUAL || i == _GEARACTUAL)
                    {
                        if (data[i].Count >= m_nActualCount)
                            data[i].RemoveRange(0, data[i].Count - m_nActualCount + 1);
                    }
                    else
                    {
                        if (data[i].Count >= m_nDemandCount)
                            data[i].RemoveRange(0, data[i].Count - m_nDemandCount + 1);
                    }

                    // DECLUTCH stores a timestamp only on a change from a value other than 1 to
                    // exactly 1. The last value is remembered so a held 1 adds nothing. Its list
                    // is still trimmed to m_nDemandCount on every row that carries a value.
                    if (i == _DECLUTCH)
                    {
                        if (m_fDeclutch != 1.0 && dValues[i] == 1.0)
                            data[i].Add(dValues[_TIMEPARAM]);

                        m_fDeclutch = dValues[_DECLUTCH];
                    }
                    else
                    {
                        data[i].Add(dValues[i]);
                    }
                }
                else
                {
                    // A missing value empties the whole slot history. DrawLabels and the curve
                    // code then skip that slot until values arrive again.
                    data[i].Clear();
                }
            }

            // PREVIEW and ALARM are read straight from dValues even when they hold DBL_MAX; other
            // slots' missing values only clear their lists.
            m_fPreviewFlag = dValues[_PREVIEW];
            m_fAlarmParam = dValues[_ALARM];

            // Trimming only starts once the count exceeds m_nDemandCount. With 1000 the list grows
            // to 1001, then drops to 999 and refills to 1000, so it never holds more than
            // m_nDemandCount + 1 entries.
            if (lstTraceMessage.Count > m_nDemandCount)
                lstTraceMessage.RemoveRange(0, lstTraceMessage.Count - m_nDemandCount + 1);

            lstTraceMessage.Add(strTraceMsg);
        }

        /// <summary>
        /// Recomputes the plot rectangle from the parent's bounds. It passes the preview state to
        /// RDB when it differs from the last PREVIEW value received and, in AutoScale, centres the
        /// axis on the cursor demand. Then it draws the layers in order, later ones over earlier
        /// ones, so curves appear above the markers and the overlay message is drawn last.
        /// </summary>
        private void DriversAidChart_Paint(object sender, PaintEventArgs e)
        {
            lock (_lockPaint)
            {
                // Uses the parent's own Left/Top/Right/Bottom. For a parent at (0,0) sized 800×600
                // this gives left 40, top 40, right 760, bottom 540, xRange 720 and yRange 500.
                left = this.Parent.Left + PlotRgnOffset;
                top = this.Parent.Top + PlotRgnOffset;
                right = this.Parent.Right - PlotRgnOffset;
                bottom = this.Parent.Bottom - (int)(PlotRgnOffset * 1.5);
                xRange = right - left;
                yRange = bottom - top;

                int cursorTimeIndex = GetCursorTimeIndex();
                double demand = 0;

                // Preview is reported as 0 while the history is too short to reach the cursor line
                // and as 1 once it does. The call is skipped when the last PREVIEW value already
                // matches.
                if (cursorTimeIndex == -1)
                {
                    if (m_fPreviewFlag != 0)
                        RDB.RDBGetHandleWriteDouble(ChartChanNames[_PREVIEW], 0);
                }
                else
                {
                    if (m_fPreviewFlag != 1)
                        RDB.RDBGetHandleWriteDouble(ChartChanNames[_PREVIEW], 1);
                }

                // With no sample old enough yet, AutoScale centres on the oldest demand value.
                // E.g. demand 1500 with range 1000 gives an axis of 1000..2000. Without any demand
                // data the previous limits stay.
                if (_AutoScale)
                {
                    if (cursorTimeIndex == -1 && data[_DEMAND].Count > 0)
                        cursorTimeIndex = 0;

                    if (cursorTimeIndex != -1 && cursorTimeIndex < data[_DEMAND].Count)
                    {
                        demand = data[_DEMAND][cursorTimeIndex];
                        m_fSpeedMin = demand - _AutoScaleRange / 2;
                        m_fSpeedMax = demand + _AutoScaleRange / 2;
                        m_fSpeedRange = _AutoScaleRange;
                    }
                }

                DrawLabels(e);
                DrawBorderAndSpeedGrid(e);

                // Must run before the gear markers and DrawCurves because it sets m_nCursorPos,
                // which they read.
                DrawCursor(e, false);

                DrawGearChangeSymbol(e, data[_GEARDEMAND], data[_DEMAND], true);

                DrawGearChangeSymbol(e, data[_GEARACTUAL], data[_ACTUAL], false);

                DrawDeclutchSymbol(e);

                DrawTraceMessge(e);

                DrawCurves(e);

                ShowMessage(e);
            }
        }

        /// <summary>
        /// Reads voSysDisplayLabelType through RDB to choose which channel field to show:
        /// nomenclature by default, or alias, customer or module name. It returns the raw channel
        /// name when a read returns nonzero or the type matches none of the cases.
        /// </summary>
        private string GetChannelDisplayName(string strChanName)
        {
            string ret = strChanName;

            RealtimeValue.LABEL_FIELD_TYPE DisplayLabelType = RealtimeValue.LABEL_FIELD_TYPE.TYPE_NOMENCLATURE;
            float fTemp = 0;

            if (RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref fTemp) == 0)
                DisplayLabelType = (RealtimeValue.LABEL_FIELD_TYPE)(int)fTemp;

            StringBuilder sb = new StringBuilder(256);
            switch (DisplayLabelType)
            {
                case RealtimeValue.LABEL_FIELD_TYPE.TYPE_NOMENCLATURE:
                    if (RDB.RDBGetHandleRead(strChanName, "Channel Name", sb) == 0)
                        ret = sb.ToString();
                    break;
                case RealtimeValue.LABEL_FIELD_TYPE.TYPE_ALIAS:
                    if (RDB.RDBGetHandleRead(strChanName, "Alias", sb) == 0)
                        ret = sb.ToString();
                    break;
                case RealtimeValue.LABEL_FIELD_TYPE.TYPE_CUSTOMER:
                    if (RDB.RDBGetHandleRead(strChanName, "Customer Name", sb) == 0)
                        ret = sb.ToString();
                    break;
                case RealtimeValue.LABEL_FIELD_TYPE.TYPE_HADOOKMODULE:
                    if (RDB.RDBGetHandleRead(strChanName, "Module Name", sb) == 0)
                        ret = sb.ToString();
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Re-resolves the display label of every slot, including slots whose name is empty.
        /// </summary>
        public void UpdateChannelDisplayName()
        {
            for (int i = 0; i < ChartChanNames.Length; i++)
            {
                ChartChanDisplayName[i] = GetChannelDisplayName(ChartChanNames[i]);
            }
        }

        /// <summary>
        /// Draws the visible channel names in a row just above the plot, each in its curve colour
        /// and 10 px after the previous one. It then draws the speed labels along the speed axis.
        /// </summary>
        private void DrawLabels(PaintEventArgs e)
        {
            // Channel Name
            Size sz = TextRenderer.MeasureText("ABCabc", fontChanName);
            int y = top - sz.Height - 2;
            int x = left;
            int i;
            for (i = 0; i < NUM_PARAMS; i++)
            {
                // Slots that carry flags, widths, gear values or alarms have no curve, so they get
                // no name label.
                if (i == _STARTSTOP ||
                    i == _CLEARGRAPH ||
                    i == _GEARDEMAND ||
                    i == _CURSORWIDTH_HIGH ||
                    i == _CURSORWIDTH_LOW ||
                    i == _PREVIEW ||
                    i == _ALARM ||
                    i == _DECLUTCH ||
                    i == _GEARACTUAL) continue;

                // A name is shown only when a channel is assigned and its history holds data.
                if (ChartChanNames[i].Length > 0 &&
                    data[i].Count > 0 &&
                    data[i][0] != DBL_MAX)
                {
                    brushChanName.Color = CurveColors[i];
                    e.Graphics.DrawString(ChartChanDisplayName[i], fontChanName, brushChanName, new Point(x, y));
                    sz = TextRenderer.MeasureText(ChartChanDisplayName[i], fontChanName);
                    x += sz.Width + 10;
                }
            }

            brushLabel.Color = GetLabelColor();
            // Labels every interval strictly inside the axis. E.g. 0..2000 with interval 100 gives
            // 100..1900, 19 labels. The endpoints are drawn after the loop. With xRange 720 and
            // range 2000, the 100 label sits 36 px right of left.
            for (i = 1; ; i++)
            {
                double speedVal = m_fSpeedMin + (double)i * _IntervalSpeed;

                if (speedVal >= m_fSpeedMax) break;

                if (_ScrollMode == ScrollOrientation.VerticalScroll)
                {
                    x = left + (int)((double)i * _IntervalSpeed / m_fSpeedRange * xRange);
                    e.Graphics.DrawString(speedVal.ToString("F0"), _XAxisFont, brushLabel, new Point(x, bottom + 10), stringFormatLabel);
                }
                else
                {
                    y = bottom - (int)((double)i * _IntervalSpeed / m_fSpeedRange * yRange);
                    e.Graphics.DrawString(speedVal.ToString("F0"), _XAxisFont, brushLabel, new Point(left - 15, y), stringFormatLabel);
                }
            }

            // Endpoint labels: min at the left or bottom edge and max at the right or top edge,
            // depending on the scroll mode.
            if (_ScrollMode == ScrollOrientation.VerticalScroll)
            {
                e.Graphics.DrawString(m_fSpeedMin.ToString("F0"), _XAxisFont, brushLabel, new Point(left, bottom + 10), stringFormatLabel);
                e.Graphics.DrawString(m_fSpeedMax.ToString("F0"), _XAxisFont, brushLabel, new Point(right, bottom + 10), stringFormatLabel);
            }
            else
            {
                e.Graphics.DrawString(m_fSpeedMin.ToString("F0"), _XAxisFont, brushLabel, new Point(left - 15, bottom), stringFormatLabel);
                e.Graphics.DrawString(m_fSpeedMax.ToString("F0"), _XAxisFont, brushLabel, new Point(left - 15, top), stringFormatLabel);
            }
        }

        /// <summary>
        /// Alarm state overrides the normal colour: 1.0 gives yellow and 2.0 gives red. Otherwise
        /// white is used on a black or blue background and black on anything else. Labels, border
        /// and the grid-off ticks all use it.
        /// </summary>
        private Color GetLabelColor()
        {
            Color ret;

            if (m_fAlarmParam == 1.0)
            {
                ret = Color.Yellow;
            }
            else if (m_fAlarmParam == 2.0)
            {
                ret = Color.Red;
            }
            else
            {
                if (this.BackColor == Color.Black || this.BackColor == Color.Blue)
                    ret = Color.White;
                else
                    ret = Color.Black;
            }

            return ret;
        }

        /// <summary>
        /// Draws the plot border, 2 px wide during an alarm, then one line per speed interval
        /// inside the axis.
        /// </summary>
        private void DrawBorderAndSpeedGrid(PaintEventArgs e)
        {
            int width = 1;

            if (m_fAlarmParam == 1.0 || m_fAlarmParam == 2.0)
                width = 2;

            penBorder.Color = GetLabelColor();
            penBorder.Width = width;

            e.Graphics.DrawRectangle(penBorder, left, top, right - left, bottom - top);

            int y2 = 0, x2 = 0;

            // With the grid on, full-length dashed lines use the grid colour. With it off, short
            // solid ticks of TickHeight pixels are drawn from the axis edge in the border colour.
            if (_GridOn)
            {
                penGrid.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                penGrid.Color = _GridColor;
            }
            else
            {
                penGrid.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                penGrid.Color = penBorder.Color;
            }

            for (int i = 1; ; i++)
            {
                if (m_fSpeedMin + (double)i * _IntervalSpeed >= m_fSpeedMax) break;

                if (_ScrollMode == ScrollOrientation.VerticalScroll)
                {
                    x2 = left + (int)((double)i * _IntervalSpeed / m_fSpeedRange * xRange);
                    if (_GridOn)
                        y2 = top;
                    else
                        y2 = bottom - TickHeight;

                    e.Graphics.DrawLine(penGrid, new Point(x2, bottom), new Point(x2, y2));
                }
                else
                {
                    y2 = bottom - (int)((double)i * _IntervalSpeed / m_fSpeedRange * yRange);
                    if (_GridOn)
                        x2 = right;
                    else
                        x2 = left + TickHeight;

                    e.Graphics.DrawLine(penGrid, new Point(left, y2), new Point(x2, y2));
                }
            }
        }

        /// <summary>
        /// Sets m_nCursorPos from PreviewRatio and draws the cursor line. Unless bLineOnly is set,
        /// it then draws the cursor shape around the chosen trace's speed and a 10 px dot on the
        /// other trace at the cursor line.
        /// </summary>
        private void DrawCursor(PaintEventArgs e, bool bLineOnly)
        {
            penCurrentTimeLine.Color = _CursorLineColor;
            penCurrentTimeLine.Width = _CursorLineThickness;

            if (_CursorLineType == CURSORLINE_TYPE_SOLID)
                penCurrentTimeLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            else
                penCurrentTimeLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

            if (_ScrollMode == ScrollOrientation.VerticalScroll)
            {
                // E.g. yRange 500 and PreviewRatio 60 put the line at top + 300. In horizontal
                // mode it is measured leftward from the right edge.
                m_nCursorPos = top + Convert.ToInt32((double)yRange * _PreviewRatio / 100.0);

                if (_ShowCursorLine)
                    e.Graphics.DrawLine(penCurrentTimeLine,
                                        new Point(left, m_nCursorPos), new Point(right, m_nCursorPos));
            }
            else
            {
                m_nCursorPos = right - Convert.ToInt32((double)xRange * _PreviewRatio / 100.0);

                if (_ShowCursorLine)
                    e.Graphics.DrawLine(penCurrentTimeLine,
                                        new Point(m_nCursorPos, bottom), new Point(m_nCursorPos, top));
            }

            if (bLineOnly)
                return;

            // The cursor pen follows the alarm state and is 2 px wide during an alarm; otherwise
            // it uses CursorColor at 1 px.
            if (m_fAlarmParam == 2.0)
            {
                penCursor.Color = Color.Red;
                penCursor.Width = 2.0f;
            }
            else if (m_fAlarmParam == 1.0)
            {
                penCursor.Color = Color.Yellow;
                penCursor.Width = 2.0f;
            }
            else
            {
                penCursor.Color = _CursorColor;
                penCursor.Width = 1.0f;
            }

            // This overwrites the stored location, so after an AUTO style has been painted the
            // cursor stays on demand even if the style changes back to a FIXED one.
            if (_CursorStyle == CURSOR_AUTO_BOX || _CursorStyle == CURSOR_AUTO_APERTURE)
                _CursorLocation = CURSOR_LOCATION_DEMAND;

            int cnt, cursorTimeIndex;
            // -999 marks "no speed found". The cursor shape is drawn only when the speed found is
            // 0 or more, so a negative speed also draws no cursor.
            double speed = -999;

            if (_ShowCursor)
            {
                if (_CursorLocation == CURSOR_LOCATION_DEMAND)
                {
                    cnt = data[_DEMAND].Count;
                    cursorTimeIndex = GetCursorTimeIndex();

                    if (cursorTimeIndex >= 0 && cursorTimeIndex < cnt)
                        speed = data[_DEMAND][cursorTimeIndex];
                }
                else
                {
                    cursorTimeIndex = data[_ACTUAL].Count - 1;

                    if (cursorTimeIndex >= 0)
                        speed = data[_ACTUAL][cursorTimeIndex];
                }

                if (speed >= 0)
                {
                    double widthLow = speed;
                    double widthHigh = speed;

                    // AUTO styles take the low and high edges from the CURSORWIDTH lists at the
                    // cursor index. An edge falls back to the speed itself when its list is too
                    // short.
                    if (_CursorStyle == CURSOR_AUTO_BOX || _CursorStyle == CURSOR_AUTO_APERTURE)
                    {
                        if (cursorTimeIndex < data[_CURSORWIDTH_LOW].Count)
                            widthLow = data[_CURSORWIDTH_LOW][cursorTimeIndex];

                        if (cursorTimeIndex < data[_CURSORWIDTH_HIGH].Count)
                            widthHigh = data[_CURSORWIDTH_HIGH][cursorTimeIndex];
                    }
                    else
                    {
                        // _CursorWidth is unsigned, so the halving is integer division: a width of
                        // 20 gives speed ±10, and 21 also gives ±10.
                        widthLow = speed - _CursorWidth / 2;
                        widthHigh = speed + _CursorWidth / 2;
                    }

                    // These locals hide the plot-rectangle fields inside this block, which is why
                    // the field values are read through this.left and this.bottom here.
                    int left, top, right, bottom;
                    int cx;
                    int cy;

                    // Speed maps linearly onto the speed axis: with min 1000, range 1000 and
                    // xRange 720, a speed of 1500 lands 360 px right of the plot's left.
                    if (_ScrollMode == ScrollOrientation.VerticalScroll)
                    {
                        left = this.left + (int)((widthLow - m_fSpeedMin) / m_fSpeedRange * xRange);
                        right = this.left + (int)((widthHigh - m_fSpeedMin) / m_fSpeedRange * xRange);

                        top = m_nCursorPos - (int)(yRange * CURSOR_HEIGHT);
                        bottom = m_nCursorPos + (int)(yRange * CURSOR_HEIGHT);

                        cx = this.left + (int)((speed - m_fSpeedMin) / m_fSpeedRange * xRange);
                        cy = (top + bottom) / 2;
                    }
                    else
                    {
                        left = m_nCursorPos - (int)(xRange * CURSOR_HEIGHT);
                        right = m_nCursorPos + (int)(xRange * CURSOR_HEIGHT);

                        top = this.bottom - (int)((widthHigh - m_fSpeedMin) / m_fSpeedRange * yRange);
                        bottom = this.bottom - (int)((widthLow - m_fSpeedMin) / m_fSpeedRange * yRange);

                        cx = (left + right) / 2;
                        cy = this.bottom - (int)((speed - m_fSpeedMin) / m_fSpeedRange * yRange);
                    }

                    if (_CursorStyle == CURSOR_FIXED_BOX || _CursorStyle == CURSOR_AUTO_BOX)
                    {
                        e.Graphics.DrawRectangle(penCursor, left, top, right - left, bottom - top);
                    }
                    else if (_CursorStyle == CURSOR_FIXED_APERTURE || _CursorStyle == CURSOR_AUTO_APERTURE)
                    {
                        // The aperture draws the two box sides plus arms that stop short of the
                        // centre, leaving a gap of one speed unit's worth of pixels. E.g. xRange
                        // 720 over range 500 gives (int)1.44 = 1 px, and ranges wider than the
                        // plot give 0.
                        int apertureWidth;
                        int midx;
                        int midy;

                        if (_ScrollMode == ScrollOrientation.VerticalScroll)
                        {
                            apertureWidth = (int)(xRange / m_fSpeedRange);
                            midx = cx - apertureWidth / 2;
                            e.Graphics.DrawLine(penCursor, new Point(left, top), new Point(left, bottom));
                            e.Graphics.DrawLine(penCursor, new Point(left, cy), new Point(midx, cy));

                            midx = cx + apertureWidth / 2;
                            e.Graphics.DrawLine(penCursor, new Point(right, top), new Point(right, bottom));
                            e.Graphics.DrawLine(penCursor, new Point(midx, cy), new Point(right, cy));
                        }
                        else
                        {
                            apertureWidth = (int)(yRange / m_fSpeedRange);
                            midy = cy - apertureWidth / 2;
                            e.Graphics.DrawLine(penCursor, new Point(left, top), new Point(right, top));
                            e.Graphics.DrawLine(penCursor, new Point(cx, top), new Point(cx, midy));

                            midy = cy + apertureWidth / 2;
                            e.Graphics.DrawLine(penCursor, new Point(left, bottom), new Point(right, bottom));
                            e.Graphics.DrawLine(penCursor, new Point(cx, bottom), new Point(cx, midy));
                        }
                    }
                    else
                    {
                        e.Graphics.DrawLine(penCursor, new Point(left, cy), new Point(right, cy));
                        e.Graphics.DrawLine(penCursor, new Point(cx, top), new Point(cx, bottom));
                    }
                }
            }

            // The dot marks the trace the cursor is not on. When the cursor is hidden or on
            // demand, the newest actual sample is dotted in the actual colour; otherwise the
            // demand sample at the cursor is dotted in the demand colour. It returns early when
            // that trace has no usable sample.
            if (!_ShowCursor || _CursorLocation == CURSOR_LOCATION_DEMAND)
            {
                cnt = data[_ACTUAL].Count;
                cursorTimeIndex = cnt - 1;

                if (cursorTimeIndex < 0)
                    return;

                speed = data[_ACTUAL][cursorTimeIndex];
                brushCursorDot.Color = CurveColors[_ACTUAL];
            }
            else if (!_ShowCursor || _CursorLocation == CURSOR_LOCATION_ACTUAL)
            {
                cnt = data[_DEMAND].Count;
                cursorTimeIndex = GetCursorTimeIndex();

                if (cursorTimeIndex < 0 || cursorTimeIndex >= cnt)
                    return;

                speed = data[_DEMAND][cursorTimeIndex];
                brushCursorDot.Color = CurveColors[_DEMAND];
            }

            // The block-local rectangle is out of scope here, so left and bottom are the plot
            // fields again.
            int x, y;
            if (_ScrollMode == ScrollOrientation.VerticalScroll)
            {
                x = left + (int)((speed - m_fSpeedMin) / m_fSpeedRange * xRange);
                y = m_nCursorPos;
            }
            else
            {
                x = m_nCursorPos;
                y = bottom - (int)((speed - m_fSpeedMin) / m_fSpeedRange * yRange);
            }
            e.Graphics.FillEllipse(brushCursorDot, x - 5, y - 5, 10, 10);
        }

        /// <summary>
        /// Draws demand and the four aux curves over the full time span, then actual on top from
        /// the cursor line onward. Actual is drawn only when it has at least two samples.
        /// </summary>
        private void DrawCurves(PaintEventArgs e)
        {
            // Draw curves other than ACTUAL
            DrawTimeRangeCurve(e, _DEMAND);
            DrawTimeRangeCurve(e, _AUX1);
            DrawTimeRangeCurve(e, _AUX2);
            DrawTimeRangeCurve(e, _AUX3);
            DrawTimeRangeCurve(e, _AUX4);

            penCurve.Color = CurveColors[_ACTUAL];

            List<Point> lstPoint = new List<Point>();

            double y;
            int cnt = data[_ACTUAL].Count;

            if (cnt > 1)
            {
                // Actual keeps fewer samples than TIMEPARAM, so its i-th sample pairs with
                // timestamp timeCnt - cnt + i, the matching entry counted from the newest end.
                int timeCnt = data[_TIMEPARAM].Count;
                double currTime = data[_TIMEPARAM][timeCnt - 1];

                if (_ScrollMode == ScrollOrientation.VerticalScroll)
                {
                    for (int i = 0; i < cnt; i++)
                    {
                        y = data[_ACTUAL][i];
                        Point p = new Point(0, 0);

                        p.X = left + Convert.ToInt32((y - m_fSpeedMin) / m_fSpeedRange * xRange);
                        // Spreads ages from the cursor line to the bottom at the same
                        // pixels-per-time as the demand curve. E.g. TimeRange 100, PreviewRatio
                        // 60, yRange 500: an age of 20 gives 20/100/40×100×200 = 100 px below the
                        // cursor, the same place as a demand sample aged 80.
                        p.Y = m_nCursorPos + Convert.ToInt32(((currTime - data[_TIMEPARAM][timeCnt - cnt + i]) / _TimeRange) / (100.0 - _PreviewRatio) * 100.0 * (bottom - m_nCursorPos));

                        if (p.Y <= bottom)
                            lstPoint.Add(p);
                    }
                }
                else
                {
                    for (int i = 0; i < cnt; i++)
                    {
                        y = data[_ACTUAL][i];
                        Point p = new Point(0, 0);

                        p.X = m_nCursorPos - Convert.ToInt32(((currTime - data[_TIMEPARAM][timeCnt - cnt + i]) / _TimeRange) / (100.0 - _PreviewRatio) * 100.0 * (m_nCursorPos - left));
                        p.Y = bottom - Convert.ToInt32((y - m_fSpeedMin) / m_fSpeedRange * yRange);

                        if (p.X >= left)
                            lstPoint.Add(p);
                    }
                }

                // DrawLines needs at least two points, so a trace with one visible point is not
                // drawn.
                if (lstPoint.Count > 1)
                {
                    e.Graphics.DrawLines(penCurve, lstPoint.ToArray());
                }
            }
        }

        /// <summary>
        /// Draws one full-span curve: the newest sample at the top or right edge and older samples
        /// toward the bottom or left. Points past the far edge are dropped. The slot needs at least
        /// two samples and two timestamps.
        /// </summary>
        private void DrawTimeRangeCurve(PaintEventArgs e, int idx)
        {
            double y;

            double scale = 1.0, shift = 0.0;

            List<Point> lstPoint = new List<Point>();

            // Data before scaling/shifting.
            int cnt = data[_TIMEPARAM].Count;

            if (cnt < 2)
                return;

            if (data[idx].Count < 2 || data[idx][0] == DBL_MAX)
                return;

            // Uses the first cnt entries of both lists, so value i pairs with timestamp i counted
            // from the oldest end, and the newest paired timestamp anchors the edge.
            cnt = Math.Min(cnt, data[idx].Count);

            double currTime = data[_TIMEPARAM][cnt - 1];

            // With AutoScale off, an aux value is mapped linearly from its own min..max onto the
            // speed min..max. E.g. aux 0..100 on speed 0..2000 gives scale 20 and shift 0, so 50
            // plots at 1000. With AutoScale on, aux values are plotted unscaled.
            if (idx >= _AUX1 && idx <= _AUX4)
            {
                if (_AutoScale)
                {
                    scale = 1.0;
                    shift = 0.0;
                }
                else
                {
                    int auxIndex = idx - _AUX1;

                    double auxRange = AuxMaxs[auxIndex] - AuxMins[auxIndex];
                    scale = m_fSpeedRange / auxRange;
                    shift = (m_fSpeedMin * AuxMaxs[auxIndex] - m_fSpeedMax * AuxMins[auxIndex]) / auxRange;
                }
            }
            else
            {
                scale = 1.0;
                shift = 0.0;
            }

            penCurve.Color = CurveColors[idx];

            if (_ScrollMode == ScrollOrientation.VerticalScroll)
            {
                for (int i = 0; i < cnt; i++)
                {
                    y = data[idx][i] * scale + shift;
                    Point p = new Point(0, 0);

                    p.X = left + Convert.ToInt32((y - m_fSpeedMin) / m_fSpeedRange * xRange);
                    p.Y = top + Convert.ToInt32((currTime - data[_TIMEPARAM][i]) / _TimeRange * yRange);

                    if (p.Y <= bottom)
                        lstPoint.Add(p);
                }
            }
            else
            {
                for (int i = 0; i < cnt; i++)
                {
                    y = data[idx][i] * scale + shift;
                    Point p = new Point(0, 0);

                    p.X = right - Convert.ToInt32((currTime - data[_TIMEPARAM][i]) / _TimeRange * xRange);
                    p.Y = bottom - Convert.ToInt32((y - m_fSpeedMin) / m_fSpeedRange * yRange);

                    if (p.X >= left)
                        lstPoint.Add(p);
                }
            }

            if (lstPoint.Count > 1)
            {
                e.Graphics.DrawLines(penCurve, lstPoint.ToArray());
                return;
            }
        }

        /// <summary>
        /// Marks each change of trace message with its text and a dot on the demand curve, placed
        /// by the demand value and age of the paired sample. Runs of the same message are marked
        /// once, and empty messages mark nothing.
        /// </summary>
        private void DrawTraceMessge(PaintEventArgs e)
        {
            int msgCnt = lstTraceMessage.Count;

            if (msgCnt == 0)
                return;

            int demandCnt = data[_DEMAND].Count;
            double speed;
            double currTime;
            int x, y;

            string strLastMsg = lstTraceMessage[0];
            string nextMsg = "";
            int idx;

            for (int i = 1; i < msgCnt; i++)
            {
                bool bOutOfRange = false;
                nextMsg = lstTraceMessage[i];

                if (strLastMsg == nextMsg)
                    continue;

                // Pairs messages with demand counting back from the newest end. The last message
                // (i = msgCnt - 1) pairs with demand index demandCnt - 2. Pairs that fall before
                // the start of the demand list are skipped.
                idx = demandCnt - (msgCnt - i + 1);

                if (idx < 0 || nextMsg == "")
                {
                    strLastMsg = nextMsg;
                    continue;
                }

                speed = data[_DEMAND][idx];
                currTime = data[_TIMEPARAM][demandCnt - 1] - data[_TIMEPARAM][idx];

                if (_ScrollMode == ScrollOrientation.VerticalScroll)
                {
                    x = left + Convert.ToInt32((speed - m_fSpeedMin) / m_fSpeedRange * xRange);
                    y = top + Convert.ToInt32(currTime / _TimeRange * yRange);

                    // A marker past the bottom or left edge is skipped entirely, text and dot
                    // alike, but still becomes the message the next entry is compared with.
                    if (y > bottom)
                    {
                        bOutOfRange = true;
                    }
                    else
                    {
                        e.Graphics.DrawString(nextMsg, fontMessage, brushMessage, new Point(x + 10, y), stringFormatMessageVert);
                    }
                }
                else
                {
                    x = right - Convert.ToInt32(currTime / _TimeRange * xRange);
                    y = top + Convert.ToInt32((m_fSpeedMax - speed) / m_fSpeedRange * yRange);

                    if (x < left)
                    {
                        bOutOfRange = true;
                    }
                    else
                    {
                        e.Graphics.DrawString(nextMsg, fontMessage, brushMessage, new Point(x, y + 10), stringFormatMessageHorz);
                    }
                }

                if (bOutOfRange)
                {
                    strLastMsg = nextMsg;
                    continue;
                }

                brushTraceMsgSymbol.Color = CurveColors[_DEMAND];
                e.Graphics.FillEllipse(brushTraceMsgSymbol, x - 5, y - 5, 10, 10);

                strLastMsg = nextMsg;
            }
        }

        /// <summary>
        /// Draws a "from-to" label on a black box, plus the chosen symbol and optional full-width
        /// line, wherever the rounded gear value changes. Demand gears are placed by age from the
        /// top or right edge. Actual gears are placed by age from the cursor line, matching where
        /// the actual curve is drawn.
        /// </summary>
        private void DrawGearChangeSymbol(PaintEventArgs e, List<double> gearData, List<double> speedData, bool bDemand)
        {
            int gearCnt = gearData.Count;

            if (gearCnt == 0)
                return;

            int speedCnt = speedData.Count;
            int idx;
            double speed;
            double currTime;
            int timeCnt = data[_TIMEPARAM].Count;
            double lastTime = data[_TIMEPARAM][timeCnt - 1];
            int x, y;

            double currGear;
            double prevGear = gearData[0];

            for (int i = 1; i < gearCnt; i++)
            {
                bool bOutOfRange = false;
                currGear = gearData[i];

                // Gears are compared after rounding half up: 2.4 and 2.0 count as the same gear,
                // while 2.6 counts as 3. The label uses Convert.ToInt32, which rounds halves to
                // even.
                if ((int)(currGear + 0.5) == (int)(prevGear + 0.5))
                    continue;

                string strMsg = Convert.ToInt32(prevGear).ToString() + "-" + Convert.ToInt32(currGear).ToString();
                // prevGear advances before the range checks, so a change that cannot be placed
                // still becomes the baseline for the next comparison.
                prevGear = currGear;

                // Pairs gear entries with speed samples counting back from the newest end, as
                // DrawTraceMessge does: the newest gear entry pairs with speed index speedCnt - 2.
                idx = speedCnt - (gearCnt - i + 1);

                if (idx < 0)
                    continue;

                Size sz = TextRenderer.MeasureText(strMsg, fontMessage);
                speed = speedData[idx];
                if (bDemand)
                {
                    currTime = data[_TIMEPARAM][speedCnt - 1] - data[_TIMEPARAM][idx];
                }
                else
                {
                    // Actual gear entries take their timestamp from the newest end of TIMEPARAM,
                    // because the actual lists are shorter than the time list.
                    currTime = lastTime - data[_TIMEPARAM][timeCnt - gearCnt + i];
                }

                if (_ScrollMode == ScrollOrientation.VerticalScroll)
                {
                    x = left + Convert.ToInt32((speed - m_fSpeedMin) / m_fSpeedRange * xRange);
                    if (bDemand)
                    {
                        y = top + Convert.ToInt32(currTime / _TimeRange * yRange);
                    }
                    else
                    {
                        y = m_nCursorPos + Convert.ToInt32(currTime / _TimeRange * yRange);
                    }

                    if (y > bottom)
                    {
                        bOutOfRange = true;
                    }
                    else
                    {
                        Rectangle r = new Rectangle(new Point(x + 10, y - sz.Height / 2), sz);
                        e.Graphics.FillRectangle(Brushes.Black, r);
                        e.Graphics.DrawString(strMsg, fontMessage, Brushes.White, new Point(x + 10, y), stringFormatMessageVert);
                    }
                }
                else
                {
                    if (bDemand)
                    {
                        x = right - Convert.ToInt32(currTime / _TimeRange * xRange);
                    }
                    else
                    {
                        x = m_nCursorPos - Convert.ToInt32(currTime / _TimeRange * xRange);
                    }

                    // Equivalent to bottom minus the scaled speed, since top + yRange equals
                    // bottom.
                    y = top + Convert.ToInt32((m_fSpeedMax - speed) / m_fSpeedRange * yRange);

                    if (x < left)
                    {
                        bOutOfRange = true;
                    }
                    else
                    {
                        Rectangle r = new Rectangle(new Point(x - (sz.Width) / 2, y + 10), sz);
                        e.Graphics.FillRectangle(Brushes.Black, r);
                        e.Graphics.DrawString(strMsg, fontMessage, Brushes.White, new Point(x, y + 10), stringFormatMessageHorz);
                    }
                }

                if (bOutOfRange)
                {
                    continue;
                }

                // When enabled, a dotted line across the whole plot marks the moment of the gear
                // change.
                if (_bGearChangeLineOn)
                {
                    if (_ScrollMode == ScrollOrientation.VerticalScroll)
                    {
                        e.Graphics.DrawLine(penGearChangeDottedLine, new Point(left, y), new Point(right, y));
                    }
                    else
                    {
                        e.Graphics.DrawLine(penGearChangeDottedLine, new Point(x, top), new Point(x, bottom));
                    }
                }

                if (_GearChangeSymbol == SYMBOL_DOT)
                {
                    e.Graphics.FillEllipse(brushGearChangeDot, x - 5, y - 5, 10, 10);
                }
                else if (_GearChangeSymbol == SYMBOL_CROSS)
                {
                    e.Graphics.DrawLine(penGearChangeLine, new Point(x - 5, y), new Point(x + 5, y));
                    e.Graphics.DrawLine(penGearChangeLine, new Point(x, y - 5), new Point(x, y + 5));
                }
            }
        }

        private void DrawGearChangeSymbolOrg(PaintEventArgs e)
        {
            int gearCnt = data[_GEARDEMAND].Count;

            if (gearCnt == 0)
                return;

            int demandCnt = data[_DEMAND].Count;
            int idx;
            double speed;
            double currTime;
            int x, y;

            double currGear;
            double prevGear = data[_GEARDEMAND][0];

            for (int i = 1; i < gearCnt; i++)
            {
                bool bOutOfRange = false;
                currGear = data[_GEARDEMAND][i];

                if ((int)(currGear + 0.5) == (int)(prevGear + 0.5))
                    continue;

                string strMsg = Convert.ToInt32(prevGear).ToString() + "-" + Convert.ToInt32(currGear).ToString();
                prevGear = currGear;

                idx = demandCnt - (gearCnt - i + 1);

                if (idx < 0)
                    continue;

                Size sz = TextRenderer.MeasureText(strMsg, fontMessage);
                speed = data[_DEMAND][idx];
                currTime = data[_TIMEPARAM][demandCnt - 1] - data[_TIMEPARAM][idx];

                if (_ScrollMode == ScrollOrientation.VerticalScroll)
                {
                    x = left + Convert.ToInt32((speed - m_fSpeedMin) / m_fSpeedRange * xRange);
                    y = top + Convert.ToInt32(currTime / _TimeRange * yRange);

                    if (y > bottom)
                    {
                        bOutOfRange = true;
                    }
                    else
                    {
                        Rectangle r = new Rectangle(new Point(x + 10, y - sz.Height / 2), sz);
                        e.Graphics.FillRectangle(Brushes.Black, r);
                        e.Graphics.DrawString(strMsg, fontMessage, Brushes.White, new Point(x + 10, y), stringFormatMessageVert);
                    }
                }
                else
                {
                    x = right - Convert.ToInt32(currTime / _TimeRange * xRange);
                    y = top + Convert.ToInt32((m_fSpeedMax - speed) / m_fSpeedRange * yRange);

                    if (x < left)
                    {
                        bOutOfRange = true;
                    }
                    else
                    {
                        Rectangle r = new Rectangle(new Point(x - sz.Width / 2, y + 10), sz);
                        e.Graphics.FillRectangle(Brushes.Black, r);
                        e.Graphics.DrawString(strMsg, fontMessage, Brushes.White, new Point(x, y + 10), stringFormatMessageHorz);
                    }
                }

                if (bOutOfRange)
                {
                    continue;
                }

                if (_bGearChangeLineOn)
                {
                    if (_ScrollMode == ScrollOrientation.VerticalScroll)
                    {
                        e.Graphics.DrawLine(penGearChangeDottedLine, new Point(left, y), new Point(right, y));
                    }
                    else
                    {
                        e.Graphics.DrawLine(penGearChangeDottedLine, new Point(x, top), new Point(x, bottom));
                    }
                }

                if (_GearChangeSymbol == SYMBOL_DOT)
                {
                    e.Graphics.FillEllipse(brushGearChangeDot, x - 5, y - 5, 10, 10);
                }
                else if (_GearChangeSymbol == SYMBOL_CROSS)
                {
                    e.Graphics.DrawLine(penGearChangeLine, new Point(x - 5, y), new Point(x + 5, y));
                    e.Graphics.DrawLine(penGearChangeLine, new Point(x, y - 5), new Point(x, y + 5));
                }
            }
        }

        /// <summary>
        /// Draws a "D" on a dark-cyan box on the demand curve at each recorded declutch time.
        /// Timestamps older than the visible span or newer than the latest sample are removed from
        /// the DECLUTCH list here, during painting.
        /// </summary>
        private void DrawDeclutchSymbol(PaintEventArgs e)
        {
            int cnt = data[_DECLUTCH].Count;

            if (cnt == 0)
                return;

            int timeCnt = data[_TIMEPARAM].Count;

            if (timeCnt == 0)
                return;

            // Predict start time
            double endTime = data[_TIMEPARAM][timeCnt - 1];
            double startTime;

            // The visible span starts TimeRange before the newest timestamp, or at the oldest
            // timestamp when less history exists.
            if (endTime - data[_TIMEPARAM][0] < _TimeRange)
                startTime = data[_TIMEPARAM][0];
            else
                startTime = endTime - _TimeRange;

            double currTime;
            int idx;
            double speed;
            int x, y;
            int pos = 0;

            Size sz = TextRenderer.MeasureText("D", fontMessage);

            // Runs cnt times while pos only advances on kept entries, so a removal shifts the next
            // entry into the same pos. Every original entry is still checked exactly once.
            for (int i = 0; i < cnt; i++)
            {
                currTime = data[_DECLUTCH][pos];

                if (currTime < startTime || currTime > endTime)
                {
                    data[_DECLUTCH].RemoveAt(pos);
                    continue;
                }

                idx = -1;
                // Finds the sample by exact equality with a stored TIMEPARAM value. This works
                // because the DECLUTCH list stores copies of those same values. Entries with no
                // match, or beyond the demand list, stay in the list but draw nothing.
                for (int j = 0; j < timeCnt; j++)
                {
                    if (currTime == data[_TIMEPARAM][j])
                    {
                        idx = j;
                        break;
                    }
                }

                pos++;

                if (idx == -1 || idx >= data[_DEMAND].Count)
                    continue;

                speed = data[_DEMAND][idx];
                currTime = data[_TIMEPARAM][timeCnt - 1] - data[_TIMEPARAM][idx];

                if (_ScrollMode == ScrollOrientation.VerticalScroll)
                {
                    x = left + Convert.ToInt32((speed - m_fSpeedMin) / m_fSpeedRange * xRange);
                    y = top + Convert.ToInt32(currTime / _TimeRange * yRange);

                    if (y < bottom)
                    {
                        Rectangle r = new Rectangle(new Point(x - sz.Width / 2, y - sz.Height / 2), sz);
                        e.Graphics.FillRectangle(Brushes.DarkCyan, r);
                        e.Graphics.DrawString("D", fontMessage, Brushes.White, new Point(x, y), stringFormatLabel);
                    }
                }
                else
                {
                    x = right - Convert.ToInt32(currTime / _TimeRange * xRange);
                    y = top + Convert.ToInt32((m_fSpeedMax - speed) / m_fSpeedRange * yRange);

                    if (x > left)
                    {
                        Rectangle r = new Rectangle(new Point(x - sz.Width / 2, y - sz.Height / 2), sz);
                        e.Graphics.FillRectangle(Brushes.DarkCyan, r);
                        e.Graphics.DrawString("D", fontMessage, Brushes.White, new Point(x, y), stringFormatLabel);
                    }
                }
            }
        }

        /// <summary>
        /// Static, so every instance of the chart shares one flash counter.
        /// </summary>
        static int nMsgShowCount = 0;
        /// <summary>
        /// Draws the overlay message centred horizontally on the parent and sitting above the
        /// parent's bottom edge. In flash mode it is skipped on one paint out of every six: the
        /// counter runs 0..5 and text is drawn only for 1..5.
        /// </summary>
        private void ShowMessage(PaintEventArgs e)
        {
            if (_MessageFromMailslot.Length == 0)
                return;

            if (_MessageFlashOn)
            {
                if (nMsgShowCount > 0)
                {
                    e.Graphics.DrawString(_MessageFromMailslot, fontMsgFromMailslot, brushMsgFromMailslot,
                                          new Point(this.Parent.Left + this.Parent.Width / 2, this.Parent.Bottom),
                                          stringFromatMailslotMsg);
                }

                nMsgShowCount++;
                if (nMsgShowCount > 5)
                    nMsgShowCount = 0;
            }
            else
            {
                e.Graphics.DrawString(_MessageFromMailslot, fontMsgFromMailslot, brushMsgFromMailslot,
                                      new Point(this.Parent.Left + this.Parent.Width / 2, this.Parent.Bottom),
                                      stringFromatMailslotMsg);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container when disposing from code, then lets the base control
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the designer size and font scaling and attaches the Paint handler that does all the
        /// drawing.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "DriversAidChart";
            this.Size = new Size(320, 149);
            this.Paint += new PaintEventHandler(this.DriversAidChart_Paint);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
