// Stand-in for DevExpress WinForms (GroupControl header buttons: DevExpress.XtraEditors.ButtonsPanelControl), written from the suite's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors.ButtonPanel;

namespace DevExpress.XtraEditors.ButtonsPanelControl
{
    public class ButtonImageOptions { public Image Image { get; set; } public int ImageIndex { get; set; } = -1; public object SvgImage { get; set; } public object Images { get; set; } public Size SvgImageSize { get; set; } }

    /// <summary>A button in a group box header.</summary>
    public class GroupBoxButton : BaseButton
    {
        public GroupBoxButton() { }
        public GroupBoxButton(string caption) { Caption = caption; }
        public GroupBoxButton(string caption, bool isChecked, ButtonImageOptions imageOptions, ButtonStyle style, string toolTip, int visibleIndex, bool enabled,
            SuperToolTip superTip, bool visible, bool isLeft, bool useCaption, object tag, int groupIndex)
        {
            Caption = caption; Checked = isChecked; if (imageOptions != null) ImageOptions = imageOptions; Style = style; ToolTip = toolTip; VisibleIndex = visibleIndex;
            Enabled = enabled; SuperTip = superTip; Visible = visible; IsLeft = isLeft; UseCaption = useCaption; Tag = tag; Properties.GroupIndex = groupIndex;
        }
        public ButtonImageOptions ImageOptions { get; private set; } = new ButtonImageOptions();
    }
}

namespace DevExpress.XtraEditors
{
    public class GroupBoxButtonCollection : Collection<IBaseButton>
    {
        readonly Control owner;
        internal GroupBoxButtonCollection(Control owner) { this.owner = owner; }
        public void AddRange(IBaseButton[] buttons) { foreach (var b in buttons) Add(b); }
        protected override void InsertItem(int index, IBaseButton item) { base.InsertItem(index, item); if (item is BaseButton b) b.changed = owner.Invalidate; owner.Invalidate(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); owner.Invalidate(); }
    }

    partial class GroupControl
    {
        readonly List<KeyValuePair<Rectangle, IBaseButton>> headerHits = new List<KeyValuePair<Rectangle, IBaseButton>>();
        GroupBoxButtonCollection headerButtons;
        public GroupBoxButtonCollection CustomHeaderButtons { get { return headerButtons ?? (headerButtons = new GroupBoxButtonCollection(this)); } }
        public GroupElementLocation CustomHeaderButtonsLocation { get; set; }
        public event BaseButtonEventHandler CustomButtonClick;
        public event BaseButtonEventHandler CustomButtonChecked;
        public event BaseButtonEventHandler CustomButtonUnchecked;

        partial void PaintHeaderButtonsCore(Graphics g, Rectangle caption)
        {
            headerHits.Clear();
            if (headerButtons == null || headerButtons.Count == 0) return;
            int x = CustomHeaderButtonsLocation == GroupElementLocation.AfterText ? 8 + TextRenderer.MeasureText(Text ?? "", Font).Width : caption.Right - 4;
            foreach (var ib in headerButtons)
            {
                var b = ib as BaseButton;
                if (b == null || !b.Visible) continue;
                // Header buttons show only their caption or a placeholder square. Their
                // ImageOptions and tool tips are never used, while DevExpress draws the button
                // image and shows the tool tip on hover.
                string t = b.UseCaption && !string.IsNullOrEmpty(b.Caption) ? b.Caption : "\u25A1";
                int w = TextRenderer.MeasureText(t, Font).Width + 8;
                var r = CustomHeaderButtonsLocation == GroupElementLocation.AfterText ? new Rectangle(x, caption.Top + 2, w, caption.Height - 4) : new Rectangle(x - w, caption.Top + 2, w, caption.Height - 4);
                x = CustomHeaderButtonsLocation == GroupElementLocation.AfterText ? x + w + 2 : x - w - 2;
                if (b.Checked) g.FillRectangle(SystemBrushes.ControlDark, r);
                ControlPaint.DrawBorder(g, r, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                TextRenderer.DrawText(g, t, Font, r, b.Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                headerHits.Add(new KeyValuePair<Rectangle, IBaseButton>(r, ib));
            }
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            foreach (var kv in headerHits)
            {
                if (!kv.Key.Contains(e.Location) || !(kv.Value is BaseButton b) || !b.Enabled) continue;
                if (b.Style == ButtonStyle.CheckButton)
                {
                    b.Checked = !b.Checked;
                    (b.Checked ? CustomButtonChecked : CustomButtonUnchecked)?.Invoke(this, new BaseButtonEventArgs(b));
                }
                CustomButtonClick?.Invoke(this, new BaseButtonEventArgs(b));
                Invalidate();
                break;
            }
        }
    }
}
