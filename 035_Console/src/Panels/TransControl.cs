using System.Drawing;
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

        /// <summary>Covers c with a new overlay and returns it.</summary>
        public static Control Add(Control c)
        {
            var t = new TransControl();
            c.Controls.Add(t);
            t.BringToFront();
            return t;
        }
    }
}
