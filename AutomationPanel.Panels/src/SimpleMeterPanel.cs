/*
 * Shows one realtime channel on a semicircular gauge: a range bar for the value, text for the
 * value, units and channel label, and five coloured bands for the limits. OnUpdateData reads the
 * channel's value, scale and limits into fields and sets bits in _changes for each part that
 * differs from what the gauge shows. OnUpdateUI then applies only the flagged parts inside
 * BeginUpdate/EndUpdate and clears the flags. Both methods hold _lockUpdate, so a UI pass never
 * sees half-written fields. Setting FeedbackChannel creates a new RealtimeValue and sets every
 * flag, so the next UI pass redraws everything. ReadWrite loads and saves the editable properties
 * as XML elements.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.XtraGauges.Win.Base;
using System.Xml;
using System.Drawing.Design;

namespace Console
{
    [ConsolePanel]
    [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER")]
    public partial class SimpleMeterPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport
    {
        #region Constructor

        public SimpleMeterPanel()
        {
            // Designer setup must run first, because the handlers and the label text below use its
            // components.
            InitializeComponent();

            DragEnter += new DragEventHandler(SimpleMeter_DragEnter);

            DragDrop += new DragEventHandler(SimpleMeter_DragDrop);

            AllowDrop = true;

            HandleCreated += SimpleMeterPanel_HandleCreated;

            HandleDestroyed += SimpleMeterPanel_HandleDestroyed;

            // The value label shows the asterisk placeholder held in _sFeedbackValue until
            // OnUpdateData formats a real value.
            labelComponent1.Text = _sFeedbackValue;
        }

        private void SimpleMeterPanel_HandleDestroyed(object sender, EventArgs e)
        {
            // Pairs with the Add in SimpleMeterPanel_HandleCreated, so the panel is in
            // AutomatedProperties only while it has a window handle.
            AutomatedProperties.Remove(this);
        }

        private void SimpleMeterPanel_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }

        #endregion

        #region IAutomation

        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                // The panel is removed before _ID changes and added again afterwards. The re-add
                // happens even when no handle exists yet.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        public IAutomationSupport AutomationParent { get; set; }

        #endregion

        #region  IConsolePanel

        public int CircuitIndex { set { _CircuitIndex = value; } }

        public bool IsDirty { get; set; }

        public DevExpress.XtraBars.PopupMenu Actions => null;

        public bool ReadOnly { get; set; }

        public void OnMessage(string Message)
        {
            // A nonzero result from RDBGetHandleRead is treated as a failed read, and the current
            // label type is kept. The float read is truncated to int and then cast to the enum.
            if (Message == "DisplayLabelTypeChanged")
            {
                float value = 0.0f;
                if (RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref value) != 0)
                    return;

                RealtimeValue.LABEL_FIELD_TYPE t = (RealtimeValue.LABEL_FIELD_TYPE)((int)value);
                if (_rvFeedback != null)
                {
                    _rvFeedback.LabelField = t;
                    // Only flags the value text. The label text is rechecked on the next
                    // OnUpdateData.
                    _changes |= CHANGE_TYPE.CF_FEEDBACK_TEXT;
                }

            }
            else if (Message == "DisplayUnitsTypeChanged")
            {
                // No flag is set here. OnUpdateData compares the units text on its next pass and
                // flags it if it changed.
                if (_rvFeedback != null)
                    _rvFeedback.UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.UNIT_SYSTEM_AUTO;
            }

        }

        private CHANGE_TYPE _changes;

        object _lockUpdate = new Object();
        public void OnUpdateUI()
        {
            // Returns without locking when there is no handle or nothing is flagged. The flags
            // stay set until a pass with a handle runs.
            if (!IsHandleCreated || _changes == CHANGE_TYPE.CF_NONE) return;

            lock (_lockUpdate)
            {
                circularGauge1.BeginUpdate();
                if (_changes.HasFlag(CHANGE_TYPE.CF_SCALE))
                {
                    // A new scale can leave the old bar value outside it. The bar is anchored at
                    // the low end and its value is restricted to the new bounds again.
                    arcScaleComponent1.MinValue = _flLowEU;
                    arcScaleComponent1.MaxValue = _flHighEU;
                    arcScaleRangeBarComponent1.AnchorValue = _flLowEU;
                    arcScaleRangeBarComponent1.Value = Panels.Common.RestrictValue(_flFeedbackValue, _flLowEU, _flHighEU);
                }

                if (_changes.HasFlag(CHANGE_TYPE.CF_FEEDBACK))
                {
                    arcScaleRangeBarComponent1.Value = Panels.Common.RestrictValue(_flFeedbackValue, _flLowEU, _flHighEU);
                }

                if (_changes.HasFlag(CHANGE_TYPE.CF_FEEDBACK_TEXT))
                    labelComponent1.Text = _sFeedbackValue;

                if (_changes.HasFlag(CHANGE_TYPE.CF_UNITS))
                    labelComponent2.Text = _sUnits;

                if (_changes.HasFlag(CHANGE_TYPE.CF_LABEL))
                    labelComponent3.Text = _rvFeedback != null ? _rvFeedback.Label : FeedbackChannel;

                // Band boundaries are also recomputed when the scale changes while limits are
                // active, because they are bounded by the scale.
                if (_changes.HasFlag(CHANGE_TYPE.CF_LIMITS) || (_bLimitsActive && _changes.HasFlag(CHANGE_TYPE.CF_SCALE)))
                {
                    // Each boundary is written both as the end of band i and as the start of band
                    // i+1, and that start is the lower bound for the next boundary. This needs
                    // five ranges for four limit values. With limits inactive, every start and end
                    // becomes 0 and the bands collapse.
                    arcScaleComponent1.Ranges[0].StartValue = _bLimitsActive ? _flLowEU : 0.0f;
                    for (int i = 0; i < _aLimitValues.Length; ++i)
                        arcScaleComponent1.Ranges[i].EndValue = arcScaleComponent1.Ranges[i + 1].StartValue = _bLimitsActive ?
                                 Panels.Common.RestrictValue(_aLimitValues[i], arcScaleComponent1.Ranges[i].StartValue, _flHighEU) : 0.0f;
                    arcScaleComponent1.Ranges[4].EndValue = _bLimitsActive ? _flHighEU : 0.0f;
                }

                // The bar colour is reapplied on every pass that has any flag set. It overwrites
                // the brush that ForegroundColor set.
                Color LimitColor = LimitsColor;

                arcScaleRangeBarComponent1.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject(LimitColor);

                _changes = CHANGE_TYPE.CF_NONE;
                circularGauge1.EndUpdate();
            }
        }

        /// <summary>
        /// With a null rv, dValue stays 0, so the gauge value becomes 0 and the method still
        /// returns true. flValue is passed by ref, so callers get the value written straight into
        /// their field.
        /// </summary>
        bool GetGaugeValue(RealtimeValue rv, ref float flValue)
        {
            double dValue = 0;
            rv?.GetDisplayValue(ref dValue);

            try
            {
                flValue = (float)dValue;
            }
            catch (InvalidCastException)
            {
                return false;
            }

            return true;
        }

        public void OnUpdateData()
        {
            lock (_lockUpdate)
            {
                // The channel is refreshed before anything is read from it, under the same lock
                // that OnUpdateUI uses.
                _rvFeedback?.OnUpdateData();

                // Set Feedback Value
                if (GetGaugeValue(_rvFeedback, ref _flFeedbackValue))
                {
                    // Each check compares the fresh field with what the gauge shows now. A bit is
                    // set only for a difference, so an unchanged value costs no redraw.
                    if (_flFeedbackValue != arcScaleRangeBarComponent1.Value)
                        _changes |= CHANGE_TYPE.CF_FEEDBACK;

                    _sFeedbackValue = _rvFeedback?.FormatValue(_flFeedbackValue); // defines the format of the number
                    if (_sFeedbackValue != labelComponent1.Text)
                        _changes |= CHANGE_TYPE.CF_FEEDBACK_TEXT;

                    if (_rvFeedback != null && _rvFeedback.Label != labelComponent3.Text)
                        _changes |= CHANGE_TYPE.CF_LABEL;
                }

                // Units
                _sUnits = _rvFeedback != null ? _rvFeedback.Units : String.Empty;
                if (labelComponent2.Text != _sUnits)
                    _changes |= CHANGE_TYPE.CF_UNITS;

                // Scale
                _rvFeedback?.GetFieldValue(RealtimeValue.RTField.FT_MIN, ref _flLowEU, throwException: true);
                // When there is no channel, _flLowEU and _flHighEU keep their previous values.
                _rvFeedback?.GetFieldValue(RealtimeValue.RTField.FT_MAX, ref _flHighEU, throwException: true);

                // Ensure that range is greater than zero:
                if (_flLowEU >= _flHighEU)
                {
                    // Guarantees a nonzero span. For example, min 50 and max 50 become a 50 to 150
                    // scale.
                    _flHighEU = _flLowEU + 100.0f;
                }

                if (_flLowEU != arcScaleComponent1.MinValue || _flHighEU != arcScaleComponent1.MaxValue)
                    _changes |= CHANGE_TYPE.CF_SCALE;

                // Limits
                bool limitsActive = _rvFeedback != null ? _rvFeedback.LimitsActive : false;
                if (limitsActive != _bLimitsActive)
                {
                    _changes |= CHANGE_TYPE.CF_LIMITS;
                    _bLimitsActive = limitsActive;
                }

                // Order matches the band boundaries: the end of Ranges[0] through Ranges[3], from
                // low limit up to high limit.
                RealtimeValue.RTField[] anOffs = new RealtimeValue.RTField[] { RealtimeValue.RTField.FT_LLIM, RealtimeValue.RTField.FT_LWARN, RealtimeValue.RTField.FT_HWARN, RealtimeValue.RTField.FT_HLIM };
                for (int i = 0; i < _aLimitValues.Length; ++i)
                {
                    if (limitsActive)
                        _rvFeedback.GetFieldValue(anOffs[i], ref _aLimitValues[i], throwException: true);
                    else
                        _aLimitValues[i] = 0.0f;

                    if (_aLimitValues[i] != arcScaleComponent1.Ranges[i].EndValue)
                        _changes |= CHANGE_TYPE.CF_LIMITS;
                }
            }
        }

        public void ReadWrite(bool Read, XmlNode node)
        {
            // APID and FeedbackChannel are handled before ScalePrecision. The precision setter can
            // only set the tick format once a RealtimeValue exists.
            _Loading = Read;
            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(Read, node, this, "FeedbackChannel", "");
            Xml.ReadWritePropertyElement(Read, node, this, "BackgroundColor", _BackgroundColor);
            Xml.ReadWritePropertyElement(Read, node, this, "ForegroundColor", _ForegroundColor);
            Xml.ReadWritePropertyElement(Read, node, this, "ScalePrecision", _ScalePrecision);
            Xml.ReadWritePropertyElement(Read, node, this, "ValueFont", ValueFont);
            Xml.ReadWritePropertyElement(Read, node, this, "LabelFont", LabelFont);
            _Loading = false;
        }

        public void UpdateHandles()
        {
            // Assigning the property to itself reruns its setter. This recreates the RealtimeValue
            // from the stored name and flags a full redraw.
            FeedbackChannel = FeedbackChannel;
        }

        #endregion

        #region Private Data

        int _CircuitIndex = -1;

        string _ID = "";
        private bool _Loading = false;
        float _flFeedbackValue = 0.0f;
        float _flLowEU = 0.0f;
        float _flHighEU = 100.0f;
        /// <summary>
        /// One value per boundary between the five gauge bands. The loops in OnUpdateData and
        /// OnUpdateUI rely on there being four.
        /// </summary>
        float[] _aLimitValues = new float[] { 10.0f, 20.0f, 80.0f, 90.0f };
        bool _bLimitsActive = true;
        RealtimeValue _rvFeedback;
        string _sFeedbackValue = "*********";
        string _sUnits = string.Empty;
        string _sFeedbackChannelName = string.Empty;
        Color _BackgroundColor = Color.Transparent;
        Color _ForegroundColor = Color.DodgerBlue;
        Color _PanelBackground = Color.Black;
        RealtimeValue.PRECISION_TYPE _ScalePrecision = RealtimeValue.PRECISION_TYPE.UNDEFINED;

        /// <summary>
        /// Bits are OR'ed together between UI passes. The FeedbackChannel setter casts -1 to set
        /// every bit at once.
        /// </summary>
        [Flags]
        enum CHANGE_TYPE
        {
            CF_NONE = 0,
            CF_FEEDBACK = 0x01,
            CF_FEEDBACK_TEXT = 0x02,
            CF_SETPOINT = 0x04,
            CF_SCALE = 0x08,
            CF_LIMITS = 0x10,
            CF_UNITS = 0x20,
            CF_LABEL = 0x40
        };

        #endregion

        #region Properties

        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        [Editor(typeof(ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER_FEEDBACK_CHANNEL")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_METER_FEEDBACK_CHANNEL_DESC")]
        public string FeedbackChannel
        {
            get { return _sFeedbackChannelName; }
            set
            {
                _sFeedbackChannelName = value;
                // The -1 argument is passed through unchanged. The old RealtimeValue is simply
                // replaced.
                _rvFeedback = RealtimeValue.Create(_sFeedbackChannelName, -1);
                // Self-assignment pushes the stored precision into the new channel and rebuilds
                // the tick format string.
                ScalePrecision = ScalePrecision;
                _changes = (CHANGE_TYPE)(-1);
                // In design mode the data is read at once, so the designer shows the new channel
                // without waiting for an update cycle.
                if (AppInfo.DesignMode && IsHandleCreated)
                    OnUpdateData();
                IsDirty = true;
            }
        }

        private void SimpleMeter_DragDrop(object sender, DragEventArgs e)
        {
            // Passes the FeedbackChannel property name to the shared helper, so a dropped channel
            // is aimed at that property.
            Panels.Common.DragDropChannelHelper(this, nameof(FeedbackChannel), sender, e);
        }

        private void SimpleMeter_DragEnter(object sender, DragEventArgs e)
        {
            Panels.Common.DragEnterChannelHelper(sender, e);
        }

        [ConsoleBrowsable(true, false)]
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
                Appearance.BackColor = gaugeControl1.BackColor = value;
                // The `as` cast yields null for any other shader type, so no case matches and that
                // layer is left alone. Both layers get the same colour for both style colours.
                switch (arcScaleBackgroundLayerComponent1.Shader as DevExpress.XtraGauges.Core.Drawing.StyleShader)
                {
                    case DevExpress.XtraGauges.Core.Drawing.StyleShader shader:
                        shader.StyleColor1 = gaugeControl1.BackColor;
                        shader.StyleColor2 = gaugeControl1.BackColor;
                        break;
                }
                switch (arcScaleBackgroundLayerComponent2.Shader as DevExpress.XtraGauges.Core.Drawing.StyleShader)
                {
                    case DevExpress.XtraGauges.Core.Drawing.StyleShader shader:
                        shader.StyleColor1 = gaugeControl1.BackColor;
                        shader.StyleColor2 = gaugeControl1.BackColor;
                        break;
                }

            }
        }

        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER_FOREGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_METER_FOREGROUND_COLOR_DESC")]
        public Color ForegroundColor
        {
            get { return _ForegroundColor; }
            set
            {
                Appearance.ForeColor = gaugeControl1.ForeColor = _ForegroundColor = value;
                // The range bar only keeps this colour until the next OnUpdateUI pass, which
                // replaces it with LimitsColor. That equals ForegroundColor only when limits are
                // inactive.
                arcScaleRangeBarComponent1.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject(_ForegroundColor);
            }
        }

        public Color PanelBackground
        {
            set
            {
                _PanelBackground = value;
                // Applies only while BackgroundColor is still Transparent, its default. After one
                // such call _BackgroundColor holds that colour, so later calls change only
                // _PanelBackground, unless the colour applied was Transparent.
                if (Color.Transparent == _BackgroundColor)
                    BackgroundColor = _PanelBackground;
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER_SCALE_PRECISION")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_METER_SCALE_PRECISION_DESC")]
        [AutomationEnabled]
        public RealtimeValue.PRECISION_TYPE ScalePrecision
        {
            get { return _ScalePrecision; }
            set
            {
                _ScalePrecision = value;
                if (_rvFeedback != null)
                {
                    _rvFeedback.Precision = value;
                    string Format = RealtimeValue.GetNumericFormat(_rvFeedback, _ScalePrecision);
                    // For example, a format of "F2" gives "{0:F2}". The designer sets
                    // MajorTickmark.ShowText to false, so this format only takes effect if tick
                    // text is shown.
                    circularGauge1.Scales[0].MajorTickmark.FormatString = "{0:" + Format + "}";
                }
            }
        }

        public Color LimitsColor
        {
            get
            {
                Color limitColor = _ForegroundColor;
                // Compares the bar value with the band starts. With boundaries 10, 20, 80 and 90,
                // the results are: 5 is red, 15 is yellow, 80 is green, 85 is yellow and 95 is
                // red. Values equal to the upper boundaries count as the lower band.
                if (_bLimitsActive && arcScaleComponent1.Ranges.Count >= 5)
                {
                    float? dValue = arcScaleRangeBarComponent1.Value;
                    if (dValue < arcScaleComponent1.Ranges[1].StartValue)
                        limitColor = Color.Red;
                    else if (dValue < arcScaleComponent1.Ranges[2].StartValue)
                        limitColor = Color.Yellow;
                    else if (dValue <= arcScaleComponent1.Ranges[3].StartValue)
                        limitColor = Color.Green;
                    else if (dValue <= arcScaleComponent1.Ranges[4].StartValue)
                        limitColor = Color.Yellow;
                    else
                        limitColor = Color.Red;
                }

                return limitColor;
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER_VALUE_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_METER_VALUE_FONT_DESCRIPTION")]
        public Font ValueFont
        {
            get { return labelComponent1.AppearanceText.Font; }
            set
            {
                labelComponent1.AppearanceText.Font = value;
                IsDirty = true;
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER_LABEL_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_METER_LABEL_FONT_DESCRIPTION")]
        public Font LabelFont
        {
            // The getter reads only the label font, but the setter applies the font to both the
            // units text and the label text.
            get { return labelComponent3.AppearanceText.Font; }
            set
            {
                labelComponent2.AppearanceText.Font = value;
                labelComponent3.AppearanceText.Font = value;
                IsDirty = true;
            }
        }

        #endregion

    }
}
