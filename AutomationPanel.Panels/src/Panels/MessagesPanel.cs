/*
 * Shows softpanel, operator, event and system log messages in four grid tabs of one panel, with
 * per-type filter buttons, a choice of message order and timestamp format, and settings saved to
 * XML. A caller invokes OnUpdateData, which copies messages newer than the local queue's LastID
 * from the shared MessageQueues into the panel's own queue for the selected tab only. It then
 * posts the grid refresh to the UI thread with BeginInvoke, where button counts, column widths and
 * the scroll position are updated. Filter buttons build a criteria string on a grid column, and
 * each toggle can be undone through UndoFilterButton unless SuppressFilterUndo is set. The system
 * log tab loads its whole log at once through SysLogEventCollection and reloads only from its
 * Refresh button or when the tab is turned on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.Utils.Controls;
using DevExpress.Utils;
using System.Threading;
using System.Media;

using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using Console.Panels.Properties;

namespace Console.Panels
{
    [ConsolePanel]
	[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MESSAGES")] 
    public partial class MessagesPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IAutomationSupport  
    {
        /// <summary>
        /// Holds the system log rows bound to gridControlSysLog; InitSysLog replaces it with a
        /// freshly loaded collection each time, and UpdateSysLogFilterButton reads its SysLog type
        /// map, so it must be loaded before any system log filter button is toggled.
        /// </summary>
        SysLogEventCollection SysLogEvents = null;
        /// <summary>
        /// When true, filter button changes are not pushed to the undo manager; ReadWrite and
        /// UndoFilterButton set it around their own Checked changes so that restoring or undoing a
        /// filter does not record a new undo step.
        /// </summary>
        public bool SuppressFilterUndo = false;
        /// <summary>
        /// Caption of the softpanel tab as loaded from resources, captured in the constructor so
        /// SoftpanelTabText can fall back to it when set to null or empty.
        /// </summary>
        string _SoftpanelTabTextDefault;
        /// <summary>
        /// When true, grid column menus, grid column filtering and the actions popup are all turned
        /// off; see DisablePopupMenu and barManager1_QueryShowPopupMenu.
        /// </summary>
        bool _bDisablePopupMenu = false;

        /// <summary>
        /// Delegate that reruns the size logic; it is created on the first tab change and reused
        /// for every later BeginInvoke.
        /// </summary>
        Action _SizeChanged;
        /// <summary>
        /// True from handle destruction until the next handle creation; OnUpdateData and OnUpdateUI
        /// return early while it is set, so no grid work is queued for a panel without a window.
        /// </summary>
        bool _closing = false;
        /// <summary>
        /// Read once from the INI key MessagesPanelEvents (default true); when false, the event tab
        /// stays hidden whatever EventViewerTab is set to.
        /// </summary>
        bool _bShowEventsTab = true;

		/// <summary>
		/// Each tab has its own queue as the grid data source; the Update...Messages methods copy
		/// newer messages from the shared MessageQueues into these, and the same objects serve as
		/// the Monitor locks for that copy.
		/// </summary>
		MailMsgQueue _Softpanel = new MailMsgQueue(typeof(SoftpanelMsg));
		MailMsgQueue _Operator = new MailMsgQueue(typeof(OperatorMsg));
		MailMsgQueue _Event = new MailMsgQueue(typeof(EventMsg));
        /// <summary>
        /// This contains the string to filter to exclude from the Sys Log
        /// </summary>
        List<string> SysLogFilterExcludeTypes = new List<string>();
        /// <summary>
        /// Lower-case substrings read from the INI key MessageFilters; a softpanel message whose
        /// display text contains any of them is not copied into _Softpanel. An empty list means no
        /// filtering.
        /// </summary>
        private List<string> lstMsgFilters = new List<string>();

        MessageOrderType _NewMessageOrder;
        TimeStampFormatType _TimeStampFormat;
        /// <summary>
        /// Dirty flag behind IsDirty; set by most property setters and filter changes, and cleared
        /// at the end of the constructor and of ReadWrite.
        /// </summary>
        bool _Dirty = false;
        /// <summary>
        /// The system log filter buttons created at run time by InitSysLog, kept so that the next
        /// InitSysLog can remove them from flowLayoutPanel3 while leaving the Refresh button in
        /// place.
        /// </summary>
        List<CheckButton> SysLogFilterButtons = new List<CheckButton>();

        #region Constructor
        /// <summary>
        /// Binds the three message grids to their local queues and stores each grid in its tab
        /// page's Tag, which the tab-wide loops use to find the grid. It also tags the filter
        /// buttons with their types and icons, applies the INI settings and hooks the lifecycle
        /// events.
        /// </summary>
        public MessagesPanel()
        {
            InitializeComponent();

            // At this point no tab page has a Tag yet, so these two setters only store the default
            // values and set the dirty flag; they reach the grids on the second call below.
            TimeStampFormat = _TimeStampFormat;
            NewMessageOrder = _NewMessageOrder;

			// The Tag link is how a tab page maps to its grid in the order, timestamp, size and
			// menu code; a page with a null Tag is skipped by the setters and by
			// MessagesPanel_SizeChanged.
			gridControlSys.DataSource = _Softpanel;
			xtraTabPageSys.Tag = gridControlSys;            
			gridView1.RowCellStyle += new RowCellStyleEventHandler(gridView1_RowCellStyle);

			gridControlOp.DataSource = _Operator;
			xtraTabPageOp.Tag = gridControlOp;
			gridView2.RowCellStyle += new RowCellStyleEventHandler(gridView2_RowCellStyle);

			gridControlEvent.DataSource = _Event;
			xtraTabPageEvent.Tag = gridControlEvent;
			gridView3.RowCellStyle +=new RowCellStyleEventHandler(gridView3_RowCellStyle);

            // Sets each softpanel button's Tag to its message type, which UpdateSoftpanelFilters
            // later casts back, so that method relies on this loop having run. It also writes the
            // current count into the button text, which requires the designer text to already
            // contain " (".
            for (int i = 0; i < (int)SoftpanelMsg.MSG_TYPE.MSG_MAX; i++)
            {
                InitSoftpanelFilter ((SoftpanelMsg.MSG_TYPE) i);
            }

            for (int i = 0; i < (int)EventMsg.MSG_TYPE.MSG_MAX; i++)
            {
                InitEventFilter((EventMsg.MSG_TYPE)i);
            }
			// Set after the filter loops so that the system log grid takes part in the second pass
			// of TimeStampFormat and NewMessageOrder below.
			xtraTabPageSysLog.Tag = gridControlSysLog;

            // Now every page has its grid in Tag, so these calls apply the first column's sort
            // direction and the date format to all four grids.
            TimeStampFormat = _TimeStampFormat;
            NewMessageOrder = _NewMessageOrder;

            // The setters above set _Dirty; clearing it here keeps a freshly built panel from
            // reporting unsaved changes.
            _Dirty = false;

            Load += new EventHandler(MessagesPanel_Load);
            Disposed += new EventHandler(MessagesPanel_Disposed);
            HandleDestroyed += new EventHandler(MessagesPanel_HandleDestroyed);
            HandleCreated += new EventHandler(MessagesPanel_HandleCreated);
            this.SizeChanged += new EventHandler(MessagesPanel_SizeChanged);

            xtraTabControl1.SelectedPageChanged +=new TabPageChangedEventHandler(XtraTabControl1_SelectedPageChanged);

            _bShowEventsTab = INI.ReadBOOL("MessagesPanelEvents", true);
            _SoftpanelTabTextDefault = xtraTabPageSys.Text;

            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridView2.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridView3.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridView4.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;

            gridView1.OptionsMenu.EnableColumnMenu = !_bDisablePopupMenu;
			gridView2.OptionsMenu.EnableColumnMenu = !_bDisablePopupMenu;
			gridView3.OptionsMenu.EnableColumnMenu = !_bDisablePopupMenu;
			gridView4.OptionsMenu.EnableColumnMenu = !_bDisablePopupMenu;

            gridView1.OptionsCustomization.AllowFilter = !_bDisablePopupMenu;
            gridView2.OptionsCustomization.AllowFilter = !_bDisablePopupMenu;
            gridView3.OptionsCustomization.AllowFilter = !_bDisablePopupMenu;
            gridView4.OptionsCustomization.AllowFilter = !_bDisablePopupMenu;

            // The INI value is a list separated by '@'; for example "Timeout@Retry" becomes
            // ["timeout", "retry"]. The list is lower-cased so that IsFilteredMessage can compare
            // it against a lower-cased message.
            string msgFilters = INI.Read("MessageFilters", "").Trim();
            if (msgFilters.Length > 0)
            {
                lstMsgFilters = msgFilters.ToLower().Split('@').ToList();
            }

            // The event settings button is shown only in design mode.
            btnEventSettings.Visible = AppInfo.DesignMode;
        }

        /// <summary>
        /// Skips tab changes raised before the tab control has been created, such as during
        /// construction.
        /// </summary>
        private void XtraTabControl1_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (!xtraTabControl1.Created)
                return;

            // For some reason the SelectedTabPage is still the previous one when it comes here so go through BeginInvoke.
            if (_SizeChanged == null)
            {
                _SizeChanged = () => // C# 3.0 form of creating new action.
                {
                    MessagesPanel_SizeChanged(null, null); // needs to be in UI thread.
                };
            }
            BeginInvoke(_SizeChanged);
        }

        /// <summary>
        /// Recomputes column widths for the grid on the selected tab only; it runs on resize and,
        /// deferred, after each tab change. It returns quietly when the page has no grid in its Tag
        /// or the grid's first view is not a GridView.
        /// </summary>
        private void MessagesPanel_SizeChanged(object sender, EventArgs e)
        {
            if (!xtraTabControl1.Created)
                return;

            XtraTabPage page = xtraTabControl1.SelectedTabPage;
            if (page == null)
                return;

            GridControl grid = page.Tag as GridControl;
            if (grid == null)
                return;

            DevExpress.XtraGrid.Views.Grid.GridView gridView = grid.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView;
            
            if (gridView == null)
                return;

            UpdateColumnSize(gridView);
        }
        #endregion

        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// Registers the panel with AutomatedProperties while it has a window handle;
        /// HandleDestroyed removes it again, and the APID setter re-registers it under the new id.
        /// </summary>
        void MessagesPanel_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);

        }

        void MessagesPanel_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        void MessagesPanel_Disposed(object sender, EventArgs e)
        {
        }
		
		/// <summary>
		/// When the panel is read-only, the Remove item is hidden from the actions popup so that
		/// messages cannot be deleted from the grids.
		/// </summary>
		void MessagesPanel_Load(object sender, EventArgs e)
		{
			if (ReadOnly)
			{
				menuActionRemove.Visibility = BarItemVisibility.Never;
			}
		}

		/// <summary>
		/// base.OnHandleCreated raises HandleCreated, so the panel is registered before _closing is
		/// cleared.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			_closing = false;
		}

		/// <summary>
		/// _closing is set before base raises HandleDestroyed, so updates stop before the panel is
		/// unregistered.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			_closing = true;
			base.OnHandleDestroyed(e);
		}

        #region Properties

        #region APID
        string _ID = "";
        [ConsoleBrowsable(true)]
        [DisplayNameLocalized(typeof(Shared.Resources), "APID")]
        [DescriptionLocalized(typeof(Shared.Resources), "APID_DESC")]
        public string APID
        {
            get
            {
                return _ID;
            }
            set
            {
                // Removing first and adding afterwards keeps the AutomatedProperties entry in step
                // with the current id; setting the same value still removes and re-adds the panel.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }
        #endregion

        #region Behavior
        /// <summary>
        /// Whether a refresh or reorder moves focus to the newest message. When false,
        /// ShowCurrentEntry brings the previously focused row back into view instead.
        /// </summary>
        bool _ShowNewEntries = true;
		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]	// This category gets localized automatically.
		[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_SHOW_NEW")] // This should get localized
		[DescriptionLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_SHOW_NEW_DESCRIPTION")]
		[ConsoleBrowsable(true)]
		public bool ShowNewEntries
		{
			get { return _ShowNewEntries; }
			set { _ShowNewEntries = value; }
		}

		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]	// This category gets localized automatically.
		[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_NEW_MESSAGE_ORDER")]	// This should be localized if needed.
		[DescriptionLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_NEW_MESSAGE_ORDER_DESCRIPTION")]
		[ConsoleBrowsable(true)]	
		public MessageOrderType NewMessageOrder
		{
			get { return _NewMessageOrder; }
			// For every tab with a grid, sets the first column's sort direction from the order
			// type and forces a resort. NewPrepend sorts descending so the newest id is on top,
			// while NewAppend and NewScroll both sort ascending.
			set
			{
                _NewMessageOrder = value;
                foreach (XtraTabPage page in xtraTabControl1.TabPages)
                {
                    GridControl grid = (GridControl)page.Tag;

                    if (grid != null)
                    {
                        DevExpress.XtraGrid.Views.Grid.GridView gridView = (DevExpress.XtraGrid.Views.Grid.GridView)grid.Views[0];
                        if (gridView != null)
                        {
                            // -1 means there is no row to restore; ShowCurrentEntry then moves
                            // according to NewMessageOrder.
                            int iRowHandleOld = -1;
                            if (!ShowNewEntries)
                                iRowHandleOld = gridView.FocusedRowHandle;

                            // Columns[0] is the id column on the three message grids and the
                            // sequence column on the system log grid, so the order follows the
                            // message id or the log sequence.
                            gridView.Columns[0].SortOrder = _NewMessageOrder == MessageOrderType.NewPrepend ? ColumnSortOrder.Descending: ColumnSortOrder.Ascending;

                            // The empty BeginSort/EndSort pair makes the view apply the new sort
                            // order before focus is moved.
                            gridView.BeginSort();
                            gridView.EndSort();

                            ShowCurrentEntry(gridView, iRowHandleOld);
                        }
                    }
                }
                _Dirty = true;
			}
		}

		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]	// This category gets localized automatically.
		[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_TIMESTAMP_FORMAT")]	// This should be localized if needed.
		[DescriptionLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_TIMESTAMP_FORMAT_DESCRIPTION")]
		[ConsoleBrowsable(true)]
		public TimeStampFormatType TimeStampFormat
		{
			get { return _TimeStampFormat; }
			// Picks one of two fixed patterns, year first for YearMonthDay and month first for any
			// other value. It writes the pattern into every column whose display type is DateTime
			// on all tabbed grids.
			set
			{
				_TimeStampFormat = value;

				string newFormat = _TimeStampFormat == TimeStampFormatType.YearMonthDay ?  "yyyy/MM/dd HH:mm:ss" : "MM/dd/yyyy HH:mm:ss" ;
                foreach (XtraTabPage page in xtraTabControl1.TabPages)
                {
                    GridControl grid = (GridControl)page.Tag;
                    if (grid != null)
                    {
                        DevExpress.XtraGrid.Views.Grid.GridView gridView = (DevExpress.XtraGrid.Views.Grid.GridView)grid.Views[0];
                        if (gridView != null)
                        {
                            BaseGridCollection collection = (BaseGridCollection)grid.DataSource;
                            foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridView.Columns)
                            {
                                // Only columns formatted as DateTime are touched; the system log
                                // time column is one of them, so its "d" format is replaced by the
                                // full pattern once this setter runs with the system log grid in
                                // place.
                                if (col.DisplayFormat.FormatType == FormatType.DateTime)
                                    col.DisplayFormat.FormatString = newFormat;
                            }
                            // RefreshData redraws the existing rows so that the new format shows
                            // at once.
                            gridView.RefreshData();
                        }
                    }
                }

                _Dirty = true;
			}
		}

		[AutomationEnabled()]
		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]	// This category gets localized automatically.
		[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_SYSTEMLOGTAB")]	// This should be localized if needed.
		[DescriptionLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_SYSTEMLOGTAB_DESC")]
		[ConsoleBrowsable(true)]
		public bool SystemLogTab
		{
			get { return xtraTabPageSysLog.PageVisible; }
			// Showing the tab loads the system log immediately through InitSysLog; hiding it only
			// hides the page, and the loaded rows stay in SysLogEvents.
			set
			{
				xtraTabPageSysLog.PageVisible = value;
                if (value)
                {
                    InitSysLog();
                }
				_Dirty = true;
			}
		}

		[AutomationEnabled()]
		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]	// This category gets localized automatically.
		[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_SOFTPANELTAB")]	// This should be localized if needed.
		[DescriptionLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_SOFTPANELTAB_DESC")]
		[ConsoleBrowsable(true)]
		public bool SoftpanelTab
		{
			get { return xtraTabPageSys.PageVisible; }
			set
			{
                xtraTabPageSys.PageVisible = value;
				_Dirty = true;
			}
		}
		[AutomationEnabled()]
		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]	// This category gets localized automatically.
		[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_OPMESSAGETAB")]	// This should be localized if needed.
		[DescriptionLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_OPMESSAGETAB_DESC")]
		[ConsoleBrowsable(true)]
		public bool OpMessageTab
		{
			get { return xtraTabPageOp.PageVisible; }
			set
			{
				xtraTabPageOp.PageVisible = value;
				_Dirty = true;
			}
		}
		[AutomationEnabled()]
		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]	// This category gets localized automatically.
		[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_EVENTTAB")]	// This should be localized if needed.
		[DescriptionLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_EVENTTAB_DESC")]
		[ConsoleBrowsable(true)]
		public bool EventViewerTab
		{
			get { return xtraTabPageEvent.PageVisible; }
			set
			{
				// The tab shows only if both the value and the INI flag read in the constructor
				// are true; the getter returns the page's visibility, so setting true can read
				// back false.
				xtraTabPageEvent.PageVisible = value && _bShowEventsTab;
				_Dirty = true;
			}
		}
		#endregion

		#region Appearance
		Font _MessageFont = Defaults.DefaultFont;

		[AutomationEnabled()]
		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]	// This category gets localized automatically.
		[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_DISABLEPOPUP")]	// This should be localized if needed.
		[DescriptionLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_DISABLEPOPUP_DESC")]
		[ConsoleBrowsable(true)]
		public bool DisablePopupMenu
		{
			get { return _bDisablePopupMenu; }
			// Applies to all four grid views: column header menus and column filtering are turned
			// off when the value is true. The actions popup is blocked separately in
			// barManager1_QueryShowPopupMenu, which reads the same field.
			set
			{
				_bDisablePopupMenu = value;
                _Dirty = true;
                gridView1.OptionsMenu.EnableColumnMenu = !_bDisablePopupMenu;
                gridView2.OptionsMenu.EnableColumnMenu = !_bDisablePopupMenu;
                gridView3.OptionsMenu.EnableColumnMenu = !_bDisablePopupMenu;
                gridView4.OptionsMenu.EnableColumnMenu = !_bDisablePopupMenu;

                gridView1.OptionsCustomization.AllowFilter = !_bDisablePopupMenu;
                gridView2.OptionsCustomization.AllowFilter = !_bDisablePopupMenu;
                gridView3.OptionsCustomization.AllowFilter = !_bDisablePopupMenu;
                gridView4.OptionsCustomization.AllowFilter = !_bDisablePopupMenu;
			}
		}

		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]	// This category gets localized automatically.
		[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_FONT")]	// This should be localized if needed.
		[DescriptionLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_FONT_DESC")]
		[TypeConverter(typeof(FontConverter))]
		[ConsoleBrowsable(true)]
		public Font MessageFont
		{
			get { return _MessageFont; }
			// The font is applied to the row appearance of all four grid views and marks the panel
			// dirty.
			set
			{
				_MessageFont = value;
                DevExpress.XtraGrid.Views.Grid.GridView[] gridviews = new DevExpress.XtraGrid.Views.Grid.GridView[] { gridView1, gridView2, gridView3, gridView4 };
                foreach (DevExpress.XtraGrid.Views.Grid.GridView gv in gridviews)
                    gv.Appearance.Row.Font = value;

				IsDirty = true;
			}
		}
        #endregion

        #region Op Messages
        string _SoftpanelTabText = "";
        bool _ShowSoftpanelFilters = true;

        [AutomationEnabled()]
		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]	// This category gets localized automatically.
		[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_SOFTPANEL_TAB_TEXT")]	// This should be localized if needed.
		[DescriptionLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_SOFTPANEL_TAB_TEXT_DESC")]
		[ConsoleBrowsable(true)]
		public string SoftpanelTabText
		{
			get { return _SoftpanelTabText; }
			// Null or empty restores the resource caption saved in the constructor; any other
			// value is passed through Translate.TranslateString for display, while the raw value
			// is kept for saving.
			set
			{
				_SoftpanelTabText = value;
                xtraTabPageSys.Text = !string.IsNullOrEmpty(value) ?  Translate.TranslateString(value) : _SoftpanelTabTextDefault;
				_Dirty = true;
			}
		}


		[AutomationEnabled()]
		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]	// This category gets localized automatically.
		[DisplayNameLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_SHOW_SOFTPANEL_FILTER")]	// This should be localized if needed.
		[DescriptionLocalized(typeof(Panels.Properties.Resources), "MSGPANEL_SHOW_SOFTPANEL_FILTER_DESC")]
		[ConsoleBrowsable(true)]
		public bool ShowSoftpanelFilters
		{
			get { return _ShowSoftpanelFilters; }
			// Shows or hides the whole row of softpanel filter buttons; hidden buttons keep their
			// checked state, so their exclusions stay applied.
			set
			{
                _ShowSoftpanelFilters  = value;
                flowLayoutPanel1.Visible = _ShowSoftpanelFilters;
				_Dirty = true;
			}
        }
        #endregion

        public Color PanelBackground
        {
            // Write-only: sets the panel back colour and the back colour of each grid view's empty
            // area, the part below the last row.
            set
            {
                base.Appearance.BackColor = value;
                DevExpress.XtraGrid.Views.Grid.GridView[] gridviews = new DevExpress.XtraGrid.Views.Grid.GridView[] { gridView1, gridView2, gridView2, gridView3, gridView4 };
                foreach (DevExpress.XtraGrid.Views.Grid.GridView gv in gridviews)
                {
                    gv.Appearance.Empty.Options.UseBackColor = true;
                    gv.Appearance.Empty.BackColor = value;
                  
                }
            }
        }
        #endregion

        #region Init Soft Panel Messages
        /// <summary>
        /// Gives the button mapped to msgtype the icon for its current checked state, tags it with
        /// the type for UpdateSoftpanelFilters, and refreshes its count.
        /// </summary>
        private void InitSoftpanelFilter(SoftpanelMsg.MSG_TYPE msgtype)
        {
            CheckButton cb = GetSoftpanelMsgButton(msgtype);
            cb.Image = SoftpanelMsg.GetMsgTypeIcon(msgtype, cb.Checked ? MSG_ICON_CHECK_TYPE.ICON_TYPE_CHECKED : MSG_ICON_CHECK_TYPE.ICON_TYPE_UNCHECKED);
            cb.Tag = msgtype;

            UpdateSoftpanelButtonCounts(msgtype);
        }
        #endregion

        #region Init Event Filters
        /// <summary>
        /// Counterpart of InitSoftpanelFilter for the event tab buttons; GetEventMsgButton sends
        /// any unlisted type to the Malformed button.
        /// </summary>
        private void InitEventFilter(EventMsg.MSG_TYPE msgtype)
        {
            CheckButton cb = GetEventMsgButton(msgtype);
            cb.Image = EventMsg.GetMsgTypeIcon(msgtype, cb.Checked ? MSG_ICON_CHECK_TYPE.ICON_TYPE_CHECKED : MSG_ICON_CHECK_TYPE.ICON_TYPE_UNCHECKED);
            cb.Tag = msgtype;

            UpdateEventButtonCounts(msgtype);
        }
        #endregion

        #region Init Sys log
        /// <summary>
        /// Rebuilds the system log tab from scratch. It removes the old filter buttons, loads the
        /// log and adds one button per type that has at least one event, reapplying saved
        /// exclusions. It then binds, scrolls and sizes the grid. Nothing happens while the tab is
        /// hidden.
        /// </summary>
        void InitSysLog()
        {
            if (!SystemLogTab)
                return;

            // Redraw of the table layout is suspended while buttons are removed and added, and
            // resumed once the grid is bound.
            SetRedraw.Suspend(tableLayoutPanel1);

            // Remove all buttons except for Refresh.
            foreach (CheckButton cb in SysLogFilterButtons)
            {
                cb.Parent.Controls.Remove(cb);
            }
            SysLogFilterButtons.Clear();

            // Create an event collection.
            SysLogEvents = new SysLogEventCollection();
            // A null path is passed to Load; if Open fails, the collection stays empty, every type
            // count is 0 and no buttons are added.
            SysLogEvents.Load(null);

            // Create a filter button for each event type.
            foreach (short key in SysLogEvents.SysLog.mapTypeText.Keys)
            {
                // Get count of this type.
                int count = SysLogEvents.GetTypeCount(key);
                // Types with no events get no button, so a saved exclusion for such a type has no
                // button until the type reappears, though it stays in SysLogFilterExcludeTypes.
                if (count <= 0)
                    continue;

                CheckButton btn = new CheckButton();
                string type = SysLogEvents.SysLog.GetTypeText(key);
                btn.Tag = type;
                btn.Text = string.Format("{0} ({1})", type, count);
                // btn.Checked is still false here, so this is always the unchecked icon;
                // UpdateSysLogFilterButton below swaps it when the type is excluded.
                btn.Image = SysLogEvent.GetTypeImage(key, btn.Checked ? MSG_ICON_CHECK_TYPE.ICON_TYPE_CHECKED : MSG_ICON_CHECK_TYPE.ICON_TYPE_UNCHECKED);
                btn.Size = btn.CalcBestSize();
                // Checked is restored from the saved list before the CheckedChanged handler is
                // attached, so restoring does not raise OnSysLogFilterButton or add an undo entry.
                // The match ignores case: "error" in the list checks the button for "Error".
                btn.Checked = SysLogFilterExcludeTypes.Contains(btn.Tag as string, StringComparer.OrdinalIgnoreCase);
                // An excluded type gets the strikeout font and its filter clause here directly,
                // since the handler is not attached yet.
                if (btn.Checked)
                {
                    UpdateSysLogFilterButton(btn);
                    UpdateSysLogFilter(btn.Checked, type);
                }
                btn.CheckedChanged += OnSysLogFilterButton;
                SysLogFilterButtons.Add(btn);

                flowLayoutPanel3.Controls.Add(btn);
            }

            // The new collection replaces the old data source; the filter string built by
            // UpdateSysLogFilter is kept on the column, so it stays in force across this rebind.
            gridControlSysLog.DataSource = SysLogEvents;
            SetRedraw.Resume(tableLayoutPanel1);
            // The view is resorted, then focus moves according to NewMessageOrder and the
            // description column is sized for the new rows.
            gridView4.BeginSort();
            gridView4.EndSort();

            ShowCurrentEntry(gridView4);
            UpdateColumnSize(gridView4);
        }

        /// <summary>
        /// Switches the button between strikeout (excluded) and regular font, then looks up the
        /// type key whose text equals the button's Tag to pick the matching icon.
        /// </summary>
        void UpdateSysLogFilterButton(CheckButton btn)
        {
            if (btn.Checked)
                btn.Font = new System.Drawing.Font(btn.Font, FontStyle.Strikeout);
            else
                btn.Font = new System.Drawing.Font(btn.Font, FontStyle.Regular);

            string type = (string)btn.Tag;

            // If no key's text matches, key 0 is used for the icon; if several keys match, the
            // last one in dictionary order wins.
            short key = 0;
            foreach (KeyValuePair<short, string> pair in SysLogEvents.SysLog.mapTypeText)
            {
                if (pair.Value.Equals(type))
                    key = pair.Key;
            }

            btn.Image = SysLogEvent.GetTypeImage(key, btn.Checked ? MSG_ICON_CHECK_TYPE.ICON_TYPE_CHECKED : MSG_ICON_CHECK_TYPE.ICON_TYPE_UNCHECKED);
        }

        /// <summary>
        /// CheckedChanged handler for the run-time system log buttons. It updates the look and the
        /// filter, records an undo entry unless suppressed, then resizes the description column
        /// because the visible rows changed.
        /// </summary>
        void OnSysLogFilterButton(object sender, EventArgs e)
        {
            CheckButton btn = sender as CheckButton;
            if (btn == null)
                return;

            UpdateSysLogFilterButton(btn);
            UpdateSysLogFilter(btn.Checked, btn.Tag as string);

            if (!SuppressFilterUndo)
            {
                if (UndoManager != null)
                    UndoManager.Add(new UndoFilterButton(this, btn));
            }

            UpdateColumnSize(gridView4);
        }

        /// <summary>
        /// Creates the exlude filter for a given text type to exclude
        /// </summary>
        /// <param name="TypeText">Text type to set the filter for</param>
        /// <returns></returns>
        string CreateSysLogExcludeFilter(string TypeText)
        {
            // Builds one clause of the form [TypeText] <> 'X'; for "Warning" it returns [TypeText]
            // <> 'Warning'. UpdateSysLogFilter finds and removes clauses by this exact text.
            return "[TypeText] <> '" + TypeText + "'";
        }

        /// <summary>
        /// Updates the Sys Log Filter for a given text type
        /// </summary>
        /// <param name="Exclude">Should it be cut out of the results?</param>
        /// <param name="TypeText">Text type to set the filter for</param>
        void UpdateSysLogFilter(bool Exclude, string TypeText)
        {
            //Get the Current Filter
            string CurFilterString = gridView4.VisibleColumns[0].FilterInfo.FilterString;
            // The whole system log filter is kept as one string on the first visible column, with
            // clauses joined by " And ".
            string FilterString = CreateSysLogExcludeFilter(TypeText);

            //Exclude = true
            if (Exclude)
            {
                // Adding is skipped when the clause is already present, so excluding the same type
                // twice leaves one clause. Example: "" plus Error gives [TypeText] <> 'Error';
                // adding Warning then gives [TypeText] <> 'Error' And [TypeText] <> 'Warning'.
                if (CurFilterString.IndexOf(FilterString) < 0)
                {
                    if (!string.IsNullOrEmpty(CurFilterString))
                    {
                        CurFilterString += " And ";
                    }
                    CurFilterString += FilterString;

                }
            }
            else
            {
                // Removal is textual. Example: "A And B And C" with B removed becomes "A And  And
                // C"; the double space collapses to "A And And C", and "And And" becomes "And",
                // leaving "A And C".
                CurFilterString = CurFilterString.Replace(FilterString, "");

                //Get rid of double spaces
                CurFilterString = CurFilterString.Replace("  ", " ");

                //Get rid of dead space with And before & After
                CurFilterString = CurFilterString.Replace("And And", "And");
                //Incorrect String format with "And BLAH"
                if (CurFilterString.IndexOf(" And ") == 0)
                {
                    // Removing the first clause from "A And B" leaves " And B"; the leading " And
                    // " is five characters, so Substring(5) leaves "B".
                    CurFilterString = CurFilterString.Substring(5);
                }

                //Incorrect String format with "BLAH And"
                if (CurFilterString.LastIndexOf(" And ") == CurFilterString.Length - 5)
                {
                    // Removing the last clause from "A And B" leaves "A And "; cutting the
                    // trailing five characters leaves "A".
                    CurFilterString = CurFilterString.Substring(0, CurFilterString.Length - 5);
                }
            }

            // An empty result clears the column filter instead of setting an empty criteria
            // string.
            if (String.IsNullOrEmpty(CurFilterString))
                gridView4.VisibleColumns[0].ClearFilter();
            else
                gridView4.VisibleColumns[0].FilterInfo = new DevExpress.XtraGrid.Columns.ColumnFilterInfo(CurFilterString);

            // Mark the panel as dirty, to be saved when re-opened
            bool containsType = SysLogFilterExcludeTypes.Contains(TypeText);

            // Keeps SysLogFilterExcludeTypes in step with the filter so that ReadWrite can save
            // it; the dirty flag is set only when the list actually changes.
            if (Exclude && !containsType)
            {
                SysLogFilterExcludeTypes.Add(TypeText);
                IsDirty = true;
            }
            else if (!Exclude & containsType)
            {
                SysLogFilterExcludeTypes.Remove(TypeText);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Reloads the system log under a wait cursor; any exception from InitSysLog is swallowed,
        /// so the old cursor is always restored.
        /// </summary>
        private void btnSysLogRefresh_Click(object sender, EventArgs e)
        {
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                InitSysLog();
            }
            catch
            {
            }

            this.Cursor = oldCursor;
        }
        #endregion

        #region Grid control event handlers
        /// <summary>
        /// Colours softpanel rows by message type: errors white on red and warnings navy on yellow.
        /// Other messages turn red only when the sender contains one of two build-error phrases. A
        /// row that is not a SoftpanelMsg is caught and only logged to debug output.
        /// </summary>
        void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            try
            {
                SoftpanelMsg msg = (SoftpanelMsg)gridView1.GetRow(e.RowHandle);
                switch (msg.MsgType)
                {
                    case SoftpanelMsg.MSG_TYPE.MSG_TYPE_ERROR:
                        e.Appearance.BackColor = Color.Red;
                        e.Appearance.ForeColor = Color.White;
                        e.Appearance.Options.UseForeColor = true;
                        break;
                    case SoftpanelMsg.MSG_TYPE.MSG_TYPE_WARNING:
                        e.Appearance.BackColor = Color.Yellow;
                        e.Appearance.ForeColor = Color.Navy;
                        e.Appearance.Options.UseForeColor = true;
                        break;
                    case SoftpanelMsg.MSG_TYPE.MSG_TYPE_OTHER:
                        // The sender is lower-cased before the search, so the match ignores case.
                        if (msg.sender.ToLower().IndexOf("dynamiccalcrebuild error") != -1 || msg.sender.ToLower().IndexOf("dynamiccalcbuild error") != -1)
                        {
                            e.Appearance.BackColor = Color.Red;
                            e.Appearance.ForeColor = Color.White;
                            e.Appearance.Options.UseForeColor = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                System.Diagnostics.Debug.WriteLine("Exception: Not a Softpanel Messages");
            }
        }
        /// <summary>
        /// Operator rows carry no type of their own here. The message text is classified by
        /// TORSANORUtil.IsStringErrorWarningMessage, and the result is compared with OperatorMsg
        /// type values to pick red or yellow.
        /// </summary>
        void gridView2_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            try
            {
                // Columns[3] is the message column (id, time, source, message in designer order);
                // a null cell leaves the row uncoloured.
                object val = gridView2.GetRowCellValue(e.RowHandle, gridView2.Columns[3]);
                if (val == null)
				{
					return;
				}
					
				int iType = TORSANORUtil.IsStringErrorWarningMessage(val.ToString());
				if (iType == (int)OperatorMsg.MSG_TYPE.MSG_TYPE_ERROR)
				{
					e.Appearance.BackColor = Color.Red;
					e.Appearance.ForeColor = Color.White;
					e.Appearance.Options.UseForeColor = true;
				}
				else if (iType == (int)OperatorMsg.MSG_TYPE.MSG_TYPE_WARNING)
				{
					e.Appearance.BackColor = Color.Yellow;
					e.Appearance.ForeColor = Color.Navy;
					e.Appearance.Options.UseForeColor = true;
				}

            }
            catch (NullReferenceException)
            {
                System.Diagnostics.Debug.WriteLine("Exception: GRidView2 - Null Reference Exception");
            }
        }

		/// <summary>
		/// Colours event rows: errors on red and warnings on yellow, while the other types keep
		/// their background. A message with MsgUseCustomColor set uses MsgCustomColor as its text
		/// colour; otherwise each type has its own default, with blue for any type not listed.
		/// </summary>
		void gridView3_RowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			try
			{
				EventMsg msg = (EventMsg)gridView3.GetRow(e.RowHandle);
				
				switch (msg.MsgType)
				{
					case EventMsg.MSG_TYPE.MSG_TYPE_ERROR:
						e.Appearance.BackColor = Color.Red;
						if (msg.MsgUseCustomColor)
						{
							e.Appearance.ForeColor = msg.MsgCustomColor;
						}
						else
						{
							e.Appearance.ForeColor = Color.White;
						}
						e.Appearance.Options.UseForeColor = true;
						break;
					case EventMsg.MSG_TYPE.MSG_TYPE_WARNING:
						e.Appearance.BackColor = Color.Yellow;
						if (msg.MsgUseCustomColor)
						{
							e.Appearance.ForeColor = msg.MsgCustomColor;
						}
						else
						{
							e.Appearance.ForeColor = Color.Navy;
						}
						e.Appearance.Options.UseForeColor = true;
						break;
					case EventMsg.MSG_TYPE.MSG_TYPE_OK:
						if (msg.MsgUseCustomColor)
						{
							e.Appearance.ForeColor = msg.MsgCustomColor;
						}
						else
						{
							e.Appearance.ForeColor = Color.Green;
						}
						e.Appearance.Options.UseForeColor = true;
						break;
					case EventMsg.MSG_TYPE.MSG_TYPE_INFO:
						if (msg.MsgUseCustomColor)
						{
							e.Appearance.ForeColor = msg.MsgCustomColor;
						}
						else
						{
							e.Appearance.ForeColor = Color.Gray;
						}
						e.Appearance.Options.UseForeColor = true;
						break;
					default:
						if (msg.MsgUseCustomColor)
						{
							e.Appearance.ForeColor = msg.MsgCustomColor;
						}
						else
						{
							e.Appearance.ForeColor = Color.Blue;
						}
						e.Appearance.Options.UseForeColor = true;
						break;
				}
			}
			catch (Exception)
			{
				Debug.WriteLine("Exception: Not an Event Messages");
			}
        }
        #endregion

        #region Various state updates
        /// <summary>
        /// Moves focus after a refresh, reorder or filter change. With ShowNewEntries off and a
        /// saved row handle, it only brings that row back into view and leaves focus alone.
        /// </summary>
        void ShowCurrentEntry(DevExpress.XtraGrid.Views.Grid.GridView gridView, int iRowHandleOld = -1)
        {
            if (!_ShowNewEntries && iRowHandleOld != -1)
            {
                gridView.MakeRowVisible(iRowHandleOld);
                return;
            }

            // With NewAppend the newest row is last and with NewPrepend it is first, matching the
            // sort set by NewMessageOrder; NewScroll and an empty grid leave focus where it is.
            if (gridView.RowCount > 0)
            {
                switch (NewMessageOrder)
                {
                    case MessageOrderType.NewAppend:
                        gridView.MoveLast();
                        break;
                    case MessageOrderType.NewPrepend:
                        gridView.MoveFirst();
                        break;
                    case MessageOrderType.NewScroll:
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Decides whether a grid fits its width. It sums the selector column, the best width of
        /// the message column and the stored widths of the other visible columns, then turns
        /// ColumnAutoWidth on if the sum is narrower than the column panel and off otherwise. Views
        /// other than the four known ones are left unchanged.
        /// </summary>
        private void UpdateColumnSize(DevExpress.XtraGrid.Views.Grid.GridView gridView)
        {
            DevExpress.XtraGrid.Columns.GridColumn activeCol = null;

            if (gridView == gridView1)
                activeCol = gridColumnSysMsg;
            else if (gridView == gridView2)
                activeCol = gridColumnOpMsg;
            else if (gridView == gridView3)
                activeCol = gridColumnEventMsg;
			else if (gridView == gridView4)
				activeCol = gridColDesc;

            if (activeCol != null)
            {
				// calculate total width
				int activeColTotalWidth = -1;
				int totalWidth = 0;

				// Add extra width for checkbox selection column
				if (gridView.OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect)
				{
					// The checkbox selector counts as at least 75 pixels. Example: with the
					// selector at 75, id 50, type 30, time 150, source 150 and a message best
					// width of 400, the sum is 855. A 1000-pixel panel turns auto width on; an
					// 800-pixel one turns it off.
					totalWidth += Math.Max(75, gridView.OptionsSelection.CheckBoxSelectorColumnWidth);
				}

				// Because column.width is one cached in memory, it doesn't represent the actual width which may have changed due
				// to changes in column width due to manual editing. So provide event column with fixed width.
                foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridView.Columns)
                {
					if (column.Visible)
					{
						if (column == activeCol)
						{
							// Only the message column is measured by its content; the other
							// columns use their cached Width.
							activeColTotalWidth = gridView.CalcColumnBestWidth(column);
							totalWidth += activeColTotalWidth;
						}
						else
						{
							totalWidth += column.Width;
						}
					}
                }

                GridViewInfo gridViewInfo = gridView.GetViewInfo() as GridViewInfo;
                bool colAutoWidth = totalWidth < gridViewInfo.ViewRects.ColumnPanelWidth;

                // Settings change only when the fit flips. Turning auto width off best-fits the
                // message column so that long text can be scrolled; on the system log grid, the
                // time column is also best-fitted on every flip.
                if (colAutoWidth != gridView.OptionsView.ColumnAutoWidth)
                {
                    gridView.OptionsView.ColumnAutoWidth = colAutoWidth;
                    
                    if (!colAutoWidth)
                        activeCol.BestFit();

                    // On Sys Log Tab there is an annoying problem of not scrolling the horizontal scroll bar even if the text width goes beyond. So let time always be the best fit.
                    if(gridView4 == gridView)
                        gridColTime.BestFit();

                }
                else if (activeColTotalWidth > activeCol.Width)
                {
                    // When the fit did not flip, the message column is only ever widened to its
                    // best width, never narrowed.
                    activeCol.Width = activeColTotalWidth;
                }
            }
            
        }

        /// <summary>
        /// Refreshes a message grid from its bound queue while keeping the scroll position
        /// sensible. It reads the id of the row at the last data index before and after
        /// RefreshDataSource, and calls ShowCurrentEntry only when that id changed. The queue stays
        /// locked across the refresh so it cannot change between the two reads.
        /// </summary>
        void UpdateGridValues(GridControl grid)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = (DevExpress.XtraGrid.Views.Grid.GridView)grid.Views[0];
            // Record the current scroll position, if new entries are not to be displayed.
            int iRowHandleOld = -1;
            // With ShowNewEntries off, the focused row is saved so that ShowCurrentEntry restores
            // it instead of jumping to the newest row.
            if (!ShowNewEntries)
                iRowHandleOld = gridView.FocusedRowHandle;

            // This is a hack to fix the scroll problem; we record the largest ID number. After the refresh, we look at the new largest ID number and try to scroll to that if it is different.
            // The proper fix is to figure out a way to scroll to the last item and ignore FocusedRowHandle if the user doesn't have the scroll bar active bcz this hack only works with
            // the assumption that the largest ID number is correlated with the last item.

            BaseGridCollection collection = grid.DataSource as BaseGridCollection;

            int idLastBefore = -1;
            int idLastAfter = -1;

            if (collection != null)
            {
                collection.Lock();
                // Record the ID of the last item before clearing data source (This is a 10K trip)
                if (collection.Count > 0)
                {
                    // GetRowHandle converts the data index Count-1 to a row handle; the id read
                    // from Columns[0] is cast to int, so the first column must hold int values.
                    int rowHandle = gridView.GetRowHandle(collection.Count - 1);
                    object value = gridView.GetRowCellValue(rowHandle, gridView.Columns[0]);
                    if (value != null)
                    {
                        idLastBefore = (int)value;
                    }
                }
            }
           

            // BeginUpdate and EndUpdate bracket the refresh and the resize so that the grid
            // repaints once.
            grid.BeginUpdate();
            // We display the master copy of the actual data (like in the SCP Editor) using a BindingList, so we don't need to call UpdateWithMailMsgQ anymore.
            // All we need to do is call RefreshDataSource(); This is exactly the same behavior as in the SCP Editor.
            grid.RefreshDataSource();

            UpdateColumnSize(gridView);

            grid.EndUpdate();


            if (collection != null)
            {
                // Record the ID of the last visible item after refresh.
                if (collection.Count > 0)
                {
                    int rowHandle = gridView.GetRowHandle(collection.Count - 1);
                    object value = gridView.GetRowCellValue(rowHandle, gridView.Columns[0]);
                    if (value != null)
                    {
                        idLastAfter = (int)value;
                    }
                }

                collection.Unlock();
            }

            // If ID of last visible item has changed, try to scroll to the last one.
            if (idLastAfter != -1 && idLastBefore != idLastAfter)
            {
                // Example: a last id of 40 before and 42 after moves focus to the newest row, or
                // restores the saved row. If the queue is empty after the refresh, idLastAfter
                // stays -1 and nothing moves.
                ShowCurrentEntry(gridView, iRowHandleOld);
            }

        }

        /// <summary>
        /// Called on the GUI thread when there are changes to apply to the grid control.
		///	This is only used for the softpanel and operator gridcontrols ONLY
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        void OnMailUpdate(object o, EventArgs e)
        {
            // Posted with BeginInvoke from UpdateOperatorMessages, with the grid as sender; it
            // refreshes the grid without touching any button counts.
            GridControl grid = (GridControl)o;
            UpdateGridValues(grid);
        }


        /// <summary>
        /// Maps a softpanel message type to its filter button; MSG_MAX and any value outside the
        /// listed types fall to the Other button.
        /// </summary>
        DevExpress.XtraEditors.CheckButton GetSoftpanelMsgButton(SoftpanelMsg.MSG_TYPE msgtype)
        {
            DevExpress.XtraEditors.CheckButton cb;

            switch (msgtype)
            {
                case SoftpanelMsg.MSG_TYPE.MSG_TYPE_ERROR: cb = checkButtonSysErrors; break;
                case SoftpanelMsg.MSG_TYPE.MSG_TYPE_WARNING: cb = checkButtonSysWarn; break;
                case SoftpanelMsg.MSG_TYPE.MSG_TYPE_PERFORMANCE: cb = checkButtonSysProc; break;
                case SoftpanelMsg.MSG_TYPE.MSG_TYPE_SETPOINTLIMIT: cb = checkButtonSysLimit; break;
                case SoftpanelMsg.MSG_TYPE.MSG_TYPE_OTHER: 
                default: cb = checkButtonSysOther; break;
            }

            return cb;
        }

        /// <summary>
        /// Rewrites the button caption as its text before " (" followed by the current count in the
        /// shared queue. Example: "Errors (3)" with 5 errors becomes "Errors (5)". The caption must
        /// already contain " ("; otherwise Remove receives -1 and throws.
        /// </summary>
        void UpdateSoftpanelButtonCounts(SoftpanelMsg.MSG_TYPE msgtype)
        {
            CheckButton cb = GetSoftpanelMsgButton(msgtype);

            int count = MessageQueues.Softpanel.GetCountOfType((int)msgtype);

            int index = cb.Text.IndexOf(" (");
            string text = cb.Text.Remove(index);
            cb.Text = string.Format("{0} ({1})", text, count);
        }


        /// <summary>
        /// Invoked on Gui thread from UpdateSoftpanelMessages.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        void OnSoftpanelUpdate(object o, EventArgs e)
        {
            // Runs on the UI thread after UpdateSoftpanelMessages; it refreshes every softpanel
            // button count from the shared queue, then the grid.
            GridControl grid = (GridControl)o;

            // Update counts.
            foreach (SoftpanelMsg.MSG_TYPE msgtype in Enum.GetValues(typeof(SoftpanelMsg.MSG_TYPE)))
            {
                if (msgtype < SoftpanelMsg.MSG_TYPE.MSG_MAX) // MSG_MAX falls to the Other button too and would overwrite its count with 0
                    UpdateSoftpanelButtonCounts(msgtype);
            }

            // Update continually
			UpdateGridValues(grid);
        }
		
		/// <summary>
		/// Event-tab counterpart of GetSoftpanelMsgButton; Other and any unlisted value map to the
		/// Malformed button.
		/// </summary>
		DevExpress.XtraEditors.CheckButton GetEventMsgButton(EventMsg.MSG_TYPE msgtype)
		{
			DevExpress.XtraEditors.CheckButton cb;

			switch (msgtype)
			{
				case EventMsg.MSG_TYPE.MSG_TYPE_ERROR: cb = checkButtonEventRed; break;
				case EventMsg.MSG_TYPE.MSG_TYPE_WARNING: cb = checkButtonEventYellow; break;
				case EventMsg.MSG_TYPE.MSG_TYPE_OK: cb = checkButtonEventGreen; break;
				case EventMsg.MSG_TYPE.MSG_TYPE_INFO: cb = checkButtonEventGray; break;
				case EventMsg.MSG_TYPE.MSG_TYPE_OTHER:
				default: cb = checkButtonEventMalformed; break;
			}

			return cb;
		}

		/// <summary>
		/// Same caption update as UpdateSoftpanelButtonCounts, using counts from the shared event
		/// queue.
		/// </summary>
		void UpdateEventButtonCounts(EventMsg.MSG_TYPE msgtype)
		{
			CheckButton cb = GetEventMsgButton(msgtype);

			int count = MessageQueues.Event.GetCountOfType((int)msgtype);

			int index = cb.Text.IndexOf(" (");
			string text = cb.Text.Remove(index);
			cb.Text = string.Format("{0} ({1})", text, count);
		}

		/// <summary>
		/// Runs on the UI thread after UpdateEventMessages; the loop stops below MSG_MAX, so that
		/// value, which would map to the Malformed button, never writes a count.
		/// </summary>
		void OnEventUpdate(object o, EventArgs e)
		{
			GridControl grid = (GridControl)o;

			// Update counts.
			for (int i = 0; i < (int)EventMsg.MSG_TYPE.MSG_MAX; i++)
			{
				UpdateEventButtonCounts((EventMsg.MSG_TYPE)i);
			}

			UpdateGridValues(grid);
		}

		/// <summary>
		/// Copies softpanel messages newer than the local queue's LastID from the shared queue,
		/// skipping filtered texts, then posts OnSoftpanelUpdate to the UI thread. It returns at
		/// once if the grid has no handle or another caller is already copying into _Softpanel.
		/// </summary>
		public void UpdateSoftpanelMessages()
		{
			// Check if the grid control handle is created.
			if (!gridControlSys.Created)
				return;

			// This update is so that when panel is first loaded, it displays existing softpanel messages.
			if (!Monitor.TryEnter(_Softpanel))
				return;

			// The shared queue is locked while it is scanned so that its entries and LastID stay
			// consistent during the copy.
			MessageQueues.Softpanel.Lock();

			// Equal LastIDs mean there is nothing new; the UI update is still posted, so counts
			// and grid are refreshed anyway.
			if (_Softpanel.LastID != MessageQueues.Softpanel.LastID)
			{
				Stack<SoftpanelMsg> stkNew = new Stack<SoftpanelMsg>(); // Stack reverses order, so this is compensated and order is kept (tested).

				// Walks backward from the newest entry and stops at the first id not above the
				// local LastID, so only the new tail is read. Example: shared ids 1 to 10 with a
				// local LastID of 7 push 10, 9 and 8; popping then adds 8, 9 and 10 in ascending
				// order.
				for (int i = MessageQueues.Softpanel.Count - 1; i >= 0; --i)
				{
					if (MessageQueues.Softpanel[i]._id <= _Softpanel.LastID)
						break;

					SoftpanelMsg msg = (SoftpanelMsg)MessageQueues.Softpanel[i];
					// Filtered messages are left out, but the walk continues past them to older
					// new messages.
					if (IsFilteredMessage(msg.displaymsg))
						continue;
					stkNew.Push(msg.Clone());
				}
				while (stkNew.Count > 0)
				{
					_Softpanel.Add(stkNew.Pop());
				}
			}

			MessageQueues.Softpanel.Unlock();
			Monitor.Exit(_Softpanel);

			// BeginInvoke needs the panel's handle; it queues OnSoftpanelUpdate with
			// gridControlSys as its sender.
			object[] oParams = new object[] { gridControlSys, EventArgs.Empty };
			BeginInvoke(new EventHandler(OnSoftpanelUpdate), oParams);
		}



		/// <summary>
		/// Same copy as UpdateSoftpanelMessages for operator messages, without the text filter; the
		/// UI step is OnMailUpdate, which updates no counts.
		/// </summary>
		public void UpdateOperatorMessages()
		{
			// Check if the grid control handle is created.
			if (!gridControlOp.Created)
				return;

			// This update is so that when panel is first loaded, it displays existing operator messages.
			if (!Monitor.TryEnter(_Operator))
				return;

			MessageQueues.Operator.Lock();

			if (_Operator.LastID != MessageQueues.Operator.LastID)
			{
				Stack<OperatorMsg> stkNew = new Stack<OperatorMsg>(); // Stack reverses order, so this is compensated and order is kept (tested).
				for (int i = MessageQueues.Operator.Count - 1; i >= 0; --i)
				{
					if (MessageQueues.Operator[i]._id <= _Operator.LastID)
						break;

					OperatorMsg msg = (OperatorMsg)MessageQueues.Operator[i];
					stkNew.Push(msg.Clone());
				}

				while (stkNew.Count > 0)
				{
					_Operator.Add(stkNew.Pop());
				}
			}

			MessageQueues.Operator.Unlock();
			Monitor.Exit(_Operator);

			object[] oParams = new object[] { gridControlOp, EventArgs.Empty };
			BeginInvoke(new EventHandler(OnMailUpdate), oParams);
		}

		/// <summary>
		/// Same copy for event messages, followed by OnEventUpdate, which also refreshes the event
		/// button counts.
		/// </summary>
		public void UpdateEventMessages()
		{
			// Check if the grid control handle is created.
			if (!gridControlEvent.Created)
				return;

			if (!Monitor.TryEnter(_Event))
				return;

			MessageQueues.Event.Lock();
			if (_Event.LastID != MessageQueues.Event.LastID)
			{
				Stack<EventMsg> stkNew = new Stack<EventMsg>(); // Stack reverses order, so this is compensated and order is kept (tested).
				for (int i = MessageQueues.Event.Count - 1; i >= 0; --i)
				{
					if (MessageQueues.Event[i]._id <= _Event.LastID)
						break;

					EventMsg msg = (EventMsg)MessageQueues.Event[i];
					stkNew.Push(msg.Clone());
				}

				while (stkNew.Count > 0)
				{
					_Event.Add(stkNew.Pop());
				}
			}
			MessageQueues.Event.Unlock();
			Monitor.Exit(_Event);

			object[] oParams = new object[] { gridControlEvent, EventArgs.Empty };
			BeginInvoke(new EventHandler(OnEventUpdate), oParams);
		}

        /// <summary>
        /// Case-insensitive substring test: lstMsgFilters is lower-cased at load and the message is
        /// lower-cased here. Example: with the filter "timeout", the text "Connection TIMEOUT" is
        /// filtered.
        /// </summary>
        private bool IsFilteredMessage(string msg)
        {
            if (lstMsgFilters.Count == 0)
                return false;
            msg = msg.ToLower();
            for (int i = 0; i < lstMsgFilters.Count; i++)
            {
                if (msg.IndexOf(lstMsgFilters[i]) != -1)
                    return true;
            }
            return false;
        }
		#endregion  

		#region External messages invoke from server
		/// <summary>
		/// Entry point for new data. It copies messages only for the tab currently shown, and not
		/// at all while closing, while hidden or before the tab control exists. The system log tab
		/// is never updated from here.
		/// </summary>
		public void OnUpdateData()
		{
			if (_closing)
				return;

			if (!Visible)
				return;

			if (!xtraTabControl1.Created)
				return;

			// Only update the table if this currently visible tab.
			if (xtraTabPageSys == xtraTabControl1.SelectedTabPage)
			{
				UpdateSoftpanelMessages();
			}
			else if (xtraTabPageOp == xtraTabControl1.SelectedTabPage)
			{
				UpdateOperatorMessages();
			}
			else if (xtraTabPageEvent == xtraTabControl1.SelectedTabPage)
			{
				UpdateEventMessages();
			}
		}

		/// <summary>
		/// Refreshes only the grid on the selected tab from its local queue, without copying new
		/// messages; the early returns are the same as in OnUpdateData.
		/// </summary>
		public void OnUpdateUI()
		{
			if (_closing)
				return;

			if (!Visible)
				return;

			if (!xtraTabControl1.Created)
				return;

			// Only update the table if this currently visible tab.
			if (xtraTabPageSys == xtraTabControl1.SelectedTabPage)
			{
				UpdateGridValues(gridControlSys);
			}
			else if (xtraTabPageOp == xtraTabControl1.SelectedTabPage)
			{
				UpdateGridValues(gridControlOp);
			}
			else if (xtraTabPageEvent == xtraTabControl1.SelectedTabPage)
			{
				UpdateGridValues(gridControlEvent);
			}
		}

		// This method is called when server message received; likely to select or de-select a tab, or display contents.
		public void OnMessage(string Message)
		{
            // Server commands select a tab only when that tab is enabled; any other message string
            // is ignored.
            if (Message == "ShowOperatorMsg")
            {
                if (OpMessageTab)
                {
                    xtraTabPageOp.Show();
                }
            }
            else if (Message == "ShowSystemMsg")
            {
                if (SoftpanelTab)
                {
                    xtraTabPageSys.Show();
                }
            }
        }
        #endregion

        #region IConsolePanel
        /// <summary>
        /// Dirty flag exposed through IConsolePanel; ReadWrite clears it after reading or writing.
        /// </summary>
        public bool IsDirty
        {
            get { return _Dirty; }
            set { _Dirty = value; }
        }

		int _CircuitIndex = -1;
		public int CircuitIndex { set { _CircuitIndex = value; } }

		public bool ReadOnly { get; set; }

		/// <summary>
		/// The actions popup is hidden from callers in design mode.
		/// </summary>
		public PopupMenu Actions
		{
			get
			{
				if (AppInfo.DesignMode)
					return null;
				else
					return popupMenuActions;
			}
		}


		#endregion

		#region IXmlNodeSerialize
        /// <summary>
        /// Reads the settings from node when Read is true, and otherwise appends them as child
        /// elements. Missing elements on read leave the current values. Both directions end with
        /// IsDirty false.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            FontConverter FontConv = new FontConverter();
            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(Read, node, this, "VisibleEx", true);
            Xml.ReadWritePropertyElement(Read, node, this, "SoftpanelTabText", _SoftpanelTabText);
            Xml.ReadWritePropertyElement(Read, node, this, "ShowSoftpanelFilters", true);
            if (Read)
            {
                // ShowNewEntries is read before NewMessageOrder because the order setter uses it
                // to decide whether to keep the focused row.
                XmlNode useNode = node.SelectSingleNode("ShowNewEntries");
                if (useNode != null)
                    ShowNewEntries = bool.Parse(useNode.InnerText);
                useNode = node.SelectSingleNode("NewMessageOrder");
                if (useNode != null)
                    NewMessageOrder = (MessageOrderType)Enum.Parse(NewMessageOrder.GetType(), useNode.InnerText);
                useNode = node.SelectSingleNode("TimeStampFormat");
                if (useNode != null)
                    TimeStampFormat = (TimeStampFormatType)Enum.Parse(TimeStampFormat.GetType(), useNode.InnerText);

                // Restoring the excluded types sets Checked on filter buttons, which raises their
                // handlers; suppressing undo here keeps these changes out of the undo history.
                SuppressFilterUndo = true;

                useNode = node.SelectSingleNode("SystemLogExcluded");
                // Saved exclusions are read before SystemLogTab, so turning the tab on below loads
                // the log with these types already excluded.
                if (useNode != null)
                    SysLogFilterExcludeTypes = new List<string> (useNode.InnerText.Split(',') );

                useNode = node.SelectSingleNode("SoftpanelExcluded");
                if (useNode != null)
                {
                    string s = useNode.InnerText;
                    if (!string.IsNullOrEmpty(s))
                    {
                        List<string> ltypes = new List<string>(s.Split(','));
                        foreach (string type in ltypes)
                        {
                            // The type string's position in MsgTypeStrings is taken as the enum
                            // value; a string that is not found gives -1, which
                            // GetSoftpanelMsgButton sends to the Other button.
                            SoftpanelMsg.MSG_TYPE msgtype = (SoftpanelMsg.MSG_TYPE)Array.IndexOf(SoftpanelMsg.MsgTypeStrings, type);
                            GetSoftpanelMsgButton(msgtype).Checked = true;
                        }
                    }
                    // Each Checked change above already rebuilt the filter through its handler;
                    // this call applies the final set once more and also runs when the element is
                    // empty.
                    UpdateSoftpanelFilters();
                }

				useNode = node.SelectSingleNode("EventExcluded");
				if (useNode != null)
				{
					string s = useNode.InnerText;
					if (!string.IsNullOrEmpty(s))
					{
						List<string> ltypes = new List<string>(s.Split(','));
						foreach (string type in ltypes)
						{
							EventMsg.MSG_TYPE msgtype = (EventMsg.MSG_TYPE)Array.IndexOf(EventMsg.MsgTypeStrings, type);
							GetEventMsgButton(msgtype).Checked = true;
						}
					}
					UpdateEventFilters();
				}

                SuppressFilterUndo = false;

                // System Log
                useNode = node.SelectSingleNode("SystemLogTab");
                // Goes through the property so that a visible system log tab is loaded now; the
                // softpanel and operator tabs below are set on the page directly.
                if (useNode != null)
                    SystemLogTab = bool.Parse(useNode.InnerText);

                // Softpanel messages
                useNode = node.SelectSingleNode("SoftpanelTab");
                if (useNode != null)
                    xtraTabPageSys.PageVisible = bool.Parse(useNode.InnerText);

                // Op Messages
                useNode = node.SelectSingleNode("OpMessageTab");
                if (useNode != null)
                    xtraTabPageOp.PageVisible = bool.Parse(useNode.InnerText);

                // Event viewer
                useNode = node.SelectSingleNode("EventViewerTab");
                // Goes through EventViewerTab so that the INI flag read in the constructor still
                // applies.
                if (useNode != null)
                    EventViewerTab = bool.Parse(useNode.InnerText);

                // Disable popup menus.                           
                useNode = node.SelectSingleNode("DisablePopupMenu");
                if (useNode != null)
                    DisablePopupMenu = bool.Parse(useNode.InnerText);

                useNode = node.SelectSingleNode("MessageFont");
                if (useNode != null)
                    MessageFont = (Font)FontConv.ConvertFromInvariantString(useNode.InnerText);
            }
            else
            {
                // Element names match the read side; booleans and enums are stored with ToString,
                // so bool.Parse and Enum.Parse can read them back.
                XmlNode useNode = node.OwnerDocument.CreateElement("ShowNewEntries");
                useNode.InnerText = _ShowNewEntries.ToString();
                node.AppendChild(useNode);
                useNode = node.OwnerDocument.CreateElement("NewMessageOrder");
                useNode.InnerText = _NewMessageOrder.ToString();
                node.AppendChild(useNode);
                useNode = node.OwnerDocument.CreateElement("TimeStampFormat");
                useNode.InnerText = _TimeStampFormat.ToString();
                node.AppendChild(useNode);

                // System Log
                useNode = node.OwnerDocument.CreateElement("SystemLogTab");
                useNode.InnerText = xtraTabPageSysLog.PageVisible.ToString();
                node.AppendChild(useNode);

                // Softpanel messages
                useNode = node.OwnerDocument.CreateElement("SoftpanelTab");
                useNode.InnerText = xtraTabPageSys.PageVisible.ToString();
                node.AppendChild(useNode);

                // Op Messages
                useNode = node.OwnerDocument.CreateElement("OpMessageTab");
                useNode.InnerText = xtraTabPageOp.PageVisible.ToString();
                node.AppendChild(useNode);

                // Event Viewer
                useNode = node.OwnerDocument.CreateElement("EventViewerTab");
                useNode.InnerText = xtraTabPageEvent.PageVisible.ToString();
                node.AppendChild(useNode);                

                // Disable popup menus.                           
                useNode = node.OwnerDocument.CreateElement("DisablePopupMenu");
                useNode.InnerText = _bDisablePopupMenu.ToString();
                node.AppendChild(useNode);

                useNode = node.OwnerDocument.CreateElement("MessageFont");
                useNode.InnerText = FontConv.ConvertToInvariantString(MessageFont);
                node.AppendChild(useNode);

                // Excluded types are saved as type strings joined by commas. Example: with Errors
                // and Warnings checked, two names are written with a comma between them; with none
                // checked, the element is empty and the read side skips it.
                useNode = node.OwnerDocument.CreateElement("SoftpanelExcluded");
                List<string> filterExcludedTypes = new List<string>();
                for (int i = 0; i < (int)SoftpanelMsg.MSG_TYPE.MSG_MAX; i++)
                {
                    SoftpanelMsg.MSG_TYPE type = (SoftpanelMsg.MSG_TYPE)i;
                    DevExpress.XtraEditors.CheckButton cb = GetSoftpanelMsgButton(type);
                    if (cb.Checked)
                    {
                        filterExcludedTypes.Add(SoftpanelMsg.GetTypeString(type));
                    }
                }
                useNode.InnerText = string.Join(",", filterExcludedTypes);
                node.AppendChild(useNode);

				useNode = node.OwnerDocument.CreateElement("EventExcluded");
				filterExcludedTypes.Clear();
				for (int i = 0; i < (int)EventMsg.MSG_TYPE.MSG_MAX; i++)
				{
					EventMsg.MSG_TYPE type = (EventMsg.MSG_TYPE)i;
					DevExpress.XtraEditors.CheckButton cb = GetEventMsgButton(type);
					if (cb.Checked)
					{
						filterExcludedTypes.Add(EventMsg.GetTypeString(type));
					}
				}
				useNode.InnerText = string.Join(",", filterExcludedTypes);
				node.AppendChild(useNode);

				useNode = node.OwnerDocument.CreateElement("SystemLogExcluded");
                // System log exclusions come from the saved list rather than from the buttons, so
                // types without a button in this session are kept.
                useNode.InnerText = string.Join(",", SysLogFilterExcludeTypes);
                node.AppendChild(useNode);
            }
            IsDirty = false;
        }
        #endregion

        #region Soft Panel Messages Filting
        /// <summary>
        /// Builds the softpanel grid filter from the checked buttons: each checked button adds
        /// [MsgTypeText] &lt;&gt; 'type', and clauses are joined with " And ". Example: with Warn
        /// and Errors checked, Warn's clause comes first, following the array order. If no button
        /// is checked, the filter is cleared.
        /// </summary>
        void UpdateSoftpanelFilters()
        {
            CheckButton[] cb_array = new CheckButton[] { checkButtonSysProc, checkButtonSysLimit, checkButtonSysWarn, checkButtonSysErrors, checkButtonSysOther};
            string filter = "";
            foreach (DevExpress.XtraEditors.CheckButton cb in cb_array)
            {
                SoftpanelMsg.MSG_TYPE type = (SoftpanelMsg.MSG_TYPE)cb.Tag;
                cb.Image = SoftpanelMsg.GetMsgTypeIcon(type, cb.Checked ? MSG_ICON_CHECK_TYPE.ICON_TYPE_CHECKED : MSG_ICON_CHECK_TYPE.ICON_TYPE_UNCHECKED);
                if (cb.Checked)
                {
                    string ftr = string.Format ("[MsgTypeText] <> '{0}'", SoftpanelMsg.GetTypeString(type));
                    if (0 < filter.Length)
                    {
                        filter += " And ";
                    }
                    filter += ftr;
                }
            }
            if (!string.IsNullOrEmpty(filter))
            {
                // The whole criteria string is kept as the first column's filter.
                gridView1.Columns[0].FilterInfo = new DevExpress.XtraGrid.Columns.ColumnFilterInfo(filter);
            }
            else
            {
                gridView1.Columns[0].ClearFilter();
            }
            // Focus is moved according to NewMessageOrder after the visible rows change.
            ShowCurrentEntry(gridView1);
        }

        /// <summary>
        /// Shared handler for the softpanel buttons: checked means excluded and is shown with
        /// strikeout. Every toggle marks the panel dirty, rebuilds the filter and, unless
        /// suppressed, records an undo step.
        /// </summary>
        void OnSoftpanelFilterButton(CheckButton btn)
        {
            if (btn.Checked)
                btn.Font = new System.Drawing.Font(btn.Font, FontStyle.Strikeout);
            else
                btn.Font = new System.Drawing.Font(btn.Font, FontStyle.Regular);
            IsDirty = true;
            UpdateSoftpanelFilters();
            if (!SuppressFilterUndo)
            {
                if (UndoManager != null)
                    UndoManager.Add (new UndoFilterButton (this, btn));
            }
        }

        private void checkButtonSysProc_CheckedChanged(object sender, EventArgs e)
        {
            OnSoftpanelFilterButton ((CheckButton) sender);
        }

        private void checkButtonSysLimit_CheckedChanged(object sender, EventArgs e)
        {
            OnSoftpanelFilterButton((CheckButton)sender);
        }

        private void checkButtonSysErrors_CheckedChanged(object sender, EventArgs e)
        {
            OnSoftpanelFilterButton((CheckButton)sender);
        }

        private void checkButtonSysWarn_CheckedChanged(object sender, EventArgs e)
        {
            OnSoftpanelFilterButton((CheckButton)sender);
        }

        private void checkButtonSysOther_CheckedChanged(object sender, EventArgs e)
        {
            OnSoftpanelFilterButton((CheckButton)sender);
        }
        #endregion

		/// <summary>
		/// Deletes the checked rows from the grid on the selected tab after a security check; the
		/// system log tab is excluded.
		/// </summary>
		private void menuActionRemove_ItemClick(object sender, ItemClickEventArgs e)
		{
            if (xtraTabControl1.SelectedTabPage == xtraTabPageSysLog)
                return;

            // SecurityHelper.CheckMenu decides whether removal may go ahead; a false result leaves
            // the grid untouched.
            if (!SecurityHelper.CheckMenu("MessagePanel: Remove Message", true))
            {
                return;
            }

            GridControl grid = (GridControl)xtraTabControl1.SelectedTabPage.Tag;
            ((DevExpress.XtraGrid.Views.Grid.GridView)grid.Views[0]).DeleteSelectedRows();
		}

		/// <summary>
		/// Prints the grid on the selected tab, the system log grid included.
		/// </summary>
		private void menuActionPrint_ItemClick(object sender, ItemClickEventArgs e)
		{
            GridControl grid = (GridControl)xtraTabControl1.SelectedTabPage.Tag;
            grid.Print();
		}

		/// <summary>
		/// Exports the selected grid to a text file and opens it with the shell's default program.
		/// Any failure, including a failed rename or export, is swallowed silently.
		/// </summary>
		private void menuViewAction_ItemClick(object sender, ItemClickEventArgs e)
		{
			GridControl grid = (GridControl)xtraTabControl1.SelectedTabPage.Tag;

			try
			{
				// GetTempFileName creates an empty .tmp file, which is renamed to .txt so that the
				// shell opens it as text.
				string path = Path.GetTempFileName();
				string fileName = Path.ChangeExtension(path, "txt");
				File.Move(path, fileName);
				GridViewHelper.ExportToFile(grid, fileName);
				Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
			}
			catch (Exception)
			{
				;
			}
		}

        /// <summary>
        /// Shows the focused event's action text in the rich edit control as HTML; a null row
        /// clears the control, and any exception's message is shown in its place.
        /// </summary>
        private void gridView3_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            try
            {
                EventMsg msg = (EventMsg)gridView3.GetRow(e.FocusedRowHandle);

                // Line breaks are turned into </br> tags, with "\r\n" replaced first so each pair
                // gives one break: "a\r\nb" becomes "a</br>b", and a lone "\n" or "\r" also gives
                // one.
                if (msg != null)
                {
					// Somehow \n\r is appended to the text of the msg.actions in the SQLite version. 
					// It seems fine in the SQL Server based version. It's likely that the SQLite DAL is generating 
					// a string with \n\r somewhere. I'll code around it by removing it from the msg.action property 
					// and don't set it back.
					string sDangerousMsgAction = msg.action.Replace("\r\n", "</br>");
					sDangerousMsgAction = sDangerousMsgAction.Replace("\n\r", "</br>");
					sDangerousMsgAction = sDangerousMsgAction.Replace("\n", "</br>");
					sDangerousMsgAction = sDangerousMsgAction.Replace("\r", "</br>");
					string sNewline = "<HTML>" + sDangerousMsgAction + "</HTML>";

                    richEditControl1.HtmlText = msg != null ? sNewline : "";
                }
                else
                    richEditControl1.HtmlText = "";
            }
            catch (Exception ex)
            {
                richEditControl1.HtmlText =  ex.Message;
            }


        }



        #region Event Filters
        /// <summary>
        /// Event-tab version of UpdateSoftpanelFilters, over the Gray, Yellow, Red, Green and
        /// Malformed buttons in that order.
        /// </summary>
        void UpdateEventFilters()
        {
            CheckButton[] cb_array = new CheckButton[] { checkButtonEventGray, checkButtonEventYellow, checkButtonEventRed, checkButtonEventGreen, checkButtonEventMalformed };
            string filter = "";
            foreach (CheckButton cb in cb_array)
            {
                EventMsg.MSG_TYPE type = (EventMsg.MSG_TYPE)cb.Tag;
                cb.Image = EventMsg.GetMsgTypeIcon(type, cb.Checked ? MSG_ICON_CHECK_TYPE.ICON_TYPE_CHECKED : MSG_ICON_CHECK_TYPE.ICON_TYPE_UNCHECKED);
                if (cb.Checked)
                {
                    string ftr = string.Format("[MsgTypeText] <> '{0}'", EventMsg.GetTypeString(type));
                    if (0 < filter.Length)
                    {
                        filter += " And ";
                    }
                    filter += ftr;
                }
            }
            if (!string.IsNullOrEmpty(filter))
            {
                gridView3.Columns[0].FilterInfo = new DevExpress.XtraGrid.Columns.ColumnFilterInfo(filter);
            }
            else
            {
                gridView3.Columns[0].ClearFilter();
            }
            ShowCurrentEntry(gridView3);
        }
        /// <summary>
        /// Shared handler for the event filter buttons, with the same strikeout, dirty, filter and
        /// undo steps as OnSoftpanelFilterButton.
        /// </summary>
        void OnEventFilterButton(CheckButton btn)
        {
            if (btn.Checked)
                btn.Font = new System.Drawing.Font(btn.Font, FontStyle.Strikeout);
            else
                btn.Font = new System.Drawing.Font(btn.Font, FontStyle.Regular);
            IsDirty = true;
            UpdateEventFilters();
            if (!SuppressFilterUndo)
            {
                if (UndoManager != null)
                    UndoManager.Add(new UndoFilterButton(this, btn));
            }
        }

        private void checkButtonEventGray_CheckedChanged(object sender, EventArgs e)
        {
            OnEventFilterButton((CheckButton)sender);
        }

        private void checkButtonEventYellow_CheckedChanged(object sender, EventArgs e)
        {
            OnEventFilterButton((CheckButton)sender);
        }

        private void checkButtonEventRed_CheckedChanged(object sender, EventArgs e)
        {
            OnEventFilterButton((CheckButton)sender);
        }

        private void checkButtonEventGreen_CheckedChanged(object sender, EventArgs e)
        {
            OnEventFilterButton((CheckButton)sender);
        }

        private void checkButtonEventMalformed_CheckedChanged(object sender, EventArgs e)
        {
            OnEventFilterButton((CheckButton)sender);
        }
        #endregion

        #region Undo
		/// <summary>
		/// Undo step for one filter button: both undo and redo flip the button's Checked state,
		/// since each toggle is its own inverse.
		/// </summary>
		private class UndoFilterButton : IUndoItem
		{
			private MessagesPanel _p = null;
			private CheckButton _cb = null;

			public UndoFilterButton (MessagesPanel p, CheckButton cb)
			{
				_p = p;
				_cb = cb;
			}

			public bool UndoRedo(bool Undo)
			{
				if (_cb == null)
					return false;

				// Suppressing undo around the flip lets the button's handler rebuild the filter
				// without recording a new undo step for the flip itself.
				_p.SuppressFilterUndo = true;
				_cb.Checked = !_cb.Checked;
				_p.SuppressFilterUndo = false;

				return true;
			}
		}
        #endregion

        /// <summary>
        /// Decides whether the actions popup opens: never in design mode or when popups are
        /// disabled, and over a grid only when the click is on a data row. Any exception cancels
        /// the menu.
        /// </summary>
        private void barManager1_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e)
        {
            if (AppInfo.DesignMode || _bDisablePopupMenu)
            {
                e.Cancel = true;
                return;
            }

            try
            {
                PopupHelper.FixFocusBehavior(this, sender, e);
                

                // The exact type check means only plain GridControl instances are hit-tested for a
                // row.
                if (e.Menu == popupMenuActions && e.Control.GetType() == typeof(GridControl))
                {
                    GridControl gc = e.Control as GridControl;
                    GridView gv = gc.MainView as GridView;

                    Point pWin = gv.GridControl.PointToClient(e.Position);
                    GridHitInfo hit = gv.CalcHitInfo(pWin);

                    // e.Position is in screen coordinates and is converted to grid client
                    // coordinates before the hit test.
                    e.Cancel = !hit.InRow;
                }
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

		/// <summary>
		/// Opens the event settings editor; the button is visible only in design mode.
		/// </summary>
		private void btnEventSettings_MouseClick(object sender, MouseEventArgs e)
		{
			EventSettingsEditor.Show();
		}

        #region SysLog Artifacts
        /// <summary>
        /// Grid data source of system log events; Load reads the whole log once and counts events
        /// per type for the filter buttons.
        /// </summary>
        private class SysLogEventCollection : BaseGridCollection
        {
            public SysLog SysLog = null;
            /// <summary>
            /// Event count per type key, filled during Load; GetTypeCount returns 0 for a type
            /// never seen.
            /// </summary>
            Dictionary<Int16, int> mapTypeCounts = new Dictionary<Int16, int>();

            public SysLogEventCollection() : base(typeof(SysLogEvent)) { }

            /// <summary>
            /// This function loads the System Log based off the current System Log file path
            /// </summary>
            public void Load(string FilePath)
            {
                // A new SysLog is created on each Load even if Open then fails, so SysLog is not
                // null after Load.
                SysLog = new SysLog();
                if (!SysLog.Open(FilePath))
                    return;

                int count = 0;
                // Sections and events are bounded by the counts in SysLog.Info; count runs across
                // all sections, so once dwNumEvents events have been added, later sections add
                // nothing.
                for (int i = 0; i < (int)(uint)SysLog.Info.dwNumSections; ++i) // Use SysLog info, otherwise when query events only SysLog.Info is updated and mNumSections would be zero. 
                {
                    IntPtr eventHandle = SysLog.GetFirstEventHandle(i);

                    // Within a section, reading ends when GetNextEvent returns false or the
                    // running total reaches dwNumEvents.
                    for (SysLogEvent evt = new SysLogEvent();
                        count < (int)(uint)SysLog.Info.dwNumEvents && SysLog.GetNextEvent (ref eventHandle, ref evt); 
                        evt = new SysLogEvent() ) // Event is being reused; need new one otherwise all who points to the same will have the same value after the call is saved.
                    {
                        count++;
                        Add(evt);

                        // Update type counts.
                        int typeCount = 0;
                        // TryGetValue leaves 0 for a new type, so the first event of a type stores
                        // 1.
                        mapTypeCounts.TryGetValue(evt.Type, out typeCount);
                        typeCount++;
                        mapTypeCounts[evt.Type] = typeCount;
                    }
                }
                // The log is closed once every event is in the collection; InitSysLog still reads
                // SysLog.mapTypeText afterwards.
                SysLog.Close();
            }

            public int GetTypeCount (Int16 Type)
            {
                int typeCount = 0;
                mapTypeCounts.TryGetValue(Type, out typeCount);
                return typeCount;
            }
        }
        #endregion

    }

}
