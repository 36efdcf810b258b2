/*
 * Shows a text tile on a tile panel and builds the drag cursors used when a tile is dragged.
 * TextItem saves and loads its settings through ReadWrite, and every setter a user can change
 * marks the tile as dirty. When the panel refreshes its UI, TextItem replaces channel placeholders
 * in the translated text and, if scrolling is on, rotates the text by one more character.
 * DragDropHelper draws a half-transparent picture of the control with a standard drag cursor on
 * it, shows it during GiveFeedback, and frees its cursors once DoDragDrop returns, so
 * CreateCursors must run before each drag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Console.Panels
{
    internal class TextItem : DevExpress.XtraEditors.LabelControl, IConsolePanelItem, IXmlNodeSerialize, IAutomationSupport
    {
        /// <summary>
        /// Node name that NodeName returns for this item type.
        /// </summary>
        internal static string _NodeName = "Text";

        internal ITilePanel m_TilePanel = null;
        /// <summary>
        /// Font that ReadWrite uses as the default for the Font property.
        /// </summary>
        internal Font m_DefaultFont = new Font("Tahoma", 8.25f);

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "TILE_TABLE_POS")]
        [DescriptionLocalized(typeof(PanelsResources), "TILE_TABLE_POS_DESC")]
        public TableLayoutPanelCellPosition TablePos
        {
            get { return _TablePos; }
            // Stores the cell first, then asks the tile panel to place this item there.
            set
            {
                _TablePos = value;
                m_TilePanel.SetTablePos(this);
            }
        }
        /// <summary>
        /// Starts at (-1, -1) until a position is loaded or set.
        /// </summary>
        private TableLayoutPanelCellPosition _TablePos = new TableLayoutPanelCellPosition(-1, -1);
        /// <summary>
        /// Passed to RDB.ReplaceChannelValues when placeholders are filled in; it is only ever
        /// written through the CircuitIndex setter.
        /// </summary>
        private int _CircuitIndex = -1;

        private string _ID = "";

        /// <summary>
        /// Number of grid cells the tile spans; the tile panel reads these through ResizeItem.
        /// </summary>
        internal int _WidthMultiplier = 1;
        internal int _HeightMultiplier = 1;

        /// <summary>
        /// Raw text as entered, before translation; _TranslatedText holds the translated form that
        /// OnTick fills with channel values.
        /// </summary>
        internal string _Text = "";
        internal string _TranslatedText = "";
        internal DevExpress.XtraEditors.ImageLocation _TextLocation = ImageLocation.MiddleCenter;

        public TextItem(ITilePanel TilePanel)
        {
            m_TilePanel = TilePanel;

            AutoSizeMode = LabelAutoSizeMode.None;
            AllowHtmlString = true;
            Appearance.TextOptions.WordWrap = WordWrap.Wrap;

            // Runs the same property list that is used for loading, here with a null node, before
            // the event handlers below are attached.
            ReadWrite(true, null);

            HandleDestroyed += new EventHandler(TextItem_HandleDestroyed);
            HandleCreated += new EventHandler(TextItem_HandleCreated);

            AutomationParent = TilePanel as IAutomationSupport;

            SizeChanged += new EventHandler(TextItem_SizeChanged);

            // Lets the tile panel handle drag and drop for this tile.
            Console.Panels.TilePanel.RegisterTileDragDrop(TilePanel, this);
        }

        private void TextItem_SizeChanged(object sender, EventArgs e)
        {
            UpdateWidthChars();
        }

        int _nWidthChars = 0;
        /// <summary>
        /// Works out how many space characters fit across the tile, so scrolling text can be padded
        /// to fill it. For example, a width of 200 pixels and a space measured as 4 pixels wide
        /// gives 50. The measured width is cut to a whole number before dividing.
        /// </summary>
        private void UpdateWidthChars()
        {
            Graphics g = Graphics.FromHwnd(this.Handle);
            SizeF sizeF = g.MeasureString(" ", this.Font);
            _nWidthChars = Width / (int)sizeF.Width;
        }

        #region IAutomationSupport

        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// The item is registered for automation only while it has a window; the destroy handler
        /// below removes it again.
        /// </summary>
        private void TextItem_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }

        private void TextItem_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base label is painted first so that the selection frame is drawn on top of it.
            base.OnPaint(e);

            if (Selected)
            {
                DrawingHelper.DrawSelection(e.Graphics, ClientRectangle);
            }
        }

        #region IConsolePanelItem properties

        public string NodeName { get { return TextItem._NodeName; } }

        public string DisplayNameFormat { get { return PanelsResources.TEXT_NAME; } }
        public string DisplayName { get; set; }

        public bool IsDirty { get; set; }

        public int CircuitIndex { set { _CircuitIndex = value; } }

        [ConsoleBrowsable(true)]
        [DisplayNameLocalized(typeof(Shared.Resources), "APID")]
        [DescriptionLocalized(typeof(Shared.Resources), "APID_DESC")]
        public string APID
        {
            get
            {
                return _ID;
            }
            // The item is removed before the ID changes and added back afterwards, so the new
            // registration is made with the new ID.
            set
            {
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE")]
        [DescriptionLocalized(typeof(PanelsResources), "BUTTON_BORDER_STYLE_DESC")]
        [ConsoleBrowsable(true)]
        public BorderStyles BorderStyleEx
        {
            // Converts between the BorderStyles values shown in the property grid and the label's
            // own border style.
            get { return Components.BorderStylesConvert.FromEdit(this.BorderStyle); }
            set
            {
                this.BorderStyle = Components.BorderStylesConvert.ToEdit(value);
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT")]
        [DisplayNameLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER")]
        [DescriptionLocalized(typeof(PanelsResources), "WIDTH_MULTIPLIER_DESC")]
        [ConsoleBrowsable(true)]
        public int WidthMultiplier
        {
            get { return _WidthMultiplier; }
            // The tile panel resize is skipped when there is no panel, but the value is still
            // stored and marked dirty.
            set
            {
                _WidthMultiplier = value;
                if (m_TilePanel != null)
                    m_TilePanel.ResizeItem(this);
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_LAYOUT")]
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
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_MODE")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_MODE_DESC")]
        [ConsoleBrowsable(true)]
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode
        {
            get { return this.Appearance.GradientMode; }
            set
            {
                this.Appearance.GradientMode = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Kept in a field so the getter returns exactly what was set; the setter also copies it to
        /// Appearance.BackColor2 as the second gradient color.
        /// </summary>
        Color _GradientColor = Color.Empty;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_GRADIENT_COLOR_DESC")]
        [ConsoleBrowsable(true)]
        public Color GradientColor
        {
            get { return _GradientColor; }
            set 
            {
                _GradientColor = value;
                this.Appearance.BackColor2 = value;
                IsDirty = true;
            }
        }

        [AutomationEnabled]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_STATE_TEXT")]
        [DescriptionLocalized(typeof(PanelsResources), "TEXT_DESC")]
        [ConsoleBrowsable(true)]
        public new string Text
        {
            get { return _Text; }
            // Keeps the raw text and shows its translation. The label is only updated, and the
            // item only marked dirty, when the translation differs from the text on display now.
            // OnTick may later replace the displayed text with channel values filled in.
            set
            {
                _Text = value;
                lock (_TranslatedText)
                {
                    _TranslatedText = Shared.Translate.TranslateString(_Text);
                    if (_TranslatedText != base.Text)
                    {
                        base.Text = _TranslatedText;
                        IsDirty = true;
                    }
                }
            }
        }

        internal Font _Font;
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_FONT_DESC")]
        [ConsoleBrowsable(true)]
        public new Font Font
        {
            get { return _Font; }
            // Stored in _Font and also passed to the base label. The width in characters is
            // measured again because a different font changes how many spaces fit.
            set
            {
                _Font = value;
                base.Font = value;
                UpdateWidthChars();
                IsDirty = true;
            }
        }

        [DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_TEXT_LOCATION")]
        [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_TEXT_LOCATION_DESC")]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [ConsoleBrowsable(true)]
        public ImageLocation TextLocation
        {
            get { return _TextLocation; }
            // Splits one of the nine ImageLocation values into separate horizontal and vertical
            // text alignment. For example, BottomLeft gives Near and Bottom, while MiddleCenter
            // matches no case and keeps Center and Center.
            set
            {
                _TextLocation = value;

                HorzAlignment horzAlign = HorzAlignment.Center;
                switch (value)
                {
                    case ImageLocation.TopLeft:
                    case ImageLocation.MiddleLeft:
                    case ImageLocation.BottomLeft:
                        horzAlign = HorzAlignment.Near;
                        break;
                    case ImageLocation.TopRight:
                    case ImageLocation.MiddleRight:
                    case ImageLocation.BottomRight:
                        horzAlign = HorzAlignment.Far;
                        break;
                    default:
                        break;
                }

                VertAlignment vertAlign = VertAlignment.Center;
                switch (value)
                {
                    case ImageLocation.TopLeft:
                    case ImageLocation.TopCenter:
                    case ImageLocation.TopRight:
                        vertAlign = VertAlignment.Top;
                        break;
                    case ImageLocation.BottomLeft:
                    case ImageLocation.BottomCenter:
                    case ImageLocation.BottomRight:
                        vertAlign = VertAlignment.Bottom;
                        break;
                    default:
                        break;
                }
                Appearance.TextOptions.HAlignment = horzAlign;
                Appearance.TextOptions.VAlignment = vertAlign;

                IsDirty = true;
            }
        }

        [AutomationEnabled]
        [DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_FOREGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_FOREGROUND_COLOR_DESC")]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [ConsoleBrowsable(true)]
        public Color ForegroundColor
        {
            get { return Appearance.ForeColor; }
            set
            {
                Appearance.ForeColor = value;
                IsDirty = true;
            }
        }

        [AutomationEnabled]
        [DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_BACKGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_BACKGROUND_COLOR_DESC")]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [ConsoleBrowsable(true)]
        public Color BackgroundColor
        {
            get { return Appearance.BackColor; }
            set
            {
                Appearance.BackColor = value;
                IsDirty = true;
            }
        }

        private bool _Selected = false;
        public bool Selected
        {
            get { return _Selected; }
            // Tells the tile panel about the new state, then invalidates so that OnPaint adds or
            // removes the selection frame.
            set 
            {
                _Selected = value;
                m_TilePanel.HandleSelectedFocus(this, _Selected);
                Invalidate();
            }
        }

        private bool _Scrolling = false;
        [DisplayNameLocalized(typeof(PanelsResources), "TEXT_TILE_SCROLLING")]
        [DescriptionLocalized(typeof(PanelsResources), "TEXT_TILE_SCROLLING_DESC")]
        [CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [ConsoleBrowsable(true)]
        public bool Scrolling
        {
            get { return _Scrolling; }
            // Scrolling text is kept on one line so the character rotation in OnTick shows as a
            // ticker and does not wrap.
            set
            {
                _Scrolling = value;
                if (_Scrolling)
                {
                    Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
                }
                else
                {
                    Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
                }
            }
        }

        #endregion

        #region IConsolePanelItem methods

        /// <summary>
        /// One method both loads and saves: Read picks the direction, and each call names a
        /// property and the default it uses. A new persisted property needs its own line here.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(Read, node, this, "TablePos", _TablePos);
            Xml.ReadWritePropertyElement(Read, node, this, "Text", PanelsResources.INDICATOR_STATE_TEXT);
            Xml.ReadWritePropertyElement(Read, node, this, "Font", m_DefaultFont);
            Xml.ReadWritePropertyElement(Read, node, this, "TextLocation", ImageLocation.MiddleCenter);
            Xml.ReadWritePropertyElement(Read, node, this, "ForegroundColor", Color.Black);
            Xml.ReadWritePropertyElement(Read, node, this, "BackgroundColor", Color.DarkGray);
            Xml.ReadWritePropertyElement(Read, node, this, "WidthMultiplier", 1);
            Xml.ReadWritePropertyElement(Read, node, this, "HeightMultiplier", 1);
            Xml.ReadWritePropertyElement(Read, node, this, "BorderStyleEx", BorderStyles.HotFlat);
            Xml.ReadWritePropertyElement(Read, node, this, "GradientColor", Color.Empty);
            Xml.ReadWritePropertyElement(Read, node, this, "GradientMode", System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            Xml.ReadWritePropertyElement(Read, node, this, "Scrolling", false);
        }

        public void OnUpdateData()
        {
        }

        /// <summary>
        /// Nothing is refreshed until the control has a window handle.
        /// </summary>
        public void OnUpdateUI()
        {
            if (!this.IsHandleCreated)
                return;
            OnTick();
        }

        /// <summary>
        /// Builds the text to display from the translated text, with channel values put in between
        /// the "%&lt;" and "&gt;%" markers for this item's circuit.
        /// </summary>
        private void OnTick()
        {
            lock (_TranslatedText)
            {
                string sWindowText = RDB.ReplaceChannelValues(_TranslatedText, "%<", ">%", _CircuitIndex);

                if (_Scrolling && sWindowText.Length > 0)
                {
                    //roll one character in the display from right to left, wrapping around at end
                    sWindowText = sWindowText.PadRight(_nWidthChars); //always fill as much of the display as possible
                    // Worked example: "ABC" padded to a width of 5 gives "ABC  "; on tick 7, n is
                    // 7 % 5 = 2, so the display becomes "C  " + "AB" = "C  AB". Padding to a width
                    // shorter than the text leaves the text unchanged.
                    int n = _iTick % sWindowText.Length;
                    string sMiddle = sWindowText.Substring(0, n);
                    sWindowText = sWindowText.Substring(n) + sMiddle;

                    _iTick++;
                }

                // The label is only set and repainted when the text really changes, so a static
                // tile does not redraw on every tick.
                if (sWindowText != _sWindowTextLast)
                {
                    base.Text = _sWindowTextLast = sWindowText;

                    this.Update();
                }
            }
        }
        /// <summary>
        /// Last text written to the label; OnTick compares against it to skip updates that change
        /// nothing.
        /// </summary>
        string _sWindowTextLast = string.Empty;
        int _iTick = 0; // tick counter for channel scroll, so that we know how many characters to roll

        public void OnMessage(string Message)
        {
        }

        #endregion
    }

    /// <summary>
    /// Builds and shows custom drag cursors for a control while it is being dragged.
    /// </summary>
    internal class DragDropHelper
    {
        /// <summary>
        /// Set by CreateCursor to the control whose picture the cursors show.
        /// </summary>
        public System.Windows.Forms.Control Tile;
        public System.Windows.Forms.TableLayoutPanelCellPosition TileCell;
        public System.Windows.Forms.TableLayoutPanelCellPosition ClickCell;

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr LoadCursor(IntPtr hInstance, UInt16 lpCursorName);

        /// <summary>
        /// Cursors keyed by drag effect. CreateCursors fills it and DoDragDrop disposes and clears
        /// it.
        /// </summary>
        Dictionary<DragDropEffects, Cursor> MyCursors = new Dictionary<DragDropEffects, Cursor>();
        /// <summary>
        /// Loaded on first use by LoadStandardCursor and then kept for later cursors.
        /// </summary>
        IntPtr Ole32Dll = IntPtr.Zero;

        public DragDropHelper()
        {
        }

        /// <summary>
        /// Returns a new cursor built from a resource in ole32.dll; any effect other than Move or
        /// Copy gets the no-action cursor.
        /// </summary>
        Cursor LoadStandardCursor(DragDropEffects Effects)
        {
            if (IntPtr.Zero == Ole32Dll)
            {
                Ole32Dll = LoadLibrary("ole32.dll");
            }

            if (DragDropEffects.Move == Effects)
            {
                return new Cursor(LoadCursor(Ole32Dll, 2)); // 2 is a cursor defined in the DLL representing a move
            }
            else if (DragDropEffects.Copy == Effects)
            {
                return new Cursor(LoadCursor(Ole32Dll, 3)); // 3 is a cursor defined in the DLL representing a copy
            }
            else
            {
                return new Cursor(LoadCursor(Ole32Dll, 1)); // 1 is a 'no action allowed' cursor defined in the DLL
            }
        }

        /// <summary>
        /// Set image opacity
        /// </summary>
        /// <param name="image">Image to set opacity on</param>
        /// <param name="opacity">percentage of opacity</param>
        public System.Drawing.Image SetImageOpacity(System.Drawing.Image image, float opacity)
        {
            // Matrix33 scales each pixel's alpha, so an opacity of 0.5 halves it. Any exception
            // gives null instead of a bitmap.
            try
            {
                //create a Bitmap the size of the image provided
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(image.Width, image.Height);

                //create a graphics object from the image
                using (System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(bmp))
                {
                    //create a color matrix object
                    System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix();

                    //set the opacity
                    matrix.Matrix33 = opacity;

                    //create image attributes
                    System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();

                    //set the color(opacity) of the image
                    attributes.SetColorMatrix(matrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);

                    //now draw the image
                    gfx.DrawImage(image, new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel, attributes);
                }
                return bmp;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds one cursor from the control's picture with the standard effect cursor drawn at
        /// the point where the mouse grabbed the control. For example, a control at screen (100,
        /// 50) with the mouse at (130, 60) gives a delta of (30, 10).
        /// </summary>
        Cursor CreateCursor(Control c, DragDropEffects Value)
        {
            Tile = c;

            Point cp = c.Parent.PointToScreen(c.Location);
            Point curr = Cursor.Position;
            var delta = new Point(curr.X - cp.X, curr.Y - cp.Y);

            Cursor cursRet = LoadStandardCursor(Value);

            var rectangle = new Rectangle(Point.Empty, c.Size);
            // The bitmap is grown so the standard cursor drawn at delta fits inside it. For
            // example, a control 80 by 20 with a 32 by 32 cursor at (30, 10) gives max(80, 62) =
            // 80 by max(20, 42) = 42.
            rectangle.Width = Math.Max(rectangle.Width, delta.X + cursRet.Size.Width);
            rectangle.Height = Math.Max(rectangle.Height, delta.Y + cursRet.Size.Height);

            Bitmap bitmap = new Bitmap(rectangle.Width, rectangle.Height);
            c.DrawToBitmap(bitmap, rectangle);

            System.Drawing.Bitmap ghost = this.SetImageOpacity(bitmap, 0.5f) as System.Drawing.Bitmap;
            using (var g = Graphics.FromImage(ghost))
            {
                cursRet.Draw(g, new Rectangle(delta, cursRet.Size));
            }

            // The hotspot is set to delta so the picture stays under the pointer where it was
            // grabbed. The temporary cursor and bitmaps are disposed after this; the returned
            // cursor belongs to the caller.
            Cursor cursor = CursorHelper.CreateCursor(ghost, delta.X, delta.Y);
            cursRet.Dispose();
            bitmap.Dispose();
            ghost.Dispose();

            return cursor;
        }

        /// <summary>
        /// Always builds the None cursor, because Control_GiveFeedback falls back to it for any
        /// effect that has no entry. Copy and Move cursors are only built when those effects are
        /// requested.
        /// </summary>
        public void CreateCursors(Control c, DragDropEffects Effects)
        {
            Cursor loCursor = CreateCursor(c, DragDropEffects.None);
            MyCursors[DragDropEffects.None] = loCursor;
            if (Effects.HasFlag(DragDropEffects.Copy))
            {
                loCursor = CreateCursor(c, DragDropEffects.Copy);
                MyCursors[DragDropEffects.Copy] = loCursor;
            }
            if (Effects.HasFlag(DragDropEffects.Move))
            {
                loCursor = CreateCursor(c, DragDropEffects.Move);
                MyCursors[DragDropEffects.Move] = loCursor;
            }
        }


        /// <summary>
        /// The feedback handler is attached only for the time of this drag, since the DoDragDrop
        /// call blocks until the drop ends. The handler is removed with a new delegate instance,
        /// which works because delegates compare by target and method. All cursors are then
        /// disposed, so the next drag needs CreateCursors again.
        /// </summary>
        public DragDropEffects DoDragDrop(Control c, DataObject data, DragDropEffects Effects)
        {
            c.GiveFeedback += new GiveFeedbackEventHandler(Control_GiveFeedback);

            DragDropEffects ret = c.DoDragDrop(data, Effects);

            c.GiveFeedback -= new GiveFeedbackEventHandler(Control_GiveFeedback);

            foreach (var cur in MyCursors.Values)
            {
                cur.Dispose();
            }
            MyCursors.Clear();

            return ret;
        }

        private void Control_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            Cursor cur;
            // Any effect without its own cursor, such as Link or Scroll, shows the None cursor.
            if (MyCursors.ContainsKey(e.Effect))
            {
                cur = MyCursors[e.Effect];
            }
            else
            {
                cur = MyCursors[DragDropEffects.None];
            }

            // Turning off the default cursors stops Windows Forms from replacing the custom cursor
            // with the system one.
            e.UseDefaultCursors = false;
            Cursor.Current = cur;
        }

    }
}
