// Stand-in for DevExpress WinForms charts (DevExpress.XtraCharts: ChartControl with line series on an XY diagram), written from the suite's callers.
// The control reads each series' points from its DataSource (argument and value columns) and draws them with GDI+.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// Imitates the DevExpress XtraCharts object model and paints only line series itself in
    /// OnPaint. On every paint each visible series rereads its points, from DataSource rows or from
    /// Points. Titles, then the legend, take space from the drawing area. Each Y axis gets its
    /// range from the points of the series bound to it, padded by 5% when its range is automatic.
    /// The axes, ticks, labels and clipped polylines are drawn last, and a gap (NaN) in the points
    /// breaks a line.
    /// </summary>
    public enum ScaleType { Auto, Numerical, DateTime, Qualitative, TimeSpan }
    public enum LegendAlignmentHorizontal { Left, LeftOutside, Center, Right, RightOutside }
    public enum LegendAlignmentVertical { Top, TopOutside, Center, Bottom, BottomOutside }
    public enum LegendDirection { TopToBottom, BottomToTop, LeftToRight, RightToLeft }
    public enum ViewType { Line, Bar, Point, Spline, Area }

    public class ChartElement : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ChartTitle : ChartElement
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font("Tahoma", 14f);
        public Color TextColor { get; set; } = Color.Black;
        public bool Visible { get; set; } = true;
        public DefaultBoolean Visibility { get { return Visible ? DefaultBoolean.True : DefaultBoolean.False; } set { Visible = value != DefaultBoolean.False; } }
    }
    public class ChartTitleCollection : Collection<ChartTitle> { public void AddRange(ChartTitle[] t) { foreach (var x in t) Add(x); } }

    public class AxisTitle : ChartElement
    {
        DefaultBoolean visibility = DefaultBoolean.Default;
        public string Text { get; set; } = "";
        public Color TextColor { get; set; } = Color.Black;
        public Font Font { get; set; } = new Font("Tahoma", 9f);
        public bool Visible { get { return visibility == DefaultBoolean.True; } set { visibility = value ? DefaultBoolean.True : DefaultBoolean.False; } }
        public DefaultBoolean Visibility { get { return visibility; } set { visibility = value; } }
    }
    public class AxisLabel
    {
        public string TextPattern { get; set; } = "";
        public Color TextColor { get; set; } = Color.Black;
        public Font Font { get; set; } = new Font("Tahoma", 8f);
        public bool Visible { get; set; } = true;
        internal string Format(double v)
        {
            if (string.IsNullOrEmpty(TextPattern)) return v.ToString("G6", CultureInfo.CurrentCulture);
            return Regex.Replace(TextPattern, @"\{[AV](:([^}]*))?\}", m => m.Groups[2].Success ? v.ToString(m.Groups[2].Value, CultureInfo.CurrentCulture) : v.ToString(CultureInfo.CurrentCulture));
        }
    }

    /// <summary>A value range of an axis; with Auto the range follows the data (setting MinValue or MaxValue turns Auto off).</summary>
    public class WholeAxisRange : AxisRange { public double SideMarginsValue { get; set; } = double.NaN; public bool AlwaysShowZeroLevel { get; set; } = true; }
    public class VisualAxisRange : AxisRange { }
    public class AxisRange
    {
        public bool Auto { get; set; } = true;
        object min = 0d, max = 1d;
        public object MinValue { get { return min; } set { min = value; Auto = false; } }
        public object MaxValue { get { return max; } set { max = value; Auto = false; } }
        public string MinValueSerializable { get { return Convert.ToString(MinValue, CultureInfo.InvariantCulture); } set { MinValue = double.Parse(value, CultureInfo.InvariantCulture); } }
        public string MaxValueSerializable { get { return Convert.ToString(MaxValue, CultureInfo.InvariantCulture); } set { MaxValue = double.Parse(value, CultureInfo.InvariantCulture); } }
        internal double Min { get { return Convert.ToDouble(MinValue, CultureInfo.CurrentCulture); } }
        internal double Max { get { return Convert.ToDouble(MaxValue, CultureInfo.CurrentCulture); } }
    }

    public class GridLines { public bool Visible { get; set; } public bool MinorVisible { get; set; } public Color Color { get; set; } = Color.Gainsboro; }
    public class AxisTickmarks { public bool Visible { get; set; } = true; public bool MinorVisible { get; set; } = true; }

    public abstract class AxisBase : ChartElement
    {
        public string Name { get; set; }
        public Color Color { get; set; } = Color.Gray;
        public AxisLabel Label { get; } = new AxisLabel();
        public WholeAxisRange WholeRange { get; } = new WholeAxisRange();
        public VisualAxisRange VisualRange { get; } = new VisualAxisRange();
        public GridLines GridLines { get; } = new GridLines();
        public AxisTickmarks Tickmarks { get; } = new AxisTickmarks();
        public int MinorCount { get; set; } = 2;
        public bool Visible { get; set; } = true;
        public DefaultBoolean Visibility { get { return Visible ? DefaultBoolean.True : DefaultBoolean.False; } set { Visible = value != DefaultBoolean.False; } }
        public string VisibleInPanesSerializable { get; set; }
        /// <summary>
        /// Reverse is stored but never read when drawing, so an axis is never reversed here, unlike
        /// DevExpress, which draws a reversed axis from its maximum.
        /// </summary>
        public bool Reverse { get; set; }
        /// <summary>The range shown: the visual range when set, else the whole range, else the data.</summary>
        internal void Range(double dataMin, double dataMax, out double min, out double max)
        {
            if (!VisualRange.Auto) { min = VisualRange.Min; max = VisualRange.Max; }
            else if (!WholeRange.Auto) { min = WholeRange.Min; max = WholeRange.Max; }
            else { min = dataMin; max = dataMax; }
            // no data (min above max), or none that can be drawn: a plain 0..1
            if (min > max || double.IsNaN(min) || double.IsInfinity(min) || double.IsNaN(max) || double.IsInfinity(max)) { min = 0; max = 1; }
            if (max <= min) { max = min + 1; }
        }
    }
    public abstract class Axis2D : AxisBase { public AxisTitle Title { get; } = new AxisTitle(); }
    public abstract class Axis : Axis2D { }
    public abstract class AxisXBase : Axis { }
    public abstract class AxisYBase : Axis { }
    public class AxisX : AxisXBase { }
    public class AxisY : AxisYBase { }
    public class SecondaryAxisY : AxisYBase
    {
        public SecondaryAxisY() { }
        public SecondaryAxisY(string name) { Name = name; Title.Text = name; }
    }
    public class SecondaryAxisYCollection : Collection<SecondaryAxisY> { public void AddRange(SecondaryAxisY[] a) { foreach (var x in a) Add(x); } }

    public abstract class Diagram : ChartElement { }
    public class XYDiagram : Diagram
    {
        public AxisX AxisX { get; } = new AxisX();
        public AxisY AxisY { get; } = new AxisY();
        public SecondaryAxisYCollection SecondaryAxesY { get; } = new SecondaryAxisYCollection();
        /// <summary>
        /// Rotated is never read here, so the chart always draws X horizontally, unlike DevExpress,
        /// where a rotated diagram swaps the X and Y axes.
        /// </summary>
        public bool Rotated { get; set; }
    }

    public abstract class SeriesViewBase : ChartElement { public Color Color { get; set; } = Color.Empty; }
    public class XYDiagramSeriesViewBase : SeriesViewBase { public AxisYBase AxisY { get; set; } public AxisXBase AxisX { get; set; } }
    /// <summary>
    /// Only LineStyle.Thickness reaches the painting code. MarkerVisibility and DashStyle are never
    /// read, so this stub draws no markers or dashes where DevExpress would.
    /// </summary>
    public class LineSeriesView : XYDiagramSeriesViewBase { public LineStyle LineStyle { get; } = new LineStyle(); public DefaultBoolean MarkerVisibility { get; set; } }
    public class LineStyle { public int Thickness { get; set; } = 2; public DashStyle DashStyle { get; set; } }

    public class SeriesPoint
    {
        public SeriesPoint() { }
        public SeriesPoint(double argument, params double[] values) { Argument = argument; Values = values; }
        public SeriesPoint(object argument, params double[] values) { Argument = argument; Values = values; }
        public object Argument { get; set; }
        public double[] Values { get; set; } = new double[0];
    }
    public class SeriesPointCollection : Collection<SeriesPoint>
    {
        public void AddRange(SeriesPoint[] p) { foreach (var x in p) Add(x); }
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }
    public class ValueDataMemberCollection : Collection<string> { public void AddRange(string[] members) { foreach (var m in members) Add(m); } }

    /// <summary>A series: points from DataSource (ArgumentDataMember, ValueDataMembers[0]) or from Points.</summary>
    public class Series : ChartElement
    {
        public Series() { }
        /// <summary>
        /// The viewType argument is ignored and every series gets a LineSeriesView, unlike
        /// DevExpress, where the ViewType chooses the view, for example a bar view for Bar.
        /// </summary>
        public Series(string name, ViewType viewType) { Name = name; View = new LineSeriesView(); }
        public string Name { get; set; } = "";
        public SeriesViewBase View { get; set; } = new LineSeriesView();
        public object DataSource { get; set; }
        public string ArgumentDataMember { get; set; }
        public ValueDataMemberCollection ValueDataMembers { get; } = new ValueDataMemberCollection();
        /// <summary>
        /// Both scale types are ignored. ReadPoints always turns arguments into numbers, gives
        /// DateTime values as OLE Automation dates and uses the row index for arguments it cannot
        /// convert, unlike DevExpress, where a Qualitative scale treats arguments as categories.
        /// </summary>
        public ScaleType ArgumentScaleType { get; set; }
        public ScaleType ValueScaleType { get; set; }
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }

        internal List<PointD> ReadPoints()
        {
            var list = new List<PointD>();
            object ds = DataSource;
            if (ds is IListSource ls) ds = ls.GetList();
            if (ds is IList rows && ValueDataMembers.Count > 0)
            {
                PropertyDescriptorCollection props = rows is ITypedList tl ? tl.GetItemProperties(null) : rows.Count > 0 ? TypeDescriptor.GetProperties(rows[0]) : null;
                var pa = props?.Find(ArgumentDataMember ?? "", true); var pv = props?.Find(ValueDataMembers[0], true);
                if (pa != null && pv != null)
                    for (int i = 0; i < rows.Count; i++) list.Add(new PointD(ToDouble(pa.GetValue(rows[i]), i), ToDouble(pv.GetValue(rows[i]), double.NaN)));
            }
            else foreach (var p in Points) list.Add(new PointD(ToDouble(p.Argument, list.Count), p.Values.Length > 0 ? p.Values[0] : double.NaN));
            return list;
        }
        static double ToDouble(object v, double dflt)
        {
            if (v == null || v is DBNull) return dflt;
            if (v is DateTime d) return d.ToOADate();
            try { return Convert.ToDouble(v, CultureInfo.CurrentCulture); } catch (Exception) { return dflt; }
        }
    }
    internal struct PointD { public PointD(double x, double y) { X = x; Y = y; } public double X, Y; }

    public class SeriesCollection : Collection<Series>
    {
        public void AddRange(Series[] s) { foreach (var x in s) Add(x); }
        public Series this[string name] { get { foreach (var s in this) if (s.Name == name) return s; return null; } }
    }

    public class Legend : ChartElement
    {
        public string Name { get; set; }
        public DefaultBoolean Visibility { get; set; } = DefaultBoolean.Default;
        public bool Visible { get { return Visibility != DefaultBoolean.False; } set { Visibility = value ? DefaultBoolean.True : DefaultBoolean.False; } }
        public LegendAlignmentHorizontal AlignmentHorizontal { get; set; } = LegendAlignmentHorizontal.RightOutside;
        public LegendAlignmentVertical AlignmentVertical { get; set; } = LegendAlignmentVertical.Top;
        public LegendDirection Direction { get; set; }
        public Font Font { get; set; } = new Font("Tahoma", 8f);
        public Color TextColor { get; set; } = Color.Black;
        public Color BackColor { get; set; }
    }

    public class AxisLabelItem
    {
        internal AxisLabelItem(AxisBase axis, double value, string text, Color color) { Axis = axis; AxisValueInternal = value; AxisValue = value; Text = text; TextColor = color; }
        public AxisBase Axis { get; }
        public double AxisValueInternal { get; }
        public object AxisValue { get; }
        public string Text { get; set; }
        public Color TextColor { get; set; }
        public Font Font { get; set; }
    }
    public class CustomDrawAxisLabelEventArgs : EventArgs
    {
        internal CustomDrawAxisLabelEventArgs(AxisLabelItem item) { Item = item; }
        public AxisLabelItem Item { get; }
    }
    public delegate void CustomDrawAxisLabelEventHandler(object sender, CustomDrawAxisLabelEventArgs e);

    /// <summary>Chart control: titles, legend and the line series of an XY diagram with a primary and secondary Y axes.</summary>
    public class ChartControl : Control, ISupportInitialize
    {
        static readonly Color[] palette = { Color.RoyalBlue, Color.OrangeRed, Color.SeaGreen, Color.DarkViolet, Color.Goldenrod, Color.Teal };
        public ChartControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            BackColor = Color.White; LookAndFeel = new LookAndFeel.UserLookAndFeel(this);
        }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; }
        public SeriesCollection Series { get; } = new SeriesCollection();
        public Series[] SeriesSerializable { get { var a = new Series[Series.Count]; Series.CopyTo(a, 0); return a; } set { Series.Clear(); if (value != null) Series.AddRange(value); } }
        /// <summary>
        /// SeriesTemplate is never read, so no series are created from it, unlike DevExpress, which
        /// can build series from the template and the chart's data.
        /// </summary>
        public Series SeriesTemplate { get; } = new Series();
        public Diagram Diagram { get; set; } = new XYDiagram();
        public Legend Legend { get; } = new Legend();
        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();
        /// <summary>
        /// CrosshairEnabled is stored but never read, so no crosshair is ever shown, unlike
        /// DevExpress XY charts.
        /// </summary>
        public DefaultBoolean CrosshairEnabled { get; set; }
        /// <summary>
        /// The chart's DataSource is never read. A series without its own DataSource falls back to
        /// its Points, unlike DevExpress, where such a series binds to the chart's DataSource.
        /// </summary>
        public object DataSource { get; set; }
        public event CustomDrawAxisLabelEventHandler CustomDrawAxisLabel;
        public void BeginInit() { }
        public void EndInit() { Invalidate(); }
        /// <summary>
        /// This only repaints, marshalled to the UI thread when needed, while DevExpress reloads
        /// the data. Because ReadPoints runs on every paint, the repaint also picks up changed
        /// rows.
        /// </summary>
        public void RefreshData() { if (IsHandleCreated && InvokeRequired) BeginInvoke(new Action(Invalidate)); else Invalidate(); }

        Color ColorOf(Series s, int i) { var c = s.View?.Color ?? Color.Empty; return c.IsEmpty ? palette[i % palette.Length] : c; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var area = ClientRectangle; area.Inflate(-6, -6);
            // titles
            foreach (var t in Titles)
            {
                if (!t.Visible || string.IsNullOrEmpty(t.Text)) continue;
                var sz = TextRenderer.MeasureText(t.Text, t.Font);
                TextRenderer.DrawText(g, t.Text, t.Font, new Rectangle(area.X, area.Y, area.Width, sz.Height), t.TextColor, TextFormatFlags.HorizontalCenter);
                area = Rectangle.FromLTRB(area.Left, area.Top + sz.Height + 4, area.Right, area.Bottom);
            }
            var diagram = Diagram as XYDiagram ?? new XYDiagram();
            var data = new List<KeyValuePair<Series, List<PointD>>>();
            foreach (var s in Series) if (s.Visible) data.Add(new KeyValuePair<Series, List<PointD>>(s, s.ReadPoints()));
            area = DrawLegend(g, area, data);

            // ranges
            double xMin = double.MaxValue, xMax = double.MinValue;
            var yData = new Dictionary<AxisBase, double[]>();
            foreach (var kv in data)
            {
                var ax = YAxisOf(kv.Key, diagram);
                double[] r; if (!yData.TryGetValue(ax, out r)) yData[ax] = r = new[] { double.MaxValue, double.MinValue };
                foreach (var p in kv.Value)
                {
                    if (double.IsNaN(p.X) || double.IsNaN(p.Y)) continue;
                    xMin = Math.Min(xMin, p.X); xMax = Math.Max(xMax, p.X); r[0] = Math.Min(r[0], p.Y); r[1] = Math.Max(r[1], p.Y);
                }
            }
            double x0, x1; diagram.AxisX.Range(xMin, xMax, out x0, out x1);
            var axesY = new List<AxisYBase> { diagram.AxisY }; axesY.AddRange(diagram.SecondaryAxesY);
            var ranges = new Dictionary<AxisBase, double[]>();
            foreach (var ay in axesY)
            {
                double[] r; if (!yData.TryGetValue(ay, out r)) r = new[] { double.NaN, double.NaN };
                double y0, y1; ay.Range(r[0], r[1], out y0, out y1);
                if (ay.WholeRange.Auto && ay.VisualRange.Auto) { double pad = (y1 - y0) * 0.05; y0 -= pad; y1 += pad; }
                ranges[ay] = new[] { y0, y1 };
            }
            // plot area: left labels of the primary axis, right labels of the secondary axes, bottom labels of X
            int left = 60 + (diagram.AxisY.Title.Visible ? 18 : 0), right = 10 + diagram.SecondaryAxesY.Count * 60, bottom = 22 + (diagram.AxisX.Title.Visible ? 18 : 0);
            var plot = Rectangle.FromLTRB(area.Left + left, area.Top + 6, area.Right - right, area.Bottom - bottom);
            if (plot.Width < 10 || plot.Height < 10) return;
            g.DrawRectangle(Pens.Gray, plot);
            DrawXAxis(g, diagram.AxisX, plot, x0, x1);
            for (int i = 0; i < axesY.Count; i++) DrawYAxis(g, axesY[i], plot, ranges[axesY[i]][0], ranges[axesY[i]][1], i == 0 ? plot.Left : plot.Right + (i - 1) * 60, i == 0);
            // series
            var clip = g.Clip; g.SetClip(plot);
            for (int i = 0; i < data.Count; i++)
            {
                var ax = YAxisOf(data[i].Key, diagram); double[] yr; if (!ranges.TryGetValue(ax, out yr)) yr = ranges[diagram.AxisY];
                int thick = (data[i].Key.View as LineSeriesView)?.LineStyle.Thickness ?? 2;
                using (var pen = new Pen(ColorOf(data[i].Key, i), Math.Max(1, thick)))
                {
                    var run = new List<PointF>();
                    foreach (var p in data[i].Value)
                    {
                        if (double.IsNaN(p.Y) || double.IsNaN(p.X)) { Flush(g, pen, run); continue; }
                        run.Add(new PointF((float)(plot.Left + (p.X - x0) / (x1 - x0) * plot.Width), (float)(plot.Bottom - (p.Y - yr[0]) / (yr[1] - yr[0]) * plot.Height)));
                    }
                    Flush(g, pen, run);
                }
            }
            g.Clip = clip;
        }
        static void Flush(Graphics g, Pen pen, List<PointF> run) { if (run.Count > 1) g.DrawLines(pen, run.ToArray()); run.Clear(); }
        static AxisBase YAxisOf(Series s, XYDiagram d) { return (s.View as XYDiagramSeriesViewBase)?.AxisY ?? d.AxisY; }

        Rectangle DrawLegend(Graphics g, Rectangle area, List<KeyValuePair<Series, List<PointD>>> data)
        {
            if (!Legend.Visible || data.Count == 0 || Legend.Visibility == DefaultBoolean.Default && data.Count < 2) return area;
            int h = TextRenderer.MeasureText("Ag", Legend.Font).Height + 4;
            bool top = Legend.AlignmentVertical == LegendAlignmentVertical.Top || Legend.AlignmentVertical == LegendAlignmentVertical.TopOutside;
            bool horizontal = Legend.Direction == LegendDirection.LeftToRight || Legend.Direction == LegendDirection.RightToLeft
                || Legend.AlignmentVertical == LegendAlignmentVertical.TopOutside || Legend.AlignmentVertical == LegendAlignmentVertical.BottomOutside;
            if (horizontal)
            {
                int total = 0; var widths = new List<int>();
                foreach (var kv in data) { int w = TextRenderer.MeasureText(kv.Key.Name, Legend.Font).Width + 24; widths.Add(w); total += w; }
                int x = Legend.AlignmentHorizontal == LegendAlignmentHorizontal.Center ? area.Left + (area.Width - total) / 2 : Legend.AlignmentHorizontal >= LegendAlignmentHorizontal.Right ? area.Right - total : area.Left;
                int y = top ? area.Top : area.Bottom - h;
                for (int i = 0; i < data.Count; i++) { DrawLegendItem(g, data[i].Key, i, x, y, h); x += widths[i]; }
                return top ? Rectangle.FromLTRB(area.Left, area.Top + h + 2, area.Right, area.Bottom) : Rectangle.FromLTRB(area.Left, area.Top, area.Right, area.Bottom - h - 2);
            }
            int maxW = 0; foreach (var kv in data) maxW = Math.Max(maxW, TextRenderer.MeasureText(kv.Key.Name, Legend.Font).Width + 24);
            for (int i = 0; i < data.Count; i++) DrawLegendItem(g, data[i].Key, i, area.Right - maxW, area.Top + i * h, h);
            return Rectangle.FromLTRB(area.Left, area.Top, area.Right - maxW - 4, area.Bottom);
        }
        void DrawLegendItem(Graphics g, Series s, int i, int x, int y, int h)
        {
            using (var pen = new Pen(ColorOf(s, i), 2)) g.DrawLine(pen, x + 2, y + h / 2, x + 16, y + h / 2);
            TextRenderer.DrawText(g, s.Name, Legend.Font, new Point(x + 20, y + 2), Legend.TextColor);
        }

        static double[] Ticks(double min, double max)
        {
            double span = max - min; if (span <= 0) return new[] { min };
            double step = Math.Pow(10, Math.Floor(Math.Log10(span / 5)));
            if (span / step > 10) step *= 2; if (span / step > 10) step *= 2.5; if (span / step > 10) step *= 2;
            var l = new List<double>();
            for (double v = Math.Ceiling(min / step) * step; v <= max + step * 1e-9; v += step) l.Add(Math.Abs(v) < step * 1e-9 ? 0 : v);
            return l.ToArray();
        }
        string LabelText(AxisBase axis, double v, out Color color)
        {
            var item = new AxisLabelItem(axis, v, axis.Label.Format(v), axis.Label.TextColor);
            CustomDrawAxisLabel?.Invoke(this, new CustomDrawAxisLabelEventArgs(item));
            color = item.TextColor; return item.Text;
        }
        void DrawXAxis(Graphics g, AxisX ax, Rectangle plot, double x0, double x1)
        {
            if (!ax.Visible) return;
            foreach (var v in Ticks(x0, x1))
            {
                float x = (float)(plot.Left + (v - x0) / (x1 - x0) * plot.Width);
                if (ax.GridLines.Visible) using (var p = new Pen(ax.GridLines.Color)) g.DrawLine(p, x, plot.Top, x, plot.Bottom);
                g.DrawLine(Pens.Gray, x, plot.Bottom, x, plot.Bottom + 4);
                Color c; string t = LabelText(ax, v, out c);
                var sz = TextRenderer.MeasureText(t, ax.Label.Font);
                TextRenderer.DrawText(g, t, ax.Label.Font, new Point((int)x - sz.Width / 2, plot.Bottom + 5), c);
            }
            if (ax.Title.Visible && !string.IsNullOrEmpty(ax.Title.Text))
                TextRenderer.DrawText(g, ax.Title.Text, ax.Title.Font, new Rectangle(plot.Left, plot.Bottom + 22, plot.Width, 18), ax.Title.TextColor, TextFormatFlags.HorizontalCenter);
        }
        void DrawYAxis(Graphics g, AxisYBase ax, Rectangle plot, double y0, double y1, int x, bool leftSide)
        {
            if (!ax.Visible) return;
            using (var axisPen = new Pen(ax.Color)) g.DrawLine(axisPen, x, plot.Top, x, plot.Bottom);
            foreach (var v in Ticks(y0, y1))
            {
                float y = (float)(plot.Bottom - (v - y0) / (y1 - y0) * plot.Height);
                if (ax.GridLines.Visible) using (var p = new Pen(ax.GridLines.Color)) g.DrawLine(p, plot.Left, y, plot.Right, y);
                Color c; string t = LabelText(ax, v, out c);
                if (string.IsNullOrEmpty(t)) continue;
                var sz = TextRenderer.MeasureText(t, ax.Label.Font);
                TextRenderer.DrawText(g, t, ax.Label.Font, new Point(leftSide ? x - sz.Width - 3 : x + 3, (int)y - sz.Height / 2), c);
            }
            if (ax.Title.Visible && !string.IsNullOrEmpty(ax.Title.Text))
            {
                var st = g.Save();
                g.TranslateTransform(leftSide ? x - 58 : x + 58, plot.Top + plot.Height / 2f);
                g.RotateTransform(-90);
                using (var b = new SolidBrush(ax.Title.TextColor)) using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    g.DrawString(ax.Title.Text, ax.Title.Font, b, 0, 0, sf);
                g.Restore(st);
            }
        }
    }
}

namespace DevExpress.XtraCharts.Native { internal static class NamespaceAnchor { } }
