/*
 * Shows one realtime channel as a half-circle gauge with value, units and label text, and saves
 * its settings to XML and loads them back. OnUpdateData pulls fresh values from the channel
 * objects under _lockUpdate, compares them with what the gauge shows now, and sets bits in
 * _changes. OnUpdateUI later applies only the flagged parts inside one BeginUpdate/EndUpdate batch
 * and then clears the bits. The scale bounds come from fixed numbers typed into MinChannel and
 * MaxChannel, or from further channels when that text does not parse as a number. Setting Channel,
 * MinChannel, MaxChannel or CircuitIndex rebuilds the RealtimeValue objects, and array channel
 * names are expanded with the circuit index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Common = Console.Panels.Common;
using Console;
using Console.Shared;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGauges.Base;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win;
using DevExpress.XtraGauges.Win.Base;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using System.Xml;

namespace Panels.BRIRIBEX
{
    [ConsolePanel]
    [DisplayNameLocalized (typeof (Resource1), "BATTERY_METER")]
    public partial class BatteryMeterPanel : ConsolePanelBase, IXmlNodeSerialize, IConsolePanel, IAutomationSupport, IUpdateHandles
    {        
        bool _Loading = false;
        /// <summary>
        /// Stays -1 until CircuitIndex is set, and is passed to GetChannelRTObj each time a channel
        /// object is rebuilt.
        /// </summary>
        int _CircuitIndex = -1;
        /// <summary>
        /// A single monitor shared by OnUpdateData, OnUpdateUI and UpdateHandles, so the cached
        /// values and _changes are never read and written at the same time.
        /// </summary>
        object _lockUpdate = new object();
        /// <summary>
        /// Bit flags that record which parts of the gauge need redrawing; OnUpdateData ORs them
        /// together and OnUpdateUI tests each one with HasFlag.
        /// </summary>
        [Flags]
        enum CHANGE_TYPE
        {
            CF_NONE = 0x00,
            CF_VALUE = 0x01,
            CF_VALUE_TEXT = 0x02,
            CF_SCALE = 0x08,
            CF_LIMITS = 0x10,
            CF_UNITS = 0x20,
            CF_LABEL = 0x40
        }

        /// <summary>
        /// Cached data written by OnUpdateData and copied into the gauge by OnUpdateUI; the 0 to
        /// 100 bounds hold until the first data pass.
        /// </summary>
        float _flChanValue = 0;
        float _flLowEU = 0;
        float _flHighEU = 100;
        float [] _aLimitValues = new float [] { 10, 20, 80, 90 };
        bool _bLimitsActive = true;
        string _sChanValue = "*********";
        string _sUnits = string.Empty;

        RealtimeValue _rvChannel;
        RealtimeValue _rvMaxChan;
        RealtimeValue _rvMinChan;

        /// <summary>
        /// Pending redraw bits; CF_NONE means OnUpdateUI returns at once without touching the
        /// gauge.
        /// </summary>
        CHANGE_TYPE _changes = CHANGE_TYPE.CF_NONE;

        public BatteryMeterPanel()
        {
            InitializeComponent();
        }

        #region Overrides

        /// <summary>
        /// Reads or writes each named property under node, with Read choosing the direction;
        /// _Loading is true for the span of a read and is cleared at the end.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            _Loading = Read;
            Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            // Channel is handled before MaxChannel and MinChannel, and ScalePrecision comes last,
            // so on a read the precision setter finds the channel object already built.
            Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "Channel", _sChannelName);
            Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "MaxChannel", _sMaxChan);
            Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "MinChannel", _sMinChan);
            Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "ForegroundColor", _ForegroundColor);
            Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "BackgroundColor", _BackgroundColor);
            Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "ValueFont", ValueFont);
            Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "LabelFont", LabelFont);
            Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "ValueColor", _ValueColor);
            Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "LabelColor", _LabelColor);
            Console.Shared.Xml.ReadWritePropertyElement(Read, node, this, "ScalePrecision", _ScalePrecision);
            _Loading = false;
        }
        #endregion
        #region BindableProperties
        public int CircuitIndex
        {
            // Write-only; a new circuit index goes straight into UpdateHandles, which rebuilds the
            // channel objects so array channel names pick up the new index.
            set
            {
                _CircuitIndex = value;
                UpdateHandles();
            }
        }

        public bool IsDirty
        {
            get; set;
        }

        public PopupMenu Actions
        {
            // The panel offers no popup menu.
            get { return null; }
        }

        public bool ReadOnly
        {
            get; set;
        }

        /// <summary>
        /// Handles broadcast messages by name; names it does not recognise are ignored.
        /// </summary>
        public void OnMessage(string Message)
        {
            if (Message == "DisplayLabelTypeChanged")
            {
                float value = 0;
                // Reads the label type as a float through an RDB handle and leaves everything
                // unchanged if the read does not return OK.
                if (RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref value) != (Int32)RDB.ERROR.OK)
                    return;
                // Math.Floor turns the float into a whole enum value, so a value of 2.0 gives
                // member 2.
                RealtimeValue.LABEL_FIELD_TYPE valType = (Console.Shared.RealtimeValue.LABEL_FIELD_TYPE)(Math.Floor(value));
                if (null != _rvChannel)
                {
                    _rvChannel.LabelField = valType;
                    // Only the value text is flagged, so the next UI pass rewrites that label with
                    // the new label field.
                    _changes |= CHANGE_TYPE.CF_VALUE_TEXT;
                }
            }
            else if (Message == "DisplayUnitsTypeChanged")
            {
                if (null != _rvChannel)
                    _rvChannel.UnitSystem = Console.Shared.RealtimeValue.UNIT_SYSTEM_TYPE.UNIT_USETYPDEF;
            }
        }

        public void OnUpdateUI()
        {
            // Skips the work until the window handle exists, because the gauge components cannot
            // be drawn before that.
            if (!IsHandleCreated || CHANGE_TYPE.CF_NONE == _changes)
                return;
            lock (_lockUpdate)
            {
                this.circularGauge1.BeginUpdate();
                if (_changes.HasFlag(CHANGE_TYPE.CF_SCALE))
                {
                    this.arcScaleComponent1.MinValue = _flLowEU;
                    this.arcScaleComponent1.MaxValue = _flHighEU;
                    this.arcScaleRangeBarComponent1.AnchorValue = _flLowEU;
                    // The bar value is passed with the new low and high bounds through
                    // Common.RestrictValue before it is assigned.
                    this.arcScaleRangeBarComponent1.Value = Common.RestrictValue(_flChanValue, _flLowEU, _flHighEU);
                }
                if (_changes.HasFlag(CHANGE_TYPE.CF_VALUE))
                    this.arcScaleRangeBarComponent1.Value = Common.RestrictValue(_flChanValue, _flLowEU, _flHighEU);
                if (_changes.HasFlag(CHANGE_TYPE.CF_VALUE_TEXT))
                    this.labelComponent1.Text = _sChanValue;
                if (_changes.HasFlag(CHANGE_TYPE.CF_UNITS))
                    this.labelComponent2.Text = _sUnits;
                if (_changes.HasFlag(CHANGE_TYPE.CF_LABEL))
                    this.labelComponent3.Text = _rvChannel.Label;
                // Empties the scale's range list on every pass that gets this far, so the five
                // ranges built in InitializeComponent are gone after the first update.
                this.arcScaleComponent1.Ranges.Clear();
                // Bits are cleared inside the lock, so a flag that OnUpdateData sets while this
                // pass runs waits until the pass ends and is kept for the next one.
                _changes = CHANGE_TYPE.CF_NONE;
                this.circularGauge1.EndUpdate();
            }
        }

        /// <summary>
        /// Copies the channel's display value into flValue as a float; with a null rv the value
        /// stays 0 and the method still returns true.
        /// </summary>
        bool GetGaugeValue(RealtimeValue rv, ref float flValue)
        {
            double dblValue = 0;
            rv?.GetDisplayValue(ref dblValue);
            try
            {
                flValue = (float)dblValue;
            }
            catch (InvalidCastException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gathers new data and sets change bits only where a result differs from what the gauge
        /// already shows, so a pass where nothing changed leaves OnUpdateUI idle.
        /// </summary>
        public void OnUpdateData()
        {
            lock (_lockUpdate)
            {
                _rvChannel?.OnUpdateData();
                if (GetGaugeValue(_rvChannel, ref _flChanValue))
                {
                    if (_flChanValue != this.arcScaleRangeBarComponent1.Value)
                        _changes |= CHANGE_TYPE.CF_VALUE;
                    // An empty string stands in when no channel object exists, so the text
                    // comparison below never sees null from this side.
                    _sChanValue = (_rvChannel?.FormatValue(_flChanValue)) ?? string.Empty;
                    if (_sChanValue != this.labelComponent1.Text)
                        _changes |= CHANGE_TYPE.CF_VALUE_TEXT;

                    if (null != _rvChannel && _rvChannel.Label != this.labelComponent3.Text)
                        _changes |= CHANGE_TYPE.CF_LABEL;
                }
                // Units are refreshed even when GetGaugeValue fails.
                _sUnits = _rvChannel != null ? _rvChannel.Units : string.Empty;
                if (this.labelComponent2.Text != _sUnits)
                    _changes |= CHANGE_TYPE.CF_UNITS;
                double dblValue = 0;
                // With no min channel object the text is taken as a fixed number; text that fails
                // TryParse leaves dblValue at 0, so the low bound becomes 0.
                if (null == _rvMinChan)
                    double.TryParse(_sMinChan, out dblValue);
                else
                {
                    _rvMinChan.OnUpdateData();
                    _rvMinChan.GetDisplayValue(ref dblValue);
                }
                _flLowEU = System.Convert.ToSingle(dblValue);
                // dblValue is reused here; TryParse overwrites it, and on failure it sets it to 0.
                if (null == _rvMaxChan)
                    double.TryParse(_sMaxChan, out dblValue);
                else
                {
                    _rvMaxChan.OnUpdateData();
                    _rvMaxChan.GetDisplayValue(ref dblValue);
                }
                _flHighEU = System.Convert.ToSingle(dblValue);
                // Keeps the scale span positive: min 0 with max 0 gives a high bound of 100, and
                // min 50 with max 20 gives 150.
                if (_flLowEU >= _flHighEU)
                    _flHighEU = _flLowEU + 100;
                if (_flLowEU != arcScaleComponent1.MinValue ||
                    _flHighEU != arcScaleComponent1.MaxValue)
                    _changes |= CHANGE_TYPE.CF_SCALE;
                // Limit colouring is switched off after every data pass, so LimitsColor then
                // returns ForegroundColor.
                _bLimitsActive = false;
            }
        }
        /// <summary>
        /// Names that BcTS reports as array channels are turned into a per-circuit name with
        /// CirIdx; other names are used as given.
        /// </summary>
        RealtimeValue GetChannelRTObj(string strChanName, int CirIdx)
        {
            return BcTS.IsArrayChannel(strChanName) ? RealtimeValue.Create(BcTS.GetBcTSChannelName(strChanName, CirIdx)) :
                                                                     RealtimeValue.Create(strChanName);
        }
        /// <summary>
        /// Rebuilds the channel objects for the current circuit index and, in design mode,
        /// refreshes the preview.
        /// </summary>
        public void UpdateHandles()
        {
            lock(_lockUpdate)
            {
                // Assigning Channel to itself runs its setter again, which recreates _rvChannel
                // with the current _CircuitIndex, reapplies ScalePrecision and sets IsDirty.
                Channel = Channel;
                double dblValue = 0;
                // Only non-numeric bound texts get a channel object; a numeric bound leaves the
                // existing object as it is here, while the MinChannel and MaxChannel setters set
                // it to null.
                if (!double.TryParse(_sMinChan, out dblValue))
                    _rvMinChan = GetChannelRTObj(_sMinChan, _CircuitIndex);                    
                if (!double.TryParse(_sMaxChan, out dblValue))
                    _rvMaxChan = GetChannelRTObj(_sMaxChan, _CircuitIndex);
                if (AppInfo.DesignMode && IsHandleCreated)
                    OnUpdateData();
            }
        }
        #endregion

        #region local
        /// <summary>
        /// Picks a red, yellow or green alert colour from where the bar value falls among the start
        /// values of Ranges[1] to Ranges[4], and uses ForegroundColor unless limits are active and
        /// at least five ranges exist.
        /// </summary>
        public Color LimitsColor
        {
            get
            {
                Color retVal = _ForegroundColor;
                if (_bLimitsActive && this.arcScaleComponent1.Ranges.Count >= 5)
                {
                    float? val = this.arcScaleRangeBarComponent1.Value;
                    // With start values 10, 20, 80 and 90, a value of 85 fails the first three
                    // tests and passes the fourth, which gives Yellow; 80 itself is Green because
                    // that test uses less-than-or-equal.
                    if (val < this.arcScaleComponent1.Ranges[1].StartValue)
                        retVal = Color.Red;
                    else if (val < this.arcScaleComponent1.Ranges[2].StartValue)
                        retVal = Color.Yellow;
                    else if (val <= this.arcScaleComponent1.Ranges[3].StartValue)
                        retVal = Color.Green;
                    else if (val <= this.arcScaleComponent1.Ranges[4].StartValue)
                        retVal = Color.Yellow;
                    else
                        retVal = Color.Red;
                }
                return retVal;
            }
        }
        #endregion

        #region Bindable
        private string _ID = "";
        [ConsoleBrowsable(true)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            // The panel is removed from AutomatedProperties before _ID changes and added again
            // afterwards, so the re-add sees the new value.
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
            get; set;
        }

        string _sChannelName = string.Empty;
        [ConsoleBrowsable(true)]
        [AutomationEnabled]
        [Editor(typeof(ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(Resource1), "BATTERY_METER_CHANNEL")]
        [DescriptionLocalized(typeof(Resource1), "BATTERY_METER_CHANNEL_DESC")]
        public string Channel
        {
            get { return _sChannelName; }
            set
            {
                // Each assignment replaces the channel object, and the new object receives the
                // current ScalePrecision.
                _sChannelName = value;
                _rvChannel = GetChannelRTObj(_sChannelName, _CircuitIndex);
                if (null != _rvChannel)
                    _rvChannel.Precision = ScalePrecision;
                // In design mode with a live handle the gauge data is refreshed at once, so the
                // designer shows the effect.
                if (AppInfo.DesignMode && IsHandleCreated)
                    OnUpdateData();
                IsDirty = true;
            }
        }
        string _sMaxChan = "100";
        [ConsoleBrowsable(true)]
        [AutomationEnabled]
        [Editor(typeof(ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(Resource1), "BATTERY_METER_MAXCHANNEL")]
        [DescriptionLocalized(typeof(Resource1), "BATTERY_METER_MAXCHANNEL_DESC")]
        public string MaxChannel
        {
            get { return _sMaxChan; }
            set
            {
                _sMaxChan = value;
                double dbl = 0;
                // Text such as "100" fixes the upper bound and clears _rvMaxChan, so OnUpdateData
                // parses the text; any other text is treated as a channel name.
                if (!double.TryParse(_sMaxChan, out dbl))
                    _rvMaxChan = GetChannelRTObj(_sMaxChan, _CircuitIndex);
                else
                    _rvMaxChan = null;
                if (AppInfo.DesignMode && IsHandleCreated)
                    OnUpdateData();
                IsDirty = true;
            }
        }

        string _sMinChan = "0";
        [ConsoleBrowsable(true)]
        [AutomationEnabled]
        [Editor(typeof(ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(Resource1), "BATTERY_METER_MINCHANNEL")]
        [DescriptionLocalized(typeof(Resource1), "BATTERY_METER_MINCHANNEL_DESC")]
        public string MinChannel
        {
            get { return _sMinChan; }
            set
            {
                _sMinChan = value;
                double dbl = 0;
                // Same rule as MaxChannel: numeric text gives a fixed lower bound and clears
                // _rvMinChan, while other text builds a channel object through
                // RealtimeValue.Create with the circuit index.
                if (!double.TryParse(_sMinChan, out dbl))
                    _rvMinChan = RealtimeValue.Create(_sMinChan, _CircuitIndex);
                else
                    _rvMinChan = null;
                if (AppInfo.DesignMode && IsHandleCreated)
                    OnUpdateData();
                IsDirty = true;
            }
        }
        Color _BackgroundColor = Color.Transparent;
        [ConsoleBrowsable(true)]
        [AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER_BACKGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_METER_BACKGROUND_COLOR_DESC")]
        public Color BackgroundColor
        {
            get { return _BackgroundColor; }
            set
            {
                _BackgroundColor = value;
                // Both background layers get the same colour in both StyleColor slots so they
                // blend into the control; the casts rely on the StyleShader objects that
                // InitializeComponent assigns.
                Appearance.BackColor = this.gaugeControl1.BackColor = value;                
                var bgColorShader = this.arcScaleBackgroundLayerComponent1.Shader as StyleShader;
                bgColorShader.StyleColor1 = bgColorShader.StyleColor2 = this.gaugeControl1.BackColor;
                var bgColorShader2 = this.arcScaleBackgroundLayerComponent2.Shader as StyleShader;
                bgColorShader2.StyleColor1 = bgColorShader2.StyleColor2 = this.gaugeControl1.BackColor;                
            }
        }
        Color _ForegroundColor = Color.DodgerBlue;
        [ConsoleBrowsable(true)]
        [AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER_FOREGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_METER_FOREGROUND_COLOR_DESC")]
        public Color ForegroundColor
        {
            get { return _ForegroundColor; }
            set
            {
                // The stored colour also serves as the fallback that LimitsColor returns; the
                // range bar gets a new solid brush in this colour.
                Appearance.ForeColor = this.gaugeControl1.ForeColor = _ForegroundColor = value;
                this.arcScaleRangeBarComponent1.AppearanceRangeBar.ContentBrush = new SolidBrushObject(_ForegroundColor);
            }
        }
        Color _PanelBackground = Color.Black;
        public Color PanelBackground
        {
            set
            {
                // The panel colour is applied only while BackgroundColor is still Transparent;
                // applying it stores it, so the stored colour is no longer Transparent after that.
                _PanelBackground = value;
                if (Color.Transparent == _BackgroundColor)
                    this.BackgroundColor = _PanelBackground;
            }
        }
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER_VALUE_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_METER_VALUE_FONT_DESCRIPTION")]
        public Font ValueFont
        {
            // The font is held only by the value label, so no backing field exists.
            get { return labelComponent1.AppearanceText.Font; }
            set
            {
                labelComponent1.AppearanceText.Font = value;
                IsDirty = true;
            }
        }
        Color _ValueColor = Color.White;
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(Resource1), "BATTERY_METER_VALUE_COLOR")]
        [DescriptionLocalized(typeof(Resource1), "BATTERY_METER_VALUE_COLOR_DESC")]
        [AutomationEnabled]
        public Color ValueColor
        {
            get { return _ValueColor; }
            set
            {
                _ValueColor = value;
                // Colours only the value label; units and label name take LabelColor.
                this.labelComponent1.AppearanceText.TextBrush = new SolidBrushObject(value);
                IsDirty = true;
            }
        }
        Color _LabelColor = Color.White;
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(Resource1), "BATTERY_METER_LABEL_COLOR")]
        [DescriptionLocalized(typeof(Resource1), "BATTERY_METER_LABEL_COLOR_DESC")]
        [AutomationEnabled]
        public Color LabelColor
        {
            get { return _LabelColor; }
            set
            {
                _LabelColor = value;
                // The units label and the name label share one colour.
                this.labelComponent2.AppearanceText.TextBrush = new SolidBrushObject(value);
                this.labelComponent3.AppearanceText.TextBrush = new SolidBrushObject(value);
                IsDirty = true;
            }
        }
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER_LABEL_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_METER_LABEL_FONT_DESCRIPTION")]
        public Font LabelFont
        {
            // The getter reads the name label while the setter writes the units label too, so both
            // are expected to hold the same font.
            get { return labelComponent3.AppearanceText.Font; }
            set
            {
                labelComponent2.AppearanceText.Font = value;
                labelComponent3.AppearanceText.Font = value;
                IsDirty = true;
            }
        }
        RealtimeValue.PRECISION_TYPE _ScalePrecision = RealtimeValue.PRECISION_TYPE.PT_NONE;
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(Resource1), "BATTERY_METER_VALUE_PRECISION")]
        [DescriptionLocalized(typeof(Resource1), "BATTERY_METER_VALUE_PRECISION_DESC")]
        [AutomationEnabled]
        public RealtimeValue.PRECISION_TYPE ScalePrecision
        {
            get { return _ScalePrecision; }
            set 
            { 
                _ScalePrecision = value;
                // Builds a composite format around the numeric format; if it were "F2", tick text
                // would use "{0:F2}" and show 3.14159 as 3.14.
                var numFormat = RealtimeValue.GetNumericFormat(_rvChannel, _ScalePrecision);
                (this.circularGauge1.Scales[0] as ArcScaleComponent).MajorTickmark.FormatString = "{0:" + numFormat + "}";
                // The channel's own precision follows, so the value text that FormatValue produces
                // matches the tick format.
                if (null != _rvChannel)
                    _rvChannel.Precision = value;
            }
        }
        #endregion
    }
}
