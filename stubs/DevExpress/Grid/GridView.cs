// Stand-in for DevExpress WinForms (XtraGrid.Views.Grid.GridView and the views built on it), written from the suite's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DetailMode { Default, Classic, Embedded }
    public enum DetailExpandButtonMode { Default, AlwaysEnabled, CheckDefaultDetail, CheckAllDetails }

    public class GridView : ColumnView
    {
        public GridView() { }
        public GridView(GridControl grid) : base(grid) { }
        public int IndicatorWidth { get; set; } = -1;
        public int RowHeight { get; set; } = -1;
        public int ColumnPanelRowHeight { get; set; } = -1;
        public int FixedLineWidth { get; set; } = 2;
        public int HorzScrollStep { get; set; }
        public int MinRowAutoHeight { get; set; }
        public string GroupPanelText { get; set; } = "";
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public ScrollStyleFlags ScrollStyle { get; set; }
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; }
        public GridAnimationType AnimationType { get; set; }
        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();

        public event RowCellStyleEventHandler RowCellStyle;
        public event RowStyleEventHandler RowStyle;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event DevExpress.XtraGrid.Views.Base.DragObjectOverEventHandler DragObjectOver;
        public event DevExpress.XtraGrid.Views.Base.DragObjectDropEventHandler DragObjectDrop;
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event RowCellClickEventHandler RowCellClick;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event CustomRowCellEditEventHandler CustomRowCellEdit, CustomRowCellEditForEditing;
        public event CellMergeEventHandler CellMerge;
        public event MasterRowCanExpandEventHandler MasterRowEmpty;

        internal override GridColumn CreateColumn() => new GridColumn();

        /// <summary>
        /// In this stub the hit info comes from the hosting DataGridView's hit test, so only cells,
        /// the indicator, column headers, the top-left corner and the scroll bars are told apart.
        /// Any other point inside the control gives EmptyRow. DevExpress also reports areas such as
        /// the group panel, the footer and row edges.
        /// </summary>
        public new GridHitInfo CalcHitInfo(Point pt)
        {
            var hi = this is DevExpress.XtraGrid.Views.Layout.LayoutView ? new DevExpress.XtraGrid.Views.Layout.ViewInfo.LayoutViewHitInfo() : new GridHitInfo();
            hi.HitPoint = pt; hi.View = this;
            var g = Dgv;
            if (g == null) return hi;
            var t = g.HitTest(pt.X, pt.Y);
            hi.Column = ColumnAt(t.ColumnIndex);
            switch (t.Type)
            {
                case DataGridViewHitTestType.Cell: hi.RowHandle = HandleAt(t.RowIndex); hi.HitTest = IsGroupHandle(hi.RowHandle) ? GridHitTest.Row : GridHitTest.RowCell; break;
                case DataGridViewHitTestType.RowHeader: hi.HitTest = GridHitTest.RowIndicator; hi.RowHandle = HandleAt(t.RowIndex); break;
                case DataGridViewHitTestType.ColumnHeader: hi.HitTest = GridHitTest.Column; break;
                case DataGridViewHitTestType.TopLeftHeader: hi.HitTest = GridHitTest.ColumnPanel; break;
                case DataGridViewHitTestType.VerticalScrollBar: hi.HitTest = GridHitTest.VScrollBar; break;
                case DataGridViewHitTestType.HorizontalScrollBar: hi.HitTest = GridHitTest.HScrollBar; break;
                default: hi.HitTest = g.ClientRectangle.Contains(pt) ? GridHitTest.EmptyRow : GridHitTest.None; break;
            }
            return hi;
        }
        public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));
        public GridViewInfo GetViewInfo() => new GridViewInfo(this);
        public object ViewInfo => GetViewInfo();
        // the drawn state of each button-edit cell, kept from one draw to the next
        readonly Dictionary<(int, GridColumn), DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo> buttonEditInfos = new Dictionary<(int, GridColumn), DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo>();
        internal DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo ButtonEditInfo(int rowHandle, GridColumn column, RepositoryItemButtonEdit item)
        {
            if (!buttonEditInfos.TryGetValue((rowHandle, column), out var info) || info.Item != item)
                buttonEditInfos[(rowHandle, column)] = info = new DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo(item);
            return info;
        }

        // master-detail: an expanded row shows the rows of one of its list-valued fields in a detail grid placed
        // under the row (the row's divider makes the room)
        readonly Dictionary<int, GridControl> details = new Dictionary<int, GridControl>();
        public bool GetMasterRowExpanded(int rowHandle) => details.ContainsKey(rowHandle);
        public void ExpandMasterRow(int rowHandle) { ExpandMasterRow(rowHandle, 0); }
        public void ExpandMasterRow(int rowHandle, int relationIndex) { var r = RelationNames(); if (relationIndex >= 0 && relationIndex < r.Count) ExpandMasterRow(rowHandle, r[relationIndex]); }
        public void ExpandMasterRow(int rowHandle, string relationName)
        {
            if (!CanExpandMasterRow(rowHandle) || !RelationNames().Contains(relationName)) return;
            CollapseMasterRow(rowHandle);
            var view = CreateDetailView(relationName);
            view.ParentView = this; view.SourceRowHandle = rowHandle;
            var host = new GridControl { Visible = false };
            host.MainView = view;
            host.DataSource = ChildList(rowHandle, relationName);
            details[rowHandle] = host;
            var g = Dgv;
            int di = DgvRow(rowHandle);
            if (g != null && di >= 0 && di < g.RowCount) { g.Controls.Add(host); g.Rows[di].DividerHeight = Math.Max(60, Math.Min(DetailHeight, 1000)); PlaceDetails(); }
        }
        public void CollapseMasterRow(int rowHandle)
        {
            if (!details.TryGetValue(rowHandle, out var host)) return;
            details.Remove(rowHandle);
            var g = Dgv;
            int di = DgvRow(rowHandle);
            if (g != null && di >= 0 && di < g.RowCount) g.Rows[di].DividerHeight = 0;
            host.Parent?.Controls.Remove(host);
            host.Dispose();
        }
        public void CollapseAllDetails() { foreach (var h in details.Keys.ToList()) CollapseMasterRow(h); }
        internal override void OnRowsRebuilding() { if (details.Count > 0) CollapseAllDetails(); }
        public BaseView GetVisibleDetailView(int rowHandle) => details.TryGetValue(rowHandle, out var host) ? host.MainView : null;
        public bool CanExpandMasterRow(int rowHandle)
        {
            if (!OptionsDetail.EnableMasterViewMode || !IsValidRowHandle(rowHandle)) return false;
            var rel = RelationNames();
            if (rel.Count == 0) return false;
            if (MasterRowEmpty != null) { var a = new MasterRowCanExpandEventArgs(rowHandle, 0); MasterRowEmpty(this, a); if (a.IsEmpty) return false; }
            return OptionsDetail.AllowExpandEmptyDetails || rel.Any(r => (ChildList(rowHandle, r)?.Count ?? 0) > 0);
        }
        /// <summary>
        /// In this stub a detail view copies only the column and option settings listed here from
        /// the level template, plus its private delegate fields so that the template's handlers
        /// fire for the copy. DevExpress copies the pattern view's settings as a whole. With no
        /// template for the relation, this stub returns a plain new GridView.
        /// </summary>
        GridView CreateDetailView(string relation)
        {
            var template = GridControl?.LevelTree.Nodes[relation]?.LevelTemplate as GridView;
            var v = template == null ? new GridView() : (GridView)Activator.CreateInstance(template.GetType());
            if (template == null) return v;
            v.BeginUpdate();
            foreach (var c in template.Columns)
            {
                var n = v.CreateColumn();
                n.FieldName = c.FieldName; n.Caption = c.Caption; n.Name = c.Name; n.Width = c.Width; n.ColumnEdit = c.ColumnEdit; n.Tag = c.Tag;
                n.OptionsColumn.AllowEdit = c.OptionsColumn.AllowEdit; n.OptionsColumn.ReadOnly = c.OptionsColumn.ReadOnly;
                n.DisplayFormat.FormatType = c.DisplayFormat.FormatType; n.DisplayFormat.FormatString = c.DisplayFormat.FormatString;
                v.Columns.Add(n);
                if (c.Visible) n.VisibleIndex = c.VisibleIndex;
            }
            v.OptionsBehavior.Editable = template.OptionsBehavior.Editable;
            v.OptionsView.ShowGroupPanel = template.OptionsView.ShowGroupPanel;
            v.OptionsView.ShowIndicator = template.OptionsView.ShowIndicator;
            v.OptionsView.ShowColumnHeaders = template.OptionsView.ShowColumnHeaders;
            v.OptionsView.ColumnAutoWidth = template.OptionsView.ColumnAutoWidth;
            v.OptionsSelection.MultiSelect = template.OptionsSelection.MultiSelect;
            v.OptionsSelection.MultiSelectMode = template.OptionsSelection.MultiSelectMode;
            v.Name = template.Name;
            // the pattern view's handlers serve its copies too
            for (var t = template.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(v, f.GetValue(template));
            v.CancelUpdate();
            return v;
        }
        internal void PlaceDetails()
        {
            var g = Dgv;
            if (g == null) return;
            foreach (var kv in details)
            {
                int di = DgvRow(kv.Key);
                if (di < 0 || di >= g.RowCount) { kv.Value.Visible = false; continue; }
                var r = g.GetRowDisplayRectangle(di, false);
                int dh = g.Rows[di].DividerHeight;
                if (r.Height <= 0) { kv.Value.Visible = false; continue; }
                int x = g.RowHeadersVisible ? g.RowHeadersWidth : 0;
                kv.Value.Bounds = new Rectangle(x + 12, r.Bottom - dh, Math.Max(g.ClientSize.Width - x - 12, 50), dh - 1);
                kv.Value.Visible = true;
            }
        }
        void PaintGroupRow(DataGridViewCellPaintingEventArgs e, int h)
        {
            var g = Dgv;
            if (e.ColumnIndex != g.FirstVisibleColumnIndex() && e.ColumnIndex >= 0) { e.Handled = true; return; }
            if (e.ColumnIndex < 0) { e.PaintBackground(e.ClipBounds, false); e.Handled = true; return; }
            var row = g.GetRowDisplayRectangle(e.RowIndex, false);
            int x0 = g.RowHeadersVisible ? g.RowHeadersWidth : 0;
            var r = new Rectangle(x0, row.Y, Math.Max(row.Right - x0, 1), row.Height - 1);
            bool sel = h == FocusedRowHandle;
            var info = new GridGroupRowInfo(h, GroupColumn, GetGroupRowValue(h), GetGroupRowDisplayText(h) + " (" + GetChildRowCount(h) + ")", r);
            var cache = new GraphicsCache(e.Graphics);
            var app = new AppearanceObject(); Merge(app, Appearance.GroupRow);
            var a = new RowObjectCustomDrawEventArgs(cache, h, r, app) { Info = info };
            e.Graphics.SetClip(r);
            using (var b = new SolidBrush(sel ? SystemColors.Highlight : app.Options.UseBackColor ? app.BackColor : SystemColors.ControlLight)) e.Graphics.FillRectangle(b, r);
            RaiseCustomDrawGroupRow(a);
            if (!a.Handled)
                TextRenderer.DrawText(e.Graphics, (GetRowExpanded(h) ? "\u25BE " : "\u25B8 ") + info.GroupText, app.Options.UseFont ? app.Font : g.Font, new Rectangle(r.X + 4, r.Y, r.Width - 4, r.Height), sel ? SystemColors.HighlightText : app.Options.UseForeColor ? app.ForeColor : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.Graphics.ResetClip();
            e.Handled = true;
        }
        internal void RaiseCustomDrawGroupRow(RowObjectCustomDrawEventArgs a) => CustomDrawGroupRow?.Invoke(this, a);
        internal void Dgv_RowHeaderClick(int dgvRow) { int rowHandle = HandleAt(dgvRow); if (IsGroupHandle(rowHandle)) { SetRowExpanded(rowHandle, !GetRowExpanded(rowHandle)); return; } if (GetMasterRowExpanded(rowHandle)) CollapseMasterRow(rowHandle); else if (CanExpandMasterRow(rowHandle)) ExpandMasterRow(rowHandle); }
        /// <summary>
        /// In DevExpress this method closes the view's Customization Form. In this stub it is
        /// empty, because this stub has no customization form to close.
        /// </summary>
        public void DestroyCustomization() { }

        // cell selection (CellSelect mode)
        public GridCell[] GetSelectedCells()
        {
            var g = Dgv;
            if (g == null || !OptionsSelection.MultiSelect) return FocusedRowHandle >= 0 && FocusedColumn != null ? new[] { new GridCell(FocusedRowHandle, FocusedColumn) } : new GridCell[0];
            var list = new List<GridCell>();
            foreach (DataGridViewCell c in g.SelectedCells) { var col = ColumnAt(c.ColumnIndex); if (col != null && HandleAt(c.RowIndex) >= 0) list.Add(new GridCell(HandleAt(c.RowIndex), col)); }
            return list.OrderBy(c => c.RowHandle).ThenBy(c => c.Column.VisibleIndex).ToArray();
        }
        public GridColumn[] GetSelectedCells(int rowHandle) => GetSelectedCells().Where(c => c.RowHandle == rowHandle).Select(c => c.Column).ToArray();
        public void SelectCell(int rowHandle, GridColumn column) { var g = Dgv; int ci = GridColumnIndex(column), i = DgvRow(rowHandle); if (g != null && ci >= 0 && i >= 0 && i < g.RowCount) g[ci, i].Selected = true; }
        public void SelectCell(GridCell cell) => SelectCell(cell.RowHandle, cell.Column);
        public void SelectCells(int startRowHandle, GridColumn startColumn, int endRowHandle, GridColumn endColumn)
        {
            int c1 = GridColumnIndex(startColumn), c2 = GridColumnIndex(endColumn);
            for (int r = Math.Min(startRowHandle, endRowHandle); r <= Math.Max(startRowHandle, endRowHandle); r++)
                for (int c = Math.Min(c1, c2); c <= Math.Max(c1, c2); c++) if (c >= 0) SelectCell(r, ColumnAt(c));
        }
        public bool IsCellSelected(int rowHandle, GridColumn column) { var g = Dgv; int ci = GridColumnIndex(column), i = DgvRow(rowHandle); return g != null && ci >= 0 && i >= 0 && i < g.RowCount && g[ci, i].Selected; }

        internal override RepositoryItem GetEditingItemCore(int h, GridColumn c)
        {
            var ri = c.ColumnEdit;
            if (CustomRowCellEdit != null) { var e = new CustomRowCellEditEventArgs(h, c, ri) { CellValue = GetRowCellValue(h, c) }; CustomRowCellEdit(this, e); ri = e.RepositoryItem; }
            if (CustomRowCellEditForEditing != null) { var e = new CustomRowCellEditEventArgs(h, c, ri) { CellValue = GetRowCellValue(h, c) }; CustomRowCellEditForEditing(this, e); ri = e.RepositoryItem; }
            return ri;
        }
        public override RepositoryItem GetRowCellRepositoryItem(int rowHandle, GridColumn column)
        {
            var ri = column?.ColumnEdit;
            if (CustomRowCellEdit != null && column != null) { var e = new CustomRowCellEditEventArgs(rowHandle, column, ri); CustomRowCellEdit(this, e); ri = e.RepositoryItem; }
            return ri;
        }
        internal override void RaiseStyles(int h, GridColumn c, AppearanceObject app)
        {
            if (RowStyle != null) RowStyle(this, new RowStyleEventArgs(h, app));
            if (RowCellStyle != null) RowCellStyle(this, new RowCellStyleEventArgs(h, c, app) { CellValue = GetRowCellValue(h, c) });
        }
        internal override void ApplyViewOptions(DataGridView g)
        {
            base.ApplyViewOptions(g);
            if (IndicatorWidth > 0) g.RowHeadersWidth = IndicatorWidth;
            if (RowHeight > 0) g.RowTemplate.Height = RowHeight;
            if (ColumnPanelRowHeight > 0) g.ColumnHeadersHeight = ColumnPanelRowHeight;
            g.ScrollBars = (HorzScrollVisibility == ScrollVisibility.Never ? ScrollBars.None : ScrollBars.Horizontal) | (VertScrollVisibility == ScrollVisibility.Never ? ScrollBars.None : ScrollBars.Vertical);
        }
        internal override void Dgv_CellPainting(DataGridViewCellPaintingEventArgs e)
        {
            int hdl = HandleAt(e.RowIndex);
            if (e.RowIndex >= 0 && IsGroupHandle(hdl)) { PaintGroupRow(e, hdl); return; }
            if (e.ColumnIndex < 0 && e.RowIndex >= 0 && CustomDrawRowIndicator == null && OptionsView.ShowDetailButtons && RelationNames().Count > 0 && CanExpandMasterRow(hdl))
            {
                e.PaintBackground(e.ClipBounds, false);
                TextRenderer.DrawText(e.Graphics, GetMasterRowExpanded(hdl) ? "\u2212" : "+", Dgv.Font, new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height - Dgv.Rows[e.RowIndex].DividerHeight), SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
                e.Handled = true;
                return;
            }
            if (e.ColumnIndex < 0 && CustomDrawRowIndicator != null)
            {
                var info = new IndicatorObjectInfoArgs { Bounds = e.CellBounds, IsRowIndicator = e.RowIndex >= 0, IsFocused = e.RowIndex >= 0 && hdl == FocusedRowHandle, ImageIndex = e.RowIndex >= 0 && hdl == FocusedRowHandle ? 0 : -1 };
                if (e.RowIndex >= 0 && OptionsView.ShowDetailButtons && RelationNames().Count > 0 && CanExpandMasterRow(hdl)) info.DisplayText = GetMasterRowExpanded(hdl) ? "\u2212" : "+";
                var cache = new GraphicsCache(e.Graphics);
                info.Cache = cache;
                var a = new RowIndicatorCustomDrawEventArgs(cache, e.RowIndex >= 0 ? hdl : GridControl.InvalidRowHandle, info);
                a.defaultDraw = () => e.PaintBackground(e.ClipBounds, false);
                CustomDrawRowIndicator(this, a);
                if (!a.Handled)
                {
                    e.PaintBackground(e.ClipBounds, false);
                    var r = e.CellBounds;
                    if (info.ImageIndex >= 0) TextRenderer.DrawText(e.Graphics, "\u25B6", Dgv.Font, new Rectangle(r.X, r.Y, 14, r.Height), SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
                    if (!string.IsNullOrEmpty(info.DisplayText))
                        TextRenderer.DrawText(e.Graphics, info.DisplayText, info.Appearance.Options.UseFont ? info.Appearance.Font : Dgv.Font, new Rectangle(r.X + (info.ImageIndex >= 0 ? 12 : 2), r.Y, r.Width - 4, r.Height), info.Appearance.Options.UseForeColor ? info.Appearance.ForeColor : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
                }
                e.Handled = true;
                return;
            }
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
            var c = ColumnAt(e.ColumnIndex);
            if (c == null) return;
            if (CellMerge != null || OptionsView.AllowCellMerge) PaintMerged(e, c);
            if (CustomDrawCell == null) { PaintButtons(e, hdl, c); return; }
            var app = CellAppearance(hdl, c);
            bool sel = (e.State & DataGridViewElementStates.Selected) != 0;
            if (sel && (OptionsSelection.EnableAppearanceFocusedRow || OptionsSelection.MultiSelect)) { app.BackColor = e.CellStyle.SelectionBackColor; app.ForeColor = e.CellStyle.SelectionForeColor; }
            else { if (!app.Options.UseBackColor) app.BackColor = e.CellStyle.BackColor; if (!app.Options.UseForeColor) app.ForeColor = e.CellStyle.ForeColor; }
            var before = app.BackColor;
            var cache2 = new GraphicsCache(e.Graphics);
            var args = new RowCellCustomDrawEventArgs(cache2, e.CellBounds, app, hdl, c, GetRowCellValue(hdl, c), Convert.ToString(e.FormattedValue));
            args.defaultDraw = () => e.Paint(e.ClipBounds, e.PaintParts);
            CustomDrawCell(this, args);
            if (args.Handled) { e.Handled = true; return; }
            if (app.BackColor != before) { if (sel) e.CellStyle.SelectionBackColor = app.BackColor; else e.CellStyle.BackColor = app.BackColor; }
            if (args.DisplayText != Convert.ToString(e.FormattedValue))
            {
                e.PaintBackground(e.ClipBounds, sel);
                PaintHelper.DrawSmoothed(e.Graphics, () => TextRenderer.DrawText(e.Graphics, args.DisplayText, app.Options.UseFont ? app.Font : e.CellStyle.Font, e.CellBounds, sel ? e.CellStyle.SelectionForeColor : app.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis));
                e.Handled = true;
            }
            PaintButtons(e, hdl, c);
        }
        // a plain button-edit cell shows its visible buttons over its ends (the right ones from the right edge), each in the
        // state of the cell's drawn view info (which CustomDrawCell may set); the editors built on a button edit (combo,
        // spin, date...) keep text cells, their buttons come with their in-place editor
        List<KeyValuePair<EditorButtonObjectInfoArgs, Rectangle>> CellButtons(int h, GridColumn c, Rectangle cell)
        {
            var list = new List<KeyValuePair<EditorButtonObjectInfoArgs, Rectangle>>();
            if (!(GetRowCellRepositoryItem(h, c) is RepositoryItemButtonEdit be) || be.GetType() != typeof(RepositoryItemButtonEdit)) return list;
            var info = ButtonEditInfo(h, c, be);
            int l = cell.Left, r = cell.Right - 1;
            foreach (var b in info.LeftButtons.Concat(Enumerable.Reverse(info.RightButtons)).Where(b => b.Button.Visible))
            {
                var img = b.Button.Image ?? b.Button.ImageOptions.Image;
                int w = b.Button.Width > 0 ? b.Button.Width : Math.Max(18, img == null ? TextRenderer.MeasureText(b.Button.DisplayText, Dgv.Font).Width + 8 : img.Width + 2);
                list.Add(new KeyValuePair<EditorButtonObjectInfoArgs, Rectangle>(b, new Rectangle(b.Button.IsLeft ? l : r - w, cell.Top, w, cell.Height - 1)));
                if (b.Button.IsLeft) l += w; else r -= w;
            }
            return list;
        }
        void PaintButtons(DataGridViewCellPaintingEventArgs e, int h, GridColumn c)
        {
            var buttons = CellButtons(h, c, e.CellBounds);
            if (buttons.Count == 0) return;
            if (!e.Handled) e.Paint(e.ClipBounds, e.PaintParts);
            foreach (var kv in buttons)
            {
                var b = kv.Key.Button; var r = kv.Value; var img = b.Image ?? b.ImageOptions.Image;
                bool on = kv.Key.State != ObjectState.Disabled;
                ControlPaint.DrawButton(e.Graphics, r, on ? ButtonState.Normal : ButtonState.Inactive);
                if (img == null) TextRenderer.DrawText(e.Graphics, b.DisplayText, Dgv.Font, r, on ? SystemColors.ControlText : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                else if (on) e.Graphics.DrawImage(img, r.X + (r.Width - img.Width) / 2, r.Y + (r.Height - img.Height) / 2);
                else ControlPaint.DrawImageDisabled(e.Graphics, img, r.X + (r.Width - img.Width) / 2, r.Y + (r.Height - img.Height) / 2, SystemColors.Control);
            }
            e.Handled = true;
        }
        // a left click on an enabled cell button of a column that allows editing: the cell takes the focus and the button
        // is clicked, through the cell's in-place editor where one opens (as the grid's editor does), else on its item;
        // the click is the editor's (its Click follows), the view raises no Click for it (IsCellButtonClick)
        EditorButtonObjectInfoArgs CellButtonAt(int col, int row, Point p)
        {
            var c = ColumnAt(col); int h = HandleAt(row);
            if (c == null || h < 0 || !Editable || !OptionsBehavior.Editable || !c.OptionsColumn.AllowEdit) return null;
            var hit = CellButtons(h, c, new Rectangle(Point.Empty, Dgv[col, row].Size)).FirstOrDefault(b => b.Value.Contains(p)).Key;
            return hit?.State == ObjectState.Disabled ? null : hit;
        }
        internal bool IsCellButtonClick(Point p)
        {
            var t = Dgv.HitTest(p.X, p.Y);
            if (t.Type != DataGridViewHitTestType.Cell) return false;
            var r = Dgv.GetCellDisplayRectangle(t.ColumnIndex, t.RowIndex, false);   // Mono's hit gives no cell origin (ColumnX/RowY)
            return CellButtonAt(t.ColumnIndex, t.RowIndex, new Point(p.X - r.X, p.Y - r.Y)) != null;
        }
        bool ClickCellButton(DataGridViewCellMouseEventArgs e)
        {
            var c = ColumnAt(e.ColumnIndex); int h = HandleAt(e.RowIndex);
            var hit = e.Button == MouseButtons.Left ? CellButtonAt(e.ColumnIndex, e.RowIndex, e.Location) : null;
            if (hit == null) return false;
            FocusedRowHandle = h; FocusedColumn = c;
            ShowEditor();
            if (ActiveEditor is DevExpress.XtraEditors.ButtonEdit ed) { ed.PerformClick(hit.Button); ed.Properties.RaiseClick(ed); return true; }
            var a = new DevExpress.XtraEditors.Controls.ButtonPressedEventArgs(hit.Button);
            var be = (RepositoryItemButtonEdit)GetRowCellRepositoryItem(h, c);
            be.RaiseButtonPressed(this, a);
            be.RaiseButtonClick(this, a);
            be.RaiseClick(this);
            return true;
        }
        void PaintMerged(DataGridViewCellPaintingEventArgs e, GridColumn c)
        {
            if (e.RowIndex == 0 || c.OptionsColumn.AllowMerge == DefaultBoolean.False) return;
            int h1 = HandleAt(e.RowIndex - 1), h2 = HandleAt(e.RowIndex); if (h1 < 0 || h2 < 0) return;
            var v1 = GetRowCellValue(h1, c); var v2 = GetRowCellValue(h2, c);
            bool merge = Equals(v1, v2);
            if (CellMerge != null) { var a = new CellMergeEventArgs(h1, h2, c, v1, v2); CellMerge(this, a); if (a.Handled) merge = a.Merge; }
            if (!merge) return;
            e.PaintBackground(e.ClipBounds, (e.State & DataGridViewElementStates.Selected) != 0);
            e.Handled = true;
        }
        internal override void Dgv_CellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                var c = ColumnAt(e.ColumnIndex);
                var me = new MouseEventArgs(e.Button, e.Clicks, e.X + CellOrigin(e).X, e.Y + CellOrigin(e).Y, 0);
                if (c != null && RowCellClick != null) RowCellClick(this, new RowCellClickEventArgs(me, HandleAt(e.RowIndex), c, GetRowCellValue(HandleAt(e.RowIndex), c)));
            }
            if (ClickCellButton(e)) return;
            base.Dgv_CellMouseClick(e);
        }
        internal override void Dgv_CellDoubleClick(DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.Button != MouseButtons.Left) return;
            var c = ColumnAt(e.ColumnIndex);
            var me = new MouseEventArgs(e.Button, 2, e.X + CellOrigin(e).X, e.Y + CellOrigin(e).Y, 0);
            if (c != null && RowCellClick != null) RowCellClick(this, new RowCellClickEventArgs(me, HandleAt(e.RowIndex), c, GetRowCellValue(HandleAt(e.RowIndex), c)));
        }
        Point CellOrigin(DataGridViewCellMouseEventArgs e)
        {
            try { return Dgv.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).Location; } catch (ArgumentOutOfRangeException) { return Point.Empty; }
        }
        /// <summary>
        /// This stub builds only a column menu (when EnableColumnMenu is set) and an empty row
        /// menu. Every other spot goes to PopupMenuShowing with a null menu of type User.
        /// DevExpress also builds its own group panel and footer summary menus. A menu with no
        /// items is not shown here, so the row menu appears only when a PopupMenuShowing handler
        /// fills it.
        /// </summary>
        internal override bool Dgv_ShowPopupMenu(MouseEventArgs e)
        {
            var hi = CalcHitInfo(e.Location);
            GridViewMenu menu = null;
            GridMenuType type = GridMenuType.User;
            if (hi.HitTest == GridHitTest.Column && OptionsMenu.EnableColumnMenu) { menu = new GridViewColumnMenu(this, hi.Column); type = GridMenuType.Column; }
            else if (hi.InRow) { menu = new GridViewMenu(this); type = GridMenuType.Row; }
            if (PopupMenuShowing != null)
            {
                var a = new PopupMenuShowingEventArgs(type, menu, hi, e.Location);
                PopupMenuShowing(this, a);
                if (!a.Allow) return false;
                menu = a.Menu;
            }
            if (menu == null || menu.Items.Count == 0) return false;
            menu.ShowPopup(Dgv, e.Location);
            return true;
        }
    }
    public enum ScrollVisibility { Auto, Always, Never }
    public class GridGroupSummaryItem : GridColumnSummaryItem
    {
        public GridColumn ShowInGroupColumnFooter { get; set; }
    }
    public class GridGroupSummaryItemCollection : List<GridGroupSummaryItem>
    {
        public void AddRange(GridGroupSummaryItem[] items) { base.AddRange(items); }
        public GridGroupSummaryItem Add(SummaryItemType type, string fieldName) => Add(type, fieldName, null, "");
        public GridGroupSummaryItem Add(SummaryItemType type, string fieldName, GridColumn showIn, string format) { var i = new GridGroupSummaryItem { SummaryType = type, FieldName = fieldName, ShowInGroupColumnFooter = showIn, DisplayFormat = format }; Add(i); return i; }
    }
    public class CustomMasterRowEventArgs : EventArgs
    {
        public CustomMasterRowEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; }
        public int RelationIndex { get; }
    }
    public class MasterRowCanExpandEventArgs : CustomMasterRowEventArgs { public MasterRowCanExpandEventArgs(int h, int r) : base(h, r) { } public bool IsEmpty { get; set; } }
    public delegate void MasterRowCanExpandEventHandler(object sender, MasterRowCanExpandEventArgs e);
    public class ColumnHeaderCustomDrawEventArgs : CustomDrawEventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, GridColumn column) : base(cache, bounds, appearance) { Column = column; }
        public GridColumn Column { get; }
    }
    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Menu
{
    using DevExpress.XtraGrid.Views.Grid;
    /// <summary>The context menu a grid view offers through PopupMenuShowing.</summary>
    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
        public virtual void Init(object hitInfo) { }
        public void Show(Point pt) { ShowPopup(View.GridControl?.Grid, pt); }
    }
    public class GridViewColumnMenu : GridViewMenu
    {
        /// <summary>
        /// This stub's column menu offers only the three sort items and the two best-fit items.
        /// DevExpress's column menu also has items such as grouping, column chooser, filter editor
        /// and find panel.
        /// </summary>
        public GridViewColumnMenu(GridView view, GridColumn column) : base(view)
        {
            Column = column;
            if (column == null) return;
            // the sort items only where the user may sort by the column, as a header click may
            if (column.OptionsColumn.AllowSort != DefaultBoolean.False && view.OptionsCustomization.AllowSort)
            {
                Items.Add(new DXMenuItem(GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnSortAscending), (s, e) => Sort(ColumnSortOrder.Ascending)) { Tag = GridStringId.MenuColumnSortAscending });
                Items.Add(new DXMenuItem(GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnSortDescending), (s, e) => Sort(ColumnSortOrder.Descending)) { Tag = GridStringId.MenuColumnSortDescending });
                Items.Add(new DXMenuItem(GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnClearSorting), (s, e) => Sort(ColumnSortOrder.None)) { Tag = GridStringId.MenuColumnClearSorting });
            }
            Items.Add(new DXMenuItem(GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnBestFit), (s, e) => column.BestFit()) { Tag = GridStringId.MenuColumnBestFit, BeginGroup = true });
            Items.Add(new DXMenuItem(GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnBestFitAllColumns), (s, e) => view.BestFitColumns()) { Tag = GridStringId.MenuColumnBestFitAllColumns });
        }
        public GridColumn Column { get; }
        void Sort(ColumnSortOrder o) { View.BeginSort(); foreach (var c in View.Columns) if (c != Column) c.SortOrder = ColumnSortOrder.None; Column.SortOrder = o; View.EndSort(); }
    }
    public class GridViewBandMenu : GridViewMenu { public GridViewBandMenu(GridView view) : base(view) { } }
}

namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId
    {
        MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnClearSorting, MenuColumnBestFit, MenuColumnBestFitAllColumns,
        MenuColumnGroup, MenuColumnUnGroup, MenuColumnColumnCustomization, MenuColumnRemoveColumn, MenuColumnShowColumn, MenuColumnFilterEditor,
        MenuColumnFindFilterShow, MenuColumnFindFilterHide, MenuColumnAutoFilterRowShow, MenuColumnAutoFilterRowHide, MenuColumnClearFilter,
        MenuGroupPanelShow, MenuGroupPanelHide, MenuGroupPanelFullExpand, MenuGroupPanelFullCollapse, MenuGroupPanelClearGrouping,
        MenuFooterSum, MenuFooterMin, MenuFooterMax, MenuFooterCount, MenuFooterAverage, MenuFooterNone, GridGroupPanelText, GridNewRowText,
        FindControlFindButton, FindControlClearButton, FindNullPrompt, MenuColumnFilterMode, MenuColumnSortGroupBySummaryMenu, CardViewNewCard,
        MenuColumnGroupBox, MenuColumnBandCustomization, MenuColumnAutoFilterRowItem, MenuColumnFilter, MenuColumnExpressionEditor, MenuColumnConditionalFormatting
    }
    public class GridLocalizer
    {
        static GridLocalizer active = new GridLocalizer();
        public static GridLocalizer Active { get => active; set => active = value ?? new GridLocalizer(); }
        public virtual string Language => "English";
        public virtual string GetLocalizedString(GridStringId id)
        {
            switch (id)
            {
                case GridStringId.MenuColumnSortAscending: return "Sort Ascending";
                case GridStringId.MenuColumnSortDescending: return "Sort Descending";
                case GridStringId.MenuColumnClearSorting: return "Clear Sorting";
                case GridStringId.MenuColumnBestFit: return "Best Fit";
                case GridStringId.MenuColumnBestFitAllColumns: return "Best Fit (all columns)";
                case GridStringId.GridGroupPanelText: return "Drag a column header here to group by that column";
                case GridStringId.FindNullPrompt: return "Enter text to search...";
                // DevExpress returns its own English text for every id. This stub does so only for
                // the ids handled above. Every other id returns its enum name with "MenuColumn",
                // and then "Menu", removed and a space put between a lower-case letter and the
                // capital that follows. For example, MenuColumnFilterEditor gives "Filter Editor"
                // and MenuFooterSum gives "Footer Sum". DevExpress uses different text for several
                // of these.
                default: return System.Text.RegularExpressions.Regex.Replace(id.ToString().Replace("MenuColumn", "").Replace("Menu", ""), "([a-z])([A-Z])", "$1 $2");
            }
        }
    }
}
