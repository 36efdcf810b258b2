// Stand-in for HtmlRenderer's HtmlPanel (the HTML panel's renderer). It does not lay out HTML: it
// shows the document's text with the tags taken out (block tags and <br> start new lines, entities
// decoded) in a scrolling panel, asks its owner for style sheets and images as the renderer does,
// and draws the images it is handed below the text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using HtmlRenderer.Entities;

namespace HtmlRenderer
{
    public class HtmlPanel : ScrollableControl
    {
        string _Html;
        string _Plain = "";
        readonly List<Image> _Images = new List<Image>();

        public event EventHandler<HtmlStylesheetLoadEventArgs> StylesheetLoad;
        public event EventHandler<HtmlImageLoadEventArgs> ImageLoad;

        public HtmlPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
            AutoScroll = true;
        }

        public string BaseStylesheet { get; set; }

        public override string Text
        {
            get { return _Html ?? ""; }
            set
            {
                _Html = value;
                Parse(value ?? "");
                Invalidate();
            }
        }

        void Parse(string html)
        {
            foreach (Match m in Regex.Matches(html, @"<link[^>]*href\s*=\s*[""']?([^""'\s>]+)", RegexOptions.IgnoreCase))
                StylesheetLoad?.Invoke(this, new HtmlStylesheetLoadEventArgs(m.Groups[1].Value));
            _Images.Clear();
            foreach (Match m in Regex.Matches(html, @"<img[^>]*src\s*=\s*[""']?([^""'\s>]+)", RegexOptions.IgnoreCase))
                ImageLoad?.Invoke(this, new HtmlImageLoadEventArgs(m.Groups[1].Value, (path, rect) => {
                    try { _Images.Add(Image.FromFile(path)); } catch (Exception) { }
                }));
            string s = Regex.Replace(html, @"<(script|style|head)[^>]*>.*?</\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            s = Regex.Replace(s, @"\s+", " ");
            s = Regex.Replace(s, @"<(br|/p|/div|/tr|/h\d|/li|/table)[^>]*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<(td|th)[^>]*>", "\t", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]+>", "");
            _Plain = WebUtility.HtmlDecode(s).Trim();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            var size = e.Graphics.MeasureString(_Plain, Font, Math.Max(1, ClientSize.Width - 8));
            TextRenderer.DrawText(e.Graphics, _Plain, Font, new Rectangle(4, 4, Math.Max(1, ClientSize.Width - 8), (int)size.Height + 4), ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.ExpandTabs);
            int y = (int)size.Height + 8;
            foreach (Image img in _Images)
            {
                e.Graphics.DrawImage(img, 4, y, img.Width, img.Height);
                y += img.Height + 4;
            }
            AutoScrollMinSize = new Size(0, y);
        }
    }
}

namespace HtmlRenderer.Entities
{
    /// <summary>A style sheet the document links; the owner may point it elsewhere through SetSrc.</summary>
    public class HtmlStylesheetLoadEventArgs : EventArgs
    {
        public HtmlStylesheetLoadEventArgs(string src) { Src = src; }
        public string Src { get; private set; }
        public string SetSrc { get; set; }
    }

    /// <summary>An image the document shows; the owner hands its file through Callback.</summary>
    public class HtmlImageLoadEventArgs : EventArgs
    {
        readonly Action<string, Rectangle> _Callback;

        public HtmlImageLoadEventArgs(string src, Action<string, Rectangle> callback) { Src = src; _Callback = callback; }
        public string Src { get; private set; }
        public bool Handled { get; set; }

        public void Callback(string path, Rectangle imageRectangle)
        {
            Handled = true;
            _Callback(path, imageRectangle);
        }
    }
}
