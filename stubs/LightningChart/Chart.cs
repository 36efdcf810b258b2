// Stand-in for Arction LightningChart (WinForms XY chart control), written from the chart panels' callers (AutomationPanel.Panels):
// a Control that draws with GDI+ the view's background, axes, grid, the series, cursors, markers, annotations and legend
// the panels set, and the title; the wheel zooms and the right button pans (asking the view's Before* events first).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.SeriesXY;
using Arction.WinForms.Charting.Views.ViewXY;
using Arction.WinForms.Charting.Titles;

namespace Arction.WinForms.Charting
{
    public enum ChartTitleAlignment { TopCenter, TopLeft, TopRight, BottomCenter, BottomLeft, BottomRight, Center }
    public enum GradientFill { Solid, Linear, Radial, Cylindrical }
    public enum AxisValueType { Number, Time, DateTime, DateTimeStamp, Numerical, Stopwatch, DateTimeUnspecified }
    public enum MessageSeverity { Information, Warning, Error, Bug, Fatal }
    /// <summary>
    /// The numbers carry a 32-bit on/off bit mask for each dash pattern, but LineStyle.Pen here
    /// only maps them to the nearest GDI+ DashStyle.
    /// </summary>
    public enum LinePattern { Solid = -1, Dash = 0x0000FFFF, DashDot = 0x03FFC030, Dot = 0x0F0F0F0F, SmallDot = unchecked((int)0x55555555) }
    public enum Alignment { Near, Center, Far }
    public enum AxisScaleType { Linear, Logarithmic }
    public enum SampleFormat { DoubleFloat, SingleFloat }
    public enum GradientFillPoint { Center, CenterBottom, CenterTop, Edge }
    public enum Direction { Horizontal, Vertical, UpwardDiagonal, DownwardDiagonal }

    /// <summary>A message of the chart (a rendering or data fault) handed to ChartMessage.</summary>
    public class ChartMessageInfo
    {
        public MessageSeverity MessageSeverity { get; set; }
        public string Description { get; set; } = "";
    }
    public delegate void ChartMessageEventHandler(ChartMessageInfo info);

    /// <summary>A rectangle in screen pixels.</summary>
    public struct RectangleXY
    {
        public RectangleXY(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
        public int X;
        public int Y;
        public int Width;
        public int Height;
    }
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
    public struct SeriesPoint
    {
        public SeriesPoint(double x, double y) { X = x; Y = y; Tag = null; }
        public SeriesPoint(double x, double y, object tag) { X = x; Y = y; Tag = tag; }
        public double X;
        public double Y;
        public object Tag;
    }

    public enum RendererDeviceType { AutoPreferD11, SoftwareOnlyD11, HardwareOnlyD11 }
    public enum SeriesMarkerPointShape { Circle, Rectangle, Triangle, UpTriangle, DownTriangle, Cross }

    /// <summary>How points are marked: a shape of a size in colours.</summary>
    public class PointShapeStyle
    {
        public SeriesMarkerPointShape Shape { get; set; } = SeriesMarkerPointShape.Circle;
        public Color Color1 { get; set; } = Color.White;
        public Color Color2 { get; set; } = Color.White;
        public float Width { get; set; } = 5;
        public float Height { get; set; } = 5;
        public float Angle { get; set; }
        /// <summary>
        /// Always draws an unrotated solid shape in Color1, unlike the library, which rotates the
        /// symbol by Angle, uses Color2 for its gradient and draws Cross as a cross. Here Cross and
        /// every shape not matched falls through to a circle.
        /// </summary>
        internal void Draw(Graphics g, float x, float y)
        {
            using (var b = new SolidBrush(Color1))
            {
                switch (Shape)
                {
                    case SeriesMarkerPointShape.UpTriangle: case SeriesMarkerPointShape.Triangle:
                        g.FillPolygon(b, new[] { new PointF(x, y - Height / 2), new PointF(x + Width / 2, y + Height / 2), new PointF(x - Width / 2, y + Height / 2) }); break;
                    case SeriesMarkerPointShape.DownTriangle:
                        g.FillPolygon(b, new[] { new PointF(x, y + Height / 2), new PointF(x + Width / 2, y - Height / 2), new PointF(x - Width / 2, y - Height / 2) }); break;
                    case SeriesMarkerPointShape.Rectangle: g.FillRectangle(b, x - Width / 2, y - Height / 2, Width, Height); break;
                    default: g.FillEllipse(b, x - Width / 2, y - Height / 2, Width, Height); break;
                }
            }
        }
    }

    /// <summary>The symbol of a series event marker.</summary>
    public class SeriesMarkerPointShapeStyle : PointShapeStyle
    {
        /// <summary>
        /// Only the shape, two colours, size and angle are kept. Color3, the border colour and
        /// width, the body thickness, the gradient point, the direction and the bitmap are ignored,
        /// whereas the library draws the symbol's border and gradient fill with them.
        /// </summary>
        public SeriesMarkerPointShapeStyle(object owner, SeriesMarkerPointShape shape, Color color1, Color color2, Color color3, Color borderColor,
            float width, float height, float angle, float borderWidth, float bodyThickness, GradientFillPoint gradientFill, Direction direction, Bitmap bitmap)
        {
            Shape = shape; Color1 = color1; Color2 = color2; Width = width; Height = height; Angle = angle;
        }
    }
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
        /// <summary>
        /// GradientDirection is ignored, and Linear, Radial and Cylindrical fills all become a
        /// vertical linear gradient. The library turns a linear gradient by GradientDirection and
        /// draws radial and cylindrical fills with their own shapes.
        /// </summary>
        internal Brush Brush(Rectangle r) => GradientFill == GradientFill.Solid || r.Width <= 0 || r.Height <= 0
            ? (Brush)new SolidBrush(Color) : new LinearGradientBrush(r, Color, GradientColor, LinearGradientMode.Vertical);
    }

    public class LineStyle
    {
        public Color Color { get; set; } = Color.Yellow;
        public float Width { get; set; } = 1;
        public LineAntialias AntiAliasing { get; set; } = LineAntialias.Normal;
        public LinePattern Pattern { get; set; } = LinePattern.Solid;
        internal Pen Pen()
        {
            var pen = new Pen(Color, Math.Max(1, Width));
            switch (Pattern)
            {
                case LinePattern.Dash: pen.DashStyle = DashStyle.Dash; break;
                case LinePattern.DashDot: pen.DashStyle = DashStyle.DashDot; break;
                case LinePattern.Dot: case LinePattern.SmallDot: pen.DashStyle = DashStyle.Dot; break;
            }
            return pen;
        }
    }

}

namespace Arction.WinForms.Charting.Titles
{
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

}

namespace Arction.WinForms.Charting
{
    /// <summary>The chart control: one XY view, a title; BeginUpdate/EndUpdate batch changes into one redraw.</summary>
    public class LightningChartUltimate : Control
    {
        int _Updating;
        public LightningChartUltimate()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            ViewXY = new ViewXY(this);
        }
        ViewXY _ViewXY; ChartTitle _Title = new ChartTitle(); ChartOptions _Options = new ChartOptions();
        Fill _Background = new Fill { Color = Color.Black, GradientColor = Color.Black };
        // The designer sets these from its resources; a value it hasn't got (null) keeps the chart's own.
        public ViewXY ViewXY { get => _ViewXY; set { if (value != null) _ViewXY = value; } }
        public ChartTitle Title { get => _Title; set { if (value != null) _Title = value; } }
        public object ChartManager { get; set; }
        public ChartOptions Options { get => _Options; set { if (value != null) _Options = value; } }
        public Fill Background { get => _Background; set { if (value != null) _Background = value; } }
        Views.RenderOptionsCommon _RenderOptions = new Views.RenderOptionsCommon();
        public Views.RenderOptionsCommon RenderOptions { get => _RenderOptions; set { if (value != null) _RenderOptions = value; } }
        public Views.View3D.View3D View3D { get; set; }
        public Views.ViewPie3D.ViewPie3D ViewPie3D { get; set; }
        public Views.ViewPolar.ViewPolar ViewPolar { get; set; }
        public Views.ViewSmith.ViewSmith ViewSmith { get; set; }
        /// <summary>Where the chart is also rendered to as an image; null: only on screen.</summary>
        public System.IO.Stream OutputStream { get; set; }
        public event ChartMessageEventHandler ChartMessage;
        internal void Message(MessageSeverity severity, string text) => ChartMessage?.Invoke(new ChartMessageInfo { MessageSeverity = severity, Description = text });

        /// <summary>Prints the chart as drawn on the default printer (with the print dialog when asked).</summary>
        public void Print() { PrintChart(false); }
        public void PrintWithPrinterSelection() { PrintChart(true); }
        void PrintChart(bool select)
        {
            using (var doc = new System.Drawing.Printing.PrintDocument())
            {
                doc.PrintPage += (s, e) =>
                {
                    using (var bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
                    {
                        DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                        e.Graphics.DrawImage(bmp, e.MarginBounds.Location);
                    }
                };
                if (select) using (var dlg = new PrintDialog { Document = doc }) if (dlg.ShowDialog(this) != DialogResult.OK) return;
                // no printer is no chart fault: told as a warning
                try { doc.Print(); } catch (Exception ex) { Message(MessageSeverity.Warning, ex.Message); }
            }
        }
        /// <summary>This stand-in draws with GDI+ on every machine.</summary>
        public static bool IsHardwareRenderingSupported() => true;
        Point? _PanFrom;
        /// <summary>
        /// Only the wheel zooms and only the right button pans, whatever ZoomPanOptions says. The
        /// library also runs LeftMouseButtonAction, whose default is a rectangle zoom, and the
        /// middle button's action, none of which this stub handles.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); if (Options.MouseInteraction) ViewXY.Wheel(e.Location, e.Delta); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); if (e.Button == MouseButtons.Right && Options.MouseInteraction) _PanFrom = e.Location; }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); _PanFrom = null; }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_PanFrom == null || e.Button != MouseButtons.Right) return;
            ViewXY.Pan(e.X - _PanFrom.Value.X, e.Y - _PanFrom.Value.Y);
            _PanFrom = e.Location;
        }
        public void BeginUpdate() { _Updating++; }
        /// <summary>Ends a batch: the chart is drawn at once (on its own thread), so what it lays out (the legend) is known.</summary>
        public void EndUpdate() { if (_Updating > 0 && --_Updating == 0) { if (IsHandleCreated && !InvokeRequired) Refresh(); else Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            // A solid Background is not painted; the control's BackColor fills the chart instead,
            // unlike the library, which paints Background.Color.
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

    public enum LegendBoxLayout { Vertical, VerticalNonWrapping, Horizontal, HorizontalNonWrapping }
    public enum LegendBoxPositionXY { TopCenter, TopLeft, TopRight, LeftCenter, RightCenter, BottomCenter, BottomLeft, BottomRight, Manual }
    public enum LegendBoxCategorization { None, Default }
    public enum YAxesLayout { Stacked = 1, Layered = 2 }
    public enum YAxisAutoPlacement { AllLeft = 1, LeftThenRight = 3 }

    /// <summary>Margins and the placement of the Y axes.</summary>
    public class AxisLayout
    {
        public bool AutoAdjustMargins { get; set; }
        public YAxesLayout YAxesLayout { get; set; } = YAxesLayout.Layered;
        public YAxisAutoPlacement YAxisAutoPlacement { get; set; } = YAxisAutoPlacement.AllLeft;
    }

    /// <summary>The legend: a box listing the titles of the series shown in it, at one of the view's edges.</summary>
    public class LegendBoxXY
    {
        RectangleXY _Rendered;
        public bool Visible { get; set; } = true;
        public LegendBoxLayout Layout { get; set; }
        public LegendBoxPositionXY Position { get; set; } = LegendBoxPositionXY.TopRight;
        public PointIntXY Offset { get; set; } = new PointIntXY();
        public bool UseSeriesTitlesColors { get; set; }
        public bool ShowCheckboxes { get; set; }
        public bool MoveByMouse { get; set; }
        public LegendBoxCategorization Categorization { get; set; }
        public Color CategoryColor { get; set; } = Color.White;
        public Font CategoryFont { get; set; } = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold);
        public Color SeriesTitleColor { get; set; } = Color.White;
        public Font SeriesTitleFont { get; set; } = new Font(FontFamily.GenericSansSerif, 9);
        /// <summary>The box as last drawn, in the chart's pixels.</summary>
        public RectangleXY GetRenderedRect() => _Rendered;
        public void ResetLocation() { Offset = new PointIntXY(); }

        internal void Draw(Graphics g, Rectangle client, Rectangle graph, IEnumerable<SeriesBaseXY> series)
        {
            var items = series.Where(s => s.Visible && s.ShowInLegendBox && !string.IsNullOrEmpty(s.Title.Text)).ToList();
            if (!Visible || items.Count == 0) { _Rendered = new RectangleXY(); return; }
            bool vertical = Layout == LegendBoxLayout.Vertical || Layout == LegendBoxLayout.VerticalNonWrapping;
            var sizes = items.Select(s => g.MeasureString(s.Title.Text, SeriesTitleFont)).ToList();
            float w = vertical ? sizes.Max(z => z.Width) + 28 : sizes.Sum(z => z.Width + 28);
            float h = vertical ? sizes.Sum(z => z.Height) + 4 : sizes.Max(z => z.Height) + 4;
            float x, y;
            switch (Position)
            {
                case LegendBoxPositionXY.TopLeft: case LegendBoxPositionXY.LeftCenter: case LegendBoxPositionXY.BottomLeft: x = client.Left + 2; break;
                case LegendBoxPositionXY.TopCenter: case LegendBoxPositionXY.BottomCenter: x = client.Left + (client.Width - w) / 2; break;
                default: x = client.Right - w - 2; break;
            }
            switch (Position)
            {
                case LegendBoxPositionXY.TopLeft: case LegendBoxPositionXY.TopCenter: case LegendBoxPositionXY.TopRight: y = client.Top + 2; break;
                case LegendBoxPositionXY.BottomLeft: case LegendBoxPositionXY.BottomCenter: case LegendBoxPositionXY.BottomRight: y = client.Bottom - h - 2; break;
                default: y = client.Top + (client.Height - h) / 2; break;
            }
            x += Offset.X; y += Offset.Y;
            _Rendered = new RectangleXY((int)x, (int)y, (int)Math.Ceiling(w), (int)Math.Ceiling(h));
            using (var back = new SolidBrush(Color.FromArgb(160, 32, 32, 32))) g.FillRectangle(back, x, y, w, h);
            float cx = x + 2, cy = y + 2;
            for (int i = 0; i < items.Count; i++)
            {
                using (var mark = new SolidBrush(items[i].LegendColor)) g.FillRectangle(mark, cx, cy + sizes[i].Height / 2 - 4, 14, 8);
                using (var b = new SolidBrush(UseSeriesTitlesColors ? items[i].Title.Color : SeriesTitleColor))
                    g.DrawString(items[i].Title.Text, SeriesTitleFont, b, cx + 18, cy);
                if (vertical) cy += sizes[i].Height; else cx += sizes[i].Width + 28;
            }
        }
    }

    public class RangeChangeInfo
    {
        public RangeChangeInfo(AxisBase axis, double newMin, double newMax) { Axis = axis; NewMin = newMin; NewMax = newMax; }
        public AxisBase Axis { get; }
        public double NewMin { get; }
        public double NewMax { get; }
    }

    public class BeforeZoomingXYEventArgs : EventArgs
    {
        public List<RangeChangeInfo> XRanges { get; } = new List<RangeChangeInfo>();
        public List<RangeChangeInfo> YRanges { get; } = new List<RangeChangeInfo>();
        public bool ByWheel { get; set; }
        public bool Cancel { get; set; }
    }

    public class BeforePanningXYEventArgs : EventArgs
    {
        public List<RangeChangeInfo> XRanges { get; } = new List<RangeChangeInfo>();
        public List<RangeChangeInfo> YRanges { get; } = new List<RangeChangeInfo>();
        public bool Cancel { get; set; }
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
        public List<PointLineSeries> PointLineSeries { get; } = new List<PointLineSeries>();
        public List<SampleDataSeries> SampleDataSeries { get; } = new List<SampleDataSeries>();
        public List<FreeformPointLineSeries> FreeformPointLineSeries { get; } = new List<FreeformPointLineSeries>();
        public List<LineSeriesCursor> LineSeriesCursors { get; } = new List<LineSeriesCursor>();
        public AxisLayout AxisLayout { get; } = new AxisLayout();
        public delegate void BeforeZoomingEventHandler(object sender, BeforeZoomingXYEventArgs e);
        public delegate void BeforePanningEventHandler(object sender, BeforePanningXYEventArgs e);
        public event BeforeZoomingEventHandler BeforeZooming;
        public event BeforePanningEventHandler BeforePanning;
        /// <summary>The point-line, sample-data and freeform series of the view.</summary>
        public IList<PointLineSeriesBase> GetAllLineSeries() => PointLineSeries.Cast<PointLineSeriesBase>().Concat(SampleDataSeries).Concat(FreeformPointLineSeries).ToList();
        public IList<PointLineSeriesBase> Get2DDataSeries() => GetAllLineSeries();
        public IList<SeriesBaseXY> GetAll2DSeries() => AllSeries.ToList();
        public IList<SeriesBaseXY> GetSeriesOfAxisY(AxisY axis) => AllSeries.Where(x => x.Y(this) == axis).ToList();

        /// <summary>The wheel zooms the X axes around the mouse (the Y axes too over the graph with Shift),
        /// asking BeforeZooming first; the right button drag pans the X axes, asking BeforePanning first.</summary>
        internal void Wheel(Point pt, int delta)
        {
            // Only Zoom is handled; AxisMouseWheelAction.Pan does nothing here, while the library
            // pans the axes with the wheel.
            if (ZoomPanOptions.AxisMouseWheelAction != AxisMouseWheelAction.Zoom) return;
            Rectangle r = GetMarginsRect();
            if (!r.Contains(pt)) return;
            double f = delta > 0 ? 0.8 : 1.25;
            var e = new BeforeZoomingXYEventArgs { ByWheel = true };
            foreach (AxisX x in XAxes.Where(a => a.Visible && a.ZoomingEnabled))
            {
                double c = x.Minimum + (pt.X - r.Left) * (x.Maximum - x.Minimum) / Math.Max(1, r.Width);
                e.XRanges.Add(new RangeChangeInfo(x, c - (c - x.Minimum) * f, c + (x.Maximum - c) * f));
            }
            if ((Control.ModifierKeys & Keys.Shift) != 0)
                foreach (AxisY y in YAxes.Where(a => a.Visible && a.ZoomingEnabled))
                {
                    double c = y.Maximum - (pt.Y - r.Top) * (y.Maximum - y.Minimum) / Math.Max(1, r.Height);
                    e.YRanges.Add(new RangeChangeInfo(y, c - (c - y.Minimum) * f, c + (y.Maximum - c) * f));
                }
            BeforeZooming?.Invoke(this, e);
            if (e.Cancel) return;
            foreach (RangeChangeInfo i in e.XRanges.Concat(e.YRanges)) i.Axis.SetRange(i.NewMin, i.NewMax);
            Owner.Invalidate();
        }
        /// <summary>
        /// Only X axes pan in this stub. The library's right-button pan moves the Y axes with the
        /// vertical drag as well, but here dy is ignored.
        /// </summary>
        internal void Pan(int dx, int dy)
        {
            Rectangle r = GetMarginsRect();
            var e = new BeforePanningXYEventArgs();
            foreach (AxisX x in XAxes.Where(a => a.Visible && a.PanningEnabled))
            {
                double d = -dx * (x.Maximum - x.Minimum) / Math.Max(1, r.Width);
                e.XRanges.Add(new RangeChangeInfo(x, x.Minimum + d, x.Maximum + d));
            }
            BeforePanning?.Invoke(this, e);
            if (e.Cancel) return;
            foreach (RangeChangeInfo i in e.XRanges) i.Axis.SetRange(i.NewMin, i.NewMax);
            Owner.Invalidate();
        }
        /// <summary>The graph area inside the margins, in the chart's pixels.</summary>
        public Rectangle GetMarginsRect() { Rectangle c = Owner.ClientRectangle; return new Rectangle(c.X + Margins.Left, c.Y + Margins.Top, Math.Max(0, c.Width - Margins.Horizontal), Math.Max(0, c.Height - Margins.Vertical)); }
        public List<Annotations.AnnotationXY> Annotations { get; } = new List<Annotations.AnnotationXY>();
        public List<LegendBoxXY> LegendBoxes { get; } = new List<LegendBoxXY>();
        public Fill GraphBackground { get; } = new Fill();
        Padding _Margins = new Padding(60, 20, 20, 40);
        /// <summary>Set, or with AxisLayout.AutoAdjustMargins room for the title, the X axis and the Y axes beside the graph.</summary>
        public Padding Margins
        {
            get
            {
                if (!AxisLayout.AutoAdjustMargins) return _Margins;
                int n = YAxes.Count(y => y.Visible), cols = AxisLayout.YAxesLayout == YAxesLayout.Stacked ? Math.Min(1, n) : n;
                // stacked Y axes all stand on the left
                int right = AxisLayout.YAxisAutoPlacement == YAxisAutoPlacement.LeftThenRight && AxisLayout.YAxesLayout != YAxesLayout.Stacked ? cols / 2 : 0;
                int left = Math.Max(1, cols - right);
                return new Padding(4 + 58 * left, string.IsNullOrEmpty(Owner.Title.Text) || !Owner.Title.Visible ? 12 : 30, 20 + 58 * right, 40);
            }
            set { _Margins = value; }
        }

        internal IEnumerable<SeriesBaseXY> AllSeries => PolygonSeries.Cast<SeriesBaseXY>().Concat(AreaSeries).Concat(BarSeries).Concat(LineCollections).Concat(ConstantLines)
            .Concat(PointLineSeries).Concat(SampleDataSeries).Concat(FreeformPointLineSeries);

        internal void Draw(Graphics g, Rectangle client)
        {
            var r = new Rectangle(client.X + Margins.Left, client.Y + Margins.Top, client.Width - Margins.Horizontal, client.Height - Margins.Vertical);
            if (r.Width <= 2 || r.Height <= 2) return;
            using (Brush b = GraphBackground.Brush(r)) g.FillRectangle(b, r);
            foreach (AxisX x in XAxes) if (x.Visible) x.Draw(g, r);
            int nLeft = 0, nRight = 0;
            foreach (AxisY y in YAxes.Where(a => a.Visible))
            {
                bool stacked = AxisLayout.YAxesLayout == YAxesLayout.Stacked;
                bool right = !stacked && AxisLayout.YAxisAutoPlacement == YAxisAutoPlacement.LeftThenRight && (nLeft + nRight) % 2 == 1;
                y.Draw(g, r, right ? r.Right + (stacked ? 0 : 58 * nRight++) : r.Left - (stacked ? 0 : 58 * nLeft++), right);
            }
            var clip = g.Clip;
            g.SetClip(r);
            foreach (SeriesBaseXY p in AllSeries) p.Owner = this;
            foreach (SeriesBaseXY s in AllSeries) if (s.Visible) s.Draw(g, r);
            foreach (LineSeriesCursor c in LineSeriesCursors) if (c.Visible) c.Draw(g, r);
            foreach (Annotations.AnnotationXY a in Annotations) if (a.Visible) a.Draw(g, r);
            g.Clip = clip;
            // Only the first legend box is drawn. Its checkboxes, categories and mouse dragging
            // are never shown or handled, though the library lets the user hide a series by
            // clicking its legend checkbox.
            if (LegendBoxes.Count > 0) LegendBoxes[0].Draw(g, client, r, AllSeries);
        }
    }

    public class PositionChangedEventArgs : EventArgs
    {
        public bool CancelRendering { get; set; }
    }

    /// <summary>A vertical cursor line at an X value; with SnapToPoints it marks where it crosses the line series.</summary>
    public class LineSeriesCursor
    {
        readonly ViewXY _View; readonly AxisX _X; double _Value;
        public LineSeriesCursor(ViewXY view, AxisX axisX) { _View = view; _X = axisX; }
        public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs args);
        public event PositionChangedEventHandler PositionChanged;
        public bool Visible { get; set; } = true;
        public LineStyle LineStyle { get; } = new LineStyle { Color = Color.Red };
        public bool SnapToPoints { get; set; }
        public PointShapeStyle TrackPoint { get; } = new PointShapeStyle { Width = 7, Height = 7 };
        public double ValueAtXAxis
        {
            get { return _Value; }
            set
            {
                if (_Value == value) return;
                _Value = value;
                var e = new PositionChangedEventArgs();
                PositionChanged?.Invoke(this, e);
                if (!e.CancelRendering) _View.Owner.Invalidate();
            }
        }
        internal void Draw(Graphics g, Rectangle a)
        {
            float x = (_X ?? _View.XAxes[0]).ToCoord(_Value, a);
            using (Pen pen = LineStyle.Pen()) g.DrawLine(pen, x, a.Top, x, a.Bottom);
            if (!SnapToPoints) return;
            using (var b = new SolidBrush(TrackPoint.Color1))
                foreach (PointLineSeriesBase s in _View.GetAllLineSeries())
                {
                    LineSeriesValueSolveResult r = s.SolveY(_Value);
                    if (r.SolveStatus == LineSeriesSolveStatus.OK)
                        g.FillEllipse(b, x - TrackPoint.Width / 2, s.Y(_View).ToCoord((r.YMin + r.YMax) / 2, a) - TrackPoint.Height / 2, TrackPoint.Width, TrackPoint.Height);
                }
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
        public bool MoveByMouse { get; set; }
        public YAxisTitleAlignmentHorizontal HorizontalAlign { get; set; } = YAxisTitleAlignmentHorizontal.Center;
    }

    public class FormatValueLabelEventArgs : EventArgs
    {
        public FormatValueLabelEventArgs(double value) { Value = value; }
        public double Value { get; }
    }
    public delegate string FormatValueLabelEventHandler(object sender, FormatValueLabelEventArgs e);

    public class CustomAxisTick { }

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
        public Alignment Alignment { get; set; }
    }

    public class GridOptions
    {
        public bool Visible { get; set; } = true;
        public Color Color { get; set; } = Color.FromArgb(60, 128, 128, 128);
    }

    /// <summary>What X and Y axes share: a range mapped onto the graph area, a title, labels and a grid.</summary>
    public class RangeChangedEventArgs : EventArgs
    {
        public RangeChangedEventArgs(double newMin, double newMax) { NewMin = newMin; NewMax = newMax; }
        public double NewMin { get; }
        public double NewMax { get; }
    }
    public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);

    public abstract class AxisBase
    {
        internal ViewXY View;
        internal AxisBase(ViewXY view) { View = view; }
        double _Minimum, _Maximum = 10;
        /// <summary>Raised before a new range is taken (the axis still holds the old one).</summary>
        public event RangeChangedEventHandler RangeChanged;
        public ViewXY OwnerView => View;
        public bool KeepDivCountOnRangeChange { get; set; }
        /// <summary>
        /// Ignored in this stub, where ToCoord and the ticks are always linear; the library lays
        /// out a Logarithmic axis on a log scale.
        /// </summary>
        public AxisScaleType ScaleType { get; set; }
        public AxisTitle Title { get; } = new AxisTitle();
        public double Minimum { get => _Minimum; set { if (value != _Minimum) { RangeChanged?.Invoke(this, new RangeChangedEventArgs(value, _Maximum)); _Minimum = value; } } }
        public double Maximum { get => _Maximum; set { if (value != _Maximum) { RangeChanged?.Invoke(this, new RangeChangedEventArgs(_Minimum, value)); _Maximum = value; } } }
        public AxisValueType ValueType { get; set; }
        public bool Visible { get; set; } = true;
        public GridOptions MajorGrid { get; } = new GridOptions();
        public Color AxisColor { get; set; } = Color.White;
        public Color LabelsColor { get; set; } = Color.White;
        public Font LabelsFont { get; set; } = new Font(FontFamily.GenericSansSerif, 8);
        public object Tag { get; set; }
        public void SetRange(double minimum, double maximum)
        {
            if (minimum == _Minimum && maximum == _Maximum) return;
            RangeChanged?.Invoke(this, new RangeChangedEventArgs(minimum, maximum));
            _Minimum = minimum; _Maximum = maximum;
        }
        /// <summary>The axis value at a pixel of the chart (X: from the left, Y: from the top of the graph area).</summary>
        public bool CoordToValue(int coord, out double value, bool useDIP) { return CoordToValue((float)coord, out value, useDIP); }
        /// <summary>
        /// useDIP is ignored and the value is always taken from chart pixels; the library scales
        /// device-independent coordinates by the screen's DPI when it is true.
        /// </summary>
        public bool CoordToValue(float coord, out double value, bool useDIP)
        {
            value = 0;
            if (View == null || Maximum <= Minimum) return false;
            Rectangle r = View.GetMarginsRect();
            value = this is AxisY ? Maximum - (coord - r.Top) * (Maximum - Minimum) / Math.Max(1, r.Height)
                : Minimum + (coord - r.Left) * (Maximum - Minimum) / Math.Max(1, r.Width);
            return true;
        }
        public bool CoordToValue(int coord, out double value, bool useDIP, bool clamp)
        {
            bool ok = CoordToValue(coord, out value, useDIP);
            if (ok && clamp) value = Math.Max(Minimum, Math.Min(Maximum, value));
            return ok;
        }
        /// <summary>The chart pixel of an axis value.</summary>
        public float ValueToCoord(double value, bool useDIP) => View == null ? 0 : ToCoord(value, View.GetMarginsRect());
        /// <summary>Whether a chart pixel lies on the axis' labels (left of the graph for Y, under it for X).</summary>
        public bool IsMouseOver(int x, int y, bool useDIP)
        {
            if (View == null || !Visible) return false;
            Rectangle r = View.GetMarginsRect();
            return this is AxisY ? x < r.Left && x >= r.Left - 60 && y >= r.Top && y <= r.Bottom
                : y > r.Bottom && y <= r.Bottom + 40 && x >= r.Left && x <= r.Right;
        }
        // Date and time values: seconds since 1 January of year 1.
        public double DateTimeToAxisValue(DateTime dt) => dt.Ticks / (double)TimeSpan.TicksPerSecond;
        public DateTime AxisValueToDateTime(double value) => new DateTime((long)Math.Max(0, Math.Min(DateTime.MaxValue.Ticks, value * TimeSpan.TicksPerSecond)));
        public string LabelsTimeFormat { get; set; } = "HH:mm:ss";
        /// <summary>A time span in seconds written with a time format (hh, mm, ss, f...).</summary>
        public string TimeString(double seconds, string format)
        {
            var t = TimeSpan.FromSeconds(Math.Abs(seconds));
            string f = (format ?? "").Replace("HH", "hh").Replace(":", "\\:").Replace(".", "\\.");
            string text;
            try { text = t.ToString(f); } catch (FormatException) { text = t.ToString(); }
            return (seconds < 0 ? "-" : "") + text;
        }
        public bool MouseInteraction { get; set; } = true;
        public bool ZoomingEnabled { get; set; } = true;
        public bool PanningEnabled { get; set; } = true;
        public bool AutoFormatLabels { get; set; } = true;
        /// <summary>With AutoDivSpacing off, the labels stand every MajorDiv from the minimum.</summary>
        public bool AutoDivSpacing { get; set; } = true;
        public double MajorDiv { get; set; } = 1;
        public int MajorDivCount { get; set; } = 10;
        public int MinorDivCount { get; set; } = 1;
        /// <summary>
        /// The minor grid and the minor divisions are never drawn here, whatever MinorDivCount and
        /// MinorGrid hold.
        /// </summary>
        public GridOptions MinorGrid { get; } = new GridOptions { Visible = false };
        public string LabelsNumberFormat { get; set; } = "G6";
        public List<CustomAxisTick> CustomTicks { get; } = new List<CustomAxisTick>();
        public event FormatValueLabelEventHandler FormatValueLabel;
        /// <summary>
        /// CustomTicks and CustomTicksEnabled are never read by the drawing; the ticks always come
        /// from Ticks.
        /// </summary>
        public bool CustomTicksEnabled { get; set; }
        public TickStyle MajorDivTickStyle { get; } = new TickStyle();
        public TickStyle MinorDivTickStyle { get; } = new TickStyle();
        internal string Label(double v) => FormatValueLabel != null ? FormatValueLabel(this, new FormatValueLabelEventArgs(v))
            : ValueType == AxisValueType.DateTime || ValueType == AxisValueType.DateTimeUnspecified ? AxisValueToDateTime(v).ToString(LabelsTimeFormat)
            : ValueType == AxisValueType.Time || ValueType == AxisValueType.Stopwatch ? TimeString(v, LabelsTimeFormat) : v.ToString(LabelsNumberFormat);
        internal abstract float ToCoord(double value, Rectangle area);

        internal IEnumerable<double> Ticks(int count)
        {
            if (!AutoDivSpacing && KeepDivCountOnRangeChange && MajorDivCount > 0 && Maximum > Minimum)
            {
                double d = (Maximum - Minimum) / MajorDivCount;
                for (int i = 0; i <= MajorDivCount; i++) yield return Minimum + i * d;
                yield break;
            }
            if (!AutoDivSpacing && MajorDiv > 0 && (Maximum - Minimum) / MajorDiv <= 200)
            {
                for (double v = Math.Ceiling(Minimum / MajorDiv - 1e-9) * MajorDiv; v <= Maximum + MajorDiv * 1e-9; v += MajorDiv) yield return v;
                yield break;
            }
            double span = Maximum - Minimum;
            if (!(span > 0) || double.IsInfinity(span)) yield break;
            double step = Math.Pow(10, Math.Floor(Math.Log10(span / count)));
            foreach (double m in new[] { 1, 2, 5, 10 }) if (span / (step * m) <= count) { step *= m; break; }
            for (double v = Math.Ceiling(Minimum / step) * step; v <= Maximum + step * 1e-9; v += step) yield return v;
        }
    }

    /// <summary>What the X and Y axes of the XY view share.</summary>
    public abstract class AxisXYBase : AxisBase
    {
        internal AxisXYBase(ViewXY view) : base(view) { }
    }

    public class AxisX : AxisXYBase
    {
        public AxisX() : base(null) { }
        public AxisX(ViewXY view) : base(view) { }
        /// <summary>
        /// Only Scrolling moves the range, in ScrollPosition. Stepping, Sweeping and Triggering
        /// leave the range alone here, while the library steps or sweeps the view as new data
        /// arrives.
        /// </summary>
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
            float free = float.MinValue;
            using (var grid = new Pen(MajorGrid.Color))
            using (var b = new SolidBrush(LabelsColor))
                foreach (double v in Ticks(Math.Max(2, a.Width / 80)))
                {
                    float x = ToCoord(v, a);
                    if (MajorGrid.Visible) g.DrawLine(grid, x, a.Top, x, a.Bottom);
                    // a label that would overlap the one before is left out
                    string s = Label(v);
                    float w = g.MeasureString(s, LabelsFont).Width;
                    if (x - w / 2 < free) continue;
                    g.DrawString(s, LabelsFont, b, x - w / 2, a.Bottom + 2);
                    free = x + w / 2 + 4;
                }
            if (Title.Visible && Title.Text != "")
                using (var b = new SolidBrush(Title.Color)) g.DrawString(Title.Text, Title.Font, b, a.Left + a.Width / 2 - g.MeasureString(Title.Text, Title.Font).Width / 2, a.Bottom + 16);
        }
    }

    public class AxisY : AxisXYBase
    {
        public AxisY(ViewXY view) : base(view) { }
        /// <summary>With addToView the axis puts itself in the view's Y axes.</summary>
        public AxisY(ViewXY view, bool addToView) : base(view) { if (addToView) view.YAxes.Add(this); }
        /// <summary>
        /// The units text is never drawn by AxisY.Draw, unlike the library, which shows it next to
        /// the axis.
        /// </summary>
        public AxisUnits Units { get; } = new AxisUnits();
        public bool AllowAutoYFit { get; set; } = true;
        /// <summary>Widens min and max to the Y extent of the view's series on this axis.</summary>
        public bool GetSeriesMinMax(ref double min, ref double max)
        {
            bool any = false;
            double lo = double.MaxValue, hi = double.MinValue;
            foreach (SeriesBaseXY s in View.AllSeries)
                if (s.Y(View) == this && s.IncludeInAutoFit) foreach (double y in s.YValues()) { lo = Math.Min(lo, y); hi = Math.Max(hi, y); any = true; }
            if (any) { min = lo; max = hi; }
            return any;
        }
        /// <summary>Sets the range to the Y extent of the view's series on this axis, with marginPercent of it added
        /// above and below; changed tells whether the range moved.</summary>
        public bool Fit(double marginPercent, out bool changed, bool throwChangedEvent, bool fitAllSeries)
        {
            double lo = double.MaxValue, hi = double.MinValue;
            foreach (SeriesBaseXY s in View.AllSeries)
                if (s.Y(View) == this && s.IncludeInAutoFit) foreach (double y in s.YValues()) { lo = Math.Min(lo, y); hi = Math.Max(hi, y); }
            changed = false;
            if (lo > hi) return false;
            double m = (hi - lo) * marginPercent / 100;
            if (m == 0) m = 0.5;
            changed = Minimum != lo - m || Maximum != hi + m;
            SetRange(lo - m, hi + m);
            return true;
        }
        /// <summary>The part of the graph this axis spans: all of it, or with stacked Y axes its own band.</summary>
        internal Rectangle Segment(Rectangle a)
        {
            if (View == null || View.AxisLayout.YAxesLayout != YAxesLayout.Stacked) return a;
            var shown = View.YAxes.Where(y => y.Visible).ToList();
            int i = shown.IndexOf(this);
            if (i < 0 || shown.Count < 2) return a;
            int h = a.Height / shown.Count;
            return new Rectangle(a.Left, a.Top + i * h, a.Width, h);
        }
        internal override float ToCoord(double value, Rectangle a) { a = Segment(a); return (float)(a.Bottom - (value - Minimum) / (Maximum - Minimum) * a.Height); }
        /// <summary>Draws the axis line at x (left of the graph, or right of it with right), its labels and title.</summary>
        internal void Draw(Graphics g, Rectangle a, int x, bool right)
        {
            Rectangle seg = Segment(a);
            float free = float.MaxValue;
            using (var pen = new Pen(AxisColor)) g.DrawLine(pen, x, seg.Top, x, seg.Bottom);
            using (var grid = new Pen(MajorGrid.Color))
            using (var b = new SolidBrush(LabelsColor))
                foreach (double v in Ticks(Math.Max(2, seg.Height / 40)))
                {
                    float y = ToCoord(v, a);
                    if (MajorGrid.Visible) g.DrawLine(grid, a.Left, y, a.Right, y);
                    // a label that would overlap the one below is left out
                    if (y + 7 > free) continue;
                    free = y - 7;
                    string s = Label(v);
                    g.DrawString(s, LabelsFont, b, right ? x + 4 : x - 4 - g.MeasureString(s, LabelsFont).Width, y - 6);
                }
            if (Title.Visible && Title.Text != "")
                using (var b = new SolidBrush(Title.Color))
                {
                    var st = g.Save();
                    g.TranslateTransform(right ? x + 40 : x - 58, seg.Top + seg.Height / 2 + g.MeasureString(Title.Text, Title.Font).Width / 2);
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
        /// <summary>
        /// Nothing here highlights a series under the mouse, whatever this is set to.
        /// </summary>
        public MouseOverHighlight MouseHighlight { get; set; } = MouseOverHighlight.Simple;
        public object Tag { get; set; }
        internal abstract void Draw(Graphics g, Rectangle area);
        public ViewXY OwnerView => View ?? Owner;
        public bool ShowInLegendBox { get; set; } = true;
        public bool IncludeInAutoFit { get; set; } = true;
        public bool LimitYToStackSegment { get; set; }
        public bool DisableDragToAnotherAxis { get; set; }
        /// <summary>The index of the series' Y axis in the view's YAxes.</summary>
        public int AssignYAxisIndex
        {
            get { ViewXY v = OwnerView; return v == null ? 0 : v.YAxes.IndexOf(Y(v)); }
            set { ViewXY v = OwnerView; if (v != null && value >= 0 && value < v.YAxes.Count) AxisY = v.YAxes[value]; }
        }
        public virtual void Clear() { }
        /// <summary>Redraws the chart with the series' changed data.</summary>
        public void InvalidateData() { OwnerView?.Owner.Invalidate(); }
        internal virtual Color LegendColor => Title.Color;
    }

    public enum LineSeriesSolveStatus { OK, NoPointsFound, OutOfRange }

    public struct LineSeriesValueSolveResult
    {
        public LineSeriesSolveStatus SolveStatus;
        public double YMin;
        public double YMax;
    }

    public struct LineSeriesCoordinateSolveResult
    {
        public LineSeriesSolveStatus SolveStatus;
        public float CoordTop;
        public float CoordBottom;
    }

    /// <summary>What the point-line, sample-data and freeform series share: points in X order joined by a line,
    /// point markers, event markers, the solving of Y at an X.</summary>
    public abstract class PointLineSeriesBase : SeriesBaseXY
    {
        protected PointLineSeriesBase(ViewXY view, AxisX axisX, AxisY axisY) : base(view, axisX, axisY) { }
        public bool LineVisible { get; set; } = true;
        public bool PointsVisible { get; set; }
        public LineStyle LineStyle { get; } = new LineStyle();
        public PointShapeStyle PointStyle { get; } = new PointShapeStyle { Width = 5, Height = 5 };
        public List<Arction.WinForms.Charting.EventMarkers.SeriesEventMarker> SeriesEventMarkers { get; } = new List<Arction.WinForms.Charting.EventMarkers.SeriesEventMarker>();
        public abstract int PointCount { get; }
        /// <summary>The points from the oldest to the newest.</summary>
        internal abstract IEnumerable<SeriesPoint> Ordered();
        internal override IEnumerable<double> YValues() => Ordered().Select(p => p.Y);
        internal override Color LegendColor => LineStyle.Color;

        public bool GetXMinMax(out double min, out double max)
        {
            min = double.MaxValue; max = double.MinValue;
            foreach (SeriesPoint p in Ordered()) { min = Math.Min(min, p.X); max = Math.Max(max, p.X); }
            if (min > max) { min = max = 0; return false; }
            return true;
        }

        /// <summary>The Y at an X, joining the two points around it (YMin = YMax); OutOfRange outside the points.</summary>
        internal LineSeriesValueSolveResult SolveY(double x)
        {
            var r = new LineSeriesValueSolveResult { SolveStatus = LineSeriesSolveStatus.NoPointsFound };
            SeriesPoint? prev = null;
            foreach (SeriesPoint p in Ordered())
            {
                if (p.X == x) { r.YMin = r.YMax = p.Y; r.SolveStatus = LineSeriesSolveStatus.OK; return r; }
                if (prev != null && (prev.Value.X - x) * (p.X - x) < 0)
                {
                    double y = prev.Value.Y + (p.Y - prev.Value.Y) * (x - prev.Value.X) / (p.X - prev.Value.X);
                    r.YMin = r.YMax = y; r.SolveStatus = LineSeriesSolveStatus.OK; return r;
                }
                prev = p;
                r.SolveStatus = LineSeriesSolveStatus.OutOfRange;
            }
            return r;
        }

        public LineSeriesCoordinateSolveResult SolveYCoordAtXCoord(float xCoord, bool useDIP)
        {
            var r = new LineSeriesCoordinateSolveResult { SolveStatus = LineSeriesSolveStatus.NoPointsFound };
            ViewXY v = OwnerView;
            if (v == null) return r;
            Rectangle a = v.GetMarginsRect();
            AxisX x = X(v);
            double value = x.Minimum + (xCoord - a.Left) * (x.Maximum - x.Minimum) / Math.Max(1, a.Width);
            LineSeriesValueSolveResult s = SolveY(value);
            r.SolveStatus = s.SolveStatus;
            if (s.SolveStatus == LineSeriesSolveStatus.OK) r.CoordTop = r.CoordBottom = Y(v).ToCoord(s.YMin, a);
            return r;
        }

        internal override void Draw(Graphics g, Rectangle a)
        {
            ViewXY v = OwnerView;
            AxisX x = X(v); AxisY y = Y(v);
            var pts = Ordered().Select(p => new PointF(x.ToCoord(p.X, a), Math.Max(-1e6f, Math.Min(1e6f, y.ToCoord(p.Y, a)))))
                .Where(p => !float.IsNaN(p.X) && !float.IsNaN(p.Y)).ToArray();
            if (LineVisible && pts.Length > 1) using (Pen pen = LineStyle.Pen()) g.DrawLines(pen, pts);
            if (PointsVisible)
                using (var b = new SolidBrush(PointStyle.Color1))
                    foreach (PointF p in pts) g.FillEllipse(b, p.X - PointStyle.Width / 2, p.Y - PointStyle.Height / 2, PointStyle.Width, PointStyle.Height);
            foreach (var m in SeriesEventMarkers) m.Draw(g, x.ToCoord(m.XValue, a), y.ToCoord(m.YValue, a));
        }
    }

    /// <summary>Points with their own X values, kept in the order added.</summary>
    public class PointLineSeries : PointLineSeriesBase
    {
        public PointLineSeries(ViewXY view, AxisX axisX, AxisY axisY) : base(view, axisX, axisY) { }
        public SeriesPoint[] Points { get; set; } = new SeriesPoint[0];
        public override int PointCount => Points.Length;
        internal override IEnumerable<SeriesPoint> Ordered() => Points;
        /// <summary>Appends points; gives the new point count.</summary>
        public int AddPoints(SeriesPoint[] points, bool invalidateChart)
        {
            Points = Points.Concat(points).ToArray();
            if (invalidateChart) InvalidateData();
            return Points.Length;
        }
        public double[] GetXValues() => Points.Select(p => p.X).ToArray();
        public void DeletePointsBeforeX(double x) { Points = Points.Where(p => p.X >= x).ToArray(); }
        public LineSeriesValueSolveResult SolveYValueAtXValue(double x) => SolveY(x);
        public override void Clear() { Points = new SeriesPoint[0]; }
    }

    /// <summary>Y samples at a fixed rate: sample i stands at FirstSampleTimeStamp + i / SamplingFrequency.</summary>
    public class SampleDataSeries : PointLineSeriesBase
    {
        public SampleDataSeries(ViewXY view, AxisX axisX, AxisY axisY) : base(view, axisX, axisY) { }
        public double[] SamplesDouble { get; private set; } = new double[0];
        public double SamplingFrequency { get; set; } = 1;
        public double FirstSampleTimeStamp { get; set; }
        public SampleFormat SampleFormat { get; set; } = SampleFormat.DoubleFloat;
        public override int PointCount => SamplesDouble.Length;
        internal override IEnumerable<SeriesPoint> Ordered() => SamplesDouble.Select((y, i) => new SeriesPoint(FirstSampleTimeStamp + i / SamplingFrequency, SampleFormat == SampleFormat.SingleFloat ? (float)y : y));
        /// <summary>Appends samples; gives the new sample count.</summary>
        public int AddSamples(double[] samples, bool invalidateChart)
        {
            SamplesDouble = SamplesDouble.Concat(samples).ToArray();
            if (invalidateChart) InvalidateData();
            return SamplesDouble.Length;
        }
        /// <summary>Drops the samples before an X value; the first timestamp moves with them.</summary>
        public void DeleteSamplesBeforeX(double x, bool invalidateChart)
        {
            int n = (int)Math.Max(0, Math.Min(SamplesDouble.Length, Math.Ceiling((x - FirstSampleTimeStamp) * SamplingFrequency - 1e-9)));
            if (n == 0) return;
            SamplesDouble = SamplesDouble.Skip(n).ToArray();
            FirstSampleTimeStamp += n / SamplingFrequency;
            if (invalidateChart) InvalidateData();
        }
        public LineSeriesValueSolveResult SolveYValueAtXValue(double x) => SolveY(x);
        public override void Clear() { SamplesDouble = new double[0]; }
    }

    /// <summary>Points in any X order; with the point count limit on, a ring of PointCountLimit points where
    /// the newest overwrites the oldest (the oldest stands at OldestPointIndex).</summary>
    public class FreeformPointLineSeries : PointLineSeriesBase
    {
        SeriesPoint[] _Buf = new SeriesPoint[0];
        int _Count, _Oldest, _Limit = 100000;
        bool _LimitEnabled;
        public FreeformPointLineSeries(ViewXY view, AxisX axisX, AxisY axisY) : base(view, axisX, axisY) { }
        public SeriesPoint[] Points => _Buf;
        public override int PointCount => _Count;
        public int OldestPointIndex => _Oldest;
        public int PointCountLimit { get => _Limit; set { _Limit = Math.Max(1, value); Reshape(); } }
        public bool PointCountLimitEnabled { get => _LimitEnabled; set { _LimitEnabled = value; Reshape(); } }
        internal override IEnumerable<SeriesPoint> Ordered() { for (int i = 0; i < _Count; i++) yield return _Buf[(_Oldest + i) % _Buf.Length]; }
        void Reshape()
        {
            SeriesPoint[] pts = Ordered().ToArray();
            if (_LimitEnabled) pts = pts.Skip(Math.Max(0, pts.Length - _Limit)).ToArray();
            _Buf = new SeriesPoint[_LimitEnabled ? _Limit : Math.Max(16, pts.Length)];
            Array.Copy(pts, _Buf, pts.Length);
            _Count = pts.Length; _Oldest = 0;
        }
        public void AddPoints(SeriesPoint[] points, bool invalidateChart)
        {
            foreach (SeriesPoint p in points)
            {
                if (_LimitEnabled && _Count == _Buf.Length) { _Buf[_Oldest] = p; _Oldest = (_Oldest + 1) % _Buf.Length; continue; }
                if (_Count == _Buf.Length) { var b = new SeriesPoint[Math.Max(16, _Buf.Length * 2)]; Array.Copy(Ordered().ToArray(), b, _Count); _Buf = b; _Oldest = 0; }
                _Buf[(_Oldest + _Count++) % _Buf.Length] = p;
            }
            if (invalidateChart) InvalidateData();
        }
        public SeriesPoint GetLastPoint() => _Count == 0 ? new SeriesPoint() : _Buf[(_Oldest + _Count - 1) % _Buf.Length];
        public override void Clear() { _Count = 0; _Oldest = 0; }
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
            // The line pattern and antialiasing in LineStyle are ignored here, because the pen is
            // built from its colour and width only.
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
        public override void Clear() { _Values.Clear(); }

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
            using (Pen pen = LineStyle.Pen()) g.DrawLine(pen, a.Left, cy, a.Right, cy);
        }
        internal override Color LegendColor => LineStyle.Color;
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
        public override void Clear() { _Points.Clear(); }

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
    public enum AnnotationStyle { Rectangle, RoundedRectangle, Arrow, Plain, RectangleArrow }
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
        /// <summary>
        /// Sizing and AxisValuesBoundaries are never read. Every annotation is sized to its text
        /// and pushed inside the graph, whereas the library sizes an AxisValuesBoundaries
        /// annotation to those bounds.
        /// </summary>
        public AnnotationXYSizing Sizing { get; set; }
        public CoordinateSystem LocationCoordinateSystem { get; set; }
        public BoundsDoubleXY AxisValuesBoundaries { get; } = new BoundsDoubleXY();
        public PointDoubleXY LocationAxisValues { get; set; } = new PointDoubleXY();
        public PointDoubleXY LocationScreenCoords { get; set; } = new PointDoubleXY();
        /// <summary>Where the arrow points (axis values); with relative coordinates the box stands at this offset from it.</summary>
        public PointDoubleXY TargetAxisValues { get; } = new PointDoubleXY();
        public PointDoubleXY LocationRelativeOffset { get; } = new PointDoubleXY();
        public bool TargetMoveByMouse { get; set; } = true;

        internal void Draw(Graphics g, Rectangle a)
        {
            if (string.IsNullOrEmpty(Text)) return;
            var target = new PointF((_X ?? _View.XAxes[0]).ToCoord(TargetAxisValues.X, a), (_Y ?? _View.YAxes[0]).ToCoord(TargetAxisValues.Y, a));
            PointF c = LocationCoordinateSystem == CoordinateSystem.AxisValues
                ? new PointF((_X ?? _View.XAxes[0]).ToCoord(LocationAxisValues.X, a), (_Y ?? _View.YAxes[0]).ToCoord(LocationAxisValues.Y, a))
                : LocationCoordinateSystem == CoordinateSystem.RelativeCoordinatesToTarget
                ? new PointF(target.X + (float)LocationRelativeOffset.X, target.Y + (float)LocationRelativeOffset.Y)
                : new PointF((float)LocationScreenCoords.X, (float)LocationScreenCoords.Y);
            SizeF s = g.MeasureString(Text, TextStyle.Font) + new SizeF(8, 2);
            var r = new RectangleF(c.X - s.Width / 2, c.Y - s.Height / 2, s.Width, s.Height);
            // Keep the box inside the graph.
            r.X = Math.Max(a.Left, Math.Min(a.Right - r.Width, r.X));
            r.Y = Math.Max(a.Top, Math.Min(a.Bottom - r.Height, r.Y));
            // RoundedRectangle is drawn as a plain rectangle and Plain still gets a border when
            // BorderVisible is set. An arrow is just a grey line to the box's centre, with no
            // arrow head.
            if (Style == AnnotationStyle.RectangleArrow || Style == AnnotationStyle.Arrow)
                g.DrawLine(Pens.Gray, target, new PointF(r.X + r.Width / 2, r.Y + r.Height / 2));
            if (Fill.Style != RectFillStyle.None && Fill.Color.A > 0) using (var b = new SolidBrush(Fill.Color)) g.FillRectangle(b, r);
            if (BorderVisible) g.DrawRectangle(Pens.Gray, r.X, r.Y, r.Width, r.Height);
            using (var b = new SolidBrush(TextStyle.Color)) g.DrawString(Text, TextStyle.Font, b, r.X + 4, r.Y + 1);
        }
    }
}

namespace Arction.WinForms.Charting.LabelsAndMarkers { internal static class NamespaceAnchor { } }

namespace Arction.WinForms.Charting.Layouting { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.LegendBoxItems { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.MarkerItems { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.RangeAnnotations { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.RangeBands { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.ToolArrows { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.Tools { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.Views
{
    public class RenderOptionsCommon
    {
        /// <summary>This stand-in draws with GDI+ whatever device is asked for.</summary>
        public RendererDeviceType DeviceType { get; set; }
    }
}
// Views the designer names but the panels don't show (the designer sets them from its resources).
namespace Arction.WinForms.Charting.Views.View3D { public class View3D { } }
namespace Arction.WinForms.Charting.Views.ViewPie3D { public class ViewPie3D { } }
namespace Arction.WinForms.Charting.Views.ViewPolar { public class ViewPolar { } }
namespace Arction.WinForms.Charting.Views.ViewSmith { public class ViewSmith { } }
namespace Arction.WinForms.Charting.Views.View2D { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.Grid { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.MarkerTools { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.Maps { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.ToolTips { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.LineStyles { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.FillStyles { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.MarkerStyles { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.LineIntensity { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.LabelPlacement { internal static class NamespaceAnchor { } }

namespace Arction.WinForms.Charting.EventMarkers
{
    public enum SeriesEventMarkerVerticalPosition { AtYValue, CenterBottom, CenterTop, TrackSeries }

    public class EventMarkerTitle
    {
        public EventMarkerTitle(object owner) { }
        public bool Visible { get; set; } = true;
        public string Text { get; set; } = "";
    }

    /// <summary>A symbol on a series at an X/Y value (CenterBottom: at the graph's bottom edge).</summary>
    public class SeriesEventMarker
    {
        public SeriesEventMarker(SeriesXY.SeriesBaseXY owner, SeriesMarkerPointShapeStyle symbol, SeriesEventMarkerVerticalPosition verticalPosition,
            double xValue, double yValue, EventMarkerTitle title)
        {
            Symbol = symbol; VerticalPosition = verticalPosition; XValue = xValue; YValue = yValue; Label = title;
        }
        public SeriesMarkerPointShapeStyle Symbol { get; }
        public SeriesEventMarkerVerticalPosition VerticalPosition { get; set; }
        public double XValue { get; set; }
        public double YValue { get; set; }
        public EventMarkerTitle Label { get; }
        public bool Visible { get; set; } = true;
        internal void Draw(Graphics g, float x, float y)
        {
            if (!Visible) return;
            RectangleF clip = g.ClipBounds;
            // TrackSeries is not handled here: the marker stays at YValue, while the library puts
            // it on the series' line at XValue. The marker's Label is never drawn either.
            if (VerticalPosition == SeriesEventMarkerVerticalPosition.CenterBottom) y = clip.Bottom - Symbol.Height / 2;
            else if (VerticalPosition == SeriesEventMarkerVerticalPosition.CenterTop) y = clip.Top + Symbol.Height / 2;
            Symbol.Draw(g, x, y);
        }
    }
}
namespace Arction.WinForms.Charting.ChartManager { internal static class NamespaceAnchor { } }
namespace Arction.WinForms.Charting.Markers { internal static class NamespaceAnchor { } }
