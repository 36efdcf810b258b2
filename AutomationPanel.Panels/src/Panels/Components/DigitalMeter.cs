/*
 * Shows one realtime channel as a tile: a caption, the current value with optional units, and the
 * low and high limit and warning values, recoloured by the channel's limit state. Work is split
 * into two phases. OnUpdateData reads the channel and stores the new text and colours in cached
 * fields, raising `_changes` flags. OnUpdateUI then writes only what changed to the labels, and
 * only once the value label has a window handle. Setting Channel or CircuitIndex runs
 * UpdateHandles, which creates a new RealtimeValue and copies Precision, LabelField and UnitSystem
 * onto it. ReadWrite loads and saves the settings as XML child elements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Design;
using Console.Shared;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Console.Panels.Components
{
    public class DigitalMeter : DevExpress.XtraEditors.XtraUserControl, IXmlNodeSerialize, IConsolePanelItem, IUpdateHandles, IAutomationSupport
    {
        /// <summary>
        /// Change flags collected by OnUpdateData and consumed by OnUpdateUI. Value means only the
        /// value text changed and its length stayed the same. All means the whole tile, including
        /// caption, colours and limit texts, must be redrawn. Because OnUpdateData combines flags
        /// with |=, the two can both be set. OnUpdateUI tests for exactly Value, so the combined
        /// flag takes the full-refresh path.
        /// </summary>
        [Flags]
        private enum Changes { None = 0, Value = 0x01, All = 0x02 };

        #region Limit Variables
        private float[] _aLimitValuesLast = { 1e+30f, 1e+30f, 1e+30f, 1e+30f };
        /// <summary>
        /// Backing field for DisplayHex. OnUpdateData reads it directly when choosing how to format
        /// the value.
        /// </summary>
        internal bool _DisplayHex = false;
        /// <summary>
        /// Default limit and warning text colours. UpdateLimitColor also uses them as the fill or
        /// text colour for the limit and warning states.
        /// </summary>
        private Color _clrLimitText = Common.LimitColorRed;
        private Color _clrWarnText = Common.LimitColorYellow;
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.LabelControl labelChannel;
        private DevExpress.XtraEditors.LabelControl labelValue;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private DevExpress.XtraEditors.LabelControl labelHigh;
        private DevExpress.XtraEditors.LabelControl labelLow;
        private DevExpress.XtraEditors.LabelControl labelLowLimit;
        private DevExpress.XtraEditors.LabelControl labelHighLimit;
        private DevExpress.XtraEditors.LabelControl labelLowWarn;
        private DevExpress.XtraEditors.LabelControl labelHighWarn;

        /// <summary>
        /// The panel must be stored before the property setters run, and InitializeComponent must
        /// run first because those setters write to the labels. Reading BackgroundColor,
        /// GradientColor and ForegroundColor back from Appearance seeds the backing fields and the
        /// `clr*` limit colours with the designer defaults, which are light gray, white and black.
        /// Each of these setters also sets IsDirty.
        /// </summary>
        public DigitalMeter(ITilePanel2 TilePanel)
        {
            m_TilePanel = TilePanel;
            InitializeComponent();

            TextAlignment = TEXT_ALIGNMENT.CENTER;
            BackgroundColor = this.Appearance.BackColor;
            GradientColor = this.Appearance.BackColor2;
            ForegroundColor = this.Appearance.ForeColor;

            labelChannel.Font = Defaults.DefaultFont;
            labelValue.Font = Defaults.DefaultFont;
            labelHigh.Font = labelHighLimit.Font = labelHighWarn.Font = Defaults.DefaultFont;
            labelLow.Font = labelLowLimit.Font = labelLowWarn.Font = Defaults.DefaultFont;

            labelHighLimit.ForeColor = labelLowLimit.ForeColor = _clrLimitText;
            labelHighWarn.ForeColor = labelLowWarn.ForeColor = _clrWarnText;

            // Registration with AutomatedProperties follows the window handle's lifetime, so a
            // recreated handle registers again and a destroyed one unregisters.
            this.HandleDestroyed += new EventHandler(DigitalMeter_HandleDestroyed);
            this.HandleCreated += new EventHandler(DigitalMeter_HandleCreated);

            // The cast yields null when the panel does not implement IAutomationSupport.
            AutomationParent = TilePanel as IAutomationSupport;

            this.DragDrop += new DragEventHandler(DigitalMeter_DragDrop);
            this.DragEnter += new DragEventHandler(DigitalMeter_DragEnter);
            this.AllowDrop = true;
            Console.Panels.TilePanel.RegisterTileDragDrop(TilePanel, this);
        }


        #region Properties

        /// <summary>
        /// The instance name simply returns the shared static `_NodeName`.
        /// </summary>
        public string NodeName { get { return DigitalMeter._NodeName; } }
        public static string _NodeName = "DigitalMeter";
        internal ITilePanel2 m_TilePanel;

        public string DisplayNameFormat
        {
            get { return PanelsResources.DIGITAL_METER; }
        }

        /// <summary>
        /// The setter tells the panel to reposition the tile. Unlike the size multipliers, it does
        /// not check `m_TilePanel` for null. The default cell (-1, -1) marks a tile with no
        /// assigned cell.
        /// </summary>
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT"),
        DisplayNameLocalized(typeof(PanelsResources), "TILE_TABLE_POS"),
        DescriptionLocalized(typeof(PanelsResources), "TILE_TABLE_POS_DESC")]
        public TableLayoutPanelCellPosition TablePos { get { return _TablePos; } set { _TablePos = value; m_TilePanel.SetTablePos(this); } }
        TableLayoutPanelCellPosition _TablePos = new TableLayoutPanelCellPosition(-1, -1);


        /// <summary>
        /// The setter calls Remove while `_ID` still holds the old value and calls Add after the
        /// new value is stored. Any lookup AutomatedProperties performs on the ID therefore sees
        /// the old ID on removal and the new ID on registration.
        /// </summary>
        [ConsoleBrowsable(true, false),
        DisplayNameLocalized(typeof(Shared.Resources), "APID"),
        DescriptionLocalized(typeof(Shared.Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                // remove the current ID
                AutomatedProperties.Remove(this);

                // save the new one
                _ID = value;

                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }
        string _ID = "";
        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// The setter maps the editor border style onto the WinForms border of the base control.
        /// Simple, UltraFlat, Flat, NoBorder and HotFlat become None. Style3D and Office2003 become
        /// Fixed3D. Default becomes FixedSingle. Any other value leaves the base border unchanged
        /// but is still stored. The getter converts the stored value back with BorderStylesConvert.
        /// </summary>
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE"),
        DescriptionLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE_DESC")]
        [ConsoleBrowsable(true, false)]
        public BorderStyles BorderStyleEx
        {
            get { return Components.BorderStylesConvert.FromEdit(_BorderStyle); }
            set
            {
                switch (value)
                {
                    // These are not the same in XtraEditors
                    case BorderStyles.Simple:
                    case BorderStyles.UltraFlat:
                    case BorderStyles.Flat:
                    case BorderStyles.NoBorder:
                    case BorderStyles.HotFlat:
                        base.BorderStyle = System.Windows.Forms.BorderStyle.None;
                        break;
                    case BorderStyles.Style3D:
                    case BorderStyles.Office2003:
                        base.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                        break;
                    case BorderStyles.Default:
                        base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                        break;
                }
                _BorderStyle = Components.BorderStylesConvert.ToEdit(value);
                this.IsDirty = true;
            }

        }
        DevExpress.XtraEditors.Controls.BorderStyles _BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;

        /// <summary>
        /// Exposes to automation only the number shown, not its units. For example, "12.5 psi"
        /// yields "12.5". String channels return the whole label text, because their value may
        /// itself contain spaces.
        /// </summary>
        [AutomationEnabled]
        public string DisplayedValue
        {
            get
            {
                if (_rvChannel != null && _rvChannel.IsString)
                {
                    return this.labelValue.Text;
                }

                // Currently the value can have: "<value> <unit>" or "<value>". This filters out any parts after white space 
                // (minus the possibility of surrounding w/ "[]", which should have no effect)
                return this.labelValue.Text.BeforeFirstWhitespace();
            }
        }

        #endregion

        /// <summary>
        /// Cached limit texts in the order low limit, low warning, high warning, high limit. This
        /// order matches the controls array in UpdateLimitValues.
        /// </summary>
        string[] _asLimitsLast = { "", "", "", "" };
        /// <summary>
        /// Starts as All so the first OnUpdateUI refreshes every part of the tile.
        /// </summary>
        Changes _changes = Changes.All;
        /// <summary>
        /// Last value and caption texts computed by OnUpdateData. OnUpdateUI copies them into the
        /// labels.
        /// </summary>
        string _sLabelValueLast = "";
        string _sLabelChannelLast = "";

        public bool IsDirty { get; set; }

        string _DisplayName = "";
        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        /// <summary>
        /// A value of -1 means `_Channel` is used as given. Any other value makes UpdateHandles
        /// build a per-circuit channel name. The property is write-only, and setting it rebinds the
        /// channel immediately.
        /// </summary>
        int _CircuitIndex = -1;
        public int CircuitIndex
        {
            set { _CircuitIndex = value; UpdateHandles(); }
        }

        string _Channel = "";
        /// <summary>
        /// Setting the channel rebinds `_rvChannel` through UpdateHandles. Only in design mode does
        /// it refresh the display at once. At run time the new value appears on the next
        /// OnUpdateData and OnUpdateUI cycle.
        /// </summary>
        [AutomationEnabled]
        [Editor(typeof(ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_CHANNEL_NAME"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_CHANNEL_NAME_DESC")]
        [ConsoleBrowsable(true, false)]
        public string Channel
        {
            get
            {
                return _Channel;
            }
            set
            {
                _Channel = value;
                UpdateHandles();

                if (AppInfo.DesignMode)
                {
                    this.OnUpdateData();
                    this.OnUpdateUI();
                }
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Size multipliers for the tile's cell span. A change asks the panel to resize the item,
        /// but only when a panel is attached.
        /// </summary>
        internal int _WidthMultiplier = 1;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT"),
        DisplayNameLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER"),
        DescriptionLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER_DESC")]
        [ConsoleBrowsable(true, false)]
        public int WidthMultiplier { get { return _WidthMultiplier; } set { _WidthMultiplier = value; if (m_TilePanel != null) m_TilePanel.ResizeItem(this); this.IsDirty = true; } }

        internal int _HeightMultiplier = 1;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT"),
        DisplayNameLocalized(typeof(PanelsResources), "HEIGHT_MULTIPLIER"),
        DescriptionLocalized(typeof(PanelsResources), "HEIGHT_MULTIPLIER_DESC")]
        [ConsoleBrowsable(true, false)]
        public int HeightMultiplier { get { return _HeightMultiplier; } set { _HeightMultiplier = value; if (m_TilePanel != null) m_TilePanel.ResizeItem(this); this.IsDirty = true; } }

        /// <summary>
        /// The setter writes one colour to the control, the caption, the value and the Low and High
        /// captions. The limit and warning labels keep their own colours. It also updates
        /// `clrFore`, so an OnUpdateUI before the next data pass applies the new colour rather than
        /// a stale one.
        /// </summary>
        private Color _ForegroundColor = Color.Black;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_FOREGROUND_COLOR"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_FOREGROUND_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color ForegroundColor
        {
            get
            {
                return this._ForegroundColor;
            }
            set
            {
                clrFore = _ForegroundColor = this.labelChannel.Appearance.ForeColor = this.labelValue.Appearance.ForeColor = this.labelHigh.Appearance.ForeColor = this.labelLow.Appearance.ForeColor = this.Appearance.ForeColor = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// The setter changes only the control's own background. The labels stay transparent unless
        /// limit colouring fills them. `clrBack` is updated for the same reason as `clrFore`.
        /// </summary>
        private Color _BackgroundColor;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_BACKGROUND_COLOR"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_BACKGROUND_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color BackgroundColor
        {
            get
            {
                return this._BackgroundColor;
            }
            set
            {
                clrBack = _BackgroundColor = this.Appearance.BackColor = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Has no backing field; the value lives only in the control's Appearance.
        /// </summary>
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_MODE"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_MODE_DESC")]
        [ConsoleBrowsable(true, false)]
        public LinearGradientMode GradientMode { get { return this.Appearance.GradientMode; } set { this.Appearance.GradientMode = value; this.IsDirty = true; } }

        /// <summary>
        /// Second gradient colour. It is also copied to `clrBack2`, which UpdateLimitColor compares
        /// with the displayed colour.
        /// </summary>
        private Color _GradientColor;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_COLOR"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color GradientColor
        {
            get
            {
                return this._GradientColor;
            }
            set
            {
                clrBack2 = _GradientColor = this.Appearance.BackColor2 = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// The members are AnchorStyles values, so TextAlignment can cast the caption's Anchor back
        /// and forth. LEFT is Left, CENTER is None and RIGHT is Right. If the Anchor is set
        /// elsewhere to another combination, the getter returns an unnamed member.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum TEXT_ALIGNMENT
        { [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_TEXT_LEFT")]
            LEFT = (int)AnchorStyles.Left,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_TEXT_CENTER")]
            CENTER = (int)AnchorStyles.None,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_TEXT_RIGHT")]
            RIGHT = (int)AnchorStyles.Right
        }

        /// <summary>
        /// The caption is aligned by anchoring it within its cell. The value label is aligned by
        /// its text options: Near for LEFT, Center for CENTER and Far for RIGHT. Any other cast
        /// value resets the value label to Default.
        /// </summary>
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_TEXT_ALIGNMENT"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TEXT_ALIGNMENT_DESC")]
        [ConsoleBrowsable(true, false)]
        public TEXT_ALIGNMENT TextAlignment
        {
            get { return (TEXT_ALIGNMENT)labelChannel.Anchor; }
            set
            {
                labelChannel.Anchor = (AnchorStyles)value;
                if (value == TEXT_ALIGNMENT.LEFT)
                { labelValue.Appearance.TextOptions.HAlignment = HorzAlignment.Near; }
                else if (value == TEXT_ALIGNMENT.CENTER)
                { labelValue.Appearance.TextOptions.HAlignment = HorzAlignment.Center; }
                else if (value == TEXT_ALIGNMENT.RIGHT)
                { labelValue.Appearance.TextOptions.HAlignment = HorzAlignment.Far; }
                else
                { labelValue.Appearance.TextOptions.HAlignment = HorzAlignment.Default; }

                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Chooses how the limit state is shown. NONE turns limit colouring off. BACKGROUND fills
        /// the caption and value labels with the state colour. FOREGROUND recolours their text
        /// instead.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum LIMIT_COLOR_TYPE
        { [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIMIT_COLOR_NONE")]
            NONE = 0,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIMIT_COLOR_BACKGROUND")]
            BACKGROUND,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIMIT_COLOR_FOREGROUND")]
            FOREGROUND
        }

        /// <summary>
        /// The setter does not refresh the tile. The new mode takes effect on the next
        /// OnUpdateData, when UpdateLimitColor detects the difference.
        /// </summary>
        LIMIT_COLOR_TYPE _LimitColor = LIMIT_COLOR_TYPE.FOREGROUND;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LIMIT_COLOR"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIMIT_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public LIMIT_COLOR_TYPE LimitColor
        {
            get { return _LimitColor; }
            set { _LimitColor = value; this.IsDirty = true; }
        }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_TABLE_FONT_LABEL"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_FONT_LABEL_DESC")]
        [ConsoleBrowsable(true, false)]
        public Font FontLabel { get { return this.labelChannel.Font; } set { this.labelChannel.Font = value; this.IsDirty = true; } }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_TABLE_FONT_VALUE"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_FONT_VALUE_DESC")]
        [ConsoleBrowsable(true, false)]
        public Font FontValue { get { return this.labelValue.Font; } set { this.labelValue.Font = value; this.IsDirty = true; } }

        /// <summary>
        /// The setter applies one font to all six labels in the limits table, including the Low and
        /// High captions. The getter reads only the high-limit label.
        /// </summary>
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "DIGITAL_METER_FONT_LIMIT"),
        DescriptionLocalized(typeof(PanelsResources), "DIGITAL_METER_FONT_LIMIT_DESC")]
        [ConsoleBrowsable(true, false)]
        public Font FontLimit
        {
            get { return this.labelHighLimit.Font; }
            set
            {
                labelHigh.Font = labelLow.Font = labelHighLimit.Font = labelLowLimit.Font = labelHighWarn.Font = labelLowWarn.Font = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Shown units come from FormatValueText. Changing this does not reformat the current text
        /// until the next data pass, except in design mode.
        /// </summary>
        [AutomationEnabled]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_TABLE_SHOW_UNITS"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_SHOW_UNITS_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowUnits { get { return _ShowUnits; } set { _ShowUnits = value; this.IsDirty = true; if (AppInfo.DesignMode) { this.OnUpdateData(); this.OnUpdateUI(); } } }
        bool _ShowUnits = true;

        /// <summary>
        /// Formatting zero with the new string validates it before it is stored. An invalid format
        /// makes double.ToString throw FormatException, so the old format stays in place. An empty
        /// string selects the channel's own formatting. For example, "0.00" shows 3.14159 as
        /// "3.14", and the same format is applied to the limit values.
        /// </summary>
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "CELL_NUM_FORMAT"),
        DescriptionLocalized(typeof(PanelsResources), "CELL_NUM_FORMAT_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public string CellNumericFormat
        {
            get { return _CellNumericFormat; }
            set
            {
                double nTestValue = 0;
                nTestValue.ToString(value);
                _CellNumericFormat = value;
                if (AppInfo.DesignMode)
                {
                    this.OnUpdateData();
                    this.OnUpdateUI();
                }
                this.IsDirty = true;
            }
        }
        string _CellNumericFormat = "";


        /// <summary>
        /// In design mode, the setter refreshes the tile at once so the change is visible while
        /// editing.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LIST_DISPLAY_HEX"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIST_DISPLAY_HEX_DESC")]
        public bool DisplayHex
        {
            get { return _DisplayHex; }
            set
            {
                _DisplayHex = value;
                this.IsDirty = true;
                if (AppInfo.DesignMode)
                {
                    this.OnUpdateData();
                    this.OnUpdateUI();
                }
            }
        }


        /// <summary>
        /// Layout is rebuilt only when the value actually changes, inside a suspended layout. When
        /// shown, the caption row auto-sizes. When hidden, it switches to Percent sizing. Its
        /// RowStyle was created with a height of 0, so the row then takes no space and the value
        /// row's 100% fills the tile. IsDirty is set even when the value is unchanged.
        /// </summary>
        [AutomationEnabled]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_TABLE_SHOW_LABEL"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_SHOW_LABEL_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowLabel
        {
            get { return _ShowLabel; }
            set
            {
                if (value != _ShowLabel)
                {
                    _ShowLabel = value;
                    bool bVisible = _ShowLabel;

                    // Show and Hide the physical label
                    tableLayoutPanel1.SuspendLayout();
                    labelChannel.Visible = bVisible;

                    // Set the row size to either fit the label or take no size
                    int iRow = tableLayoutPanel1.GetRow(labelChannel);
                    RowStyle rs = tableLayoutPanel1.RowStyles[iRow];
                    rs.SizeType = (bVisible ? SizeType.AutoSize : SizeType.Percent);

                    UpdateLabelField();

                    tableLayoutPanel1.ResumeLayout(true);
                }

                this.IsDirty = true;
            }
        }
        private bool _ShowLabel = true;

        /// <summary>
        /// The value is kept here as well as pushed to the live channel, so UpdateHandles can
        /// reapply it to a newly created channel. OnMessage also reapplies it when the display unit
        /// type changes.
        /// </summary>
        [AutomationEnabled]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_UNIT_SYSTEM"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_UNIT_SYSTEM_DESC")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem
        {
            get { return _UnitSystem; }
            set
            {
                _UnitSystem = value;
                if (_rvChannel != null)
                {
                    _rvChannel.UnitSystem = value;
                }
                this.IsDirty = true;
                if (AppInfo.DesignMode)
                {
                    this.OnUpdateData();
                    this.OnUpdateUI();
                }
            }
        }

        RealtimeValue.UNIT_SYSTEM_TYPE _UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.NOT_SET;

        /// <summary>
        /// The precision is stored locally and copied to the current channel. UpdateHandles copies
        /// it onto each channel it creates.
        /// </summary>
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_PRECISION"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_PRECISION_DESC")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        public RealtimeValue.PRECISION_TYPE Precision
        {
            get { return _Precision; }
            set
            {
                _Precision = value;
                if (_rvChannel != null)
                {
                    _rvChannel.Precision = value;
                }
                this.IsDirty = true;

                if (AppInfo.DesignMode)
                {
                    this.OnUpdateData();
                    this.OnUpdateUI();
                }
            }
        }

        RealtimeValue.PRECISION_TYPE _Precision = RealtimeValue.PRECISION_TYPE.NOT_SET;


        /// <summary>
        /// IsDirty becomes true only when the new value differs from the old one, and false
        /// otherwise. UpdateLabelField then pushes the field to the channel and refreshes the
        /// caption.
        /// </summary>
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LABEL_FIELD"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LABEL_FIELD_DESC")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.LABEL_FIELD_TYPE LabelField
        {
            get { return _LabelField; }
            set { this.IsDirty = !(_LabelField == value); _LabelField = value; UpdateLabelField(); }
        }

        RealtimeValue.LABEL_FIELD_TYPE _LabelField = RealtimeValue.LABEL_FIELD_TYPE.NOT_SET;

        #region Handles Updated during OnUpdateData

        /// <summary>
        /// `_Label` is the text the user typed. `_LabelTranslated` is the translated form.
        /// OnUpdateData further replaces the `%&lt;...&gt;%` placeholders in it with channel values
        /// before display.
        /// </summary>
        string _Label = "";      // Original, unprocessed label (that the user typed)
        string _LabelTranslated = "";     // Translated label

        /// <summary>
        /// An empty label falls back to the channel's own label, or to an empty caption when no
        /// channel is bound. A non-empty label is translated and shown directly. The placeholders
        /// in it are not resolved until OnUpdateData runs.
        /// </summary>
        [AutomationEnabled]
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA"),
        DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LABEL"),
        DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LABEL_DESC")]
        public string Label
        {
            get { return _Label; }
            set
            {
                _Label = value;
                if (string.IsNullOrEmpty(_Label))
                {
                    _LabelTranslated = string.Empty;

                    // Display just the channel label if no override is supplied
                    this.labelChannel.Text = ((_rvChannel != null) ? _rvChannel.Label : string.Empty);
                }
                else
                {
                    _LabelTranslated = ((!string.IsNullOrEmpty(_Label)) ? Translate.TranslateString(_Label) : string.Empty);
                    this.labelChannel.Text = _LabelTranslated;
                }
            }
        }

        internal string LabelTranslated
        {
            get { return _LabelTranslated; }
        }

        /// <summary>
        /// Null when no channel is set or when RealtimeValue.Create returns null. Every use in
        /// OnUpdateData, UpdateLimitColor and the property setters is guarded by a null check or by
        /// UseLimits.
        /// </summary>
        RealtimeValue _rvChannel;
        #endregion

        // this is used to draw a 'border' around selected items
        bool _Selected;
        /// <summary>
        /// The setter notifies the panel of the selection change and repaints, so OnPaint can draw
        /// or remove the selection frame.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
                this.m_TilePanel.HandleSelectedFocus(this, _Selected);
                Invalidate();
            }
        }


        #region Colors used when the Limits text is requested to change
        /// <summary>
        /// Colours computed by UpdateLimitColor(false) and applied later by UpdateLimitColor(true).
        /// UseLimits carries the decision between the two calls, so the apply step follows the
        /// state found by the last compute step.
        /// </summary>
        Color clrBack;
        Color clrBack2;
        // No need for clrBackText (because it doesn't change)
        Color clrFore;
        Color clrLimitText;
        Color clrWarnText;
        bool UseLimits;
        #endregion
        
        /// <summary>
        /// Works in two modes. With false, it computes the colours for the current limit state into
        /// the `clr*` fields and returns whether any differ from what is displayed. With true, it
        /// applies those fields to the controls and always returns true. In BACKGROUND mode with
        /// limits in use, only the caption and value labels are filled. Otherwise the labels are
        /// cleared to transparent and the state colour goes on the control's own background.
        /// </summary>
        internal bool UpdateLimitColor(bool bUpdateUI)
        {
            bool bNeedsUpdate = false;

            if (bUpdateUI)
            {
                if (UseLimits && LimitColor == LIMIT_COLOR_TYPE.BACKGROUND)
                {
                    this.labelChannel.BackColor = clrBack;
                    this.labelChannel.Appearance.BackColor = clrBack;
                    this.labelChannel.Appearance.BackColor2 = clrBack2;

                    this.labelValue.BackColor = clrBack;
                    this.labelValue.Appearance.BackColor = clrBack;
                    this.labelValue.Appearance.BackColor2 = clrBack2;
                }
                else
                {
                    this.labelChannel.BackColor = Color.Transparent;
                    this.labelChannel.Appearance.BackColor = Color.Transparent;
                    this.labelChannel.Appearance.BackColor2 = Color.Transparent;

                    this.labelValue.BackColor = Color.Transparent;
                    this.labelValue.Appearance.BackColor = Color.Transparent;
                    this.labelValue.Appearance.BackColor2 = Color.Transparent;

                    this.Appearance.BackColor = clrBack;
                    this.Appearance.BackColor2 = clrBack2;
                }

                this.Appearance.ForeColor = clrFore;
                this.labelChannel.Appearance.ForeColor = clrFore;
                this.labelValue.Appearance.ForeColor = clrFore;

                this.labelHigh.Appearance.ForeColor = this.labelLow.Appearance.ForeColor = clrFore;
                this.labelHighLimit.Appearance.ForeColor = this.labelLowLimit.Appearance.ForeColor = clrLimitText;
                this.labelHighWarn.Appearance.ForeColor = this.labelLowWarn.Appearance.ForeColor = clrWarnText;

                return true;
            }

            // Start from the user's colours. Each later branch overrides only what its limit state
            // changes.
            clrBack = this._BackgroundColor;
            clrBack2 = this._GradientColor;
            clrFore = this._ForegroundColor;
            clrLimitText = _clrLimitText;
            clrWarnText = _clrWarnText;

            // The checks run in this order so that `_rvChannel` is known to be non-null before
            // LimitsActive is read. Once UseLimits is false, each later && stops before touching
            // the channel.
            UseLimits = true;

            if (UseLimits && LimitColor == DigitalMeter.LIMIT_COLOR_TYPE.NONE)
                UseLimits = false;

            if (UseLimits && _rvChannel == null)
                UseLimits = false;

            if (UseLimits && !_rvChannel.LimitsActive)
                UseLimits = false;

            if (UseLimits)
            {
                float fLimitState = 0;

                // If the limit state cannot be read, the default colours set above remain in
                // effect.
                if (_rvChannel.GetFieldValue(RealtimeValue.RTField.LIMIT_STATE, ref fLimitState, false))
                {
                    // States below NOMINAL count as in range. They are coloured green only when
                    // the panel asks for it: the fill in BACKGROUND mode, the text in FOREGROUND
                    // mode.
                    if (fLimitState < (float)RealtimeValue.RTLimit.NOMINAL)
                    {
                        if (m_TilePanel.ShowGreenLimit)
                        {
                            // Nothing has changed, but use the defaults
                            clrLimitText = _clrLimitText;
                            clrWarnText = _clrWarnText;

                            if (DigitalMeter.LIMIT_COLOR_TYPE.BACKGROUND == this.LimitColor)
                            {
                                clrBack = Common.LimitColorGreen;
                                clrBack2 = Common.LimitColorGreen;

                                clrFore = this._ForegroundColor;
                            }
                            else
                            {
                                clrFore = Common.LimitColorGreen;
                            }
                        }
                    }
                    else if (fLimitState < (float)RealtimeValue.RTLimit.DELTA_HIGH)
                    {
                        if (DigitalMeter.LIMIT_COLOR_TYPE.BACKGROUND == LimitColor)
                        {
                            clrBack = this._clrWarnText;
                            clrBack2 = this._clrWarnText;
                            clrWarnText = Color.White;
                        }
                        else
                        {
                            clrFore = this._clrWarnText;
                        }
                    }
                    else if (fLimitState < (float)RealtimeValue.RTLimit.DELTA_HIGH + 2)
                    {
                        if (DigitalMeter.LIMIT_COLOR_TYPE.BACKGROUND == LimitColor)
                        {
                            clrBack = this._clrLimitText;
                            clrBack2 = this._clrLimitText;
                            // Ignore what the user put in and choose White (this affects visibility)
                            clrLimitText = Color.White;
                        }
                        else
                        {
                            clrFore = this._clrLimitText;
                        }
                    }

                }
            }

            // In BACKGROUND mode the fill sits on the value label, so that is the colour compared.
            // In the other modes the fill sits on the control.
            if (this.LimitColor == LIMIT_COLOR_TYPE.BACKGROUND)
            {
                if (clrBack != this.labelValue.BackColor) bNeedsUpdate = true;
            }
            else
            {
                if (clrBack != this.Appearance.BackColor) bNeedsUpdate = true;
            }

            if (clrBack2 != this.Appearance.BackColor2) bNeedsUpdate = true;

            if (clrFore != this.labelChannel.Appearance.ForeColor ||
                    clrFore != this.labelValue.Appearance.ForeColor ||
                    clrFore != this.Appearance.ForeColor)
                bNeedsUpdate = true;

            // The high limit and high warning labels stand in for their low counterparts, because
            // both pairs always receive the same colour.
            if (clrLimitText != this.labelHighLimit.ForeColor) bNeedsUpdate = true;
            if (clrWarnText != this.labelHighWarn.Appearance.ForeColor) bNeedsUpdate = true;

            return bNeedsUpdate;

        }


        /// <summary>
        /// Works in two modes. With true, it copies the cached texts into the four labels. With
        /// false, it reads the limits from the channel into `_asLimitsLast` and returns whether any
        /// text changed. The false mode needs a non-null `_rvChannel`, which OnUpdateData
        /// guarantees. The field read uses LOW_LIMIT + i, so the four RTField members starting at
        /// LOW_LIMIT must follow the same order as `ctrls`.
        /// </summary>
        internal bool UpdateLimitValues(bool bUpdateUI)
        {
            bool bNeedsUpdate = false;

            LabelControl[] ctrls = { this.labelLowLimit, this.labelLowWarn, this.labelHighWarn, this.labelHighLimit };

            for (int i = 0; i < ctrls.Length; ++i)
            {
                LabelControl ctrl = ctrls[i];

                if (bUpdateUI)
                {
                    ctrl.Text = _asLimitsLast[i];
                }
                else
                {
                    string sNext = _asLimitsLast[i];

                    float fLimitValid = 0;
                    _rvChannel.GetFieldValue(RealtimeValue.RTField.LIMIT_VALID, ref fLimitValid, false);

                    // LIMIT_VALID is read as a float, and a value above 0.5 counts as true.
                    // Invalid limits show a single space. If a limit value cannot be read, its
                    // previous text is kept.
                    if (fLimitValid > 0.5)
                    {
                        float fNext = 1e+30f;

                        if (_rvChannel.GetFieldValue((RealtimeValue.RTField)(RealtimeValue.RTField.LOW_LIMIT + i - 0), ref fNext, true))
                        {
                            // An empty CellNumericFormat uses the channel's own formatting.
                            // Otherwise the same custom format as the main value is used.
                            sNext = (string.IsNullOrEmpty(_CellNumericFormat) ? _rvChannel.FormatValue(fNext) : fNext.ToString(_CellNumericFormat));
                        }
                    }
                    else
                    {
                        sNext = " ";
                    }

                    if (sNext != _asLimitsLast[i])
                    {
                        _asLimitsLast[i] = sNext;
                        bNeedsUpdate = true;
                    }
                }
            }

            return bNeedsUpdate;
        }


        /// <summary>
        /// Drag and drop defers to shared helpers. On drop, the helper is given this control and
        /// the property name "Channel".
        /// </summary>
        void DigitalMeter_DragEnter(object sender, DragEventArgs e)
        {
            Common.DragEnterChannelHelper(sender, e);
        }

        void DigitalMeter_DragDrop(object sender, DragEventArgs e)
        {
            Common.DragDropChannelHelper(this, "Channel", sender, e);
        }

        void DigitalMeter_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }

        void DigitalMeter_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }


        #region Protected methods

        /// <summary>
        /// The selection frame is drawn after the base paint, so it appears on top of the
        /// background.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Selected)
            {
                // When the item is 'selected', add an extra 'rectangle' to indicate that
                DrawingHelper.DrawSelection(e.Graphics, ClientRectangle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Appends a space and the units when ShowUnits is on. For example, "12.5" and "psi" give
        /// "12.5 psi". Empty units still add a trailing space.
        /// </summary>
        private string FormatValueText(string value, string units)
        {
            string sTemp = value;

            if (this.ShowUnits)
            {
                sTemp += " " + units;
            }

            return sTemp;
        }

        /// <summary>
        /// First builds the caption: the translated user label with `%&lt;...&gt;%` placeholders
        /// filled in for `_CircuitIndex`, or else the channel label. Any caption change forces All.
        /// The value is reformatted only when the channel's own OnUpdateData returns true. The
        /// order of precedence is big integers, then a custom numeric format, then hex, then the
        /// channel's default text.
        /// </summary>
        public void OnUpdateData()
        {
            string sTemp = string.Empty;

            if (!string.IsNullOrEmpty(_Label))
            {
                sTemp = RDB.ReplaceChannelValues(_LabelTranslated, "%<", ">%", _CircuitIndex);
            }
            else if (_rvChannel != null)
            {
                sTemp = _rvChannel.Label;
            }

            if (sTemp != this._sLabelChannelLast)
            {
                this._sLabelChannelLast = sTemp;
                this._changes = Changes.All;
            }

            if (_rvChannel != null)
            {
                if (_rvChannel.OnUpdateData())
                {
                    string sTemp2 = string.Empty;

                    if (_rvChannel.IsBigInt)
                    {
                        // Big integer values are formatted by the channel, which is passed the hex
                        // flag. Units are not appended on this path.
                        sTemp2 = _rvChannel.GetValueBigInt(_DisplayHex);
                    }
                    else if (_CellNumericFormat.Length > 0)
                    {
                        double d = 0;
                        _rvChannel.GetDisplayValue(ref d);
                        sTemp2 = FormatValueText(d.ToString(_CellNumericFormat), _rvChannel.Units);
                    }
                    else if (this._DisplayHex)
                    {
                        double d = 0;
                        _rvChannel.GetDisplayValue(ref d);
                        sTemp2 = FormatValueText(Displays.GetHexDisplayFormatString(d), _rvChannel.Units);
                    }
                    else
                    {
                        sTemp2 = FormatValueText(_rvChannel.Value, _rvChannel.Units);
                    }

                    // A change that keeps the text length flags only Value; otherwise All is
                    // flagged. For example, "9.8 V" to "9.9 V" keeps five characters and flags
                    // Value, while "9.9 V" to "10.0 V" grows to six and flags All.
                    if (this._sLabelValueLast != sTemp2)
                    {
                        int iChangedLength = ((string.IsNullOrEmpty(_sLabelValueLast)) ? 0 : _sLabelValueLast.Length);

                        this._changes |= (sTemp2.Length != iChangedLength) ? Changes.All : Changes.Value;
                        this._sLabelValueLast = sTemp2;
                    }

                    // This must be called first because one of the actions will change the colors of the
                    // the text (the 'background'). The UpdateLimitValues() may use those colors
                    if (UpdateLimitColor(false))
                        _changes = Changes.All;

                    // Both limit checks assign All outright, so any colour or limit-text change
                    // also redraws the caption and value.
                    if (UpdateLimitValues(false))
                    {
                        _changes = Changes.All;
                    }
                }
            }
            else
            {
                string sTemp2 = string.Empty;

                // With no channel, the tile shows the default placeholder value and units, or an
                // empty string when the panel hides undefined values.
                if (!this.m_TilePanel.HideUndefinedValues)
                {
                    sTemp2 = FormatValueText(PanelsResources.CHANNEL_VALUE_DEFAULT, PanelsResources.CHANNEL_UNITS_DEFAULT);
                }

                if (this._sLabelValueLast != sTemp2)
                {
                    int iChangedLength = ((string.IsNullOrEmpty(_sLabelValueLast)) ? 0 : _sLabelValueLast.Length);

                    this._changes |= (sTemp2.Length != iChangedLength) ? Changes.All : Changes.Value;
                    this._sLabelValueLast = sTemp2;
                }
            }
        }

        /// <summary>
        /// Does nothing until the value label has a handle. Pending flags are kept, so the changes
        /// are applied on a later call. A Value-only change touches just the value text. Any other
        /// change also rewrites the caption and applies the cached colours and limit texts. The
        /// layout is redone immediately only when the flag is not exactly All. The flags are then
        /// cleared.
        /// </summary>
        public void OnUpdateUI()
        {
            if (labelValue.IsHandleCreated == false) return;
            if (_changes == Changes.None) return;

            // Always suspend
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();

            // With a performance concern, update the just the Value if that is all that changes
            if (_changes == Changes.Value)
            {
                labelValue.Text = _sLabelValueLast;
            }
            else
            {
                this.labelValue.Text = _sLabelValueLast;
                this.labelChannel.Text = _sLabelChannelLast;

                // Before we resume the yable, do updates
                UpdateLimitColor(true);

                UpdateLimitValues(true);
            }

            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(_changes == Changes.All ? false : true);

            _changes = Changes.None;
        }

        /// <summary>
        /// Pushes the chosen label field to the bound channel and shows the translated user label,
        /// falling back to the channel label. Without a channel, nothing is updated.
        /// </summary>
        private void UpdateLabelField()
        {
            // Refresh the label if we have an RV
            if (_rvChannel != null)
            {
                _rvChannel.LabelField = this._LabelField;
                this.labelChannel.Text = (!string.IsNullOrEmpty(_LabelTranslated) ? _LabelTranslated : _rvChannel.Label);
            }
        }

        /// <summary>
        /// Reached through BeginInvoke from OnMessage, so it runs later on the control's own
        /// thread.
        /// </summary>
        private void HandleDisplayLabelTypeChanged(object o, EventArgs e)
        {
            // update the table formatting so we know what to do during the following command
            UpdateLabelField();
        }

        /// <summary>
        /// The outer table has one column and three rows: the caption (auto-sized), the value
        /// (100%) and the limits table (auto-sized). The limits table has two columns of three
        /// rows: the Low and High captions, then the limits, then the warnings. Low values sit on
        /// the left and high values on the right.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelChannel = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.labelHighWarn = new DevExpress.XtraEditors.LabelControl();
            this.labelLowWarn = new DevExpress.XtraEditors.LabelControl();
            this.labelHighLimit = new DevExpress.XtraEditors.LabelControl();
            this.labelLowLimit = new DevExpress.XtraEditors.LabelControl();
            this.labelHigh = new DevExpress.XtraEditors.LabelControl();
            this.labelLow = new DevExpress.XtraEditors.LabelControl();
            this.labelValue = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.labelChannel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelValue, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(188, 91);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labelChannel
            // 
            this.labelChannel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelChannel.Appearance.Options.UseBackColor = true;
            this.labelChannel.Appearance.Options.UseTextOptions = true;
            this.labelChannel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelChannel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelChannel.Location = new System.Drawing.Point(0, 0);
            this.labelChannel.Margin = new System.Windows.Forms.Padding(0);
            this.labelChannel.Name = "labelChannel";
            this.labelChannel.Size = new System.Drawing.Size(188, 13);
            this.labelChannel.TabIndex = 11;
            this.labelChannel.Text = "<Label>";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Controls.Add(this.labelHighWarn, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.labelLowWarn, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.labelHighLimit, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.labelLowLimit, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.labelHigh, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.labelLow, 0, 0);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 52);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(185, 39);
            this.tableLayoutPanel3.TabIndex = 12;
            // 
            // labelHighWarn
            // 
            this.labelHighWarn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHighWarn.Appearance.Options.UseForeColor = true;
            this.labelHighWarn.Appearance.Options.UseTextOptions = true;
            this.labelHighWarn.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelHighWarn.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelHighWarn.AutoEllipsis = true;
            this.labelHighWarn.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelHighWarn.Location = new System.Drawing.Point(92, 26);
            this.labelHighWarn.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelHighWarn.Name = "labelHighWarn";
            this.labelHighWarn.Size = new System.Drawing.Size(90, 13);
            this.labelHighWarn.TabIndex = 5;
            this.labelHighWarn.Text = "<warn>";
            // 
            // labelLowWarn
            // 
            this.labelLowWarn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLowWarn.Appearance.Options.UseForeColor = true;
            this.labelLowWarn.Appearance.Options.UseTextOptions = true;
            this.labelLowWarn.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelLowWarn.AutoEllipsis = true;
            this.labelLowWarn.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelLowWarn.Location = new System.Drawing.Point(3, 26);
            this.labelLowWarn.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.labelLowWarn.Name = "labelLowWarn";
            this.labelLowWarn.Size = new System.Drawing.Size(89, 13);
            this.labelLowWarn.TabIndex = 4;
            this.labelLowWarn.Text = "<warn>";
            // 
            // labelHighLimit
            // 
            this.labelHighLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHighLimit.Appearance.Options.UseForeColor = true;
            this.labelHighLimit.Appearance.Options.UseTextOptions = true;
            this.labelHighLimit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelHighLimit.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelHighLimit.AutoEllipsis = true;
            this.labelHighLimit.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelHighLimit.Location = new System.Drawing.Point(92, 13);
            this.labelHighLimit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelHighLimit.Name = "labelHighLimit";
            this.labelHighLimit.Size = new System.Drawing.Size(90, 13);
            this.labelHighLimit.TabIndex = 3;
            this.labelHighLimit.Text = "<limit>";
            // 
            // labelLowLimit
            // 
            this.labelLowLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLowLimit.Appearance.Options.UseForeColor = true;
            this.labelLowLimit.Appearance.Options.UseTextOptions = true;
            this.labelLowLimit.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelLowLimit.AutoEllipsis = true;
            this.labelLowLimit.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelLowLimit.Location = new System.Drawing.Point(3, 13);
            this.labelLowLimit.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.labelLowLimit.Name = "labelLowLimit";
            this.labelLowLimit.Size = new System.Drawing.Size(89, 13);
            this.labelLowLimit.TabIndex = 2;
            this.labelLowLimit.Text = "<limit>";
            // 
            // labelHigh
            // 
            this.labelHigh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHigh.Appearance.Options.UseTextOptions = true;
            this.labelHigh.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelHigh.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelHigh.Location = new System.Drawing.Point(92, 0);
            this.labelHigh.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelHigh.Name = "labelHigh";
            this.labelHigh.Size = new System.Drawing.Size(90, 13);
            this.labelHigh.TabIndex = 0;
            this.labelHigh.Text = "High";
            // 
            // labelLow
            // 
            this.labelLow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLow.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelLow.Location = new System.Drawing.Point(3, 0);
            this.labelLow.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.labelLow.Name = "labelLow";
            this.labelLow.Size = new System.Drawing.Size(89, 13);
            this.labelLow.TabIndex = 1;
            this.labelLow.Text = "Low";
            // 
            // labelValue
            // 
            this.labelValue.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelValue.Appearance.Options.UseBackColor = true;
            this.labelValue.Appearance.Options.UseTextOptions = true;
            this.labelValue.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelValue.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelValue.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelValue.Location = new System.Drawing.Point(0, 13);
            this.labelValue.Margin = new System.Windows.Forms.Padding(0);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(188, 39);
            this.labelValue.TabIndex = 4;
            this.labelValue.Text = "<Value> <Units>";
            // 
            // DigitalMeter
            // 
            this.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.Appearance.BackColor2 = System.Drawing.Color.White;
            this.Appearance.ForeColor = System.Drawing.Color.Black;
            this.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseForeColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DigitalMeter";
            this.Size = new System.Drawing.Size(188, 91);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region IConsolePanelItem Interface

        /// <summary>
        /// The label-type message is posted with BeginInvoke, which needs the control's handle to
        /// exist. The unit-type message reapplies this tile's own UnitSystem to the bound channel
        /// without refreshing the display.
        /// </summary>
        public void OnMessage(string Message)
        {
            if (Message == "DisplayLabelTypeChanged")
            {
                this.BeginInvoke(new EventHandler(HandleDisplayLabelTypeChanged), this, EventArgs.Empty);
            }
            else if (Message == "DisplayUnitsTypeChanged")
            {
                if (_rvChannel != null)
                {
                    _rvChannel.UnitSystem = this.UnitSystem;
                }
            }
        }

        /// <summary>
        /// Read true loads settings from child elements of `node`; false appends them. A missing
        /// element leaves the current value unchanged. Enum.Parse, bool.Parse, the converters and
        /// the CellNumericFormat check throw on bad text. Channel is read before Label, Precision,
        /// LabelField and UnitSystem. This binds the channel first, so those setters reach it and
        /// an empty label can show the channel label. Elements are looked up by name, so the write
        /// order does not have to match.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            System.Drawing.ColorConverter colorConv = new System.Drawing.ColorConverter();
            System.Drawing.FontConverter fontConv = new System.Drawing.FontConverter();

            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(Read, node, this, "TablePos", _TablePos);
            Xml.ReadWritePropertyElement(Read, node, this, "DisplayHex", false);

            if (Read)
            {
                XmlNode nodeNext = node.SelectSingleNode("BackgroundColor");
                if (nodeNext != null)
                {
                    this.BackgroundColor = (Color)colorConv.ConvertFromInvariantString(nodeNext.InnerText);
                }

                nodeNext = node.SelectSingleNode("GradientColor");
                if (nodeNext != null)
                {
                    this.GradientColor = (Color)colorConv.ConvertFromInvariantString(nodeNext.InnerText);
                }

                nodeNext = node.SelectSingleNode("GradientMode");
                if (nodeNext != null)
                {
                    // Enum.Parse called through the enum type; an unknown name throws
                    // ArgumentException.
                    this.GradientMode = (LinearGradientMode)LinearGradientMode.Parse(typeof(LinearGradientMode), nodeNext.InnerText);
                }
                nodeNext = node.SelectSingleNode("ForegroundColor");
                if (nodeNext != null)
                {
                    this.ForegroundColor = (Color)colorConv.ConvertFromInvariantString(nodeNext.InnerText);
                }

                nodeNext = node.SelectSingleNode("Channel");
                if (nodeNext != null)
                {
                    this.Channel = nodeNext.InnerText;
                }
                nodeNext = node.SelectSingleNode("Label");
                if (nodeNext != null)
                {
                    this.Label = nodeNext.InnerText;
                }

                nodeNext = node.SelectSingleNode("Precision");
                if (nodeNext != null)
                {
                    this.Precision = (RealtimeValue.PRECISION_TYPE)(RealtimeValue.PRECISION_TYPE.Parse(typeof(RealtimeValue.PRECISION_TYPE), nodeNext.InnerText));
                }
                nodeNext = node.SelectSingleNode("FontLabel");
                if (nodeNext != null)
                {
                    this.FontLabel = (Font)fontConv.ConvertFromInvariantString(nodeNext.InnerText);
                }
                nodeNext = node.SelectSingleNode("FontValue");
                if (nodeNext != null)
                {
                    this.FontValue = (Font)fontConv.ConvertFromInvariantString(nodeNext.InnerText);
                }
                nodeNext = node.SelectSingleNode("LabelField");
                if (nodeNext != null)
                {
                    this.LabelField = (RealtimeValue.LABEL_FIELD_TYPE)RealtimeValue.LABEL_FIELD_TYPE.Parse(typeof(RealtimeValue.LABEL_FIELD_TYPE), nodeNext.InnerText);
                }
                nodeNext = node.SelectSingleNode("UnitSystem");
                if (nodeNext != null)
                {
                    this.UnitSystem = (RealtimeValue.UNIT_SYSTEM_TYPE)RealtimeValue.UNIT_SYSTEM_TYPE.Parse(typeof(RealtimeValue.UNIT_SYSTEM_TYPE), nodeNext.InnerText);
                }
                nodeNext = node.SelectSingleNode("ShowUnits");
                if (nodeNext != null)
                {
                    this.ShowUnits = bool.Parse(nodeNext.InnerText);
                }
                nodeNext = node.SelectSingleNode("ShowLabel");
                if (nodeNext != null)
                {
                    this.ShowLabel = bool.Parse(nodeNext.InnerText);
                }
                nodeNext = node.SelectSingleNode("TextAlignment");
                if (nodeNext != null)
                {
                    this.TextAlignment = (TEXT_ALIGNMENT)TEXT_ALIGNMENT.Parse(typeof(TEXT_ALIGNMENT), nodeNext.InnerText);
                }
                nodeNext = node.SelectSingleNode("LimitColor");
                if (nodeNext != null)
                {
                    this.LimitColor = (LIMIT_COLOR_TYPE)LIMIT_COLOR_TYPE.Parse(typeof(LIMIT_COLOR_TYPE), nodeNext.InnerText);
                }

                // Format args
                XmlNode nd = node.SelectSingleNode("NumericFormat");
                if (nd != null)
                {
                    // Goes through the property setter, so an invalid stored format throws here
                    // instead of being accepted.
                    CellNumericFormat = nd.InnerText;
                }
            }
            else
            {
                // Each setting is written as a child element. Colours and fonts use
                // invariant-culture strings, so the file reads back the same under any locale.
                XmlNode nodeNext = node.OwnerDocument.CreateElement("BackgroundColor");
                nodeNext.InnerText = colorConv.ConvertToInvariantString(this.BackgroundColor);
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("ForegroundColor");
                nodeNext.InnerText = colorConv.ConvertToInvariantString(this.ForegroundColor);
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("GradientColor");
                nodeNext.InnerText = colorConv.ConvertToInvariantString(this.GradientColor);
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("GradientMode");
                nodeNext.InnerText = this.GradientMode.ToString();
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("Channel");
                nodeNext.InnerText = this.Channel.ToString();
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("Label");
                nodeNext.InnerText = this.Label;
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("Precision");
                nodeNext.InnerText = this.Precision.ToString();
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("FontLabel");
                nodeNext.InnerText = fontConv.ConvertToInvariantString(this.FontLabel);
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("FontValue");
                nodeNext.InnerText = fontConv.ConvertToInvariantString(this.FontValue);
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("LabelField");
                nodeNext.InnerText = this.LabelField.ToString();
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("UnitSystem");
                nodeNext.InnerText = this.UnitSystem.ToString();
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("ShowUnits");
                nodeNext.InnerText = this.ShowUnits.ToString();
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("ShowLabel");
                nodeNext.InnerText = this.ShowLabel.ToString();
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("TextAlignment");
                nodeNext.InnerText = this.TextAlignment.ToString();
                node.AppendChild(nodeNext);

                nodeNext = node.OwnerDocument.CreateElement("LimitColor");
                nodeNext.InnerText = this.LimitColor.ToString();
                node.AppendChild(nodeNext);

                // Format args
                XmlNode nd = node.OwnerDocument.CreateElement("NumericFormat");
                nd.InnerText = CellNumericFormat;
                node.AppendChild(nd);
            }

            // Properties handled by the shared helper, with the defaults passed alongside each
            // one.
            Xml.ReadWritePropertyElement(Read, node, this, "WidthMultiplier", 1);
            Xml.ReadWritePropertyElement(Read, node, this, "HeightMultiplier", 1);

            Xml.ReadWritePropertyElement(Read, node, this, "BorderStyleEx", BorderStyles.Default);

            Xml.ReadWritePropertyElement(Read, node, this, "FontLimit", Defaults.DefaultFont);

            // The setters called during a read mark the tile dirty, so the flag is cleared last to
            // leave a freshly loaded or saved tile clean.
            this.IsDirty = false;
        }

        /// <summary>
        /// Creates a new RealtimeValue on every call and copies this tile's precision, label field
        /// and unit system onto it. The cached texts and change flags are not reset here; the next
        /// OnUpdateData compares against them. If no channel is created and no user label is set,
        /// the caption keeps its previous text.
        /// </summary>
        public void UpdateHandles()
        {
            // When a circuit index is set, the channel name is derived from Channel and the index.
            // At -1 the name is used as entered.
            string sName = (-1 != _CircuitIndex ? BcTS.GetBcTSChannelName(Channel, _CircuitIndex) : _Channel);

            _rvChannel = RealtimeValue.Create(sName);

            if (_rvChannel != null)
            {
                _rvChannel.Precision = this.Precision;
                _rvChannel.LabelField = this.LabelField;
                _rvChannel.UnitSystem = this.UnitSystem;
            }

            // Only do some things on load
            if (_rvChannel != null && string.IsNullOrEmpty(_Label))
            {
                labelChannel.Text = _rvChannel.Label;
            }
            else if (!string.IsNullOrEmpty(this._Label))
            {
                labelChannel.Text = Translate.TranslateString(_Label);
            }
        }
        #endregion


    }
}
