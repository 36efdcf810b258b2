using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Console.Panels
{
    /// <summary>
    /// A see-through overlay laid over a tile in design mode, so the mouse goes to the layout
    /// (selecting and dragging the tile) rather than to the tile's own control.
    /// </summary>
    public class TransControl : Control
    {
        public TransControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.Opaque, true);
            BackColor = Color.Transparent;
            Dock = DockStyle.Fill;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20; // WS_EX_TRANSPARENT
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e) { }

        // Mono has no WS_EX_TRANSPARENT: the overlay paints the tile it covers, with the tile's own controls
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Type.GetType("Mono.Runtime") == null || Parent == null) return;
            using (var b = new Bitmap(Width, Height))
            {
                Draw(Parent, b, Point.Empty);
                e.Graphics.DrawImage(b, 0, 0);
            }
        }

        void Draw(Control c, Bitmap b, Point At)
        {
            c.DrawToBitmap(b, new Rectangle(At, c.Size));
            foreach (Control child in c.Controls.Cast<Control>().Reverse())
                if (child != this && child.Visible) Draw(child, b, At + (Size)child.Location);
        }

        /// <summary>Covers c with a new overlay and returns it.</summary>
        public static Control Add(Control c)
        {
            var t = new TransControl();
            c.Controls.Add(t);
            t.BringToFront();
            c.Invalidated += (s, e) => t.Invalidate();
            return t;
        }
    }
}
