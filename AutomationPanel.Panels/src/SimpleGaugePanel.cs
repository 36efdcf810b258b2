/*
 * Shows one realtime channel on a circular gauge and, in potentiometer mode, lets the user drag a
 * marker to write a setpoint channel. OnUpdateData reads both channels under _lockUpdate, compares
 * each new value with what the gauge components now show, and records the differences as
 * CHANGE_TYPE bits in _changes. OnUpdateUI takes the same lock, applies only the flagged parts
 * inside one BeginUpdate/EndUpdate batch, then clears the bits. Property setters rebuild channels,
 * colours and scale settings, and ReadWrite loads and saves them as XML. The panel is listed in
 * AutomatedProperties while its window handle exists and is listed again whenever APID changes.
 */
using System.Drawing;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using System.Drawing.Imaging;
using System.Resources;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGauges.Base;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Primitive;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win;
using DevExpress.XtraGauges.Win.Base;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using Console.Shared;


namespace Console
{
    #region GUAGE PANEL
    /// <summary>
    /// Gauge panel built from one arc scale, two needles, a draggable marker, two labels and five
    /// coloured ranges that show the feedback channel's limit bands.
    /// </summary>
    [ConsolePanelAttribute()]
    [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_GAUGE")]
    public class SimpleGaugePanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport
    {
        #region CLASS VARIABLES.
        int _CircuitIndex = -1;

        string _ID = "";

        /// <summary>
        /// Shared by OnUpdateData and OnUpdateUI so that collected values and change bits are never
        /// applied while they are half written.
        /// </summary>
        object _lockUpdate = new object();

        /// <summary>
        /// Set by a mouse-down on the hand cursor and cleared on mouse-up or leave; while it is
        /// set, the scale and background also show the hand cursor, so a drag continues when the
        /// pointer slides off the marker.
        /// </summary>
        bool _bNeedleGrabMode = false;

        /// <summary>
        /// Scale bounds worked out on each OnUpdateData, either from the channel's engineering-unit
        /// fields or from ScaleMin and ScaleMax.
        /// </summary>
        private float _flHighEU = 100, _flLowEU;

        /// <summary>
        /// Four range boundaries in the order operating-low, warning-low, warning-high,
        /// operating-high, matching the field array in OnUpdateData and Ranges[0..3] in OnUpdateUI.
        /// </summary>
        private float[] _aLimitValues = new float[4] { 10.0f, 20.0f, 80.0f, 90.0f };

        /// <summary>
        /// Starts true so that the first update with limits switched off still raises CF_LIMITS and
        /// collapses the ranges.
        /// </summary>
        private bool _bLimitsActive = true;

        private float _flFeedbackValue;

        /// <summary>
        /// Placeholder text shown in the value label until the first feedback value is formatted.
        /// </summary>
        private string _sFeedbackValue = "*********";

        private float _flSetpointValue;

        private string _sUnits = string.Empty;

        private string _sFeedbackChannelName = string.Empty;

        private string _sSetpointChannelName = string.Empty;

        /// <summary>
        /// Source of the needle value, units, scale bounds and limits; null while no channel is
        /// assigned or Create returns none.
        /// </summary>
        private RealtimeValue _rvFeedback = null;

        /// <summary>
        /// Source of the second needle and the marker; when it is null, the second needle is hidden
        /// and its value stays at 0.
        /// </summary>
        private RealtimeValue _rvSetpoint = null;

        /// <summary>
        /// Art path resolved by INI.ResolveArtPath before the image is loaded.
        /// </summary>
        private string _BackgroundImagePath = "$SYSTEMDIR\\Art\\SimpleGaugeBackground.png";

        /// <summary>
        /// Transparent means "follow PanelBackground"; any other colour overrides it.
        /// </summary>
        private Color _BackgroundColor = Color.Transparent;

        private Color _PanelBackground = Color.Black;

        private RealtimeValue.PRECISION_TYPE _ScalePrecision;

        private Panels.SCALING_TYPE _Scaling;

        private float _ScaleMin;

        private float _ScaleMax;

        /// <summary>
        /// True only while ReadWrite is reading, so ScaleMin and ScaleMax accept values in any
        /// order.
        /// </summary>
        private bool _Loading = false;

        private SimpleGaugePanel.SIMPLE_GUAGE_MODE _GaugeMode;

        private Color _PotGrabHandleColor = Color.DeepSkyBlue;

        private int _PotGrabHandleOffset = -15;

        /// <summary>
        /// Bits of changes that OnUpdateData has collected and OnUpdateUI has not yet applied;
        /// setting it to all bits forces a full redraw.
        /// </summary>
        private CHANGE_TYPE _changes;
        #endregion

        /// <summary>
        /// Bit flags, so several pending changes can be combined with |= and tested one at a time
        /// with HasFlag.
        /// </summary>
        [Flags]
        enum CHANGE_TYPE
        {
            CF_NONE = 0,     // NO CHANGES.
            CF_FEEDBACK = 1,     // NEEDLE VALUE.
            CF_FEEDBACK_TEXT = 2,     // DIGITAL VALUE.
            CF_SETPOINT = 4,     // POT VALUE.
            CF_SCALE = 8,     // SCALE VALUES.
            CF_LIMITS = 16,     // LIMIT VALUES.
            CF_UNITS = 32,     // UNITS VALUE.
        }

        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum SIMPLE_GUAGE_MODE
        {
            [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_MODE_SIMPLE")]
            SimpleGauge,
            [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_MODE_POTENTIOMETER")]
            Potentiometer
        }

        /// <summary>
        /// Builds the gauge, loads the default background through the property setter, and hides
        /// the marker because the default mode is SimpleGauge.
        /// </summary>
        public SimpleGaugePanel()
        {
            InitializeComponent();


            // INITIALIZE.
            this.BackgroundImagePath = _BackgroundImagePath;

            // Registration follows the handle lifetime, so a panel without a window is not
            // reachable through automation.
            HandleCreated += SimpleGaugePanel_HandleCreated;
            HandleDestroyed += SimpleGaugePanel_HandleDestroyed;

            labelComponent1.Text = _sFeedbackValue;

            // Dropping a channel onto the panel assigns it to the property named
            // "FeedbackChannel".
            DragEnter += SimpleGaugePanel_DragEnter;
            DragDrop += SimpleGaugePanel_DragDrop;
            AllowDrop = true;

            // Initial shader colours match the default PotGrabHandleColor, so the marker looks the
            // same before that property is ever set.
            arcScaleMarkerComponent1.Renderable = false;
            arcScaleMarkerComponent1.Shader = new StyleShader() { StyleColor1=Color.Honeydew, StyleColor2=Color.DeepSkyBlue };
        }

        private void SimpleGaugePanel_DragDrop(object sender, DragEventArgs e)
        {
            // The property is named as a string, so renaming FeedbackChannel would break dropping.
            Panels.Common.DragDropChannelHelper(this, "FeedbackChannel", sender, e);
        }

        private void SimpleGaugePanel_DragEnter(object sender, DragEventArgs e)
        {
            Panels.Common.DragEnterChannelHelper(sender, e);
        }

        private void SimpleGaugePanel_HandleDestroyed(object sender, EventArgs e)
        {
            // Undoes the registration made in SimpleGaugePanel_HandleCreated.
            AutomatedProperties.Remove(this);
        }

        private void SimpleGaugePanel_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }


        #region INTERFACE METHODS
        /// <summary>
        /// UNIQUE PANEL IDENTIFIER.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                // Removed before the ID changes and added after, so the registry never holds the
                // panel under its old identifier.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        /// <summary>
        /// INTERFACE SHORTCUT.
        /// </summary>
        public IAutomationSupport AutomationParent
        {
            get;
            set;
        }

        public int CircuitIndex
        {
            set { _CircuitIndex = value; }
        }

        public bool IsDirty { get; set; }

        public PopupMenu Actions { get { return null; } }

        public bool ReadOnly { get; set; }

        public void OnMessage(string Message)
        {
            switch (Message)
            {
                case "DisplayLabelTypeChanged":
                    break;
                case "DisplayUnitsTypeChanged":
                    {
                        // Resetting UnitSystem to NOT_SET on both channels lets them pick up the
                        // new display unit choice; the label-type message needs no action here.
                        if (_rvFeedback != null)
                            _rvFeedback.UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.NOT_SET;
                        if (_rvSetpoint != null)
                            _rvSetpoint.UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.NOT_SET;
                    }
                    break;
                default: break;
            }
        }

        public void OnUpdateUI()
        {
            // Nothing is touched before the handle exists or when no change bit is set, which
            // keeps idle refreshes cheap.
            if (IsHandleCreated == false || _changes == 0)
                return;

            // The same lock as OnUpdateData, so the values read here and the bits cleared at the
            // end belong to one collection pass.
            lock (_lockUpdate)
            {
                // All component changes are batched, so the gauge redraws once at EndUpdate rather
                // than after each assignment.
                circularGauge1.BeginUpdate();

                // UPDATE SCALE VALUES.
                if (_changes.HasFlag(CHANGE_TYPE.CF_SCALE))
                {
                    // Written first so that the needle and range values below are set against the
                    // new bounds.
                    arcScaleComponent1.MinValue = _flLowEU;
                    arcScaleComponent1.MaxValue = _flHighEU;
                }

                // UPDATE NEEDLE VALUE1.
                if (_changes.HasFlag(CHANGE_TYPE.CF_FEEDBACK))
                {
                    // The needle value is passed through RestrictValue with the EU bounds, while
                    // _flFeedbackValue keeps the raw reading that OnUpdateData compares against.
                    arcScaleNeedleComponent1.Value = Panels.Common.RestrictValue(_flFeedbackValue, _flLowEU, _flHighEU);
                }

                // UPDATE NEEDLE VALUE2 & MARKER POINTER.
                if (_changes.HasFlag(CHANGE_TYPE.CF_SETPOINT))
                {
                    arcScaleNeedleComponent2.Value = Panels.Common.RestrictValue(_flSetpointValue, _flLowEU, _flHighEU);
                }

                if (_GaugeMode == SimpleGaugePanel.SIMPLE_GUAGE_MODE.Potentiometer)
                {
                    // In potentiometer mode the big label shows the formatted setpoint on every
                    // pass with pending changes, not only when CF_SETPOINT is set; with no
                    // setpoint channel the text becomes null.
                    this.labelComponent1.Text = this._rvSetpoint?.FormatValue(_flSetpointValue);
                    arcScaleMarkerComponent1.Value = arcScaleNeedleComponent2.Value;
                }
                else
                {
                    if (_changes.HasFlag(CHANGE_TYPE.CF_FEEDBACK_TEXT))
                    {
                        labelComponent1.Text = _sFeedbackValue;
                    }
                }

                // UPDATE UNITS VALUE.
                if (_changes.HasFlag(CHANGE_TYPE.CF_UNITS))
                {
                    labelComponent2.Text = _sUnits;
                }

                // UPDATE LIMITS & RANGE VALUES.
                if (_changes.HasFlag(CHANGE_TYPE.CF_LIMITS))
                {
                    // Ranges form a chain in which each EndValue is also the next StartValue.
                    // Example with EU 0..100 and limits 10, 20, 80, 90: the ranges become 0-10,
                    // 10-20, 20-80, 80-90 and 90-100. Each boundary goes through RestrictValue
                    // with the previous start and the high EU. When limits are off, every boundary
                    // is 0 and the bands vanish.
                    arcScaleComponent1.Ranges[0].StartValue = _bLimitsActive ? _flLowEU : 0.0f;  // limit enabled check.
                    for (int j = 0; j < _aLimitValues.Length; j++)
                        arcScaleComponent1.Ranges[j].EndValue = arcScaleComponent1.Ranges[j + 1].StartValue = _bLimitsActive ? Panels.Common.RestrictValue(_aLimitValues[j], arcScaleComponent1.Ranges[j].StartValue, _flHighEU) : 0.0f;
                    arcScaleComponent1.Ranges[4].EndValue = _bLimitsActive ? _flHighEU : 0.0f;
                }

                // Cleared while the lock is still held, so bits that OnUpdateData sets after this
                // point survive until the next pass.
                _changes = CHANGE_TYPE.CF_NONE;

                circularGauge1.EndUpdate();
            }
        }

        /* GetGaugeValue - READ THE DISPLAY VALUE OF A CHANNEL.
        * ARGUMENTS    - rv          The realtime value to read.
        *                flValue     Pass by reference parameter receiving the value.
        * RETURNS      - True if the value could be converted.
        */
        private bool GetGaugeValue(RealtimeValue rv, ref float flValue)
        {
            // With a null channel the conditional call is skipped and the result stays 0.0, so a
            // missing setpoint reads as zero.
            double v = 0.0;
            rv?.GetDisplayValue(ref v);
            try
            {
                flValue = (float)v;
            }
            catch (InvalidCastException)
            {
                return false;
            }
            return true;
        }

        /* OnUpdateData - COLLECT THE DATA VALUES NEEDED FOR THE UPDATE.
        * ARGUMENTS    - None.
        * RETURNS      - None.
        */
        public void OnUpdateData()
        {
            lock (_lockUpdate)
            {
                // Refreshes the channel's cached data before its display value is read.
                _rvFeedback?.OnUpdateData();

                // UPDATE NEEDLE VALUE.
                if (this.GetGaugeValue(_rvFeedback, ref _flFeedbackValue))
                {
                    // Compared with the value the needle now shows, so an unchanged reading raises
                    // no redraw bit.
                    if (_flFeedbackValue != arcScaleNeedleComponent1.Value)
                        _changes |= CHANGE_TYPE.CF_FEEDBACK;

                    _sFeedbackValue = this._rvFeedback?.FormatValue(_flFeedbackValue);

                    if (_sFeedbackValue != labelComponent1.Text)
                        _changes |= CHANGE_TYPE.CF_FEEDBACK_TEXT;
                }

                _rvSetpoint?.OnUpdateData();

                // UPDATE SETPOINT VALUE.
                this.GetGaugeValue(_rvSetpoint, ref _flSetpointValue);
                // The setpoint is compared after GetGaugeValue, whether or not a channel exists,
                // so removing the channel moves the needle back to 0.
                if (_flSetpointValue != arcScaleNeedleComponent2.Value)
                    _changes |= CHANGE_TYPE.CF_SETPOINT;

                // UPDATE UNITS VALUE.
                _sUnits = _rvFeedback != null ? _rvFeedback.Units : string.Empty;
                if (labelComponent2.Text != _sUnits)
                    _changes |= CHANGE_TYPE.CF_UNITS;

                // UPDATE RANGE VALUES.
                if (this._Scaling == Panels.SCALING_TYPE.AUTO)
                {
                    // With AUTO scaling the bounds come from the channel's engineering-unit
                    // fields; if there is no channel, the previous bounds stay as they are.
                    _rvFeedback?.GetFieldValue(RealtimeValue.RTField.ENG_UNIT_LO, ref _flLowEU, true);
                    _rvFeedback?.GetFieldValue(RealtimeValue.RTField.ENG_UNIT_HI, ref _flHighEU, true);
                }
                else
                {
                    _flLowEU = this.ScaleMin;
                    _flHighEU = this.ScaleMax;
                }
                // Keeps the scale non-empty. Example: low 50 and high 50, or low 50 and high 20,
                // both give high = 150.
                if (_flLowEU >= _flHighEU)
                    _flHighEU = _flLowEU + 100.0f;
                // A new scale also raises CF_LIMITS, because the range boundaries are bounded by
                // the EU values.
                if (_flLowEU != arcScaleComponent1.MinValue || _flHighEU != arcScaleComponent1.MaxValue)
                    _changes |= CHANGE_TYPE.CF_SCALE | CHANGE_TYPE.CF_LIMITS;

                // False when there is no feedback channel, and that also guarantees _rvFeedback is
                // non-null wherever b is true below.
                bool b = _rvFeedback?.LimitsActive ?? false;
                if (b != _bLimitsActive)
                {
                    _changes |= CHANGE_TYPE.CF_LIMITS;
                    _bLimitsActive = b;
                }

                // Field order must match _aLimitValues and Ranges[0..3]: operating low, warning
                // low, warning high, operating high.
                RealtimeValue.RTField[] loc = { RealtimeValue.RTField.OPER_LIMIT_LO, RealtimeValue.RTField.WARN_LIMIT_LO, RealtimeValue.RTField.WARN_LIMIT_HI, RealtimeValue.RTField.OPER_LIMIT_HI };
                for (int j = 0; j < _aLimitValues.Length; j++)
                {
                    if (b)
                    {
                        // Reads straight into the array slot by ref, so the previous value is
                        // replaced in place.
                        _rvFeedback.GetFieldValue(loc[j], ref _aLimitValues[j], true);
                    }
                    else
                    {
                        _aLimitValues[j] = 0.0f;
                    }

                    // Checked against each range's current end, so any moved boundary triggers a
                    // limits redraw.
                    if (_aLimitValues[j] != arcScaleComponent1.Ranges[j].EndValue)
                    {
                        _changes |= CHANGE_TYPE.CF_LIMITS;
                    }
                }
            }
        }

        /* ReadWrite - READ/WRITE XML VALUES.
        * ARGUMENTS    - node       The xml node used for the read / write operation.
        * RETURNS      - None.
        */
        public void ReadWrite(bool Read, XmlNode node)
        {
            // The ScaleMin/ScaleMax ordering checks are suspended while reading; when writing, the
            // flag is simply false.
            _Loading = Read;

            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            // Order matters on read. GaugeMode comes before SetpointChannel, so the marker
            // visibility set there matches the mode. Both channels come before ScalePrecision, so
            // the tick format is built for the loaded feedback channel. ScaleMin is read before
            // ScaleMax, which is why _Loading exists.
            Xml.ReadWritePropertyElement(Read, node, this, "GaugeMode", _GaugeMode);
            Xml.ReadWritePropertyElement(Read, node, this, "FeedbackChannel", "");
            Xml.ReadWritePropertyElement(Read, node, this, "SetpointChannel", "");
            Xml.ReadWritePropertyElement(Read, node, this, "BackgroundImagePath", _BackgroundImagePath);
            Xml.ReadWritePropertyElement(Read, node, this, "BackgroundColor", _BackgroundColor);
            Xml.ReadWritePropertyElement(Read, node, this, "Scaling", _Scaling);
            Xml.ReadWritePropertyElement(Read, node, this, "ScaleMin", _ScaleMin);
            Xml.ReadWritePropertyElement(Read, node, this, "ScaleMax", _ScaleMax);
            Xml.ReadWritePropertyElement(Read, node, this, "MajorTickCount", this.MajorTickCount);
            Xml.ReadWritePropertyElement(Read, node, this, "MinorTickCount", this.MinorTickCount);
            Xml.ReadWritePropertyElement(Read, node, this, "ScalePrecision", _ScalePrecision);
            Xml.ReadWritePropertyElement(Read, node, this, "PotGrabHandleColor", _PotGrabHandleColor);
            Xml.ReadWritePropertyElement(Read, node, this, "PotGrabHandleOffset", _PotGrabHandleOffset);

            _Loading = false;
        }

        /// <summary>
        /// Reload handles for this panel from the RDB.
        /// </summary>
        public void UpdateHandles()
        {
            // Assigning each channel name to itself runs the setters again, which recreate the
            // RealtimeValue handles from the current names.
            FeedbackChannel = FeedbackChannel;
            SetpointChannel = SetpointChannel;
        }
        #endregion

        #region EXTERNAL PROPERTIES.
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled()]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_FEEDBACK_CHANNEL")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_FEEDBACK_CHANNEL_DESC")]
        [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string FeedbackChannel
        {
            get { return _sFeedbackChannelName; }
            set
            {
                _sFeedbackChannelName = value;
                // A new RealtimeValue is created on every assignment, even for the same name,
                // which is what UpdateHandles relies on.
                _rvFeedback = RealtimeValue.Create(_sFeedbackChannelName, -1);
                // The tick format depends on the feedback channel, so it is rebuilt through the
                // ScalePrecision setter.
                ScalePrecision = ScalePrecision;
                // Casting -1 sets every bit, forcing OnUpdateUI to reapply the scale, needle,
                // texts, units and limits.
                _changes = (CHANGE_TYPE)(-1);
                // In design mode there is no live update loop, so data is collected at once; this
                // needs a handle because OnUpdateData reads component values.
                if (AppInfo.DesignMode && IsHandleCreated)
                {
                    OnUpdateData();
                }
                IsDirty = true;
            }
        }

        [ConsoleBrowsable(true, false)]
        [AutomationEnabled()]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_SETPOINT_CHANNEL")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_SETPOINT_CHANNEL_DESC")]
        [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string SetpointChannel
        {
            get { return _sSetpointChannelName; }
            set
            {
                _sSetpointChannelName = value;
                _rvSetpoint = RealtimeValue.Create(_sSetpointChannelName, -1);

                // The second needle is shown only when a setpoint channel was created.
                this.arcScaleNeedleComponent2.Renderable = (_rvSetpoint != null);
                // The marker is visible only in potentiometer mode and only with a setpoint needle
                // to follow.
                if(_GaugeMode == SimpleGaugePanel.SIMPLE_GUAGE_MODE.Potentiometer)
                    this.arcScaleMarkerComponent1.Renderable = this.arcScaleNeedleComponent2.Renderable;
                else
                    arcScaleMarkerComponent1.Renderable = false;
                gaugeControl1.Invalidate();
                IsDirty = true;
            }
        }

        [ConsoleBrowsable(true, false)]
        [AutomationEnabled()]
        [FilterStringLocalized(typeof(PanelsResources), "ImagePanel_Source_FilterString")]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_BACKGROUND_IMAGE_PATH")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_BACKGROUND_IMAGE_PATH_DESC")]
        [Editor(typeof(FilePathEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string BackgroundImagePath
        {
            get { return _BackgroundImagePath; }
            set
            {
                _BackgroundImagePath = value;
                try
                {
                    // Any failure to resolve or load the image leaves the gauge without a
                    // background instead of throwing from the setter.
                    string path = INI.ResolveArtPath(_BackgroundImagePath);
                    gaugeControl1.BackgroundImage = Image.FromFile(path);
                }
                catch (Exception)
                {
                    gaugeControl1.BackgroundImage = null;
                }
                IsDirty = true;
            }
        }

        [ConsoleBrowsable(true, false)]
        [AutomationEnabled()]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_BACKGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_BACKGROUND_COLOR_DESC")]
        public Color BackgroundColor
        {
            get { return _BackgroundColor; }
            set
            {
                _BackgroundColor = value;
                // Transparent falls back to PanelBackground; otherwise the chosen colour is
                // applied to both the panel and the gauge control.
                this.Appearance.BackColor = gaugeControl1.BackColor = (Color.Transparent == value ? _PanelBackground : value);
            }
        }

        public Color PanelBackground
        {
            set
            {
                _PanelBackground = value;

                // The host colour is stored always but applied only while BackgroundColor is
                // Transparent.
                if (Color.Transparent == _BackgroundColor)
                {
                    this.Appearance.BackColor = gaugeControl1.BackColor = _PanelBackground;
                }
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_PRECISION")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_PRECISION_DESC")]
        [AutomationEnabled()]
        public RealtimeValue.PRECISION_TYPE ScalePrecision
        {
            get { return _ScalePrecision; }
            set
            {
                _ScalePrecision = value;
                // The numeric format comes from the feedback channel and the precision, and is
                // wrapped as a composite format such as "{0:F0}" for the tick labels.
                string format = RealtimeValue.GetNumericFormat(_rvFeedback, _ScalePrecision);
                ((ArcScale)(this.circularGauge1.Scales[0])).MajorTickmark.FormatString = "{0:" + format + "}";
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALING")]
        public Panels.SCALING_TYPE Scaling
        {
            get { return _Scaling; }
            set
            {
                _Scaling = value;
                IsDirty = true;
                // Design-time edits refresh the collected values at once so the next UI pass shows
                // the new bounds.
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                }
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_MIN")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_MIN_DESC")]
        [AutomationEnabled()]
        public float ScaleMin
        {
            get { return _ScaleMin; }
            set
            {
                // A min above the current max is silently ignored, except while loading. Example:
                // with max at its default 0, a loaded min of 10 would otherwise be rejected before
                // the max of 100 is read.
                if (_Loading == false && value > _ScaleMax)
                {
                    return;
                }
                _ScaleMin = value;
                IsDirty = true;
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                }
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_MAX")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_MAX_DESC")]
        [AutomationEnabled()]
        public float ScaleMax
        {
            get { return _ScaleMax; }
            set
            {
                // Same ordering rule as ScaleMin: a max below the current min is ignored unless
                // ReadWrite is reading.
                if (_Loading == false && value < _ScaleMin)
                {
                    return;
                }
                _ScaleMax = value;
                IsDirty = true;
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                }
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_MAJOR_TICK_COUNT")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_MAJOR_TICK_COUNT_DESC")]
        [AutomationEnabled()]
        public int MajorTickCount
        {
            get { return ((ArcScale)(this.circularGauge1.Scales[0])).MajorTickCount; }
            // The tick count is passed through SysLimits.Enforce with bounds 0 and 100 before
            // being stored on the first scale; MinorTickCount does the same.
            set
            {
                ((ArcScale)(this.circularGauge1.Scales[0])).MajorTickCount = SysLimits.Enforce(value, 0, 100);
                IsDirty = true;
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_MINOR_TICK_COUNT")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_MINOR_TICK_COUNT_DESC")]
        [AutomationEnabled()]
        public int MinorTickCount
        {
            get { return ((ArcScale)(this.circularGauge1.Scales[0])).MinorTickCount; }
            set
            {
                ((ArcScale)(this.circularGauge1.Scales[0])).MinorTickCount = SysLimits.Enforce(value, 0, 100);
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_MODE")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_MODE_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public SimpleGaugePanel.SIMPLE_GUAGE_MODE GaugeMode
        {
            get { return _GaugeMode; }
            set
            {
                // Switching to potentiometer clears the value label and moves the marker to the
                // setpoint needle, so the handle starts where the setpoint already is.
                _GaugeMode = value;
                if (_GaugeMode == SimpleGaugePanel.SIMPLE_GUAGE_MODE.Potentiometer)
                {
                    this.labelComponent1.Text = "";
                    this.arcScaleMarkerComponent1.Value = arcScaleNeedleComponent2.Value;
                }

                IsDirty = true;

                // Exactly one of the feedback needle and the marker is rendered, depending on the
                // mode.
                this.arcScaleNeedleComponent1.Renderable = (_GaugeMode == SimpleGaugePanel.SIMPLE_GUAGE_MODE.SimpleGauge);
                this.arcScaleMarkerComponent1.Renderable = (_GaugeMode == SimpleGaugePanel.SIMPLE_GUAGE_MODE.Potentiometer);

                this.gaugeControl1.Invalidate();
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_POT_GRABHANDLE_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_POT_GRABHANDLE_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color PotGrabHandleColor
        {
            get { return _PotGrabHandleColor; }
            set
            {
                _PotGrabHandleColor = value;
                // A new shader is built because only its second colour is user-chosen; Honeydew
                // stays fixed as the first.
                this.arcScaleMarkerComponent1.Shader = new StyleShader() { StyleColor1 = Color.Honeydew, StyleColor2 = _PotGrabHandleColor };
                IsDirty = true;
                gaugeControl1.Invalidate();
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_POT_GRABHANDLE_OFFSET")]
        [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_GAUGE_POT_GRABHANDLE_OFFSET_DESC")]
        [ConsoleBrowsable(true, false)]
        public int PotGrabHandleOffset
        {
            get { return _PotGrabHandleOffset; }
            set
            {
                // Offsets outside -50..0 are ignored with no error, leaving the previous value in
                // place.
                if (value > 0 || value < -50)
                    return;

                _PotGrabHandleOffset = value;
                this.arcScaleMarkerComponent1.ShapeOffset = value;
                IsDirty = true;
                gaugeControl1.Invalidate();
            }
        }
        #endregion

        #region INTERNAL METHODS.
        private void ChangeCursor(IGaugeContainer container, MouseEventArgs e)
        {
            // Hit-testing runs in gauge coordinates through the container, and the cursor defaults
            // to an arrow when nothing is hit.
            BasePrimitiveHitInfo hitInfo = container.CalcHitInfo(e.Location);
            Cursor curTemp = Cursors.Default;
            if (hitInfo.Element != null)
            {
                string elementTypeName = hitInfo.Element.GetType().ToString();
                // Matches on the runtime type name. Indices must be above 0, which holds because
                // the namespace comes first in the name. The marker always shows the hand, while
                // the scale and background show it only during a drag.
                if (elementTypeName.IndexOf("ArcScaleMarkerComponent") > 0)
                {
                    curTemp = Cursors.Hand;
                }
                else if (elementTypeName.IndexOf("ArcScaleComponent") > 0 && _bNeedleGrabMode == true)
                {
                    curTemp = Cursors.Hand;
                }
                else if (elementTypeName.IndexOf("ArcScaleBackgroundLayerComponent") > 0 && _bNeedleGrabMode == true)
                {
                    curTemp = Cursors.Hand;
                }
            }
            // The cursor is assigned only when it differs, to avoid resetting it on every mouse
            // move.
            if ((container as Control).Cursor != curTemp) (container as Control).Cursor = curTemp;
        }

        private void CalculateGaugeValue(IGaugeContainer container, IConvertibleScaleEx scale, MouseEventArgs e)
        {
            BasePrimitiveHitInfo hitInfo = container.CalcHitInfo(e.Location);
            if (hitInfo.Element != null)
            {
                // Composite elements are skipped, so only a hit on a simple element can move the
                // setpoint.
                if (!hitInfo.Element.IsComposite)
                {
                    // Mouse pixels become a model point, then a percent of the arc, then a scale
                    // value. The marker and setpoint needle get that value passed through
                    // RestrictValue with the EU bounds. scale.Value is written to the setpoint
                    // channel through RDB.
                    PointF pt = MathHelper.PointToModelPoint(scale as IElement<IRenderableElement>, new PointF(e.X, e.Y));
                    float percent = scale.PointToPercent(pt);
                    scale.Value = scale.PercentToValue(percent);
                    // * arcScaleMarkerComponent1.Value.
                    this.arcScaleMarkerComponent1.Value = Panels.Common.RestrictValue(scale.Value, _flLowEU, _flHighEU);
                    // * arcScaleNeedleComponent2.
                    this.arcScaleNeedleComponent2.Value = this.arcScaleMarkerComponent1.Value;

                    // Write Back to RDB.
                    RDB.RDBGetHandleWriteDouble(_sSetpointChannelName, scale.Value);
                }
            }
        }

        private void gaugeControl1_MouseDown(object sender, MouseEventArgs e)
        {
            // Grabbing, cursor changes and dragging happen only in potentiometer mode.
            if (_GaugeMode != SimpleGaugePanel.SIMPLE_GUAGE_MODE.Potentiometer)
                return;

            // A grab starts only when the last mouse move left the hand cursor up, which means the
            // pointer was over the marker.
            if (gaugeControl1.Cursor == Cursors.Hand)
                _bNeedleGrabMode = true;
        }

        private void gaugeControl1_MouseMove(object sender, MouseEventArgs e)
        {
            if (_GaugeMode != SimpleGaugePanel.SIMPLE_GUAGE_MODE.Potentiometer)
                return;

            ChangeCursor(gaugeControl1, e);
            // Dragging needs the left button held, the hand cursor and an active grab; each
            // qualifying move writes a new setpoint.
            if (e.Button == MouseButtons.Left && gaugeControl1.Cursor == Cursors.Hand && _bNeedleGrabMode == true)
            {
                CalculateGaugeValue(gaugeControl1, arcScaleComponent1, e);
            }
        }

        private void gaugeControl1_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the control ends the grab, so pressing the button again outside the marker
            // cannot resume the drag.
            _bNeedleGrabMode = false;
        }

        private void gaugeControl1_MouseUp(object sender, MouseEventArgs e)
        {
            _bNeedleGrabMode = false;
        }
        #endregion

        #region DESIGNER
        private IContainer components = null;
        private GaugeControl gaugeControl1;
        private CircularGauge circularGauge1;
        private ArcScaleBackgroundLayerComponent arcScaleBackgroundLayerComponent1;
        private ArcScaleComponent arcScaleComponent1;
        private ArcScaleBackgroundLayerComponent arcScaleBackgroundLayerComponent2;
        private LabelComponent labelComponent1;
        private LabelComponent labelComponent2;
        private ArcScaleMarkerComponent arcScaleMarkerComponent1;
        private ArcScaleNeedleComponent arcScaleNeedleComponent1;
        private ArcScaleNeedleComponent arcScaleNeedleComponent2;
        private ArcScaleSpindleCapComponent arcScaleSpindleCapComponent1;

        /// <summary>
        /// Disposes the designer component container when one exists, then lets the base class
        /// release the control.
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
        /// Builds the gauge tree. The five ranges must be added in this order (low limit, low
        /// warning, nominal, high warning, high limit) because OnUpdateUI indexes them 0 to 4 as a
        /// chained sequence. The preset values, such as the 3500 maximum and the "1750"/"RPM"
        /// labels, are replaced by the first update pass.
        /// </summary>
        private void InitializeComponent()
        {
            ArcScaleRange rangeLowLimit = new ArcScaleRange();
            ArcScaleRange rangeLowWarning = new ArcScaleRange();
            ArcScaleRange rangeNominal = new ArcScaleRange();
            ArcScaleRange rangeHighWarning = new ArcScaleRange();
            ArcScaleRange rangeHighLimit = new ArcScaleRange();
            this.gaugeControl1 = new GaugeControl();
            this.circularGauge1 = new CircularGauge();
            this.arcScaleBackgroundLayerComponent1 = new ArcScaleBackgroundLayerComponent();
            this.arcScaleComponent1 = new ArcScaleComponent();
            this.arcScaleBackgroundLayerComponent2 = new ArcScaleBackgroundLayerComponent();
            this.labelComponent1 = new LabelComponent();
            this.labelComponent2 = new LabelComponent();
            this.arcScaleMarkerComponent1 = new ArcScaleMarkerComponent();
            this.arcScaleNeedleComponent1 = new ArcScaleNeedleComponent();
            this.arcScaleNeedleComponent2 = new ArcScaleNeedleComponent();
            this.arcScaleSpindleCapComponent1 = new ArcScaleSpindleCapComponent();
            ((ISupportInitialize)(this.circularGauge1)).BeginInit();
            ((ISupportInitialize)(this.arcScaleBackgroundLayerComponent1)).BeginInit();
            ((ISupportInitialize)(this.arcScaleComponent1)).BeginInit();
            ((ISupportInitialize)(this.arcScaleBackgroundLayerComponent2)).BeginInit();
            ((ISupportInitialize)(this.labelComponent1)).BeginInit();
            ((ISupportInitialize)(this.labelComponent2)).BeginInit();
            ((ISupportInitialize)(this.arcScaleMarkerComponent1)).BeginInit();
            ((ISupportInitialize)(this.arcScaleNeedleComponent1)).BeginInit();
            ((ISupportInitialize)(this.arcScaleNeedleComponent2)).BeginInit();
            ((ISupportInitialize)(this.arcScaleSpindleCapComponent1)).BeginInit();
            this.SuspendLayout();
            // 
            // gaugeControl1
            // 
            this.gaugeControl1.BackColor = Color.Black;
            this.gaugeControl1.BackgroundImageLayout = ImageLayout.Stretch;
            this.gaugeControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gaugeControl1.Dock = DockStyle.Fill;
            this.gaugeControl1.Gauges.AddRange(new IGauge[] { this.circularGauge1 });
            this.gaugeControl1.LayoutPadding = new Thickness(10);
            this.gaugeControl1.Location = new Point(0, 0);
            this.gaugeControl1.Margin = new Padding(5);
            this.gaugeControl1.Name = "gaugeControl1";
            this.gaugeControl1.Size = new Size(400, 400);
            this.gaugeControl1.TabIndex = 0;
            this.gaugeControl1.MouseDown += new MouseEventHandler(this.gaugeControl1_MouseDown);
            this.gaugeControl1.MouseLeave += new EventHandler(this.gaugeControl1_MouseLeave);
            this.gaugeControl1.MouseMove += new MouseEventHandler(this.gaugeControl1_MouseMove);
            this.gaugeControl1.MouseUp += new MouseEventHandler(this.gaugeControl1_MouseUp);
            // 
            // circularGauge1
            // 
            this.circularGauge1.BackgroundLayers.AddRange(new ArcScaleBackgroundLayerComponent[] { this.arcScaleBackgroundLayerComponent1, this.arcScaleBackgroundLayerComponent2 });
            this.circularGauge1.Bounds = new Rectangle(10, 10, 380, 380);
            this.circularGauge1.Labels.AddRange(new LabelComponent[] { this.labelComponent1, this.labelComponent2 });
            this.circularGauge1.Markers.AddRange(new ArcScaleMarkerComponent[] { this.arcScaleMarkerComponent1 });
            this.circularGauge1.Name = "circularGauge1";
            this.circularGauge1.Needles.AddRange(new ArcScaleNeedleComponent[] { this.arcScaleNeedleComponent1, this.arcScaleNeedleComponent2 });
            this.circularGauge1.Scales.AddRange(new ArcScaleComponent[] { this.arcScaleComponent1 });
            this.circularGauge1.SpindleCaps.AddRange(new ArcScaleSpindleCapComponent[] { this.arcScaleSpindleCapComponent1 });
            // 
            // arcScaleBackgroundLayerComponent1
            // 
            this.arcScaleBackgroundLayerComponent1.ArcScale = this.arcScaleComponent1;
            this.arcScaleBackgroundLayerComponent1.Name = "bgInnerScale";
            this.arcScaleBackgroundLayerComponent1.ScaleCenterPos = new PointF2D(0.5F, 0.497F);
            this.arcScaleBackgroundLayerComponent1.ShapeType = (BackgroundLayerShapeType)34;
            this.arcScaleBackgroundLayerComponent1.ZOrder = 1000;
            // 
            // arcScaleComponent1
            // 
            this.arcScaleComponent1.AppearanceMajorTickmark.BorderBrush = new SolidBrushObject("Color:White");
            this.arcScaleComponent1.AppearanceMajorTickmark.ContentBrush = new SolidBrushObject("Color:White");
            this.arcScaleComponent1.AppearanceMinorTickmark.BorderBrush = new SolidBrushObject("Color:White");
            this.arcScaleComponent1.AppearanceMinorTickmark.ContentBrush = new SolidBrushObject("Color:White");
            this.arcScaleComponent1.AppearanceTickmarkText.Font = new Font("Calibri", 8F, FontStyle.Italic);
            this.arcScaleComponent1.AppearanceTickmarkText.TextBrush = new SolidBrushObject("Color:White");
            this.arcScaleComponent1.Center = new PointF2D(125F, 125F);
            this.arcScaleComponent1.EndAngle = 60F;
            this.arcScaleComponent1.MajorTickmark.FormatString = "{0:F0}";
            this.arcScaleComponent1.MajorTickmark.ShapeOffset = -13F;
            this.arcScaleComponent1.MajorTickmark.ShapeScale = new FactorF2D(1.5F, 1F);
            this.arcScaleComponent1.MajorTickmark.ShapeType = (TickmarkShapeType)67;
            this.arcScaleComponent1.MajorTickmark.TextOrientation = (LabelOrientation)3;
            this.arcScaleComponent1.MaxValue = 3500F;
            this.arcScaleComponent1.MinorTickCount = 4;
            this.arcScaleComponent1.MinorTickmark.ShapeType = (TickmarkShapeType)82;
            this.arcScaleComponent1.Name = "scale1";
            this.arcScaleComponent1.RadiusX = 115F;
            this.arcScaleComponent1.RadiusY = 115F;
            rangeLowLimit.AppearanceRange.ContentBrush = new SolidBrushObject("Color:Red");
            rangeLowLimit.EndThickness = 5F;
            rangeLowLimit.EndValue = 0F;
            rangeLowLimit.Name = "LowLimit";
            rangeLowLimit.ShapeOffset = 12F;
            rangeLowLimit.StartThickness = 5F;
            rangeLowWarning.AppearanceRange.ContentBrush = new SolidBrushObject("Color:Yellow");
            rangeLowWarning.EndThickness = 5F;
            rangeLowWarning.EndValue = 0F;
            rangeLowWarning.Name = "LowWarning";
            rangeLowWarning.ShapeOffset = 12F;
            rangeLowWarning.StartThickness = 5F;
            rangeNominal.AppearanceRange.ContentBrush = new SolidBrushObject("Color:Green");
            rangeNominal.EndThickness = 5F;
            rangeNominal.EndValue = 2100F;
            rangeNominal.Name = "Nominal";
            rangeNominal.ShapeOffset = 12F;
            rangeNominal.StartThickness = 5F;
            rangeHighWarning.AppearanceRange.ContentBrush = new SolidBrushObject("Color:Yellow");
            rangeHighWarning.EndThickness = 5F;
            rangeHighWarning.EndValue = 3150F;
            rangeHighWarning.Name = "HighWarning";
            rangeHighWarning.ShapeOffset = 12F;
            rangeHighWarning.StartThickness = 5F;
            rangeHighWarning.StartValue = 2100F;
            rangeHighLimit.AppearanceRange.ContentBrush = new SolidBrushObject("Color:Red");
            rangeHighLimit.EndThickness = 5F;
            rangeHighLimit.EndValue = 3500F;
            rangeHighLimit.Name = "HighLimit";
            rangeHighLimit.ShapeOffset = 12F;
            rangeHighLimit.StartThickness = 5F;
            rangeHighLimit.StartValue = 3000F;
            this.arcScaleComponent1.Ranges.AddRange(new IRange[] { rangeLowLimit, rangeLowWarning, rangeNominal, rangeHighWarning, rangeHighLimit });
            this.arcScaleComponent1.StartAngle = -240F;
            this.arcScaleComponent1.Value = 50F;
            // 
            // arcScaleBackgroundLayerComponent2
            // 
            this.arcScaleBackgroundLayerComponent2.ArcScale = this.arcScaleComponent1;
            this.arcScaleBackgroundLayerComponent2.Name = "bgNeedleInner";
            this.arcScaleBackgroundLayerComponent2.ShapeType = (BackgroundLayerShapeType)54;
            this.arcScaleBackgroundLayerComponent2.Size = new SizeF(150F, 150F);
            this.arcScaleBackgroundLayerComponent2.ZOrder = 1000;
            // 
            // labelComponent1
            // 
            this.labelComponent1.AppearanceText.Font = new Font("Microsoft New Tai Lue", 32F, FontStyle.Bold);
            this.labelComponent1.AppearanceText.TextBrush = new EllipticalGradientBrushObject("Geometry[Center:0, 0;RadiusX:5;RadiusY:5] Colors[Start:Silver;End:White]");
            this.labelComponent1.Name = "labelValue";
            this.labelComponent1.Size = new SizeF(175F, 50F);
            this.labelComponent1.Text = "1750";
            this.labelComponent1.ZOrder = -1001;
            // 
            // labelComponent2
            // 
            this.labelComponent2.AppearanceText.Font = new Font("Tahoma", 20F);
            this.labelComponent2.AppearanceText.TextBrush = new SolidBrushObject("Color:White");
            this.labelComponent2.Name = "labelUnits";
            this.labelComponent2.Position = new PointF2D(125F, 225F);
            this.labelComponent2.Size = new SizeF(100F, 25F);
            this.labelComponent2.Text = "RPM";
            this.labelComponent2.ZOrder = -1001;
            // 
            // arcScaleMarkerComponent1
            // 
            this.arcScaleMarkerComponent1.ArcScale = this.arcScaleComponent1;
            this.arcScaleMarkerComponent1.Name = "markerPot";
            this.arcScaleMarkerComponent1.ShapeOffset = -12F;
            this.arcScaleMarkerComponent1.ShapeType = (MarkerPointerShapeType)3;
            this.arcScaleMarkerComponent1.ZOrder = -100;
            // 
            // arcScaleNeedleComponent1
            // 
            this.arcScaleNeedleComponent1.ArcScale = this.arcScaleComponent1;
            this.arcScaleNeedleComponent1.Name = "needle1";
            this.arcScaleNeedleComponent1.ShapeType = (NeedleShapeType)18;
            this.arcScaleNeedleComponent1.StartOffset = 50F;
            this.arcScaleNeedleComponent1.ZOrder = -50;
            // 
            // arcScaleNeedleComponent2
            // 
            this.arcScaleNeedleComponent2.ArcScale = this.arcScaleComponent1;
            this.arcScaleNeedleComponent2.Name = "needle2";
            this.arcScaleNeedleComponent2.ShapeType = (NeedleShapeType)19;
            this.arcScaleNeedleComponent2.StartOffset = -4.4F;
            this.arcScaleNeedleComponent2.ZOrder = -50;
            // 
            // arcScaleSpindleCapComponent1
            // 
            this.arcScaleSpindleCapComponent1.ArcScale = this.arcScaleComponent1;
            this.arcScaleSpindleCapComponent1.Name = "capNeedle";
            this.arcScaleSpindleCapComponent1.ShapeType = (SpindleCapShapeType)10;
            this.arcScaleSpindleCapComponent1.Size = new SizeF(125F, 125F);
            this.arcScaleSpindleCapComponent1.ZOrder = -100;
            // 
            // SimpleGaugePanel
            // 
            this.Appearance.BackColor = Color.Transparent;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new SizeF(10F, 23F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gaugeControl1);
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Margin = new Padding(5);
            this.Name = "SimpleGaugePanel";
            this.Size = new Size(400, 400);
            ((ISupportInitialize)(this.circularGauge1)).EndInit();
            ((ISupportInitialize)(this.arcScaleBackgroundLayerComponent1)).EndInit();
            ((ISupportInitialize)(this.arcScaleComponent1)).EndInit();
            ((ISupportInitialize)(this.arcScaleBackgroundLayerComponent2)).EndInit();
            ((ISupportInitialize)(this.labelComponent1)).EndInit();
            ((ISupportInitialize)(this.labelComponent2)).EndInit();
            ((ISupportInitialize)(this.arcScaleMarkerComponent1)).EndInit();
            ((ISupportInitialize)(this.arcScaleNeedleComponent1)).EndInit();
            ((ISupportInitialize)(this.arcScaleNeedleComponent2)).EndInit();
            ((ISupportInitialize)(this.arcScaleSpindleCapComponent1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
    #endregion
}
