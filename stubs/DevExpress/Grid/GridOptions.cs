// Stand-in for DevExpress WinForms (XtraGrid view options and appearances), written from the suite's callers.
using System;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.Base
{
    public class ColumnViewOptionsBehavior : ViewOptionsBehavior { }

    public class ViewOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; }
        public bool AutoSelectAllInEditor { get; set; } = true;
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; } = DefaultBoolean.Default;
        public bool AutoExpandAllGroups { get; set; }
        public DefaultBoolean AllowFixedGroups { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
        public bool AutoFocusNewCard { get; set; }
    }
    public class ViewOptionsSelection
    {
        internal Action Changed;
        bool multiSelect; GridMultiSelectMode multiSelectMode;
        public bool MultiSelect { get => multiSelect; set { multiSelect = value; Changed?.Invoke(); } }
        public GridMultiSelectMode MultiSelectMode { get => multiSelectMode; set { multiSelectMode = value; Changed?.Invoke(); } }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public bool UseIndicatorForSelection { get; set; } = true;
        public DefaultBoolean ShowCheckBoxSelectorInColumnHeader { get; set; }
        public int CheckBoxSelectorColumnWidth { get; set; }
    }
    public class ViewOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowDetailButtons { get; set; } = true;
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
        public bool ShowHorzLines { get => ShowHorizontalLines != DefaultBoolean.False; set => ShowHorizontalLines = value ? DefaultBoolean.True : DefaultBoolean.False; }
        public bool ShowVertLines { get => ShowVerticalLines != DefaultBoolean.False; set => ShowVerticalLines = value ? DefaultBoolean.True : DefaultBoolean.False; }
        internal Action Changed;
        bool columnAutoWidth = true;
        public bool ColumnAutoWidth { get => columnAutoWidth; set { if (columnAutoWidth == value) return; columnAutoWidth = value; Changed?.Invoke(); } }
        public bool RowAutoHeight { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool AllowCellMerge { get; set; }
        public bool AllowHtmlDrawGroups { get; set; } = true;
        public DefaultBoolean ColumnHeaderAutoHeight { get; set; }
        public NewItemRowPosition NewItemRowPosition { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
        public GroupDrawMode GroupDrawMode { get; set; }
        public GridAnimationType AnimationType { get; set; }
        public DevExpress.XtraGrid.Views.Layout.LayoutViewMode ViewMode { get; set; }
        public bool ShowCardCaption { get; set; } = true;
        public bool ShowHeaderPanel { get; set; } = true;
        public bool ShowLines { get; set; } = true;
        public bool AllowGlyphSkinning { get; set; }
        public DevExpress.XtraGrid.Views.Layout.CardsAlignment CardsAlignment { get; set; }
        public DevExpress.XtraGrid.Views.Layout.PartialCardsSimpleScrolling PartialCardsSimpleScrolling { get; set; }
        public DevExpress.XtraGrid.Views.Layout.PartialCardWrapMode PartialCardWrapMode { get; set; }
        public DevExpress.XtraGrid.Views.Layout.CardArrangeRule CardArrangeRule { get; set; }
    }
    public class ViewOptionsCustomization
    {
        public bool AllowSort { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowBandMoving { get; set; } = true;
        public bool AllowBandResizing { get; set; } = true;
        public bool AllowChangeColumnParent { get; set; }
        public bool ShowBandsInCustomizationForm { get; set; } = true;
        public DefaultBoolean AllowMergedGrouping { get; set; }
    }
    public class ViewOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
        public bool ShowDateTimeGroupIntervalItems { get; set; } = true;
        public DefaultBoolean ShowAddNewSummaryItem { get; set; }
        public bool ShowSplitItem { get; set; } = true;
        public bool ShowGroupSummaryEditorItem { get; set; }
    }
    public class ViewOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
        public bool AlwaysVisible { get; set; }
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowFindButton { get; set; } = true;
        public bool ShowClearButton { get; set; } = true;
        public bool HighlightFindResults { get; set; } = true;
        public int FindDelay { get; set; } = 1000;
        public string FindNullPrompt { get; set; }
        public string FindFilterColumns { get; set; } = "*";
        public DevExpress.XtraEditors.FindMode FindMode { get; set; }
    }
    public class ViewOptionsFilter
    {
        public bool Enabled = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
        public bool AllowMultiSelectInCheckedFilterPopup { get; set; } = true;
        public bool ShowAllTableValuesInCheckedFilterPopup { get; set; } = true;
        public bool AllowFilterIncrementalSearch { get; set; } = true;
        public bool FilterEditorUseMenuForOperandsAndOperators { get; set; } = true;
    }
    public class ViewOptionsClipboard
    {
        public DefaultBoolean CopyColumnHeaders { get; set; }
    }
    public class ViewOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; } = true;
        public bool ShowDetailTabs { get; set; } = true;
        public bool AllowExpandEmptyDetails { get; set; }
        public bool AllowZoomDetail { get; set; } = true;
        public DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode SmartDetailExpandButtonMode { get; set; }
        public DevExpress.XtraGrid.Views.Grid.DetailMode DetailMode { get; set; }
    }
    public class ViewOptionsHint
    {
        public bool ShowColumnHeaderHints { get; set; } = true;
        public bool ShowFooterHints { get; set; } = true;
    }
    public class ViewOptionsNavigation
    {
        public bool AutoMoveRowFocus { get; set; } = true;
        public bool UseTabKey { get; set; } = true;
        public bool AllowZoomDetail { get; set; }
    }

    /// <summary>Writes and reads the colours and fonts of an appearance set, matched by appearance name.</summary>
    internal static class AppearanceLayout
    {
        public static void Save(object set, System.IO.Stream stream)
        {
            var w = new System.IO.BinaryWriter(stream);
            var ps = set.GetType().GetProperties().Where(p => p.PropertyType == typeof(AppearanceObject)).ToList();
            w.Write(ps.Count);
            var fc = new System.Drawing.FontConverter();
            foreach (var p in ps)
            {
                var a = (AppearanceObject)p.GetValue(set);
                w.Write(p.Name);
                w.Write(a.Options.UseBackColor); w.Write(a.BackColor.ToArgb());
                w.Write(a.Options.UseForeColor); w.Write(a.ForeColor.ToArgb());
                w.Write(a.Options.UseFont); w.Write(a.Options.UseFont ? fc.ConvertToInvariantString(a.Font) : "");
            }
            w.Flush();
        }
        public static void Restore(object set, System.IO.Stream stream)
        {
            var r = new System.IO.BinaryReader(stream);
            int n = r.ReadInt32();
            var fc = new System.Drawing.FontConverter();
            for (int i = 0; i < n; i++)
            {
                var name = r.ReadString();
                bool ub = r.ReadBoolean(); int back = r.ReadInt32(); bool uf = r.ReadBoolean(); int fore = r.ReadInt32(); bool ufont = r.ReadBoolean(); var font = r.ReadString();
                var a = set.GetType().GetProperty(name)?.GetValue(set) as AppearanceObject;
                if (a == null) continue;
                if (ub) a.BackColor = System.Drawing.Color.FromArgb(back);
                if (uf) a.ForeColor = System.Drawing.Color.FromArgb(fore);
                if (ufont && font.Length > 0) a.Font = (System.Drawing.Font)fc.ConvertFromInvariantString(font);
            }
        }
    }

    /// <summary>The named appearances of a grid, card or layout view.</summary>
    public class GridViewAppearances
    {
        public void SaveLayoutToStream(System.IO.Stream stream) => AppearanceLayout.Save(this, stream);
        public void RestoreLayoutFromStream(System.IO.Stream stream) => AppearanceLayout.Restore(this, stream);
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
        public AppearanceObject FilterPanel { get; } = new AppearanceObject();
        /// <summary>
        /// Card, CardCaption, FieldCaption, FieldValue and FieldEditingValue belong to the card and
        /// layout view appearance sets in DevExpress, not to a grid view's set; in this stub one
        /// appearance class serves grid, card and layout views alike.
        /// </summary>
        public AppearanceObject Card { get; } = new AppearanceObject();
        public AppearanceObject CardCaption { get; } = new AppearanceObject();
        public AppearanceObject FieldCaption { get; } = new AppearanceObject();
        public AppearanceObject FieldValue { get; } = new AppearanceObject();
        public AppearanceObject FieldEditingValue { get; } = new AppearanceObject();
    }
}
