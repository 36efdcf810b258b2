/*
 * Builds the schedule editor's tab pages from the loaded schedule data and keeps grid column order
 * in step with the page model. LoadScheduleEditor clears the existing tabs, loads the schedule
 * file through schdata and picks a builder for each page by its type. Matrix and list pages become
 * grids bound to the page's DataTable. Fail-condition pages become a grid with parameter and
 * operand combo boxes, and note pages become a text editor. A user drag of a matrix column flows
 * through MatrixView_ColumnPositionChanged to DropColumn, which picks one of four drop routines,
 * shifts grid absolute indexes and page columns together, and records an undo step. Flags such as
 * _DoingUndoRedo and _AddingColumn block that path while the code itself moves columns.
 */
using Console.Shared;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.ViewInfo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using SolutionData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SolutionEditors
{
  public partial class ScheduleEditor : XtraUserControl, ISolutionEditor
  {
    public void LoadScheduleEditor()
    {
      // With no schedule file nothing is cleared or loaded, so the existing tabs remain.
      if (this.ScheduleFile == "")
        return;
      this.strAdditionalHdrField = INI.Read("ScheduleEditorAdditionalHeader", "", "");
      // Only the two recognised header choices are kept; any other INI value, including a missing
      // one, becomes empty.
      if (this.strAdditionalHdrField != "Customer Name" && this.strAdditionalHdrField != "Alias")
        this.strAdditionalHdrField = "";
      int tabCount = this.SchTabCtrl.TabPages.Count;
      // The count is captured before the loop because each pass disposes the page at index 0.
      for (int index = 0; index < tabCount; ++index)
        this.SchTabCtrl.TabPages[0].Dispose();
      // The tabs are cleared before loading, so a failed load leaves the editor with no pages and
      // schdata is not linked back to it.
      if (!this.schdata.LoadSchedule(this.ScheduleFile, -1, ""))
        return;
      for (int index = 0; index < this.schdata.aryPages.Count; ++index)
      {
        XtraTabPage tab = new XtraTabPage();
        ((Control) tab).Text = this.schdata.aryPages[index].PageName;
        tab.ShowCloseButton = DefaultBoolean.False;
        SchedulePage page = this.schdata.aryPages[index];
        // TabIndex records the page's position, matching the order in which the tabs are added
        // here.
        page.TabIndex = index;
        if (this.schdata.aryPages[index].PageType == SchedulePageType.MATRIX)
          this.CreateMatrixPage(ref tab, ref page);
        else if (this.schdata.aryPages[index].PageType == SchedulePageType.LIST)
        {
          this.CreateListPage(ref tab, ref page);
        }
        else
        {
          // A page whose type matches none of the four cases still gets an empty tab added below.
          if (this.schdata.aryPages[index].PageType == SchedulePageType.FAILCONDITION)
            this.CreateFailConditionPage(ref tab, ref page);
          else if (this.schdata.aryPages[index].PageType == SchedulePageType.NOTE)
          {
            // Note pages are the only ones shown explicitly as they are built.
            this.CreateNotePage(ref tab, ref page);
            ((Control) tab).Show();
          }
        }
        this.SchTabCtrl.TabPages.Add(tab);
        // Runs once the tab holds its content; it only changes battery test and battery-type test
        // pages.
        this.FixupColumnWidths(tab, page);
      }
      if (this.SchTabCtrl.TabPages.Count > 0)
        ((Control) this.SchTabCtrl.TabPages[0]).Show();
      this.schdata.ScheduleEditor = this;
    }

    /// <summary>
    /// Widens grids on battery test and battery-type test pages: best-fit sizing, then 25 extra
    /// pixels per visible column, so a column best-fitted to 80 ends at 105. The grid must be the
    /// tab's first control, as the page builders add it. Empty tabs and views that are not
    /// GridViews are skipped.
    /// </summary>
    private void FixupColumnWidths(XtraTabPage tab, SchedulePage page)
    {
      if (!this.schdata.IsBatteryTestPage(page.PageName) && !this.schdata.IsBatteryTypeTestPage(page.PageName) || ((Control.ControlCollection) tab.Controls).Count <= 0)
        return;
      GridControl gridControl = ((Control) tab).Controls[0] as GridControl;
      if (gridControl == null || !(gridControl.MainView is GridView mainView))
        return;
      mainView.BestFitColumns();
      foreach (GridColumn column in (CollectionBase) ((ColumnView) mainView).Columns)
      {
        // Hidden or zero-width columns keep their width.
        if (column.Visible && column.Width > 0)
          column.Width += 25;
      }
    }

    /// <summary>
    /// Builds a matrix grid in three steps. The view is configured and its events are wired between
    /// BeginInit and EndInit. One grid column is then created per page column, and the grid is
    /// bound to page.gridData and added to the tab.
    /// </summary>
    private void CreateMatrixPage(ref XtraTabPage tab, ref SchedulePage page)
    {
      GridControl gridControl = new GridControlSolutionEditor();
      gridControl.ToolTipController = this.toolTipCtrl;
      GridView gridView = new GridViewSolutionEditor();
      ((GridViewSolutionEditor) gridView).idxFirstRow = 1;
      gridView.BeginInit();
      gridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.GridMatrixView_CustomDrawDataRowIndicator);
      gridView.TopRowChanged += new EventHandler(this.GridMatrixView_TopRowChanged);
      ((ColumnView) gridView).ShowingEditor += new CancelEventHandler(this.GridMatrixView_ShowingEditor);
      gridView.CustomDrawCell += new RowCellCustomDrawEventHandler(this.GridMatrixView_CustomDrawCell);
      gridView.CustomRowCellEdit += new CustomRowCellEditEventHandler(this.GridMatrixView_CustomRowCellEdit);
      ((BaseView) gridView).Click += new EventHandler(this.GridMatrixView_DoubleClick);
      ((ColumnView) gridView).CellValueChanged += new CellValueChangedEventHandler(this.GridMatrixView_CellValueChanged);
      ((BaseView) gridView).MouseDown += new MouseEventHandler(this.GridMatrixView_MouseDown);
      ((ColumnView) gridView).CustomRowFilter += new RowFilterEventHandler(this.GridMatrixView_CustomRowFilter);
      ((BaseView) gridView).ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.GridMatrixView_ValidatingEditor);
      ((BaseView) gridView).Name = page.PageName;
      gridView.OptionsMenu.EnableColumnMenu = false;
      gridView.OptionsCustomization.AllowFilter = false;
      gridView.OptionsCustomization.AllowGroup = false;
      gridView.OptionsCustomization.AllowQuickHideColumns = false;
      ((ColumnViewOptionsBehavior) gridView.OptionsBehavior).EditorShowMode = EditorShowMode.MouseDown;
      gridView.FixedLineWidth = 5;
      ((Control) gridControl).Dock = DockStyle.Fill;
      gridControl.ViewCollection.Add((BaseView) gridView);
      gridControl.MainView = (BaseView) gridView;
      gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
      gridControl.LookAndFeel.SkinName = "VS2010";
      ((BaseView) gridView).GridControl = gridControl;
      this.SetGridViewProperties(ref gridView, false);
      // Drag-reordering of columns is enabled except in BcTS solutions; drags are caught by
      // MatrixView_ColumnPositionChanged.
      if (!INI.IsSolutionBcTS())
        gridView.OptionsCustomization.AllowColumnMoving = true;
      ((ColumnView) gridView).ColumnPositionChanged += new EventHandler(this.MatrixView_ColumnPositionChanged);
      gridView.IndicatorWidth = 45;
      ((BaseView) gridView).EndInit();
      int colCount = page.aryCols.Count;
      // With no page columns the method returns before binding or adding the grid, so the tab
      // stays empty.
      if (colCount == 0)
        return;
      bool bTallHeader = false;
      for (int idxCol = 0; idxCol < colCount; ++idxCol)
      {
        // CreateColumn returns true when a column needs a tall header; a single such column raises
        // the header row height for the whole panel to 50.
        if (this.CreateColumn(ref gridView, ref page, idxCol))
          bTallHeader = true;
      }
      gridControl.DataSource = page.gridData;
      ((Control) gridControl).BringToFront();
      if (bTallHeader)
        gridView.ColumnPanelRowHeight = 50;
      ((Control.ControlCollection) ((Control) tab).Controls).Add((Control) gridControl);
    }

    /// <summary>
    /// Turns a user drag into model changes. It is skipped before the editor has loaded and during
    /// undo/redo, column adding or inserting, page adding and column moving, so positions set by
    /// code are not recorded as new drops.
    /// </summary>
    private void MatrixView_ColumnPositionChanged(object sender, EventArgs e)
    {
      if (!this._ScheduleEditorLoaded || this._DoingUndoRedo || this._AddingColumn || this._InsertingColumn || this._AddingPage || this._MovingColumn)
        return;
      GridColumn col = sender as GridColumn;
      // A visible index of -1 means the column is hidden, so there is no drop position.
      if (col.VisibleIndex == -1)
        return;
      // The view comes from gridViewClicked rather than from the sender, so that field must
      // already hold the grid the drag happened in.
      this.DropColumn(col, this.gridViewClicked);
    }

    /// <summary>
    /// Although the parameter is named idxAbsolute, VisibleIndex is compared: the method returns
    /// the column whose visible index is one less (bLeft) or one more, or null if none matches.
    /// Callers pass the dragged column's new visible index, so the result is its neighbour at the
    /// drop point.
    /// </summary>
    private GridColumn GetNextVisibleColumnAbsIndex(GridView view, int idxAbsolute, bool bLeft)
    {
      GridColumn absIndex = null;
      int idxTarget = idxAbsolute + 1;
      if (bLeft)
        idxTarget = idxAbsolute - 1;
      for (int index = 0; index < ((CollectionBase) ((ColumnView) view).Columns).Count; ++index)
      {
        if (((ColumnView) view).Columns[index].VisibleIndex == idxTarget)
        {
          absIndex = ((ColumnView) view).Columns[index];
          break;
        }
      }
      return absIndex;
    }

    private void DropColumn(GridColumn col, GridView view)
    {
      SchedulePage page = this.schdata.GetPage(((BaseView) view).Name);
      // The page model still holds the pre-drag positions, matched by caption, so a grid
      // VisibleIndex larger than the model's means the column moved right.
      int columnVisibleIndex = page.GetColumnVisibleIndex(col.Caption);
      int columnAbsoluteIndex = page.GetColumnAbsoluteIndex(col.Caption);
      if (col.VisibleIndex > columnVisibleIndex)
      {
        // page.aryCols is indexed by the grid column's AbsoluteIndex, so grid and page columns
        // must stay aligned one to one; the drop routines shift both together to keep that.
        if (page.aryCols[col.AbsoluteIndex].Type == ScheduleColType.EOS)
          this.DropEOSColumnRight(col, view);
        else
          this.DropColumnRight(col, view);
      }
      else if (page.aryCols[col.AbsoluteIndex].Type == ScheduleColType.EOS)
        this.DropEOSColumnLeft(col, view);
      else
        this.DropColumnLeft(col, view);
      // The record pairs the pre-drop absolute and visible indexes from the page model with the
      // column's indexes read after the drop. Undo/redo replays add no record of their own.
      if (!this._DoingUndoRedo)
        this._UndoManager.Add(new ScheduleEditorUndoDropColumn(this.schdata, page, columnAbsoluteIndex, col.AbsoluteIndex, columnVisibleIndex, col.VisibleIndex));
      // Editor column names are refreshed after every drop, including undo/redo replays.
      this.AdjustEditorColumnNamesAfterOrderChange(ref page, null);
    }

    /// <summary>
    /// Moves an EOS block of offset columns to the right. nextCol is the visible column left of the
    /// drop point, the last one passed, and if it is EOS its whole block is included. Example: a
    /// two-column block at 2 dropped past a plain column at 5 gives idxStart 4 and idxEnd 5, and
    /// columns 4 and 5 are lowered by 2. Pass 1 then calls MoveColumn 3→4 and 4→5, and pass 2 calls
    /// 2→3 and 3→4.
    /// </summary>
    public void DropEOSColumnRight(GridColumn col, GridView view)
    {
      int idxStart = -1;
      int idxEnd = -1;
      SchedulePage page = this.schdata.GetPage(((BaseView) view).Name);
      int offset = page.GetEOSNumberOfColumns(col.AbsoluteIndex);
      GridColumn nextCol = this.GetNextVisibleColumnAbsIndex(view, col.VisibleIndex, true);
      if (page.aryCols[nextCol.AbsoluteIndex].Type == ScheduleColType.EOS)
      {
        idxStart = col.AbsoluteIndex + offset;
        idxEnd = nextCol.AbsoluteIndex + page.GetEOSNumberOfColumns(nextCol.AbsoluteIndex) - 1;
      }
      else
      {
        idxStart = col.AbsoluteIndex + offset;
        idxEnd = nextCol.AbsoluteIndex;
      }
      for (int index = idxStart; index <= idxEnd; ++index)
        ((ColumnView) view).Columns[index].AbsoluteIndex -= offset;
      for (int pass = 1; pass <= offset; ++pass)
      {
        for (int idx = idxStart - pass; idx < idxEnd - pass + 1; ++idx)
          page.MoveColumn(idx, idx + 1);
      }
    }

    /// <summary>
    /// Moves an EOS block of offset columns to the left. Example: a two-column block at 5 dropped
    /// before column 2 gives idxStart 2 and idxEnd 4, and columns 4, 3 and 2 are raised by 2. Pass
    /// 1 then calls MoveColumn 4→5, 3→4 and 2→3, and pass 2 calls 5→6, 4→5 and 3→4.
    /// </summary>
    public void DropEOSColumnLeft(GridColumn col, GridView view)
    {
      int idxStart = -1;
      int idxEnd = -1;
      SchedulePage page = this.schdata.GetPage(((BaseView) view).Name);
      // nextCol is the visible column right of the drop point, the first one passed; its absolute
      // index starts the range whether or not it is EOS.
      GridColumn nextCol = this.GetNextVisibleColumnAbsIndex(view, col.VisibleIndex, false);
      int offset = page.GetEOSNumberOfColumns(col.AbsoluteIndex);
      if (page.aryCols[nextCol.AbsoluteIndex].Type == ScheduleColType.EOS)
      {
        idxStart = nextCol.AbsoluteIndex;
        idxEnd = col.AbsoluteIndex - 1;
      }
      else
      {
        idxStart = nextCol.AbsoluteIndex;
        idxEnd = col.AbsoluteIndex - 1;
      }
      for (int index = idxEnd; index >= idxStart; --index)
        ((ColumnView) view).Columns[index].AbsoluteIndex += offset;
      for (int pass = 1; pass <= offset; ++pass)
      {
        for (int idx = idxEnd + pass - 1; idx >= idxStart + pass - 1; --idx)
          page.MoveColumn(idx, idx + 1);
      }
    }

    /// <summary>
    /// Moves one column right. Example: a column at 2 dropped past a plain column at 5 gives
    /// idxStart 3 and idxEnd 5; columns 3, 4 and 5 are lowered by one, then MoveColumn runs 2→3,
    /// 3→4 and 4→5. If the passed column is EOS, idxEnd reaches the last column of its block, so
    /// the dragged column lands after the whole block.
    /// </summary>
    public void DropColumnRight(GridColumn col, GridView view)
    {
      int idxStart = -1;
      int idxEnd = -1;
      SchedulePage page = this.schdata.GetPage(((BaseView) view).Name);
      GridColumn nextCol = this.GetNextVisibleColumnAbsIndex(view, col.VisibleIndex, true);
      if (page.aryCols[nextCol.AbsoluteIndex].Type == ScheduleColType.EOS)
      {
        idxStart = col.AbsoluteIndex + 1;
        idxEnd = nextCol.AbsoluteIndex + page.GetEOSNumberOfColumns(nextCol.AbsoluteIndex) - 1;
      }
      else
      {
        idxStart = col.AbsoluteIndex + 1;
        idxEnd = nextCol.AbsoluteIndex;
      }
      for (int index = idxStart; index <= idxEnd; ++index)
        --((ColumnView) view).Columns[index].AbsoluteIndex;
      for (int index = idxStart - 1; index < idxEnd; ++index)
        page.MoveColumn(index, index + 1);
    }

    /// <summary>
    /// Moves one column left. Example: a column at 5 dropped before column 2 gives idxStart 2 and
    /// idxEnd 4; columns 4, 3 and 2 are raised by one, then MoveColumn runs 5→4, 4→3 and 3→2. No
    /// EOS check is made because the range starts at the first column passed.
    /// </summary>
    public void DropColumnLeft(GridColumn col, GridView view)
    {
      SchedulePage page = this.schdata.GetPage(((BaseView) view).Name);
      int idxStart = this.GetNextVisibleColumnAbsIndex(view, col.VisibleIndex, false).AbsoluteIndex;
      int idxEnd = col.AbsoluteIndex - 1;
      for (int index = idxEnd; index >= idxStart; --index)
        ++((ColumnView) view).Columns[index].AbsoluteIndex;
      for (int index = idxEnd + 1; index > idxStart; --index)
        page.MoveColumn(index, index - 1);
    }

    /// <summary>
    /// Builds a list page as a two-column grid, a read-only key column and an editable value
    /// column, bound to page.gridData.
    /// </summary>
    private void CreateListPage(ref XtraTabPage tab, ref SchedulePage page)
    {
      GridControl gridControl = new GridControlSolutionEditor();
      GridView gridView = new GridViewSolutionEditor();
      gridView.BeginInit();
      gridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.GridListView_CustomDrawRowIndicator);
      ((ColumnView) gridView).CellValueChanged += new CellValueChangedEventHandler(this.GridListView_CellValueChanged);
      ((ColumnView) gridView).ShowingEditor += new CancelEventHandler(this.GridListView_ShowingEditor);
      ((BaseView) gridView).ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.GridListView_ValidatingEditor);
      gridView.CustomDrawCell += new RowCellCustomDrawEventHandler(this.GridListView_CustomDrawCell);
      gridView.CustomRowCellEdit += new CustomRowCellEditEventHandler(this.GridListView_CustomRowCellEdit);
      ((BaseView) gridView).MouseDown += new MouseEventHandler(this.GridListView_MouseDown);
      ((BaseView) gridView).DoubleClick += new EventHandler(this.GridListView_DoubleClick);
      ((ColumnView) gridView).CustomRowFilter += new RowFilterEventHandler(this.GridListView_CustomRowFilter);
      ((ColumnView) gridView).HiddenEditor += new EventHandler(this.View_HiddenEditor);
      ((BaseView) gridView).Name = page.PageName;
      gridView.OptionsMenu.EnableColumnMenu = false;
      gridView.OptionsCustomization.AllowFilter = false;
      gridView.OptionsCustomization.AllowGroup = false;
      gridView.OptionsCustomization.AllowQuickHideColumns = false;
      ((ColumnViewOptionsBehavior) gridView.OptionsBehavior).EditorShowMode = EditorShowMode.MouseDown;
      ((Control) gridControl).Dock = DockStyle.Fill;
      gridControl.ViewCollection.Add((BaseView) gridView);
      gridControl.MainView = (BaseView) gridView;
      gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
      gridControl.LookAndFeel.SkinName = "VS2010";
      ((BaseView) gridView).GridControl = gridControl;
      this.SetGridViewProperties(ref gridView, false);
      // Two text editors carrying images 0 and 1 of imageCollection1 are added to this grid's
      // repository items, so the collection needs at least two images.
      RepositoryItemTextEdit repositoryItemTextEdit1 = new RepositoryItemTextEdit();
      ((ImageOptions) repositoryItemTextEdit1.ContextImageOptions).Image = (Image) this.imageCollection1.Images[0];
      ((EditorContainer) ((BaseView) gridView).GridControl).RepositoryItems.Add((RepositoryItem) repositoryItemTextEdit1);
      RepositoryItemTextEdit repositoryItemTextEdit2 = new RepositoryItemTextEdit();
      ((ImageOptions) repositoryItemTextEdit2.ContextImageOptions).Image = (Image) this.imageCollection1.Images[1];
      ((EditorContainer) ((BaseView) gridView).GridControl).RepositoryItems.Add((RepositoryItem) repositoryItemTextEdit2);
      gridView.IndicatorWidth = 45;
      ((BaseView) gridView).EndInit();
      GridColumn column1 = ((ColumnView) gridView).Columns.Add();
      // Battery and battery-type schedules bind the key column to the Description field; all
      // others bind it to Channel.
      if (this.schdata.bBattery || this.schdata.bBatteryType)
        this.SetGridColumnProperties(ref column1, "Description", Properties.Resources.SCHEDULE_EDITOR_DESCRIPTION, false);
      else
        this.SetGridColumnProperties(ref column1, "Channel", Properties.Resources.SCHEDULE_EDITOR_KEYWORD, false);
      column1.Width = 300;
      // BestFit runs after the width of 300 is set, so the fitted width replaces it.
      column1.BestFit();
      column1.OptionsColumn.AllowEdit = false;
      column1.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
      GridColumn column2 = ((ColumnView) gridView).Columns.Add();
      this.SetGridColumnProperties(ref column2, "Value", Properties.Resources.SCHEDULE_EDITOR_VALUE, false);
      column2.Width = 300;
      column2.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
      ((AppearanceObject) column2.AppearanceCell).TextOptions.HAlignment = HorzAlignment.Far;
      // The DataTable's first two captions get the keyword and value texts even when the key
      // column is bound to Description; page.gridData needs at least two columns.
      page.gridData.Columns[0].Caption = Properties.Resources.SCHEDULE_EDITOR_KEYWORD;
      page.gridData.Columns[1].Caption = Properties.Resources.SCHEDULE_EDITOR_VALUE;
      // Each page column gets its own cell editor, built from its type, type value and decimal
      // places and stored on the column.
      for (int index = 0; index < page.aryCols.Count; ++index)
        page.aryCols[index].editor = this.CreateCellEditor(page.aryCols[index].Type, page.aryCols[index].TypeValue, page.aryCols[index].iDecimalPoints);
      gridControl.DataSource = page.gridData;
      ((Control) gridControl).BringToFront();
      ((Control.ControlCollection) ((Control) tab).Controls).Add((Control) gridControl);
    }

    /// <summary>
    /// Builds a fail-condition grid. It is kept in gridFailCondition so the combo-box handlers can
    /// reach its view, and each new fail-condition page replaces that reference.
    /// </summary>
    private void CreateFailConditionPage(ref XtraTabPage tab, ref SchedulePage page)
    {
      this.gridFailCondition = new GridControlSolutionEditor();
      GridView gridView = new GridViewSolutionEditor();
      gridView.BeginInit();
      ((ColumnView) gridView).CellValueChanged += new CellValueChangedEventHandler(this.GridFailCondView_CellValueChanged);
      ((BaseView) gridView).MouseDown += new MouseEventHandler(this.GridFailCondView_MouseDown);
      ((ColumnView) gridView).ShowingEditor += new CancelEventHandler(this.GridFailCondView_ShowingEditor);
      ((BaseView) gridView).Name = page.PageName;
      gridView.OptionsMenu.EnableColumnMenu = false;
      gridView.OptionsCustomization.AllowFilter = false;
      gridView.OptionsCustomization.AllowGroup = false;
      gridView.OptionsCustomization.AllowQuickHideColumns = false;
      gridView.OptionsView.ShowGroupPanel = false;
      ((Control) this.gridFailCondition).Dock = DockStyle.Fill;
      this.gridFailCondition.ViewCollection.Add((BaseView) gridView);
      this.gridFailCondition.MainView = (BaseView) gridView;
      this.gridFailCondition.LookAndFeel.UseDefaultLookAndFeel = false;
      this.gridFailCondition.LookAndFeel.SkinName = "VS2010";
      ((BaseView) gridView).GridControl = this.gridFailCondition;
      gridView.EndInit();
      // A page without data gets the four named columns, filled from an empty condition string.
      if (page.gridData == null)
      {
        page.gridData = new DataTable();
        page.gridData.Columns.Add("Parameter");
        page.gridData.Columns.Add("Operator");
        page.gridData.Columns.Add("Operand");
        page.gridData.Columns.Add("Logic");
        StepConditionHelper.ReadStepConditionIntoDataTable(ref page.gridData, "");
      }
      for (int index = 0; index < page.gridData.Columns.Count; ++index)
      {
        GridColumn column = ((ColumnView) gridView).Columns.Add();
        column.Name = "Col" + page.gridData.Columns[index].Caption;
        column.Caption = page.gridData.Columns[index].Caption;
        // FieldName is taken from the DataTable caption, which for the four columns above equals
        // the column name because no caption is set.
        column.FieldName = page.gridData.Columns[index].Caption;
        column.AppearanceHeader.Options.UseTextOptions = true;
        column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
        column.Visible = true;
        column.VisibleIndex = index;
        column.OptionsColumn.AllowMerge = DefaultBoolean.False;
        column.OptionsColumn.AllowMove = false;
        column.OptionsColumn.AllowSort = DefaultBoolean.False;
        column.OptionsColumn.AllowShowHide = false;
        column.OptionsFilter.AllowAutoFilter = false;
        column.OptionsFilter.AllowFilter = false;
        column.OptionsFilter.ShowBlanksFilterItems = DefaultBoolean.False;
      }
      RepositoryItemComboBox paramComboBox = new RepositoryItemComboBox();
      RepositoryItemComboBox operandComboBox = new RepositoryItemComboBox();
      paramComboBox.SelectedValueChanged += new EventHandler(this.Parameter_SelectedValueChanged);
      operandComboBox.SelectedValueChanged += new EventHandler(this.Operand_SelectedValueChanged);
      // lstParams, lstOperands and mapChanNames are filled here and shared with the two combo-box
      // handlers below.
      StepConditionHelper.GetStepCondParamsAndOperands(ref this.lstParams, ref this.lstOperands, ref this.mapChanNames);
      StepCondEditorHelper.InitializeStepCondGrid(ref page.gridData, ref gridView, ref this.lstParams, ref this.lstOperands, ref paramComboBox, ref operandComboBox);
      this.gridFailCondition.DataSource = page.gridData;
      ((Control) this.gridFailCondition).Refresh();
      ((Control) this.gridFailCondition).BringToFront();
      ((Control.ControlCollection) ((Control) tab).Controls).Add((Control) this.gridFailCondition);
    }

    /// <summary>
    /// Passes true to mark a parameter selection; it works on the default view of whichever grid
    /// gridFailCondition currently holds.
    /// </summary>
    private void Parameter_SelectedValueChanged(object sender, EventArgs e)
    {
      ComboBoxEdit comboBox = sender as ComboBoxEdit;
      GridView defaultView = (GridView) this.gridFailCondition.DefaultView;
      StepCondEditorHelper.CreateNewStepConditionParamOrOperand(ref comboBox, true, ref defaultView, ref this.lstParams, ref this.lstOperands, ref this.mapChanNames);
    }

    /// <summary>
    /// Same as the parameter handler but passes false to mark an operand selection.
    /// </summary>
    private void Operand_SelectedValueChanged(object sender, EventArgs e)
    {
      ComboBoxEdit comboBox = sender as ComboBoxEdit;
      GridView defaultView = (GridView) this.gridFailCondition.DefaultView;
      StepCondEditorHelper.CreateNewStepConditionParamOrOperand(ref comboBox, false, ref defaultView, ref this.lstParams, ref this.lstOperands, ref this.mapChanNames);
    }

    /// <summary>
    /// BeginInvoke queues EnableMenuItems on the control's message loop, so it runs after the
    /// HiddenEditor handling has returned rather than inside it.
    /// </summary>
    private void View_HiddenEditor(object sender, EventArgs e) => this.BeginInvoke(new System.Action(this.EnableMenuItems));

    /// <summary>
    /// Without an undo manager both items stay disabled; the short-circuit keeps CanUndoRedo from
    /// being called on null. Passing true asks about undo and false about redo.
    /// </summary>
    private void EnableMenuItems()
    {
      bool hasUndoManager = this._UndoManager != null;
      ((BarItem) this.menuMatrixUndo).Enabled = hasUndoManager && this._UndoManager.CanUndoRedo(true, this);
      ((BarItem) this.menuMatrixRedo).Enabled = hasUndoManager && this._UndoManager.CanUndoRedo(false, this);
    }

    /// <summary>
    /// Only one note editor is kept: building a note page disposes the previous one, and notePage
    /// tracks the page it edits.
    /// </summary>
    private void CreateNotePage(ref XtraTabPage tab, ref SchedulePage page)
    {
      if (this.editNote != null)
        ((Component) this.editNote).Dispose();
      this.editNote = new ScheduleNotesEditor();
      ((Control) this.editNote).Width = ((Control) tab).Width;
      ((Control) this.editNote).Height = ((Control) tab).Height;
      if (page.aryNotesLines != null)
        ((Control) this.editNote).Text = string.Join("\n", page.aryNotesLines);
      // Cleared after the loaded text is set, so undo starts from the loaded notes.
      this.editNote.EmptyUndoBuffer();
      ((Control) this.editNote).TextChanged += new EventHandler(this.Edit_NotePage_TextChanged);
      ((Control) this.editNote).MouseClick += new MouseEventHandler(this.EditNote_MouseClick);
      if (this.schdata != null)
      {
        // A read-only schedule makes the notes read-only and grey; without schdata the editor
        // keeps its defaults.
        this.editNote.ReadOnly = this.schdata.ReadOnly;
        if (this.schdata.ReadOnly)
          ((Control) this.editNote).BackColor = Color.LightGray;
      }
      ((Control.ControlCollection) ((Control) tab).Controls).Add((Control) this.editNote);
      this.notePage = page;
      // page.Editor links the model page to this editor instance.
      page.Editor = this.editNote;
    }

    private void EditNote_MouseClick(object sender, MouseEventArgs e)
    {
      // Only right clicks open popupNotePage, placed at the cursor's screen position.
      if (e.Button != MouseButtons.Right)
        return;
      ((PopupMenuBase) this.popupNotePage).ShowPopup(Cursor.Position);
    }
  }
}
