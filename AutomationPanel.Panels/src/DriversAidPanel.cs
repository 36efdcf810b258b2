/*
 * Hosts a real-time speed-tracing chart in a console panel and feeds it channel values each data
 * cycle. Each channel property setter stores the channel name, passes it to the DriversAidChart
 * and puts a new RealtimeValue into a slot array indexed by the chart's INDEX_ constants. Most
 * display settings live only in the chart, and ReadWrite round-trips the properties through XML.
 * Each OnUpdateData call refreshes every slot and copies its display value, or RDB.RMISS, into a
 * parallel array. It hands that array and the trace message text to the chart under the chart's
 * paint lock, then drains a local mailslot. Mailslot commands and OnMessage text commands change
 * the time range, preview ratio and on-chart message state at run time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;
using System.Drawing.Design;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;

using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using Console.Shared;

namespace Console
{
    [ConsolePanel]
    [SingleInstance(true)]
    [DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID")]
    public class DriversAidPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport
    {
        /// <summary>
        /// The CursorLineType setter passes this to the chart as its ordinal through
        /// Convert.ToInt32, so Solid reaches the chart as 0 and Dotted as 1. Reordering or
        /// inserting members changes the integer the chart receives for an existing choice.
        /// </summary>
        public enum CURSORLINE_TYPE
        {
            Solid,
            Dotted
        }

        /// <summary>
        /// Passed to the chart as an ordinal by the CursorLocation setter: Demand_Speed is 0 and
        /// Actual_Speed is 1. Member order therefore decides what SetCursorLocation gets.
        /// </summary>
        public enum CURSOR_LOCATION
        {
            Demand_Speed,
            Actual_Speed
        }

        /// <summary>
        /// Sent to SetCursorStyle as an ordinal, Fixed_Box as 0 through Cross_Hair as 4. A new
        /// member placed anywhere but last would shift the numbers of every member after it.
        /// </summary>
        public enum CURSOR_STYLE
        {
            Fixed_Box,
            Auto_Box,
            Fixed_Aperture,
            Auto_Aperture,
            Cross_Hair
        }

        /// <summary>
        /// Sent to SetGearChangeSymbol as an ordinal, so Dot is 0, Cross is 1 and None is 2. The
        /// member order has to stay in step with what the chart expects for each number.
        /// </summary>
        public enum GEARCHANGE_SYMBOL
        {
            Dot,
            Cross,
            None
        }

        public int CircuitIndex
        {
            set
            {
            }
        }


        /// <summary>
        /// Size of both slot arrays. Every chart INDEX_ constant and TIMEPARAM used with rvChannels
        /// or dChannelValues must be below 17, or the assignment in a setter or in OnUpdateData
        /// throws IndexOutOfRangeException.
        /// </summary>
        private static int numParams = 17;
        /// <summary>
        /// Child control created in the constructor before any property setter can run. Setters for
        /// ranges, grid, fonts and cursor options store their values only here, not in fields of
        /// this panel, and ReadWrite reads and writes them through the chart.
        /// </summary>
        private DriversAidChart chart;
        /// <summary>
        /// One RealtimeValue per chart slot, indexed by the chart's INDEX_ constants. A slot stays
        /// null until its channel property is assigned, and OnUpdateData reports null slots as
        /// RDB.RMISS. Each channel setter puts a new RealtimeValue in its slot instead of changing
        /// the existing one.
        /// </summary>
        private RealtimeValue[] rvChannels = new RealtimeValue[numParams];
        /// <summary>
        /// Reused on every data cycle. OnUpdateData writes each of the 17 entries before passing
        /// the array to SetParameterValues, so no value from an earlier cycle survives into a later
        /// hand-over.
        /// </summary>
        private double[] dChannelValues = new double[numParams];
        /// <summary>
        /// Null when the mailslot could not be opened or after the window handle was destroyed;
        /// CheckMailslot tests for null before reading.
        /// </summary>
        private MailslotHelper _Mailslot;
        /// <summary>
        /// Backing value of APID, empty until set by the property or by ReadWrite.
        /// </summary>
        private string _ID = "";
        /// <summary>
        /// The channel-name and plot-colour fields from here on reach the chart and rvChannels only
        /// through their property setters. Assigning one of these fields directly leaves the chart
        /// and the matching slot unchanged.
        /// </summary>
        private string _sActualSpeedChannel = string.Empty;
        private Color _ActualSpeedColor = Color.Black;
        private string _sDemandSpeedChannel = string.Empty;
        private Color _DemandSpeedColor = Color.Black;
        private string _sMessageChannel = string.Empty;
        private string _sDeclutchChannel = string.Empty;
        private Color _MessageColor = Color.Black;
        private string _sPreviewFlagChannel = string.Empty;
        private string _sAlarmChannel = string.Empty;
        /// <summary>
        /// Copied to chart.BackColor in the constructor, so the chart starts white before any XML
        /// is read.
        /// </summary>
        private Color _BackgroundColor = Color.White;
        private string _sStartStopChannel = string.Empty;
        private string _sClearGraphChannel = string.Empty;
        private string _sGearActualChannel = string.Empty;
        private string _sGearDemandChannel = string.Empty;
        /// <summary>
        /// Defaults to Dot, the first member. The constructor does not pass it to the chart, so the
        /// chart learns the symbol only when GearChangeSymbol is assigned.
        /// </summary>
        private GEARCHANGE_SYMBOL _GearChangeSymbol;
        private string _sAuxChannel1 = string.Empty;
        private Color _AuxColor1 = Color.Black;
        private double _AuxMin1;	// min scaling of channel aux 1
        private double _AuxMax1 = 100;	// max scaling of channel aux 1
        private string _sAuxChannel2 = string.Empty;
        private Color _AuxColor2 = Color.Black;
        private double _AuxMin2;	// min scaling of channel aux 2
        private double _AuxMax2 = 100;	// max scaling of channel aux 2
        private string _sAuxChannel3 = string.Empty;
        private Color _AuxColor3 = Color.Black;
        private double _AuxMin3;	// min scaling of channel aux 3
        private double _AuxMax3 = 100;	// max scaling of channel aux 3
        private string _sAuxChannel4 = string.Empty;
        private Color _AuxColor4 = Color.Black;
        private double _AuxMin4;	// min scaling of channel aux 4
        private double _AuxMax4 = 100;	// max scaling of channel aux 4
        /// <summary>
        /// This field and the next starting values are Fixed_Box and Demand_Speed, and
        /// _CursorLineType starts as Solid. As with _GearChangeSymbol, the constructor sends none
        /// of them to the chart; they reach it only through their setters.
        /// </summary>
        private CURSOR_STYLE _CursorStyle;
        private CURSOR_LOCATION _CursorLocation;
        private string _sCursorHighChannel = string.Empty;
        private string _sCursorLowChannel = string.Empty;
        private CURSORLINE_TYPE _CursorLineType;

        /// <summary>
        /// The parameter names here are in the opposite order from OnMailslotMessage. Arguments are
        /// bound by position, so Invoke with sender then message still delivers the sender text
        /// into OnMailslotMessage's sender parameter.
        /// </summary>
        private delegate void MailslotMessageHandler(string message, string sender);

        /// <summary>
        /// The chart is built before anything else reads it, because the time slot and every later
        /// property setter use its INDEX_ constants or forward values to it.
        /// </summary>
        public DriversAidPanel()
        {
            this.InitializeComponent();

            // The chart receives this panel in its constructor, and its AutomationParent is also
            // set to this panel just below.
            this.chart = new DriversAidChart(this);
            // 
            // chart
            // 
            this.chart.Dock = DockStyle.Fill;
            this.chart.AutomationParent = this;
            this.chart.BackColor = this._BackgroundColor;
            this.Controls.Add(this.chart);

            // Only slot filled here. TIMEPARAM is bound to the channel named Time, so the chart
            // receives a time value each cycle even before any other channel is configured.
            this.rvChannels[chart.TIMEPARAM] = RealtimeValue.Create("Time", -1);

            // Closing the mailslot together with the window handle matters because CheckMailslot
            // reaches the UI through Control.Invoke, which cannot work without a handle.
            HandleDestroyed += DriversAidPanel_HandleDestroyed;

            // Opens the local Windows mailslot named DriverAid. If Open fails the helper is
            // dropped to null, and the panel runs without mailslot commands while OnUpdateData
            // still works.
            this._Mailslot = new MailslotHelper(@"\\.\mailslot\DriverAid", 0);
            if (!this._Mailslot.Open())
                this._Mailslot = null;

            // Probes the real-time database for a channel named Time. A return of -1 counts as
            // failure and posts a localized error text to the Softpanel mailbox, and construction
            // then continues as usual.
            double d = 0;
            if (RDB.RDBGetHandleRead("Time", "dEU", ref d) == -1)
                Mailbox.Send("DriverAid", "Softpanel", PanelsResources.DRIVERS_AID_ERR_NOT_TIMECHANNEL);
        }

        /// <summary>
        /// Runs when the window handle is destroyed. Setting the field to null after Close makes
        /// CheckMailslot skip further reads, and a repeated event finds null and does nothing.
        /// </summary>
        private void DriversAidPanel_HandleDestroyed(object sender, EventArgs e)
        {
            if (this._Mailslot != null)
            {
                this._Mailslot.Close();
                this._Mailslot = null;
            }
        }

        #region Member Variables and Associated Properties

        /// <summary>
        /// Data context identifier (not stored)
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        DisplayNameLocalized(typeof(Resources), "APID"),
        DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            // The panel is removed from AutomatedProperties while _ID still holds the old
            // identifier and added back after the new one is stored. Remove therefore sees the
            // panel as it was, and Add sees it with the new value.
            set { AutomatedProperties.Remove(this); _ID = value; AutomatedProperties.Add(this); IsDirty = true; }
        }

        /// <summary>
        /// Settable automation parent of this panel; the constructor separately makes this panel
        /// the AutomationParent of the chart.
        /// </summary>
        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// Runtime populated Actual Speed Channel name
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabled(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalized(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHANNELS"),
        DisplayNameLocalized(typeof(PanelsResources), "DRIVERS_AID_ACTUALSPEED_CHANNEL"),
        DescriptionLocalized(typeof(PanelsResources), "DRIVERS_AID_ACTUALSPEED_CHANNEL_DESC")]
        public string ActualSpeedChannel
        {
            get { return _sActualSpeedChannel; }
            // Order of steps: keep the name, tell the chart, put a new RealtimeValue in slot
            // INDEX_ACTUAL, then refresh at once in design mode. Setting ActualSpeedChannel to a
            // name drops the old RealtimeValue from the slot, and the next OnUpdateData reads the
            // new channel.
            set { 
                _sActualSpeedChannel = value;
                this.chart.SetChartChannelName(value, this.chart.INDEX_ACTUAL);
                rvChannels[this.chart.INDEX_ACTUAL] = RealtimeValue.Create(_sActualSpeedChannel, -1);
                // The immediate refresh lets a designer see the change without waiting for a data
                // cycle. The handle test matters because OnUpdateData ends in CheckMailslot, whose
                // Control.Invoke needs a window handle.
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime Actual Speed plot color
        /// </summary>
        [ConsoleBrowsableAttribute(true, false), AutomationEnabled(),
        CategoryLocalized(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHANNELS"),
        DisplayNameLocalized(typeof(PanelsResources), "DRIVERS_AID_ACTUALSPEED_COLOR"),
        DescriptionLocalized(typeof(PanelsResources), "DRIVERS_AID_ACTUALSPEED_COLOR_DESC")]
        public Color ActualSpeedColor
        {
            get { return _ActualSpeedColor; }
            // A colour has no data source, so only the chart is told and rvChannels is left alone;
            // the design-mode refresh still runs so the preview redraws with the new colour.
            set { _ActualSpeedColor = value;
                this.chart.SetChartColor(value, this.chart.INDEX_ACTUAL);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Demand Speed Channel name
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHANNELS"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_DEMANDSPEED_CHANNEL"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_DEMANDSPEED_CHANNEL_DESC")]
        public string DemandSpeedChannel
        {
            get { return _sDemandSpeedChannel; }
            // Same sequence as ActualSpeedChannel, writing slot INDEX_DEMAND.
            set {
                _sDemandSpeedChannel = value;
                this.chart.SetChartChannelName(value, this.chart.INDEX_DEMAND);
                rvChannels[this.chart.INDEX_DEMAND] = RealtimeValue.Create(_sDemandSpeedChannel, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime Demand Speed plot color
        /// </summary>
        [ConsoleBrowsableAttribute(true, false), 
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHANNELS"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_DEMANDSPEED_COLOR"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_DEMANDSPEED_COLOR_DESC")]
        public Color DemandSpeedColor
        {
            get { return _DemandSpeedColor; }
            set { _DemandSpeedColor = value; 
                this.chart.SetChartColor(value, this.chart.INDEX_DEMAND);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Message Channel Name
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(ChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHANNELS"), 
        DisplayNameLocalized(typeof(PanelsResources), "DRIVERS_AID_MESSAGE_CHANNEL"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_MESSAGE_CHANNEL_DESC")]
        public string MessageChannel
        {
            get { return _sMessageChannel; }
            set { 
                // This slot is handled apart in OnUpdateData. Besides its numeric display value,
                // its text Value is passed to the chart each cycle as the trace message.
                _sMessageChannel = value;
                this.chart.SetChartChannelName(value, this.chart.INDEX_TRACEMESSAGE);
                rvChannels[this.chart.INDEX_TRACEMESSAGE] = RealtimeValue.Create(_sMessageChannel, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Declutch Channel name
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHANNELS"), 
        DisplayNameLocalized(typeof(PanelsResources), "DRIVERS_AID_DECLUTCH_CHANNEL"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_DECLUTCH_CHANNEL_DESC")]
        public string DeclutchChannel
        {
            get { return _sDeclutchChannel; }
            // Same sequence as the speed channels, writing slot INDEX_DECLUTCH.
            set { 
                _sDeclutchChannel = value;
                this.chart.SetChartChannelName(value, this.chart.INDEX_DECLUTCH);
                rvChannels[this.chart.INDEX_DECLUTCH] = RealtimeValue.Create(_sDeclutchChannel, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime Message Plot color
        /// </summary>
        [ConsoleBrowsableAttribute(true, false), 
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHANNELS"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_MESSAGE_COLOR"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_MESSAGE_COLOR_DESC")]
        public Color MessageColor
        {
            get { return _MessageColor; }
            set { 
                _MessageColor = value;
                this.chart.SetChartColor(value, this.chart.INDEX_TRACEMESSAGE);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Preview Flag Channel name
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHANNELS"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_PREVIEWFLAG_CHANNEL"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_PREVIEWFLAG_CHANNEL_DESC")]
        public string PreviewFlagChannel
        {
            get { return _sPreviewFlagChannel; }
            set { 
                // Same sequence, writing slot INDEX_PREVIEW; the chart gets this channel's value
                // only through the per-cycle value array.
                _sPreviewFlagChannel = value;
                this.chart.SetChartChannelName(value, this.chart.INDEX_PREVIEW);
                rvChannels[this.chart.INDEX_PREVIEW] = RealtimeValue.Create(_sPreviewFlagChannel, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime Alarm Channel name
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHANNELS"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_ALARM_CHANNEL"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_ALARM_CHANNEL_DESC")]
        public string AlarmChannel
        {
            get { return _sAlarmChannel; }
            set { 
                // Same sequence, writing slot INDEX_ALARM.
                _sAlarmChannel = value;
                this.chart.SetChartChannelName(value, this.chart.INDEX_ALARM);
                rvChannels[this.chart.INDEX_ALARM] = RealtimeValue.Create(_sAlarmChannel, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated time range
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_TIME"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_TIMERANGE"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_TIMERANGE_DESC")]
        public double TimeRange
        {
            get { return this.chart.TimeRange; }
            // Held only by the chart. The same value also changes at run time through OnMessage
            // and the SetTimeRange mailslot command.
            set { this.chart.TimeRange = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated history preview percent
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_TIME"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_PREVIEW_RATIO"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_PREVIEW_RATIO_DESC")]
        public double PreviewRatio
        {
            get { return this.chart.PreviewRatio; }
            // Held only by the chart. OnMessage and the SetPreviewPercent mailslot command also
            // write it.
            set { this.chart.PreviewRatio = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated min. scaling of speed channel
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHART"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_MINSPEED"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_MINSPEED_DESC")]
        public double MinSpeed
        {
            // This property and the speed-scaling, grid and scroll properties after it pass
            // straight through to the chart, which holds the only copy. The panel adds nothing but
            // the dirty flag and does no range check of its own.
            get { return this.chart.MinSpeed; }
            set { this.chart.MinSpeed = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated max. scaling of speed channel
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHART"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_MAXSPEED"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_MAXSPEED_DESC")]
        public double MaxSpeed
        {
            get { return this.chart.MaxSpeed; }
            set { this.chart.MaxSpeed = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated range for automatically scaling up or down the 
        /// speed channel nin/max (percentage).
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHART"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUTOSCALE_RANGE"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUTOSCALE_RANGE_DESC")]
        public double AutoScaleRange
        {
            // Only stored in the chart and raised as dirty; the panel neither checks the value nor
            // reads it back itself.
            get { return this.chart.AutoScaleRange; }
            set { this.chart.AutoScaleRange = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated speed gridline interval
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHART"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_INTERVALPEED"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_INTERVALPEED_DESC")]
        public double IntervalSpeed
        {
            get { return this.chart.IntervalSpeed; }
            set { this.chart.IntervalSpeed = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated speed channel auto-scale flag
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHART"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUTOSCALE"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUTOSCALE_DESC")]
        public bool AutoScale
        {
            get { return this.chart.AutoScale; }
            set { this.chart.AutoScale = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated grid show flag
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHART"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GRIDON"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GRIDON_DESC")]
        public bool GridOn
        {
            get { return this.chart.GridOn; }
            set { this.chart.GridOn = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated grid line color
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CHART"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GRIDCOLOR"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GRIDCOLOR_DESC")]
        public Color GridColor
        {
            get { return this.chart.GridColor; }
            set { this.chart.GridColor = value; IsDirty = true; }
        }

        /// <summary>
        /// Left, Right, Top, Bottom Mouse scroll mode
        /// </summary>
        [ConsoleBrowsableAttribute(true, false), 
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_SCROLL"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_SCROLL_MODE"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_SCROLL_MODE_DESC")]
        public ScrollOrientation ScrollMode
        {
            get { return this.chart.ScrollMode; }
            set { this.chart.ScrollMode = value; IsDirty = true; }
        }

        /// <summary>
        /// Background color
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "DRIVERSAID_CHART_BACKGROUND_COLOR"),
        DescriptionLocalized(typeof(PanelsResources), "DRIVERSAID_CHART_BACKGROUND_COLOR_DESC"),
        ConsoleBrowsableAttribute(true, false)]
        public System.Drawing.Color BackgroundColor
        {
            get { return _BackgroundColor; }
            // Unlike the trace colours, no design-mode refresh follows. Assigning BackColor on a
            // WinForms control makes that control repaint by itself.
            set { _BackgroundColor = value; IsDirty = true; this.chart.BackColor = value; }
        }

        /// <summary>
        /// Xaxis font
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        CategoryLocalized(typeof(PanelsResources), "DRIVERSAID_CATEGORY_FONT"),
        DisplayNameLocalized(typeof(PanelsResources), "DRIVERSAID_XAXIS_FONT"),
        DescriptionLocalized(typeof(PanelsResources), "DRIVERSAID_XAXIS_FONT_DESC")]
        public Font XAxisFont
        {
            // The Font object goes to the chart as given, and the panel keeps no copy of its own;
            // ReadWrite reads and writes the font through the chart.
            get { return this.chart.XAxisFont; }
            set { this.chart.XAxisFont = value; IsDirty = true; }
        }
        
        /// <summary>
        /// Channel Label font
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        CategoryLocalized(typeof(PanelsResources), "DRIVERSAID_CATEGORY_FONT"),
        DisplayNameLocalized(typeof(PanelsResources), "DRIVERSAID_CHANLABEL_FONT"),
        DescriptionLocalized(typeof(PanelsResources), "DRIVERSAID_CHANLABEL_FONT_DESC")]
        public Font ChannelLabelFont
        {
            get { return this.chart.ChannelLabelFont; }
            set { this.chart.ChannelLabelFont = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated Start/Stop Selection Channel Name
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CONTROL"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_STARTSTOP_CHANNEL"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_STARTSTOP_CHANNEL_DESC")]
        public string StartStopChannel
        {
            get { return _sStartStopChannel; }
            set { 
                _sStartStopChannel = value;
                // Same sequence as the other channels, writing slot INDEX_STARTSTOP; the chart
                // sees this channel only as a number in the per-cycle value array.
                this.chart.SetChartChannelName(value, this.chart.INDEX_STARTSTOP);
                rvChannels[this.chart.INDEX_STARTSTOP] = RealtimeValue.Create(_sStartStopChannel, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated graph trace clear channel
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CONTROL"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CLEARGRAPH_CHANNEL"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CLEARGRAPH_CHANNEL_DESC")]
        public string ClearGraphChannel
        {
            get { return _sClearGraphChannel; }
            set { 
                _sClearGraphChannel = value;
                this.chart.SetChartChannelName(value, this.chart.INDEX_CLEARGRAPH);
                // Builds the RealtimeValue from value itself, the same string just stored in
                // _sClearGraphChannel.
                rvChannels[this.chart.INDEX_CLEARGRAPH] = RealtimeValue.Create(value, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated gear change actual channel Name
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_GEARCHANGE"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GEARACTUAL_CHANNEL"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GEARACTUAL_CHANNEL_DESC")]
        public string GearActualChannel
        {
            get { return _sGearActualChannel; }
            set { 
                _sGearActualChannel = value;
                // Same sequence, writing slot INDEX_GEARACTUAL; the demand gear channel below does
                // the same for INDEX_GEARDEMAND.
                this.chart.SetChartChannelName(value, this.chart.INDEX_GEARACTUAL);
                rvChannels[this.chart.INDEX_GEARACTUAL] = RealtimeValue.Create(_sGearActualChannel, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated gear change demand channel Name
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_GEARCHANGE"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GEARDEMAND_CHANNEL"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GEARDEMAND_CHANNEL_DESC")]
        public string GearDemandChannel
        {
            get { return _sGearDemandChannel; }
            set { 
                _sGearDemandChannel = value;
                this.chart.SetChartChannelName(value, this.chart.INDEX_GEARDEMAND);
                rvChannels[this.chart.INDEX_GEARDEMAND] = RealtimeValue.Create(_sGearDemandChannel, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated toggle visual gear change actual/demand delta indicator
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_GEARCHANGE"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GEARCHANGE_LINEON"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GEARCHANGE_LINEON_DESC")]
        public bool GearChangeLineOn
        {
            get { return this.chart.GearChangeLineOn; }
            // Held only by the chart, as are the gear-change colour and the flags below that have
            // no field of their own in this panel.
            set { this.chart.GearChangeLineOn = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated gear change visual color
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_GEARCHANGE"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GEARCHANGE_COLOR"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GEARCHANGE_COLOR_DESC")]
        public Color GearChangeSymbolColor
        {
            get { return this.chart.GearChangeSymbolColor; }
            set { this.chart.GearChangeSymbolColor = value; IsDirty = true; }
        }

        /// <summary>
        /// Gear change visual symbol
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_GEARCHANGE"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GEARCHANGE_SYMBOL"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GEARCHANGE_SYMBOL_DESC")]
        public GEARCHANGE_SYMBOL GearChangeSymbol
        {
            get { return _GearChangeSymbol; }
            set
            {
                _GearChangeSymbol = value;
                // The enum becomes its ordinal before it is sent. For example, None converts to 2,
                // so the chart receives SetGearChangeSymbol(2), while the enum itself is kept in
                // _GearChangeSymbol for the getter and for ReadWrite.
                int itemp = Convert.ToInt32(value);
                this.chart.SetGearChangeSymbol(itemp);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Runtime populated Auxillary channel 1
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_CHANNEL_1"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_CHANNEL_DESC")]
        public string AuxChannel1
        {
            get { return _sAuxChannel1; }
            set { 
                _sAuxChannel1 = value; 
                // The four aux channels follow the same pattern at slots INDEX_AUX1 through
                // INDEX_AUX4, each with its own colour, minimum and maximum.
                this.chart.SetChartChannelName(value, this.chart.INDEX_AUX1);
                rvChannels[this.chart.INDEX_AUX1] = RealtimeValue.Create(_sAuxChannel1, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Auxillary color 1
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_COLOR_1"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_COLOR_DESC")]
        public Color AuxColor1
        {
            get { return _AuxColor1; }
            set { _AuxColor1 = value; 
                this.chart.SetChartColor(value, this.chart.INDEX_AUX1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Auxillary min level 1
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MIN_1"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MIN_DESC")]
        public double AuxMin1
        {
            get { return _AuxMin1; }
            // The second argument is the aux number 1 to 4, not a chart INDEX_ slot. The default
            // bounds, 0 and 100, stay only in these fields until a setter runs, because the
            // constructor sends neither of them to the chart.
            set { _AuxMin1 = value; this.chart.SetAuxMin(value, 1); IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated Auxillary max level 1
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MAX_1"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MAX_DESC")]
        public double AuxMax1
        {
            get { return _AuxMax1; }
            // Maximum for aux 1, sent to the chart on its own without re-sending the minimum.
            set { _AuxMax1 = value; this.chart.SetAuxMax(value, 1); IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated Auxillary channel 2
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_CHANNEL_2"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_CHANNEL_DESC")]
        public string AuxChannel2
        {
            get { return _sAuxChannel2; }
            set { 
                _sAuxChannel2 = value; 
                // Aux 2 writes slot INDEX_AUX2; aux 3 and aux 4 below repeat this with INDEX_AUX3
                // and INDEX_AUX4.
                this.chart.SetChartChannelName(value, this.chart.INDEX_AUX2);
                rvChannels[this.chart.INDEX_AUX2] = RealtimeValue.Create(_sAuxChannel2, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Auxillary color 2
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_COLOR_2"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_COLOR_DESC")]
        public Color AuxColor2
        {
            get { return _AuxColor2; }
            set { _AuxColor2 = value; 
                this.chart.SetChartColor(value, this.chart.INDEX_AUX2);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Auxillary min level 2
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MIN_2"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MIN_DESC")]
        public double AuxMin2
        {
            get { return _AuxMin2; }
            // Aux number 2 for the chart's scaling; the minimum and maximum setters of aux 3 and
            // aux 4 pass 3 and 4 the same way.
            set { _AuxMin2 = value; this.chart.SetAuxMin(value, 2); IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated Auxillary max level 2
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MAX_2"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MAX_DESC")]
        public double AuxMax2
        {
            get { return _AuxMax2; }
            set { _AuxMax2 = value; this.chart.SetAuxMax(value, 2); IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated Auxillary channel 3
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_CHANNEL_3"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_CHANNEL_DESC")]
        public string AuxChannel3
        {
            get { return _sAuxChannel3; }
            set { 
                _sAuxChannel3 = value; 
                this.chart.SetChartChannelName(value, this.chart.INDEX_AUX3);
                rvChannels[this.chart.INDEX_AUX3] = RealtimeValue.Create(_sAuxChannel3, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Auxillary color 3
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_COLOR_3"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_COLOR_DESC")]
        public Color AuxColor3
        {
            get { return _AuxColor3; }
            set { _AuxColor3 = value; 
                this.chart.SetChartColor(value, this.chart.INDEX_AUX3);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Auxillary min level 3
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MIN_3"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MIN_DESC")]
        public double AuxMin3
        {
            get { return _AuxMin3; }
            set { _AuxMin3 = value; this.chart.SetAuxMin(value, 3); IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated Auxillary max level 3
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MAX_3"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MAX_DESC")]
        public double AuxMax3
        {
            get { return _AuxMax3; }
            set { _AuxMax3 = value; this.chart.SetAuxMax(value, 3); IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated Auxillary channel 4
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_CHANNEL_4"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_CHANNEL_DESC")]
        public string AuxChannel4
        {
            get { return _sAuxChannel4; }
            set { 
                _sAuxChannel4 = value; 
                this.chart.SetChartChannelName(value, this.chart.INDEX_AUX4);
                rvChannels[this.chart.INDEX_AUX4] = RealtimeValue.Create(_sAuxChannel4, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Auxillary color 4
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_COLOR_4"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_COLOR_DESC")]
        public Color AuxColor4
        {
            get { return _AuxColor4; }
            set { _AuxColor4 = value; 
                this.chart.SetChartColor(value, this.chart.INDEX_AUX4);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true; 
            }
        }

        /// <summary>
        /// Runtime populated Auxillary min level 4
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MIN_4"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MIN_DESC")]
        public double AuxMin4
        {
            get { return _AuxMin4; }
            set { _AuxMin4 = value; this.chart.SetAuxMin(value, 4); IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated Auxillary max level 4
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_AUXILIARY"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MAX_4"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_AUX_MAX_DESC")]
        public double AuxMax4
        {
            get { return _AuxMax4; }
            set { _AuxMax4 = value; this.chart.SetAuxMax(value, 4); IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated cursor show flag
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CURSOR"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSOR_ON"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSOR_ON_DESC")]
        public bool ShowCursor
        {
            // Cursor settings without a field of their own in this panel are held only in the
            // chart.
            get { return this.chart.ShowCursor; }
            set { this.chart.ShowCursor = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated cursor color
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CURSOR"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSOR_COLOR"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSOR_COLOR_DESC")]
        public Color CursorColor
        {
            get { return this.chart.CursorColor; }
            set { this.chart.CursorColor = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated cursor style
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CURSOR"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSOR_STYLE"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSOR_STYLE_DESC")]
        public CURSOR_STYLE CursorStyle
        {
            get { return _CursorStyle; }
            set
            {
                _CursorStyle = value;
                // Example: Auto_Aperture converts to 3 and the chart receives SetCursorStyle(3).
                int itemp = Convert.ToInt32(value);
                this.chart.SetCursorStyle(itemp);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Runtime populated cursor location
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CURSOR"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSOR_LOCATION"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSOR_LOCATION_DESC")]
        public CURSOR_LOCATION CursorLocation
        {
            get { return _CursorLocation; }
            set
            {
                _CursorLocation = value;
                // Example: Actual_Speed converts to 1 before SetCursorLocation.
                int itemp = Convert.ToInt32(value);
                this.chart.SetCursorLocation(itemp);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Runtime populated cursor width
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CURSOR"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSOR_WIDTH"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSOR_WIDTH_DESC")]
        public uint CursorWidth
        {
            get { return this.chart.CursorWidth; }
            // Declared uint, so a negative width cannot be given; the value is kept only in the
            // chart.
            set { this.chart.CursorWidth = value; IsDirty = true; }
        }
  
        /// <summary>
        /// Runtime populated High cursor Width Channel Name
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CURSOR"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORHIGH_CHANNEL"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORHIGH_CHANNEL_DESC")]
        public string CursorHighChannel
        {
            get { return _sCursorHighChannel; }
            set
            {
                _sCursorHighChannel = value;
                // Feeds slot INDEX_CURSORWIDTH_HIGH. The live value of this channel reaches the
                // chart every cycle in the value array, while CursorWidth is a fixed setting
                // passed straight to the chart.
                this.chart.SetChartChannelName(value, this.chart.INDEX_CURSORWIDTH_HIGH);
                rvChannels[this.chart.INDEX_CURSORWIDTH_HIGH] = RealtimeValue.Create(_sCursorHighChannel, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true;
            }
        }

        /// <summary>
        /// Runtime populated Low cursor Width Channel Name
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), 
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CATEGORY_CURSOR"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORLOW_CHANNEL"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORLOW_CHANNEL_DESC")]
        public string CursorLowChannel
        {
            get { return _sCursorLowChannel; }
            set
            {
                _sCursorLowChannel = value;
                // Same as CursorHighChannel, writing slot INDEX_CURSORWIDTH_LOW.
                this.chart.SetChartChannelName(value, this.chart.INDEX_CURSORWIDTH_LOW);
                rvChannels[this.chart.INDEX_CURSORWIDTH_LOW] = RealtimeValue.Create(_sCursorLowChannel, -1);
                if (AppInfo.DesignMode && this.IsHandleCreated)
                    OnUpdateData();
                IsDirty = true;
            }
        }

        /// <summary>
        /// Runtime populated cursor line show flag
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GATEGORY_CURSORLINE"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORLINE_ON"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORLINE_ON_DESC")]
        public bool ShowCursorLine
        {
            get { return this.chart.ShowCursorLine; }
            // Cursor-line flags, colour and thickness are held only by the chart.
            set { this.chart.ShowCursorLine = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated cursor line color
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GATEGORY_CURSORLINE"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORLINE_COLOR"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORLINE_COLOR_DESC")]
        public Color CursorLineColor
        {
            get { return this.chart.CursorLineColor; }
            set { this.chart.CursorLineColor = value; IsDirty = true; }
        }

        /// <summary>
        /// Runtime populated cursor line stype
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GATEGORY_CURSORLINE"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORLINE_TYPE"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORLINE_TYPE_DESC")]
        public CURSORLINE_TYPE CursorLineType
        {
            get { return _CursorLineType; }
            set
            {
                _CursorLineType = value;
                // Example: Dotted converts to 1 before SetCursorLineType.
                int itemp = Convert.ToInt32(value);
                this.chart.SetCursorLineType(itemp);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Runtime populated cursor line thickess
        /// </summary>
        [ConsoleBrowsableAttribute(true, false),
        AutomationEnabledAttribute(),
        CategoryLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_GATEGORY_CURSORLINE"), 
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORLINE_THICKNESS"), 
        DescriptionLocalizedAttribute(typeof(PanelsResources), "DRIVERS_AID_CURSORLINE_THICKNESS_DESC")]
        public uint CursorLineThickness
        {
            get { return this.chart.CursorLineThickness; }
            // Declared uint like CursorWidth; stored only in the chart.
            set { this.chart.CursorLineThickness = value; IsDirty = true; }
        }
    

        /// <summary>
        /// Calback for when the ui needs to be updated with new something
        /// </summary>
        public void OnUpdateUI()
        {
            // Only asks the chart to repaint. It does not refresh channel values, which happens in
            // OnUpdateData.
            this.chart.Invalidate();
        }
      
        #endregion Associated Member Variables

        public DevExpress.XtraBars.PopupMenu Actions
        {
            get 
            {
 	            return null; 
            }

        }

        #region Read/Write Xml
        /// <summary>
        /// Loading and saving share one routine: Read chooses the direction, and each call names a
        /// public property of this panel with the value to pass. Keeping both directions in one
        /// list keeps element names and their order the same for reading and writing.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            // _Loading is true for the whole pass only when reading, and false when saving.
            _Loading = Read;
            // APID is handled first, so on reading the panel is re-registered in
            // AutomatedProperties under its stored identifier before the channels are set.
            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");

            // Settings the panel keeps in its own fields are passed from those fields. The enum
            // fields are passed as enums rather than ordinals.
            Xml.ReadWritePropertyElement(Read, node, this, "BackgroundColor", this._BackgroundColor);
            Xml.ReadWritePropertyElement(Read, node, this, "ActualSpeedChannel", this._sActualSpeedChannel);
            Xml.ReadWritePropertyElement(Read, node, this, "ActualSpeedColor", this._ActualSpeedColor);
            Xml.ReadWritePropertyElement(Read, node, this, "DemandSpeedChannel", this._sDemandSpeedChannel);
            Xml.ReadWritePropertyElement(Read, node, this, "DemandSpeedColor", this._DemandSpeedColor);
            Xml.ReadWritePropertyElement(Read, node, this, "MessageChannel", this._sMessageChannel);
            Xml.ReadWritePropertyElement(Read, node, this, "MessageColor", this._MessageColor);
            Xml.ReadWritePropertyElement(Read, node, this, "PreviewFlagChannel", this._sPreviewFlagChannel);
            Xml.ReadWritePropertyElement(Read, node, this, "AlarmChannel", "");
            // Settings held only by the chart are passed from the chart's own properties, because
            // the panel has no fields for them.
            Xml.ReadWritePropertyElement(Read, node, this, "TimeRange", this.chart.TimeRange);
            Xml.ReadWritePropertyElement(Read, node, this, "PreviewRatio", this.chart.PreviewRatio);
            Xml.ReadWritePropertyElement(Read, node, this, "MinSpeed", this.chart.MinSpeed);
            Xml.ReadWritePropertyElement(Read, node, this, "MaxSpeed", this.chart.MaxSpeed);
            Xml.ReadWritePropertyElement(Read, node, this, "AutoScaleRange", this.chart.AutoScaleRange);
            Xml.ReadWritePropertyElement(Read, node, this, "IntervalSpeed", this.chart.IntervalSpeed);
            Xml.ReadWritePropertyElement(Read, node, this, "AutoScale", this.chart.AutoScale);
            Xml.ReadWritePropertyElement(Read, node, this, "GridOn", this.chart.GridOn);
            Xml.ReadWritePropertyElement(Read, node, this, "ScrollMode", this.chart.ScrollMode);
            Xml.ReadWritePropertyElement(Read, node, this, "GridColor", this.chart.GridColor);
            Xml.ReadWritePropertyElement(Read, node, this, "StartStopChannel", this._sStartStopChannel);
            Xml.ReadWritePropertyElement(Read, node, this, "ClearGraphChannel", this._sClearGraphChannel);
            Xml.ReadWritePropertyElement(Read, node, this, "GearActualChannel", this._sGearActualChannel);
            Xml.ReadWritePropertyElement(Read, node, this, "GearDemandChannel", this._sGearDemandChannel);
            Xml.ReadWritePropertyElement(Read, node, this, "GearChangeLineOn", this.chart.GearChangeLineOn);
            Xml.ReadWritePropertyElement(Read, node, this, "GearChangeSymbolColor", this.chart.GearChangeSymbolColor);
            Xml.ReadWritePropertyElement(Read, node, this, "GearChangeSymbol", this._GearChangeSymbol);
            Xml.ReadWritePropertyElement(Read, node, this, "DeclutchChannel", this._sDeclutchChannel);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxChannel1", this._sAuxChannel1);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxColor1", this._AuxColor1);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxMin1", this._AuxMin1);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxMax1", this._AuxMax1);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxChannel2", this._sAuxChannel2);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxColor2", this._AuxColor2);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxMin2", this._AuxMin2);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxMax2", this._AuxMax2);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxChannel3", this._sAuxChannel3);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxColor3", this._AuxColor3);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxMin3", this._AuxMin3);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxMax3", this._AuxMax3);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxChannel4", this._sAuxChannel4);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxColor4", this._AuxColor4);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxMin4", this._AuxMin4);
            Xml.ReadWritePropertyElement(Read, node, this, "AuxMax4", this._AuxMax4);
            Xml.ReadWritePropertyElement(Read, node, this, "ShowCursor", this.chart.ShowCursor);
            Xml.ReadWritePropertyElement(Read, node, this, "CursorColor", this.chart.CursorColor);
            Xml.ReadWritePropertyElement(Read, node, this, "CursorStyle", this._CursorStyle);
            Xml.ReadWritePropertyElement(Read, node, this, "CursorLocation", this._CursorLocation);
            Xml.ReadWritePropertyElement(Read, node, this, "CursorWidth", this.chart.CursorWidth);
            Xml.ReadWritePropertyElement(Read, node, this, "ShowCursorLine", this.chart.ShowCursorLine);
            Xml.ReadWritePropertyElement(Read, node, this, "CursorLineColor", this.chart.CursorLineColor);
            Xml.ReadWritePropertyElement(Read, node, this, "CursorLineType", this._CursorLineType);
            // Fonts come last, after all channel, scale and cursor settings.
            Xml.ReadWritePropertyElement(Read, node, this, "XAxisFont", this.chart.XAxisFont);
            Xml.ReadWritePropertyElement(Read, node, this, "ChannelLabelFont", this.chart.ChannelLabelFont);
 

            // Cleared after the last element so the flag is false again once the pass ends,
            // whichever direction ran.
            _Loading = false;
        }
        #endregion Read/Write Xml

        public void UpdateHandles()
        {
        }

        private bool _ReadOnly;

        public bool ReadOnly
        {
            get { return this._ReadOnly; }
            set { this._ReadOnly = value; }
        }
        private bool _IsDirty;

        /// <summary>
        /// Set true by each property setter and by OnMessage when it changes a value. Nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool IsDirty
        {
            get { return this._IsDirty; }
            set { this._IsDirty = value; }
        }

        /// <summary>
        /// True only while ReadWrite is reading.
        /// </summary>
        private bool _Loading;


        #region Automatic Events
        private void DriversAidPanel_Load(object sender, EventArgs e)
        {
            SetupChart();
        }

        private void SetupChart()
        {
        }

        private void DriversAidPanel_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.Pen pen = new Pen(System.Drawing.Color.FromArgb(255, 0x00, 0x00, 0x00));
            e.Graphics.DrawLine(pen, 20, 10, 300, 100);
        }
        #endregion


        /// <summary>
        /// Callback for incoming text messages
        /// </summary>
        /// <param name="Message"></param>
        public void OnMessage(string Message)
        {
            // Exact, case-sensitive match, tested before splitting because this notice carries no
            // ';' argument. It makes the chart refresh the names it shows for its channels.
            if (Message == "DisplayLabelTypeChanged")
            {
                chart.UpdateChannelDisplayName();
                return;
            }
            // Commands have the form NAME;value. Text without ';' splits into one part and is
            // ignored, and parts after the second are ignored as well.
            string[] ss = Message.Split(';');
            if (ss.Length < 2)
                return;
            // Only the command part is upper-cased, so $driversaidsettimerange;10 matches just as
            // well.
            string cmd = ss[0].ToUpper();

            // local incoming message display variant
            //			$DRIVERSAIDSETTIMERANGE;10
            //			$DRIVERSAIDSETPREVIEWPERCENT;30

            if (cmd == "$DRIVERSAIDSETTIMERANGE")
            {
                try
                {
                    // Example: $DRIVERSAIDSETTIMERANGE;10 sets TimeRange to 10 and marks the panel
                    // dirty. Repeating the same message changes nothing and leaves IsDirty alone.
                    // Zero, a negative number or text that does not parse is dropped without
                    // notice. Parsing follows the current culture's decimal separator.
                    double dTemp = Convert.ToDouble(ss[1]);
                    if ((chart.TimeRange != dTemp) && dTemp > 0.0)
                    {
                        chart.TimeRange = dTemp;
                        IsDirty = true;
                    }
                }
                catch (Exception) { }
            }
            else if (cmd == "$DRIVERSAIDSETPREVIEWPERCENT")
            {
                try
                {
                    // Same rules as the time range: only a positive value that differs from the
                    // current ratio is applied, and a parse failure is swallowed.
                    double dTemp = Convert.ToDouble(ss[1]);
                    if ((chart.PreviewRatio != dTemp) && dTemp > 0.0)
                    {
                        chart.PreviewRatio = dTemp;
                        IsDirty = true;
                    }
                }
                catch (Exception) { }
            }
        }
        
        /// <summary>
        /// Callback for every data cycle.
        /// </summary>
        public void OnUpdateData()
        {
            // The whole cycle, including the mailslot drain, runs while holding the chart's
            // _lockPaint. The value array and message passed to the chart are therefore written as
            // one step for any other code that holds the same lock.
            lock (chart._lockPaint)
            {
                // dTemp is shared across iterations, but it is only copied into the array when
                // GetDisplayValue reports success, so a stale number cannot pass as a fresh one.
                double dTemp = 0;
                string sMessage = "";
                for (int i = 0; i < rvChannels.Length; i++)
                {
                    if (rvChannels[i] != null)
                    {
                        // The slot is refreshed before being read so that the display value
                        // belongs to this cycle.
                        rvChannels[i].OnUpdateData();
                        // A failed read is reported as RDB.RMISS instead of keeping the previous
                        // cycle's number in the array.
                        if (rvChannels[i].GetDisplayValue(ref dTemp) == true)
                            dChannelValues[i] = dTemp;
                        else
                            dChannelValues[i] = RDB.RMISS;

                        // For the message slot the text Value is taken as well. If MessageChannel
                        // was never set the slot is null, so sMessage stays empty and the chart
                        // receives an empty message.
                        if (i == chart.INDEX_TRACEMESSAGE)
                        {
                            sMessage = rvChannels[i].Value;
                        }
                    }
                    else
                        dChannelValues[i] = RDB.RMISS;
                }
                // Example: with only the time and the actual-speed channels set, 15 of the 17
                // entries reach the chart as RDB.RMISS.
                chart.SetParameterValues(dChannelValues, sMessage);
                // Mailslot commands are handled after the new values are handed over, and still
                // inside the lock.
                CheckMailslot();
            }
        }

        private void CheckMailslot()
        {
            // Null here means Open failed in the constructor or the handle is gone, and mailslot
            // commands are skipped.
            if (this._Mailslot != null)
            {
                // Drains every queued message in one call: Check fills sender and message and
                // returns true while messages remain. Both strings are reset to empty before each
                // Check, so one message's text is never handed on with the next.
                for (string sender = "", message = ""; this._Mailslot.Check(ref sender, ref message); sender = "", message = "")
                {
                    // Control.Invoke runs OnMailslotMessage on the UI thread and waits for it, so
                    // chart properties change on that thread. Invoke throws when no window handle
                    // exists, which is why the mailslot is closed once the handle is destroyed.
                    this.Invoke(new MailslotMessageHandler(OnMailslotMessage), sender, message);
                }
            }
        }

        /// <summary>
        /// Commands are matched by prefix, ignoring case, and the argument is whatever follows the
        /// prefix. Only the first matching branch runs, and text matching no prefix is ignored.
        /// </summary>
        private void OnMailslotMessage(string sender, string message)
        {
            if (message.StartsWith("SetTimeRange", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // 12 is the length of SetTimeRange. Text that does not parse as a number is
                    // caught and TimeRange keeps its value.
                    chart.TimeRange = Convert.ToDouble(message.Substring(12));
                }
                catch { }
            }

            else if (message.StartsWith("SetPreviewPercent", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // 17 is the length of SetPreviewPercent; a parse failure leaves PreviewRatio
                    // unchanged.
                    chart.PreviewRatio = Convert.ToDouble(message.Substring(17));
                }
                catch { }
            }

            else if (message.StartsWith("MessageShow", StringComparison.OrdinalIgnoreCase))
            {
                // 11 is the length of MessageShow. The rest, with any leading space, is shown as
                // given, and MessageShow with nothing after it sets an empty message.
                chart.Message = message.Substring(11);
            }
            else if (message.StartsWith("MessageOff", StringComparison.OrdinalIgnoreCase))
            {
                // The MessageOff prefix does not also match MessageFlashOff, because the letters
                // after Message differ.
                chart.Message = string.Empty;
            }

            else if (message.StartsWith("MessageColor", StringComparison.OrdinalIgnoreCase))
            {
                // Expects three comma-separated integers after the 12-character prefix. For
                // example, MessageColor 255,0,0 gives the parts 255, 0 and 0 and a red message.
                string[] ss = message.Substring(12).Trim().Split(',');
                // Any other number of parts, such as two values or an alpha channel as a fourth,
                // leaves the colour untouched.
                if (ss.Length == 3)
                {
                    int rr = 0;
                    int gg = 0;
                    int bb = 0;
                    // Each part is parsed on its own, so a bad green value does not stop red and
                    // blue from being read.
                    try { rr = Convert.ToInt32(ss[0]); }
                    catch { }
                    try { gg = Convert.ToInt32(ss[1]); }
                    catch { }
                    try { bb = Convert.ToInt32(ss[2]); }
                    catch { }

                    // A part that fails to parse counts as 0. A value outside 0–255 makes
                    // Color.FromArgb throw, which leaves the colour unchanged.
                    try { chart.MessageColor = Color.FromArgb(rr, gg, bb); }
                    catch { }
                }
            }
            else if (message.StartsWith("MessageFlashOn", StringComparison.OrdinalIgnoreCase))
            {
                // MessageFlashOn and MessageFlashOff differ right after MessageFlashO, so each
                // prefix matches only its own command.
                chart.MessageFlashOn = true;
            }
            else if (message.StartsWith("MessageFlashOff", StringComparison.OrdinalIgnoreCase))
            {
                // Turns flashing off without clearing or changing the message text.
                chart.MessageFlashOn = false;
            }
            else if (message.StartsWith("MessageFontSize", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // 15 is the length of MessageFontSize. The size must be a whole number, so
                    // 12.5 fails to parse and the font size stays as it was.
                    chart.MessageFontSize = Convert.ToInt32(message.Substring(15));
                }
                catch {  }
            }
        }

        /// <summary>
        /// Designer container created in InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Releases the designer container's components when disposing, then lets the base control
        /// dispose itself, which in WinForms also disposes child controls such as the chart.
        /// </summary>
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
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "DriversAidPanel";
        }

        #endregion
    }
}
