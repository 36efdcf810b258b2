/*
 * A Windows Forms panel that shows up to ten gauge bars in a TableLayoutPanel and holds panel-wide
 * appearance and data settings, which each setter copies onto every bar. Every bar enters through
 * AddBar, which applies those settings, places the control, inserts it into _Bars and marks the
 * panel dirty; removal goes through RemoveBar, and moves resync _Bars from the table with
 * UpdateCollection. A DevExpress popup menu, enabled per selection by UpdateActionMenu, drives
 * add, duplicate, remove, move, cut, copy, paste and limit editing, and each change records an
 * undo item. In design mode, keyboard shortcuts reach the same clipboard routines. ReadWrite saves
 * and loads the settings and bars as XML child elements, and the clipboard carries bars under a
 * custom data format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;

using Console.Shared;
using Console.Panels;

using DevExpress.XtraGauges.WinForms;

using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Model;

namespace Console
{
    [ConsolePanel]
    [DisplayNameLocalized(typeof(PanelsResources), "BAR")]
    public class BarPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport
    {
        /// <summary>
        /// Background shapes offered for the panel. AddBar and BackgroundStyle cast a member to the
        /// gauge library's BackgroundLayerShapeType, so each member's number is the library value
        /// it selects. For example, Linear_Style17 becomes library value 17.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum ValidBackgroundLayerShapeType
        {
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_WHITE")]
            Linear_Style1 = 1,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_COSMIC")]
            Linear_Style17 = 17,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_BROWN")]
            Linear_Style7 = 7,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_BLACK")]
            Linear_Style6 = 6,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_GRAY")]
            Linear_Style9 = 9,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_TEAL")]
            Linear_Style13 = 13,

            [DescriptionLocalized(typeof(PanelsResources), "BAR_BACKGROUND_ORANGE")]
            Linear_Style24 = 24,
            [DescriptionLocalized(typeof(PanelsResources), "BAR_BACKGROUND_MIDNIGHT_BLUE")]
            Linear_Style25 = 25,
            [DescriptionLocalized(typeof(PanelsResources), "BAR_BACKGROUND_RED")]
            Linear_Style26 = 26,
        }

        #region Private Data
        /// <summary>
        /// Upper limit on bars, checked only in AddBar. Every path that adds a bar, including load,
        /// paste, duplicate and undo, goes through that check.
        /// </summary>
        private const int _MaxBars = 10;
        /// <summary>
        /// Clipboard data format name used by copy, paste and the Paste menu's enabled state.
        /// </summary>
        const string CF_BARPANEL = "CF_BARPANEL";

        #region Overrides
        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// Tracks which bars are selected. Remove, cut, copy and the menu state all read their
        /// selection from here.
        /// </summary>
        SelectionMgr _SelectionMgr = new SelectionMgr();
        /// <summary>
        /// Panel-level dirty flag. IsDirty also reports true when any bar is dirty.
        /// </summary>
        private bool _Dirty = false;
        /// <summary>
        /// -1 is stored but not passed on to the bars; see CircuitIndex.
        /// </summary>
        private int _CircuitIndex = -1;
        private string _ID = "";
        /// <summary>
        /// The single selected bar when exactly one is selected, otherwise null. UpdateActionMenu
        /// sets it each time the popup opens, and the duplicate, properties, move, paste and
        /// edit-limits actions act on it.
        /// </summary>
        private Bar _BarPopupTarget;
        #endregion

        #region Panel Settings
        private bool _ReadOnly = false;
        private STACKING_TYPE _Stacking = STACKING_TYPE.VERTICAL;
        private ScaleOrientation _Orientation;
        ValidBackgroundLayerShapeType _BackgroundStyle = ValidBackgroundLayerShapeType.Linear_Style17;

        LevelShapeSetType _LevelStyle = LevelShapeSetType.Type05;

        MarkerPointerShapeType _MarkerStyle = MarkerPointerShapeType.Type02;

        Color _ScaleColor = Color.White;

        Color _LabelColor = Color.White;

        Font _LabelFont = Defaults.DefaultFont;

        Font _ScaleFont = Defaults.DefaultFont;

        RealtimeValue.PRECISION_TYPE _Precision = RealtimeValue.PRECISION_TYPE.Default;

        RealtimeValue.UNIT_SYSTEM_TYPE _Units = RealtimeValue.UNIT_SYSTEM_TYPE.Default;

        RealtimeValue.LABEL_FIELD_TYPE _LabelField = RealtimeValue.LABEL_FIELD_TYPE.Default;

        bool _ShowWaterMarks = true;

        bool _ShowLabel = true;

        bool _ShowValue = true;

        float _MarkerSize = 1f;

        /// <summary>
        /// Logical bar order. It must match the order of bars in tableLayoutPanel1, which is why
        /// moves call UpdateCollection and AddBar inserts at the same place TableAddHelper places
        /// the control.
        /// </summary>
        SmartCollection<Bar> _Bars = new SmartCollection<Bar>();

        int _LimitsWidth = 0;
        Font _LimitsFont = Defaults.DefaultFont;
        #endregion
        #endregion Private Data

        #region Designer Fields
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private PopupMenu popupMenu1;
        private BarButtonItem menuActionAddBar;
        private BarButtonItem menuActionRemoveBar;
        private BarButtonItem menuActionPropBar;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem menuActionDuplicateBar;
        private BarButtonItem menuMovePrev;
        private BarButtonItem menuMoveNext;
        private BarButtonItem menuCopy;
        private BarButtonItem menuPaste;
        private BarButtonItem menuCut;
        private BarButtonItem menuEditLimits;
        #endregion Designer Fields

        #region Construction + Destruction
        /// <summary>
        /// Starts with one default bar, so a new panel is never empty. ReadWrite removes this first
        /// control when the loaded XML has bars of its own.
        /// </summary>
        public BarPanel()
        {
            InitializeComponent();

            AddBar(new Bar(this));

            HandleDestroyed += new EventHandler(BarPanel_HandleDestroyed);
            HandleCreated += new EventHandler(BarPanel_HandleCreated);
        }

        /// <summary>
        /// The panel is registered with AutomatedProperties only while its window handle exists,
        /// and HandleDestroyed removes it again.
        /// </summary>
        void BarPanel_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }

        void BarPanel_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion Construction + Destruction

        #region Public Interface
        #region Interfaces
        #region IConsolePanel
        /// <summary>
        /// Passes the handle refresh to each bar. Every control in the table is cast to Bar.
        /// </summary>
        public void UpdateHandles()
        {
            foreach (Control c in tableLayoutPanel1.Controls)
                (c as Bar).UpdateHandles();
        }

        /// <summary>
        /// Skips the work until the handle exists. Layout is suspended so that updating every bar
        /// triggers one layout pass at ResumeLayout rather than one per bar.
        /// </summary>
        public void OnUpdateUI()
        {
            if (!IsHandleCreated)
                return;
            SuspendLayout();
            foreach (Control c in tableLayoutPanel1.Controls)
                (c as Bar).OnUpdateData();
            ResumeLayout();
        }

        public void OnUpdateData()
        {
        }

        /// <summary>
        /// Handles only these two messages. Each one re-applies the panel's current LabelField or
        /// Units to every bar, so each bar re-evaluates the setting it already has.
        /// </summary>
        public void OnMessage(string Message)
        {
            if (Message == "DisplayLabelTypeChanged")
            {
                foreach (Control c in tableLayoutPanel1.Controls)
                    (c as Bar).LabelField = LabelField;
            }
            else if (Message == "DisplayUnitsTypeChanged")
            {
                foreach (Control c in tableLayoutPanel1.Controls)
                    (c as Bar).UnitSystem = Units;
            }
        }
        #endregion

        #region IXmlNodeSerialize
        /// <summary>
        /// Reads true when the panel flag or any bar's flag is set. Setting it writes the same
        /// value to the panel and to every bar, so clearing it after a save clears them all.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if (_Dirty)
                    return true;
                foreach (Bar b in Bars)
                    if (b.IsDirty)
                        return true;
                return false;
            }
            set
            {
                _Dirty = value;
                foreach (Bar b in Bars)
                    b.IsDirty = _Dirty;
            }
        }

        /// <summary>
        /// A value of -1 is stored without touching the bars, so they keep whatever index they had
        /// before. Any other value is pushed to every bar.
        /// </summary>
        public int CircuitIndex
        {
            set
            {
                _CircuitIndex = value;
                if (_CircuitIndex != -1)
                {
                    foreach (Control c in tableLayoutPanel1.Controls)
                        (c as Bar).CircuitIndex = _CircuitIndex;
                }
            }
        }

        public PopupMenu Actions { get { return null; } }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        /// <summary>
        /// With Read false, it appends child elements describing the panel and then a Bars element
        /// holding one Bar child per table control, in table order. With Read true, it reads the
        /// same elements back. The five ReadWritePropertyElement calls run in both directions, with
        /// the last argument as the fallback value.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            // Note: If changes are made to the child items here they should also be applied in the 
            // child routines since they are also used via copy/paste
            XmlNode n;
            FontConverter fc = new FontConverter();
            ColorConverter cc = new ColorConverter();
            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(Read, node, this, "MarkerSize", 1.0f);
            Xml.ReadWritePropertyElement(Read, node, this, "VisibleEx", true);
            Xml.ReadWritePropertyElement(Read, node, this, "LimitsWidth", _LimitsWidth);
            Xml.ReadWritePropertyElement(Read, node, this, "LimitsFont", _LimitsFont);

            // Each element is applied only when present, so an older node missing an element
            // leaves the current value in place. Enum.Parse and bool.Parse throw on text they do
            // not recognise.
            if (Read)
            {
                n = node.SelectSingleNode("Orientation");
                if (n != null)
                    Orientation = (ScaleOrientation)Enum.Parse(typeof(ScaleOrientation), n.InnerText);
                n = node.SelectSingleNode("Stacking");
                if (n != null)
                    Stacking = (STACKING_TYPE)Enum.Parse(typeof(STACKING_TYPE), n.InnerText);
                n = node.SelectSingleNode("BackgroundStyle");
                if (n != null)
                    BackgroundStyle = (ValidBackgroundLayerShapeType)Enum.Parse(typeof(ValidBackgroundLayerShapeType), n.InnerText);
                n = node.SelectSingleNode("LevelStyle");
                if (n != null)
                    LevelStyle = (LevelShapeSetType)Enum.Parse(typeof(LevelShapeSetType), n.InnerText);
                n = node.SelectSingleNode("MarkerStyle");
                if (n != null)
                    MarkerStyle = (MarkerPointerShapeType)Enum.Parse(typeof(MarkerPointerShapeType), n.InnerText);
                n = node.SelectSingleNode("ScaleColor");
                if (n != null)
                    ScaleColor = (Color)cc.ConvertFromString(n.InnerText);
                n = node.SelectSingleNode("LabelColor");
                if (n != null)
                    LabelColor = (Color)cc.ConvertFromString(n.InnerText);
                n = node.SelectSingleNode("LabelFont");
                if (n != null)
                    LabelFont = fc.ConvertFromInvariantString(n.InnerText) as Font;
                n = node.SelectSingleNode("ScaleFont");
                if (n != null)
                    ScaleFont = fc.ConvertFromInvariantString(n.InnerText) as Font;
                n = node.SelectSingleNode("Precision");
                if (n != null)
                    Precision = (RealtimeValue.PRECISION_TYPE)Enum.Parse(typeof(RealtimeValue.PRECISION_TYPE), n.InnerText);
                n = node.SelectSingleNode("Units");
                if (n != null)
                    Units = (RealtimeValue.UNIT_SYSTEM_TYPE)Enum.Parse(typeof(RealtimeValue.UNIT_SYSTEM_TYPE), n.InnerText);
                n = node.SelectSingleNode("LabelField");
                if (n != null)
                    LabelField = (RealtimeValue.LABEL_FIELD_TYPE)Enum.Parse(typeof(RealtimeValue.LABEL_FIELD_TYPE), n.InnerText);
                n = node.SelectSingleNode("ShowWaterMarks");
                if (n != null)
                    ShowWaterMarks = bool.Parse(n.InnerText);
                n = node.SelectSingleNode("ShowLabel");
                if (n != null)
                    ShowLabel = bool.Parse(n.InnerText);
                n = node.SelectSingleNode("ShowValue");
                if (n != null)
                    ShowValue = bool.Parse(n.InnerText);

                // Panel settings are read before the bars because AddBar copies them onto each new
                // bar.
                _Bars.Clear();
                XmlNodeList l = node.SelectNodes("Bars/Bar");
                // When at least one Bar element exists, the default bar from the constructor, at
                // control index 0, is removed before the loaded bars are added.
                if (0 < l.Count)
                {
                    tableLayoutPanel1.Controls.RemoveAt(0);
                    foreach (XmlNode nChild in l)
                    {
                        // The bar reads its own node first, and AddBar then overwrites the
                        // panel-wide properties with the panel's values. Only bar-specific data
                        // from the node survives. Bars past the ten-bar limit are dropped because
                        // AddBar returns false.
                        Bar wtt = new Bar(this);
                        wtt.ReadWrite(Read, nChild);
                        AddBar(wtt);
                    }
                }
            }
            else
            {
                n = node.OwnerDocument.CreateElement("Orientation");
                n.InnerText = Orientation.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("Stacking");
                n.InnerText = Stacking.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("BackgroundStyle");
                n.InnerText = BackgroundStyle.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("LevelStyle");
                n.InnerText = LevelStyle.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("MarkerStyle");
                n.InnerText = MarkerStyle.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("ScaleColor");
                n.InnerText = cc.ConvertToString(ScaleColor);
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("LabelColor");
                n.InnerText = cc.ConvertToString(LabelColor);
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("LabelFont");
                n.InnerText = fc.ConvertToInvariantString(LabelFont);
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("ScaleFont");
                n.InnerText = fc.ConvertToInvariantString(ScaleFont);
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("Precision");
                n.InnerText = Precision.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("Units");
                n.InnerText = Units.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("LabelField");
                n.InnerText = LabelField.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("ShowWaterMarks");
                n.InnerText = ShowWaterMarks.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("ShowLabel");
                n.InnerText = ShowLabel.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("ShowValue");
                n.InnerText = ShowValue.ToString();
                node.AppendChild(n);

                // Bars are written in tableLayoutPanel1 order, which is the order the read branch
                // adds them back.
                XmlNode nBars = node.OwnerDocument.CreateElement("Bars");
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    XmlNode nBar = node.OwnerDocument.CreateElement("Bar");
                    (c as Bar).ReadWrite(Read, nBar);
                    nBars.AppendChild(nBar);
                }
                node.AppendChild(nBars);
            }
        }
        #endregion IXmlNodeSerialize
        #endregion Interfaces

        #region Actions
        /// <summary>
        /// The new bar is appended, selected in the host, and recorded for undo with its index in
        /// Bars. That index lets the undo item re-insert the bar in the same place.
        /// </summary>
        private void menuActionAddBar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Bar bar = new Bar(this);
            AddBar(bar);
            SelectSubObject(bar);
            UndoManager?.Add(new UndoBarAddRemove(this, bar, Bars.IndexOf(bar), false));
        }

        /// <summary>
        /// The clone is appended at the end, not next to the original. The menu enables this only
        /// when exactly one bar is selected and the limit has room.
        /// </summary>
        void menuActionDuplicateBar_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_BarPopupTarget == null)
                return;
            Bar bar = _BarPopupTarget.Clone<Bar>();
            AddBar(bar);
            UndoManager?.Add(new UndoBarAddRemove(this, bar, Bars.IndexOf(bar), false));
        }

        private void menuActionRemoveBar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RemoveMultipleItems();
        }

        /// <summary>
        /// More than one selected bar is grouped into one undo batch, so a single undo restores
        /// them all. Each index is read before RemoveBar so the undo item can re-insert the bar in
        /// its old slot. Controls not found in Bars are skipped.
        /// </summary>
        private void RemoveMultipleItems()
        {
            List<Control> sel = _SelectionMgr.GetSelection(this);
            if (1 < sel.Count)
                UndoManager?.BatchBegin(false);

            foreach (Control c in sel)
            {
                Bar bar = c as Bar;
                int index = Bars.IndexOf(bar);
                if (-1 != index)
                {
                    RemoveBar(bar);
                    UndoManager?.Add(new UndoBarAddRemove(this, bar, index, true));
                }
            }

            if (1 < sel.Count)
                UndoManager?.BatchEnd();
        }

        /// <summary>
        /// The list, selection and dirty state change only when Common.RemoveControl reports that
        /// it removed the control. Otherwise the panel is left as it was.
        /// </summary>
        private void RemoveBar(Bar b)
        {
            if (null == b)
                return;
            if (Common.RemoveControl(ref tableLayoutPanel1, b, _Stacking))
            {
                _SelectionMgr.Select(b, false);
                b.Selected = false;
                _Bars.Remove(b);
                OnBarCountChanged();
            }
        }

        /// <summary>
        /// Opens a modal property editor on the one selected bar. Nothing opens when zero or
        /// several bars are selected.
        /// </summary>
        private void menuActionPropBar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_BarPopupTarget != null)
            {
                PropertiesForm pf = new PropertiesForm();
                pf.SelectedObject = _BarPopupTarget;
                pf.ShowDialog();
            }
        }

        /// <summary>
        /// Recomputes the popup target and each menu item's enabled state from the current
        /// selection. It runs every time the popup is about to open.
        /// </summary>
        private void UpdateActionMenu()
        {
            List<Control> sel = _SelectionMgr.GetSelection(this);
            _BarPopupTarget = sel.Count == 1 ? sel[0] as Bar : null;

            menuActionAddBar.Enabled = tableLayoutPanel1.Controls.Count < _MaxBars;
            // The selection must be smaller than the bar count, so the last bar can never be
            // removed. For example, with 3 bars and 3 selected this is disabled. Cut inherits this
            // rule below.
            menuActionRemoveBar.Enabled = 0 < sel.Count && sel.Count < tableLayoutPanel1.Controls.Count;
            menuActionPropBar.Enabled = 0 < sel.Count;
            menuMovePrev.Enabled = PanelItemHelper.CanMoveItem(tableLayoutPanel1.Controls, _BarPopupTarget, -1, Stacking == STACKING_TYPE.HORIZONTAL);
            menuMoveNext.Enabled = PanelItemHelper.CanMoveItem(tableLayoutPanel1.Controls, _BarPopupTarget, 1, Stacking == STACKING_TYPE.HORIZONTAL);
            menuActionDuplicateBar.Enabled = menuActionAddBar.Enabled && _BarPopupTarget != null;
            menuCopy.Enabled = 0 < sel.Count;
            menuCut.Enabled = menuCopy.Enabled && menuActionRemoveBar.Enabled;
            menuPaste.Enabled = Clipboard.ContainsData(CF_BARPANEL);

            // Edit limits needs a single target, AllowEditLimits, a read call that returns 0, and
            // a "Has Limits" value of exactly 1. If the read fails, fRes is not tested.
            float fRes = 0;
            if (null == _BarPopupTarget)
                menuEditLimits.Enabled = false;
            else
                menuEditLimits.Enabled = AllowEditLimits && RDB.RDBGetHandleRead(_BarPopupTarget.CurrentValue, "Has Limits", ref fRes) == 0 && fRes == 1;

            if (AppInfo.DesignMode)
                menuEditLimits.Visibility = BarItemVisibility.Never;
        }

        /// <summary>
        /// Decides whether the popup appears. In design mode it is cancelled for a read-only or
        /// selected panel, or when nothing is selected. At runtime the selection manager and focus
        /// fix run first, and the menu is cancelled unless the panel is writable and the user holds
        /// the "AP: Manage Panels" permission.
        /// </summary>
        void barManager1_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e)
        {
            if (AppInfo.DesignMode)
            {
                UpdateActionMenu();
                e.Cancel = ReadOnly || Selected || !HasSelection;
            }
            else
            {
                if (!AppInfo.DesignMode)
                {
                    _SelectionMgr.HandleQueryShowPopupMenu(this, sender, e);

                }
                PopupHelper.FixFocusBehavior(this, sender, e);
                if (_ReadOnly || !this.HasPermission("AP: Manage Panels"))
                {
                    e.Cancel = true;
                    return;
                }
                UpdateActionMenu();
            }
        }
        #endregion Actions

        #region Bars
        /// <summary>
        /// Returns false without changing anything when one more bar would pass _MaxBars. For
        /// example, 9 bars gives cnt 10 and the bar is added, while 10 bars gives cnt 11 and it is
        /// refused.
        /// </summary>
        private bool AddBar(Bar bar, XmlNode node = null, Bar addAfter = null)
        {
            int cnt = tableLayoutPanel1.Controls.Count + 1;
            if (_MaxBars < cnt)
                return false;

            // The long axis gets one more slot than the bar count. For example, vertical stacking
            // with 2 existing bars gives cnt 3, so 4 rows and 1 column. OnBarCountChanged then
            // resizes the table.
            int rowCnt = _Stacking == STACKING_TYPE.HORIZONTAL ? 1 : cnt + 1;
            tableLayoutPanel1.RowCount = rowCnt;
            int colCnt = _Stacking == STACKING_TYPE.HORIZONTAL ? cnt + 1 : 1;
            tableLayoutPanel1.ColumnCount = colCnt;
            // Panel-wide settings are copied onto the bar before the optional node is read. A
            // pasted bar therefore keeps the values from its own XML, unlike bars loaded by
            // ReadWrite.
            bar.Dock = DockStyle.Fill;
            bar.Orientation = Orientation;
            bar.BackgroundShapeType = (DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType)BackgroundStyle;
            bar.LevelShapeType = LevelStyle;
            bar.MarkerShapeType = MarkerStyle;
            bar.MarkerSize = MarkerSize;
            bar.ScaleColor = ScaleColor;
            bar.LabelColor = LabelColor;
            bar.LabelFont = LabelFont;
            bar.ScaleFont = ScaleFont;
            bar.Precision = Precision;
            bar.UnitSystem = Units;
            bar.LabelField = LabelField;
            bar.ShowWaterMarks = ShowWaterMarks;
            bar.ShowLabel = ShowLabel;
            bar.ShowValue = ShowValue;
            bar.LimitsWidth = LimitsWidth;
            bar.LimitsFont = LimitsFont;
            if (node != null)
                bar.ReadWrite(true, node);
            new Console.Panels.TableAddHelper(_Stacking).Add(tableLayoutPanel1, bar, addAfter);
            bar.AutomationParent = this;
            // With no addAfter the bar goes to the end of _Bars; otherwise it goes directly after
            // addAfter. This matches the cell TableAddHelper chose, so list order and table order
            // stay aligned.
            _Bars.Insert(addAfter == null ? _Bars.Count : _Bars.IndexOf(addAfter) + 1, bar);
            // Deselect all
            foreach (Bar ovn in _Bars)
                ovn.Selected = false;
            OnBarCountChanged();
            return true;
        }

        /// <summary>
        /// Called after every successful add or remove. It resizes the table for the new count and
        /// marks the panel dirty.
        /// </summary>
        void OnBarCountChanged()
        {
            Common.ResizeTableLayout(ref tableLayoutPanel1, _Stacking);
            _Dirty = true;
        }
        #endregion
        #endregion Public Interface

        #region Public Properties

        #region Appearance
        [ConsoleBrowsable(true)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            // The panel is taken out of AutomatedProperties before the ID changes and added back
            // after, so the registration is made again with the new value. IsDirty marks the panel
            // and every bar dirty.
            set
            {
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "PANEL_ORIENTATION")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_ORIENTATION_DESC")]
        [ConsoleBrowsable(true)]
        public DevExpress.XtraGauges.Core.Model.ScaleOrientation Orientation
        {
            get { return _Orientation; }
            // Work happens only on a real change. The table is transposed and resized for the new
            // orientation after every bar has been given the new value.
            set
            {
                if (Orientation != value)
                {
                    _Orientation = value;
                    foreach (Control c in tableLayoutPanel1.Controls)
                    {
                        Bar b = c as Bar;
                        b.Orientation = value;
                    }
                    Common.TransposeControls(ref tableLayoutPanel1, _Stacking);
                    Common.ResizeTableLayout(ref tableLayoutPanel1, _Stacking);
                    _Dirty = true;
                }
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "PANEL_STACKING")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_STACKING_DESC")]
        [ConsoleBrowsable(true)]
        public Console.Panels.STACKING_TYPE Stacking
        {
            get { return _Stacking; }
            // The field is set first because TransposeControls and ResizeTableLayout are passed
            // _Stacking. This runs even when the value is unchanged.
            set
            {
                _Stacking = value;
                Common.TransposeControls(ref tableLayoutPanel1, _Stacking);
                Common.ResizeTableLayout(ref tableLayoutPanel1, _Stacking);
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BAR_PANEL_BACKGROUND_STYLE")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_BACKGROUND_STYLE_DESC")]
        [ConsoleBrowsable(true)]
        public ValidBackgroundLayerShapeType BackgroundStyle
        {
            get { return _BackgroundStyle; }
            // Each bar gets the library shape with the same number as the chosen member; see the
            // enum above.
            set
            {
                _BackgroundStyle = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.BackgroundShapeType = (DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType)_BackgroundStyle;
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BAR_PANEL_LEVEL_STYLE")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_LEVEL_STYLE_DESC")]
        [ConsoleBrowsable(true)]
        public LevelShapeSetType LevelStyle
        {
            get { return _LevelStyle; }
            set
            {
                _LevelStyle = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.LevelShapeType = _LevelStyle;
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BAR_PANEL_MARKER_STYLE")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_MARKER_STYLE_DESC")]
        [ConsoleBrowsable(true)]
        public MarkerPointerShapeType MarkerStyle
        {
            get { return _MarkerStyle; }
            set
            {
                _MarkerStyle = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.MarkerShapeType = _MarkerStyle;
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_SCALE_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_SCALE_COLOR_DESC")]
        [ConsoleBrowsable(true)]
        public Color ScaleColor
        {
            get { return _ScaleColor; }
            set
            {
                _ScaleColor = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.ScaleColor = value;
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_LABEL")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_LABEL_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_LABEL_COLOR_DESC")]
        [ConsoleBrowsable(true)]
        public Color LabelColor
        {
            get { return _LabelColor; }
            set
            {
                _LabelColor = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.LabelColor = value;
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_LABEL")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_LABEL_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_LABEL_FONT_DESC")]
        [ConsoleBrowsable(true)]
        public Font LabelFont
        {
            get { return _LabelFont; }
            set
            {
                _LabelFont = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.LabelFont = value;
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_SCALE_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_SCALE_FONT_DESC")]
        [ConsoleBrowsable(true)]
        public Font ScaleFont
        {
            get { return _ScaleFont; }
            set
            {
                _ScaleFont = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.ScaleFont = value;
                }
                _Dirty = true;
            }
        }

        [AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_PRECISION")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_PRECISION_DESC")]
        [ConsoleBrowsable(true)]
        public RealtimeValue.PRECISION_TYPE Precision
        {
            get { return _Precision; }
            // In design mode the bars are refreshed right away so the new precision shows without
            // live data. OnUpdateData is empty, so the visible update comes from OnUpdateUI.
            set
            {
                _Precision = value;

                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.Precision = value;
                }

                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
                _Dirty = true;
            }
        }

        [AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_UNITS")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_UNITS_DESC")]
        [ConsoleBrowsable(true)]
        public RealtimeValue.UNIT_SYSTEM_TYPE Units
        {
            get { return _Units; }
            // Like Precision, it refreshes immediately in design mode. The same per-bar UnitSystem
            // push also happens on a "DisplayUnitsTypeChanged" message.
            set
            {
                _Units = value;

                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.UnitSystem = value;
                }

                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_LABEL")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_LABEL_FIELD")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_LABEL_FIELD_DESC")]
        [ConsoleBrowsable(true)]
        public RealtimeValue.LABEL_FIELD_TYPE LabelField
        {
            get { return _LabelField; }
            set
            {
                _LabelField = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.LabelField = value;
                }
                _Dirty = true;
            }
        }


        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_SHOW_WATERMARKS")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_PANEL_SHOW_WATERMARKS_DESC")]
        [ConsoleBrowsable(true)]
        public bool ShowWaterMarks
        {
            get { return _ShowWaterMarks; }
            set
            {
                _ShowWaterMarks = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.ShowWaterMarks = value;
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BAR_PANEL_SHOW_LABEL")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_SHOW_LABEL_DESC")]
        [ConsoleBrowsable(true)]
        public bool ShowLabel
        {
            get { return _ShowLabel; }
            set
            {
                _ShowLabel = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.ShowLabel = value;
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BAR_PANEL_SHOW_VALUE")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_SHOW_VALUE_DESC")]
        [ConsoleBrowsable(true)]
        public bool ShowValue
        {
            get { return _ShowValue; }
            set
            {
                _ShowValue = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.ShowValue = value;
                }
                _Dirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BAR_PANEL_MARKER_SIZE")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_MARKER_SIZE_DESC")]
        [ConsoleBrowsable(true)]
        public float MarkerSize
        {
            get { return _MarkerSize; }
            set
            {
                // SysLimits.Enforce is given bounds 0 and 3. The stored result, not the raw value,
                // is what each bar receives.
                _MarkerSize = SysLimits.Enforce(value, 0f, 3f);
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.MarkerSize = _MarkerSize;
                }
                _Dirty = true;
            }
        }

        [ConsoleBrowsableObjects]
        public SmartCollection<Bar> Bars
        {
            // Each read renumbers the bars in list order, starting at 1, and formats that number
            // into their display names. Reordering or removal therefore shows up on the next
            // access.
            get
            {
                int idx = 1;
                foreach (Bar bar in _Bars)
                {
                    bar.DisplayName = string.Format(PanelsResources.BAR_NAME, idx);
                    idx++;
                }
                return _Bars;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BAR_PANEL_LIMITS_WIDTH")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_LIMITS_WIDTH_DESC")]
        [ConsoleBrowsable(true)]
        public int LimitsWidth
        {
            get { return _LimitsWidth; }
            // Unlike the other setters, this one goes through Bars and IsDirty. That renumbers
            // display names and marks every bar dirty, not only the panel.
            set
            {
                _LimitsWidth = value;
                foreach (Bar b in Bars)
                    b.LimitsWidth = value;
                IsDirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BAR_PANEL_LIMITS_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_LIMITS_FONT_DESC")]
        [ConsoleBrowsable(true)]
        public Font LimitsFont
        {
            get { return _LimitsFont; }
            set
            {
                _LimitsFont = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    Bar b = c as Bar;
                    b.LimitsFont = value;
                }
                _Dirty = true;
            }
        }
        #endregion
        /// <summary>
        /// A new collection built from Bars on every read, so changes made to it do not reach
        /// _Bars.
        /// </summary>
        public SmartCollection<Control> Items
        {
            get { return new SmartCollection<Control>(Bars); }
        }
        #endregion Public Properties

        #region Private Members

        #region Selection
        /// <summary>
        /// Asks the hosting console to select o as its sub-object. It does nothing when no host is
        /// found among the parents.
        /// </summary>
        void SelectSubObject(object o)
        {
            IConsolePanelHost piHost = PanelItemHelper.FindConsolePanelHost(this);
            if (piHost != null)
            {
                List<object> lst = new List<object>();
                lst.Add(o);
                piHost.SubObjectsSelected(lst);
            }
        }


        #endregion Selection
        #endregion Private Members

        #region Move
        /// <summary>
        /// Rebuilds _Bars from the current table order, skipping controls that are not Bars. Moves
        /// and move undo call it so the list follows the table.
        /// </summary>
        void UpdateCollection()
        {
            List<Bar> lstBars = new List<Bar>();
            foreach (Control c in tableLayoutPanel1.Controls)
            {
                Bar b = c as Bar;
                if (b != null)
                    lstBars.Add(b);
            }
            _Bars.Reset(lstBars);

        }

        /// <summary>
        /// The old cell is captured before the move so UndoBarMove can work out the offset. The
        /// list resync, selection and undo entry happen only when PanelItemHelper reports that the
        /// bar moved.
        /// </summary>
        void MoveItem(int iOffset)
        {
            TableLayoutPanelCellPosition oldPos = tableLayoutPanel1.GetPositionFromControl(_BarPopupTarget);
            if (PanelItemHelper.MoveItem(tableLayoutPanel1.Controls, _BarPopupTarget, iOffset, Stacking == STACKING_TYPE.HORIZONTAL))
            {
                _Dirty = true;
                UpdateCollection();
                SelectSubObject(_BarPopupTarget);

                UndoManager?.Add(new UndoBarMove(this, _BarPopupTarget, oldPos));
            }
        }

        private void menuMovePrev_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MoveItem(-1);
        }

        private void menuMoveNext_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MoveItem(1);
        }


        private void menuCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(true);
        }

        private void menuCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(false);
        }

        private void CutCopy(bool Cut)
        {
            CutCopyRemove(Cut, true);
        }

        /// <summary>
        /// Copy puts the selected serializable controls on the clipboard, and Cut then removes the
        /// selection with undo. The Delete key calls this with Copy false, which removes without
        /// touching the clipboard. An empty selection does nothing.
        /// </summary>
        private void CutCopyRemove(bool Cut, bool Copy)
        {
            List<Control> sel = _SelectionMgr.GetSelection(this);
            if (sel.Count == 0)
                return;
            List<IXmlNodeSerialize> lstSer = new List<IXmlNodeSerialize>();
            foreach (Control c in sel)
            {
                IXmlNodeSerialize ser = c as IXmlNodeSerialize;
                if (ser != null)
                    lstSer.Add(ser);
            }
            if (Copy)
                ClipboardHelper.CopyItems(CF_BARPANEL, lstSer);
            if (Cut)
                RemoveMultipleItems();

        }

        /// <summary>
        /// Each Items/Item/Properties node from the clipboard becomes a new Bar, read from that
        /// node and inserted after the popup target, or at the end when there is no single target.
        /// Nodes past the bar limit are skipped.
        /// </summary>
        private void Paste()
        {
            string xml = (string)Clipboard.GetData(CF_BARPANEL);
            if (string.IsNullOrEmpty(xml))
                return;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNodeList l = doc.SelectNodes("Items/Item/Properties");
            if (l.Count == 0)
                return;
            if (1 < l.Count)
                UndoManager?.BatchBegin(false);


            // Save selection before...
            List<Control> sel = _SelectionMgr.GetSelection(this);


            // Deselect all
            foreach (Bar bar in Bars)
                _SelectionMgr.Select(bar, false);
            int iCnt = 0;
            foreach (XmlNode node in l)
            {
                Bar pm = new Bar(this);
                if (AddBar(pm, node, _BarPopupTarget))
                {
                    iCnt++;
                    UndoManager?.Add(new UndoBarAddRemove(this, pm, Bars.IndexOf(pm), false));

                    // Only a single pasted bar is selected in the host; a multi-item paste leaves
                    // nothing selected.
                    if (l.Count == 1)
                        SelectSubObject(pm);

                }
            }
            if (1 < l.Count)
                UndoManager?.BatchEnd();

            if (0 < iCnt)
            {
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                }
            }
            else
            {
                // Restore old selection
                foreach (Control c in sel)
                    _SelectionMgr.Select(c, true);
            }
        }

        private void menuPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            Paste();
        }


        /// <summary>
        /// Shortcuts apply only in design mode and only for the message number checked here. Delete
        /// removes the selection, and C, X and V run copy, cut and paste only when Control is the
        /// sole modifier, so Ctrl+Shift+C does nothing. The message is always passed on to the base
        /// class.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (AppInfo.DesignMode)
            {
                if (m.Msg == 0x0100)
                {
                    if ((int)m.WParam == (int)Keys.Delete)
                        CutCopyRemove(true, false);
                    else
                    {
                        if (Control.ModifierKeys == Keys.Control)
                        {
                            switch ((Keys)(int)m.WParam)
                            {
                                case Keys.C:
                                    CutCopy(false);
                                    break;
                                case Keys.X:
                                    CutCopy(true);
                                    break;
                                case Keys.V:
                                    Paste();
                                    break;

                            }
                        }
                    }
                }
            }
            return base.ProcessKeyPreview(ref m);
        }


        /// <summary>
        /// The menu item is enabled only when a single target exists, so _BarPopupTarget is not
        /// null here.
        /// </summary>
        private void menuEditLimits_ItemClick(object sender, ItemClickEventArgs e)
        {
            EditChannelLimits(_BarPopupTarget.CurrentValue);
        }


        #region Component Designer generated code
        /// <summary>
        /// Builds the table, the popup menu and its bar manager, wires each menu item's click
        /// handler, and attaches popupMenu1 as this panel's context menu. Item Ids 0 to 9 stay
        /// below MaxItemId 10.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BarPanel));
            components = new System.ComponentModel.Container();
            tableLayoutPanel1 = new TableLayoutPanel();
            popupMenu1 = new PopupMenu(components);
            menuActionAddBar = new BarButtonItem();
            menuActionRemoveBar = new BarButtonItem();
            menuMovePrev = new BarButtonItem();
            menuMoveNext = new BarButtonItem();
            menuActionPropBar = new BarButtonItem();
            menuCut = new BarButtonItem();
            menuCopy = new BarButtonItem();
            menuPaste = new BarButtonItem();
            barManager1 = new BarManager(components);
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            menuActionDuplicateBar = new BarButtonItem();
            menuEditLimits = new BarButtonItem();
            ((ISupportInitialize)popupMenu1).BeginInit();
            ((ISupportInitialize)barManager1).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // popupMenu1
            // 
            popupMenu1.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(menuActionAddBar),
                new LinkPersistInfo(menuActionRemoveBar),
                new LinkPersistInfo(menuMovePrev),
                new LinkPersistInfo(menuMoveNext),
                new LinkPersistInfo(BarLinkUserDefines.None, false, menuActionPropBar, false),
                new LinkPersistInfo(menuEditLimits, true),
                new LinkPersistInfo(menuCut, true),
                new LinkPersistInfo(menuCopy),
                new LinkPersistInfo(menuPaste)});
            popupMenu1.Manager = barManager1;
            popupMenu1.Name = "popupMenu1";
            // 
            // menuActionAddBar
            // 
            resources.ApplyResources(menuActionAddBar, "menuActionAddBar");
            menuActionAddBar.Id = 0;
            menuActionAddBar.Name = "menuActionAddBar";
            menuActionAddBar.ItemClick += new ItemClickEventHandler(menuActionAddBar_ItemClick);
            // 
            // menuActionRemoveBar
            // 
            resources.ApplyResources(menuActionRemoveBar, "menuActionRemoveBar");
            menuActionRemoveBar.Id = 1;
            menuActionRemoveBar.Name = "menuActionRemoveBar";
            menuActionRemoveBar.ItemClick += new ItemClickEventHandler(menuActionRemoveBar_ItemClick);
            // 
            // menuMovePrev
            // 
            resources.ApplyResources(menuMovePrev, "menuMovePrev");
            menuMovePrev.Id = 4;
            menuMovePrev.Name = "menuMovePrev";
            menuMovePrev.ItemClick += new ItemClickEventHandler(menuMovePrev_ItemClick);
            // 
            // menuMoveNext
            // 
            resources.ApplyResources(menuMoveNext, "menuMoveNext");
            menuMoveNext.Id = 5;
            menuMoveNext.Name = "menuMoveNext";
            menuMoveNext.ItemClick += new ItemClickEventHandler(menuMoveNext_ItemClick);
            // 
            // menuActionPropBar
            // 
            resources.ApplyResources(menuActionPropBar, "menuActionPropBar");
            menuActionPropBar.Id = 2;
            menuActionPropBar.Name = "menuActionPropBar";
            menuActionPropBar.ItemClick += new ItemClickEventHandler(menuActionPropBar_ItemClick);
            // 
            // menuCut
            // 
            resources.ApplyResources(menuCut, "menuCut");
            menuCut.Id = 8;
            menuCut.Name = "menuCut";
            menuCut.ItemClick += new ItemClickEventHandler(menuCut_ItemClick);
            // 
            // menuCopy
            // 
            resources.ApplyResources(menuCopy, "menuCopy");
            menuCopy.Id = 6;
            menuCopy.Name = "menuCopy";
            menuCopy.ItemClick += new ItemClickEventHandler(menuCopy_ItemClick);
            // 
            // menuPaste
            // 
            resources.ApplyResources(menuPaste, "menuPaste");
            menuPaste.Id = 7;
            menuPaste.Name = "menuPaste";
            menuPaste.ItemClick += new ItemClickEventHandler(menuPaste_ItemClick);
            // 
            // barManager1
            // 
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new BarItem[] {
                menuActionAddBar,
                menuActionRemoveBar,
                menuActionPropBar,
                menuActionDuplicateBar,
                menuMovePrev,
                menuMoveNext,
                menuCopy,
                menuPaste,
                menuCut,
                menuEditLimits});
            barManager1.MaxItemId = 10;
            barManager1.QueryShowPopupMenu += new QueryShowPopupMenuEventHandler(barManager1_QueryShowPopupMenu);
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.Manager = barManager1;
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.Manager = barManager1;
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.Manager = barManager1;
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.Manager = barManager1;
            // 
            // menuActionDuplicateBar
            // 
            resources.ApplyResources(menuActionDuplicateBar, "menuActionDuplicateBar");
            menuActionDuplicateBar.Id = 3;
            menuActionDuplicateBar.Name = "menuActionDuplicateBar";
            menuActionDuplicateBar.ItemClick += new ItemClickEventHandler(menuActionDuplicateBar_ItemClick);
            // 
            // menuEditLimits
            // 
            resources.ApplyResources(menuEditLimits, "menuEditLimits");
            menuEditLimits.Id = 9;
            menuEditLimits.Name = "menuEditLimits";
            menuEditLimits.ItemClick += new ItemClickEventHandler(menuEditLimits_ItemClick);
            // 
            // BarPanel
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(tableLayoutPanel1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            LookAndFeel.UseDefaultLookAndFeel = false;
            Name = "BarPanel";
            barManager1.SetPopupContextMenu(this, popupMenu1);
            resources.ApplyResources(this, "$this");
            ((ISupportInitialize)popupMenu1).EndInit();
            ((ISupportInitialize)barManager1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion Component Designer generated code


        #region BarPanel UndoIem classes
        /// <summary>
        /// Undo entry for one added or removed bar. Undoing a removal or redoing an addition
        /// re-inserts the bar; the other two cases remove it again.
        /// </summary>
        class UndoBarAddRemove : IUndoItem
        {
            BarPanel _panel;
            Bar _bar;
            bool _bRemove;
            int _idx;
            public UndoBarAddRemove(BarPanel panel, Bar bar, int idx, bool bRemove)
            {
                _panel = panel;
                _bar = bar;
                _idx = idx;
                _bRemove = bRemove;
            }
            public bool UndoRedo(bool Undo)
            {
                if ((Undo && _bRemove) || (!Undo && !_bRemove))
                {
                    // The bar is re-inserted after the one now at _idx - 1, which puts it back at
                    // _idx. For example, index 2 goes after Bars[1]. An index of 0 gives a null
                    // addAfter, so AddBar appends the bar at the end.
                    Bar barPrev = _idx != 0 && 0 < _panel.Bars.Count ? _panel.Bars[_idx - 1] : null;
                    _panel.AddBar(_bar, null, barPrev);
                }
                else
                {
                    _panel.RemoveBar(_bar);
                }
                return true;
            }
        }
        /// <summary>
        /// Undo entry for a one-step move. The new cell is read in the constructor, which MoveItem
        /// calls only after the move succeeded.
        /// </summary>
        class UndoBarMove : IUndoItem
        {
            BarPanel _panel;
            Bar _bar;
            TableLayoutPanelCellPosition _posOld;
            TableLayoutPanelCellPosition _posNew;

            public UndoBarMove(BarPanel panel, Bar bar, TableLayoutPanelCellPosition posOld)
            {
                _panel = panel;
                _bar = bar;
                _posOld = posOld;
                _posNew = _panel.tableLayoutPanel1.GetPositionFromControl(_bar);
            }
            public bool UndoRedo(bool Undo)
            {
                // The offset comes from the column change, or from the row change when the column
                // did not change. For example, old (0,1) and new (0,2) give +1, so redo moves the
                // bar by +1 and undo by -1. The list is resynced whether or not the move
                // succeeded.
                TableLayoutPanelCellPosition posDelta = new TableLayoutPanelCellPosition(_posNew.Column - _posOld.Column, _posNew.Row - _posOld.Row);
                int iOffset = posDelta.Column != 0 ? posDelta.Column : posDelta.Row;
                if (Undo)
                    iOffset = -iOffset;
                bool bMoved = PanelItemHelper.MoveItem(_panel.tableLayoutPanel1.Controls, _bar, iOffset, _panel.Stacking == STACKING_TYPE.HORIZONTAL);
                _panel.UpdateCollection();
                return bMoved;
            }
        }
        #endregion BarPanel UndoIem classes
        #endregion
    }
}
