// Stand-in for DevExpress WinForms (DevExpress.XtraEditors: check, toggle, spin, date, color, picture, progress, track bar, radio editors), written from the suite's callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>Check box editor; EditValue is ValueChecked/ValueUnchecked. With a RadioGroupIndex it acts as one of a group of radio buttons.</summary>
    public class CheckEdit : BaseEdit
    {
        protected CheckBox check;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCheckEdit(); }
        public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }
        protected override Control CreateInner()
        {
            check = new CheckBox { AutoCheck = false, UseVisualStyleBackColor = true };
            check.Click += (s, e) => Toggle();
            return check;
        }
        protected override Size DefaultSize { get { return new Size(75, 19); } }
        void Toggle()
        {
            if (Properties.ReadOnly || !Enabled) return;
            bool radio = Properties.RadioGroupIndex >= 0 || Properties.CheckBoxOptions.Style == CheckBoxStyle.Radio || Properties.CheckStyle == CheckStyles.Radio;
            if (radio && Checked) return;
            CheckState next = CheckState == CheckState.Checked ? (Properties.AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked) : CheckState == CheckState.Indeterminate ? CheckState.Unchecked : CheckState.Checked;
            SetEditValue(ValueOf(next), true);
            UpdateDisplay(); // AutoCheck is off: the box shows the new state only when told
        }
        object ValueOf(CheckState s) { return s == CheckState.Checked ? Properties.ValueChecked : s == CheckState.Indeterminate ? Properties.ValueGrayed : Properties.ValueUnchecked; }
        public bool Checked { get { return CheckState == CheckState.Checked; } set { EditValue = value ? Properties.ValueChecked : Properties.ValueUnchecked; } }
        public CheckState CheckState
        {
            get
            {
                object v = EditValue;
                if (Equals(v, Properties.ValueChecked)) return CheckState.Checked;
                if (Equals(v, Properties.ValueUnchecked) || v is bool b2 && !b2) return CheckState.Unchecked;
                return Properties.AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked;
            }
            set { EditValue = ValueOf(value); }
        }
        /// <summary>
        /// A null stored value reads back here as ValueUnchecked. So when ValueGrayed is null, an
        /// Indeterminate state set through CheckState or a click reads back as Unchecked. In
        /// DevExpress, null is the grayed state when AllowGrayed is on.
        /// </summary>
        public override object EditValue { get { return base.EditValue ?? Properties.ValueUnchecked; } set { base.EditValue = value; } }
        protected override void OnEditValueChanged()
        {
            if (Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
                foreach (Control c in Parent.Controls)
                    if (c != this && c is CheckEdit o && o.Properties.RadioGroupIndex == Properties.RadioGroupIndex && o.Checked) o.Checked = false;
            base.OnEditValueChanged();
            Properties.RaiseCheckedChanged(this);
        }
        protected override void UpdateDisplay() { if (check != null) { check.CheckState = CheckState; check.Text = Properties.Caption; } }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (check == null) return;
            check.Text = Properties.Caption;
            var g = Properties.GlyphAlignment;
            check.CheckAlign = g == HorzAlignment.Far ? ContentAlignment.MiddleRight : g == HorzAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            check.TextAlign = Properties.Appearance.TextOptions.ToContentAlignment();
            if (Properties.Appearance.TextOptions.HAlignment == HorzAlignment.Default && Properties.Appearance.TextOptions.VAlignment == VertAlignment.Default) check.TextAlign = ContentAlignment.MiddleLeft;
        }
        public override string Text { get { return Properties.Caption; } set { Properties.Caption = value; } }
        public event EventHandler CheckedChanged { add { Properties.CheckedChanged += value; } remove { Properties.CheckedChanged -= value; } }
        public event EventHandler CheckStateChanged { add { Properties.CheckStateChanged += value; } remove { Properties.CheckStateChanged -= value; } }
    }

    public class BaseCheckEdit : CheckEdit { }

    /// <summary>On/off switch; IsOn is the state, Toggled fires when it changes.</summary>
    public class ToggleSwitch : CheckEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemToggleSwitch(); }
        public new RepositoryItemToggleSwitch Properties { get { return (RepositoryItemToggleSwitch)base.Properties; } }
        protected override Control CreateInner() { var c = base.CreateInner(); check.Appearance = Appearance.Button; check.TextAlign = ContentAlignment.MiddleCenter; return c; }
        public bool IsOn { get { return Checked; } set { Checked = value; } }
        protected override void OnEditValueChanged() { base.OnEditValueChanged(); Properties.RaiseToggled(this); }
        protected override void UpdateDisplay() { if (check != null) { check.CheckState = CheckState; check.Text = Properties.ShowText ? (IsOn ? Properties.OnText : Properties.OffText) : ""; } }
        protected override void ApplyProperties() { base.ApplyProperties(); UpdateDisplay(); }
        public event EventHandler Toggled { add { Properties.Toggled += value; } remove { Properties.Toggled -= value; } }
    }

    /// <summary>Number editor over a NumericUpDown; EditValue and Value are decimal.</summary>
    public class SpinEdit : ButtonEdit
    {
        NumericUpDown spin;
        public SpinEdit() { if (base.EditValue == null) SetEditValue(0m, false); }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemSpinEdit(); }
        public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }
        protected override Control CreateTextPart()
        {
            spin = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue, TextAlign = HorizontalAlignment.Left };
            spin.ValueChanged += (s, e) => { if (!updatingDisplay) SetEditValue(Clamp(spin.Value), true); };
            spin.KeyUp += (s, e) => { if (!updatingDisplay && !Properties.ReadOnly) { decimal d; if (decimal.TryParse(spin.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out d)) { updatingDisplay = true; SetEditValue(Clamp(d), true); updatingDisplay = false; } } };
            return spin;
        }
        protected override bool IsBuiltInButton(EditorButton b) { return b.Kind == ButtonPredefines.SpinUp || b.Kind == ButtonPredefines.SpinDown || b.Kind == ButtonPredefines.Combo; }
        protected override string PartText { get { return spin != null ? spin.Text : ""; } set { } }
        decimal Clamp(decimal v)
        {
            var p = Properties;
            if (p.MinValue != 0 || p.MaxValue != 0) { if (v < p.MinValue) v = p.MinValue; if (v > p.MaxValue) v = p.MaxValue; }
            if (!p.IsFloatValue) v = decimal.Round(v);
            return v;
        }
        int Decimals(decimal v)
        {
            if (!Properties.IsFloatValue) return 0;
            string m = Properties.Mask.EditMask ?? "";
            int d;
            if (m.Length > 1 && "nNfF".IndexOf(m[0]) >= 0 && int.TryParse(m.Substring(1), out d)) return d;
            int dot = m.IndexOf('.'); if (dot >= 0) return m.Length - dot - 1;
            int inc = (decimal.GetBits(Properties.Increment)[3] >> 16) & 0xFF;
            int val = (decimal.GetBits(v)[3] >> 16) & 0xFF;
            return Math.Min(10, Math.Max(inc, val));
        }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (spin == null) return;
            var p = Properties;
            spin.ReadOnly = p.ReadOnly; spin.InterceptArrowKeys = !p.ReadOnly;
            spin.Increment = p.Increment;
            if (p.MinValue != 0 || p.MaxValue != 0) { spin.Minimum = Math.Min(p.MinValue, p.MaxValue); spin.Maximum = Math.Max(p.MinValue, p.MaxValue); }
            else { spin.Minimum = decimal.MinValue; spin.Maximum = decimal.MaxValue; }
        }
        protected override void UpdateDisplay()
        {
            if (spin == null) return;
            updatingDisplay = true;
            try
            {
                decimal v = Value;
                spin.DecimalPlaces = Decimals(v);
                if (v < spin.Minimum) v = spin.Minimum; if (v > spin.Maximum) v = spin.Maximum;
                spin.Value = v;
                if (spin.Text != DisplayTextForSpin(v)) spin.Text = DisplayTextForSpin(v);
            }
            finally { updatingDisplay = false; }
        }
        string DisplayTextForSpin(decimal v) { return v.ToString("F" + spin.DecimalPlaces, CultureInfo.CurrentCulture); }
        public decimal Value
        {
            get { object v = EditValue; if (v == null || v is DBNull) return 0m; try { return Convert.ToDecimal(v, CultureInfo.CurrentCulture); } catch (Exception) { return 0m; } }
            set { EditValue = value; }
        }
        public override object EditValue { get { return base.EditValue; } set { base.EditValue = value == null || value is DBNull || value is decimal ? value : (object)Convert.ToDecimal(value, CultureInfo.CurrentCulture); } }
        public override string DisplayText { get { return Value.ToString(CultureInfo.CurrentCulture); } }
        public event EventHandler ValueChanged { add { Properties.EditValueChanged += value; } remove { Properties.EditValueChanged -= value; } }
        public event SpinEventHandler Spin { add { Properties.Spin += value; } remove { Properties.Spin -= value; } }
    }

    /// <summary>Date editor over a DateTimePicker; EditValue is a DateTime (or null).</summary>
    public class DateEdit : PopupBaseEdit
    {
        protected DateTimePicker picker;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemDateEdit(); }
        public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }
        protected override Control CreateTextPart()
        {
            picker = new DateTimePicker { Format = DateTimePickerFormat.Short };
            picker.ValueChanged += (s, e) => { if (!updatingDisplay && !Properties.ReadOnly) SetEditValue(picker.Value, true); };
            picker.DropDown += (s, e) => Properties.RaisePopup(this);
            picker.CloseUp += (s, e) => { Properties.RaiseCloseUp(this, new CloseUpEventArgs(true, EditValue)); Properties.RaiseClosed(this, new ClosedEventArgs(PopupCloseMode.Normal)); };
            return picker;
        }
        protected override bool IsBuiltInButton(EditorButton b) { return b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown; }
        protected override string PartText { get { return picker != null ? picker.Text : ""; } set { } }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (picker == null) return;
            string fmt = Properties.DisplayFormat.FormatString;
            if (string.IsNullOrEmpty(fmt)) fmt = Properties.Mask.EditMask;
            if (!string.IsNullOrEmpty(fmt) && fmt.Length > 1) { picker.Format = DateTimePickerFormat.Custom; picker.CustomFormat = fmt; }
            else if (fmt == "G" || fmt == "g") { picker.Format = DateTimePickerFormat.Custom; picker.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern; }
            picker.Enabled = Properties.Enabled && !Properties.ReadOnly;
        }
        protected override void UpdateDisplay()
        {
            if (picker == null) return;
            updatingDisplay = true;
            try
            {
                var v = EditValue;
                // A null or non-DateTime EditValue shows today's date in the picker. DevExpress
                // DateEdit instead shows empty or NullText for a null value.
                DateTime d = v is DateTime dt ? dt : DateTime.Today;
                if (d < picker.MinDate) d = picker.MinDate; if (d > picker.MaxDate) d = picker.MaxDate;
                picker.Value = d;
            }
            finally { updatingDisplay = false; }
        }
        public DateTime DateTime { get { return EditValue is DateTime d ? d : Properties.NullDate; } set { EditValue = value; } }
        /// <summary>
        /// This stub only focuses the picker and never opens its calendar. DevExpress ShowPopup
        /// opens the drop-down calendar.
        /// </summary>
        public override void ShowPopup() { picker?.Focus(); }
    }


    /// <summary>Colour editor: shows the colour, its button opens a ColorDialog; EditValue is a Color.</summary>
    public class ColorEdit : PopupBaseEdit
    {
        public ColorEdit() { SetEditValue(Color.Empty, false); }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemColorEdit(); }
        public new RepositoryItemColorEdit Properties { get { return (RepositoryItemColorEdit)base.Properties; } }
        protected override void OnClickButton(EditorButton button) { if (button.Kind == ButtonPredefines.Combo) ShowPopup(); }
        /// <summary>
        /// This stub opens a modal ColorDialog and stores the result when the dialog returns OK.
        /// DevExpress ColorEdit opens a drop-down colour palette under the editor instead.
        /// </summary>
        public override void ShowPopup()
        {
            if (Properties.ReadOnly) return;
            using (var dlg = new ColorDialog { Color = Color, FullOpen = true })
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK) SetEditValue(Properties.StoreColorAsInteger ? (object)dlg.Color.ToArgb() : dlg.Color, true);
        }
        public Color Color
        {
            get { var v = EditValue; return v is Color c ? c : v is int i ? Color.FromArgb(i) : Color.Empty; }
            set { EditValue = value; }
        }
        protected override void UpdateDisplay()
        {
            base.UpdateDisplay();
            if (box != null) { var c = Color; box.BackColor = c.IsEmpty || c.A < 255 ? SystemColors.Window : c; box.ForeColor = c.GetBrightness() < 0.5 && !c.IsEmpty ? Color.White : SystemColors.WindowText; }
        }
        public override string DisplayText { get { var c = Color; return c.IsEmpty ? "" : c.IsNamedColor ? c.Name : c.R + ", " + c.G + ", " + c.B; } }
        protected override void ApplyProperties() { base.ApplyProperties(); if (box != null) box.ReadOnly = true; }
    }
    public class ColorPickEdit : ColorEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemColorPickEdit(); }
        public new RepositoryItemColorPickEdit Properties { get { return (RepositoryItemColorPickEdit)base.Properties; } }
    }

    /// <summary>Picture editor over a PictureBox; EditValue is the Image (or its bytes).</summary>
    public class PictureEdit : BaseEdit
    {
        PictureBox pic;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPictureEdit(); }
        public new RepositoryItemPictureEdit Properties { get { return (RepositoryItemPictureEdit)base.Properties; } }
        protected override Control CreateInner() { pic = new PictureBox(); return pic; }
        public Image Image { get { var v = EditValue; if (v is Image i) return i; if (v is byte[] b && b.Length > 0) using (var ms = new System.IO.MemoryStream(b)) return Image.FromStream(ms); return null; } set { EditValue = value; } }
        protected override void UpdateDisplay() { if (pic != null) pic.Image = Image; }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (pic == null) return;
            var m = Properties.SizeMode;
            pic.SizeMode = m == PictureSizeMode.Stretch ? PictureBoxSizeMode.StretchImage : m == PictureSizeMode.Zoom || m == PictureSizeMode.Squeeze ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.CenterImage;
            pic.BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.Fixed3D;
        }
    }
    public class ImageEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemImageEdit(); }
        public Image Image { get { return EditValue as Image; } set { EditValue = value; } }
    }

    /// <summary>Text editor that shows a link; clicking it raises OpenLink and, if not handled, starts the link.</summary>
    public class HyperLinkEdit : ButtonEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemHyperLinkEdit(); }
        public new RepositoryItemHyperLinkEdit Properties { get { return (RepositoryItemHyperLinkEdit)base.Properties; } }
        protected override Control CreateTextPart() { var c = base.CreateTextPart(); box.ForeColor = Color.Blue; box.Cursor = Cursors.Hand; box.ReadOnly = true; box.Click += (s, e) => ShowBrowser(); return c; }
        public void ShowBrowser()
        {
            var a = new OpenLinkEventArgs(EditValue);
            Properties.RaiseOpenLink(this, a);
            if (!a.Handled && a.EditValue != null) try { System.Diagnostics.Process.Start(Convert.ToString(a.EditValue)); } catch (Exception) { }
        }
        public event OpenLinkEventHandler OpenLink { add { Properties.OpenLink += value; } remove { Properties.OpenLink -= value; } }
    }

    /// <summary>Progress bar; Position/EditValue is the value between Minimum and Maximum.</summary>
    public class ProgressBarControl : BaseEdit
    {
        protected ProgressBar bar;
        public ProgressBarControl() { SetEditValue(0, false); }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemProgressBar(); }
        public new RepositoryItemProgressBar Properties { get { return (RepositoryItemProgressBar)base.Properties; } }
        protected override Control CreateInner() { bar = new ProgressBar(); return bar; }
        protected override Size DefaultSize { get { return new Size(100, 18); } }
        public int Position
        {
            get { var v = EditValue; try { return v == null || v is DBNull ? 0 : Convert.ToInt32(v); } catch (Exception) { return 0; } }
            set { int v = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value)); EditValue = v; }
        }
        public void Increment(int value) { Position += value; }
        public void PerformStep() { Position += Properties.Step; }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (bar == null) return;
            bar.Minimum = Math.Min(Properties.Minimum, Properties.Maximum); bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
            if (!Properties.StartColor.IsEmpty) bar.ForeColor = Properties.StartColor;
        }
        protected override void UpdateDisplay() { if (bar != null) bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, Position)); }
        public event EventHandler PositionChanged { add { Properties.EditValueChanged += value; } remove { Properties.EditValueChanged -= value; } }
    }

    /// <summary>Progress bar that keeps moving while work of unknown length runs.</summary>
    public class MarqueeProgressBarControl : BaseEdit
    {
        ProgressBar bar;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMarqueeProgressBar(); }
        public new RepositoryItemMarqueeProgressBar Properties { get { return (RepositoryItemMarqueeProgressBar)base.Properties; } }
        protected override Control CreateInner() { bar = new ProgressBar { Style = ProgressBarStyle.Marquee, MarqueeAnimationSpeed = 100 }; return bar; }
        protected override Size DefaultSize { get { return new Size(100, 18); } }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (bar == null) return;
            bar.MarqueeAnimationSpeed = Properties.Stopped ? 0 : Math.Max(1, Properties.MarqueeAnimationSpeed);
            bar.Style = Properties.Stopped ? ProgressBarStyle.Blocks : ProgressBarStyle.Marquee;
        }
        public override string Text { get { return Convert.ToString(EditValue); } set { EditValue = value; } }
    }

    public class TrackBarValueToolTipEventArgs : EventArgs
    {
        public TrackBarValueToolTipEventArgs(ToolTipControllerShowEventArgs showArgs) { ShowArgs = showArgs; }
        public ToolTipControllerShowEventArgs ShowArgs { get; }
    }
    public delegate void TrackBarValueToolTipEventHandler(object sender, TrackBarValueToolTipEventArgs e);

    /// <summary>Track bar over a WinForms TrackBar; Value/EditValue is the int position.</summary>
    public class TrackBarControl : BaseEdit
    {
        TrackBar track;
        readonly ToolTip valueTip = new ToolTip();
        public TrackBarControl() { SetEditValue(0, false); }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTrackBar(); }
        public new RepositoryItemTrackBar Properties { get { return (RepositoryItemTrackBar)base.Properties; } }
        protected override Control CreateInner()
        {
            track = new TrackBar { AutoSize = false };
            track.ValueChanged += (s, e) => { if (!updatingDisplay) { if (Properties.ReadOnly) UpdateDisplay(); else { SetEditValue(track.Value, true); ShowValueTip(); } } };
            track.Scroll += (s, e) => OnScroll(e);
            return track;
        }
        protected override Size DefaultSize { get { return new Size(104, 45); } }
        void ShowValueTip()
        {
            if (!Properties.ShowValueToolTip || !track.Capture) return;
            var a = new ToolTipControllerShowEventArgs { ToolTip = Value.ToString(CultureInfo.CurrentCulture) };
            Properties.RaiseBeforeShowValueToolTip(this, new TrackBarValueToolTipEventArgs(a));
            valueTip.Show(a.ToolTip, track, track.PointToClient(MousePosition).X, -20, 1000);
        }
        protected virtual void OnScroll(EventArgs e) { Scroll?.Invoke(this, e); }
        public event EventHandler Scroll;
        public int Value
        {
            get { var v = EditValue; try { return v == null || v is DBNull ? 0 : Convert.ToInt32(v); } catch (Exception) { return 0; } }
            set { EditValue = value; }
        }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (track == null) return;
            var p = Properties;
            updatingDisplay = true;
            try
            {
                track.Minimum = Math.Min(p.Minimum, p.Maximum); track.Maximum = Math.Max(p.Minimum, p.Maximum);
                track.TickFrequency = Math.Max(1, p.TickFrequency); track.SmallChange = p.SmallChange; track.LargeChange = p.LargeChange;
                track.TickStyle = p.TickStyle; track.Orientation = p.Orientation;
            }
            finally { updatingDisplay = false; }
        }
        protected override void UpdateDisplay() { if (track != null) { updatingDisplay = true; try { track.Value = Math.Max(track.Minimum, Math.Min(track.Maximum, Value)); } finally { updatingDisplay = false; } } }
        public event EventHandler ValueChanged { add { Properties.EditValueChanged += value; } remove { Properties.EditValueChanged -= value; } }
        public event TrackBarValueToolTipEventHandler BeforeShowValueToolTip { add { Properties.BeforeShowValueToolTip += value; } remove { Properties.BeforeShowValueToolTip -= value; } }
    }

    /// <summary>A group of radio buttons built from Properties.Items; EditValue is the chosen item's value.</summary>
    public class RadioGroup : BaseEdit
    {
        FlowLayoutPanel panel;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemRadioGroup(); }
        public new RepositoryItemRadioGroup Properties { get { return (RepositoryItemRadioGroup)base.Properties; } }
        protected override Control CreateInner() { panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = true }; return panel; }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (panel == null) return;
            panel.Controls.Clear();
            var items = Properties.Items;
            int cols = Properties.Columns > 0 ? Properties.Columns : 1;
            panel.FlowDirection = cols > 1 ? FlowDirection.LeftToRight : FlowDirection.TopDown;
            for (int i = 0; i < items.Count; i++)
            {
                var it = items[i]; int idx = i;
                var rb = new RadioButton { Text = it.Description, Enabled = it.Enabled && !Properties.ReadOnly, AutoSize = true, Tag = it };
                rb.CheckedChanged += (s, e) => { if (!updatingDisplay && rb.Checked) SelectedIndex = idx; };
                panel.Controls.Add(rb);
                if (cols > 1 && (i + 1) % cols == 0) panel.SetFlowBreak(rb, true);
            }
            UpdateDisplay();
        }
        protected override void UpdateDisplay()
        {
            if (panel == null) return;
            updatingDisplay = true;
            try { int sel = SelectedIndex; for (int i = 0; i < panel.Controls.Count; i++) ((RadioButton)panel.Controls[i]).Checked = i == sel; }
            finally { updatingDisplay = false; }
        }
        public int SelectedIndex
        {
            get { return Properties.Items.GetItemIndexByValue(EditValue); }
            set { if (value >= 0 && value < Properties.Items.Count) { if (SetEditValue(Properties.Items[value].Value, true)) { } } else EditValue = null; }
        }
        protected override void OnEditValueChanged() { base.OnEditValueChanged(); Properties.RaiseSelectedIndexChanged(this); }
        public event EventHandler SelectedIndexChanged { add { Properties.SelectedIndexChanged += value; } remove { Properties.SelectedIndexChanged -= value; } }
    }
}
