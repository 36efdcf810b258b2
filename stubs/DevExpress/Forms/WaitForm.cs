// Stand-in for DevExpress WinForms (DevExpress.XtraWaitForm, DevExpress.XtraSplashScreen: wait forms, progress panel, overlay), written from the suite's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraWaitForm
{
    public enum ShowFormOnTopMode { Default, ObsoleteAboveParent, AboveParent, AboveAll }

    /// <summary>Base of a wait form: caption/description and commands sent by the code that shows it.</summary>
    public class WaitForm : XtraForm
    {
        public WaitForm() { FormBorderStyle = FormBorderStyle.None; ShowInTaskbar = false; StartPosition = FormStartPosition.CenterScreen; }
        public ShowFormOnTopMode ShowOnTopMode { get { return TopMost ? ShowFormOnTopMode.AboveAll : ShowFormOnTopMode.Default; } set { TopMost = value == ShowFormOnTopMode.AboveAll; } }
        public string Caption { get; private set; }
        public string Description { get; private set; }
        public virtual void SetCaption(string caption) { Caption = caption; foreach (var p in Panels()) p.Caption = caption; }
        public virtual void SetDescription(string description) { Description = description; foreach (var p in Panels()) p.Description = description; }
        public virtual void ProcessCommand(Enum cmd, object arg) { }
        IEnumerable<ProgressPanel> Panels()
        {
            var stack = new Stack<Control>(); stack.Push(this);
            while (stack.Count > 0) { var c = stack.Pop(); if (c is ProgressPanel p) yield return p; foreach (Control ch in c.Controls) stack.Push(ch); }
        }
    }

    /// <summary>A turning wait indicator with a caption and a description beside it.</summary>
    public class ProgressPanel : Control
    {
        string caption = "Please Wait", description = "Loading ...";
        int angle;
        readonly Timer timer = new Timer { Interval = 100 };
        public ProgressPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            timer.Tick += (s, e) => { angle = (angle + 30) % 360; Invalidate(new Rectangle(0, 0, Height, Height)); };
            Appearance.Changed += (s, e) => { Appearance.ApplyTo(this); Invalidate(); };
        }
        protected override Size DefaultSize { get { return new Size(246, 66); } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public string Caption { get { return caption; } set { caption = value ?? ""; Invalidate(); } }
        public string Description { get { return description; } set { description = value ?? ""; Invalidate(); } }
        public bool ShowCaption { get; set; } = true;
        public bool ShowDescription { get; set; } = true;
        /// <summary>
        /// AutoWidth and WaitAnimationType are stored but never used, so the panel keeps its size
        /// and always draws the same ring of dots. DevExpress fits the width to the text and draws
        /// the chosen animation.
        /// </summary>
        public bool AutoWidth { get; set; }
        public WaitAnimationType WaitAnimationType { get; set; }
        protected override void OnVisibleChanged(EventArgs e) { base.OnVisibleChanged(e); timer.Enabled = Visible; }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); timer.Enabled = Visible; }
        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            int d = Math.Min(Height - 16, 32); var c = new Point(8 + d / 2, Height / 2);
            for (int i = 0; i < 12; i++)
            {
                double a = (angle + i * 30) * Math.PI / 180;
                int alpha = 40 + i * 18;
                using (var b = new SolidBrush(Color.FromArgb(Math.Min(255, alpha), ForeColor)))
                    g.FillEllipse(b, (float)(c.X + Math.Cos(a) * d / 2.5 - 2.5), (float)(c.Y + Math.Sin(a) * d / 2.5 - 2.5), 5, 5);
            }
            int x = 16 + d;
            using (var bf = new Font(Font.FontFamily, Font.Size * 1.2f))
            {
                if (ShowCaption) TextRenderer.DrawText(g, caption, bf, new Rectangle(x, 0, Width - x, Height / 2), ForeColor, TextFormatFlags.Bottom | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                if (ShowDescription) TextRenderer.DrawText(g, description, Font, new Rectangle(x, Height / 2, Width - x, Height / 2), ForeColor, TextFormatFlags.Top | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }
        protected override void Dispose(bool disposing) { if (disposing) timer.Dispose(); base.Dispose(disposing); }
    }
    public enum WaitAnimationType { Default, Ring, Bar, Line }
}

namespace DevExpress.XtraSplashScreen
{
    public interface IOverlaySplashScreenHandle { void Close(); }

    public interface IOverlayWindowPainter { void Draw(OverlayWindowCustomDrawContext context); }

    public class OverlayWindowCustomDrawContext
    {
        public OverlayWindowCustomDrawContext(Graphics g, OverlayLayeredWindowObjectInfoArgs args) { Graphics = g; DrawArgs = args; }
        public Graphics Graphics { get; }
        public OverlayLayeredWindowObjectInfoArgs DrawArgs { get; }
        public bool Handled { get; set; }
    }

    /// <summary>Layout of an overlay: the whole area and the wait image in its middle.</summary>
    public class OverlayLayeredWindowObjectInfoArgs
    {
        public OverlayLayeredWindowObjectInfoArgs(Rectangle bounds, Rectangle imageBounds) { Bounds = bounds; ImageBounds = imageBounds; }
        public Rectangle Bounds { get; }
        public Rectangle ImageBounds { get; }
    }

    /// <summary>Draws a text below the wait image; CalcTextBounds may be overridden to place it.</summary>
    public class OverlayTextPainter : IOverlayWindowPainter
    {
        public OverlayTextPainter() { }
        public OverlayTextPainter(string text) { Text = text; }
        public OverlayTextPainter(string text, Font font, Color color) : this(text) { Font = font; Color = color; }
        public string Text { get; set; }
        public Font Font { get; set; }
        public Color Color { get; set; } = Color.Black;
        protected virtual Rectangle CalcTextBounds(OverlayLayeredWindowObjectInfoArgs drawArgs)
        {
            var size = TextRenderer.MeasureText(Text ?? "", Font ?? SystemFonts.DefaultFont);
            var ib = drawArgs.ImageBounds;
            return new Rectangle(ib.Left + ib.Width / 2 - size.Width / 2, ib.Bottom + 4, size.Width, size.Height);
        }
        public void Draw(OverlayWindowCustomDrawContext context)
        {
            var r = CalcTextBounds(context.DrawArgs);
            TextRenderer.DrawText(context.Graphics, Text ?? "", Font ?? SystemFonts.DefaultFont, r, Color, TextFormatFlags.NoPadding);
        }
    }


    public class OverlayWindowCompositePainter : IOverlayWindowPainter
    {
        public OverlayWindowCompositePainter(params IOverlayWindowPainter[] painters) { Painters = painters ?? new IOverlayWindowPainter[0]; }
        public IOverlayWindowPainter[] Painters { get; }
        public void Draw(OverlayWindowCustomDrawContext context) { foreach (var p in Painters) p?.Draw(context); }
    }

    public class OverlayWindowOptions
    {
        public OverlayWindowOptions() { }
        /// <summary>
        /// SkinName is ignored, and the overlay takes its colours only from BackColor and
        /// ForeColor. DevExpress uses the named skin.
        /// </summary>
        public string SkinName { get; set; }
        public IOverlayWindowPainter CustomPainter { get; set; }
        public Color BackColor { get; set; } = Color.White;
        public Color ForeColor { get; set; } = Color.Gray;
        public double Opacity { get; set; } = 0.7;
    }

    /// <summary>Shows wait forms and overlays that cover a control while work runs.</summary>
    public class SplashScreenManager : System.ComponentModel.Component
    {
        static Form waitForm;
        public SplashScreenManager() { }
        /// <summary>
        /// The splash form type and the fade flags are dropped. DevExpress keeps them for showing
        /// the form later.
        /// </summary>
        public SplashScreenManager(Form parent, Type splashFormType, bool useFadeIn, bool useFadeOut) { ParentForm = parent; }
        public Form ParentForm { get; set; }
        public static SplashScreenManager Default { get; private set; }

        public static IOverlaySplashScreenHandle ShowOverlayForm(Control owner) { return ShowOverlayForm(owner, new OverlayWindowOptions()); }
        public static IOverlaySplashScreenHandle ShowOverlayForm(Control owner, OverlayWindowOptions options)
        {
            var o = new OverlayForm(owner, options ?? new OverlayWindowOptions());
            o.ShowOver();
            return o;
        }
        public static void CloseOverlayForm(IOverlaySplashScreenHandle handle) { handle?.Close(); }

        public static void ShowForm(Type formType) { ShowForm(null, formType, false, false, false); }
        public static void ShowForm(Form parent, Type formType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened)
        {
            if (waitForm != null) { if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("Splash form is already shown"); return; }
            // The form is created and shown on the calling thread, so it does not repaint while
            // that thread is busy, and the fade flags are ignored. DevExpress runs splash forms on
            // a thread of their own.
            waitForm = (Form)Activator.CreateInstance(formType);
            waitForm.Show(parent);
            waitForm.Refresh();
            Default = new SplashScreenManager { ParentForm = parent };
        }
        public static void ShowForm(Form parent, Type formType, bool useFadeIn, bool useFadeOut) { ShowForm(parent, formType, useFadeIn, useFadeOut, false); }
        public static void CloseForm() { CloseForm(false); }
        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            if (waitForm == null) { if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("Splash form is not shown"); return; }
            var f = waitForm; waitForm = null; Default = null;
            if (f.InvokeRequired) f.BeginInvoke(new Action(f.Close)); else f.Close();
        }
        public void SendCommand(Enum cmd, object arg) { Send(w => w.ProcessCommand(cmd, arg)); }
        static void Send(Action<XtraWaitForm.WaitForm> a)
        {
            var w = waitForm as XtraWaitForm.WaitForm; if (w == null) return;
            if (w.InvokeRequired) w.BeginInvoke(a, w); else a(w);
        }

        class DefaultWaitForm : XtraWaitForm.WaitForm
        {
            public DefaultWaitForm() { ClientSize = new Size(246, 66); Controls.Add(new XtraWaitForm.ProgressPanel { Dock = DockStyle.Fill }); }
        }

        /// <summary>A borderless window over the owner that paints a wait indicator and the painters.</summary>
        sealed class OverlayForm : Form, IOverlaySplashScreenHandle
        {
            readonly Control owner; readonly OverlayWindowOptions options;
            public OverlayForm(Control owner, OverlayWindowOptions options)
            {
                this.owner = owner; this.options = options;
                FormBorderStyle = FormBorderStyle.None; ShowInTaskbar = false; StartPosition = FormStartPosition.Manual;
                BackColor = options.BackColor; Opacity = options.Opacity;
                SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            }
            public void ShowOver()
            {
                if (owner == null) return;
                // The bounds are taken once, so the overlay stays put when the owner moves or
                // resizes. DevExpress keeps the overlay over the owner.
                Bounds = owner.RectangleToScreen(owner.ClientRectangle);
                var f = owner.FindForm();
                if (f != null && f != this) Show(f); else Show();
                Refresh();
            }
            protected override bool ShowWithoutActivation { get { return true; } }
            protected override void OnPaint(PaintEventArgs e)
            {
                var b = ClientRectangle;
                var ib = new Rectangle(b.Width / 2 - 24, b.Height / 2 - 24, 48, 48);
                // The wait mark is a fixed arc that never turns. The DevExpress overlay animates
                // its wait image.
                using (var p = new Pen(options.ForeColor, 4)) e.Graphics.DrawArc(p, ib, 0, 270);
                var ctx = new OverlayWindowCustomDrawContext(e.Graphics, new OverlayLayeredWindowObjectInfoArgs(b, ib));
                options.CustomPainter?.Draw(ctx);
            }
            void IOverlaySplashScreenHandle.Close() { if (InvokeRequired) BeginInvoke(new Action(Close)); else { Close(); Dispose(); } }
        }
    }
}
