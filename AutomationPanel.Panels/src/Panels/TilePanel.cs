/*
 * TilePanel is a console panel that holds up to 48 item controls (buttons, indicators, combo
 * boxes, channel items, text items and digital meters) inside an inner panel that is either a
 * FlowLayoutPanel or a TableLayoutPanel. The children of that inner panel are the live layout, and
 * _Items mirrors them in the same order for the property browser. ReadWrite loads and saves the
 * panel and its items as XML, AddItem and RemoveItem change both collections, and ResizeItems
 * sizes table cells and items from ItemWidth, ItemHeight and ButtonSpacing. In design mode,
 * context menus, clipboard keys, Alt+arrow keys and drag-and-drop rearrange items, and each change
 * is recorded through the nested undo classes. At run time, RadioClickDrag lets one mouse press
 * slide across radio buttons of the same channel until the mouse is released.
 */
using DevExpress.XtraBars;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Xml;
using System.Xml.Serialization;
using Console.Shared;
using Console.Panels.Components;

namespace Console.Panels
{
    [ConsolePanel]
    [DisplayNameLocalized(typeof(PanelsResources), "TILE_PANEL")]
    public class TilePanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport, IConsoleItemManager, ITilePanel2, ITilePanel
    {
        public enum LAYOUT_MODE
        {
            Flow,
            Table
        }

        /// <summary>
        /// AddItem refuses any item that would take the child count past this value, so with 48
        /// items present nothing more is added. UpdateMenuItems also disables the add submenu and
        /// paste once this count is reached.
        /// </summary>
        const int _MaxItems = 48;
        /// <summary>
        /// Shared converter for the Offset element: ReadWrite parses and writes it with the
        /// invariant culture, so a saved file reads back the same way on any locale.
        /// </summary>
        static System.Drawing.SizeConverter _sc = new SizeConverter();

        /// <summary>
        /// Starting column and row counts used when LayoutMode switches to Table; the grid grows
        /// past these minimums to fit the items.
        /// </summary>
        const int _nColsMin = 2;
        const int _nRowsMin = 3;
        /// <summary>
        /// Window messages that ProcessKeyPreview inspects: plain key presses for Delete and Ctrl
        /// shortcuts, and system key presses for the Alt+arrow table moves.
        /// </summary>
        const int WM_KEYDOWN = 0x0100;
        const int WM_SYSKEYDOWN = 0x0104;
        /// <summary>
        /// Clipboard format for copied tiles. CutCopyRemove writes it, Paste reads it, and the
        /// paste menu item is enabled only while the clipboard holds it.
        /// </summary>
        const string CF_TILEPANEL = "CF_TILEPANEL";
        /// <summary>
        /// Set only while DoDragDropTile runs its modal drag and reset to null afterwards. DragOver
        /// refuses the drop when it is null, and DragDrop reads the grab offset and the tile from
        /// it.
        /// </summary>
        DragDropHelper _DragDrop = null;
        /// <summary>
        /// Data format that tags an in-panel tile move, so DragOver and DragDrop ignore any other
        /// dragged data.
        /// </summary>
        const string CF_MOVETILE = "CF_MOVETILE";
        /// <summary>
        /// The radio button where a click-drag began. While it is set, IsRadio accepts only radio
        /// buttons of the same channel.
        /// </summary>
        ButtonPanelButton _MouseStateStart = null;
        /// <summary>
        /// The radio button currently under the cursor during a click-drag; it is the one shown as
        /// checked.
        /// </summary>
        ButtonPanelButton _MouseState = null;
        bool _RadioClickDrag = false;
        SelectionMgr _SelectionMgr = new SelectionMgr();
        /// <summary>
        /// Inner container that holds every item. The LayoutMode setter replaces it with a new
        /// panel, and its Controls collection is the object locked around every item loop.
        /// </summary>
        Panel _Panel = new FlowLayoutPanel();
        /// <summary>
        /// The first color assigned to BackColor while this is still Transparent becomes the skin
        /// color; see the BackColor setter.
        /// </summary>
        Color _SkinBackColor = Color.Transparent;
        bool _ShowGreenLimit = true;
        Color _BackColorOverride = Color.Transparent;
        string _ID = "";
        /// <summary>
        /// -1 means no circuit. Any other value is pushed to every item by the CircuitIndex setter
        /// and to each new item by AddItem.
        /// </summary>
        int _CircuitIndex = -1;
        bool _Dirty = false;
        bool _ReadOnly = false;
        /// <summary>
        /// The cell under the mouse when the last popup menu was prepared in table mode, or (-1,
        /// -1) when there is none. AddItem places new items at this cell.
        /// </summary>
        System.Windows.Forms.TableLayoutPanelCellPosition _posTable = new TableLayoutPanelCellPosition(-1, -1);
        int _ItemHeight = 75;
        int _ItemWidth = 150;
        bool _UseSkin = true;
        /// <summary>
        /// Ordered mirror of the inner panel's children for the Items property. AddItem,
        /// RemoveItem, SetItems and UpdateCollection keep it in step with the child order.
        /// </summary>
        SmartCollection<System.Windows.Forms.Control> _Items = new SmartCollection<Control>();
        /// <summary>
        /// True while ReadWrite is reading. ResizeItems and ResizeItem do nothing while it is set,
        /// so a load resizes only once, at the end.
        /// </summary>
        bool _Loading = false;
        LAYOUT_MODE _LayoutMode = LAYOUT_MODE.Flow;
        bool _ShowTableGrid = false;
        bool _HideUndefinedValues = false;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem menuAddButton;
        private DevExpress.XtraBars.BarButtonItem menuRemoveItem;
        private DevExpress.XtraBars.BarButtonItem menuPropButton;
        private DevExpress.XtraBars.BarButtonItem menuDuplicateButton;
        /// <summary>
        /// The bar manager owns both popup menus: popupMenu1 is the context menu of the panel and
        /// its items, and popupMenu2 is the shorter menu returned by Actions.
        /// </summary>
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem menuMoveNext;
        private DevExpress.XtraBars.BarButtonItem menuMovePrev;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarSubItem barSubItem2;
        private DevExpress.XtraBars.BarButtonItem menuMoveFirst;
        private DevExpress.XtraBars.BarButtonItem menuMoveLast;
        private DevExpress.XtraBars.BarCheckItem menuShowTableGrid;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.XtraBars.BarButtonItem barButtonItem8;
        private DevExpress.XtraBars.BarButtonItem menuCut;
        private DevExpress.XtraBars.BarButtonItem menuCopy;
        private DevExpress.XtraBars.BarButtonItem menuPaste;
        private DevExpress.XtraBars.PopupMenu popupMenu2;
        private DevExpress.XtraBars.BarButtonItem menuAddDigitalMeter;
        private DevExpress.XtraBars.BarButtonItem menuEditLimits;

        /// <summary>
        /// When true, StartDragging takes over a press on a radio button and captures the mouse, so
        /// the check follows the cursor across the channel's radio buttons until release.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "TILEPANEL_RADIOCLICKDRAG")]
        [DescriptionLocalized(typeof(PanelsResources), "TILEPANEL_RADIOCLICKDRAG_DESC")]
        public bool RadioClickDrag
        {
            get { return _RadioClickDrag; }
            set
            {
                _RadioClickDrag = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// InitializeComponent has to run first because barManager1 and popupMenu1 are created
        /// there and are used just below. The inner panel is docked to fill the space left by the
        /// bar dock controls.
        /// </summary>
        public TilePanel()
        {
            Anchor = AnchorStyles.None;
            this.InitializeComponent();

            _Panel.Dock = DockStyle.Fill;
            Controls.Add(_Panel);
            // Read once here and exposed to items through ITilePanel.ShowGreenLimit.
            _ShowGreenLimit = Console.Shared.INI.ShowGreenLimit();

            // The panel is registered with AutomatedProperties only while it has a window handle,
            // and it is unregistered when that handle goes away.
            HandleCreated += new EventHandler(TilePanel_HandleCreated);
            HandleDestroyed += new EventHandler(TilePanel_HandleDestroyed);

            barManager1.SetPopupContextMenu(_Panel, popupMenu1);
            barManager1.ShortcutItemClick += new ShortcutItemClickEventHandler(BarManager1_ShortcutItemClick);

            // These handlers receive mouse input from the whole panel while StartDragging holds
            // capture, which is what makes a radio click-drag work across children.
            MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);

            // Growing the panel adds table cells through PadTableCells; shrinking it removes none.
            Resize += new EventHandler(TilePanel_Resize);
        
            // Tile drag-and-drop is wired only in design mode. At run time, neither DragOver nor
            // DragDrop is hooked up.
            if (AppInfo.DesignMode)
            {
                AllowDrop = true;
                DragOver += new DragEventHandler(this.TilePanel_DragOver);
                DragDrop += new DragEventHandler(this.TilePanel_DragDrop);
            }
        }

        /// <summary>
        /// Adds table columns and rows until the cells cover the new size; PadTableCells does
        /// nothing in flow mode.
        /// </summary>
        private void TilePanel_Resize(object sender, EventArgs e)
        {
            PadTableCells();
        }

        /// <summary>
        /// Starts a modal drag of Tile to another table cell. The tile is serialized under
        /// CF_MOVETILE, and the helper records both the tile's own cell and the cell that was
        /// clicked, so the drop can keep the grab offset for tiles spanning several cells. The tile
        /// is hidden while DoDragDrop blocks and shown again when the drag ends, whether or not it
        /// moved.
        /// </summary>
        public void DoDragDropTile(System.Windows.Forms.Control Tile, Point Position)
        {
            if (!IsTable())
                return;

            var cpi = Tile as IConsolePanelItem;
            if (null == cpi)
                return;

            var tbl = _Panel as TableLayoutPanel;
            var dataObject = new DataObject();
            ClipboardHelper.CopyItem(CF_MOVETILE, Tile as IXmlNodeSerialize, dataObject);

            DragDropEffects DragDropEffects = DragDropEffects.Move;

            _DragDrop = new DragDropHelper();
            _DragDrop.CreateCursors(Tile, DragDropEffects);
            _DragDrop.TileCell = tbl.GetCellPosition(Tile);
            // ClickCell minus TileCell is the grab offset. For example, pressing the right half of
            // a two-wide tile whose cell is column 3 gives ClickCell column 4 and an offset of one
            // column.
            _DragDrop.ClickCell = HitTest(tbl, Position);

            Tile.Visible = false;
            _DragDrop.DoDragDrop(this, dataObject, DragDropEffects);
            Tile.Visible = true;
            _DragDrop = null;
        }

        /// <summary>
        /// Only CF_MOVETILE drops are handled. The cursor is shifted back by the grab offset in
        /// pixels, at ItemWidth + ButtonSpacing per column and ItemHeight + ButtonSpacing per row,
        /// so the hit test finds the tile's new top-left cell. With 150 and 5 and an offset of one
        /// column, the point moves 155 pixels left.
        /// </summary>
        private void TilePanel_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(CF_MOVETILE))
            {
                Point NewPos = Cursor.Position;
                NewPos.X -= (ItemWidth + ButtonSpacing) * (_DragDrop.ClickCell.Column - _DragDrop.TileCell.Column);
                NewPos.Y -= (ItemHeight + ButtonSpacing) * (_DragDrop.ClickCell.Row - _DragDrop.TileCell.Row);

                var tbl = _Panel as TableLayoutPanel;
                TableLayoutPanelCellPosition posNew = HitTest(tbl, NewPos);
                TableLayoutPanelCellPosition posOld = _DragDrop.TileCell;
                // Dropping on the original cell changes nothing and records no undo step.
                if (posOld.Column == posNew.Column && posOld.Row == posNew.Row)
                    return;

                // change position
                (_DragDrop.Tile as IConsolePanelItem).TablePos = posNew;
                // UndoTileMoveTable reads the new position from the tile in its constructor, so it
                // must be created after TablePos has been assigned.
                UndoTileMoveTable Undo = new UndoTileMoveTable(this, _DragDrop.Tile, posOld);
                UndoManager?.Add(Undo);
            }
        }

        /// <summary>
        /// Sets the allowed effect while a tile is dragged. Effect starts as None, so every early
        /// return refuses the drop; Move is set only once the edge check, the grab-offset shift and
        /// the free-cell scan have all passed.
        /// </summary>
        private void TilePanel_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(CF_MOVETILE))
            {
                e.Effect = DragDropEffects.None;

                if (null == _DragDrop)
                    return;

                if (!IsTable())
                    return;
                else
                {
                    // e.X and e.Y are screen coordinates. HitTest and PointToClient both expect
                    // screen points.
                    Point Position = new Point(e.X, e.Y);

                    // do not allow if too close to edge
                    if (0 < ButtonSpacing)
                    {
                        Point pt = PointToClient(Position);
                        // The point must stay at least ButtonSpacing + 1 pixels inside the right
                        // and bottom edges of the client area. This check applies only when
                        // spacing is positive.
                        pt.X += ButtonSpacing + 1;
                        pt.Y += ButtonSpacing + 1;
                        var rc = ClientRectangle;
                        if (pt.X >= rc.Right || pt.Y >= rc.Bottom)
                            return;
                    }

                    var tbl = _Panel as TableLayoutPanel;

                    // move it
                    TableLayoutPanelCellPosition posNew = HitTest(tbl, Position);
                    // Subtracting the grab offset turns the cell under the cursor into the tile's
                    // top-left cell. A result left of column 0 or above row 0 refuses the drop.
                    posNew.Column -= (_DragDrop.ClickCell.Column - _DragDrop.TileCell.Column);
                    posNew.Row -= (_DragDrop.ClickCell.Row - _DragDrop.TileCell.Row);

                    if (posNew.Row < 0 || posNew.Column < 0)
                        return;

                    // make sure positions are available
                    var cpi = _DragDrop.Tile as IConsolePanelItem;
                    // Multipliers below 1 count as a single cell. Each cell the tile would cover
                    // must be empty or hold the dragged tile itself, so a tile can be dropped
                    // partly over its old position.
                    int nWidth = Math.Max(1, cpi.WidthMultiplier);
                    int nHeight = Math.Max(1, cpi.HeightMultiplier);
                    for (int c = 0; c < nWidth; c++)
                        for (int r = 0; r < nHeight; r++)
                        {
                            var ctl = tbl.GetControlFromPosition(posNew.Column + c, posNew.Row + r);
                            if (null != ctl)
                                if (ctl != _DragDrop.Tile)
                                    return;
                        }

                    // we are allowed
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Called for each tile in design mode only. It hooks Tile_MouseDown of the concrete
        /// TilePanel onto the control returned by TransControl.Add for the tile; other ITilePanel
        /// implementations are left alone.
        /// </summary>
        public static void RegisterTileDragDrop(ITilePanel TilePanel, Control Tile)
        {
            if (!AppInfo.DesignMode)
                return;

            var Panel = TilePanel as TilePanel;
            if (null == Panel)
                return;

            Control trasp = TransControl.Add(Tile);
            trasp.MouseDown += new MouseEventHandler(Panel.Tile_MouseDown);
        }

        /// <summary>
        /// Walks up from c's parent and returns the first ancestor that is a TilePanel, or null
        /// when there is none. c itself is never tested.
        /// </summary>
        static private TilePanel GetParentTilePanel(Control c)
        {
            while (null != c)
            {
                var parent = c.Parent;
                var tilePanel = parent as TilePanel;
                if (null != tilePanel)
                    return tilePanel;

                c = parent;
            }

            return null;
        }

        /// <summary>
        /// Only a plain left press starts a tile drag: a press with any modifier key held, or with
        /// another mouse button, does nothing here. The owning panel is found from the clicked
        /// control and must be in table mode. The drag then runs on the nearest ancestor that is an
        /// IConsolePanelItem, using the cursor's screen position.
        /// </summary>
        private void Tile_MouseDown(object sender, MouseEventArgs e)
        {
            var keys = System.Windows.Forms.Control.ModifierKeys;
            if (Keys.None != keys)
                return;

            if (MouseButtons.Left != e.Button)
                return;

            // find main control
            var ctl = sender as System.Windows.Forms.Control;
            var panel = GetParentTilePanel(ctl);
            if (null == panel)
                return;
            else if (!panel.IsTable())
                return;
            while (null != ctl)
            {
                var cpi = ctl as IConsolePanelItem;
                if (null != cpi)
                    break;

                ctl = ctl.Parent;
            }

            // start it
            if (null != ctl)
                panel.DoDragDropTile(ctl, System.Windows.Forms.Cursor.Position);
        }

        /// <summary>
        /// Returns c as a radio ButtonPanelButton, or null. While a click-drag is active, a radio
        /// button whose Channel differs from the start button's, compared without case, also gives
        /// null, so the drag never crosses channels.
        /// </summary>
        ButtonPanelButton IsRadio(Control c)
        {
            var button = c as ButtonPanelButton;
            if (null == button) return null;
            if (ButtonPanelButton.BUTTON_TYPE.RADIO != button.ButtonType) return null;
            if ((null != _MouseStateStart) && (0 != String.Compare(button.Channel, _MouseStateStart.Channel, true))) return null;
            return button;
        }

        /// <summary>
        /// Ends a radio click-drag. The dragging flag is cleared on the start channel's radio
        /// buttons, capture is released, and PerformClick runs on the button under the cursor only
        /// when it reports Checked as false. Both state fields are then cleared, so IsRadio stops
        /// filtering by channel.
        /// </summary>
        void OnMouseUp(object sender, MouseEventArgs e)
        {
            var btn = _MouseState;
            EnableDragging(false, btn);
            this.Capture = false; // stop mouse capture
            if ((null != btn) && (false == btn.Checked))
                ((IPanelButton)btn).PerformClick();
            _MouseState = null;
            _MouseStateStart = null;
        }

        /// <summary>
        /// Finds the radio button under the cursor during a click-drag. NewState starts as the
        /// start button, so a position outside the panel, or inside it but over no matching radio
        /// button, falls back to the button where the drag began.
        /// </summary>
        void OnMouseMove(object sender, MouseEventArgs e)
        {
            bool InTile = ClientRectangle.Contains(e.Location);
            ButtonPanelButton NewState = _MouseStateStart;

            // find the matching control
            if (InTile)
            {
                // Item rectangles are compared in screen coordinates because the items are
                // children of the inner panel, not of this control.
                Point MouseScreen = this.PointToScreen(e.Location);
                foreach (Control ctl in _Panel.Controls)
                {
                    var button = IsRadio(ctl);
                    if (null != button)
                    {
                        var rc = ctl.ClientRectangle;
                        rc = ctl.RectangleToScreen(rc);
                        if (rc.Contains(MouseScreen))
                        {
                            NewState = button;
                            break;
                        }
                    }
                }
            }

            // change mouse state only if the state has changed
            if (NewState != _MouseState)
            {
                HandleMouseEnter(_MouseState, false);
                _MouseState = NewState;
                HandleMouseEnter(_MouseState, true);
            }
        }

        /// <summary>
        /// Called when a radio button is pressed. It returns false and leaves the press to the
        /// button when RadioClickDrag is off or sender is not a radio button. Otherwise it captures
        /// the mouse, flags the channel's buttons as dragging, records the start button, shows it
        /// as checked and returns true.
        /// </summary>
        public bool StartDragging(Control sender)
        {
            if (!_RadioClickDrag)
                return false;

            var btn = IsRadio(sender);
            if (null == btn)
                return false;

            this.Capture = true; // start mouse capture
            // EnableDragging runs before _MouseStateStart is set, so IsRadio does not filter
            // there; the channel filter comes from the button passed in.
            EnableDragging(true, btn);
            _MouseState = btn;
            _MouseStateStart = btn;
            HandleMouseEnter(btn, true);
            return true;
        }

        /// <summary>
        /// Sets or clears the Dragging flag on the radio buttons of UnderCursor's channel. An empty
        /// channel, or an UnderCursor that is not a button, leaves Channel empty, so every radio
        /// button is affected. When dragging starts, all buttons except the one under the cursor
        /// are repainted; HandleMouseEnter repaints that one. Clearing the flag does not repaint.
        /// </summary>
        void EnableDragging(bool Dragging, Control UnderCursor)
        {
            var button = UnderCursor as ButtonPanelButton;
            string Channel = "";
            if (null != button)
                Channel = button.Channel;

            foreach (var ctl in _Panel.Controls)
            {
                button = IsRadio(ctl as Control);
                if (null == button)
                    continue;

                // only operate on buttons in the channel
                if (Channel.Length > 0)
                    if (0 != String.Compare(button.Channel, Channel, true))
                        continue;

                // enable/disable dragging
                if (Dragging)
                {
                    button.Dragging = true;
                    if (UnderCursor != button)
                        button.UpdateAppearance();
                }
                else
                    button.Dragging = false;
            }
        }

        /// <summary>
        /// Null is ignored. Checked mirrors whether the cursor is over the button, and
        /// UpdateAppearance repaints it at once.
        /// </summary>
        void HandleMouseEnter(ButtonPanelButton btn, bool Enter)
        {
            if (null == btn)
                return;

            btn.Checked = Enter;
            btn.UpdateAppearance();
        }

        /// <summary>
        /// The bar manager's Ctrl shortcuts are cancelled when focus is outside this panel, for
        /// paste outside design mode, and while any item is editing, so those keys reach the
        /// focused editor instead.
        /// </summary>
        private void BarManager1_ShortcutItemClick(object sender, ShortcutItemClickEventArgs e)
        {
            e.Cancel = !ContainsFocus || (e.Item == menuPaste && !AppInfo.DesignMode) || IsEditing();
        }

        void TilePanel_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        void TilePanel_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }

        #region IRadioClickDrag
        bool ITilePanel.ShowGreenLimit
        {
            get { return _ShowGreenLimit; }
        }
        #endregion

        #region TilePanel interface
        /// <summary>
        /// Reassigning BackColor to itself reruns the setter below, which picks between the skin
        /// color and this override.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE_CUSTOM")]
        [DisplayNameLocalized(typeof(PanelsResources), "PANEL_BACKGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "PANEL_BACKGROUND_COLOR_DESC")]
        public Color BackColorOverride
        {
            get { return _BackColorOverride; }
            set
            {
                _BackColorOverride = value;
                IsDirty = true;
                this.BackColor = this.BackColor;
            }
        }

        /// <summary>
        /// The first value assigned while _SkinBackColor is Transparent is kept as the skin color.
        /// After that, any assignment applies the skin color when UseSkin is on, or
        /// BackColorOverride otherwise. For example, after a gray skin color has been captured,
        /// setting red with UseSkin on still shows gray.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                if (_SkinBackColor == Color.Transparent)
                    _SkinBackColor = value;
                base.BackColor = this.UseSkin ? _SkinBackColor : _BackColorOverride;
            }
        }

        /// <summary>
        /// Setting the value removes the panel from AutomatedProperties before the ID changes and
        /// adds it back afterwards.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Console.Shared.Resources), "APID")]
        [DescriptionLocalized(typeof(Console.Shared.Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                _Dirty = true;
            }
        }
        public IAutomationSupport AutomationParent
        {
            get;
            set;
        }

        private bool IsTable()
        {
            return LAYOUT_MODE.Table == LayoutMode;
        }

        /// <summary>
        /// Does nothing before the handle exists. The layouts are suspended so each item's update
        /// does not trigger a relayout, and Update paints the result at once. Every child must
        /// implement IConsolePanelItem, because the cast result is used without a check.
        /// </summary>
        public void OnUpdateUI()
        {
            if (!IsHandleCreated)
                return;
            _Panel.SuspendLayout();
            lock (_Panel.Controls)
            {
                foreach (Control ctl in _Panel.Controls)
                {
                    ctl.SuspendLayout();
                    (ctl as IConsolePanelItem).OnUpdateUI();
                    ctl.ResumeLayout();
                }
            }
            _Panel.ResumeLayout();
            _Panel.Update();
        }

        /// <summary>
        /// Forwards only to children that implement IUpdateHandles; other children are skipped.
        /// </summary>
        public void UpdateHandles()
        {
            lock (_Panel.Controls)
            {
                foreach (var ctl in _Panel.Controls)
                {
                    var item = ctl as IUpdateHandles;
                    if (null != item)
                        item.UpdateHandles();
                }
            }
        }

        /// <summary>
        /// Forwards to every child, which must implement IConsolePanelItem.
        /// </summary>
        public void OnUpdateData()
        {
            lock (_Panel.Controls)
            {
                foreach (var ctl in _Panel.Controls)
                    (ctl as IConsolePanelItem).OnUpdateData();
            }
        }

        /// <summary>
        /// "activated" is handled by queuing Refresh on the UI thread through BeginInvoke and is
        /// not passed on. Any other message goes to each item that already has a handle.
        /// </summary>
        public void OnMessage(string Message)
        {
            if (Message == "activated")
            {
                BeginInvoke(new Action(Refresh));
                return;
            }

            lock (_Panel.Controls)
            {
                foreach (Control ctl in _Panel.Controls)
                {
                    if (ctl.IsHandleCreated)
                    {
                        var item = ctl as IConsolePanelItem;
                        if (null != item)
                            item.OnMessage(Message);
                    }
                }
            }
        }

        /// <summary>
        /// The getter reports true when the panel's own flag or any item's flag is set. Setting
        /// true touches only the panel's flag, while setting false also clears every item, so
        /// saving clears the whole tree in one call.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                bool Dirty = _Dirty;
                lock (_Panel.Controls)
                {
                    foreach (var ctl in _Panel.Controls)
                        if ((ctl as IConsolePanelItem).IsDirty)
                        {
                            Dirty = true;
                            break;
                        }
                }
                return Dirty;
            }
            set
            {
                _Dirty = value;

                // also update items
                if (false == _Dirty)
                {
                    lock (_Panel.Controls)
                    {
                        foreach (var ctl in _Panel.Controls)
                        {
                            IConsolePanelItem item = ctl as IConsolePanelItem;
                            if (null != item)
                                item.IsDirty = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write-only. Setting -1 is stored but not pushed, so items keep their previous index; any
        /// other value is copied to each item.
        /// </summary>
        public int CircuitIndex
        {
            set
            {
                _CircuitIndex = value;
                if (_CircuitIndex != -1)
                {
                    lock (_Panel.Controls)
                    {
                        foreach (var ctl in _Panel.Controls)
                            (ctl as IConsolePanelItem).CircuitIndex = _CircuitIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the short menu only in design mode for a selected panel. Preparing it with (-1,
        /// -1) means no mouse cell, so in table mode _posTable is cleared and paste and the add
        /// submenu are disabled.
        /// </summary>
        public PopupMenu Actions
        {
            get
            {
                if (AppInfo.DesignMode && Selected)
                {
                    UpdateMenuItems(new Point(-1, -1));
                    return popupMenu2;
                }
                return null;
            }
        }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        /// <summary>
        /// The inner panel takes focus before the base state changes, so keyboard handling goes to
        /// this panel once it is selected.
        /// </summary>
        public override bool Selected
        {
            get
            {
                return base.Selected;
            }
            set
            {
                if (value)
                    _Panel?.Focus();

                base.Selected = value;
            }
        }

        /// <summary>
        /// Reads or writes the panel through one code path. On read, _Loading suppresses resizing
        /// until all items are in, and ResizeItems runs once at the end. Width, height, spacing,
        /// offset, items, border style and RadioClickDrag are handled by hand rather than through
        /// ReadWritePropertyElement, so older element names can still be read.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            if (Read)
                _Loading = true;

            Shared.Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");
            Shared.Xml.ReadWritePropertyElement<bool>(Read, node, this, "UseSkin", true);
            Shared.Xml.ReadWritePropertyElement<LAYOUT_MODE>(Read, node, this, "LayoutMode", LAYOUT_MODE.Flow);
            Shared.Xml.ReadWritePropertyElement<bool>(Read, node, this, "HideUndefinedValues", _HideUndefinedValues);
            Shared.Xml.ReadWritePropertyElement<Color>(Read, node, this, "BackColorOverride", Color.Transparent);
            Shared.Xml.ReadWritePropertyElement<bool>(Read, node, this, "VisibleEx", true);

            // for backwards compatibility
            if (Read)
            {
                XmlNode nTmp;

                // The prefix is the first of these names for which a "<prefix>Width" element
                // exists. For example, a file with ButtonWidth reads ButtonHeight, ButtonSpacing,
                // Buttons and ButtonBorderStyle. Files written here use "Item". If no match is
                // found, the prefix stays empty and the bare names Width, Height, Spacing, s and
                // BorderStyle are looked up.
                string[] items = { "Item", "Button", "Indicator", "Channel" };
                nTmp = null;
                string Type = "";
                foreach (var item in items)
                {
                    nTmp = node.SelectSingleNode(item + "Width");
                    if (null != nTmp)
                    {
                        Type = item;
                        break;
                    }
                }
                nTmp = node.SelectSingleNode(Type + "Width");
                // Int32.Parse throws on text that is not a whole number, which aborts the rest of
                // the read.
                if (null != nTmp)
                    ItemWidth = Int32.Parse(nTmp.InnerText);

                nTmp = node.SelectSingleNode(Type + "Height");
                if (null != nTmp)
                    ItemHeight = Int32.Parse(nTmp.InnerText);

                nTmp = node.SelectSingleNode(Type + "Spacing");
                if (null != nTmp)
                    ButtonSpacing = Int32.Parse(nTmp.InnerText);

                nTmp = node.SelectSingleNode("Offset");
                if (null != nTmp)
                    Offset = (Size)(_sc.ConvertFromInvariantString(nTmp.InnerText));

                // load Items
                XmlNode nItems = node.SelectSingleNode("Items");
                if (null == nItems)
                    nItems = node.SelectSingleNode(Type + "s");
                // An existing Items element is used; otherwise the old "<Type>s" list. If both are
                // missing, the panel loads no items.
                _Items.Clear();
                if (null != nItems && 0 < nItems.ChildNodes.Count)
                {
                    foreach (XmlNode nItem in nItems)
                    {
                        Control ctl = null;
                        // Unknown node names leave ctl null, and such an item is skipped.
                        if (nItem.Name == ButtonPanelButton._NodeName)
                            ctl = new ButtonPanelButton(this);
                        else if (nItem.Name == IndicatorPanelIndicator._NodeName)
                            ctl = new IndicatorPanelIndicator(this);
                        else if (nItem.Name == ComboBoxPanelComboBox._NodeName)
                            ctl = new ComboBoxPanelComboBox(this);
                        else if (nItem.Name == ChannelTableItem._NodeName || nItem.Name == "Item")
                            ctl = new ChannelTableItem(this);
                        else if (nItem.Name == TextItem._NodeName)
                            ctl = new TextItem(this);
                        else if (nItem.Name == DigitalMeter._NodeName)
                            ctl = new DigitalMeter(this);

                        if (null == ctl)
                            continue;
                        (ctl as IConsolePanelItem).ReadWrite(Read, nItem);
                        // Each item has already read its own node, so AddItem gets no node.
                        // AddItem returns false once 48 items are present; the result is not
                        // checked, so later nodes are refused in the same way.
                        AddItem(ctl, -1);
                    }
                }

                // The legacy border style, parsed by enum name, is applied to every item after the
                // items are loaded, so it overrides whatever each item read for itself.
                nTmp = node.SelectSingleNode(Type + "BorderStyle");
                if (null != nTmp)
                {
                    BorderStyles bs = (BorderStyles)Enum.Parse(typeof(BorderStyles), nTmp.InnerText);
                    lock (_Panel.Controls)
                    {
                        foreach (var item in _Panel.Controls)
                        {
                            IConsolePanelItem cpi = item as IConsolePanelItem;
                            if (null != cpi)
                                cpi.BorderStyleEx = (BorderStyles)bs;
                        }
                    }
                }

                // for compatibility, demoted out of ReadWritePropertyElement
                nTmp = node.SelectSingleNode("RadioClickDrag");
                // A value that TryParse cannot read leaves RadioClickDrag unchanged.
                if (null != nTmp)
                {
                    bool Addr = false;
                    if (Boolean.TryParse(nTmp.InnerText, out Addr))
                        RadioClickDrag = Addr;
                }
            }

            // save elements
            else
            {
                // Writing always uses the "Item" prefix, so the read side finds ItemWidth first on
                // reload.
                XmlNode xn;
                xn = node.OwnerDocument.CreateElement("ItemWidth");
                xn.InnerText = ItemWidth.ToString();
                node.AppendChild(xn);
                xn = node.OwnerDocument.CreateElement("ItemHeight");
                xn.InnerText = ItemHeight.ToString();
                node.AppendChild(xn);
                xn = node.OwnerDocument.CreateElement("ItemSpacing");
                xn.InnerText = ButtonSpacing.ToString();
                node.AppendChild(xn);
                xn = node.OwnerDocument.CreateElement("Offset");
                xn.InnerText = _sc.ConvertToInvariantString(Offset);
                node.AppendChild(xn);
                // RadioClickDrag is written only when true; when the element is absent, reading
                // leaves the current value.
                if (RadioClickDrag)
                {
                    xn = node.OwnerDocument.CreateElement("RadioClickDrag");
                    xn.InnerText = true.ToString();
                    node.AppendChild(xn);
                }

                // Each child is written under an element named by its NodeName, in child order,
                // and the read side maps those names back to item types.
                XmlNode xItems = node.OwnerDocument.CreateElement("Items");
                lock (_Panel.Controls)
                {
                    foreach (var item in _Panel.Controls)
                    {
                        IConsolePanelItem cpi = item as IConsolePanelItem;
                        XmlNode xItem = node.OwnerDocument.CreateElement(cpi.NodeName);
                        cpi.ReadWrite(Read, xItem);
                        xItems.AppendChild(xItem);
                    }
                }
                node.AppendChild(xItems);
            }

            // _Loading must be cleared before ResizeItems, which otherwise returns without doing
            // anything.
            if (Read)
            {
                _Loading = false;
                ResizeItems();
            }
        }

        /// <summary>
        /// Adds ctl at idx, or appends it when idx is -1. The control must implement
        /// IConsolePanelItem, or the cast throws. It returns false without changes when the panel
        /// already holds 48 items. The item's dirty flag is cleared and its circuit set before the
        /// optional node is read, so a loaded or pasted item starts clean unless reading marks it
        /// dirty.
        /// </summary>
        public bool AddItem(Control ctl, int idx, XmlNode node = null)
        {
            lock (_Panel.Controls)
            {
                if (_Panel.Controls.Count + 1 > _MaxItems)
                    return false;
                IConsolePanelItem cpi = (IConsolePanelItem)ctl;

                // Set Margin to space out children
                ctl.Margin = new Padding(0, 0, ButtonSpacing, ButtonSpacing);

                cpi.IsDirty = false;
                cpi.CircuitIndex = _CircuitIndex;
                if (null != node)
                    cpi.ReadWrite(true, node);
                _Panel.Controls.Add(ctl);
                if (-1 != idx)
                {
                    // The same index is used for the child order and for _Items, which keeps the
                    // two lists in step.
                    _Panel.Controls.SetChildIndex(ctl, idx);
                    _Items.Insert(idx, ctl);
                }
                else
                    _Items.Add(ctl);

                // table stuff
                if (IsTable())
                {
                    if (_posTable.Column != -1 && _posTable.Row != -1)
                        cpi.TablePos = _posTable;
                }
            }

            ResizeItems();
            _Dirty = true;
            return true;
        }

        /// <summary>
        /// The single selected item, or null when none or several are selected. Move, duplicate and
        /// property commands act only on this item.
        /// </summary>
        private Control _itemPopupTarget
        {
            get
            {
                var list = _SelectionMgr.GetSelection(this);
                if (1 != list.Count)
                    return null;
                return list[0];
            }
        }

        enum TableMoveDir
        {
            Up,
            Left,
            Right,
            Down
        }

        /// <summary>
        /// Checks whether a table tile can shift one cell in moveDir. posNew is the tile's top-left
        /// cell after the move, and posCheck is the far corner of its span after the move. Up and
        /// Left stop at row or column 0. Right and Down are limited by pixels: with ItemWidth 150,
        /// spacing 5 and a width of 800, far column 5 starts at 775 and is allowed, but column 6 at
        /// 930 is refused.
        /// </summary>
        bool CanMove(IConsolePanelItem cpiTile, TableMoveDir moveDir)
        {
            var tbl = _Panel as TableLayoutPanel;
            var ctlTile = cpiTile as Control;
            int nRowSpan = tbl.GetRowSpan(ctlTile);
            int nColSpan = tbl.GetColumnSpan(ctlTile);
            TableLayoutPanelCellPosition posNew = cpiTile.TablePos;
            TableLayoutPanelCellPosition posCheck = cpiTile.TablePos;
            switch (moveDir)
            {
                case TableMoveDir.Up:
                    if (posNew.Row <= 0)
                        return false;
                    posNew.Row--;
                    posCheck.Row = posNew.Row + nRowSpan - 1;
                    posCheck.Column += (nColSpan - 1);
                    break;

                case TableMoveDir.Left:
                    if (posNew.Column <= 0)
                        return false;
                    posNew.Column--;
                    posCheck.Column = posNew.Column + nColSpan - 1;
                    posCheck.Row += (nRowSpan - 1);
                    break;

                case TableMoveDir.Right:
                    posNew.Column++;
                    posCheck.Column = posNew.Column + nColSpan - 1;
                    posCheck.Row += (nRowSpan - 1);
                    break;

                case TableMoveDir.Down:
                    posNew.Row++;
                    posCheck.Row = posNew.Row + nRowSpan - 1;
                    posCheck.Column += (nColSpan - 1);
                    break;
            }

            // make sure it fits
            int nLeft = posCheck.Column * (ItemWidth + ButtonSpacing);
            int nTop = posCheck.Row * (ItemHeight + ButtonSpacing);
            var rc = ClientRectangle;
            if (nLeft >= rc.Right)
                return false;
            if (nTop >= rc.Bottom)
                return false;

            // get the control
            Control ctl = null;
            // Every cell of the moved span is scanned; a control other than the tile itself blocks
            // the move.
            for (int c = posNew.Column; (c <= posCheck.Column) && (null == ctl); c++)
                for (int r = posNew.Row; (r <= posCheck.Row) && (null == ctl); r++)
                {
                    ctl = tbl.GetControlFromPosition(c, r);
                    if (ctl == ctlTile)
                        ctl = null;
                }
            return null == ctl;
        }

        /// <summary>
        /// Enables and captions the popup menu items for the current selection. ptMouse is a screen
        /// point, or (-1, -1) for none. In table mode, paste and add also need an empty cell inside
        /// the grid under the mouse, and that cell is saved in _posTable for AddItem to use.
        /// </summary>
        private void UpdateMenuItems(Point ptMouse)
        {
            lock (_Panel.Controls)
            {
                // table-only stuff
                TableLayoutPanel tbl = null;
                bool bCanPaste = (_Panel.Controls.Count < _MaxItems);
                if (IsTable())
                {
                    tbl = _Panel as TableLayoutPanel;
                    if (bCanPaste)
                        bCanPaste = ptMouse.X != -1;

                    if (ptMouse.X != -1)
                    {
                        this._posTable = HitTest(tbl, ptMouse);
                        if (0 <= this._posTable.Column && 0 <= this._posTable.Row)
                        {
                            var ctlTest = tbl.GetControlFromPosition(this._posTable.Column, this._posTable.Row);
                            if (null != ctlTest)
                                bCanPaste = false;
                        }
                        else
                        {
                            this._posTable = new TableLayoutPanelCellPosition(-1, -1);
                            bCanPaste = false;
                        }
                    }
                    else
                    {
                        this._posTable = new TableLayoutPanelCellPosition(-1, -1);
                        bCanPaste = false;
                    }
                }

                // With one target, table mode relabels the four move items as Up, Down, Left and
                // Right and enables them through CanMove. Flow mode enables them by whether the
                // item can move toward the end or the start of the child order.
                if (null != _itemPopupTarget)
                {
                    menuRemoveItem.Enabled = _Panel.Controls.Count >= 1;
                    menuPropButton.Enabled = true;
                    menuMoveFirst.Caption = IsTable() ? PanelsResources.TILE_MOVE_UP : PanelsResources.TILE_MOVE_FIRST;
                    menuMoveLast.Caption = IsTable() ? PanelsResources.TILE_MOVE_DOWN : PanelsResources.TILE_MOVE_LAST;
                    menuMovePrev.Caption = IsTable() ? PanelsResources.TILE_MOVE_LEFT : PanelsResources.TILE_MOVE_PREV;
                    menuMoveNext.Caption = IsTable() ? PanelsResources.TILE_MOVE_RIGHT : PanelsResources.TILE_MOVE_NEXT;
                    if (IsTable())
                    {
                        var cpi = _itemPopupTarget as IConsolePanelItem;
                        menuMoveFirst.Enabled = CanMove(cpi, TableMoveDir.Up);
                        menuMovePrev.Enabled = CanMove(cpi, TableMoveDir.Left);
                        menuMoveNext.Enabled = CanMove(cpi, TableMoveDir.Right);
                        menuMoveLast.Enabled = CanMove(cpi, TableMoveDir.Down);
                    }
                    else
                    {
                        menuMoveNext.Enabled = menuMoveLast.Enabled = _Panel.Controls.GetChildIndex(_itemPopupTarget) < _Panel.Controls.Count - 1;
                        menuMovePrev.Enabled = menuMoveFirst.Enabled = _Panel.Controls.GetChildIndex(_itemPopupTarget) > 0;
                    }
                    menuDuplicateButton.Enabled = barSubItem2.Enabled;
                }
                else
                {
                    menuRemoveItem.Enabled = menuPropButton.Enabled = menuMoveNext.Enabled = menuMovePrev.Enabled = menuDuplicateButton.Enabled =
                        menuMoveFirst.Enabled = menuMoveLast.Enabled = false;
                }

                // Cut and copy need any selection. Paste also needs CF_TILEPANEL data on the
                // clipboard.
                var list = _SelectionMgr.GetSelection(this);
                menuCopy.Enabled = menuCut.Enabled = (list.Count > 0);
                barSubItem2.Enabled = bCanPaste;
                menuPaste.Enabled = (Clipboard.ContainsData(CF_TILEPANEL)) && bCanPaste;

                // special
                menuEditLimits.Enabled = false;
                if (list.Count == 1 && list[0].Name == "DigitalMeter")
                {
                    float val = 0;
                    DigitalMeter dm = (DigitalMeter)list[0];
                    menuEditLimits.Enabled = AllowEditLimits && (0 == Shared.RDB.RDBGetHandleRead(dm.Channel, "Has Limits", ref val) && (val == 1));
                    if (AppInfo.DesignMode)
                    {
                        menuEditLimits.Visibility = BarItemVisibility.Never;
                    }
                    else
                    {
                        menuEditLimits.Visibility = BarItemVisibility.Always;
                    }
                }
                else
                    menuEditLimits.Visibility = BarItemVisibility.Never;
            } // syncronized with control []

            // hide show table items if not table - done here to apply in design mode
            menuShowTableGrid.Enabled = IsTable();
        }

        /// <summary>
        /// True when any item is an IConsolePanelItemEditor that reports Editing. Going through
        /// Items also renumbers every item's DisplayName.
        /// </summary>
        bool IsEditing()
        {
            foreach (var item in Items)
            {
                var edit = item as IConsolePanelItemEditor;
                if ((null != edit) && edit.Editing)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// In design mode the menu is cancelled when the panel is read-only, when the panel itself
        /// is selected, or when nothing inside it is selected, and the permission checks below are
        /// skipped. At run time, the selection manager sees the request first; then the menu needs
        /// write access, the "AP: Manage Panels" permission and no item in the middle of an edit.
        /// </summary>
        private void barManager1_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e)
        {
            if (AppInfo.DesignMode)
            {
                // if selected, but our client is not selected, don't active it
                e.Cancel = ReadOnly || Selected || !HasSelection;
                UpdateMenuItems(e.Position);
                return;
            }
            else
            {
                _SelectionMgr.HandleQueryShowPopupMenu(this, sender, e);
            }

            PopupHelper.FixFocusBehavior(this);

            if (_ReadOnly || !ControlHelper.HasPermission(this, "AP: Manage Panels"))
            {
                e.Cancel = true;
                return;
            }
            else if (IsEditing())
            {
                e.Cancel = true;
                return;
            }

            UpdateMenuItems(e.Position);
        }

        /// <summary>
        /// Clears the selection, appends c, selects it in the host and records an undo step. The
        /// index is read after AddItem so the undo re-adds the item at the position it really got.
        /// The item also gets the panel's context menu.
        /// </summary>
        private void AddHelper(Control c)
        {
            foreach (var item in _Items)
                _SelectionMgr.Select(item, false);

            this.AddItem(c, -1);
            SelectSubObject(c);

            // undo
            UndoManager?.Add(new UndoTileAddRemove(this, c, _Panel.Controls.IndexOf(c), false));
            barManager1.SetPopupContextMenu(c, popupMenu1);
        }

        private void menuAddButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.AddHelper(new ButtonPanelButton(this));
        }

        private void menuAddIndicator_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddHelper(new IndicatorPanelIndicator(this));
        }

        private void menuAddChannel_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddHelper(new ChannelTableItem(this));
        }

        private void menuAddComboBox_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddHelper(new ComboBoxPanelComboBox(this));
        }

        private void barButtonItem4_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddHelper(new TextItem(this));
        }

        private void menuAddDigitalMeter_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddHelper(new DigitalMeter(this));
        }

        /// <summary>
        /// Does nothing unless exactly one item is selected.
        /// </summary>
        private void menuDuplicateItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (null != _itemPopupTarget)
                AddHelper(_itemPopupTarget.Clone<Control>(this));
        }

        private void menuRemoveItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            RemoveItemMultiple();
        }

        /// <summary>
        /// With several items selected, the removals are batched so one undo step restores all of
        /// them. Each item's child index is taken before it is removed, so undo puts it back at the
        /// same place.
        /// </summary>
        private void RemoveItemMultiple()
        {
            var list = _SelectionMgr.GetSelection(this);
            if (1 < list.Count)
                UndoManager?.BatchBegin(false);
            foreach (var item in list)
                if (null != item)
                {
                    int iIndex = _Panel.Controls.GetChildIndex(item);
                    RemoveItem(item);
                    UndoManager?.Add(new UndoTileAddRemove(this, item, iIndex, true));
                }
            if (1 < list.Count)
                UndoManager?.BatchEnd();
        }

        /// <summary>
        /// Removes the control from both collections without disposing it, so an undo record
        /// holding it can add it back.
        /// </summary>
        void RemoveItem(Control Item)
        {
            if (null != Item)
            {
                lock (_Panel.Controls)
                {
                    _Panel.Controls.Remove(Item);
                    _Items.Remove(Item);
                    _Dirty = true;
                }
            }
        }

        /// <summary>
        /// Shows a modal property dialog for the single selected item, or for the panel itself when
        /// there is no single target.
        /// </summary>
        private void menuPropItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            PropertiesForm dlg = new PropertiesForm();
            if (null != _itemPopupTarget)
            {
                IConsolePanelItem cpi = _itemPopupTarget as IConsolePanelItem;
                dlg.Text = String.Format(PanelsResources.PropertiesTitle, cpi.DisplayName);
                dlg.SelectedObject = _itemPopupTarget;
            }
            else
            {
                dlg.Text = String.Format(PanelsResources.PropertiesTitle, Name);
                dlg.SelectedObject = this;
            }
            dlg.ShowDialog();
        }

        /// <summary>
        /// Changing the mode rebuilds the inner panel. The current children are copied in order,
        /// the old panel is taken out, a new FlowLayoutPanel or TableLayoutPanel is docked in its
        /// place, and spacing and offset are applied again because spacing lives on the inner
        /// panel's padding. Setting the current mode again does nothing.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "TILE_PANEL_LAYOUT_MODE")]
        [DescriptionLocalized(typeof(PanelsResources), "TILE_PANEL_LAYOUT_MODE_DESC")]
        public LAYOUT_MODE LayoutMode
        {
            get
            {
                return _LayoutMode;
            }
            set
            {
                if (_LayoutMode == value)
                    return;

                SuspendLayout();

                Control[] ctl = null;
                int nWidth = -1;
                int nSpacing = 0;
                Size szOffset = new Size(0, 0);
                lock (_Panel.Controls)
                {
                    // save all the controls, and delete them out of the panel
                    if (null != _Panel)
                    {
                        nSpacing = ButtonSpacing;
                        szOffset = Offset;
                        ctl = new Control[_Panel.Controls.Count];
                        nWidth = _Panel.Width;
                        _Panel.Controls.CopyTo(ctl, 0);
                        Controls.Remove(_Panel);
                    }
                    // default minimum cols and rows
                    int nRows = _nRowsMin;
                    int nCols = _nColsMin;

                    // change it
                    switch (value)
                    {
                        case LAYOUT_MODE.Flow:
                            // new panel
                            _Panel = new FlowLayoutPanel();
                            barManager1.SetPopupContextMenu(_Panel, popupMenu1);

                            // start assigning
                            _LayoutMode = value;
                            _Panel.Dock = DockStyle.Fill;
                            this.Controls.Add(_Panel);
                            this.ButtonSpacing = nSpacing;
                            this.Offset = szOffset;
                            break;
                        case LAYOUT_MODE.Table:
                            TableLayoutPanel tbl = new TableLayoutPanel();
                            // The context menu is attached to the new table.
                            barManager1.SetPopupContextMenu(tbl, popupMenu1);

                            // new panel
                            _LayoutMode = value;
                            _Panel = tbl;
                            _Panel.Dock = DockStyle.Fill;
                            this.Controls.Add(_Panel);
                            this.ButtonSpacing = nSpacing;
                            this.Offset = szOffset;

                            // position each button
                            if (null != ctl)
                            {
                                // Items are placed row by row as a flow layout would wrap them at
                                // the old panel width. For example, with width 500, offset 0,
                                // ItemWidth 150 and spacing 5, each single-width item uses 155.
                                // The room left goes 500, 345, 190, 35, so the fourth item wraps
                                // to a new row.
                                int nCurWidth = nWidth - this.Offset.Width;
                                int nCurCol = 0;
                                int nCurRow = 0;
                                int nNextRow = 1;
                                foreach (var item in ctl)
                                {
                                    IConsolePanelItem cpi = (IConsolePanelItem)item;
                                    int nSpace = cpi.WidthMultiplier * (ItemWidth + ButtonSpacing);
                                    if (nSpace > nCurWidth)
                                    {
                                        // A wrapped row starts at the bottom row of the most
                                        // recently placed item.
                                        nCurRow = nNextRow;
                                        nCurCol = 0;
                                        nCurWidth = nWidth - this.Offset.Width;
                                    }
                                    cpi.TablePos = new TableLayoutPanelCellPosition(nCurCol, nCurRow);
                                    int nBottom = nCurRow + cpi.HeightMultiplier;
                                    nRows = Math.Max(nRows, nBottom);
                                    nNextRow = nBottom;
                                    nCurWidth -= nSpace;
                                    nCurCol += cpi.WidthMultiplier;
                                    nCols = Math.Max(nCols, nCurCol);
                                }
                            }
                            break;
                    }

                    // set the count of cols and rows
                    if (value == LAYOUT_MODE.Table)
                    {
                        TableLayoutPanel tbl = _Panel as TableLayoutPanel;
                        // The grid keeps at least the minimum counts and grows to cover every
                        // placed item.
                        tbl.ColumnCount = Math.Max(tbl.ColumnCount, nCols);
                        tbl.RowCount = Math.Max(tbl.RowCount, nRows);
                    }

                    // add the child control back to the panel
                    if (null != ctl && ctl.Length > 0)
                        _Panel.Controls.AddRange(ctl);
                    else
                    {
                        // With no items, the empty table still gets row and column styles for its
                        // initial counts.
                        TableLayoutPanel tbl = _Panel as TableLayoutPanel;
                        if (null != tbl)
                        {
                            EnsureRowExists(tbl, tbl.RowCount - 1);
                            EnsureColExists(tbl, tbl.ColumnCount - 1);
                        }
                    }

                    // set table pos
                    if (value == LAYOUT_MODE.Table)
                    {
                        // SetTablePos applies each item's cell and spans to the new table, adding
                        // rows or columns as needed and resizing items.
                        foreach (var ctlCur in _Panel.Controls)
                        {
                            IConsolePanelItem cpi = ctlCur as IConsolePanelItem;
                            ((ITilePanel)this).SetTablePos(cpi);
                        }
                    }
                }

                ResumeLayout(true);
                ResizeItems();

                bool bTable = IsTable();
                // Shortcut hints are shown only in table mode, where Alt+arrow moves tiles.
                menuMoveFirst.ShortcutKeyDisplayString = bTable ? PanelsResources.TILE_PANEL_MOVE_UP_SHORTCUT : "";
                menuMoveLast.ShortcutKeyDisplayString = bTable ? PanelsResources.TILE_PANEL_MOVE_DOWN_SHORTCUT : "";
                menuMoveNext.ShortcutKeyDisplayString = bTable ? PanelsResources.TILE_PANEL_MOVE_RIGHT_SHORTCUT : "";
                menuMovePrev.ShortcutKeyDisplayString = bTable ? PanelsResources.TILE_PANEL_MOVE_LEFT_SHORTCUT : "";

                IsDirty = true;
            }
        }

        /// <summary>
        /// The single-pixel cell borders shown by the grid are why ResizeItems, ResizeItem and
        /// HitTest each adjust sizes by 1 when this is on. In flow mode the value is only stored.
        /// </summary>
        public bool ShowTableGrid
        {
            get { return _ShowTableGrid; }
            set
            {
                _ShowTableGrid = value;
                if (IsTable())
                {
                    var tbl = _Panel as TableLayoutPanel;
                    tbl.CellBorderStyle = value ? TableLayoutPanelCellBorderStyle.Single : TableLayoutPanelCellBorderStyle.None;
                    ResizeItems();
                }
                IsDirty = true;
            }
        }

        /// <summary>
        /// Converts a screen point to a table cell. The point is made client-relative to this
        /// control, Offset is subtracted, and the result is divided by the first row or column size
        /// plus 1 with the grid shown. For example, with row height 80 and a top offset of 10, y =
        /// 180 gives (180 - 10) / 80 = row 2. The result is clamped to at most RowCount or
        /// ColumnCount, and the table needs at least one row and column style.
        /// </summary>
        private TableLayoutPanelCellPosition HitTest(TableLayoutPanel tbl, Point pt)
        {
            // convert to a ROW and a COL, taking into account the padding and table border
            TableLayoutPanelCellPosition pos = new TableLayoutPanelCellPosition(-1,-1);
            if ( null == tbl) return pos;
            Point ptTile = this.PointToClient(pt);
            int nRow = (ptTile.Y - this.Padding.Top) / (((int)tbl.RowStyles[0].Height) + (_ShowTableGrid ? 1 : 0));
            pos.Row = Math.Min(nRow, tbl.RowCount);
            int nCol = (ptTile.X - this.Padding.Left) / (((int)tbl.ColumnStyles[0].Width) + (_ShowTableGrid ? 1 : 0));
            pos.Column = Math.Min(nCol, tbl.ColumnCount);
            return pos;
        }

        /// <summary>
        /// No range check is made; every set resizes all items and table rows.
        /// </summary>
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_HEIGHT")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_HEIGHT_DESC")]
        [ConsoleBrowsable(true, false)]
        public int ItemHeight
        {
            get { return _ItemHeight; }
            set
            {
                _ItemHeight = value;
                ResizeItems();
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_WIDTH")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_WIDTH_DESC")]
        [ConsoleBrowsable(true, false)]
        public int ItemWidth
        {
            get { return _ItemWidth; }
            set
            {
                _ItemWidth = value;
                ResizeItems();
                _Dirty = true;
            }
        }

        /// <summary>
        /// Adds columns, each a copy of the first column's style, until their total width reaches
        /// this control's width, and then does the same for rows. For example, width 800 with
        /// 155-pixel columns grows 5 columns (775) to 6. Existing cells are never removed, and an
        /// empty grid is left alone.
        /// </summary>
        private void PadTableCells()
        {
            TableLayoutPanel tbl = _Panel as TableLayoutPanel;
            if (null == tbl)
                return;

            if (tbl.ColumnCount == 0 || tbl.RowCount == 0)
                return;

            while (tbl.ColumnCount * tbl.ColumnStyles[0].Width < Width)
            {
                ColumnStyle colStyle = tbl.ColumnStyles[0];
                tbl.ColumnCount++;
                tbl.ColumnStyles.Add(new ColumnStyle(colStyle.SizeType, colStyle.Width));
            }

            while (tbl.RowCount * tbl.RowStyles[0].Height < Height)
            {
                RowStyle rowStyle = tbl.RowStyles[0];
                tbl.RowCount++;
                tbl.RowStyles.Add(new RowStyle(rowStyle.SizeType, rowStyle.Height));
            }
        }

        /// <summary>
        /// In table mode, every column is set to ItemWidth + ButtonSpacing and every row to
        /// ItemHeight + ButtonSpacing, one pixel less each with the grid shown; the grid is then
        /// padded and every item resized. Nothing happens while loading.
        /// </summary>
        private void ResizeItems()
        {
            if (_Loading)
                return;

            _Panel.SuspendLayout();

            if (LayoutMode == LAYOUT_MODE.Table)
            {
                TableLayoutPanel tbl = _Panel as TableLayoutPanel;
                foreach (ColumnStyle colStyle in tbl.ColumnStyles)
                {
                    colStyle.Width = ItemWidth + ButtonSpacing;
                    if (ShowTableGrid)
                        colStyle.Width--;
                }
                foreach (RowStyle rowStyle in tbl.RowStyles)
                {
                    rowStyle.Height = ItemHeight + ButtonSpacing;
                    if (ShowTableGrid)
                        rowStyle.Height--;
                }

                // pad the cells leftover in the panel with cells the size of other buttons
                PadTableCells();
            }

            lock (_Panel.Controls)
            {
                foreach (var item in _Panel.Controls)
                    ResizeItem(item as Control);
            }
            _Panel.ResumeLayout(true);
        }

        /// <summary>
        /// Spacing is stored as the inner panel's top padding, so it must be set again whenever
        /// that panel is replaced. The setter pads the inner panel's left and top and gives each
        /// item a matching right and bottom margin.
        /// </summary>
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_SPACING")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_SPACING_DESC")]
        [ConsoleBrowsable(true, false)]
        public int ButtonSpacing
        {
            get { return this._Panel.Padding.Top; }
            set
            {
                this._Panel.Padding = new Padding(value, value, 0, 0);
                lock (this._Panel.Controls)
                {
                    foreach (Control c in this._Panel.Controls)
                        c.Margin = new Padding(0, 0, value, value);

                }
                this.ResizeItems();
                _Dirty = true;
            }
        }

        /// <summary>
        /// Stored in this control's own left and top Padding, with right and bottom kept. HitTest
        /// subtracts it when mapping points to cells.
        /// </summary>
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "PANEL_OFFSET")]
        [DescriptionLocalized(typeof(PanelsResources), "PANEL_OFFSET_DESC")]
        [TypeConverter(typeof(System.Drawing.SizeConverter))]
        [ConsoleBrowsable(true, false)]
        public System.Drawing.Size Offset
        {
            get { return new Size(this.Padding.Left, this.Padding.Top); }
            set
            {
                this.Padding = new System.Windows.Forms.Padding(value.Width, value.Height, this.Padding.Right, this.Padding.Bottom);
                _Dirty = true;
            }
        }

        /// <summary>
        /// Reassigning BackColor reruns its setter so the skin-or-override choice takes effect at
        /// once.
        /// </summary>
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(Console.Shared.Resources), "USESKIN")]
        [DescriptionLocalized(typeof(Console.Shared.Resources), "USESKIN_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool UseSkin
        {
            get { return _UseSkin; }
            set
            {
                _UseSkin = value;
                this.BackColor = this.BackColor; // force it to set
                IsDirty = true;
            }
        }

        /// <summary>
        /// Every read renumbers the items: each IConsolePanelItem in _Items order gets
        /// DisplayNameFormat filled with its 1-based position, so the third item gets the number 3.
        /// </summary>
        [ConsoleBrowsableObjects]
        public SmartCollection<Control> Items
        {
            get
            {
                // caption sequentially
                int nButton = 1;
                lock (_Panel.Controls)
                {
                    foreach (var item in _Items)
                    {
                        IConsolePanelItem cpi = item as IConsolePanelItem;
                        if (null != cpi)
                        {
                            // display caption
                            cpi.DisplayName = String.Format(cpi.DisplayNameFormat, nButton);
                            nButton++;
                        }
                    }
                }
                return _Items;
            }
        }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "TILE_PANEL_HIDE_UNDEFINED_VALUES")]
        [DescriptionLocalized(typeof(PanelsResources), "TILE_PANEL_HIDE_UNDEFINED_VALUES_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool HideUndefinedValues
        {
            get { return _HideUndefinedValues; }
            set
            {
                _HideUndefinedValues = value;
                IsDirty = true;
            }
        }
        #endregion

        /// <summary>
        /// Tells the hosting console panel, if one is found, that o alone is now the selected
        /// sub-object.
        /// </summary>
        void SelectSubObject(object o)
        {
            IConsolePanelHost cpHost = PanelItemHelper.FindConsolePanelHost(this) as IConsolePanelHost;
            if (null != cpHost)
            {
                List<object> selection = new List<object>();
                selection.Add(o);
                cpHost.SubObjectsSelected(selection);
            }
        }

        /// <summary>
        /// Rebuilds _Items from the current child order after the inner panel was reordered
        /// directly.
        /// </summary>
        void UpdateCollection()
        {
            List<Control> newItems = new List<Control>();
            foreach (Control c in _Panel.Controls) newItems.Add(c);
            _Items.Reset(newItems);
        }

        enum MoveType
        {
            Up,
            Down,
            First,
            Last
        }
        /// <summary>
        /// Moves the single selected item. In table mode, Up moves it one column right, Down one
        /// column left, First one row up and Last one row down, matching the menu captions. In flow
        /// mode, Up and Down move it one index forward or back, and First and Last move it to
        /// either end. Refresh false, used by the Alt+arrow keys, leaves _Items and MainFrame
        /// unrefreshed.
        /// </summary>
        void MoveItem(MoveType eMoveType, bool Refresh = true)
        {
            if (IsTable())
            {
                var cpi = _itemPopupTarget as IConsolePanelItem;
                TableLayoutPanelCellPosition posOld = cpi.TablePos;

                TableLayoutPanelCellPosition posNew;
                int dCol = 0;
                int dRow = 0;
                switch (eMoveType)
                {
                    case MoveType.Up:
                        dCol = +1;
                        break;
                    case MoveType.Down:
                        dCol = -1;
                        break;
                    case MoveType.First:
                        dRow = -1;
                        break;
                    case MoveType.Last:
                        dRow = +1;
                        break;
                }
                posNew = new TableLayoutPanelCellPosition(cpi.TablePos.Column + dCol, cpi.TablePos.Row + dRow);
                if (0 <= posNew.Column && 0 <= posNew.Row)
                {
                    // Only the target cell's start pixel is checked against the client area, and
                    // occupancy is not checked here; callers check CanMove first or rely on the
                    // menu items it enables. With ItemWidth 150 and spacing 5, column 5 starts at
                    // 781, which fits a width of 800, but column 6 at 936 does not.
                    int nLeft = 1 + ButtonSpacing + posNew.Column * (ItemWidth + ButtonSpacing);
                    int nTop = 1 + ButtonSpacing + posNew.Row * (ItemHeight + ButtonSpacing);
                    var rc = ClientRectangle;
                    if (nLeft < rc.Right && nTop < rc.Bottom && posNew != posOld)
                    {
                        cpi.TablePos = posNew;
                        IsDirty = true;

                        // allow undo
                        UndoManager?.Add(new UndoTileMoveTable(this, _itemPopupTarget, posOld));
                    }
                }
            }
            else
            {
                lock (_Panel.Controls)
                {
                    // get current item index
                    int iOldIndex = _Panel.Controls.IndexOf(_itemPopupTarget);

                    // do it
                    int nMove = 0;
                    switch (eMoveType)
                    {
                        case MoveType.Up:
                            nMove = 1;
                            break;
                        case MoveType.Down:
                            nMove = -1;
                            break;
                        case MoveType.First:
                            // The move is a relative offset. For example, with 5 items and the
                            // target at index 1, First moves it by -1 and Last by +3.
                            nMove = -_Panel.Controls.GetChildIndex(_itemPopupTarget);
                            break;
                        case MoveType.Last:
                            nMove = _Panel.Controls.Count - 1 - _Panel.Controls.GetChildIndex(_itemPopupTarget);
                            break;
                    }

                    var Change = PanelItemHelper.MoveItem(_Panel.Controls, _itemPopupTarget, nMove);

                    // render
                    if (Change)
                        IsDirty = true;

                    // allow undo
                    if (Change)
                    {
                        // UndoTileMoveFlow reads the new index in its constructor, so it is
                        // created only after the move has happened.
                        UndoManager?.Add(new UndoTileMoveFlow(this, _itemPopupTarget, iOldIndex));
                    }
                }
            }

            if (Refresh)
            {
                // update collection AFTER items are redisplayed
                UpdateCollection();
                MainFrame?.PanelActivated(this, _itemPopupTarget);
            }
        }

        /// <summary>
        /// Wired to menuMoveNext; moves to the next index in flow mode, or one column right in
        /// table mode.
        /// </summary>
        private void menuMoveUp_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveItem(MoveType.Up);
        }

        /// <summary>
        /// Wired to menuMovePrev; moves to the previous index in flow mode, or one column left in
        /// table mode.
        /// </summary>
        private void menuMoveDown_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveItem(MoveType.Down);
        }

        private void menuMoveFirst_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveItem(MoveType.First);
        }

        private void menuMoveLast_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveItem(MoveType.Last);
        }

        /// <summary>
        /// Sizes one item so a multi-cell tile also covers the gaps it spans. For example, a width
        /// multiplier of 2 with ItemWidth 150 and spacing 5 gives 2*150 + 1*5 = 305. In table mode
        /// it also makes sure the grid reaches the last spanned column and row and sets both spans,
        /// at least 1. Controls that are not IConsolePanelItem are ignored, and nothing happens
        /// while loading.
        /// </summary>
        public void ResizeItem(Control ctl)
        {
            if (_Loading)
                return;

            IConsolePanelItem cpi = ctl as IConsolePanelItem;
            if (null == cpi)
                return;

            ctl.SuspendLayout();

            // compute width based on tablepos's width multiplier
            int nWidth = 0;
            int nHeight = 0;
            // Despite its name, nRowSpan holds the width multiplier and drives the column span;
            // nColSpan below holds the height multiplier.
            int nRowSpan = cpi.WidthMultiplier;
            if (nRowSpan <= 1)
                nWidth = _ItemWidth;
            else
                nWidth = (nRowSpan * _ItemWidth) + ((nRowSpan - 1) * ButtonSpacing);
            TableLayoutPanelCellPosition pos;
            if (IsTable())
            {
                TableLayoutPanel tbl = _Panel as TableLayoutPanel;
                pos = cpi.TablePos;
                EnsureColExists(tbl, pos.Column + (nRowSpan - 1));
                tbl.SetColumnSpan(ctl, System.Math.Max(nRowSpan, 1));
            }

            int nColSpan = cpi.HeightMultiplier;
            if (nColSpan <= 1)
                nHeight = _ItemHeight;
            else
                nHeight = (nColSpan * _ItemHeight) + ((nColSpan - 1) * ButtonSpacing);
            if (IsTable())
            {
                TableLayoutPanel tbl = _Panel as TableLayoutPanel;
                pos = cpi.TablePos;
                EnsureRowExists(tbl, pos.Row + (nColSpan - 1));
                tbl.SetRowSpan(ctl, System.Math.Max(nColSpan, 1));
            }
            if (ShowTableGrid && IsTable())
            {
                nWidth--;
                nHeight--;
            }
            ctl.Size = new Size(nWidth, nHeight);
            ctl.ResumeLayout();
        }

        /// <summary>
        /// Grows RowCount to cover iRow, and adds an absolute row style of ItemHeight +
        /// ButtonSpacing for each row that lacks one. It never shrinks the grid, and ResizeItems
        /// later rewrites all sizes, including the grid adjustment.
        /// </summary>
        private void EnsureRowExists(TableLayoutPanel tbl, int iRow)
        {
            if (IsTable())
            {
                tbl.SuspendLayout();
                tbl.RowCount = Math.Max(tbl.RowCount, iRow + 1);
                while (tbl.RowStyles.Count < tbl.RowCount)
                {
                    // add a row
                    RowStyle rs = new RowStyle();
                    rs.SizeType = SizeType.Absolute;
                    rs.Height = ItemHeight + ButtonSpacing;
                    tbl.RowStyles.Add(rs);
                }
                tbl.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Column counterpart of EnsureRowExists: it grows ColumnCount to cover iCol and adds
        /// absolute column styles of ItemWidth + ButtonSpacing.
        /// </summary>
        private void EnsureColExists(TableLayoutPanel tbl, int iCol)
        {
            if (IsTable())
            { 
                tbl.SuspendLayout();
                tbl.ColumnCount = Math.Max(tbl.ColumnCount, iCol + 1);
                while (tbl.ColumnStyles.Count < tbl.ColumnCount)
                {
                    // add a col
                    ColumnStyle cs = new ColumnStyle();
                    cs.SizeType = SizeType.Absolute;
                    cs.Width = ItemWidth + ButtonSpacing;
                    tbl.ColumnStyles.Add(cs);
                }
                tbl.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Places ctl at pos with the given spans. The grid is grown first so the spanned cells
        /// exist before the cell position and spans are set, and all items are resized afterwards.
        /// </summary>
        private void SetTablePos(Control ctl, TableLayoutPanelCellPosition pos, int iRowSpan, int iColSpan)
        {
            if (IsTable())
            {
                var tbl = _Panel as TableLayoutPanel;
                tbl.SuspendLayout();
                EnsureRowExists(tbl, pos.Row + iRowSpan - 1);
                EnsureColExists(tbl, pos.Column + iColSpan - 1);
                tbl.SetCellPosition(ctl, pos);
                tbl.SetRowSpan(ctl, iRowSpan);
                tbl.SetColumnSpan(ctl, iColSpan);
                ResizeItems();
                tbl.ResumeLayout(true);
            }
        }

        void ITilePanel.SetTablePos(IConsolePanelItem item)
        {
            Control ctl = item as Control;
            // HeightMultiplier is passed as the row span and WidthMultiplier as the column span.
            SetTablePos(ctl, item.TablePos, item.HeightMultiplier, item.WidthMultiplier);
        }

        private void menuShowTableGrid_ItemClick(object sender, ItemClickEventArgs e)
        {
            BarCheckItem item = e.Item as BarCheckItem;
            this.ShowTableGrid = item.Checked;
        }

        /// <summary>
        /// Reorders the children to match the given list and rebuilds _Items in that order. Every
        /// control in the list must already be a child of the inner panel, or SetChildIndex throws.
        /// </summary>
        void IConsoleItemManager.SetItems(List<System.Windows.Forms.Control> items)
        {
            lock (_Panel.Controls)
            {
                _Items.Clear();
                for (int c = 0; c < items.Count; c++)
                {
                    _Panel.Controls.SetChildIndex(items[c], c);
                    _Items.Add(items[c]);
                }
                _Panel.Update();
            }
            _Dirty = true;
        }

        private void menuCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(true);
        }

        private void menuCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(false);
        }

        void CutCopy(bool Cut)
        {
            CutCopyRemove(Cut, true);
        }

        /// <summary>
        /// Cut with Copy cuts, Copy alone copies, and Cut without Copy removes. When the panel
        /// itself is selected, the parent layout form does this for whole panels. Otherwise the
        /// selected items that can serialize are put on the clipboard under CF_TILEPANEL and
        /// removed when cutting; Copy is ignored in that branch, so the Delete path also copies.
        /// </summary>
        void CutCopyRemove(bool Cut, bool Copy)
        {
            if (Selected)
            {
                // panel level cut/copy/remove
                var parentForm = ParentForm as ChildForm;
                LayoutForm layout = null;
                if (null != parentForm)
                    layout = parentForm.ParentLayout;

                if (Cut && Copy)
                {
                    // cut selected
                    if (null != layout)
                        layout.CutPanels();
                }
                else if (!Cut)
                {
                    // copy selected
                    if (null != layout)
                        layout.CopyPanels(null);
                }
                else
                {
                    // remove selected
                    if (null != layout)
                        layout.RemovePanels();
                }
            }
            else
            {
                var list = _SelectionMgr.GetSelection(this);
                if (0 == list.Count)
                    return;

                List<IXmlNodeSerialize> items = new List<IXmlNodeSerialize>();
                foreach (var item in list)
                {
                    IXmlNodeSerialize xml = item as IXmlNodeSerialize;
                    if (null != xml)
                        items.Add(xml);
                }
                ClipboardHelper.CopyItems(CF_TILEPANEL, items, null);
                if (Cut)
                    RemoveItemMultiple();
            }
        }

        /// <summary>
        /// Pastes tiles from CF_TILEPANEL, or falls back to a panel-level paste through the layout
        /// form when there is no tile data. Each Items/Item node names its type in ItemType and
        /// carries a Properties node. The type is created with this panel as its constructor
        /// argument and added through AddItem, which reads the properties. Any failing node, such
        /// as an unknown type or a full panel, is skipped.
        /// </summary>
        void Paste()
        {
            string strData = Clipboard.GetData(CF_TILEPANEL) as string;

            // check for tile if none
            if (String.IsNullOrEmpty(strData))
            {
                // panel level paste
                if (Selected || AppInfo.DesignMode)
                {
                    var parentForm = ParentForm as ChildForm;
                    LayoutForm layout = null;
                    if (null != parentForm)
                        layout = parentForm.ParentLayout;
                    if (null != layout)
                        layout.PastePanels();
                }
                return;
            }

            if (AppInfo.DesignMode && !HasSelection)
                return;

            XmlDocument xd = new XmlDocument();
            // With XmlResolver set to null, the clipboard text cannot pull in external resources
            // while it is parsed.
            xd.XmlResolver = null;
            xd.LoadXml(strData);
            var nodes = xd.SelectNodes("Items/Item");

            if (1 < nodes.Count)
                UndoManager?.BatchBegin(false);
            // The current selection is cleared so that only the pasted items end up selected; if
            // nothing could be added, it is restored below.
            var items = _SelectionMgr.GetSelection(this);
            foreach (var item in items)
                _SelectionMgr.Select(item, false);

            int nAdded = 0;
            foreach (XmlNode n in nodes)
            {
                try
                {
                    Control c = Activator.CreateInstance(Type.GetType(n.SelectSingleNode("ItemType").InnerText), this) as Control;
                    XmlNode p = n.SelectSingleNode("Properties");
                    // add to panel
                    if (this.AddItem(c, -1, p))
                    {
                        nAdded++;
                        // Items.IndexOf gives the undo record the position the item really got,
                        // and also renumbers display names.
                        UndoManager?.Add(new UndoTileAddRemove(this, c, Items.IndexOf(c), false));
                        _SelectionMgr.Select(c, true);
                    }
                }
                catch (Exception)
                {
                }
            }
            if (1 < nodes.Count)
                UndoManager?.BatchEnd();

            if (0 < nAdded)
            {
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
            }
            else
                foreach (var item in items)
                    _SelectionMgr.Select(item, true);
        }

        private void menuPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            Paste();
        }

        /// <summary>
        /// WM_KEYDOWN carries the virtual key in WParam. Delete in design mode removes the
        /// selection and is consumed. Ctrl+C and Ctrl+X copy and cut but still pass to the base
        /// handler, and Ctrl+V is consumed only in design mode. Alt+arrow keys arrive as
        /// WM_SYSKEYDOWN and move the single selected table tile one cell after CanMove allows it.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            bool Handled = false;
            Keys Key;
            if (m.Msg == WM_KEYDOWN)
            {
                // keys are sent to the parent of this control, allow them for our children
                Key = (Keys)(int)m.WParam;
                if (Key == Keys.Delete && AppInfo.DesignMode)
                {
                    CutCopyRemove(true, false);
                    Handled = true;
                }
                else if (ModifierKeys == Keys.Control)
                {
                    switch (Key)
                    {
                        case Keys.C:
                            CutCopy(false);
                            break;
                        case Keys.X:
                            CutCopy(true);
                            break;
                        case Keys.V:
                            if (AppInfo.DesignMode)
                            {
                                Handled = true;
                                Paste();
                            }
                            break;
                    }
                }
            }
            else if (m.Msg == WM_SYSKEYDOWN)
            {
                if (IsTable())
                {
                    Key = (Keys)(int)m.WParam;
                    if (ModifierKeys == Keys.Alt)
                    {
                        var cpi = _itemPopupTarget as IConsolePanelItem;
                        if (null != cpi)
                        {
                            bool bOnlyCheck = false;
                            switch (Key)
                            {
                                case Keys.Down:
                                    if (CanMove(cpi, TableMoveDir.Down))
                                        MoveItem(MoveType.Last, bOnlyCheck);
                                    break;
                                case Keys.Up:
                                    if (CanMove(cpi, TableMoveDir.Up))
                                        MoveItem(MoveType.First, bOnlyCheck);
                                    break;
                                case Keys.Right:
                                    if (CanMove(cpi, TableMoveDir.Right))
                                        MoveItem(MoveType.Up, bOnlyCheck);
                                    break;
                                case Keys.Left:
                                    if (CanMove(cpi, TableMoveDir.Left))
                                        MoveItem(MoveType.Down, bOnlyCheck);
                                    break;
                            }
                        }
                    }
                }
            }
            if (Handled) return true;
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>
        /// At run time, a ButtonPanelButton with no border is never focused or unfocused here.
        /// Otherwise, selecting focuses the item, and deselecting a focused item moves focus to its
        /// parent.
        /// </summary>
        void ITilePanel.HandleSelectedFocus(Control Item, bool Selected)
        {
            // requied for tab order as well
            if (!AppInfo.DesignMode)
            {
                ButtonPanelButton btn = Item as ButtonPanelButton;
                if (null != btn && btn.BorderStyleEx == BorderStyles.None)
                    return;
            }
            if (Selected)
                Item.Focus();
            else if (Item.Focused)
                Item.Parent?.Focus();
        }

        /// <summary>
        /// Uses the same single-DigitalMeter check as the menu enabling, then opens the limit
        /// editor for that meter's channel.
        /// </summary>
        private void menuEditLimits_ItemClick(object sender, ItemClickEventArgs e)
        {
            var list = _SelectionMgr.GetSelection(this);
            if (list.Count == 1 && list[0].Name == "DigitalMeter")
            {
                DigitalMeter dm = (DigitalMeter)list[0];
                EditChannelLimits(dm.Channel);
            }
        }

        /// <summary>
        /// The components container owns the bar manager and both popup menus, so disposing it
        /// releases them with the panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the bar manager, both popup menus and their items, and wires each ItemClick to
        /// its handler; note that menuMoveNext calls menuMoveUp_ItemClick and menuMovePrev calls
        /// menuMoveDown_ItemClick. Cut, copy and paste carry Ctrl shortcuts that
        /// BarManager1_ShortcutItemClick can cancel. popupMenu1 becomes this control's context menu
        /// here, and the constructor attaches it to the inner panel as well.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TilePanel));
            this.components = new System.ComponentModel.Container();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.menuAddButton = new DevExpress.XtraBars.BarButtonItem();
            this.menuRemoveItem = new DevExpress.XtraBars.BarButtonItem();
            this.menuPropButton = new DevExpress.XtraBars.BarButtonItem();
            this.menuDuplicateButton = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveNext = new DevExpress.XtraBars.BarButtonItem();
            this.menuMovePrev = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem2 = new DevExpress.XtraBars.BarSubItem();
            this.menuAddDigitalMeter = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveFirst = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveLast = new DevExpress.XtraBars.BarButtonItem();
            this.menuShowTableGrid = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem8 = new DevExpress.XtraBars.BarButtonItem();
            this.menuCut = new DevExpress.XtraBars.BarButtonItem();
            this.menuCopy = new DevExpress.XtraBars.BarButtonItem();
            this.menuPaste = new DevExpress.XtraBars.BarButtonItem();
            this.menuEditLimits = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenu2 = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).BeginInit();
            this.SuspendLayout();

            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;

            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                this.menuAddButton,
                this.menuRemoveItem,
                this.menuPropButton,
                this.menuDuplicateButton,
                this.barButtonItem1,
                this.barButtonItem2,
                this.menuMoveNext,
                this.menuMovePrev,
                this.barButtonItem3,
                this.barButtonItem4,
                this.barSubItem2,
                this.menuMoveFirst,
                this.menuMoveLast,
                this.menuShowTableGrid,
                this.barButtonItem5,
                this.barButtonItem6,
                this.barButtonItem7,
                this.barButtonItem8,
                this.menuCut,
                this.menuCopy,
                this.menuPaste,
                this.menuAddDigitalMeter,
                this.menuEditLimits});
            this.barManager1.MaxItemId = 24;
            this.barManager1.QueryShowPopupMenu += new DevExpress.XtraBars.QueryShowPopupMenuEventHandler(this.barManager1_QueryShowPopupMenu);

            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;

            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;

            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;

            resources.ApplyResources(this.menuAddButton, "menuAddButton");
            this.menuAddButton.Id = 0;
            this.menuAddButton.Name = "menuAddButton";
            this.menuAddButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddButton_ItemClick);

            resources.ApplyResources(this.menuRemoveItem, "menuRemoveItem");
            this.menuRemoveItem.Id = 1;
            this.menuRemoveItem.Name = "menuRemoveItem";
            this.menuRemoveItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuRemoveItem_ItemClick);

            resources.ApplyResources(this.menuPropButton, "menuPropButton");
            this.menuPropButton.Id = 2;
            this.menuPropButton.Name = "menuPropButton";
            this.menuPropButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuPropItem_ItemClick);

            resources.ApplyResources(this.menuDuplicateButton, "menuDuplicateButton");
            this.menuDuplicateButton.Id = 3;
            this.menuDuplicateButton.Name = "menuDuplicateButton";
            this.menuDuplicateButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuDuplicateItem_ItemClick);

            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 4;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddIndicator_ItemClick);

            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 5;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddChannel_ItemClick);

            resources.ApplyResources(this.menuMoveNext, "menuMoveNext");
            this.menuMoveNext.Id = 8;
            this.menuMoveNext.Name = "menuMoveNext";
            this.menuMoveNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveUp_ItemClick);

            resources.ApplyResources(this.menuMovePrev, "menuMovePrev");
            this.menuMovePrev.Id = 9;
            this.menuMovePrev.Name = "menuMovePrev";
            this.menuMovePrev.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveDown_ItemClick);

            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 6;
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddComboBox_ItemClick);

            resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
            this.barButtonItem4.Id = 9;
            this.barButtonItem4.Name = "barButtonItem4";
            this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem4_ItemClick);

            resources.ApplyResources(this.barSubItem2, "barSubItem2");
            this.barSubItem2.Id = 10;
            this.barSubItem2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(this.menuAddButton),
                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuAddDigitalMeter),
                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4)});
            this.barSubItem2.Name = "barSubItem2";

            resources.ApplyResources(this.menuAddDigitalMeter, "menuAddDigitalMeter");
            this.menuAddDigitalMeter.Id = 22;
            this.menuAddDigitalMeter.Name = "menuAddDigitalMeter";
            this.menuAddDigitalMeter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddDigitalMeter_ItemClick);

            resources.ApplyResources(this.menuMoveFirst, "menuMoveFirst");
            this.menuMoveFirst.Id = 12;
            this.menuMoveFirst.Name = "menuMoveFirst";
            this.menuMoveFirst.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveFirst_ItemClick);

            resources.ApplyResources(this.menuMoveLast, "menuMoveLast");
            this.menuMoveLast.Id = 13;
            this.menuMoveLast.Name = "menuMoveLast";
            this.menuMoveLast.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveLast_ItemClick);

            resources.ApplyResources(this.menuShowTableGrid, "menuShowTableGrid");
            this.menuShowTableGrid.Id = 14;
            this.menuShowTableGrid.Name = "menuShowTableGrid";
            this.menuShowTableGrid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuShowTableGrid_ItemClick);

            resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
            this.barButtonItem5.Id = 15;
            this.barButtonItem5.Name = "barButtonItem5";

            resources.ApplyResources(this.barButtonItem6, "barButtonItem6");
            this.barButtonItem6.Id = 16;
            this.barButtonItem6.Name = "barButtonItem6";

            resources.ApplyResources(this.barButtonItem7, "barButtonItem7");
            this.barButtonItem7.Id = 17;
            this.barButtonItem7.Name = "barButtonItem7";

            resources.ApplyResources(this.barButtonItem8, "barButtonItem8");
            this.barButtonItem8.Id = 18;
            this.barButtonItem8.Name = "barButtonItem8";

            resources.ApplyResources(this.menuCut, "menuCut");
            this.menuCut.Id = 19;
            this.menuCut.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X));
            this.menuCut.Name = "menuCut";
            this.menuCut.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.False;
            this.menuCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCut_ItemClick);

            resources.ApplyResources(this.menuCopy, "menuCopy");
            this.menuCopy.Id = 20;
            this.menuCopy.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C));
            this.menuCopy.Name = "menuCopy";
            this.menuCopy.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.False;
            this.menuCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCopy_ItemClick);

            resources.ApplyResources(this.menuPaste, "menuPaste");
            this.menuPaste.Id = 21;
            this.menuPaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V));
            this.menuPaste.Name = "menuPaste";
            this.menuPaste.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.False;
            this.menuPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuPaste_ItemClick);

            resources.ApplyResources(this.menuEditLimits, "menuEditLimits");
            this.menuEditLimits.Id = 23;
            this.menuEditLimits.Name = "menuEditLimits";
            this.menuEditLimits.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuEditLimits_ItemClick);

            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem2),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuRemoveItem),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveFirst),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuMovePrev),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveNext),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveLast),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuShowTableGrid),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuEditLimits, true),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuCut, true),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuCopy),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuPaste),
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.menuPropButton, false)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";

            this.popupMenu2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem2),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuPaste),
                new DevExpress.XtraBars.LinkPersistInfo(this.menuShowTableGrid)});
            this.popupMenu2.Manager = this.barManager1;
            this.popupMenu2.Name = "popupMenu2";

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "TilePanel";
            this.barManager1.SetPopupContextMenu(this, this.popupMenu1);
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Undo record for adding or removing one tile, keeping the control and its child index.
        /// The item is added back when undoing a removal or redoing an add, and removed otherwise.
        /// </summary>
        private class UndoTileAddRemove : IUndoItem
        {
            TilePanel _panel;
            Control _itemTile;
            int _idxItem;
            bool _bRemove;

            public UndoTileAddRemove(TilePanel panel, Control itemTile, int idxItem, bool bRemove)
            {
                _panel = panel;
                _itemTile = itemTile;
                _bRemove = bRemove;
                _idxItem = idxItem;
            }

            bool IUndoItem.UndoRedo(bool Undo)
            {
                if ((Undo && _bRemove) || (!Undo && !_bRemove))
                {
                    _panel.SuspendLayout();
                    // Re-adding goes through AddItem, so the 48-item limit applies and, in table
                    // mode, the last popup cell is used as the position.
                    _panel.AddItem(_itemTile, _idxItem);
                    _panel.ResumeLayout();
                    _panel.MainFrame.PanelActivated(_panel, _itemTile);
                }
                else
                    _panel.RemoveItem(_itemTile);
                return true;
            }
        }

        /// <summary>
        /// Shared state for move undo records: the panel and the moved tile.
        /// </summary>
        public class UndoTileMove
        {
            protected TilePanel _panel;
            protected Control _tile;

            public UndoTileMove(TilePanel panel, Control tile)
            {
                _panel = panel;
                _tile = tile;
            }
        }

        /// <summary>
        /// Flow-mode move record. The new index is read from the panel when the record is built, so
        /// it must be created after the move.
        /// </summary>
        public class UndoTileMoveFlow : UndoTileMove, IUndoItem
        {
            int _iOldIndex;
            int _iNewIndex;

            public UndoTileMoveFlow(TilePanel panel, Control tile, int iOldIndex) : base(panel, tile)
            {
                _iOldIndex = iOldIndex;
                _iNewIndex = panel._Panel.Controls.GetChildIndex(tile);
            }

            public bool UndoRedo(bool Undo)
            {
                // The move is replayed as a relative step. For example, old index 1 and new index
                // 4 give +3 on redo and -3 on undo.
                int nMove = _iNewIndex - _iOldIndex;
                PanelItemHelper.MoveItem(_panel._Panel.Controls, _tile, Undo ? -nMove : nMove);
                return true;
            }
        }

        /// <summary>
        /// Table-mode move record. The new cell is read from the tile's TablePos when the record is
        /// built, and UndoRedo assigns the old or new cell back to TablePos.
        /// </summary>
        public class UndoTileMoveTable : UndoTileMove, IUndoItem
        {
            TableLayoutPanelCellPosition _posOld;
            TableLayoutPanelCellPosition _posNew;

            public UndoTileMoveTable(TilePanel panel, Control tile, TableLayoutPanelCellPosition posOld) : base(panel, tile)
            {
                _posOld = posOld;
                IConsolePanelItem cpi = tile as IConsolePanelItem;
                _posNew = cpi.TablePos;
            }

            public bool UndoRedo(bool Undo)
            {
                IConsolePanelItem cpi = _tile as IConsolePanelItem;
                TableLayoutPanelCellPosition pos = Undo ? _posOld : _posNew;
                cpi.TablePos = pos;
                return true;
            }
        }
    }
}
