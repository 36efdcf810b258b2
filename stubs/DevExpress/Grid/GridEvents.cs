// Stand-in for DevExpress WinForms (XtraGrid: enums, event args and handlers), written from the suite's callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }
    public enum ColumnFilterMode { Value, DisplayText }
    public enum FormatConditionEnum { None, Equal, NotEqual, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }
    public class ViewOperationEventArgs : EventArgs
    {
        public ViewOperationEventArgs(BaseView view) { View = view; }
        public BaseView View { get; }
    }
    public delegate void ViewOperationEventHandler(object sender, ViewOperationEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public enum GridAnimationType { Default, AnimateAllContent, AnimateFocusedItem, NeverAnimate }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }
    public delegate void RowEventHandler(object sender, RowEventArgs e);
    public class RowObjectEventArgs : RowEventArgs
    {
        public RowObjectEventArgs(int rowHandle, object row) : base(rowHandle) { Row = row; }
        public object Row { get; }
    }
    public class ColumnEventArgs : EventArgs
    {
        public ColumnEventArgs(GridColumn column) { Column = column; }
        public GridColumn Column { get; }
    }
    public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public class FocusedRowObjectChangedEventArgs : EventArgs
    {
        public FocusedRowObjectChangedEventArgs(int rowHandle, object row) { FocusedRowHandle = rowHandle; Row = row; }
        public int FocusedRowHandle { get; }
        public object Row { get; }
    }
    public delegate void FocusedRowObjectChangedEventHandler(object sender, FocusedRowObjectChangedEventArgs e);
    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(GridColumn prev, GridColumn focused) { PrevFocusedColumn = prev; FocusedColumn = focused; }
        public GridColumn PrevFocusedColumn { get; }
        public GridColumn FocusedColumn { get; }
    }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(int rowHandle, GridColumn column, object value, string displayText, int listSourceRowIndex)
        { RowHandle = rowHandle; Column = column; Value = value; DisplayText = displayText; ListSourceRowIndex = listSourceRowIndex; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
        public int ListSourceRowIndex { get; }
    }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object v1, object v2, int i1, int i2, DevExpress.Data.ColumnSortOrder order)
        { Column = column; Value1 = v1; Value2 = v2; ListSourceRowIndex1 = i1; ListSourceRowIndex2 = i2; SortOrder = order; }
        public GridColumn Column { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        public int ListSourceRowIndex1 { get; }
        public int ListSourceRowIndex2 { get; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; }
        public object RowObject1 { get; internal set; }
        public object RowObject2 { get; internal set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);
    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRow) { ListSourceRow = listSourceRow; }
        public int ListSourceRow { get; }
        public bool Visible { get; set; } = true;
        public bool Handled { get; set; }
    }
    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);
    public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object cellValue, string displayText)
            : base(cache, bounds, appearance) { RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public string DisplayText { get; set; }
        public GridCellInfo Cell => new GridCellInfo(Column, RowHandle, Bounds);
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance) { Cache = cache; Bounds = bounds; Appearance = appearance; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public bool Handled { get; set; }
        internal Action defaultDraw;
        public void DefaultDraw() { defaultDraw?.Invoke(); Handled = true; }
    }
    public class RowObjectCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowObjectCustomDrawEventArgs(GraphicsCache cache, int rowHandle, Rectangle bounds, AppearanceObject appearance) : base(cache, bounds, appearance) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public object Info { get; set; }
    }
    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);
    public class ValidateRowEventArgs : RowObjectEventArgs
    {
        public ValidateRowEventArgs(int rowHandle, object row) : base(rowHandle, row) { }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }
    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);
    public class InvalidRowExceptionEventArgs : EventArgs
    {
        public InvalidRowExceptionEventArgs(int rowHandle, object row, string errorText) { RowHandle = rowHandle; Row = row; ErrorText = errorText; }
        public int RowHandle { get; }
        public object Row { get; }
        public string ErrorText { get; set; }
        public string WindowCaption { get; set; }
        public DevExpress.XtraEditors.Controls.ExceptionMode ExceptionMode { get; set; } = DevExpress.XtraEditors.Controls.ExceptionMode.DisplayError;
    }
    public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);
    public class DragObjectOverEventArgs : EventArgs
    {
        public DragObjectOverEventArgs(object dragObject, DevExpress.XtraGrid.Dragging.PositionInfo dropInfo) { DragObject = dragObject; DropInfo = dropInfo; }
        public object DragObject { get; }
        public DevExpress.XtraGrid.Dragging.PositionInfo DropInfo { get; }
    }
    public delegate void DragObjectOverEventHandler(object sender, DragObjectOverEventArgs e);
    public delegate void DragObjectDropEventHandler(object sender, DragObjectDropEventArgs e);
    public class DragObjectDropEventArgs : DragObjectOverEventArgs
    {
        public DragObjectDropEventArgs(object dragObject, DevExpress.XtraGrid.Dragging.PositionInfo dropInfo) : base(dragObject, dropInfo) { }
    }
    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }
    public enum GroupDrawMode { Default, Standard, Office, Office2003 }
    [Flags] public enum ScrollStyleFlags { None = 0, LiveVertScroll = 1, LiveHorzScroll = 2 }
    public enum NewItemRowPosition { None, Top, Bottom }
    public enum GridMenuType { User, Summary, Column, Group, Row }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public class RowCellClickEventArgs : MouseEventArgs
    {
        public RowCellClickEventArgs(MouseEventArgs e, int rowHandle, GridColumn column, object cellValue)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; Column = column; CellValue = cellValue; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public bool Handled { get; set; }
        public Point Location => new Point(X, Y);
    }
    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);
    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; Appearance = appearance; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
        public object CellValue { get; internal set; }
    }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);
    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);
    public class RowIndicatorCustomDrawEventArgs : RowObjectCustomDrawEventArgs
    {
        public RowIndicatorCustomDrawEventArgs(GraphicsCache cache, int rowHandle, IndicatorObjectInfoArgs info)
            : base(cache, rowHandle, info.Bounds, info.Appearance) { Info = info; }
        public new IndicatorObjectInfoArgs Info { get; }
    }
    public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);
    public class IndicatorObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public string DisplayText { get; set; }
        public int ImageIndex { get; set; } = -1;
        public bool IsRowIndicator { get; set; }
        public bool IsFocused { get; set; }
        public GraphicsCache Cache { get; set; }
        public object ImageCollection { get; set; } = Drawing.GridPainter.Indicator;
    }
    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, DevExpress.XtraEditors.Repository.RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public DevExpress.XtraEditors.Repository.RepositoryItem RepositoryItem { get; set; }
        public object CellValue { get; internal set; }
    }
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, DevExpress.XtraGrid.Menu.GridViewMenu menu, GridHitInfo hitInfo, Point point)
        { MenuType = menuType; Menu = menu; HitInfo = hitInfo; Point = point; }
        public GridMenuType MenuType { get; }
        public DevExpress.XtraGrid.Menu.GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
        public bool Handled { get; set; }
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public class CellMergeEventArgs : EventArgs
    {
        public CellMergeEventArgs(int rowHandle1, int rowHandle2, GridColumn column, object v1, object v2) { RowHandle1 = rowHandle1; RowHandle2 = rowHandle2; Column = column; CellValue1 = v1; CellValue2 = v2; }
        public int RowHandle1 { get; }
        public int RowHandle2 { get; }
        public GridColumn Column { get; }
        public object CellValue1 { get; }
        public object CellValue2 { get; }
        public bool Merge { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CellMergeEventHandler(object sender, CellMergeEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, Row, RowBottom, RowCell, RowIndicator, Column, ColumnPanel, EmptyRow, GroupPanel, RowDetail, Footer, VScrollBar, HScrollBar, ColumnEdge, ColumnButton, RowPreview, FilterPanel, MasterTabPageHeader }
    public class GridHitInfo
    {
        public GridHitInfo() { RowHandle = GridControl.InvalidRowHandle; }
        public GridHitTest HitTest { get; set; }
        public int RowHandle { get; set; }
        public GridColumn Column { get; set; }
        public Point HitPoint { get; set; }
        public Views.Base.BaseView View { get; set; }
        public bool InRow => HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator;
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InColumn => HitTest == GridHitTest.Column;
        public bool InColumnPanel => HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnPanel;
        public bool IsValid => true;
        public bool InDataRow => InRow && RowHandle >= 0;
    }
    public class GridCellInfo
    {
        public GridCellInfo(GridColumn column, int rowHandle, Rectangle bounds) { Column = column; RowHandle = rowHandle; Bounds = bounds; }
        public GridColumn Column { get; }
        public int RowHandle { get; }
        public Rectangle Bounds { get; }
        public Rectangle CellButtonRect { get; set; }
        public object CellValue => Column?.View?.GetRowCellValue(RowHandle, Column);
        /// <summary>
        /// ColumnInfo carries empty bounds in this stub, whereas in DevExpress it describes the
        /// column header with its on-screen bounds.
        /// </summary>
        public GridColumnInfoArgs ColumnInfo => new GridColumnInfoArgs(Column, Rectangle.Empty);
        /// <summary>
        /// Gives view info only for a cell edited by a RepositoryItemButtonEdit in a GridView and
        /// null for every other cell, unlike DevExpress, which gives editor view info for any cell.
        /// </summary>
        public object ViewInfo => Column?.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit be && Column.View is Views.Grid.GridView gv ? gv.ButtonEditInfo(RowHandle, Column, be) : null;
        public GridRowInfo RowInfo => new GridRowInfo(RowHandle, Bounds);
    }
    public class GridViewInfo
    {
        internal GridViewInfo(Views.Grid.GridView view) { View = view; }
        public Views.Grid.GridView View { get; }
        public GridViewRects ViewRects => new GridViewRects(View);
        public GridCellInfo GetGridCellInfo(int rowHandle, GridColumn column) => new GridCellInfo(column, rowHandle, View.GetCellBounds(rowHandle, column));
        public GridCellInfo GetGridCellInfo(GridHitInfo hi) => GetGridCellInfo(hi.RowHandle, hi.Column);
        public GridRowInfoCollection RowsInfo
        {
            get
            {
                var c = new GridRowInfoCollection();
                var g = View.Dgv;
                if (g == null) return c;
                foreach (DataGridViewRow r in g.Rows)
                {
                    if (!r.Displayed) continue;
                    int h = View.HandleAt(r.Index);
                    var b = g.GetRowDisplayRectangle(r.Index, false);
                    c.Add(View.IsGroupRow(h) ? (GridRowInfo)new GridGroupRowInfo(h, View.GroupColumn, View.GetGroupRowValue(h), View.GetGroupRowDisplayText(h), b) : new GridDataRowInfo(View, h, b));
                }
                return c;
            }
        }
        public GridColumnsInfo ColumnsInfo
        {
            get
            {
                var c = new GridColumnsInfo();
                var g = View.Dgv;
                if (g == null) return c;
                foreach (DataGridViewColumn dc in g.Columns) if (dc.Displayed && dc.Tag is GridColumn col) c.Add(new GridColumnInfoArgs(col, g.GetColumnDisplayRectangle(dc.Index, false)));
                return c;
            }
        }
    }
    // the areas of a grid view: the client area and the width the column headers can take (without the row indicator)
    public class GridViewRects
    {
        internal GridViewRects(Views.Grid.GridView view)
        {
            Bounds = view.GridControl?.ClientRectangle ?? Rectangle.Empty;
            var g = view.Dgv;
            ColumnPanelWidth = g == null ? Bounds.Width : g.DisplayRectangle.Width - (g.RowHeadersVisible ? g.RowHeadersWidth : 0);
        }
        public Rectangle Bounds { get; }
        public int ColumnPanelWidth { get; }
    }
    public class GridGroupRowInfo : GridRowInfo
    {
        public GridGroupRowInfo(int rowHandle, GridColumn column, object editValue, string text, Rectangle bounds) : base(rowHandle, bounds) { Column = column; EditValue = editValue; GroupText = text; }
        public GridColumn Column { get; }
        public object EditValue { get; }
        public string GroupText { get; set; }
        /// <summary>
        /// Level is always 0 in this stub, whereas in DevExpress it is the group row's nesting
        /// level, so rows of nested groups report 1, 2 and so on.
        /// </summary>
        public int Level => 0;
    }
    public class GridRowInfo
    {
        internal GridRowInfo(int rowHandle, Rectangle bounds) { RowHandle = rowHandle; Bounds = bounds; }
        public int RowHandle { get; }
        public Rectangle Bounds { get; }
    }
    public class GridDataRowInfo : GridRowInfo
    {
        readonly Views.Grid.GridView view;
        internal GridDataRowInfo(Views.Grid.GridView view, int rowHandle, Rectangle bounds) : base(rowHandle, bounds) { this.view = view; }
        public GridCellInfoCollection Cells => new GridCellInfoCollection(view, RowHandle);
    }
    public class GridCellInfoCollection
    {
        readonly Views.Grid.GridView view; readonly int row;
        internal GridCellInfoCollection(Views.Grid.GridView view, int row) { this.view = view; this.row = row; }
        public GridCellInfo this[GridColumn column] => new GridCellInfo(column, row, view.GetCellBounds(row, column));
    }
    public class GridRowInfoCollection : System.Collections.Generic.List<GridRowInfo>
    {
        public GridRowInfo FindRow(int rowHandle) => Find(r => r.RowHandle == rowHandle);
    }
    public class GridColumnInfoArgs
    {
        internal GridColumnInfoArgs(GridColumn column, Rectangle bounds) { Column = column; Bounds = bounds; }
        public GridColumn Column { get; }
        public Rectangle Bounds { get; }
    }
    public class GridColumnsInfo : System.Collections.Generic.List<GridColumnInfoArgs>
    {
        public GridColumnInfoArgs LastColumnInfo => Count == 0 ? null : this[Count - 1];
        public GridColumnInfoArgs this[GridColumn column] => Find(c => c.Column == column);
    }
}

namespace DevExpress.XtraGrid.Dragging
{
    /// <summary>Where a dragged column would drop (its visible index) and whether it may.</summary>
    public class PositionInfo
    {
        public int Index { get; set; }
        public bool Valid { get; set; } = true;
    }
}
