// Stand-in for DevExpress WinForms (DevExpress.Utils appearance types), written from the suite's callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True = 0, False = 1, Default = 2 }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum HKeyPrefix { Default, None, Show, Hide }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum Locations { Default, Left, Top, Right, Bottom }
    public enum GroupElementLocation { Default, BeforeText, AfterText }
    public enum GroupStyle { Default, Light, Title, Card }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

    /// <summary>Turns DefaultBoolean into bool.</summary>
    internal static class DefaultBooleanExt
    {
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public IFormatProvider Format { get; set; }
        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return "";
            if (!string.IsNullOrEmpty(FormatString) && FormatType != FormatType.None)
            {
                try { return string.Format(Format, FormatString.Contains("{") ? FormatString : "{0:" + FormatString + "}", value); } catch (FormatException) { }
            }
            return Convert.ToString(value);
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
        public Trimming Trimming { get; set; }
        public HKeyPrefix HotkeyPrefix { get; set; }
        public void Assign(TextOptions o) { HAlignment = o.HAlignment; VAlignment = o.VAlignment; WordWrap = o.WordWrap; Trimming = o.Trimming; HotkeyPrefix = o.HotkeyPrefix; }

        public StringFormat GetStringFormat()
        {
            var sf = new StringFormat();
            sf.Alignment = HAlignment == HorzAlignment.Center ? StringAlignment.Center : HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
            sf.LineAlignment = VAlignment == VertAlignment.Top ? StringAlignment.Near : VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
            if (WordWrap != WordWrap.Wrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
            // Only EllipsisCharacter is mapped, and HotkeyPrefix is ignored, so the other Trimming
            // values keep the StringFormat default. DevExpress maps each Trimming value to its
            // matching StringTrimming.
            if (Trimming == Trimming.EllipsisCharacter) sf.Trimming = StringTrimming.EllipsisCharacter;
            return sf;
        }

        public System.Drawing.ContentAlignment ToContentAlignment()
        {
            int col = HAlignment == HorzAlignment.Center ? 1 : HAlignment == HorzAlignment.Far ? 2 : 0;
            int row = VAlignment == VertAlignment.Top ? 0 : VAlignment == VertAlignment.Bottom ? 2 : 1;
            return (System.Drawing.ContentAlignment)(1 << (row * 4 + col));
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImage { get; set; }
        public void Assign(AppearanceOptions o) { UseFont = o.UseFont; UseForeColor = o.UseForeColor; UseBackColor = o.UseBackColor; UseBorderColor = o.UseBorderColor; UseTextOptions = o.UseTextOptions; UseImage = o.UseImage; }
    }

    /// <summary>Look of an element: colours, font, text layout. Changed raises whenever a value is set.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AppearanceObject : IDisposable
    {
        Font font; Color foreColor, backColor, backColor2, borderColor; Image image;
        public AppearanceObject() { }
        public AppearanceObject(AppearanceObject parent) { if (parent != null) Assign(parent); }
        public event EventHandler Changed;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Font Font { get { return font ?? Control_DefaultFont; } set { font = value; Options.UseFont = value != null; OnChanged(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor { get { return backColor; } set { backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor2 { get { return backColor2; } set { backColor2 = value; OnChanged(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Options.UseBorderColor = !value.IsEmpty; OnChanged(); } }
        public LinearGradientMode GradientMode { get; set; }
        public ContentAlignment ImageAlign { get; set; }
        /// <summary>Style added to the font when drawing (bold for a highlighted cell...).</summary>
        public FontStyle FontStyleDelta { get; set; }
        public Font GetFont() { var f = Font; return FontStyleDelta == FontStyle.Regular ? f : new Font(f, f.Style | FontStyleDelta); }
        public Color GetBackColor() { return backColor.IsEmpty ? SystemColors.Control : backColor; }
        public Pen GetBackPen(object cache) { return new Pen(GetBackColor()); }
        /// <summary>
        /// This always fills with the single BackColor and ignores BackColor2 and GradientMode.
        /// DevExpress paints a gradient when a second back colour is set.
        /// </summary>
        public void DrawBackground(object cache, Rectangle bounds) { FillRectangle(cache, bounds); }
        public Image Image { get { return image; } set { image = value; Options.UseImage = value != null; OnChanged(); } }
        public string Name { get; set; }
        internal bool HasFont { get { return font != null; } }
        static Font Control_DefaultFont { get { return System.Windows.Forms.Control.DefaultFont; } }
        protected void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
        public virtual void Assign(AppearanceObject source)
        {
            if (source == null) return;
            font = source.font; foreColor = source.foreColor; backColor = source.backColor; backColor2 = source.backColor2; borderColor = source.borderColor; image = source.image;
            GradientMode = source.GradientMode; Options.Assign(source.Options); TextOptions.Assign(source.TextOptions); OnChanged();
        }
        public void Reset() { font = null; foreColor = backColor = backColor2 = borderColor = Color.Empty; image = null; Options.Assign(new AppearanceOptions()); TextOptions.Assign(new TextOptions()); OnChanged(); }
        /// <summary>
        /// BeginUpdate does nothing here, so every setter still raises Changed between BeginUpdate
        /// and EndUpdate. DevExpress holds Changed back until the matching EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { OnChanged(); }
        /// <summary>
        /// The cache argument is ignored and a new brush is built on each call, so the caller owns
        /// it and must dispose it, as DrawString and FillRectangle above do. In DevExpress, the
        /// brush comes from the GraphicsCache.
        /// </summary>
        public Brush GetForeBrush(object cache = null) { return new SolidBrush(foreColor.IsEmpty ? SystemColors.ControlText : foreColor); }
        public Brush GetBackBrush(object cache = null) { return new SolidBrush(backColor.IsEmpty ? SystemColors.Control : backColor); }
        public StringFormat GetStringFormat() { return TextOptions.GetStringFormat(); }
        public SizeF CalcTextSize(Graphics g, string text, int width) { return g.MeasureString(text ?? "", Font, width); }
        public void DrawString(object cache, string text, Rectangle bounds)
        {
            var g = cache as Graphics ?? (cache as Drawing.GraphicsCache)?.Graphics;
            if (g == null) return;
            using (var b = GetForeBrush()) using (var sf = GetStringFormat()) g.DrawString(text ?? "", Font, b, bounds, sf);
        }
        public void DrawString(object cache, string text, Rectangle bounds, Brush brush)
        {
            var g = cache as Graphics ?? (cache as Drawing.GraphicsCache)?.Graphics;
            if (g == null) return;
            using (var sf = GetStringFormat()) g.DrawString(text ?? "", Font, brush, bounds, sf);
        }
        public void DrawString(object cache, string text, Rectangle bounds, StringFormat format)
        {
            var g = cache as Graphics ?? (cache as Drawing.GraphicsCache)?.Graphics;
            if (g == null) return;
            using (var b = GetForeBrush()) g.DrawString(text ?? "", Font, b, bounds, format);
        }
        public void FillRectangle(object cache, Rectangle bounds)
        {
            var g = cache as Graphics ?? (cache as Drawing.GraphicsCache)?.Graphics;
            if (g == null) return;
            using (var b = GetBackBrush()) g.FillRectangle(b, bounds);
        }
        public void Dispose() { }
        /// <summary>Copies the set colours/font of this appearance onto a WinForms control.</summary>
        public void ApplyTo(System.Windows.Forms.Control c)
        {
            if (c == null) return;
            if (font != null) c.Font = font;
            if (!foreColor.IsEmpty) c.ForeColor = foreColor;
            if (!backColor.IsEmpty) { try { c.BackColor = backColor; } catch (ArgumentException) { /* the control takes no transparent colour */ } }
        }
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
        public SerializableAppearanceObject() { }
        public SerializableAppearanceObject(AppearanceObject parent) : base(parent) { }
    }

    /// <summary>Appearance with a default colour set for the state (hovered, pressed, disabled...).</summary>
    public class StateAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
        public AppearanceObject Disabled { get; } = new AppearanceObject();
        public AppearanceObject Selected { get; } = new AppearanceObject();
        public AppearanceObject Focused { get; } = new AppearanceObject();
    }

}

namespace DevExpress.Utils.Drawing
{
    /// <summary>A graphics (the given one, or one for measuring when none is given) and its cache.</summary>
    public class GraphicsInfo
    {
        Bitmap own;
        public Graphics Graphics { get; private set; }
        public GraphicsCache Cache { get; private set; }
        public Graphics AddGraphics(Graphics g)
        {
            if (g == null) { own = new Bitmap(1, 1); g = Graphics.FromImage(own); }
            Graphics = g; Cache = new GraphicsCache(g); return g;
        }
    }

    public static class PaintHelper
    {
        public static SizeF CalcTextSize(GraphicsCache cache, string text, Font font, int maxWidth, StringFormat format) { return cache.CalcTextSize(text, font, format, maxWidth); }
        // libgdiplus draws a struck-out font's line, thinner than a pixel, unsmoothed only where it covers pixel centres (for
        // 8.25pt text at a whole pixel nowhere); smoothed it shows, the glyphs as before (.NET's TextRenderer draws by GDI)
        internal static void DrawSmoothed(Graphics g, Action draw) { var m = g.SmoothingMode; g.SmoothingMode = SmoothingMode.AntiAlias; draw(); g.SmoothingMode = m; }
    }

    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }

    /// <summary>Wraps the Graphics of a paint event.</summary>
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics g) { Graphics = g; }
        public GraphicsCache(System.Windows.Forms.PaintEventArgs e) { Graphics = e.Graphics; }
        public Graphics Graphics { get; }
        public void FillRectangle(Color c, Rectangle r) { using (var b = new SolidBrush(c)) Graphics.FillRectangle(b, r); }
        public void FillRectangle(Brush b, Rectangle r) { Graphics.FillRectangle(b, r); }
        public void DrawRectangle(Pen p, Rectangle r) { Graphics.DrawRectangle(p, r); }
        public void DrawString(string s, Font f, Brush b, Rectangle r, StringFormat sf) { Graphics.DrawString(s, f, b, r, sf); }
        public void DrawImage(Image img, Rectangle r) { Graphics.DrawImage(img, r); }
        public void DrawImage(Image img, Point p) { Graphics.DrawImage(img, p); }
        public void DrawImage(Image img, int x, int y) { Graphics.DrawImage(img, x, y); }
        public void DrawString(string s, Font f, Color c, Rectangle r, StringFormat sf) { using (var b = new SolidBrush(c)) Graphics.DrawString(s, f, b, r, sf); }
        public void DrawLine(Pen p, Point a, Point b) { Graphics.DrawLine(p, a, b); }
        public void DrawLine(Pen p, PointF a, PointF b) { Graphics.DrawLine(p, a, b); }
        public SizeF CalcTextSize(string text, Font font, StringFormat format, int maxWidth) { return Graphics.MeasureString(text ?? "", font, maxWidth, format); }
        public SizeF CalcTextSize(string text, Font font) { return Graphics.MeasureString(text ?? "", font); }
        public void DrawFocusRectangle(Rectangle r, Color foreColor, Color backColor) { System.Windows.Forms.ControlPaint.DrawFocusRectangle(Graphics, r, foreColor, backColor); }
        public void DrawString(string s, Font f, Brush b, RectangleF r, StringFormat sf) { Graphics.DrawString(s, f, b, r, sf); }
        /// <summary>
        /// Dispose does nothing and the wrapped Graphics stays with its owner. DevExpress's
        /// GraphicsCache releases the pens and brushes it cached when it is disposed.
        /// </summary>
        public void Dispose() { }
    }
}
