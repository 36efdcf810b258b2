/*
 * A tile-panel button, built on the DevExpress CheckButton, that mirrors a realtime database
 * channel and writes values back to it when the user presses it. It can act as a push, toggle or
 * radio button. On the UI thread, OnUpdateUI calls OnTick, which reads an optional enable channel
 * to pick one of five display states and sets Checked from the channel value. A left press runs
 * OnMouseDown and then the Checked setter, which writes ValueOn, ValueOff or RadioValue through a
 * RealtimeValue and sends the configured messages. For radio buttons, it also makes every other
 * radio on the same channel poll again, using a static set that all instances share. The
 * appearance getters work out colours, fonts and images from Checked and the state, and
 * UpdateAppearance pushes them into the base control. Property setters mark the button dirty, and
 * ReadWrite saves or loads it as XML and then clears that flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Xml;
using Console.Shared;
using System.IO;
using System.Threading;
using ImagePlacementHelper = Console.Shared.ImagePlacement;

namespace Console.Panels.Components
{
    public class ButtonPanelButton : CheckButton, IXmlNodeSerialize, IConsolePanelItem, IUpdateHandles, IAutomationSupport, IPanelButton
    {
        /// <summary>
        /// Returned through NodeName; static and internal, so other code in the assembly can read
        /// it without an instance.
        /// </summary>
        internal static string _NodeName = "Button";
        private string _ID = "";
        /// <summary>
        /// Starts at (-1, -1) until TablePos is assigned; the setter then asks the owning tile
        /// panel to place the button at the new cell.
        /// </summary>
        private TableLayoutPanelCellPosition _TablePos = new TableLayoutPanelCellPosition(-1, -1);

        /// <summary>
        /// Rebuilt by UpdateReadWriteHandles from Channel and the circuit index. While it is null,
        /// OnTick skips channel sync and WriteValue returns false without writing.
        /// </summary>
        RealtimeValue _rvChannel;
        /// <summary>
        /// The numeric order matters: IsEnabled tests "&gt;= Enabled", so Highlighted (2) counts as
        /// enabled, while Disabled (0), Invisible (-1) and Invalid (-2) do not.
        /// </summary>
        enum BUTTON_STATE
        {
            Invalid = -2,
            Invisible = -1,
            Disabled = 0,
            Enabled = 1,
            Highlighted = 2
        };

        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum BUTTON_TYPE
        {
            [DescriptionLocalized(typeof(PanelsResources), "BUTTON_TYPE_PUSH")]
            PUSH = 0,
            [DescriptionLocalized(typeof(PanelsResources), "BUTTON_TYPE_TOGGLE")]
            TOGGLE = 1,
            [DescriptionLocalized(typeof(PanelsResources), "BUTTON_TYPE_RADIO")]
            RADIO = 2
        };

        /// <summary>
        /// Held by the Checked getter and setter and by OnMouseDown. A press and a check change
        /// therefore do not interleave. C# locks are re-entrant, so OnMouseDown can set Checked
        /// while it already holds this lock.
        /// </summary>
        object lockState = new object();
        /// <summary>
        /// -1 means there is no enable channel; OnTick then treats the button as Enabled.
        /// UpdateEnableHandle sets it back to -1 whenever the handle lookup fails.
        /// </summary>
        int _handleChannelEnable = -1;       
        /// <summary>
        /// In design mode the button starts Disabled and cannot take focus; at runtime it starts
        /// Enabled until the first OnTick decides its state.
        /// </summary>
        BUTTON_STATE _ButtonState = AppInfo.DesignMode ? BUTTON_STATE.Disabled : BUTTON_STATE.Enabled;
        /// <summary>
        /// Combined with Channel and ChannelEnable by BcTS.GetBcTSChannelName, and substituted for
        /// "$index$" in outgoing messages. It stays -1 until CircuitIndex is set.
        /// </summary>
        int _CircuitIndex = -1;
        /// <summary>
        /// The raw text is kept for serialization; the translated copy is what MyText shows. TextOn
        /// and TextOff keep the two in step.
        /// </summary>
        string _TextOn = PanelsResources.BUTTON_TEXT_ON;
        string _TextOnTranslated = PanelsResources.BUTTON_TEXT_ON;
        string _TextOff = PanelsResources.BUTTON_TEXT_OFF;
        string _TextOffTranslated = PanelsResources.BUTTON_TEXT_OFF;
        Color _ColorOn = Color.Gray;
        Color _ColorOff = Color.LightGray;
        Color _TextColorOn = Color.White;
        Color _TextColorOff = Color.Black;
        string _BitmapOnPath = "";
        string _BitmapOffPath = "";
        string _BitmapDisabledPath = "";
        Font _FontOn = Defaults.DefaultFont;
        Font _FontOff = Defaults.DefaultFont;
        string _Channel = "";
        string _ChannelEnable = "";
        BUTTON_TYPE _ButtonType = BUTTON_TYPE.TOGGLE;
        internal int _WidthMultiplier = 1;
        internal int _HeightMultiplier = 1;
        ImageLocation _TextLocation = ImageLocation.MiddleCenter;
        /// <summary>
        /// Always three slots. The MessagesOn and MessagesOff setters copy into these arrays
        /// instead of replacing them, so the length never changes.
        /// </summary>
        string[] _MessagesOn = new string[] { "", "", "" };
        string[] _MessagesOff = new string[] { "", "", "" };
        string _ToolTipText = "";
        Color _HighlightColor = Color.White;        // Color if highlighted
        Color _GradientColor = Color.Transparent;   // Color to go with BackColor2 gradient color in the Appearance
        /// <summary>
        /// The owning panel. It places, resizes and drags the button, and it tracks selection
        /// focus.
        /// </summary>
        internal ITilePanel m_TilePanel;
        /// <summary>
        /// Backing field for _clicked. It is true from a left press until the Checked setter uses
        /// it up, and it marks a state change as caused by the user, so only those changes write to
        /// the channel and send messages.
        /// </summary>
        bool __clicked = false;
       
        private bool _clicked
        {
            get
            {
                return __clicked;
            }
            set 
            {
                __clicked = value; 
            }
        }

        /// <summary>
        /// While a drag is in progress, the Checked getter and setter use this shadow value instead
        /// of base.Checked.
        /// </summary>
        bool _DraggingChecked = false;
        bool _Dragging = false;
        /// <summary>
        /// Set by property setters and cleared at the end of ReadWrite, after a load or a save.
        /// </summary>
        bool _Dirty = false;

        /// <summary>
        /// The appearance options are switched on here so that the values the overridden BackColor,
        /// ForeColor, Font and Image setters write into Appearance actually take effect when drawn.
        /// </summary>
        public ButtonPanelButton(ITilePanel TilePanel)
        {
            m_TilePanel = TilePanel;
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseForeColor = true;
            this.Appearance.Options.UseFont = true;
            this.Appearance.Options.UseImage = true;
            this.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            this.Appearance.Options.UseTextOptions = true;
            this.Appearance.BackColor2 = Color.DarkGray;
            this.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.ImageLocation = ImageLocation.TopCenter;
            this.ShowToolTips = true;
            this.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.AllowFocus = !AppInfo.DesignMode;
            AutomationParent = TilePanel as IAutomationSupport;
            this.Paint += new PaintEventHandler(ButtonPanelButton_Paint);
            this.SizeChanged += new EventHandler(ButtonPanelButton_SizeChanged);
            this.HandleCreated += new EventHandler(ButtonPanelButton_HandleCreated);
            this.HandleDestroyed += new EventHandler(ButtonPanelButton_HandleDestroyed);
            this.DragDrop += new DragEventHandler(ButtonPanelButton_DragDrop);
            this.DragEnter += new DragEventHandler(ButtonPanelButton_DragEnter);
            this.AllowDrop = true;
            // Pushes the initial text, colours and font. It has to run after the Appearance setup
            // above.
            UpdateAppearance();
            // BackColor2 was set to DarkGray above, so GradientColor starts as DarkGray and not as
            // the field's Transparent initializer.
            _GradientColor = this.Appearance.BackColor2;
            // Membership in the radio set is kept only at runtime. Design-mode buttons never join
            // it, so they never take part in radio updates.
            if (!AppInfo.DesignMode)
            {
                this.HandleDestroyed += new EventHandler(ButtonPanelButton_HandleDestroyed1);
                this.HandleCreated += new EventHandler(ButtonPanelButton_HandleCreated1);
            }
            // Registers the button with the tile panel's drag-and-drop handling.
            Console.Panels.TilePanel.RegisterTileDragDrop(TilePanel, this);
        }

        /// <summary>
        /// For example, Highlighted (2) and Enabled (1) give true, while Disabled (0), Invisible
        /// (-1) and Invalid (-2) give false.
        /// </summary>
        private bool IsEnabled()
        {
            return _ButtonState >= BUTTON_STATE.Enabled;
        }
        private bool IsHighlighted()
        {
            return _ButtonState == BUTTON_STATE.Highlighted;
        }
        private bool IsInvisible()
        {
            return _ButtonState == BUTTON_STATE.Invisible;
        }
        public string NodeName
        {
            get {return _NodeName;}
        }

        [ConsoleBrowsable(true)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get
            {
                return _ID;
            }
            set
            {
                // The button is removed and then added again so that the automation registry
                // records it under the new ID and not the old one.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                _Dirty = true;
            }
        }

        /// <summary>
        /// Set in the constructor by casting the tile panel; it is null if the panel does not
        /// implement IAutomationSupport.
        /// </summary>
        public IAutomationSupport AutomationParent { get; set; }
        public string DisplayNameFormat
        {
            get
            {
                return PanelsResources.BUTTON_NAME;
            }
        }

        #region Layout

        [CategoryLocalized(typeof(Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "TILE_TABLE_POS")]
        [DescriptionLocalized(typeof(PanelsResources), "TILE_TABLE_POS_DESC")]
        public TableLayoutPanelCellPosition TablePos
        {
            get { return _TablePos; }
            set 
            {
                _TablePos = value;
                // Tells the tile panel to move the button to the new cell straight away.
                m_TilePanel.SetTablePos(this);
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE_DESC")]
        [ConsoleBrowsable(true)]
        public new BorderStyles BorderStyleEx 
        {
            // Hides the base property with "new" and converts between the console's BorderStyles
            // and the editor's border enum in both directions.
            get { return Components.BorderStylesConvert.FromEdit(base.BorderStyle); }
            set
            {
                base.BorderStyle = Components.BorderStylesConvert.ToEdit(value);
                // Focus is allowed only at runtime, and only when a border is shown. For example,
                // NoBorder at runtime gives false, any other style at runtime gives true, and any
                // style in design mode gives false.
                bool allowFocus = !AppInfo.DesignMode;

                if (value == BorderStyles.NoBorder && !AppInfo.DesignMode)
                    allowFocus = false;

                this.AllowFocus = allowFocus;

                // if we don't allow focus, then remove the active control (aka button that has focus)
                // this ensures you can press 'enter' to escape a dialog and not have this button to click
                if (!allowFocus)
                {
                    // Walks up the parent chain and clears ActiveControl on the first Form it
                    // finds. If the button has no Form ancestor, nothing changes.
                    Control ctrl = this.Parent;
                    while (ctrl != null)
                    {
                        if (ctrl is Form)
                        {
                            ((Form)ctrl).ActiveControl = null;
                            break;
                        }
                        ctrl = ctrl.Parent;
                    }
                }

                IsDirty = true;
            }
        }

        #endregion

        #region Appearance
        /// <summary>
        /// These two attributes apply to TextOn; the #region directive between them and the
        /// property does not separate them.
        /// </summary>
        [ConsoleBrowsable(true), AutomationEnabled]
        #region TextOn
        [CategoryLocalized(typeof(Resources), "CATEGORY_ON_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_TEXT_ON")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_TEXT_ON_DESC")]
        public string TextOn
        {
            get { return _TextOn; }
            set 
            { 
                _TextOn = value;
                // Translated once when the text is set; MyText then uses this copy every tick.
                _TextOnTranslated = Translate.TranslateString(value);
                _Dirty = true; 
            }
        }
        #endregion
        #region TextOff
        [ConsoleBrowsable(true), AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_OFF_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_TEXT_OFF")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_TEXT_OFF_DESC")]
        public string TextOff
        {
            get { return _TextOff; }
            set 
            { 
                _TextOff = value;
                _TextOffTranslated = Translate.TranslateString(value);
                _Dirty = true;
                // In design mode the text is refreshed at once: OnUpdateUI calls OnTick when a
                // handle exists, and OnTick pushes the new MyText into base.Text.
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
            }
        }
        #endregion
        #region Colors
        [ConsoleBrowsable(true), AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_ON_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_COLOR_ON")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_COLOR_ON_DESC")]
        public Color ColorOn
        {
            get { return _ColorOn; }
            set 
            { 
                _ColorOn = value;
                // The base colour changes only when this colour belongs to the current state.
                // Otherwise the getter returns it the next time UpdateAppearance or the state
                // changes.
                if (this.Checked)
                    this.BackColor = value;
                _Dirty = true;
            }
        }
        [ConsoleBrowsable(true), AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_OFF_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_COLOR_OFF")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_COLOR_OFF_DESC")]
        public Color ColorOff
        {
            get { return _ColorOff; }
            set 
            { 
                _ColorOff = value;
                if (!this.Checked)
                    this.BackColor = value;
                _Dirty = true;
            }
        }
        [ConsoleBrowsable(true), AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_ON_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_TEXT_COLOR_ON")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_TEXT_COLOR_ON_DESC")]
        public Color TextColorOn
        {
            get { return _TextColorOn; }
            set 
            { 
                _TextColorOn = value;
                // Assigning the computed getter to itself pushes the text colour for the current
                // state (or gray when disabled) into the base appearance.
                this.ForeColor = ForeColor;
                _Dirty = true;
            }
        }
        [ConsoleBrowsable(true), AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_OFF_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_TEXT_COLOR_OFF")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_TEXT_COLOR_OFF_DESC")]
        public Color TextColorOff
        {
            get { return _TextColorOff; }
            set 
            { 
                _TextColorOff = value;
                this.ForeColor = ForeColor;
                _Dirty = true;
            }
        }
        #endregion
        #region Bitmaps
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_ON_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_BITMAP_ON")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_BITMAP_ON_DESC")]
        [FilterStringLocalized(typeof(PanelsResources), "ImagePanel_Source_FilterString")]
        [Editor(typeof(FilePathEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string BitmapOnPath
        {
            get { return _BitmapOnPath; }
            set
            {
                _BitmapOnPath = value;
                // The stored value is kept as entered, for serialization, and the file is resolved
                // through INI.ResolveArtPath. Image.FromFile throws OutOfMemoryException for data
                // it cannot decode; a file it cannot decode or load gets the Stop image instead.
                // An empty path or a missing file means no image. Other exceptions are not caught
                // here.
                string file = INI.ResolveArtPath(_BitmapOnPath);
                if (!string.IsNullOrEmpty(value) && File.Exists(file))
                {
                    try
                    {
                        _imgOnSource = Image.FromFile(file);
                    }
                    catch (FileLoadException)
                    {
                        _imgOnSource = PanelsResources.Stop;
                    }
                    catch (OutOfMemoryException)
                    {
                        _imgOnSource = PanelsResources.Stop;
                    }
                }
                else
                    _imgOnSource = null;
                // Rebuilds the scaled images from the new source and calls LayoutChanged.
                updateImages();
                IsDirty = true;
            }
        }
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_OFF_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_BITMAP_OFF")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_BITMAP_OFF_DESC")]
        [FilterStringLocalized(typeof(PanelsResources), "ImagePanel_Source_FilterString")]
        [Editor(typeof(FilePathEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string BitmapOffPath
        {
            get { return _BitmapOffPath; }
            set
            {
                _BitmapOffPath = value;
                // Same loading rules as BitmapOnPath, applied to the unchecked-state image.
                string file = INI.ResolveArtPath(_BitmapOffPath);
                if (!string.IsNullOrEmpty(value) && File.Exists(file))
                {
                    try
                    {
                        _imgOffSource = Image.FromFile(file);
                    }
                    catch (FileLoadException)
                    {
                        _imgOffSource = PanelsResources.Stop;
                    }
                    catch (OutOfMemoryException)
                    {
                        _imgOffSource = PanelsResources.Stop;
                    }
                }
                else
                    _imgOffSource = null;
                updateImages();
                IsDirty = true;
            }
        }
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_BITMAP_DISABLED")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_BITMAP_DISABLED_DESC")]
        [FilterStringLocalized(typeof(PanelsResources), "ImagePanel_Source_FilterString")]
        [Editor(typeof(FilePathEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string BitmapDisabledPath
        {
            get { return _BitmapDisabledPath; }
            set
            {
                _BitmapDisabledPath = value;
                // Same loading rules as BitmapOnPath. The Image getter uses this image only in the
                // Disabled state.
                string file = INI.ResolveArtPath(_BitmapDisabledPath);
                if (!string.IsNullOrEmpty(value) && File.Exists(file))
                {
                    try
                    {
                        _imgDisabledSource = Image.FromFile(file);
                    }
                    catch (FileLoadException)
                    {
                        _imgDisabledSource = PanelsResources.Stop;
                    }
                    catch (OutOfMemoryException)
                    {
                        _imgDisabledSource = PanelsResources.Stop;
                    }
                }
                else
                    _imgDisabledSource = null;
                updateImages();
                IsDirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_IMAGE_PLACEMENT")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_IMAGE_PLACEMENT_DESC")]
        [ConsoleBrowsable(true)]
        public ImageLocationEx ImagePlacement
        {
            get { return _ImagePlacement; }
            set
            {
                _ImagePlacement = value;
                // Maps the extended placement onto a DevExpress ImageLocation. It then recomputes
                // the images, because the resize modes in updateImages depend on this placement.
                this.ImageLocation = ImagePlacementHelper.ToImageLocation(_ImagePlacement);
                updateImages();
                _Dirty = true;
            }
        }

        #endregion  
        #region Text
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_FONT_ON")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_FONT_ON_DESC")]
        [ConsoleBrowsable(true)]
        public Font FontOn
        {
            get { return _FontOn; }
            set 
            { 
                _FontOn = value; 
                // As with ColorOn, the base font changes only when this font belongs to the
                // current Checked state.
                if (this.Checked)
                    this.Font = value;
                IsDirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_FONT_OFF")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_FONT_OFF_DESC")]
        [ConsoleBrowsable(true)]
        public Font FontOff
        {
            get { return _FontOff; }
            set 
            { 
                _FontOff = value; 
                if (!this.Checked)
                    this.Font = value;
                IsDirty = true;
            }
        }
       #endregion
        #endregion

        #region Behavior
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_CHANNEL")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_CHANNEL_DESC")]
        [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Channel
        {
            get { return _Channel; }
            set 
            { 
                _Channel = value;
                // Each assignment creates the RealtimeValue again and looks up the read-only and
                // virtual-input details for the new channel.
                UpdateReadWriteHandles();
                _Dirty = true;
            }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_CHANNEL_ENABLE")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_CHANNEL_ENABLE_DESC")]
        [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ChannelEnable
        {
            get { return _ChannelEnable; }
            set 
            {
                _ChannelEnable = value;
                // Looks up the enable handle again. If the new name does not resolve, the handle
                // becomes -1 and the button counts as always Enabled.
                UpdateEnableHandle();
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_TYPE")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_TYPE_DESC")]
        [ConsoleBrowsable(true)]
        public BUTTON_TYPE ButtonType
        {
            get { return _ButtonType; }
            set 
            {
                // Radio-set membership changes only at runtime and only when the type really
                // changes. The lock is the set itself, the same object the handle events and
                // SendRadioMessages lock.
                if (!AppInfo.DesignMode && _ButtonType != value)
                {
                    lock (_AllRadioButtons)
                    {
                        if (_ButtonType == BUTTON_TYPE.RADIO && _AllRadioButtons.Contains(this))
                            _AllRadioButtons.Remove(this);

                        if (value == BUTTON_TYPE.RADIO && !_AllRadioButtons.Contains(this))
                            _AllRadioButtons.Add(this);
                    }
                }
                _ButtonType = value;
                _Dirty = true;
                // The validity rules depend on the button type (radio buttons are always valid),
                // so changing the type checks validity again.
                CheckValid();
            }
        }
        #endregion 

       #region IConsolePanelItem implementation

        public string MyText
        {
            get 
            {
                // Chooses the translated on or off text by Checked, then lets
                // RDB.ReplaceChannelValues fill in live channel values. OnTick calls it every
                // tick, so those values stay current.
                return RDB.ReplaceChannelValues(Checked ? _TextOnTranslated : _TextOffTranslated);
            }
        }

        protected override void WndProc(ref Message msg)
        {
            // Start dragging radio buttons on WM_LBUTTONDOWN
            if (0x0201 == msg.Msg && ButtonType == BUTTON_TYPE.RADIO && this.m_TilePanel.StartDragging(this))
                return;

            base.WndProc(ref msg);
        }


        #region Appearance
        public override Color BackColor 
        { 
            // if not enabled then can't be highlighted either
            get 
            {
                // An Invisible button reports Transparent; every other state uses the on or off
                // colour by Checked. Highlighting is drawn separately in the Paint handler.
                if (IsInvisible())
                    return Color.Transparent;

                if (!Checked)
                    return ColorOff;
                return ColorOn;
            }
            set 
            {
                // The state colour is also written to the hovered BackColor2, while GradientColor
                // writes the hovered BackColor. The two gradient ends therefore swap when the
                // pointer hovers.
                base.BackColor = value;
                base.Appearance.BackColor = value;
                base.AppearanceHovered.BackColor2 = value;
            }
        }
        public override Color ForeColor 
        { 
            // make forecolor gray if not enabled 
            get 
            {
                // At runtime, text is gray in the Invalid, Invisible and Disabled states; in
                // design mode it always uses the state colour.
                if (!IsEnabled() && !AppInfo.DesignMode)
                    return Color.Gray;
                if (!Checked)
                    return TextColorOff;
                return TextColorOn;
            }
            set
            {
                base.ForeColor = value;
                base.Appearance.ForeColor = value;
            }
        }
        public override Font Font
        {
            get
            {
                if (!Checked)
                    return FontOff;
                return FontOn;
            }
            set
            {
                base.Font = value;
                base.Appearance.Font = value; 
            }
        }

        public override Image Image
        {
            get
            {
                // Only the Disabled state uses the disabled image, which may be null. The Invalid
                // and Invisible states are painted over by OnPaint and never draw the image.
                if (BUTTON_STATE.Disabled == _ButtonState)
                    return _imgDisabled;
                if (!Checked)
                    return _imgOff;
                return _imgOn;
            }
            set
            {
                base.Image = value;
                base.Appearance.Image = value;
                // Invalidate makes the new image appear at once, without waiting for the next
                // state change.
                this.Invalidate();
            }
        }

        public string DisplayName
        {
            get; set;
        }

        #region Layout
        [CategoryLocalized(typeof(Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER")]
        [DescriptionLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER_DESC")]
        [ConsoleBrowsable(true)]
        public int WidthMultiplier
        {
            get { return _WidthMultiplier; }
            set 
            { 
                _WidthMultiplier = value;
                // The tile panel recalculates the button's size from the multiplier. Nothing is
                // resized while there is no panel.
                if(m_TilePanel!=null)
                    m_TilePanel.ResizeItem(this);
                _Dirty = true;
            }
        }
        [CategoryLocalized(typeof(Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "HEIGHT_MULTIPLIER")]
        [DescriptionLocalized(typeof(PanelsResources), "HEIGHT_MULTIPLIER_DESC")]
        [ConsoleBrowsable(true)]
        public int HeightMultiplier
        {
            get { return _HeightMultiplier; }
            set 
            { 
                _HeightMultiplier = value;
                if (m_TilePanel != null)
                    m_TilePanel.ResizeItem(this);
                _Dirty = true;
            }
        }
        #endregion
        #region Custom Appearance properties
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_TEXT_LOCATION")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_TEXT_LOCATION_DESC")]
        [ConsoleBrowsable(true)]
        public ImageLocation TextLocation
        {
            get { return _TextLocation; }
            set
            {
                // Each axis starts at Center and changes only for a matching position. For
                // example, TopLeft becomes Near/Top, MiddleRight becomes Far/Center, and
                // MiddleCenter or Default becomes Center/Center. ComputeTextPosition also reads
                // this value when it draws text over an image.
                _TextLocation = value;
                // no DevExpress.Utils.HorzAlignment.Default under ImageLocation.Default
                Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                switch (value)
                {
                    case ImageLocation.TopLeft:
                    case ImageLocation.MiddleLeft:
                    case ImageLocation.BottomLeft:
                        Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        break;
                    case ImageLocation.TopRight:
                    case ImageLocation.MiddleRight:
                    case ImageLocation.BottomRight:
                        Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        break;
                }
                // no DevExpress.Utils.VertAlignment.Default under ImageLocation.Default
                Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
                switch (value)
                {
                    case ImageLocation.TopCenter:
                    case ImageLocation.TopLeft:
                    case ImageLocation.TopRight:
                        Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
                        break;
                    case ImageLocation.BottomCenter:
                    case ImageLocation.BottomLeft:
                    case ImageLocation.BottomRight:
                        Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
                        break;
                }
                if (AppInfo.DesignMode)
                    this.Invalidate();

                _Dirty = true;
            }
        }
        public string[] MessagesOn
        {
            get { return _MessagesOn; }
            set
            {
                // Copies into the three fixed slots. Missing entries become empty and extra ones
                // are ignored, so {"a"} gives {"a", "", ""}.
                for(int i=0; i<_MessagesOn.Length; ++i)
                    _MessagesOn[i] = i<value.Length ? value[i] : "";
            }
        }
        public string[] MessagesOff
        {
            get { return _MessagesOff; }
            set
            {
                for (int i = 0; i < _MessagesOff.Length; ++i)
                    _MessagesOff[i] = i < value.Length ? value[i] : "";
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_TOOLTIP")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_TOOLTIP_DESC")]
        [ConsoleBrowsable(true)]
        public string ToolTipText
        {
            get { return _ToolTipText; }
            // The raw text is kept for editing, and the tooltip shows its translation.
            set { _ToolTipText = value; this.ToolTip = Translate.TranslateString(_ToolTipText); IsDirty = true; }
        }


        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_GRADIENT_MODE")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_GRADIENT_MODE_DESC")]
        [ConsoleBrowsable(true)]
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode
        {
            get { return Appearance.GradientMode; }
            // Normal and hovered appearance get the same mode, so the gradient direction stays the
            // same on hover.
            set { Appearance.GradientMode = AppearanceHovered.GradientMode = value; IsDirty = true; }
        }

        [ConsoleBrowsable(true), AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_HIGHLIGHT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_HIGHLIGHT_COLOR_DESC")]
        public Color HighlightColor
        {
            get
            {
                return _HighlightColor;
            }
            set
            {
                _HighlightColor = value;
                this.Invalidate();
                IsDirty = true;
            }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_GRADIENT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_GRADIENT_COLOR_DESC")]
        public Color GradientColor
        {
            get
            {
                return _GradientColor;
            }
            set
            {
                // One value becomes both the normal BackColor2 and the hovered BackColor. Together
                // with the BackColor setter, this swaps the gradient ends on hover.
                this.Appearance.BackColor2 = this.AppearanceHovered.BackColor = _GradientColor = value;
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "MESSAGE_TYPE")]
        [DescriptionLocalized(typeof(PanelsResources), "MESSAGE_TYPE_DESC")]
        [ConsoleBrowsable(true)]
        public EnumMessageType MessageType
        {
            get { return _MessageType; }
            set { _MessageType = value; IsDirty = true; }
        }

        #region MessagesOn
        [Editor(typeof(MessageEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_ON_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_ON")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_ON_DESC")]
        [ConsoleBrowsable(true)]
        public string MessageOn1 
        { 
            // MessageOn1 to MessageOn3 expose fixed slots 0 to 2 of MessagesOn, so the property
            // grid can edit each slot separately.
            get { return MessagesOn[0]; }
            set { MessagesOn[0] = value; IsDirty = true; } 
        }
        [Editor(typeof(MessageEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_ON_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_ON")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_ON_DESC")]
        [ConsoleBrowsable(true)]
        public string MessageOn2 
        { 
            get { return MessagesOn[1]; }
            set { MessagesOn[1] = value; IsDirty = true; } 
        }
        [Editor(typeof(MessageEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_ON_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_ON")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_ON_DESC")]
        [ConsoleBrowsable(true)]
        public string MessageOn3 
        { 
            get { return MessagesOn[2]; }
            set { MessagesOn[2] = value; IsDirty = true; } 
        }
        #endregion
        #region MessagesOff

        [Editor(typeof(MessageEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_OFF_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_OFF")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_OFF_DESC")]
        [ConsoleBrowsable(true)]
        public string MessageOff1 
        { 
            // MessageOff1 to MessageOff3 expose slots 0 to 2 of MessagesOff in the same way.
            get { return MessagesOff[0]; }
            set { MessagesOff[0] = value; IsDirty = true; } 
        }
        [Editor(typeof(MessageEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_OFF_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_OFF")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_OFF_DESC")]
        [ConsoleBrowsable(true)]
        public string MessageOff2 
        { 
            get { return MessagesOff[1]; }
            set { MessagesOff[1] = value; IsDirty = true; }
        }
        [Editor(typeof(MessageEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_OFF_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_OFF")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_MESSAGES_OFF_DESC")]
        [ConsoleBrowsable(true)]
        public string MessageOff3 
        { 
            get { return MessagesOff[2]; }
            set { MessagesOff[2] = value; IsDirty = true; } 
        }

        #endregion

        #region RadioValue
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_RADIO_VALUE")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_RADIO_VALUE_DESC")]
        [ConsoleBrowsable(true)]
        public decimal RadioValue
        {
            // For radio buttons, this value is written to the channel when the button becomes
            // checked by a click. OnTick checks the button only when the channel value equals it
            // exactly.
            get { return _RadioValue; }
            set { _RadioValue = value; IsDirty = true; }
        }
        #endregion
 
        #endregion

        // This is a list of all the button panel buttons which are part of a radio button group.
        // (that is, only button instances which have type RADIO are included)
        internal static HashSet<ButtonPanelButton> _AllRadioButtons = new HashSet<ButtonPanelButton>();

        bool _Selected = false;
        public bool Selected
        {
            get { return _Selected; }
            set 
            { 
                // The tile panel is told about the selection change, and the repaint draws or
                // removes the selection outline in OnPaint.
                _Selected = value;
                this.m_TilePanel.HandleSelectedFocus(this, _Selected);
                this.Invalidate(); 
            }
        }

        /// <summary>
        /// The explicit IPanelButton.HotKey also returns this.
        /// </summary>
        public HotKeyType _HotKey = HotKeyType.None;
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_HOTKEY")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_HOTKEY_DESC")]
        [ConsoleBrowsable(true)]
        public HotKeyType HotKey
        {
            get
            {
                return _HotKey;
            }
            set
            {
                _HotKey = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Set by UpdateReadWriteHandles when the channel's type is "Virtual Input"; while it is
        /// true, IsReadOnly is true and presses are ignored.
        /// </summary>
        bool _IsVirtualInput = false;
        [AutomationEnabled]
        public string DisplayedValue
        {
            get 
            { 
                // Returns the text last pushed by OnTick or UpdateAppearance, with channel values
                // already filled in.
                return Text;
            }
        }
        [AutomationEnabled]
        public double Click
        {
            get { return 0; }
            // For automation: writing 1 simulates a full click, any other value does nothing, and
            // reading always gives 0.
            set { if (1 == value) ((IPanelButton)this).PerformClick(); }
        }
        private bool _DrawTextOverImage;
        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_DRAW_TEXT_OVER_IMAGE")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_DRAW_TEXT_OVER_IMAGE_DESC")]
        public bool DrawTextOverImage
        {
            get { return _DrawTextOverImage; }
            set { _DrawTextOverImage = value; this.Invalidate(); IsDirty = true; }
        }

        Image _imgOn = null;            // image scaled to shown on button
        Image _imgOnSource = null;      // present image (original size)
        Image _imgOff = null;           // image scaled to shown on button
        Image _imgOffSource = null;     // present image (original size)
        Image _imgDisabled = null;      // image scaled to shown on button
        Image _imgDisabledSource = null;// present image (original size) 
        ImageLocationEx _ImagePlacement = ImageLocationEx.Default;
        EnumMessageType _MessageType = EnumMessageType.Mailslot;

        /// <summary>
        /// Runtime only. Once the handle is gone, the button drops out of the radio set, so it no
        /// longer takes part in radio updates; HandleCreated1 adds it back if it is still a radio
        /// button.
        /// </summary>
        private void ButtonPanelButton_HandleDestroyed1(object sender, EventArgs e)
        {
            lock (_AllRadioButtons)
            {
                if (_AllRadioButtons.Contains(this))
                {
                    _AllRadioButtons.Remove(this);
                }
            }
        }

        private void ButtonPanelButton_HandleCreated1(object sender, EventArgs e)
        {
            // Adds the button again when a handle is recreated, but only while it is still a radio
            // button.
            if (BUTTON_TYPE.RADIO == ButtonType)
            {
                lock (_AllRadioButtons)
                {
                    if (!_AllRadioButtons.Contains(this))
                    {
                        _AllRadioButtons.Add(this);
                    }
                }
            }
        }

        public bool Dragging
        {
            set
            {
                // Starting a drag resets the shadow value to false, so Checked reads false until
                // something assigns it during the drag.
                _Dragging = value;
                if (_Dragging)
                    _DraggingChecked = false;
            }

            get
            {
                return _Dragging;
            }
        }

        public override bool Checked
        {
            get
            {
                // During a drag, the shadow value is reported instead of the real checked state.
                lock (lockState)
                {
                    if (_Dragging)
                        return _DraggingChecked;
                    return base.Checked;
                }
            }
            set
            {
                lock (lockState)
                {
                    // In design mode every assignment is ignored, so the designer always shows the
                    // unchecked look.
                    if (AppInfo.DesignMode)
                        return;

                    // During a drag, only the shadow value and the appearance change; nothing is
                    // written and no message is sent.
                    if (_Dragging)
                    {
                        _DraggingChecked = value;
                        UpdateAppearance();
                    }
                    else if (ButtonType != BUTTON_TYPE.PUSH && isMouseDown)
                        return;
                    else if (ButtonType == BUTTON_TYPE.PUSH || !_clicked || IsCursorOnButton())
                    {
                        if (value != base.Checked)
                        {

                            // The base state is set first, so SendMessages below picks MessagesOn
                            // or MessagesOff by the new state.
                            base.Checked = value;
                            if (_clicked)
                            {
                                // horrid hack to support radio buttons. When the button is checked, the _clicked flag should be set back to false.
                                //	It should only be TRUE when the user has clicked on the button. The problem we experience is "check" OR "uncheck" when
                                //	clicked - never both. Non-clicked button changes should not effect other buttons. This hack should handle that
                                // this also covers the case where the cursor moved off the button after ButtonType.PUSH was pressed.

                                if (ButtonType == BUTTON_TYPE.PUSH)
                                {
                                    // A push button keeps its click flag while it is pressed and
                                    // clears it only when it releases; toggle and radio buttons
                                    // clear it on their single change.
                                    if (!base.Checked)
                                        _clicked = false;
                                }
                                else if (ButtonType == BUTTON_TYPE.TOGGLE || ButtonType == BUTTON_TYPE.RADIO)
                                    _clicked = false;

                                this.SendMessages();

                                // Toggle and push buttons write ValueOn when checked and ValueOff
                                // when unchecked (0.1 and 0 by default). A radio button always
                                // writes its own RadioValue.
                                decimal valWrite = value ? _ValueOn : _ValueOff;
                                if (ButtonType == BUTTON_TYPE.RADIO)
                                    valWrite = RadioValue;
                                // The channel is written before SendRadioMessages, so when other
                                // radios on the channel poll again in OnTick, they read the new
                                // value.
                                this.WriteValue(valWrite);
                                if (BUTTON_TYPE.RADIO == ButtonType)
                                {
                                    SendRadioMessages();
                                }
                            }
                            UpdateAppearance();
                        }
                    }
                    // reset the radio button clicked, in case we didn't check it but just toggled it
                    // don't reset it if we're still hovering over the button, to allow the toggle to execute.
                    else if (ButtonType == BUTTON_TYPE.RADIO && _clicked && !IsCursorOnButton())
                        _clicked = false;         
                }
            }
        }

        private bool IsCursorOnButton()
        {
            // A simulated click always counts as being over the button.
            if (_bInPerformClick)
                return true;

            // ensure we're still over the button
            System.Drawing.Point localPt = Cursor.Position;
            // The cursor is in screen coordinates, so the client rectangle is converted to screen
            // coordinates before the test.
            return RectangleToScreen(this.ClientRectangle).Contains(localPt); 
        }

        void OnTick()
        {
            // During a drag the state is left alone, so the shadow Checked value is not
            // overwritten.
            if (_Dragging)
                return;

            short type = 0;
            bool invalidate = false;
            BUTTON_STATE newState = BUTTON_STATE.Enabled;
            // An invalid configuration, as decided by CheckValid, wins over the enable channel.
            if (!_Valid)
            {
                newState = BUTTON_STATE.Invalid;
            }
            else
            {
                if (-1 != _handleChannelEnable)
                {
                    float hiloData = 0f;
                    // The enable value maps as follows: above 1.5 is Highlighted; above 0.5 up to
                    // 1.5 is Enabled; below -0.5 is Invisible; from -0.5 to 0.5 is Disabled. For
                    // example, 2 gives Highlighted, 1 gives Enabled, 0 gives Disabled and -1 gives
                    // Invisible.
                    RDB.RDBRead(_handleChannelEnable, ref hiloData, ref type, (short)RDB.RDBReadOptions.RDBREAD_CAL);
                    if (hiloData > 1.5f)
                        newState = BUTTON_STATE.Highlighted;
                    else if (hiloData > .5)
                        newState = BUTTON_STATE.Enabled;
                    else if (hiloData < -.5)
                        newState = BUTTON_STATE.Invisible;
                    else
                        newState = BUTTON_STATE.Disabled;
                }
                else
                    newState = BUTTON_STATE.Enabled;
            }
            if (newState != _ButtonState)
            {
                _ButtonState = newState;
                // Assigning the getter to itself pushes gray or the normal colour into the base
                // appearance whenever the state changes.
                this.ForeColor = this.ForeColor; // invoke color scheme if disabled
                invalidate = true;
            }

            // An invalid button skips channel sync and text refresh; OnPaint draws it with the
            // hatch brush instead.
            if (BUTTON_STATE.Invalid != newState)
            {
                bool state = this.Checked;
                if (null != _rvChannel)
                {
                    _rvChannel.OnUpdateData();      // make sure new DB values were fetched
                    decimal channelValue = 0;
                    _rvChannel.GetDisplayValue(ref channelValue);
                    if (BUTTON_TYPE.RADIO == ButtonType)
                    {
                        // Radio buttons use exact equality and no threshold, so a channel value of
                        // 2.0 checks only the radio whose RadioValue is 2.
                        this.Checked = RadioValue == channelValue;
                    }
                    else if (_ValueOn == _ValueOff)
                    {
                        // nothing is checked...
                    }
                    else
                    {
                        decimal switchPoint = default(decimal);

                        // use explicitly-set threshold value if available
                        if (_dStateThresholdValue != null)
                        {
                            // Use the threshold only when CheckValid accepted it, which happens
                            // for toggle buttons only.
                            switchPoint = _dStateThresholdValue.Value;
                        }
                        else
                        {
                            if (0.1m == _ValueOn && 0m == _ValueOff) // Check for the NEW default state
                            {
                                // With the default pair (on 0.1, off 0), the switch point is 0.05.
                                switchPoint = 0.05m;
                            }
                            else
                            {
                                // else default to mid-way point.
                                switchPoint = (_ValueOn + _ValueOff) / 2m;

                            }
                        }

                        // determine the state based on 'switchPoint' value
                        if (_ValueOn > _ValueOff)
                        {
                            // The comparison is strict. With on 10 and off 0, a channel value of 6
                            // checks the button, while 5 or 4 leaves it unchecked.
                            this.Checked = channelValue > switchPoint;
                        }
                        else
                        {
                            // When the on value is lower, the sense is reversed. With on 0 and off
                            // 10 (switch point 5), a channel value of 5 or 3 checks the button,
                            // while 6 unchecks it.
                            this.Checked = !(channelValue > switchPoint);
                        }
                    }
                }
                else
                {
                    // Without a channel, a push button releases itself on the first tick after the
                    // mouse button is no longer held.
                    if (ButtonType == BUTTON_TYPE.PUSH && Checked && !isMouseDown)
                        Checked = false;
                }
                if (state != Checked)
                    invalidate = true;

                // The text is refreshed every tick so that the channel values filled in by MyText
                // stay current.
                string newText = MyText;
                if (newText != base.Text)
                {
                    base.Text = newText;
                    invalidate = true;
                }
            }

            if (invalidate)
                this.Invalidate();
        }
        /// <summary>
        /// Sends the messages for the current state. Before each of the three slots is passed to
        /// MessageHelper.Send, "$index$" is replaced with the circuit index (for example "-1" if
        /// the index was never set). It returns false if any send reports failure.
        /// </summary>
        private bool SendMessages()
        {
            string[] strs = this.Checked ? MessagesOn : MessagesOff;
            bool ret = true;
            foreach (string str in strs)
            {
                if(!MessageHelper.Send(str.Replace("$index$", _CircuitIndex.ToString())))
                    ret = false;
            }

            // Send external Python script here via mailslot
            if (this.Checked && !string.IsNullOrEmpty(_PythonScriptOnFileName))
            {
                string strPythonScript = string.Format("SPAWN _Temp.{0}", Path.GetFileNameWithoutExtension(_PythonScriptOnFileName));
                Mailbox.Send("", @"\\.\mailslot\PythonEngine", strPythonScript);
            }

            return ret;
        }
        public int CircuitIndex
        {
            set 
            { 
                // Channel names depend on the circuit index, so both the read/write handles and
                // the enable handle are resolved again.
                _CircuitIndex = value;
                UpdateHandles();
            }
        }

        /// <summary>
        /// Used by radio fan-out so that radio buttons on panels that are not showing do not update
        /// or send messages.
        /// </summary>
        bool IsContainerVisible()
        {
            var panel = this.m_TilePanel as ConsolePanelBase;
            var parent = panel?.ChildForm?.ParentLayout;

            // If the panel reports that its parent is hidden, the button counts as not visible,
            // whatever its docking state.
            if (!panel.ParentVisible)
                return false;

            // If inside a dockable window then need to use IsVisible to determine
            // if radio button within panel is visible
            DockPanelEx dockPanelOfButton = null;
            // With no layout parent, the button counts as visible only through its nearest dock
            // panel; if it has none, it is treated as not visible.
            if (parent == null)
            {
                dockPanelOfButton = DockPanelEx.Closest(panel);
                if (dockPanelOfButton == null)
                    return false;
            }
            else if (parent.IsToolbar)
                dockPanelOfButton = DockPanelEx.Closest(parent);

            if (dockPanelOfButton != null)
            {
                var dock = dockPanelOfButton.GetDockLayout();
                // A dock panel that is a tab counts as visible only while it is the active tab of
                // its parent dock panel.
                if (dock.IsTab)
                    return (dockPanelOfButton.Parent as DockPanelEx).GetDockLayout().ActiveChild == dockPanelOfButton.GetDockLayout();
                return dock.IsVisible;
            }
            // If inside a MDI window then we must use IsLayoutFloating or 
            // ActiveMdiChild
            var mainframeIFrame = parent.MainFrame;
            if (mainframeIFrame == null)
                return true;

            if (mainframeIFrame.IsLayoutFloating(parent))
                return true;

            Form mainframe = parent.MainFrame as Form;
            if (mainframe == null)
                return true;

            if (parent == mainframe.ActiveMdiChild)
                return true;

            return false;
        }

        /// <summary>
        /// The snapshot is taken under the lock, so other buttons' OnTick calls run without holding
        /// it, and a button added or removed meanwhile does not disturb the loop.
        /// </summary>
        void SendRadioMessages()
        {
            List<ButtonPanelButton> _AllRadioButtonsSnapshot = null;

            lock (_AllRadioButtons)
            {
                _AllRadioButtonsSnapshot = _AllRadioButtons.ToList();
            }

            // When a radio button is pressed, send message to all other radio
            // buttons to uncheck them.
            foreach (ButtonPanelButton otherRadio in _AllRadioButtonsSnapshot)
            {
                if (otherRadio == this)
                    continue;


                // Only radio buttons on the same channel (names compared without regard to case)
                // and in a visible container take part.
                if (otherRadio.ButtonType == BUTTON_TYPE.RADIO &&
                    String.Compare(this.Channel, otherRadio.Channel, true) == 0 &&
                    otherRadio.IsContainerVisible())
                {
                    bool oldChecked = otherRadio.Checked;
                    // OnTick reads the freshly written channel value and sets Checked. The other
                    // button has no press flag set, so its change is applied without writing to
                    // the channel again.
                    otherRadio.OnTick(); // fetch new state
                    if (!otherRadio.IsInvisible() && otherRadio.IsEnabled() && oldChecked != otherRadio.Checked)
                    {
                        // Only a radio whose state really changed and that is shown and enabled
                        // sends its own messages, usually its off messages.
                        otherRadio.SendMessages();
                    }
                }
            }
        }

        #region ButtonElements

        bool _Valid = true;
        int _handleReadOnly = -1;

        bool IsReadOnly
        {
            get 
            {
                // A virtual-input channel always counts as read-only, so presses are ignored.
                if (_IsVirtualInput)
                    return true;

                if (-1 != _handleReadOnly)
                {
                    short type = -1;
                    float fValue = 0f;
                    RDB.RDBRead(_handleReadOnly, ref fValue, ref type, (short)RDB.RDBReadOptions.RDBREAD_CAL);
                    // Reads the channel's "Read Only" field with the calibrated read option; any
                    // value above 0.5 counts as read-only.
                    return fValue > .5f;
                }
                return false;
            }
        }

        void UpdateReadWriteHandles()
        {
            short type = 0;

            // The channel name is combined with the circuit index, and the RealtimeValue is
            // created from that full name.
            string fullChannelName = BcTS.GetBcTSChannelName(_Channel, _CircuitIndex);
            _rvChannel = RealtimeValue.Create(fullChannelName);

            // If the "Read Only" handle cannot be resolved, it becomes -1 and IsReadOnly falls
            // back to false.
            if (RDB.RDBGetHandle(fullChannelName, "Read Only", ref type, ref _handleReadOnly) != (int)RDB.RDBErrorStatus.RDBERROR_NO_ERROR)
                _handleReadOnly = -1;

            type = RDB.RDBGetChanTypeNum("Virtual Input");
            // Compares the channel's type number with the "Virtual Input" type number.
            _IsVirtualInput = type == RDB.GetChannelType(fullChannelName);
        }

        void UpdateEnableHandle()
        {
            short type = 0;
            string fullChannelName = BcTS.GetBcTSChannelName(_ChannelEnable, _CircuitIndex);
            // The enable state is read from the "EU" field of the enable channel.
            if (RDB.RDBGetHandle(fullChannelName, "EU", ref type, ref _handleChannelEnable) != (int)RDB.RDBErrorStatus.RDBERROR_NO_ERROR)
                _handleChannelEnable = -1;
        }

        public void UpdateHandles()
        {
            // Resolves both the read/write handles and the enable handle for the current channel
            // names and circuit index.
            UpdateReadWriteHandles();
            UpdateEnableHandle();
        }

        #endregion

        #endregion

        #region IConsoleDynamic
 
        // Timing of conventional method calls is:
        // OnUpdateData (dynamic update thread)
        // OnUpdateUI (UI thread)
        // OnMessage

        // Occurs on dynamic update thread. Responsible for computing expensive things, e.g. reading from database
        // Do NOT refer to ActiveX or other UI components. Do NOT refer to ConsoleForm because it is melded with UI.
        public void OnUpdateData()
        {
            // no longer used
        }
        // Occurs on UI thread. Use for refreshing ActiveX and other UI components
        public void OnUpdateUI()
        {
            // Ticks only once the window handle exists, so no state or text changes are made for a
            // control that has not been created.
            if (!IsHandleCreated)
            {
                return;
            }
            OnTick();
        }
        

        public void OnMessage(string Message)
        {
        }

        #endregion

        #region IXmlNodeSerialize
        public bool IsDirty
        {
            get
            {
                return _Dirty;
            }
            set
            {
                _Dirty = value;
            }
        }

        decimal _RadioValue = 0.0m;

        string _StateThresholdValue = "";
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_STATE_THRESHOLD_VALUE")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_STATE_THRESHOLD_VALUE_DESC")]
        [ConsoleBrowsable(true), AutomationEnabled]
        public string StateThresholdValue
        {
            get { return _StateThresholdValue; }
            set
            {
                // Null becomes an empty string and whitespace is trimmed; CheckValid then decides
                // whether the text can be used as a switch point.
                var safeval = value ?? "";

                _StateThresholdValue = safeval.Trim();
                CheckValid();
                IsDirty = true;
            }
        }

        /// <summary>
        /// ReadWrite writes ValueOn and ValueOff only when they differ from these defaults (0.1 and
        /// 0), and uses the defaults when the elements are missing. OnTick gives this pair the 0.05
        /// switch point.
        /// </summary>
        private static readonly decimal _ValueOnDefault = 0.1m;

        decimal _ValueOn = _ValueOnDefault;
        [CategoryLocalized(typeof(Resources), "CATEGORY_ON_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "VALUE_ON")]
        [DescriptionLocalized(typeof(PanelsResources), "VALUE_ON_DESC")]
        [ConsoleBrowsable(true), AutomationEnabled]
        public decimal ValueOn
        {
            get { return _ValueOn; }
            set { _ValueOn = value; CheckValid(); IsDirty = true; }
        }

        private static readonly decimal _ValueOffDefault = 0.0m;

        decimal _ValueOff = _ValueOffDefault;
        [CategoryLocalized(typeof(Resources), "CATEGORY_OFF_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "VALUE_OFF")]
        [DescriptionLocalized(typeof(PanelsResources), "VALUE_OFF_DESC")]
        [ConsoleBrowsable(true), AutomationEnabled]
        public decimal ValueOff
        {
            get { return _ValueOff; }
            set { _ValueOff = value; CheckValid(); IsDirty = true; }
        }

        string _PythonScriptOn = "";
        string _PythonScriptOnFileName = "";
        private static string _PythonScriptsPath = "";

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_ON_STATE")]
        [DisplayNameLocalized(typeof(PanelsResources), "PYTHON_SCRIPT_ON")]
        [DescriptionLocalized(typeof(PanelsResources), "PYTHON_SCRIPT_ON_DESC")]
        [Editor(typeof(PythonScriptEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string PythonScriptOn
        {
            get { return _PythonScriptOn; }
            set 
            {
                if (value == null)
                    value = "";

                // The trimmed script text is stored, and UpdatePythonScript writes it to (or
                // removes) the temp file that SendMessages launches.
                _PythonScriptOn = value.Trim(); 
                UpdatePythonScript(); 
                IsDirty = true;
            }
        }

        private static string PythonScriptsPath
        {
            get
            {
                // Read from the INI once and then cached for every instance. If the INI gives an
                // empty string, it is read again on the next call.
                if (string.IsNullOrEmpty(_PythonScriptsPath))
                {
                    _PythonScriptsPath = INI.Read(null as string, "$SUPPORTDIR\\PythonScripts\\_Temp", "");
                }
                return _PythonScriptsPath;
            }
        }

        void UpdatePythonScript()
        {            
            // In design mode no temp file is ever created or deleted.
            if (AppInfo.DesignMode)
                return;

            // If we're not to run a script, we can remove our temp file, if any.
            if (string.IsNullOrEmpty(_PythonScriptOn))
            {
                // An empty script deletes the claimed temp file and forgets its name. A failure to
                // delete is ignored, but the name is still cleared.
                if (!string.IsNullOrEmpty(_PythonScriptOnFileName))
                {
                    try
                    {
                        string pythonFile = Path.Combine(PythonScriptsPath, _PythonScriptOnFileName);
                        if (File.Exists(pythonFile))
                        {
                            File.Delete(pythonFile);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                _PythonScriptOnFileName = "";

                return;
            }

            // Otherwise, write out script to our temp file

            try
            {
                // Make sure our temp directory is created
                if (!Directory.Exists(PythonScriptsPath))
                {
                    Directory.CreateDirectory(PythonScriptsPath);
                }

                // If we don't have a filename, keep trying to create a temp file until
                // we can claim it. (give up at some point)
                if (string.IsNullOrEmpty(_PythonScriptOnFileName))
                {
                    // Up to 10 attempts, 1 ms apart. FileMode.CreateNew fails if the file exists,
                    // so a name counts as claimed only after this button created it. If every
                    // attempt fails, no script is written and SendMessages spawns nothing.
                    for (int i = 0; i < 10; ++i)
                    {
                        try
                        {
                            string pythonFile = string.Format("{0}.py", Guid.NewGuid().ToString());
                            File.Open(Path.Combine(PythonScriptsPath, pythonFile), FileMode.CreateNew).Close();
                            _PythonScriptOnFileName = pythonFile;
                            break;
                        }
                        catch (Exception)
                        {
                        }
                        Thread.Sleep(1);    // try using a new guid in 1 millisecond.
                    }
                }

                if (!string.IsNullOrEmpty(_PythonScriptOnFileName))
                {
                    try
                    {
                        // Written as UTF-8 each time the script changes; the claimed name is kept
                        // for later edits.
                        File.WriteAllText(Path.Combine(PythonScriptsPath, _PythonScriptOnFileName), _PythonScriptOn, System.Text.Encoding.UTF8);
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Decides validity and the parsed switch point together; OnTick reads both. Radio buttons
        /// are always valid and never have a threshold.
        /// </summary>
        private void CheckValid()
        {
            bool valid = true;
            decimal? switchpoint = default(decimal?);

            // No validation required for Radio button
            if (BUTTON_TYPE.RADIO != ButtonType)
            {
                // Equal on and off values give no way to tell the states apart, so a non-radio
                // button becomes Invalid and is drawn hatched.
                if (_ValueOn == _ValueOff)
                {
                    // ValueOn and ValueOff must be different values
                    valid = false;
                }
                // StateThresholdValue only applies to the toggle button. So check if we're toggling and
                // validate the "state threshold" value. It should be a number inbetween the ON and OFF
                // values, inclusively.
                else if (BUTTON_TYPE.TOGGLE == ButtonType && !string.IsNullOrEmpty(_StateThresholdValue))
                {
                    decimal result;
                    decimal min = Math.Min(_ValueOn, _ValueOff);
                    decimal max = Math.Max(_ValueOn, _ValueOff);

                    // The threshold must parse as a decimal and lie within the on/off range, ends
                    // included. For example, with on 0 and off 10, "10" is accepted, while "11" or
                    // "abc" makes the button invalid.
                    if (!decimal.TryParse(_StateThresholdValue, out result))
                    {
                        valid = false;
                    }
                    else if (result < min || result > max)
                    {
                        valid = false;
                    }
                    else
                    {
                        switchpoint = result;
                    }
                }
            }

            // Push buttons, and toggle buttons with an empty threshold, store null here, so OnTick
            // uses its default switch point.
            _dStateThresholdValue = switchpoint;
            _Valid = valid;

            if (AppInfo.DesignMode)
            {
                // In design mode no update loop runs for this button, so the colours are refreshed
                // here straight away.
                OnTick(); // invoke to update colors
                LayoutChanged();
            }
        }

        /// <summary>
        /// Loads or saves every property in one method. Xml.ReadWritePropertyElement handles the
        /// simple properties in both directions by name and default value, and the other elements
        /// are written or parsed by hand with invariant colour and font converters. Loading goes
        /// through the public setters, so their side effects happen: images load, handles are
        /// resolved, the radio set is updated and validity is checked.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            ColorConverter cc = new ColorConverter();
            FontConverter fc = new FontConverter();

            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(Read, node, this, "TablePos", _TablePos);
            Xml.ReadWritePropertyElement(Read, node, this, "RadioValue", _RadioValue);

            if (Read)
            {
                XmlNode details;
                if (null != (details = node.SelectSingleNode("FontOn")))
                    FontOn = (Font)fc.ConvertFromInvariantString(details.InnerText);
                if (null != (details = node.SelectSingleNode("FontOff")))
                    FontOff = (Font)fc.ConvertFromInvariantString(details.InnerText);
                if (null != (details = node.SelectSingleNode("TextOn")))
                    TextOn = details.InnerText;
                if (null != (details = node.SelectSingleNode("TextOff")))
                    TextOff = details.InnerText;
                if (null != (details = node.SelectSingleNode("ColorOn")))
                    ColorOn = (Color)cc.ConvertFromInvariantString(details.InnerText);
                if (null != (details = node.SelectSingleNode("ColorOff")))
                    ColorOff = (Color)cc.ConvertFromInvariantString(details.InnerText);
                if (null != (details = node.SelectSingleNode("TextColorOn")))
                    TextColorOn = (Color)cc.ConvertFromInvariantString(details.InnerText);
                if (null != (details = node.SelectSingleNode("TextColorOff")))
                    TextColorOff = (Color)cc.ConvertFromInvariantString(details.InnerText);
                if (null != (details = node.SelectSingleNode("BitmapOnPath")))
                    BitmapOnPath = details.InnerText;
                if (null != (details = node.SelectSingleNode("BitmapOffPath")))
                    BitmapOffPath = details.InnerText;
                // Enum.Parse throws on an unknown name; only MessageType below is guarded against
                // that.
                if (null != (details = node.SelectSingleNode("ButtonType")))
                    ButtonType = (BUTTON_TYPE)Enum.Parse(typeof(BUTTON_TYPE), details.InnerText);
                if (null != (details = node.SelectSingleNode("Channel")))
                    Channel = details.InnerText;
                if (null != (details = node.SelectSingleNode("ChannelEnable")))
                    ChannelEnable = details.InnerText;
                if (null != (details = node.SelectSingleNode("ToolTip")))
                    ToolTipText = details.InnerText;
                if (null != (details = node.SelectSingleNode("HighlightColor")))
                    HighlightColor = (Color)cc.ConvertFromInvariantString(details.InnerText);
                if (null != (details = node.SelectSingleNode("GradientColor")))
                    GradientColor = (Color)cc.ConvertFromInvariantString(details.InnerText);
                if (null != (details = node.SelectSingleNode("GradientMode")))
                    GradientMode = (System.Drawing.Drawing2D.LinearGradientMode)Enum.Parse(typeof(System.Drawing.Drawing2D.LinearGradientMode), details.InnerText);
                if (null != (details = node.SelectSingleNode("ImageLocation")))
                    ImagePlacement = (ImageLocationEx)Enum.Parse(typeof(ImageLocationEx), details.InnerText);
                if (null != (details = node.SelectSingleNode("TextLocation")))
                    TextLocation = (ImageLocation)Enum.Parse(typeof(ImageLocation), details.InnerText);

                XmlNodeList nldetails = node.SelectNodes("MessagesOn/msg");
                for (int i = 0; i < Math.Min(nldetails.Count, MessagesOn.Length); ++i)
                    MessagesOn[i] = nldetails[i].InnerText;

                nldetails = node.SelectNodes("MessagesOff/msg");
                for (int i = 0; i < Math.Min(nldetails.Count, MessagesOff.Length); ++i)
                    MessagesOff[i] = nldetails[i].InnerText;

                // Read and set PythonScriptOn first

                if (null != (details = node.SelectSingleNode("PythonScriptOn")))
                    PythonScriptOn = details.InnerText;
                else
                    PythonScriptOn = "";

                MessageType = EnumMessageType.Mailslot;
                try 
                {
                    if (null != (details = node.SelectSingleNode("MessageType")))
                        MessageType = (EnumMessageType)Enum.Parse(typeof(EnumMessageType), details.InnerText);
                }
                catch (Exception ) {}

                string readStateThresholdValue = "";
                if (null != (details = node.SelectSingleNode("StateThresholdValue")))
                    readStateThresholdValue = details.InnerText;  
                // StateThresholdValue, ValueOn and ValueOff are set in that order. Each setter
                // runs CheckValid, so the final validity comes from the ValueOff call, which sees
                // all three values.
                StateThresholdValue = readStateThresholdValue;  

                decimal readValueOn = _ValueOnDefault;
                // A missing or unparsable ValueOn falls back to 0.1, and ValueOff below falls back
                // to 0.
                if (null == (details = node.SelectSingleNode("ValueOn")))
                    readValueOn = _ValueOnDefault;
                else if (!decimal.TryParse(details.InnerText, out readValueOn))
                    readValueOn = _ValueOnDefault;
                ValueOn = readValueOn;

                decimal readValueOff = _ValueOffDefault;
                if (null == (details = node.SelectSingleNode("ValueOff")))
                    readValueOff = 0.0m;
                else if (!decimal.TryParse(details.InnerText, out readValueOff))
                    readValueOff = 0.0m;
                ValueOff = readValueOff;
            }
            else // write
            {
                XmlNode details;
                details = node.OwnerDocument.CreateElement("FontOn");
                details.InnerText = fc.ConvertToInvariantString(FontOn);
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("FontOff");
                details.InnerText = fc.ConvertToInvariantString(FontOff);
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("TextOn");
                details.InnerText = TextOn;
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("TextOff");
                details.InnerText = TextOff;
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("ColorOn");
                details.InnerText = cc.ConvertToInvariantString(ColorOn);
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("ColorOff");
                details.InnerText = cc.ConvertToInvariantString(ColorOff);
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("TextColorOn");
                details.InnerText = cc.ConvertToInvariantString(TextColorOn);
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("TextColorOff");
                details.InnerText = cc.ConvertToInvariantString(TextColorOff);
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("BitmapOnPath");
                details.InnerText = BitmapOnPath;
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("BitmapOffPath");
                details.InnerText = BitmapOffPath;
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("ButtonType");
                details.InnerText = ButtonType.ToString();
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("Channel");
                details.InnerText = Channel.ToString();
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("ChannelEnable");
                details.InnerText = ChannelEnable.ToString();
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("ToolTip");
                // The tooltip element is taken from the base ToolTip property.
                details.InnerText = ToolTip.ToString();
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("HighlightColor");
                details.InnerText = cc.ConvertToInvariantString(HighlightColor);
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("GradientColor");
                details.InnerText = cc.ConvertToInvariantString(GradientColor);
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("GradientMode");
                details.InnerText = GradientMode.ToString();
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("ImageLocation");
                details.InnerText = ImagePlacement.ToString();
                node.AppendChild(details);
                details = node.OwnerDocument.CreateElement("TextLocation");
                details.InnerText = TextLocation.ToString();
                node.AppendChild(details);
                XmlNode msgs;
                msgs = node.OwnerDocument.CreateElement("MessagesOn");
                for (int i = 0; i < MessagesOn.Length; ++i)
                {
                    details = node.OwnerDocument.CreateElement("msg");
                    details.InnerText = MessagesOn[i];
                    msgs.AppendChild(details);
                }
                node.AppendChild(msgs);
                msgs = node.OwnerDocument.CreateElement("MessagesOff");
                for (int i = 0; i < MessagesOff.Length; ++i)
                {
                    details = node.OwnerDocument.CreateElement("msg");
                    details.InnerText = MessagesOff[i];
                    msgs.AppendChild(details);
                }
                node.AppendChild(msgs);
                // Empty scripts, the Mailslot message type, an empty threshold and default on/off
                // values are left out. The read path restores each of them from its default.
                if (!string.IsNullOrEmpty(PythonScriptOn))
                {
                    details = node.OwnerDocument.CreateElement("PythonScriptOn");
                    details.InnerText = PythonScriptOn;
                    node.AppendChild(details);
                }
                if (MessageType != EnumMessageType.Mailslot)
                {
                    details = node.OwnerDocument.CreateElement("MessageType");
                    details.InnerText = MessageType.ToString();
                    node.AppendChild(details);
                }

                if (!string.IsNullOrEmpty(StateThresholdValue))
                {
                    details = node.OwnerDocument.CreateElement("StateThresholdValue");
                    details.InnerText = StateThresholdValue;
                    node.AppendChild(details);
                }

                if ( _ValueOnDefault != ValueOn)
                {
                    details = node.OwnerDocument.CreateElement("ValueOn");
                    details.InnerText = ValueOn.ToString();
                    node.AppendChild(details);
                }
                if (_ValueOffDefault != ValueOff)
                {
                    details = node.OwnerDocument.CreateElement("ValueOff");
                    details.InnerText = ValueOff.ToString();
                    node.AppendChild(details);
                }
            }

  
            Xml.ReadWritePropertyElement(Read, node, this, "WidthMultiplier", 1);
            Xml.ReadWritePropertyElement(Read, node, this, "HeightMultiplier", 1);
            Xml.ReadWritePropertyElement(Read, node, this, "BorderStyleEx", BorderStyles.Sunken);
            Xml.ReadWritePropertyElement(Read, node, this, "HotKey", HotKeyType.None);
            Xml.ReadWritePropertyElement(Read, node, this, "BitmapDisabledPath", "");
            Xml.ReadWritePropertyElement(Read, node, this, "DrawTextOverImage", false);

            // Cleared last, because the setters called while loading have set it to true.
            _Dirty = false;
        }

        #endregion

        #region Imagery

        /// <summary>
        /// Red and white cross-hatch, shared by all instances, used to fill buttons in the Invalid
        /// state.
        /// </summary>
        static System.Drawing.Drawing2D.HatchBrush _brInvalid = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DiagonalCross, Color.Red, Color.White);

        #endregion

        #region Drawing
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The resize placements scale each source image to the current Width and Height, and keep
        /// the aspect ratio only for ResizedIncludingAspectRatio; every other placement uses the
        /// originals unchanged.
        /// </summary>
        void updateImages(bool LayoutChanged = true)
        {
            // If we're a resizable button style, we need to adjust the images to fit the button's client size.
            if (ImageLocationEx.ResizedExcludingAspectRatio == _ImagePlacement || ImageLocationEx.ResizedIncludingAspectRatio == _ImagePlacement)
            {
                _imgOn = ImagePlacementHelper.resizeImage(Width, Height, _imgOnSource, ImageLocationEx.ResizedIncludingAspectRatio == _ImagePlacement);
                _imgOff = ImagePlacementHelper.resizeImage(Width, Height, _imgOffSource, ImageLocationEx.ResizedIncludingAspectRatio == _ImagePlacement);
                _imgDisabled = ImagePlacementHelper.resizeImage(Width, Height, _imgDisabledSource, ImageLocationEx.ResizedIncludingAspectRatio == _ImagePlacement);
            }
            // If we're not resizable, just use the original images.
            else
            {
                _imgOn = _imgOnSource;
                _imgOff = _imgOffSource;
                _imgDisabled = _imgDisabledSource;
            }

            // SizeChanged passes false, so resizing the control does not start another layout
            // pass.
            if  (LayoutChanged)
              this.LayoutChanged();
        }


        #endregion

        #region Events
        private void ButtonPanelButton_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        private void ButtonPanelButton_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }

        private void ButtonPanelButton_SizeChanged(object sender, EventArgs e)
        {
            // Images are rescaled on every size change, so the resize placements stay fitted.
            updateImages(false);
        }

        private void ButtonPanelButton_DragEnter(object sender, DragEventArgs e)
        {
            Common.DragEnterChannelHelper(sender, e);
        }

        private void ButtonPanelButton_DragDrop(object sender, DragEventArgs e)
        {
            // A dropped channel is assigned through the Channel property, which resolves the
            // handles again and marks the button dirty.
            Common.DragDropChannelHelper(this, "Channel", sender, e);
        }

        void ButtonPanelButton_Paint(object sender, PaintEventArgs e)
        {
            if (IsHighlighted())
            {
                // The highlight is a 4-pixel frame drawn 3 pixels inside the client area, and only
                // in the Highlighted state.
                Pen p = new Pen(HighlightColor, 4);
                // 3 pixels inset (2 for selection mode)
                Rectangle r = this.ClientRectangle;
                r.Inflate((-1 * 3), (-1 * 3));
                e.Graphics.DrawRectangle(p, r);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // An invalid button shows only the hatch, and an invisible one is filled with
            // transparent; neither draws base text or images.
            if (BUTTON_STATE.Invalid == _ButtonState)
            {
                e.Graphics.FillRectangle(_brInvalid, this.ClientRectangle);
            }
            else if (IsInvisible())
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.Transparent), this.ClientRectangle);
            }
            else
            {
                base.OnPaint(e);

                // Draw text over image if feature is enabled
                // Only some image placements support it
                bool imagePlacementSupportsText = ImageLocationEx.ResizedExcludingAspectRatio == ImagePlacement ||
                    ImageLocationEx.ResizedIncludingAspectRatio == ImagePlacement ||
                    ImageLocationEx.Stretch == ImagePlacement;

                // Text over an image is drawn by hand only for the Resized and Stretch placements,
                // and only when an image exists for the current state.
                if (this.DrawTextOverImage && Image != null && imagePlacementSupportsText)
                {
                    // Determine text alignment

                    PointF textPosition = ComputeTextPosition(e.Graphics);

                    // Draw the current text. Text must be drawn manually because
                    // base.OnPaint doesn't draw text when an image is drawn.

                    using (var textBrush = new SolidBrush(this.ForeColor))
                    {
                        e.Graphics.DrawString(this.Text, this.Font, textBrush, textPosition);
                    }
                }
            }
            
            // The selection outline is drawn in every state, so a selected button that is invalid
            // or invisible is still marked.
            if (Selected)
            {
                DrawingHelper.DrawSelection(e.Graphics, ClientRectangle);
            }
        }
        /// <summary>
        /// Places the measured text inside the graphics clip bounds by TextLocation. For example,
        /// in a 100x40 clip at (0,0), text 60x12 at MiddleCenter starts at (20,14) and at
        /// BottomRight at (40,28). TopLeft, Default and any other value not listed stay at the
        /// top-left corner.
        /// </summary>
        private PointF ComputeTextPosition(Graphics g)
        {
            var textSize = g.MeasureString(this.Text, this.Font);
            var clientArea = g.ClipBounds;

            // Text wider than the area is treated as exactly that wide, so the right and centre
            // alignments never start left of the clip.
            if (textSize.Width > clientArea.Width)
                textSize.Width = clientArea.Width;

            PointF center = new PointF(clientArea.Left + clientArea.Width / 2, clientArea.Top + clientArea.Height / 2);
            PointF point = new PointF(clientArea.Left, clientArea.Top);

            switch (this.TextLocation)
            {
                case ImageLocation.TopCenter:
                    point.X = center.X - textSize.Width / 2;
                    break;

                case ImageLocation.TopRight:
                    point.X = clientArea.Right - textSize.Width;
                    break;

                case ImageLocation.MiddleLeft:
                    point.Y = center.Y - textSize.Height / 2;
                    break;

                case ImageLocation.MiddleCenter:
                    point.X = center.X - textSize.Width / 2;
                    point.Y = center.Y - textSize.Height / 2;
                    break;

                case ImageLocation.MiddleRight:
                    point.X = clientArea.Right - textSize.Width;
                    point.Y = center.Y - textSize.Height / 2;
                    break;

                case ImageLocation.BottomLeft:
                    point.Y = clientArea.Bottom - textSize.Height;
                    break;

                case ImageLocation.BottomCenter:
                    point.X = center.X - textSize.Width / 2;
                    point.Y = clientArea.Bottom - textSize.Height;
                    break;

                case ImageLocation.BottomRight:
                    point.X = clientArea.Right - textSize.Width;
                    point.Y = clientArea.Bottom - textSize.Height;
                    break;
            }
            return point;
        }


        /// <summary>
        /// True only while PerformClick runs. It makes IsCursorOnButton succeed and lets OnMouseUp
        /// reach the base handler for an already-checked radio button.
        /// </summary>
        private bool _bInPerformClick=false;

        /// <summary>
        /// Disabled or read-only buttons ignore presses. A left press marks the click and checks
        /// push and radio buttons immediately; toggles change on mouse up through the base Click.
        /// </summary>
        /// <summary>True while the left mouse button is held down.</summary>
        private bool isMouseDown { get { return (MouseButtons & MouseButtons.Left) != 0; } }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // Disabled, highlighted-off or read-only buttons ignore every press, including a
            // non-left one.
            if (!IsEnabled() || IsReadOnly)
                return;

            // If Event_MouseDown isn't LeftMouse, then we're not interested
            if (e.Button != MouseButtons.Left)
            {
                // Non-left buttons go to the base handler without setting the click flag, so they
                // never write to the channel.
                base.OnMouseDown(e);
                return;
            }

            lock (lockState)
            {
                base.OnMouseDown(e);
                // The flag is set before Checked is assigned, so the setter treats the change as a
                // user click.
                _clicked = true;

                if (BUTTON_TYPE.PUSH == ButtonType || BUTTON_TYPE.RADIO == ButtonType)
                    Checked = true;
            }
        }

        private bool WriteValue(decimal flButtonState)
        {
            if (_rvChannel == null)
                return false;

            try
            {
                // Write value based on the underlying channel type. Assumes that conversion of
                // 'flButtonState' to a particular intrinsic type (signed/unsigned int/int64 or float)
                // will cover the range of values we permit for 'ValueOn' or 'ValueOff' or radio button group item values.
                //
                // If 'ValueOn' or 'ValueOff' or any radio button item has a value that doesn't fit into
                // the underlying channel type, you can expect an ArgumentOverflow exception.
                //
                // The value written should no longer overflow due to this update. If to be certain, though, constraints
                // could be put on the allowable values of 'ValueOn' and 'ValueOff'

                object statePortable;

                // The decimal is converted to suit the channel. Convert.ToUInt64 and
                // Convert.ToInt64 round to the nearest integer, with halves going to even, so 2.6
                // becomes 3 and 2.5 becomes 2. A negative value on an unsigned channel throws an
                // OverflowException.
                if (_rvChannel.Flags.HasFlag(RDB.Flags.UnsignedInteger))
                {
                    statePortable = Convert.ToUInt64(flButtonState);
                }
                else if (_rvChannel.Flags.HasFlag(RDB.Flags.Int64))
                {
                    statePortable = Convert.ToInt64(flButtonState);
                }
                else // everything else is floating point
                {
                    statePortable = (double)flButtonState;
                }

                return _rvChannel.Write(statePortable, true);   // Take account of calibration
            }
            catch (OverflowException ex)
            {
                // An overflow is reported to the Softpanel mailslot with the channel name, value
                // and exception message, and the method returns false.
                Mailbox.Send(@"\\.\mailslot\Softpanel", @"\\.\mailslot\Softpanel", string.Format("ERROR: Failed to write button value;Channel={0};Value={1};Exception={2}", _rvChannel.GetName(), flButtonState.ToString(), ex.Message));
            }

            return false;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Unlike OnMouseDown, this does not check read-only, only whether the button is
            // enabled.
            if (!IsEnabled())
                return;

            // If a push button is released with the pointer off it, ValueOff is written directly
            // and the base handler is skipped, so no base click follows.
            if (BUTTON_TYPE.PUSH == ButtonType && !IsCursorOnButton())
            {
                if (_rvChannel != null)
                    WriteValue(_ValueOff);

                _clicked = false;
            }
            // If it's a Radio button and a radio button is currently engaged, that means that the value probably did not actually change. In that case
            // no point in simulating another mouseup. Base won't invoke the 'Click' method since the 'Checked' value hasn't changed. But in some cases
            // like a pushbutton, where the 'Click' method means 'perform a calc', its better not to invoke Base OnMouseUp.
            else if (!(BUTTON_TYPE.RADIO == ButtonType && Checked && !_bInPerformClick))
                base.OnMouseUp(e);
        }
        #endregion

        public void UpdateAppearance()
        {
            // Each assignment reads the computed getter (by state and Checked) and pushes the
            // result into the base control and its Appearance.
            this.Text = MyText;
            this.BackColor = this.BackColor;
            this.ForeColor = this.ForeColor;
            this.Font = this.Font;
        }

        #endregion

        #region IPanelButton
        void IPanelButton.PerformClick()
        {
            // Hidden buttons ignore simulated clicks.
            if (!Visible)
                return;

            // The flag is set for the whole down/up pair, so the cursor test and the radio release
            // check both treat the click as taking place over the button.
            _bInPerformClick = true;
            var e = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
            OnMouseDown(e);
            OnMouseUp(e);
            _bInPerformClick = false;
        }

        HotKeyType IPanelButton.HotKey
        {
            get
            {
                return _HotKey;
            }
        }
        #endregion

        /// <summary>
        /// The parsed switch point. CheckValid alone sets it, and it is null unless the button is a
        /// toggle with a valid threshold in range.
        /// </summary>
        private decimal? _dStateThresholdValue;
    }
}
