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
        public bool ImmediateUpdateRowPosition { get; set; } = true;
        public bool FocusLeaveOnTab { get; set; }
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public bool AutoExpandAllGroups { get; set; }
        public bool AllowPartialRedrawOnScrolling { get; set; } = true;
        public DefaultBoolean AllowFixedGroups { get; set; }
        public bool CopyToClipboardWithColumnHeaders { get; set; } = true;
        public bool SmartVertScrollBar { get; set; } = true;
        public bool KeepFocusedRowOnUpdate { get; set; } = true;
        public bool KeepGroupExpandedOnSorting { get; set; } = true;
        public bool AutoUpdateTotalSummary { get; set; } = true;
        public DefaultBoolean AllowSortAnimation { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
        public DefaultBoolean AllowPixelScrolling { get; set; }
        public bool AllowValidationErrors { get; set; } = true;
        public bool AllowSwitchViewModes { get; set; } = true;
        public bool AllowRuntimeCustomization { get; set; } = true;
        public bool AllowExpandCollapse { get; set; } = true;
        public bool AllowHeaderItemClick { get; set; } = true;
        public bool UseNewCustomFilterDialog { get; set; }
        public bool FieldAutoHeight { get; set; }
        public bool AutoFocusNewCard { get; set; }
        public bool AutoHorzWidth { get; set; }
    }
    public class ViewOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public DefaultBoolean EnableAppearanceHotTrackedRow { get; set; }
        public bool InvertSelection { get; set; }
        public bool UseIndicatorForSelection { get; set; } = true;
        public DefaultBoolean ShowCheckBoxSelectorInColumnHeader { get; set; }
        public int CheckBoxSelectorColumnWidth { get; set; }
        public bool ResetSelectionClickOutsideCheckboxSelector { get; set; }
        public DefaultBoolean ShowCheckBoxSelectorInGroupRow { get; set; }
    }
    public class ViewOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowGroupedColumns { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowPreview { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
        public bool ShowHorzLines { get => ShowHorizontalLines != DefaultBoolean.False; set => ShowHorizontalLines = value ? DefaultBoolean.True : DefaultBoolean.False; }
        public bool ShowVertLines { get => ShowVerticalLines != DefaultBoolean.False; set => ShowVerticalLines = value ? DefaultBoolean.True : DefaultBoolean.False; }
        public bool ColumnAutoWidth { get; set; } = true;
        public bool RowAutoHeight { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool AllowCellMerge { get; set; }
        public bool AllowHtmlDrawHeaders { get; set; }
        public bool AllowHtmlDrawGroups { get; set; } = true;
        public DefaultBoolean ColumnHeaderAutoHeight { get; set; }
        public NewItemRowPosition NewItemRowPosition { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
        public GroupDrawMode GroupDrawMode { get; set; }
        public bool ShowEmptyPriorityImage { get; set; }
        public GridAnimationType AnimationType { get; set; }
        public bool ShowViewCaption { get; set; }
        public DevExpress.XtraGrid.Views.Layout.LayoutViewMode ViewMode { get; set; }
        public bool ShowCardCaption { get; set; } = true;
        public bool ShowCardExpandButton { get; set; } = true;
        public bool ShowCardLines { get; set; } = true;
        public bool ShowFieldHints { get; set; } = true;
        public bool ShowHeaderPanel { get; set; } = true;
        public bool ShowLines { get; set; } = true;
        public bool ShowQuickCustomizeButton { get; set; } = true;
        public bool ShowFilterPanel { get; set; }
        public bool ShowBands { get; set; } = true;
        public DefaultBoolean ShowErrorPanel { get; set; }
        public bool ShowChildrenInGroupPanel { get; set; }
        public bool AllowGlyphSkinning { get; set; }
        public bool ShowFieldCaptions { get; set; } = true;
        public bool ShowEmptyFields { get; set; } = true;
        public bool ShowLookupGrid { get; set; }
        public DevExpress.XtraGrid.Views.Layout.CardsAlignment CardsAlignment { get; set; }
        public DevExpress.XtraGrid.Views.Layout.PartialCardsSimpleScrolling PartialCardsSimpleScrolling { get; set; }
        public DevExpress.XtraGrid.Views.Layout.PartialCardWrapMode PartialCardWrapMode { get; set; }
        public DevExpress.XtraGrid.Views.Layout.CardArrangeRule CardArrangeRule { get; set; }
        public int MaxCardColumns { get; set; }
        public int MaxCardRows { get; set; }
        public bool ShowCardFieldBorders { get; set; }
    }
    public class ViewOptionsCustomization
    {
        public bool AllowSort { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowRowSizing { get; set; }
        public bool AllowBandMoving { get; set; } = true;
        public bool AllowBandResizing { get; set; } = true;
        public bool AllowChangeBandParent { get; set; }
        public bool AllowChangeColumnParent { get; set; }
        public bool ShowBandsInCustomizationForm { get; set; } = true;
        public bool AllowCardExpanding { get; set; } = true;
        public bool AllowCustomizationMenu { get; set; } = true;
        public bool AllowHotTrackFields { get; set; } = true;
        public bool ShowGroupCards { get; set; } = true;
        public bool ShowGroupFields { get; set; } = true;
        public bool ShowGroupLayout { get; set; } = true;
        public bool ShowGroupLayoutTreeView { get; set; } = true;
        public bool ShowGroupView { get; set; } = true;
        public bool ShowResetShrinkButtons { get; set; } = true;
        public bool ShowSaveLoadLayoutButtons { get; set; } = true;
        public bool UseAdvancedRuntimeCustomization { get; set; }
        public bool AllowMergedGroupSummaries { get; set; }
        public DefaultBoolean AllowMergedGrouping { get; set; }
    }
    public class ViewOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool EnableGroupRowMenu { get; set; }
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
        public bool ShowDateTimeGroupIntervalItems { get; set; } = true;
        public DefaultBoolean ShowAddNewSummaryItem { get; set; }
        public bool ShowSplitItem { get; set; } = true;
        public bool ShowConditionalFormattingItem { get; set; }
        public bool ShowGroupSummaryEditorItem { get; set; }
        public bool ShowFooterItem { get; set; }
    }
    public class ViewOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
        public bool AlwaysVisible { get; set; }
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowFindButton { get; set; } = true;
        public bool ShowClearButton { get; set; } = true;
        public bool HighlightFindResults { get; set; } = true;
        public bool ClearFindOnClose { get; set; } = true;
        public int FindDelay { get; set; } = 1000;
        public string FindNullPrompt { get; set; }
        public string FindFilterColumns { get; set; } = "*";
        public DevExpress.XtraEditors.FindMode FindMode { get; set; }
        public DefaultBoolean ShowSearchNavButtons { get; set; }
    }
    public class ViewOptionsFilter
    {
        public bool Enabled = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
        public bool AllowMultiSelectInCheckedFilterPopup { get; set; } = true;
        public bool ShowAllTableValuesInFilterPopup { get; set; }
        public bool ShowAllTableValuesInCheckedFilterPopup { get; set; } = true;
        public bool UseNewCustomFilterDialog { get; set; }
        public bool AllowFilterIncrementalSearch { get; set; } = true;
        public bool FilterEditorUseMenuForOperandsAndOperators { get; set; } = true;
        public DefaultBoolean ShowCustomFunctions { get; set; }
        public DefaultBoolean AllowAutoFilterConditionChange { get; set; }
        public DevExpress.XtraGrid.Columns.FilterPopupMode ColumnFilterPopupMode { get; set; }
    }
    public class ViewOptionsClipboard
    {
        public DefaultBoolean AllowCopy { get; set; }
        public DefaultBoolean CopyColumnHeaders { get; set; }
        public DefaultBoolean AllowHtmlFormat { get; set; }
        public DefaultBoolean AllowRtfFormat { get; set; }
        public DefaultBoolean AllowExcelFormat { get; set; }
        public DefaultBoolean AllowCsvFormat { get; set; }
        public DefaultBoolean AllowTxtFormat { get; set; }
    }
    public class ViewOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; } = true;
        public bool ShowDetailTabs { get; set; } = true;
        public bool AllowExpandEmptyDetails { get; set; }
        public bool AllowZoomDetail { get; set; } = true;
        public bool AllowOnlyOneMasterRowExpanded { get; set; }
        public bool SmartDetailExpand { get; set; } = true;
        public bool SmartDetailHeight { get; set; }
        public DefaultBoolean ShowEmbeddedDetailIndent { get; set; }
        public bool EnableDetailToolTip { get; set; }
        public DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode SmartDetailExpandButtonMode { get; set; }
        public DevExpress.XtraGrid.Views.Grid.DetailMode DetailMode { get; set; }
    }
    public class ViewOptionsHint
    {
        public bool ShowCellHints { get; set; } = true;
        public bool ShowColumnHeaderHints { get; set; } = true;
        public bool ShowBandHeaderHints { get; set; } = true;
        public bool ShowFooterHints { get; set; } = true;
        public bool ShowCardHints { get; set; } = true;
        public bool ShowFieldHints { get; set; } = true;
    }
    public class ViewOptionsPrint
    {
        public bool AutoWidth { get; set; } = true;
        public bool PrintHeader { get; set; } = true;
        public bool PrintFooter { get; set; } = true;
        public bool PrintGroupFooter { get; set; } = true;
        public bool PrintHorzLines { get; set; } = true;
        public bool PrintVertLines { get; set; } = true;
        public bool PrintDetails { get; set; }
        public bool ExpandAllDetails { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool UsePrintStyles { get; set; } = true;
        public bool PrintPreview { get; set; }
        public bool PrintFilterInfo { get; set; }
        public bool PrintSelectedRowsOnly { get; set; }
        public bool PrintBandHeader { get; set; } = true;
        public bool PrintCardCaption { get; set; } = true;
        public bool PrintSelectedCardsOnly { get; set; }
        public int MaxMergedCellHeight { get; set; }
        public bool AllowCancelPrintExport { get; set; } = true;
        public bool ShowPrintExportProgress { get; set; } = true;
        public bool SplitDataCellAcrossPages { get; set; }
        public bool SplitCellPreviewAcrossPages { get; set; }
    }
    public class ViewOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
        public bool AutoMoveRowFocus { get; set; } = true;
        public bool EnterMoveNextColumn { get; set; }
        public bool UseTabKey { get; set; } = true;
        public bool UseOfficePageNavigation { get; set; } = true;
        public bool AllowZoomDetail { get; set; }
    }
    public class ViewOptionsEditForm { public DefaultBoolean ShowOnDoubleClick { get; set; } public DefaultBoolean ShowOnEnterKey { get; set; } public DefaultBoolean ShowOnF2Key { get; set; } public int EditFormColumnCount { get; set; } = 3; public string FormCaptionFormat { get; set; } public int PopupEditFormWidth { get; set; } = 750; }
    public class ViewOptionsLayout
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreDataSettings { get; set; } = true;
        public bool StoreVisualOptions { get; set; } = true;
        public bool StoreFormatRules { get; set; }
        public ColumnsLayoutOptions Columns { get; } = new ColumnsLayoutOptions();
    }
    public class ColumnsLayoutOptions { public bool StoreAllOptions { get; set; } public bool StoreAppearance { get; set; } public bool StoreLayout { get; set; } = true; public bool AddNewColumns { get; set; } = true; public bool RemoveOldColumns { get; set; } = true; }
    public class ViewOptionsImageLoad { public bool AsyncLoad { get; set; } public bool CacheThumbnails { get; set; } = true; }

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
        public AppearanceObject GroupFooter { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject TopNewRow { get; } = new AppearanceObject();
        public AppearanceObject RowSeparator { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
        public AppearanceObject FixedLine { get; } = new AppearanceObject();
        public AppearanceObject ViewCaption { get; } = new AppearanceObject();
        public AppearanceObject DetailTip { get; } = new AppearanceObject();
        public AppearanceObject FilterPanel { get; } = new AppearanceObject();
        public AppearanceObject FilterCloseButton { get; } = new AppearanceObject();
        public AppearanceObject ColumnFilterButton { get; } = new AppearanceObject();
        public AppearanceObject ColumnFilterButtonActive { get; } = new AppearanceObject();
        public AppearanceObject CustomizationFormHint { get; } = new AppearanceObject();
        public AppearanceObject GroupButton { get; } = new AppearanceObject();
        public AppearanceObject HotTrackedRow { get; } = new AppearanceObject();
        public AppearanceObject BandPanel { get; } = new AppearanceObject();
        public AppearanceObject BandPanelBackground { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanelBackground { get; } = new AppearanceObject();
        public AppearanceObject Card { get; } = new AppearanceObject();
        public AppearanceObject CardCaption { get; } = new AppearanceObject();
        public AppearanceObject FocusedCardCaption { get; } = new AppearanceObject();
        public AppearanceObject SelectedCardCaption { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionCardCaption { get; } = new AppearanceObject();
        public AppearanceObject EmptySpace { get; } = new AppearanceObject();
        public AppearanceObject FieldCaption { get; } = new AppearanceObject();
        public AppearanceObject FieldValue { get; } = new AppearanceObject();
        public AppearanceObject FieldValueReadOnly { get; } = new AppearanceObject();
        public AppearanceObject FieldEditingValue { get; } = new AppearanceObject();
        public AppearanceObject SeparatorLine { get; } = new AppearanceObject();
        public AppearanceObject CardButton { get; } = new AppearanceObject();
        public AppearanceObject CardExpandButton { get; } = new AppearanceObject();
        public AppearanceObject FocusedCard { get; } = new AppearanceObject();
        public AppearanceObject SelectedCard { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionCard { get; } = new AppearanceObject();
    }
}
