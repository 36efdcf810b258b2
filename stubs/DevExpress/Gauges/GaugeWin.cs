// Stand-in for DevExpress WinForms gauges (DevExpress.XtraGauges.Win: GaugeControl, circular/linear/digital gauges and their components),
// written from the suite's callers. The control fits each gauge's elements into the gauge's bounds and paints them back to front.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGauges.Base;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Core.Primitive;
using DevExpress.XtraGauges.Win.Base;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Linear;

namespace DevExpress.XtraGauges.Win.Base
{
    /// <summary>Elements of one kind in a gauge; adding one attaches it to the gauge.</summary>
    public class GaugeElementCollection<T> : Collection<T> where T : GaugeElement
    {
        readonly GaugeBase owner;
        internal GaugeElementCollection(GaugeBase owner) { this.owner = owner; }
        public void AddRange(T[] items) { foreach (var i in items) Add(i); }
        /// <summary>
        /// BeginUpdate does nothing in this stub, so each add, removal or Clear made inside an
        /// update still repaints the control at once. DevExpress holds the change notifications
        /// until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { owner.Invalidate(); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); item.Gauge = owner; owner.Invalidate(); }
        protected override void RemoveItem(int index) { this[index].Gauge = null; base.RemoveItem(index); owner.Invalidate(); }
        protected override void ClearItems() { foreach (var i in this) i.Gauge = null; base.ClearItems(); owner.Invalidate(); }
    }

    /// <summary>Base of the gauges: bounds in the control, the model-to-control transform of the last paint.</summary>
    public abstract class GaugeBase : IGauge, ISupportInitialize
    {
        Rectangle bounds = new Rectangle(0, 0, 250, 250);
        int lockCount;
        internal GaugeControl Container_ { get; set; }
        public string Name { get; set; }
        public Rectangle Bounds { get { return bounds; } set { bounds = value; Invalidate(); } }
        internal Matrix ModelToControl { get; private set; }
        public void BeginInit() { }
        public void EndInit() { Invalidate(); }
        public void BeginUpdate() { lockCount++; }
        public void EndUpdate() { if (lockCount > 0) lockCount--; Invalidate(); }
        internal void Invalidate() { if (lockCount == 0) Container_?.Invalidate(); }
        internal abstract IEnumerable<GaugeElement> Elements { get; }
        /// <summary>Transform from model units to the drawing orientation (rotation of horizontal linear gauges).</summary>
        internal virtual Matrix Orientation_() { return new Matrix(); }

        internal void Paint(Graphics g, Rectangle target)
        {
            var elems = Elements.Where(e => e.Renderable).ToList();
            RectangleF content = RectangleF.Empty;
            using (var orient = Orientation_())
            {
                foreach (var e in Elements)
                {
                    var b = e.ModelBounds; if (b.IsEmpty) continue;
                    var pts = new[] { b.Location, new PointF(b.Right, b.Top), new PointF(b.Left, b.Bottom), new PointF(b.Right, b.Bottom) };
                    orient.TransformPoints(pts);
                    var rb = RectangleF.FromLTRB(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Max(p => p.X), pts.Max(p => p.Y));
                    content = content.IsEmpty ? rb : RectangleF.Union(content, rb);
                }
                if (content.Width <= 0 || content.Height <= 0) content = new RectangleF(0, 0, 250, 250);
                float k = Math.Min(target.Width / content.Width, target.Height / content.Height);
                if (k <= 0) return;
                var m = new Matrix();
                m.Translate(target.X + (target.Width - content.Width * k) / 2, target.Y + (target.Height - content.Height * k) / 2);
                m.Scale(k, k);
                m.Translate(-content.X, -content.Y);
                m.Multiply(orient);
                ModelToControl?.Dispose();
                ModelToControl = m;
            }
            var state = g.Save();
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            foreach (var e in elems.OrderByDescending(x => x.ZOrder))
            {
                g.Transform = ModelToControl;
                e.Paint(g);
            }
            g.Restore(state);
        }

        /// <summary>Front-most element under a control point.</summary>
        internal GaugeElement HitTest(Point pt)
        {
            if (ModelToControl == null) return null;
            // front to back: the reverse of the painting order
            var order = Elements.Where(x => x.Renderable && x.HitTestEnabled).OrderByDescending(x => x.ZOrder).ToList();
            order.Reverse();
            foreach (var e in order)
                if (e.CalcHitInfo(pt).IsValid) return e;
            return null;
        }
    }

    public class LabelComponent : DevExpress.XtraGauges.Core.Model.Label { }
}

namespace DevExpress.XtraGauges.Win.Gauges.Circular
{
    public class ArcScaleComponent : ArcScale { }
    public class ArcScaleNeedleComponent : ArcScaleNeedle { }
    public class ArcScaleMarkerComponent : ArcScaleMarker { }
    public class ArcScaleRangeBarComponent : ArcScaleRangeBar { }
    public class ArcScaleSpindleCapComponent : ArcScaleSpindleCap { }
    public class ArcScaleBackgroundLayerComponent : ArcScaleBackgroundLayer { }

    /// <summary>Round gauge: scales with needles, markers, range bars, caps, backgrounds and labels.</summary>
    public class CircularGauge : GaugeBase
    {
        public CircularGauge()
        {
            Scales = new GaugeElementCollection<ArcScaleComponent>(this); Needles = new GaugeElementCollection<ArcScaleNeedleComponent>(this);
            Markers = new GaugeElementCollection<ArcScaleMarkerComponent>(this); RangeBars = new GaugeElementCollection<ArcScaleRangeBarComponent>(this);
            SpindleCaps = new GaugeElementCollection<ArcScaleSpindleCapComponent>(this); BackgroundLayers = new GaugeElementCollection<ArcScaleBackgroundLayerComponent>(this);
            Labels = new GaugeElementCollection<LabelComponent>(this);
        }
        public GaugeElementCollection<ArcScaleComponent> Scales { get; }
        public GaugeElementCollection<ArcScaleNeedleComponent> Needles { get; }
        public GaugeElementCollection<ArcScaleMarkerComponent> Markers { get; }
        public GaugeElementCollection<ArcScaleRangeBarComponent> RangeBars { get; }
        public GaugeElementCollection<ArcScaleSpindleCapComponent> SpindleCaps { get; }
        public GaugeElementCollection<ArcScaleBackgroundLayerComponent> BackgroundLayers { get; }
        public GaugeElementCollection<LabelComponent> Labels { get; }
        internal override IEnumerable<GaugeElement> Elements
        {
            get { return BackgroundLayers.Cast<GaugeElement>().Concat(Scales).Concat(RangeBars).Concat(Needles).Concat(Markers).Concat(SpindleCaps).Concat(Labels); }
        }
        ArcScaleComponent FirstScale { get { return Scales.Count > 0 ? Scales[0] : AddScale(); } }
        public ArcScaleComponent AddScale() { var s = new ArcScaleComponent { Name = Name + "_Scale" + (Scales.Count + 1) }; Scales.Add(s); return s; }
        public ArcScaleNeedleComponent AddNeedle() { var n = new ArcScaleNeedleComponent { ArcScale = FirstScale, Name = Name + "_Needle" + (Needles.Count + 1) }; Needles.Add(n); return n; }
        public ArcScaleMarkerComponent AddMarker() { var n = new ArcScaleMarkerComponent { ArcScale = FirstScale, Name = Name + "_Marker" + (Markers.Count + 1) }; Markers.Add(n); return n; }
        public ArcScaleRangeBarComponent AddRangeBar() { var n = new ArcScaleRangeBarComponent { ArcScale = FirstScale, Name = Name + "_RangeBar" + (RangeBars.Count + 1) }; RangeBars.Add(n); return n; }
    }
}

namespace DevExpress.XtraGauges.Win.Gauges.Linear
{
    public class LinearScaleComponent : LinearScale { }
    public class LinearScaleLevelComponent : LinearScaleLevel { }
    public class LinearScaleMarkerComponent : LinearScaleMarker { }
    public class LinearScaleRangeBarComponent : LinearScaleRangeBar { }
    public class LinearScaleBackgroundLayerComponent : LinearScaleBackgroundLayer { }

    /// <summary>Straight gauge; Horizontal turns the (vertical) model so that its start is on the left.</summary>
    public class LinearGauge : GaugeBase
    {
        ScaleOrientation orientation;
        public LinearGauge()
        {
            Scales = new GaugeElementCollection<LinearScaleComponent>(this); Levels = new GaugeElementCollection<LinearScaleLevelComponent>(this);
            Markers = new GaugeElementCollection<LinearScaleMarkerComponent>(this); RangeBars = new GaugeElementCollection<LinearScaleRangeBarComponent>(this);
            BackgroundLayers = new GaugeElementCollection<LinearScaleBackgroundLayerComponent>(this); Labels = new GaugeElementCollection<LabelComponent>(this);
        }
        public ScaleOrientation Orientation { get { return orientation; } set { orientation = value; Invalidate(); } }
        public GaugeElementCollection<LinearScaleComponent> Scales { get; }
        public GaugeElementCollection<LinearScaleLevelComponent> Levels { get; }
        public GaugeElementCollection<LinearScaleMarkerComponent> Markers { get; }
        public GaugeElementCollection<LinearScaleRangeBarComponent> RangeBars { get; }
        public GaugeElementCollection<LinearScaleBackgroundLayerComponent> BackgroundLayers { get; }
        public GaugeElementCollection<LabelComponent> Labels { get; }
        internal override IEnumerable<GaugeElement> Elements
        {
            get { return BackgroundLayers.Cast<GaugeElement>().Concat(Scales).Concat(RangeBars).Concat(Levels).Concat(Markers).Concat(Labels); }
        }
        // model (x, y) -> (250 - y, x): the bottom of the vertical model comes to the left
        internal override Matrix Orientation_() { return orientation == ScaleOrientation.Horizontal ? new Matrix(0, 1, -1, 0, 250, 0) : new Matrix(); }
    }
}

namespace DevExpress.XtraGauges.Win.Gauges.Digital { internal static class NamespaceAnchor { } }

namespace DevExpress.XtraGauges.Win
{
    public class GaugeCollection : Collection<IGauge>
    {
        readonly GaugeControl owner;
        internal GaugeCollection(GaugeControl owner) { this.owner = owner; }
        public void AddRange(IGauge[] gauges) { foreach (var g in gauges) Add(g); }
        protected override void InsertItem(int index, IGauge item) { base.InsertItem(index, item); if (item is GaugeBase b) b.Container_ = owner; owner.Invalidate(); }
        protected override void RemoveItem(int index) { if (this[index] is GaugeBase b) b.Container_ = null; base.RemoveItem(index); owner.Invalidate(); }
    }

    /// <summary>Control that shows gauges; with AutoLayout the gauges share the client area (minus LayoutPadding).</summary>
    public class GaugeControl : Control, IGaugeContainer, ISupportInitialize
    {
        XtraEditors.Controls.BorderStyles borderStyle;
        public GaugeControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            Gauges = new GaugeCollection(this);
        }
        public GaugeControl(IContainer c) : this() { }
        public GaugeCollection Gauges { get; }
        public Thickness LayoutPadding { get; set; } = new Thickness(6);
        public int LayoutInterval { get; set; } = 6;
        public bool AutoLayout { get; set; } = true;
        public XtraEditors.Controls.BorderStyles BorderStyle { get { return borderStyle; } set { borderStyle = value; Invalidate(); } }
        public void BeginInit() { }
        public void EndInit() { Invalidate(); }
        /// <summary>
        /// BeginUpdate does nothing in this stub and EndUpdate only repaints, so every change made
        /// between them repaints as it comes. DevExpress locks the control's updates until the
        /// matching EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { Invalidate(); }

        Rectangle TargetFor(int index, int count)
        {
            if (!AutoLayout) return Gauges[index].Bounds;
            var r = ClientRectangle;
            r = Rectangle.FromLTRB(r.Left + LayoutPadding.Left, r.Top + LayoutPadding.Top, r.Right - LayoutPadding.Right, r.Bottom - LayoutPadding.Bottom);
            if (count <= 1) return r;
            int w = (r.Width - LayoutInterval * (count - 1)) / count;
            return new Rectangle(r.X + index * (w + LayoutInterval), r.Y, w, r.Height);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < Gauges.Count; i++)
                if (Gauges[i] is GaugeBase g) { var t = TargetFor(i, Gauges.Count); if (t.Width > 0 && t.Height > 0) g.Paint(e.Graphics, t); }
            // Every style but NoBorder draws the same one-pixel solid border in ControlDark here.
            // DevExpress paints each BorderStyles value in its own way.
            if (borderStyle != XtraEditors.Controls.BorderStyles.NoBorder)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
        /// <summary>The front-most gauge element under a control point.</summary>
        public BasePrimitiveHitInfo CalcHitInfo(Point pt)
        {
            foreach (var ig in Gauges)
                if (ig is GaugeBase g) { var e = g.HitTest(pt); if (e != null) return new BasePrimitiveHitInfo(e); }
            return BasePrimitiveHitInfo.Empty;
        }
        public void InvalidateRect(Rectangle bounds) { Invalidate(bounds); }
    }
}

// namespaces the callers import without using a type from them
namespace DevExpress.XtraGauges.Core.Styles { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGauges.Core.Desing { internal static class NamespaceAnchor { } }
