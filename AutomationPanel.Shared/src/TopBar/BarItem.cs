/*
 * Defines the top-bar items that are saved to and loaded from XML and shown as DevExpress static
 * bar items. Create turns a saved element name into an item. Each class's ReadWrite calls its base
 * first, so the module attribute is handled before the type's own property elements. Indicator
 * builds a BarStaticItem, binds a RealtimeValue by channel name and renders HTML-tagged text;
 * Ticker extends it into scrolling text whose offset moves with each Tick. CreateStaticItem must
 * run before Ticker.CreateRealtimeValue, which measures text with bsi's font.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.Utils.DPI;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Painters;

using Console.Shared;


namespace Console.Shared.TopBar
{
    public class BaseBarItem
    {
        /// <summary>
        /// An empty string means the item has no module; writing then adds no attribute, which
        /// reads back as empty again.
        /// </summary>
        string _Module = "";

        // the modules the item belongs to, as the solution's top bar collection reads and sets them
        public string ModuleName { get { return _Module; } set { _Module = value; } }

        // the element name an item is saved under is its type name (MailMsg, Ticker, Indicator)
        public static BaseBarItem Create(string Name)
        {
            // The accepted names come from nameof, so renaming one of these classes changes which
            // saved element names load; any other name yields null.
            switch (Name)
            {
                case nameof(MailMsg): return new MailMsg();
                case nameof(Ticker): return new Ticker();
                case nameof(Indicator): return new Indicator();
            }
            return null;
        }

        /// <summary>
        /// Returns the same type name that Create accepts, so saving with GetName and loading with
        /// Create round-trips; a null item gives null.
        /// </summary>
        public static string GetName(BaseBarItem Item)
        {
            return Item == null ? null : Item.GetType().Name;
        }

        public void ReadWrite( bool Read, XmlNode node )
        {
            if (Read)
            {
                // On read, a missing attribute resets the module to empty rather than keeping the
                // previous value.
                XmlNode m = node.Attributes.GetNamedItem("module");
                if (m != null)
                {
                    _Module = m.Value;
                }
                else
                {
                    _Module = "";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(_Module) && node != null)
                {
                    XmlAttribute mm = node.OwnerDocument.CreateAttribute("module");
                    mm.Value = _Module;
                    node.Attributes.SetNamedItem(mm);
                }
            }
        }
    }


    [DisplayNameLocalized(typeof(Resources), "MailslotMessage")]
    public class MailMsg : BaseBarItem, IXmlNodeSerialize
    {
        [DisplayNameLocalized(typeof(Resources), "Text")]
        public string Text { get; set; }
        [Editor(typeof(MessageEditor), typeof(UITypeEditor)), DisplayNameLocalized(typeof(Resources), "Message")]
        public string Message { get; set; }
        [DisplayNameLocalized(typeof(Resources), "ToolTip")]
        public string ToolTip { get; set; }
        [Editor(typeof(FilePathEditor), typeof(UITypeEditor)), DisplayNameLocalized(typeof(Resources), "Image")]
        public string Image { get; set; }

        /// <summary>
        /// Starting every property at an empty string keeps ToString and serialization from seeing
        /// null.
        /// </summary>
        public MailMsg()
        {
            Text = "";
            Message = "";
            ToolTip = "";
            Image = "";
        }


        /// <summary>
        /// ReadWrite is hidden with new rather than overridden, so which version runs depends on
        /// the static type of the reference it is called through.
        /// </summary>
        new public void ReadWrite( bool Read, XmlNode node )
        {
            base.ReadWrite( Read, node );
            Xml.ReadWritePropertyElement( Read, node, this, "Text", "" );
            Xml.ReadWritePropertyElement( Read, node, this, "Message", "" );
            Xml.ReadWritePropertyElement( Read, node, this, "ToolTip", "" );
            Xml.ReadWritePropertyElement( Read, node, this, "Image", "" );
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(Text))
                return Resources.MailslotMessage;
            return string.Format("{0}: {1}", Resources.MailslotMessage, Text);
        }
    }


    [DisplayNameLocalized(typeof(Resources), "Ticker")]
    public class Ticker : Indicator, IXmlNodeSerialize
    {
        [DisplayNameLocalized(typeof(Resources), "Width")]
        public int Width { get; set; }

        /// <summary>
        /// Number of space widths that fit in Width, computed in CreateRealtimeValue and used as
        /// left padding while scrolling.
        /// </summary>
        int _NumSpaces;
        /// <summary>
        /// Scroll offset; Tick raises it by one and GetValue wraps it back to zero.
        /// </summary>
        int _Tick;
        string expandedName;

        public Ticker()
        {
            Width = 100;
            _NumSpaces = 0;
            _Tick = 0;
            expandedName = "";
        }

        new public void ReadWrite(bool Read, XmlNode node)
        {
            base.ReadWrite(Read, node);
            Xml.ReadWritePropertyElement(Read, node, this, "Width", 100);
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(Name))
                return Resources.Ticker;
            return string.Format("{0}: {1}", Resources.Ticker, Name);
        }

        public override void OnUpdateData()
        {
            // Without a realtime value, Name is passed to RDB.ReplaceChannelValues with the %< and
            // >% delimiters, and the result is kept as the text to scroll.
            if (rtv != null)
                base.OnUpdateData();
            else
                expandedName = RDB.ReplaceChannelValues(Name, "%<", ">%");
        }
        public override string GetValue()
        {
            string s = ((rtv != null) ? rtv.Value : expandedName);

            // Example with _NumSpaces 3 and text "abc": tick 0 gives "   abc", tick 2 gives "
            // abc", tick 4 gives "bc", and tick 6 reaches 3 + 3 and restarts at 0, so the text
            // slides left and then reappears.
            if (_Tick >= _NumSpaces + s.Length)
                _Tick = 0;
            if (_Tick <= _NumSpaces)
            {
                for (int k = 0; k < _NumSpaces - _Tick; k++)
                    s = " " + s;
            }
            else
            {
                // The wrap check above keeps this start index below the text length.
                s = s.Substring(_Tick - _NumSpaces);
            }
            return s;
        }

        public override bool CreateRealtimeValue()
        {
            GraphicsInfo gInfo = new GraphicsInfo();
            gInfo.AddGraphics(null);
            // One space's width is taken as the difference between " a" and "a" in the bar item's
            // font. For example, Width 100 with a 4-pixel space gives 25 padding spaces.
            SizeF size = PaintHelper.CalcTextSize(gInfo.Cache, " a", bsi.Font, 1000, System.Drawing.StringFormat.GenericDefault);
            SizeF size2 = PaintHelper.CalcTextSize(gInfo.Cache, "a", bsi.Font, 1000, System.Drawing.StringFormat.GenericDefault);
            int cW = (int)(size.Width - size2.Width);

            _NumSpaces = Width / cW;

            // Returns true whatever the base result is, so a ticker without a bound channel is
            // kept and scrolls its expanded Name instead.
            bool rV = base.CreateRealtimeValue();
            return true;
        }

        public override void CreateStaticItem(BarManager barManager1)
        {
            // The base builds bsi centered and auto-sized; the ticker then switches to near
            // alignment, character trimming and a fixed Width so the scrolling text stays in
            // place.
            base.CreateStaticItem(barManager1);

            bsi.TextAlignment = System.Drawing.StringAlignment.Near;
            bsi.ItemAppearance.GetAppearance(DevExpress.XtraBars.ViewInfo.BarLinkState.Normal).Options.UseTextOptions = true;
            bsi.ItemAppearance.GetAppearance(DevExpress.XtraBars.ViewInfo.BarLinkState.Normal).TextOptions.Trimming = DevExpress.Utils.Trimming.Character;
            bsi.ItemAppearance.GetAppearance(DevExpress.XtraBars.ViewInfo.BarLinkState.Normal).TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            bsi.Appearance.GetTextOptions().WordWrap = WordWrap.Wrap;
            bsi.AutoSize = BarStaticItemSize.None;
            bsi.Width = Width;
        }

        public override void Tick()
        {
            _Tick++;
        }
    }


    [DisplayNameLocalized(typeof(Resources), "Indicator")]
    public class Indicator : BaseBarItem, IXmlNodeSerialize
    {
        [Editor(typeof(ChannelEditor), typeof(UITypeEditor)), DisplayNameLocalized(typeof(Resources), "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Stays null until CreateRealtimeValue binds a channel; every method that uses it checks
        /// for null first.
        /// </summary>
        protected RealtimeValue rtv = null;

        public BarStaticItem bsi;

        public Indicator()
        {
            Name = "";
        }

        new public void ReadWrite( bool Read, XmlNode node )
        {
            base.ReadWrite( Read, node );
            Xml.ReadWritePropertyElement( Read, node, this, "Name", "" );
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(Name))
                return Resources.Indicator;
            return string.Format("{0}: {1}", Resources.Indicator, Name);
        }

        public virtual string GetValue()
        {
            // Placeholder shown when no channel is bound: the name in bold between asterisks over
            // a dashed line, in the HTML form the bar item renders.
            if (rtv == null)
                return "<b>***" + Name + "***<br>----";
            string s = "<b>" + rtv.Label + "<br>";
            if (rtv.IsString)
                s += rtv.Value;
            else
            {
                bool hasColor = false;
                // The alarm field picks the color: 1 to 2 is yellow, 3 to 4 is red, and anything
                // else, such as 0 or 2.5, is green.
                if (rtv.LimitsActive)
                {
                    float val = 0;
                    rtv.GetFieldValue(RealtimeValue.RTField.Alarm, ref val, false);
                    if (val >= 1 && val <= 2)
                        s += "<color=yellow>";
                    else if (val >= 3 && val <= 4)
                        s += "<color=red>";
                    else s += "<color=green>";
                    hasColor = true;
                }
                s += rtv.Value;
                if (hasColor)
                    s += "</color>";
            }
            // Units follow after a space for both string and numeric values.
            return s + " " + rtv.Units;
        }

        public virtual bool CreateRealtimeValue()
        {
            // RealtimeValue.Create may return null for the name, and the result is reported to the
            // caller.
            rtv = RealtimeValue.Create(Name);
            return (rtv != null);
        }

        public virtual void CreateStaticItem(BarManager barManager1)
        {
            BarStaticItem item = new BarStaticItem();
            item.Id = barManager1.GetNewItemId();
            // The later NoBorder assignment is the border that takes effect; AllowHtmlText lets
            // the tags from GetValue render.
            item.Caption = Name + "<br>";
            item.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            item.TextAlignment = System.Drawing.StringAlignment.Center;
            item.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            item.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            item.Appearance.GetTextOptions().HAlignment = DevExpress.Utils.HorzAlignment.Center;
            item.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            bsi = item;
        }

        /// <summary>
        /// Static indicators do not animate; Ticker overrides this to advance its scroll.
        /// </summary>
        public virtual void Tick()
        {
        }

        public virtual void OnUpdateData()
        {
            if (rtv != null)
                rtv.OnUpdateData();
        }
        /// <summary>
        /// Label and unit changes pass on to the bound value only; an unbound indicator ignores
        /// them.
        /// </summary>
        public void UpdateLabel(string toLabelField)
        {
            if (rtv != null)
                rtv.UpdateLabel(toLabelField);
        }
        public void UpdateUnits(int toUnitSystem)
        {
            if (rtv != null)
                rtv.UpdateUnits(toUnitSystem);
        }
    }
}
