// Stand-in for DevExpress WinForms (XtraGrid banded, layout and card views), written from the suite's callers.
// They show their rows through the same cell grid as GridView; bands and cards only group the columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridColumn : GridColumn
    {
        public GridBand OwnerBand { get; set; }
        public int RowIndex { get; set; }
        public int RowCount { get; set; } = 1;
    }
    public class GridBand : Component
    {
        public GridBand() { Columns = new GridBandColumnCollection(this); Children = new GridBandCollection(null, this); }
        public string Caption { get; set; } = "";
        public string Name { get; set; } = "";
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public int RowCount { get; set; } = 1;
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public FixedStyle Fixed { get; set; }
        public GridBand ParentBand { get; internal set; }
        public BandedGridView View { get; internal set; }
        public GridBandColumnCollection Columns { get; }
        public GridBandCollection Children { get; }
        public bool HasChildren => Children.Count > 0;
        public int Index => ParentBand != null ? ParentBand.Children.IndexOf(this) : View?.Bands.IndexOf(this) ?? -1;
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsBand OptionsBand { get; } = new OptionsBand();
        public DevExpress.XtraGrid.Columns.GridColumnImageOptions ImageOptions { get; } = new DevExpress.XtraGrid.Columns.GridColumnImageOptions();
        public override string ToString() => Caption;
    }
    public class OptionsBand { public bool AllowMove { get; set; } = true; public bool AllowSize { get; set; } = true; public bool AllowPress { get; set; } = true; public bool AllowHotTrack { get; set; } = true; public bool ShowCaption { get; set; } = true; public bool ShowInCustomizationForm { get; set; } = true; public bool FixedWidth { get; set; } }
    public class GridBandColumnCollection : CollectionBase
    {
        readonly GridBand band;
        internal GridBandColumnCollection(GridBand band) { this.band = band; }
        public BandedGridColumn this[int index] => (BandedGridColumn)List[index];
        public int Add(BandedGridColumn c) { c.OwnerBand = band; if (band.View != null && !band.View.Columns.Contains(c)) band.View.Columns.Add(c); return List.Add(c); }
        public void AddRange(BandedGridColumn[] columns) { foreach (var c in columns) Add(c); }
        public void Remove(BandedGridColumn c) { if (List.Contains(c)) List.Remove(c); }
        public void Insert(int index, BandedGridColumn c) { c.OwnerBand = band; List.Insert(Math.Min(index, Count), c); }
        public int IndexOf(BandedGridColumn c) => List.IndexOf(c);
        public bool Contains(BandedGridColumn c) => List.Contains(c);
    }
    public class GridBandCollection : CollectionBase
    {
        readonly BandedGridView view; readonly GridBand parent;
        internal GridBandCollection(BandedGridView view, GridBand parent) { this.view = view; this.parent = parent; }
        public GridBand this[int index] => (GridBand)List[index];
        public GridBand this[string name] { get { foreach (GridBand b in List) if (b.Name == name) return b; return null; } }
        public int Add(GridBand band) { band.ParentBand = parent; Attach(band, view ?? parent?.View); return List.Add(band); }
        public void AddRange(GridBand[] bands) { foreach (var b in bands) Add(b); }
        public void Remove(GridBand band) { if (List.Contains(band)) List.Remove(band); }
        public int IndexOf(GridBand band) => List.IndexOf(band);
        public bool Contains(GridBand band) => List.Contains(band);
        internal static void Attach(GridBand band, BandedGridView view)
        {
            if (view == null) return;
            band.View = view;
            foreach (BandedGridColumn c in band.Columns) if (!view.Columns.Contains(c)) view.Columns.Add(c);
            foreach (GridBand b in band.Children) Attach(b, view);
        }
    }
    public class BandedGridView : GridView
    {
        public BandedGridView() { Bands = new GridBandCollection(this, null); }
        public BandedGridView(GridControl grid) : this() { GridControl = grid; }
        public GridBandCollection Bands { get; }
        public int MinBandPanelRowCount { get; set; } = 1;
        internal override GridColumn CreateColumn() => new BandedGridColumn();
        /// <summary>
        /// Builds a new wrapper on every read, so two reads are never the same object. DevExpress
        /// returns one collection per view. All these wrappers still share the base GridView column
        /// list.
        /// </summary>
        public new BandedGridColumnCollection Columns => new BandedGridColumnCollection(base.Columns);
    }
    /// <summary>The banded view's columns, typed as banded columns.</summary>
    public class BandedGridColumnCollection : IEnumerable<BandedGridColumn>
    {
        readonly GridColumnCollection inner;
        internal BandedGridColumnCollection(GridColumnCollection inner) { this.inner = inner; }
        public int Count => inner.Count;
        public BandedGridColumn this[int index] => (BandedGridColumn)inner[index];
        public BandedGridColumn this[string fieldName] => (BandedGridColumn)inner[fieldName];
        public BandedGridColumn ColumnByFieldName(string fieldName) => (BandedGridColumn)inner.ColumnByFieldName(fieldName);
        public BandedGridColumn ColumnByName(string name) => (BandedGridColumn)inner.ColumnByName(name);
        public int Add(GridColumn c) => inner.Add(c);
        public BandedGridColumn Add() => (BandedGridColumn)inner.Add();
        public void AddRange(GridColumn[] columns) => inner.AddRange(columns);
        public BandedGridColumn AddField(string fieldName) => (BandedGridColumn)inner.AddField(fieldName);
        public BandedGridColumn AddVisible(string fieldName) => (BandedGridColumn)inner.AddVisible(fieldName);
        public BandedGridColumn AddVisible(string fieldName, string caption) => (BandedGridColumn)inner.AddVisible(fieldName, caption);
        public void Remove(GridColumn c) => inner.Remove(c);
        public void Clear() => inner.Clear();
        public int IndexOf(GridColumn c) => inner.IndexOf(c);
        public bool Contains(GridColumn c) => inner.Contains(c);
        public IEnumerator<BandedGridColumn> GetEnumerator() { foreach (var c in inner) yield return (BandedGridColumn)c; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public static implicit operator GridColumnCollection(BandedGridColumnCollection c) => c.inner;
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    public enum LayoutViewMode { SingleRecord, Row, Column, MultiRow, MultiColumn, Carousel }
    public enum CardsAlignment { Near, Center, Far }
    public enum PartialCardsSimpleScrolling { Default, True, False }
    public enum PartialCardWrapMode { Default, ShowPartialCard, Hide }
    public enum CardArrangeRule { AllowPartialCards, ShowWholeCards }
    public class LayoutViewField : DevExpress.XtraLayout.LayoutControlItem
    {
        public LayoutViewField() { }
        public int EditorPreferredWidth { get; set; }
        public LayoutViewColumn Column { get; internal set; }
    }
    public class LayoutViewCard : DevExpress.XtraLayout.LayoutControlGroup
    {
        public DevExpress.Utils.GroupElementLocation HeaderButtonsLocation { get; set; }
        public DevExpress.XtraLayout.OptionsItemText OptionsItemText { get; } = new DevExpress.XtraLayout.OptionsItemText();
        public string CustomizationFormText { get; set; }
    }
    /// <summary>A card per record; here the records are shown one per line like the grid view.</summary>
    public class LayoutView : GridView
    {
        public LayoutView() { }
        /// <summary>
        /// Passes the grid on to the GridView base. Here LayoutView derives from GridView, but in
        /// DevExpress it derives from ColumnView, so GridView-only members can be reached on it
        /// only in this stub.
        /// </summary>
        public LayoutView(GridControl grid) : base(grid) { }
        public LayoutViewCard TemplateCard { get; set; } = new LayoutViewCard();
        public OptionsLayoutViewItemsStub OptionsItemText { get; } = new OptionsLayoutViewItemsStub();
        internal override GridColumn CreateColumn() => new LayoutViewColumn();
        /// <summary>
        /// Declared but never raised in this stub, so handlers added to it never run. DevExpress
        /// raises it while drawing each card field's value.
        /// </summary>
        public event RowCellCustomDrawEventHandler CustomDrawCardFieldValue;
    }
    public class OptionsLayoutViewItemsStub
    {
        public int TextToControlDistance { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Layout.Events
{
    /// <summary>
    /// Holds no types, so this namespace declares none of the layout view event args or handlers
    /// that DevExpress puts in it.
    /// </summary>
    internal static class NamespaceAnchor { }
}

namespace DevExpress.XtraGrid.Views.Card { internal static class NamespaceAnchor { } }
