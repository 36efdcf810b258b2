/*
 * Shows one or more channel lists as tabs above a single shared grid. Each tab page's Tag holds a
 * RecordCollection built from a ChannelList and the shared Fields, and Records points at the
 * collection of the selected tab, which is bound to the grid. OnUpdateData reads values for that
 * collection and OnUpdateUI repaints the grid; both take lockDataSource with Monitor.TryEnter, so
 * a call made while an edit holds the lock does nothing. Adding, inserting (by drop or paste),
 * removing and moving channels, separators, renames and field selection all change the collections
 * under that lock and record undo items holding ChannelList snapshots. ReadWrite saves properties,
 * fields, lists and column widths to XML; on read it rebuilds the columns and then replaces the
 * tabs with the saved lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using Console.Shared;

namespace Console.Panels
{
    [ConsolePanelAttribute]
    [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LISTS")]
    public class ChannelListPanel : ConsolePanelBase, IXmlNodeSerialize, IConsolePanel, IUpdateHandles, IAutomationSupport
    {
        /// <summary>
        /// Permission checked through HasPermission before channels are added or removed.
        /// IsListReadOnly also tests it when no other permission is passed.
        /// </summary>
        internal const string PERMISSION_MODIFY_LIST = "ChannelListPanel: Modify List";
        /// <summary>
        /// Cap on records per list. onAddChannels and InsertChannels refuse a full list and trim
        /// the incoming names so the list ends at exactly this many records.
        /// </summary>
        internal const int MAX_USER_CHANS = 100;

        internal int NumUpdates;
        /// <summary>
        /// Filled by OnUpdateData from LimitStatusHandle. RowCellStyle treats a value below 0.5 as
        /// limit coloring switched off for every row. The field is static, so it is shared by every
        /// instance of the panel, and each instance's update overwrites it.
        /// </summary>
        internal static double LimitStatusValue;
        /// <summary>
        /// Saved primary sort order, paired with iSortCol. When columns are rebuilt, InitColumn
        /// applies it to the column whose AbsoluteIndex equals iSortCol.
        /// </summary>
        internal ColumnSortOrder sortOrder;
        /// <summary>
        /// Handle for the limit status value. The constructor resolves it, and OnUpdateData reads
        /// through it on each call.
        /// </summary>
        internal int LimitStatusHandle = -1;
        /// <summary>
        /// -1 means no primary sort column is known. ReadWrite reads SortOrder only when this is
        /// set. InitializeColumns refreshes it from the grid's current primary sort before
        /// rebuilding, and EnableSeparators clears the sort on that column.
        /// </summary>
        internal int iSortCol = -1;

        /// <summary>
        /// Names parsed from the text dragged over the grid; null means the current drag is
        /// refused. DragEnter fills it through validateDropData and DragLeave clears it. DragOver
        /// and DragDrop return early while it is null.
        /// </summary>
        private StringCollection _DragDropChannels;
        internal bool _DisplayHex;
        /// <summary>
        /// Point of the last mouse press on the grid. IsResizingColumn uses it to tell whether a
        /// held left button started in the column header panel.
        /// </summary>
        private Point _ptMouseDownLast;
        /// <summary>
        /// Record whose Value cell is being edited. ShowingEditor and ShownEditor set it, and
        /// ValidatingEditor reads its flags, string length limit, label and EU range.
        /// </summary>
        private Record _EditingRecord;
        /// <summary>
        /// Grid hit info for the point where the actions menu was opened. Paste requires it to be
        /// non-null and uses it as the insertion point, then resets it to null.
        /// </summary>
        private GridHitInfo _ActionsHitInfo;
        /// <summary>
        /// Circuit index passed to every FillList, Alloc and SortByOrder call. It stays -1 until
        /// CircuitIndex is set.
        /// </summary>
        private int _CircuitIndex = -1;

        internal static ComponentResourceManager rm = new ComponentResourceManager(typeof(PanelsResources));
        /// <summary>
        /// Caption of the label column, read once for the type from the INI and translated.
        /// InitializeColumns and addDefaultSelectedFields compare field names against this exact
        /// text to find the label field.
        /// </summary>
        private static string LabelColumnName = Translate.TranslateString(INI.Read("ChannelListPanelLabelTitle", "Label", ""));

        // [added at 4.2.53.50]
        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// Guards Records, the grid's data source and edits of the record collections. OnUpdateData
        /// and OnUpdateUI take it with Monitor.TryEnter, so while an edit holds it they skip their
        /// work for that call instead of blocking.
        /// </summary>
        internal object lockDataSource = new object();
        /// <summary>
        /// Field names chosen by the user. The same instance is handed to every RecordCollection.
        /// SetFields clears and refills it in place rather than replacing it, so existing
        /// collections see the new list.
        /// </summary>
        internal FieldList Fields = new FieldList();
        /// <summary>
        /// Collection bound to the grid for the selected tab. Tab changes, list additions,
        /// ReadWrite and undo reassign it. RemoveChannelList sets it to null when the last tab is
        /// removed.
        /// </summary>
        internal RecordCollection Records;

        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LIST_SHOW_TABS")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIST_SHOW_TABS_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowTabs
        {
            get { return _ShowTabs; }
            set
            {
                // Only the tab strip is hidden; every list stays loaded. _Dirty is the value
                // IsDirty reports, and each appearance and behavior setter in this class raises
                // it.
                _ShowTabs = value;
                xtraTabCtrl1.Visible = value;
                _Dirty = true;
            }
        }
        private bool _ShowTabs = true;

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LIST_SHOW_ORDER_COLUMN")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIST_SHOW_ORDER_COLUMN_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowOrderColumn
        {
            get { return _ShowOrderColumn; }
            set
            {
                _ShowOrderColumn = value;
                colOrder.Visible = value;
                _Dirty = true;
            }
        }

        private bool _ShowOrderColumn = true;

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CELL_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_FONT_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Font GridFont
        {
            // The getter reads the row font. The setter also sets the control's own font and the
            // header font, so rows and column headers match.
            get { return gridView1.Appearance.Row.Font; }
            set
            {
                base.Font = value;
                gridView1.Appearance.Row.Font = value;
                gridView1.Appearance.HeaderPanel.Font = value;

                // Only the selected tab page is repainted; other pages pick up the change when
                // they are next drawn.
                if (null != xtraTabCtrl1.SelectedTabPage)
                {
                    xtraTabCtrl1.SelectedTabPage.Invalidate();
                }

                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CELL_NUM_FORMAT")]
        [DescriptionLocalized(typeof(PanelsResources), "CELL_NUM_FORMAT_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public string CellNumericFormat
        {
            get { return _CellNumericFormat; }
            set
            {
                // Zero is formatted with the new string only to test it. An invalid standard
                // specifier throws FormatException here, before the field changes, so the old
                // format stays. "F3", for example, passes and shows 1.5 as 1.500.
                0d.ToString(value);
                _CellNumericFormat = value;
                gridView1.Invalidate();
                _Dirty = true;
            }
        }

        /// <summary>
        /// Empty means no custom format. When set, it takes priority over hex display and precision
        /// in both cell display and the popup set-value dialog, and it turns off hex rewriting in
        /// the in-place editor.
        /// </summary>
        private string _CellNumericFormat = "";

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CELL_TEXT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_TEXT_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridTextColor
        {
            get { return gridView1.Appearance.Row.ForeColor; }
            set
            {
                gridView1.Appearance.Row.ForeColor = value;
                if (null != xtraTabCtrl1.SelectedTabPage)
                {
                    xtraTabCtrl1.SelectedTabPage.Invalidate();
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LIST_VALUE_ALIGNMENT")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIST_VALUE_ALIGNMENT_DESC")]
        [ConsoleBrowsable(true, false)]
        public HORIZONTAL_ALIGNMENT ValueAlignment
        {
            get { return _ValueAlignment; }
            set
            {
                _ValueAlignment = value;
                // In the designer the change is pushed to the grid at once. At run time
                // RowCellStyle reads the field during the next repaint.
                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
                _Dirty = true;
            }
        }

        private HORIZONTAL_ALIGNMENT _ValueAlignment = HORIZONTAL_ALIGNMENT.Right;

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "EVEN_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_EVEN_ROW_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridEvenRowColor
        {
            get { return gridView1.Appearance.EvenRow.BackColor; }
            set
            {
                gridView1.Appearance.EvenRow.BackColor = value;

                if (null != xtraTabCtrl1.SelectedTabPage)
                {
                    xtraTabCtrl1.SelectedTabPage.Invalidate();
                }

                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ODD_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_ODD_ROW_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridOddRowColor
        {
            get { return gridView1.Appearance.OddRow.BackColor; }
            set
            {
                gridView1.Appearance.OddRow.BackColor = value;

                if (null != xtraTabCtrl1.SelectedTabPage)
                {
                    xtraTabCtrl1.SelectedTabPage.Invalidate();
                }

                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "HIGHLIGHT_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_HIGHLIGHT_ROW_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridHighlightRowColor
        {
            get { return gridView1.Appearance.FocusedRow.BackColor; }
            set
            {
                gridView1.Appearance.FocusedRow.BackColor = value;

                if (null != xtraTabCtrl1.SelectedTabPage)
                {
                    xtraTabCtrl1.SelectedTabPage.Invalidate();
                }

                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "DECIMAL_POINT")]
        [DescriptionLocalized(typeof(PanelsResources), "DECIMAL_POINT_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        public RealtimeValue.PRECISION_TYPE Precision     // -1 when not specified. Used for dynamic record creation.
        {
            get { return _Precision; }
            set
            {
                _Precision = value;

                // _UNDEFINED_ leaves _DecimalFormat unchanged, but display and set-value then
                // ignore it and use each record's own DecimalFormat. A defined precision is
                // appended to RealtimeValue.NumericFormatType: if that type is "F" and the
                // precision's value is 3, the format becomes "F3".
                if (RealtimeValue.PRECISION_TYPE._UNDEFINED_ != _Precision)
                {
                    _DecimalFormat = RealtimeValue.NumericFormatType + ((int)_Precision).ToString();
                }

                gridView1.Invalidate();
                _Dirty = true;
            }
        }
        /// <summary>
        /// Used only while Precision is defined. It stays "F2" until the first defined precision is
        /// assigned.
        /// </summary>
        private string _DecimalFormat = "F2";    // Number of decimal points (ie: "F1").
        private RealtimeValue.PRECISION_TYPE _Precision = RealtimeValue.PRECISION_TYPE._UNDEFINED_;

        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_EDIT_TYPE")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_EDIT_TYPE_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public CHANNEL_EDIT_TYPE EditType
        {
            get { return _EditType; }
            set
            {
                _EditType = value;
                // bReadOnly here means that some edit mode is on, so the column is read-only only
                // for None. Popup leaves the column writable but not editable in place, so changes
                // go through SetValue's dialog. Only Inplace allows the grid editor.
                bool bReadOnly = CHANNEL_EDIT_TYPE.None != value;
                // After InitializeColumns has rebuilt the columns for flexible fields, the column
                // may not exist, so its options are only touched when it is present.
                if (null != gridView1.Columns["Value"])
                {
                    gridView1.Columns["Value"].OptionsColumn.ReadOnly = !bReadOnly;
                    gridView1.Columns["Value"].OptionsColumn.AllowEdit = CHANNEL_EDIT_TYPE.Inplace == value;
                    // Closes an editor that may still be open under the previous mode.
                    gridView1.CloseEditor();
                }
                _Dirty = true;
            }
        }

        /// <summary>
        /// The constructor sets this to Inplace once the columns exist.
        /// </summary>
        private CHANNEL_EDIT_TYPE _EditType = CHANNEL_EDIT_TYPE.None;

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SEPARATOR_BACK_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "SEPARATOR_BACK_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color SeparatorBackColor
        {
            // Separators are grid groups on the SeparatorGroup column, so the group row appearance
            // is what draws separator rows.
            get { return gridView1.Appearance.GroupRow.BackColor; }
            set
            {
                gridView1.Appearance.GroupRow.BackColor = value;

                if (null != xtraTabCtrl1.SelectedTabPage)
                {
                    xtraTabCtrl1.SelectedTabPage.Invalidate();
                }

                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SEPARATOR_TEXT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "SEPARATOR_TEXT_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color SeparatorTextColor
        {
            get { return gridView1.Appearance.GroupRow.ForeColor; }
            set
            {
                gridView1.Appearance.GroupRow.ForeColor = value;

                if (null != xtraTabCtrl1.SelectedTabPage)
                {
                    xtraTabCtrl1.SelectedTabPage.Invalidate();
                }

                _Dirty = true;
            }
        }

        /// <summary>
        /// Write-only and not saved by ReadWrite. UseBackColor must be turned on, or the empty-area
        /// color is not applied.
        /// </summary>
        public Color PanelBackground
        {
            set
            {
                gridView1.Appearance.Empty.Options.UseBackColor = true;
                gridView1.Appearance.Empty.BackColor = value;
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_LIST_DISPLAY_HEX")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_LIST_DISPLAY_HEX_DESC")]
        public bool DisplayHex
        {
            // Hex affects the cell text, the text placed in the in-place editor, how typed input
            // is parsed, the editor mask and the popup dialog.
            get { return _DisplayHex; }
            set
            {
                _DisplayHex = value;
                // Repaints so CustomColumnDisplayText reformats every visible cell.
                gridView1.Invalidate();
                IsDirty = true;
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHANNEL_UNIT_SYSTEM")]
        [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_UNIT_SYSTEM_DESC")]
        [AutomationEnabled]
        public RealtimeValue.UNIT_SYSTEM_TYPE Units
        {
            // -1 means follow the system setting: OnDisplayUnitsChanged then reads the system's
            // display unit type. Any other value is cast straight to RDB.UNITSYSTEM and applied to
            // every record collection.
            get { return _Units; }
            set
            {
                _Units = value;
                if (unchecked((RealtimeValue.UNIT_SYSTEM_TYPE)(-1)) == value)
                {
                    OnDisplayUnitsChanged();
                }
                else
                {
                    RDB.UNITSYSTEM system = (RDB.UNITSYSTEM)value;
                    foreach (RecordCollection coll in _RecordCollections)
                    {
                        coll.UpdateUnits(system);
                    }
                }
                IsDirty = true;
            }
        }

        /// <summary>
        /// -1 is stored through an unchecked cast and marks "use the system display units";
        /// GetDisplayUnits and OnDisplayUnitsChanged test for it.
        /// </summary>
        internal RealtimeValue.UNIT_SYSTEM_TYPE _Units = unchecked((RealtimeValue.UNIT_SYSTEM_TYPE)(-1));

        /// <summary>
        /// CheckAddList refuses new tabs once this many exist.
        /// </summary>
        internal const int MAX_LISTS = 5;
        /// <summary>
        /// Read from the INI at construction. When false, rows within limits get no background
        /// instead of green.
        /// </summary>
        private bool _ShowGreenLimit = true;

        /// <summary>
        /// One collection per tab, in the order they were added; dragging tabs reorders the pages
        /// but not this list. The Units setter walks this list, while the other loops here walk the
        /// tab pages.
        /// </summary>
        private List<RecordCollection> _RecordCollections = new List<RecordCollection>();

        /// <summary>
        /// Text shown for a numeric cell whose value is null.
        /// </summary>
        internal const string NO_VALUE = "----";

        /// <summary>
        /// True keeps the designer's Label and Value columns as base columns, four in all. False,
        /// set once the user confirms the field dialog, keeps only Order and SeparatorGroup, and
        /// label and value appear as ordinary fields.
        /// </summary>
        internal bool bLabelValueColFixed = true;
        /// <summary>
        /// Widths keyed by column caption, ignoring case. InitializeColumns restores widths from
        /// it, and it supplies the old width for width-change undo.
        /// </summary>
        internal Dictionary<string, int> _ColumnWidths = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        [ConsoleBrowsableObjects]
        [ReadOnly(true)]
        public List<RecordCollection> ChannelLists { get { return _RecordCollections; } }

        /// <summary>
        /// Writing joins the width of every column, in the grid's column order, with commas, e.g.
        /// "48,75,150,90". Reading assigns the numbers back by position. It must therefore run
        /// after InitializeColumns has rebuilt the columns in the same order.
        /// </summary>
        private void ReadWriteColumnWidths(bool Read, XmlNode node)
        {
            if (Read)
            {
                string s = Xml.ReadChildElement<string>(node, "ColumnWidths", "");
                if (!string.IsNullOrEmpty(s))
                {
                    // Entries that do not parse still advance the position. "48,,150" sets column
                    // 0 to 48, leaves column 1 unchanged and sets column 2 to 150. Entries beyond
                    // the column count are ignored.
                    string[] ss = s.Split(new char[] { ',' });
                    int iVisibleColumn = 0;
                    foreach (var w in ss)
                    {
                        int i = 0;
                        if (int.TryParse(w, out i))
                        {
                            GridColumn col = gridView1.Columns[iVisibleColumn];
                            col.Width = i;
                            if (!string.IsNullOrEmpty(col.Caption))
                            {
                                // Columns with an empty caption get their width but no dictionary
                                // entry, since the dictionary is keyed by caption.
                                _ColumnWidths[col.Caption] = i;
                            }
                        }
                        iVisibleColumn++;
                        if (iVisibleColumn >= gridView1.Columns.Count)
                            break;
                    }
                    return;
                }
            }
            else
            {
                string s = "";
                foreach (GridColumn col in gridView1.Columns)
                {
                    if (!string.IsNullOrEmpty(s)) { s += ","; }
                    s += col.Width;
                }

                XmlElement xmlColWidths = node.OwnerDocument.CreateElement("ColumnWidths");
                Xml.WriteChildElement<string>(node, "ColumnWidths", s);
            }
        }

        /// <summary>
        /// Read and write share one method so the element set stays the same both ways. On read,
        /// property setters apply each value to the grid. Fields are read before InitializeColumns
        /// so the rebuilt columns match them, and lists come after the columns. Column widths are
        /// applied last, to the rebuilt columns.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");  // [added at 4.2.53.50]
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "ShowOrderColumn", true);
            Xml.ReadWritePropertyElement<HORIZONTAL_ALIGNMENT>(Read, node, this, "ValueAlignment", HORIZONTAL_ALIGNMENT.Right);
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "SeparatorTextColor", SeparatorTextColor);
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "SeparatorBackColor", SeparatorBackColor);
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "DisplayHex", false);
            // Must run before InitializeColumns on read.
            Fields.ReadWrite(Read, node);
            if (Read)
            {
                // Read straight into the field, defaulting to true when the element is absent.
                // This makes GetBaseNumCols correct before InitializeColumns runs.
                bLabelValueColFixed = Xml.ReadChildElement<bool>(node, "LabelValueColFixed", true);
                
                XmlNode n = node.SelectSingleNode("GridFont");
                if (null != n)
                {
                    var fc = new FontConverter();
                    // Invariant-culture text, matching the write below, so a layout saved under
                    // one culture reads back under another.
                    GridFont = fc.ConvertFromInvariantString(n.InnerText) as Font;
                }

                ColorConverter cc = new ColorConverter();
                XmlNode n1 = node.SelectSingleNode("GridTextColor");
                if (null != n1)
                {
                    // ConvertFromString accepts the text that ConvertToString writes below, such
                    // as a named color or an ARGB list.
                    GridTextColor = (Color)cc.ConvertFromString(n1.InnerText);
                }

                XmlNode n2 = node.SelectSingleNode("NumericFormat");
                if (null != n2)
                {
                    CellNumericFormat = n2.InnerText;
                }

                XmlNode n3 = node.SelectSingleNode("GridEvenRowColor");
                if (null != n3)
                {
                    GridEvenRowColor = (Color)cc.ConvertFromString(n3.InnerText);
                }

                XmlNode n4 = node.SelectSingleNode("GridOddRowColor");
                if (null != n4)
                {
                    GridOddRowColor = (Color)cc.ConvertFromString(n4.InnerText);
                }

                XmlNode n5 = node.SelectSingleNode("GridHighlightRowColor");
                if (null != n5)
                {
                    GridHighlightRowColor = (Color)cc.ConvertFromString(n5.InnerText);
                }

                XmlNode show = node.SelectSingleNode("ShowTabs");
                if (null != show)
                {
                    ShowTabs = bool.Parse(show.InnerText);
                }

                XmlNode editType = node.SelectSingleNode("EditType");
                if (null != editType)
                {
                    // Enum.Parse throws on a name that is not a CHANNEL_EDIT_TYPE member, which
                    // aborts the rest of the read.
                    EditType = (CHANNEL_EDIT_TYPE)Enum.Parse(typeof(CHANNEL_EDIT_TYPE), editType.InnerText);
                }
                else
                {
                    // Legacy
                    XmlNode setValue = node.SelectSingleNode("AllowSetValue");
                    // Consulted only when EditType is absent: true maps to Popup and false to
                    // None.
                    if (null != setValue)
                    {
                        var bSetValue = bool.Parse(setValue.InnerText);
                        EditType = bSetValue ? CHANNEL_EDIT_TYPE.Popup : CHANNEL_EDIT_TYPE.None;
                    }
                }

                XmlNode xmlSortCol = node.SelectSingleNode("SortCol");
                if (null != xmlSortCol)
                {
                    // AbsoluteIndex of the column that was primary sorted when saved. int.Parse
                    // throws on non-numeric text.
                    iSortCol = int.Parse(xmlSortCol.InnerText);
                }

                // Without a sort column the saved order is ignored, and sortOrder keeps its
                // current value.
                if (-1 != iSortCol)
                {
                    XmlNode xmlSortOrder = node.SelectSingleNode("SortOrder");
                    if (null != xmlSortOrder)
                    {
                        sortOrder = (ColumnSortOrder)Enum.Parse(sortOrder.GetType(), xmlSortOrder.InnerText);
                    }
                }

                XmlNode xmlPrecision = node.SelectSingleNode("Precision");
                if (null != xmlPrecision)
                {
                    Precision = (RealtimeValue.PRECISION_TYPE)Enum.Parse(typeof(RealtimeValue.PRECISION_TYPE), xmlPrecision.InnerText);
                }

                // Rebuilds the columns from the Fields just read and applies iSortCol and
                // sortOrder through InitColumn.
                InitializeColumns();

                XmlNodeList nodes = node.SelectNodes("ChannelLists/ChannelList");
                if (nodes.Count > 0)
                {
                    // Given the panel is created with one empty channel list, clear it for the persisted ones...
                    xtraTabCtrl1.TabPages.Clear();
                    // The tabs are cleared only when lists were saved. Otherwise the default list
                    // created by the constructor stays.
                    _RecordCollections.Clear();
                }

                foreach (XmlNode ChannelListNode in nodes)
                {
                    // HACK: This is temp as the label does not matter, but it MUST be non-null.
                    ChannelList list = new ChannelList(ChannelListNode.SelectSingleNode("Label").InnerText, null);
                    list.ReadWrite(Read, ChannelListNode);
                    // AddChannelList appends each tab, so tabs come back in their saved order.
                    AddChannelList(list);
                }

                // At least one tab exists here: either the saved lists or the constructor's
                // default.
                xtraTabCtrl1.SelectedTabPage = xtraTabCtrl1.TabPages[0];
                lock (lockDataSource)
                {
                    // Binding is redone explicitly under the lock. Separator groups are then
                    // expanded so they are visible after load.
                    Records = (RecordCollection)xtraTabCtrl1.SelectedTabPage.Tag;
                    gridControl1.DataSource = Records;
                    ExpandSeparators();
                }
            }
            else
            {
                Xml.WriteChildElement<bool>(node, "LabelValueColFixed", bLabelValueColFixed);
                XmlNode fontNode = node.OwnerDocument.CreateElement("GridFont");
                var fc = new FontConverter();
                fontNode.InnerText = fc.ConvertToInvariantString(GridFont);
                node.AppendChild(fontNode);
                
                ColorConverter cc = new ColorConverter();
                XmlNode colorNode = node.OwnerDocument.CreateElement("GridTextColor");
                colorNode.InnerText = cc.ConvertToString(GridTextColor);
                node.AppendChild(colorNode);

                XmlNode numFormatNode = node.OwnerDocument.CreateElement("NumericFormat");
                numFormatNode.InnerText = CellNumericFormat;
                node.AppendChild(numFormatNode);

                XmlNode evenRowNode = node.OwnerDocument.CreateElement("GridEvenRowColor");
                evenRowNode.InnerText = cc.ConvertToString(GridEvenRowColor);
                node.AppendChild(evenRowNode);

                XmlNode oddRowNode = node.OwnerDocument.CreateElement("GridOddRowColor");
                oddRowNode.InnerText = cc.ConvertToString(GridOddRowColor);
                node.AppendChild(oddRowNode);

                XmlNode highlightRowNode = node.OwnerDocument.CreateElement("GridHighlightRowColor");
                highlightRowNode.InnerText = cc.ConvertToString(GridHighlightRowColor);
                node.AppendChild(highlightRowNode);

                XmlNode showTabsNode = node.OwnerDocument.CreateElement("ShowTabs");
                showTabsNode.InnerText = ShowTabs.ToString();
                node.AppendChild(showTabsNode);

                XmlNode editTypeNode = node.OwnerDocument.CreateElement("EditType");
                editTypeNode.InnerText = EditType.ToString();
                node.AppendChild(editTypeNode);

                // Only the column with SortIndex 0 is saved. With no sort, no SortCol element is
                // written, and reading leaves iSortCol at -1.
                if(null != gridView1.SortedColumns)
                {
                    for(int i = 0; i < gridView1.SortedColumns.Count; i++)
                    {
                        if (0 == gridView1.SortedColumns[i].SortIndex) // primary sort
                        {
                            XmlNode sortColNode = node.OwnerDocument.CreateElement("SortCol");
                            // AbsoluteIndex is what InitColumn compares on read. It identifies the
                            // same column only if the fields and their order are unchanged.
                            sortColNode.InnerText = gridView1.SortedColumns[i].AbsoluteIndex.ToString();
                            node.AppendChild(sortColNode);

                            XmlNode sortOrderNode = node.OwnerDocument.CreateElement("SortOrder");
                            sortOrderNode.InnerText = gridView1.SortedColumns[i].SortOrder.ToString();
                            node.AppendChild(sortOrderNode);
                        }
                    }
                }
                
                XmlNode precisionNode = node.OwnerDocument.CreateElement("Precision");
                // Saved as the enum name, which the read side parses with Enum.Parse.
                precisionNode.InnerText = _Precision.ToString();
                node.AppendChild(precisionNode);

                XmlNode channelListsNode = node.OwnerDocument.CreateElement("ChannelLists");
                // Each tab's list appends its own ChannelList element in tab order, the order the
                // read loop restores.
                foreach (XtraTabPage tab in xtraTabCtrl1.TabPages)
                {
                    ((RecordCollection)tab.Tag).Channels.ReadWrite(Read, channelListsNode);
                }
                node.AppendChild(channelListsNode);
            }

            // Shared read and write for the unit system; the default -1 means follow the system
            // setting.
            Xml.ReadWritePropertyElement<RealtimeValue.UNIT_SYSTEM_TYPE>(Read, node, this, "Units", (RealtimeValue.UNIT_SYSTEM_TYPE)(-1));

            // Runs last, so on read the widths land on the columns rebuilt above.
            ReadWriteColumnWidths(Read, node);
        }

        private void itemGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Handles every group menu item built in InitGroups; the item's Tag carries its
            // ChannelGroup. First it requires the Manage Lists permission and fewer than MAX_LISTS
            // tabs.
            if (false == CheckAddList())
            {
                return;
            }

            ChannelGroup group = (ChannelGroup)e.Item.Tag;

            lock (lockDataSource)
            {
                // Substring and array-name items are templates, and the user's input builds a new
                // group from them. Entering "Temp" produces the query "S: Temp" and a tab title
                // from FMT_TAB_TITLE_GROUP_SUBSTRING. Other groups are used as they are.
                if (ChannelGroup.GROUP_TYPE.SUBSTRING == group.GroupType)
                {
                    // Prompt for query criteria
                    PromptStringDlg DlgSubString = new PromptStringDlg(PanelsResources.DLG_TITLE_PROMPT_SUBSTRING, PanelsResources.DLG_CAPTION_PROMPT_SUBSTRING, "");
                    DialogResult rc = DlgSubString.ShowDialog(this);
                    DlgSubString.TextResult.Trim();
                    // Cancel or empty input leaves the panel unchanged.
                    if (DialogResult.OK != rc || string.IsNullOrEmpty(DlgSubString.TextResult))
                    {
                        return;
                    }
                    string strSqlGroup = string.Format("S: {0}", DlgSubString.TextResult);
                    string strTabName = string.Format(PanelsResources.FMT_TAB_TITLE_GROUP_SUBSTRING, DlgSubString.TextResult);
                    group = new ChannelGroup(strSqlGroup, strTabName);
                }
                else if (ChannelGroup.GROUP_TYPE.ARRAYNAME == group.GroupType)
                {
                    // Prompt for qualifying array
                    const int iLength = 32 * 404;
                    StringBuilder sb = new StringBuilder(iLength);
                    // Any result other than 1 from the channel picker is treated as a cancel.
                    if (1 != Displays.SelectChannelNameEx("", sb, iLength, 0, INI.IsSolutionBcTS(), ""))
                    {
                        return;
                    }

                    string strArrayFilter = sb.ToString();
                    if (0 == strArrayFilter.Length)
                    {
                        return;
                    }

                    // A name with no array fields is refused with a message, since the array-name
                    // query needs an array.
                    if (RDB.RDBGetNumArrayFields(strArrayFilter) < 1)
                    {
                        XtraMessageBox.Show(PanelsResources.CHANNEL_LIST_ARRAY_REQUIRED);
                        return;
                    }

                    string strSqlGroup = string.Format("AN: {0}", strArrayFilter);
                    string strTabName = string.Format(PanelsResources.FMT_TAB_TITLE_GROUP_ARRAYNAME, strArrayFilter);
                    group = new ChannelGroup(strSqlGroup, strTabName);
                }

                // AddChannelList appends the tab at the end. Records is then taken from the new
                // page and bound to the grid.
                xtraTabCtrl1.SelectedTabPage = AddChannelList(group.GetChannelList());
                Records = xtraTabCtrl1.SelectedTabPage.Tag as RecordCollection;
                // bRemove is false: undo removes the tab at this index, and redo re-adds the same
                // ChannelList.
                UndoManager?.Add(new UndoChannelListAddRemove(this, Records.Channels, xtraTabCtrl1.SelectedTabPageIndex, false));
                gridControl1.DataSource = Records;
            }

            _Dirty = true;
        }

        private void InitGroups()
        {
            // Fills ChannelList.ChannelGroups, which the loop below reads.
            ChannelList.InitGroups();
            // Builds five category submenus. Each predefined group becomes a button in the submenu
            // for its GroupType, and groups of any other type get no button. Every button carries
            // its group in Tag and shares itemGroup_ItemClick.
            BarSubItem itemType = new BarSubItem(barManager1, PanelsResources.CHANNEL_LIST_TYPE);
            BarSubItem itemModule = new BarSubItem(barManager1, PanelsResources.CHANNEL_LIST_MODULE);
            BarSubItem itemDb = new BarSubItem(barManager1, PanelsResources.CHANNEL_LIST_DATABASE);
            BarSubItem itemProp = new BarSubItem(barManager1, PanelsResources.CHANNEL_LIST_HAS_PROPERTY);
            BarSubItem itemCircuit = new BarSubItem(barManager1, PanelsResources.CHANNEL_LIST_CIRCUIT);
            foreach (ChannelGroup group in ChannelList.ChannelGroups.Values)
            {
                switch (group.GroupType)
                {
                    case ChannelGroup.GROUP_TYPE.CHANTYPE:
                        {
                            BarButtonItem item = new BarButtonItem(barManager1, group.Label);
                            item.Tag = group;
                            item.ItemClick += new ItemClickEventHandler(itemGroup_ItemClick);
                            itemType.AddItem(item);
                        }
                        break;

                    case ChannelGroup.GROUP_TYPE.MODULE:
                        {
                            BarButtonItem item = new BarButtonItem(barManager1, group.Label);
                            item.Tag = group;
                            item.ItemClick += new ItemClickEventHandler(itemGroup_ItemClick);
                            itemModule.AddItem(item);
                        }
                        break;

                    case ChannelGroup.GROUP_TYPE.DATABASE:
                        {
                            BarButtonItem item = new BarButtonItem(barManager1, group.Label);
                            item.Tag = group;
                            item.ItemClick += new ItemClickEventHandler(itemGroup_ItemClick);
                            itemDb.AddItem(item);
                        }
                        break;

                    case ChannelGroup.GROUP_TYPE.WITHFIELD:
                        {
                            BarButtonItem item = new BarButtonItem(barManager1, group.Label);
                            item.Tag = group;
                            item.ItemClick += new ItemClickEventHandler(itemGroup_ItemClick);
                            itemProp.AddItem(item);
                        }
                        break;

                    case ChannelGroup.GROUP_TYPE.CIRCUIT:
                        {
                            BarButtonItem item = new BarButtonItem(barManager1, group.Label);
                            item.Tag = group;
                            item.ItemClick += new ItemClickEventHandler(itemGroup_ItemClick);
                            itemCircuit.AddItem(item);
                        }
                        break;
                }
            }

            menuItemAddGroup.AddItem(itemType);
            menuItemAddGroup.AddItem(itemModule);
            menuItemAddGroup.AddItem(itemDb);
            menuItemAddGroup.AddItem(itemProp);
            // The circuit submenu is shown only for BcTS solutions, although its buttons are
            // always created above.
            if (INI.IsSolutionBcTS())
                menuItemAddGroup.AddItem(itemCircuit);

            // Three template groups follow. Substring and array name prompt for input in
            // itemGroup_ItemClick; "A: " is used as it is.
            ChannelGroup groupSubString = new ChannelGroup("S: ", PanelsResources.MENU_GROUP_SUBSTRING);
            BarButtonItem itemNameSubstring = new BarButtonItem(barManager1, groupSubString.Label);
            itemNameSubstring.Tag = groupSubString;
            itemNameSubstring.ItemClick += new ItemClickEventHandler(itemGroup_ItemClick);
            menuItemAddGroup.AddItem(itemNameSubstring);

            ChannelGroup groupArrayName = new ChannelGroup("AN: ", PanelsResources.MENU_GROUP_ARRAYNAME);
            BarButtonItem itemArrayName = new BarButtonItem(barManager1, groupArrayName.Label);
            itemArrayName.Tag = groupArrayName;
            itemArrayName.ItemClick += new ItemClickEventHandler(itemGroup_ItemClick);
            menuItemAddGroup.AddItem(itemArrayName);

            ChannelGroup groupAll = new ChannelGroup("A: ", PanelsResources.MENU_GROUP_ALL);
            BarButtonItem itemAll = new BarButtonItem(barManager1, groupAll.Label);
            itemAll.Tag = groupAll;
            itemAll.ItemClick += new ItemClickEventHandler(itemGroup_ItemClick);
            menuItemAddGroup.AddItem(itemAll);
        }

        public ChannelListPanel()
        {
            // Must run first, because everything below uses the designer's controls.
            InitializeComponent();

            _ShowGreenLimit = INI.ShowGreenLimit();

            // In CAS solutions the group menus are not built, and both the group submenu and the
            // PID status list action are hidden.
            if (false == INI.IsSolutionCAS())
            {
                InitGroups();
            }
            else
            {
                menuActionAddPIDStatusList.Visibility = menuItemAddGroup.Visibility = BarItemVisibility.Never;
            }

            short sDataType = -1;
            // Resolves the limit status handle once; OnUpdateData reads through it on every call.
            RDB.RDBGetHandle("LimitStatus", "dEU", ref sDataType, ref LimitStatusHandle);

            gridView1.RowCellStyle += new RowCellStyleEventHandler(gridView1_RowCellStyle);
            gridView1.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(gridView1_CustomColumnDisplayText);
            gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);

            // Starts with one empty list, so Records and the grid's data source are set before any
            // layout is read. ReadWrite replaces it when saved lists exist.
            ChannelList list = new ChannelList("ChannelList1", null);
            XtraTabPage page = AddChannelList(list);
            Records = (RecordCollection)page.Tag;
            gridControl1.DataSource = Records;

            tabRename.Renamed += new EventHandler(tabRename_TabRenamed);

            // Seeds the width dictionary with the designer widths of the base columns.
            foreach (GridColumn col in gridView1.Columns)
            {
                _ColumnWidths[col.Caption] = col.Width;
            }

            this.Load += new EventHandler(ChannelListPanel_Load);

            gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(gridView1_ShowingEditor);
            gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(gridView1_ValidatingEditor);

            // [added at 4.2.53.50]
            this.HandleCreated += new EventHandler(ChannelListPanel_HandleCreated);
            this.HandleDestroyed += new EventHandler(ChannelListPanel_HandleDestroyed);

            gridView1.DataSourceChanged += new System.EventHandler(this.gridView1_DataSourceChanged);
            gridView1.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridView1_SelectionChanged);

            gridControl1.DragEnter += gridControl1_DragEnter;
            gridControl1.DragOver += gridControl1_DragOver;
            gridControl1.DragDrop += gridControl1_DragDrop;
            gridControl1.DragLeave += gridControl1_DragLeave;
            gridControl1.AllowDrop = true;

            gridView1.MouseDown += gridView1_MouseDown;

            if (!AppInfo.DesignMode)
            {
                // The context menu is attached only outside the designer. In the designer,
                // QueryShowPopupMenu cancels the actions menu and the Actions property supplies it
                // instead.
                barManager1.SetPopupContextMenu(gridControl1, popupMenuActions);
            }

            // Set after the columns exist so the setter updates the Value column; new panels start
            // with in-place editing.
            EditType = CHANNEL_EDIT_TYPE.Inplace;

            gridView1.ShownEditor += GridView1_ShownEditor;
            gridView1.CustomColumnSort += GridView1_CustomColumnSort;

            xtraTabCtrl1.MouseDown += XtraTabCtrl1_MouseDown;

            xtraTabCtrl1.MouseMove += XtraTabCtrl1_MouseMove;

            xtraTabCtrl1.DragOver += XtraTabCtrl1_DragOver;

            xtraTabCtrl1.DragDrop += XtraTabCtrl1_DragDrop;
            xtraTabCtrl1.AllowDrop = true;
        }

        private void gridView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A Ctrl-modified selection change in a selected panel reports the panel to MainFrame
            // as activated.
            if (!Selected)
                return;
            if (ModifierKeys.HasFlag(System.Windows.Forms.Keys.Control))
                MainFrame.PanelActivated(this, null);
        }

        /// <summary>
        /// Tab drag state set on mouse-down: the page pressed, the press point (Empty means no drag
        /// may start) and the starting index, which the undo item needs.
        /// </summary>
        XtraTabPage _pageTabMove = null;
        Point _ptTabMoveStart = Point.Empty;
        int _idxTabMoveStart = -1;

        private void XtraTabCtrl1_DragDrop(object sender, DragEventArgs e)
        {
            // The tab was already moved live during DragOver, so the drop only records an undo
            // item from the starting index to the final one.
            XtraTabControl ctrl = sender as XtraTabControl;
            int idxCurrent = ctrl.TabPages.IndexOf(_pageTabMove);
            UndoManager?.Add(new UndoItemTabMove(_pageTabMove, _idxTabMoveStart, idxCurrent));
            _Dirty = true;
        }

        private void XtraTabCtrl1_DragOver(object sender, DragEventArgs e)
        {
            XtraTabControl ctrl = sender as XtraTabControl;
            if (ctrl == null)
                return;

            // Drag coordinates are in screen space, so they are converted before hit testing.
            Point ptClient = ctrl.PointToClient(new Point(e.X, e.Y));
            XtraTabHitInfo xt = ctrl.CalcHitInfo(ptClient);
            if (null != xt.Page)
            {
                if (xt.Page != _pageTabMove)
                {
                    // The dragged tab follows the pointer. Hovering to the left uses the hovered
                    // index; hovering to the right adds one, the same adjustment UndoItemTabMove
                    // makes when moving forward. Dragging tab 1 over tab 3 gives idxMove 4.
                    int idxIn = ctrl.TabPages.IndexOf(_pageTabMove);
                    int idxOut = ctrl.TabPages.IndexOf(xt.Page);
                    int idxMove = idxOut < idxIn ? idxOut : idxOut + 1;
                    ctrl.TabPages.Move(idxMove, _pageTabMove);
                }

                // A move is offered only over a tab page; elsewhere the drag shows no drop.
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void XtraTabCtrl1_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only while the left button is held after a press on a page, and only
            // once the movement exceeds the system drag size, so ordinary clicks still select
            // tabs.
            if (e.Button == MouseButtons.Left && _ptTabMoveStart != Point.Empty)
            {
                if ((Math.Abs(e.X - _ptTabMoveStart.X) > SystemInformation.DragSize.Width) ||
                    (Math.Abs(e.Y - _ptTabMoveStart.Y) > SystemInformation.DragSize.Height))
                {
                    // User dragged..
                    xtraTabCtrl1.DoDragDrop(sender, DragDropEffects.Move);
                }
            }
        }

        private void XtraTabCtrl1_MouseDown(object sender, MouseEventArgs e)
        {
            XtraTabControl ctrl = sender as XtraTabControl;
            // The start point is cleared when the press misses every page, which keeps MouseMove
            // from starting a drag.
            _ptTabMoveStart = new Point(e.X, e.Y);
            XtraTabHitInfo xtHit = ctrl?.CalcHitInfo(_ptTabMoveStart);
            if (null == xtHit)
            {
                return;
            }

            _pageTabMove = xtHit.Page;
            if (null == xtHit.Page)
            {
                _ptTabMoveStart = Point.Empty;
            }

            // -1 when no page was hit.
            _idxTabMoveStart = xtraTabCtrl1.TabPages.IndexOf(xtHit.Page);
        }

        private void GridView1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only the label column is custom sorted here. Other columns return without Handled
            // and keep the grid's default sort.
            if (e.Column.AbsoluteIndex != colName.AbsoluteIndex)
                return;
            // The indexes are list-source indexes, so they address Records directly whatever the
            // current grid order.
            Record rec1 = Records[e.ListSourceRowIndex1];
            Record rec2 = Records[e.ListSourceRowIndex2];
            e.Result = SortHelper.CompareNatural(rec1.Label, rec2.Label);
            e.Handled = true;
        }

        private void GridView1_ShownEditor(object sender, EventArgs e)
        {
            // When the edit box appears
            GridView view = sender as GridView;
            // Only Value edits are tracked, and the record is kept for ValidatingEditor.
            if (view.FocusedColumn == view.Columns["Value"])
            {
                _EditingRecord = (Record)gridView1.GetFocusedRow();
                // Editor text is rewritten only for numeric records shown in hex without a custom
                // format, so the user edits the same form they see. Long values appear as "0x"
                // plus 16 hex digits: 255 becomes "0x00000000000000FF", and -1 becomes
                // "0xFFFFFFFFFFFFFFFF", which ValidatingEditor parses back to -1.
                if (!_EditingRecord.IsString && _CellNumericFormat.Length == 0 && _DisplayHex)
                {
                    TextEdit tb = view.ActiveEditor as TextEdit;
                    if (_EditingRecord.Flags.HasFlag(RDB.Flags.ULONG))
                    {
                        ulong l = Convert.ToUInt64(tb.Text);
                        tb.Text = _DisplayHex ? "0x" + l.ToString("X16") : l.ToString();
                    }
                    else if (_EditingRecord.Flags.HasFlag(RDB.Flags.LONG))
                    {
                        long l = Convert.ToInt64(tb.Text);
                        tb.Text = _DisplayHex ? "0x" + l.ToString("X16") : l.ToString();
                    }
                    else
                    {
                        double d = Convert.ToDouble(tb.Text);
                        // Doubles use the same hex helper as the cell display.
                        tb.Text = Displays.GetHexDisplayFormatString(d);
                    }
                }
            }
        }

        private void gridView1_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the location is kept; IsResizingColumn hit-tests it later.
            _ptMouseDownLast = e.Location;
        }

        private void AddChannels(StringCollection scNames)
        {
            // Appends names at the end of the list and is used when the grid is not sorted by
            // Order. Each record gets Order equal to the current count plus one, so three existing
            // records give new orders 4, 5 and so on. When separators exist, new records join the
            // last separator's group. The snapshot taken here, before the change, feeds the undo
            // item.
            ChannelList oldList = new ChannelList(Records.Channels);
            ChannelList.Separator lastSeparator = null;
            if (Records.Channels._Separators.Count > 0)
                lastSeparator = Records.Channels._Separators.Last();
            lock (lockDataSource)
            {
                for (int i = 0; i < scNames.Count; i++)
                {
                    Record gridRecord = new Record();
                    gridRecord.Name = scNames[i];
                    gridRecord.Order = Records.Count + 1;
                    if (lastSeparator != null)
                        gridRecord.SeparatorGroup = lastSeparator.SeparatorGroup;
                    // Each name goes into the ChannelList as well as the record collection,
                    // keeping the two in step.
                    Records.Channels.Add(gridRecord.Name);
                    Records.Add(gridRecord);
                }

                // Free and Alloc rebuild the data handles for the whole collection, new records
                // included, for the current circuit.
                Records.Free();
                Records.Alloc(_CircuitIndex);

                UndoManager?.Add(new UndoChannelListChange(this, oldList));
                _Dirty = true;
            }
        }

        private void InsertChannels(StringCollection scNames, GridHitInfo ghi)
        {
            // Inserts names at the drop or paste point while the grid is sorted by Order
            // ascending. Records after the insertion order shift up by the number of names, the
            // new records fill the gap, and the collection is re-sorted by Order.
            if (Records.Count >= MAX_USER_CHANS)
            {
                XtraMessageBox.Show(string.Format(PanelsResources.MSG_MAX_USER_LIST_FULL, MAX_USER_CHANS), Assembly.GetEntryAssembly().GetName().Name);
                return;
            }

            int count = scNames.Count;
            if (count + Records.Count > MAX_USER_CHANS)
            {
                // Trims to the cap by removing names from the end of scNames, which belongs to the
                // caller. With 98 records and 5 names, count becomes 2, the message reports 100, 2
                // and 5, and the loop below removes the last 3 names.
                count = MAX_USER_CHANS - Records.Count;
                XtraMessageBox.Show(string.Format(PanelsResources.MSG_MAX_USER_CHANS, MAX_USER_CHANS, count, scNames.Count));
                if (0 >= count)
                {
                    return;
                }

                for (int i = scNames.Count - count, j = 0; j < i; j++)
                {
                    scNames.RemoveAt(scNames.Count - 1);
                }
            }

            // This means that we are going below the last separator, so we need to insert the
            // channels in the last separator group
            bool bLastSeparatorGroup = ghi.HitTest == GridHitTest.RowBottom;

            // We will use the first separator group by default because
            // if we create a group at the bottom it also belongs to the first separator group
            int separatorGroup = 0;
            // Without separators every record stays in group 0. With separators, a RowBottom hit
            // picks the last separator's group and any other hit starts with the first separator's
            // group.
            if (Records.Channels._Separators.Count > 0)
            {
                ChannelList.Separator LastSeparator = Records.Channels._Separators.Last();
                ChannelList.Separator FirstSeparator = Records.Channels._Separators.First();
                separatorGroup = bLastSeparatorGroup ? LastSeparator.SeparatorGroup : FirstSeparator.SeparatorGroup;
            }

            ChannelList oldList = new ChannelList(Records.Channels);

            // Grid painting is suspended for the whole renumbering, so no half-shifted order is
            // drawn.
            gridControl1.BeginUpdate();
            lock (lockDataSource)
            {
                // The default is the Order of the last record, which appends; it is 0 for an empty
                // list.
                int iInsertOrder = Records.Count > 0 ? Records[Records.Count - 1].Order : 0;
                // A hit on a column header uses order 0, so every existing record shifts and the
                // new records take orders 1 to n.
                if (ghi.InColumn)
                {
                    // Add channels to the bottom
                    iInsertOrder = 0;
                }
                else if (ghi.InRow)
                {
                    // A non-null group row value means the hit was in a separator group, and that
                    // group's number overrides the default.
                    object oGroup = gridView1.GetGroupRowValue(ghi.RowHandle);
                    if (null != oGroup)
                    {
                        // Inside a group
                        separatorGroup = (int)oGroup;
                    }

                    // On a separator header row (negative handle) the names go at the start of
                    // that group. iInsertOrder becomes the Order of the record just before the
                    // group's first record, or 0 when the group starts the list.
                    if (ghi.RowHandle < 0 && 0 != separatorGroup)
                    {
                        // Insert channels between two separators
                        iInsertOrder = 0;
                        Record prev = null;
                        for (int i = 0; i < Records.Count; i++)
                        {
                            Record rec = Records[i];
                            if (rec.SeparatorGroup == separatorGroup)
                            {
                                if (null == prev)
                                    break;
                                else
                                {
                                    iInsertOrder = prev.Order;
                                    break;
                                }
                            }
                            prev = rec;
                        }
                    }
                    else
                    {
                        // Insert via dragging above an item
                        Record ghiRecord = Records[ghi.RowHandle];
                        // On a data row the new names follow the hit row. With orders 1 to 5 and
                        // two names dropped on row 3, rows 4 and 5 become 6 and 7, and the new
                        // records take 4 and 5.
                        if (null != ghiRecord)
                        {
                            iInsertOrder = ghiRecord.Order;
                        }
                    }
                }

                for (int i = 0; i < Records.Count; i++)
                {
                    Record rec = Records[i];
                    if (rec.Order > iInsertOrder)
                    {
                        // Shifts by the full name count, matching the orders handed out below.
                        rec.Order += scNames.Count;
                    }
                }

                for (int i = 0; i < scNames.Count; i++)
                {
                    Record gridRecord = new Record();
                    gridRecord.Name = scNames[i];
                    gridRecord.Order = iInsertOrder + i + 1;
                    gridRecord.SeparatorGroup = separatorGroup;
                    Records.Add(gridRecord);
                }

                // Re-sorts the collection by the new Order values for the current circuit.
                Records.SortByOrder(_CircuitIndex);

                UndoManager?.Add(new UndoChannelListChange(this, oldList));
                _Dirty = true;
            }

            gridControl1.EndUpdate();
        }

        private void gridControl1_DragDrop(object sender, DragEventArgs e)
        {
            // _DragDropChannels was parsed and checked in DragEnter; null means the drag was
            // refused.
            if (_DragDropChannels == null)
            {
                //Terminate if the data being dropped is not text
                e.Effect = DragDropEffects.None;
                return;
            }

            // Position-aware insertion is used only when Order is the primary sort and ascending.
            // Otherwise the drop point has no meaning for order, and the names are appended.
            if (gridView1.SortedColumns.IndexOf(colOrder) == 0 &&
                colOrder.SortOrder == ColumnSortOrder.Ascending)
            {
                GridControl grid = sender as GridControl;
                GridHitInfo ghi = gridView1.CalcHitInfo(grid.PointToClient(new Point(e.X, e.Y)));
                InsertChannels(_DragDropChannels, ghi);
            }
            else
                AddChannels(_DragDropChannels);

            XtraTabPage tp = xtraTabCtrl1.SelectedTabPage;
            // Refreshes the count suffix in the tab title. "Temps(4)" becomes "Temps(6)" after two
            // more channels, and a title without a suffix, such as "ChannelList1", gains one, e.g.
            // "(2)".
            string[] ss = tp.Text.Split(new char[] { '(' });
            tp.Text = ss[0] + "(" + Records.Count.ToString() + ")";
        }

        private bool validateDropData(DragEventArgs e)
        {
            // Only text drags are accepted.
            if (!e.Data.GetDataPresent(DataFormats.Text))
                return false;

            IDataObject data = e.Data;
            // Names are separated by ';' and empty entries are dropped, so "A;;B;" yields A and B.
            string[] names = ((string)(e.Data.GetData(DataFormats.Text))).Split(new char[] { ';' });
            _DragDropChannels = new StringCollection();
            for (int i = 0; i < names.Length; ++i)
                if (!string.IsNullOrEmpty(names[i]))
                    _DragDropChannels.Add(names[i]);

            // The whole drop is refused if any name is already in the list, or if no name remains.
            bool bChannelIncluded = false;
            foreach (string channel in _DragDropChannels)
            {
                bChannelIncluded = Records.Channels.Contains(channel);
                if (bChannelIncluded) break;
            }

            if (bChannelIncluded || _DragDropChannels.Count == 0)
                _DragDropChannels = null;

            return _DragDropChannels != null;
        }

        private bool validateDropTarget(DragEventArgs e)
        {
            // Collections with AllowRemove false accept no drops.
            if (!Records.AllowRemove)
                return false;
            return true;
        }

        private void gridControl1_DragOver(object sender, DragEventArgs e)
        {
            // A refused drag keeps the None effect set in DragEnter.
            if (_DragDropChannels == null)
                return;
            if (validateDropTarget(e))
                e.Effect = e.AllowedEffect;
        }

        private void gridControl1_DragEnter(object sender, DragEventArgs e)
        {
            if (!validateDropData(e) || !validateDropTarget(e))
            {
                e.Effect = DragDropEffects.None;
                return;
            }
        
            e.Effect = e.AllowedEffect;
        }

        private void gridControl1_DragLeave(object sender, EventArgs e)
        {
            _DragDropChannels = null;
        }

        private void ExpandSeparators()
        {
            // Group rows have negative handles counting down from -1, so the walk stops at the
            // first handle that is not valid.
            for(int i = -1; gridView1.IsValidRowHandle(i); --i)
            {
                gridView1.SetRowExpanded(i, true);
            }
        }

        private void SaveSeparatorState()
        {
            // Saves the expanded state of each separator, in handle order from -1, into the list
            // bound to the grid. OnSelectedPageChanged calls this before rebinding, while the grid
            // still shows the outgoing list, so each list keeps its own states.
            RecordCollection coll = gridView1.DataSource as RecordCollection;
            if (null == coll)
                return;

            ChannelList list = coll.Channels;
            int i = -1;

            // Clears the previous states; a list with no group rows ends with an empty state list.
            list.SeparatorState.RemoveRange(0, list.SeparatorState.Count);
            for (; gridView1.IsValidRowHandle(i); --i)
            {
                bool bExpanded = gridView1.GetRowExpanded(i);
                list.SeparatorState.Add(bExpanded);
            }
        }

        private void RestoreSeparatorState()
        {
            RecordCollection coll = gridView1.DataSource as RecordCollection;
            if (null == coll)
                return;

            ChannelList list = coll.Channels;
            // States are applied by position; group rows beyond the saved count keep the grid's
            // default.
            for (int i = -1, j = 0; gridView1.IsValidRowHandle(i) && j < list.SeparatorState.Count; --i, ++j)
            {
                bool bExpanded = (bool)list.SeparatorState[j];
                gridView1.SetRowExpanded(i, bExpanded);
            }
        }

        private void gridView1_DataSourceChanged(object sender, EventArgs e)
        {
            RecordCollection coll = gridView1.DataSource as RecordCollection;
            // Grouping is turned on only when the new list has separators, and the saved expansion
            // is restored after that.
            EnableSeparators(null != coll && coll.Channels._Separators.Count > 0);
            RestoreSeparatorState();
        }

        // [added at 4.2.53.50]
        #region Automated Action Support
        private void ChannelListPanel_HandleCreated(object sender, EventArgs e)
        {
            // The panel is registered for automation while its window handle exists; the APID
            // setter re-registers it around an ID change.
            AutomatedProperties.Add(this);
        }

        private void ChannelListPanel_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        #endregion

        // [added at 4.2.53.50]
        private void gridView1_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // String values are checked for length in bytes of the system's default encoding. The
            // limit is the record's own long-string maximum when positive, otherwise the
            // database's string maximum.
            if (_EditingRecord.IsString)
            {
                string s = e.Value as string;
                if (s == null)
                {
                    e.Valid = false;
                    return;
                }

                int nLenBytes = 0;
                int nMaxBytesPerString = _EditingRecord.nLongStrMaxLen > 0 ? _EditingRecord.nLongStrMaxLen : RDB.RDBGetMaxStrLength();
                for (int j = 0; j < s.Length; j++)  // check each char for dbl byte
                {
                    // The running count is checked before character j is added, and once it
                    // exceeds the limit the string is cut to j-1 characters. With a limit of 4 and
                    // "ABCDEF" in single-byte characters, the check at j = 5 sees 5 and the value
                    // becomes "ABCD". The cut value is accepted and a notice is sent.
                    if (nLenBytes > nMaxBytesPerString)
                    {
                        // remove the last string char as it goes over
                        s = s.Remove(j - 1);
                        e.Value = s;
                        string strMessage = string.Format(PanelsResources.CHANNEL_EDIT_CLIP_STRING_FMT, _EditingRecord.Label, nMaxBytesPerString);
                        Mailbox.Send("", @"\\.\mailslot\softpanel", string.Format("$NOTIFY;LEVEL={0};TEXT={1}", 2, strMessage));
                        return;
                    }

                    char[] charValue = new char[] { s[j] };
                    nLenBytes += System.Text.Encoding.Default.GetByteCount(charValue, 0, 1);
                }

                return;
            }

            double dValue = 0;
            uint uValue = 0;
            // Numbers start as invalid, and each branch below sets e.Valid from its own parse.
            e.Valid = false;
            // A value that is not a string is unboxed by type. 64-bit values are accepted as they
            // are and return before range clipping; anything else must unbox as a double.
            if (null == (e.Value as string))
            {
                try
                {
                    if (_EditingRecord.Flags.HasFlag(RDB.Flags.ULONG))
                    {
                        e.Value = (ulong)e.Value;
                        e.Valid = true;
                        return;
                    }
                    else if (_EditingRecord.Flags.HasFlag(RDB.Flags.LONG))
                    {
                        e.Value = (long)e.Value;
                        e.Valid = true;
                        return;
                    }

                    dValue = (double)e.Value;
                    e.Valid = true;
                }
                catch
                {
                    e.Valid = false;
                }
            }
            else
            {
                string s = e.Value as string;
                if (_EditingRecord.Flags.HasFlag(RDB.Flags.ULONG))
                {
                    // A leading "0x" is dropped before parsing. With hex display, "0xFF" parses as
                    // 255; without it, "FF" fails the integer parse and the edit is refused.
                    if (s.IndexOf("0x") == 0)
                    {
                        s = s.Substring(2);
                    }

                    ulong l;
                    e.Valid = ulong.TryParse(
                        s,
                    _DisplayHex ? NumberStyles.HexNumber : NumberStyles.Integer,
                    null,
                    out l);
                    if (e.Valid)
                        e.Value = l;
                    return;
                }
                else if (_EditingRecord.Flags.HasFlag(RDB.Flags.LONG))
                {
                    if (s.IndexOf("0x") == 0)
                    {
                        s = s.Substring(2);
                    }
                    long l;
                    // Hex parsing of a long reads the digits as two's complement, so
                    // "FFFFFFFFFFFFFFFF" yields -1, matching the text ShownEditor produced.
                    e.Valid = long.TryParse(
                        s,
                    _DisplayHex ? NumberStyles.HexNumber : NumberStyles.Integer,
                    null,
                    out l);
                    if (e.Valid)
                        e.Value = l;
                    return;
                }
                else if (_DisplayHex && _CellNumericFormat.Length == 0)
                {
                    if (s.IndexOf("0x") == 0)
                    {
                        s = s.Substring(2);
                    }

                    // Hex text for a number that is not 64-bit is read as a 32-bit unsigned
                    // integer and converted to double, so "0x1A" gives 26.0.
                    e.Valid = uint.TryParse(s, NumberStyles.HexNumber, null, out uValue);
                    if (e.Valid)
                    {
                        try
                        {
                            dValue = Convert.ToDouble(uValue);
                        }
                        catch (InvalidCastException)
                        {
                            e.Valid = false;
                        }
                    }
                }
                else
                {
                    // Decimal text goes through double.TryParse with the current culture.
                    e.Valid = double.TryParse(
                    s,
                    out dValue);
                }
            }

            if (!e.Valid)
            {
                e.ErrorText = PanelsResources.CHANNEL_EDIT_NOT_A_NUMBER;
                return;
            }

            // Only clip to range if we get a response.  Otherwise assume disconnected and just use whatever they typed in.
            float fLowDBValue = 0.0f;
            // The channel's Low EU and High EU are read and converted to display units through the
            // record itself, so the limits match the units the user typed in.
            float fHighDBValue = 0.0f;
            RDB.RDBGetHandleRead(_EditingRecord.Name, "Low EU", ref fLowDBValue);
            RDB.RDBGetHandleRead(_EditingRecord.Name, "High EU", ref fHighDBValue);
            {
                // Employ the get/set EU rounding trick to limit to seen precision.
                // Using the original Record (and not our edit value) so the units match!
                double dLowEuVal = _EditingRecord.ToDisplayUnits(fLowDBValue);
                double dHighEuVal = _EditingRecord.ToDisplayUnits(fHighDBValue);

                // If they are both zero, don't bother limiting to range..
                string strLimitMessage = null;
                // The test uses the raw database limits: when both are 0, the value passes through
                // unclipped.
                if (0.0f != fLowDBValue || 0.0f != fHighDBValue)
                {
                    // Out-of-range input is clipped to the nearer limit. With limits 0 and 100,
                    // typing 150 sets the value to 100 and prepares the max message.
                    if (dValue < dLowEuVal)
                    {
                        e.Value = dLowEuVal;
                        strLimitMessage = string.Format(
                            PanelsResources.CHANNEL_EDIT_CLIP_MIN_FMT,
                            _EditingRecord.Label,
                            e.Value,
                            _EditingRecord.Units);
                    }
                    else if (dValue > dHighEuVal)
                    {
                        e.Value = dHighEuVal;
                        strLimitMessage = string.Format(
                            PanelsResources.CHANNEL_EDIT_CLIP_MAX_FMT,
                            _EditingRecord.Label,
                            e.Value,
                            _EditingRecord.Units);
                    }
                    else
                    {
                        // Use the original value..
                        e.Value = dValue;
                    }

                    // If the user typed in sometime out of range, notify them (if they have that preference set).
                    if (false == string.IsNullOrEmpty(strLimitMessage))
                    {
                        // With ClipInputValue on, the clipped value is accepted and a notice is
                        // sent. With it off, the edit is refused with an error naming both limits.
                        if (RealtimeValue.ClipInputValue)
                        {
                            Mailbox.Send("", @"\\.\mailslot\softpanel", string.Format("$NOTIFY;LEVEL={0};TEXT={1}", 2, strLimitMessage));
                        }
                        else
                        {
                            e.ErrorText = string.Format(Resources.ERROR_INPUT_OUT_OF_RANGE, dLowEuVal, dHighEuVal);
                            e.Valid = false;
                            Mailbox.Send(@"\\.\mailslot\Softpanel", @"\\.\mailslot\Softpanel", string.Format("$NOTIFY;LEVEL={0};TEXT={1}", 3, e.ErrorText));
                        }
                    }
                }
                else
                {
                    e.Value = dValue;
                }
            }
        }

        private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each new editor session starts from the focused row; a row without a Record, such as
            // a separator, cancels the edit.
            _EditingRecord = gridView1.GetFocusedRow() as Record;
            if (null == _EditingRecord)
            {
                e.Cancel = true;
                return;
            }

            // 64-bit integer channels cannot be edited while Popup mode is selected, in line with
            // SetValue, which skips them.
            if (CHANNEL_EDIT_TYPE.Popup == _EditType)
            {
                if (_EditingRecord.Flags.HasAnyFlag(RDB.Flags.ULONG, RDB.Flags.LONG))
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Editing needs the Set Value permission. HasPermission grants everything in the
            // designer, so the explicit DesignMode test is what blocks editing there.
            if (false == HasPermission("ChannelListPanel: Set Value", true) || AppInfo.DesignMode)
            {
                e.Cancel = true;
                return;
            }

            if (false == SetValueDlg.IsSettable(_EditingRecord.Name))
            {
                e.Cancel = true;
                return;
            }

            // Hex and string input need free text for "0x" and letters; everything else gets the
            // numeric mask.
            repositoryItemTextEdit1.Mask.MaskType = _EditingRecord.IsString || _DisplayHex ? MaskType.None : MaskType.Numeric;
        }

        private void ChannelListPanel_Load(object sender, EventArgs e)
        {
            // Handles model at init
            foreach (XtraTabPage page in xtraTabCtrl1.TabPages)
            {
                // At load, close buttons follow ReadOnly for the tabs present, and every custom
                // header button is hidden.
                page.ShowCloseButton = this.ReadOnly ? DefaultBoolean.False : DefaultBoolean.True;
            }
            foreach (var btn in xtraTabCtrl1.CustomHeaderButtons)
            {
                (btn as DevExpress.XtraTab.Buttons.CustomHeaderButton).Visible = false;
            }
        }

        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            GridView gview = (GridView)sender;
            Point pt = gview.GridControl.PointToClient(Control.MousePosition);
            // Only a double-click on a row or row cell calls SetValue, which itself acts only in
            // Popup mode.
            GridHitInfo info = gview.CalcHitInfo(pt);
            // Make sure the user double clicked on a row cell and not on the reall white area.
            if (info.InRow || info.InRowCell)
                SetValue();
        }

        private void gridView1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            try
            {
                // Formats numeric fields whose flag asks for precision. For doubles the order is:
                // the missing-value marker, then CellNumericFormat, then hex, then the panel's
                // precision format, or the record's own format while Precision is undefined. For
                // example, 3.14159 with "F2" shows 3.14. Any exception leaves the grid's default
                // text.
                Record rec = Records[e.ListSourceRowIndex];

                if (null != rec && false == rec.IsString)
                {
                    // GetBaseNumCols tells the record how many leading columns are base columns,
                    // so it can map the absolute index to its field.
                    Field CurrentField = rec.GetFieldFromAbsColIndex(e.Column.AbsoluteIndex, e.Column.FieldName, GetBaseNumCols());
                    if (null != CurrentField)
                    {
                        if (null == e.Value)
                        {
                            e.DisplayText = NO_VALUE;
                        }
                        else if (CurrentField.CheckFlag(Field.FlagBits.ApplyPrecision))
                        {
                            if (rec.Flags.HasFlag(RDB.Flags.ULONG))
                            {
                                ulong ul = (ulong)e.Value;
                                // 64-bit values are shown in decimal or as "0x" plus 16 hex
                                // digits, matching the editor text from ShownEditor.
                                e.DisplayText = _DisplayHex ? "0x" + ul.ToString("X16") : ul.ToString();
                            }
                            else if (rec.Flags.HasFlag(RDB.Flags.LONG))
                            {
                                long l = (long)e.Value;
                                e.DisplayText = _DisplayHex ? "0x" + l.ToString("X16") : l.ToString();
                            }
                            else
                            {
                                double d = (double)e.Value;
                                if (d == RDB.RMISS)
                                {
                                    e.DisplayText = RDB.RMISS_TEXT;
                                }
                                else if (_CellNumericFormat.Length > 0)
                                {
                                    e.DisplayText = d.ToString(_CellNumericFormat);
                                }
                                else if (_DisplayHex)
                                {
                                    e.DisplayText = Displays.GetHexDisplayFormatString(d);
                                }
                                else
                                {
                                    string format = RealtimeValue.PRECISION_TYPE._UNDEFINED_ == _Precision ? rec.DecimalFormat : _DecimalFormat;
                                    e.DisplayText = d.ToString(format);
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {

            }
        }

        private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Group rows yield no Record, so separators keep the group appearance.
            Record rec = gridView1.GetRow(e.RowHandle) as Record;
            if (null == rec)
                return;

            Field CurrentField = rec.GetFieldFromAbsColIndex(e.Column.AbsoluteIndex, e.Column.FieldName, GetBaseNumCols());
            if (null == CurrentField)
                return;

            // Right align value unless it's a number value.
            if (e.Column.FieldName == "Value")
            {
                // The Value column uses ValueAlignment for every value. Other columns past the
                // first use it only for non-string field values and align strings to the near
                // side.
                e.Appearance.TextOptions.HAlignment = (HorzAlignment)_ValueAlignment;
            }
            else if (e.Column.AbsoluteIndex > 0)
            {
                bool bApply = null != CurrentField.Value && CurrentField.Value.GetType() != typeof(System.String);
                e.Appearance.TextOptions.HAlignment = bApply ? (HorzAlignment)_ValueAlignment : HorzAlignment.Near;
            }

            if (CurrentField.CheckFlag(Field.FlagBits.ApplyLimitColor))
            {
                // From File > Limits and Fault Detection. Used when editing limit values.
                object oLimitsActive = rec.GetInternalValue(Record.RequiredFields.LimitsActive);
                // State (0 Normal, 1 High, 2 Low, 3 Redundant Sensor Fail)
                object oLimitState = rec.GetInternalValue(Record.RequiredFields.LimitStatus);
                // Limit coloring. If the global status or the record's LimitsActive is below 0.5,
                // the color is cleared. Otherwise a limit state below 0.5 is green (or no color
                // when green is turned off), below 2.5 is yellow, and anything higher is red, so a
                // state of 2 shows yellow.
                if (null != oLimitsActive && null != oLimitState)
                {
                    float fLimitState = (float)oLimitState;
                    if (LimitStatusValue < 0.5 || (float)oLimitsActive < 0.5)
                    {
                        e.Appearance.BackColor = Color.Empty;
                    }
                    else if (fLimitState < 0.5f)  // Normal
                    {
                        e.Appearance.BackColor = _ShowGreenLimit ?
                            Color.FromArgb(255, 144, 238, 144) :        // green
                            Color.Empty;
                    }
                    else if (fLimitState < 2.5f)  // Abnormal
                    {
                        e.Appearance.BackColor = Color.FromArgb(255, 238, 232, 170);    // yellow 
                    }
                    else                        // Critical + Invalid
                    {
                        e.Appearance.BackColor = Color.FromArgb(255, 255, 127, 127); // red
                    }
                }
            }
            else if (CurrentField.CheckFlag(Field.FlagBits.ApplyDQLimitColor))
            {
                // From File > Limits and Fault Detection. Used when editing limit values.
                object oDataQuality = rec.GetInternalValue(Record.RequiredFields.DataQualityStatus);
                // Data quality coloring applies only when the bit with value 2 is set: yellow if
                // the bit with value 1 is also set, light gray if not. A status of 3 shows yellow,
                // 2 shows light gray, and 1 or 0 leaves the color unchanged.
                if (null != oDataQuality)
                {
                    short nDataQuality = (short)oDataQuality;
                    if (0 != (2 & nDataQuality))
                    {
                        e.Appearance.BackColor = (0 != (1 & nDataQuality)) ?
                            Color.Yellow : Color.LightGray;
                    }
                }
            }
        }

        private bool IsResizingColumn()
        {
            // True while the left button is held after a press inside the column header panel, as
            // during a column resize.
            return Control.MouseButtons.IsLeft() && gridView1.CalcHitInfo(_ptMouseDownLast).InColumnPanel;
        }

        public void OnUpdateUI()
        {
            // A refresh while an editor is open or a column is being resized would disturb them,
            // so the refresh waits for a later call.
            if (gridView1.IsEditing)
                return;

            // Check if the mouse button is being held while hovering over a the resizing portion of the column...touchy.
            if (IsResizingColumn())
                return;

            // TryEnter skips the refresh if an edit holds the lock. The refresh runs between
            // BeginUpdate and EndUpdate, so the grid repaints once.
            if (Monitor.TryEnter(lockDataSource))
            {
                gridControl1.BeginUpdate();
                gridControl1.RefreshDataSource();   // Moving this to OnUpdateData was too fast for some odd reason.
                gridControl1.EndUpdate();
                
                Monitor.Exit(lockDataSource);
            }
        }

        private void OnSelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            gridControl1.BeginUpdate();
            lock (lockDataSource)
            {
                // Order matters. Records is switched first, then the outgoing list's separator
                // states are saved while the grid is still bound to it. Rebinding fires
                // DataSourceChanged, which restores the incoming list's states, and OnUpdateData
                // reads the new list's values at once. A null page changes nothing.
                if (null != e.Page)
                {
                    Records = (RecordCollection)e.Page.Tag;
                    SaveSeparatorState();
                    gridControl1.DataSource = Records;
                    OnUpdateData();
                    if (AppInfo.DesignMode)
                    {
                        OnUpdateUI();
                    }
                }
            }
            gridControl1.EndUpdate();
        }

        private void OnTabCtrlCustomButtonClick(object sender, CustomHeaderButtonEventArgs e)
        {
            // Only the plus header button is handled; it adds an empty list.
            if (DevExpress.XtraEditors.Controls.ButtonPredefines.Plus == e.Button.Kind)
            {
                AddEmptyList();
            }
        }

        private void UpdateTabPages()
        {
            foreach (XtraTabPage page in xtraTabCtrl1.TabPages)
            {
                // A single tab gets no close button, in line with OnTabCtrlCloseButtonClick
                // refusing to close the last list.
                if (xtraTabCtrl1.TabPages.Count > 1)
                {
                    page.ShowCloseButton = DefaultBoolean.True;
                }
                else
                {
                    page.ShowCloseButton = DefaultBoolean.False;
                }
            }
        }

        RDB.UNITSYSTEM GetDisplayUnits()
        {
            // English is the fallback when the panel follows the system and the read of the system
            // display unit type fails (non-zero result).
            RDB.UNITSYSTEM system = RDB.UNITSYSTEM.ENGLISH;
            if (unchecked((RealtimeValue.UNIT_SYSTEM_TYPE)(-1)) == _Units)
            {
                float fValue = 0;
                if (0 == RDB.RDBGetHandleRead("voSysDisplayUnitsType", "EU", ref fValue))
                {
                    system = (RDB.UNITSYSTEM)(int)fValue;
                }
            }
            else
            {
                system = (RDB.UNITSYSTEM)_Units;
            }

            return system;
        }

        private XtraTabPage AddChannelList(ChannelList list)
        {
            // Builds the record collection from the list and the shared Fields, fills it for the
            // current circuit, and appends a tab titled with the translated display name.
            RecordCollection coll = new RecordCollection(list, Fields);
            coll.FillList(_CircuitIndex);
            XtraTabPage page = this.xtraTabCtrl1.TabPages.Add(Translate.TranslateString(coll.DisplayName));

            _RecordCollections.Add(coll);

            // The page's Tag is the only link from a tab to its collection, and every loop over
            // tabs here relies on it. Callers select the page and set Records themselves.
            page.Tag = coll;
            page.Appearance.Header.Font = new Font(page.Font, FontStyle.Bold);
            UpdateTabPages();
            // New lists adopt the panel's current display units.
            coll.UpdateUnits(GetDisplayUnits());
            return page;
        }

        internal XtraTabPage AddChannelList(string strTabName)
        {
            ChannelList list = new ChannelList(strTabName, null);
            return AddChannelList(list);
        }

        private void onAddChannels()
        {
            // Adds channels picked in the channel dialog to the selected list. Checks run in
            // order: an editable collection, the permission, then room in the list. New records
            // are appended in the last separator's group, as in AddChannels; the grid is then
            // rebound and the tab's count suffix refreshed.
            RecordCollection coll = (RecordCollection)((XtraTabPage)xtraTabCtrl1.SelectedTabPage).Tag;
            if (false == coll.AllowRemove)
            {
                XtraMessageBox.Show(PanelsResources.MSG_GROUP_EDIT_NOT_ALLOWED, Assembly.GetEntryAssembly().GetName().Name);
                return;
            }

            if (!HasPermission(PERMISSION_MODIFY_LIST, true))
                return;

            int iTab = xtraTabCtrl1.SelectedTabPageIndex;
            if (Records.Count >= MAX_USER_CHANS)
            {
                XtraMessageBox.Show(string.Format(PanelsResources.MSG_MAX_USER_LIST_FULL, MAX_USER_CHANS), Assembly.GetEntryAssembly().GetName().Name);
                return;
            }

            StringCollection channels = new StringCollection();

            const int iLength = 32 * 404;
            StringBuilder sb = new StringBuilder(iLength);
            // Picked names are split on spaces. A result other than 1 leaves channels empty, so
            // nothing is added.
            if (1 == Displays.SelectChannelNameEx("", sb, iLength, 5, INI.IsSolutionBcTS(), APID))
            {
                channels.AddRange(sb.ToString().Split(new char[] { ' ' }));
            }

            int iChannelCount = channels.Count;
            if (iChannelCount + Records.Count > MAX_USER_CHANS)
            {
                // Trims to the cap: with 97 records and 5 picks, only the first 3 names are added.
                iChannelCount = MAX_USER_CHANS - Records.Count;
                XtraMessageBox.Show(string.Format(PanelsResources.MSG_MAX_USER_CHANS, MAX_USER_CHANS, iChannelCount, channels.Count));
            }

            lock (lockDataSource)
            {
                ChannelList oldList = new ChannelList(coll.Channels);

                ChannelList.Separator lastSeparator = null;
                if (Records.Channels._Separators.Count > 0)
                    lastSeparator = Records.Channels._Separators.Last();

                for (int i = 0; i < iChannelCount; i++)
                {
                    Record gridRecord = new Record();
                    gridRecord.Name = channels[i];
                    gridRecord.Order = Records.Count + 1;
                    if (lastSeparator != null)
                        gridRecord.SeparatorGroup = lastSeparator.SeparatorGroup;
                    Records.Channels.Add(gridRecord.Name);
                    Records.Add(gridRecord);
                }

                // Handles are rebuilt for the whole collection before the grid is rebound.
                Records.Free();
                Records.Alloc(_CircuitIndex);
                gridControl1.DataSource = Records;

                UndoManager?.Add(new UndoChannelListChange(this, oldList));
                _Dirty = true;
            }

            XtraTabPage tp = xtraTabCtrl1.SelectedTabPage;
            string[] ss = tp.Text.Split(new char[] { '(' });
            tp.Text = ss[0] + "(" + Records.Count.ToString() + ")";

            if (AppInfo.DesignMode)
            {
                OnUpdateData();
                OnUpdateUI();
            }
        }

        private void btnAddChannel_Click(object sender, EventArgs e)
        {
            onAddChannels();
        }

        private void onRemoveChannels()
        {
            // Removes the selected rows from the selected list. Data rows are removed by name from
            // the ChannelList. Separator rows are collected and removed afterwards by group
            // number. The remaining records are then renumbered 1 to n and their group numbers
            // closed up around the removed separators.
            RecordCollection coll = (RecordCollection)((XtraTabPage)xtraTabCtrl1.SelectedTabPage).Tag;
            if (false == coll.AllowRemove)
            {
                XtraMessageBox.Show(PanelsResources.MSG_GROUP_EDIT_NOT_ALLOWED, Assembly.GetEntryAssembly().GetName().Name);
                return;
            }

            if (0 >= coll.Count)
            {
                XtraMessageBox.Show(PanelsResources.MSG_NO_CHANNELS_TO_REMOVE, Assembly.GetEntryAssembly().GetName().Name);
                return;
            }

            if (!HasPermission(PERMISSION_MODIFY_LIST, true))
                return;

            ChannelList oldList = new ChannelList(coll.Channels);

            lock (lockDataSource)
            {
                int[] i = gridView1.GetSelectedRows();
                List<int> lSeparators = new List<int>();

                // After sorting, separator rows (negative handles) come first, and the loop walks
                // from the end.
                Array.Sort(i);

                for (int j = i.Length - 1; j >= 0; j--)
                {
                    if (i[j] < 0)
                    {
                        // If *this* row is a separator we need to remove
                        // it outside this loop so we do not break...
                        lSeparators.Add(i[j]);
                        // Unselecting the separator rows keeps DeleteSelectedRows from acting on
                        // group rows.
                        gridView1.UnselectRow(i[j]);
                    }
                    else
                    {
                        Record rec = (Record)gridView1.GetRow(i[j]);
                        Records.Channels.RemoveChannel(rec.Name);
                    }
                    _Dirty = true;
                }
                
                // Replace rowHandle with Group number..
                for(int j = 0; j < lSeparators.Count; ++j)
                {
                    // Handles are turned into group numbers before DeleteSelectedRows changes the
                    // grid's rows.
                    int separatorGroup = (int)gridView1.GetGroupRowValue(lSeparators[j]);
                    lSeparators[j] = separatorGroup;
                }

                gridView1.DeleteSelectedRows();
                coll.Channels.RemoveSeparators(lSeparators);

                // If we removed the last separator -> remove separator feature,
                // otherwise update the SeparatorGroups for the remaining channels.
                bool bNoMoreSeparators = coll.Channels._Separators.Count == 0;
                // Orders are renumbered in sorted order: with orders 1 to 5 and rows 2 and 4
                // removed, the rest become 1, 2 and 3.
                int order = 1;

                coll.SortByOrder(_CircuitIndex);
                foreach (Record rec in coll)
                {
                    if (bNoMoreSeparators)
                    {
                        rec.SeparatorGroup = 0;
                    }
                    else
                    {
                        foreach (int removedSep in lSeparators)
                        {
                            // Each removed separator closes the gap in the numbering. With
                            // separators 1, 2 and 3 and number 2 removed, records in groups 2 and
                            // 3 become 1 and 2, and group 1 is untouched.
                            if (rec.SeparatorGroup >= removedSep && rec.SeparatorGroup > 1)
                            {
                                rec.SeparatorGroup--;
                            }
                        }
                    }

                    rec.Order = order;
                    order++;
                }
                coll.CleanupSeparators();

                // With the last separator gone, every record drops to group 0 above and grouping
                // is turned off.
                if (bNoMoreSeparators)
                {
                    EnableSeparators(false);
                }
            }

            UndoManager?.Add(new UndoChannelListChange(this, oldList));
            if (AppInfo.DesignMode)
            {
                // Push changes into UI.
                OnUpdateData();
                OnUpdateUI();
            }
        }

        private void btnRemoveChannel_Click(object sender, EventArgs e)
        {
            onRemoveChannels();
        }

        private void btnSelectFields_Click(object sender, EventArgs e)
        {
            onSelectFields();
        }

        // Called from the Layout Designer to remove channel groups
        internal void RemoveChannelList(int iTab)
        {
            // Removes the collection and the tab at the index. With no tab left, Records and the
            // data source are cleared. The inner lock re-enters the monitor this thread already
            // holds.
            lock (lockDataSource)
            {
                RecordCollection coll = xtraTabCtrl1.TabPages[iTab].Tag as RecordCollection;
                _RecordCollections.Remove(coll);

                xtraTabCtrl1.TabPages.RemoveAt(iTab);

                if (0 == xtraTabCtrl1.TabPages.Count)
                {
                    lock (lockDataSource)
                    {
                        Records = null;
                        gridControl1.DataSource = null;
                    }
                }

                UpdateTabPages();
            }
        }

        private void OnTabCtrlCloseButtonClick(object sender, EventArgs e)
        {
            // Needs the Manage Lists permission, and refuses to close the only list, sending a
            // notice instead.
            if (!HasPermission("ChannelListPanel: Manage Lists", true))
                return;

            if (1 == xtraTabCtrl1.TabPages.Count)
            {
                Mailbox.Send("", @"\\.\mailslot\softpanel", string.Format("$NOTIFY;LEVEL={0};TEXT={1}", 2, PanelsResources.CHANNEL_LIST_CANT_REMOVE_LAST));
                return;
            }

            int iTab = xtraTabCtrl1.SelectedTabPageIndex;
            if( AppInfo.DesignMode ) // Generates unnecessary save prompts when not in Designer.
            {
                // The undo item keeps the removed ChannelList so undo can re-add it at the same
                // index.
                RecordCollection items = xtraTabCtrl1.TabPages[iTab].Tag as RecordCollection;
                UndoManager?.Add(new UndoChannelListAddRemove(this, items.Channels, iTab, true));
            }
            RemoveChannelList(iTab);
            _Dirty = true;
        }

        private string GetChannelListName(XtraTabPage page)
        {
            // Tab titles carry a count suffix. The name is the text before the last '(' with
            // spaces trimmed, so "Temps (12)" gives "Temps"; a title without '(' is returned as it
            // is.
            string label = page.Text;
            int paren = label.LastIndexOf('(');
            string name = label;
            if (-1 != paren)
            {
                name = label.Remove(paren).Trim();
                name = name.Trim();
            }
            return name;
        }

        [AutomationEnabled]
        public string CurrentList
        {
            get
            {
                return GetChannelListName(xtraTabCtrl1.SelectedTabPage);
            }
            set
            {
                // Matches names without the count suffix and ignoring case. The first match wins,
                // and an unknown name leaves the selection unchanged.
                foreach(XtraTabPage page in xtraTabCtrl1.TabPages)
                {
                    if (GetChannelListName(page).Equals(value, StringComparison.OrdinalIgnoreCase))
                    {
                        xtraTabCtrl1.SelectedTabPage = page;
                        break;
                    }
                }
            }
        }

        private void OnDisplayUnitsChanged()
        {
            // Acts only while Units is -1; a fixed unit system is not changed by system messages.
            if (unchecked((RealtimeValue.UNIT_SYSTEM_TYPE)(-1)) == _Units)
            {
                float fValue = 0;
                // If error, keep existing units as-is..
                if (0 != RDB.RDBGetHandleRead("voSysDisplayUnitsType", "EU", ref fValue))
                    return;

                RDB.UNITSYSTEM system = (RDB.UNITSYSTEM)(int)fValue;

                foreach (XtraTabPage page in xtraTabCtrl1.TabPages)
                {
                    ((RecordCollection)page.Tag).UpdateUnits(system);
                }
            }
        }

        #region IConsolePanel Members

        public void OnMessage(string s)
        {
            // Messages are plain strings, and unrecognized ones are ignored.
            if (s == "DisplayLabelTypeChanged")
            {
                foreach (XtraTabPage page in xtraTabCtrl1.TabPages)
                {
                    ((RecordCollection)page.Tag).UpdateLabels();
                }
            }
            else if (s == "DisplayUnitsTypeChanged")
            {
                OnDisplayUnitsChanged();
            }
        }

        #endregion

        #region IUpdateHandles Members

        public void UpdateHandles()
        {
            foreach (XtraTabPage page in xtraTabCtrl1.TabPages)
            {
                // The lock is taken per tab, so other work may run between tabs.
                lock (lockDataSource)
                {
                    RecordCollection coll = (RecordCollection)page.Tag;
                    coll.Free();
                    coll.Alloc(_CircuitIndex);
                }
            }
        }

        #endregion

        #region IUpdateData Members

        public void OnUpdateData()
        {
            short sAlloc = 0;
            // The limit status is read before the lock, and outside it, so RowCellStyle's global
            // switch stays current even when the record read is skipped.
            RDB.RDBRead(LimitStatusHandle, ref LimitStatusValue, ref sAlloc, 8);

            if (Monitor.TryEnter(lockDataSource))
            {
                // Only the selected list's values are read. Other tabs update once selected,
                // because OnSelectedPageChanged reads at once.
                if (null != Records && 0 < Records.Count)
                {
                    Records.ReadValues();
                }
                Monitor.Exit(lockDataSource);
            }
        }

        #endregion

        #region IDirty Members

        bool _Dirty = false;
        public bool IsDirty
        {
            get { return _Dirty; }
            set { _Dirty = value; }
        }

        #endregion

        #region IRdbAssociate Members

        public int CircuitIndex 
        { 
            set 
            {
                // -1 is stored without rebuilding handles; any other value rebuilds them for every
                // tab.
                this._CircuitIndex = value;

                if( this._CircuitIndex != -1 )
                {
                    UpdateHandles();
                }
            } 
        }

        public bool ReadOnly { get; set; }

        #endregion

        private bool HasPermission(string Name, bool ShowAlert = true)
        {
            // In the designer every permission is granted without asking SecurityHelper.
            if (AppInfo.DesignMode)
                return true;
            return SecurityHelper.CheckMenu(Name, ShowAlert);
        }

        private bool IsListReadOnly(string Permission = null, bool ShowAlert = false)
        {
            if( string.IsNullOrEmpty(Permission))
            {
                Permission = PERMISSION_MODIFY_LIST;
            }

            // The list is read-only when the panel is, when the permission is missing, when the
            // parent layout is in edit mode, or when the selected list is a group list. Records
            // must be non-null.
            bool bRO = Records.Channels.ListType == ChannelList.CHANLISTTYPE.GROUP;
            bool bHasPerm = HasPermission(Permission, ShowAlert);
            var f = this.ParentForm as ChildForm;
            var layout = f?.ParentLayout;
            var bEditing = layout?.IsEditing ?? false;
            return (this.ReadOnly || !bHasPerm) || bEditing || bRO;
        }

        public void UpdateActions()
        {
            // Every action starts disabled and is enabled case by case below.
            menuActionEdit.Enabled = menuActionRemoveChannels.Enabled = menuActionMoveUp.Enabled = menuActionMoveDown.Enabled =
                menuActionInsertSeparator.Enabled = menuActionRenameSeparator.Enabled = menuActionSetValue.Enabled =
                menuActionCopy.Enabled = menuActionCut.Enabled = menuActionPaste.Enabled = false;

            var bIsGroup = Records.Channels.ListType == ChannelList.CHANLISTTYPE.GROUP;

            var f = this.ParentForm as ChildForm;
            var layout = f?.ParentLayout;
            var bEditing = layout?.IsEditing ?? false;

            bool bReadOnly = IsListReadOnly(null, false);
            // For a group list IsListReadOnly returns true, but "bIsGroup == false" makes
            // bListReadOnly false, so the list-level actions (fields, new lists, groups) stay
            // enabled on a group tab. On other tabs they follow the Manage Lists permission,
            // ReadOnly and layout editing.
            bool bListReadOnly = IsListReadOnly("ChannelListPanel: Manage Lists", false) && bIsGroup == false;
            menuActionSelectFields.Enabled = menuActionAddEmptyList.Enabled = menuActionAddPIDStatusList.Enabled = menuItemAddGroup.Enabled = (false == bListReadOnly);
            menuItemSeparator.Enabled = menuActionAddChannels.Enabled = (false == bReadOnly);
            int[] iRows = gridView1.GetSelectedRows();
            menuActionCopy.Enabled = (iRows.Length > 0);
            menuActionRemoveChannels.Enabled = menuActionCut.Enabled = (false == bReadOnly) && (iRows.Length > 0);
            // Paste also needs the hit point stored when the menu was requested, by
            // QueryShowPopupMenu or Actions.
            menuActionPaste.Enabled = (false == bReadOnly) && Clipboard.ContainsText() && (null != _ActionsHitInfo);
            if (iRows.Length == 1)
            {
                int iCurrentHandle = iRows[0];
                int iCurrentIndex = gridView1.GetVisibleIndex(iCurrentHandle);

                int prevIndex = gridView1.GetPrevVisibleRow(iCurrentIndex);
                int prevHandle = gridView1.GetVisibleRowHandle(prevIndex);
                bool bIsSep = iCurrentHandle < 0;
                int sepCount = Records.Channels._Separators.Count;

                menuActionMoveUp.Enabled = CanMoveRow(iCurrentHandle, MoveDirection.Up);
                menuActionMoveDown.Enabled = CanMoveRow(iCurrentHandle, MoveDirection.Down);
                menuActionRenameSeparator.Enabled = !bReadOnly && bIsSep;
                // A separator can be inserted above a data row whose previous visible row is also
                // a data row, or at any data row while the list has no separators. A row directly
                // under a separator header is refused.
                menuActionInsertSeparator.Enabled = !bReadOnly && !bIsSep && ((prevHandle >= 0 || (prevHandle < 0 && sepCount == 0)));
                // The row handle goes into each item's Tag, where the click handlers read it.
                menuActionMoveDown.Tag = menuActionMoveUp.Tag = menuActionInsertSeparator.Tag = menuActionRenameSeparator.Tag = iCurrentHandle;

                menuActionSetValue.Enabled = !bIsSep && CHANNEL_EDIT_TYPE.Popup == EditType;
                menuActionEdit.Enabled = !bReadOnly && !bIsSep;
                menuActionEdit.Tag = menuActionEdit.Enabled ? iCurrentHandle : (object)null;
                menuActionCut.Enabled = !bReadOnly && !bIsSep;
            }
            else if (iRows.Length > 1)
            {
                // With several rows selected, a move is enabled only if every selected row can
                // move in that direction.
                menuActionMoveUp.Enabled = menuActionMoveDown.Enabled = true;
                foreach (int iCurrentHandle in iRows)
                {
                    menuActionMoveUp.Enabled &= CanMoveRow(iCurrentHandle, MoveDirection.Up);
                    menuActionMoveDown.Enabled &= CanMoveRow(iCurrentHandle, MoveDirection.Down);
                }
            }
        }

        public PopupMenu Actions
        {
            get
            {
                // Retrieve the mouse position before messing with Ribbon context menus :)
                var ptMouse = Cursor.Position;
                
                // In the designer the hit point and rename state are computed here, because
                // QueryShowPopupMenu cancels the menus there.
                if (AppInfo.DesignMode)
                {
                    _ActionsHitInfo = gridView1.CalcHitInfo(gridControl1.PointToClient(ptMouse));
                    UpdateTabRename(ptMouse);
                }

                UpdateActions();

                // We have to check for enabled so it doesn't pop up as an empty menu.
                if (AppInfo.DesignMode && menuTabEditRename.Enabled)
                {
                    // The tab menu is returned only in the designer and only when rename is
                    // enabled.
                    return popupMenuTabEdit;
                }
                else
                {
                    return popupMenuActions;
                }
            }
        }

        private void InitColumn(GridColumn col, int iVisibleIndex)
        {
            // Only the Value column is editable, and only in Inplace mode; it cannot be sorted
            // either. Every column is fixed width and visible at the given position. The saved
            // primary sort is applied to the column whose absolute index matches iSortCol.
            bool bValueCol = "Value" == col.FieldName;
            bool bColEdit = bValueCol && (CHANNEL_EDIT_TYPE.Inplace == EditType);
            col.OptionsColumn.ReadOnly = !bColEdit;
            col.OptionsColumn.AllowEdit = bColEdit;
            col.OptionsColumn.AllowMerge = DefaultBoolean.False;
            col.OptionsColumn.AllowMove = false;
            col.OptionsColumn.AllowSort = bValueCol ? DefaultBoolean.False : DefaultBoolean.True;
            col.OptionsFilter.AllowFilter = false;
            col.OptionsColumn.ReadOnly = !bValueCol || !bColEdit;
            col.OptionsColumn.FixedWidth = true;
            col.Visible = true;
            col.VisibleIndex = iVisibleIndex;

            if (col.AbsoluteIndex == iSortCol)
            {
                col.SortOrder = sortOrder;
            }
        }

        private int GetBaseNumCols()
        {
            // Base columns kept during a rebuild: Order, Group, Label and Value when fixed, only
            // Order and Group otherwise.
            if (false == bLabelValueColFixed)
            {
                return 2;
            }

            return 4;
        }

        private void InitializeColumns(string OldRightColumn = "")
        {
            // When the rightmost field changes, the width stored for the old rightmost column is
            // reset to 75. That width was taken while the column was last, the only one left
            // without a fixed width below.
            if (false == string.IsNullOrEmpty(OldRightColumn))
            {
                string NewRightColumn = "";
                if (Fields.Count > 0)
                {
                    NewRightColumn = Fields[Fields.Count - 1];
                }
                if (NewRightColumn != OldRightColumn)
                {
                    _ColumnWidths[OldRightColumn] = 75;
                }
            }

            // The current primary sort is captured before columns are removed, so InitColumn can
            // reapply it.
            foreach (GridColumn col in gridView1.SortedColumns)
            {
                if (0 == col.SortIndex)
                {
                    iSortCol = col.AbsoluteIndex;
                }
            }

            // Removes the user columns from the end down to the base count.
            for (int i = gridView1.Columns.Count - 1, j = GetBaseNumCols(); i >= j; --i)
            {
                gridView1.Columns.RemoveAt(i);
            }

            int iVisibleIndex = 0;

            InitColumn(colOrder, iVisibleIndex++);
            colOrder.Visible = this.ShowOrderColumn;
            colOrder.MaxWidth = 48;
            colOrder.MinWidth = 20;
            colOrder.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;

            InitColumn(colGroup, iVisibleIndex++);
            colGroup.Visible = false;
            
            // Hide these if they elect to use the flexible columns
            if(bLabelValueColFixed)
            {
                colName.Caption = LabelColumnName;
                InitColumn(colName, iVisibleIndex++);
                InitColumn(colValue, iVisibleIndex++);
            }

            // Rebuild _ColumnWidths dict based on current fields (this prevents bloat in the DB as you add and remove).
            Dictionary<string, int> NewColumnWidths = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            for (int i = 0; i < Fields.Count; i++)
            {
                string strFieldName = Fields[i];
                short sDataType = -1;
                // User columns bind to generic record properties by position and type. If the
                // third field is a string type it binds to "UserStrField3", otherwise to
                // "UserField3". A failed field type lookup counts as not a string.
                string strIDName = (RDB.RDBGetFieldType(strFieldName, ref sDataType) == 0 && (short)RDB.Field_Types.FT_STRING == sDataType) ?
                    string.Format("UserStrField{0}", i + 1) :
                    string.Format("UserField{0}", i + 1);

                GridColumn column = gridView1.Columns.AddField(strIDName);
                column.Caption = strFieldName;

                // Swap out the Label field to be column 1 (even if it was added at a different index).
                if (LabelColumnName == strFieldName)
                {
                    // The label and value fields are rebound to the record's Label and Value
                    // properties. The label keeps custom sorting, and the value gets the in-place
                    // editor.
                    column.FieldName = "Label";
                    column.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                }
                else if (strFieldName == "Value")
                {
                    column.FieldName = "Value";
                    column.ColumnEdit = repositoryItemTextEdit1;    // Attach on edit support..
                }

                InitColumn(column, iVisibleIndex++);
                if (column.Visible)
                {
                    int width = -1;
                    // Saved widths are restored by caption; new fields keep the default width.
                    if (_ColumnWidths.TryGetValue(column.Caption, out width))
                    {
                        column.Width = width;
                    }
                    NewColumnWidths.Add(column.Caption, column.Width);
                }
            }
            // Only visible columns are kept, so widths for fields that are no longer selected
            // are dropped instead of saved; the base columns keep theirs, from which a drag of
            // their header edges is undone.
            foreach (GridColumn col in gridView1.VisibleColumns)
                NewColumnWidths[col.Caption] = col.Width;
            // The rebuilt dictionary replaces the old one only after every column has been sized.
            _ColumnWidths = NewColumnWidths;

            // Prevent the right column (eg Status) from having trailing edge issues when Order column (eg Index) is shown.
            gridView1.Columns[gridView1.Columns.Count - 1].OptionsColumn.FixedWidth = false;    // Set Width to Max w/ = false
        }

        internal void SetFields(IEnumerable listFields)
        {
            lock (lockDataSource)
            {
                string OldRightColumn = "";
                if (Fields.Count > 0)
                {
                    // The old rightmost field lets InitializeColumns reset its width when it stops
                    // being last.
                    OldRightColumn = Fields[Fields.Count - 1];
                }
                Fields.Clear();
                foreach (string strField in listFields)
                {
                    // Fields is refilled in place because each record collection holds the same
                    // instance.
                    Fields.Add(strField);
                }

                InitializeColumns(OldRightColumn);

                foreach (XtraTabPage page in xtraTabCtrl1.TabPages)
                {
                    RecordCollection coll = (RecordCollection)page.Tag;
                    // Each collection releases its handles, takes the new fields and allocates
                    // again.
                    coll.Free();
                    coll.SetUserFields(Fields);
                    coll.Alloc(_CircuitIndex);
                }

                if (AppInfo.DesignMode)
                {
                    OnUpdateData();
                    OnUpdateUI();
                }
            }
        }

        private void addDefaultSelectedFields(ref StringCollection selected)
        {
            // Add required fields
            for (int i = 0; i < gridView1.Columns.Count; i++)
            {
                // Puts back the label and value fields when their columns exist but the selection
                // lacks them, at positions 0 and 1 so the dialog lists them first.
                string strColumnName = gridView1.Columns[i].FieldName;
                if (strColumnName == LabelColumnName && false == selected.Contains(strColumnName))
                {
                    selected.Insert(0, strColumnName); // Label is always the first column
                }
                else if (strColumnName == "Value" && false == selected.Contains(strColumnName))
                {
                    selected.Insert(1, strColumnName); // Value is always the second column
                }
            }
        }

        private void onSelectFields()
        {
            // Needs the Manage Fields permission.
            if (!HasPermission("ChannelListPanel: Manage Fields", true))
                return;

            StringCollection selected = new StringCollection();

            selected.AddRange(Fields.ToArray());
            addDefaultSelectedFields(ref selected);

            ChannelListPanelFieldsDlg dlg = new ChannelListPanelFieldsDlg(selected);
            dlg.LabelColumnName = LabelColumnName;
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                // Confirming switches permanently to flexible columns. This happens before
                // SetFields, so GetBaseNumCols returns 2 during the rebuild.
                bLabelValueColFixed = false;
                // The old fields are cloned for undo, because SetFields refills the shared list.
                var fieldsOld = Clonable.Clone(Fields);
                SetFields(dlg.Selected);
                UndoManager?.Add(new UndoFieldSelect(this, fieldsOld));
                _Dirty = true;
            }
        }

        private void menuActionSelectFields_ItemClick(object sender, ItemClickEventArgs e)
        {
            onSelectFields();
        }

        private void menuActionAddChannels_ItemClick(object sender, ItemClickEventArgs e)
        {
            onAddChannels();
        }

        private void menuActionRemoveChannels_ItemClick(object sender, ItemClickEventArgs e)
        {
            onRemoveChannels();
        }

        void UpdateTabRename(Point ptScreen)
        {
            // With the Rename List permission, rename is offered when the point is on a page
            // header or on the selected page. Without it, rename stays disabled, and the
            // permission check may show an alert.
            Point ptClient = xtraTabCtrl1.PointToClient(ptScreen);
            XtraTabHitInfo hitTab = xtraTabCtrl1.CalcHitInfo(ptClient);
            bool bReadOnly = true;

            if (HasPermission("ChannelListPanel: Rename List", true))
            {
                bReadOnly = XtraTabHitTest.PageHeader != hitTab.HitTest && hitTab.Page != xtraTabCtrl1.SelectedTabPage;
            }

            menuTabEditRename.Enabled = !bReadOnly;
        }

        private void barManager1_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e)
        {
            // Prevent focus issues with Ribbon when showing popup menu.
            PopupHelper.FixFocusBehavior(this, sender, e);

            // A read-only panel shows no popup menus.
            if (this.ReadOnly)
            {
                e.Cancel = true;
                return;
            }

            if (e.Menu == popupMenuActions)
            {
                // The hit point is stored for paste, and the actions are recomputed for it.
                Point ptClient = gridControl1.PointToClient(e.Position);
                _ActionsHitInfo = gridView1.CalcHitInfo(ptClient);
                UpdateActions();
            }
            else if (e.Menu == popupMenuTabEdit)
            {
                // The tab menu opens on the tab control only when rename applies.
                if (e.Control == xtraTabCtrl1)
                {
                    UpdateTabRename(e.Position);
                    e.Cancel = !menuTabEditRename.Enabled;
                    return;
                }
            }

            // In the designer any other menu request is cancelled here, the actions menu included
            // even after it was prepared; the Actions property supplies it there.
            e.Cancel |= AppInfo.DesignMode;
        }

        string _TabNamePrevious = "";
        private void menuTabEditRename_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The old name is kept for the undo item created when the rename completes.
            _TabNamePrevious = ChannelListRename.GetTabPageName(xtraTabCtrl1.SelectedTabPage);
            tabRename.BeginRename(xtraTabCtrl1.SelectedTabPage);
        }

        private void tabRename_TabRenamed(object sender, EventArgs e)
        {
            _Dirty = true;
            // Undo is recorded only in the designer.
            if (AppInfo.DesignMode)
            {
                UndoManager?.Add(new UndoTabRename(this, xtraTabCtrl1.SelectedTabPageIndex, _TabNamePrevious));
            }
        }
        
        class UndoTabRename : IUndoItem
        {
            /// <summary>
            /// Undoes a rename by tab index. The new name is read at construction, after the
            /// rename, and an index past the current tab count is ignored.
            /// </summary>
            ChannelListPanel _panel;
            int _iTab;
            string _OldName;
            string _NewName;

            public UndoTabRename(ChannelListPanel panel, int iTab, string OldName)
            {
                _panel = panel;
                _iTab = iTab;
                _OldName = OldName;
                _NewName = ChannelListRename.GetTabPageName(panel.xtraTabCtrl1.TabPages[iTab]);
            }

            public bool UndoRedo(bool Undo)
            {
                string s = Undo ? _OldName : _NewName;
                if (_iTab < _panel.xtraTabCtrl1.TabPages.Count)
                {
                    ChannelListRename.SetTabPageName(_panel.xtraTabCtrl1.TabPages[_iTab], s);
                }
                return true;
            }
        }

        private void menuActionSetValue_ItemClick(object sender, ItemClickEventArgs e)
        {
            SetValue();
        }

        private void SetValue()
        {
            // Opens the set-value dialog for the first selected row. It acts only in Popup mode,
            // with the Set Value permission, outside the designer, and for a named, settable
            // channel that is not 64-bit.
            if (CHANNEL_EDIT_TYPE.Popup != EditType)
                return;

            if (false == HasPermission("ChannelListPanel: Set Value", true) || AppInfo.DesignMode)
                return;

            int[] rows = gridView1.GetSelectedRows();
            if (rows.Length < 1)
                return;

            Record rec = gridView1.GetRow(rows[0]) as Record;
            if (null == rec)
                return;

            if (string.IsNullOrEmpty(rec.Name))
                return;

            if (!SetValueDlg.IsSettable(rec.Name))
            {
                XtraMessageBox.Show(
                    string.Format(PanelsResources.MSG_CANT_SET_TYPE, rec.Label), 
                    Assembly.GetEntryAssembly().GetName().Name);
                return;
            }

            if (rec.Flags.HasAnyFlag(RDB.Flags.ULONG, RDB.Flags.LONG))
                return;

            if (CHANNEL_EDIT_TYPE.Popup == EditType)
            {
                // The format passed follows the same order as the cell display; hex passes "0"
                // together with the hex flag.
                string strFormat = rec.DecimalFormat;
                bool bHex = false;
                if (_CellNumericFormat.Length > 0)
                {
                    strFormat = _CellNumericFormat;
                }
                else if (_DisplayHex)
                {
                    strFormat = "0";
                    bHex = true;
                }
                else
                {
                    strFormat = RealtimeValue.PRECISION_TYPE._UNDEFINED_ == _Precision ? rec.DecimalFormat : _DecimalFormat;
                }

                // Focus returns to the panel before the modal dialog opens.
                Focus();
                SetValueDlg dlgSetValue = new SetValueDlg(rec.Name, strFormat, rec.Label, bHex, Units, "");
                dlgSetValue.ShowDialog();
            }
        }

        private bool CheckAddList()
        {
            if (!HasPermission("ChannelListPanel: Manage Lists", true))
                return false;

            // The count includes every tab, so with 5 tabs a sixth is refused.
            if (xtraTabCtrl1.TabPages.Count >= MAX_LISTS)
            {
                XtraMessageBox.Show(string.Format(PanelsResources.MSG_MAX_LISTS, MAX_LISTS));
                return false;
            }
            return true;
        }

        private void AddEmptyList()
        {
            if (false == CheckAddList())
                return;

            string strBaseName = "ChannelList";
            string strName;
            // Picks the first "ChannelListN" that equals no tab title: with tabs "ChannelList1"
            // and "ChannelList2" the new list is "ChannelList3". Titles are compared in full,
            // count suffix included.
            int i = 1;
            bool bMatch = false;

            do
            {
                strName = string.Format("{0}{1}", strBaseName, i++);
                foreach (XtraTabPage page in xtraTabCtrl1.TabPages)
                {
                    bMatch = strName.Equals(page.Text);
                    if (bMatch)
                    {
                        break;
                    }
                }
            } while (bMatch);

            lock (lockDataSource)
            {
                xtraTabCtrl1.SelectedTabPage = AddChannelList(strName);
                Records = xtraTabCtrl1.SelectedTabPage.Tag as RecordCollection;
                UndoManager?.Add(new UndoChannelListAddRemove(this, Records.Channels, xtraTabCtrl1.SelectedTabPageIndex, false));
                gridControl1.DataSource = Records;
            }
            _Dirty = true;
        }

        private void AddPIDStatusList()
        {
            if (false == CheckAddList())
                return;

            lock (lockDataSource)
            {
                // A fixed array-name group, titled "Active PIDs", added like any group list.
                string strSqlGroup = "AN: vsaSysStartedLoops";
                string strTabName = "Active PIDs";
                ChannelGroup group = new ChannelGroup(strSqlGroup, strTabName);
                xtraTabCtrl1.SelectedTabPage = AddChannelList(group.GetChannelList());

                Records = xtraTabCtrl1.SelectedTabPage.Tag as RecordCollection;
                UndoManager?.Add(new UndoChannelListAddRemove(this, Records.Channels, xtraTabCtrl1.SelectedTabPageIndex, false));
                gridControl1.DataSource = Records;
            }
            _Dirty = true;
        }

        private void menuActionAddEmptyList_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddEmptyList();
        }

        private void menuActionAddPIDStatusList_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddPIDStatusList();
        }

        private enum MoveDirection
        {
            Down,           // Order is increasing.
            Up              // Order is decreasing.
        }

        private void SwapRows(Record rCurrent, Record rOther)
        {
            //Swap order..
            int iOrderTemp = rCurrent.Order;
            // Swaps the two records' orders and the matching names in the ChannelList, which must
            // hold each name at index Order-1. With names A, B, C and rows B (2) and C (3)
            // swapped, the list becomes A, C, B.
            rCurrent.Order = rOther.Order;
            rOther.Order = iOrderTemp;

            // Swap contents as well..
            RecordCollection coll = gridControl1.DataSource as RecordCollection;
            string strSwapInto = coll.Channels[rCurrent.Order - 1];
            string strSwapOut = coll.Channels[rOther.Order - 1];
            coll.Channels[rOther.Order - 1] = strSwapInto;
            coll.Channels[rCurrent.Order - 1] = strSwapOut;

            _Dirty = true;
        }

        private int GetNextRowHandle(int CurrentHandle, MoveDirection dir)
        {
            // Steps through visible rows from the current one, skipping group rows (negative
            // handles). It returns the next data row's handle, or int.MinValue when the walk
            // leaves the list.
            GridView view = (GridView)gridControl1.MainView;
            int iVisibleIndex = view.GetVisibleIndex(CurrentHandle);

            int iNavigateIndex;
            int iRowHandle;
            do
            {
                iNavigateIndex = MoveDirection.Down == dir ? view.GetNextVisibleRow(iVisibleIndex) : view.GetPrevVisibleRow(iVisibleIndex);
                if (iNavigateIndex < 0)
                {
                    // No row to navigate..
                    return int.MinValue;
                }
                iRowHandle = view.GetVisibleRowHandle(iNavigateIndex);
                iVisibleIndex = iNavigateIndex;
            }
            while (iRowHandle < 0);

            return iRowHandle;
        }

        private void MoveRow(int iRowCurrent, MoveDirection dir)
        {
            // Moves one data row by one step. Within the same separator group the rows swap, and a
            // separator whose first channel is one of them is repointed to the other. Across a
            // group boundary no swap happens: the row changes groups by repointing the separator,
            // so the header moves instead of the row.
            if (iRowCurrent < 0)
                return;

            if (!CanMoveRow(iRowCurrent, dir, true))
                return;

            GridView view = (GridView)gridControl1.MainView;

            int iNavigateHandle = GetNextRowHandle(iRowCurrent, dir);
            if (int.MinValue == iNavigateHandle)
                return;

            Record rCurrent = view.GetRow(iRowCurrent) as Record;
            Record rCandidate = view.GetRow(iNavigateHandle) as Record;
            RecordCollection coll = gridView1.DataSource as RecordCollection;
            ChannelList oldList = new ChannelList(coll.Channels);

            // If the group mismatches..
            ChannelList.Separator rCurrentSeparator = coll.Channels.IsSeparatorFirstChannel(rCurrent.Name);
            ChannelList.Separator rCandidateSeparator = coll.Channels.IsSeparatorFirstChannel(rCandidate.Name);
            if (rCurrent.SeparatorGroup != rCandidate.SeparatorGroup)
            {
                // Moving a normal channel within a separator
                if (null != rCandidateSeparator && MoveDirection.Down == dir)
                {
                    // Moving down into the next group, the row becomes that group's first channel
                    // and takes its number, so the header now sits above it.
                    rCandidateSeparator.FirstChannel = rCurrent.Name;
                    rCurrent.SeparatorGroup = rCandidateSeparator.SeparatorGroup;
                }
                else if (null != rCurrentSeparator && MoveDirection.Up == dir)
                {
                    // Moving up out of a group it heads, the row joins the group above and the row
                    // below it becomes the separator's first channel. With no row below, nothing
                    // changes.
                    int iRowOneBelow = GetNextRowHandle(iRowCurrent, MoveDirection.Down);
                    if (int.MinValue != iRowOneBelow)
                    {
                        // We found the channel below, now update the
                        // separator information so everything is in the right
                        // place after we switch the order
                        Record rOneBelow = (Record)view.GetRow(iRowOneBelow);
                        rCurrent.SeparatorGroup = rCandidate.SeparatorGroup;
                        rCurrentSeparator.FirstChannel = rOneBelow.Name;
                    }
                }
                _Dirty = true;
            }
            else
            {
                // If we are moving a separator...
                if (null != rCurrentSeparator)
                {
                    rCurrentSeparator.FirstChannel = rCandidate.Name;
                }
                if (null != rCandidateSeparator)
                {
                    rCandidateSeparator.FirstChannel = rCurrent.Name;
                }
                SwapRows(rCurrent, rCandidate);

                // keep focus appropriately
                gridView1.UnselectRow(iNavigateHandle);
                // The selection follows the moved row.
                gridView1.SelectRow(iRowCurrent);
            }
            // Separator data is tidied and the grid reread before the undo item takes its snapshot
            // of the current list.
            coll.CleanupSeparators();
            gridView1.RefreshData();

            UndoManager?.Add(new UndoChannelListChange(this, oldList));
        }

        private void MoveRows(int[] aiSelectedRows, MoveDirection dir)
        {
            // Check if selection can be moved..
            foreach (int iCurrentHandle in aiSelectedRows)
            {
                // If any cant be moved up..
                if (false == CanMoveRow(iCurrentHandle, dir))
                {
                    // One row that cannot move cancels the whole move.
                    return;
                }
            }

            // Down moves run bottom-up. For an ascending selection of rows 2 and 3, row 3 moves to
            // 4 before row 2 moves to 3, so the selected rows do not swap with each other.
            if (MoveDirection.Down == dir)
                Array.Reverse(aiSelectedRows);

            int iNavigateHandle = GetNextRowHandle(aiSelectedRows.First(), dir);
            if (int.MinValue == iNavigateHandle)
                return;

            // Each row's undo item joins one batch, so the whole move undoes in one step.
            UndoManager?.BatchBegin(false);
            foreach (int iRow in aiSelectedRows)
            {
                MoveRow(iRow, dir);
            }
            UndoManager?.BatchEnd();

            return;
        }

        private void menuActionMoveDown_ItemClick(object sender, ItemClickEventArgs e)
        {
            int[] aiSelectedRows = gridView1.GetSelectedRows();
            if (aiSelectedRows.Length >= 1)
            {
                MoveRows(aiSelectedRows, MoveDirection.Down);
            }
        }

        private void menuActionMoveUp_ItemClick(object sender, ItemClickEventArgs e)
        {
            int[] aiSelectedRows = gridView1.GetSelectedRows();
            if (aiSelectedRows.Length >= 1)
            {
                MoveRows(aiSelectedRows, MoveDirection.Up);
            }
        }

        private int GetCurrentRowHandle()
        {
            int[] aiSelectedRows = gridView1.GetSelectedRows();
            // -1 unless exactly one row is selected.
            if (aiSelectedRows.Length != 1)
                return -1;
            return aiSelectedRows[0];
        }

        private bool CanMoveRow(int iCurrentRowHandle, MoveDirection moveDirection, bool ShowAlert = false)
        {
            // Separator rows are never moved. A move needs an editable list and the first column,
            // Order, sorted ascending. Up needs a visible index above 0; Down needs an index below
            // RowCount - 1.
            var bHow = 0 > iCurrentRowHandle;
            int iVisibleIndex = gridView1.GetVisibleIndex(iCurrentRowHandle);
            var bReadOnly = IsListReadOnly(null, ShowAlert);
            var bCanMove = gridView1.Columns[0].SortOrder == ColumnSortOrder.Ascending;

            if(moveDirection == MoveDirection.Up)
            {
                return !bReadOnly && !bHow && iVisibleIndex > 0 && bCanMove;
            }
            return !bReadOnly && !bHow && iVisibleIndex >= 0 && iVisibleIndex < gridView1.RowCount - 1 && bCanMove;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl with Up or Down is handled here before the controls see it, and reported as
            // handled even when nothing moved.
            if (keyData.HasFlag(Keys.Control))
            {
                if (keyData.HasFlag(Keys.Up))
                {
                    int[] aiSelectedRows = gridView1.GetSelectedRows();
                    MoveRows(aiSelectedRows, MoveDirection.Up);
                    return true;
                }
                else if (keyData.HasFlag(Keys.Down))
                {
                    int[] aiSelectedRows = gridView1.GetSelectedRows();
                    MoveRows(aiSelectedRows, MoveDirection.Down);
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        class UndoChannelListAddRemove : IUndoItem
        {
            ChannelListPanel _panel;
            ChannelList _list;
            int _iTab;
            bool _bRemove;

            public UndoChannelListAddRemove(ChannelListPanel panel, ChannelList list, int iTab, bool bRemove)
            {
                _panel = panel;
                _list = list;
                _iTab = iTab;
                _bRemove = bRemove;
            }

            public bool UndoRedo(bool Undo)
            {
                // Re-adds the list when undoing a removal or redoing an add; otherwise removes the
                // tab at the stored index. AddChannelList appends, so the page is then moved back
                // to its old index and selected. The same ChannelList object is reused each time.
                if ((Undo && _bRemove) || (!Undo && !_bRemove))
                {
                    XtraTabPage page = _panel.AddChannelList(_list);
                    _panel.xtraTabCtrl1.TabPages.Move(_iTab, page);
                    _panel.xtraTabCtrl1.SelectedTabPageIndex = _iTab;
                }
                else
                {
                    _panel.RemoveChannelList(_iTab);
                }
                return true;
            }
        }

        class UndoItemTabMove : IUndoItem
        {
            XtraTabPage _page;
            int _idxOld;
            int _idxNew;

            public UndoItemTabMove(XtraTabPage page, int idxOld, int idxNew)
            {
                _page = page;
                _idxOld = idxOld;
                _idxNew = idxNew;
            }

            public bool UndoRedo(bool Undo)
            {
                // The page is found by object, not by index. Moving forward adds one to the
                // target, as the live drag does, so moving a page at index 1 to 3 passes 4.
                XtraTabControl ctrl = _page.TabControl;

                int idxCurrent = ctrl.TabPages.IndexOf(_page);

                int idxMove = Undo ? _idxOld : _idxNew;
                if (idxMove > idxCurrent)
                {
                    idxMove++;
                }

                ctrl.TabPages.Move(idxMove, _page);

                return true;
            }
        }

        class UndoChannelListChange : IUndoItem
        {
            ChannelListPanel _panel;
            ChannelList _listOld;
            ChannelList _listNew;
            int _iList;
            public UndoChannelListChange(ChannelListPanel panel, ChannelList listOld)
            {
                _panel = panel;
                _listOld = listOld;
                // The tab index and the new snapshot are taken at construction, so callers create
                // the item after changing the list and pass in the snapshot taken before. Undo and
                // redo select that tab, replace its list with the stored copy and refresh.
                _iList = panel.xtraTabCtrl1.SelectedTabPageIndex;
                RecordCollection coll = panel.xtraTabCtrl1.SelectedTabPage.Tag as RecordCollection;
                _listNew = new ChannelList(coll.Channels);
            }

            public bool UndoRedo(bool Undo)
            {
                _panel.xtraTabCtrl1.SelectedTabPage = _panel.xtraTabCtrl1.TabPages[_iList];
                lock (_panel.lockDataSource)
                {
                    RecordCollection coll = _panel.xtraTabCtrl1.SelectedTabPage.Tag as RecordCollection;
                    coll.SetChannelList(_panel._CircuitIndex, Undo ? _listOld : _listNew);
                    // The title is reset from the collection's display name.
                    _panel.xtraTabCtrl1.SelectedTabPage.Text = Translate.TranslateString(coll.DisplayName);
                }
                _panel.OnUpdateData();
                _panel.OnUpdateUI();
                return true;
            }
        }

        class UndoFieldSelect : IUndoItem
        {
            List<string> _fieldsOld;
            List<string> _fieldsNew;
            ChannelListPanel _panel;
            public UndoFieldSelect(ChannelListPanel panel, List<string> fieldsOld)
            {
                _panel = panel;
                _fieldsOld = fieldsOld;
                // The fields are cloned after SetFields, so undo and redo switch between two lists
                // of their own.
                _fieldsNew = Clonable.Clone(panel.Fields);
            }

            public bool UndoRedo(bool Undo)
            {
                _panel.SetFields(Undo ? _fieldsOld : _fieldsNew);
                return true;
            }
        }

        internal ChannelListRename tabRename = new ChannelListRename();
        
        private void gridView1_ColumnWidthChanged(object sender, ColumnEventArgs e)
        {
            // Undo is recorded only in the designer, and only when the old width is known. The
            // dictionary is then updated for the next change.
            _Dirty = true;
            if (AppInfo.DesignMode)
            {
                if (null != UndoManager)
                {
                    int OldWidth = -1;
                    if (_ColumnWidths.TryGetValue(e.Column.Caption, out OldWidth))
                    {
                        UndoManager.Add(new UndoChannelListColumnWidthChanged(this, e.Column.Caption, OldWidth, e.Column.Width));
                    }
                }
            }
            _ColumnWidths[e.Column.Caption] = e.Column.Width;
        }

        GridColumn LookupColumn(string Name)
        {
            // Matches captions ignoring case, like the width dictionary.
            return gridView1.Columns.FirstOrDefault(x => string.Compare(Name, x.Caption, true) == 0);
        }
        
        public void SetColumnWidth(string Name, int Width)
        {
            GridColumn col = LookupColumn(Name);
            if (null != col)
            {
                col.Width = Width;
            }
            // The width is stored even when no column has that caption, so a later
            // InitializeColumns applies it.
            _ColumnWidths[Name] = Width;
        }

        public class UndoChannelListColumnWidthChanged : IUndoItem
        {
            ChannelListPanel _panel;
            string _FieldName;
            int _OldWidth;
            int _NewWidth;

            public UndoChannelListColumnWidthChanged(ChannelListPanel panel, string FieldName, int OldWidth, int NewWidth)
            {
                _panel = panel;
                _FieldName = FieldName;
                _OldWidth = OldWidth;
                _NewWidth = NewWidth;
            }

            public bool UndoRedo(bool Undo)
            {
                // Width undo works by caption through SetColumnWidth.
                int iWidth = Undo ? _OldWidth : _NewWidth;
                _panel.SetColumnWidth(_FieldName, iWidth);
                return true;
            }
        }

        // [added at 4.2.53.50]
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set 
            {
                // The panel is unregistered and registered again around the change, so the
                // automation registry sees the new ID.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                _Dirty = true;
            }
        }

        private string _ID = string.Empty;

        private void menuActionInsertSeparator_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Inserts a separator above the row whose handle UpdateActions stored in Tag; group
            // rows are refused.
            if (null == e.Item.Tag)
                return;

            RecordCollection coll = (RecordCollection)xtraTabCtrl1.SelectedTabPage.Tag;
            if (null == coll)
                return;

            ChannelList list = coll.Channels;
            int index = (int)e.Item.Tag;
            if (index < 0) // Separators cannot be the first channel
                return;

            // If there are no separators, use the top of the grid always.
            if (list._Separators.Count == 0)
                index = 0;

            GridView view = (GridView)gridControl1.MainView;
            Record rCurrent = view.GetRow(index) as Record;
            if (null == rCurrent)
                return;

            // Prompt user for label. Leave the field blank because its too complicated to live-update the list as they do.
            string strNewLabel = "";
            // The label is asked for before anything changes, and a cancel leaves the list as it
            // is.
            if (DialogResult.OK != PromptSeparator("", ref strNewLabel))
            {
                return;
            }

            ChannelList oldList = new ChannelList(coll.Channels);

            // The new separator takes the current row's group number and starts at that row. The
            // walk then raises by one the group of this row and of every later data row at or
            // above that number. With groups 1 and 2 and a separator inserted at a row of group 2,
            // that row and the rest of group 2 become group 3.
            int iVisibleIndex = view.GetVisibleIndex(index);
            int separatorGroup = rCurrent.SeparatorGroup;
            list.AddSeparator(separatorGroup, strNewLabel).FirstChannel = rCurrent.Name;
            do
            {
                // If above the fauxSeparator, we want to increment the separator
                if (!(index < 0) && rCurrent.SeparatorGroup >= separatorGroup)
                {
                    rCurrent.SeparatorGroup++;
                }

                iVisibleIndex = view.GetNextVisibleRow(iVisibleIndex);
                // The walk ends when there is no next visible row.
                if (int.MinValue == iVisibleIndex)
                {
                    break;
                }
                index = view.GetVisibleRowHandle(iVisibleIndex);
                rCurrent = view.GetRow(index) as Record;
            }
            while (true);

            // Turning grouping on also forces the Order sort; doing it when grouping is already on
            // changes nothing.
            EnableSeparators(true);

            // If this is the first, expand it.  Otherwise when this is added (after the initial drop)
            // the visibility of all other seperators is transient until the data source updates...
            if (1 == list._Separators.Count)
            {
                ExpandSeparators();
            }

            UndoManager?.Add(new UndoChannelListChange(this, oldList));
            if (AppInfo.DesignMode)
            {
                // [added at 4.2.53.50]
                OnUpdateUI();
            }
            _Dirty = true;
        }

        private void menuActionRenameSeparator_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (null == e.Item.Tag)
                return;

            // Only group rows (negative handles) can be renamed, and the group value identifies
            // the separator.
            int index = (int)e.Item.Tag;

            if (index >= 0)
                return;

            RecordCollection coll = (RecordCollection)xtraTabCtrl1.SelectedTabPage.Tag;
            if (null == coll)
                return;
            int iGroupRowValue = (int)gridView1.GetGroupRowValue(index);
            ChannelList.Separator separator = coll.Channels.LookupSeparator(iGroupRowValue);
            if (null == separator)
                return;

            string strNewLabel = "";
            if (DialogResult.OK == PromptSeparator(separator.Name, ref strNewLabel))
            {
                separator.Name = strNewLabel;
                _Dirty = true;
            }
        }

        private DialogResult PromptSeparator(string CurrentName, ref string NewName)
        {
            // NewName changes only on OK, so callers keep their value on a cancel.
            PromptStringDlg DlgSeparatorPrompt = new PromptStringDlg(PanelsResources.INSERT_SEPARATOR_TITLE, PanelsResources.INSERT_SEPARATOR_PROMPT, CurrentName);
            DialogResult rc = DlgSeparatorPrompt.ShowDialog(this);
            DlgSeparatorPrompt.TextResult.Trim();
            if (DialogResult.OK == rc)
            {
                NewName = DlgSeparatorPrompt.TextResult;
            }
            return rc;
        }

        private void EnableSeparators(bool Enable)
        {
            // Separators are grid groups on the SeparatorGroup column. While grouped, user sorting
            // is off, the saved primary sort is cleared and Order is sorted ascending, which
            // CanMoveRow and position-aware insertion rely on. Disabling ungroups the grid but
            // leaves the sort as it is.
            if (null == colGroup)
                return;

            colGroup.GroupIndex = Enable ? 0 : -1;
            colGroup.View.GroupCount = Enable ? 1 : 0;
            gridView1.OptionsCustomization.AllowSort = !Enable;
            // Clear the existing column sort...
            if (Enable)
            {
                foreach (GridColumn col in gridView1.Columns)
                {
                    // This column has an existent column, so clear it...
                    if (col.AbsoluteIndex == iSortCol)
                    {
                        col.SortOrder = ColumnSortOrder.None;
                        break;
                    }
                }
                gridView1.Columns["Order"].SortOrder = ColumnSortOrder.Ascending;
            }
        }

        // Get the text display for the separator.
        private void gridView1_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;

            RecordCollection coll = view.DataSource as RecordCollection;
            GridGroupRowInfo info = e.Info as GridGroupRowInfo;

            // Draws the separator's name for the group's number; a number with no separator shows
            // "Separator N".
            int iGroupRowValue = (int)view.GetGroupRowValue(e.RowHandle);
            ChannelList.Separator current = coll.Channels.LookupSeparator(iGroupRowValue);
            if (null != current)
            {
                info.GroupText = current.Name;
            }
            else
            {
                info.GroupText = string.Format("Separator {0}", iGroupRowValue);
            }
        }

        private void menuActionEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The Tag is cleared once read, so a later click without a fresh UpdateActions does
            // nothing.
            if (null == e.Item.Tag)
                return;

            int index = (int)e.Item.Tag;
            e.Item.Tag = null;

            Record record = gridControl1.MainView.GetRow(index) as Record;
            if (null == record)
            {
                return;
            }

            // Invoke the editor to rename
            ChannelEditor editor = new ChannelEditor();
            // Renames the channel of one row. The label is rebuilt from the system label type, and
            // if reading that type fails the rename is dropped. The ChannelList is then rebuilt
            // from all records in collection order and the handles allocated again, so the renamed
            // channel keeps its position.
            string strNewChannel = editor.EditValue("", record.Name, null) as string;
            if (null != strNewChannel && strNewChannel != record.Name)
            {
                float fWordValue = 0.0f;
                if (0 != RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref fWordValue))
                    return;

                record.Name = strNewChannel;
                record.SetLabel(RDB.LabelFields[(int)fWordValue]);

                // Rebuild table so if they rename a (channel a->channel b) out of order it will still appear in
                // correct order.  This list wouldn't support that channel otherwise, only the beginning or end.
                lock (lockDataSource)
                {
                    Records.Channels.Clear();
                    foreach (Record rec in Records)
                    {
                        Records.Channels.Add(rec.Name);
                    }
                    Records.Free();
                    Records.Alloc(_CircuitIndex);
                    gridControl1.RefreshDataSource();
                }
                IsDirty = true;
            }
        }

        private void CopySelectedToClipBoard()
        {
            // Copies the names of the selected data rows, one per line, skipping separators. With
            // nothing to copy the clipboard is cleared. Clipboard errors are ignored.
            int[] sel = gridView1.GetSelectedRows();
            string names = "";
            for (int i = 0; i < sel.Length; i++)
            {
                int hnd = sel[i];
                if (hnd >= 0)
                {
                    Record rec = gridView1.GetRow(hnd) as Record;
                    if (null != rec)
                    {
                        if (!string.IsNullOrEmpty(names))
                        {
                            names += "\n";
                        }
                        names += rec.Name;
                    }
                }
            }

            if (!string.IsNullOrEmpty(names))
            {
                try
                {
                    Clipboard.SetData(DataFormats.Text, names);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                Clipboard.Clear();
            }
        }

        private void menuActionCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            CopySelectedToClipBoard();
        }

        private void menuActionCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Rows are removed only when the copy left text on the clipboard.
            CopySelectedToClipBoard();
            if (Clipboard.ContainsText())
            {
                onRemoveChannels();
            }
        }

        private void menuActionPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Pastes one name per line, trimmed and without blank lines, so "\r\n" line ends also
            // work. The paste proceeds only with a stored menu hit point. Like a drop, it inserts
            // at that point when sorted by Order ascending, and appends otherwise.
            if (!Clipboard.ContainsText())
                return;

            string data = null;
            try
            {
                data = Clipboard.GetText();
            }
            catch(Exception)
            {

            }

            if (null == _ActionsHitInfo)
            {
                // we do not want to paste into the beginning of the
                // list if this is called programmatically..
                return;
            }

            if (null == data)
                return;

            string[] channelsIn = data.Split(new char[] { '\n' });
            StringCollection channels = new StringCollection();
            foreach (string channel in channelsIn)
            {
                if (channel.Trim().Length != 0)
                    channels.Add(channel.Trim());
            }

            if (gridView1.SortedColumns.IndexOf(colOrder) == 0 &&
                colOrder.SortOrder == ColumnSortOrder.Ascending)
            {
                // Sorted by order. inserting the channel
                InsertChannels(channels, _ActionsHitInfo);
            }
            else
            {
                AddChannels(channels);
            }

            // Adjust the tab name to indicate the number of channels in the list.
            XtraTabPage tab = xtraTabCtrl1.SelectedTabPage;
            string[] ss = tab.Text.Split(new char[] { '(' });
            tab.Text = ss[0] + "(" + Records.Count.ToString() + ")";

            // Let the Designer do an initial update for controls to show...
            _ActionsHitInfo = null;
        }

        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            try
            {
                // Tooltips are shown only for the "Full Path" and "Description" columns and
                // contain the cell text. Text longer than 200 characters gets a line break
                // inserted at 200. The id combines the hit test and the row handle, so each row
                // gets its own tooltip.
                if (e.SelectedControl != this.gridControl1)
                {
                    return;
                }

                ToolTipControlInfo info = null;
                GridView view = gridControl1.GetViewAt(e.ControlMousePosition) as GridView;
                if (null == view)
                {
                    return;
                }

                GridHitInfo hi = view.CalcHitInfo(e.ControlMousePosition);

                if (hi.HitTest == GridHitTest.RowCell && hi.Column != null)
                {
                    if (hi.Column.Caption.Equals("Full Path", StringComparison.OrdinalIgnoreCase) || hi.Column.Caption.Equals("Description", StringComparison.OrdinalIgnoreCase))
                    {
                        string id = hi.HitTest.ToString() + hi.RowHandle.ToString();
                        string text = hi.View.GetRowCellValue(hi.RowHandle, hi.Column).ToString();
                        if(text.Length > 200)
                        {
                            text = text.Insert(200, Environment.NewLine);
                        }

                        info = new ToolTipControlInfo(id, text);
                    }
                }

                if (null != info)
                {
                    e.Info = info;
                }
            }
            catch (NullReferenceException)
            {
                // Sometimes when the designer loads up it goes to update tooltips, but
                // hits.Column is null. This catch-less behavior somehow prevents panel
                // rendering as of DevExpress V14.1.
            }
        }

        /// <summary>
        /// None keeps the Value column read-only, Popup edits through SetValue's dialog, and
        /// Inplace edits in the grid cell. The converter shows the localized descriptions.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum CHANNEL_EDIT_TYPE
        {
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_EDIT_TYPE_NONE")]
            None = 0,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_EDIT_TYPE_POPUP")]
            Popup = 1,
            [DescriptionLocalized(typeof(PanelsResources), "CHANNEL_EDIT_TYPE_INPLACE")]
            Inplace = 2,
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.PopupMenu popupMenuActions;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarSubItem menuItemAddGroup;
        private DevExpress.XtraBars.BarButtonItem menuActionSelectFields;
        private DevExpress.XtraBars.BarButtonItem menuActionAddChannels;
        private DevExpress.XtraBars.BarButtonItem menuActionRemoveChannels;
        private DevExpress.XtraBars.BarButtonItem menuTabEditRename;
        private DevExpress.XtraBars.PopupMenu popupMenuTabEdit;
        private DevExpress.XtraBars.BarButtonItem menuActionSetValue;
        private DevExpress.XtraBars.BarButtonItem menuActionAddEmptyList;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private DevExpress.XtraTab.XtraTabControl xtraTabCtrl1;
        private DevExpress.XtraGrid.Columns.GridColumn colOrder;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarButtonItem menuActionAddPIDStatusList;
        private DevExpress.XtraBars.BarButtonItem menuActionMoveUp;
        private DevExpress.XtraBars.BarButtonItem menuActionMoveDown;
        private DevExpress.XtraBars.BarButtonItem menuActionInsertSeparator;
        private DevExpress.XtraBars.BarSubItem menuItemSeparator;
        private DevExpress.XtraBars.BarButtonItem menuActionRenameSeparator;
        private DevExpress.XtraBars.BarButtonItem menuActionEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colGroup;
        private DevExpress.XtraBars.BarButtonItem menuActionCopy;
        private DevExpress.XtraBars.BarButtonItem menuActionPaste;
        private DevExpress.XtraBars.BarButtonItem menuActionCut;
        private DevExpress.Utils.ToolTipController toolTipController1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and wires the designer controls. The grid starts sorted by Order ascending with
        /// multi-select on, which the insertion and move code depend on. The label column uses
        /// custom sorting, handled by GridView1_CustomColumnSort.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelListPanel));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            this.popupMenuActions = new DevExpress.XtraBars.PopupMenu(this.components);
            this.menuActionSelectFields = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemAddGroup = new DevExpress.XtraBars.BarSubItem();
            this.menuActionAddEmptyList = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionAddPIDStatusList = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionAddChannels = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionRemoveChannels = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionCut = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionCopy = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionPaste = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionEdit = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionSetValue = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionMoveUp = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionMoveDown = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemSeparator = new DevExpress.XtraBars.BarSubItem();
            this.menuActionInsertSeparator = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionRenameSeparator = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.menuTabEditRename = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.xtraTabCtrl1 = new DevExpress.XtraTab.XtraTabControl();
            this.popupMenuTabEdit = new DevExpress.XtraBars.PopupMenu(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colOrder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabCtrl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTabEdit)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // popupMenuActions
            // 
            this.popupMenuActions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionSelectFields),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemAddGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionAddEmptyList),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionAddPIDStatusList),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionAddChannels),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionRemoveChannels),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionCut),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionSetValue),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionMoveUp),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionMoveDown),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemSeparator)});
            this.popupMenuActions.Manager = this.barManager1;
            this.popupMenuActions.Name = "popupMenuActions";
            // 
            // menuActionSelectFields
            // 
            resources.ApplyResources(this.menuActionSelectFields, "menuActionSelectFields");
            this.menuActionSelectFields.Id = 6;
            this.menuActionSelectFields.Name = "menuActionSelectFields";
            this.menuActionSelectFields.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionSelectFields_ItemClick);
            // 
            // menuItemAddGroup
            // 
            resources.ApplyResources(this.menuItemAddGroup, "menuItemAddGroup");
            this.menuItemAddGroup.Id = 4;
            this.menuItemAddGroup.Name = "menuItemAddGroup";
            // 
            // menuActionAddEmptyList
            // 
            resources.ApplyResources(this.menuActionAddEmptyList, "menuActionAddEmptyList");
            this.menuActionAddEmptyList.Id = 15;
            this.menuActionAddEmptyList.Name = "menuActionAddEmptyList";
            this.menuActionAddEmptyList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionAddEmptyList_ItemClick);
            // 
            // menuActionAddPIDStatusList
            // 
            resources.ApplyResources(this.menuActionAddPIDStatusList, "menuActionAddPIDStatusList");
            this.menuActionAddPIDStatusList.Id = 16;
            this.menuActionAddPIDStatusList.Name = "menuActionAddPIDStatusList";
            this.menuActionAddPIDStatusList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionAddPIDStatusList_ItemClick);
            // 
            // menuActionAddChannels
            // 
            resources.ApplyResources(this.menuActionAddChannels, "menuActionAddChannels");
            this.menuActionAddChannels.Id = 7;
            this.menuActionAddChannels.Name = "menuActionAddChannels";
            this.menuActionAddChannels.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionAddChannels_ItemClick);
            // 
            // menuActionRemoveChannels
            // 
            resources.ApplyResources(this.menuActionRemoveChannels, "menuActionRemoveChannels");
            this.menuActionRemoveChannels.Id = 8;
            this.menuActionRemoveChannels.Name = "menuActionRemoveChannels";
            this.menuActionRemoveChannels.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionRemoveChannels_ItemClick);
            // 
            // menuActionCut
            // 
            resources.ApplyResources(this.menuActionCut, "menuActionCut");
            this.menuActionCut.Id = 25;
            this.menuActionCut.Name = "menuActionCut";
            this.menuActionCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionCut_ItemClick);
            // 
            // menuActionCopy
            // 
            resources.ApplyResources(this.menuActionCopy, "menuActionCopy");
            this.menuActionCopy.Id = 23;
            this.menuActionCopy.Name = "menuActionCopy";
            this.menuActionCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionCopy_ItemClick);
            // 
            // menuActionPaste
            // 
            resources.ApplyResources(this.menuActionPaste, "menuActionPaste");
            this.menuActionPaste.Id = 24;
            this.menuActionPaste.Name = "menuActionPaste";
            this.menuActionPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionPaste_ItemClick);
            // 
            // menuActionEdit
            // 
            resources.ApplyResources(this.menuActionEdit, "menuActionEdit");
            this.menuActionEdit.Id = 22;
            this.menuActionEdit.Name = "menuActionEdit";
            this.menuActionEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionEdit_ItemClick);
            // 
            // menuActionSetValue
            // 
            resources.ApplyResources(this.menuActionSetValue, "menuActionSetValue");
            this.menuActionSetValue.Id = 13;
            this.menuActionSetValue.Name = "menuActionSetValue";
            this.menuActionSetValue.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionSetValue_ItemClick);
            // 
            // menuActionMoveUp
            // 
            resources.ApplyResources(this.menuActionMoveUp, "menuActionMoveUp");
            this.menuActionMoveUp.Enabled = false;
            this.menuActionMoveUp.Id = 17;
            this.menuActionMoveUp.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up));
            this.menuActionMoveUp.Name = "menuActionMoveUp";
            this.menuActionMoveUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionMoveUp_ItemClick);
            // 
            // menuActionMoveDown
            // 
            resources.ApplyResources(this.menuActionMoveDown, "menuActionMoveDown");
            this.menuActionMoveDown.Enabled = false;
            this.menuActionMoveDown.Id = 18;
            this.menuActionMoveDown.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Down));
            this.menuActionMoveDown.Name = "menuActionMoveDown";
            this.menuActionMoveDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionMoveDown_ItemClick);
            // 
            // menuItemSeparator
            // 
            resources.ApplyResources(this.menuItemSeparator, "menuItemSeparator");
            this.menuItemSeparator.Id = 20;
            this.menuItemSeparator.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionInsertSeparator),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionRenameSeparator)});
            this.menuItemSeparator.Name = "menuItemSeparator";
            // 
            // menuActionInsertSeparator
            // 
            resources.ApplyResources(this.menuActionInsertSeparator, "menuActionInsertSeparator");
            this.menuActionInsertSeparator.Id = 19;
            this.menuActionInsertSeparator.Name = "menuActionInsertSeparator";
            this.menuActionInsertSeparator.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionInsertSeparator_ItemClick);
            // 
            // menuActionRenameSeparator
            // 
            resources.ApplyResources(this.menuActionRenameSeparator, "menuActionRenameSeparator");
            this.menuActionRenameSeparator.Id = 21;
            this.menuActionRenameSeparator.Name = "menuActionRenameSeparator";
            this.menuActionRenameSeparator.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionRenameSeparator_ItemClick);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuItemAddGroup,
            this.menuActionSelectFields,
            this.menuActionAddChannels,
            this.menuActionRemoveChannels,
            this.menuTabEditRename,
            this.menuActionSetValue,
            this.barButtonItem1,
            this.menuActionAddEmptyList,
            this.menuActionAddPIDStatusList,
            this.menuActionMoveUp,
            this.menuActionMoveDown,
            this.menuActionInsertSeparator,
            this.menuItemSeparator,
            this.menuActionRenameSeparator,
            this.menuActionEdit,
            this.menuActionCopy,
            this.menuActionPaste,
            this.menuActionCut});
            this.barManager1.MaxItemId = 26;
            this.barManager1.QueryShowPopupMenu += new DevExpress.XtraBars.QueryShowPopupMenuEventHandler(this.barManager1_QueryShowPopupMenu);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // menuTabEditRename
            // 
            resources.ApplyResources(this.menuTabEditRename, "menuTabEditRename");
            this.menuTabEditRename.Id = 12;
            this.menuTabEditRename.Name = "menuTabEditRename";
            this.menuTabEditRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuTabEditRename_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 14;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // xtraTabCtrl1
            // 
            resources.ApplyResources(this.xtraTabCtrl1, "xtraTabCtrl1");
            this.xtraTabCtrl1.Appearance.Options.UseFont = true;
            this.xtraTabCtrl1.LookAndFeel.SkinName = "Office 2007 Silver";
            this.xtraTabCtrl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.xtraTabCtrl1.Name = "xtraTabCtrl1";
            this.barManager1.SetPopupContextMenu(this.xtraTabCtrl1, this.popupMenuTabEdit);
            this.xtraTabCtrl1.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.OnSelectedPageChanged);
            this.xtraTabCtrl1.CloseButtonClick += new System.EventHandler(this.OnTabCtrlCloseButtonClick);
            this.xtraTabCtrl1.CustomHeaderButtonClick += new DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventHandler(this.OnTabCtrlCustomButtonClick);
            // 
            // popupMenuTabEdit
            // 
            this.popupMenuTabEdit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuTabEditRename)});
            this.popupMenuTabEdit.Manager = this.barManager1;
            this.popupMenuTabEdit.Name = "popupMenuTabEdit";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.gridControl1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.xtraTabCtrl1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            gridLevelNode1.RelationName = "Level1";
            this.gridControl1.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControl1.LookAndFeel.SkinName = "VS2010";
            this.gridControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.MenuManager = this.barManager1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridControl1.ToolTipController = this.toolTipController1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(220, 220, 255);
            this.gridView1.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView1.Appearance.HorzLine.BackColor = System.Drawing.Color.Gray;
            this.gridView1.Appearance.HorzLine.Options.UseBackColor = true;
            this.gridView1.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.gridView1.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView1.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(128, 255, 255);
            this.gridView1.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView1.Appearance.VertLine.BackColor = System.Drawing.Color.Gray;
            this.gridView1.Appearance.VertLine.Options.UseBackColor = true;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colOrder,
            this.colGroup,
            this.colName,
            this.colValue});
            this.gridView1.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView1.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.GroupDrawMode = DevExpress.XtraGrid.Views.Grid.GroupDrawMode.Office;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colOrder, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView1.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridView1_CustomDrawGroupRow);
            this.gridView1.ColumnWidthChanged += new DevExpress.XtraGrid.Views.Base.ColumnEventHandler(this.gridView1_ColumnWidthChanged);
            // 
            // colOrder
            // 
            this.colOrder.FieldName = "Order";
            this.colOrder.MaxWidth = 64;
            this.colOrder.Name = "colOrder";
            this.colOrder.OptionsColumn.AllowEdit = false;
            this.colOrder.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.colOrder.OptionsColumn.AllowMove = false;
            this.colOrder.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colOrder.OptionsColumn.ReadOnly = true;
            this.colOrder.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.colOrder, "colOrder");
            // 
            // colGroup
            // 
            resources.ApplyResources(this.colGroup, "colGroup");
            this.colGroup.FieldName = "SeparatorGroup";
            this.colGroup.Name = "colGroup";
            this.colGroup.OptionsColumn.AllowEdit = false;
            this.colGroup.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.colGroup.OptionsColumn.AllowMove = false;
            this.colGroup.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colGroup.OptionsColumn.ReadOnly = true;
            this.colGroup.OptionsFilter.AllowFilter = false;
            // 
            // colName
            // 
            this.colName.FieldName = "Label";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.colName.OptionsColumn.AllowMove = false;
            this.colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colName.OptionsColumn.ReadOnly = true;
            this.colName.OptionsFilter.AllowFilter = false;
            this.colName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            resources.ApplyResources(this.colName, "colName");
            // 
            // colValue
            // 
            this.colValue.ColumnEdit = this.repositoryItemTextEdit1;
            this.colValue.FieldName = "Value";
            this.colValue.Name = "colValue";
            this.colValue.OptionsColumn.AllowEdit = false;
            this.colValue.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colValue.OptionsColumn.AllowIncrementalSearch = false;
            this.colValue.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.colValue.OptionsColumn.AllowMove = false;
            this.colValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colValue.OptionsColumn.ReadOnly = true;
            this.colValue.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.colValue, "colValue");
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // toolTipController1
            // 
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
            // 
            // ChannelListPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "ChannelListPanel";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabCtrl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTabEdit)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
