/*
 * Shows one realtime channel as a linear bar gauge with limit bands, data-quality bands, min/max
 * watermarks, a name label and a value box, and lets the user change the channel by dragging the
 * pointer, clicking four step buttons or typing a value. The CurrentValue and ChannelEnable
 * strings are turned into RealtimeValue objects whenever those strings or the circuit index
 * change. Each OnUpdateData call runs OnTick, which refreshes both channels, works out the wanted
 * scale, bands, value, texts, colour and watermarks, compares them with what the gauge shows, and
 * applies only the parts that differ. Dragging, stepping and typing all write back through the
 * same RealtimeValue, and _LockChannels guards the channel references across ticks, rebinding and
 * dragging. ReadWrite saves and restores the settings as XML child elements, and most setters mark
 * the control dirty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGauges.Base;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Customization;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Core.Primitive;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using Console.Shared;
using System.ComponentModel;
using System.Drawing.Design;

namespace Console
{
    /// <summary>
    /// Implements the XML and automation contracts used by its host. AutomationParent is the owner
    /// passed to the constructor, and the design-mode refresh in CurrentValue only acts when that
    /// owner is a BarPanel.
    /// </summary>
    public class Bar : UserControl, IXmlNodeSerialize, IAutomationSupport
    {
        /// <summary>
        /// Set by MouseDown only when a left press lands on the pointer marker while the step
        /// buttons are shown. It is cleared on MouseUp or as soon as the cursor leaves the
        /// background layer. While it is set, MouseMove writes values and OnTick holds back its own
        /// value update.
        /// </summary>
        private bool _Sliding;
        /// <summary>
        /// Shared lock for OnTick, UpdateCurrentValue, UpdateChannelEnable and the drag write in
        /// MouseMove, so neither channel object is replaced while another of these is using it.
        /// </summary>
        private object _LockChannels = new object();
        /// <summary>
        /// True only while ReadWrite is reading. It lets ScaleMin and ScaleMax be restored in
        /// either order without their min-not-above-max check rejecting a value against the
        /// previous setting.
        /// </summary>
        private bool _Loading;
        /// <summary>
        /// Recomputed on every OnTick from the enable channel. With no enable channel it simply
        /// follows ShowButtons. MouseDown and CanEdit both refuse input when it is false.
        /// </summary>
        private bool _SliderEnabled = true;
        private string _ID = ""; //APID
        /// <summary>
        /// Channel name exactly as configured, before BcTS circuit mapping. An empty string means
        /// no channel, which lets the scale setters draw a fixed scale directly.
        /// </summary>
        private string _CurrentValue = "";
        private string _ChannelEnable = "";
        private string _Label = "";
        /// <summary>
        /// Translated form of _Label. When it is empty, OnTick shows the channel's own label;
        /// otherwise its %&lt;...&gt;% placeholders are filled from channel values.
        /// </summary>
        private string _DisplayLabel = "";
        /// <summary>
        /// Stays -1 until the CircuitIndex setter runs. It is passed both to the BcTS channel-name
        /// mapping and to the label placeholder substitution.
        /// </summary>
        private int _CircuitIndex = -1;
        /// <summary>
        /// This field and the two after it hold the number parsed by EditValue_Validating.
        /// EditValue_Validated reads back whichever one matches the channel's type, so the two
        /// handlers must run as a pair.
        /// </summary>
        private double _dEditValue;
        private ulong _ui64EditValue;
        private long _i64EditValue;
        /// <summary>
        /// Set by most configuration setters and cleared at the end of ReadWrite, so after a load
        /// or save it reports false until something changes.
        /// </summary>
        private bool _Dirty;
        private Color _ScaleColor = Color.MediumTurquoise;
        private Color _LabelColor = Color.White;
        private Font _LabelFont = Shared.Defaults.DefaultFont;
        private Font _ScaleFont = Shared.Defaults.DefaultFont;
        private RealtimeValue _rvCurrent;
        private RealtimeValue _rvEnable;
        private RealtimeValue.UNIT_SYSTEM_TYPE _UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.BOTH;
        private RealtimeValue.PRECISION_TYPE _Precision = RealtimeValue.PRECISION_TYPE.NONE;
        private RealtimeValue.LABEL_FIELD_TYPE _LabelField = RealtimeValue.LABEL_FIELD_TYPE.NORMAL;
        /// <summary>
        /// AUTO makes OnTick take the scale range from the channel's DISPLAY_MIN and DISPLAY_MAX
        /// fields. Any other value uses ScaleMin and ScaleMax.
        /// </summary>
        private Panels.SCALING_TYPE _Scaling;
        /// <summary>
        /// Both bounds start at 0. Outside loading, the setters keep the minimum at or below the
        /// maximum by ignoring values that would cross.
        /// </summary>
        private float _ScaleMin;
        private float _ScaleMax;
        private RealtimeValue.PRECISION_TYPE _ScalePrecision = RealtimeValue.PRECISION_TYPE.NONE;
        private bool _Selected;
        private bool _ShowButtons;
        private bool _ShowLabel = true;
        private bool _ShowValue = true;
        private bool _ShowWaterMarks = true;
        /// <summary>
        /// Step sizes for the outer and inner buttons. UpdateIncrements copies them, with signs,
        /// into the button Tags that btnStep_Click reads.
        /// </summary>
        private double _LargeIncrement = 10.0;
        private double _SmallIncrement = 1.0;
        /// <summary>
        /// A negative width, such as this default of -1, makes SetButtonWidth auto-size the four
        /// button columns.
        /// </summary>
        private int _ButtonWidth = -1;
        /// <summary>
        /// True only while editValue is enabled for typing. It stops OnTick from overwriting the
        /// text and disables the step buttons.
        /// </summary>
        private bool _Editing;

        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// Bit flags that OnTick ORs together while comparing wanted and shown state; for example a
        /// new value with new text gives CH_VALUE | CH_LABEL_VALUE = 0x3. Each set bit later
        /// selects one block of gauge updates, and CH_NONE (0) means nothing is redrawn.
        /// </summary>
        [Flags]
        private enum CHANGE_TYPE : int
        {
            CH_NONE = 0,
            CH_VALUE = 0x1,
            CH_LABEL_VALUE = 0x2,
            CH_LABEL_NAME = 0x4,
            CH_SCALE = 0x8,
            CH_LIMIT_VALUES = 0x10,
            CH_DATA_QUALITY = 0x20,
            CH_LIMIT_STATUS = 0x40,
            CH_WATERMARKS = 0x80
        }

        /// <summary>
        /// Builds the designer controls first, because every line after InitializeComponent wires
        /// events or sets properties on those controls.
        /// </summary>
        public Bar(IAutomationSupport _Parent)
        {
            AutomationParent = _Parent;
            InitializeComponent();

            // Without hit testing on the pointer marker, the CalcHitInfo call in MouseDown could
            // not report a valid hit, so dragging could never start.
            linearScaleMarkerComponent1.HitTestEnabled = true;
            gaugeControl1.MouseDown += gaugeControl1_MouseDown;
            gaugeControl1.MouseUp += gaugeControl1_MouseUp;
            gaugeControl1.MouseMove += gaugeControl1_MouseMove;
            // Fills the button Tags before the click handlers are attached. btnStep_Click unboxes
            // each Tag as a double, so the Tags must already hold one.
            UpdateIncrements();
            btnStepDown1.Click += btnStep_Click;
            btnStepDown2.Click += btnStep_Click;
            btnStepUp1.Click += btnStep_Click;
            btnStepUp2.Click += btnStep_Click;

            // The bar starts read-only: the step buttons are hidden, and Editing = false disables
            // editValue because CanEdit is false while buttons are hidden.
            ShowButtons = false;
            Editing = false;

            // The control is registered in AutomatedProperties only while it has a window handle,
            // and removed again when the handle is destroyed.
            HandleDestroyed += Bar_HandleDestroyed;
            HandleCreated += Bar_HandleCreated;

            // Drops are accepted so a channel can be dragged onto the bar; the shared helpers are
            // told to target the CurrentValue property.
            DragEnter += Bar_DragEnter;
            DragDrop += Bar_DragDrop;
            AllowDrop = true;

            // The outer limit labels use the red limit colour and the inner warning labels use
            // yellow, matching the band colours OnTick draws for alarm states.
            labelHighLimit.Appearance.ForeColor = labelLowLimit.Appearance.ForeColor = Panels.Common.LimitColorRed;
            labelHighWarn.Appearance.ForeColor = labelLowWarn.Appearance.ForeColor = Panels.Common.LimitColorYellow;

            // EnterMoveNextControl makes Enter move focus away from the box, which raises
            // Validating and, if that passes, Validated, which writes the value.
            editValue.Validating += EditValue_Validating;
            editValue.Validated += EditValue_Validated;
            editValue.EnterMoveNextControl = true;
            editValue.KeyDown += EditValue_KeyDown;

        }

        /// <summary>
        /// Escape restores the text the box had before editing, leaves edit mode and marks the key
        /// handled, so nothing is written to the channel.
        /// </summary>
        private void EditValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                editValue.EditValue = editValue.OldEditValue;
                Editing = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Parses the typed text according to the channel's type flags: BIG_INT is tried first,
        /// then INTEGER, and otherwise double. Setting e.Cancel keeps focus in the box, so
        /// Validated does not run and the user must correct or escape. With no channel bound,
        /// nothing is checked.
        /// </summary>
        private void EditValue_Validating(object sender, CancelEventArgs e)
        {
            if (_rvCurrent != null)
            {
                // Is Big Integer?
                if (_rvCurrent.Flags.HasFlag(RDB.Flags.BIG_INT))
                {
                    if (ulong.TryParse(editValue.Text, out _ui64EditValue))
                    {
                        // The clip range is the gauge scale's current minimum and maximum.
                        // ValidateInput takes the parsed field by ref and returns error text,
                        // where empty means accepted, so whatever it leaves in the field is what
                        // Validated later writes.
                        editValue.ErrorText = _rvCurrent.ValidateInput(ref _ui64EditValue, new RealtimeValue.ClipRange((double)((ILinearScale)linearGauge1.Scales[0]).MinValue, (double)((ILinearScale)linearGauge1.Scales[0]).MaxValue));
                        if (!string.IsNullOrEmpty(editValue.ErrorText))
                        {
                            e.Cancel = true;
                            // A rejected value is also reported to the rest of the system by
                            // sending the error text as a $NOTIFY message through Mailbox.Send.
                            Mailbox.Send(@"\\.\mailslot\Softpanel", @"\\.\mailslot\Softpanel", $"$NOTIFY;LEVEL=3;TEXT={editValue.ErrorText}");
                        }
                    }
                    else
                    {
                        // Text that does not parse as an unsigned 64-bit number (for example "-5"
                        // or "abc") is refused silently, with no notification.
                        e.Cancel = true;
                    }
                }
                // Is Integer?
                else if (_rvCurrent.Flags.HasFlag(RDB.Flags.INTEGER))
                {
                    if (long.TryParse(editValue.Text, out _i64EditValue))
                    {
                        editValue.ErrorText = _rvCurrent.ValidateInput(ref _i64EditValue, new RealtimeValue.ClipRange((double)((ILinearScale)linearGauge1.Scales[0]).MinValue, (double)((ILinearScale)linearGauge1.Scales[0]).MaxValue));
                        if (!string.IsNullOrEmpty(editValue.ErrorText))
                        {
                            e.Cancel = true;
                            Mailbox.Send(@"\\.\mailslot\Softpanel", @"\\.\mailslot\Softpanel", $"$NOTIFY;LEVEL=3;TEXT={editValue.ErrorText}");
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
                // Must be double
                else if (double.TryParse(editValue.Text, out _dEditValue))
                {
                    editValue.ErrorText = _rvCurrent.ValidateInput(ref _dEditValue, new RealtimeValue.ClipRange((double)((ILinearScale)linearGauge1.Scales[0]).MinValue, (double)((ILinearScale)linearGauge1.Scales[0]).MaxValue));
                    if (!string.IsNullOrEmpty(editValue.ErrorText))
                    {
                        e.Cancel = true;
                        Mailbox.Send(@"\\.\mailslot\Softpanel", @"\\.\mailslot\Softpanel", $"$NOTIFY;LEVEL=3;TEXT={editValue.ErrorText}");
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Picks the parsed field by the same flag order as Validating, so the value written is the
        /// one that passed validation. Edit mode ends whether or not a channel is bound.
        /// </summary>
        private void EditValue_Validated(object sender, EventArgs e)
        {
            if (_rvCurrent != null)
            {
                object value;
                if (_rvCurrent.Flags.HasFlag(RDB.Flags.BIG_INT))
                {
                    value = _ui64EditValue;
                }
                else if (_rvCurrent.Flags.HasFlag(RDB.Flags.INTEGER))
                {
                    value = _i64EditValue;
                }
                else
                {
                    value = _dEditValue;
                }
                _rvCurrent.Write(value, true);
            }
            Editing = false;
        }

        /// <summary>
        /// Delegates to the shared helper, naming CurrentValue as the property a dropped channel is
        /// applied to.
        /// </summary>
        private void Bar_DragDrop(object sender, DragEventArgs e)
        {
            Panels.Common.DragDropChannelHelper(this, "CurrentValue", sender, e);
        }

        private void Bar_DragEnter(object sender, DragEventArgs e)
        {
            Panels.Common.DragEnterChannelHelper(sender, e);
        }

        private void Bar_HandleCreated(object sender, EventArgs e)
        {
            Shared.AutomatedProperties.Add(this);
        }

        private void Bar_HandleDestroyed(object sender, EventArgs e)
        {
            Shared.AutomatedProperties.Remove(this);
        }

        /// <summary>
        /// Stores signed offsets in the four button Tags so one click handler serves all of them.
        /// With the defaults, "&lt;" holds -1.0, "&lt;&lt;" holds -10.0, "&gt;" holds 1.0 and
        /// "&gt;&gt;" holds 10.0.
        /// </summary>
        private void UpdateIncrements()
        {
            btnStepDown1.Tag = -_SmallIncrement;
            btnStepDown2.Tag = -_LargeIncrement;
            btnStepUp1.Tag = _SmallIncrement;
            btnStepUp2.Tag = _LargeIncrement;
        }

        /// <summary>
        /// Adds the clicked button's Tag offset to the channel's current value and writes the
        /// result. It returns without writing when no channel is bound or CanEdit is false. Integer
        /// types are summed in decimal so the result can be clamped to the type's range instead of
        /// wrapping around.
        /// </summary>
        private void btnStep_Click(object sender, EventArgs e)
        {
            if (_rvCurrent == null)
            {
                return;
            }

            if (!CanEdit)
            {
                return;
            }

            DevExpress.XtraEditors.SimpleButton button = sender as DevExpress.XtraEditors.SimpleButton;

            if (_rvCurrent.Flags.HasFlag(RDB.Flags.BIG_INT))
            {
                ulong startingValue = _rvCurrent.ValueUInt64;
                decimal newValue = new decimal(startingValue);
                // The Tag is unboxed as a double, which only works because UpdateIncrements always
                // stores doubles there.
                decimal offset = new decimal((double)button.Tag);
                // Decimal arithmetic keeps out-of-range sums intact for clamping. For example, a
                // value of 3 with the "<<" step of -10 gives -7, which the next check clamps to 0
                // before the cast back to ulong.
                newValue += offset;

                // Just stepping new value - not checking against valid range.
                if (newValue < decimal.Zero)
                {
                    newValue = decimal.Zero;
                }
                else if (newValue > ulong.MaxValue)
                {
                    newValue = ulong.MaxValue;
                }

                _rvCurrent.Write((ulong)newValue, true);
            }
            else if (_rvCurrent.Flags.HasFlag(RDB.Flags.INTEGER))
            {
                long startingValue = _rvCurrent.ValueInt64;
                decimal newValue = new decimal(startingValue);
                decimal offset = new decimal((double)button.Tag);
                // Same pattern for signed channels: a value near long.MaxValue plus 10 goes above
                // long.MaxValue in decimal and is clamped there instead of overflowing when cast.
                newValue += offset;

                // Just stepping new value - not checking against valid range.
                if (newValue < long.MinValue)
                {
                    newValue = long.MinValue;
                }
                else if (newValue > long.MaxValue)
                {
                    newValue = long.MaxValue;
                }

                _rvCurrent.Write((long)newValue, true);
            }
            else
            {
                // Floating channels step from the display value, not a raw value. If the display
                // value cannot be read, the click writes nothing.
                double offset = (double)button.Tag;
                double newValue = 0;
                if (!_rvCurrent.GetDisplayValue(ref newValue))
                {
                    return;
                }
                newValue += offset;
                // Just stepping new value - not checking against valid range.
                _rvCurrent.Write(newValue, true);
            }

        }

        /// <summary>
        /// Draws the selection frame inside the 1-pixel padding that the Selected setter adds.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Selected)
            {
                Shared.DrawingHelper.DrawSelection(e.Graphics, ClientRectangle);
            }

        }

        /// <summary>
        /// Saves or restores the bar's settings as child elements of node. APID and ButtonWidth go
        /// through the shared helper in both directions; everything else is handled by hand. On
        /// read, a missing element leaves its property unchanged. Enum.Parse, int.Parse and
        /// bool.Parse throw on text they cannot read.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            Shared.Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");
            Shared.Xml.ReadWritePropertyElement<int>(Read, node, this, "ButtonWidth", -1);

            if (Read)
            {
                // _Loading lets the ScaleMin and ScaleMax setters accept values in whatever order
                // they appear. For example, restoring min 200 before max 500 while the old max is
                // 0 would otherwise be ignored.
                _Loading = true;
                // Values
                XmlNode temp = node.SelectSingleNode("CurrentValue");
                if (temp != null)
                {
                    // Setting CurrentValue rebinds the channel at once, so the ScalePrecision set
                    // below formats tick labels against the new channel.
                    CurrentValue = temp.InnerText;
                }
                temp = node.SelectSingleNode("ChannelEnable");
                if (temp != null)
                {
                    ChannelEnable = temp.InnerText;
                }
                // Read Label
                temp = node.SelectSingleNode("Label");
                if (temp != null)
                {
                    Label = temp.InnerText;
                }
                // Precision
                temp = node.SelectSingleNode("ScalePrecision");
                if (temp != null)
                {
                    ScalePrecision = (RealtimeValue.PRECISION_TYPE)Enum.Parse(typeof(RealtimeValue.PRECISION_TYPE), temp.InnerText);
                }
                // Scaling
                temp = node.SelectSingleNode("Scaling");
                if (temp != null)
                {
                    Scaling = (Panels.SCALING_TYPE)Enum.Parse(typeof(Panels.SCALING_TYPE), temp.InnerText);
                }
                temp = node.SelectSingleNode("ScaleMin");
                if (temp != null)
                {
                    // Invariant culture is tried first because the write branch stores numbers
                    // that way. If that fails, float.Parse in the current culture is tried, which
                    // covers text such as "1,5" saved under a comma-decimal culture.
                    ScaleMin = float.TryParse(temp.InnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : float.Parse(temp.InnerText);
                }
                temp = node.SelectSingleNode("ScaleMax");
                if (temp != null)
                {
                    ScaleMax = float.TryParse(temp.InnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : float.Parse(temp.InnerText);
                }
                temp = node.SelectSingleNode("MajorTickCount");
                if (temp != null)
                {
                    MajorTickCount = int.Parse(temp.InnerText);
                }
                temp = node.SelectSingleNode("MinorTickCount");
                if (temp != null)
                {
                    MinorTickCount = int.Parse(temp.InnerText);
                }
                temp = node.SelectSingleNode("Slider");
                if (temp != null)
                {
                    // The element is named Slider but controls ShowButtons, so saved files keep
                    // this name.
                    ShowButtons = bool.Parse(temp.InnerText);
                }
                temp = node.SelectSingleNode("LargeIncrement");
                if (temp != null)
                {
                    // Increment setters also refresh the button Tags, so restored steps take
                    // effect immediately.
                    LargeIncrement = double.TryParse(temp.InnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : double.Parse(temp.InnerText);
                }
                temp = node.SelectSingleNode("SmallIncrement");
                if (temp != null)
                {
                    SmallIncrement = double.TryParse(temp.InnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : double.Parse(temp.InnerText);
                }
                _Loading = false;
            }
            else
            {
                // Current Value
                XmlNode temp = node.OwnerDocument.CreateElement("CurrentValue");
                temp.InnerText = _CurrentValue;
                node.AppendChild(temp);
                // Channel Enable
                temp = node.OwnerDocument.CreateElement("ChannelEnable");
                temp.InnerText = _ChannelEnable;
                node.AppendChild(temp);
                // Label
                temp = node.OwnerDocument.CreateElement("Label");
                temp.InnerText = Label; // Do Not Use _Label
                node.AppendChild(temp);
                // Precision
                temp = node.OwnerDocument.CreateElement("ScalePrecision");
                temp.InnerText = _ScalePrecision.ToString();
                node.AppendChild(temp);
                // Scaling
                temp = node.OwnerDocument.CreateElement("Scaling");
                temp.InnerText = _Scaling.ToString();
                node.AppendChild(temp);
                // Scale Min
                temp = node.OwnerDocument.CreateElement("ScaleMin");
                // Floats and doubles are written with the invariant culture so the read branch's
                // first TryParse succeeds on any machine.
                temp.InnerText = _ScaleMin.ToString(System.Globalization.CultureInfo.InvariantCulture);
                node.AppendChild(temp);
                // Scale Max
                temp = node.OwnerDocument.CreateElement("ScaleMax");
                temp.InnerText = _ScaleMax.ToString(System.Globalization.CultureInfo.InvariantCulture);
                node.AppendChild(temp);
                // Major Tick Count
                temp = node.OwnerDocument.CreateElement("MajorTickCount");
                // Tick counts are read straight from the gauge scale, so they record whatever
                // SysLimits.Enforce allowed when they were set.
                temp.InnerText = MajorTickCount.ToString();
                node.AppendChild(temp);
                // Minor Tick Count
                temp = node.OwnerDocument.CreateElement("MinorTickCount");
                temp.InnerText = MinorTickCount.ToString();
                node.AppendChild(temp);
                // Slider
                temp = node.OwnerDocument.CreateElement("Slider");
                temp.InnerText = ShowButtons.ToString();
                node.AppendChild(temp);
                // Large Increment
                temp = node.OwnerDocument.CreateElement("LargeIncrement");
                temp.InnerText = LargeIncrement.ToString(System.Globalization.CultureInfo.InvariantCulture);
                node.AppendChild(temp);
                // Small Increment
                temp = node.OwnerDocument.CreateElement("SmallIncrement");
                temp.InnerText = SmallIncrement.ToString(System.Globalization.CultureInfo.InvariantCulture);
                node.AppendChild(temp);
            }
            // Clears the dirty flag after either direction, since the stored XML and the control
            // now agree.
            _Dirty = false;
        }

        /// <summary>
        /// Starts a drag only if the slider is enabled, the channel is not read-only, the left
        /// button is pressed on the pointer marker, and the step buttons are shown.
        /// </summary>
        private void gaugeControl1_MouseDown(object sender, MouseEventArgs e)
        {
            if (!_SliderEnabled)
            {
                return;
            }

            if (_rvCurrent != null)
            {
                if (RDB.IsChanReadOnly(_rvCurrent.GetName()))
                {
                    return;
                }
            }

            // Hit testing is done on the pointer marker, so pressing elsewhere on the gauge does
            // not start a drag.
            BaseHitInfo hitInfobg1 = linearScaleMarkerComponent1.CalcHitInfo(e.Location);
            if (hitInfobg1.IsValid && e.Button == MouseButtons.Left)
            {
                if (_ShowButtons)
                {
                    _Sliding = true;
                }
            }
        }

        /// <summary>
        /// Converts the cursor position into a scale value, writes it to the channel under the
        /// lock, and moves the level and pointer at once. The drag stops as soon as the cursor
        /// leaves the background layer.
        /// </summary>
        private void gaugeControl1_MouseMove(object sender, MouseEventArgs e)
        {
            if (_Sliding)
            {
                BasePrimitiveHitInfo hitInfobg1 = linearScaleBackgroundLayerComponent1.CalcHitInfo(e.Location);
                _Sliding = hitInfobg1.IsValid;
            }
            if (_Sliding)
            {
                float scalePercent = 0;
                ICustomizationFrameClient frame = linearScaleBackgroundLayerComponent1;
                if (frame == null)
                {
                    return;
                }
                // The scale's own coordinates run across 250 units, so the pixel offset is
                // rescaled to that span. For example, on a horizontal gauge 125 pixels wide with
                // the cursor 50 pixels from the left, the scale factor is 2 and scalePercent is
                // 250 - 100 = 150. Horizontal use is mirrored to match the rotated layout.
                if (Orientation == ScaleOrientation.Horizontal)
                {
                    float yPos = e.X - frame.Bounds.Left;
                    float yScale = 250 / frame.Bounds.Width;
                    scalePercent = 250 - (yPos * yScale);
                }
                else
                {
                    float yPos = e.Y - frame.Bounds.Top;
                    float yScale = 250 / frame.Bounds.Height;
                    scalePercent = (yPos * yScale);
                }
                // PointToPercent only needs the scale-axis coordinate, so x is passed as 0. The 0
                // to 1 fraction is restricted before PercentToValue, so dragging past either end
                // pins the value at that end.
                float relPos = linearScaleComponent1.PointToPercent(new PointF(0, scalePercent));    // 0-1
                float fValue = linearScaleComponent1.PercentToValue(Panels.Common.RestrictValue(relPos, 0, 1));
                if (_rvCurrent != null)
                {
                    lock (_LockChannels)
                    {
                        // Is Integer?
                        if (_rvCurrent.Flags.HasFlag(RDB.Flags.INTEGER))
                        {
                            // The float is widened to decimal so it can be clamped to the long
                            // range before the cast, instead of overflowing.
                            decimal newValue = new decimal(fValue);
                            if (newValue > long.MaxValue)
                            {
                                newValue = long.MaxValue;
                            }
                            else if (newValue < long.MinValue)
                            {
                                newValue = long.MinValue;
                            }
                            _rvCurrent.Write((long)newValue, true);
                        }
                        // Is Big Integer?
                        else if (_rvCurrent.Flags.HasFlag(RDB.Flags.BIG_INT))
                        {
                            decimal newValue = new decimal(fValue);
                            if (newValue > ulong.MaxValue)
                            {
                                newValue = ulong.MaxValue;
                            }
                            else if (newValue < 0)
                            {
                                newValue = 0;
                            }
                            _rvCurrent.Write((ulong)newValue, true);
                        }
                        else
                        {
                            // Floating channels take the dragged float directly, without the range
                            // checks used by the edit box.
                            _rvCurrent.Write((double)fValue, true);
                        }
                    }
                }
                // The level and pointer follow the cursor immediately. OnTick meanwhile skips its
                // own value update while _Sliding is set, so the two do not fight.
                linearScaleLevelComponent1.Value = (float)fValue;
                linearScaleMarkerComponent1.Value = (float)fValue;
            }
        }

        /// <summary>
        /// Releasing any mouse button ends the drag.
        /// </summary>
        private void gaugeControl1_MouseUp(object sender, MouseEventArgs e)
        {
            _Sliding = false;
        }

        /// <summary>
        /// Runs one refresh under _LockChannels. It reads the enable and value channels, computes
        /// every target (scale range, limit bands, data-quality bands, value, texts, level colour
        /// and watermarks), and flags each one that differs from what the gauge shows. It then
        /// applies only the flagged parts, so a steady channel causes no redraw. Nothing past the
        /// button state changes if no channel is bound or its display value cannot be read.
        /// </summary>
        private void OnTick()
        {
            CHANGE_TYPE ctType = CHANGE_TYPE.CH_NONE;

            lock (_LockChannels)
            {
                // With no enable channel, the default makes the slider enabled exactly when the
                // step buttons are shown. An enable channel overrides this, and anything above 0.5
                // counts as on.
                double enableValue = _ShowButtons ? 1.0 : 0.0;
                if (_rvEnable != null)
                {
                    _rvEnable.OnUpdateData();
                    _rvEnable.GetDisplayValue(ref enableValue);
                }
                _SliderEnabled = (enableValue > 0.5);
                // Button state is set after _SliderEnabled because CanEdit reads it; the buttons
                // are also disabled while the text box is being edited.
                btnStepDown1.Enabled = btnStepDown2.Enabled = btnStepUp1.Enabled = btnStepUp2.Enabled = (this.Editing == false && CanEdit == true);
                if (_rvCurrent != null)
                {
                    _rvCurrent.OnUpdateData();

                    // GetDisplayValue fills dValue by ref; the initial 0 is only a placeholder. If
                    // no display value is available, this tick changes nothing on the gauge.
                    decimal dValue = 0.0M; // just need some arbitrary value to kickstart it
                    if (_rvCurrent.GetDisplayValue(ref dValue))
                    {
                        bool BigInt = _rvCurrent.IsBigInt;
                        bool Integer = (_rvCurrent.Flags.HasFlag(RDB.Flags.INTEGER));
                        // An InvalidCastException anywhere in this block, such as from the
                        // StyleShader cast below when the level uses another shader type, abandons
                        // the rest of this tick without applying any flagged change.
                        try
                        {
                            float fMin = (linearGauge1.Scales[0] as LinearScaleComponent).MinValue;
                            // The lower bound comes from the channel's DISPLAY_MIN in AUTO
                            // scaling, or from ScaleMin otherwise.
                            float fDispMin = (Scaling == Panels.SCALING_TYPE.AUTO) ? (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.DISPLAY_MIN) : ScaleMin;
                            // The lower bound is floored by type: long.MinValue for big channels
                            // that are also INTEGER, 0 for other big channels, and -1E28 for all
                            // others. The upper bound below is capped the same way with
                            // long.MaxValue, ulong.MaxValue or 1E28.
                            if (BigInt)
                            {
                                if (Integer)
                                {
                                    if (fDispMin < (float)long.MinValue)
                                    {
                                        fDispMin = (float)long.MinValue;
                                    }
                                }
                                else if (fDispMin < 0)
                                {
                                    fDispMin = 0;
                                }
                            }
                            else
                            {
                                if (fDispMin < -1E28f)
                                {
                                    fDispMin = -1E28f;
                                }
                            }
                            // Any difference from the gauge's current minimum sets CH_SCALE, which
                            // later resets every scale's range.
                            if (fDispMin != fMin)
                            {
                                // Scale range has changed since last time
                                foreach (LinearScaleComponent lsc in linearGauge1.Scales)
                                {
                                    ctType |= CHANGE_TYPE.CH_SCALE;
                                }
                            }

                            float fMax = (linearGauge1.Scales[0] as LinearScaleComponent).MaxValue;
                            float fDispMax = (Scaling == Panels.SCALING_TYPE.AUTO) ? (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.DISPLAY_MAX) : ScaleMax;
                            if (_rvCurrent.IsBigInt)
                            {
                                if (Integer)
                                {
                                    if (fDispMax > (float)long.MaxValue)
                                    {
                                        fDispMax = (float)long.MaxValue;
                                    }
                                }
                                else if (fDispMax > (float)ulong.MaxValue)
                                {
                                    fDispMax = (float)ulong.MaxValue;
                                }
                            }
                            else
                            {
                                if (fDispMax > 1E28f)
                                {
                                    fDispMax = 1E28f;
                                }
                            }
                            if (fDispMax != fMax)
                            {
                                // Scale range has changed since last time
                                foreach (LinearScaleComponent lsc in linearGauge1.Scales)
                                {
                                    ctType |= CHANGE_TYPE.CH_SCALE;
                                }
                            }
                            // Limits
                            bool enableLimits = _rvCurrent.LimitsActive;
                            float fLimitShow = 0;
                            _rvCurrent.GetFieldValue(RealtimeValue.RTField.LIMIT_SHOW, ref fLimitShow, false);
                            bool fLimAnunFlg = fLimitShow > 0.5f;
                            float lolo = (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.LOLO);
                            float lo = (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.LO);
                            float hi = (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.HI);
                            float hihi = (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.HIHI);
                            labelLowLimit.Text = (fLimAnunFlg) ? _rvCurrent.FormatValue(lolo) : "";
                            labelLowWarn.Text = (fLimAnunFlg) ? _rvCurrent.FormatValue(lo) : "";
                            labelHighWarn.Text = (fLimAnunFlg) ? _rvCurrent.FormatValue(hi) : "";
                            labelHighLimit.Text = (fLimAnunFlg) ? _rvCurrent.FormatValue(hihi) : "";
                            // With limits inactive, every band edge collapses to the display
                            // minimum, so all five limit bands have zero width. Otherwise each
                            // edge is the channel limit restricted to the display range with
                            // RestrictValue.
                            float fLowLowRange = (enableLimits == false) ? fDispMin : lolo;
                            fLowLowRange = Panels.Common.RestrictValue(fLowLowRange, fDispMin, fDispMax);
                            float fLoWarnRange = (enableLimits == false) ? fDispMin : lo;
                            fLoWarnRange = Panels.Common.RestrictValue(fLoWarnRange, fDispMin, fDispMax);
                            float fHiWarnRange = (enableLimits == false) ? fDispMin : hi;
                            fHiWarnRange = Panels.Common.RestrictValue(fHiWarnRange, fDispMin, fDispMax);
                            float fHiHighRange = (enableLimits == false) ? fDispMin : hihi;
                            fHiHighRange = Panels.Common.RestrictValue(fHiHighRange, fDispMin, fDispMax);
                            // RangeBars 0 to 4 form a chain from the display minimum up through
                            // lolo, lo, hi and hihi to the top. For example, with range 0 to 100
                            // and limits 10, 20, 80, 90 the bands span 0-10, 10-20, 20-80, 80-90
                            // and 90-100. Any edge that differs from the gauge sets
                            // CH_LIMIT_VALUES.
                            var RangeBars = linearGauge1.RangeBars;
                            if (fDispMin != RangeBars[0].AnchorValue)
                            {
                                ctType |= CHANGE_TYPE.CH_LIMIT_VALUES;
                            }
                            if (fLowLowRange != RangeBars[0].Value)
                            {
                                ctType |= CHANGE_TYPE.CH_LIMIT_VALUES;
                            }
                            if (fLoWarnRange != RangeBars[1].Value)
                            {
                                ctType |= CHANGE_TYPE.CH_LIMIT_VALUES;
                            }
                            if (fHiWarnRange != RangeBars[2].Value)
                            {
                                ctType |= CHANGE_TYPE.CH_LIMIT_VALUES;
                            }
                            if (fHiHighRange != RangeBars[3].Value)
                            {
                                ctType |= CHANGE_TYPE.CH_LIMIT_VALUES;
                            }
                            // With limits active the last band runs to the display maximum;
                            // otherwise it ends at the collapsed hihi edge, leaving no visible
                            // band.
                            float fLimitRange = (enableLimits) ? fDispMax : fHiHighRange;
                            if (fLimitRange != RangeBars[4].Value)
                            {
                                ctType |= CHANGE_TYPE.CH_LIMIT_VALUES;
                            }
                            // Data Quality
                            bool dataQualityEnableLimits = _rvCurrent.DataQualityActive;
                            float dqBad = (dataQualityEnableLimits) ? (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.DATA_QUALITY_LOWEST) : fDispMin;
                            dqBad = Panels.Common.RestrictValue(dqBad, fDispMin, fDispMax);
                            float dqQuestionable = (dataQualityEnableLimits) ? (float)_rvCurrent.GetDisplayValue(RealtimeValue.RTField.DATA_QUALITY_LOW) : fDispMin;
                            dqQuestionable = Panels.Common.RestrictValue(dqQuestionable, fDispMin, fDispMax);
                            if (fDispMin != RangeBars[5].AnchorValue)
                            {
                                ctType |= CHANGE_TYPE.CH_DATA_QUALITY;
                            }
                            if (dqBad != (RangeBars[5].Value))
                            {
                                ctType |= CHANGE_TYPE.CH_DATA_QUALITY;
                            }
                            if (dqQuestionable != (RangeBars[6].Value))
                            {
                                ctType |= CHANGE_TYPE.CH_DATA_QUALITY;
                            }
                            float fTopRange = (dataQualityEnableLimits) ? fDispMax : dqQuestionable;
                            if (fTopRange != (RangeBars[7].Value))
                            {
                                ctType |= CHANGE_TYPE.CH_DATA_QUALITY;
                            }
                            // Value
                            float fValue = Panels.Common.RestrictValue((float)dValue, fDispMin, fDispMax);
                            if (fValue != linearScaleLevelComponent1.Value)
                            {
                                ctType |= CHANGE_TYPE.CH_VALUE;
                            }

                            // The value box shows the channel value, a space and the units. Any
                            // mismatch with the current text sets CH_LABEL_VALUE.
                            string strVal = $"{_rvCurrent.Value} {_rvCurrent.Units}";
                            if (strVal != editValue.Text)
                            {
                                ctType |= CHANGE_TYPE.CH_LABEL_VALUE;
                            }

                            // The name label uses the channel label unless a Label is configured;
                            // in that case the placeholders between %< and >% are replaced with
                            // channel values for the current circuit.
                            string text = _rvCurrent.Label;
                            if (!string.IsNullOrEmpty(_DisplayLabel))
                            {
                                text = RDB.ReplaceChannelValues(_DisplayLabel, "%<", ">%", _CircuitIndex);
                            }
                            // Check for change
                            if (text != labelName.Text)
                            {
                                ctType |= CHANGE_TYPE.CH_LABEL_NAME;
                            }
                            // During a drag the incoming value is ignored so the pointer stays
                            // under the cursor; MouseMove is already moving it.
                            if (_Sliding)
                            {
                                // Sliding position don't let the user change
                                ctType &= ~CHANGE_TYPE.CH_VALUE;
                            }

                            // The level colour is read from the current shader. When that is not a
                            // StyleShader, Transparent stands in, so the comparison below still
                            // works.
                            var currentshader = linearScaleLevelComponent1.Shader;
                            var currentstyleshader = currentshader as StyleShader;
                            Color currentColor = currentstyleshader != null ? currentstyleshader.StyleColor1 : Color.Transparent;
                            Color limitColor = currentColor;
                            StyleShader limitShader = null;
                            // Status
                            if (enableLimits)
                            {
                                float limitStatus = 0;
                                // ALARM_STAT picks the colour: below 0.5 is green, below 2.5 is
                                // yellow, below 4.5 is red, and anything higher keeps the current
                                // colour. The existing shader is reused unless it is Empty; in
                                // that case a new StyleShader with a transparent second colour is
                                // prepared.
                                if (_rvCurrent.GetFieldValue(RealtimeValue.RTField.ALARM_STAT, ref limitStatus, false))
                                {
                                    if (BaseColorShader.Empty != currentshader)
                                    {
                                        limitShader = (StyleShader)currentshader;
                                    }
                                    else
                                    {
                                        limitShader = new StyleShader();
                                        limitShader.StyleColor2 = Color.Transparent;
                                    }
                                    if (limitStatus < 0.5f)
                                    {
                                        limitColor = Panels.Common.LimitColorGreen;
                                    }
                                    else if (limitStatus < 2.5f)
                                    {
                                        limitColor = Panels.Common.LimitColorYellow;
                                    }
                                    else if (limitStatus < 4.5f)
                                    {
                                        limitColor = Panels.Common.LimitColorRed;
                                    }

                                    if (limitColor != currentColor || currentshader != limitShader)
                                    {
                                        ctType |= CHANGE_TYPE.CH_LIMIT_STATUS;
                                    }
                                }
                            }
                            else if (currentshader != BaseColorShader.Empty)
                            {
                                ctType |= CHANGE_TYPE.CH_LIMIT_STATUS;
                            }
                            // A change in ShowWaterMarks shows up here as the watermark markers'
                            // Renderable state differing, which is how a setter-only property
                            // takes effect on the next tick.
                            if (linearScaleMarkerComponent3.Renderable != _ShowWaterMarks)
                            {
                                ctType |= CHANGE_TYPE.CH_WATERMARKS;
                            }
                            // Marker 3 carries the channel's displayed minimum and marker 2 its
                            // maximum. Both are restricted to the display range, and a changed
                            // value replaces the previous one in these locals before it is
                            // applied.
                            float? prevWaterMarkerMin = linearScaleMarkerComponent3.Value;
                            float? prevWaterMarkerMax = linearScaleMarkerComponent2.Value;
                            if (_ShowWaterMarks)
                            {
                                float dMarkerMin = Panels.Common.RestrictValue((float)_rvCurrent.DisplayValueMin, fDispMin, fDispMax);
                                if (prevWaterMarkerMin != dMarkerMin)
                                {
                                    prevWaterMarkerMin = (float)dMarkerMin;
                                    ctType |= CHANGE_TYPE.CH_WATERMARKS;
                                }
                                float dMarkerMax = Panels.Common.RestrictValue((float)_rvCurrent.DisplayValueMax, fDispMin, fDispMax);
                                if (prevWaterMarkerMax != dMarkerMax)
                                {
                                    prevWaterMarkerMax = (float)dMarkerMax;
                                    ctType |= CHANGE_TYPE.CH_WATERMARKS;
                                }
                            }
                            // Update UI
                            if (ctType != 0)
                            {
                                // Handle each type of change
                                if (ctType.HasFlag(CHANGE_TYPE.CH_SCALE))
                                {
                                    linearGauge1.Scales.BeginUpdate();
                                    foreach (LinearScaleComponent lsc in linearGauge1.Scales)
                                    {
                                        lsc.MinValue = fDispMin;
                                        lsc.MaxValue = fDispMax;
                                    }
                                    linearGauge1.Scales.EndUpdate();
                                }

                                if (ctType.HasFlag(CHANGE_TYPE.CH_LIMIT_VALUES))
                                {
                                    linearGauge1.RangeBars.BeginUpdate();
                                    // Each band is anchored at the previous band's end, so the
                                    // limit edges tile the scale without gaps.
                                    RangeBars[0].AnchorValue = fDispMin;    // for background
                                    RangeBars[0].Value = fLowLowRange;
                                    RangeBars[1].AnchorValue = fLowLowRange; // for each new color
                                    RangeBars[1].Value = fLoWarnRange;
                                    RangeBars[2].AnchorValue = fLoWarnRange; // for each new color
                                    RangeBars[2].Value = fHiWarnRange;
                                    RangeBars[3].AnchorValue = fHiWarnRange; // for each new color
                                    RangeBars[3].Value = fHiHighRange;
                                    RangeBars[4].AnchorValue = fHiHighRange; // for each new color
                                    RangeBars[4].Value = fLimitRange;
                                    linearGauge1.RangeBars.EndUpdate();
                                }

                                if (ctType.HasFlag(CHANGE_TYPE.CH_DATA_QUALITY))
                                {
                                    linearGauge1.RangeBars.BeginUpdate();
                                    RangeBars[5].AnchorValue = fDispMin;    // for background
                                    RangeBars[5].Value = dqBad;
                                    RangeBars[6].AnchorValue = dqBad; // for each new color
                                    RangeBars[6].Value = dqQuestionable;
                                    RangeBars[7].AnchorValue = dqQuestionable; // for each new color
                                    RangeBars[7].Value = fTopRange;
                                    linearGauge1.RangeBars.EndUpdate();
                                }

                                if (ctType.HasFlag(CHANGE_TYPE.CH_VALUE))
                                {
                                    linearScaleLevelComponent1.BeginUpdate();
                                    linearScaleLevelComponent1.Value = fValue;
                                    linearScaleLevelComponent1.EndUpdate();

                                    linearScaleMarkerComponent1.BeginUpdate();
                                    linearScaleMarkerComponent1.Value = fValue;
                                    linearScaleMarkerComponent1.EndUpdate();
                                }

                                // The text is not replaced while the user is typing, even if the
                                // channel value changed.
                                if (ctType.HasFlag(CHANGE_TYPE.CH_LABEL_VALUE) && _Editing == false)
                                {
                                    editValue.Text = strVal;
                                }

                                if (ctType.HasFlag(CHANGE_TYPE.CH_LABEL_NAME))
                                {
                                    labelName.Text = text;
                                }

                                if (ctType.HasFlag(CHANGE_TYPE.CH_LIMIT_STATUS))
                                {
                                    // When a colour was chosen, the shared or new StyleShader gets
                                    // it and is attached if it is not already the level's shader.
                                    // When no colour was chosen, the level falls back to the Empty
                                    // shader.
                                    linearScaleLevelComponent1.Shader.BeginUpdate();
                                    if (limitShader != null)
                                    {
                                        limitShader.StyleColor1 = limitColor;
                                        if (limitShader != linearScaleLevelComponent1.Shader)
                                        {
                                            linearScaleLevelComponent1.Shader = limitShader;
                                        }
                                    }
                                    else
                                    {
                                        linearScaleLevelComponent1.Shader = BaseColorShader.Empty;
                                    }
                                    linearScaleLevelComponent1.Shader.EndUpdate();
                                }
                                if (ctType.HasFlag(CHANGE_TYPE.CH_WATERMARKS))
                                {
                                    linearScaleMarkerComponent3.BeginUpdate();
                                    linearScaleMarkerComponent2.BeginUpdate();
                                    linearScaleMarkerComponent3.Renderable = linearScaleMarkerComponent2.Renderable = _ShowWaterMarks;
                                    if (_ShowWaterMarks)
                                    {
                                        // The watermark values are set only when visible; hidden
                                        // markers keep their last positions.
                                        linearScaleMarkerComponent2.Value = prevWaterMarkerMax;
                                        linearScaleMarkerComponent3.Value = prevWaterMarkerMin;
                                    }
                                    linearScaleMarkerComponent3.EndUpdate();
                                    linearScaleMarkerComponent2.EndUpdate();
                                }
                            }
                        }
                        catch (InvalidCastException) { }
                    }
                }
            }
        }

        /// <summary>
        /// Public entry point for periodic refreshes. The scale setters also call it in design mode
        /// so edits show immediately.
        /// </summary>
        public void OnUpdateData()
        {
            OnTick();
        }

        /// <summary>
        /// Re-resolves both channel names, for example after the circuit index changes.
        /// </summary>
        public void UpdateHandles()
        {
            UpdateCurrentValue();
            UpdateChannelEnable();
        }

        public bool IsDirty
        {
            get { return _Dirty; }
            set { _Dirty = value; }
        }

        /// <summary>
        /// Removes the control from AutomatedProperties before changing _ID and adds it back
        /// afterwards, so the registration is redone with the new value.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)]
        [Shared.DisplayNameLocalized(typeof(Shared.Resources), "APID")]
        [Shared.DescriptionLocalized(typeof(Shared.Resources), "APID_DESC")]
        public string APID
        {
            get
            {
                return _ID;
            }
            set
            {
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                _Dirty = true;
            }
        }

        /// <summary>
        /// Stores the channel name and rebinds _rvCurrent. In design mode, an owning BarPanel is
        /// also refreshed at once so the change shows without a running tick.
        /// </summary>
        [Shared.AutomationEnabled]
        [Editor(typeof(NumericChannelEditor), typeof(UITypeEditor))]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "BAR_CHANNEL")]
        [Shared.DescriptionLocalized(typeof(PanelsResources), "BAR_CHANNEL_DESC")]
        [Shared.ConsoleBrowsable(true, false)] //Console
        public string CurrentValue
        {
            get
            {
                return _CurrentValue;
            }
            set
            {
                _CurrentValue = value;
                UpdateCurrentValue();
                if (AppInfo.DesignMode)
                {
                    var bp = AutomationParent as BarPanel;
                    if (bp != null)
                    {
                        bp.OnUpdateData();
                        bp.OnUpdateUI();
                    }
                }
                _Dirty = true;
            }
        }

        /// <summary>
        /// Maps the configured name through the circuit index, creates a RealtimeValue, and copies
        /// the unit system, precision and label-field settings onto it, since a new object would
        /// not have them. When creation yields null, the raw name is shown as the label and the
        /// value box is cleared.
        /// </summary>
        private void UpdateCurrentValue()
        {
            lock (_LockChannels)
            {
                string channelName = _CurrentValue;

                channelName = BcTS.GetBcTSChannelName(channelName, _CircuitIndex);

                _rvCurrent = RealtimeValue.Create(channelName, -1);

                if (_rvCurrent != null)
                {
                    _rvCurrent.UnitSystem = UnitSystem;
                    _rvCurrent.Precision = Precision;
                    _rvCurrent.LabelField = LabelField;
                    // Tick label formatting depends on the channel, so it is rebuilt whenever the
                    // channel changes.
                    UpdateScalePrecision();
                }
                else
                {
                    Action act = new Action(() =>
                    {
                        labelName.Text = _CurrentValue;
                        editValue.Text = "";
                    });
                    // The setter can run off the UI thread. In that case the label update is
                    // queued with BeginInvoke instead of touching controls directly.
                    if (InvokeRequired)
                    {
                        BeginInvoke(act);
                    }
                    else
                    {
                        act();
                    }
                }

            }
        }

        /// <summary>
        /// Names the channel that gates user input; OnTick and CanEdit treat a value at or below
        /// 0.5 as disabled.
        /// </summary>
        [Shared.AutomationEnabled]
        [Editor(typeof(NumericChannelEditor), typeof(UITypeEditor))]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "BAR_CHANNEL_ENABLE")]
        [Shared.DescriptionLocalized(typeof(PanelsResources), "BAR_CHANNEL_ENABLE_DESC")]
        [Shared.ConsoleBrowsable(true, false)] //Console
        public string ChannelEnable
        {
            get
            {
                return _ChannelEnable;
            }
            set
            {
                _ChannelEnable = value;
                UpdateChannelEnable();
                _Dirty = true;
            }
        }

        /// <summary>
        /// Rebinds the enable channel with the same circuit mapping. A null result simply leaves
        /// input gated by ShowButtons alone.
        /// </summary>
        private void UpdateChannelEnable()
        {
            lock (_LockChannels)
            {
                string channelName = _ChannelEnable;
                channelName = BcTS.GetBcTSChannelName(channelName, _CircuitIndex);
                _rvEnable = RealtimeValue.Create(channelName, -1);
            }
        }

        /// <summary>
        /// Stores the raw label and its translation. An empty value clears the translation, so
        /// OnTick falls back to the channel label.
        /// </summary>
        [Shared.AutomationEnabled]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LABEL")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "BAR_LABEL")]
        [Shared.ConsoleBrowsable(true, false)] //Console
        public string Label
        {
            get
            {
                return _Label;
            }
            set
            {
                _Label = value;
                if (!string.IsNullOrEmpty(value))
                {
                    _DisplayLabel = Shared.Translate.TranslateString(_Label);
                }
                else
                {
                    _DisplayLabel = "";
                }
                _Dirty = true;
            }
        }

        /// <summary>
        /// Write-only; each new index re-resolves both channel names through BcTS.
        /// </summary>
        public int CircuitIndex
        {
            set
            {
                _CircuitIndex = value;
                UpdateHandles();
            }
        }

        /// <summary>
        /// Rotates the gauge and flips the tick-label text direction to suit it: bottom-to-top
        /// labels when horizontal, left-to-right when vertical.
        /// </summary>
        public ScaleOrientation Orientation
        {
            get
            {
                return linearGauge1.Orientation;
            }
            set
            {
                if (linearGauge1.Orientation != value)
                {
                    linearGauge1.Orientation = value;
                    (linearScaleComponent1 as DevExpress.XtraGauges.Core.Model.LinearScale).MajorTickmark.TextOrientation = (value == ScaleOrientation.Horizontal) ? LabelOrientation.BottomToTop : LabelOrientation.LeftToRight;
                }
                _Dirty = true;
            }
        }

        /// <summary>
        /// Acts on the first background layer, the only one the designer creates.
        /// </summary>
        public BackgroundLayerShapeType BackgroundShapeType
        {
            get
            {
                return (linearGauge1.BackgroundLayers[0] as DevExpress.XtraGauges.Core.Model.LinearScaleBackgroundLayer).ShapeType;
            }
            set
            {
                (linearGauge1.BackgroundLayers[0] as DevExpress.XtraGauges.Core.Model.LinearScaleBackgroundLayer).ShapeType = value;
            }
        }

        public LevelShapeSetType LevelShapeType
        {
            get
            {
                return (linearGauge1.Levels[0] as DevExpress.XtraGauges.Core.Model.LinearScaleLevel).ShapeType;
            }
            set
            {
                (linearGauge1.Levels[0] as DevExpress.XtraGauges.Core.Model.LinearScaleLevel).ShapeType = value;
            }
        }
        /// <summary>
        /// Markers[0] is the draggable pointer; the two watermark markers are not affected.
        /// </summary>
        public MarkerPointerShapeType MarkerShapeType
        {
            get
            {
                return (linearGauge1.Markers[0] as DevExpress.XtraGauges.Core.Model.LinearScaleMarker).ShapeType;
            }
            set
            {
                (linearGauge1.Markers[0] as DevExpress.XtraGauges.Core.Model.LinearScaleMarker).ShapeType = value;
            }
        }

        /// <summary>
        /// One solid brush is shared by the tick text and both tick-mark borders, so they always
        /// match.
        /// </summary>
        public Color ScaleColor
        {
            get
            {
                return _ScaleColor;
            }
            set
            {
                _ScaleColor = value;
                BrushObject brush = new SolidBrushObject(_ScaleColor);
                linearGauge1.Scales[0].AppearanceTickmarkText.TextBrush = brush;
                linearGauge1.Scales[0].AppearanceMajorTickmark.BorderBrush = brush;
                linearGauge1.Scales[0].AppearanceMinorTickmark.BorderBrush = brush;
            }
        }

        /// <summary>
        /// Also sets the disabled text colour of editValue, because the box is disabled whenever it
        /// is not being edited and would otherwise use the default colour.
        /// </summary>
        public Color LabelColor
        {
            get
            {
                return _LabelColor;
            }
            set
            {
                _LabelColor = value;
                labelName.Appearance.ForeColor = value;
                editValue.Properties.AppearanceDisabled.ForeColor = value;
            }
        }

        /// <summary>
        /// Layout of the value row is suspended while the box font changes, so the row is laid out
        /// once with the new height.
        /// </summary>
        public Font LabelFont
        {
            get
            {
                return _LabelFont;
            }
            set
            {
                _LabelFont = value;
                labelName.Appearance.Font = value;
                {
                    tableLayoutPanel2.SuspendLayout();
                    editValue.Font = value;
                    tableLayoutPanel2.ResumeLayout(true);
                }
            }
        }

        public Font ScaleFont
        {
            get
            {
                return _ScaleFont;
            }
            set
            {
                _ScaleFont = value;

                linearGauge1.Scales[0].AppearanceTickmarkText.Font = _ScaleFont;
            }
        }

        /// <summary>
        /// Kept locally and pushed to the current channel if one exists. UpdateCurrentValue
        /// reapplies it to each new channel object.
        /// </summary>
        public RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem
        {
            get
            {
                return _UnitSystem;
            }
            set
            {
                _UnitSystem = value;

                if (_rvCurrent != null)
                {
                    _rvCurrent.UnitSystem = value;
                }
            }
        }

        /// <summary>
        /// Like UnitSystem, stored here and reapplied whenever the channel is recreated.
        /// </summary>
        public RealtimeValue.PRECISION_TYPE Precision
        {
            get
            {
                return _Precision;
            }
            set
            {
                _Precision = value;

                if (_rvCurrent != null)
                {
                    _rvCurrent.Precision = value;
                }
            }
        }

        public RealtimeValue.LABEL_FIELD_TYPE LabelField
        {
            get
            {
                return _LabelField;
            }
            set
            {
                _LabelField = value;

                if (_rvCurrent != null)
                {
                    _rvCurrent.LabelField = value;
                }
            }
        }

        public string DisplayName { get; set; }


        /// <summary>
        /// In design mode a refresh runs at once. With no channel and FIXED scaling, the scale is
        /// drawn directly, because OnTick does nothing without a bound channel.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALING")]
        public Panels.SCALING_TYPE Scaling
        {
            get
            {
                return _Scaling;
            }
            set
            {
                _Scaling = value;

                _Dirty = true;

                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                }

                if (_CurrentValue == "" && Scaling == Panels.SCALING_TYPE.FIXED)
                {
                    UpdateFixedScaleWithNoChannel();
                }
            }
        }

        /// <summary>
        /// Outside loading, a minimum above the current maximum is ignored without error; for
        /// example, with max 100, setting 150 leaves the minimum unchanged.
        /// </summary>
        [Shared.AutomationEnabled]
        [Shared.ConsoleBrowsable(true, false)] //Console
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_MIN")]
        [Shared.DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_MIN_DESC")]
        public float ScaleMin
        {
            get
            {
                return _ScaleMin;
            }
            set
            {
                if (_Loading == false && value > _ScaleMax)
                {
                    return;
                }

                _ScaleMin = value;

                _Dirty = true;

                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                }

                if (_CurrentValue == "" && Scaling == Panels.SCALING_TYPE.FIXED)
                {
                    UpdateFixedScaleWithNoChannel();
                }
            }
        }

        /// <summary>
        /// Mirror of ScaleMin: outside loading, a maximum below the current minimum is ignored.
        /// </summary>
        [Shared.AutomationEnabled]
        [Shared.ConsoleBrowsable(true, false)] //Console
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_MAX")]
        [Shared.DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_MAX_DESC")]
        public float ScaleMax
        {
            get
            {
                return _ScaleMax;
            }
            set
            {
                if (_Loading == false && value < _ScaleMin)
                {
                    return;
                }

                _ScaleMax = value;

                _Dirty = true;

                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                }

                if (_CurrentValue == "" && Scaling == Panels.SCALING_TYPE.FIXED)
                {
                    UpdateFixedScaleWithNoChannel();
                }

            }
        }

        /// <summary>
        /// Wraps the numeric format from GetNumericFormat in a composite placeholder; for example,
        /// a returned F2 becomes {0:F2} for the major tick labels.
        /// </summary>
        private void UpdateScalePrecision()
        {
            string FormatString = Shared.RealtimeValue.GetNumericFormat(_rvCurrent, _ScalePrecision);
            (linearGauge1.Scales[0] as DevExpress.XtraGauges.Core.Model.LinearScale).MajorTickmark.FormatString = "{0:" + FormatString + "}";
        }

        /// <summary>
        /// Applies the new format to the tick labels immediately.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)] //Console
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "GAUGE_SCALE_PRECISION")]
        [Shared.DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_PRECISION_DESC")]
        [Shared.AutomationEnabled]
        public RealtimeValue.PRECISION_TYPE ScalePrecision
        {
            get
            {
                return _ScalePrecision;
            }
            set
            {
                _ScalePrecision = value;
                UpdateScalePrecision();
            }
        }

        /// <summary>
        /// Reads and writes the gauge scale directly, passing new values through SysLimits.Enforce
        /// with bounds 0 and 100.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)] //Console
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "GAUGE_MAJOR_TICK_COUNT")]
        [Shared.DescriptionLocalized(typeof(PanelsResources), "GAUGE_MAJOR_TICK_COUNT_DESC")]
        [Shared.AutomationEnabled]
        public int MajorTickCount
        {
            get
            {
                return (linearGauge1.Scales[0] as DevExpress.XtraGauges.Core.Model.LinearScale).MajorTickCount;
            }
            set
            {
                (linearGauge1.Scales[0] as DevExpress.XtraGauges.Core.Model.LinearScale).MajorTickCount = Shared.SysLimits.Enforce(value, 0, 100);
                _Dirty = true;
            }
        }

        [Shared.ConsoleBrowsable(true, false)] //Console
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_SCALE")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "GAUGE_MINOR_TICK_COUNT")]
        [Shared.DescriptionLocalized(typeof(PanelsResources), "GAUGE_MINOR_TICK_COUNT_DESC")]
        [Shared.AutomationEnabled]
        public int MinorTickCount
        {
            get
            {
                return (linearGauge1.Scales[0] as DevExpress.XtraGauges.Core.Model.LinearScale).MinorTickCount;
            }
            set
            {
                (linearGauge1.Scales[0] as DevExpress.XtraGauges.Core.Model.LinearScale).MinorTickCount = Shared.SysLimits.Enforce(value, 0, 100);
                _Dirty = true;
            }
        }

        internal bool ShowLabel
        {
            get { return _ShowLabel; }
            set
            {
                _ShowLabel = value;
                if (_ShowLabel)
                {
                    labelName.Show();
                }
                else
                {
                    labelName.Hide();
                }
            }
        }

        /// <summary>
        /// Shows or hides the whole value row, including the step buttons and the edit box.
        /// </summary>
        internal bool ShowValue
        {
            get { return _ShowValue; }
            set
            {
                _ShowValue = value;
                if (_ShowValue)
                {
                    tableLayoutPanel2.Show();
                }
                else
                {
                    tableLayoutPanel2.Hide();
                }
            }
        }

        /// <summary>
        /// Only stores the flag; OnTick notices the difference on the next tick and shows or hides
        /// the watermark markers.
        /// </summary>
        public bool ShowWaterMarks
        {
            get { return _ShowWaterMarks; }
            set { _ShowWaterMarks = value; }
        }

        /// <summary>
        /// The getter reports the horizontal factor only; the setter scales the pointer uniformly
        /// in both directions.
        /// </summary>
        public float MarkerSize
        {
            get
            {
                return (float)(linearScaleMarkerComponent1 as DevExpress.XtraGauges.Core.Model.LinearScaleMarker).ShapeScale.XFactor;
            }
            set
            {
                (linearScaleMarkerComponent1 as DevExpress.XtraGauges.Core.Model.LinearScaleMarker).ShapeScale = new FactorF2D((float)value, (float)value);
            }
        }

        private Color LevelForeColor
        {
            get
            {
                return (linearScaleLevelComponent1.Shader as DevExpress.XtraGauges.Core.Drawing.StyleShader).StyleColor1;
            }
            set
            {
                (linearScaleLevelComponent1.Shader as DevExpress.XtraGauges.Core.Drawing.StyleShader).StyleColor1 = value;
            }
        }

        private Color LevelBackColor
        {
            get
            {
                return (linearScaleLevelComponent1.Shader as DevExpress.XtraGauges.Core.Drawing.StyleShader).StyleColor2;
            }
            set
            {
                (linearScaleLevelComponent1.Shader as DevExpress.XtraGauges.Core.Drawing.StyleShader).StyleColor2 = value;
            }

        }

        /// <summary>
        /// Adds 1 pixel of padding while selected, so the frame OnPaint draws does not overlap the
        /// child controls, and repaints.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
                Padding = new Padding(_Selected ? 1 : 0);
                Invalidate();
            }
        }

        /// <summary>
        /// Showing the buttons is what enables dragging, stepping and typing; hiding them ends any
        /// edit in progress. The four buttons change together with layout suspended.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)] //Console
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "BAR_SHOW_BUTTONS")]
        [Shared.DescriptionLocalized(typeof(PanelsResources), "BAR_SHOW_BUTTONS_DESC")]
        public bool ShowButtons
        {
            get
            {
                return _ShowButtons;
            }
            set
            {
                _ShowButtons = value;
                {
                    tableLayoutPanel2.SuspendLayout();
                    btnStepDown2.Visible = _ShowButtons;
                    btnStepDown1.Visible = _ShowButtons;
                    btnStepUp1.Visible = _ShowButtons;
                    btnStepUp2.Visible = _ShowButtons;
                    tableLayoutPanel2.ResumeLayout(true);
                }
                if (!value)
                {
                    Editing = false;
                }
                _Dirty = true;
            }
        }

        /// <summary>
        /// Stores the outer step size and refreshes the button Tags so the next click uses it.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)] //Console
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "BAR_INCREMENT_LARGE")]
        [Shared.DescriptionLocalized(typeof(PanelsResources), "BAR_INCREMENT_LARGE_DESC")]
        [Shared.AutomationEnabled]
        public double LargeIncrement
        {
            get
            {
                return _LargeIncrement;
            }
            set
            {
                _LargeIncrement = value;
                UpdateIncrements();
                _Dirty = true;
            }
        }

        [Shared.ConsoleBrowsable(true, false)] //Console
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "BAR_INCREMENT_SMALL")]
        [Shared.DescriptionLocalized(typeof(PanelsResources), "BAR_INCREMENT_SMALL_DESC")]
        [Shared.AutomationEnabled]
        public double SmallIncrement
        {
            get
            {
                return _SmallIncrement;
            }
            set
            {
                _SmallIncrement = value;
                UpdateIncrements();
                _Dirty = true;
            }
        }

        /// <summary>
        /// Columns 0, 1, 3 and 4 hold the step buttons; column 2, the value box, is left to take
        /// the remaining width.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)] //Console
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(PanelsResources), "BAR_BUTTON_WIDTH")]
        [Shared.DescriptionLocalized(typeof(PanelsResources), "BAR_BUTTON_WIDTH_DESC")]
        public int ButtonWidth
        {
            get
            {
                return _ButtonWidth;
            }
            set
            {
                _ButtonWidth = value;
                _Dirty = true;
                SetButtonWidth(0, _ButtonWidth);
                SetButtonWidth(1, _ButtonWidth);
                SetButtonWidth(3, _ButtonWidth);
                SetButtonWidth(4, _ButtonWidth);
            }
        }

        /// <summary>
        /// Writable property for the values shown in the editValue box.
        /// When editing, allows the contents to be changed, validated and
        /// then written back to the channel. Used in Automation
        /// </summary>
        [Shared.AutomationEnabled]
        public string DisplayedValue
        {
            // OnTick fills the box as value, space and units; the getter passes that text through
            // BeforeFirstWhitespace.
            get
            {
                return editValue.Text.BeforeFirstWhitespace();
            }
            // Only acts when CanEdit holds, and the text is put in the box first. Integer and
            // big-integer text is written straight to the channel once it parses. Double text is
            // written only if ValidateInput accepts it within the scale's range. Text that parses
            // for none of these only changes the box.
            set
            {
                if (CanEdit)
                {
                    editValue.Text = value;
                    // clip input
                    if (_rvCurrent != null)
                    {
                        // Is Big Integer?
                        if (_rvCurrent.Flags.HasFlag(RDB.Flags.BIG_INT))
                        {
                            if (ulong.TryParse(editValue.Text, out ulong newValue))
                            {
                                // Just set new value - not checking against valid range.
                                _rvCurrent.Write(newValue, true);
                                return;
                            }
                        }
                        // Is Integer?
                        else if (_rvCurrent.Flags.HasFlag(RDB.Flags.INTEGER))
                        {
                            if (long.TryParse(editValue.Text, out long newValue))
                            {
                                // Just set new value - not checking against valid range.
                                _rvCurrent.Write(newValue, true);
                                return;
                            }
                        }
                        // Must be double
                        else if (double.TryParse(editValue.Text, out double newValue))
                        {
                            if (string.IsNullOrEmpty(_rvCurrent.ValidateInput(ref newValue, new RealtimeValue.ClipRange((double)((ILinearScale)linearGauge1.Scales[0]).MinValue, (double)((ILinearScale)linearGauge1.Scales[0]).MaxValue))))
                            {
                                _rvCurrent.Write(newValue, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Columns 0 and 2 of the gauge row hold the low and high limit label panels. The designer
        /// gives both a width of 0, so the limit labels stay hidden until this is set; the getter
        /// reports column 0.
        /// </summary>
        public int LimitsWidth
        {
            get
            {
                return (int)tableLayoutPanel3.ColumnStyles[0].Width;
            }
            set
            {
                tableLayoutPanel3.ColumnStyles[0].Width = tableLayoutPanel3.ColumnStyles[2].Width = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Applies one font to all six limit labels, including the fixed Low and High captions; the
        /// getter reports the high-limit label's font.
        /// </summary>
        public Font LimitsFont
        {
            get
            {
                return labelHighLimit.Font;
            }
            set
            {
                labelHigh.Font = labelLow.Font = labelHighLimit.Font = labelLowLimit.Font = labelHighWarn.Font = labelLowWarn.Font = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// A negative width auto-sizes the column; otherwise the column is given that absolute
        /// pixel width.
        /// </summary>
        private void SetButtonWidth(int Column, int Width)
        {
            if (Width < 0)
            {
                tableLayoutPanel2.ColumnStyles[Column].SizeType = SizeType.AutoSize;
            }
            else
            {
                tableLayoutPanel2.ColumnStyles[Column].SizeType = SizeType.Absolute;
                {
                    tableLayoutPanel2.ColumnStyles[Column].Width = Width;
                }
            }
        }

        /// <summary>
        /// Input is allowed only when buttons are shown, a channel is bound, the slider is enabled,
        /// and the channel is not read-only. An enable channel whose value can be read and is below
        /// 0.5 also blocks input; an unreadable one does not.
        /// </summary>
        private bool CanEdit
        {
            get
            {
                if (!_ShowButtons)
                {
                    return false;
                }
                if (_rvCurrent == null)
                {
                    return false;
                }

                if (!_SliderEnabled)
                {
                    return false;
                }

                double enableValue = 1.0;
                if (_rvEnable != null)
                {
                    if (_rvEnable.GetDisplayValue(ref enableValue) && enableValue < 0.5)
                    {
                        return false;
                    }
                }

                if (RDB.IsChanReadOnly(_rvCurrent.GetName()))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Requests are reduced to what CanEdit allows. Entering edit mode loads the raw channel
        /// value without units, focuses the box and selects all its text, so typing replaces it.
        /// Leaving edit mode disables the box.
        /// </summary>
        private bool Editing
        {
            get
            {
                return _Editing;
            }
            set
            {
                bool enable = value && CanEdit;
                if (enable)
                {
                    editValue.Text = _rvCurrent.Value;
                }
                if (enable)
                {
                    editValue.Focus();
                    editValue.SelectAll();
                }
                editValue.Enabled = enable;
                _Editing = enable;
            }
        }

        /// <summary>
        /// Clamps a value to the gauge scale's range; for example, with a 0 to 50 scale, 60 becomes
        /// 50 and -5 becomes 0.
        /// </summary>
        private double ClipValue(double dValue)
        {
            if (dValue > (double)((ILinearScale)linearGauge1.Scales[0]).MaxValue)
            {
                dValue = (double)((ILinearScale)linearGauge1.Scales[0]).MaxValue;
            }
            else if (dValue < (double)((ILinearScale)linearGauge1.Scales[0]).MinValue)
            {
                dValue = (double)((ILinearScale)linearGauge1.Scales[0]).MinValue;
            }
            return dValue;
        }

        /// <summary>
        /// The designer attaches this to double-clicks on both the value row and the box, and
        /// either one starts editing when CanEdit permits.
        /// </summary>
        private void labelValue_DoubleClick(object sender, EventArgs e)
        {
            Editing = true;
        }

        /// <summary>
        /// Draws a fixed scale when no channel is bound. It applies ScaleMin and ScaleMax, clears
        /// the limit labels, collapses all eight bands to the minimum, and hides both watermarks.
        /// </summary>
        private void UpdateFixedScaleWithNoChannel()
        {
            linearGauge1.Scales.BeginUpdate();
            foreach (LinearScaleComponent lsc in linearGauge1.Scales)
            {
                lsc.MinValue = _ScaleMin;
                lsc.MaxValue = _ScaleMax;
            }
            linearGauge1.Scales.EndUpdate();
            labelLowLimit.Text = "";
            labelLowWarn.Text = "";
            labelHighWarn.Text = "";
            labelHighLimit.Text = "";
            float fLowLowRange = _ScaleMin;
            fLowLowRange = Panels.Common.RestrictValue(fLowLowRange, _ScaleMin, _ScaleMax);
            float fLoWarnRange = _ScaleMin;
            fLoWarnRange = Panels.Common.RestrictValue(fLoWarnRange, _ScaleMin, _ScaleMax);
            float fHiWarnRange = _ScaleMin;
            fHiWarnRange = Panels.Common.RestrictValue(fHiWarnRange, _ScaleMin, _ScaleMax);
            float fHiHighRange = _ScaleMin;
            fHiHighRange = Panels.Common.RestrictValue(fHiHighRange, _ScaleMin, _ScaleMax);
            var RangeBars = linearGauge1.RangeBars;
            linearGauge1.RangeBars.BeginUpdate();
            RangeBars[0].AnchorValue = _ScaleMin;    // for background
            RangeBars[0].Value = fLowLowRange;
            RangeBars[1].AnchorValue = fLowLowRange; // for each new color
            RangeBars[1].Value = fLoWarnRange;
            RangeBars[2].AnchorValue = fLoWarnRange; // for each new color
            RangeBars[2].Value = fHiWarnRange;
            RangeBars[3].AnchorValue = fHiWarnRange; // for each new color
            RangeBars[3].Value = fHiHighRange;
            RangeBars[4].AnchorValue = fHiHighRange; // for each new color
            RangeBars[4].Value = _ScaleMin;
            float fDqBad = _ScaleMin;
            fDqBad = Panels.Common.RestrictValue(fDqBad, _ScaleMin, _ScaleMax);
            float fDqQuestionable = _ScaleMin;
            fDqQuestionable = Panels.Common.RestrictValue(fDqQuestionable, _ScaleMin, _ScaleMax);
            RangeBars[5].AnchorValue = _ScaleMin;    // for background
            RangeBars[5].Value = fDqBad;
            RangeBars[6].AnchorValue = fDqBad; // for each new color
            RangeBars[6].Value = fDqQuestionable;
            RangeBars[7].AnchorValue = fDqQuestionable; // for each new color
            RangeBars[7].Value = _ScaleMin;
            linearGauge1.RangeBars.EndUpdate();
            linearScaleMarkerComponent3.BeginUpdate();
            linearScaleMarkerComponent2.BeginUpdate();
            linearScaleMarkerComponent3.Renderable = linearScaleMarkerComponent2.Renderable = false;
            linearScaleMarkerComponent2.Value = _ScaleMin;
            linearScaleMarkerComponent3.Value = _ScaleMin;
            linearScaleMarkerComponent3.EndUpdate();
            linearScaleMarkerComponent2.EndUpdate();
        }

        /// <summary>
        /// Disposes the designer container and then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelName = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnStepDown2 = new DevExpress.XtraEditors.SimpleButton();
            this.btnStepDown1 = new DevExpress.XtraEditors.SimpleButton();
            this.btnStepUp1 = new DevExpress.XtraEditors.SimpleButton();
            this.btnStepUp2 = new DevExpress.XtraEditors.SimpleButton();
            this.editValue = new DevExpress.XtraEditors.TextEdit();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.labelHighWarn = new DevExpress.XtraEditors.LabelControl();
            this.labelHighLimit = new DevExpress.XtraEditors.LabelControl();
            this.labelHigh = new DevExpress.XtraEditors.LabelControl();
            this.gaugeControl1 = new DevExpress.XtraGauges.Win.GaugeControl();
            this.linearGauge1 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearGauge();
            this.linearScaleBackgroundLayerComponent1 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleBackgroundLayerComponent();
            this.linearScaleComponent1 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleComponent();
            this.linearScaleLevelComponent1 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleLevelComponent();
            this.linearScaleMarkerComponent1 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleMarkerComponent();
            this.linearScaleMarkerComponent2 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleMarkerComponent();
            this.linearScaleMarkerComponent3 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleMarkerComponent();
            this.linearScaleRangeBarComponent1 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent();
            this.linearScaleRangeBarComponent2 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent();
            this.linearScaleRangeBarComponent3 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent();
            this.linearScaleRangeBarComponent4 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent();
            this.linearScaleRangeBarComponent5 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent();
            this.linearScaleRangeBarComponent6 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent();
            this.linearScaleRangeBarComponent7 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent();
            this.linearScaleRangeBarComponent8 = new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.labelLow = new DevExpress.XtraEditors.LabelControl();
            this.labelLowLimit = new DevExpress.XtraEditors.LabelControl();
            this.labelLowWarn = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editValue.Properties)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linearGauge1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleLevelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleMarkerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleMarkerComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleMarkerComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent8)).BeginInit();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.labelName, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(198, 145);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labelName
            // 
            this.labelName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelName.Appearance.Options.UseTextOptions = true;
            this.labelName.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelName.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this.labelName.Location = new System.Drawing.Point(71, 109);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(55, 13);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "<Channel>";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 5;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Controls.Add(this.btnStepDown2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnStepDown1, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnStepUp1, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnStepUp2, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.editValue, 2, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 125);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(198, 20);
            this.tableLayoutPanel2.TabIndex = 2;
            this.tableLayoutPanel2.DoubleClick += new System.EventHandler(this.labelValue_DoubleClick);
            // 
            // btnStepDown2
            // 
            this.btnStepDown2.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepDown2.Appearance.Options.UseFont = true;
            this.btnStepDown2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStepDown2.Location = new System.Drawing.Point(0, 0);
            this.btnStepDown2.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepDown2.Name = "btnStepDown2";
            this.btnStepDown2.Size = new System.Drawing.Size(22, 20);
            this.btnStepDown2.TabIndex = 1;
            this.btnStepDown2.Text = "<<";
            // 
            // btnStepDown1
            // 
            this.btnStepDown1.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepDown1.Appearance.Options.UseFont = true;
            this.btnStepDown1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStepDown1.Location = new System.Drawing.Point(22, 0);
            this.btnStepDown1.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepDown1.Name = "btnStepDown1";
            this.btnStepDown1.Size = new System.Drawing.Size(20, 20);
            this.btnStepDown1.TabIndex = 2;
            this.btnStepDown1.Text = "<";
            // 
            // btnStepUp1
            // 
            this.btnStepUp1.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepUp1.Appearance.Options.UseFont = true;
            this.btnStepUp1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStepUp1.Location = new System.Drawing.Point(156, 0);
            this.btnStepUp1.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepUp1.Name = "btnStepUp1";
            this.btnStepUp1.Size = new System.Drawing.Size(20, 20);
            this.btnStepUp1.TabIndex = 3;
            this.btnStepUp1.Text = ">";
            // 
            // btnStepUp2
            // 
            this.btnStepUp2.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStepUp2.Appearance.Options.UseFont = true;
            this.btnStepUp2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStepUp2.Location = new System.Drawing.Point(176, 0);
            this.btnStepUp2.Margin = new System.Windows.Forms.Padding(0);
            this.btnStepUp2.Name = "btnStepUp2";
            this.btnStepUp2.Size = new System.Drawing.Size(22, 20);
            this.btnStepUp2.TabIndex = 4;
            this.btnStepUp2.Text = ">>";
            // 
            // editValue
            // 
            this.editValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editValue.EditValue = "<Value> <Units>";
            this.editValue.Enabled = false;
            this.editValue.Location = new System.Drawing.Point(42, 0);
            this.editValue.Margin = new System.Windows.Forms.Padding(0);
            this.editValue.Name = "editValue";
            this.editValue.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.editValue.Properties.Appearance.Options.UseBackColor = true;
            this.editValue.Properties.Appearance.Options.UseTextOptions = true;
            this.editValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editValue.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            this.editValue.Properties.AppearanceDisabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.editValue.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.editValue.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.editValue.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.editValue.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.editValue.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.editValue.Size = new System.Drawing.Size(114, 18);
            this.editValue.TabIndex = 2;
            this.editValue.DoubleClick += new System.EventHandler(this.labelValue_DoubleClick);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel5, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.gaugeControl1, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel4, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(198, 106);
            this.tableLayoutPanel3.TabIndex = 4;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.labelHighWarn, 0, 3);
            this.tableLayoutPanel5.Controls.Add(this.labelHighLimit, 0, 2);
            this.tableLayoutPanel5.Controls.Add(this.labelHigh, 0, 1);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(201, 3);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 4;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.Size = new System.Drawing.Size(1, 100);
            this.tableLayoutPanel5.TabIndex = 1;
            // 
            // labelHighWarn
            // 
            this.labelHighWarn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHighWarn.Appearance.Options.UseTextOptions = true;
            this.labelHighWarn.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelHighWarn.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelHighWarn.AutoEllipsis = true;
            this.labelHighWarn.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelHighWarn.Location = new System.Drawing.Point(3, 84);
            this.labelHighWarn.Name = "labelHighWarn";
            this.labelHighWarn.Size = new System.Drawing.Size(1, 13);
            this.labelHighWarn.TabIndex = 3;
            this.labelHighWarn.Text = "<High Warn>";
            // 
            // labelHighLimit
            // 
            this.labelHighLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHighLimit.Appearance.Options.UseTextOptions = true;
            this.labelHighLimit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelHighLimit.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelHighLimit.AutoEllipsis = true;
            this.labelHighLimit.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelHighLimit.Location = new System.Drawing.Point(3, 65);
            this.labelHighLimit.Name = "labelHighLimit";
            this.labelHighLimit.Size = new System.Drawing.Size(1, 13);
            this.labelHighLimit.TabIndex = 2;
            this.labelHighLimit.Text = "<High Limit>";
            // 
            // labelHigh
            // 
            this.labelHigh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHigh.Appearance.Options.UseTextOptions = true;
            this.labelHigh.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelHigh.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelHigh.AutoEllipsis = true;
            this.labelHigh.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelHigh.Location = new System.Drawing.Point(3, 46);
            this.labelHigh.Name = "labelHigh";
            this.labelHigh.Size = new System.Drawing.Size(1, 13);
            this.labelHigh.TabIndex = 1;
            this.labelHigh.Text = "High";
            // 
            // gaugeControl1
            // 
            this.gaugeControl1.BackColor = System.Drawing.Color.Transparent;
            this.gaugeControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gaugeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gaugeControl1.Gauges.AddRange(new DevExpress.XtraGauges.Base.IGauge[] {
            this.linearGauge1});
            this.gaugeControl1.LayoutPadding = new DevExpress.XtraGauges.Core.Base.Thickness(0);
            this.gaugeControl1.Location = new System.Drawing.Point(3, 3);
            this.gaugeControl1.Name = "gaugeControl1";
            this.gaugeControl1.Size = new System.Drawing.Size(192, 100);
            this.gaugeControl1.TabIndex = 0;
            // 
            // linearGauge1
            // 
            this.linearGauge1.BackgroundLayers.AddRange(new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleBackgroundLayerComponent[] {
            this.linearScaleBackgroundLayerComponent1});
            this.linearGauge1.Bounds = new System.Drawing.Rectangle(0, 0, 192, 100);
            this.linearGauge1.Levels.AddRange(new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleLevelComponent[] {
            this.linearScaleLevelComponent1});
            this.linearGauge1.Markers.AddRange(new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleMarkerComponent[] {
            this.linearScaleMarkerComponent1,
            this.linearScaleMarkerComponent2,
            this.linearScaleMarkerComponent3});
            this.linearGauge1.Name = "linearGauge1";
            this.linearGauge1.Orientation = DevExpress.XtraGauges.Core.Model.ScaleOrientation.Horizontal;
            this.linearGauge1.RangeBars.AddRange(new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent[] {
            this.linearScaleRangeBarComponent1,
            this.linearScaleRangeBarComponent2,
            this.linearScaleRangeBarComponent3,
            this.linearScaleRangeBarComponent4,
            this.linearScaleRangeBarComponent5,
            this.linearScaleRangeBarComponent6,
            this.linearScaleRangeBarComponent7,
            this.linearScaleRangeBarComponent8});
            this.linearGauge1.Scales.AddRange(new DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleComponent[] {
            this.linearScaleComponent1});
            // 
            // linearScaleBackgroundLayerComponent1
            // 
            this.linearScaleBackgroundLayerComponent1.LinearScale = this.linearScaleComponent1;
            this.linearScaleBackgroundLayerComponent1.Name = "bg1";
            this.linearScaleBackgroundLayerComponent1.ScaleEndPos = new DevExpress.XtraGauges.Core.Base.PointF2D(0.497F, 0.14F);
            this.linearScaleBackgroundLayerComponent1.ScaleStartPos = new DevExpress.XtraGauges.Core.Base.PointF2D(0.497F, 0.86F);
            this.linearScaleBackgroundLayerComponent1.ShapeType = DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType.VerticalVertCap_7;
            this.linearScaleBackgroundLayerComponent1.ZOrder = 1000;
            // 
            // linearScaleComponent1
            // 
            this.linearScaleComponent1.AppearanceMajorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.linearScaleComponent1.AppearanceMajorTickmark.BorderWidth = 3F;
            this.linearScaleComponent1.AppearanceMajorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.linearScaleComponent1.AppearanceMinorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.linearScaleComponent1.AppearanceMinorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.linearScaleComponent1.AppearanceScale.Brush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Black");
            this.linearScaleComponent1.AppearanceScale.Width = 5F;
            this.linearScaleComponent1.AppearanceTickmarkText.Font = new System.Drawing.Font("Tahoma", 9F);
            this.linearScaleComponent1.EndPoint = new DevExpress.XtraGauges.Core.Base.PointF2D(62.5F, 35F);
            this.linearScaleComponent1.MajorTickCount = 6;
            this.linearScaleComponent1.MajorTickmark.FormatString = "{0:F0}";
            this.linearScaleComponent1.MajorTickmark.ShapeOffset = 5F;
            this.linearScaleComponent1.MajorTickmark.ShapeScale = new DevExpress.XtraGauges.Core.Base.FactorF2D(1.5F, 1F);
            this.linearScaleComponent1.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style4;
            this.linearScaleComponent1.MajorTickmark.TextOffset = 35F;
            this.linearScaleComponent1.MajorTickmark.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.BottomToTop;
            this.linearScaleComponent1.MaxValue = 50F;
            this.linearScaleComponent1.MinorTickCount = 4;
            this.linearScaleComponent1.MinorTickmark.ShapeOffset = 5F;
            this.linearScaleComponent1.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style4;
            this.linearScaleComponent1.Name = "scale1";
            this.linearScaleComponent1.StartPoint = new DevExpress.XtraGauges.Core.Base.PointF2D(62.5F, 215F);
            this.linearScaleComponent1.Value = 25F;
            this.linearScaleComponent1.ZOrder = -1;
            // 
            // linearScaleLevelComponent1
            // 
            this.linearScaleLevelComponent1.LinearScale = this.linearScaleComponent1;
            this.linearScaleLevelComponent1.Name = "level1";
            this.linearScaleLevelComponent1.ShapeType = DevExpress.XtraGauges.Core.Model.LevelShapeSetType.Style3;
            this.linearScaleLevelComponent1.ZOrder = -50;
            // 
            // linearScaleMarkerComponent1
            // 
            this.linearScaleMarkerComponent1.LinearScale = this.linearScaleComponent1;
            this.linearScaleMarkerComponent1.Name = "linearGauge1_Marker1";
            this.linearScaleMarkerComponent1.ShapeScale = new DevExpress.XtraGauges.Core.Base.FactorF2D(1.5F, 1.25F);
            this.linearScaleMarkerComponent1.ShapeType = DevExpress.XtraGauges.Core.Model.MarkerPointerShapeType.Style13;
            this.linearScaleMarkerComponent1.ZOrder = -150;
            // 
            // linearScaleMarkerComponent2
            // 
            this.linearScaleMarkerComponent2.LinearScale = this.linearScaleComponent1;
            this.linearScaleMarkerComponent2.Name = "linearGauge1_Marker2";
            this.linearScaleMarkerComponent2.Shader = new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:#8080FF;Style2:#8080FF]");
            this.linearScaleMarkerComponent2.ShapeOffset = -15F;
            this.linearScaleMarkerComponent2.ShapeType = DevExpress.XtraGauges.Core.Model.MarkerPointerShapeType.Style12;
            this.linearScaleMarkerComponent2.Value = 0F;
            this.linearScaleMarkerComponent2.ZOrder = -150;
            // 
            // linearScaleMarkerComponent3
            // 
            this.linearScaleMarkerComponent3.LinearScale = this.linearScaleComponent1;
            this.linearScaleMarkerComponent3.Name = "linearGauge1_Marker3";
            this.linearScaleMarkerComponent3.Shader = new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:#8080FF;Style2:#8080FF]");
            this.linearScaleMarkerComponent3.ShapeOffset = -15F;
            this.linearScaleMarkerComponent3.ShapeType = DevExpress.XtraGauges.Core.Model.MarkerPointerShapeType.Style12;
            this.linearScaleMarkerComponent3.Value = 50F;
            this.linearScaleMarkerComponent3.ZOrder = -150;
            // 
            // linearScaleRangeBarComponent1
            // 
            this.linearScaleRangeBarComponent1.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#C16268");
            this.linearScaleRangeBarComponent1.EndOffset = 15F;
            this.linearScaleRangeBarComponent1.LinearScale = this.linearScaleComponent1;
            this.linearScaleRangeBarComponent1.Name = "linearGauge1_RangeBar1";
            this.linearScaleRangeBarComponent1.StartOffset = 5F;
            this.linearScaleRangeBarComponent1.Value = 10F;
            // 
            // linearScaleRangeBarComponent2
            // 
            this.linearScaleRangeBarComponent2.AnchorValue = 10F;
            this.linearScaleRangeBarComponent2.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#CAB46E");
            this.linearScaleRangeBarComponent2.EndOffset = 15F;
            this.linearScaleRangeBarComponent2.LinearScale = this.linearScaleComponent1;
            this.linearScaleRangeBarComponent2.Name = "linearGauge1_RangeBar2";
            this.linearScaleRangeBarComponent2.StartOffset = 5F;
            this.linearScaleRangeBarComponent2.Value = 20F;
            // 
            // linearScaleRangeBarComponent3
            // 
            this.linearScaleRangeBarComponent3.AnchorValue = 20F;
            this.linearScaleRangeBarComponent3.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#09AC86");
            this.linearScaleRangeBarComponent3.EndOffset = 15F;
            this.linearScaleRangeBarComponent3.LinearScale = this.linearScaleComponent1;
            this.linearScaleRangeBarComponent3.Name = "linearGauge1_RangeBar3";
            this.linearScaleRangeBarComponent3.StartOffset = 5F;
            this.linearScaleRangeBarComponent3.Value = 30F;
            // 
            // linearScaleRangeBarComponent4
            // 
            this.linearScaleRangeBarComponent4.AnchorValue = 30F;
            this.linearScaleRangeBarComponent4.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#CAB46E");
            this.linearScaleRangeBarComponent4.EndOffset = 15F;
            this.linearScaleRangeBarComponent4.LinearScale = this.linearScaleComponent1;
            this.linearScaleRangeBarComponent4.Name = "linearGauge1_RangeBar4";
            this.linearScaleRangeBarComponent4.StartOffset = 5F;
            this.linearScaleRangeBarComponent4.Value = 40F;
            // 
            // linearScaleRangeBarComponent5
            // 
            this.linearScaleRangeBarComponent5.AnchorValue = 40F;
            this.linearScaleRangeBarComponent5.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:#C16268");
            this.linearScaleRangeBarComponent5.EndOffset = 15F;
            this.linearScaleRangeBarComponent5.LinearScale = this.linearScaleComponent1;
            this.linearScaleRangeBarComponent5.Name = "linearGauge1_RangeBar5";
            this.linearScaleRangeBarComponent5.StartOffset = 5F;
            this.linearScaleRangeBarComponent5.Value = 50F;
            // 
            // linearScaleRangeBarComponent6
            // 
            this.linearScaleRangeBarComponent6.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Yellow");
            this.linearScaleRangeBarComponent6.EndOffset = -15F;
            this.linearScaleRangeBarComponent6.LinearScale = this.linearScaleComponent1;
            this.linearScaleRangeBarComponent6.Name = "linearGauge1_RangeBar6";
            this.linearScaleRangeBarComponent6.StartOffset = -10F;
            this.linearScaleRangeBarComponent6.Value = 10F;
            // 
            // linearScaleRangeBarComponent7
            // 
            this.linearScaleRangeBarComponent7.AnchorValue = 10F;
            this.linearScaleRangeBarComponent7.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Gray");
            this.linearScaleRangeBarComponent7.EndOffset = -15F;
            this.linearScaleRangeBarComponent7.LinearScale = this.linearScaleComponent1;
            this.linearScaleRangeBarComponent7.Name = "linearGauge1_RangeBar7";
            this.linearScaleRangeBarComponent7.StartOffset = -10F;
            this.linearScaleRangeBarComponent7.Value = 40F;
            // 
            // linearScaleRangeBarComponent8
            // 
            this.linearScaleRangeBarComponent8.AnchorValue = 40F;
            this.linearScaleRangeBarComponent8.AppearanceRangeBar.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Yellow");
            this.linearScaleRangeBarComponent8.EndOffset = -15F;
            this.linearScaleRangeBarComponent8.LinearScale = this.linearScaleComponent1;
            this.linearScaleRangeBarComponent8.Name = "linearGauge1_RangeBar8";
            this.linearScaleRangeBarComponent8.StartOffset = -10F;
            this.linearScaleRangeBarComponent8.Value = 50F;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.labelLow, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.labelLowLimit, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.labelLowWarn, 0, 3);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 4;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.Size = new System.Drawing.Size(1, 100);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // labelLow
            // 
            this.labelLow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLow.Appearance.Options.UseTextOptions = true;
            this.labelLow.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelLow.AutoEllipsis = true;
            this.labelLow.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelLow.Location = new System.Drawing.Point(3, 46);
            this.labelLow.Name = "labelLow";
            this.labelLow.Size = new System.Drawing.Size(1, 13);
            this.labelLow.TabIndex = 0;
            this.labelLow.Text = "Low";
            // 
            // labelLowLimit
            // 
            this.labelLowLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLowLimit.Appearance.Options.UseTextOptions = true;
            this.labelLowLimit.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelLowLimit.AutoEllipsis = true;
            this.labelLowLimit.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelLowLimit.Location = new System.Drawing.Point(3, 65);
            this.labelLowLimit.Name = "labelLowLimit";
            this.labelLowLimit.Size = new System.Drawing.Size(1, 13);
            this.labelLowLimit.TabIndex = 1;
            this.labelLowLimit.Text = "<Low Limit>";
            // 
            // labelLowWarn
            // 
            this.labelLowWarn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLowWarn.Appearance.Options.UseTextOptions = true;
            this.labelLowWarn.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelLowWarn.AutoEllipsis = true;
            this.labelLowWarn.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelLowWarn.Location = new System.Drawing.Point(3, 84);
            this.labelLowWarn.Name = "labelLowWarn";
            this.labelLowWarn.Size = new System.Drawing.Size(1, 13);
            this.labelLowWarn.TabIndex = 2;
            this.labelLowWarn.Text = "<Low Warn>";
            // 
            // Bar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "Bar";
            this.Size = new System.Drawing.Size(198, 145);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.editValue.Properties)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linearGauge1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleLevelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleMarkerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleMarkerComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleMarkerComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearScaleRangeBarComponent8)).EndInit();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Container for designer-created components, disposed in Dispose when present.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// The mouse handlers wired in the constructor are attached to this control, so dragging is
        /// tracked over the whole gauge area.
        /// </summary>
        private DevExpress.XtraGauges.Win.GaugeControl gaugeControl1;
        private DevExpress.XtraEditors.LabelControl labelName;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearGauge linearGauge1;
        /// <summary>
        /// Its bounds define the pixel span for drag positions, and its hit test decides whether a
        /// drag continues.
        /// </summary>
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleBackgroundLayerComponent linearScaleBackgroundLayerComponent1;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleComponent linearScaleComponent1;
        /// <summary>
        /// The filled level shows the channel value; its shader colour reflects the alarm status.
        /// </summary>
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleLevelComponent linearScaleLevelComponent1;
        /// <summary>
        /// The draggable pointer; it is the only marker with hit testing enabled.
        /// </summary>
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleMarkerComponent linearScaleMarkerComponent1;
        /// <summary>
        /// The first of five limit bands, RangeBars 0 to 4 in OnTick; components 6 to 8 are
        /// RangeBars 5 to 7, the data-quality bands.
        /// </summary>
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent linearScaleRangeBarComponent1;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent linearScaleRangeBarComponent2;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent linearScaleRangeBarComponent3;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent linearScaleRangeBarComponent4;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent linearScaleRangeBarComponent5;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent linearScaleRangeBarComponent6;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent linearScaleRangeBarComponent7;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleRangeBarComponent linearScaleRangeBarComponent8;
        /// <summary>
        /// Watermark marker for the channel's displayed maximum; linearScaleMarkerComponent3
        /// carries the minimum.
        /// </summary>
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleMarkerComponent linearScaleMarkerComponent2;
        private DevExpress.XtraGauges.Win.Gauges.Linear.LinearScaleMarkerComponent linearScaleMarkerComponent3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DevExpress.XtraEditors.SimpleButton btnStepDown2;
        private DevExpress.XtraEditors.SimpleButton btnStepDown1;
        private DevExpress.XtraEditors.SimpleButton btnStepUp1;
        private DevExpress.XtraEditors.SimpleButton btnStepUp2;
        /// <summary>
        /// Holds the formatted value and units; it is enabled only while editing.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit editValue;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// Left column panel holding the Low caption and the low limit and warning labels;
        /// tableLayoutPanel5 holds the high-side labels on the right.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private DevExpress.XtraEditors.LabelControl labelLow;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private DevExpress.XtraEditors.LabelControl labelLowLimit;
        private DevExpress.XtraEditors.LabelControl labelLowWarn;
        private DevExpress.XtraEditors.LabelControl labelHighWarn;
        private DevExpress.XtraEditors.LabelControl labelHigh;
        private DevExpress.XtraEditors.LabelControl labelHighLimit;
        #endregion
    }
}
