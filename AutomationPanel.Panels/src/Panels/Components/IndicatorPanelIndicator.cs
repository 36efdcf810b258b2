/*
 * Shows one numeric channel as a tile button: the channel is read on each UI update and compared
 * against a list of IndicatorState thresholds. The first state whose value is not below the
 * reading supplies the colors, text or image, depending on IndicatorType. UpdateHandles turns the
 * Channel name and circuit index into the read handles that OnTick uses, and a shared lock keeps
 * ReadWrite from rebuilding the state list while OnTick walks it. ReadWrite loads and saves the
 * tile's settings and states as XML child elements. A context menu adds states, with undo entries
 * in design mode, and WndProc and ProcessCmdKey hold back mouse, key and focus input so the base
 * button does not see clicks at runtime.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraGauges.Core.Drawing;

using Console.Shared;
using Console.Panels;
using DevExpress.XtraBars.Docking;
using System.Xml;

namespace Console.Panels.Components
{
    /// <summary>
    /// The tile panel given to the constructor is kept in m_TilePanel, and the TablePos, Selected
    /// and multiplier setters call back into it.
    /// </summary>
    public class IndicatorPanelIndicator : CheckButton, IXmlNodeSerialize, IConsolePanelItem, IUpdateHandles, IAutomationSupport, IPropertyManagerSupport
    {
        /// <summary>
        /// Static and internal, so code in the same assembly can get the XML element name without
        /// an instance; NodeName returns this same value.
        /// </summary>
        internal static string _NodeName = "Indicator";
        public string NodeName
        {
            get { return _NodeName; }
        }

        public string DisplayNameFormat
        {
            get
            {
                return PanelsResources.INDICATOR_NAME;
            }
        }

        #region ITile
        private DevExpress.XtraBars.PopupMenu _menuPMIndicator;

        private DevExpress.XtraBars.BarManager _barmanager;

        /// <summary>
        /// Last channel reading applied by OnTick; a tick with the same reading and no state change
        /// does no repaint work. It starts at 0, so it is firstUpdate that makes a first reading of
        /// 0 still get applied.
        /// </summary>
        private double previousChannelValue = 0;

        /// <summary>
        /// Owning tile panel; layout, selection and undo go through it, and it is cast to
        /// IAutomationSupport and ConsolePanelBase where those roles are needed.
        /// </summary>
        internal ITilePanel m_TilePanel;

        /// <summary>
        /// State chosen at the last value change, or null when no state matched; OnTick re-reads
        /// its TextView on otherwise quiet ticks.
        /// </summary>
        private IndicatorState _stateLast = null;

        /// <summary>
        /// The tile's own change flag; IsDirty also reports changes held in the states.
        /// </summary>
        bool _Dirty;

        /// <summary>
        /// Stays (-1, -1) until a position is assigned or read from XML.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanelCellPosition _TablePos = new System.Windows.Forms.TableLayoutPanelCellPosition(-1, -1);
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "TILE_TABLE_POS"), DescriptionLocalized(typeof(PanelsResources), "TILE_TABLE_POS_DESC")]
        public System.Windows.Forms.TableLayoutPanelCellPosition TablePos
        {
            get { return _TablePos; }
            // Stores the cell first and then asks the panel to place this tile, so the panel sees
            // the new value.
            set { _TablePos = value; m_TilePanel.SetTablePos(this); }
        }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE"), DisplayNameLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE"), DescriptionLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE_DESC"), ConsoleBrowsable(true, false)]
        public BorderStyles BorderStyleEx
        {
            // Translates between the BorderStyles shown in the property grid and the edit
            // control's own border style through BorderStylesConvert.
            get { return Components.BorderStylesConvert.FromEdit(base.BorderStyle); }
            set { base.BorderStyle = Components.BorderStylesConvert.ToEdit(value); IsDirty = true; }
        }

        [AutomationEnabled]
        public string DisplayedValue
        {
            // Returns the shown text. OnTick clears it to an empty string for the COLOR and IMAGE
            // types and when no state matches.
            get { return Text; }
        }

        [AutomationEnabled]
        public double DisplayedIndex
        {
            // Value of the state matched at the last change, or -1 when the reading is above every
            // state or nothing has been evaluated yet.
            get { return _DisplayedIndex; }
        }

        public IAutomationSupport AutomationParent
        {
            get;
            set;
        }
        #endregion

        #region IXmlReadWrite
        /// <summary>
        /// Read and write share one method, so both directions visit the same elements; Read picks
        /// the direction and node is the tile's own element. On read, an absent optional element
        /// leaves the current property value in place.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            ColorConverter colorConverter = new ColorConverter();
            FontConverter fontConverter = new FontConverter();
            // Same lock as OnTick, so the state list is not cleared and refilled while a tick is
            // iterating over it.
            lock (lockState)
            {
                // Handled through the Xml helper in both directions before the branch; the
                // multipliers, border style and APID follow the same pattern after it.
                Xml.ReadWritePropertyElement(Read, node, this, "TablePos", _TablePos);
                if (Read)
                {
                    XmlNode xn = null;
                    // Each element is looked up on its own and skipped when absent, so files with
                    // fewer elements still load. Colors are parsed from the invariant form that
                    // the save branch writes.
                    if ((xn = node.SelectSingleNode("BackgroundColor")) != null)
                    {
                        BackgroundColor = (Color)colorConverter.ConvertFromInvariantString(xn.InnerText);
                    }
                    if ((xn = node.SelectSingleNode("GradientColor")) != null)
                    {
                        GradientColor = (Color)colorConverter.ConvertFromInvariantString(xn.InnerText);
                    }
                    if ((xn = node.SelectSingleNode("ToolTip")) != null)
                    {
                        ToolTipText = xn.InnerText;
                    }
                    if ((xn = node.SelectSingleNode("GradientMode")) != null)
                    {
                        GradientMode = (LinearGradientMode)Enum.Parse(typeof(LinearGradientMode), xn.InnerText);
                    }
                    if ((xn = node.SelectSingleNode("ForegroundColor")) != null)
                    {
                        ForegroundColor = (Color)colorConverter.ConvertFromInvariantString(xn.InnerText);
                    }
                    if ((xn = node.SelectSingleNode("IndicatorType")) != null)
                    {
                        // Enum values are stored by name (ToString on save, Enum.Parse here), and
                        // this parse sits outside any try, so a stored name that no member matches
                        // throws out of ReadWrite.
                        IndicatorType = (INDICATOR_TYPE)Enum.Parse(typeof(INDICATOR_TYPE), xn.InnerText);
                    }
                    if ((xn = node.SelectSingleNode("ImageLocation")) != null)
                    {
                        ImagePlacement = (ImageLocationEx)Enum.Parse(typeof(ImageLocationEx), xn.InnerText);
                    }
                    if ((xn = node.SelectSingleNode("TextLocation")) != null)
                    {
                        TextLocation = (DevExpress.XtraEditors.ImageLocation)Enum.Parse(typeof(DevExpress.XtraEditors.ImageLocation), xn.InnerText);
                    }
                    if ((xn = node.SelectSingleNode("Channel")) != null)
                    {
                        Channel = xn.InnerText;
                    }
                    if ((xn = node.SelectSingleNode("Font")) != null)
                    {
                        Font = (Font)fontConverter.ConvertFromInvariantString(xn.InnerText);
                    }
                    // Existing states are discarded before loading, so reading replaces the list
                    // rather than merging into it; a file with no States/State nodes leaves the
                    // list empty.
                    States.Clear();
                    XmlNodeList nl = node.SelectNodes("States/State");
                    for (int index = 0; index < nl.Count; index++)
                    {
                        IndicatorState state = new IndicatorState();
                        // Suppose a State node lacks any of its five child elements, or has a
                        // value or color that cannot be converted. That state throws inside this
                        // try and is skipped, while the others still load.
                        try
                        {
                            // Collection and ParentTile link the state back to its list and tile
                            // before it is added.
                            state.Collection = States;
                            // The value is saved with the invariant culture. A file saved before
                            // with the current culture ("2,5") is read with the current culture.
                            string value = nl[index].SelectSingleNode("Value").InnerText;
                            double d;
                            state.Value = double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : double.Parse(value);
                            state.Text = nl[index].SelectSingleNode("Text").InnerText;
                            state.ImagePath = nl[index].SelectSingleNode("ImagePath").InnerText;
                            state.ForegroundColor = (Color)colorConverter.ConvertFromInvariantString(nl[index].SelectSingleNode("ForegroundColor").InnerText);
                            state.BackgroundColor = (Color)colorConverter.ConvertFromInvariantString(nl[index].SelectSingleNode("BackgroundColor").InnerText);
                            state.ParentTile = this;
                            States.Add(state);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    // The write path appends child elements in a fixed order. The read path looks
                    // each one up by name, so the order does not matter for loading.
                    XmlNode xn;
                    xn = node.OwnerDocument.CreateElement("BackgroundColor");
                    xn.InnerText = colorConverter.ConvertToInvariantString(BackgroundColor);
                    node.AppendChild(xn);

                    xn = node.OwnerDocument.CreateElement("ForegroundColor");
                    xn.InnerText = colorConverter.ConvertToInvariantString(ForegroundColor);
                    node.AppendChild(xn);

                    xn = node.OwnerDocument.CreateElement("IndicatorType");
                    xn.InnerText = IndicatorType.ToString();
                    node.AppendChild(xn);

                    xn = node.OwnerDocument.CreateElement("ToolTip");
                    xn.InnerText = ToolTip.ToString();
                    node.AppendChild(xn);

                    xn = node.OwnerDocument.CreateElement("GradientColor");
                    xn.InnerText = colorConverter.ConvertToInvariantString(GradientColor);
                    node.AppendChild(xn);

                    xn = node.OwnerDocument.CreateElement("GradientMode");
                    xn.InnerText = GradientMode.ToString();
                    node.AppendChild(xn);

                    xn = node.OwnerDocument.CreateElement("ImageLocation");
                    xn.InnerText = ImagePlacement.ToString();
                    node.AppendChild(xn);

                    xn = node.OwnerDocument.CreateElement("TextLocation");
                    xn.InnerText = TextLocation.ToString();
                    node.AppendChild(xn);

                    xn = node.OwnerDocument.CreateElement("Channel");
                    xn.InnerText = Channel.ToString();
                    node.AppendChild(xn);

                    xn = node.OwnerDocument.CreateElement("Font");
                    xn.InnerText = fontConverter.ConvertToInvariantString(Font);
                    node.AppendChild(xn);

                    // The States element is appended even when the list is null or empty, so a
                    // saved tile has one.
                    XmlNode nodeStates = node.OwnerDocument.CreateElement("States");

                    if (States != null)
                    {
                        foreach (IndicatorState state in States)
                        {
                            XmlNode nodeState = node.OwnerDocument.CreateElement("State");

                            XmlNode nodeValue = node.OwnerDocument.CreateElement("Value");
                            // The invariant culture keeps the decimal point fixed; for example,
                            // 2.5 is written as "2.5" under any UI culture.
                            nodeValue.InnerText = state.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            nodeState.AppendChild(nodeValue);

                            XmlNode nodeText = node.OwnerDocument.CreateElement("Text");
                            nodeText.InnerText = state.Text;
                            nodeState.AppendChild(nodeText);

                            XmlNode nodeImagePath = node.OwnerDocument.CreateElement("ImagePath");
                            nodeImagePath.InnerText = state.ImagePath;
                            nodeState.AppendChild(nodeImagePath);

                            XmlNode nodeFGColor = node.OwnerDocument.CreateElement("ForegroundColor");
                            nodeFGColor.InnerText = colorConverter.ConvertToInvariantString(state.ForegroundColor);
                            nodeState.AppendChild(nodeFGColor);

                            XmlNode nodeBGColor = node.OwnerDocument.CreateElement("BackgroundColor");
                            nodeBGColor.InnerText = colorConverter.ConvertToInvariantString(state.BackgroundColor);
                            nodeState.AppendChild(nodeBGColor);

                            nodeStates.AppendChild(nodeState);
                        }
                    }
                    node.AppendChild(nodeStates);
                }
                // The last argument is the default handed to the helper for each property; these
                // lines run in both directions after the branch.
                Xml.ReadWritePropertyElement(Read, node, this, "WidthMultiplier", 1);
                Xml.ReadWritePropertyElement(Read, node, this, "HeightMultiplier", 1);
                Xml.ReadWritePropertyElement(Read, node, this, "BorderStyleEx", BorderStyles.Flat);
                Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
                // Property setters above raise the dirty flag while loading. Clearing it last
                // marks the freshly read tile as unchanged, and through the IsDirty setter its
                // states as well.
                IsDirty = false;
            }
        }
        #endregion

        #region Context Menu Creation
        //-------------------------------------------------
        // the context menu for the indicator elements
        //-------------------------------------------------
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern uint RegisterWindowMessage(string lpString);

        // create the required contextmenu items, put them in the menu and add
        // the handlers for the contextmenuitems
        public IndicatorPanelIndicator(ITilePanel TilePanel)
            : base()
        {
            // Stored first; later steps such as the AutomationParent cast and RegisterTileDragDrop
            // use the same panel.
            m_TilePanel = TilePanel;

            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);

            // Turns off the default skin so the explicit 3D style applies, and the Use options
            // below make the button take its back color, fore color, font and image from
            // Appearance.
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseForeColor = true;
            this.Appearance.Options.UseFont = true;
            this.Appearance.Options.UseImage = true;
            this.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.AllowHtmlDraw= DevExpress.Utils.DefaultBoolean.True;
            this.Appearance.Options.UseTextOptions = true;
            this.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.Appearance.BackColor2 = System.Drawing.Color.DarkGray;
            this.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            ShowToolTips = true;
            this.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;

            // Lets not allow focus for this button click to prevent the tab_index from getting changed
            this.AllowFocus = false;
            // Null when the panel does not implement IAutomationSupport, because of the as cast.
            AutomationParent = TilePanel as IAutomationSupport;
            // Assigns the base font directly and bypasses the Font override, so Appearance.Font is
            // not set and the tile is not marked dirty.
            base.Font = Defaults.DefaultFont;

            // Starts clean; none of the setup above goes through a setter that marks the tile
            // dirty.
            _Dirty = false;
            // Channel drops onto the tile go through the Common channel helpers; AllowDrop below
            // enables them.
            DragEnter += new DragEventHandler(IndicatorPanelIndicator_DragEnter);
            DragDrop += new DragEventHandler(IndicatorPanelIndicator_DragDrop);
            SizeChanged += new EventHandler(IndicatorPanelIndicator_SizeChanged);
            AllowDrop = true;

            // The tile is listed for automation while it has a window handle and is removed when
            // the handle goes away.
            HandleCreated += new EventHandler(IndicatorPanelIndicator_HandleCreated);
            HandleDestroyed += new EventHandler(IndicatorPanelIndicator_HandleDestroyed);

            //-------------------------------------------------
            // the context menu for standard elements
            //-------------------------------------------------
            _barmanager = new BarManager();
            // The menu and its single item belong to a private BarManager, and the menu is handed
            // out through ContextMenuActions.
            BarButtonItem menuitemAddState = new BarButtonItem(_barmanager, PanelsResources.ADDSTATE);

            _menuPMIndicator = new PopupMenu(_barmanager);
            menuitemAddState.ItemClick +=new ItemClickEventHandler(MenuItemAddState_Click);

            _menuPMIndicator.AddItem(menuitemAddState);
            // Lets the panel's tile drag-and-drop handling act on this tile as well.
            Console.Panels.TilePanel.RegisterTileDragDrop(TilePanel, this);
        }

        /// <summary>
        /// Adds a new state whose value is one above the largest non-negative value present, so it
        /// sorts after the existing thresholds. Exceptions are swallowed, so a failed add gives no
        /// message.
        /// </summary>
        private void MenuItemAddState_Click(object sender, EventArgs e)
        {
            ColorConverter colorConverter = new ColorConverter();
            FontConverter fontConverter = new FontConverter();
            IndicatorState state = new IndicatorState();
            try
            {
                state.Collection = States;
                // Example: values 0, 3 and 7 move maxd to 1, then 4, then 8, so the new state gets
                // 8. With no states, or only negative ones, it gets 0.
                double maxd = 0;
                if (state.Collection != null)
                    foreach (IndicatorState data1 in state.Collection)
                        if (data1.Value >= maxd)
                            maxd = data1.Value + 1;
                state.Value = maxd;
                
                state.ParentTile = this;
                States.Add(state);
                // In design mode the add is recorded in the main frame's undo manager at the index
                // the state landed on; outside design mode the tile is only marked dirty. No entry
                // is recorded when the panel is not a ConsolePanelBase or has no undo manager.
                if (AppInfo.DesignMode)
                {
                    IUndoItem undo = new UndoStateAddRemove(this, state, States.IndexOf(state), false);
                    (m_TilePanel as ConsolePanelBase)?.MainFrame.UndoManager?.Add(undo);
                }
                else
                {
                    IsDirty = true;
                }
            }
            catch (Exception)
            {
            }
        }

        void IndicatorPanelIndicator_HandleDestroyed(object sender, EventArgs e)
        {
            // Paired with the HandleCreated handler, so the tile is listed in AutomatedProperties
            // only while it has a window handle.
            AutomatedProperties.Remove(this);
        }

        void IndicatorPanelIndicator_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }

        void IndicatorPanelIndicator_DragEnter(object sender, DragEventArgs e)
        {
            Common.DragEnterChannelHelper(sender, e);
        }

        void IndicatorPanelIndicator_DragDrop(Object sender, DragEventArgs e)
        {
            // Hands the dropped data to the shared helper and names the Channel property of this
            // tile as the target.
            Common.DragDropChannelHelper(this, "Channel", sender, e);
        }

        void IndicatorPanelIndicator_SizeChanged(object sender, EventArgs e)
        {
            // Scaled placements are sized to Width and Height, so the image is rebuilt whenever
            // the tile resizes.
            updateImage();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The selection frame is drawn after the base painting so it lies on top of the button
            // face; the Selected setter invalidates the control to trigger this.
            if (Selected)
            {
                DrawingHelper.DrawSelection(e.Graphics, ClientRectangle);
            }
        }
        
        /// <summary>
        /// Takes bits 16 to 31 of the pointer value as a signed 16-bit number; for example,
        /// 0x00050003 gives 5 and 0xFFFF0000 gives -1.
        /// </summary>
        public static short HighWord(IntPtr number)
        {
            return (short)((number.ToInt64() >> 16) & 0xffff);
        }

        /// <summary>
        /// RegisterWindowMessage returns the same id for the same string across the system, so this
        /// matches any message registered under that name.
        /// </summary>
        uint mouseEnterId = RegisterWindowMessage("WinFormsMouseEnter");
        /// <summary>
        /// At runtime the button ignores user input: the listed mouse, keyboard, focus and UI-state
        /// messages are not passed to the base handler, while other messages are processed
        /// normally.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // In design mode, messages other than the left-button down and up pair (0x201, 0x202)
            // go straight to the base. Those two fall through to the filter below, which drops
            // them as well.
            if (AppInfo.DesignMode)
            {
                if (m.Msg != 0x201 && m.Msg != 0x202)
                {
                    base.WndProc(ref m);
                    return;
                }
            }
            // Answered here with a result of 4 without calling the base handler. In design mode
            // this message never reaches this check.
            if (m.Msg == 0x87)  //WM_GETDLGCODE to get arrow keys
            {
                m.Result = (IntPtr)4;
                return;
            }
            // A message is passed on only when it matches none of the listed values. A listed
            // message gets no handling at all, so the base control does not see the click or key.
            if (m.Msg != 0x2A0 && m.Msg != 0xA0 && m.Msg != mouseEnterId && m.Msg != 0x201 && m.Msg != 0x202
                 && m.Msg != 0x203 && m.Msg != 0x207 && m.Msg != 0x208 && m.Msg != 0x209  //disable mouse move/ mouse down
                  && m.Msg != 0x100 && m.Msg != 0x101 && m.Msg != 0x07 && m.Msg != 0x08  //disable keydown/ keyup (tab)
                  && m.Msg != 0x281 && m.Msg != 0x106 && m.Msg != 0x102 && m.Msg != 0x128) //disable changeuistate
            {
                base.WndProc(ref m);
            }
        }
        #endregion

        #region IConsolePanelItem
        /// <summary>
        /// Stays -1 until the owning panel assigns a circuit; UpdateHandles combines it with the
        /// channel name.
        /// </summary>
        int _CircuitIndex = -1;
        public int CircuitIndex
        {
            set
            {
                // Setting the index rebuilds the read handles and forces the next tick to repaint,
                // even if the new channel reads the same value.
                _CircuitIndex = value;
                UpdateHandles();
                firstUpdate = true;
            }
        }
        #endregion

        #region Operations
        /// <summary>
        /// Backing value for DisplayedIndex; -1 means no state matched.
        /// </summary>
        double _DisplayedIndex = -1;

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Also written to Appearance, because the constructor turns on
                // Appearance.Options.UseBackColor and the Appearance value is the one that takes
                // effect.
                base.BackColor = value;
                Appearance.BackColor = value;
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                // Mirrored into Appearance for the same reason as BackColor.
                base.ForeColor = value;
                Appearance.ForeColor = value;
            }
        }
        

        /// <summary>
        /// Guards the States list and the per-tick display update; ReadWrite and OnTick both take
        /// it.
        /// </summary>
        object lockState = new object();
        /// <summary>
        /// RDB handle for the channel, or -1 when none was obtained. While it is negative, OnTick
        /// only applies the tile's own defaults.
        /// </summary>
        int _handleChannelRead = -1;
        /// <summary>
        /// Slot in the shared double reader, or -1 when not registered. When it is set, OnTick
        /// reads from the shared reader instead of calling RDB.RDBRead.
        /// </summary>
        int _handleChannelReadIndex = -1;
        bool firstUpdate = true;             // Pass in true to prevent flickering on the first UpdateUI.

        public void OnUpdateData() { }

        public void OnUpdateUI()
        {
            // Ticks before the window handle exists are skipped, so no colors or text are applied
            // until the control is created.
            if (!IsHandleCreated)
            {
                return;
            }

            OnTick();
        }

        /// <summary>
        /// Repaints only on the first tick after a setting changed, when the state list changed, or
        /// when the reading differs from the last one. Otherwise it only refreshes the text of a
        /// last state whose Text contains "%&lt;".
        /// </summary>
        private void OnTick()
        {
            // With no channel handle the tile shows its own BackgroundColor, GradientColor and
            // ForegroundColor with no text or image. These are applied once per firstUpdate and
            // then left alone.
            if (_handleChannelRead < 0)
            {
                if (firstUpdate)
                {
                    BackColor = BackgroundColor;
                    GradientColorActive = GradientColor;
                    ForeColor = ForegroundColor;
                    Text = "";
                    Image = null;

                    updateImage();
                    firstUpdate = false;
                }
                return; // Cant update if there is no channel !
            }

            // The lock covers both reading the value and choosing the state, so ReadWrite cannot
            // swap the states while the loop runs.
            lock (lockState)
            {
                try
                {
                    double rval_dbl = 0;
                    short rval_in = 0;
                    // A shared-reader slot takes precedence; otherwise the value is read directly
                    // through RDB.RDBRead with a size of 8 into the double.
                    if (_handleChannelReadIndex >= 0)
                    {
                        rval_dbl = RealtimeValue.SharedDoubleReader.GetValue(_handleChannelReadIndex);
                    }
                    else
                    {
                        RDB.RDBRead(_handleChannelRead, ref rval_dbl, ref rval_in, 8);
                    }
                    // The collection's Changed flag is cleared here, so one edit of the states
                    // triggers one repaint.
                    if (firstUpdate || States.Changed || (rval_dbl != previousChannelValue))
                    {
                        if (States.Changed)
                            States.Changed = false;
                        previousChannelValue = rval_dbl;
                        firstUpdate = false;
                        bool valueMatch = false;
                        // Text and image are cleared first, so a type that does not set them, or a
                        // reading with no matching state, shows neither.
                        Text = "";
                        Image = null;
                        double localDisplayIndex = -1;
                        IndicatorState localIndicatorState = null;
                        // States are walked in ascending Value order, not list order, so the
                        // thresholds work in whatever order they were added. Equal values keep
                        // their list order because OrderBy is stable.
                        foreach (IndicatorState d in (from i in States orderby i.Value select i))
                        {
                            // A state is skipped when the reading is above its value by at least
                            // 1e-8. Example with states 0, 10 and 20: a reading of 12 skips 0 and
                            // 10 and selects 20; 10.000000005 selects 10; 25 skips all of them and
                            // leaves no match.
                            if ((rval_dbl > d.Value) && (Math.Abs(rval_dbl - d.Value) >= 0.00000001))
                            {
                                continue;
                            }
                            localIndicatorState = d;
                            localDisplayIndex = d.Value;
                            // STRING and IMAGE leave valueMatch false, so after the loop the
                            // tile's own colors are applied to them. The color-bearing types set
                            // it true and keep the state's colors.
                            switch (IndicatorType)
                            {
                                case INDICATOR_TYPE.COLOR:
                                    {
                                        BackColor = d.BackgroundColor;
                                        GradientColorActive = GradientColor;
                                        ForeColor = d.ForegroundColor;
                                        valueMatch = true;
                                        break;
                                    }
                                case INDICATOR_TYPE.IMAGE:
                                    {
                                        // A null or empty path shows no image, and a missing file
                                        // is ignored and also leaves the image empty.
                                        // FileNotFoundException is the only exception caught here.
                                        if (d.ImagePath != null && d.ImagePath.Length > 0)
                                        {
                                            try
                                            { 
                                                String file = INI.ResolveArtPath(d.ImagePath);
                                                // The file is loaded again on each value change that
                                                // selects this state, and SetLoadedImage takes
                                                // ownership of the new image.
                                                SetLoadedImage(Image.FromFile(file));
                                            }
                                            catch (System.IO.FileNotFoundException)
                                            { }
                                        }
                                        break;
                                    }
                                case INDICATOR_TYPE.STRING:
                                    {
                                        Text = d.TextView;
                                        break;
                                    }
                                case INDICATOR_TYPE.STRING_COLOR:
                                    {
                                        BackColor = d.BackgroundColor;
                                        GradientColorActive = GradientColor;
                                        ForeColor = d.ForegroundColor;
                                        Text = d.TextView;
                                        valueMatch = true;
                                        break;
                                    }
                                case INDICATOR_TYPE.IMAGE_COLOR:
                                    {
                                        BackColor = d.BackgroundColor;
                                        GradientColorActive = GradientColor;
                                        ForeColor = d.ForegroundColor;
                                        if (d.ImagePath != null && d.ImagePath.Length > 0)
                                        {
                                            try
                                            {
                                                String file = INI.ResolveArtPath(d.ImagePath);
                                                SetLoadedImage(Image.FromFile(file));
                                            }
                                            catch (System.IO.FileNotFoundException)
                                            { }
                                        }
                                        valueMatch = true;
                                        break;
                                    }
                            }
                            // Stops after the first state that passes the threshold test, whatever
                            // the type did with it.
                            break;
                        }
                        // Recorded after the loop, so DisplayedIndex is -1 and _stateLast is null
                        // when nothing matched.
                        _DisplayedIndex = localDisplayIndex;
                        _stateLast = localIndicatorState;
                        // Falls back to the tile's own colors. BackColor is set before
                        // GradientColorActive because a Transparent gradient copies the current
                        // Appearance.BackColor.
                        if (!valueMatch)
                        {
                            BackColor = BackgroundColor;
                            GradientColorActive = GradientColor;
                            ForeColor = ForegroundColor;
                        }
                    }
                    else // No need to change anything, but we still may need to update the displayed text if we have a conditional state out there
                    {
                        // Only the text is refreshed on unchanged ticks, and only when the last
                        // state's raw Text contains "%<"; its TextView supplies what is shown.
                        if (_stateLast != null && _stateLast.Text.Contains("%<"))
                        {
                            Text = _stateLast.TextView;
                        }
                    }
                }
                catch (System.InvalidCastException) { return; } // Just means the underlying panel is disposing.  Bail and dont do anything in the protected sectin
                
            } // Lockstate
        }

        public void OnMessage(string Message) { }

        /// <summary>
        /// True when the tile or any of its states is flagged; the loop stops at the first dirty
        /// state.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                bool retVal = _Dirty;
                if (!retVal)
                {
                    foreach (IndicatorState d in States)
                    {
                        if (d.IsDirty)
                        {
                            retVal = true;
                            break;
                        }
                    }
                }
                return retVal;
            }
            set
            {
                // Clearing also clears the flag of every state in the list, while setting true
                // marks only the tile itself.
                _Dirty = value;
                if (!value)
                {
                    foreach (IndicatorState d in States)
                        d.IsDirty = value;
                }
            }
        }

        string _ID = "";
        [ConsoleBrowsable(true, false), DisplayNameLocalized(typeof(Resources), "APID"), DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            // The registry entry is removed and re-added around the change so AutomatedProperties
            // holds the tile under its new id. Assigning the same value still runs both steps and
            // marks the tile dirty.
            set
            {
                // Remove from the list
                AutomatedProperties.Remove(this);

                _ID = value;

                // And re-add it
                AutomatedProperties.Add(this);
                _Dirty = true;
            }
        }

        string _Channel = "";
        [Editor(typeof(NumericChannelEditor), typeof(UITypeEditor)), CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR"), DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_CHANNEL"), DescriptionLocalized(typeof(PanelsResources), "INDICATOR_CHANNEL_DESC"), ConsoleBrowsable(true, false)]
        public string Channel
        {
            get { return _Channel; }
            // Rebuilds the read handles for the new name and forces a repaint on the next tick. A
            // name that RDB.RDBGetHandle rejects leaves both handles at -1.
            set { _Channel = value; UpdateHandles(); _Dirty = true; firstUpdate = true; }
        }

        INDICATOR_TYPE _IndicatorType;
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR"), DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_TYPE"), DescriptionLocalized(typeof(PanelsResources), "INDICATOR_TYPE_DESC"), ConsoleBrowsable(true, false)]
        public INDICATOR_TYPE IndicatorType
        {
            get { return _IndicatorType; }
            // Takes effect on the next tick through firstUpdate; the display itself is not touched
            // here.
            set { _IndicatorType = value; _Dirty = true; firstUpdate = true; }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"), DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_IMAGE_PLACEMENT"), DescriptionLocalized(typeof(PanelsResources), "INDICATOR_IMAGE_PLACEMENT_DESC"), ConsoleBrowsable(true, false)]
        public ImageLocationEx ImagePlacement
        {
            get { return _ImagePlacement; }
            // Converts the extended placement to the button's ImageLocation. The two scale values
            // are also read by updateImage, which resizes the image to the tile.
            set { _ImagePlacement = value; ImageLocation = Console.Shared.ImagePlacement.ToImageLocation(_ImagePlacement); _Dirty = true; firstUpdate = true; }
        }

        string _ToolTipText = "";
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"), DisplayNameLocalized(typeof(PanelsResources), "BUTTON_TOOLTIP"), DescriptionLocalized(typeof(PanelsResources), "BUTTON_TOOLTIP_DESC"), ConsoleBrowsable(true, false)]
        public string ToolTipText
        {
            get { return _ToolTipText; }
            // Keeps the raw text in this property while the button's ToolTip gets the translated
            // string; this setter does not mark the tile dirty.
            set { _ToolTipText = value; ToolTip = Translate.TranslateString(_ToolTipText); }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"), DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_GRADIENT_MODE"), DescriptionLocalized(typeof(PanelsResources), "INDICATOR_GRADIENT_MODE_DESC"), ConsoleBrowsable(true, false)]
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode
        {
            get { return this.Appearance.GradientMode; }
            // Stored directly in Appearance with no backing field, and it does not mark the tile
            // dirty.
            set { this.Appearance.GradientMode = value; }
        }
        Color _GradientColorDefault = Color.DarkGray;
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"), DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_GRADIENT_COLOR"), DescriptionLocalized(typeof(PanelsResources), "INDICATOR_GRADIENT_COLOR_DESC"), ConsoleBrowsable(true, false)]
        public Color GradientColor
        {
            get { return _GradientColorDefault; }
            // This is the configured value; OnTick copies it through GradientColorActive into
            // Appearance.BackColor2 on each repaint.
            set { _GradientColorDefault = value; _Dirty = true; firstUpdate = true; }
        }

        public Color GradientColorActive
        {
            get { return this.Appearance.BackColor2; }
            // Transparent means no gradient: the second color copies the current first color, so
            // the fill comes out flat.
            set { if (value == Color.Transparent) { this.Appearance.BackColor2 = this.Appearance.BackColor; } else { this.Appearance.BackColor2 = value; } }
        }

        internal int _WidthMultiplier = 1;
        [CategoryLocalized(typeof(Resources), "CATEGORY_LAYOUT"), DisplayNameLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER"), DescriptionLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER_DESC"), ConsoleBrowsable(true, false)]
        public int WidthMultiplier
        {
            get
            {
                return _WidthMultiplier;
            }
            set
            {
                // Stored first so ResizeItem sees the new multiplier; the null check lets the
                // value be set while no panel is attached.
                _WidthMultiplier = value;
                if (m_TilePanel != null)
                    m_TilePanel.ResizeItem(this);
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_LAYOUT"), DisplayNameLocalized(typeof(PanelsResources), "HEIGHT_MULTIPLIER"), DescriptionLocalized(typeof(PanelsResources), "HEIGHT_MULTIPLIER_DESC"), ConsoleBrowsable(true, false)]
        public int HeightMultiplier
        {
            get
            {
                return _HeightMultiplier;
            }
            set
            {
                // Same sequence as WidthMultiplier.
                _HeightMultiplier = value;
                if (m_TilePanel != null)
                    m_TilePanel.ResizeItem(this);
                _Dirty = true;
            }
        }
        internal int _HeightMultiplier = 1;
        DevExpress.XtraEditors.ImageLocation _TextLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"), DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_TEXT_LOCATION"), DescriptionLocalized(typeof(PanelsResources), "INDICATOR_TEXT_LOCATION_DESC"), ConsoleBrowsable(true, false)]
        public DevExpress.XtraEditors.ImageLocation TextLocation
        {
            get { return _TextLocation; }
            set
            {
                _TextLocation = value;
                // Splits the nine-position location into separate horizontal and vertical text
                // alignments: TopLeft gives Near and Top, BottomRight gives Far and Bottom, and
                // MiddleCenter stays Center on both. A value not listed in a switch keeps Center
                // on that axis.
                DevExpress.Utils.HorzAlignment HAlign = DevExpress.Utils.HorzAlignment.Center;
                switch (value)
                {
                    case DevExpress.XtraEditors.ImageLocation.TopLeft:
                    case DevExpress.XtraEditors.ImageLocation.MiddleLeft:
                    case DevExpress.XtraEditors.ImageLocation.BottomLeft:
                        HAlign = DevExpress.Utils.HorzAlignment.Near;
                        break;
                    case DevExpress.XtraEditors.ImageLocation.TopRight:
                    case DevExpress.XtraEditors.ImageLocation.MiddleRight:
                    case DevExpress.XtraEditors.ImageLocation.BottomRight:
                        HAlign = DevExpress.Utils.HorzAlignment.Far;
                        break;
                }
                DevExpress.Utils.VertAlignment VAlign = DevExpress.Utils.VertAlignment.Center;
                switch (value)
                {
                    case DevExpress.XtraEditors.ImageLocation.TopLeft:
                    case DevExpress.XtraEditors.ImageLocation.TopCenter:
                    case DevExpress.XtraEditors.ImageLocation.TopRight:
                        VAlign = DevExpress.Utils.VertAlignment.Top;
                        break;
                    case DevExpress.XtraEditors.ImageLocation.BottomLeft:
                    case DevExpress.XtraEditors.ImageLocation.BottomCenter:
                    case DevExpress.XtraEditors.ImageLocation.BottomRight:
                        VAlign = DevExpress.Utils.VertAlignment.Bottom;
                        break;
                }
                Appearance.TextOptions.HAlignment = HAlign;
                Appearance.TextOptions.VAlignment = VAlign;
                _Dirty = true; firstUpdate = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"), DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_FONT"), DescriptionLocalized(typeof(PanelsResources), "INDICATOR_FONT_DESC"), ConsoleBrowsable(true, false)]
        public override Font Font
        {
            get { return base.Font; }
            // Mirrored into Appearance, which the constructor set to supply the font, and the next
            // tick repaints.
            set { base.Font = value; Appearance.Font = value; _Dirty = true; firstUpdate = true; }
        }

        Color _ForegroundColor = Color.Black;
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"), DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_FOREGROUND_COLOR"), DescriptionLocalized(typeof(PanelsResources), "INDICATOR_FOREGROUND_COLOR_DESC"), ConsoleBrowsable(true, false)]
        public Color ForegroundColor
        {
            get { return _ForegroundColor; }
            // Shown only when no state matches, no channel is set, or the type is STRING or IMAGE;
            // applied on the next tick.
            set { _ForegroundColor = value; _Dirty = true; firstUpdate = true; }
        }

        Color _BackgroundColor = Color.DarkGray;
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"), DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_BACKGROUND_COLOR"), DescriptionLocalized(typeof(PanelsResources), "INDICATOR_BACKGROUND_COLOR_DESC"), ConsoleBrowsable(true, false)]
        public Color BackgroundColor
        {
            get { return _BackgroundColor; }
            // Used in the same cases as ForegroundColor, as the tile's own back color.
            set { _BackgroundColor = value; _Dirty = true; firstUpdate = true; }
        }

        ObservableCollectionWithItemNotify<IndicatorState> _States = new ObservableCollectionWithItemNotify<IndicatorState>();
        [ConsoleBrowsableObjectsAttribute]
        public ObservableCollectionWithItemNotify<IndicatorState> States
        {
            get { return _States; }
            // Replacing the collection marks the tile dirty; OnTick, IsDirty and ReadWrite work on
            // whichever collection is current.
            set { _States = value; _Dirty = true; }
        }

        public string DisplayName
        {
            get;
            set;
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Outside design mode every command key is reported as handled, so keys pressed on the
            // tile go no further.
            if (AppInfo.DesignMode)
                return base.ProcessCmdKey(ref msg, keyData);
            return true;
        }
        bool _Selected = false;

        public bool Selected 
        { 
            get 
            { 
                return _Selected;
            }
            set
            {
                // The panel is told about the change before repainting, and Invalidate makes
                // OnPaint add or drop the selection frame.
                _Selected = value;
                m_TilePanel.HandleSelectedFocus(this, _Selected);
                Invalidate();
            }
        }
        #endregion

        #region Image handling
        public override Image Image
        {
            get
            {
                return base.Image;
            }
            set
            {
                // The setter keeps the caller's image as the source and lets updateImage decide
                // what the base control shows, so the getter can return a scaled copy rather than
                // the value that was set.
                _ImageSource = value;
                updateImage();
                Invalidate();
            }
        }

        private Console.Shared.ImageLocationEx _ImagePlacement;

        private System.Drawing.Image _ImageSource;

        private System.Drawing.Image _LoadedImage;

        /// <summary>
        /// Holds the image loaded from a state file. Example: A is loaded and shown scaled as A2;
        /// loading B makes updateImage swap A2 for a scaled copy of B and dispose A2, and then this
        /// method disposes A.
        /// </summary>
        private void SetLoadedImage(System.Drawing.Image img)
        {
            System.Drawing.Image old = _LoadedImage;
            _LoadedImage = img;
            Image = img;
            if (old != null && old != img)
                old.Dispose();
        }

        public PopupMenu ContextMenuActions
        {
            get { return _menuPMIndicator; }
        }

        private void updateImage()
        {
            System.Drawing.Image old = base.Image;
            // For the two scale placements the source is resized to the current Width and Height,
            // cropped for ScaleImageCropped; otherwise the source is shown as it is.
            if ((_ImagePlacement == Console.Shared.ImageLocationEx.ScaleImage) || (_ImagePlacement == Console.Shared.ImageLocationEx.ScaleImageCropped))
            {
                base.Image = Console.Shared.ImagePlacement.resizeImage(Width, Height, _ImageSource, _ImagePlacement == Console.Shared.ImageLocationEx.ScaleImageCropped);
            }
            else
            {
                base.Image = _ImageSource;
            }
            // A scaled copy shown before is the tile's own; the loaded image is released by SetLoadedImage.
            if (old != null && old != base.Image && old != _LoadedImage)
                old.Dispose();
        }
        #endregion

        #region States
        
        public void RemoveState(IndicatorState state)
        {
            // The index is taken before removal so that undo can put the state back into the same
            // slot.
            int idxState = States.IndexOf(state);
            States.Remove(state);
            if (AppInfo.DesignMode)
            {
                IUndoItem undo = new UndoStateAddRemove(this, state, idxState, true);
                (m_TilePanel as ConsolePanelBase)?.MainFrame.UndoManager?.Add(undo);
            }
            else
            {
                IsDirty = true;
            }
        }

        /// <summary>
        /// ReadWrite stores these by name, not by number. STRING shows text, COLOR colors,
        /// STRING_COLOR both, IMAGE an image, and IMAGE_COLOR an image plus colors.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum INDICATOR_TYPE
        {
            [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_TYPE_STRING")]
            STRING = 0,

            [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_TYPE_COLOR")]
            COLOR = 1,

            [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_TYPE_STRING_COLOR")]
            STRING_COLOR = 2,

            [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_TYPE_IMAGE")]
            IMAGE = 3,

            [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_TYPE_IMAGE_COLOR")]
            IMAGE_COLOR = 4
        }

        /// <summary>
        /// Undo entry for one added or removed state; it keeps the state object and its index, and
        /// bRemove records which action happened.
        /// </summary>
        private class UndoStateAddRemove : IUndoItem
        {
            IndicatorPanelIndicator _panel;
            IndicatorState _state;
            int _idxState;
            bool _bRemove;
            public UndoStateAddRemove(IndicatorPanelIndicator panel, IndicatorState state, int idxState, bool bRemove)
            {
                _panel = panel;
                _state = state;
                _idxState = idxState;
                _bRemove = bRemove;
            }
            public bool UndoRedo(bool Undo)
            {
                 // Undoing a removal or redoing an add reinserts the state at the saved index.
                 // Undoing an add or redoing a removal removes it again.
                 if ((Undo && _bRemove) || (!Undo && !_bRemove))
                {
                    _panel.States.Insert(_idxState, _state);
                } else
                {
                    _panel.States.Remove(_state);
                }
                return true;
            }
        }
        #endregion
        #region Generic methods
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // IndicatorPanelIndicator
            // 
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Resolves the channel name for the current circuit and asks RDB for a handle to its "dEU"
        /// value. A nonzero return counts as failure and resets both handles to -1, which sends
        /// OnTick down the no-channel path.
        /// </summary>
        public void UpdateHandles()
        {
            short rdbType = 0;
            string channelName = BcTS.GetBcTSChannelName(_Channel, _CircuitIndex);
            if (RDB.RDBGetHandle(channelName, "dEU", ref rdbType, ref _handleChannelRead) != 0)
            {
                _handleChannelRead = -1;
                _handleChannelReadIndex = -1;
                return;
            }
            // When a shared double reader exists, the handle is also registered with it, and
            // OnTick reads through the returned slot.
            if (RealtimeValue.SharedDoubleReader != null)
            {
                _handleChannelReadIndex = RealtimeValue.SharedDoubleReader.AddHandle(_handleChannelRead, true);
            }
        }
        #endregion
    }
}
