// Stand-in for DevExpress WinForms (XtraLayout: LayoutControl and its items), written from the suite's callers.
// The hosted controls keep the places the designer gave them; the layout control draws the captions of its items.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;
using Padding = DevExpress.XtraLayout.Utils.Padding;

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }
    public enum TextAlignModeItem { UseParentOptions, AlignInLayoutControl, AlignInGroups, AutoSize, CustomSize }
    public enum TextAlignMode { AlignInLayoutControl, AlignInGroups, AlignInGroupsRecursive, AutoSize, CustomSize }

    public class LayoutControl : Panel, ISupportInitialize, DevExpress.XtraEditors.IStyleController
    {
        LayoutControlGroup root;
        public LayoutControl() { Root = new LayoutControlGroup(); SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); }
        public LayoutControlGroup Root { get => root; set { root = value; if (value != null) value.Owner = this; Invalidate(); } }
        public bool AllowCustomization { get; set; } = true;
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public OptionsFocus OptionsFocus { get; } = new OptionsFocus();
        public OptionsView OptionsView { get; } = new OptionsView();
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel(null);
        public object MenuManager { get; set; }
        public LayoutAppearanceCollection Appearance { get; } = new LayoutAppearanceCollection();
        AppearanceObject DevExpress.XtraEditors.IStyleController.Appearance => Appearance.Control;
        public ReadOnlyItemCollection Items => new ReadOnlyItemCollection(root);
        public void BeginInit() { }
        public void EndInit() { Invalidate(); }
        public void BeginUpdate() { SuspendLayout(); }
        public void EndUpdate() { ResumeLayout(true); Invalidate(); }
        public LayoutControlItem AddItem(string text, Control control) => Root.AddItem(text, control);
        static LayoutControlItem Find(LayoutGroup g, Control c)
        {
            if (g == null) return null;
            foreach (BaseLayoutItem i in g.Items)
            {
                if (i is LayoutControlItem li && li.Control == c) return li;
                if (i is LayoutGroup sub) { var r = Find(sub, c); if (r != null) return r; }
            }
            return null;
        }
        /// <summary>
        /// Does nothing in this stub, unlike DevExpress, which writes the current layout to the
        /// given XML file.
        /// </summary>
        public void SaveLayoutToXml(string file) { }
        /// <summary>
        /// Does nothing in this stub, unlike DevExpress, which reads the layout back from the given
        /// XML file and applies it.
        /// </summary>
        public void RestoreLayoutFromXml(string file) { }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintGroup(e.Graphics, root);
        }
        void PaintGroup(Graphics g, LayoutGroup grp)
        {
            if (grp == null) return;
            foreach (BaseLayoutItem i in grp.Items)
            {
                if (i.Visibility == LayoutVisibility.Never) continue;
                if (i is LayoutControlItem li && li.TextVisible && !string.IsNullOrEmpty(li.Text) && li.Control != null && li.Control.Parent == this && li.Control.Visible)
                {
                    var c = li.Control.Bounds;
                    var font = li.AppearanceItemCaption.Options.UseFont ? li.AppearanceItemCaption.Font : Font;
                    var sz = TextRenderer.MeasureText(li.Text, font);
                    // Only Top puts the caption above the control; every other location, Bottom
                    // and Right included, draws it to the left. DevExpress places captions on each
                    // of these sides.
                    var r = li.TextLocation == Locations.Top ? new Rectangle(c.X, c.Y - sz.Height - 2, Math.Max(c.Width, sz.Width), sz.Height)
                        : new Rectangle(c.X - sz.Width - Math.Max(li.TextToControlDistance, 3), c.Y, sz.Width, c.Height);
                    TextRenderer.DrawText(g, li.Text, font, r, li.AppearanceItemCaption.Options.UseForeColor ? li.AppearanceItemCaption.ForeColor : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
                }
                else if (i is LayoutGroup sub) PaintGroup(g, sub);
            }
        }
    }
    public class OptionsCustomizationForm { public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; } public bool ShowLoadButton { get; set; } = true; public bool ShowSaveButton { get; set; } = true; public bool ShowUndoButton { get; set; } = true; public bool ShowRedoButton { get; set; } = true; public bool ShowPropertyGrid { get; set; } }
    public class OptionsFocus { public bool EnableAutoTabOrder { get; set; } = true; public bool AllowFocusControlOnLabelClick { get; set; } = true; public bool AllowFocusGroups { get; set; } = true; public bool AllowFocusTabbedGroups { get; set; } = true; public bool AllowFocusControlOnActivatedTabPage { get; set; } = true; }
    public class OptionsView { public bool UseDefaultDragAndDropRendering { get; set; } = true; public bool AlwaysScrollActiveControlIntoView { get; set; } = true; public bool HighlightFocusedItem { get; set; } public bool DrawItemBorders { get; set; } public bool UseParentAutoScaleFactor { get; set; } public bool ShareLookAndFeelWithChildren { get; set; } = true; public bool EnableIndentsInGroupsWithoutBorders { get; set; } }
    public class OptionsItemText { public TextAlignMode TextAlignMode { get; set; } public int TextToControlDistance { get; set; } = 5; }
    public class LayoutAppearanceCollection { public AppearanceObject Control { get; } = new AppearanceObject(); public AppearanceObject ControlFocused { get; } = new AppearanceObject(); public AppearanceObject ControlDisabled { get; } = new AppearanceObject(); public AppearanceObject DisabledLayoutItem { get; } = new AppearanceObject(); public AppearanceObject DisabledLayoutGroupCaption { get; } = new AppearanceObject(); }
    public class ReadOnlyItemCollection : IEnumerable
    {
        readonly ArrayList items = new ArrayList();
        internal ReadOnlyItemCollection(LayoutGroup root) { Add(root); }
        void Add(BaseLayoutItem i) { if (i == null) return; items.Add(i); if (i is LayoutGroup g) foreach (BaseLayoutItem c in g.Items) Add(c); }
        public int Count => items.Count;
        public BaseLayoutItem this[int index] => (BaseLayoutItem)items[index];
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class BaseLayoutItem : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        string text = "";
        public BaseLayoutItem() { }
        public string Name { get; set; } = "";
        public virtual string Text { get => text; set { text = value ?? ""; Owner?.Invalidate(); } }
        public string CustomizationFormText { get; set; }
        public bool TextVisible { get; set; } = true;
        public Size TextSize { get; set; }
        public Locations TextLocation { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        public TextAlignModeItem TextAlignMode { get; set; }
        public Point Location { get; set; }
        public virtual Size Size { get; set; }
        public int Width { get => Size.Width; set => Size = new Size(value, Size.Height); }
        public int Height { get => Size.Height; set => Size = new Size(Size.Width, value); }
        public int X => Location.X;
        public int Y => Location.Y;
        public Rectangle Bounds => new Rectangle(Location, Size);
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public virtual LayoutVisibility Visibility { get; set; }
        public bool AllowHotTrack { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public Padding Padding { get; set; } = new Padding(5);
        public Padding Spacing { get; set; } = new Padding(0);
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public OptionsToolTip OptionsToolTip { get; } = new OptionsToolTip();
        public LayoutGroup Parent { get; internal set; }
        public LayoutControl Owner { get => owner ?? Parent?.Owner; internal set => owner = value; }
        LayoutControl owner;
        public virtual bool IsGroup => false;
    }
    public class OptionsToolTip { public string ToolTip { get; set; } public string ToolTipTitle { get; set; } public bool EnableIconToolTip { get; set; } }
    public class LayoutItem : BaseLayoutItem { }
    public class LayoutControlItem : LayoutItem
    {
        Control control;
        public LayoutControlItem() { }
        public LayoutControlItem(LayoutControl layoutControl, Control control) { Owner = layoutControl; Control = control; layoutControl?.Root.Items.Add(this); }
        public Control Control { get => control; set { control = value; if (value != null && Owner != null && value.Parent == null) Owner.Controls.Add(value); } }
        public override LayoutVisibility Visibility
        {
            get => base.Visibility;
            // Only Never hides the hosted control here, so an item set to OnlyInCustomization
            // stays visible at runtime, whereas DevExpress shows such items only while the layout
            // is being customized.
            set { base.Visibility = value; if (control != null) control.Visible = value != LayoutVisibility.Never; Owner?.Invalidate(); }
        }
    }
    public class EmptySpaceItem : BaseLayoutItem { public EmptySpaceItem() { TextVisible = false; } public EmptySpaceItem(LayoutControlGroup parent) : this() { parent?.Items.Add(this); } }
    public class SplitterItem : BaseLayoutItem { public bool IsVertical { get; set; } }
    public class SimpleLabelItem : BaseLayoutItem { }
    public class LayoutGroup : BaseLayoutItem
    {
        public LayoutGroup() { Items = new LayoutGroupItemCollection(this); }
        public LayoutGroupItemCollection Items { get; }
        public override bool IsGroup => true;
        public bool GroupBordersVisible { get; set; } = true;
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public AppearanceObject AppearanceGroup { get; } = new AppearanceObject();
        /// <summary>
        /// Stored only: false hides nothing, since painting ignores it, unlike DevExpress, where a
        /// collapsed group hides its content.
        /// </summary>
        public bool Expanded { get; set; } = true;
        public LayoutControlItem AddItem(string text, Control control)
        {
            var i = new LayoutControlItem { Text = text };
            Items.Add(i);
            i.Control = control;
            return i;
        }
        public LayoutControlItem AddItem() { var i = new LayoutControlItem(); Items.Add(i); return i; }
        public BaseLayoutItem AddItem(BaseLayoutItem item) { Items.Add(item); return item; }
        public LayoutControlGroup AddGroup(string text = "") { var g = new LayoutControlGroup { Text = text }; Items.Add(g); return g; }
        public void BeginUpdate() { }
        public void EndUpdate() { Owner?.Invalidate(); }
        public void Clear() { Items.Clear(); }
    }
    public class LayoutControlGroup : LayoutGroup { }
    public class LayoutGroupItemCollection : CollectionBase
    {
        readonly LayoutGroup owner;
        internal LayoutGroupItemCollection(LayoutGroup owner) { this.owner = owner; }
        public BaseLayoutItem this[int index] => (BaseLayoutItem)List[index];
        public int Add(BaseLayoutItem item) { item.Parent = owner; return List.Add(item); }
        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(BaseLayoutItem item) { if (List.Contains(item)) List.Remove(item); }
        public bool Contains(BaseLayoutItem item) => List.Contains(item);
        public int IndexOf(BaseLayoutItem item) => List.IndexOf(item);
    }
}

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
    public struct Padding
    {
        public Padding(int all) { Left = Right = Top = Bottom = all; }
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int All { get => Left == Right && Left == Top && Left == Bottom ? Left : -1; set { Left = Right = Top = Bottom = value; } }
        public static readonly Padding Empty = new Padding(0);
    }
}
namespace DevExpress.XtraLayout.Customization { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraDataLayout.Customization { internal static class NamespaceAnchor { } }
