/*
 * Holds the state and settings of a layout form that hosts panels and connectors, and wires up its
 * editing behavior. Most settings push each change outward: ReadOnly, CircuitIndex, OnMessage and
 * IsDirty reach every IConsolePanel in ConsolePanels, and the appearance and behavior setters
 * refresh the form where needed and then set IsDirty. The constructor builds the connector
 * buttons, a hidden DummyPanel and the event handlers, choosing design-mode editing handlers or
 * run-time scrolling from AppInfo.DesignMode. Dropped items and new connectors share _ptPaste as
 * their position, new connectors go through the undo manager, and the scroll overrides grow the
 * scroll area to reach the connectors. Static panel-load counters collect timings between
 * ResetPanelLoad calls for LogPanelLoad to report.
 */
using Console.Shared;
using DevExpress.XtraBars;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Console
{
    /// <summary>
    /// This is where the panel forms reside (called layouts). There may be any number of Layouts within the app.
    /// </summary>
    public partial class LayoutForm : DevExpress.XtraEditors.XtraForm, IXmlNodeSerialize, ICircuitSelect, IPermissionProvider, IConsolePanel
    {
        public string CircuitID = "";

        [DefaultValue(false)]
        public bool IgnoreWheel { get; set; } = false;

        /// <summary>
        /// Child panels that receive the fanned-out message, circuit index, read-only and dirty
        /// values; IsDirty locks on this list while walking it, but the other fan-outs do not.
        /// </summary>
        public List<IConsolePanel> ConsolePanels = new List<IConsolePanel>();

        public string Module { get; set; }

        /// <summary>
        /// Forwards the message to each panel in ConsolePanels in list order; the layout itself
        /// does nothing else with it.
        /// </summary>
        public void OnMessage(string Message)
        {
            foreach (IConsolePanel Panel in ConsolePanels)
            {
                Panel.OnMessage(Message);
            }
        }

        /// <summary>
        /// Write-only: the value is not stored here, only pushed to each current panel, so panels
        /// added later keep whatever index they already had.
        /// </summary>
        public int CircuitIndex
        {
            set
            {
                foreach (IConsolePanel Panel in ConsolePanels)
                {
                    Panel.CircuitIndex = value;
                }
            }
        }

        /// <summary>
        /// Always null, so the layout offers no action menu of its own through this property.
        /// </summary>
        public PopupMenu Actions { get { return null; } }

        public bool ReadOnly
        {
            get
            {
                return _ReadOnly;
            }
            set
            {
                // The value is stored before the loop so the getter reflects it; only panels
                // already in ConsolePanels receive it, and panels added later do not get it from
                // here.
                _ReadOnly = value;
                foreach (var Panel in ConsolePanels)
                {
                    Panel.ReadOnly = _ReadOnly;
                }
            }
        }

        public bool IsInScratchpad { get; set; }
        public bool IsToolbar { get { return _IsToolbar; } set { _IsToolbar = value; } }

        public virtual bool IsDirty
        {
            get
            {
                // The Dirty flag should be ignored in design mode.
                // The undo/redo manager should handle the dirty flag
                if (AppInfo.DesignMode)
                {
                    // Without a main frame or an undo manager there is nothing to ask, so design
                    // mode reports the layout as clean.
                    if (MainFrame == null)
                        return false;
                    if (MainFrame.UndoManager == null)
                        return false;
                    return MainFrame.UndoManager.IsDirty;
                }

                // At run time the layout is dirty if its own flag is set or, failing that, if any
                // child panel reports dirty; the first dirty child ends the search.
                if (_IsDirty)
                    return true;

                // check the children as well
                lock (ConsolePanels)
                {
                    foreach (IConsolePanel child in ConsolePanels)
                    {
                        if (child.IsDirty)
                            return true;
                    }
                }

                return false;
            }
            set
            {
                // Ignore setting the dirty flags in design mode
                if (AppInfo.DesignMode)
                    return;

                // Because the value is copied to every child, a setter such as DisplayName that
                // marks the layout dirty also marks every child panel dirty, and assigning false
                // clears all of them at once.
                _IsDirty = value;
                lock (ConsolePanels) { 
                    foreach (var cp in ConsolePanels)
                        cp.IsDirty = value; // set all child panel dirty states to the same
                }
            }
        }
            
        private string _DisplayName = "";
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"), DisplayNameLocalized(typeof(Resources), nameof(Resources.LayoutDisplayName)), DescriptionLocalized(typeof(Resources), nameof(Resources.LayoutDisplayName_Desc)), ConsoleBrowsable(true, false)]
        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                // The title is refreshed from the new name before the layout is marked dirty.
                _DisplayName = value;
                UpdateLayoutTitle();
                IsDirty = true;
            }
        }

        public Rectangle Position = new Rectangle(-1, -1, -1, -1);

        /// <summary>
        /// Created once by the constructor; the public property has no setter, so the instance
        /// cannot be replaced from outside.
        /// </summary>
        private ChildForm _DummyPanel;
        public ChildForm DummyPanel { get { return _DummyPanel; } }


        #region File Properties

        private string _OriginalFileName = "";
        public string OriginalFileName { set { _OriginalFileName = value; } }

        private string _FileName = "";
        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
            }
        }

        [DefaultValue(false)]
        public bool SkipCloseMessage { get; set; } = false;
        [DefaultValue(false)]
        public bool OpenedByMessage { get; set; } = false;
		[DefaultValue(false)]
		public bool IsModal { get; set; } = false;

		#endregion

		#region Appearance Settings

		private bool _ShowPanelBorder = true;
        [ConsoleBrowsable(true, false), CategoryLocalized(typeof(Resources), nameof(Resources.CATEGORY_APPEARANCE)), DisplayNameLocalized(typeof(Resources), nameof(Resources.LayoutShowPanelBorder)), DescriptionLocalized(typeof(Resources), nameof(Resources.LayoutShowPanelBorder_Desc))]
        public bool ShowPanelBorder
        {
            get
            {
                return _ShowPanelBorder;
            }
            set
            {
                // The new value is stored before UpdateChildFrames runs so the child frames are
                // rebuilt with it.
                _ShowPanelBorder = value;
                UpdateChildFrames();
                IsDirty = true;
            }
        }

        private System.Drawing.Size _MaxSize = new System.Drawing.Size();
        [ConsoleBrowsable(true, true), CategoryLocalized(typeof(Resources), nameof(Resources.CATEGORY_BEHAVIOR)), DisplayNameLocalized(typeof(Resources), nameof(Resources.LayoutMaxSize)), DescriptionLocalized(typeof(Resources), nameof(Resources.LayoutMaxSize_Desc))]
        public Size MaxSize
        {
            get
            {
                return _MaxSize;
            }
            set
            {
                _MaxSize = value;
                // Only repaints the form; see HasMaxSize, which treats a zero width or height as
                // no maximum.
                Invalidate();
                IsDirty = true;
            }
        }
        public bool HasMaxSize
        {
            get
            {
                // Both dimensions must be nonzero: 800x600 gives true, while 800x0 or the default
                // empty Size gives false.
                return (MaxSize.Height != 0 && MaxSize.Width != 0);
            }
        }

        private bool _ShowCloseButton = true;
        [ConsoleBrowsable(true, false), CategoryLocalized(typeof(Resources), nameof(Resources.CATEGORY_APPEARANCE)), DisplayNameLocalized(typeof(Resources), nameof(Resources.LayoutShowCloseButton)), DescriptionLocalized(typeof(Resources), nameof(Resources.LayoutShowCloseButton_Desc))]
        public bool ShowCloseButton
        {
            get
            {
                return _ShowCloseButton;
            }
            set
            {
                _ShowCloseButton = value;
                CloseBox = _ShowCloseButton;
                IsDirty = true;
                // Called after the dirty flag is set so the window's system menu is refreshed to
                // match the new close-box state.
                OnShowCloseButtonChanged();
            }
        }

        public void OnShowCloseButtonChanged()
        {
            CloseBox = ShowCloseButton;
            // Reading Handle on a form that has none would create the window, so the system menu
            // is only touched once the handle exists.
            if (IsHandleCreated)
                Handle.GetSystemMenu(true);
        }

        internal string _WallpaperFile = "";
        [Editor(typeof(FilePathEditor), typeof(System.Drawing.Design.UITypeEditor)), CategoryLocalized(typeof(Resources), nameof(Resources.CATEGORY_BEHAVIOR)), DisplayNameLocalized(typeof(Resources), nameof(Resources.WallpaperFile)), ConsoleBrowsable(true, false)]
        public string WallpaperFile
        {
            get
            {
                return _WallpaperFile;
            }
            set
            {
                _WallpaperFile = value;
                string err;
                // The error text from the load is discarded; BackgroundImage takes whatever
                // ImageHelper returns and the layout is marked dirty either way.
                BackgroundImage = ImageHelper.FromFile(_WallpaperFile, out err);
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), nameof(Resources.CATEGORY_BEHAVIOR)), DisplayNameLocalized(typeof(Resources), nameof(Resources.WallpaperSizeMode)), ConsoleBrowsable(true, false)]
        public ImageLayout WallpaperSizeMode
        {
            get
            {
                // No backing field: the value lives in the form's BackgroundImageLayout, so it
                // also reflects any direct change to that property.
                return BackgroundImageLayout;
            }
            set
            {
                BackgroundImageLayout = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Null means not read yet; the first DefaultLoadOnStartup access reads the INI setting,
        /// with false as the default argument, and caches it for every later form.
        /// </summary>
        private static bool? _DefaultLoadOnStartup = null;
        public static bool DefaultLoadOnStartup
        {
            get
            {
                if (!_DefaultLoadOnStartup.HasValue)
                {
                    _DefaultLoadOnStartup = INI.ReadBOOL("AutomationPanelDefaultLoadOnStartup", false);
                }
                return _DefaultLoadOnStartup.Value;
            }
        }

        public static void ResetLoadOnStartupDefault()
        {
            // Clearing the cache makes the next DefaultLoadOnStartup read go back to the INI file;
            // forms already built keep the value they copied.
            _DefaultLoadOnStartup = null;
        }

        /// <summary>
        /// Copied from the cached default as each form is constructed, so an INI change only
        /// reaches forms created after ResetLoadOnStartupDefault.
        /// </summary>
        private bool _LoadOnStartup = DefaultLoadOnStartup;
        [CategoryLocalized(typeof(Resources), nameof(Resources.CATEGORY_BEHAVIOR)), DisplayNameLocalized(typeof(Resources), nameof(Resources.LoadOnStartup)), ConsoleBrowsable(true, false)]
        public bool LoadOnStartup
        {
            get
            {
                return _LoadOnStartup;
            }
            set
            {
                _LoadOnStartup = value;
                IsDirty = true;
            }
        }

        private bool _Dockable = true;
        [CategoryLocalized(typeof(Resources), nameof(Resources.CATEGORY_BEHAVIOR)), DisplayNameLocalized(typeof(Resources), nameof(Resources.Dockable)), ConsoleBrowsable(true, false)]
        public bool Dockable
        {
            get
            {
                return _Dockable;
            }
            set
            {
                _Dockable = value;
                IsDirty = true;
            }
        }

        private string _ModifyPropertiesGroup = "";
        [CategoryLocalized(typeof(Resources), nameof(Resources.CATEGORY_BEHAVIOR)), DisplayNameLocalized(typeof(Resources), nameof(Resources.ModifyPropertiesGroup)), DescriptionLocalized(typeof(Resources), nameof(Resources.ModifyPropertiesGroup_Desc)), ConsoleBrowsable(true, false)]
        public string ModifyPropertiesGroup
        {
            get
            {
                return _ModifyPropertiesGroup;
            }
            set
            {
                _ModifyPropertiesGroup = value;
                IsDirty = true;
            }
        }
		#endregion
        #region panel load time

		static void SavePanelLoad(string Name, int Time)
		{
			// A null dictionary means timing is switched off, so calls are ignored until
			// ResetPanelLoad(false) creates one.
			if (_PanelLoad == null) return;
			PanelLoad val = null;
			// Entries are keyed by Name ignoring case: calls with ("Gauge", 12) and then ("gauge",
			// 30) leave one entry named "Gauge" with Count 2 and Time 42.
			if (!_PanelLoad.TryGetValue(Name, out val))
            {
				val = new PanelLoad();
				val.Name = Name;
				_PanelLoad[Name] = val;
			}
			val.Count++;
			val.Time += Time;
		}

		/// <summary>
		/// Returns the dictionary collected so far, or null if timing was off, and then either
		/// stops collection when Clear is true or starts a fresh case-insensitive dictionary when
		/// it is false; the returned dictionary is no longer written to afterwards.
		/// </summary>
		public static Dictionary<string, PanelLoad> ResetPanelLoad(bool Clear)
        {
			Dictionary<string, PanelLoad> val = _PanelLoad;
			if (Clear)
            {
				_PanelLoad = null;
				return val;
			}
			_PanelLoad = new Dictionary<string, PanelLoad>(StringComparer.OrdinalIgnoreCase);
			return val;
		}

		public static void LogPanelLoad(MsgLog Log, Dictionary<string, PanelLoad> PanelLoad)
		{
			if (PanelLoad == null)
			{
				return;
			}
			// A long total, so adding many int timings cannot overflow the sum.
			long totalTime = 0L;
			foreach (PanelLoad value in PanelLoad.Values)
			{
				string itemName = value.Name;
				// Only the text before the first comma is printed, so "Gauge,Extra" logs as
				// "Gauge"; a name that starts with a comma (index 0) is printed whole.
				int commaIndex = itemName.IndexOf(',');
				if (commaIndex > 0)
				{
					itemName = itemName.Substring(0, commaIndex);
				}
				Log.Write($"{itemName}: {value.Count} items took {value.Time}ms to load...", MsgLog.eMode.MSGLOGGER_MODE_RELEASE, MsgLog.eMsgType.MSGLOG_TYPE_INFORMATIONAL);
                totalTime += value.Time;
            }
			Log.Write($"Total time for all items: {totalTime}ms", MsgLog.eMode.MSGLOGGER_MODE_RELEASE, MsgLog.eMsgType.MSGLOG_TYPE_INFORMATIONAL);
		}
		#endregion

		/// <summary>
		/// Child forms placed on this layout, kept separately from ConsolePanels, which only serves
		/// the fan-out of messages and state.
		/// </summary>
		public List<ChildForm> Panels = new List<ChildForm>();

        /// <summary>
        /// Shared rename helper; the constructor hooks its Renamed event to Panel_Changed.
        /// </summary>
        private ChildFormRename renamePanel = new ChildFormRename();

        private ConnectorDraw.HitTestArgs _ConnectorHitTest = new ConnectorDraw.HitTestArgs();
        private Point _posDragSelStart = Point.Empty;
        private Point _posDragSelEnd = Point.Empty;
        private int _SnapGridSpacing = 10;
        internal bool Editable = true;

        private int ALIGN_HORZ_CENTER = 1;
        private int ALIGN_RIGHT = 2;
        private int ALIGN_TOP = 3;
        private int ALIGN_VERT_CENTER = 4;
        private int ALIGN_BOTTOM = 5;
        private int SAME_SIZE_WIDTH = 6;
        private int SAME_SIZE_HEIGHT = 7;
        private int SAME_SIZE_BOTH = 8;
        private int SPACE_EVENLY_ACROSS = 9;
        private int SPACE_EVENLY_DOWN = 10;

        public LayoutForm(IConsoleApp _MainFrame)
        {
            // MainFrame is assigned before InitializeComponent, and ConnectorDraw is bound to this
            // form before any of the handlers below are attached.
            MainFrame = _MainFrame;
            InitializeComponent();


            Connectors = new ConnectorDraw();
            Connectors.Control = this;

            DoubleBuffered = true;

            if (AppInfo.DesignMode)
            {
                // Each connector button is labeled with the DisplayName attribute of its connector
                // type, and all five share OnAddConnector, which tells them apart by the clicked
                // item.
                string Name = (typeof(ConnectorDraw.CDLine).GetCustomAttribute(typeof(DisplayNameAttribute)) as DisplayNameAttribute).DisplayName;
                btnAddLine = new BarButtonItem(barManager1, Name);

                btnAddLine.ItemClick += OnAddConnector;
                btnNewConnector.AddItem(btnAddLine);

                Name = (typeof(ConnectorDraw.CDCorner).GetCustomAttribute(typeof(DisplayNameAttribute)) as DisplayNameAttribute).DisplayName;
                btnAddCorner = new BarButtonItem(barManager1, Name);
                btnAddCorner.ItemClick += OnAddConnector;
                btnNewConnector.AddItem(btnAddCorner);

                Name = (typeof(ConnectorDraw.CDVSCurve).GetCustomAttribute(typeof(DisplayNameAttribute)) as DisplayNameAttribute).DisplayName;
                btnAddVSCurve = new BarButtonItem(barManager1, Name);
                btnAddVSCurve.ItemClick += OnAddConnector;
                btnNewConnector.AddItem(btnAddVSCurve);

                Name = (typeof(ConnectorDraw.CDHSCurve).GetCustomAttribute(typeof(DisplayNameAttribute)) as DisplayNameAttribute).DisplayName;
                btnAddHSCurve = new BarButtonItem(barManager1, Name);
                btnAddHSCurve.ItemClick += OnAddConnector;
                btnNewConnector.AddItem(btnAddHSCurve);

                Name = (typeof(ConnectorDraw.CDImage).GetCustomAttribute(typeof(DisplayNameAttribute)) as DisplayNameAttribute).DisplayName;
                btnAddImage = new BarButtonItem(barManager1, Name);
                btnAddImage.ItemClick += OnAddConnector;
                btnNewConnector.AddItem(btnAddImage);

                // The add-select cursor is built only if it does not exist yet: red pixels of the
                // bitmap become transparent and the hotspot is at (2, 2).
                if (_ConnectorAddSelect == null)
                {
                    Bitmap bmp = Resources.AddSelect;
                    bmp.MakeTransparent(Color.Red);
                    _ConnectorAddSelect = CursorHelper.CreateCursor(bmp, 2, 2);
                }
            }
            else
            {
                // Outside design mode the connector sub-buttons are never created, and the
                // new-connector entry itself is hidden.
                btnNewConnector.Visibility = BarItemVisibility.Never;
            }

            AllowDrop = true;

            // DragEnter and DragOver share one handler, which only accepts the CF_ADDPANEL format.
            DragOver += this.LayoutForm_OnDrag;
            DragEnter += this.LayoutForm_OnDrag;
            DragDrop += this.LayoutForm_OnDrop;

            Activated += LayoutForm_Activated;
            Deactivate += LayoutForm_Deactivate;

            menuRename.ItemClick += menuRename_ItemClick;
            menuMoveToBottom.ItemClick += menuMoveZOrder_ItemClick;
            menuMoveToTop.ItemClick += menuMoveZOrder_ItemClick;
            menuProperties.ItemClick += menuProperties_ItemClick;

            menuNewPanel.ItemClick += menuNewPanel_ItemClick;
            menuSaveAsTemplate.ItemClick += menuSaveAsTemplate_ItemClick;

            renamePanel.Renamed += Panel_Changed;

            FormClosed += LayoutForm_FormClosed;

            Shown += LayoutForm_Shown;

            menuAlignLeft.ItemClick += menuAlignLeft_ItemClick;
            menuAlignCenter.ItemClick += menuAlignCenter_ItemClick;
            menuAlignRight.ItemClick += menuAlignRight_ItemClick;
            menuAlignTop.ItemClick += menuAlignTop_ItemClick;
            menuAlignMiddle.ItemClick += menuAlignMiddle_ItemClick;
            menuAlignBottom.ItemClick += menuAlignBottom_ItemClick;
            menuMakeSameSizeWidth.ItemClick += menuMakeSameSizeWidth_ItemClick;
            menuMakeSameSizeHeight.ItemClick += menuMakeSameSizeHeight_ItemClick;
            menuMakeSameSizeBoth.ItemClick += menuMakeSameSizeBoth_ItemClick;
            menuSpaceEvenlyAcross.ItemClick += menuSpaceEvenlyAcross_ItemClick;
            menuSpaceEvenlyDown.ItemClick += menuSpaceEvenlyDown_ItemClick;

            // The dummy panel is a non-top-level child with zero size, placed off-screen at (-100,
            // -100) and put at child index 0, the front of the z-order.
            if (DummyPanel == null)
            {
                _DummyPanel = new ChildForm();
                DummyPanel.TopLevel = false;
                DummyPanel.Bounds = new Rectangle(-100, -100, 0, 0);
                DummyPanel.Show();
                this.Controls.Add(DummyPanel);
                this.Controls.SetChildIndex(DummyPanel, 0);
            }

            // Design mode hides Duplicate and adds mouse selection and popup handling; at run time
            // the remove, cut, copy and paste commands are hidden instead and Scroll is hooked.
            if (AppInfo.DesignMode)
            {
                menuDuplicate.Visibility = BarItemVisibility.Never;

                this.MouseDown += LayoutForm_MouseDown;
                this.MouseUp += LayoutForm_MouseUp;
                this.MouseMove += LayoutForm_MouseMove;
                barManager1.QueryShowPopupMenu += BarManager1_QueryShowPopupMenu;

            }
            else
            {
                menuRemove.Visibility = menuCut.Visibility = menuCopy.Visibility = menuPaste.Visibility = BarItemVisibility.Never;
                Scroll += LayoutForm_Scroll;
            }
        }

        #region Dragging

        readonly Point _ptPasteDefault = new Point(20, 20);
        /// <summary>
        /// Null until a drop happens; while it is set, OnAddConnector places new connectors at this
        /// client point instead of at the cursor.
        /// </summary>
        Point? _ptPaste = null; // the point to paste at

        private void LayoutForm_OnDrop(object sender, DragEventArgs e)
        {
            try
            {
                // _ptPaste is kept in client coordinates, while PastePanelsHelper receives the raw
                // screen point from the event.
                _ptPaste = PointToClient(new Point(e.X, e.Y));
                // GetData gives null when the format is absent, so ToString throws; that
                // exception, like any from the paste, is caught and shown in a message box.
                string instring = e.Data.GetData("CF_ADDPANEL").ToString();
                Point pt = new Point(e.X, e.Y);

                PastePanelsHelper(instring, true, pt);
            }
            catch (Exception ex)
            {
                MessageBox(Resources.ADD_PANEL_FAILED + "\r\n" + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.None);
            }
        }

        private void LayoutForm_OnDrag(object sender, DragEventArgs e)
        {
            // Without CF_ADDPANEL the effect is left unchanged, so this handler accepts no other
            // drag data.
            if (e.Data.GetDataPresent("CF_ADDPANEL"))
                e.Effect = DragDropEffects.Copy;
        }
        #endregion

        #region Add Connectors
        private void OnAddConnector(object sender, ItemClickEventArgs args)
        {
            // Uses the last drop point when there is one, otherwise the cursor position converted
            // to client coordinates.
            Point ptScreen = _ptPaste ?? PointToClient(Cursor.Position);
            ConnectorDraw.CDItem newConnector = null;

            if (args.Item == btnAddLine)
            {
                var item = new ConnectorDraw.CDLine();
                // A line runs diagonally 100 units down and right: starting at (40, 60) it ends at
                // (140, 160).
                int sz = 100;

                item.X1 = ptScreen.X;
                item.Y1 = ptScreen.Y;
                item.X2 = item.X1 + sz;
                item.Y2 = item.Y1 + sz;
                item.Init();
                newConnector = item;
            }
            else if (args.Item == btnAddCorner)
            {
                var item = new ConnectorDraw.CDCorner(true);
                item.X1 = ptScreen.X;
                item.Y1 = ptScreen.Y;
                item.X2 = ptScreen.X + 100;
                item.Y2 = ptScreen.Y + 100;
                // The corner spans the same 100x100 box as a line, with a radius of 50.
                item.Radius = 50;
                item.Init();
                newConnector = item;
            }
            else if (args.Item == btnAddVSCurve)
            {
                var item = new ConnectorDraw.CDVSCurve();
                item.Radius = 50;
                item.p1.X = ptScreen.X;
                item.p1.Y = ptScreen.Y;
                item.p2.X = item.p1.X + 200;
                item.p2.Y = item.p1.Y + 200;
                // Middle is the horizontal midpoint of the two ends: p1.X 40 gives p2.X 240 and
                // Middle 140.
                item.Middle = (item.p1.X + item.p2.X) / 2;
                item.Init();
                newConnector = item;
            }
            else if (args.Item == btnAddHSCurve)
            {
                var item = new ConnectorDraw.CDHSCurve();
                item.Radius = 50;
                item.p1.X = ptScreen.X;
                item.p1.Y = ptScreen.Y;
                item.p2.X = item.p1.X + 200;
                item.p2.Y = item.p1.Y + 200;
                // As for the vertical curve, but Middle is the vertical midpoint: p1.Y 60 gives
                // p2.Y 260 and Middle 160.
                item.Middle = (item.p1.Y + item.p2.Y) / 2;
                item.Init();
                newConnector = item;
            }
            else if (args.Item == btnAddImage)
            {
                var item = new ConnectorDraw.CDImage();
                // The image item is initialized with a 200x200 box whose top-left corner is the
                // insertion point.
                item.Init(ptScreen.X, ptScreen.Y, ptScreen.X + 200, ptScreen.Y + 200);
                newConnector = item;
            }

            // A click on any item other than the five connector buttons adds nothing.
            if (newConnector == null)
                return;

            // The add is carried out through the undo record with UndoRedo(false) and then
            // registered with the undo manager, so it can be reversed; the main frame hears about
            // the new item before the layout is marked dirty.
            var urc = new UndoAddRemoveConnectors(true, this, newConnector);
            urc.UndoRedo(false);
            MainFrame.UndoManager.Add(urc);
            MainFrame.OnPanelAdded(newConnector);
            IsDirty = true;

            // Repaints to draw the new connector, then refreshes the menu states and takes focus
            // back from the menu.
            Invalidate();

            EnableMenuItems();
            Focus();
        }
        #endregion

        protected override Point ScrollToControl(Control activeControl)
        {
            // Prevent controls on the form from scrolling when design mode
            // the AutoScroll will call this method whenever an item is clicked
            //  we want to preserve the scroll position when clicking on controls
            if (AppInfo.DesignMode)
                return this.DisplayRectangle.Location;
            return base.ScrollToControl(activeControl);
        }

        // Mono's ScrollControlIntoView (on a press on a panel, on each layout pass) scrolls to the active panel without asking ScrollToControl:
        // in design mode it is told AutoScroll is off, the one thing it asks (read by Mono nowhere else that counts), so the scroll is kept as above,
        // and in a layout pass, where .NET scrolls nothing (at run time the one after a panel's frame drag took the view back to the active panel)
        public override bool AutoScroll
        {
            // Reports false only under Mono, detected by the Mono.Runtime type, while in design
            // mode or while _AdjustingScrollbars is set; in every other case it reports the base
            // value.
            get { return base.AutoScroll && !((AppInfo.DesignMode || _AdjustingScrollbars) && Type.GetType("Mono.Runtime") != null); }
            set { base.AutoScroll = value; }
        }

        /// <summary>
        /// True only for the duration of the base AdjustFormScrollbars call below.
        /// </summary>
        bool _AdjustingScrollbars;

        protected override void AdjustFormScrollbars(bool displayScrollbars)
        {
            // Don't adjust the scrollbars while the left mouse button is held down on the form
            if (Control.MouseButtons.HasFlag(MouseButtons.Left) && this.ContainsFocus)
                return;

            // The flag brackets the base call so that AutoScroll reads false under Mono while the
            // base adjusts the scrollbars.
            _AdjustingScrollbars = true;
            base.AdjustFormScrollbars(displayScrollbars);
            _AdjustingScrollbars = false;
            // Make sure the scroll area covers all connectors

            if (Connectors != null && GetSmallestConnectorRect(Connectors.Items, ref _ConnectorRect))
            {
                // The scroll area only grows: with connectors reaching right 500 and bottom 300
                // and a minimum of 400x400, the minimum becomes 510x400, a 10-pixel margin past
                // the far connector edge.
                var minSize = AutoScrollMinSize;
                if (_ConnectorRect.Right > minSize.Width || _ConnectorRect.Bottom > minSize.Height)
                    AutoScrollMinSize = new Size(
                        Math.Max(_ConnectorRect.Right + 10, minSize.Width),
                        Math.Max(_ConnectorRect.Bottom + 10, minSize.Height));
            }
        }

        #region New Panel Selection / Dragging
        // Return the layout location for the specified points
        Rectangle getRectangleForPoints(Point beginPoint, Point endPoint)
        {
            // Normalizes a drag in any direction: begin (50, 80) and end (10, 20) give a rectangle
            // at (10, 20) that is 40 wide and 60 high.
            int top = beginPoint.Y < endPoint.Y ? beginPoint.Y : endPoint.Y;
            int bottom = beginPoint.Y > endPoint.Y ? beginPoint.Y : endPoint.Y;
            int left = beginPoint.X < endPoint.X ? beginPoint.X : endPoint.X;
            int right = beginPoint.X > endPoint.X ? beginPoint.X : endPoint.X;
            return new Rectangle(left, top, right - left, bottom - top);
        }

        // Convert the specified client X to Layout X
        int ClientToLayoutX(int x)
        {
            // DisplayRectangle.X is zero or negative when scrolled, so subtracting it adds the
            // scroll offset: scrolled 100 to the right, client X 30 becomes layout X 130.
            return x - this.DisplayRectangle.X;
        }

        // Convert the specified client Y to Layout Y
        int ClientToLayoutY(int y)
        {
            return y - this.DisplayRectangle.Y;
        }
        #endregion

        #region Connectors
        void GetSelectedConnectors<T>(List<T> list) where T:class
        {
            // Collects selected connectors in Connectors.Items order; because of the as-cast, a
            // selected item that is not a T is added as a null entry.
            foreach (var item in Connectors.Items)
                if (item.Selected)
                    list.Add(item as T);
        }

        void RemoveHoverPanelHandles()
        {
            // Nothing is removed when no panel is hovered or the hovered panel has no connector
            // handles.
            if (_ConnectorHoverPanel != null && _ConnectorHoverPanel.ConnectorHandles != null)
            {
                Connectors.RemoveItem(_ConnectorHoverPanel.ConnectorHandles);
            }
        }

        HashSet<ConnectorDraw.CDMasterPoint> GetSelectedPanelPoints()
        {
            // Stays null rather than an empty set when no selected panel has handles with
            // connections, so callers must test for null.
            HashSet<ConnectorDraw.CDMasterPoint> hash = null;
            foreach (var panel in SelectedPanels)
            {
                if (panel.ConnectorHandles != null && panel.ConnectorHandles.HasConnections)
                {
                    var points = panel.ConnectorHandles as IEnumerable<ConnectorDraw.CDPoint>;
                    if (points != null)
                    {
                        if (hash == null)
                            hash = new HashSet<ConnectorDraw.CDMasterPoint>();
                        // Each master point appears once in the set, even when it is reached
                        // through more than one selected panel.
                        foreach (ConnectorDraw.CDMasterPoint p in points)
                        {
                            if (p != null && !hash.Contains(p))
                            {
                                hash.Add(p);
                            }
                        }
                    }
                }
            }
            return hash;
        }

        bool GetSmallestConnectorRect(IEnumerable<ConnectorDraw.CDItem> Items, ref Rectangle r)
        {
            // The extremes start inverted so that the first point found sets all four bounds.
            int left = int.MaxValue, top = int.MaxValue, bottom = int.MinValue, right = int.MinValue;

            Action<ConnectorDraw.CDPoint> helper = (p) =>
            {
                if (p == null) return;
                left = Math.Min(p.X, left);
                top = Math.Min(p.Y, top);
                right = Math.Max(p.X, right);
                bottom = Math.Max(p.Y, bottom);
            };

            foreach (var item in Items)
            {
                // Items that enumerate points add each of their points; any other item counts only
                // if it is itself a point, and null points are skipped.
                var points = item as IEnumerable<ConnectorDraw.CDPoint>;
                if (points != null)
                {
                    foreach (var p in points)
                    {
                        helper(p);
                    }
                }
                else
                {
                    var p = item as ConnectorDraw.CDPoint;
                    helper(p);
                }
                // The rectangle is rewritten after every item, so its final value covers all the
                // points seen; if no point has been found, left stays int.MaxValue and the method
                // returns false.
                r.X = left;
                r.Y = top;
                r.Width = right - left;
                r.Height = bottom - top;
            }
            return r.X != int.MaxValue;
        }
        #endregion
    }
}
