// Stand-in for Arction LightningChart (WinForms XY chart control), written from the chart panels' callers (064_Console):
// a Control that draws with GDI+ the view's background, axes, grid and the series the panels set, and the title.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.SeriesXY;
using Arction.WinForms.Charting.Views.ViewXY;

namespace Arction.WinForms.Charting
{
    public enum ChartTitleAlignment { TopCenter, TopLeft, TopRight, BottomCenter, BottomLeft, BottomRight, Center }
    public enum GradientFill { Solid, Linear, Radial, Cylindrical }
    public enum AxisValueType { Number, Time, DateTime, DateTimeStamp }
    public enum XAxisScrollMode { None, Scrolling, Stepping, Sweeping, Triggering }
    public enum MouseOverHighlight { None, Simple, Blink }

    public enum LineAntialias { None, Normal }
    public enum YAxisTitleAlignmentHorizontal { Left, Center, Right }
    public enum YAxisTitleAlignmentVertical { Top, Center, Bottom }

    /// <summary>Colour helpers of the chart.</summary>
    public static class ChartTools
    {
        /// <summary>The colour that lies the given percent of the way from one colour to the other.</summary>
        public static Color CalcGradient(Color from, Color to, double percent)
        {
            double f = Math.Max(0, Math.Min(100, percent)) / 100;
            Func<int, int, int> mix = (a, b) => (int)Math.Round(a + (b - a) * f);
            return Color.FromArgb(mix(from.A, to.A), mix(from.R, to.R), mix(from.G, to.G), mix(from.B, to.B));
        }
    }

    public enum RectFillStyle { None, Plain, Bitmap }
    public enum CoordinateSystem { AxisValues, ScreenCoordinates, RelativeCoordinatesToTarget }
    public enum AlignmentVertical { Top, Center, Bottom }

    public struct PointDouble2D
    {
        public PointDouble2D(double x, double y) { X = x; Y = y; }
        public double X;
        public double Y;
    }

    public class PointDoubleXY
    {
        public PointDoubleXY() { }
        public PointDoubleXY(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public enum AxisMouseWheelAction { None, Zoom, Pan }
    public enum MouseButtonAction { None, Zoom, Pan, UnZoom }

    public class ChartOptions
    {
        public bool MouseInteraction { get; set; } = true;
    }

    public class PointIntXY
    {
        public PointIntXY() { }
        public PointIntXY(int x, int y) { X = x; Y = y; }
        public int X;
        public int Y;
    }

    public class Fill
    {
        public Color Color { get; set; } = Color.Black;
        public Color GradientColor { get; set; } = Color.Black;
        public GradientFill GradientFill { get; set; } = GradientFill.Solid;
        public RectFillStyle Style { get; set; } = RectFillStyle.Plain;
        public double GradientDirection { get; set; } = 270;
        internal Brush Brush(Rectangle r) => GradientFill == GradientFill.Solid || r.Width <= 0 || r.Height <= 0
            ? (Brush)new SolidBrush(Color) : new LinearGradientBrush(r, Color, GradientColor, LinearGradientMode.Vertical);
    }

    public class LineStyle
    {
        public Color Color { get; set; } = Color.Yellow;
        public float Width { get; set; } = 1;
        public LineAntialias AntiAliasing { get; set; } = LineAntialias.Normal;
    }

    public class ChartTitle
    {
        public string Text { get; set; } = "";
        public bool Visible { get; set; } = true;
        public Color Color { get; set; } = Color.White;
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 12);
        public bool MoveByMouse { get; set; }
        public ChartTitleAlignment Align { get; set; } = ChartTitleAlignment.TopCenter;
        public PointIntXY Offset { get; set; } = new PointIntXY();
        public bool MouseInteraction { get; set; } = true;
    }

    /// <summary>The chart control: one XY view, a title; BeginUpdate/EndUpdate batch changes into one redraw.</summary>
    public class LightningChartUltimate : Control
    {
        int _Updating;
        public LightningChartUltimate()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            ViewXY = new ViewXY(this);
        }
        public ViewXY ViewXY { get; }
        public ChartTitle Title { get; } = new ChartTitle();
        public object ChartManager { get; set; }
        public ChartOptions Options { get; } = new ChartOptions();
        public Fill Background { get; } = new Fill { Color = Color.Black, GradientColor = Color.Black };
        /// <summary>This stand-in draws with GDI+ on every machine.</summary>
        public static bool IsHardwareRenderingSupported() => true;
        public void BeginUpdate() { _Updating++; }
        public void EndUpdate() { if (_Updating > 0 && --_Updating == 0) Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            if (Background.GradientFill != GradientFill.Solid) using (Brush b = Background.Brush(ClientRectangle)) g.FillRectangle(b, ClientRectangle);
            ViewXY.Draw(g, ClientRectangle);
            if (Title.Visible && !string.IsNullOrEmpty(Title.Text))
            {
                SizeF s = g.MeasureString(Title.Text, Title.Font);
                float x = (Width - s.Width) / 2, y = 2;
                switch (Title.Align)
                {
                    case ChartTitleAlignment.TopLeft: case ChartTitleAlignment.BottomLeft: x = 2; break;
                    case ChartTitleAlignment.TopRight: case ChartTitleAlignment.BottomRight: x = Width - s.Width - 2; break;
                }
                if (Title.Align == ChartTitleAlignment.Center) y = (Height - s.Height) / 2;
                else if (Title.Align >= ChartTitleAlignment.BottomCenter) y = Height - s.Height - 2;
                using (var b = new SolidBrush(Title.Color))
                    g.DrawString(Title.Text, Title.Font, b, x + Title.Offset.X, Math.Max(0, Math.Min(Height - s.Height, y + Title.Offset.Y)));
            }
        }
    }
}

namespace Arction.WinForms.Charting.Views.ViewXY
{
    public enum BarsGrouping { ByIndex, ByLocation, ByIndexFitWidth }
    public enum BarsOrientation { Vertical, Horizontal }

    public class BarViewOptions
    {
        public BarsGrouping Grouping { get; set; }
        public int BarSpacing { get; set; } = 10;
        public BarsOrientation Orientation { get; set; }
        public int IndexGroupingFitSideMargins { get; set; }
    }

    public class ZoomPanOptions
    {
        public AxisMouseWheelAction AxisMouseWheelAction { get; set; } = AxisMouseWheelAction.Zoom;
        public MouseButtonAction LeftMouseButtonAction { get; set; } = MouseButtonAction.Zoom;
        public MouseButtonAction MiddleMouseButtonAction { get; set; }
        public MouseButtonAction RightMouseButtonAction { get; set; } = MouseButtonAction.Pan;
    }

    public class LegendBoxXY
    {
        public bool Visible { get; set; } = true;
    }

    /// <summary>The XY view: axes, series, legend boxes and the graph area's background.</summary>
    public class ViewXY
    {
        internal readonly LightningChartUltimate Owner;
        internal ViewXY(LightningChartUltimate owner)
        {
            Owner = owner;
            XAxes.Add(new AxisX(this));
            YAxes.Add(new AxisY(this));
            LegendBoxes.Add(new LegendBoxXY());
        }
        public List<AxisX> XAxes { get; } = new List<AxisX>();
        public List<AxisY> YAxes { get; } = new List<AxisY>();
        public List<AreaSeries> AreaSeries { get; } = new List<AreaSeries>();
        public List<PolygonSeries> PolygonSeries { get; } = new List<PolygonSeries>();
        public List<BarSeries> BarSeries { get; } = new List<BarSeries>();
        public List<ConstantLine> ConstantLines { get; } = new List<ConstantLine>();
        public List<LineCollection> LineCollections { get; } = new List<LineCollection>();
        public BarViewOptions BarViewOptions { get; } = new BarViewOptions();
        public ZoomPanOptions ZoomPanOptions { get; } = new ZoomPanOptions();
        /// <summary>The graph area inside the margins, in the chart's pixels.</summary>
        public Rectangle GetMarginsRect() { Rectangle c = Owner.ClientRectangle; return new Rectangle(c.X + Margins.Left, c.Y + Margins.Top, Math.Max(0, c.Width - Margins.Horizontal), Math.Max(0, c.Height - Margins.Vertical)); }
        public List<Annotations.AnnotationXY> Annotations { get; } = new List<Annotations.AnnotationXY>();
        public List<LegendBoxXY> LegendBoxes { get; } = new List<LegendBoxXY>();
        public Fill GraphBackground { get; } = new Fill();
        public Padding Margins { get; set; } = new Padding(60, 20, 20, 40);

        internal IEnumerable<SeriesBaseXY> AllSeries => PolygonSeries.Cast<SeriesBaseXY>().Concat(AreaSeries).Concat(BarSeries).Concat(LineCollections).Concat(ConstantLines);

        internal void Draw(Graphics g, Rectangle client)
        {
            var r = new Rectangle(client.X + Margins.Left, client.Y + Margins.Top, client.Width - Margins.Horizontal, client.Height - Margins.Vertical);
            if (r.Width <= 2 || r.Height <= 2) return;
            using (Brush b = GraphBackground.Brush(r)) g.FillRectangle(b, r);
            foreach (AxisX x in XAxes) if (x.Visible) x.Draw(g, r);
            foreach (AxisY y in YAxes) if (y.Visible) y.Draw(g, r);
            var clip = g.Clip;
            g.SetClip(r);
            foreach (SeriesBaseXY p in AllSeries) p.Owner = this;
            foreach (SeriesBaseXY s in AllSeries) if (s.Visible) s.Draw(g, r);
            foreach (Annotations.AnnotationXY a in Annotations) if (a.Visible) a.Draw(g, r);
            g.Clip = clip;
        }
    }
}

namespace Arction.WinForms.Charting.Axes
{
    public class AxisTitle
    {
        public string Text { get; set; } = "";
        public bool Visible { get; set; } = true;
        public Color Color { get; set; } = Color.White;
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 9);
        public bool MouseInteraction { get; set; } = true;
    }

    public class FormatValueLabelEventArgs : EventArgs
    {
        public FormatValueLabelEventArgs(double value) { Value = value; }
        public double Value { get; }
    }
    public delegate string FormatValueLabelEventHandler(object sender, FormatValueLabelEventArgs e);

    public class CustomAxisTick
    {
        public double AxisValue { get; set; }
        public string LabelText { get; set; }
    }

    public class AxisUnits
    {
        public string Text { get; set; } = "";
        public bool Visible { get; set; }
        public float Angle { get; set; }
        public bool MoveByMouse { get; set; }
        public Color Color { get; set; } = Color.White;
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 9);
        public YAxisTitleAlignmentHorizontal HorizontalAlign { get; set; }
        public YAxisTitleAlignmentVertical VerticalAlign { get; set; }
    }

    public class TickStyle
    {
        public Color Color { get; set; } = Color.White;
    }

    public class GridOptions
    {
        public bool Visible { get; set; } = true;
        public Color Color { get; set; } = Color.FromArgb(60, 128, 128, 128);
    }

    /// <summary>What X and Y axes share: a range mapped onto the graph area, a title, labels and a grid.</summary>
    public abstract class AxisBase
    {
        internal readonly ViewXY View;
        internal AxisBase(ViewXY view) { View = view; }
        public AxisTitle Title { get; } = new AxisTitle();
        public double Minimum { get; set; }
        public double Maximum { get; set; } = 10;
        public AxisValueType ValueType { get; set; }
        public bool Visible { get; set; } = true;
        public GridOptions MajorGrid { get; } = new GridOptions();
        public Color AxisColor { get; set; } = Color.White;
        public Color LabelsColor { get; set; } = Color.White;
        public Font LabelsFont { get; set; } = new Font(FontFamily.GenericSansSerif, 8);
        public object Tag { get; set; }
        public void SetRange(double minimum, double maximum) { Minimum = minimum; Maximum = maximum; }
        public bool MouseInteraction { get; set; } = true;
        public bool ZoomingEnabled { get; set; } = true;
        public bool PanningEnabled { get; set; } = true;
        public bool AutoFormatLabels { get; set; } = true;
        /// <summary>With AutoDivSpacing off, the labels stand every MajorDiv from the minimum.</summary>
        public bool AutoDivSpacing { get; set; } = true;
        public double MajorDiv { get; set; } = 1;
        public int MajorDivCount { get; set; } = 10;
        public int MinorDivCount { get; set; } = 1;
        public GridOptions MinorGrid { get; } = new GridOptions { Visible = false };
        public string LabelsNumberFormat { get; set; } = "G6";
        public List<CustomAxisTick> CustomTicks { get; } = new List<CustomAxisTick>();
        public event FormatValueLabelEventHandler FormatValueLabel;
        public bool CustomTicksEnabled { get; set; }
        public TickStyle MajorDivTickStyle { get; } = new TickStyle();
        public TickStyle MinorDivTickStyle { get; } = new TickStyle();
        internal string Label(double v) => FormatValueLabel != null ? FormatValueLabel(this, new FormatValueLabelEventArgs(v)) : v.ToString(LabelsNumberFormat);
        internal abstract float ToCoord(double value, Rectangle area);

        internal IEnumerable<double> Ticks(int count)
        {
            if (!AutoDivSpacing && MajorDiv > 0)
            {
                for (double v = Minimum; v <= Maximum + MajorDiv * 1e-9; v += MajorDiv) yield return v;
                yield break;
            }
            double span = Maximum - Minimum;
            if (!(span > 0) || double.IsInfinity(span)) yield break;
            double step = Math.Pow(10, Math.Floor(Math.Log10(span / count)));
            foreach (double m in new[] { 1, 2, 5, 10 }) if (span / (step * m) <= count) { step *= m; break; }
            for (double v = Math.Ceiling(Minimum / step) * step; v <= Maximum + step * 1e-9; v += step) yield return v;
        }
    }

    public class AxisX : AxisBase
    {
        public AxisX(ViewXY view) : base(view) { }
        public XAxisScrollMode ScrollMode { get; set; }
        public bool MouseScrolling { get; set; } = true;
        /// <summary>In scrolling mode the range follows this position at its right end, keeping its width.</summary>
        public double ScrollPosition
        {
            get { return Maximum; }
            set { double w = Maximum - Minimum; if (ScrollMode == XAxisScrollMode.Scrolling && value > Maximum) SetRange(value - w, value); }
        }
        internal override float ToCoord(double value, Rectangle a) => (float)(a.Left + (value - Minimum) / (Maximum - Minimum) * a.Width);
        internal void Draw(Graphics g, Rectangle a)
        {
            using (var pen = new Pen(AxisColor)) g.DrawLine(pen, a.Left, a.Bottom, a.Right, a.Bottom);
            using (var grid = new Pen(MajorGrid.Color))
            using (var b = new SolidBrush(LabelsColor))
                foreach (double v in Ticks(Math.Max(2, a.Width / 80)))
                {
                    float x = ToCoord(v, a);
                    if (MajorGrid.Visible) g.DrawLine(grid, x, a.Top, x, a.Bottom);
                    g.DrawString(Label(v), LabelsFont, b, x - 10, a.Bottom + 2);
                }
            if (Title.Visible && Title.Text != "")
                using (var b = new SolidBrush(Title.Color)) g.DrawString(Title.Text, Title.Font, b, a.Left + a.Width / 2 - g.MeasureString(Title.Text, Title.Font).Width / 2, a.Bottom + 16);
        }
    }

    public class AxisY : AxisBase
    {
        public AxisY(ViewXY view) : base(view) { }
        public AxisUnits Units { get; } = new AxisUnits();
        public bool AllowAutoYFit { get; set; } = true;
        public bool KeepDivCountOnRangeChange { get; set; }
        /// <summary>Sets the range to the Y extent of the view's series on this axis, with marginPercent of it added
        /// above and below; changed tells whether the range moved.</summary>
        public bool Fit(double marginPercent, out bool changed, bool throwChangedEvent, bool fitAllSeries)
        {
            double lo = double.MaxValue, hi = double.MinValue;
            foreach (SeriesBaseXY s in View.AllSeries)
                if (s.Y(View) == this) foreach (double y in s.YValues()) { lo = Math.Min(lo, y); hi = Math.Max(hi, y); }
            changed = false;
            if (lo > hi) return false;
            double m = (hi - lo) * marginPercent / 100;
            if (m == 0) m = 0.5;
            changed = Minimum != lo - m || Maximum != hi + m;
            SetRange(lo - m, hi + m);
            return true;
        }
        internal override float ToCoord(double value, Rectangle a) => (float)(a.Bottom - (value - Minimum) / (Maximum - Minimum) * a.Height);
        internal void Draw(Graphics g, Rectangle a)
        {
            using (var pen = new Pen(AxisColor)) g.DrawLine(pen, a.Left, a.Top, a.Left, a.Bottom);
            using (var grid = new Pen(MajorGrid.Color))
            using (var b = new SolidBrush(LabelsColor))
                foreach (double v in Ticks(Math.Max(2, a.Height / 40)))
                {
                    float y = ToCoord(v, a);
                    if (MajorGrid.Visible) g.DrawLine(grid, a.Left, y, a.Right, y);
                    string s = Label(v);
                    g.DrawString(s, LabelsFont, b, a.Left - 4 - g.MeasureString(s, LabelsFont).Width, y - 6);
                }
            if (Title.Visible && Title.Text != "")
                using (var b = new SolidBrush(Title.Color))
                {
                    var st = g.Save();
                    g.TranslateTransform(2, a.Top + a.Height / 2 + g.MeasureString(Title.Text, Title.Font).Width / 2);
                    g.RotateTransform(-90);
                    g.DrawString(Title.Text, Title.Font, b, 0, 0);
                    g.Restore(st);
                }
        }
    }
}

namespace Arction.WinForms.Charting.SeriesXY
{
    public struct AreaSeriesPoint
    {
        public AreaSeriesPoint(double x, double y) { X = x; Y = y; }
        public double X;
        public double Y;
    }

    /// <summary>A series drawn against one X and one Y axis of the view.</summary>
    public abstract class SeriesBaseXY
    {
        protected SeriesBaseXY(ViewXY view, AxisX axisX, AxisY axisY) { View = view; AxisX = axisX; AxisY = axisY; }
        internal ViewXY View;
        internal AxisX AxisX;
        internal AxisY AxisY;
        internal ViewXY Owner;
        internal AxisX X(ViewXY v) => AxisX ?? v.XAxes[0];
        internal AxisY Y(ViewXY v) => AxisY ?? v.YAxes[0];
        public bool Visible { get; set; } = true;
        public SeriesTitle Title { get; } = new SeriesTitle();
        public bool MouseInteraction { get; set; } = true;
        public bool Behind { get; set; }
        internal virtual IEnumerable<double> YValues() { yield break; }
        public MouseOverHighlight MouseHighlight { get; set; } = MouseOverHighlight.Simple;
        public object Tag { get; set; }
        internal abstract void Draw(Graphics g, Rectangle area);
    }

    public class SeriesTitle
    {
        public string Text { get; set; } = "";
        public bool Visible { get; set; } = true;
        public Color Color { get; set; } = Color.White;
    }

    public struct SegmentLine
    {
        public SegmentLine(double aX, double aY, double bX, double bY) { AX = aX; AY = aY; BX = bX; BY = bY; }
        public double AX;
        public double AY;
        public double BX;
        public double BY;
    }

    /// <summary>Separate line segments in axis values, drawn with one line style.</summary>
    public class LineCollection : SeriesBaseXY
    {
        public LineCollection(ViewXY view, AxisX axisX, AxisY axisY) : base(view, axisX, axisY) { }
        public SegmentLine[] Lines { get; set; } = new SegmentLine[0];
        public LineStyle LineStyle { get; } = new LineStyle();
        internal override IEnumerable<double> YValues() => (Lines ?? new SegmentLine[0]).SelectMany(l => new[] { l.AY, l.BY });
        internal override void Draw(Graphics g, Rectangle a)
        {
            if (Lines == null) return;
            AxisX x = X(Owner); AxisY y = Y(Owner);
            using (var pen = new Pen(LineStyle.Color, LineStyle.Width))
                foreach (SegmentLine l in Lines) g.DrawLine(pen, x.ToCoord(l.AX, a), y.ToCoord(l.AY, a), x.ToCoord(l.BX, a), y.ToCoord(l.BY, a));
        }
    }

    public enum BarsTitleVerticalAlign { Inside, Outside, Center }

    public class BarLabelStyle
    {
        public float Angle { get; set; }
        public BarsTitleVerticalAlign VerticalAlign { get; set; }
        public int Distance { get; set; }
        public Color Color { get; set; } = Color.White;
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8);
    }

    public struct BarSeriesValue
    {
        public BarSeriesValue(double location, double value, string text) { Location = location; Value = value; Text = text; }
        public double Location;
        public double Value;
        public string Text;
    }

    /// <summary>Bars from 0 to each value at its location on the X axis, with the value's text.</summary>
    public class BarSeries : SeriesBaseXY
    {
        readonly List<BarSeriesValue> _Values = new List<BarSeriesValue>();
        public BarSeries() : base(null, null, null) { }
        public BarSeries(ViewXY view, AxisX axisX, AxisY axisY) : base(view, axisX, axisY) { }
        public Fill Fill { get; } = new Fill { Color = Color.SteelBlue };
        public BarLabelStyle LabelStyle { get; } = new BarLabelStyle();
        public int BarThickness { get; set; } = 10;
        public BarSeriesValue[] Values => _Values.ToArray();
        public int ValuesCount => _Values.Count;
        /// <summary>Adds a value; with sort the values stay in location order.</summary>
        public void AddValue(double location, double value, string text, bool sort)
        {
            _Values.Add(new BarSeriesValue(location, value, text));
            if (sort) _Values.Sort((p, q) => p.Location.CompareTo(q.Location));
        }
        public void SetValue(int index, double location, double value, string text, bool sort)
        {
            _Values[index] = new BarSeriesValue(location, value, text);
            if (sort) _Values.Sort((p, q) => p.Location.CompareTo(q.Location));
        }
        public void Clear() { _Values.Clear(); }

        internal override void Draw(Graphics g, Rectangle a)
        {
            AxisX x = X(Owner); AxisY y = Y(Owner);
            float y0 = y.ToCoord(0, a);
            using (Brush b = new SolidBrush(Fill.Color))
            using (var tb = new SolidBrush(LabelStyle.Color))
                foreach (BarSeriesValue v in _Values)
                {
                    float cx = x.ToCoord(v.Location, a), cy = y.ToCoord(v.Value, a);
                    var r = RectangleF.FromLTRB(cx - BarThickness / 2f, Math.Min(y0, cy), cx + BarThickness / 2f, Math.Max(y0, cy));
                    g.FillRectangle(b, r);
                    if (!string.IsNullOrEmpty(v.Text))
                    {
                        SizeF s = g.MeasureString(v.Text, LabelStyle.Font);
                        g.DrawString(v.Text, LabelStyle.Font, tb, cx - s.Width / 2, cy < y0 ? cy + 2 : cy - s.Height - 2);
                    }
                }
        }
    }

    /// <summary>A horizontal line across the graph at a Y value.</summary>
    public class ConstantLine : SeriesBaseXY
    {
        public ConstantLine(ViewXY view, AxisX axisX, AxisY axisY) : base(view, axisX, axisY) { }
        public double Value { get; set; }
        public LineStyle LineStyle { get; } = new LineStyle();
        public bool MouseInteraction { get; set; } = true;
        internal override void Draw(Graphics g, Rectangle a)
        {
            float cy = Y(Owner).ToCoord(Value, a);
            using (var pen = new Pen(LineStyle.Color, LineStyle.Width)) g.DrawLine(pen, a.Left, cy, a.Right, cy);
        }
    }

    /// <summary>A filled polygon in axis values.</summary>
    public class PolygonSeries : SeriesBaseXY
    {
        public PolygonSeries() : base(null, null, null) { }
        public PolygonSeries(ViewXY view, AxisX axisX, AxisY axisY) : base(view, axisX, axisY) { }
        public PointDouble2D[] Points { get; set; } = new PointDouble2D[0];
        public Fill Fill { get; } = new Fill();
        public LineStyle Border { get; } = new LineStyle { Width = 0 };
        internal override IEnumerable<double> YValues() => (Points ?? new PointDouble2D[0]).Select(p => p.Y);
        internal override void Draw(Graphics g, Rectangle a)
        {
            if (Points == null || Points.Length < 3) return;
            AxisX x = X(Owner); AxisY y = Y(Owner);
            var pts = Points.Select(p => new PointF(x.ToCoord(p.X, a), y.ToCoord(p.Y, a))).ToArray();
            using (Brush b = Fill.Brush(Rectangle.Round(new RectangleF(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Max(p => p.X) - pts.Min(p => p.X) + 1, pts.Max(p => p.Y) - pts.Min(p => p.Y) + 1))))
                g.FillPolygon(b, pts);
            if (Border.Width > 0) using (var pen = new Pen(Border.Color, Border.Width)) g.DrawPolygon(pen, pts);
        }
    }

    /// <summary>Points joined by a line, the area between the line and the base value filled.</summary>
    public class AreaSeries : SeriesBaseXY
    {
        readonly List<AreaSeriesPoint> _Points = new List<AreaSeriesPoint>();
        public AreaSeries(ViewXY view, AxisX axisX, AxisY axisY) : base(view, axisX, axisY) { }
        public LineStyle LineStyle { get; } = new LineStyle();
        public Fill Fill { get; } = new Fill();
        public double BaseValue { get; set; }
        public AreaSeriesPoint[] Points => _Points.ToArray();
        public int PointCount => _Points.Count;
        public void AddValues(AreaSeriesPoint[] points) { _Points.AddRange(points); }
        public void Clear() { _Points.Clear(); }

        internal override void Draw(Graphics g, Rectangle a)
        {
            var pts = _Points.Where(p => p.X >= AxisX.Minimum && p.X <= AxisX.Maximum)
                .Select(p => new PointF(AxisX.ToCoord(p.X, a), Clamp(AxisY.ToCoord(p.Y, a), a))).ToList();
            if (pts.Count < 2) return;
            float baseY = Clamp(AxisY.ToCoord(BaseValue, a), a);
            var poly = new List<PointF> { new PointF(pts[0].X, baseY) };
            poly.AddRange(pts);
            poly.Add(new PointF(pts[pts.Count - 1].X, baseY));
            using (Brush b = Fill.Brush(a)) g.FillPolygon(b, poly.ToArray());
            using (var pen = new Pen(LineStyle.Color, LineStyle.Width)) g.DrawLines(pen, pts.ToArray());
        }
        static float Clamp(float y, Rectangle a) => Math.Max(a.Top - 1, Math.Min(a.Bottom + 1, float.IsNaN(y) ? a.Bottom : y));
    }
}

namespace Arction.WinForms.Charting.Annotations
{
    public enum AnnotationStyle { Rectangle, RoundedRectangle, Arrow, Plain }
    public enum AnnotationXYSizing { Automatic, AxisValuesBoundaries, ScreenCoordinates, FreeText }

    public class TextStyle
    {
        public Color Color { get; set; } = Color.Black;
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 9);
        public AlignmentVertical VerticalAlign { get; set; } = AlignmentVertical.Center;
    }

    public class BoundsDoubleXY
    {
        public double XMin { get; set; }
        public double XMax { get; set; }
        public double YMin { get; set; }
        public double YMax { get; set; }
    }

    /// <summary>A text placed in the view, at axis values (or at screen coordinates).</summary>
    public class AnnotationXY
    {
        readonly ViewXY _View; readonly AxisX _X; readonly AxisY _Y;
        public AnnotationXY(ViewXY view, AxisX axisX, AxisY axisY) { _View = view; _X = axisX; _Y = axisY; }
        public bool Visible { get; set; } = true;
        public string Text { get; set; } = "";
        public AnnotationStyle Style { get; set; }
        public Fill Fill { get; } = new Fill { Color = Color.White };
        public bool BorderVisible { get; set; } = true;
        public TextStyle TextStyle { get; } = new TextStyle();
        public AnnotationXYSizing Sizing { get; set; }
        public CoordinateSystem LocationCoordinateSystem { get; set; }
        public BoundsDoubleXY AxisValuesBoundaries { get; } = new BoundsDoubleXY();
        public PointDoubleXY LocationAxisValues { get; set; } = new PointDoubleXY();
        public PointDoubleXY LocationScreenCoords { get; set; } = new PointDoubleXY();

        internal void Draw(Graphics g, Rectangle a)
        {
            if (string.IsNullOrEmpty(Text)) return;
            PointF c = LocationCoordinateSystem == CoordinateSystem.AxisValues
                ? new PointF((_X ?? _View.XAxes[0]).ToCoord(LocationAxisValues.X, a), (_Y ?? _View.YAxes[0]).ToCoord(LocationAxisValues.Y, a))
                : new PointF((float)LocationScreenCoords.X, (float)LocationScreenCoords.Y);
            SizeF s = g.MeasureString(Text, TextStyle.Font);
            var r = new RectangleF(c.X - s.Width / 2, c.Y - s.Height / 2, s.Width, s.Height);
            if (Fill.Style != RectFillStyle.None && Fill.Color.A > 0) using (var b = new SolidBrush(Fill.Color)) g.FillRectangle(b, r);
            if (BorderVisible) g.DrawRectangle(Pens.Gray, r.X, r.Y, r.Width, r.Height);
            using (var b = new SolidBrush(TextStyle.Color)) g.DrawString(Text, TextStyle.Font, b, r.Location);
        }
    }
}

namespace Arction.WinForms.Charting.LabelsAndMarkers { internal static class NamespaceAnchor { } }

namespace Arction.WinForms.Charting.Layouting { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.LegendBoxItems { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.MarkerItems { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.RangeAnnotations { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.RangeBands { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.Titles { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.ToolArrows { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.Tools { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.Views { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.Views.ViewPolar { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.ChartManager { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.Markers { internal static class NamespaceAnchor { } }
