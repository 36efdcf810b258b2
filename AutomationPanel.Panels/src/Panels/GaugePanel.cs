/*
 * Hosts a row or column of up to ten gauge controls in a table layout, keeps panel-wide appearance
 * and data settings, and pushes each setting down to every gauge whenever it changes. Gauges enter
 * through AddGauge, which copies the panel settings onto the new gauge, places it in the table and
 * records it in _Gauges; removal, moves, cut, copy and paste all go through AddGauge, RemoveGauge
 * and PanelItemHelper and register undo items. A context menu built by UpdateActionMenu sets
 * _gaugePopupTarget from the current selection, and the menu handlers act on that target.
 * ReadWrite saves and restores the panel settings together with each gauge's own XML, and the
 * dirty flag combines the panel's _Dirty with every gauge's IsDirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using System.Drawing;
using DevExpress.XtraBars;
using Console.Panels.Components;

namespace Console.Panels
{
    [ConsolePanelAttribute]
    [DisplayNameLocalized(typeof(PanelsResources), "GAUGE")]
    public partial class GaugePanel : ConsolePanelBase, IXmlNodeSerialize, IConsolePanel, IUpdateHandles, Shared.IAutomationSupport
    {
        /// <summary>
        /// Clipboard format name under which cut and copied gauges are stored; paste and the paste
        /// menu's enabled state both look for data in this format.
        /// </summary>
        const string CF_GAUGEPANEL = "CF_GAUGEPANEL";

        /// <summary>
        /// Tracks which gauges are selected; the menu, remove, cut, copy and paste paths all read
        /// the selection from it.
        /// </summary>
        SelectionMgr _SelectionMgr = new SelectionMgr();
        string _ID = "";
        bool _Dirty = false;
        bool _ReadOnly = false;

        // Global properties
        int _CircuitIndex = -1;
        /// <summary>
        /// Upper bound on gauges in the table: AddGauge refuses an eleventh, and the add and
        /// duplicate menu items are disabled at this count.
        /// </summary>
        int _MaxGauges = 10;
        Color _AuxBackColor = Color.Transparent;
        int _AuxHeight = 80;
        TableLayoutPanelCellBorderStyle _AuxGridLines = TableLayoutPanelCellBorderStyle.Inset;
        /// <summary>
        /// Gauge the context menu acts on; UpdateActionMenu sets it only when exactly one gauge is
        /// selected, otherwise null.
        /// </summary>
        Gauge _gaugePopupTarget = null;
        /// <summary>
        /// Orientation of the table: HORIZONTAL lays gauges out in one row, anything else in one
        /// column.
        /// </summary>
        STACKING_TYPE _Stacking = STACKING_TYPE.HORIZONTAL;

        ValidBackgroundLayerShapeType _ShapeType = ValidBackgroundLayerShapeType.COSMIC;
        ValidInnerBackgroundLayerShapeType _ShapeTypeInner = ValidInnerBackgroundLayerShapeType.NONE;
        Color _ScaleColor = Color.FromArgb(0, 225, 243);
        Color _LabelColor = Color.White;
        Font _LabelFont = Defaults.DefaultFont;
        Font _ScaleFont = Defaults.DefaultFont;
        RealtimeValue.PRECISION_TYPE _Precision = RealtimeValue.PRECISION_TYPE.UNSPECIFIED;
        RealtimeValue.UNIT_SYSTEM_TYPE _Units = RealtimeValue.UNIT_SYSTEM_TYPE.UNSPECIFIED;
        RealtimeValue.LABEL_FIELD_TYPE _LabelField = RealtimeValue.LABEL_FIELD_TYPE.UNSPECIFIED;
        bool _ShowWaterMarks = true;
        SmartCollection<Gauge> _Gauges = new SmartCollection<Gauge>();
        bool _ShowGrid = true;
        Gauge.GRID_MODE _GridMode = Gauge.GRID_MODE.CHANNELS;
        Color _ErrorColor = Color.Purple;

        /// <summary>
        /// Builds the designer controls, then adds one default gauge so a new panel is never empty.
        /// </summary>
        public GaugePanel()
        {
            InitializeComponent();

            AddGauge(new Gauge(this), null, null);

            // Assigning AuxFont to itself pushes the table's inherited font down to the default
            // gauge and marks the panel dirty.
            AuxFont = AuxFont;
        }

        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            // Takes the panel out of AutomatedProperties before the ID changes and adds it back
            // afterwards, so the registration follows the new value.
            set
            {
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                _Dirty = true;
            }
        }

        public IAutomationSupport AutomationParent { get; set; }

        #region IXmlSerialize

        /// <summary>
        /// Reads or writes the whole panel, depending on Read. Shared scalar properties go through
        /// Xml.ReadWritePropertyElement in both directions; the remaining settings are handled by
        /// hand below, with each optional element on read leaving the current value in place when
        /// absent. The method ends by clearing the dirty flag, since every setter used during a
        /// read marks the panel dirty.
        /// </summary>
        void IXmlNodeSerialize.ReadWrite(bool Read, XmlNode node)
        {
            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");

            Xml.ReadWritePropertyElement<bool>(Read, node, this, "VisibleEx", true);

            // Fonts are parsed with the invariant culture, matching how they are written; colors
            // use ColorConverter.ConvertFromString. int.Parse, bool.Parse and Enum.Parse throw if
            // the stored text does not match.
            if (Read)
            {
                XmlNode xml;
                xml = node.SelectSingleNode("AuxFont");
                if (xml != null)
                {
                    FontConverter fc = new FontConverter();
                    AuxFont = ((Font)fc.ConvertFromInvariantString(xml.InnerText));
                }
                xml = node.SelectSingleNode("AuxTextColor");
                if (xml != null)
                {
                    ColorConverter fc = new ColorConverter();
                    AuxTextColor = (Color)fc.ConvertFromString(xml.InnerText);
                }
                xml = node.SelectSingleNode("AuxHeight");
                if (xml != null)
                {
                    AuxHeight = int.Parse(xml.InnerText);
                }

                xml = node.SelectSingleNode("Stacking");
                if (xml != null)
                {
                    Stacking = (STACKING_TYPE) Enum.Parse(typeof(STACKING_TYPE), xml.InnerText);

                }
                xml = node.SelectSingleNode("ShapeType");
                if (xml != null)
                {
                    ShapeType = (ValidBackgroundLayerShapeType)Enum.Parse(typeof(ValidBackgroundLayerShapeType), xml.InnerText);

                }
                xml = node.SelectSingleNode("ShapeTypeInner");
                if (xml != null)
                {
                    ShapeTypeInner = (ValidInnerBackgroundLayerShapeType)Enum.Parse(typeof(ValidInnerBackgroundLayerShapeType), xml.InnerText);

                }
                xml = node.SelectSingleNode("ScaleColor");
                if (xml != null)
                {
                    ColorConverter fc = new ColorConverter();
                    ScaleColor = (Color)fc.ConvertFromString(xml.InnerText);
                }
                xml = node.SelectSingleNode("LabelColor");
                if (xml != null)
                {
                    ColorConverter fc = new ColorConverter();
                    LabelColor = (Color)fc.ConvertFromString(xml.InnerText);
                }
                xml = node.SelectSingleNode("LabelFont");
                if (xml != null)
                {
                    FontConverter fc = new FontConverter();
                    LabelFont = ((Font)fc.ConvertFromInvariantString(xml.InnerText));
                }
                xml = node.SelectSingleNode("ScaleFont");
                if (xml != null)
                {
                    FontConverter fc = new FontConverter();
                    ScaleFont = ((Font)fc.ConvertFromInvariantString(xml.InnerText));
                }
                xml = node.SelectSingleNode("Precision");
                if (xml != null)
                {
                    Precision = (RealtimeValue.PRECISION_TYPE)Enum.Parse(typeof(RealtimeValue.PRECISION_TYPE), xml.InnerText);

                }
                xml = node.SelectSingleNode("Units");
                if (xml != null)
                {
                    Units = (RealtimeValue.UNIT_SYSTEM_TYPE)Enum.Parse(typeof(RealtimeValue.UNIT_SYSTEM_TYPE), xml.InnerText);

                }
                xml = node.SelectSingleNode("LabelField");
                if (xml != null)
                {
                    LabelField = (RealtimeValue.LABEL_FIELD_TYPE)Enum.Parse(typeof(RealtimeValue.LABEL_FIELD_TYPE), xml.InnerText);

                }
                xml = node.SelectSingleNode("ShowWaterMarks");
                if (xml != null)
                {
                    ShowWaterMarks = bool.Parse(xml.InnerText);
                }

                // Gauge loading: the collection is emptied, then each Gauges/Gauge node becomes a
                // new gauge that reads its own settings before AddGauge places it.
                _Gauges.Clear();
                XmlNodeList GaugeNodes = node.SelectNodes("Gauges/Gauge");
                if (0 < GaugeNodes.Count)
                {
                    // Drops the single gauge the constructor put in the table, so the loaded
                    // gauges replace it; when the node lists no gauges this removal is skipped and
                    // the table keeps its controls.
                    tableLayoutPanel1.Controls.RemoveAt(0);
                    foreach (XmlNode GaugeNode in GaugeNodes)
                    {
                        Gauge gauge = new Gauge(this);
                        gauge.ReadWrite(Read, GaugeNode);
                        // AddGauge is called without a node here because the gauge already read
                        // its XML; AddGauge would otherwise overwrite nothing, since the node step
                        // comes after the panel-wide settings are applied.
                        AddGauge(gauge);
                    }
                }

            }
            else
            {
                // Write branch: each setting becomes one child element whose text the read branch
                // above can parse back, in the same converters and enum names.
                FontConverter fc = new FontConverter();
                XmlNode xml;

                xml = node.OwnerDocument.CreateElement("AuxFont");
                xml.InnerText = fc.ConvertToInvariantString(AuxFont);
                node.AppendChild(xml);
                ColorConverter fcC = new ColorConverter();
                xml = node.OwnerDocument.CreateElement("AuxTextColor");
                xml.InnerText = fcC.ConvertToString(AuxTextColor);
                node.AppendChild(xml);
                xml = node.OwnerDocument.CreateElement("AuxHeight");
                xml.InnerText = AuxHeight.ToString();
                node.AppendChild(xml);

                xml = node.OwnerDocument.CreateElement("Stacking");
                xml.InnerText = Stacking.ToString();
                node.AppendChild(xml);

                xml = node.OwnerDocument.CreateElement("ShapeType");
                xml.InnerText = ShapeType.ToString();
                node.AppendChild(xml);

                xml = node.OwnerDocument.CreateElement("ShapeTypeInner");
                xml.InnerText = ShapeTypeInner.ToString();
                node.AppendChild(xml);

                xml = node.OwnerDocument.CreateElement("ScaleColor");
                xml.InnerText = fcC.ConvertToString(ScaleColor);
                node.AppendChild(xml);

                xml = node.OwnerDocument.CreateElement("LabelColor");
                xml.InnerText = fcC.ConvertToString(LabelColor);
                node.AppendChild(xml);

                xml = node.OwnerDocument.CreateElement("LabelFont");
                xml.InnerText = fc.ConvertToInvariantString(LabelFont);
                node.AppendChild(xml);

                xml = node.OwnerDocument.CreateElement("ScaleFont");
                xml.InnerText = fc.ConvertToInvariantString(ScaleFont);
                node.AppendChild(xml);

                xml = node.OwnerDocument.CreateElement("Precision");
                xml.InnerText = Precision.ToString();
                node.AppendChild(xml);

                xml = node.OwnerDocument.CreateElement("Units");
                xml.InnerText = Units.ToString();
                node.AppendChild(xml);

                xml = node.OwnerDocument.CreateElement("LabelField");
                xml.InnerText = LabelField.ToString();
                node.AppendChild(xml);

                xml = node.OwnerDocument.CreateElement("ShowWaterMarks");
                xml.InnerText = ShowWaterMarks.ToString();
                node.AppendChild(xml);

                // Gauges are written in the table's control order, so a later read rebuilds them
                // in the order they appear on screen.
                XmlNode gaugesNode = node.OwnerDocument.CreateElement("Gauges");
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    XmlNode gaugeNode = node.OwnerDocument.CreateElement("Gauge");
                    ((Gauge)c).ReadWrite(Read, gaugeNode);
                    gaugesNode.AppendChild(gaugeNode);
                }
                node.AppendChild(gaugesNode);
            }

            // These five properties are read after the gauges exist, so on read their setters push
            // the restored values onto every loaded gauge.
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "AuxBackColor", Color.Transparent);
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "ShowGrid", true);
            Xml.ReadWritePropertyElement<TableLayoutPanelCellBorderStyle>(Read, node, this, "AuxGridLines", _AuxGridLines);
            Xml.ReadWritePropertyElement<Gauge.GRID_MODE>(Read, node, this, "GridMode", _GridMode);
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "ErrorColor", _ErrorColor);

            ((IConsolePanel)this).IsDirty = false; //IsDirty is set during the read, so reset it

        }
        #endregion
        #region IUpdateHandles
        /// <summary>
        /// Forwards the handle refresh to every gauge in the table, in table order.
        /// </summary>
        public void UpdateHandles()
        {
            for (int count = 0; count < tableLayoutPanel1.Controls.Count; count++)
                ((Gauge)tableLayoutPanel1.Controls[count]).UpdateHandles();
        }
        #endregion
        #region IConsolePanel

        /// <summary>
        /// Does nothing before the window handle exists; otherwise refreshes every gauge's data
        /// while layout is suspended, so the table relays out once at ResumeLayout instead of once
        /// per gauge.
        /// </summary>
        public void OnUpdateUI()
        {
            if (!IsHandleCreated) return;

            // Suppress control layout while updating gauge data
            SuspendLayout();

            for (int count = 0; count < tableLayoutPanel1.Controls.Count; count++)
                ((Gauge)tableLayoutPanel1.Controls[count]).OnUpdateData();

            ResumeLayout();
        }

        /// <summary>
        /// The panel keeps no data of its own; per-gauge data is refreshed by OnUpdateUI.
        /// </summary>
        void IConsolePanel.OnUpdateData()
        {
        }
        /// <summary>
        /// Answers two message strings by re-applying the panel's current LabelField or Units to
        /// every gauge; any other message is ignored.
        /// </summary>
        void IConsolePanel.OnMessage(string Message)
        {
            if (Message == "DisplayLabelTypeChanged")
            {
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).LabelField = LabelField;
            }
            else if (Message == "DisplayUnitsTypeChanged")
            {
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).UnitSystem = Units;
            }
        }

        /// <summary>
        /// Dirty when the panel's own flag is set or, failing that, when any gauge reports dirty;
        /// the scan stops at the first dirty gauge.
        /// </summary>
        bool IConsolePanel.IsDirty 
        { 
            get 
            {
                bool dirty = _Dirty;
                if (!_Dirty)
                {
                    foreach (Control c in tableLayoutPanel1.Controls)
                        if (((Gauge)c).IsDirty)
                        {
                            dirty = true;
                            break;
                        }
                }
                return dirty;
            }

            // Setting the flag sets the same value on every gauge, so clearing it after a load or
            // save also clears each gauge.
            set
            {
                _Dirty = value;
                foreach (Gauge bar in Gauges)
                    bar.IsDirty = _Dirty;
            }
        }

        /// <summary>
        /// Stores the index; a value of -1 is kept but not pushed to the gauges, so they retain
        /// whatever circuit they had.
        /// </summary>
        public int CircuitIndex 
        {
            set
            {
                _CircuitIndex = value;
                if (_CircuitIndex != -1)
                {
                    foreach( Control c in tableLayoutPanel1.Controls )
                        ((Gauge)c).CircuitIndex = _CircuitIndex;
                }    
            }
        }

        /// <summary>
        /// The panel exposes no actions menu to its host; its own context menu is shown through
        /// barManager1 instead.
        /// </summary>
        PopupMenu IConsolePanel.Actions
        {
            get { return null; }
        }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        #endregion

        /// <summary>
        /// Called after any change in gauge count or stacking so the table's tracks match the
        /// gauges, and marks the panel dirty.
        /// </summary>
        private void OnGaugeCountChanged()
        {
            Common.ResizeTableLayout(ref tableLayoutPanel1, _Stacking);
            _Dirty = true;
        }

        /// <summary>
        /// Undo record for a one-step move of a gauge. It stores the old cell and reads the new
        /// cell at construction, so it must be created after the move has happened.
        /// </summary>
        private class UndoGaugeMove : IUndoItem
        {
            private GaugePanel _panel;
            private Gauge _gauge;
            private TableLayoutPanelCellPosition _posOld;
            private TableLayoutPanelCellPosition _posNew;

            public UndoGaugeMove(GaugePanel panel, Gauge gauge, TableLayoutPanelCellPosition posOld)
            {
                _panel = panel;
                _gauge = gauge;
                _posOld = posOld;
                _posNew = _panel.tableLayoutPanel1.GetPositionFromControl(_gauge);
            }

            /// <summary>
            /// Turns the stored cell change into a signed offset: the column difference when the
            /// column changed, otherwise the row difference. For a gauge moved from column 2 to
            /// column 3 the offset is 1; redo moves it by 1 again and undo by -1. The collection is
            /// rebuilt from the table afterwards so _Gauges follows the new order.
            /// </summary>
            public bool UndoRedo(bool Undo)
            {
                TableLayoutPanelCellPosition posDestination = new TableLayoutPanelCellPosition(
                    _posNew.Column - _posOld.Column, _posNew.Row - _posOld.Row);

                int iOffset = posDestination.Column != 0 ? posDestination.Column : posDestination.Row;
                if( Undo )
                    iOffset = -iOffset;

                bool bMoved = PanelItemHelper.MoveItem(_panel.tableLayoutPanel1.Controls, _gauge, iOffset,
                    _panel.Stacking == STACKING_TYPE.HORIZONTAL
                    );
                _panel.UpdateCollection();
                return bMoved;
            }
        }

        /// <summary>
        /// Undo record for adding or removing one gauge, keeping the gauge object and the index it
        /// held in Gauges.
        /// </summary>
        private class UndoGaugeAddRemove : IUndoItem
        {
            private GaugePanel _panel;
            private Gauge _gauge;
            private bool _bRemove;
            private int _idx;

            public UndoGaugeAddRemove(GaugePanel panel, Gauge bar, int idx, bool bRemove)
            {
                _panel = panel;
                _gauge = bar;
                _idx = idx;
                _bRemove = bRemove;
            }

            /// <summary>
            /// Re-adds the gauge when undoing a removal or redoing an add; otherwise removes it.
            /// Re-adding at index 3 inserts it after the gauge now at index 2; with index 0, or an
            /// empty panel, addAfter is null and AddGauge appends it to _Gauges.
            /// </summary>
            public bool UndoRedo(bool Undo)
            {
                if ((Undo && _bRemove) || (!Undo && !_bRemove))
                {
                    Gauge addAfter = (_idx != 0 && _panel.Gauges.Count != 0) ? _panel.Gauges[_idx - 1] : null;
                    _panel.AddGauge(_gauge, null, addAfter);
                }
                else
                    _panel.RemoveGauge(_gauge);
                return true;
            }
        }

        /// <summary>
        /// Places a gauge in the table after addAfter, or appends it when addAfter is null, and
        /// returns false without changes once the table already holds _MaxGauges controls.
        /// Panel-wide settings are copied onto the gauge first, then the optional node is read, so
        /// settings stored for that gauge take precedence.
        /// </summary>
        private bool AddGauge(Gauge gauge, XmlNode node = null, Gauge addAfter = null)
        {
            // Count is the gauge total after this addition; the table gets one track more than
            // that, so with two gauges present and horizontal stacking the table becomes one row
            // by four columns.
            int Count = tableLayoutPanel1.Controls.Count + 1;
            if (Count > _MaxGauges) return false;

            int Rows    = _Stacking == STACKING_TYPE.HORIZONTAL ? 1 : Count + 1;
            tableLayoutPanel1.RowCount = Rows;
            int Columns = _Stacking == STACKING_TYPE.HORIZONTAL ? Count + 1 : 1;
            tableLayoutPanel1.ColumnCount = Columns;

            gauge.Dock = DockStyle.Fill;

            gauge.AuxFont = AuxFont;
            gauge.AuxGridLines = AuxGridLines;
            gauge.AuxHeight = AuxHeight;
            gauge.AuxTextColor = AuxTextColor;
            gauge.AuxBackColor = AuxBackColor;

            gauge.ShapeType = (DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType)ShapeType;
            // An inner shape of NONE only hides the inner layer; the cast to the library's shape
            // type is done only when a real inner shape is chosen.
            gauge.ShowShapeInner = (ValidInnerBackgroundLayerShapeType.NONE != ShapeTypeInner);
            if (gauge.ShowShapeInner)
                gauge.ShapeTypeInner = (DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType)ShapeTypeInner;
            gauge.ScaleColor = ScaleColor;
            gauge.LabelColor = LabelColor;
            gauge.LabelFont = LabelFont;
            gauge.ScaleFont = ScaleFont;
            gauge.Precision = Precision;
            gauge.UnitSystem = Units;
            gauge.LabelField = LabelField;
            gauge.ShowWaterMarks = ShowWaterMarks;
            gauge.ShowGrid = ShowGrid;
            gauge.GridMode = GridMode;
            gauge.ErrorColor = ErrorColor;




            if (node != null)
                gauge.ReadWrite(true, node);

            new TableAddHelper(_Stacking).Add(tableLayoutPanel1, gauge, addAfter);
            gauge.AutomationParent = this;
            // Keeps _Gauges in step with the table: the gauge goes right after addAfter in the
            // list, or at the end when addAfter is null.
            _Gauges.Insert(addAfter == null ? _Gauges.Count : _Gauges.IndexOf(addAfter) + 1, gauge);

            // Clears the selected state on every gauge, the new one included.
            foreach (Gauge g in _Gauges)
                g.Selected = false;

            OnGaugeCountChanged();

            return true;
        }

        /// <summary>
        /// Add menu handler: appends a new gauge, selects it in the host, and records an undo item
        /// with the index it landed at.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Gauge newGauge = new Gauge(this);
            AddGauge(newGauge);
            SelectSubObject(newGauge);
            if( UndoManager != null )
                UndoManager.Add(new UndoGaugeAddRemove(this, newGauge, Gauges.IndexOf(newGauge), false));
        }

        /// <summary>
        /// Duplicates the single targeted gauge through Clonable and adds the copy at the end, with
        /// the same selection and undo steps as a plain add.
        /// </summary>
        private void menuActionDuplicateGauge_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_gaugePopupTarget == null)
                return;

            Gauge newGauge = Clonable.Clone<Gauge>(_gaugePopupTarget, null);
            AddGauge(newGauge);
            SelectSubObject(newGauge);
            if (UndoManager != null)
                UndoManager.Add(new UndoGaugeAddRemove(this, newGauge, Gauges.IndexOf(newGauge), false));
        }

        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RemoveMultipleItems();
        }
        /// <summary>
        /// Removes every selected gauge. With more than one, the undo items are grouped into one
        /// batch so a single undo restores them all. Each index is read before removal so undo can
        /// put the gauge back in its place; controls not found in Gauges are skipped.
        /// </summary>
        private void RemoveMultipleItems()
        {
            List<Control> items = _SelectionMgr.GetSelection(this);
            bool batch = items.Count > 1;
            if (batch) UndoManager?.BatchBegin(false);
            foreach (Control c in items)
            {
                Gauge Item = c as Gauge;
                int idx = Gauges.IndexOf(Item);
                if( -1 != idx)
                {
                    RemoveGauge(Item);
                    if (UndoManager != null) UndoManager.Add(new UndoGaugeAddRemove(this, Item, idx, true));
                }

            }
            if (batch) UndoManager?.BatchEnd();
        }

        /// <summary>
        /// Updates selection, the collection and the table size only when Common.RemoveControl
        /// reports that the control was removed; a null gauge is ignored.
        /// </summary>
        private void RemoveGauge(Gauge Item)
        {
            if (Item != null)
            {
                if (Common.RemoveControl(ref tableLayoutPanel1, Item, _Stacking))
                {
                    _SelectionMgr.Select(Item, false);
                    Item.Selected = false;
                    _Gauges.Remove(Item);
                    OnGaugeCountChanged();
                }
            }

        }

        /// <summary>
        /// Sets the context menu's enabled and visible states from the current selection and table
        /// contents, and picks the popup target.
        /// </summary>
        private void UpdateActionMenu()
        {
            List<Control> items = _SelectionMgr.GetSelection(this);
            _gaugePopupTarget = items.Count == 1 ? items[0] as Gauge : null;

            menuActionAddGauge.Enabled = (tableLayoutPanel1.Controls.Count < _MaxGauges);
            // Remove needs at least one selected gauge and fewer selected than gauges in the
            // table, so the last gauge can never be removed from the menu; Cut below requires the
            // same.
            menuActionRemoveGauge.Enabled = ((items.Count > 0) && (items.Count < (tableLayoutPanel1.Controls.Count)));
            menuActionPropGauge.Enabled = (items.Count > 0);
            // Moving is judged by PanelItemHelper for the popup target along the stacking
            // direction; with no single target these report whatever the helper returns for null.
            menuMovePrev.Enabled = PanelItemHelper.CanMoveItem(tableLayoutPanel1.Controls, _gaugePopupTarget, -1, Stacking == STACKING_TYPE.HORIZONTAL);
            menuMoveNext.Enabled = PanelItemHelper.CanMoveItem(tableLayoutPanel1.Controls, _gaugePopupTarget, 1, Stacking == STACKING_TYPE.HORIZONTAL);
            menuActionDuplicateGauge.Enabled = (menuActionAddGauge.Enabled && _gaugePopupTarget != null);
            menuCopy.Enabled = (items.Count > 0);
            menuCut.Enabled = (menuCopy.Enabled && menuActionRemoveGauge.Enabled);
            menuPaste.Enabled = Clipboard.ContainsData(CF_GAUGEPANEL);

            float has = 0;
            if (_gaugePopupTarget == null)
                menuEditLimits.Enabled = false;
            else
                menuEditLimits.Enabled =
                    AllowEditLimits && RDB.RDBGetHandleRead(_gaugePopupTarget.CurrentValue, "Has Limits", ref has) == 0 && has == 1;
            if (AppInfo.DesignMode)
                menuEditLimits.Visibility = BarItemVisibility.Never;

            // Reset watermarks is shown only at run time and only while the panel shows
            // watermarks.
            bool resetWaterMarks = !AppInfo.DesignMode && ShowWaterMarks;
            menuResetWatermarks.Visibility = resetWaterMarks ? BarItemVisibility.Always : BarItemVisibility.Never;

        }

        /// <summary>
        /// Decides whether the context menu may open. In design mode the menu is refreshed and then
        /// cancelled when the panel is read-only, itself selected, or has no selection. At run time
        /// the selection manager handles the click first, then the menu is cancelled for a
        /// read-only panel or a user lacking the panel-management permission.
        /// </summary>
        private void barManager1_QueryShowPopupMenu(object sender, DevExpress.XtraBars.QueryShowPopupMenuEventArgs e)
        {
            if (AppInfo.DesignMode)
            {
                UpdateActionMenu();
                e.Cancel = ReadOnly || Selected || !HasSelection;
                return;
            }
            else if (!AppInfo.DesignMode)
            {
                _SelectionMgr.HandleQueryShowPopupMenu(this, sender, e);
            }

            PopupHelper.FixFocusBehavior(this, sender, e);
            if (_ReadOnly || !ControlHelper.HasPermission(this, "AP: Manage Panels"))
            {
                e.Cancel = true;
                return;
            }
            UpdateActionMenu();
        }

        /// <summary>
        /// Opens the properties dialog for the popup target when there is one, titled with the
        /// gauge's current value; otherwise for the panel itself, titled with its name.
        /// </summary>
        private void barButtonItem3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PropertiesForm dlg = new PropertiesForm();
            if (_gaugePopupTarget != null)
            {
                dlg.Text = String.Format(PanelsResources.PropertiesTitle, _gaugePopupTarget.CurrentValue);
                dlg.SelectedObject = _gaugePopupTarget;
            }
            else
            {
                dlg.Text = String.Format(PanelsResources.PropertiesTitle, Name);
                dlg.SelectedObject = this;
            }
            dlg.ShowDialog();

        }

        // Properties
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_GRID_FONT")]
        [ConsoleBrowsable(true, false)]
        public Font AuxFont
        {
            // The font lives on the table control itself rather than in a field, and each gauge
            // gets the same instance when it is set.
            get { return tableLayoutPanel1.Font; }
            set
            {
                tableLayoutPanel1.Font = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).AuxFont = value;
                _Dirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_GRID_COLOR")]
        [ConsoleBrowsable(true, false)]
        public Color AuxTextColor
        {
            get { return tableLayoutPanel1.ForeColor; }
            set
            {
                tableLayoutPanel1.ForeColor = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).AuxTextColor = value;
                _Dirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_GRID_BACK_COLOR")]
        [ConsoleBrowsable(true, false)]
        public Color AuxBackColor
        {
            get { return _AuxBackColor; }
            set
            {
                _AuxBackColor = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).AuxBackColor = value;
                _Dirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_GRID_HEIGHT")]
        [ConsoleBrowsable(true, false)]
        public int AuxHeight
        {
            get { return _AuxHeight; }
            set
            {
                _AuxHeight = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).AuxHeight = value;
                _Dirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_GRID_LINES")]
        [ConsoleBrowsable(true, false)]
        public TableLayoutPanelCellBorderStyle AuxGridLines
        {
            get { return _AuxGridLines; }
            set
            {
                _AuxGridLines = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).AuxGridLines = value;
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "PANEL_STACKING")]
        [ConsoleBrowsable(true, false)]
        public STACKING_TYPE Stacking
        {
            get { return _Stacking; }
            // Does nothing when the value is unchanged; otherwise transposes the existing gauges
            // into the new orientation before resizing the table for it.
            set
            {
                if (_Stacking != value)
                {
                    _Stacking = value;
                    Common.TransposeControls(ref tableLayoutPanel1, _Stacking);
                    OnGaugeCountChanged();
                    _Dirty = true;
                }

            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_SHAPE_TYPE")]
        public ValidBackgroundLayerShapeType ShapeType
        {
            // Values are cast straight to the library's BackgroundLayerShapeType, so the numbers
            // in ValidBackgroundLayerShapeType must stay equal to that library's members.
            get { return _ShapeType; }
            set
            {
                _ShapeType = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).ShapeType = (DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType)value;
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_SHAPE_TYPE_INNER")]
        public ValidInnerBackgroundLayerShapeType ShapeTypeInner
        {
            get { return _ShapeTypeInner; }
            set
            {
                _ShapeTypeInner = value;
                // NONE hides the inner layer on each gauge and leaves its previous inner shape
                // untouched.
                bool show = !(_ShapeTypeInner == ValidInnerBackgroundLayerShapeType.NONE);
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    ((Gauge)c).ShowShapeInner = show;
                    if (show)
                        ((Gauge)c).ShapeTypeInner = (DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType)value;
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_STYLE")]
        [ConsoleBrowsable(true, false)]
        public ValidBackgroundLayerShapeType Style
        {
            // Same value as ShapeType; setting it also picks the inner shape of the same name, so
            // choosing TEAL gives a TEAL outer and a TEAL inner layer.
            get { return _ShapeType; }
            set { 
  
                ShapeType = value;

                switch (value)
                {
                    case ValidBackgroundLayerShapeType.BLACK:
                        ShapeTypeInner = ValidInnerBackgroundLayerShapeType.BLACK;
                        break;
                    case ValidBackgroundLayerShapeType.WHITE:
                        ShapeTypeInner = ValidInnerBackgroundLayerShapeType.WHITE;
                        break;
                    case ValidBackgroundLayerShapeType.COSMIC:
                        ShapeTypeInner = ValidInnerBackgroundLayerShapeType.COSMIC;
                        break;
                    case ValidBackgroundLayerShapeType.BROWN:
                        ShapeTypeInner = ValidInnerBackgroundLayerShapeType.BROWN;
                        break;
                    case ValidBackgroundLayerShapeType.GRAY:
                        ShapeTypeInner = ValidInnerBackgroundLayerShapeType.GRAY;
                        break;
                    case ValidBackgroundLayerShapeType.LTBLUE:
                        ShapeTypeInner = ValidInnerBackgroundLayerShapeType.LTBLUE;
                        break;
                    case ValidBackgroundLayerShapeType.TEAL:
                        ShapeTypeInner = ValidInnerBackgroundLayerShapeType.TEAL;
                        break;
                    case ValidBackgroundLayerShapeType.SILVER:
                        ShapeTypeInner = ValidInnerBackgroundLayerShapeType.SILVER;
                        break;
                }

            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_SCALE_COLOR")]
        [ConsoleBrowsable(true, false)]
        public Color ScaleColor
        {
            get { return _ScaleColor; }
            set
            {
                _ScaleColor = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).ScaleColor = value;
                _Dirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_LABEL")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_LABEL_COLOR")]
        [ConsoleBrowsable(true, false)]
        public Color LabelColor
        {
            get { return _LabelColor; }
            set
            {
                _LabelColor = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).LabelColor = value;
                _Dirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_LABEL")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_LABEL_FONT")]
        [ConsoleBrowsable(true, false)]
        public Font LabelFont
        {
            get { return _LabelFont; }
            set
            {
                _LabelFont = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).LabelFont = value;
                _Dirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_SCALE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_SCALE_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_SCALE_FONT_DESC")]
        [ConsoleBrowsable(true, false)]
        public Font ScaleFont
        {
            get { return _ScaleFont; }
            set
            {
                _ScaleFont = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).ScaleFont = value;
                _Dirty = true;
            }
        }

        // Data properties
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_PRECISION")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.PRECISION_TYPE Precision
        {
            get { return _Precision; }
            set
            {
                _Precision = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).Precision = value;

                // In design mode the change is shown at once by refreshing every gauge, rather
                // than waiting for the next update cycle.
                if (AppInfo.DesignMode)
                {
                    ((IConsolePanel)this).OnUpdateData();
                    OnUpdateUI();
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_UNITS")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.UNIT_SYSTEM_TYPE Units
        {
            get { return _Units; }
            set
            {
                _Units = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).UnitSystem = value;

                if (AppInfo.DesignMode)
                {
                    ((IConsolePanel)this).OnUpdateData();
                    OnUpdateUI();
                }
                _Dirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_LABEL")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_LABEL_FIELD")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.LABEL_FIELD_TYPE LabelField
        {
            get { return _LabelField; }
            set
            {
                _LabelField = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).LabelField = value;
                _Dirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_SHOW_WATERMARKS")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_PANEL_SHOW_WATERMARKS_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowWaterMarks
        {
            get { return _ShowWaterMarks; }
            set
            {
                _ShowWaterMarks = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).ShowWaterMarks = value;
                _Dirty = true;
            }
        }

        [ConsoleBrowsableObjects()]
        public SmartCollection<Gauge> Gauges
        {
            // Renumbers every gauge's DisplayName from 1 in list order on each read, so names
            // always follow the current order; the setters and dirty flag that iterate Gauges also
            // trigger this.
            get
            {
                int count = 1;
                foreach (Gauge g in _Gauges)
                {
                    g.DisplayName = String.Format(PanelsResources.GAUGE_NAME, count);
                    count++;
                }
                return _Gauges;

            }
        }

        /// <summary>
        /// Returns a new collection built from Gauges on each read, so changes to it do not alter
        /// the panel's list.
        /// </summary>
        public SmartCollection<Control> Items
        {
            get
            {
                return new SmartCollection<Control>(Gauges);
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_SHOW_GRID")]
        [ConsoleBrowsable(true, false)]
        public bool ShowGrid
        {
            get { return _ShowGrid; }
            set {
                _ShowGrid = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).ShowGrid = value;
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_GRID_MODE")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_GRID_MODE_DESC")]
        [ConsoleBrowsable(true, false)]
        public Gauge.GRID_MODE GridMode
        {
            get { return _GridMode; }
            set
            {
                _GridMode = value;
                // Unlike the other setters this walks Gauges instead of the table controls, which
                // also renumbers the display names.
                foreach (Gauge gauge in Gauges)
                {
                    gauge.GridMode = value;
                }

                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_ERROR_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GAUGE_PANEL_ERROR_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color ErrorColor
        {
            get { return _ErrorColor; }
            set { _ErrorColor = value;
                foreach (Control c in tableLayoutPanel1.Controls)
                    ((Gauge)c).ErrorColor = value;
                _Dirty = true;
            }
        }

        /// <summary>
        /// Tells the hosting panel container that the given object is now the selected sub-object;
        /// nothing happens when no host is found.
        /// </summary>
        void SelectSubObject( object o )
        {
            IConsolePanelHost parent = PanelItemHelper.FindConsolePanelHost(this);
            if (parent != null)
            {
                List<object> items = new List<object>();
                items.Add(o);
                parent.SubObjectsSelected(items);
            }
        }

        /// <summary>
        /// Rebuilds _Gauges from the table's control order, skipping any control that is not a
        /// gauge; used after moves, which reorder only the table.
        /// </summary>
        void UpdateCollection()
        {
            List<Gauge> finalGauges = new List<Gauge>();
            foreach (Control c in tableLayoutPanel1.Controls)
            {
                Gauge gauge = c as Gauge;
                if (gauge != null)
                    finalGauges.Add(gauge);
            }
            _Gauges.Reset(finalGauges);
        }

        /// <summary>
        /// Moves the popup target by iOffset cells along the stacking direction. The old cell is
        /// captured before the move because UndoGaugeMove reads the new cell itself; dirty marking,
        /// collection rebuild, selection and undo happen only if the move succeeded.
        /// </summary>
        void MoveItem(int iOffset)
        {
            TableLayoutPanelCellPosition posOld = tableLayoutPanel1.GetPositionFromControl(_gaugePopupTarget);
            if (PanelItemHelper.MoveItem(tableLayoutPanel1.Controls, _gaugePopupTarget, iOffset,
                Stacking == STACKING_TYPE.HORIZONTAL))
            {
                _Dirty = true;
                UpdateCollection();
                SelectSubObject(_gaugePopupTarget);
                if (UndoManager != null)
                    UndoManager.Add(new UndoGaugeMove(this, _gaugePopupTarget, posOld));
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

        private void menuCut_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CutCopy(true);
        }

        private void menuCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CutCopy(false);
        }

        /// <summary>
        /// Menu and keyboard cut and copy always put the data on the clipboard; Cut additionally
        /// removes the selection.
        /// </summary>
        void CutCopy(bool Cut)
        {
            CutCopyRemove(Cut, true);
        }

        /// <summary>
        /// Does nothing without a selection. Only selected controls that implement
        /// IXmlNodeSerialize are copied. Cut with Copy false, as the Delete key uses, removes the
        /// selection without touching the clipboard; removal always uses the full selection, not
        /// just the serializable items.
        /// </summary>
        void CutCopyRemove(bool Cut, bool Copy)
        {
            List<Control> items = _SelectionMgr.GetSelection(this);
            if (items.Count == 0) return;

            List<IXmlNodeSerialize> serializableItems = new List<IXmlNodeSerialize>();
            foreach (Control c in items)
            {
                IXmlNodeSerialize serializable = c as IXmlNodeSerialize;
                if (serializable != null)
                    serializableItems.Add(serializable);
            }

            if (Copy)
                ClipboardHelper.CopyItems(CF_GAUGEPANEL, serializableItems);
            if (Cut)
                RemoveMultipleItems();

        }

        /// <summary>
        /// Builds one new gauge per Items/Item/Properties node on the clipboard, each added after
        /// the current popup target, or at the end when there is none. Empty or missing data and an
        /// empty item list end the paste; more than one item is grouped into one undo batch.
        /// </summary>
        void Paste()
        {
            string data = (string)Clipboard.GetData(CF_GAUGEPANEL);

            if (String.IsNullOrEmpty(data)) return;
            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(data);

            XmlNodeList items = xdoc.SelectNodes("Items/Item/Properties");

            if (items.Count == 0) return;
            if (items.Count > 1) UndoManager?.BatchBegin(false);

            List<Control> PreviousSelection = _SelectionMgr.GetSelection(this);

            // Clears the selection before adding so the pasted gauges are not mixed with the old
            // selection; if nothing could be added, for example because the table is full, the old
            // selection is restored below.
            foreach (Gauge g in Gauges)
                _SelectionMgr.Select(g, false);

            int GaugesCreated = 0;
            foreach (XmlNode item in items)
            {
                Gauge gauge = new Gauge(this);

                if (AddGauge(gauge, item, _gaugePopupTarget))
                {
                    UndoManager?.Add(new UndoGaugeAddRemove(this, gauge, Gauges.IndexOf(gauge), false));
                    // Only a single pasted gauge is selected in the host; a multi-item paste
                    // leaves the host selection unchanged.
                    if (items.Count == 1)
                    {
                        SelectSubObject(gauge);
                    }
                    GaugesCreated += 1;
                }
            }
            if (items.Count > 1) UndoManager?.BatchEnd();

            if (GaugesCreated > 0)
            {
                if (AppInfo.DesignMode)
                {
                    ((IConsolePanel)this).OnUpdateData();
                    OnUpdateUI();
                }
            }
            else
            {
                foreach (Control selectedControl in PreviousSelection)
                    _SelectionMgr.Select(selectedControl, true);
            }
        }

        private void menuPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Paste();
        }

        /// <summary>
        /// In design mode, key-down messages (0x0100 is the Windows key-down message) are handled
        /// here: Delete removes the selection without copying, and Control with no other modifier
        /// plus C, X or V copies, cuts or pastes. Every message is still passed on to the base
        /// class.
        /// </summary>
        protected override bool ProcessKeyPreview(ref System.Windows.Forms.Message m)
        {
            if (AppInfo.DesignMode && m.Msg == 0x0100)
            {
                if ((int)m.WParam == (int)Keys.Delete)
                {
                    CutCopyRemove(true, false);
                }
                else if (ModifierKeys == Keys.Control)
                {
                    switch ((Keys)(int)m.WParam)
                    {
                        case Keys.C: CutCopy(false); break;
                        case Keys.X: CutCopy(true); break;
                        case Keys.V: Paste(); break;
                        default: break;
                    }
                }
            }
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>
        /// The menu item is enabled only with a single target, so _gaugePopupTarget is set when
        /// this runs.
        /// </summary>
        private void menuEditLimits_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            EditChannelLimits(_gaugePopupTarget.CurrentValue);
        }

        private void menuResetWatermarks_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _gaugePopupTarget?.ResetWatermarks();
        }

        /// <summary>
        /// Outer background choices; each number is passed unchanged to the library's shape enum,
        /// so values must not be renumbered.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum ValidBackgroundLayerShapeType
        {
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_WHITE")]
            WHITE = 28,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_COSMIC")]
            COSMIC = 46,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_BROWN")]
            BROWN = 30,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_BLACK")]
            BLACK = 32,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_GRAY")]
            GRAY = 34,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_LTBLUE")]
            LTBLUE = 41,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_TEAL")]
            TEAL = 42,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_SILVER")]
            SILVER = 50,
        }

        /// <summary>
        /// Inner background choices, matching the outer list plus NONE, which is never cast because
        /// setters check for it and hide the inner layer instead.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum ValidInnerBackgroundLayerShapeType
        {
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_NONE")]
            NONE = -1,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_WHITE")]
            WHITE = 28,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_COSMIC")]
            COSMIC = 46,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_BROWN")]
            BROWN = 30,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_BLACK")]
            BLACK = 32,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_GRAY")]
            GRAY = 34,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_LTBLUE")]
            LTBLUE = 41,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_TEAL")]
            TEAL = 42,
            [DescriptionLocalized(typeof(PanelsResources), "GAUGE_BACKGROUND_SILVER")]
            SILVER = 50,
        }

    }
}
