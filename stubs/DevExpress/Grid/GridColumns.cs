// Stand-in for DevExpress WinForms (XtraGrid columns, format conditions, options), written from the suite's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public enum FixedStyle { None, Left, Right }
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowFocus { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; }
        public DefaultBoolean AllowMerge { get; set; }
        internal Action Changed;
        bool fixedWidth;
        public bool FixedWidth { get => fixedWidth; set { if (fixedWidth == value) return; fixedWidth = value; Changed?.Invoke(); } }
        public bool ShowCaption { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool ShowInExpressionEditor { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; } = true;
        public bool TabStop { get; set; } = true;
        public DefaultBoolean AllowCellMerge { get; set; }
        public DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum ShowButtonMode { get; set; }
    }
    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public bool ImmediateUpdateAutoFilter { get; set; } = true;
        public DevExpress.XtraGrid.Columns.AutoFilterCondition AutoFilterCondition { get; set; }
        public DefaultBoolean ShowEmptyDateFilter { get; set; }
        public FilterPopupMode FilterPopupMode { get; set; }
        public DefaultBoolean ShowBlanksFilterItems { get; set; }
        public DefaultBoolean FilterBySortField { get; set; }
    }
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith }
    public enum FilterPopupMode { Default, List, CheckedList, Date, DateSmart, DateAlt, Excel }
    public class ColumnFilterInfo
    {
        public ColumnFilterInfo() { FilterString = ""; }
        public ColumnFilterInfo(string filterString) { FilterString = filterString ?? ""; }
        public ColumnFilterInfo(GridColumn column, object value) { Value = value; FilterString = "[" + column.FieldName + "] = '" + value + "'"; }
        public string FilterString { get; }
        public object Value { get; }
        public static ColumnFilterInfo Empty => new ColumnFilterInfo();
    }
    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }
    public class GridColumnSortInfoCollection : CollectionBase
    {
        readonly ColumnView view;
        internal GridColumnSortInfoCollection(ColumnView view) { this.view = view; }
        public GridColumnSortInfo this[int index] => (GridColumnSortInfo)List[index];
        public int Add(GridColumnSortInfo info) { info.Column.SortOrder = info.SortOrder; return Count - 1; }
        public GridColumnSortInfo Add(GridColumn column, ColumnSortOrder order) { column.SortOrder = order; return new GridColumnSortInfo(column, order); }
        public void AddRange(GridColumnSortInfo[] infos) { foreach (var i in infos) Add(i); }
        public new void Clear() { view.ClearSorting(); }
        public void ClearSorting() { view.ClearSorting(); }
        internal void Sync(IEnumerable<GridColumn> sorted) { InnerList.Clear(); foreach (var c in sorted) InnerList.Add(new GridColumnSortInfo(c, c.SortOrder)); }
    }

    public class GridColumn : Component
    {
        string fieldName = "", caption;
        bool visible;
        int visibleIndex = -1, width = 75, minWidth = 20;
        ColumnSortOrder sortOrder;
        internal int sortStamp;
        internal ColumnView view;
        static int sortCounter;
        public GridColumn() { OptionsColumn.Changed = () => Changed(false); }
        [Browsable(false)] public ColumnView View => view;
        public string Name { get; set; } = "";
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; Changed(true); } }
        public string Caption { get => caption ?? fieldName; set { caption = value; Changed(false); } }
        public string GetCaption() => Caption;
        public bool Visible
        {
            get => visible;
            // a column hidden keeps its index, to which it goes back when shown again
            set { if (visible == value) return; visible = value; if (value && visibleIndex < 0) visibleIndex = view != null ? view.NextVisibleIndex() : 0; else if (value) view?.OnVisibleIndexChanged(this); Changed(false); }
        }
        public int VisibleIndex
        {
            get => visible ? visibleIndex : -1;
            set { visibleIndex = value < 0 ? -1 : value; visible = value >= 0; view?.OnVisibleIndexChanged(this); Changed(false); }
        }
        // a width below MinWidth is taken as MinWidth; a new one set outside an update keeps the columns on its left (ShareRest)
        public int Width { get => width; set { int was = width; width = Math.Max(value, MinWidth); if (width != was) view?.ShareRest(this); Changed(false); } }
        public int MinWidth { get => minWidth; set { minWidth = value; if (width < value) Width = value; } }
        /// <summary>
        /// MaxWidth is only stored here: the Width setter above raises a value to MinWidth but
        /// never caps it at MaxWidth, unlike DevExpress, where a positive MaxWidth limits the
        /// column width.
        /// </summary>
        public int MaxWidth { get; set; }
        /// <summary>
        /// VisibleWidth always equals Width in this stub, whereas in DevExpress it is the width
        /// actually drawn, which can differ from Width, for example when columns are auto-sized to
        /// fill the view.
        /// </summary>
        public int VisibleWidth => Width;
        public int AbsoluteIndex { get => view == null ? -1 : view.Columns.IndexOf(this); set => view?.Columns.Move(this, value); }
        public int ColumnHandle => AbsoluteIndex;
        public string FieldNameSortGroup { get; set; }
        public void ClearFilter() { FilterInfo = new ColumnFilterInfo(); view?.RefreshData(); }
        public int GetBestWidth() => view?.CalcColumnBestWidth(this) ?? Width;
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        /// <summary>
        /// RealColumnEdit gives null here when ColumnEdit is null, unlike DevExpress, which then
        /// returns the default editor for the column's data type.
        /// </summary>
        public RepositoryItem RealColumnEdit => ColumnEdit;
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public ColumnSortOrder SortOrder
        {
            get => sortOrder;
            set { sortOrder = value; sortStamp = value == ColumnSortOrder.None ? 0 : sortStamp > 0 ? sortStamp : ++sortCounter; view?.OnSortChanged(); }
        }
        public int SortIndex
        {
            get => view == null || sortOrder == ColumnSortOrder.None ? -1 : view.SortedColumns.IndexOf(this);
            // Only the sign of the value counts in this stub: a negative value clears sorting, and
            // any other value turns on ascending sort if the column is unsorted; it does not move
            // the column to that position among the sorted columns as DevExpress does.
            set { if (value < 0) SortOrder = ColumnSortOrder.None; else if (sortOrder == ColumnSortOrder.None) SortOrder = ColumnSortOrder.Ascending; }
        }
        public ColumnSortMode SortMode { get; set; }
        public int GroupIndex { get => groupIndex; set { if (groupIndex == value) return; groupIndex = value; view?.OnGroupingChanged(); } }
        int groupIndex = -1;
        public ColumnFilterMode FilterMode { get; set; }
        public ColumnFilterInfo FilterInfo { get => filterInfo; set { filterInfo = value; view?.OnFilterChanged(); } }
        ColumnFilterInfo filterInfo = new ColumnFilterInfo();
        public UnboundColumnType UnboundType { get; set; }
        public FixedStyle Fixed { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public Image Image { get; set; }
        public DevExpress.XtraGrid.Columns.GridColumnImageOptions ImageOptions { get; } = new GridColumnImageOptions();
        public GridColumnSummaryItemCollection Summary { get; } = new GridColumnSummaryItemCollection();
        public int ColIndex => VisibleIndex;
        public void BestFit() { view?.BestFitColumn(this); }
        public override string ToString() => Caption;
        void Changed(bool data) { view?.OnColumnChanged(this, data); }
    }
    public class GridColumnImageOptions { public Image Image { get; set; } public int ImageIndex { get; set; } = -1; public object Images { get; set; } }
    public class GridColumnSummaryItem
    {
        public GridColumnSummaryItem() { }
        public GridColumnSummaryItem(SummaryItemType type, string fieldName, string format) { SummaryType = type; FieldName = fieldName; DisplayFormat = format; }
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }
        public object Tag { get; set; }
    }
    public class GridColumnSummaryItemCollection : List<GridColumnSummaryItem>
    {
        public void AddRange(GridColumnSummaryItem[] items) { base.AddRange(items); }
    }
    public class LayoutViewColumn : GridColumn
    {
        public DevExpress.XtraGrid.Views.Layout.LayoutViewField LayoutViewField { get; set; }
        public OptionsField OptionsField { get; } = new OptionsField();
    }
    public class OptionsField { public bool SortFilterButtonShowMode { get; set; } public DefaultBoolean AllowHotTrack { get; set; } }

    public class GridColumnCollection : CollectionBase, IEnumerable<GridColumn>
    {
        readonly ColumnView view;
        internal GridColumnCollection(ColumnView view) { this.view = view; }
        public GridColumn this[int index] => (GridColumn)InnerList[index];
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);
        IEnumerable<GridColumn> All => InnerList.Cast<GridColumn>();
        public GridColumn ColumnByFieldName(string fieldName) => All.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.Ordinal)) ?? All.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        public GridColumn ColumnByName(string name) => All.FirstOrDefault(c => c.Name == name);
        public int Add(GridColumn column)
        {
            if (column == null || InnerList.Contains(column)) return InnerList.IndexOf(column);
            column.view = view; InnerList.Add(column); view.OnColumnAdded(column); return InnerList.Count - 1;
        }
        public GridColumn Add() { var c = view.CreateColumn(); Add(c); return c; }
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }
        public GridColumn AddField(string fieldName) { var c = view.CreateColumn(); c.FieldName = fieldName; Add(c); return c; }
        public GridColumn AddVisible(string fieldName) { var c = AddField(fieldName); c.Visible = true; return c; }
        public GridColumn AddVisible(string fieldName, string caption) { var c = AddVisible(fieldName); c.Caption = caption; return c; }
        public void Insert(int index, GridColumn column) { if (InnerList.Contains(column)) { Move(column, index); return; } column.view = view; InnerList.Insert(Math.Max(0, Math.Min(index, InnerList.Count)), column); view.OnColumnAdded(column); }
        public GridColumn Insert(int index) { var c = view.CreateColumn(); Insert(index, c); return c; }
        public void Remove(GridColumn column) { if (InnerList.Contains(column)) { InnerList.Remove(column); column.view = null; view.OnColumnsReset(); } }
        public new void RemoveAt(int index) => Remove(this[index]);
        public new void Clear() { foreach (GridColumn c in InnerList) c.view = null; InnerList.Clear(); view.OnColumnsReset(); }
        public int IndexOf(GridColumn column) => InnerList.IndexOf(column);
        public bool Contains(GridColumn column) => InnerList.Contains(column);
        internal void Move(GridColumn column, int index) { if (!InnerList.Contains(column)) return; InnerList.Remove(column); InnerList.Insert(Math.Max(0, Math.Min(index, InnerList.Count)), column); view.OnColumnsReset(); }
        public new IEnumerator<GridColumn> GetEnumerator() => All.ToList().GetEnumerator();
    }
}

namespace DevExpress.XtraGrid
{
    using DevExpress.XtraGrid.Columns;
    public class StyleFormatCondition
    {
        public StyleFormatCondition() { }
        public StyleFormatCondition(FormatConditionEnum condition, GridColumn column, object tag, object val1) { Condition = condition; Column = column; Tag = tag; Value1 = val1; }
        public StyleFormatCondition(FormatConditionEnum condition, GridColumn column, object tag, object val1, object val2, bool applyToRow) : this(condition, column, tag, val1) { Value2 = val2; ApplyToRow = applyToRow; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public FormatConditionEnum Condition { get; set; }
        public GridColumn Column { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public bool ApplyToRow { get; set; }
        public string Expression { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        internal bool Matches(object v)
        {
            if (!Enabled) return false;
            int c1 = Cmp(v, Value1);
            switch (Condition)
            {
                case FormatConditionEnum.Equal: return c1 == 0;
                case FormatConditionEnum.NotEqual: return c1 != 0;
                case FormatConditionEnum.Less: return c1 < 0;
                case FormatConditionEnum.Greater: return c1 > 0;
                case FormatConditionEnum.LessOrEqual: return c1 <= 0;
                case FormatConditionEnum.GreaterOrEqual: return c1 >= 0;
                case FormatConditionEnum.Between: return c1 >= 0 && Cmp(v, Value2) <= 0;
                case FormatConditionEnum.NotBetween: return c1 < 0 || Cmp(v, Value2) > 0;
                // The Expression condition and None reach this branch and never match, so the
                // Expression text is never evaluated in this stub, unlike DevExpress, which
                // applies the appearance where the expression holds.
                default: return false;
            }
        }
        internal static int Cmp(object a, object b)
        {
            if (a == null || a is DBNull) return b == null || b is DBNull ? 0 : -1;
            if (b == null || b is DBNull) return 1;
            try { if (a is IComparable ca) return ca.CompareTo(a.GetType() == b.GetType() ? b : Convert.ChangeType(b, a.GetType())); } catch { }
            return string.Compare(a.ToString(), b.ToString(), StringComparison.Ordinal);
        }
    }
    public class StyleFormatConditionCollection : List<StyleFormatCondition>
    {
        public void AddRange(StyleFormatCondition[] items) { base.AddRange(items); }
    }
}
