// Stand-in for DevExpress WinForms (DevExpress.XtraRichEdit: RichEditControl showing HTML text), written from the suite's callers.
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType { Simple, Draft, PrintLayout }
    public enum DocumentLayoutUnit { Document, Pixel, Twip }
    public enum DocumentCapability { Default, Disabled, Enabled, Hidden }
    public enum RichEditRulerVisibility { Auto, Visible, Hidden }

    public class RichEditBehaviorOptions { public DocumentCapability ShowPopupMenu { get; set; } }
    public class RulerOptions { public RichEditRulerVisibility Visibility { get; set; } }
    public class HyperlinkOptions { public Portable.Input.PortableKeys ModifierKeys { get; set; } }
    public class RichEditControlOptions
    {
        public RichEditBehaviorOptions Behavior { get; } = new RichEditBehaviorOptions();
        public RulerOptions HorizontalRuler { get; } = new RulerOptions();
        public RulerOptions VerticalRuler { get; } = new RulerOptions();
        public HyperlinkOptions Hyperlinks { get; } = new HyperlinkOptions();
    }

    /// <summary>Rich text view over a RichTextBox; HtmlText shows the text of simple HTML (line breaks kept, tags dropped).</summary>
    public class RichEditControl : RichTextBox
    {
        string html = "";
        public RichEditControl() { BorderStyle = BorderStyle.None; }
        public RichEditViewType ActiveViewType { get; set; }
        public DocumentLayoutUnit LayoutUnit { get; set; }
        public object MenuManager { get; set; }
        public RichEditControlOptions Options { get; } = new RichEditControlOptions();
        public bool Overtype { get; set; }
        public bool ShowCaretInReadOnly { get; set; } = true;
        public string HtmlText
        {
            // Gives back the string last set, so later edits of Text are not reflected, unlike
            // DevExpress, which exports the current document as HTML.
            get { return html; }
            set
            {
                html = value ?? "";
                string t = Regex.Replace(html, @"<\s*/?\s*br\s*/?\s*>|<\s*/\s*p\s*>|<\s*/\s*div\s*>", "\n", RegexOptions.IgnoreCase);
                t = Regex.Replace(t, "<[^>]*>", "");
                Text = WebUtility.HtmlDecode(t);
            }
        }
    }
}

namespace DevExpress.XtraRichEdit.API.Native { internal static class NamespaceAnchor { } }

namespace DevExpress.Portable.Input
{
    [Flags] public enum PortableKeys { None = 0, Shift = 0x10000, Control = 0x20000, Alt = 0x40000 }
}
