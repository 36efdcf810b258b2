// Stand-in for the VerticalProgressBar control library used by the BRIRIBEX battery panel (037):
// a progress bar drawn with GDI+ that fills from the bottom (vertical) or from the left (horizontal)
// in its Color, with the members the panel sets.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VerticalProgressBar
{
    public enum VerticalProgressBarOrientation { Vertical, Horizontal }
    public enum VerticalProgressBarBorderStyles { None, Flat, Classic }
    public enum VerticalProgressBarStyles { Solid, Classic }

    public class VerticalProgressBar : Control
    {
        int min = 0, max = 100, value = 0;
        Color color = Color.Blue;
        VerticalProgressBarOrientation orientation = VerticalProgressBarOrientation.Vertical;
        VerticalProgressBarBorderStyles border = VerticalProgressBarBorderStyles.Classic;

        public VerticalProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
        }

        public int Minimum { get { return min; } set { min = value; if (max < min) max = min; Value = this.value; } }
        public int Maximum { get { return max; } set { max = value; if (min > max) min = max; Value = this.value; } }
        public int Step { get; set; } = 10;
        public int Value { get { return value; } set { this.value = Math.Max(min, Math.Min(max, value)); Invalidate(); } }
        public Color Color { get { return color; } set { color = value; Invalidate(); } }
        public VerticalProgressBarOrientation Orientation { get { return orientation; } set { orientation = value; Invalidate(); } }
        public VerticalProgressBarBorderStyles BorderStyle { get { return border; } set { border = value; Invalidate(); } }
        public VerticalProgressBarStyles Style { get; set; } = VerticalProgressBarStyles.Solid;
        public AutoSizeMode AutoSizeMode { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            if (border != VerticalProgressBarBorderStyles.None && r.Width > 2 && r.Height > 2)
            {
                ControlPaint.DrawBorder(e.Graphics, r, SystemColors.ControlDark, border == VerticalProgressBarBorderStyles.Flat ? ButtonBorderStyle.Solid : ButtonBorderStyle.Inset);
                r.Inflate(-1, -1);
            }
            double part = max > min ? (double)(value - min) / (max - min) : 0;
            Rectangle fill = orientation == VerticalProgressBarOrientation.Vertical
                ? new Rectangle(r.Left, r.Bottom - (int)(r.Height * part), r.Width, (int)(r.Height * part))
                : new Rectangle(r.Left, r.Top, (int)(r.Width * part), r.Height);
            using (var b = new SolidBrush(color)) e.Graphics.FillRectangle(b, fill);
            base.OnPaint(e);
        }
    }
}
