// Stand-in for the SoftwareFX ChartFX Lite chart control: holds the series values the callers set
// (Value[series, point], Legend, SerLeg, Titles, axes) and draws them with GDI+ as lines or markers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SoftwareFX.ChartFX.Lite
{
    public enum Gallery { Lines = 1, Bar = 2, Area = 3, Scatter = 4, Curve = 6 }
    public enum MarkerShape { None = 0, Rect = 1, Circle = 2 }
    public enum Stacked { No = 0, Normal = 1 }
    [Flags] public enum ClearDataFlag { Values = 1, AllData = 0xFFFF }
    [Flags] public enum COD { Values = 1 }

    public class TitleDockable { public string Text = ""; }

    public class Axis
    {
        internal Chart owner;
        public bool Gridlines;
        public bool ForceZero = true;
        public double Min;
        public TitleDockable Title = new TitleDockable();
    }

    public class SeriesAttributes { public Color Color = Color.Black; }

    public class SeriesList
    {
        private readonly List<SeriesAttributes> items = new List<SeriesAttributes>();
        public SeriesAttributes this[int index]
        {
            get { while (items.Count <= index) items.Add(new SeriesAttributes()); return items[index]; }
        }
    }

    /// <summary>Indexed strings that grow as they are set (series legends, point labels, titles).</summary>
    public class StringList
    {
        private readonly List<string> items = new List<string>();
        public string this[int index]
        {
            get { return index < items.Count ? items[index] : ""; }
            set { while (items.Count <= index) items.Add(""); items[index] = value; }
        }
        public int Count { get { return items.Count; } }
        public void Clear() { items.Clear(); }
    }

    public class TitleList
    {
        private readonly List<TitleDockable> items = new List<TitleDockable>();
        public TitleDockable this[int index]
        {
            get { while (items.Count <= index) items.Add(new TitleDockable()); return items[index]; }
        }
    }

    /// <summary>Value[series, point]: the data of the chart; points past the end are added, points never set stay hidden.</summary>
    public class ValueList
    {
        internal readonly List<List<double>> series = new List<List<double>>();
        internal Chart owner;
        public double this[int s, int p]
        {
            get { return s < series.Count && p < series[s].Count ? series[s][p] : double.NaN; }
            set
            {
                while (series.Count <= s) series.Add(new List<double>());
                List<double> list = series[s];
                while (list.Count <= p) list.Add(double.NaN);
                list[p] = value;
                owner.Invalidate();
            }
        }
    }

    public class Chart : Control
    {
        private readonly ValueList values = new ValueList();
        public Chart()
        {
            values.owner = this;
            AxisX.owner = this; AxisY.owner = this;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Gallery Gallery { get; set; } = Gallery.Lines;
        public MarkerShape MarkerShape { get; set; } = MarkerShape.Rect;
        public Stacked Stacked { get; set; }
        public int LineWidth { get; set; } = 1;
        public int NSeries { get; set; }
        public int NValues { get; set; }
        public bool SerLegBox { get; set; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public SeriesList Series { get; } = new SeriesList();
        public StringList SerLeg { get; } = new StringList();
        public StringList Legend { get; } = new StringList();
        public TitleList Titles { get; } = new TitleList();
        public ValueList Value { get { return values; } }

        /// <summary>
        /// The flag is ignored in this stub, so every call clears all values and the Legend point
        /// labels alike, unlike ChartFX, where the flag chooses what is cleared.
        /// </summary>
        public void ClearData(ClearDataFlag flag)
        {
            values.series.Clear();
            Legend.Clear();
            Invalidate();
        }

        public void OpenData(COD type, int nSeries, int nValues)
        {
            NSeries = nSeries;
            NValues = nValues;
        }

        public void CloseData(COD type)
        {
            int n = 0;
            foreach (List<double> s in values.series) n = Math.Max(n, s.Count);
            NValues = n;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            Font font = Font;
            int top = 4, left = 50, bottom = Height - 34, right = Width - 10;
            string title = Titles[0].Text;
            if (!string.IsNullOrEmpty(title))
            {
                SizeF ts = g.MeasureString(title, font);
                g.DrawString(title, font, Brushes.Black, (Width - ts.Width) / 2, top);
                top += (int)ts.Height + 2;
            }
            if (SerLegBox && SerLeg.Count > 0) right -= 110;
            if (right - left < 10 || bottom - top < 10) return;
            Rectangle plot = Rectangle.FromLTRB(left, top, right, bottom);

            int points = 0;
            double min = double.MaxValue, max = double.MinValue;
            foreach (List<double> s in values.series)
            {
                points = Math.Max(points, s.Count);
                foreach (double v in s) if (!double.IsNaN(v)) { min = Math.Min(min, v); max = Math.Max(max, v); }
            }
            if (min > max) { min = 0; max = 1; }
            if (AxisY.ForceZero) { min = Math.Min(min, 0); max = Math.Max(max, 0); }
            if (max <= min) max = min + 1;

            g.FillRectangle(Brushes.White, plot);
            using (Pen grid = new Pen(Color.LightGray))
            {
                for (int i = 0; i <= 4; i++)
                {
                    int y = plot.Bottom - i * plot.Height / 4;
                    if (AxisY.Gridlines) g.DrawLine(grid, plot.Left, y, plot.Right, y);
                    g.DrawString((min + (max - min) * i / 4).ToString("G4"), font, Brushes.Black, 0, y - 6);
                    int x = plot.Left + i * plot.Width / 4;
                    if (AxisX.Gridlines) g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                    double xv = AxisX.Min + Math.Max(points - 1, 0) * i / 4.0;
                    g.DrawString(xv.ToString("G5"), font, Brushes.Black, x - 10, plot.Bottom + 2);
                }
            }
            g.DrawRectangle(Pens.Black, plot);
            g.DrawString(AxisX.Title.Text, font, Brushes.Black, plot.Left + plot.Width / 2 - 30, plot.Bottom + 16);
            g.DrawString(AxisY.Title.Text, font, Brushes.Black, 2, plot.Top);

            for (int s = 0; s < values.series.Count; s++)
            {
                List<double> list = values.series[s];
                if (list.Count == 0) continue;
                List<PointF> shown = new List<PointF>();
                for (int p = 0; p < list.Count; p++)
                    if (!double.IsNaN(list[p]))
                        shown.Add(new PointF(plot.Left + (points > 1 ? (float)p * plot.Width / (points - 1) : 0),
                            plot.Bottom - (float)((list[p] - min) / (max - min) * plot.Height)));
                PointF[] pts = shown.ToArray();
                using (Pen pen = new Pen(Series[s].Color, LineWidth))
                using (Brush brush = new SolidBrush(Series[s].Color))
                {
                    // Bar, Area and Curve are drawn here as the same polyline through the set
                    // points as Lines, and Stacked is never read, whereas ChartFX draws Bar as
                    // bars and Area as filled areas.
                    if (Gallery != Gallery.Scatter && pts.Length > 1) g.DrawLines(pen, pts);
                    // Markers are always drawn as 4-pixel squares, so MarkerShape.Circle also
                    // gives squares, where ChartFX draws circles.
                    if (MarkerShape != MarkerShape.None || Gallery == Gallery.Scatter)
                        foreach (PointF pt in pts) g.FillRectangle(brush, pt.X - 2, pt.Y - 2, 4, 4);
                }
            }

            if (SerLegBox)
                for (int s = 0; s < SerLeg.Count; s++)
                {
                    using (Brush brush = new SolidBrush(Series[s].Color))
                        g.FillRectangle(brush, right + 6, top + s * 34, 10, 10);
                    g.DrawString(SerLeg[s], font, Brushes.Black, right + 20, top + s * 34 - 2);
                }
        }
    }
}
