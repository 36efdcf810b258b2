using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolutionData;
using Resources = SolutionEditors.Properties.Resources;

namespace SolutionEditors
{
    /// <summary>
    /// The option page of a device: one OptionPageItem row per Option of the device's page, in the
    /// page's two columns. The rows edit the options through the page's undo manager.
    /// </summary>
    public class OptionPageEditor : XtraUserControl, ISolutionEditor
    {
        private Device _Device;
        private readonly FlowLayoutPanel[] _Columns = new FlowLayoutPanel[2];

        public OptionPageEditor()
        {
            AutoScroll = true;
            for (int i = 1; i >= 0; i--)
            {
                _Columns[i] = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Dock = DockStyle.Left };
                Controls.Add(_Columns[i]);
            }
        }

        /// <summary>The device whose page is shown.</summary>
        public Device Device { get { return _Device; } }

        /// <summary>Set by the device views while a test runs; the rows are then read-only.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>True while the rows are built, so their bindings record no undo.</summary>
        public bool Loading { get; private set; }

        /// <summary>The font of rows that name none.</summary>
        public FontFamily FontDefault { get { return Font.FontFamily; } }

        public object Item
        {
            get { return _Device; }
            set
            {
                _Device = value as Device;
                Fill();
            }
        }

        public FindItem FindItem
        {
            set
            {
                var fi = value as DeviceFindItem;
                Control row = fi == null ? null : _Columns.SelectMany(c => c.Controls.Cast<Control>()).FirstOrDefault(c => c.Tag == fi.opt);
                if (row != null)
                {
                    ScrollControlIntoView(row);
                    row.SelectNextControl(row, true, true, true, false);
                }
            }
        }

        /// <summary>Rereads the page from its files (after an add-in wrote them) and shows it again.</summary>
        public void Reload()
        {
            _Device?.Reload();
            Fill();
        }

        /// <summary>
        /// Asks to save a changed page before something reads its files. False when the user declines
        /// or the save fails.
        /// </summary>
        public bool SaveModified()
        {
            if (_Device == null || !_Device.IsDirty)
                return true;
            if (DialogResult.Yes != Solution.MsgBox(Resources.OPTIONPAGE_SAVETODISK, MessageBoxButtons.YesNo, MessageBoxIcon.None, this))
                return false;
            if (!_Device.OptionPage.Save())
                return false;
            _Device.IsDirty = false;
            return true;
        }

        private void Fill()
        {
            Loading = true;
            SuspendLayout();
            foreach (var col in _Columns)
            {
                foreach (Control c in col.Controls.Cast<Control>().ToList())
                {
                    ((Option)c.Tag).PropertyChanged -= Option_PropertyChanged;
                    c.Dispose();
                }
            }
            OptionPage page = _Device?.OptionPage;
            if (page != null)
            {
                BackColor = page.BackgroundColor;
                ForeColor = page.TextColor;
                foreach (Option opt in page.Rows)
                {
                    var row = new OptionPageItem { Tag = opt, AutoSize = true };
                    row.Init(this);
                    opt.PropertyChanged += Option_PropertyChanged;
                    _Columns[opt.Column - 1].Controls.Add(row);
                }
                // the labels of a column line up
                foreach (var col in _Columns)
                {
                    var rows = col.Controls.OfType<OptionPageItem>().ToList();
                    int width = rows.Count == 0 ? -1 : rows.Max(r => r.LabelWidth);
                    foreach (var r in rows)
                    {
                        if (r.LabelWidth >= 0)
                            r.LabelWidth = width;
                    }
                }
            }
            UpdateVisibility();
            ResumeLayout();
            Loading = false;
        }

        /// <summary>A row with a VisName shows while that option shows and holds one of the VisValue values.</summary>
        private void UpdateVisibility()
        {
            foreach (var col in _Columns)
            {
                foreach (Control row in col.Controls)
                    row.Visible = IsShown((Option)row.Tag, 0);
            }
        }

        private static bool IsShown(Option opt, int Depth)
        {
            if (string.IsNullOrEmpty(opt.VisName) || Depth > 16)
                return true;
            var values = (opt.VisValue ?? "").Split(',', '|').Select(v => v.Trim());
            return opt.Page.Rows.Any(o => o.VisOptions != null && o.VisOptions.Contains(opt)
                && values.Contains(o.Value ?? "", StringComparer.OrdinalIgnoreCase) && IsShown(o, Depth + 1));
        }

        /// <summary>
        /// A value the rows' bindings write straight into an option (typed text, spin, radio) records
        /// no undo step, so the device is marked changed here for the save to write it.
        /// </summary>
        private void Option_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!Loading && _Device != null)
            {
                _Device.IsDirty = true;
                UpdateVisibility();
            }
        }

        /// <summary>
        /// Between a slider row's track bar (0 to 100) and its option's value (Min to Max, 0 to 100
        /// when the option gives none). The track bar binds to Value; the row writes the option.
        /// </summary>
        public class SliderWrapper : System.ComponentModel.INotifyPropertyChanged
        {
            private readonly Option _Option;
            private int _Value;

            public SliderWrapper(TrackBarControl TrackBar, Option Option)
            {
                _Option = Option;
                _Value = Position(Option.Value);
                _Option.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "Value")
                    {
                        _Value = Position(_Option.Value);
                        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Value"));
                    }
                };
            }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            public int Value { get { return _Value; } set { _Value = value; } }

            private double Min { get { return _Option.Min ?? 0; } }
            private double Max { get { return _Option.Max ?? 100; } }

            private int Position(string OptionValue)
            {
                double v;
                if (!double.TryParse(OptionValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) || Max <= Min)
                    return 0;
                return (int)Math.Round(Math.Max(0, Math.Min(100, (v - Min) * 100 / (Max - Min))));
            }

            /// <summary>The option value at a track position.</summary>
            public string GetOptionValue(string TrackPosition)
            {
                double p;
                if (!double.TryParse(TrackPosition, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out p))
                    return TrackPosition;
                return (Min + p * (Max - Min) / 100).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
