/*
 * Lets a caller open this mapping form as a modal or modeless dialog, and prepares its grids and
 * subsystem tree from the per-driver Core objects in ModelCoreList. The public Show and ShowDialog
 * entry points split a leading driver prefix off the previous item name and store the caller's
 * options in fields. The modal path then calls LoadAppConfig to restore pane visibility and layout
 * for the current DialogMode. The private helpers filter the grids by driver, by scalar support
 * and by hidden panes, and check signal and history limits. They also bind the current driver's
 * data tables to the grids, build the subsystem tree, and switch which driver's tables are shown.
 * All of them read and write the shared m_ fields, chiefly m_currentDriverName.
 */
using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

#region "NameSpace Alias"
using Data = System.Data;
using DB_SchemaDataSet = NordaTec.TcNgi.Components.InfoFileAccessor.ModelInfoDataSet;
using SRC = Model.Properties.Resources;
#endregion "NameSpace Alias"

namespace Model
{
  public partial class MappingForm : Form
  {
    #region "Public Method"

    /// <summary>
    /// ダイアログをモーダルで表示する。
    /// </summary>
    public DialogResult ShowDialog(string targetDriver, string previousItemName, bool multiSelect = true)
    {
      // Keeps multi-selection as given and enables all signal, parameter and system panes, with no
      // holding-item selection.
      return ShowDialog(targetDriver, previousItemName, multiSelect, PaneFilterEnum.k_pane_enableAllSigParam);
    }

    /// <summary>
    /// ダイアログをモーダルで表示する。
    /// </summary>
    public DialogResult ShowDialog(string targetDriver, string previousItemName, bool multiSelect, PaneFilterEnum hidePanes)
    {
      return ShowDialog(targetDriver, previousItemName, multiSelect, hidePanes, false, null);
    }

    /// <summary>
    /// ダイアログをモーダルで表示する。
    /// </summary>
    public DialogResult ShowDialog(string targetDriver, string previousItemName, bool multiSelect, PaneFilterEnum hidePanes, bool holdingSelect, List<string> holdingItems)
    {
      m_targetDriver = targetDriver;
      // Matches "ADXPRTSComm" at the start of the name, followed by one digit and any run of
      // semicolons, ignoring case.
      var regex = new Regex("^ADXPRTSComm\\d;*", RegexOptions.IgnoreCase);
      var match = regex.Match(previousItemName);
      if (match.Success)
      {
        // Drops the last character of the match, so "ADXPRTSComm1;Sig" gives the driver
        // "ADXPRTSComm1".
        m_specifiedDriver = match.Value.Remove(match.Value.Length - 1);
        // Strips the matched prefix, so the item name that is kept is "Sig" in the example above.
        previousItemName = regex.Replace(previousItemName, String.Empty);
      }
      else if (!String.IsNullOrEmpty(m_targetDriver))
      {
        // With no prefix in the item name, the driver the caller asked for becomes the specified
        // driver.
        m_specifiedDriver = m_targetDriver;
      }
      else
      {
        m_specifiedDriver = String.Empty;
      }
      m_specifiedItemName = previousItemName;
      m_multiSelect = multiSelect;
      m_paneEnable = hidePanes;
      m_specifiedHoldingItem = holdingItems;
      m_holdingSelect = holdingSelect;
      // Saved layout is applied only on this modal path; the modeless Show overload does not call
      // LoadAppConfig here.
      LoadAppConfig();
      // Blocks until the dialog closes; every option field above is assigned before the form is
      // shown.
      return base.ShowDialog();
    }

    /// <summary>
    /// ダイアログをモードレスで表示する。
    /// </summary>
    public void Show(string targetDriver, string previousItemName, bool multiSelect, PaneFilterEnum hidePanes)
    {
      Show(targetDriver, previousItemName, multiSelect, hidePanes, false, null);
    }

    /// <summary>
    /// ダイアログをモードレスで表示する。
    /// </summary>
    public void Show(string targetDriver, string previousItemName, bool multiSelect, PaneFilterEnum hidePanes, bool holdingSelect, List<string> holdingItems)
    {
      // The driver-prefix parsing is the same as in the modal overload, so both paths leave the
      // fields in the same state for the same input.
      m_targetDriver = targetDriver;
      var regex = new Regex("^ADXPRTSComm\\d;*", RegexOptions.IgnoreCase);
      var match = regex.Match(previousItemName);
      if (match.Success)
      {
        m_specifiedDriver = match.Value.Remove(match.Value.Length - 1);
        previousItemName = regex.Replace(previousItemName, String.Empty);
      }
      else if (!String.IsNullOrEmpty(m_targetDriver))
      {
        m_specifiedDriver = m_targetDriver;
      }
      else
      {
        m_specifiedDriver = String.Empty;
      }
      m_specifiedItemName = previousItemName;
      m_multiSelect = multiSelect;
      m_paneEnable = hidePanes;
      m_specifiedHoldingItem = holdingItems;
      m_holdingSelect = holdingSelect;
      // Keeps the modeless window above other windows while the caller goes on running.
      TopMost = true;
      // Returns at once; the caller's arguments stay in the fields for later use by the form.
      base.Show();
    }
    #endregion "Public Method"

    #region "Private Method"

    /// <summary>
    /// 設定ファイルから前回表示時の設定情報を取得し、ダイアログを整形する。
    /// </summary>
    private void LoadAppConfig()
    {
      // Settings must be loaded before the mode-specific properties below are read.
      AppConfig.Load();

      // ペインの表示／非表示を設定ファイルの内容に応じて設定する
      if (DialogMode == DialogModeEnum.Implicit || DialogMode == DialogModeEnum.Unknown)
      {
        m_blockToolStripMenuItem.Checked = AppConfig.ImplicitShowBlock;
        m_propInfoToolStripMenuItem.Checked = AppConfig.ImplicitShowPropInfo;
        m_allPaneToolStripMenuItem.Checked = AppConfig.ImplicitShowAllPane;
        m_displayMapEditToolStripMenuItem.Checked = AppConfig.ImplicitDisplayMapEditWhenMapping;
      }
      else if (DialogMode == DialogModeEnum.Explicit)
      {
        m_blockToolStripMenuItem.Checked = AppConfig.ExplicitShowBlock;
        m_propInfoToolStripMenuItem.Checked = AppConfig.ExplicitShowPropInfo;
        m_allPaneToolStripMenuItem.Checked = AppConfig.ExplicitShowAllPane;
        m_displayMapEditToolStripMenuItem.Checked = AppConfig.ExplicitDisplayMapEditWhenMapping;
      }
      else if (DialogMode == DialogModeEnum.Modeless)
      {
        m_blockToolStripMenuItem.Checked = AppConfig.ModelessShowBlock;
        m_propInfoToolStripMenuItem.Checked = AppConfig.ModelessShowPropInfo;
        m_allPaneToolStripMenuItem.Checked = AppConfig.ModelessShowAllPane;
        m_displayMapEditToolStripMenuItem.Checked = AppConfig.ModelessDisplayMapEditWhenMapping;
      }

      // A pane is only hidden here; a checked item leaves the current layout as it is.
      if (!m_allPaneToolStripMenuItem.Checked)
      {
        ShowAllPane(false);
      }

      // When ExplicitFunc is on, the property pane is never hidden here, whatever the menu item
      // says.
      if (!m_funcManager.ExplicitFunc && !m_propInfoToolStripMenuItem.Checked)
      {
        ShowPropInfo(false);
      }

      // The block pane is hidden when the block function is off or its menu item is unchecked, so
      // either condition is enough.
      if (!m_funcManager.BlockFunc || !m_blockToolStripMenuItem.Checked)
      {
        ShowBlock(false);
      }

      // サイズと配置を設定
      if (DialogMode == DialogModeEnum.Implicit || DialogMode == DialogModeEnum.Unknown)
      {
        // The window position and size are restored from the values saved for the same mode.
        Location = AppConfig.ImplicitMappingLocation;
        Size = AppConfig.ImplicitMappingClientSize;
        layoutControlItem1.Size = AppConfig.ImplicitMappingPane1Size;
        // Pane 2 gets its saved size only when the block pane stayed visible, the inverse of the
        // hide condition above.
        if (m_funcManager.BlockFunc && m_blockToolStripMenuItem.Checked)
        {
          layoutControlItem2.Size = AppConfig.ImplicitMappingPane2Size;
        }
        layoutControlItem3.Size = AppConfig.ImplicitMappingPane3Size;
        // Saved sizes for panes 4 and 5 are applied only to panes that are shown; hidden panes
        // keep their current size.
        if (m_propInfoToolStripMenuItem.Checked)
        {
          layoutControlItem4.Size = AppConfig.ImplicitMappingPane4Size;
        }
        if (m_allPaneToolStripMenuItem.Checked)
        {
          layoutControlItem5.Size = AppConfig.ImplicitMappingPane5Size;
        }
      }
      else if (DialogMode == DialogModeEnum.Explicit)
      {
        Location = AppConfig.ExplicitMappingLocation;
        Size = AppConfig.ExplicitMappingClientSize;
        layoutControlItem1.Size = AppConfig.ExplicitMappingPane1Size;
        if (m_funcManager.BlockFunc && m_blockToolStripMenuItem.Checked)
        {
          layoutControlItem2.Size = AppConfig.ExplicitMappingPane2Size;
        }
        layoutControlItem3.Size = AppConfig.ExplicitMappingPane3Size;
        if (m_propInfoToolStripMenuItem.Checked)
        {
          layoutControlItem4.Size = AppConfig.ExplicitMappingPane4Size;
        }
        if (m_allPaneToolStripMenuItem.Checked)
        {
          layoutControlItem5.Size = AppConfig.ExplicitMappingPane5Size;
        }
      }
      else if (DialogMode == DialogModeEnum.Modeless)
      {
        Location = AppConfig.ModelessMappingLocation;
        Size = AppConfig.ModelessMappingClientSize;
        layoutControlItem1.Size = AppConfig.ModelessMappingPane1Size;
        if (m_funcManager.BlockFunc && m_blockToolStripMenuItem.Checked)
        {
          layoutControlItem2.Size = AppConfig.ModelessMappingPane2Size;
        }
        layoutControlItem3.Size = AppConfig.ModelessMappingPane3Size;
        if (m_propInfoToolStripMenuItem.Checked)
        {
          layoutControlItem4.Size = AppConfig.ModelessMappingPane4Size;
        }
        if (m_allPaneToolStripMenuItem.Checked)
        {
          layoutControlItem5.Size = AppConfig.ModelessMappingPane5Size;
        }
      }
      return;
    }

    /// <summary>
    /// コントロールの情報を更新する。
    /// </summary>
    /// <param name = "multiSelect"></param>
    private void ChangeControlSetting(bool multiSelect)
    {
      // Only the signal, parameter and system grids change; the block, holding and all-items grids
      // keep their own setting.
      m_signalGridView.OptionsSelection.MultiSelect = multiSelect;
      m_paramGridView.OptionsSelection.MultiSelect = multiSelect;
      m_systemParamGridView.OptionsSelection.MultiSelect = multiSelect;
    }

    /// <summary>
    /// 少し待ってから検索パネルを常に表示する。
    /// </summary>
    private async void SetAlwaysVisibleAsync()
    {
      // async void, so the caller cannot await it and does not see exceptions; the 500 ms wait
      // runs before the find panel is touched.
      await Task.Delay(500);
      // BeginInvoke runs the panel change on the grid control's UI thread after the delay.
      m_allGridControl.BeginInvoke(new Action(() =>
      {
        // ShowFindPanel is called only when the panel is not already open, and AlwaysVisible then
        // keeps it from being closed.
        if (!m_allGridView.IsFindPanelVisible)
        {
          m_allGridView.ShowFindPanel();
        }
        m_allGridView.OptionsFind.AlwaysVisible = true;
      }));
    }

    /// <summary>
    /// 対象ドライバで一覧を絞り込む。
    /// </summary>
    private void FilerByTarget(string targetDriver)
    {
      // The tree and the grid both hold redraws until the matching EndUpdate and EndDataUpdate at
      // the end.
      m_subSystemTreeList.BeginUpdate();
      m_allGridView.BeginDataUpdate();
      var otherDrivers = new List<string>();
      GridColumn driverColumn;
      // Gathers every driver name in ModelCoreList except the target.
      foreach (var driverName in ModelCoreList.Keys)
      {
        if (driverName != targetDriver)
        {
          otherDrivers.Add(driverName);
        }
      }
      // Earlier tree filters are cleared first, so repeated calls do not stack filters.
      m_subSystemTreeList.ActiveFilter.Clear();
      driverColumn = m_allGridView.Columns["DriverName"];
      driverColumn?.ClearFilter();
      // The driver column is shown only when more than one driver is loaded, so rows can be told
      // apart.
      if (ModelCoreList.Count > 1 && driverColumn != null)
      {
        driverColumn.Visible = true;
      }
      // An empty or null target leaves all drivers listed and the DriverName column unfiltered.
      if (!String.IsNullOrEmpty(targetDriver))
      {
        var filter = new StringBuilder(32);
        foreach (var driverName in otherDrivers)
        {
          if (filter.Length > 0)
          {
            filter.Append(" And ");
          }
          filter.Append(String.Format("[{0}] <> '{1}'", "Name", driverName));
        }
        if (driverColumn != null)
        {
          // Limits the grid to rows whose DriverName equals the target, then hides the column
          // because every row left shows the same value.
          driverColumn.FilterInfo = new ColumnFilterInfo(driverColumn, targetDriver);
          driverColumn.Visible = false;
        }
      }
      m_subSystemTreeList.EndUpdate();
      m_allGridView.EndDataUpdate();
    }

    /// <summary>
    /// 機能の設定に応じて一覧を絞り込む。
    /// </summary>
    private void FilterByFunc(FuncManager func)
    {
      // A grid with no columns has nothing to filter, so this returns before the column lookups
      // below.
      if (m_allGridView.Columns.Count < 1)
      {
        return;
      }
      // With scalars disabled, each of the four grids gets the array-only filter on its name
      // column (Identifier or Name).
      if (!func.EnableScalar)
      {
        m_signalGridView.Columns["Identifier"].FilterInfo = new ColumnFilterInfo(String.Format(k_filter_format_Name_ArrayOnly, "Identifier"));
        m_paramGridView.Columns["Identifier"].FilterInfo = new ColumnFilterInfo(String.Format(k_filter_format_Name_ArrayOnly, "Identifier"));
        m_systemParamGridView.Columns["Name"].FilterInfo = new ColumnFilterInfo(String.Format(k_filter_format_Name_ArrayOnly, "Name"));
        m_allGridView.Columns["Name"].FilterInfo = new ColumnFilterInfo(String.Format(k_filter_format_Name_ArrayOnly, "Name"));
        return;
      }
      // An empty ColumnFilterInfo clears the array-only filter on the same four columns.
      m_signalGridView.Columns["Identifier"].FilterInfo = new ColumnFilterInfo();
      m_paramGridView.Columns["Identifier"].FilterInfo = new ColumnFilterInfo();
      m_systemParamGridView.Columns["Name"].FilterInfo = new ColumnFilterInfo();
      m_allGridView.Columns["Name"].FilterInfo = new ColumnFilterInfo();
    }

    /// <summary>
    /// 指定されたペインを非表示にする。
    /// </summary>
    private void ChangeEnable(PaneFilterEnum hidePanes)
    {
      // The tab manager is created lazily on the first call and reused after that.
      if (m_tabPageManager == null)
      {
        m_tabPageManager = new TabPageManager(m_signalParamTabControl);
      }
      var typeColumn = m_allGridView.Columns["Type"];
      // With every pane enabled, the Type filter is cleared and all three tabs are shown.
      if (hidePanes == PaneFilterEnum.k_pane_enableAllSigParam)
      {
        typeColumn?.ClearFilter();
        m_tabPageManager.VisibleTabPages(new TabPage[] { m_signalTabPage, m_paramTabPage, m_systemTabPage });
        return;
      }
      var filter = new StringBuilder(16);
      var format = "[Type] <> '{0}'";
      var separator = " AND ";
      var visiblePages = new List<TabPage>();
      // Each hide flag adds one "[Type] <> 'X'" term, joined with " AND ". For example, hideSignal
      // with hideParam gives "[Type] <> 'Signal' AND [Type] <> 'Parameter'".
      if ((hidePanes & PaneFilterEnum.k_pane_hideSignal) == PaneFilterEnum.k_pane_hideSignal)
      {
        filter.AppendFormat(format, Map.eRemoteType.Signal);
      }
      else
      {
        visiblePages.Add(m_signalTabPage);
      }
      if ((hidePanes & PaneFilterEnum.k_pane_hideParam) == PaneFilterEnum.k_pane_hideParam)
      {
        if (filter.Length > 0)
        {
          filter.Append(separator);
        }
        filter.AppendFormat(format, Map.eRemoteType.Parameter);
      }
      else
      {
        visiblePages.Add(m_paramTabPage);
      }
      if ((hidePanes & PaneFilterEnum.k_pane_hideSystemParamGet) == PaneFilterEnum.k_pane_hideSystemParamGet)
      {
        if (filter.Length > 0)
        {
          filter.Append(separator);
        }
        filter.AppendFormat(format, Map.eRemoteType.SystemGet);
        // The system grid's Type column also gets its own filter; assigning FilterInfo replaces
        // any filter set earlier on that column.
        m_systemParamGridView.Columns["Type"].FilterInfo = new ColumnFilterInfo(String.Format(format, Map.eRemoteType.SystemGet));
      }
      if ((hidePanes & PaneFilterEnum.k_pane_hideSystemParamSet) == PaneFilterEnum.k_pane_hideSystemParamSet)
      {
        if (filter.Length > 0)
        {
          filter.Append(separator);
        }
        filter.AppendFormat(format, Map.eRemoteType.SystemSet);
        m_systemParamGridView.Columns["Type"].FilterInfo = new ColumnFilterInfo(String.Format(format, Map.eRemoteType.SystemSet));
      }
      var hideSystemParam = PaneFilterEnum.k_pane_hideSystemParamGet | PaneFilterEnum.k_pane_hideSystemParamSet;
      // The system tab is shown unless both the Get and the Set flags are set.
      if ((hidePanes & hideSystemParam) != hideSystemParam)
      {
        visiblePages.Add(m_systemTabPage);
      }
      // The combined Type filter is applied to the all-items grid only if at least one term was
      // added.
      if (filter.Length > 0 && typeColumn != null)
      {
        typeColumn.FilterInfo = new ColumnFilterInfo(filter.ToString());
      }
      m_tabPageManager.VisibleTabPages(visiblePages.ToArray());
      // The showSearch flag opens the find panel on the all-items grid in addition to the pane
      // filtering.
      if ((hidePanes & PaneFilterEnum.k_pane_showSearch) == PaneFilterEnum.k_pane_showSearch)
      {
        m_allGridView.ShowFindPanel();
      }
    }

    /// <summary>
    /// 信号数・履歴数の上限を超えていないか確認する。
    /// </summary>
    /// <returns>上限を超えている場合true</returns>
    private bool CheckSigSigHistoryMaxLimit(Core modelCore, List<SettingInfo> signalAssignList)
    {
      // A null list has nothing to check, so it counts as within the limits.
      if (signalAssignList == null)
      {
        return false;
      }
      int signalCount;
      // The signal count is checked first. If it is over the limit, the message box names the
      // count and the maximum, and the history check is skipped.
      if (modelCore.CheckSignalMaximumCount(signalAssignList, out signalCount))
      {
        MessageBox.Show(String.Format(SRC.ERROR_EXCEEDSIGNALCOUNT, signalCount, modelCore.SignalMaxCount), modelCore.DriverName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return true;
      }
      int historyCount;
      // The history count is checked only after the signal count has passed.
      if (modelCore.CheckSignalHistoryMaximumCount(signalAssignList, out historyCount))
      {
        MessageBox.Show(String.Format(SRC.ERROR_EXCEEDHISTORYCOUNT, historyCount, modelCore.SignalHistoryMaxCount), modelCore.DriverName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return true;
      }
      return false;
    }

    /// <summary>
    /// モデルの構成にそってデータをロードする。
    /// </summary>
    private void SetDataToControls()
    {
      Core core;
      // With no Core or no basic info for the current driver, the tree is emptied and the grids
      // keep their previous data.
      if (!ModelCoreList.TryGetValue(m_currentDriverName, out core) || core.ModelBasicInfo == null)
      {
        this.m_subSystemTreeList.Nodes.Clear();
        return;
      }
      // Grids are bound before the tree is built, and column settings are applied last, after
      // both.
      this.InitializeGridViews();
      this.InitializeSubsystemTreeList();
      this.InitializeColumnSettings();

      // After loading, every block row starts selected.
      this.m_blockGridView.SelectAll();
    }

    /// <summary>
    /// TreeListをモデルの構成に沿って更新する
    /// </summary>
    private void InitializeSubsystemTreeList()
    {
      m_subSystemTreeList.BeginUpdate();
      // Nodes and columns are both rebuilt, so the tree always ends up with just the SubSysIdx and
      // Name columns.
      m_subSystemTreeList.Nodes.Clear();
      m_subSystemTreeList.Columns.Clear();
      var SubSysIdxCol = m_subSystemTreeList.Columns.Add();
      SubSysIdxCol.Caption = "SubSysIdx";
      SubSysIdxCol.FieldName = "SubSysIdx";
      SubSysIdxCol.VisibleIndex = 0;
      var NameCol = m_subSystemTreeList.Columns.Add();
      NameCol.Caption = "Name";
      NameCol.FieldName = "Name";
      NameCol.VisibleIndex = 1;
      // Unbound load mode lets nodes be appended from raw values until EndUnboundLoad.
      m_subSystemTreeList.BeginUnboundLoad();
      //モデル数分ループ
      foreach (var core in this.ModelCoreList.Values)
      {
        // For one driver, maps each subsystem Index to the Id of its tree node.
        var dicMyTmpNodeIdIndexList = new Dictionary<int, int>();
        //ルートノードの追加
        var rootNode = m_subSystemTreeList.AppendNode(new object[] { -1, core.DriverName }, -1, null);
        //全てのサブシステムをループ
        if (core.ModelBasicInfo.SubSysDataTable != null)
        {
          foreach (var subSysRow in core.ModelBasicInfo.SubSysDataTable)
          {
            var imgIndex = 0;
            var tmpParentNodeId = rootNode.Id;
            //階層化
            if (subSysRow.ParentIdx > -1) imgIndex = 1;
            // A parent is found only if its row was appended earlier; otherwise the node goes
            // under the driver's root.
            if (dicMyTmpNodeIdIndexList.ContainsKey(subSysRow.ParentIdx))
            {
              tmpParentNodeId = dicMyTmpNodeIdIndexList[subSysRow.ParentIdx];
            }
            var node = m_subSystemTreeList.AppendNode(new object[] { subSysRow.Index, subSysRow.Name }, tmpParentNodeId, subSysRow);
            node.StateImageIndex = imgIndex;
            // Dictionary.Add throws if two rows share the same Index.
            dicMyTmpNodeIdIndexList.Add(subSysRow.Index, node.Id);
          }
        }
        // The lookup for each driver is stored under its driver name, and Add throws if that name
        // is already a key.
        m_multiSubSystemTreeNodeIDLookuptable.Add(core.DriverName, dicMyTmpNodeIdIndexList);
      }
      m_subSystemTreeList.EndUnboundLoad();
      m_subSystemTreeList.EndUpdate();
      // Focus appearance is switched off while the focused node is cleared, so no row is shown as
      // focused when the tree first appears.
      m_subSystemTreeList.OptionsSelection.EnableAppearanceFocusedRow = false;
      m_subSystemTreeList.FocusedNode = null;
      m_subSystemTreeList.OptionsSelection.EnableAppearanceFocusedRow = true;
    }

    /// <summary>
    /// 各GridViewの初期化を実施する。
    /// </summary>
    private void InitializeGridViews()
    {
      Core core;
      // Returns without binding if the current driver has no Core or its settings list is null.
      if (!this.ModelCoreList.TryGetValue(m_currentDriverName, out core) || core.AllSigParamSettingInfoList == null)
      {
        return;
      }
      // A new BindingSource is created for each data table of the current driver.
      var tmpBlockBindingSource = new BindingSource(core.ModelBasicInfo.BlockDataTable, String.Empty);
      var tmpSignalBindingSource = new BindingSource(core.ModelBasicInfo.SignalDataTable, String.Empty);
      var tmpParamBindingSource = new BindingSource(core.ModelBasicInfo.ParamDataTable, String.Empty);
      var tmpSystemParamBindingSource = new BindingSource(core.ModelBasicInfo.SystemCodeParamsDataTable, String.Empty);
      // The all-items grid binds to the combined list held by ModelCoreList, and the holding grid
      // binds to m_holdingSettingInfoList.
      var tmpAllBindingSource = new BindingSource(ModelCoreList.AllSigParamSettingInfoList, String.Empty);
      var tmpHoldingBindingSource = new BindingSource(m_holdingSettingInfoList, String.Empty);

      // Every grid defers repainting until its EndUpdate below, so the data sources and selections
      // change in one step.
      this.m_blockGridControl.BeginUpdate();
      this.m_signalGridControl.BeginUpdate();
      this.m_paramGridControl.BeginUpdate();
      this.m_systemParamGridControl.BeginUpdate();
      this.m_holdingGridControl.BeginUpdate();
      this.m_allGridControl.BeginUpdate();

      this.m_blockGridControl.DataSource = tmpBlockBindingSource;
      this.m_signalGridControl.DataSource = tmpSignalBindingSource;
      this.m_paramGridControl.DataSource = tmpParamBindingSource;
      this.m_systemParamGridControl.DataSource = tmpSystemParamBindingSource;
      this.m_holdingGridControl.DataSource = tmpHoldingBindingSource;
      this.m_allGridControl.DataSource = tmpAllBindingSource;

      // All selections are cleared after rebinding, so no stale rows stay selected.
      this.m_blockGridView.ClearSelection();
      this.GridViewClearSelections(m_signalGridView, false);
      this.GridViewClearSelections(m_paramGridView, false);
      this.GridViewClearSelections(m_systemParamGridView, false);
      this.m_holdingGridView.ClearSelection();
      this.m_allGridView.ClearSelection();

      this.m_blockGridControl.EndUpdate();
      this.m_signalGridControl.EndUpdate();
      this.m_paramGridControl.EndUpdate();
      this.m_systemParamGridControl.EndUpdate();
      this.m_holdingGridControl.EndUpdate();
      this.m_allGridControl.EndUpdate();
    }

    private bool SwitchModelCore(string driverName)
    {
      // Returns false when the name is empty, when it is already the current driver, or when it is
      // unknown.
      if (String.IsNullOrEmpty(driverName)) return false;
      if (this.m_currentDriverName == driverName) return false;

      Core core;
      if (ModelCoreList.TryGetValue(driverName, out core))
      {
        // The driver name, title and status are updated before the null check below, so a false
        // return there still leaves this driver as current.
        this.m_currentDriverName = driverName;
        UpdateTitleOnControl(this, m_currentDriverName);
        UpdateStatusLabel(core);
      }
      else return false;

      if (core.AllSigParamSettingInfoList == null) return false;

      // Only the four per-driver grids are rebound; the all-items and holding grids keep their
      // existing sources.
      var tmpBlockBindingSource = new BindingSource(core.ModelBasicInfo.BlockDataTable, String.Empty);
      var tmpSignalBindingSource = new BindingSource(core.ModelBasicInfo.SignalDataTable, String.Empty);
      var tmpParamBindingSource = new BindingSource(core.ModelBasicInfo.ParamDataTable, String.Empty);
      var tmpSystemParamBindingSource = new BindingSource(core.ModelBasicInfo.SystemCodeParamsDataTable, String.Empty);

      this.m_blockGridControl.BeginUpdate();
      this.m_signalGridControl.BeginUpdate();
      this.m_paramGridControl.BeginUpdate();
      this.m_systemParamGridControl.BeginUpdate();

      this.m_blockGridControl.DataSource = tmpBlockBindingSource;
      this.m_signalGridControl.DataSource = tmpSignalBindingSource;
      this.m_paramGridControl.DataSource = tmpParamBindingSource;
      this.m_systemParamGridControl.DataSource = tmpSystemParamBindingSource;

      // Block selection follows m_blockSelectAll: either every row or none.
      if (m_blockSelectAll)
      {
        this.m_blockGridView.SelectAll();
      }
      else
      {
        this.m_blockGridView.ClearSelection();
      }

      this.GridViewClearSelections(m_signalGridView, false);
      this.GridViewClearSelections(m_paramGridView, false);
      this.GridViewClearSelections(m_systemParamGridView, false);

      this.m_blockGridControl.EndUpdate();
      this.m_signalGridControl.EndUpdate();
      this.m_paramGridControl.EndUpdate();
      this.m_systemParamGridControl.EndUpdate();
      return true;
    }
    #endregion "Private Method"
  }
}
