/*
 * Shows one numeric channel as a circular gauge, with a needle, limit and data-quality arcs,
 * watermark markers, an optional setpoint needle, and a three-row grid below for auxiliary
 * channels or limit values. Setting a channel-name property resolves the name through
 * BcTS.GetBcTSChannelName with the circuit index and builds a RealtimeValue under _LockChannels.
 * OnUpdateData drives OnTick, which polls those values and compares what the gauge should show
 * with what it shows. It collects the differences as CHANGE_TYPE flags, applies only the flagged
 * updates, then clears the pending mask. ReadWrite saves and loads the settings as XML elements
 * and clears the dirty flag that most setters raise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;

using Console.Shared;

using DevExpress.XtraEditors;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Core.Styles;
using DevExpress.XtraGauges.Win;
using DevExpress.XtraGauges.Win.Gauges.Circular;

using Label = DevExpress.XtraGauges.Core.Model.Label;

namespace Console.Panels.Components
{
    /// <summary>
    /// Gauge control for UI usage
    /// </summary>
    
    // control serialization
    public class Gauge : UserControl, IXmlNodeSerialize, IAutomationSupport
    {
        private string _ID = "";
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Console.Shared.Resources), "APID")]
        [DescriptionLocalized(typeof(Console.Shared.Resources), "APID_DESC")]
        public string APID { 
            get { return _ID; } 
            // Remove runs while _ID still holds the old value and Add runs after the new value is
            // stored, so the AutomatedProperties registration follows the APID change.
            set 
            { 
                // remove previous APID   
                AutomatedProperties.Remove(this); 
                _ID = value;
                // register new APID
                AutomatedProperties.Add(this);
                _Dirty = true;
            } 
        }
 
     	/// <summary>
     	/// Assigned from the constructor argument and otherwise only passed through; nothing else
     	/// in this control reads it.
     	/// </summary>
     	public IAutomationSupport AutomationParent { set; get; }

        /// <summary>
        /// A channel name that is a standard database channel name
        /// prefixed by any string that identifies the channel as being BcTS
        /// </summary>
        [Editor(typeof(Console.Shared.NumericChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_CURRENT_CHAN")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_CURRENT_CHAN_DESC")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled()]
        public string CurrentValue 
        {
            get { return _CurrentValue; }
            // Storing the name rebuilds the RealtimeValue at once. A name that does not resolve
            // leaves _rvCurrent null, and the name labels then show the raw string.
            set 
            {
                _CurrentValue = value;
                UpdateCurrentValue();
                _Dirty = true;
            }
        }
        private string _CurrentValue = "";
        /// <summary>
        /// Holds _LockChannels while replacing _rvCurrent so OnTick never reads a half-swapped
        /// channel. A null result clears the units and value labels and puts the raw name in the
        /// name label. A real channel instead re-runs the ScalePrecision setter so the tick format
        /// matches the new channel, and sets every CHANGE_TYPE bit so the next tick redraws
        /// everything.
        /// </summary>
        private void UpdateCurrentValue()
        {
            lock (_LockChannels)
            {
                string ChannelName = BcTS.GetBcTSChannelName(_CurrentValue, _CircuitIndex);
                _rvCurrent = CreateRealtimeValue(ChannelName);

                if (_rvCurrent == null)
                {
                    // Each Count check guards one label index, so a gauge with fewer labels clears
                    // only those it has rather than throwing.
                    Action action = delegate ()
                    {
                        // clear label values
                        if (circularGauge1.Labels.Count >= 1)
                        {
                            circularGauge1.Labels[0].BeginUpdate();
                            ((Label)(circularGauge1.Labels[0])).Text = _CurrentValue;
                            circularGauge1.Labels[0].EndUpdate();
                        }
                        if (circularGauge1.Labels.Count >= 2)
                        {
                            circularGauge1.Labels[1].BeginUpdate();
                            ((Label)(circularGauge1.Labels[1])).Text = "";
                            circularGauge1.Labels[1].EndUpdate();
                        }
                        if (circularGauge1.Labels.Count >= 3)
                        {
                            circularGauge1.Labels[2].BeginUpdate();
                            ((Label)(circularGauge1.Labels[2])).Text = "";
                            circularGauge1.Labels[2].EndUpdate();
                        }
                    };
                    // Off the owning thread, BeginInvoke queues the label changes on the UI thread
                    // without waiting for them, so the lock is released without waiting for the UI
                    // thread. On the UI thread they run at once.
                    if (InvokeRequired)
                    {
                        BeginInvoke(action);
                    }
                    else
                    { 
                        action();
                    }
                }
                else
                {
                    // allow setter to update guage internal value
                    ScalePrecision = ScalePrecision;
                    // change defaults to cause an update
                    _changesPending |= ~CHANGE_TYPE.CH_NONE;
                }
            }

            // In design mode the gauge redraws immediately instead of waiting for a later
            // OnUpdateData call.
            if (AppInfo.DesignMode) OnUpdateData();
        }

        /// <summary>
        /// A channel name that is a standard database channel name
        /// prefixed by any string that identifies the channel as being BcTS
        /// </summary>
        [Editor(typeof(Console.Shared.NumericChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_TARGET_CHAN")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_TARGET_CHAN_DESC")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled()]
        public string TargetValue
        {
            get { return _TargetValue; }
            set
            {
                _TargetValue = value;
                UpdateTargetValue();
                _Dirty = true;
            }
        }
        private string _TargetValue = "";

        /// <summary>
        /// Channel objects read by OnTick under _LockChannels. Any of them is null when its name is
        /// empty or does not resolve.
        /// </summary>
        private RealtimeValue _rvCurrent;
        private RealtimeValue _rvTarget;
        /// <summary>
        /// Only its display value is read: a magnitude above 0.5 counts as active. It is built with
        /// RealtimeValue.Create directly, so the label, unit and precision settings are not copied
        /// onto it, and the UnitSystem, Precision and LabelField setters skip it.
        /// </summary>
        private RealtimeValue _rvActiveValue;
        /// <summary>
        /// OnTick recovers the active state by comparing labelComponent4's brush reference with
        /// _brushInactive. The brush is therefore assigned only from these two instances and never
        /// replaced with an equal-looking new object.
        /// </summary>
        private SolidBrushObject _brushActive = new SolidBrushObject(Color.LimeGreen);
        private SolidBrushObject _brushInactive = new SolidBrushObject(Color.Transparent);
        /// <summary>
        /// Null until OnTick first adds the setpoint needle. It is then removed from the gauge
        /// again when the setpoint is no longer needed.
        /// </summary>
        private ArcScaleMarkerComponent _markerTarget;

        /// <summary>
        /// Replaces only the channel object. Whether the setpoint needle, marker and range bar
        /// exist is decided on the next OnTick from whether _rvTarget is null.
        /// </summary>
        private void UpdateTargetValue()
        {
            lock (_LockChannels)
            {
                string ChannelName = BcTS.GetBcTSChannelName(_TargetValue, _CircuitIndex);
                _rvTarget = CreateRealtimeValue(ChannelName);
            }

            if (AppInfo.DesignMode) OnUpdateData();
        }

        /// <summary>
        /// Update an aux value from its name.
        /// </summary>
        /// <param name="Index">Array index( from 0 to length of _AuxValues[]).</param>
        private void UpdateAuxValue(int Index)
        {
            // Index must lie within 0 to 2, the length of both aux arrays; any other value throws
            // IndexOutOfRangeException when the arrays are indexed.
            lock (_LockChannels)
            {
                string ChannelName = BcTS.GetBcTSChannelName(_AuxValues[Index], _CircuitIndex);
                _arvAux[Index] = CreateRealtimeValue(ChannelName);
            }

            if (AppInfo.DesignMode) OnUpdateData();
        }

        /// <summary>
        /// Parallel arrays in which slot i holds the name and the resolved channel shown in grid
        /// row i in CHANNELS mode.
        /// </summary>
        private string[] _AuxValues = { "", "", "" };
        private RealtimeValue[] _arvAux = new RealtimeValue[3];

        [Editor(typeof(Console.Shared.ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_AUX1_CHAN")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_AUX1_CHAN_DESC")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled()]
        public string AuxValue1
        {
            // AuxValue1, AuxValue2 and AuxValue3 map to slots 0, 1 and 2 of the aux arrays and
            // therefore to grid rows 0, 1 and 2.
            get { return _AuxValues[0]; }
            set 
            {
                _AuxValues[0] = value;
                UpdateAuxValue(0);
                _Dirty = true;
            }
        }
        [Editor(typeof(Console.Shared.ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_AUX2_CHAN")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_AUX2_CHAN_DESC")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled()]
        public string AuxValue2
        {
            get { return _AuxValues[1]; }
            set 
            {
                _AuxValues[1] = value;
                UpdateAuxValue(1);
                _Dirty = true;
            }
        }
        [Editor(typeof(Console.Shared.ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_AUX3_CHAN")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_AUX3_CHAN_DESC")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled()]
        public string AuxValue3
        {
            get { return _AuxValues[2]; }
            set 
            {
                _AuxValues[2] = value;
                UpdateAuxValue(2);
                _Dirty = true;
            }
        }

        /// <summary>
        /// A channel name that is a standard database channel name
        /// prefixed by any string that identifies the channel as being BcTS
        /// </summary>

        [Editor(typeof(Console.Shared.NumericChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_ACTIVE_CHAN")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_ACTIVE_CHAN_DESC")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled()]
        public string ActiveValue
        {
            get { return _ActiveValue; }
            set
            {
                _ActiveValue = value;
                UpdateActiveValue();
                _Dirty = true;
            }
        }
        private string _ActiveValue = "";

        /// <summary>
        /// The active channel only gates the setpoint display and colours labelComponent4, so it is
        /// resolved with the same circuit index as the other channels.
        /// </summary>
        private void UpdateActiveValue()
        {
            lock (_LockChannels)
            {
                string ChannelName = BcTS.GetBcTSChannelName(_ActiveValue, _CircuitIndex);
                _rvActiveValue = RealtimeValue.Create(ChannelName, -1);
            }

            if (AppInfo.DesignMode) OnUpdateData();
        }

        /// <summary>
        /// Plain storage: nothing in this control reads it, and ReadWrite does not save it.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Font for values in aux data grid
        /// </summary>
        public Font AuxFont
        {
            get { return tableLayoutAux.Font; }
            // Every cell gets the font first. Reassigning AuxHeight then rewrites the grid row
            // height, which happens only while ShowGrid is true.
            set 
            {
                // change the font for all cells, then update height
                foreach (Control ctl in tableLayoutAux.Controls)
                    ctl.Font = value;
                AuxHeight = _AuxHeight; // set the height
            }
        }
        /// <summary>
        /// Text color for values in aux data grid
        /// </summary>
        public Color AuxTextColor
        {
            get { return tableLayoutAux.ForeColor; }
            set 
            {
                tableLayoutAux.ForeColor = value;
                // Walks every cell and casts it to LabelControl, so each grid position must hold
                // one. In LIMITS mode, columns 0 and 2 of rows 1 and 2 keep the red and yellow set
                // by SetGridMode. For example, row 1, column 0 (labelNameAux2) stays red while row
                // 1, column 1 changes.
                for (int Row = 0; Row < tableLayoutAux.RowCount; Row++)
                {
                    for (int Col = 0; Col < tableLayoutAux.ColumnCount; Col++)
                    {
                        DevExpress.XtraEditors.LabelControl ctl = (DevExpress.XtraEditors.LabelControl)tableLayoutAux.GetControlFromPosition(Col, Row);
                        if (_GridMode == GRID_MODE.LIMITS && Row >= 1 && Col != 1) continue;

                        ctl.Appearance.ForeColor = value;
                    }
                }
            }
        }
        /// <summary>
        /// Value backcolor for values in aux data grid
        /// </summary>
        private Color _AuxBackColor = Color.Transparent;
        /// <summary>
        /// Colours the whole table panel rather than individual cells; the value is kept in its own
        /// field because the getter does not read it back from the panel.
        /// </summary>
        public Color AuxBackColor
        {
            get { return _AuxBackColor; }
            set 
            {
                _AuxBackColor = value;
                tableLayoutAux.BackColor = _AuxBackColor;
            }
        }
        /// <summary>
        /// Starts at 0 even though InitializeComponent gives the grid row 80 pixels. Setting
        /// ShowGrid to true before AuxHeight is set therefore shrinks the grid row to 0.
        /// </summary>
        int _AuxHeight = 0;
        /// <summary>
        /// Height of data grid
        /// </summary>
        public int AuxHeight
        {
            get { return _AuxHeight; }
            set 
            {
                // The value is stored even while the grid is hidden, and the ShowGrid setter
                // applies it later when the grid is shown again.
                _AuxHeight = value;
                if (ShowGrid)
                    tableLayoutMain.RowStyles[1].Height = _AuxHeight;
            }
        }
        /// <summary>
        /// How are lines drawn in the data grid
        /// </summary>
        public TableLayoutPanelCellBorderStyle AuxGridLines
        {
            get { return tableLayoutAux.CellBorderStyle; }
            set { tableLayoutAux.CellBorderStyle = value; }
        }
        /// <summary>
        /// The initial value is not pushed to the layer at construction, so
        /// arcScaleBackgroundLayerComponent1 keeps the shape from InitializeComponent until this
        /// property is assigned.
        /// </summary>
        private BackgroundLayerShapeType _ShapeType = (BackgroundLayerShapeType)46;
        public BackgroundLayerShapeType ShapeType
        {
            get { return _ShapeType; }
            set
            {
                // The outer shape goes to arcScaleBackgroundLayerComponent1; ShapeTypeInner drives
                // arcScaleBackgroundLayerComponent2.
                _ShapeType = value;
                ((ArcScaleBackgroundLayer)arcScaleBackgroundLayerComponent1).ShapeType = _ShapeType;
            }
        }
        private BackgroundLayerShapeType _ShapeTypeInner = (BackgroundLayerShapeType)46;
        public BackgroundLayerShapeType ShapeTypeInner
        {
            get { return _ShapeTypeInner; }
            set
            {
                _ShapeTypeInner = value;
                ((ArcScaleBackgroundLayer)arcScaleBackgroundLayerComponent2).ShapeType = _ShapeTypeInner;
            }
        }
        /// <summary>
        /// Checked on every draw of the inner layer through the CustomDrawElement handler, so
        /// changing it takes effect on the next repaint.
        /// </summary>
        public bool ShowShapeInner { get; set; } = false;
        /// <summary>
        /// Marking the draw event handled while ShowShapeInner is false stops the inner background
        /// layer from being drawn, and its ShapeType setting is then never visible.
        /// </summary>
        private void arcScaleBackgroundLayerComponent2_CustomDrawElement(object sender, DevExpress.XtraGauges.Core.Primitive.CustomDrawElementEventArgs e)
        {
            if (!ShowShapeInner) e.Handled = true;
        }
        private Color _ScaleColor = Color.MediumTurquoise;
        public Color ScaleColor
        {
            get { return _ScaleColor; }
            set 
            { 
                _ScaleColor = value;
                // One brush is shared by the scale arc, the tick text and the major tick borders
                // of Scales[0]. The data-quality scale keeps its own colours.
                BrushObject brush = new SolidBrushObject(_ScaleColor);
                circularGauge1.Scales[0].AppearanceScale.Brush = brush;
                circularGauge1.Scales[0].AppearanceTickmarkText.TextBrush = brush;
                (circularGauge1.Scales[0].MajorTickmark).Shape.Appearance.BorderBrush = brush;
            }
        }
        /// <summary>
        /// _Label keeps the raw text that is saved; _DisplayLabel keeps the translated text that
        /// OnTick shows after channel placeholders are replaced.
        /// </summary>
        private string _Label = "";
        private string _DisplayLabel = "";
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LABEL")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_LABEL")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled()]
        public string Label
        {
            get { return _Label; }
            set
            {
                _Label = value;
                // A null or empty label clears _DisplayLabel, and OnTick then falls back to the
                // channel's own label.
                if (!String.IsNullOrEmpty(value))
                    _DisplayLabel = Translate.TranslateString(_Label);
                else
                    _DisplayLabel = "";
                _Dirty = true;
                if (AppInfo.DesignMode) OnUpdateData();
            }
        }
        private Color _LabelColor = Color.White;
        public Color LabelColor
        {
            get { return _LabelColor; }
            set 
            { 
                _LabelColor = value;
                BrushObject brush = new SolidBrushObject(_LabelColor);
                // Covers every gauge label, including labelComponent4, the active indicator, whose
                // text is empty.
                foreach (DevExpress.XtraGauges.Win.Base.LabelComponent lc in circularGauge1.Labels)
                {
                    Label lbl = (Label)lc;
                    lbl.AppearanceText.TextBrush = brush;
                }
            }
        }
        private Font _LabelFont = Shared.Defaults.DefaultFont;
        public Font LabelFont
        {
            get { return _LabelFont; }
            set 
            { 
                _LabelFont = value;
                // Applied to every gauge label, and the cast to Label assumes each one is of that
                // type.
                foreach (DevExpress.XtraGauges.Win.Base.LabelComponent lc in circularGauge1.Labels)
                {
                    Label lbl = (Label)lc;
                    lbl.AppearanceText.Font = _LabelFont;
                }
            }
        }
        private Font _ScaleFont = Shared.Defaults.DefaultFont;
        public Font ScaleFont
        {
            get { return _ScaleFont; }
            set 
            { 
                // Sets only the first scale's tick text; the data-quality scale keeps the Tahoma
                // 11 font given in InitializeComponent.
                _ScaleFont = value;
                // scale numbers
                circularGauge1.Scales[0].AppearanceTickmarkText.Font = _ScaleFont;
            }
        }
        private Shared.RealtimeValue.UNIT_SYSTEM_TYPE _UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.DEFAULT;
        public Shared.RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem
        {
            get { return _UnitSystem; }
            set 
            { 
                // The stored value also reaches channels created later, because
                // CreateRealtimeValue copies it onto each new object.
                _UnitSystem = value;
                if (_rvCurrent != null) _rvCurrent.UnitSystem = value;
                if (_rvTarget != null) _rvTarget.UnitSystem = value;
                foreach (RealtimeValue rv in _arvAux)
                    if (rv != null) rv.UnitSystem = value;
            }
        }
        private Shared.RealtimeValue.PRECISION_TYPE _Precision = RealtimeValue.PRECISION_TYPE.DEFAULT;
        public Shared.RealtimeValue.PRECISION_TYPE Precision
        {
            get { return _Precision; }
            set 
            {
                // Pushed to the current, target and aux channels now, and copied onto later ones
                // through CreateRealtimeValue. The scale tick format uses ScalePrecision instead.
                _Precision = value;
                if (_rvCurrent != null) _rvCurrent.Precision = value;
                if (_rvTarget != null) _rvTarget.Precision = value;
                foreach (RealtimeValue rv in _arvAux)
                    if (rv != null) rv.Precision = value;
            }
        }
        private Shared.RealtimeValue.LABEL_FIELD_TYPE _LabelField = RealtimeValue.LABEL_FIELD_TYPE.DEFAULT;
        public Shared.RealtimeValue.LABEL_FIELD_TYPE LabelField
        {
            get { return _LabelField; }
            set 
            {
                // Same propagation as UnitSystem; it changes which label text the channels report,
                // and OnTick then shows it in the name label and the grid.
                _LabelField = value;
                if (_rvCurrent != null) _rvCurrent.LabelField = value;
                if (_rvTarget != null) _rvTarget.LabelField = value;
                foreach (RealtimeValue rv in _arvAux)
                    if (rv != null) rv.LabelField = value;
            }
        }
        private Shared.RealtimeValue.PRECISION_TYPE _ScalePrecision = RealtimeValue.PRECISION_TYPE.DEFAULT;

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_PRECISION")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_PRECISION_DESC")]
        [AutomationEnabled()]
        public Shared.RealtimeValue.PRECISION_TYPE ScalePrecision
        {
            get { return _ScalePrecision; }
            set
            {
                _ScalePrecision = value;
                // GetNumericFormat picks the format from the current channel and the chosen
                // precision, and the result is wrapped as a composite format. For example, a
                // result of F1 becomes {0:F1}, so a tick at 12.345 reads 12.3. Setting this
                // property does not mark the control dirty.
                string format = RealtimeValue.GetNumericFormat(_rvCurrent, _ScalePrecision);
                ((ArcScale)circularGauge1.Scales[0]).MajorTickmark.FormatString = "{0:" + format + "}";
            }
        }
        /// <summary>
        /// AUTO takes the range from the channel's SCALE_MIN and SCALE_MAX fields on each tick; any
        /// other value uses ScaleMin and ScaleMax.
        /// </summary>
        private SCALING_TYPE _Scaling = SCALING_TYPE.AUTO;

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALING")]
        public SCALING_TYPE Scaling
        {
            get { return _Scaling; }
            set 
            {
                _Scaling = value;
                _Dirty = true;
                if (AppInfo.DesignMode) OnUpdateData();
            }
        }
        private float _ScaleMin = 0.0f;

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_MIN")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_MIN_DESC")]
        [AutomationEnabled()]
        public float ScaleMin 
        { 
            get { return _ScaleMin; } 
            set 
            {
                // Outside loading, a minimum above the current maximum is ignored without an
                // error. With max 100, setting 150 leaves min unchanged. During ReadWrite the
                // check is off, because both fields start at 0 and reading a stored min of 10
                // before max would otherwise be rejected.
                if (!_Loading && value > _ScaleMax) return;
                _ScaleMin = value;
                _Dirty = true;
                if (AppInfo.DesignMode) OnUpdateData(); 
            } 
        }
        private float _ScaleMax = 0.0f;

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_MAX")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_MAX_DESC")]
        [AutomationEnabled()]
        public float ScaleMax 
        { 
            get { return _ScaleMax; }
            set 
            {
                // Mirrors the ScaleMin check: outside loading, a maximum below the minimum is
                // dropped. An equal value is accepted, which gives a zero-width scale.
                if (!_Loading && value < _ScaleMin) return;
                _ScaleMax = value;
                _Dirty = true; 
                if (AppInfo.DesignMode) OnUpdateData(); 
            }
        }
        // default -240, as set for arcScaleComponent1.StartAngle
        private float _ScaleAngleStart = -240.0f;

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_ANGLE_START")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_ANGLE_START_DESC")]
        public float ScaleAngleStart 
        { 
            get { return _ScaleAngleStart; }
            set 
            {
                // Both arc scales get the same angle, so the data-quality arc stays aligned with
                // the main scale. The same holds for EndAngle below.
                arcScaleComponent1.StartAngle = arcScaleComponent2.StartAngle = value;
                _ScaleAngleStart = value;
                _Dirty = true;
                if (AppInfo.DesignMode) OnUpdateData(); 
            }
        }
        // default 60, as set for arcScaleComponent1.EndAngle
        private float _ScaleAngleEnd = 60.0f;

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_ANGLE_END")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_ANGLE_END_DESC")]
        public float ScaleAngleEnd 
        { 
            get { return _ScaleAngleEnd; }
            set
            {
                arcScaleComponent1.EndAngle = arcScaleComponent2.EndAngle = value;
                _ScaleAngleEnd = value;
                _Dirty = true;
                if (AppInfo.DesignMode) OnUpdateData(); 
            }
        }

        /// <summary>
        /// No backing field: the count lives in the first scale. The setter passes it through
        /// SysLimits.Enforce with bounds 0 and 100 before storing it.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_MAJOR_TICK_COUNT")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_MAJOR_TICK_COUNT_DESC")]
        [AutomationEnabled()]
        public int MajorTickCount { get { return ((ArcScale)circularGauge1.Scales[0]).MajorTickCount; } set { ((ArcScale)circularGauge1.Scales[0]).MajorTickCount = SysLimits.Enforce(value, 0, 100); _Dirty = true; } }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_MINOR_TICK_COUNT")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_MINOR_TICK_COUNT_DESC")]
        [AutomationEnabled()]
        public int MinorTickCount { get { return ((ArcScale)circularGauge1.Scales[0]).MinorTickCount; } set { ((ArcScale)circularGauge1.Scales[0]).MinorTickCount = SysLimits.Enforce(value, 0, 100); _Dirty = true; } }

        /// <summary>
        /// Read only by OnTick, which shows or hides both watermark markers on its next pass. The
        /// setter neither marks the control dirty nor redraws.
        /// </summary>
        private bool _ShowWaterMarks = true;
        public bool ShowWaterMarks
        {
            get { return _ShowWaterMarks; }
            set { _ShowWaterMarks = value; }
        }

        private bool _Selected = false;
        public bool Selected
        {
            get { return _Selected; }
            set 
            {
                _Selected = value;
                
                // The one-pixel padding keeps the selection outline that OnPaint draws in the
                // client rectangle clear of the child table.
                Padding = (_Selected) ? new Padding(1) : new Padding(0);
                Invalidate();
            }
        }
        private bool _ShowGrid = true;
        public bool ShowGrid
        {
            get { return _ShowGrid; }
            set 
            { 
                _ShowGrid = value; 
                // The grid row height is toggled between 0 and _AuxHeight; the grid controls
                // themselves stay in place.
                tableLayoutMain.RowStyles[1].Height = (_ShowGrid) ? _AuxHeight : 0;
            }
        }
        /// <summary>
        /// Starts at ARGB(1,0,0,0) so the first comparison in OnTick differs from ErrorColor, whose
        /// default is Color.Empty, and the setpoint range bar colour is applied at least once.
        /// </summary>
        private Color _ErrorColorApplied = Color.FromArgb(1, 0, 0, 0);
        public Color ErrorColor { get; set; }
        /// <summary>
        /// Get displayed value.
        /// </summary>
        [AutomationEnabled()]
        public string DisplayedValue
        {
            // Reads label index 2, the value label OnTick fills from _rvCurrent.Value, so it
            // returns the formatted text as last drawn, not a fresh reading.
            get { return ((Label)circularGauge1.Labels[2]).Text; }
        }

        /// <summary>
        /// CHANNELS shows the three aux channels as name, value and units. LIMITS reuses the same
        /// nine cells to show the current channel's low and high limit and warning values.
        /// </summary>
        public enum GRID_MODE
        {
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_GRID_MODE_CHANNELS")]
            CHANNELS = 0,

            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_GRID_MODE_LIMITS")]
            LIMITS = 1
        };

        private GRID_MODE _GridMode = GRID_MODE.CHANNELS;

        public GRID_MODE GridMode
        {
            get { return _GridMode; }
            set { SetGridMode(value); }
        }

        /// <summary>
        /// Applies the column widths saved by the constructor. LIMITS writes the low and high
        /// headings in row 0 and colours rows 1 and 2 red and yellow; CHANNELS restores the plain
        /// text colour. The row 0 headings stay until the next CHANNELS tick overwrites the grid
        /// text.
        /// </summary>
        private void SetGridMode(GRID_MODE gridmode)
        {
            _GridMode = gridmode;
            tableLayoutAux.SuspendLayout();
            switch (gridmode)
            {
                case GRID_MODE.CHANNELS:
                    // With the saved widths of 50, 30 and 20, CHANNELS restores those percentages
                    // while LIMITS uses 50, 0 and 50, which hides the value column.
                    for (int n = 0; n < tableLayoutAux.ColumnStyles.Count; n++)
                        tableLayoutAux.ColumnStyles[n].Width = _gridColWidthChannels[n];
                    labelNameAux2.ForeColor =
                    labelUnitsAux2.ForeColor =
                    labelValueAux2.ForeColor =
                    labelNameAux3.ForeColor =
                    labelValueAux3.ForeColor =
                    labelUnitsAux3.ForeColor =
                    AuxTextColor;
                    break;

                case GRID_MODE.LIMITS:
                    for (int n = 0; n < tableLayoutAux.ColumnStyles.Count; n++)
                        tableLayoutAux.ColumnStyles[n].Width = _gridColWidthLimits[n];

                    labelNameAux1.Text = PanelsResources.LIMIT_LABEL_LOW;
                    labelUnitsAux1.Text = PanelsResources.LIMIT_LABEL_HIGH;

                    labelUnitsAux2.ForeColor = labelNameAux2.ForeColor = Common.LimitColorRed;
                    labelUnitsAux3.ForeColor = labelNameAux3.ForeColor = Common.LimitColorYellow;
                    break;
            }
            // In LIMITS mode column 2 holds numbers, so it is right-aligned; in CHANNELS mode it
            // holds unit names and stays left-aligned.
            labelUnitsAux1.Appearance.TextOptions.HAlignment =
            labelUnitsAux2.Appearance.TextOptions.HAlignment =
            labelUnitsAux3.Appearance.TextOptions.HAlignment =
                gridmode == GRID_MODE.CHANNELS ? DevExpress.Utils.HorzAlignment.Near : DevExpress.Utils.HorzAlignment.Far;
            tableLayoutAux.ResumeLayout(true);
            // In design mode the grid text is rebuilt immediately, through OnTick under the
            // channel lock.
            if (AppInfo.DesignMode) OnTick();
            IsDirty = true;
        }

        /// <summary>
        /// Filled once in the constructor from the column styles set in InitializeComponent. Both
        /// lists need at least three entries for SetGridMode and the constructor's edits.
        /// </summary>
        private List<float> _gridColWidthChannels = new List<float>();
        private List<float> _gridColWidthLimits = new List<float>();

        /// <summary>
        /// Guards the channel object references. OnTick holds it for its whole pass, so property
        /// setters that rebuild a channel wait until a tick finishes.
        /// </summary>
        private object _LockChannels = new object();
        /// <summary>
        /// One bit per part of the gauge, so each tick can combine what must be redrawn and skip
        /// what has not changed.
        /// </summary>
        [Flags]
        private enum CHANGE_TYPE
        {
            CH_NONE                     = 0x0,
            CH_VALUE                    = 0x1,
            CH_LABEL_VALUE              = 0x2,
            CH_LABEL_NAME               = 0x4,
            CH_SCALE                    = 0x8,
            CH_LIMIT_VALUES             = 0x10,
            CH_DATA_QUALITY             = 0x20,
            CH_LIMIT_STATUS             = 0x40,
            CH_WATERMARKS               = 0x80,
            CH_SETPOINT_SCALE           = 0x100,
            CH_SETPOINT_VALUE           = 0x200,
            CH_ACTIVE_STATUS            = 0x400,
            CH_UNITS                    = 0x800
        };
        /// <summary>
        /// ~CH_NONE sets every bit, so the first tick after construction, and after a new current
        /// channel, redraws every part.
        /// </summary>
        private CHANGE_TYPE _changesPending = ~CHANGE_TYPE.CH_NONE;

        /// <summary>
        /// InitializeComponent must run before the gauge events are hooked and the column widths
        /// are copied, because both use controls it creates. The limits widths then differ only in
        /// columns 1 and 2.
        /// </summary>
        public Gauge(IAutomationSupport _Parent)
        {
            AutomationParent = _Parent;

            InitializeComponent();

            this.arcScaleBackgroundLayerComponent2.CustomDrawElement += arcScaleBackgroundLayerComponent2_CustomDrawElement;
            // The control is registered in AutomatedProperties while it has a window handle and
            // removed when the handle is destroyed.
            HandleDestroyed += Gauge_HandleDestroyed;
            HandleCreated += Gauge_HandleCreated;
            DragEnter += Gauge_DragEnter;
            DragDrop += Gauge_DragDrop;

            AllowDrop = true;

            // save layout widths
            foreach (ColumnStyle colW in tableLayoutAux.ColumnStyles)
            {
                _gridColWidthChannels.Add(colW.Width);
                _gridColWidthLimits.Add(colW.Width);
            }
            // adjust for limits layout
            _gridColWidthLimits[1] = 0;
            _gridColWidthLimits[2] = 50;
        }
 
        /// <summary>
        /// A dropped channel is handed to the helper with the property name CurrentValue, so a drop
        /// replaces the gauge's main channel.
        /// </summary>
        private void Gauge_DragDrop(object sender, DragEventArgs e)
        {
            Common.DragDropChannelHelper(this, "CurrentValue", sender, e);
        }

        private void Gauge_DragEnter(object sender, DragEventArgs e)
        {
            Common.DragEnterChannelHelper(sender, e);
        }

        private void Gauge_HandleCreated(object sender, EventArgs e) { AutomatedProperties.Add(this); }
        private void Gauge_HandleDestroyed(object sender, EventArgs e) { AutomatedProperties.Remove(this); }
        
        /// <summary>
        /// Rebuilds all five channel objects from their stored names. It is used when the circuit
        /// index changes, since each name resolves with that index.
        /// </summary>
        public void UpdateHandles()
        {
            UpdateCurrentValue();
            UpdateActiveValue();
            UpdateTargetValue();
            for (int n = 0; n < _AuxValues.Length; n++)
                UpdateAuxValue(n);
        }

        /// <summary>
        /// The base paint runs first, so the selection outline is drawn over it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Selected) DrawingHelper.DrawSelection(e.Graphics, ClientRectangle);
        }

        /// <summary>
        /// Colours the cell from the channel's limit status. A status below 0.5 is green, below 2.5
        /// yellow, below 4.5 red, and anything higher stays transparent. For example, 1 gives
        /// yellow, 3 red and 5 transparent. A missing channel, inactive limits or a failed field
        /// read also give transparent.
        /// </summary>
        private void UpdateLimitColor(DevExpress.XtraEditors.LabelControl ctl, RealtimeValue rv)
        {
            Color newcolor = Color.Transparent;

            if (rv != null && rv.LimitsActive)
            {
                float limit = 0;
                if (rv.GetFieldValue(RealtimeValue.RTField.LIMIT_STATUS, ref limit, false))
                {
                    if (limit < 0.5f) newcolor = Common.LimitColorGreen;
                    else if (limit < 2.5f) newcolor = Common.LimitColorYellow;
                    else if (limit < 4.5f) newcolor = Common.LimitColorRed;
                }
            }
            ctl.BackColor = newcolor;
        }

        /// <summary>
        /// Public entry point for periodic refresh; it only forwards to OnTick.
        /// </summary>
        public void OnUpdateData()
        {
            OnTick();
        }

        /// <summary>
        /// Runs in two phases. The first compares each wanted value with what the gauge shows and
        /// adds CHANGE_TYPE bits. The second applies only the parts with bits set, so an unchanged
        /// reading redraws nothing. The aux grid is refreshed on every call.
        /// </summary>
        private void OnTick()
        {
            // Works on a copy of the pending bits, which carries the full-redraw request from
            // UpdateCurrentValue. Bits found in this pass are added to the copy, and the field is
            // cleared at the end.
            CHANGE_TYPE changes = _changesPending;

            lock (_LockChannels)
            {
                // The gauge is updated only when a current channel exists and yields a display
                // value. Without a channel, only a non-empty translated label is shown; the grid
                // is handled either way.
                if (_rvCurrent != null)
                {
                    _rvCurrent.OnUpdateData(); // arc scale colors are painted
                    double val = 0;
                    if (_rvCurrent.GetDisplayValue(ref val))
                    {
                        try
                        {
                            // scale range
                            float oldMin = ((ArcScale)circularGauge1.Scales[0]).MinValue;
                            // The range comes from the channel in AUTO scaling and from the stored
                            // ScaleMin and ScaleMax otherwise. A change against the first scale's
                            // current bounds sets CH_SCALE.
                            float min = (Scaling == SCALING_TYPE.AUTO) ?
                                (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.SCALE_MIN) : ScaleMin;
                            if (min != oldMin) changes |= CHANGE_TYPE.CH_SCALE;
                            float oldMax = ((ArcScale)circularGauge1.Scales[0]).MaxValue;
                            float max = (Scaling == SCALING_TYPE.AUTO) ?
                                (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.SCALE_MAX) : ScaleMax;
                            if (max != oldMax) changes |= CHANGE_TYPE.CH_SCALE;

                            // limits
                            bool limitActive = _rvCurrent.LimitsActive;
                            // Each limit is passed through Common.RestrictValue with min and max.
                            // When limits are inactive each one starts at min, and the end of band
                            // 4 becomes highLimit instead of max, so the coloured bands gather at
                            // min rather than spanning the scale.
                            float lowLimit = (limitActive) ? (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.LO_LIMIT) : min;
                            lowLimit = (float)Common.RestrictValue(lowLimit, min, max);
                            float lowWarn = (limitActive) ? (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.LO_WARN) : min;
                            lowWarn = (float)Common.RestrictValue(lowWarn, min, max);
                            float highWarn = (limitActive) ? (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.HI_WARN) : min;
                            highWarn = (float)Common.RestrictValue(highWarn, min, max);
                            float highLimit = (limitActive) ? (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.HI_LIMIT) : min;
                            highLimit = (float)Common.RestrictValue(highLimit, min, max);

                            // The five ranges on the main scale run from min to lowLimit, then to
                            // lowWarn, highWarn, highLimit and endScale. For example, with limits
                            // 10, 20, 80 and 90 on a 0 to 100 scale the bands are 0-10, 10-20,
                            // 20-80, 80-90 and 90-100.
                            RangeCollection limits = ((ArcScale)arcScaleComponent1).Ranges;
                            if (min != limits[0].StartValue) changes |= CHANGE_TYPE.CH_LIMIT_VALUES;
                            if (lowLimit != limits[0].EndValue) changes |= CHANGE_TYPE.CH_LIMIT_VALUES;
                            if (lowWarn != limits[1].EndValue) changes |= CHANGE_TYPE.CH_LIMIT_VALUES;
                            if (highWarn != limits[2].EndValue) changes |= CHANGE_TYPE.CH_LIMIT_VALUES;
                            if (highLimit != limits[3].EndValue) changes |= CHANGE_TYPE.CH_LIMIT_VALUES;
                            float endScale = (limitActive) ? max : highLimit;
                            if (endScale != limits[4].EndValue) changes |= CHANGE_TYPE.CH_LIMIT_VALUES;

                            // dq
                            bool dqActive = _rvCurrent.DataQualityActive;
                            // The data-quality bounds live on the second scale's three ranges: min
                            // to dqLow, dqLow to dqHigh, and dqHigh to dqendScale. With bounds 5
                            // and 95 on 0 to 100 that gives 0-5, 5-95 and 95-100.
                            float dqLow = (dqActive) ? (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.DQ_LO_LIMIT) : min;
                            dqLow = (float)Common.RestrictValue(dqLow, min, max);
                            float dqHigh = (dqActive) ? (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.DQ_HI_LIMIT) : min;
                            dqHigh = (float)Common.RestrictValue(dqHigh, min, max);
                            RangeCollection data_qual = ((ArcScale)arcScaleComponent2).Ranges;

                            if (min != data_qual[0].StartValue) changes |= CHANGE_TYPE.CH_DATA_QUALITY;
                            if (dqLow != data_qual[0].EndValue) changes |= CHANGE_TYPE.CH_DATA_QUALITY;
                            if (dqHigh != data_qual[1].EndValue) changes |= CHANGE_TYPE.CH_DATA_QUALITY;
                            float dqendScale = (dqActive) ? max : dqHigh;
                            if (dqendScale != data_qual[2].EndValue) changes |= CHANGE_TYPE.CH_DATA_QUALITY;

                            // active
                            bool oldActive = (((Label)labelComponent4).AppearanceBackground.ContentBrush != _brushInactive);
                            // The old state is read back from labelComponent4's brush. The new
                            // state needs an active channel whose value has a magnitude above 0.5:
                            // 1 and -1 are active, 0.3 is not. With no active channel it stays
                            // false.
                            bool newActive = false;
                            if (_rvActiveValue != null)
                            {
                                _rvActiveValue.OnUpdateData();
                                double activeVal = 0;
                                _rvActiveValue.GetDisplayValue(ref activeVal);
                                newActive = (Math.Abs(activeVal) > 0.5);
                            }
                            if (newActive != oldActive)
                            {
                                changes |= CHANGE_TYPE.CH_ACTIVE_STATUS;
                                oldActive = newActive;
                            }

                            // The needle value is passed through RestrictValue with the scale
                            // bounds, and the needle is redrawn only when this value differs from
                            // the one it holds.
                            float needleValue = (float)Common.RestrictValue((float)val, min, max);
                            bool isNeedle = ((float?)((ValueIndicatorComponent<BaseNeedleProvider>)circularGauge1.Needles[0]).Value == needleValue) ? false : true;
                            if (isNeedle) changes |= CHANGE_TYPE.CH_VALUE;

                            // The setpoint needle, when present, is Needles[1], so a count of two
                            // means it exists.
                            bool needleExists = (circularGauge1.Needles.Count == 2) ? true : false;
                            // The setpoint is shown when a target channel exists and either no
                            // active channel is set or the active channel reads active. For
                            // example, a target with an active channel reading 0 removes the
                            // needle, marker and range bar.
                            bool needed = (_rvTarget != null && (_rvActiveValue == null || newActive)) ? true : false;

                            // setpoint marker "oldvals"
                            float? oldMarkerValue = _markerTarget?.Value;
                            // setpoint (in optional needle 2)) 
                            float? newMarkerVal = null;

                            if (needed) 
                            {
                                _rvTarget.OnUpdateData();
                                if (!needleExists)
                                    changes |= CHANGE_TYPE.CH_SETPOINT_SCALE;
                                else
                                {
                                    // if Setpoint exists: check ScaleMax
                                    float ScMax = ((ArcScaleNeedle)circularGauge1.Needles[1]).ArcScale.MaxValue;
                                    if (max != ScMax) changes |= CHANGE_TYPE.CH_SETPOINT_SCALE;

                                    // if Setpoint exists:check ScaleMin
                                    float ScMin = ((ArcScaleNeedle)circularGauge1.Needles[1]).ArcScale.MinValue;
                                    if (min != ScMin) changes |= CHANGE_TYPE.CH_SETPOINT_SCALE;
                                }
                                double targetVal = 0;
                                _rvTarget.GetDisplayValue(ref targetVal);
                                newMarkerVal = Common.RestrictValue((float)targetVal, min, max);
                                // A setpoint needle that is missing, or whose scale bounds differ
                                // from min and max, sets CH_SETPOINT_SCALE. A changed target value
                                // sets CH_SETPOINT_VALUE. When no setpoint is wanted but a second
                                // needle remains, CH_SETPOINT_SCALE is set so the apply phase
                                // removes it.
                                if (newMarkerVal != oldMarkerValue) changes |= CHANGE_TYPE.CH_SETPOINT_VALUE;
                            }
                            else if (circularGauge1.Needles.Count > 1)
                                changes |= CHANGE_TYPE.CH_SETPOINT_SCALE;

                            // The channel's own label is the default. A non-empty translated Label
                            // replaces it after the text between the %< and >% markers is passed
                            // to RDB.ReplaceChannelValues with the circuit index. Labels 0, 1 and
                            // 2 hold name, units and value.
                            string new_label_name = _rvCurrent.Label;
                            if (!String.IsNullOrEmpty(_DisplayLabel))
                            {
                                // format string with encoded channels
                                new_label_name = RDB.ReplaceChannelValues(_DisplayLabel, "%<", ">%", _CircuitIndex);
                            }
                            // new label text
                            if (new_label_name != ((Label)circularGauge1.Labels[0]).Text) changes |= CHANGE_TYPE.CH_LABEL_NAME;
                            // new units
                            if (_rvCurrent.Units != ((Label)circularGauge1.Labels[1]).Text) changes |= CHANGE_TYPE.CH_UNITS;
                            // label value
                            if (_rvCurrent.Value != ((Label)circularGauge1.Labels[2]).Text) changes |= CHANGE_TYPE.CH_LABEL_VALUE;

                            // watermark
                            float? markMin = ((ValueIndicatorComponent<BaseMarkerProvider>)arcScaleMarkerComponent1).Value;
                            // Start from the markers' current values so the apply phase has values
                            // to write even when watermarks are hidden. When shown, they are the
                            // channel's displayed minimum and maximum, which ResetWatermarks
                            // clears.
                            float? markMax = ((ValueIndicatorComponent<BaseMarkerProvider>)arcScaleMarkerComponent2).Value;
                            // The first marker's Renderable flag is used as the shown state of
                            // both markers; a mismatch with ShowWaterMarks in either direction
                            // sets CH_WATERMARKS.
                            if (_ShowWaterMarks)
                            {
                                if (!arcScaleMarkerComponent1.Renderable) changes |= CHANGE_TYPE.CH_WATERMARKS;
                                // low water mark
                                markMin = Common.RestrictValue((float)_rvCurrent.DisplayValueMin, min, max);
                                if (markMin != ((ValueIndicatorComponent<BaseMarkerProvider>)arcScaleMarkerComponent1).Value) changes |= CHANGE_TYPE.CH_WATERMARKS;
                                // high water mark
                                markMax = Common.RestrictValue((float)_rvCurrent.DisplayValueMax, min, max);
                                if (markMax != ((ValueIndicatorComponent<BaseMarkerProvider>)arcScaleMarkerComponent2).Value) changes |= CHANGE_TYPE.CH_WATERMARKS;
                            }
                            else if (arcScaleMarkerComponent1.Renderable) changes |= CHANGE_TYPE.CH_WATERMARKS;

                            // Apply phase: each block below runs only for its own bit, and related
                            // edits are wrapped in BeginUpdate and EndUpdate.
                            if (changes != CHANGE_TYPE.CH_NONE)
                            {
                                // Both scales get the same bounds so the data-quality arc covers
                                // the same range as the main scale.
                                if (changes.HasFlag(CHANGE_TYPE.CH_SCALE))
                                {
                                    circularGauge1.Scales.BeginUpdate();
                                    foreach (ArcScaleComponent scale in circularGauge1.Scales)
                                    {
                                        scale.MinValue = min;
                                        scale.MaxValue = max;
                                    }
                                    circularGauge1.Scales.EndUpdate();
                                }
                                if (changes.HasFlag(CHANGE_TYPE.CH_LIMIT_VALUES) && changes.HasFlag(CHANGE_TYPE.CH_LIMIT_VALUES))
                                {
                                    // Each band starts where the previous one ends, so the five
                                    // bands tile the arc from min to endScale without gaps.
                                    circularGauge1.RangeBars.BeginUpdate();
                                    limits[0].StartValue = min;
                                    limits[0].EndValue = lowLimit;
                                    limits[1].StartValue = lowLimit;
                                    limits[1].EndValue = lowWarn;
                                    limits[2].StartValue = lowWarn;
                                    limits[2].EndValue = highWarn;
                                    limits[3].StartValue = highWarn;
                                    limits[3].EndValue = highLimit;
                                    limits[4].StartValue = highLimit;
                                    limits[4].EndValue = endScale;
                                    circularGauge1.RangeBars.EndUpdate();
                                }
                                if (changes.HasFlag(CHANGE_TYPE.CH_DATA_QUALITY))
                                {
                                    // The three data-quality bands tile from min through dqLow and
                                    // dqHigh to dqendScale.
                                    circularGauge1.RangeBars.BeginUpdate();
                                    data_qual[0].StartValue = min;
                                    data_qual[0].EndValue = dqLow;
                                    data_qual[1].StartValue = dqLow;
                                    data_qual[1].EndValue = dqHigh;
                                    data_qual[2].StartValue = dqHigh;
                                    data_qual[2].EndValue = dqendScale;
                                    circularGauge1.RangeBars.EndUpdate();
                                }

                                // The indicator shows LimeGreen while active and the transparent
                                // brush while inactive, and those same brush instances are what
                                // the next tick compares against.
                                if (changes.HasFlag(CHANGE_TYPE.CH_ACTIVE_STATUS))
                                {
                                    ((Label)labelComponent4).AppearanceBackground.BeginUpdate();
                                    ((Label)labelComponent4).AppearanceBackground.ContentBrush = newActive ? _brushActive : _brushInactive;
                                    ((Label)labelComponent4).AppearanceBackground.EndUpdate();
                                }

                                // Adds or removes the setpoint needle, marker and range bar
                                // together, then gives the needle's and range bar's scales the
                                // current bounds.
                                if (changes.HasFlag(CHANGE_TYPE.CH_SETPOINT_SCALE))
                                {
                                    circularGauge1.BeginUpdate();
                                    if (needed && !needleExists)
                                    {
                                        ArcScaleNeedleComponent needle = circularGauge1.AddNeedle();
                                        // marker
                                        _markerTarget = circularGauge1.AddMarker();
                                        ((ArcScaleMarker)_markerTarget).ZOrder = arcScaleMarkerComponent1.ZOrder - 2;
                                        // rangeBar
                                        circularGauge1.AddRangeBar();
                                        // Resetting the applied colour forces the colour block
                                        // after this section to colour the new range bar on this
                                        // same pass.
                                        _ErrorColorApplied = Color.FromArgb(1, 0, 0, 0);
                                        ((ArcScaleMarker)_markerTarget).ShapeOffset = 13;
                                        ((ArcScaleMarker)_markerTarget).ShapeType = (MarkerPointerShapeType)4;
                                        ((ArcScaleNeedle)needle).ShapeType = (NeedleShapeType)28;
                                    }
                                    else if (!needed && needleExists)
                                    {
                                        // Removes exactly what the add branch created: Needles[1],
                                        // RangeBars[0] and the stored marker.
                                        circularGauge1.Needles.Remove(circularGauge1.Needles[1]);
                                        circularGauge1.RangeBars.Remove(circularGauge1.RangeBars[0]);
                                        circularGauge1.Markers.Remove(_markerTarget);
                                    }
                                    if (needed)
                                    {
                                        ((ArcScaleNeedle)circularGauge1.Needles[1]).ArcScale.MaxValue = max;
                                        ((ArcScaleRangeBar)circularGauge1.RangeBars[0]).ArcScale.MaxValue = max;
                                        ((ArcScaleNeedle)circularGauge1.Needles[1]).ArcScale.MinValue = min;
                                        ((ArcScaleRangeBar)circularGauge1.RangeBars[0]).ArcScale.MinValue = min;
                                    }
                                    circularGauge1.EndUpdate();
                                }

                                // The range bar runs from the needle value, its anchor, to the
                                // setpoint, so it shows the gap between reading and target. A
                                // reading of 40 with a target of 60 gives a bar from 40 to 60. A
                                // moved reading also triggers this block because the anchor
                                // follows the needle.
                                if ((changes.HasFlag(CHANGE_TYPE.CH_SETPOINT_VALUE) || changes.HasFlag(CHANGE_TYPE.CH_VALUE)) && newMarkerVal.HasValue)
                                {
                                    circularGauge1.Needles[1].BeginUpdate();
                                    circularGauge1.Needles[1].Value = newMarkerVal;
                                    circularGauge1.Needles[1].EndUpdate();
                                    _markerTarget.BeginUpdate();
                                    _markerTarget.Value = newMarkerVal;
                                    _markerTarget.EndUpdate();
                                    circularGauge1.RangeBars[0].BeginUpdate();
                                    circularGauge1.RangeBars[0].Value = newMarkerVal;
                                    circularGauge1.RangeBars[0].AnchorValue = needleValue;
                                    circularGauge1.RangeBars[0].EndUpdate();
                                }

                                // Labels 0, 1 and 2 are rewritten only when their text differs,
                                // which keeps unchanged text from being redrawn on every tick.
                                if (changes.HasFlag(CHANGE_TYPE.CH_LABEL_NAME))
                                {
                                    circularGauge1.Labels[0].BeginUpdate();
                                    ((Label)circularGauge1.Labels[0]).Text = new_label_name;
                                    circularGauge1.Labels[0].EndUpdate();
                                }
                                if (changes.HasFlag(CHANGE_TYPE.CH_UNITS))
                                {
                                    circularGauge1.Labels[1].BeginUpdate();
                                    ((Label)circularGauge1.Labels[1]).Text = _rvCurrent.Units;
                                    circularGauge1.Labels[1].EndUpdate();
                                }
                                if (changes.HasFlag(CHANGE_TYPE.CH_LABEL_VALUE))
                                {
                                    circularGauge1.Labels[2].BeginUpdate();
                                    ((Label)circularGauge1.Labels[2]).Text = _rvCurrent.Value;
                                    circularGauge1.Labels[2].EndUpdate();
                                }
                                // The main needle takes the value passed through RestrictValue,
                                // not the raw reading.
                                if (changes.HasFlag(CHANGE_TYPE.CH_VALUE))
                                {
                                    circularGauge1.Needles[0].BeginUpdate();
                                    circularGauge1.Needles[0].Value = needleValue;
                                    circularGauge1.Needles[0].EndUpdate();
                                }
                                // do water marks
                                if (changes.HasFlag(CHANGE_TYPE.CH_WATERMARKS))
                                {
                                    // Both markers are shown or hidden together. Their values are
                                    // written only when shown, so hidden markers keep their last
                                    // values.
                                    arcScaleMarkerComponent1.BeginUpdate();
                                    arcScaleMarkerComponent2.BeginUpdate();
                                    arcScaleMarkerComponent1.Renderable =
                                        arcScaleMarkerComponent2.Renderable = (_ShowWaterMarks) ? true : false;
                                    if (_ShowWaterMarks)
                                    { 
                                        arcScaleMarkerComponent1.Value = markMin;
                                        arcScaleMarkerComponent2.Value = markMax;
                                    }
                                    arcScaleMarkerComponent1.EndUpdate();
                                    arcScaleMarkerComponent2.EndUpdate();
                                }
                            }
                            // setpoint needle-marker-rangeBar Colors
                            if (needed && _ErrorColorApplied != ErrorColor)
                            {
                                // Runs outside the change bits whenever ErrorColor differs from
                                // the last applied colour. A transparent ErrorColor gives a
                                // transparent bar. Otherwise alpha is set to 128, so Red (255,0,0)
                                // becomes ARGB(128,255,0,0).
                                circularGauge1.BeginUpdate();
                                Color col = Color.Transparent;
                                if (Color.Transparent != ErrorColor)
                                    col = Color.FromArgb(128, ErrorColor.R, ErrorColor.G, ErrorColor.B);
                                circularGauge1.RangeBars[0].Appearance.ContentBrush = new SolidBrushObject(col);
                                _ErrorColorApplied = ErrorColor;
                                circularGauge1.EndUpdate();
                            }
                        }
                        catch (InvalidCastException)
                        {
                            // IGNORE
                        }
                    }
                }
                else if (!String.IsNullOrEmpty(_DisplayLabel))
                {
                    ((Label)circularGauge1.Labels[0]).Text = _DisplayLabel;
                }

                // The grid is refreshed on every tick, regardless of change bits and of whether
                // the current channel produced a value.
                switch (_GridMode)
                {
                    case GRID_MODE.CHANNELS:
                        // Row i shows aux slot i: label in column 0, value in column 1 with its
                        // limit colour as background, and units in column 2. A missing channel
                        // blanks the row.
                        for (int i = 0; i < _arvAux.Length; i++)
                        {
                            RealtimeValue rv = _arvAux[i];
                            if (rv != null)
                            {
                                rv.OnUpdateData();
                            }
                            ((DevExpress.XtraEditors.LabelControl)tableLayoutAux.GetControlFromPosition(0, i)).Text = (rv != null) ? rv.Label : "";
                            DevExpress.XtraEditors.LabelControl ctl = (DevExpress.XtraEditors.LabelControl)tableLayoutAux.GetControlFromPosition(1, i);
                            ctl.Text = (rv != null) ? rv.Value : "";
                            UpdateLimitColor(ctl, rv);
                            ((DevExpress.XtraEditors.LabelControl)tableLayoutAux.GetControlFromPosition(2, i)).Text = (rv != null) ? rv.Units : "";
                        }
                        break;

                    // A limit status above zero shows the limits. Row 1 gets the low and high
                    // limits in columns 0 and 2, and row 2 the low and high warnings. The value
                    // column is blanked and made transparent.
                    case GRID_MODE.LIMITS:
                        float hiLimit = 0.0f; float hiWarn = 0.0f; float loWarn = 0.0f; float loLimit = 0.0f; float limitStatus = 0.0f;
                        // With no current channel the null-conditional call leaves limitStatus at
                        // 0, so showlimit stays false and the later _rvCurrent calls are not
                        // reached.
                        _rvCurrent?.GetFieldValue(RealtimeValue.RTField.LIMIT_STATUS, ref limitStatus, false);
                        var showlimit = (limitStatus > 0.0f) ? true : false;
                        if (showlimit)
                        {
                            _rvCurrent.GetFieldValue(RealtimeValue.RTField.HI_LIMIT, ref hiLimit, true);
                            _rvCurrent.GetFieldValue(RealtimeValue.RTField.HI_WARN, ref hiWarn, true);
                            _rvCurrent.GetFieldValue(RealtimeValue.RTField.LO_WARN, ref loWarn, true);
                            _rvCurrent.GetFieldValue(RealtimeValue.RTField.LO_LIMIT, ref loLimit, true);
                        }
                        labelUnitsAux3.Text = (showlimit) ? _rvCurrent.FormatValue(hiWarn) : "";
                        labelUnitsAux2.Text = (showlimit) ? _rvCurrent.FormatValue(hiLimit) : "";
                        labelNameAux3.Text = (showlimit) ? _rvCurrent.FormatValue(loWarn) : "";
                        labelNameAux2.Text = (showlimit) ? _rvCurrent.FormatValue(loLimit) : "";
                        labelValueAux3.Text = labelValueAux2.Text = labelValueAux1.Text = "";
                        labelValueAux3.BackColor = labelValueAux2.BackColor = labelValueAux1.BackColor = Color.Transparent;
                        break;
                }
                // Clearing the mask means the next tick redraws only what its own comparisons find
                // changed.
                _changesPending = CHANGE_TYPE.CH_NONE;
            }
        }

        /// <summary>
        /// Copies the control's label, unit and precision settings onto each new channel, so
        /// channels replaced later match those already present. A null result is returned as is.
        /// </summary>
        private RealtimeValue CreateRealtimeValue(string Name)
        {
            RealtimeValue rv = RealtimeValue.Create(Name, -1);
            // update label and units on numeric channels
            if (rv != null)
            {
                rv.LabelField = LabelField;
                rv.UnitSystem = UnitSystem;
                rv.Precision = Precision;
            }
            return rv;
        }

        /// <summary>
        /// Set by most property setters and cleared at the end of ReadWrite, which assigns those
        /// same setters while reading.
        /// </summary>
        private bool _Dirty = false;
        /// <summary>
        /// True only while ReadWrite reads, so ScaleMin and ScaleMax can be restored in either
        /// order.
        /// </summary>
        private bool _Loading = false;

        public bool IsDirty
        {
            get { return _Dirty; }
            set { _Dirty = value; }
        }

        /// <summary>
        /// APID is handled first and the angles last, by the Xml helper, for both reading and
        /// writing. Missing elements leave their property unchanged. Channel names are read before
        /// ScalePrecision so its format uses the new current channel. Enum.Parse and Int32.Parse
        /// throw on text they do not accept.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            if (Read)
            {
                _Loading = true;
                XmlNode child = node.SelectSingleNode("CurrentValue");
                if (child  != null)  CurrentValue   = child.InnerText;
                child = node.SelectSingleNode("Label");
                if (child  != null)  Label          = child.InnerText;
                child = node.SelectSingleNode("AuxValue1");
                if (child  != null)  AuxValue1      = child.InnerText;
                child = node.SelectSingleNode("AuxValue2");
                if (child  != null)  AuxValue2      = child.InnerText;
                child = node.SelectSingleNode("AuxValue3");
                if (child  != null)  AuxValue3      = child.InnerText;
                child = node.SelectSingleNode("TargetValue");
                if (child  != null)  TargetValue    = child.InnerText;
                child = node.SelectSingleNode("ActiveValue");
                if (child  != null)  ActiveValue    = child.InnerText;
                child = node.SelectSingleNode("ScalePrecision");
                if (child != null) ScalePrecision = (RealtimeValue.PRECISION_TYPE)Enum.Parse(typeof(RealtimeValue.PRECISION_TYPE), child.InnerText);
                child = node.SelectSingleNode("Scaling");
                if (child != null) Scaling = (SCALING_TYPE)Enum.Parse(typeof(SCALING_TYPE), child.InnerText);
                child = node.SelectSingleNode("ScaleMin");
                // Tries the invariant culture first and then the current culture. For example, 1.5
                // parses invariantly, while 1,5 fails there and is parsed by float.Parse under a
                // culture that uses a comma decimal separator.
                if (child != null) ScaleMin = float.TryParse(child.InnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : float.Parse(child.InnerText);
                child = node.SelectSingleNode("ScaleMax");
                if (child != null) ScaleMax = float.TryParse(child.InnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : float.Parse(child.InnerText);
                child = node.SelectSingleNode("MajorTickCount");
                if (child != null) MajorTickCount = Int32.Parse(child.InnerText);
                child = node.SelectSingleNode("MinorTickCount");
                if (child != null) MinorTickCount = Int32.Parse(child.InnerText);
                _Loading = false;
            }
            else
            {
                XmlNode child = node.OwnerDocument.CreateElement("CurrentValue");
                child.InnerText = _CurrentValue;
                node.AppendChild(child);
                
                child = node.OwnerDocument.CreateElement("Label");
                // The raw label is saved, not its translation, so the translation is redone
                // through the Label setter on the next read.
                child.InnerText = Label;
                node.AppendChild(child);

                child = node.OwnerDocument.CreateElement("AuxValue1");
                child.InnerText = AuxValue1;
                node.AppendChild(child);

                child = node.OwnerDocument.CreateElement("AuxValue2");
                child.InnerText = AuxValue2;
                node.AppendChild(child);

                child = node.OwnerDocument.CreateElement("AuxValue3");
                child.InnerText = AuxValue3;
                node.AppendChild(child);

                child = node.OwnerDocument.CreateElement("TargetValue");
                child.InnerText = _TargetValue;
                node.AppendChild(child); 
                
                child = node.OwnerDocument.CreateElement("ActiveValue");
                child.InnerText = _ActiveValue;
                node.AppendChild(child);

                child = node.OwnerDocument.CreateElement("ScalePrecision");
                child.InnerText = _ScalePrecision.ToString();
                node.AppendChild(child);
                child = node.OwnerDocument.CreateElement("Scaling");
                child.InnerText = _Scaling.ToString();
                node.AppendChild(child);
                child = node.OwnerDocument.CreateElement("ScaleMin");
                // Floats are written in the invariant culture, matching the first parse attempt on
                // reading; the tick counts use plain ToString.
                child.InnerText = _ScaleMin.ToString(System.Globalization.CultureInfo.InvariantCulture);
                node.AppendChild(child);
                child = node.OwnerDocument.CreateElement("ScaleMax");
                child.InnerText = _ScaleMax.ToString(System.Globalization.CultureInfo.InvariantCulture);
                node.AppendChild(child);
                child = node.OwnerDocument.CreateElement("MajorTickCount");
                child.InnerText = MajorTickCount.ToString();
                node.AppendChild(child);
                child = node.OwnerDocument.CreateElement("MinorTickCount");
                child.InnerText = MinorTickCount.ToString();
                node.AppendChild(child);
            }
            Xml.ReadWritePropertyElement(Read, node, this, "ScaleAngleStart", _ScaleAngleStart);
            Xml.ReadWritePropertyElement(Read, node, this, "ScaleAngleEnd", _ScaleAngleEnd);

            // Reading assigns the property setters, which mark the control dirty, so this reset
            // makes a freshly loaded or saved control count as clean.
            IsDirty = false;
        }

        /// <summary>
        /// -1 is passed as is to BcTS.GetBcTSChannelName until a circuit is assigned.
        /// </summary>
        private int _CircuitIndex = -1;
  
        public int CircuitIndex
        {
            set
            {
                // Changing the circuit resolves every stored channel name again, because each
                // channel's resolved name depends on this index.
                _CircuitIndex = value;
                UpdateHandles();
            }
        }

        /// <summary>
        /// Only the current channel's minimum and maximum are reset; the markers move on the next
        /// OnTick.
        /// </summary>
        public void ResetWatermarks()
        {
            _rvCurrent?.ResetMinMax();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The gauge and table controls are children of this control and are disposed by the
            // base class; components holds any other components registered with the container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds a two-row main table with the gauge above the 3-by-3 grid. It adds two scales,
        /// eight ranges, four labels, two markers, one needle and a spindle cap. Code elsewhere
        /// indexes these by position: Scales[0] is the main scale, Labels[0] to Labels[3] are name,
        /// units, value and the active indicator, and the main scale's five ranges and the second
        /// scale's three are the limit and data-quality bands in that order.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraGauges.Core.Model.ArcScaleRange arcScaleRange1 = new DevExpress.XtraGauges.Core.Model.ArcScaleRange();
            DevExpress.XtraGauges.Core.Model.ArcScaleRange arcScaleRange2 = new DevExpress.XtraGauges.Core.Model.ArcScaleRange();
            DevExpress.XtraGauges.Core.Model.ArcScaleRange arcScaleRange3 = new DevExpress.XtraGauges.Core.Model.ArcScaleRange();
            DevExpress.XtraGauges.Core.Model.ArcScaleRange arcScaleRange4 = new DevExpress.XtraGauges.Core.Model.ArcScaleRange();
            DevExpress.XtraGauges.Core.Model.ArcScaleRange arcScaleRange5 = new DevExpress.XtraGauges.Core.Model.ArcScaleRange();
            DevExpress.XtraGauges.Core.Model.ArcScaleRange arcScaleRange6 = new DevExpress.XtraGauges.Core.Model.ArcScaleRange();
            DevExpress.XtraGauges.Core.Model.ArcScaleRange arcScaleRange7 = new DevExpress.XtraGauges.Core.Model.ArcScaleRange();
            DevExpress.XtraGauges.Core.Model.ArcScaleRange arcScaleRange8 = new DevExpress.XtraGauges.Core.Model.ArcScaleRange();
            this.tableLayoutAux = new System.Windows.Forms.TableLayoutPanel();
            this.labelUnitsAux3 = new DevExpress.XtraEditors.LabelControl();
            this.labelValueAux3 = new DevExpress.XtraEditors.LabelControl();
            this.labelUnitsAux2 = new DevExpress.XtraEditors.LabelControl();
            this.labelValueAux2 = new DevExpress.XtraEditors.LabelControl();
            this.labelNameAux3 = new DevExpress.XtraEditors.LabelControl();
            this.labelNameAux2 = new DevExpress.XtraEditors.LabelControl();
            this.labelNameAux1 = new DevExpress.XtraEditors.LabelControl();
            this.labelValueAux1 = new DevExpress.XtraEditors.LabelControl();
            this.labelUnitsAux1 = new DevExpress.XtraEditors.LabelControl();
            this.gaugeControl1 = new DevExpress.XtraGauges.Win.GaugeControl();
            this.circularGauge1 = new DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge();
            this.arcScaleBackgroundLayerComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent();
            this.arcScaleComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent();
            this.arcScaleBackgroundLayerComponent2 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent();
            this.labelComponent1 = new DevExpress.XtraGauges.Win.Base.LabelComponent();
            this.labelComponent2 = new DevExpress.XtraGauges.Win.Base.LabelComponent();
            this.labelComponent3 = new DevExpress.XtraGauges.Win.Base.LabelComponent();
            this.labelComponent4 = new DevExpress.XtraGauges.Win.Base.LabelComponent();
            this.arcScaleMarkerComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleMarkerComponent();
            this.arcScaleMarkerComponent2 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleMarkerComponent();
            this.arcScaleNeedleComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent();
            this.arcScaleComponent2 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent();
            this.arcScaleSpindleCapComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent();
            this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutAux.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.circularGauge1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayerComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleMarkerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleMarkerComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleNeedleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleSpindleCapComponent1)).BeginInit();
            this.tableLayoutMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutAux
            // 
            this.tableLayoutAux.ColumnCount = 3;
            this.tableLayoutAux.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutAux.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutAux.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutAux.Controls.Add(this.labelUnitsAux3, 2, 2);
            this.tableLayoutAux.Controls.Add(this.labelValueAux3, 1, 2);
            this.tableLayoutAux.Controls.Add(this.labelUnitsAux2, 2, 1);
            this.tableLayoutAux.Controls.Add(this.labelValueAux2, 1, 1);
            this.tableLayoutAux.Controls.Add(this.labelNameAux3, 0, 2);
            this.tableLayoutAux.Controls.Add(this.labelNameAux2, 0, 1);
            this.tableLayoutAux.Controls.Add(this.labelNameAux1, 0, 0);
            this.tableLayoutAux.Controls.Add(this.labelValueAux1, 1, 0);
            this.tableLayoutAux.Controls.Add(this.labelUnitsAux1, 2, 0);
            this.tableLayoutAux.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutAux.Location = new System.Drawing.Point(3, 183);
            this.tableLayoutAux.Name = "tableLayoutAux";
            this.tableLayoutAux.RowCount = 3;
            this.tableLayoutAux.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutAux.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutAux.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutAux.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutAux.Size = new System.Drawing.Size(174, 74);
            this.tableLayoutAux.TabIndex = 0;
            // 
            // labelUnitsAux3
            // 
            this.labelUnitsAux3.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelUnitsAux3.Appearance.Options.UseBackColor = true;
            this.labelUnitsAux3.Appearance.Options.UseTextOptions = true;
            this.labelUnitsAux3.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.labelUnitsAux3.AutoEllipsis = true;
            this.labelUnitsAux3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelUnitsAux3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelUnitsAux3.Location = new System.Drawing.Point(142, 51);
            this.labelUnitsAux3.Name = "labelUnitsAux3";
            this.labelUnitsAux3.Size = new System.Drawing.Size(29, 20);
            this.labelUnitsAux3.TabIndex = 15;
            // 
            // labelValueAux3
            // 
            this.labelValueAux3.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelValueAux3.Appearance.Options.UseBackColor = true;
            this.labelValueAux3.Appearance.Options.UseTextOptions = true;
            this.labelValueAux3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelValueAux3.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.labelValueAux3.AutoEllipsis = true;
            this.labelValueAux3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelValueAux3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelValueAux3.Location = new System.Drawing.Point(90, 51);
            this.labelValueAux3.Name = "labelValueAux3";
            this.labelValueAux3.Size = new System.Drawing.Size(46, 20);
            this.labelValueAux3.TabIndex = 14;
            // 
            // labelUnitsAux2
            // 
            this.labelUnitsAux2.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelUnitsAux2.Appearance.Options.UseBackColor = true;
            this.labelUnitsAux2.Appearance.Options.UseTextOptions = true;
            this.labelUnitsAux2.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.labelUnitsAux2.AutoEllipsis = true;
            this.labelUnitsAux2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelUnitsAux2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelUnitsAux2.Location = new System.Drawing.Point(142, 27);
            this.labelUnitsAux2.Name = "labelUnitsAux2";
            this.labelUnitsAux2.Size = new System.Drawing.Size(29, 18);
            this.labelUnitsAux2.TabIndex = 13;
            // 
            // labelValueAux2
            // 
            this.labelValueAux2.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelValueAux2.Appearance.Options.UseBackColor = true;
            this.labelValueAux2.Appearance.Options.UseTextOptions = true;
            this.labelValueAux2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelValueAux2.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.labelValueAux2.AutoEllipsis = true;
            this.labelValueAux2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelValueAux2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelValueAux2.Location = new System.Drawing.Point(90, 27);
            this.labelValueAux2.Name = "labelValueAux2";
            this.labelValueAux2.Size = new System.Drawing.Size(46, 18);
            this.labelValueAux2.TabIndex = 12;
            // 
            // labelNameAux3
            // 
            this.labelNameAux3.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelNameAux3.Appearance.Options.UseBackColor = true;
            this.labelNameAux3.AutoEllipsis = true;
            this.labelNameAux3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelNameAux3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelNameAux3.Location = new System.Drawing.Point(3, 51);
            this.labelNameAux3.Name = "labelNameAux3";
            this.labelNameAux3.Size = new System.Drawing.Size(81, 20);
            this.labelNameAux3.TabIndex = 11;
            // 
            // labelNameAux2
            // 
            this.labelNameAux2.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelNameAux2.Appearance.Options.UseBackColor = true;
            this.labelNameAux2.AutoEllipsis = true;
            this.labelNameAux2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelNameAux2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelNameAux2.Location = new System.Drawing.Point(3, 27);
            this.labelNameAux2.Name = "labelNameAux2";
            this.labelNameAux2.Size = new System.Drawing.Size(81, 18);
            this.labelNameAux2.TabIndex = 10;
            // 
            // labelNameAux1
            // 
            this.labelNameAux1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelNameAux1.Appearance.Options.UseBackColor = true;
            this.labelNameAux1.AutoEllipsis = true;
            this.labelNameAux1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelNameAux1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelNameAux1.Location = new System.Drawing.Point(3, 3);
            this.labelNameAux1.Name = "labelNameAux1";
            this.labelNameAux1.Size = new System.Drawing.Size(81, 18);
            this.labelNameAux1.TabIndex = 1;
            // 
            // labelValueAux1
            // 
            this.labelValueAux1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelValueAux1.Appearance.Options.UseBackColor = true;
            this.labelValueAux1.Appearance.Options.UseTextOptions = true;
            this.labelValueAux1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelValueAux1.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.labelValueAux1.AutoEllipsis = true;
            this.labelValueAux1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelValueAux1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelValueAux1.Location = new System.Drawing.Point(90, 3);
            this.labelValueAux1.Name = "labelValueAux1";
            this.labelValueAux1.Size = new System.Drawing.Size(46, 18);
            this.labelValueAux1.TabIndex = 2;
            // 
            // labelUnitsAux1
            // 
            this.labelUnitsAux1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelUnitsAux1.Appearance.Options.UseBackColor = true;
            this.labelUnitsAux1.Appearance.Options.UseTextOptions = true;
            this.labelUnitsAux1.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.labelUnitsAux1.AutoEllipsis = true;
            this.labelUnitsAux1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelUnitsAux1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelUnitsAux1.Location = new System.Drawing.Point(142, 3);
            this.labelUnitsAux1.Name = "labelUnitsAux1";
            this.labelUnitsAux1.Size = new System.Drawing.Size(29, 18);
            this.labelUnitsAux1.TabIndex = 3;
            // 
            // gaugeControl1
            // 
            this.gaugeControl1.BackColor = System.Drawing.Color.Transparent;
            this.gaugeControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gaugeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gaugeControl1.Gauges.AddRange(new DevExpress.XtraGauges.Base.IGauge[] {
            this.circularGauge1});
            this.gaugeControl1.LayoutInterval = 0;
            this.gaugeControl1.LayoutPadding = new DevExpress.XtraGauges.Core.Base.Thickness(3);
            this.gaugeControl1.Location = new System.Drawing.Point(0, 0);
            this.gaugeControl1.Margin = new System.Windows.Forms.Padding(0);
            this.gaugeControl1.Name = "gaugeControl1";
            this.gaugeControl1.Size = new System.Drawing.Size(180, 180);
            this.gaugeControl1.TabIndex = 0;
            // 
            // circularGauge1
            // 
            this.circularGauge1.BackgroundLayers.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent[] {
            this.arcScaleBackgroundLayerComponent1,
            this.arcScaleBackgroundLayerComponent2});
            this.circularGauge1.Bounds = new System.Drawing.Rectangle(3, 3, 174, 174);
            this.circularGauge1.Labels.AddRange(new DevExpress.XtraGauges.Win.Base.LabelComponent[] {
            this.labelComponent1,
            this.labelComponent2,
            this.labelComponent3,
            this.labelComponent4});
            this.circularGauge1.Markers.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleMarkerComponent[] {
            this.arcScaleMarkerComponent1,
            this.arcScaleMarkerComponent2});
            this.circularGauge1.Name = "circularGauge1";
            this.circularGauge1.Needles.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent[] {
            this.arcScaleNeedleComponent1});
            this.circularGauge1.Scales.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent[] {
            this.arcScaleComponent1,
            this.arcScaleComponent2});
            this.circularGauge1.SpindleCaps.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent[] {
            this.arcScaleSpindleCapComponent1});
            // 
            // arcScaleBackgroundLayerComponent1
            // 
            this.arcScaleBackgroundLayerComponent1.ArcScale = this.arcScaleComponent1;
            this.arcScaleBackgroundLayerComponent1.Name = "bg1";
            this.arcScaleBackgroundLayerComponent1.ShapeType = (DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType)50;
            this.arcScaleBackgroundLayerComponent1.ZOrder = 1000;
            // 
            // arcScaleComponent1
            // 
            this.arcScaleComponent1.AppearanceMajorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent1.AppearanceMajorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent1.AppearanceMinorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent1.AppearanceMinorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent1.AppearanceScale.Brush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#058897");
            this.arcScaleComponent1.AppearanceScale.Width = 3F;
            this.arcScaleComponent1.AppearanceTickmarkText.Font = new System.Drawing.Font("Tahoma", 10F);
            this.arcScaleComponent1.AppearanceTickmarkText.TextBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#00E1F3");
            this.arcScaleComponent1.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(125F, 125F);
            this.arcScaleComponent1.EndAngle = 60F;
            this.arcScaleComponent1.MajorTickmark.FormatString = "{0:F0}";
            this.arcScaleComponent1.MajorTickmark.ShapeOffset = -11F;
            this.arcScaleComponent1.MajorTickmark.ShapeType = (DevExpress.XtraGauges.Core.Model.TickmarkShapeType)69;
            this.arcScaleComponent1.MajorTickmark.TextOffset = -20F;
            this.arcScaleComponent1.MajorTickmark.TextOrientation = (DevExpress.XtraGauges.Core.Model.LabelOrientation)3;
            this.arcScaleComponent1.MaxValue = 100F;
            this.arcScaleComponent1.MinorTickCount = 4;
            this.arcScaleComponent1.MinorTickmark.ShapeOffset = -4F;
            this.arcScaleComponent1.MinorTickmark.ShapeScale = new DevExpress.XtraGauges.Core.Base.FactorF2D(0.6F, 1F);
            this.arcScaleComponent1.MinorTickmark.ShapeType = (DevExpress.XtraGauges.Core.Model.TickmarkShapeType)70;
            this.arcScaleComponent1.Name = "scale1";
            this.arcScaleComponent1.RadiusX = 96F;
            this.arcScaleComponent1.RadiusY = 96F;
            arcScaleRange1.AppearanceRange.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#C16268");
            arcScaleRange1.EndValue = 20F;
            arcScaleRange1.Name = "LowLimit";
            arcScaleRange1.ShapeOffset = 0F;
            arcScaleRange2.AppearanceRange.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#CAB46E");
            arcScaleRange2.EndValue = 40F;
            arcScaleRange2.Name = "LowWarning";
            arcScaleRange2.ShapeOffset = 0F;
            arcScaleRange2.StartValue = 20F;
            arcScaleRange3.AppearanceRange.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#09AC86");
            arcScaleRange3.EndValue = 60F;
            arcScaleRange3.Name = "Nominal";
            arcScaleRange3.ShapeOffset = 0F;
            arcScaleRange3.StartValue = 40F;
            arcScaleRange4.AppearanceRange.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#CAB46E");
            arcScaleRange4.EndValue = 80F;
            arcScaleRange4.Name = "HighWarning";
            arcScaleRange4.ShapeOffset = 0F;
            arcScaleRange4.StartValue = 60F;
            arcScaleRange5.AppearanceRange.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#C16268");
            arcScaleRange5.EndValue = 100F;
            arcScaleRange5.Name = "HighLimit";
            arcScaleRange5.ShapeOffset = 0F;
            arcScaleRange5.StartValue = 80F;
            this.arcScaleComponent1.Ranges.AddRange(new DevExpress.XtraGauges.Core.Model.IRange[] {
            arcScaleRange1,
            arcScaleRange2,
            arcScaleRange3,
            arcScaleRange4,
            arcScaleRange5});
            this.arcScaleComponent1.StartAngle = -240F;
            this.arcScaleComponent1.Value = 31F;
            // 
            // arcScaleBackgroundLayerComponent2
            // 
            this.arcScaleBackgroundLayerComponent2.ArcScale = this.arcScaleComponent1;
            this.arcScaleBackgroundLayerComponent2.Name = "circularGauge1_BackgroundLayer2";
            this.arcScaleBackgroundLayerComponent2.ShapeType = (DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType)46;
            this.arcScaleBackgroundLayerComponent2.Size = new System.Drawing.SizeF(200F, 200F);
            this.arcScaleBackgroundLayerComponent2.ZOrder = 999;
            // 
            // labelComponent1
            // 
            this.labelComponent1.Name = "circularGauge1_Label1";
            this.labelComponent1.Position = new DevExpress.XtraGauges.Core.Base.PointF2D(125F, 175F);
            this.labelComponent1.Text = "<Channel Name>";
            this.labelComponent1.ZOrder = -1001;
            // 
            // labelComponent2
            // 
            this.labelComponent2.Name = "labelComponent1Copy0";
            this.labelComponent2.Position = new DevExpress.XtraGauges.Core.Base.PointF2D(125F, 195F);
            this.labelComponent2.Text = "<Units>";
            this.labelComponent2.ZOrder = -1001;
            // 
            // labelComponent3
            // 
            this.labelComponent3.AppearanceBackground.BorderWidth = 2F;
            this.labelComponent3.Name = "circularGauge1_Label1Copy0";
            this.labelComponent3.Position = new DevExpress.XtraGauges.Core.Base.PointF2D(125F, 215F);
            this.labelComponent3.Text = "<Value>";
            this.labelComponent3.ZOrder = -1001;
            // 
            // labelComponent4
            // 
            this.labelComponent4.AppearanceBackground.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:LimeGreen");
            this.labelComponent4.AppearanceText.TextBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Black");
            this.labelComponent4.Name = "circularGauge1_Label4";
            this.labelComponent4.Position = new DevExpress.XtraGauges.Core.Base.PointF2D(126F, 239F);
            this.labelComponent4.Size = new System.Drawing.SizeF(8F, 8F);
            this.labelComponent4.Text = "";
            this.labelComponent4.ZOrder = -1001;
            // 
            // arcScaleMarkerComponent1
            // 
            this.arcScaleMarkerComponent1.ArcScale = this.arcScaleComponent1;
            this.arcScaleMarkerComponent1.Name = "circularGauge1_Marker1";
            this.arcScaleMarkerComponent1.Shader = new DevExpress.XtraGauges.Core.Drawing.ComplexShader("Opacity[1] Colors[Style1:Blue;Style2:#00FFFFFF]");
            this.arcScaleMarkerComponent1.ShapeOffset = 10F;
            this.arcScaleMarkerComponent1.ShapeType = (DevExpress.XtraGauges.Core.Model.MarkerPointerShapeType)1;
            this.arcScaleMarkerComponent1.ZOrder = -100;
            // 
            // arcScaleMarkerComponent2
            // 
            this.arcScaleMarkerComponent2.ArcScale = this.arcScaleComponent1;
            this.arcScaleMarkerComponent2.Name = "circularGauge1_Marker2";
            this.arcScaleMarkerComponent2.Shader = new DevExpress.XtraGauges.Core.Drawing.ComplexShader("Opacity[1] Colors[Style1:Blue;Style2:#00FFFFFF]");
            this.arcScaleMarkerComponent2.ShapeOffset = 10F;
            this.arcScaleMarkerComponent2.ShapeType = (DevExpress.XtraGauges.Core.Model.MarkerPointerShapeType)1;
            this.arcScaleMarkerComponent2.ZOrder = -100;
            // 
            // arcScaleNeedleComponent1
            // 
            this.arcScaleNeedleComponent1.ArcScale = this.arcScaleComponent1;
            this.arcScaleNeedleComponent1.Name = "needle1";
            this.arcScaleNeedleComponent1.ShapeType = (DevExpress.XtraGauges.Core.Model.NeedleShapeType)3;
            this.arcScaleNeedleComponent1.ZOrder = -50;
            // 
            // arcScaleComponent2
            // 
            this.arcScaleComponent2.AppearanceMajorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent2.AppearanceMajorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent2.AppearanceMinorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent2.AppearanceMinorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent2.AppearanceTickmarkText.Font = new System.Drawing.Font("Tahoma", 11F);
            this.arcScaleComponent2.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(125F, 125F);
            this.arcScaleComponent2.EndAngle = 60F;
            this.arcScaleComponent2.MajorTickCount = 0;
            this.arcScaleComponent2.MajorTickmark.FormatString = "{0:F0}";
            this.arcScaleComponent2.MajorTickmark.ShapeOffset = -3.5F;
            this.arcScaleComponent2.MajorTickmark.ShapeType = (DevExpress.XtraGauges.Core.Model.TickmarkShapeType)11;
            this.arcScaleComponent2.MajorTickmark.TextOffset = -15F;
            this.arcScaleComponent2.MajorTickmark.TextOrientation = (DevExpress.XtraGauges.Core.Model.LabelOrientation)3;
            this.arcScaleComponent2.MaxValue = 100F;
            this.arcScaleComponent2.MinorTickCount = 0;
            this.arcScaleComponent2.MinorTickmark.ShapeType = (DevExpress.XtraGauges.Core.Model.TickmarkShapeType)10;
            this.arcScaleComponent2.Name = "circularGauge1_Scale2";
            arcScaleRange6.AppearanceRange.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Yellow");
            arcScaleRange6.EndThickness = 5F;
            arcScaleRange6.EndValue = 0F;
            arcScaleRange6.Name = "DQLow";
            arcScaleRange6.ShapeOffset = 5F;
            arcScaleRange6.StartThickness = 5F;
            arcScaleRange7.EndThickness = 5F;
            arcScaleRange7.EndValue = 0F;
            arcScaleRange7.Name = "DQNominal";
            arcScaleRange7.ShapeOffset = 5F;
            arcScaleRange7.StartThickness = 5F;
            arcScaleRange8.AppearanceRange.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Yellow");
            arcScaleRange8.EndThickness = 5F;
            arcScaleRange8.EndValue = 0F;
            arcScaleRange8.Name = "DQHigh";
            arcScaleRange8.ShapeOffset = 5F;
            arcScaleRange8.StartThickness = 5F;
            this.arcScaleComponent2.Ranges.AddRange(new DevExpress.XtraGauges.Core.Model.IRange[] {
            arcScaleRange6,
            arcScaleRange7,
            arcScaleRange8});
            this.arcScaleComponent2.StartAngle = -240F;
            this.arcScaleComponent2.Value = 50F;
            // 
            // arcScaleSpindleCapComponent1
            // 
            this.arcScaleSpindleCapComponent1.ArcScale = this.arcScaleComponent1;
            this.arcScaleSpindleCapComponent1.Name = "circularGauge1_SpindleCap1";
            this.arcScaleSpindleCapComponent1.ShapeType = (DevExpress.XtraGauges.Core.Model.SpindleCapShapeType)12;
            this.arcScaleSpindleCapComponent1.Size = new System.Drawing.SizeF(38.4F, 38.4F);
            this.arcScaleSpindleCapComponent1.ZOrder = -100;
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.ColumnCount = 1;
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.Controls.Add(this.gaugeControl1, 0, 0);
            this.tableLayoutMain.Controls.Add(this.tableLayoutAux, 0, 1);
            this.tableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.RowCount = 2;
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutMain.Size = new System.Drawing.Size(180, 260);
            this.tableLayoutMain.TabIndex = 1;
            // 
            // Gauge
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutMain);
            this.Name = "Gauge";
            this.Size = new System.Drawing.Size(180, 260);
            this.tableLayoutAux.ResumeLayout(false);
            this.tableLayoutAux.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.circularGauge1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayerComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleMarkerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleMarkerComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleNeedleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleSpindleCapComponent1)).EndInit();
            this.tableLayoutMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the nine labels at fixed cells: names in column 0, values in column 1 and units in
        /// column 2, with rows 0 to 2 following aux slots 1 to 3. GetControlFromPosition depends on
        /// this placement.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutAux;
        private DevExpress.XtraGauges.Win.GaugeControl gaugeControl1;
        private DevExpress.XtraEditors.LabelControl labelNameAux1;
        private DevExpress.XtraEditors.LabelControl labelValueAux1;
        private DevExpress.XtraEditors.LabelControl labelUnitsAux1;
        private DevExpress.XtraEditors.LabelControl labelUnitsAux3;
        private DevExpress.XtraEditors.LabelControl labelValueAux3;
        private DevExpress.XtraEditors.LabelControl labelUnitsAux2;
        private DevExpress.XtraEditors.LabelControl labelValueAux2;
        private DevExpress.XtraEditors.LabelControl labelNameAux3;
        private DevExpress.XtraEditors.LabelControl labelNameAux2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
        private DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge circularGauge1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent arcScaleBackgroundLayerComponent1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent arcScaleComponent1;
        private DevExpress.XtraGauges.Win.Base.LabelComponent labelComponent1;
        private DevExpress.XtraGauges.Win.Base.LabelComponent labelComponent2;
        private DevExpress.XtraGauges.Win.Base.LabelComponent labelComponent3;
        /// <summary>
        /// The small active-status indicator, whose background brush records whether the active
        /// channel is on.
        /// </summary>
        private DevExpress.XtraGauges.Win.Base.LabelComponent labelComponent4;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent arcScaleNeedleComponent1;
        /// <summary>
        /// Second scale, which carries only the three data-quality ranges; it has no ticks and
        /// takes the same bounds and angles as the main scale.
        /// </summary>
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent arcScaleComponent2;
        /// <summary>
        /// The two watermark markers, for the displayed minimum and maximum, drawn on the main
        /// scale.
        /// </summary>
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleMarkerComponent arcScaleMarkerComponent1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleMarkerComponent arcScaleMarkerComponent2;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent arcScaleSpindleCapComponent1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent arcScaleBackgroundLayerComponent2;
    }
}
