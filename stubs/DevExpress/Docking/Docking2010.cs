// Stand-in for DevExpress WinForms (XtraBars.Docking2010 button panels, ButtonPanel buttons, Ribbon, Alerter),
// written from the suite's callers. A button panel shows its buttons as a row of flat buttons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.ButtonPanel;

namespace DevExpress.XtraEditors.ButtonPanel
{
    public interface IBaseButton
    {
        string Caption { get; set; }
        bool Enabled { get; set; }
        bool Visible { get; set; }
        object Tag { get; set; }
    }
    public class BaseButtonProperties
    {
        public string Caption { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool Checked { get; set; }
        public string ToolTip { get; set; }
        public int GroupIndex { get; set; } = -1;
        public DevExpress.XtraBars.Docking2010.ButtonStyle Style { get; set; }
    }
    public class BaseButton : IBaseButton
    {
        internal Action changed;
        public BaseButtonProperties Properties { get; } = new BaseButtonProperties();
        public string Caption { get => Properties.Caption; set { Properties.Caption = value; changed?.Invoke(); } }
        public object Tag { get => Properties.Tag; set => Properties.Tag = value; }
        public bool Enabled { get => Properties.Enabled; set { Properties.Enabled = value; changed?.Invoke(); } }
        public bool Visible { get => Properties.Visible; set { Properties.Visible = value; changed?.Invoke(); } }
        public bool Checked { get => Properties.Checked; set { Properties.Checked = value; changed?.Invoke(); } }
        public string ToolTip { get => Properties.ToolTip; set => Properties.ToolTip = value; }
        public DevExpress.XtraBars.Docking2010.ButtonStyle Style { get => Properties.Style; set => Properties.Style = value; }
        public int VisibleIndex { get; set; }
        public bool UseCaption { get; set; } = true;
        public bool IsLeft { get; set; }
        public virtual bool IsSeparator => false;
        public SuperToolTip SuperTip { get; set; }
        public override string ToString() => Caption ?? "";
        public event EventHandler Click;
        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
    }
}

namespace DevExpress.XtraBars.Docking2010
{
    public enum ButtonStyle { PushButton, CheckButton }
    public class WindowsUIButtonImageOptions { public Image Image { get; set; } public int ImageIndex { get; set; } = -1; public object ImageUri { get; set; } public object SvgImage { get; set; } public object Images { get; set; } }
    public class WindowsUIButton : BaseButton
    {
        public WindowsUIButton() { }
        public WindowsUIButton(string caption, Image image, int imageIndex, ButtonStyle style, string toolTip, int visibleIndex, bool enabled, SuperToolTip superTip, bool visible, bool isSeparator, bool useCaption, object tag, int groupIndex)
        { Caption = caption; ImageOptions.Image = image; ImageOptions.ImageIndex = imageIndex; Style = style; ToolTip = toolTip; VisibleIndex = visibleIndex; Enabled = enabled; SuperTip = superTip; Visible = visible; UseCaption = useCaption; Tag = tag; Properties.GroupIndex = groupIndex; }
        public WindowsUIButton(string caption, bool? isChecked, WindowsUIButtonImageOptions imageOptions, ButtonStyle style, string toolTip, int visibleIndex, bool enabled, SuperToolTip superTip, bool visible, bool isLeft, bool useCaption, object tag, int groupIndex, bool useImage)
        { Caption = caption; Checked = isChecked ?? false; if (imageOptions != null) ImageOptions = imageOptions; Style = style; ToolTip = toolTip; VisibleIndex = visibleIndex; Enabled = enabled; SuperTip = superTip; Visible = visible; IsLeft = isLeft; UseCaption = useCaption; Tag = tag; Properties.GroupIndex = groupIndex; }
        public WindowsUIButton(string caption, ButtonStyle style) { Caption = caption; Style = style; }
        public WindowsUIButtonImageOptions ImageOptions { get; private set; } = new WindowsUIButtonImageOptions();
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
    }
    public class WindowsUISeparator : BaseButton
    {
        public WindowsUISeparator() { }
        public WindowsUISeparator(SuperToolTip superTip, bool visible, int visibleIndex) { SuperTip = superTip; Visible = visible; VisibleIndex = visibleIndex; }
        public override bool IsSeparator => true;
    }
    public class BaseButtonEventArgs : EventArgs { public BaseButtonEventArgs(IBaseButton button) { Button = (BaseButton)button; } public BaseButton Button { get; } }
    public delegate void BaseButtonEventHandler(object sender, BaseButtonEventArgs e);
    public class ButtonEventArgs : BaseButtonEventArgs { public ButtonEventArgs(IBaseButton button) : base(button) { } }
    public delegate void ButtonEventHandler(object sender, ButtonEventArgs e);
    public class ButtonCollection : CollectionBase, IEnumerable<IBaseButton>
    {
        readonly WindowsUIButtonPanel owner;
        internal ButtonCollection(WindowsUIButtonPanel owner) { this.owner = owner; }
        public IBaseButton this[int index] => (IBaseButton)List[index];
        public int Add(IBaseButton b) { int i = List.Add(b); owner.Rebuild(); return i; }
        public void AddRange(IBaseButton[] bs) { foreach (var b in bs) List.Add(b); owner.Rebuild(); }
        public void Remove(IBaseButton b) { if (List.Contains(b)) { List.Remove(b); owner.Rebuild(); } }
        public new IEnumerator<IBaseButton> GetEnumerator() { foreach (IBaseButton b in List) yield return b; }
    }
    /// <summary>A panel of flat buttons; a click raises ButtonClick with the button.</summary>
    public class WindowsUIButtonPanel : Panel
    {
        readonly FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true, BackColor = Color.Transparent };
        public WindowsUIButtonPanel() { Buttons = new ButtonCollection(this); Controls.Add(flow); }
        public ButtonCollection Buttons { get; }
        public bool UseButtonBackgroundImages { get; set; } = true;
        public object ButtonBackgroundImages { get; set; }
        /// <summary>
        /// ContentAlignment is only stored here, and buttons always flow from the left. The
        /// DevExpress button panel places its buttons by this alignment.
        /// </summary>
        public ContentAlignment ContentAlignment { get; set; } = ContentAlignment.MiddleCenter;
        public StateAppearances AppearanceButton { get; } = new StateAppearances();
        public object Images { get; set; }
        public event ButtonEventHandler ButtonClick, ButtonChecked, ButtonUnchecked;
        internal void Rebuild()
        {
            flow.SuspendLayout();
            foreach (Control c in flow.Controls.Cast<Control>().ToArray()) c.Dispose();
            flow.Controls.Clear();
            foreach (BaseButton b in Buttons.OfType<BaseButton>().OrderBy(x => x.VisibleIndex))
            {
                if (b.IsSeparator) { flow.Controls.Add(new Label { Width = 12, Visible = b.Visible }); continue; }
                var btn = new Button { FlatStyle = FlatStyle.Flat, AutoSize = true, Height = Math.Max(Height - 10, 24), ForeColor = ForeColor, BackColor = Color.Transparent, TextImageRelation = TextImageRelation.ImageAboveText, UseVisualStyleBackColor = false };
                btn.FlatAppearance.BorderSize = 0;
                var bb = b;
                Action apply = () => { btn.Text = bb.UseCaption ? bb.Caption : ""; btn.Enabled = bb.Enabled; btn.Visible = bb.Visible; btn.Image = (bb as WindowsUIButton)?.Image; btn.FlatAppearance.BorderSize = bb.Checked ? 1 : 0; };
                bb.changed = apply;
                apply();
                btn.Click += (s, e) =>
                {
                    // GroupIndex is ignored here, so each check button toggles on its own. In
                    // DevExpress, check buttons that share a group index act as one group, where
                    // checking one unchecks the others.
                    if (bb.Style == ButtonStyle.CheckButton) { bb.Checked = !bb.Checked; (bb.Checked ? ButtonChecked : ButtonUnchecked)?.Invoke(this, new ButtonEventArgs(bb)); }
                    bb.RaiseClick();
                    ButtonClick?.Invoke(this, new ButtonEventArgs(bb));
                };
                flow.Controls.Add(btn);
            }
            flow.ResumeLayout(true);
        }
    }
}
namespace DevExpress.XtraBars.Docking2010.Views { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraBars.Docking2010.Views.WindowsUI { internal static class NamespaceAnchor { } }

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>Ribbon parts the designers create; a ribbon shows its page groups' items as a tool strip.</summary>
    public class RibbonControl : Control
    {
        /// <summary>
        /// The ribbon here has zero height and draws nothing, so its pages and items are only kept
        /// in lists. DevExpress renders the ribbon with its pages, groups and items.
        /// </summary>
        public RibbonControl() { Dock = DockStyle.Top; Height = 0; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
        public RibbonPageCollection Pages { get; } = new RibbonPageCollection();
        public int MaxItemId { get; set; }
    }
    public class RibbonItemCollection : List<BarItem> { public void AddRange(BarItem[] items) { base.AddRange(items); } }
    public class RibbonPage : Component { public string Text { get; set; } public string Name { get; set; } public bool Visible { get; set; } = true; }
    public class RibbonPageCollection : List<RibbonPage> { public void AddRange(RibbonPage[] pages) { base.AddRange(pages); } }
    public class RibbonStatusBar : Control { public RibbonControl Ribbon { get; set; } }
    public class ApplicationMenu : PopupMenu
    {
        public ApplicationMenu() { }
        public ApplicationMenu(IContainer container) : base(container) { }
        public bool AllowRibbonQATMenu { get; set; } = true;
    }
}

namespace DevExpress.XtraBars.Alerter { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraBars.Controls { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraBars.Painters { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraBars.Localization { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraBars.FluentDesignSystem { public class FluentDesignFormControl : Control { } }
namespace DevExpress.XtraBars.ToolbarForm { public class ToolbarFormControl : Control { } }
namespace DevExpress.XtraBars { public class TabFormControl : Control { } }
