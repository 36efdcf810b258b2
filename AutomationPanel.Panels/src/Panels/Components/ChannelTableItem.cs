/*
 * Shows one realtime channel as a panel tile: a label, a value and optional units, with in-place
 * or popup editing and step buttons that write new values back to the channel. Work is split into
 * two passes. OnUpdateData reads the channel, formats the text, works out limit colours and edit
 * permission, and records what needs redrawing in the _changes flags. OnUpdateUI then applies only
 * those pending changes to the controls, and skips the work while the user is typing. Changing
 * Channel or CircuitIndex rebinds the RealtimeValue through UpdateHandles, and ReadWrite loads and
 * saves every configurable property as child elements of an XML node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using Console.Shared;
using System.ComponentModel;
using System.Drawing.Design;

namespace Console.Panels.Components
{
    public partial class ChannelTableItem : DevExpress.XtraEditors.XtraUserControl,
        IXmlNodeSerialize, IConsolePanelItem, IConsolePanelItemEditor, IUpdateHandles, IAutomationSupport, UnitsEditor.IUnitsProvider
    {
        /// <summary>
        /// XML element name for this tile type, returned through NodeName.
        /// </summary>
        public static string _NodeName = "Channel";

        /// <summary>
        /// The owning panel. TablePos, Selected, UpdateLimitColor and OnUpdateData call into it
        /// without a null check, so the constructor needs a non-null panel; only the width and
        /// height multiplier setters test it.
        /// </summary>
        internal ITilePanel2 m_TilePanel;

        /// <summary>
        /// InitializeComponent must run first because every later step touches its controls. The
        /// colour properties are seeded from the appearance InitializeComponent set, so limit
        /// colouring has user colours to fall back to.
        /// </summary>
        public ChannelTableItem(ITilePanel2 TilePanel)
        {
            m_TilePanel = TilePanel as ITilePanel2;
            InitializeComponent();
            // The TextAlignment setter also runs UpdateValueColumns. At this point there is no
            // bound channel and no parent, so its label and button refresh steps return early.
            TextAlignment = TEXT_ALIGNMENT.CENTER;
            // These setters also store the values in clrBack, clrBack2 and clrFore, which become
            // the first targets compared by UpdateLimitColor.
            BackgroundColor = this.Appearance.BackColor;
            GradientColor   = this.Appearance.BackColor2;
            ForegroundColor = this.Appearance.ForeColor;
            this.labelChannel.Font = Console.Shared.Defaults.DefaultFont;

            // Registration in AutomatedProperties follows the window handle, so a tile can be
            // reached by automation only while its handle exists.
            this.HandleDestroyed += new EventHandler(TableChannelItem_HandleDestroyed);
            this.HandleCreated += new EventHandler(ChannelTableItem_HandleCreated);
            AutomationParent = TilePanel as IAutomationSupport;

            // Step buttons carry their signed increment in Tag, and btnStep_Click ignores a button
            // whose Tag is null, so the tags must be set before any click.
            UpdateIncrements();
            // editValue's font is set before UpdateValueButtonFont because that method copies
            // FontValue, which reads editValue.Font, onto every step button.
            this.editValue.Font = Console.Shared.Defaults.DefaultFont;
            UpdateValueButtonFont();
            this.btnStepUp1.Font = Console.Shared.Defaults.DefaultFont;
            this.btnStepDown1.Font = Console.Shared.Defaults.DefaultFont;
            this.btnStepUp2.Font = Console.Shared.Defaults.DefaultFont;
            this.btnStepDown2.Font = Console.Shared.Defaults.DefaultFont;

            // Validating parses the typed text into the _dEditValue, _uliEditValue or _liEditValue
            // fields, and Validated writes the parsed value to the channel. Cancelling Validating
            // keeps focus in the editor, so nothing is written.
            this.editValue.Validating += new CancelEventHandler(editValue_Validating);
            this.editValue.Validated += new EventHandler(editValue_Validated);
            // Enter moves focus to the next control, and that focus change starts validation and
            // the write.
            this.editValue.EnterMoveNextControl = true;

            // All eight step buttons share one handler. The size and direction of each step come
            // only from the button's Tag.
            this.btnStepDown2 .Click += new EventHandler(btnStep_Click);
            this.btnStepDown1 .Click += new EventHandler(btnStep_Click);
            this.btnStepUp1   .Click += new EventHandler(btnStep_Click);
            this.btnStepUp2   .Click += new EventHandler(btnStep_Click);
            this.btnStepDown22.Click += new EventHandler(btnStep_Click);
            this.btnStepDown12.Click += new EventHandler(btnStep_Click);
            this.btnStepUp12  .Click += new EventHandler(btnStep_Click);
            this.btnStepUp22  .Click += new EventHandler(btnStep_Click);

            // Drag and drop support
            this.DragDrop += new DragEventHandler(ChannelTableItem_DragDrop);
            this.DragEnter += new DragEventHandler(ChannelTableItem_DragEnter);
            this.AllowDrop = true;

            // Starts in view mode. Through UpdateValueColumns(false) this leaves editValue
            // disabled, so it takes no input until editing begins.
            Editing = false;
            // Seeds the last-shown strings with InitializeComponent's placeholder text, so the
            // first OnUpdateData pass sees any real label or value as a change.
            _sLabelChannelLast = labelChannel.Text;
            _sLabelValueLast = editValue.Text;

            // Escape is handled here so a cancelled edit can be rolled back before validation
            // writes anything.
            this.editValue.KeyDown += new KeyEventHandler(EditValue_KeyDown);

            Console.Panels.TilePanel.RegisterTileDragDrop(TilePanel, this);
        }

        public string NodeName
        {
            get { return _NodeName; }
        }

        public string DisplayNameFormat
        {
            get { return PanelsResources.CHANNEL_TABLE_ITEM; }
        }

        /// <summary>
        /// The setter hands the tile to the panel through SetTablePos, so a new cell takes effect
        /// at once.
        /// </summary>
        private TableLayoutPanelCellPosition _TablePos = new TableLayoutPanelCellPosition(-1, -1);
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "TILE_TABLE_POS")]
        [DescriptionLocalized(typeof(PanelsResources), "TILE_TABLE_POS_DESC")]
        public TableLayoutPanelCellPosition TablePos
        {
            get { return _TablePos; }
            set
            {
                _TablePos = value;
                m_TilePanel.SetTablePos(this);
            }
        }

        private string _ID = "";
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Shared.Resources), "APID")]
        [DescriptionLocalized(typeof(Shared.Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            // The tile is removed from AutomatedProperties before the ID changes and added back
            // after, so its registration uses the new ID.
            set
            {
                Console.Shared.AutomatedProperties.Remove(this);
                _ID = value;
                Console.Shared.AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        public IAutomationSupport AutomationParent { get; set; }

        private BorderStyles _BorderStyle = BorderStyles.DEFAULT;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE_DESC")]
        [ConsoleBrowsable(true, false)]
        public BorderStyles BorderStyleEx
        {
            get { return _BorderStyle; }
            // Maps the extended border styles onto the three WinForms styles. A value not listed
            // in the switch leaves base.BorderStyle unchanged, but is still stored and marks the
            // tile dirty.
            set
            {
                switch (value)
                {
                    case BorderStyles.NO_BORDER:
                    case BorderStyles.FLAT:
                    case BorderStyles.HOT_FLAT:
                    case BorderStyles.ULTRA_FLAT:
                    case BorderStyles.DEFAULT:
                        base.BorderStyle = System.Windows.Forms.BorderStyle.None;
                        break;
                    case BorderStyles.STYLE_3D:
                    case BorderStyles.OFFICE_2003:
                        base.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                        break;
                    case BorderStyles.SIMPLE:
                        base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                        break;
                }
                _BorderStyle = value;
                IsDirty = true;
            }
        }

        [AutomationEnabled]
        public string DisplayedValue
        {
            // A string channel returns the whole text. Otherwise only the part before the first
            // whitespace is returned, which drops units appended by FormatValueText, so "12.5 psi"
            // gives "12.5".
            get
            {
                if (null != _rvChannel && _rvChannel.IsString)
                {
                    return editValue.Text;
                }
                return editValue.Text.BeforeFirstWhitespace();
            }
            // Does nothing unless OnUpdateData has found editing allowed. In INPLACE mode a number
            // is put in the box, checked by ValidateNumericEditValue, and written only when no
            // error comes back. A string channel is written directly. POPUP mode passes the value
            // to a new SetValueDlg. NONE ignores it.
            set
            {
                if (_EditEnabled)
                {
                    if (EDIT_TYPE.INPLACE == EditType)
                    {
                        if (!IsStringChannel())
                        {
                            double dValue;
                            editValue.Text = value;
                            if (String.IsNullOrEmpty(ValidateNumericEditValue(out dValue)))
                            {
                                _rvChannel.Write(dValue, true);
                            }
                            // Marked even when the text was rejected, so the next OnUpdateUI pass
                            // overwrites the box with the channel's current value (unless an edit
                            // is in progress).
                            _changes |= Changes.Value;
                        }
                        else if (null != _rvChannel)
                        {
                            _rvChannel.Write(value, true);
                        }
                    }
                    else if (EDIT_TYPE.POPUP == EditType)
                    {
                        Focus();
                        GetSetValueDlg().NewValueEntered(value);
                    }
                }
            }
        }

        private void EditValue_KeyDown(object sender, KeyEventArgs e)
        {
            // Puts back the value the editor held before the edit and leaves edit mode with no
            // write. Handled stops Escape from being processed further.
            if (e.KeyCode == Keys.Escape)
            {
                editValue.EditValue = editValue.OldEditValue;
                Editing = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Parse results are kept in fields because Validating produces them and the separate
        /// Validated event consumes them.
        /// </summary>
        private double _dEditValue;
        private ulong _uliEditValue;
        private long _liEditValue;

        /// <summary>
        /// The parser is chosen by channel flags in a fixed order: unsigned 64-bit first, then
        /// signed 64-bit, then the generic numeric path; string channels are not parsed. Any
        /// non-empty ErrorText cancels the event, which keeps focus in the editor and stops
        /// Validated from running.
        /// </summary>
        private void editValue_Validating(object sender, CancelEventArgs e)
        {
            if (_rvChannel.Flags.HasFlag(RDB.Flags.ULI))
            {
                string text = editValue.Text;
                bool parsed = false;
                if (_DisplayHex)
                {
                    // Only a lowercase "0x" at the very start is removed. The HexNumber style
                    // accepts no prefix, so "0XFF" fails while "0xFF" parses as 255.
                    if (text.IndexOf("0x") == 0)
                    {
                        text = text.Substring(2);
                    }
                    parsed = ulong.TryParse(text, System.Globalization.NumberStyles.HexNumber, null, out _uliEditValue);
                }
                else
                {
                    // Commas are removed as group separators, so "1,234" parses as 1234 and
                    // "18,446,744,073,709,551,615" as ulong.MaxValue.
                    text = text.Replace(",", "");
                    parsed = ulong.TryParse(text, out _uliEditValue);
                }
                if (!parsed)
                {
                    editValue.ErrorText = "Failed to parse as unsigned 64-bit integer.";
                }
            }
            else if (_rvChannel.Flags.HasFlag(RDB.Flags.LI))
            {
                string text = editValue.Text;
                if (_DisplayHex)
                {
                    if (text.IndexOf("0x") == 0)
                    {
                        text = text.Substring(2);
                    }
                    // A signed value in hex is read as two's complement by HexNumber, so
                    // "FFFFFFFFFFFFFFFF" parses as -1.
                    if (!long.TryParse(text, System.Globalization.NumberStyles.HexNumber, null, out _liEditValue))
                    {
                        editValue.ErrorText = "Failed to parse as signed 64-bit integer.";
                    }
                }
                else
                {
                    text = text.Replace(",", "");
                    if (!long.TryParse(text, out _liEditValue))
                    {
                        editValue.ErrorText = "Failed to parse as signed 64-bit integer.";
                    }
                }
            }
            else if (!IsStringChannel())
            {
                // The generic path returns null or empty on success and a formatted message
                // otherwise. The parsed double is left in _dEditValue for Validated.
                editValue.ErrorText = ValidateNumericEditValue(out _dEditValue);
            }
            if (!String.IsNullOrEmpty(editValue.ErrorText))
            {
                e.Cancel = true;
            }
        }

        private void editValue_Validated(object sender, EventArgs e)
        {
            // The flag order here must match Validating so the same field that was parsed is the
            // one written. A string channel writes the raw text.
            if (null != _rvChannel)
            {
                if (_rvChannel.Flags.HasFlag(RDB.Flags.ULI))
                {
                    _rvChannel.Write(_uliEditValue, true);
                }
                else if (_rvChannel.Flags.HasFlag(RDB.Flags.LI))
                {
                    _rvChannel.Write(_liEditValue, true);
                }
                else if (IsStringChannel())
                {
                    _rvChannel.Write(editValue.Text, true);
                }
                else
                {
                    _rvChannel.Write(_dEditValue, true);
                }
                // Marks the value so the next UI pass replaces the typed text with the freshly
                // formatted channel value.
                _changes |= Changes.Value;
            }
            // Leaving edit mode disables the editor again and lets OnUpdateUI resume refreshing.
            Editing = false;
        }

        void ChannelTableItem_DragEnter(object sender, DragEventArgs e)
        {
            // Drag enter and drop are both handed to shared Common helpers. The drop passes this
            // tile and the "Channel" name along.
            Common.DragEnterChannelHelper(sender, e);
        }

        void ChannelTableItem_DragDrop(object sender, DragEventArgs e)
        {
            Common.DragDropChannelHelper(this, "Channel", sender, e);
        }

        void btnStep_Click(object sender, EventArgs e)
        {
            // Guards in order: design mode, no bound channel, string channel, or a button with no
            // increment. Any of these makes the click do nothing.
            if (AppInfo.DesignMode) { return; }
            if (null == _rvChannel) { return; }
            if (_rvChannel.IsString) { return; }
            DevExpress.XtraEditors.SimpleButton b = sender as DevExpress.XtraEditors.SimpleButton;
            if (b.Tag == null) { return; }
            if (_rvChannel.Flags.HasFlag(RDB.Flags.ULI))
            {
                // 64-bit unsigned values are stepped in decimal so the sum can go out of range
                // without wrapping before it is clamped. For value 3 and step -10.0 the sum is -7,
                // which clamps to 0.
                ulong val = _rvChannel.ValueUInt64;
                decimal valCalc = new decimal(val);
                // Unboxing needs Tag to hold a boxed double. UpdateIncrements stores doubles, so
                // any other Tag type would throw here.
                decimal valStep = new decimal((double)b.Tag);
                valCalc += valStep;
                if (valCalc < decimal.Zero)
                {
                    valCalc = decimal.Zero;
                }
                else if (valCalc > (new decimal(ulong.MaxValue)))
                {
                    valCalc = (new decimal(UInt64.MaxValue));
                }
                // The cast to ulong truncates toward zero, so a fractional step such as 0.5 on
                // value 3 gives 3.5, which is written as 3.
                _rvChannel.Write((ulong)valCalc, true);
            }
            else if (_rvChannel.Flags.HasFlag(RDB.Flags.LI))
            {
                // The same decimal approach for signed 64-bit values, clamped to long.MinValue and
                // long.MaxValue before the cast.
                long val = _rvChannel.ValueInt64;
                decimal valCalc = new decimal(val);
                decimal valStep = new decimal((double)b.Tag);
                valCalc += valStep;
                if (valCalc < (new decimal(long.MinValue)))
                {
                    valCalc = (new decimal(long.MinValue));
                }
                else if (valCalc > (new decimal(long.MaxValue)))
                {
                    valCalc = (new decimal(long.MaxValue));
                }
                _rvChannel.Write((long)valCalc, true);
            }
            else
            {
                // Other numeric channels step from the display value. If that value can't be read,
                // nothing is written.
                double dTemp = (double)b.Tag;
                double dValue = 0.0;
                if (!_rvChannel.GetDisplayValue(ref dValue)) { return; }
                dValue += dTemp;
                // Clip to the high/low range
                _rvChannel.Write(ClipValue(dValue), true);
            }
        }

        void ChannelTableItem_HandleCreated(object sender, EventArgs e)
        {
            // Adding on handle creation and removing on handle destruction pair up, so a recreated
            // handle registers the tile again.
            Console.Shared.AutomatedProperties.Add(this);
        }

        void TableChannelItem_HandleDestroyed(object sender, EventArgs e)
        {
            Console.Shared.AutomatedProperties.Remove(this);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The selection frame is drawn after base painting so it sits on top of the gradient
            // background.
            base.OnPaint(e);

            if (Selected)
            {
                DrawingHelper.DrawSelection(e.Graphics, this.ClientRectangle);
            }
        }

        public bool IsDirty { get; set; }
        public bool Selected
        {
            get { return _Selected; }
            // The panel is told about the change before Invalidate repaints the tile with or
            // without the selection frame.
            set
            {
                _Selected = value;
                m_TilePanel.HandleSelectedFocus(this, _Selected);
                Invalidate();
            }
        }

        /// <summary>
        /// Pending redraw work. Value means only the value text changed, and All means labels,
        /// units, colours and buttons must also be reapplied. OnUpdateUI takes its fast path only
        /// when the flags equal Value exactly.
        /// </summary>
        [Flags]
        private enum Changes 
        {
            None =      0,
            Value =     1 << 0, 
            All =       1 << 2,
        }
        /// <summary>
        /// Starts as All so the first OnUpdateUI pass pushes everything to the controls.
        /// </summary>
        Changes _changes =  Changes.All;

        /// <summary>
        /// Works out the target colours from the channel's State field and LimitColor, and returns
        /// true when they differ from the colours now shown. Below 0.5 is normal (green only when
        /// the panel's ShowGreenLimit is set), below 2.5 is yellow, and below 4.5 is red. With
        /// BACKGROUND the limit colour fills the back and the gradient becomes transparent; with
        /// FOREGROUND only the text is coloured.
        /// </summary>
        internal bool UpdateLimitColor()
        {
            // Each check runs only while the previous ones passed, so a null channel is never
            // dereferenced. When limit colouring is NONE, there is no channel, or limits are
            // inactive, the user colours are restored.
            bool bChanged = true;
            if (bChanged && LimitColor == LIMIT_COLOR_TYPE.NONE) { bChanged = false; }
            if (bChanged && null == _rvChannel) { bChanged = false; }
            if (bChanged && !_rvChannel.LimitsActive) { bChanged = false;  }
            if (bChanged)
            {
                float fState = 0;
                // If State can't be read, or is 4.5 or above, none of the branches assign, and the
                // colours from the previous pass remain as targets.
                if (_rvChannel.GetFieldValue(RealtimeValue.RTField.State, ref fState, false))
                {

                    if (fState < 0.5f)
                    {
                        if (m_TilePanel.ShowGreenLimit)
                        {
                            if (LIMIT_COLOR_TYPE.BACKGROUND == LimitColor)
                            {
                                clrBack = Common.LimitColorGreen;
                                clrBack2 = Color.Transparent;
                                clrFore = ForegroundColor;
                            }
                            else
                            {
                                clrFore = Common.LimitColorGreen;
                                clrBack = BackgroundColor;
                                clrBack2 = GradientColor;
                            }
                        }
                        else
                        {
                            clrBack = BackgroundColor;
                            clrBack2 = GradientColor;
                            clrFore = ForegroundColor;
                        }
                    }
                    else if (fState < 2.5f)
                    {
                        // For example, state 2.0 with BACKGROUND gives a yellow background, a
                        // transparent gradient and the user foreground colour.
                        if (LIMIT_COLOR_TYPE.BACKGROUND == LimitColor)
                        {
                            clrBack = Common.LimitColorYellow;
                            clrBack2 = Color.Transparent;
                            clrFore = ForegroundColor;
                        }
                        else
                        {
                            clrFore = Common.LimitColorYellow;
                            clrBack = BackgroundColor;
                            clrBack2 = GradientColor;
                        }
                    }
                    else if (fState < 4.5f)
                    {
                        if (LIMIT_COLOR_TYPE.BACKGROUND == LimitColor)
                        {
                            clrBack = Common.LimitColorRed;
                            clrBack2 = Color.Transparent;
                            clrFore = ForegroundColor;
                        }
                        else
                        {
                            clrFore = Common.LimitColorRed;
                            clrBack = BackgroundColor;
                            clrBack2 = GradientColor;
                        }
                    }
                }
            }
            else
            {
                clrBack = BackgroundColor;
                clrBack2 = GradientColor;
                clrFore = ForegroundColor;
            }

            bool requestUpdate = false;
            // The comparison is against the colours actually applied, including both the label and
            // the value foreground, so a tile that is already correct reports no change.
            if (this.clrBack != this.Appearance.BackColor)
            {
                requestUpdate = true;
            }
            if (this.clrBack2 != this.Appearance.BackColor2)
            {
                requestUpdate = true;
            }
            if (this.clrFore != this.labelChannel.Appearance.ForeColor ||
                this.clrFore != this.editValue.ForeColor ||
                this.clrFore != this.Appearance.ForeColor)
            {
                requestUpdate = true;
            }

            return requestUpdate;
        }

        /// <summary>
        /// Units are appended inline only when ShowUnits is on and stacking is HORIZONTAL and there
        /// are units: "12.5" with "psi" gives "12.5 psi". With vertical stacking the units appear
        /// in editUnits instead. DisplayedValue relies on this single space.
        /// </summary>
        private string FormatValueText(string value, string units)
        {
            if (!this.ShowUnits || (ValueUnitsStacking != STACKING_TYPE.HORIZONTAL))
            {
                return value;
            }
            else if ( units.Length > 0 )
            {
                return value + " " + units;
            }
            return value;
        }

        /// <summary>
        /// Last seen window state of the top-level form. A change, such as restoring from
        /// minimized, forces a full refresh.
        /// </summary>
        private FormWindowState _wsMainLast;

        /// <summary>
        /// Data half of the update cycle. It only computes strings, colours and flags, and leaves
        /// the control updates to OnUpdateUI. The label falls back from the channel name, to the
        /// channel's own label, to the translated custom label with tokens between "%&lt;" and
        /// "&gt;%" replaced for this circuit.
        /// </summary>
        public void OnUpdateData()
        {
            string label = _Channel;
            if (null != _rvChannel)
            {
                label = _rvChannel.Label;
            }
            if (!String.IsNullOrEmpty(_LabelTranslated))
            {
                label = Console.Shared.RDB.ReplaceChannelValues(_LabelTranslated, "%<", ">%", this._CircuitIndex);
            }
            if (label != _sLabelChannelLast)
            {
                _sLabelChannelLast = label;
                _changes |= Changes.All;
            }
            if (null != _rvChannel)
            {
                // Value text and limit colours are recomputed only when the channel reports new
                // data, so a quiet channel costs no formatting.
                if (_rvChannel.OnUpdateData())
                {
                    string sText;
                    // Format precedence: big integers first, then the tile's own numeric format,
                    // then hex, then the channel's own formatted value.
                    if (_rvChannel.IsBigInt)
                    {
                        sText = FormatValueText(_rvChannel.GetValueBigInt(_DisplayHex), _rvChannel.Units);
                    }
                    else if (_CellNumericFormat.Length > 0)
                    {
                        double LValue = 0;
                        _rvChannel.GetDisplayValue(ref LValue);
                        sText = FormatValueText(LValue.ToString(_CellNumericFormat), _rvChannel.Units);
                    }
                    else if (_DisplayHex)
                    {
                        double dValue = 0;
                        _rvChannel.GetDisplayValue(ref dValue);
                        sText = FormatValueText(Console.Shared.Displays.GetHexDisplayFormatString(dValue), _rvChannel.Units);
                    }
                    else
                    {
                        sText = FormatValueText(_rvChannel.Value, _rvChannel.Units);
                    }
                    if (_sLabelValueLast != sText)
                    {
                        // A change in text length may need a new layout, so it escalates to All. A
                        // same-length change such as "9.8" to "9.9" needs only Value, while "9.9"
                        // to "10.0" triggers All.
                        if (_sLabelValueLast.Length != sText.Length)
                        {
                            _changes |= Changes.All;
                        }
                        else
                        {
                            _changes |= Changes.Value;
                        }
                        _sLabelValueLast = sText;
                    }
                    if (UpdateLimitColor())
                    {
                        _changes |= Changes.All;
                    }
                }
            }
            else
            {
                string sText = string.Empty;
                // With no channel bound, placeholder text is shown unless the panel hides
                // undefined values, in which case the value is empty.
                if (!m_TilePanel.HideUndefinedValues)
                {
                    sText = FormatValueText(PanelsResources.CHANNEL_VALUE_DEFAULT, PanelsResources.CHANNEL_UNITS_DEFAULT);
                }
                if (sText != _sLabelValueLast)
                {
                    _sLabelValueLast = sText;
                    _changes |= Changes.Value;
                }
            }

            // A handle of -1 means no enable channel, so editing is allowed. Otherwise the enable
            // channel's value must be above 0.5.
            bool bEditEnabled = -1 == _handleChannelEnable;
            if (!bEditEnabled)
            {
                float val = 0;
                short rdbsts = 0;
                RDB.RDBRead(this._handleChannelEnable, ref val, ref rdbsts, 4);
                bEditEnabled = val > 0.5;
            }
            // Disable editing of read-only channels
            if (bEditEnabled && (null != _rvChannel))
            {
                // Read-only channels are never editable, whatever the enable channel says.
                bEditEnabled &= (!RDB.IsChanReadOnly(_rvChannel.GetName()));
            }
            if (bEditEnabled != _EditEnabled)
            {
                _EditEnabled = bEditEnabled;
                _changes |= Changes.All;
            }
            {
                // A dry run: with false, UpdateButtonVisiblity only reports whether button
                // visibility or enabled state differs, and the real change waits for OnUpdateUI.
                if (UpdateButtonVisiblity(false))
                {
                    _changes |= Changes.All;
                }
            }

            Form fMain = this.TopLevelControl as Form;
            // When the tile has no top-level form, the last state is reused, so no change is
            // recorded.
            FormWindowState wsMain = (fMain != null) ? fMain.WindowState : _wsMainLast;
            if (_wsMainLast != wsMain)
            {
                _wsMainLast = wsMain;
                _changes |= Changes.All;
            }
        }

        /// <summary>
        /// UI half of the update cycle, and it must follow OnUpdateData. It returns early, leaving
        /// the flags pending, until editValue has a handle, while an edit is in progress (so typed
        /// text isn't overwritten), or when nothing changed. All pending flags are cleared at the
        /// end.
        /// </summary>
        public void OnUpdateUI()
        {
            if (!this.editValue.IsHandleCreated)
            {
                return;
            }
            if (_Editing)
            {
                return;
            }
            if (_changes == Changes.None)
            {
                return;
            }
            tableLayoutPanel1.SuspendLayout();
            // Fast path: only the value text is replaced, inside a suspended inner layout. Any
            // combination that includes All takes the full branch below.
            if (_changes == Changes.Value)
            {
                PerfLog.Start("ChannelTile.Value");
                tableLayoutPanel2.SuspendLayout();
                editValue.Text = _sLabelValueLast;
                tableLayoutPanel2.ResumeLayout(false);
                PerfLog.End("ChannelTile.Value");
            }
            else if (_changes.HasFlag(Changes.All))
            {
                // Both label controls get the same text because only one is visible, depending on
                // LabelStacking and ShowLabel.
                this.editChannelLeft.EditValue = this.labelChannel.Text = _sLabelChannelLast;
                this.labelChannel.Update();
                this.editChannelLeft.Update();

                // "<Units>" is shown while no channel is bound.
                this.editUnits.EditValue = (null!=_rvChannel)?_rvChannel.Units:"<Units>";
                this.editUnits.Update();

                this.editValue.Text = _sLabelValueLast;
                this.editValue.Update();
                this.Appearance.BackColor = clrBack;
                this.Appearance.BackColor2 = clrBack2;
                this.Appearance.ForeColor = clrFore;
                this.labelChannel.Appearance.ForeColor = clrFore;
                this.editValue.ForeColor = clrFore;
                // Button visibility is applied for real here, completing the dry run made in
                // OnUpdateData.
                UpdateButtonVisiblity();
            }
            // A layout pass is forced only for a full refresh. The value-only path resumes without
            // relayout.
            tableLayoutPanel1.ResumeLayout(_changes.HasFlag(Changes.All));
            _changes = Changes.None;
        }

        /// <summary>
        /// Pushes the label-field choice into the bound channel and writes the label text straight
        /// into the controls, preferring the translated custom label. Does nothing while no channel
        /// is bound.
        /// </summary>
        void UpdateLabelField()
        {
            if (null != _rvChannel)
            {
                _rvChannel.LabelField = LabelField;
                this.editChannelLeft.EditValue = _sLabelChannelLast = this.labelChannel.Text = !String.IsNullOrEmpty(_LabelTranslated) ? _LabelTranslated : _rvChannel.Label;
            }
        }

        void UpdateUnits()
        {
            if (null != _rvChannel)
            {
                // Marks All so the next UI pass shows the units of the new unit system.
                _rvChannel.UnitSystem = UnitSystem;
                _changes |= Changes.All;
            }
        }

        private void HandleDisplayUnitsTypeChanged(object o, EventArgs e)
        {
            UpdateUnits();
        }

        public void OnMessage(string Message)
        {
            if (Message == "DisplayLabelTypeChanged")
            {
                // BeginInvoke queues the update on the control's UI thread. It needs the window
                // handle to exist. Messages other than these two are ignored.
                this.BeginInvoke(new Action(UpdateLabelField));
            }
            else if (Message == "DisplayUnitsTypeChanged")
            {
                this.BeginInvoke(new Action(UpdateUnits));
            }
        }

        private string _Label = "";
        private string _LabelTranslated;
        [AutomationEnabled]
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LABEL")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LABEL_DESC")]
        public string Label
        {
            get { return _Label; }
            set
            {
                // The untranslated text is what gets stored and serialized. An empty label clears
                // the translation and falls back to the channel's label, or to an empty string
                // when no channel is bound.
                _Label = value;
                if (string.IsNullOrEmpty(_Label))
                {
                    _LabelTranslated = string.Empty;
                    this.editChannelLeft.EditValue = this.labelChannel.Text = (null!=_rvChannel)?_rvChannel.Label:string.Empty;
                }
                else
                {
                    _LabelTranslated = !string.IsNullOrEmpty(_Label) ? Shared.Translate.TranslateString( _Label ) : string.Empty;
                    this.editChannelLeft.EditValue = this.labelChannel.Text = this.LabelTranslated;
                }
            }
        }

        /// <summary>
        /// Read-only access to the translated label for other classes in this assembly.
        /// </summary>
        internal string LabelTranslated { get { return _LabelTranslated; } }

        private string _DisplayName = "";
        public string DisplayName 
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        public int CircuitIndex 
        {
            // Write-only. Any change rebinds the channel, because the circuit index is part of the
            // resolved channel name and the enable channel name.
            set { _CircuitIndex = value; UpdateHandles(); }
        }
        /// <summary>
        /// -1 means the channel name is used as entered, without circuit resolution.
        /// </summary>
        private int _CircuitIndex = -1;

        /// <summary>
        /// Null while no channel is bound or RealtimeValue.Create returned null. Most members check
        /// for this before use.
        /// </summary>
        private RealtimeValue _rvChannel;
        private string _Channel = "";
        [AutomationEnabled]
        [Editor(typeof(Console.Shared.ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_CHANNEL_NAME")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_CHANNEL_NAME_DESC")]
        [ConsoleBrowsable(true, false)]
        public string Channel
        {
            get { return _Channel; }
            set 
            {
                // Rebinds at once. In design mode a data pass and a UI pass also run straight
                // away, so the new channel shows immediately.
                _Channel = value;
                UpdateHandles();
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
                IsDirty = true;
            }
        }

        internal int _WidthMultiplier = 1;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER")]
        [DescriptionLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER_DESC")]
        [ConsoleBrowsable(true, false)]
        public int WidthMultiplier
        {
            get { return _WidthMultiplier; }
            set 
            { 
                // The panel resizes the tile to the new multiplier when one is attached. The value
                // is stored either way.
                _WidthMultiplier = value;
                if (m_TilePanel != null)
                {
                    m_TilePanel.ResizeItem(this);
                }
                IsDirty = true;
            }
        }

        internal int _HeightMultiplier = 1; 
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "HEIGHT_MULTIPLIER")]
        [DescriptionLocalized(typeof(PanelsResources), "HEIGHT_MULTIPLIER_DESC")]
        [ConsoleBrowsable(true, false)]
        public int HeightMultiplier
        {
            get { return _HeightMultiplier; }
            set 
            { 
                _HeightMultiplier = value;
                if (m_TilePanel != null)
                {
                    m_TilePanel.ResizeItem(this);
                }
                IsDirty = true;
            }
        }

        private Color _ForegroundColor = Color.Black;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_FOREGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_FOREGROUND_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        public Color ForegroundColor
        {
            get { return _ForegroundColor; }
            // One chained assignment sets every text control and clrFore, so limit colouring
            // starts from the new colour.
            set { this.editValue.ForeColor = this.editUnits.ForeColor = this.editChannelLeft.ForeColor = this.labelChannel.Appearance.ForeColor = clrFore = _ForegroundColor = value; IsDirty = true; }
        }

        private Color _BackgroundColor;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_BACKGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_BACKGROUND_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        public Color BackgroundColor
        {
            get { return _BackgroundColor; }
            // clrBack is updated as well, so the next UpdateLimitColor comparison does not undo
            // the change.
            set { clrBack = this.Appearance.BackColor = _BackgroundColor = value; IsDirty = true; }
        }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_MODE")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_MODE_DESC")]
        [ConsoleBrowsable(true, false)]
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode
        {
           // No backing field: the mode lives only in Appearance.
           get { return this.Appearance.GradientMode; }
           set { this.Appearance.GradientMode = value; IsDirty = true; }
        }

        private Color _GradientColor;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color GradientColor
        {
            get { return _GradientColor; }
            // clrBack2 is updated together with the appearance, for the same reason as
            // BackgroundColor.
            set { clrBack2 = this.Appearance.BackColor2 = _GradientColor = value; IsDirty = true; }
        }

        /// <summary>
        /// The values are AnchorStyles so the setter can cast them straight onto the label's
        /// Anchor. CENTER maps to None, which centres a control in its table cell.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum TEXT_ALIGNMENT
        {
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_TEXT_LEFT")]
            LEFT = AnchorStyles.Left,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_TEXT_CENTER")]
            CENTER = AnchorStyles.None,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_TEXT_RIGHT")]
            RIGHT = AnchorStyles.Right,
        }
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_TEXT_ALIGNMENT")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TEXT_ALIGNMENT_DESC")]
        [ConsoleBrowsable(true, false)]
        public TEXT_ALIGNMENT TextAlignment
        {
            // Read back from the label's Anchor rather than from a field.
            get { return (TEXT_ALIGNMENT)this.labelChannel.Anchor; }
            set
            {
                this.labelChannel.Anchor = (AnchorStyles)value;
                // The same alignment is mapped onto the DevExpress text alignment of the value,
                // units and left-label editors.
                DevExpress.Utils.HorzAlignment AlignmentTable = DevExpress.Utils.HorzAlignment.Default;
                switch (value)
                {
                    case TEXT_ALIGNMENT.LEFT:
                        AlignmentTable = DevExpress.Utils.HorzAlignment.Near;
                        break;
                    case TEXT_ALIGNMENT.CENTER:
                        AlignmentTable = DevExpress.Utils.HorzAlignment.Center;
                        break;
                    case TEXT_ALIGNMENT.RIGHT:
                        AlignmentTable = DevExpress.Utils.HorzAlignment.Far;
                        break;
                }
                this.editUnits.Properties.Appearance.TextOptions.HAlignment =
                this.editChannelLeft.Properties.Appearance.TextOptions.HAlignment =
                this.editValue.Properties.Appearance.TextOptions.HAlignment = AlignmentTable;
                // Relayout runs with the current edit state, so an edit in progress keeps its
                // enabled editor.
                this.UpdateValueColumns(this._Editing);
                IsDirty = true;
            }
        }

        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum LIMIT_COLOR_TYPE
        {
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIMIT_COLOR_NONE")]
            NONE,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIMIT_COLOR_BACKGROUND")]
            BACKGROUND,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIMIT_COLOR_FOREGROUND")]
            FOREGROUND,
        }
        /// <summary>
        /// Background colouring is the default limit display.
        /// </summary>
        private LIMIT_COLOR_TYPE _LimitColor = LIMIT_COLOR_TYPE.BACKGROUND;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LIMIT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIMIT_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public LIMIT_COLOR_TYPE LimitColor
        {
            get { return _LimitColor; }
            set { _LimitColor = value; IsDirty = true; }
        }

        /// <summary>
        /// Target colours. They are set by UpdateLimitColor and the colour setters, compared
        /// against the shown colours, and applied by OnUpdateUI.
        /// </summary>
        private Color clrBack = System.Drawing.Color.White;
        private Color clrBack2 = System.Drawing.Color.White;
        private Color clrFore  = System.Drawing.Color.Black;
        /// <summary>
        /// Last computed label and value strings. OnUpdateData compares against them to detect
        /// changes, and OnUpdateUI copies them into the controls.
        /// </summary>
        private string _sLabelChannelLast;
        private string _sLabelValueLast;

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_TABLE_FONT_LABEL")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_FONT_LABEL_DESC")]
        [ConsoleBrowsable(true, false)]
        public Font FontLabel
        {
            get { return this.labelChannel.Font; }
            // Sets the font of both label controls, above and left, so switching LabelStacking
            // keeps one label font.
            set { this.editChannelLeft.Font = this.labelChannel.Font = value; IsDirty = true; }
        }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_TABLE_FONT_VALUE")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_FONT_VALUE_DESC")]
        [ConsoleBrowsable(true, false)]
        public Font FontValue
        {
            get { return this.editValue.Font; }
            // The step buttons follow the value font so their size matches the value text.
            set { this.editValue.Font = value; UpdateValueButtonFont(); IsDirty = true; }
        }

        private void UpdateValueButtonFont()
        {
            // Layout is suspended while all eight buttons change font, then resumed with one
            // layout pass.
            tableLayoutPanel2.SuspendLayout();
            foreach (Control c in new []
            {
                this.btnStepDown2,
                this.btnStepDown1,
                this.btnStepUp1,
                this.btnStepUp2,
                this.btnStepDown22,
                this.btnStepDown12,
                this.btnStepUp12,
                this.btnStepUp22,
            })
            {
                c.Font = FontValue;
            }
            tableLayoutPanel2.ResumeLayout(true);
        }

        /// <summary>
        /// With units shown and vertical stacking, editUnits appears in the inner panel's second
        /// row, which auto-sizes. Otherwise it is hidden and that row becomes absolute with the
        /// zero height InitializeComponent gave it, collapsing it.
        /// </summary>
        private void UpdateUnitsLayout()
        {
            tableLayoutPanel2.SuspendLayout();
            if (_ShowUnits && ValueUnitsStacking == STACKING_TYPE.VERTICAL)
            {
                this.editUnits.Visible = true;
                tableLayoutPanel2.RowStyles[1].SizeType = SizeType.AutoSize;
            }
            else
            {
                this.editUnits.Visible = false;
                this.tableLayoutPanel1.RowStyles[1].Height = 0;
                tableLayoutPanel2.RowStyles[1].SizeType = SizeType.Absolute;
            }
            tableLayoutPanel2.ResumeLayout();
        }

        private bool _ShowUnits = true;
        [AutomationEnabled]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_TABLE_SHOW_UNITS")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_SHOW_UNITS_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowUnits
        {
            get { return _ShowUnits; }
            set 
            { 
                _ShowUnits = value;
                // ShowUnits affects both the separate units row here and the inline units added by
                // FormatValueText.
                UpdateUnitsLayout();
                IsDirty = true;
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
            }
        }

        private string _CellNumericFormat = "";
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CELL_NUM_FORMAT")]
        [DescriptionLocalized(typeof(PanelsResources), "CELL_NUM_FORMAT_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public string CellNumericFormat
        {
            get { return _CellNumericFormat; }
            set
            {
                // Formatting 0.0 with the new string first means a format string that
                // double.ToString rejects throws FormatException before anything is stored.
                double d = 0.0;
                d.ToString(value);
                _CellNumericFormat = value;
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
                IsDirty = true;
            }
        }

        /// <summary>
        /// Read directly by this class's validation and formatting code, bypassing the setter.
        /// </summary>
        internal bool _DisplayHex = false;
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LIST_DISPLAY_HEX")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIST_DISPLAY_HEX_DESC")]
        public bool DisplayHex
        {
            get { return _DisplayHex; }
            set 
            { 
                _DisplayHex = value;
                IsDirty = true;
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
            }
        }

        private bool _ShowLabel = true;
        [AutomationEnabled]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_TABLE_SHOW_LABEL")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TABLE_SHOW_LABEL_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowLabel
        {
            get { return _ShowLabel; }
            set 
            {
                // Relayout happens only on an actual change, but the tile is marked dirty either
                // way.
                if (value != _ShowLabel)
                {
                    _ShowLabel = value;
                    UpdateValueColumns(_Editing);
                }
                IsDirty = true;
            }
        }

        RealtimeValue.UNIT_SYSTEM_TYPE _UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.NONE;
        [AutomationEnabled]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_UNIT_SYSTEM")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_UNIT_SYSTEM_DESC")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem
        {
            get { return _UnitSystem; }
            set 
            { 
                // The field is always stored. The bound channel, if any, gets it at once, and
                // UpdateHandles copies it to any channel bound later.
                _UnitSystem = value;
                if (null != _rvChannel)
                {
                    _rvChannel.UnitSystem = value;
                    _changes |= Changes.All;
                }
                    // Units text is set directly because OnUpdateUI only refreshes it on a full
                    // update.
                    this.editUnits.EditValue = (null != _rvChannel) ? _rvChannel.Units : "<Units>";
                IsDirty = true;
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
            }
        }

        string _UserUnits = "";
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_USER_UNITS")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_USER_UNITS_DESC")]
        [ConsoleBrowsable(true, false)]
        [Editor(typeof(Shared.UnitsEditor), typeof(UITypeEditor))]
        [TextEditSuppressed()]
        public string UserUnits
        {
            get { return _UserUnits; }
            set
            {
                // Without a bound channel the value is only stored. UpdateHandles copies
                // _UserUnits into the channel when one is bound.
                _UserUnits = value;
                if (null != _rvChannel)
                {
                    _rvChannel.UserUnits = value;
                    UpdateUnits();
                    if (AppInfo.DesignMode)
                    {
                        OnUpdateData();
                        OnUpdateUI();
                    }
                }
                IsDirty = true;
            }
        }

        RealtimeValue.PRECISION_TYPE _Precision = RealtimeValue.PRECISION_TYPE.NONE;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_PRECISION")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_PRECISION_DESC")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        public RealtimeValue.PRECISION_TYPE Precision
        {
            get { return _Precision; }
            set 
            { 
                // Stored for later rebinds and pushed to the current channel if there is one.
                _Precision = value;
                if (null != _rvChannel)
                {
                    _rvChannel.Precision= value;
                }
                IsDirty = true;
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
            }
        }

        RealtimeValue.LABEL_FIELD_TYPE _LabelField = RealtimeValue.LABEL_FIELD_TYPE.NONE;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LABEL_FIELD")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LABEL_FIELD_DESC")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.LABEL_FIELD_TYPE LabelField
        {
            get { return _LabelField; }
            set
            {
                // Unlike the other setters, this marks the tile dirty only when the value really
                // changes.
                IsDirty = (_LabelField != value);
                _LabelField = value;
                UpdateLabelField();
            }
        }

        internal bool _DisplayAsTime = false;
        [AutomationEnabled]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_DISPLAYASTIME")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_DISPLAYASTIME_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool DisplayAsTime
        {
            get { return _DisplayAsTime; }
            set
            {
                // Stored and, when a channel is bound, pushed to it. UpdateHandles reapplies it on
                // rebind.
                _DisplayAsTime = value;
                if (null != _rvChannel)
                {
                    _rvChannel.DisplayAsTime = _DisplayAsTime;
                }
                IsDirty = true;
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
            }
        }

        private EDIT_TYPE _EditType = EDIT_TYPE.NONE;
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_EDIT_TYPE")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_EDIT_TYPE_DESCRIPTION")]
        [AutomationEnabled]
        public EDIT_TYPE EditType
        {
            get { return _EditType; }
            // Button visibility depends on the edit type: step buttons exist only for INPLACE.
            set { _EditType = value; UpdateButtonVisiblity(); IsDirty = true; }
        }

        /// <summary>
        /// Backing field for Selected.
        /// </summary>
        private bool _Selected = false;

        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum EDIT_TYPE
        {
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_EDIT_TYPE_NONE")]
            NONE,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_EDIT_TYPE_POPUP")]
            POPUP,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_EDIT_TYPE_INPLACE")]
            INPLACE,
        }

        /// <summary>
        /// Computed by OnUpdateData from the enable channel and the read-only check. It gates
        /// editing and the step buttons.
        /// </summary>
        private bool _EditEnabled = true;
        /// <summary>
        /// Handle of the enable channel, or -1 when there is none or it could not be resolved.
        /// </summary>
        private int _handleChannelEnable = -1;

        /// <summary>
        /// Resolves the enable channel name for the current circuit and asks for its handle. Any
        /// nonzero status resets the handle to -1, which OnUpdateData treats as editing allowed.
        /// </summary>
        void UpdateEnableHandle()
        {
            short rdbSts = 0;
            string sChannel = Shared.BcTS.GetBcTSChannelName(_ChannelEnable,_CircuitIndex);
            if (0 != RDB.RDBGetHandle(sChannel, "EU", ref rdbSts, ref _handleChannelEnable))
            {
                _handleChannelEnable = -1;
            }
        }

        private string _ChannelEnable = "";
        [Editor(typeof(Shared.ChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_CHANNEL_ENABLE")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_TILE_ENABLE_DESC")]
        [ConsoleBrowsable(true, false)]
        public string ChannelEnable
        {
            get { return _ChannelEnable; }
            set { _ChannelEnable = value; UpdateEnableHandle(); IsDirty = true; }
        }

        private double _SmallIncrement = 1.0;
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "BAR_INCREMENT_SMALL")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_INCREMENT_SMALL_DESC")]
        [AutomationEnabled]
        public double SmallIncrement
        {
            get { return _SmallIncrement; }
            // Updates the button tags at once, so the next click uses the new step.
            set { _SmallIncrement = value; UpdateIncrements(); IsDirty = true; }
        }

        private double _LargeIncrement = 10.0;
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "BAR_INCREMENT_LARGE")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_INCREMENT_LARGE_DESC")]
        [AutomationEnabled]
        public double LargeIncrement
        {
            get { return _LargeIncrement; }
            // Same as SmallIncrement, for the double-arrow buttons.
            set { _LargeIncrement = value; UpdateIncrements(); IsDirty = true; }
        }

        /// <summary>
        /// Applies ButtonWidth to the inner-panel column of each bottom button, then refreshes
        /// visibility, since a width of 0 also hides those buttons.
        /// </summary>
        void UpdateButtonWidths()
        {
            tableLayoutPanel2.SuspendLayout();
            foreach (Control c in new []
            {
                this.btnStepDown2,
                this.btnStepDown1,
                this.btnStepUp1,
                this.btnStepUp2,
            })
            {
                SetButtonWidth(tableLayoutPanel2.GetColumn(c), _ButtonWidth);
            }
            tableLayoutPanel2.ResumeLayout(true);
            UpdateButtonVisiblity();
        }

        /// <summary>
        /// A positive value is a fixed column width in pixels. On the right-hand side it sets the
        /// outer column width.
        /// </summary>
        private int _ButtonWidth = -1;  // -1 == AUTO, 0 == NONE
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "BAR_BUTTON_WIDTH")]
        [DescriptionLocalized(typeof(PanelsResources), "BAR_BUTTON_WIDTH_DESC")]
        public int ButtonWidth
        {
            get { return _ButtonWidth; }
            // Column styles change at once through UpdateButtonWidths.
            set { _ButtonWidth = value; UpdateButtonWidths(); IsDirty = true; }
        }

        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum STEP_BUTTON_LOCATION
        {
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_STEP_BUTTON_LOCATION_BOTTOM")]
            BOTTOM,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_STEP_BUTTON_LOCATION_RIGHT")]
            RIGHT,
        }
        /// <summary>
        /// Bottom placement uses the buttons beside the value; right placement uses the stacked
        /// column of four.
        /// </summary>
        STEP_BUTTON_LOCATION _StepButtonLocation = STEP_BUTTON_LOCATION.BOTTOM;
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "STEP_BUTTON_LOCATION")]
        [DescriptionLocalized(typeof(PanelsResources), "STEP_BUTTON_LOCATION_DESC")]
        public STEP_BUTTON_LOCATION StepButtonLocation
        {
            get { return _StepButtonLocation; }
            // Changing placement swaps which set of four buttons is shown.
            set { _StepButtonLocation = value; UpdateButtonVisiblity(); IsDirty = true; }
        }

        /// <summary>
        /// Vertical stacking puts units in their own row under the value.
        /// </summary>
        STACKING_TYPE _ValueUnitsStacking = STACKING_TYPE.VERTICAL;
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_VALUE_UNITS_STACKING")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_VALUE_UNITS_STACKING_DESC")]
        public STACKING_TYPE ValueUnitsStacking
        {
            get { return _ValueUnitsStacking; }
            set 
            {
                // Relayouts the units row. In design mode the value text is reformatted at once,
                // since inline units depend on this setting.
                _ValueUnitsStacking = value;
                UpdateUnitsLayout();
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
                IsDirty = true;
            }
        }

        /// <summary>
        /// True while an in-place edit is open. OnUpdateUI does nothing while it is set.
        /// </summary>
        bool _Editing = false;

        private bool _CompactHeight = false;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_COMPACT_HEIGHT")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_COMPACT_HEIGHT_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool CompactHeight
        {
            get { return _CompactHeight; }
            // On first use the original margins of the three panels are saved. Compact mode
            // applies a copy with top and bottom set to zero, and non-compact mode restores the
            // saved margins.
            set 
            {
                _CompactHeight = value;
                if (_mapMarginOld == null)
                {
                    _mapMarginOld = new Dictionary<Control, Padding>();
                    _mapMarginOld[this.tableLayoutPanel1] = this.tableLayoutPanel1.Margin;
                    _mapMarginOld[this.tableLayoutPanel2] = this.tableLayoutPanel2.Margin;
                    _mapMarginOld[this.tableLayoutPanel3] = this.tableLayoutPanel3.Margin;
                }
                this.SuspendLayout();
                foreach (Control c in _mapMarginOld.Keys)
                {
                    // Padding is a struct, so p is a copy, and zeroing its top and bottom leaves
                    // the saved original untouched.
                    Padding p = _mapMarginOld[c];
                    p.Top = p.Bottom = 0;
                    c.Margin = _CompactHeight ? p : _mapMarginOld[c];
                }
                this.ResumeLayout(true);
                IsDirty = true; 
            }
        }
        /// <summary>
        /// Null until CompactHeight is first set. It then holds the original margins for later
        /// restores.
        /// </summary>
        Dictionary<Control, Padding> _mapMarginOld;

        bool _SingleClickEdit = false;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_SINGLECLICKEDIT")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_SINGLECLICKEDIT_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool SingleClickEdit 
        {
            get { return _SingleClickEdit; }
            // StartEditing compares this with the kind of click, so only one of single or double
            // click starts an edit.
            set { _SingleClickEdit = value; IsDirty = true; }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_VALUE_MASK_VALUE")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_VALUE_MASK_VALUE_DESC")]
        [AutomationEnabled]
        public bool MaskValue
        {
            // Masking uses the system password character in the editor and is also passed to the
            // popup dialog.
            get { return this.editValue.Properties.UseSystemPasswordChar; }
            set { this.editValue.Properties.UseSystemPasswordChar = value; IsDirty = true; }
        }

        #region IXmlNodeSerialize Members

        /// <summary>
        /// On read, values go through the property setters so their side effects run: rebinding,
        /// layout and pushing settings into the channel. Channel is read before Label and the
        /// channel settings, so those find the channel already bound. Setters mark the tile dirty,
        /// which the last line resets.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            ColorConverter cc = new ColorConverter();
            FontConverter fc = new FontConverter();

            Xml.ReadWritePropertyElement(Read, node, this, "APID", string.Empty);
            Xml.ReadWritePropertyElement(Read, node, this, "TablePos", _TablePos);
            Xml.ReadWritePropertyElement(Read, node, this, "DisplayHex", false);
            // A missing element leaves the current value. Malformed enum or boolean text makes
            // Enum.Parse or Boolean.Parse throw.
            if (Read)
            {
                XmlNode n = node.SelectSingleNode("BackgroundColor");
                if (null != n)
                {
                    BackgroundColor = (Color)cc.ConvertFromInvariantString(n.InnerText);
                }
                n = node.SelectSingleNode("GradientColor");
                if (null != n)
                {
                    GradientColor = (Color)cc.ConvertFromInvariantString(n.InnerText);
                }
                n = node.SelectSingleNode("GradientMode");
                if (null != n)
                {
                    GradientMode = (System.Drawing.Drawing2D.LinearGradientMode)Enum.Parse(typeof(System.Drawing.Drawing2D.LinearGradientMode), n.InnerText);
                }
                n = node.SelectSingleNode("ForegroundColor");
                // An empty ForegroundColor element is skipped as well as a missing one.
                if (null != n && !String.IsNullOrEmpty(n.InnerText))
                {
                    ForegroundColor = (Color)cc.ConvertFromInvariantString(n.InnerText);
                }
                // Reading Channel rebinds the RealtimeValue.
                n = node.SelectSingleNode("Channel");
                if (null != n)
                {
                    Channel = n.InnerText;
                }
                n = node.SelectSingleNode("Label");
                if (null != n)
                {
                    Label = n.InnerText;
                }
                n = node.SelectSingleNode("Precision");
                if (null != n)
                {
                    Precision = (RealtimeValue.PRECISION_TYPE)Enum.Parse(typeof(RealtimeValue.PRECISION_TYPE), n.InnerText);
                }
                n = node.SelectSingleNode("FontLabel");
                if (null != n)
                {
                    FontLabel = (Font)fc.ConvertFromInvariantString(n.InnerText);
                }
                n = node.SelectSingleNode("FontValue");
                if (null != n)
                {
                    FontValue = (Font)fc.ConvertFromInvariantString(n.InnerText);
                }
                n = node.SelectSingleNode("LabelField");      
                if (null != n)
                {
                    LabelField = (RealtimeValue.LABEL_FIELD_TYPE)Enum.Parse(typeof(RealtimeValue.LABEL_FIELD_TYPE), n.InnerText);
                }
                n = node.SelectSingleNode("UnitSystem");     
                if (null != n)
                {
                    UnitSystem = (RealtimeValue.UNIT_SYSTEM_TYPE)Enum.Parse(typeof(RealtimeValue.UNIT_SYSTEM_TYPE), n.InnerText);
                }
                n = node.SelectSingleNode("ShowUnits");      
                if (null != n)
                {
                    ShowUnits = Boolean.Parse(n.InnerText);
                }
                n = node.SelectSingleNode("ShowLabel");
                if (null != n)
                {
                    ShowLabel = Boolean.Parse(n.InnerText);
                }
                n = node.SelectSingleNode("TextAlignment");
                if (null != n)
                {
                    TextAlignment = (TEXT_ALIGNMENT)Enum.Parse(typeof(TEXT_ALIGNMENT), n.InnerText);
                }
                n = node.SelectSingleNode("LimitColor");
                if (null != n)
                {
                    LimitColor = (LIMIT_COLOR_TYPE)Enum.Parse(typeof(LIMIT_COLOR_TYPE), n.InnerText);
                }
                n = node.SelectSingleNode("DisplayAsTime");
                if (null != n)
                {
                    DisplayAsTime = (bool.Parse(n.InnerText));
                }
                n = node.SelectSingleNode("ValueUnitsStacking");
                if (null != n)
                {
                    ValueUnitsStacking = (STACKING_TYPE)Enum.Parse(typeof(STACKING_TYPE), n.InnerText);
                }
                n = node.SelectSingleNode("NumericFormat");
                if (null != n)
                {
                    CellNumericFormat = n.InnerText;
                }
            }
            else
            {
                // On write, each element is created in the owner document and appended to the
                // node, in a fixed order.
                XmlNode n = node.OwnerDocument.CreateElement("BackgroundColor");
                n.InnerText = cc.ConvertToInvariantString(BackgroundColor);
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("ForegroundColor");
                n.InnerText = cc.ConvertToInvariantString(ForegroundColor);
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("GradientColor");
                n.InnerText = cc.ConvertToInvariantString(GradientColor);
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("GradientMode");
                n.InnerText = GradientMode.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("Channel");
                n.InnerText = Channel.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("Label");
                n.InnerText = Label;
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("Precision");
                n.InnerText = Precision.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("FontLabel");
                n.InnerText = fc.ConvertToInvariantString(FontLabel);
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("FontValue");
                n.InnerText = fc.ConvertToInvariantString(FontValue);
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("LabelField");
                n.InnerText = LabelField.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("UnitSystem");
                n.InnerText = UnitSystem.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("ShowUnits");
                n.InnerText = ShowUnits.ToString(); 
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("ShowLabel");
                n.InnerText = ShowLabel.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("TextAlignment");
                n.InnerText = TextAlignment.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("LimitColor");
                n.InnerText = LimitColor.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("DisplayAsTime");
                n.InnerText = DisplayAsTime.ToString();
                node.AppendChild(n);
                n = node.OwnerDocument.CreateElement("ValueUnitsStacking");
                n.InnerText = ValueUnitsStacking.ToString();
                node.AppendChild(n);
                // Saved under "NumericFormat" but applied to CellNumericFormat on read.
                XmlNode n2 = node.OwnerDocument.CreateElement("NumericFormat");
                n2.InnerText = CellNumericFormat;
                node.AppendChild(n2);
            }

            // The rest go through the shared helper by property name, with the given default for a
            // missing value.
            Xml.ReadWritePropertyElement(Read, node, this, "WidthMultiplier", 1);
            Xml.ReadWritePropertyElement(Read, node, this, "HeightMultiplier", 1);
            Xml.ReadWritePropertyElement(Read, node, this, "BorderStyleEx", BorderStyles.DEFAULT);
            Xml.ReadWritePropertyElement(Read, node, this, "EditType", EDIT_TYPE.NONE);
            Xml.ReadWritePropertyElement(Read, node, this, "SmallIncrement", 1.0);
            Xml.ReadWritePropertyElement(Read, node, this, "LargeIncrement", 10.0);
            Xml.ReadWritePropertyElement(Read, node, this, "ButtonWidth", -1);
            Xml.ReadWritePropertyElement(Read, node, this, "StepButtonLocation", STEP_BUTTON_LOCATION.BOTTOM);
            // Goes through the LabelStacking property, which relayouts the label and value.
            Xml.ReadWritePropertyElement(Read, node, this, "LabelStacking", STACKING_TYPE.VERTICAL);
            Xml.ReadWritePropertyElement(Read, node, this, "ChannelEnable", string.Empty);

            // The current value is passed as the helper's default.
            Xml.ReadWritePropertyElement(Read, node, this, "CompactHeight", _CompactHeight);
            Xml.ReadWritePropertyElement(Read, node, this, "UserUnits", _UserUnits);
            Xml.ReadWritePropertyElement(Read, node, this, "MaskValue", this.editValue.Properties.UseSystemPasswordChar);

            // SingleClickEdit is always read, but written only when it is true.
            if (Read || SingleClickEdit)
            {
                Xml.ReadWritePropertyElement(Read, node, this, "SingleClickEdit", false);
            }
            // The tile now matches its XML, so it is clean.
            IsDirty = false;
        }

        #endregion

        /// <summary>
        /// Binds to the channel named by Channel, resolved for the circuit unless the index is -1,
        /// and copies all display settings into the new RealtimeValue. The label text then falls
        /// back from channel name, to channel label, to translated custom label. The enable handle
        /// is resolved last because it also depends on the circuit.
        /// </summary>
        public void UpdateHandles()
        {
            string sChan = (-1 == _CircuitIndex) ? _Channel : Console.Shared.BcTS.GetBcTSChannelName(Channel, _CircuitIndex);
            _rvChannel = RealtimeValue.Create(sChan);
            if (null != _rvChannel)
            {
                _rvChannel.Precision = Precision;
                _rvChannel.LabelField = LabelField;
                _rvChannel.UnitSystem = UnitSystem;
                _rvChannel.UserUnits = _UserUnits;
                _rvChannel.DisplayAsTime = DisplayAsTime;
            }
            else
            {
                // Without a channel the entered name itself is shown as the label.
                this.editChannelLeft.EditValue = _sLabelChannelLast =this.labelChannel.Text = _Channel;
            }
            if (null != _rvChannel && String.IsNullOrEmpty(_Label))
            {
                this.editChannelLeft.EditValue = _sLabelChannelLast = this.labelChannel.Text = _rvChannel.Label;
            }

            if (!String.IsNullOrEmpty(_Label))
            {
                // A custom label always wins and is translated again here.
                this.editChannelLeft.EditValue = _sLabelChannelLast = this.labelChannel.Text = Shared.Translate.TranslateString(_Label);
            }

            UpdateEnableHandle();
        }

        private STACKING_TYPE _LabelStacking = STACKING_TYPE.VERTICAL;
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_VALUE_LABEL_STACKING")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_VALUE_LABEL_STACKING_DESC")]
        public STACKING_TYPE LabelStacking
        {
            get { return _LabelStacking; }
            // Changing stacking swaps which label control is visible and how wide the value column
            // is.
            set { _LabelStacking = value; UpdateValueColumns(_Editing); IsDirty = true; }
        }

        /// <summary>
        /// Lays out label and value from LabelStacking and ShowLabel. Horizontal gives a left label
        /// and a value column each at 50 percent. Vertical shows the label above in a percent row.
        /// With the label hidden the value takes 100 percent. editValue is enabled only when bEdit
        /// is true, so it accepts input only during an edit.
        /// </summary>
        void UpdateValueColumns(bool bEdit)
        {
            bool horizLabel = (STACKING_TYPE.HORIZONTAL == LabelStacking) && _ShowLabel;
            bool vertLabel = (STACKING_TYPE.VERTICAL == LabelStacking) && _ShowLabel;

            tableLayoutPanel1.SuspendLayout();
            // Label Above
            this.labelChannel.Visible = vertLabel;
            int nRow = tableLayoutPanel1.GetRow(this.labelChannel);
            // Without a label above, its row becomes auto-sized, and since the label is hidden the
            // row collapses.
            tableLayoutPanel1.RowStyles[nRow].SizeType = (vertLabel) ? SizeType.Percent : SizeType.AutoSize;

            // Label left
            float fLabelWidth = (horizLabel) ? 50.0f : 0.0f;
            int nColumn = tableLayoutPanel2.GetColumn(editChannelLeft);
            // The left-label column was given 0 percent in InitializeComponent, so setting 50 here
            // is what brings it into view.
            tableLayoutPanel2.ColumnStyles[nColumn].Width = fLabelWidth;
            this.editChannelLeft.Visible = horizLabel;

            // Value
            float fValueWidth = (horizLabel) ? 50.0f : 100.0f;
            this.editValue.Enabled = bEdit;
            nColumn = tableLayoutPanel2.GetColumn(editValue);
            tableLayoutPanel2.ColumnStyles[nColumn].Width = fValueWidth;

                // With the label above, the inner panel anchors to the bottom so the value sits at
                // the foot of the tile.
                if (vertLabel)
                {
                    this.tableLayoutPanel2.Anchor |= AnchorStyles.Bottom;
                }
                else
                {
                    this.tableLayoutPanel2.Anchor &= ~AnchorStyles.Bottom;
                }

            // Label text and button visibility are refreshed too, because the visible controls
            // changed.
            UpdateLabelField();
            UpdateButtonVisiblity();
            tableLayoutPanel1.ResumeLayout(true);
        }
        public bool Editing
        {
            get { return _Editing; }
            // Entering edit mode loads the raw channel value rather than the formatted text,
            // except for hex display without a custom format, where the shown hex text is kept for
            // editing. The editor is then enabled, focused and fully selected. _Editing is set
            // last.
            set
            {
                bool bSet = value;
                if (bSet && (!_DisplayHex || _CellNumericFormat.Length > 0))
                {
                    if (null == _rvChannel)
                    {
                        this.editValue.Text = "";
                    }
                    else
                    {
                        if (_rvChannel.IsBigInt)
                        {
                            this.editValue.Text = _rvChannel.GetValueBigInt(_DisplayHex);
                        }
                        else
                        {
                            this.editValue.Text = _rvChannel.Value;
                        }
                    }
                }
                UpdateValueColumns(bSet);
                if (bSet)
                {
                    this.editValue.Focus();
                    this.editValue.SelectAll();
                }
                _Editing = value;
            }
        }

        /// <summary>
        /// Clamps to the channel's High and Low fields. When both are 0 there are treated as no
        /// limits and nothing is clipped. With High 100 and Low 0, 105 becomes 100 and -3 becomes
        /// 0.
        /// </summary>
        double ClipValue(double dValue)
        {
            if (null != _rvChannel)
            {
                float fLimit = 0;
                float fLimit2 = 0;
                _rvChannel.GetFieldValue(RealtimeValue.RTField.High, ref fLimit);
                _rvChannel.GetFieldValue(RealtimeValue.RTField.Low, ref fLimit2);
                if (0.0f != fLimit2 || 0.0f != fLimit)
                {
                    if (dValue > fLimit)
                    {
                        dValue = fLimit;
                    }
                    else if (dValue < fLimit2)
                    {
                        dValue = fLimit2;
                    }
                }
            }
            return dValue;
        }

        bool IsStringChannel()
        {
            // False when no channel is bound, so callers take the numeric path.
            return (null != _rvChannel && _rvChannel.IsString);
        }

        /// <summary>
        /// Returns null on success, or a formatted error message, and puts the parsed number in
        /// dValue. The hex path, used for hex display with no custom format, strips a leading "0x"
        /// and parses a 32-bit unsigned value, so "0x1A" gives 26 and anything above FFFFFFFF
        /// fails. Otherwise the text is parsed as a double in the current culture.
        /// </summary>
        string ValidateNumericEditValue(out double dValue)
        {
            string errorMessage = null;
            bool successfulParse = true;
            dValue = 0.0;

            // If display type is hex, the user is entering a hexadecimal number
            if (_DisplayHex && _CellNumericFormat.Length <= 0)
            {
                string userInput = this.editValue.Text;
                // Remove the leading hex denotation ("0x")
                if(userInput.IndexOf("0x") == 0)
                {
                    userInput = userInput.Substring(2);
                }
                UInt32 result = 0;
                if( UInt32.TryParse(userInput, System.Globalization.NumberStyles.HexNumber, null, out result) )
                {
                    try
                    {
                        dValue = Convert.ToDouble(result);
                    }
                    catch(InvalidCastException)
                    {
                        successfulParse = false;
                    }
                }
                else
                {
                    successfulParse = false;
                }
            }
            else if( !Double.TryParse(this.editValue.Text, out dValue) )
            {
                successfulParse = false;
            }
            if(successfulParse)
            {
                // The channel gets the last word: ValidateInput may adjust dValue by reference and
                // returns its own error text.
                errorMessage = _rvChannel.ValidateInput(ref dValue);
            }
            else
            {
                if (_DisplayHex && _CellNumericFormat.Length == 0)
                {
                    errorMessage = String.Format(PanelsResources.SETVALUE_DLG_INVALID_HEX_VALUE, this.editValue.Text);
                }
                else
                {
                    errorMessage = String.Format(PanelsResources.SETVALUE_DLG_INVALID_VALUE, this.editValue.Text);
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Creates a new dialog on each call. The tile's numeric format wins, then hex (format "0"
        /// with the hex flag), then the channel's own format.
        /// </summary>
        SetValueDlg GetSetValueDlg()
        {
            string sNumericFormat = _rvChannel.NumericFormat;
            bool bDisplayHex = false;
            if (_CellNumericFormat.Length > 0)
            {
                sNumericFormat = _CellNumericFormat;
            }
            else if (_DisplayHex)
            {
                sNumericFormat = "0";
                bDisplayHex = true;
            }
            return new SetValueDlg(_rvChannel.GetName(), sNumericFormat, _rvChannel.Label, bDisplayHex, UnitSystem, UserUnits, MaskValue);
        }

        /// <summary>
        /// Guard order: editing disabled, edit type NONE, design mode, no channel, or the wrong
        /// kind of click. A MouseClick passes true and a double-click passes false, so with
        /// SingleClickEdit on only single clicks start editing.
        /// </summary>
        void StartEditing( bool SingleClick = false)
        {
            if (!_EditEnabled) { return; }
            if (EDIT_TYPE.NONE == EditType) { return; }
            if (AppInfo.DesignMode) { return; }
            if (null == _rvChannel) { return; }
            if (SingleClick != SingleClickEdit) { return; }
            if (EDIT_TYPE.POPUP == EditType)
            {
                // Can't enter big integers through popup
                if (_rvChannel.IsBigInt)
                {
                    return;
                }
                Focus();
                GetSetValueDlg().ShowDialog();
            }
            else if (EDIT_TYPE.INPLACE == EditType)
            {
                Editing = true;
            }
        }

        private void labelValue_DoubleClick(object sender, EventArgs e)
        {
            // Counts as a double-click, so it starts editing only when SingleClickEdit is off.
            StartEditing();
        }

        /// <summary>
        /// Down buttons get negative increments and up buttons positive ones, for both the bottom
        /// and the right-hand sets. btnStep_Click simply adds the Tag.
        /// </summary>
        private void UpdateIncrements()
        {
            btnStepDown1.Tag = -_SmallIncrement;
            btnStepDown2.Tag = -_LargeIncrement;
            btnStepUp1.Tag = _SmallIncrement;
            btnStepUp2.Tag = _LargeIncrement;

            btnStepDown12.Tag = -_SmallIncrement;
            btnStepDown22.Tag = -_LargeIncrement;
            btnStepUp12.Tag = _SmallIncrement;
            btnStepUp22.Tag = _LargeIncrement;
        }

        /// <summary>
        /// A negative width auto-sizes the column. Zero or more fixes it, and 0 collapses it.
        /// </summary>
        private void SetButtonWidth(int Column, int Width)
        {
            if (Width < 0)
            {
                tableLayoutPanel2.ColumnStyles[Column].SizeType = SizeType.AutoSize;
            }
            else
            {
                tableLayoutPanel2.ColumnStyles[Column].SizeType = SizeType.Absolute;
                tableLayoutPanel2.ColumnStyles[Column].Width = Width;
            }
        }

        /// <summary>
        /// Shows the right-hand column only for INPLACE editing with RIGHT placement, and makes the
        /// buttons' enabled state follow edit permission. With bUpdateUI false, nothing is touched
        /// and the return value only reports whether anything would change.
        /// </summary>
        private bool UpdateSideButtons(bool bUpdateUI = true)
        {
            bool bChanged = false;
            if (bUpdateUI)
            {
                tableLayoutPanel3.SuspendLayout();
            }

            Control[] SideButtons =
            {
                this.btnStepDown22,
                this.btnStepDown12,
                this.btnStepUp12,
                this.btnStepUp22,
            };

            bool bVisible = (EDIT_TYPE.INPLACE == _EditType && STEP_BUTTON_LOCATION.RIGHT == _StepButtonLocation);
            // When the side buttons are hidden the outer column gets width 0, which goes through
            // the absolute branch and collapses it. When shown with ButtonWidth -1, the column
            // auto-sizes.
            int Width = (bVisible) ? _ButtonWidth : 0;
            foreach (Control b in SideButtons)
            {
                if (b.Visible != bVisible)
                {
                    if (bUpdateUI)
                    {
                        if (bVisible)
                        {
                            b.Show();
                        }
                        else
                        {
                            b.Hide();
                        }
                    }
                    bChanged = true;
                }

                if (b.Enabled != _EditEnabled)
                {
                    if (bUpdateUI)
                    {
                        b.Enabled = _EditEnabled;
                    }
                    bChanged = true;
                }
            }

            if (Width < 0)
            {
                if (tableLayoutPanel1.ColumnStyles[1].SizeType != SizeType.AutoSize)
                {
                    if (bUpdateUI)
                    {
                        tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.AutoSize;
                    }
                    bChanged = true;
                }
            }
            else
            {
                if (tableLayoutPanel1.ColumnStyles[1].SizeType != SizeType.Absolute)
                {
                    if (bUpdateUI)
                    { 
                        tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.Absolute;
                    }
                    bChanged = true;
                }
                if (tableLayoutPanel1.ColumnStyles[1].Width != Width)
                {
                    if (bUpdateUI)
                    {
                        tableLayoutPanel1.ColumnStyles[1].Width = Width;
                    }
                    bChanged = true;
                }
            }
            if (bUpdateUI)
            {
                tableLayoutPanel3.ResumeLayout();
            }
            return bChanged;
        }

        /// <summary>
        /// Returns false and touches nothing while the tile has no visible parent. Later calls,
        /// such as OnUpdateData's dry run, pick up the change once it is shown. Bottom buttons are
        /// shown for INPLACE editing with BOTTOM placement and a ButtonWidth other than 0. The
        /// right-hand set is handled by UpdateSideButtons.
        /// </summary>
        private bool UpdateButtonVisiblity(bool bUpdateUI = true)
        {
            bool bChanged = false;

            if (null == Parent || !Parent.Visible )
            {
                return false;
            }

            if (bUpdateUI)
            {
                tableLayoutPanel1.SuspendLayout();
            }

            bool bEdit = ChannelTableItem.EDIT_TYPE.INPLACE == _EditType;
            bool bBottom = _StepButtonLocation == STEP_BUTTON_LOCATION.BOTTOM;
            foreach (Control b in new []
            {
                this.btnStepDown2,
                this.btnStepDown1,
                this.btnStepUp1,
                this.btnStepUp2
            })
            {
                bool bVisible = bEdit && bBottom && ButtonWidth != 0;
                if (b.Visible != bVisible)
                {
                    bChanged = true;
                    if (bUpdateUI)
                    {
                        b.Visible = bVisible;
                    }
                }

                if (b.Enabled != _EditEnabled)
                {
                    if (bUpdateUI)
                    {
                        b.Enabled = _EditEnabled;
                    }
                    bChanged = true;
                }
            }
            // The side-button result is merged so a change in either set is reported.
            if (UpdateSideButtons(bUpdateUI))
            {
                bChanged = true;
            }

            if (bUpdateUI)
            {
                tableLayoutPanel1.ResumeLayout();
            }
            return bChanged;
        }

        private void tableLayoutPanel2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click on the value area tries to start editing as a double-click.
            StartEditing();
        }

        private void tableLayoutPanel2_MouseClick(object sender, MouseEventArgs e)
        {
            // A single click tries to start editing as a single click. It takes effect only when
            // SingleClickEdit is on.
            StartEditing(true);
        }

        #region UnitsEditor
        /// <summary>
        /// Lists unit choices for the UnitsEditor. The first entry is always empty, followed by the
        /// units sharing a type with the bound channel's units. Without a channel, or with an
        /// unknown unit type, only the empty entry is returned.
        /// </summary>
        public List<string> GetUnitsEditorList()
        { 
            List<string> lsRet = new List<string>();
            string sUnitType = null;
            if(this._rvChannel != null)
            {
                sUnitType = ConsoleNativeUtil.GetUnitType(_rvChannel.Units);
            }
            if(!lsRet.Contains(""))
            {
                lsRet.Add("");
            }
            if(!String.IsNullOrEmpty(sUnitType))
            {
                lsRet.AddRange(ConsoleNativeUtil.GetUnits(sUnitType));
            }
            return lsRet;
        }
        #endregion
    }
}
