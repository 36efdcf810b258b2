/*
 * Shows limit data for channel lists as tabs in a grid. Each tab page's Tag holds a
 * LimitRecordCollection, and the grid is bound to the collection of the selected tab through
 * Records. The constructor builds one tab per channel group and sets up three fixed limit fields.
 * OnUpdateUI reads the global limit status, refreshes the current tab's values and redraws the
 * grid, while grid events format numbers and color limit cells. ReadWrite saves and restores
 * appearance, sort, precision and the channel lists as XML, rebuilding the tabs on read.
 * lockDataSource guards each swap of Records and each reallocation of a collection, and _Dirty
 * marks unsaved changes until ReadWrite clears it.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;
using Object = System.Object;

namespace Console.Panels
{
    [ConsolePanel]
    [DisplayNameLocalized(typeof(global::Panels.BRIRIBEX.Resource1), "BRIRIBEX_LIMITS")]
    public partial class BRIRIBEXLimitsPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IAutomationSupport
    {
        #region Constants
        /// <summary>
        /// OnUpdateUI also uses this value as its wait in milliseconds when a refresh is already
        /// running.
        /// </summary>
        internal const int MAX_USER_CHANS = 100;
        /// <summary>
        /// Upper bound on tab pages that CheckAddList enforces.
        /// </summary>
        internal const int MAX_LISTS = 5;
        #endregion Constants

        #region Variables
        /// <summary>
        /// Held while Records is swapped, rebound or refreshed, and while a tab's collection is
        /// freed and reallocated, so a refresh never sees a collection in the middle of a change.
        /// </summary>
        internal Object lockDataSource = new Object();
        /// <summary>
        /// Collection of the selected tab; it is reassigned from the page's Tag whenever the
        /// selection changes.
        /// </summary>
        internal LimitRecordCollection Records;
        internal LimitFieldList Fields = new LimitFieldList();
        /// <summary>
        /// Stays -1 until the constructor asks RDB for the "LimitStatus" handle.
        /// </summary>
        internal int LimitStatusHandle = -1;
        internal bool Processing = false;
        internal int NumUpdates = 0;
        /// <summary>
        /// sortMode, sortOrder and iSortCol hold the first sort key read from XML, and InitColumn
        /// applies it to the column whose absolute index matches iSortCol; -1 means no saved sort.
        /// </summary>
        internal DevExpress.XtraGrid.ColumnSortMode sortMode;
        internal DevExpress.Data.ColumnSortOrder sortOrder;
        internal int iSortCol = -1;
        /// <summary>
        /// Static, so every instance of this panel shares the last value that OnUpdateUI read.
        /// </summary>
        internal static double LimitStatusValue = 0.0;
        /// <summary>
        /// Set for the length of a refresh; a second OnUpdateUI call that sees it set waits and
        /// returns without refreshing.
        /// </summary>
        private bool bRefreshing = false;
        internal LimitChannelListRename tabRename = new LimitChannelListRename();
        /// <summary>
        /// Shown by CustomColumnDisplayText in place of a null numeric value.
        /// </summary>
        internal const string NO_VALUE = "----";
        private bool _ShowAllCircuits = true;
        private string _ID = "";
        private bool _Dirty = false;
        #endregion Variables

        #region Properties
        /// <summary>
        /// When false, the tab strip is hidden so only the selected list shows.
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(global::Panels.BRIRIBEX.Resource1), "BRIRIBEX_LIMITS_SHOW_ALL_CIRC")]
        [DescriptionLocalized(typeof(global::Panels.BRIRIBEX.Resource1), "BRIRIBEX_LIMITS_SHOW_ALL_CIRC_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowAllCircuits
        {
            get { return _ShowAllCircuits; }
            set
            {
                _ShowAllCircuits = value;
                // With a circuit set, tab index is the circuit number minus one: circuit 2 selects
                // the tab at index 1.
                if (_CircuitIndex > 0)
                {
                    xtraTabCtrl1.SelectedTabPageIndex = _CircuitIndex - 1;
                }
                xtraTabCtrl1.Visible = value;
                _Dirty = true;
            }
        }

        /// <summary>
        /// ID under which the panel is registered in AutomatedProperties.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                // The panel is taken out of AutomatedProperties while it still carries the old ID
                // and put back once the new ID is set.
                AutomatedProperties.Remove(this);

                _ID = value;

                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// Also sets the panel's own Font; each appearance setter invalidates the selected tab page
        /// so the new look is redrawn.
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CELL_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_FONT_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Font GridFont
        {
            get { return this.gridView1.Appearance.Row.Font; }
            set
            {
                this.Font = value;
                this.gridView1.Appearance.Row.Font = value;
                if (this.xtraTabCtrl1.SelectedTabPage != null) this.xtraTabCtrl1.SelectedTabPage.Invalidate();
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CELL_TEXT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_TEXT_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridTextColor
        {
            get { return this.gridView1.Appearance.Row.ForeColor; }
            set
            {
                this.gridView1.Appearance.Row.ForeColor = value;
                if (this.xtraTabCtrl1.SelectedTabPage != null) this.xtraTabCtrl1.SelectedTabPage.Invalidate();
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "EVEN_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_EVEN_ROW_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridEvenRowColor
        {
            get { return this.gridView1.Appearance.EvenRow.BackColor; }
            set
            {
                this.gridView1.Appearance.EvenRow.BackColor = value;
                if (this.xtraTabCtrl1.SelectedTabPage != null) this.xtraTabCtrl1.SelectedTabPage.Invalidate();
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ODD_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_ODD_ROW_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridOddRowColor
        {
            get { return this.gridView1.Appearance.OddRow.BackColor; }
            set
            {
                this.gridView1.Appearance.OddRow.BackColor = value;
                if (this.xtraTabCtrl1.SelectedTabPage != null) this.xtraTabCtrl1.SelectedTabPage.Invalidate();
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "HIGHLIGHT_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_HIGHLIGHT_ROW_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridHighlightRowColor
        {
            get { return this.gridView1.Appearance.FocusedRow.BackColor; }
            set
            {
                this.gridView1.Appearance.FocusedRow.BackColor = value;
                if (this.xtraTabCtrl1.SelectedTabPage != null) this.xtraTabCtrl1.SelectedTabPage.Invalidate();
                _Dirty = true;
            }
        }

        /// <summary>
        /// Format string used for values when Precision is set; it starts at two decimal places.
        /// </summary>
        private string _DecimalFormat = "F2";
        private RealtimeValue.PRECISION_TYPE _Precision = RealtimeValue.PRECISION_TYPE.NONE;
        /// <summary>
        /// The setter rebuilds the format as "F" plus the enum's integer value: a value of 3 gives
        /// "F3", so 1.23456 shows as "1.235". NONE leaves the format as it was.
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "DECIMAL_POINT")]
        [DescriptionLocalized(typeof(PanelsResources), "DECIMAL_POINT_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.PRECISION_TYPE Precision
        {
            get { return _Precision; }
            set
            {
                _Precision = value;
                if (_Precision != RealtimeValue.PRECISION_TYPE.NONE)
                    _DecimalFormat = "F" + ((int)_Precision).ToString();
                _Dirty = true;
            }
        }

        /// <summary>
        /// Starts true so the constructor's AddLimitFields skips the rights check; ReadWrite sets
        /// it to the Read flag and clears it when done.
        /// </summary>
        private bool _loading = true;
        #endregion Properties

        #region Functions

        #region Serialize/Deserialize
        /// <summary>
        /// Reads the panel from the node when Read is true, otherwise writes it into the node.
        /// Fields and APID go through shared helpers in both directions; the rest is handled by the
        /// branches below. Values are read through the property setters, which set _Dirty, but the
        /// last step clears _Dirty so a freshly loaded or saved panel counts as unchanged.
        /// </summary>
        public void ReadWrite(bool Read, System.Xml.XmlNode node)
        {
            _loading = Read;

            if (Read)
            {
                // Fields is cleared before reading so the file's fields replace, not extend, the
                // current list.
                Fields.Clear();
            }
            Fields.ReadWrite(Read, node);

            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");

            // Each element is optional; a missing one keeps the panel's current value.
            if (Read)
            {
                XmlNode gridfont = node.SelectSingleNode("GridFont");
                if (gridfont != null)
                {
                    FontConverter convert = new FontConverter();
                    this.GridFont = convert.ConvertFromInvariantString(gridfont.InnerText) as Font;
                }

                ColorConverter colorConverter = new ColorConverter();
                XmlNode gridtextcolor = node.SelectSingleNode("GridTextColor");
                if (gridtextcolor != null)
                {
                    this.GridTextColor = (Color)colorConverter.ConvertFromString(gridtextcolor.InnerText);
                }

                XmlNode gridevenrowcolor = node.SelectSingleNode("GridEvenRowColor");
                if (gridevenrowcolor != null)
                {
                    this.GridEvenRowColor = (Color)colorConverter.ConvertFromString(gridevenrowcolor.InnerText);
                }

                XmlNode gridoddrowcolor = node.SelectSingleNode("GridOddRowColor");
                if (gridoddrowcolor != null)
                {
                    this.GridOddRowColor = (Color)colorConverter.ConvertFromString(gridoddrowcolor.InnerText);
                }

                XmlNode gridhighlightrowcolor = node.SelectSingleNode("GridHighlightRowColor");
                if (gridhighlightrowcolor != null)
                {
                    this.GridHighlightRowColor = (Color)colorConverter.ConvertFromString(gridhighlightrowcolor.InnerText);
                }

                XmlNode showAllCircuits = node.SelectSingleNode("ShowAllCircuits");
                if (showAllCircuits != null)
                {
                    ShowAllCircuits = bool.Parse(showAllCircuits.InnerText);
                }

                XmlNode sortcol = node.SelectSingleNode("SortCol");
                if (sortcol != null)
                {
                    iSortCol = Int32.Parse(sortcol.InnerText);
                }
                // Sort order and mode are only read when a sort column was given.
                if (-1 != iSortCol)
                {
                    XmlNode sortorder = node.SelectSingleNode("SortOrder");
                    if (sortorder != null)
                    {
                        sortOrder = (DevExpress.Data.ColumnSortOrder)Enum.Parse(sortOrder.GetType(), sortorder.InnerText);
                    }
                    XmlNode sortmode = node.SelectSingleNode("SortMode");
                    if (sortmode != null)
                    {
                        sortMode = (DevExpress.XtraGrid.ColumnSortMode)Enum.Parse(sortMode.GetType(), sortmode.InnerText);
                    }
                }

                XmlNode precision = node.SelectSingleNode("Precision");
                if (precision != null)
                {
                    // Goes through the Precision setter so the decimal format follows the saved value.
                    Precision = (RealtimeValue.PRECISION_TYPE)Enum.Parse(typeof(RealtimeValue.PRECISION_TYPE), precision.InnerText);
                }

                // Columns are rebuilt after the sort state is read so InitColumn can apply it.
                InitializeColumns();

                XmlNodeList nodeChanLists = node.SelectNodes("ChannelLists/ChannelList");
                // Tabs from construction are dropped only when the file lists at least one channel
                // list; with none, the existing tabs stay.
                if (nodeChanLists.Count > 0) xtraTabCtrl1.TabPages.Clear();
                foreach (XmlNode nodeChanList in nodeChanLists)
                {
                    // Each list is created from its Label element and then fills itself from the
                    // rest of the node.
                    LimitsChannelList list = new LimitsChannelList(nodeChanList.SelectSingleNode("Label").InnerText, null);
                    list.ReadWrite(Read, nodeChanList);
                    AddChannelList(list);
                }

                // Needs at least one tab page, whether loaded here or kept from construction; the
                // first one becomes selected and its collection is bound to the grid.
                xtraTabCtrl1.SelectedTabPage = xtraTabCtrl1.TabPages[0];
                lock (lockDataSource)
                {
                    Records = (LimitRecordCollection)xtraTabCtrl1.SelectedTabPage.Tag;
                    gridControl1.DataSource = Records;
                }
            }

            else
            {

                XmlNode font = node.OwnerDocument.CreateElement("GridFont");
                FontConverter conv = new FontConverter();
                font.InnerText = conv.ConvertToInvariantString(this.GridFont);
                node.AppendChild(font);

                ColorConverter color = new ColorConverter();
                XmlNode gridtextcolor = node.OwnerDocument.CreateElement("GridTextColor");
                gridtextcolor.InnerText = color.ConvertToString(this.GridTextColor);
                node.AppendChild(gridtextcolor);

                XmlNode gridevenrowcolor = node.OwnerDocument.CreateElement("GridEvenRowColor");
                gridevenrowcolor.InnerText = color.ConvertToString(this.GridEvenRowColor);
                node.AppendChild(gridevenrowcolor);

                XmlNode gridoddrowcolor = node.OwnerDocument.CreateElement("GridOddRowColor");
                gridoddrowcolor.InnerText = color.ConvertToString(this.GridOddRowColor);
                node.AppendChild(gridoddrowcolor);

                XmlNode gridhighlightrowcolor = node.OwnerDocument.CreateElement("GridHighlightRowColor");
                gridhighlightrowcolor.InnerText = color.ConvertToString(this.GridHighlightRowColor);
                node.AppendChild(gridhighlightrowcolor);

                XmlNode showAllCircuits = node.OwnerDocument.CreateElement("ShowAllCircuits");
                showAllCircuits.InnerText = this.ShowAllCircuits.ToString();
                node.AppendChild(showAllCircuits);

                // Only the column with SortIndex 0, the first sort key, is saved, as its absolute
                // index with its order and mode.
                if (this.gridView1.SortedColumns != null)
                {
                    for (int sci = 0; sci < this.gridView1.SortedColumns.Count; ++sci)
                    {
                        if (this.gridView1.SortedColumns[sci].SortIndex == 0)
                        {
                            XmlNode sortcol = node.OwnerDocument.CreateElement("SortCol");
                            sortcol.InnerText = this.gridView1.SortedColumns[sci].AbsoluteIndex.ToString();
                            node.AppendChild(sortcol);
                            XmlNode sortorder = node.OwnerDocument.CreateElement("SortOrder");
                            sortorder.InnerText = this.gridView1.SortedColumns[sci].SortOrder.ToString();
                            node.AppendChild(sortorder);
                            XmlNode sortmode = node.OwnerDocument.CreateElement("SortMode");
                            sortmode.InnerText = this.gridView1.SortedColumns[sci].SortMode.ToString();
                            node.AppendChild(sortmode);
                        }
                    }
                }

                // Saved as the enum name, which is what the read branch parses back.
                XmlNode precision = node.OwnerDocument.CreateElement("Precision");
                precision.InnerText = _Precision.ToString();
                node.AppendChild(precision);

                // Each tab's channel list writes its own element into ChannelLists, in tab order.
                XmlNode channelLists = node.OwnerDocument.CreateElement("ChannelLists");
                foreach (XtraTabPage page in this.xtraTabCtrl1.TabPages)
                {
                    ((LimitRecordCollection)page.Tag).Channels.ReadWrite(Read, channelLists);
                }
                node.AppendChild(channelLists);
            }

            this._loading = false;
            _Dirty = false;
        }
        #endregion Serialize/Deserialize

        /// <summary>
        /// Adds a tab for a channel group, selects it and binds its collection to the grid. A
        /// substring group first asks the user for text: Cancel or blank text returns without
        /// adding a tab or setting _Dirty. Entering "ABC" makes a group labelled "S: ABC" with a
        /// title built from the localized format.
        /// </summary>
        private void AddGroupList(LimitChannelGroup group)
        {
            lock (this.lockDataSource)
            {
                if (LimitChannelGroup.GROUP_TYPE.SUBSTRING == group.GroupType)
                {
                    PromptStringDlg dlg = new PromptStringDlg(rm.GetString("DLG_TITLE_PROMPT_SUBSTRING"), rm.GetString("DLG_CAPTION_PROMPT_SUBSTRING"), "");
                    DialogResult res = dlg.ShowDialog(this);
                    String text = dlg.TextResult.Trim();
                    if (DialogResult.OK != res || String.IsNullOrEmpty(text))
                        return;
                    String label = String.Format("S: {0}", text);
                    String title = String.Format(rm.GetString("FMT_TAB_TITLE_GROUP_SUBSTRING"), text);
                    group = new LimitChannelGroup(label, title);
                }
                // The group supplies its channel list for the current circuit, and the new tab is
                // selected before Records is rebound to it.
                xtraTabCtrl1.SelectedTabPage = AddChannelList(group.GetChannelListByCircuit());
                this.Records = (LimitRecordCollection)xtraTabCtrl1.SelectedTabPage.Tag;
                gridControl1.DataSource = Records;
            }
            _Dirty = true;
        }

        /// <summary>
        /// Sets up the designer controls and the channel groups, gets the RDB handle for the global
        /// limit status, then adds one tab per channel group and the fixed limit fields. The panel
        /// starts read-only.
        /// </summary>
        public BRIRIBEXLimitsPanel()
        {
            InitializeComponent();
            LimitsChannelList.InitGroups();
            short dynFlag = -1;
            RDB.RDBGetHandle("LimitStatus", "dEU", ref dynFlag, ref LimitStatusHandle);
            gridView1.RowCellStyle += gridView1_RowCellStyle;
            gridView1.CustomColumnDisplayText += gridView1_CustomColumnDisplayText;
            LimitsChannelList defaultList = new LimitsChannelList("BRIRIBEX Limits", null);
            foreach (LimitChannelGroup group in LimitsChannelList.ChannelGroups.Values)
            {
                AddGroupList(group);
            }

            // Runs while _loading is still true, so the rights check is skipped and the fields are
            // always set here.
            AddLimitFields();
            tabRename.Renamed += new EventHandler(tabRename_TabRenamed);
            Load += new EventHandler(BRIRIBEXLimitsPanel_Load);

            ReadOnly = true;
        }

        /// <summary>
        /// Close buttons are hidden on every tab while the panel is read-only, and the tab
        /// control's custom header buttons are always hidden.
        /// </summary>
        void BRIRIBEXLimitsPanel_Load(object sender, EventArgs e)
        {
            foreach (XtraTabPage page in xtraTabCtrl1.TabPages)
            {
                page.ShowCloseButton = ReadOnly ? DevExpress.Utils.DefaultBoolean.False : DevExpress.Utils.DefaultBoolean.True;
            }

            // Hide the custom header buttons
            foreach (var button in this.xtraTabCtrl1.CustomHeaderButtons)
            {
                ((CustomHeaderButton)button).Visible = false;
            }
        }

        /// <summary>
        /// Replaces the display text of numeric cells. A null value shows as "----". A field
        /// flagged ApplyPrecision is formatted with the record's own format when Precision's
        /// integer value is -1, otherwise with the panel's format: 3.14159 with "F2" shows "3.14".
        /// String records and unmatched columns keep the grid's text. Any exception is swallowed,
        /// leaving the default text.
        /// </summary>
        void gridView1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            try
            {
                // ListSourceRowIndex indexes the bound collection directly, which is Records.
                LimitRecord record = Records[e.ListSourceRowIndex];
                if (record != null)
                {
                    if (!record.IsString)
                    {
                        LimitField field = record.GetFieldFromAbsColIndex(e.Column.AbsoluteIndex);
                        if (field != null)
                        {
                            if (e.Value == null)
                            {
                                e.DisplayText = NO_VALUE;
                            }
                            else if(field.CheckFlag(LimitField.FlagBits.ApplyPrecision) && !String.IsNullOrEmpty(record.DecimalFormat))
                            {
                                double value = (double)e.Value;
                                String format = (-1 == (int)_Precision) ? record.DecimalFormat : this._DecimalFormat;
                                e.DisplayText = value.ToString(format);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Colors cells per row. For fields flagged ApplyLimitColor, when limits-active, limit
        /// status, both user fields and the value are all present, UserField1 is taken as the low
        /// limit and UserField2 as the high. A value on or beyond either limit is light red, one
        /// strictly inside is light green: with low 10 and high 20, 10 and 20 are red and 15 is
        /// green.
        /// </summary>
        void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            LimitRecord record = gridView1.GetRow(e.RowHandle) as LimitRecord;
            if (record == null)
                return;
            LimitField field = record.GetFieldFromAbsColIndex(e.Column.AbsoluteIndex);
            if (field == null)
                return;
            if (true == field.CheckFlag(LimitField.FlagBits.ApplyLimitColor))
            {
                object oLimitsActive = record.GetInternalValue(LimitRecord.RequiredFields.LimitsActive);
                object oLimitStatus = record.GetInternalValue(LimitRecord.RequiredFields.LimitStatus);
                if (oLimitsActive != null && oLimitStatus != null &&
                    record.UserField1 != null && record.UserField2 != null && record.Value != null)
                {
                    double dLow = (double)record.UserField1;
                    double dHigh = (double)record.UserField2;
                    double dValue = (double)record.Value;
                    if (dLow >= dValue || dHigh <= dValue)
                    {
                        e.Appearance.BackColor = Color.FromArgb(255, 255, 127, 127);
                    }
                    else
                    {
                        e.Appearance.BackColor = Color.FromArgb(255, 144, 238, 144);
                    }
                }
            }
            else if (true == field.CheckFlag(LimitField.FlagBits.ApplyDQLimitColor))
            {
                // For data-quality fields, bit 0x2 turns coloring on and bit 0x1 picks yellow over
                // light gray: status 3 gives yellow, 2 gives gray, 1 leaves the cell as it is.
                object oDataQualityStatus = record.GetInternalValue(LimitRecord.RequiredFields.DataQualityStatus);
                if (oDataQualityStatus != null)
                {
                    Int16 iDQStatus = (Int16)oDataQualityStatus;
                    if ((0x0002 & iDQStatus) != 0)
                    {
                        e.Appearance.BackColor = ((0x0001 & iDQStatus) != 0) ? Color.Yellow : Color.LightGray;
                    }
                }
            }
        }

        /// <summary>
        /// Periodic refresh. Skips until the grid has a window handle and skips a call that
        /// overlaps a running refresh. Under the lock it reads the global limit status into
        /// LimitStatusValue, reads new values only for the selected tab's records, then asks the
        /// grid to redraw from its data source.
        /// </summary>
        public void OnUpdateUI()
        {
            if (false == gridControl1.IsHandleCreated)
            {
                return;
            }
            if (bRefreshing)
            {
                System.Threading.Thread.Sleep(MAX_USER_CHANS);
                return;
            }

            lock(lockDataSource)
            {
                bRefreshing = true;

                // Read the globals
                short iStatus = 0;
                RDB.RDBRead(LimitStatusHandle, ref LimitStatusValue, ref iStatus, 8);

                if (null != Records && Records.Count > 0)
                {
                    Records.ReadValues();
                }

                // Update the grids
                gridControl1.RefreshDataSource();

                bRefreshing = false;
            }
        }

        /// <summary>
        /// Rebinds the grid to the newly selected tab's collection; a null page leaves the binding
        /// unchanged.
        /// </summary>
        void OnSelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            lock (lockDataSource)
            {
                if (e.Page != null)
                {
                    Records = (LimitRecordCollection)e.Page.Tag;
                    gridControl1.DataSource = Records;
                }
            }
        }

        /// <summary>
        /// Close buttons are shown on every tab only while more than one tab exists, so the last
        /// tab cannot be closed.
        /// </summary>
        private void UpdateTabPages()
        {
            // Update the close button visibility
            foreach (XtraTabPage page in xtraTabCtrl1.TabPages)
            {
                if (xtraTabCtrl1.TabPages.Count > 1)
                {
                    page.ShowCloseButton = DevExpress.Utils.DefaultBoolean.True;
                }
                else
                {
                    page.ShowCloseButton = DevExpress.Utils.DefaultBoolean.False;
                }
            }
        }
        /// <summary>
        /// Builds a record collection with one record per channel name, allocates it for the
        /// current circuit index and stores it in a new tab's Tag under a translated, bold label.
        /// The tab is returned but not selected; callers select it.
        /// </summary>
        private XtraTabPage AddChannelList(LimitsChannelList list)
        {
            LimitRecordCollection records = new LimitRecordCollection(list, Fields);
            foreach (String sChan in list)
            {
                LimitRecord record = new LimitRecord();
                record.Name = sChan;
                records.Add(record);
            }
            records.Alloc(_CircuitIndex);
            XtraTabPage tabPage = xtraTabCtrl1.TabPages.Add(Shared.Translate.TranslateString(list.Label));
            tabPage.Tag = records;
            tabPage.Appearance.Header.Font = new System.Drawing.Font(tabPage.Font, FontStyle.Bold);
            UpdateTabPages();
            return tabPage;
        }

        /// <summary>
        /// Passes display label and units changes to every tab's collection, not only the selected
        /// one; other messages are ignored.
        /// </summary>
        public void OnMessage(string s)
        {
            if (s == "DisplayLabelTypeChanged")
            {
                foreach (XtraTabPage page in xtraTabCtrl1.TabPages)
                {
                    ((LimitRecordCollection)page.Tag).UpdateLabels();
                }
            }
            else if (s == "DisplayUnitsTypeChanged")
            {
                foreach (XtraTabPage page in xtraTabCtrl1.TabPages)
                {
                    ((LimitRecordCollection)page.Tag).UpdateUnits();
                }
            }
        }

        public void OnUpdateData()
        {
        }

        public bool IsDirty
        {
            get { return _Dirty; }
            set { _Dirty = value; }
        }

        /// <summary>
        /// -1 means no circuit; AddChannelList and AddLimitFields allocate new collections with
        /// this value.
        /// </summary>
        private int _CircuitIndex = -1;
        /// <summary>
        /// Setting -1 only stores it. Any other value frees and reallocates every tab's collection
        /// for that circuit, one tab at a time under the lock, and a positive value also selects
        /// tab index value minus one.
        /// </summary>
        public int CircuitIndex
        {
            set
            {
                _CircuitIndex = value;

                if (_CircuitIndex != -1)
                {
                    foreach (XtraTabPage page in this.xtraTabCtrl1.TabPages)
                    {
                        lock (lockDataSource)
                        {
                            LimitRecordCollection limit = (LimitRecordCollection)page.Tag;
                            limit.Free();
                            limit.Alloc(_CircuitIndex);
                        }
                    }

                    if (_CircuitIndex > 0)
                    {
                        xtraTabCtrl1.SelectedTabPageIndex = _CircuitIndex - 1;
                    }
                }
            }
        }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Context menu for the grid; barManager1_QueryShowPopupMenu decides when it may open.
        /// </summary>
        public PopupMenu Actions
        {
            get { return popupMenuActions; }
        }

        /// <summary>
        /// Column at absolute index 1, the Value column as built by InitializeColumns, can be
        /// neither sorted nor filtered. All columns are read-only and fixed in place, and the saved
        /// sort is applied only to the column matching iSortCol.
        /// </summary>
        private void InitColumn(GridColumn col, int iVisibleIndex)
        {
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            col.OptionsColumn.AllowMove = false;
            col.OptionsColumn.AllowSort = (col.AbsoluteIndex == 1) ? DevExpress.Utils.DefaultBoolean.False : DevExpress.Utils.DefaultBoolean.True;
            col.OptionsFilter.AllowFilter = (col.AbsoluteIndex != 1) ? true : false;
            col.OptionsColumn.ReadOnly = true;
            col.Visible = true;
            col.VisibleIndex = iVisibleIndex;
            if (col.AbsoluteIndex == iSortCol)
            {
                col.SortMode = sortMode;
                col.SortOrder = sortOrder;
            }
        }
        /// <summary>
        /// Rebuilds the grid's columns: Label at index 0, Value at 1, then one UserFieldN column
        /// per entry in Fields, captioned by that entry. With the three fixed fields, "Low Limit"
        /// binds to UserField1, "High Limit" to UserField2 and "Limit Status" to UserField3,
        /// matching the low and high limits that gridView1_RowCellStyle reads.
        /// </summary>
        private void InitializeColumns()
        {
            // If a column is currently the first sort key, its index replaces iSortCol before the
            // columns are cleared.
            foreach (GridColumn col in this.gridView1.SortedColumns)
            {
                if (col.SortIndex == 0)
                {
                    iSortCol = col.AbsoluteIndex;
                }
            }
            this.gridView1.Columns.Clear();
            int i = 0;
            GridColumn col0 = this.gridView1.Columns.AddField("Label");
            InitColumn(col0, i++);
            GridColumn col1 = this.gridView1.Columns.AddField("Value");
            InitColumn(col1, i++);
            for (int j = 0; j < Fields.Count; ++j)
            {
                String header = Fields[j];
                String name = String.Format("UserField{0}", j + 1);
                GridColumn col = this.gridView1.Columns.AddField(name);
                col.Caption = header;
                InitColumn(col, i++);
            }
        }
        /// <summary>
        /// Sets the three fixed limit fields, rebuilds the columns and reallocates every tab's
        /// collection with the new fields. Outside of loading, it returns without change unless the
        /// user has the "Manage Fields" right.
        /// </summary>
        private void AddLimitFields()
        {
            // Only allow the change if the user has "Manage Fields" rights
            if ((true == !this._loading) && (false == SecurityHelper.CheckMenu("BRIRIBEXLimitsPanel: Manage Fields", true, null, false)))
            {
                return;
            }
            StringCollection scPriorFields = new StringCollection();
            scPriorFields.AddRange(Fields.ToArray());

            lock (lockDataSource)
            {
                Fields.Clear();
                Fields.Add("Low Limit");
                Fields.Add("High Limit");
                Fields.Add("Limit Status");

                InitializeColumns();
                foreach (XtraTabPage page in this.xtraTabCtrl1.TabPages)
                {
                    // Each collection is freed before its fields change and then allocated again
                    // for the current circuit.
                    LimitRecordCollection limit = (LimitRecordCollection)page.Tag;
                    limit.Free();
                    limit.SetUserFields(Fields);
                    limit.Alloc(_CircuitIndex);
                }
                _Dirty = true;
            }
        }

        #region Handlers
        /// <summary>
        /// Starts renaming the selected tab; tabRename_TabRenamed marks the panel dirty when the
        /// rename finishes.
        /// </summary>
        private void menuTabEditRename_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.tabRename.BeginRename(xtraTabCtrl1.SelectedTabPage);
        }

        private void tabRename_TabRenamed(object sender, EventArgs e)
        {
            _Dirty = true;
        }

        /// <summary>
        /// Returns true only when the user has the "Manage Lists" right and fewer than five tabs
        /// exist; at the cap it shows a message with the limit and returns false.
        /// </summary>
        private bool CheckAddList()
        {

            // Only allow the change if the user has "Manage Lists" rights
            if (false == SecurityHelper.CheckMenu("BRIRIBEXLimitsPanel: Manage Lists", true, null, false))
            {
                return false;
            }
            // Only allow 5 lists
            if (this.xtraTabCtrl1.TabPages.Count >= MAX_LISTS)
            {
                XtraMessageBox.Show(string.Format(rm.GetString("MSG_MAX_LISTS"), MAX_LISTS));
                return false;
            }
            return true;
        }

        #region Grid view item handlers
        /// <summary>
        /// A right click in the grid opens the actions menu at the mouse position.
        /// </summary>
        private void gridView1_MouseDown(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Right == e.Button)
            {
                popupMenuActions.ShowPopup(e.Location);
            }
        }
        #endregion Grid view item handlers

        /// <summary>
        /// Decides whether a context menu may open. A read-only panel cancels every menu. The
        /// actions menu on the grid opens only when the click hits a row. The tab menu is cancelled
        /// when the click is neither on a page header nor on the selected page; menus on other
        /// controls keep their default.
        /// </summary>
        private void barManager1_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e)
        {
            bool bValidMenu = false;

            // Fix the focus issue
            PopupHelper.FixFocusBehavior(this, sender, e);

            if (ReadOnly)
            {
                e.Cancel = true;
                return;
            }

            if (e.Menu == popupMenuActions && e.Control.GetType() == typeof(DevExpress.XtraGrid.GridControl))
            {
                Point pt = gridControl1.PointToClient(e.Position);
                GridHitInfo hi = gridView1.CalcHitInfo(pt);

                bValidMenu = hi.InRow;
                e.Cancel = !bValidMenu;
            }
            else if (e.Menu == popupMenuTabEdit && e.Control.GetType() == typeof(XtraTabControl))
            {
                Point pt = xtraTabCtrl1.PointToClient(e.Position);
                XtraTabHitInfo hi = xtraTabCtrl1.CalcHitInfo(pt);

                // Both conditions must hold to cancel, so a click on any header, or anywhere on
                // the selected page, still opens the menu.
                bool bCancelMenu = e.Menu == popupMenuTabEdit && hi.HitTest != XtraTabHitTest.PageHeader && hi.Page != xtraTabCtrl1.SelectedTabPage;
                e.Cancel = bCancelMenu;
            }
        }

        #endregion

        #endregion Functions
    }
}
