/*
 * Handles the mapping dialog's menus, shortcut keys, pane toggles and saved layout. A user action
 * on a grid first reads the selected rows through GetSelectedSettingInfoList, which turns them
 * into SettingInfo objects. Those objects are then held, deleted, mapped or remapped against the
 * per-driver Core objects in ModelCoreList. After each change the grid bindings and the property
 * grid are refreshed. The handlers share m_holdingSettingInfoList, ModelCoreList and
 * m_currentDriverName. SaveAppConfig copies the window geometry and the menu toggle states into
 * whichever AppConfig group belongs to the current DialogMode.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

using DevExpress.XtraEditors;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Drawing;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.ViewInfo;

using DevExpress.Utils;

using DevExpress.XtraLayout.Utils;

namespace Model
{
    public partial class MappingForm : Form
    {
        #region プライベートメソッド
        /// <summary>
        /// Stores location, size, the five pane sizes and the four menu toggles in the AppConfig
        /// group for the current DialogMode, then saves. Nothing is stored while the window is
        /// minimized or maximized, so the saved bounds are always those of the normal window.
        /// </summary>
        private void SaveAppConfig()
        {
            if (this.WindowState == FormWindowState.Normal)
            {
                // None uses the same settings as Implicit. A DialogMode that matches none of the
                // three branches writes no values, but Save is still called.
                if (this.DialogMode == DialogModeEnum.Implicit || this.DialogMode == DialogModeEnum.None)
                {
                    AppConfig.ImplicitMappingLocation = this.Location;
                    AppConfig.ImplicitMappingClientSize = this.Size;
                    AppConfig.ImplicitMappingPane5Size = this.layoutControlItem5.Size;
                    AppConfig.ImplicitMappingPane4Size = this.layoutControlItem4.Size;
                    AppConfig.ImplicitMappingPane3Size = this.layoutControlItem3.Size;

                    // Only while the block pane is visible do layoutControlItem1 and
                    // layoutControlItem2 have sizes that are worth storing directly.
                    if (this.m_blockToolStripMenuItem.Checked == true)
                    {
                        AppConfig.ImplicitMappingPane2Size = this.layoutControlItem2.Size;
                        AppConfig.ImplicitMappingPane1Size = this.layoutControlItem1.Size; ;
                    }
                    else
                    {
                        // With the block pane hidden, both entries take layoutControlItem1's
                        // width, pane 2 keeps layoutControlItem2's own height and pane 1 keeps the
                        // height saved earlier. For example, if item1 is 400 wide, item2's height
                        // is 200 and the stored pane 1 height is 300, this saves 400x200 and
                        // 400x300, so hiding the block pane does not lose the stored split.
                        Size radioPanelSize = new Size(
                            this.layoutControlItem1.Size.Width,
                            this.layoutControlItem2.Size.Height);

                        // Reads the height already stored in AppConfig, not the current layout
                        // height.
                        Size gridPanelSize = new Size(
                            this.layoutControlItem1.Size.Width,
                            AppConfig.ImplicitMappingPane1Size.Height);

                        AppConfig.ImplicitMappingPane2Size = radioPanelSize;
                        AppConfig.ImplicitMappingPane1Size = gridPanelSize;
                    }

                    AppConfig.ImplicitShowPropInfo = this.m_propInfoToolStripMenuItem.Checked;
                    AppConfig.ImplicitShowBlock = this.m_blockToolStripMenuItem.Checked;
                    AppConfig.ImplicitShowAllPane = this.m_allPaneToolStripMenuItem.Checked;

                    AppConfig.ImplicitDisplayMapEditWhenMapping = this.m_displayMapEditToolStripMenuItem.Checked;
                }
                else if (this.DialogMode == DialogModeEnum.Explicit)
                {
                    AppConfig.ExplicitMappingLocation = this.Location;
                    AppConfig.ExplicitMappingClientSize = this.Size;
                    AppConfig.ExplicitMappingPane5Size = this.layoutControlItem5.Size;
                    AppConfig.ExplicitMappingPane4Size = this.layoutControlItem4.Size;
                    AppConfig.ExplicitMappingPane3Size = this.layoutControlItem3.Size;

                    // Same rule as the implicit branch: real sizes while the block pane is shown,
                    // the stored pane 1 height while it is hidden.
                    if (this.m_blockToolStripMenuItem.Checked == true)
                    {
                        AppConfig.ExplicitMappingPane2Size = this.layoutControlItem2.Size;
                        AppConfig.ExplicitMappingPane1Size = this.layoutControlItem1.Size; ;
                    }
                    else
                    {
                        Size radioPanelSize = new Size(
                            this.layoutControlItem1.Size.Width,
                            this.layoutControlItem2.Size.Height);

                        Size gridPanelSize = new Size(
                            this.layoutControlItem1.Size.Width,
                            AppConfig.ExplicitMappingPane1Size.Height);

                        AppConfig.ExplicitMappingPane2Size = radioPanelSize;
                        AppConfig.ExplicitMappingPane1Size = gridPanelSize;
                    }

                    AppConfig.ExplicitShowPropInfo = this.m_propInfoToolStripMenuItem.Checked;
                    AppConfig.ExplicitShowBlock = this.m_blockToolStripMenuItem.Checked;
                    AppConfig.ExplicitShowAllPane = this.m_allPaneToolStripMenuItem.Checked;

                    AppConfig.ExplicitDisplayMapEditWhenMapping = this.m_displayMapEditToolStripMenuItem.Checked;
                }
                else if (this.DialogMode == DialogModeEnum.Modeless)
                {
                    AppConfig.ModelessMappingLocation = this.Location;
                    AppConfig.ModelessMappingClientSize = this.Size;
                    AppConfig.ModelessMappingPane5Size = this.layoutControlItem5.Size;
                    AppConfig.ModelessMappingPane4Size = this.layoutControlItem4.Size;
                    AppConfig.ModelessMappingPane3Size = this.layoutControlItem3.Size;

                    // Same rule as the implicit branch, applied to the modeless settings.
                    if (this.m_blockToolStripMenuItem.Checked == true)
                    {
                        AppConfig.ModelessMappingPane2Size = this.layoutControlItem2.Size;
                        AppConfig.ModelessMappingPane1Size = this.layoutControlItem1.Size; ;
                    }
                    else
                    {
                        Size radioPanelSize = new Size(
                            this.layoutControlItem1.Size.Width,
                            this.layoutControlItem2.Size.Height);

                        Size gridPanelSize = new Size(
                            this.layoutControlItem1.Size.Width,
                            AppConfig.ModelessMappingPane1Size.Height);

                        AppConfig.ModelessMappingPane2Size = radioPanelSize;
                        AppConfig.ModelessMappingPane1Size = gridPanelSize;
                    }

                    AppConfig.ModelessShowPropInfo = this.m_propInfoToolStripMenuItem.Checked;
                    AppConfig.ModelessShowBlock = this.m_blockToolStripMenuItem.Checked;
                    AppConfig.ModelessShowAllPane = this.m_allPaneToolStripMenuItem.Checked;

                    AppConfig.ModelessDisplayMapEditWhenMapping = this.m_displayMapEditToolStripMenuItem.Checked;
                }

                // Called once, after whichever branch ran.
                AppConfig.Save();
            }
        }

        /// <summary>
        /// Stops the grid context menu from opening when the grid has no usable selection.
        /// GetSelectedSettingInfoList returns null when no rows are selected or when focused-row
        /// appearance is off. If the source control is not a GridControl, the resulting exception
        /// is swallowed and the menu opens unchanged.
        /// </summary>
        private void m_gridViewContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                GridView gridView = (((ContextMenuStrip)sender).SourceControl as GridControl).FocusedView as GridView;

                List<SettingInfo> settingInfoList = GetSelectedSettingInfoList(gridView, false);
                if (settingInfoList == null || settingInfoList.Count < 1)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sets which All-list menu items are enabled for the current selection. Delete and
        /// copy-block-path stay enabled whenever there is a valid selection. Any ModelErr row
        /// disables map and hold and enables remapping. Any row without a LinkedName disables the
        /// jump to the base model.
        /// </summary>
        private void m_allContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            bool mapEnabled = true;
            bool holdEnabled = true;
            bool deleteEnabled = true;
            bool remappingEnabled = false;
            bool baseModelEnabled = true;
            bool copyBlockPathEnabled = true;

            int[] selectedRows = m_allGridView.GetSelectedRows();

            // A negative first handle counts as no selection, so every item is disabled, including
            // remapping.
            if (selectedRows == null || selectedRows.Length < 1 || selectedRows.First() < 0)
            {
                mapEnabled = false;
                holdEnabled = false;
                deleteEnabled = false;
                remappingEnabled = false;
                baseModelEnabled = false;
                copyBlockPathEnabled = false;
            }
            else
            {
                foreach (int row in selectedRows)
                {
                    SettingInfo settingInfo = m_allGridView.GetRow(row) as SettingInfo;
                    if (settingInfo == null)
                    {
                        continue;
                    }

                    // Map and hold are always cleared together, so only holdEnabled has to be
                    // checked in the early exit below.
                    if (settingInfo.MapStatus == Map.MapStatusEnum.ModelErr)
                    {
                        mapEnabled = false;
                        holdEnabled = false;
                        remappingEnabled = true;
                    }

                    if (settingInfo.LinkedName == null)
                    {
                        baseModelEnabled = false;
                    }

                    // Ends the scan once no further row can change any flag: hold and base-model
                    // are already false and remapping is already true.
                    if (holdEnabled == false && baseModelEnabled == false && remappingEnabled == true)
                    {
                        break;
                    }
                }
            }

            m_mapAllToolStripMenuItem.Enabled = mapEnabled;
            m_holdAllToolStripMenuItem.Enabled = holdEnabled;
            m_deleteItemsAllToolStripMenuItem.Enabled = deleteEnabled;
            m_remappingToolStripMenuItem.Enabled = remappingEnabled;
            m_baseModelToolStripMenuItem.Enabled = baseModelEnabled;
            m_copyBlockPathAllToolStripMenuItem.Enabled = copyBlockPathEnabled;
        }

        /// <summary>
        /// Deletes the selected holding rows on the Delete key, but only while no cell editor is
        /// open, so Delete inside an editor still edits text. The tab title shows the list count,
        /// or null when the list is empty.
        /// </summary>
        private void m_holdingGridControl_ProcessGridKey(object sender, KeyEventArgs e)
        {
            GridView gridView = (sender as GridControl).FocusedView as GridView;

            if (e.KeyData == Keys.Delete)
            {
                if (gridView.IsEditing == false)
                {
                    // 【Deleteキー】で選択行を削除
                    gridView.DeleteSelectedRows();
                    String text = m_holdingSettingInfoList.Count > 0 ? m_holdingSettingInfoList.Count.ToString() : null;
                    UpdateTitleOnControl(m_holdingTabPage, text);

                    // キーイベントを無効化して、削除後にスクロールがズレるのを防止
                    e.Handled = true;
                }
            }
        }

        private void HoldToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Finds the grid that opened the context menu through the clicked item's parent strip.
            GridControl gridControl = ((ContextMenuStrip)((ToolStripMenuItem)sender).GetCurrentParent()).SourceControl as GridControl;
            this.AddHoldingSettingInfoList(gridControl);
        }

        private void AddHoldingSettingInfoList(GridControl gridControl)
        {
            List<SettingInfo> settingInfoList = GetSelectedSettingInfoList(gridControl.FocusedView as GridView);
            this.AddHoldingSettingInfoList(settingInfoList);
        }

        /// <summary>
        /// Adds each entry that is not in ModelErr and is not already held. Duplicates are matched
        /// on the Name and DriverName pair, so the same name from two drivers is held twice. When
        /// the input is null or empty nothing happens. Otherwise the title, the binding and the OK
        /// button are updated even if every entry was filtered out, in which case the title becomes
        /// "0".
        /// </summary>
        private void AddHoldingSettingInfoList(List<SettingInfo> settingInfoList)
        {
            if (settingInfoList != null && settingInfoList.Count > 0)
            {
                foreach (SettingInfo info in settingInfoList)
                {
                    if (info.MapStatus != Map.MapStatusEnum.ModelErr)
                    {
                        if (!m_holdingSettingInfoList.Exists(x => x.Name == info.Name && x.DriverName == info.DriverName))
                        {
                            this.m_holdingSettingInfoList.Add(info);
                        }
                    }
                }

                UpdateTitleOnControl(this.m_holdingTabPage, this.m_holdingSettingInfoList.Count.ToString());
                // Passes true, so bound controls also reread the item properties and not only the
                // values.
                ResetBindingSource(m_holdingGridControl, true);
                ChangeButtonOKEnable(true);
            }
        }

        /// <summary>
        /// Takes strings of the form "driver;fullPath". For example "DrvA;Top.Sig[3]" gives the
        /// driver "DrvA" and the path "Top.Sig[3]". Entries with no separator, an unknown driver or
        /// an unknown path are skipped without notice. The resolved objects are then passed to the
        /// list overload.
        /// </summary>
        private void AddHoldingSettingInfoList(List<string> driverNameFullPathList)
        {
            if (driverNameFullPathList != null && driverNameFullPathList.Count > 0)
            {
                List<SettingInfo> settingInfoList = new List<SettingInfo>();
                foreach (string driverNameAndFullPath in driverNameFullPathList)
                {
                    if (!string.IsNullOrEmpty(driverNameAndFullPath))
                    {
                        // Splitting into at most 2 parts keeps any further semicolons inside
                        // fullPath.
                        string[] columns = driverNameAndFullPath.Split(new char[] { ';' }, 2);
                        if (columns.Count() > 1)
                        {
                            string driverName = columns[0];
                            string fullPath = columns[1];
                            if (ModelCoreList.ContainsKey(driverName))
                            {
                                if (ModelCoreList[driverName].AllSigParamSettingInfoList.ContainsKey(fullPath))
                                {
                                    settingInfoList.Add(ModelCoreList[driverName].AllSigParamSettingInfoList[fullPath]);
                                }
                            }
                        }
                    }
                }
                AddHoldingSettingInfoList(settingInfoList);
            }
        }

        private void m_deleteItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ContextMenuStrip menu = ((ToolStripMenuItem)sender).GetCurrentParent() as ContextMenuStrip;
            GridControl gridControl = menu.SourceControl as GridControl;
            // Deletes from whichever grid opened the menu, so one handler serves several grids.
            this.DeleteSettingInfo(gridControl.FocusedView as GridView);
        }

        private void m_deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DeleteSettingInfo(m_allGridView);
        }

        /// <summary>
        /// Handles each selected entry in one of two ways. ModelErr rows are removed from the grid
        /// and from their core at once. Every other row is reset to MapStatus None and recorded in
        /// its core's DeletedSettingInfoList. Any exception is swallowed, so a failure partway
        /// through leaves the earlier changes in place.
        /// </summary>
        private void DeleteSettingInfo(GridView gridView)
        {
            try
            {
                List<SettingInfo> list = new List<SettingInfo>();

                var ret = this.GetSelectedSettingInfoList(gridView, true);
                // Sorted ascending like the sorted result of GetSelectedSettingInfoList, so ret[i]
                // and selectedRows[i] refer to the same row by position.
                int[] selectedRows = gridView.GetSelectedRows().Where(r => r > -1).ToArray();
                Array.Sort<int>(selectedRows);

                // Walks from the last row to the first so that deleting a grid row does not shift
                // the handles of rows still to be handled.
                for (int i = ret.Count() - 1; i > -1; i--)
                {
                    SettingInfo settingInfo = new SettingInfo(ret[i]);
                    Core coreTemp;
                    if (this.ModelCoreList.TryGetValue(settingInfo.DriverName, out coreTemp))
                    {
                        if (settingInfo.MapStatus == Map.MapStatusEnum.ModelErr)
                        {
                            gridView.DeleteRow(selectedRows[i]);

                            coreTemp.DeleteSettingInfo(settingInfo.Name, settingInfo);
                            
                            // Refreshes the All tab title after each removal, because the row
                            // count has just changed.
                            UpdateTitleOnAllTab();
                        }
                        else
                        {
                            // Builds a fresh entry that keeps only the identity and layout fields
                            // and has status None, which becomes the unmapped state applied to the
                            // core below.
                            SettingInfo deleteInfo = new SettingInfo()
                            {
                                MapStatus = Map.MapStatusEnum.None,
                                Type = settingInfo.Type,
                                DriverName = settingInfo.DriverName,
                                Name = settingInfo.Name,
                                RemoteIndex = settingInfo.RemoteIndex,
                                StartingIndex = settingInfo.StartingIndex,
                                Length = settingInfo.Length,
                                Dimensions = settingInfo.Dimensions,
                                ArrayIndex = settingInfo.ArrayIndex,
                            };
                            list.Add(deleteInfo);

                            // Keyed by Name, so only the first deletion of a given name is
                            // recorded for a core.
                            if (!coreTemp.DeletedSettingInfoList.ContainsKey(deleteInfo.Name))
                            {
                                coreTemp.DeletedSettingInfoList.Add(deleteInfo.Name, settingInfo);
                            }
                        }
                    }
                }

                if (list.Count > 0)
                {
                    // Groups the reset entries by driver so that each core gets a single
                    // UpdateAllSettingInfoList call.
                    Dictionary<string, List<SettingInfo>> Dictionary = this.ModelCoreList.GetSetingInfoListDictionary(list);

                    foreach (Core coreTemp in this.ModelCoreList.Values)
                    {
                        List<SettingInfo> settingInfoListTemp = null;
                        if (Dictionary.TryGetValue(coreTemp.DriverName, out settingInfoListTemp))
                        {
                            coreTemp.UpdateAllSettingInfoList(settingInfoListTemp.ToArray());
                        }
                    }

                    // The property grid and both bound grids are refreshed only when at least one
                    // non-error entry was reset.
                    UpdatePropertyGrid();
                    this.ResetBindingSource(this.m_allGridControl, false);
                    this.ResetBindingSource(this.m_holdingGridControl, false);
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void m_baseModelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            JumpToBaseModel();
        }

        /// <summary>
        /// リンク先のSigParamにジャンプする
        /// </summary>
        private void JumpToBaseModel()
        {
            // Handles every selected row of the All grid in turn. The whole method stops at the
            // first row whose driver is unknown or whose signal/param data row cannot be found.
            // Rows that pass jump to the first path in their LinkedName.
            int[] selectedRows = m_allGridView.GetSelectedRows();

            foreach (int row in selectedRows)
            {
                SettingInfo settingInfo = m_allGridView.GetRow(row) as SettingInfo;
                if (settingInfo == null)
                {
                    continue;
                }
                DataRow dataRow = null;
                Core coreTemp;
                if (ModelCoreList.TryGetValue(settingInfo.DriverName, out coreTemp))
                {
                    dataRow = coreTemp.ModelBasicInfo.GetSignalParamDataRow(settingInfo);
                }
                // When TryGetValue fails, coreTemp is null and dataRow was never assigned, so both
                // tests catch an unknown driver.
                if (dataRow == null || coreTemp == null)
                {
                    return;
                }
                
                // A null or empty LinkedName means there is no base model, and the row is skipped.
                if (settingInfo.LinkedName != null && settingInfo.LinkedName.Length > 0)
                {
                    settingInfo = coreTemp.GetSettingInfoByFullPath(settingInfo.LinkedName.First());
                    SelectSpecifiedSignalParam(settingInfo);
                }
            }
            return;
        }

        private void MapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ContextMenuStrip menu = ((ToolStripMenuItem)sender).GetCurrentParent() as ContextMenuStrip;
            GridControl gridControl = menu.SourceControl as GridControl;
            // On success, enables Apply and refreshes both grids and the property grid.
            if (MapItems(gridControl.FocusedView as GridView, false) == true)
            {
                this.ChangeButtonApplyEnable(true);
                this.UpdatePropertyGrid();
                ResetBindingSource(m_allGridControl, false);
                ResetBindingSource(m_holdingGridControl, false);

                // In modeless mode without an Apply function, the mapping is processed at once
                // instead of waiting for Apply.
                if (DialogMode == DialogModeEnum.Modeless && this.m_funcManager.ApplyFunc == false)
                {
                    DoProcess();
                }
            }

        }

        /// <summary>
        /// Maps the selected entries driver by driver through ImplicitMapping. Returns true when at
        /// least one driver's mapping succeeded, and false when none did, when a reload is
        /// required, or when an exception occurs. itemNameList carries names already in use across
        /// all cores, so later drivers see the channels taken by earlier ones in the same pass.
        /// </summary>
        private bool MapItems(GridView view, bool forceMapping)
        {
            bool worker = true;
            bool retTemp = false;

            try
            {
                // Closes any active cell editor before the selection is read.
                view.HideEditor();
                
                // Blocks mapping with a message when the mapping was changed outside the dialog;
                // the caller then skips its refresh.
                if (this.ReloadRequired == true)
                {
                    string text = "Mapping has been changed from the outside of this dialog, "
                        + "so you need to re-open this dialog for mapping items.";
                    MessageBox.Show(text, this.DialogMode.ToString());
                    return false;
                }
                
                var list = GetSelectedSettingInfoList(view, false);


                var dic = ModelCoreList.GetSetingInfoListDictionary(list);

                List<string> itemNameList = new List<string>();

                foreach (Core coreTemp in this.ModelCoreList.Values)
                {
                    foreach (MapInfo mapInfo in coreTemp.ModifiedInfoList)
                    {
                        // Only modified entries that have a channel name count as taken. Their
                        // customer names are added without a duplicate check.
                        if (String.IsNullOrEmpty(mapInfo.ChannelName) == false)
                        {
                            itemNameList.Add(mapInfo.CustomerName);
                        }
                    }

                    if (dic.ContainsKey(coreTemp.DriverName))
                    {
                        var settingInfoList = dic[coreTemp.DriverName];

                        List<BaseManager.FileItem> mappedItemList;
                        List<BaseManager.FileItem> otherItemList;

                        if (this.ImplicitMapping(coreTemp, settingInfoList, out mappedItemList, out otherItemList, true, forceMapping, itemNameList) == true)
                        {
                            foreach (BaseManager.FileItem fileItem in mappedItemList)
                            {
                                // Names mapped in this pass are added only if they are not already
                                // present.
                                if (itemNameList.Contains(fileItem.Name) == false)
                                {
                                    itemNameList.Add(fileItem.Name);
                                }
                            }
                            // retTemp becomes true as soon as any driver's ImplicitMapping returns
                            // true.
                            retTemp = retTemp || worker;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                retTemp = false;
            }

            return retTemp;
        }

        /// <summary>
        /// Converts the selected rows of a grid into SettingInfo objects. It returns null when
        /// nothing is selected, when focused-row appearance is off, or for a view it does not
        /// recognise. Detail views list array elements, the main signal, param and system grids
        /// hold data rows converted by the core, and the all and holding grids already hold
        /// SettingInfo rows.
        /// </summary>
        private List<SettingInfo> GetSelectedSettingInfoList(GridView gridView, bool sorting = false)
        {
            List<SettingInfo> list = null;

            int[] array = gridView.GetSelectedRows();
            // Turning off focused-row appearance makes the whole selection count as empty.
            if (gridView.OptionsSelection.EnableAppearanceFocusedRow == false)
            {
                array = null;
            }

            if ((array != null) && (array.Count() > 0))
            {
                if (sorting == true)
                {
                    Array.Sort<int>(array);
                }

                // Both the detail-view path and the main-grid path resolve entries against the
                // core of the current driver only.
                var coreTemp = ModelCoreList[m_currentDriverName];

                if (gridView.IsDetailView == true)
                {
                    // The master row is found through the detail view's source row handle in its
                    // parent view. Its full path, with any array index removed, is the base name
                    // for the elements.
                    int sourceRowHandle = gridView.SourceRowHandle;
                    var masterDataRow = (gridView.ParentView as GridView).GetDataRow(sourceRowHandle);

                    var name = ModelBasicInfo.GetNameExcludeArrayIndex(coreTemp.ModelBasicInfo.GetFullPath(masterDataRow));
                    if (String.IsNullOrEmpty(name) == false &&
                        (m_signalGridControl.Views.Contains(gridView) == true ||
                         m_paramGridControl.Views.Contains(gridView) == true)
                        )
                    {
                        list = new List<SettingInfo>();
                        BindingList<ArrayElement> arrayElementList = ModelBasicInfo.GetArrayElementList(masterDataRow);
                        foreach (int num2 in array)
                        {
                            // The selected row index is used directly as an index into the element
                            // list.
                            ArrayElement arrayElement = arrayElementList[num2];

                            // Builds the element path from the base name and the element's start
                            // index; for example "Top.Sig" with StartIndex 4 gives "Top.Sig[4]".
                            // Paths the core does not know are skipped.
                            var fullPath = String.Format("{0}[{1}]", name, arrayElement.StartIndex);

                            if (coreTemp.GetSettingInfoByFullPath(fullPath) != null)
                            {
                                list.Add(coreTemp.GetSettingInfoByFullPath(fullPath));
                            }
                        }
                    }
                }
                else if ((gridView == m_signalGridView) ||
                         (gridView == m_paramGridView) ||
                         (gridView == m_systemParamGridView))
                {
                    List<DataRow> dataRowList = new List<DataRow>();

                    foreach (var rowIndex in array)
                    {
                        if (rowIndex > -1)
                        {
                            var dataRow = gridView.GetDataRow(rowIndex);
                            dataRowList.Add(dataRow);
                        }
                    }

                    // Returns null, not an empty list, when only negative handles were selected.
                    if (dataRowList.Count < 1)
                    {
                        return null;
                    }

                    list = coreTemp.GetSettingInfoFromAll(dataRowList);
                }
                else if (gridView == m_allGridView || gridView == m_holdingGridView)
                {
                    list = new List<SettingInfo>();

                    foreach (var row in array)
                    {
                        if (row > -1)
                        {
                            // A row that is not a SettingInfo adds a null entry.
                            var value = gridView.GetRow(row) as SettingInfo;
                            list.Add(value);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Opens the remapping dialog for the driver of the first selected All row, with that row's
        /// name preselected. If the driver is unknown, nothing happens. With no selection, a null
        /// core and an empty name are passed on. After OK, ModelErr rows whose names are now in
        /// that core's DeletedSettingInfoList are removed from the All grid.
        /// </summary>
        private void m_remappingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int[] array = m_allGridView.GetSelectedRows();
            String selectedItemName = String.Empty;
            Core coreTemp = null;

            if (array.Length > 0)
            {
                int row = array.First();
                SettingInfo settingInfo = m_allGridView.GetRow(row) as SettingInfo;
                if (ModelCoreList.TryGetValue(settingInfo.DriverName, out coreTemp) == false)
                {
                    return;
                }
                selectedItemName = settingInfo.Name;
            }

            var errorList = Core.GetModelErrorList(coreTemp);
            
            if (ShowRemappingDialog(coreTemp, errorList, selectedItemName) == System.Windows.Forms.DialogResult.OK)
            {
                if (coreTemp.DeletedSettingInfoList.Count > 0)
                {
                    // Walks from the bottom up so that deleting a row does not shift the handles
                    // of rows still to be checked.
                    for (var row = m_allGridView.DataRowCount - 1; row > -1; row--)
                    {
                        SettingInfo settingInfo = new SettingInfo(m_allGridView.GetRow(row) as SettingInfo);
                        if (settingInfo.MapStatus == Map.MapStatusEnum.ModelErr)
                        {
                            if (coreTemp.DeletedSettingInfoList.ContainsKey(settingInfo.Name) == true)
                            {
                                m_allGridView.DeleteRow(row);
                            }
                        }
                    }
                }

                UpdateTitleOnAllTab();
                UpdatePropertyGrid();
                ResetBindingSource(m_allGridControl, false);
                ResetBindingSource(m_holdingGridControl, false);
            }
        }

        /// <summary>
        /// Does nothing unless the grid's DataSource is a BindingSource. With true, listeners are
        /// also told that the item properties changed; with false, only the values are refreshed.
        /// </summary>
        private void ResetBindingSource(GridControl gridControl, bool metadataChanged)
        {
            var bindingSource = gridControl.DataSource as BindingSource;
            if (bindingSource != null)
            {
                bindingSource.ResetBindings(metadataChanged);
            }
        }

        /// <summary>
        /// After an edit in the property grid, each selected object is compared with its default.
        /// All of them are then written to the current driver's core in one call, and both grids
        /// are refreshed. An empty selection changes nothing. A selected object that is not a
        /// SettingInfo makes the foreach cast throw.
        /// </summary>
        private void m_propertyGridControl_Validated(object sender, EventArgs e)
        {
            var propertyGrid = sender as System.Windows.Forms.PropertyGrid;

            if (propertyGrid.SelectedObjects.Count() > 0)
            {
                List<SettingInfo> settingInfoList = new List<SettingInfo>();

                foreach (SettingInfo settingInfo in propertyGrid.SelectedObjects)
                {
                    settingInfo.CompareToDefault(true);
                    settingInfoList.Add(settingInfo);
                }

                ModelCoreList[m_currentDriverName].UpdateAllSettingInfoList(settingInfoList.ToArray());

                this.ResetBindingSource(m_allGridControl, false);
                this.ResetBindingSource(m_holdingGridControl, false);
            }
        }
        private void m_holdingGridView_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            // Refreshes the property grid after a holding row is validated.
            UpdatePropertyGrid();
        }

        /// <summary>
        /// Finds the grid of the active signal/param tab and replays its selection-changed handler
        /// to rebuild the property grid. The signal and param tabs use FocusedView, which may be a
        /// detail view, and the system tab uses its main view. Any other tab leaves the property
        /// grid unchanged.
        /// </summary>
        private void UpdatePropertyGrid()
        {
            GridView gridView = null;

            if (m_signalParamTabControl.SelectedTab == m_signalTabPage)
            {
                gridView = m_signalGridControl.FocusedView as GridView;
            }
            else if (m_signalParamTabControl.SelectedTab == m_paramTabPage)
            {
                gridView = m_paramGridControl.FocusedView as GridView;
            }
            else if (m_signalParamTabControl.SelectedTab == m_systemTabPage)
            {
                gridView = m_systemParamGridView;
            }
            else
            {
                return;
            }

            this.GridView_SelectionChanged(gridView, null);
        }

        /// <summary>
        /// Removes the selected holding rows and updates the OK button and the tab title.
        /// </summary>
        private void m_removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_holdingGridView.DeleteSelectedRows();
            String text = m_holdingSettingInfoList.Count > 0 ? m_holdingSettingInfoList.Count.ToString() : null;
            // With m_holdingSelect set, OK stays enabled. Otherwise OK is disabled only when the
            // holding list is empty and none of the three main grids has a selected row.
            if (m_holdingSelect == true)
            {
                this.ChangeButtonOKEnable(true);
            }
            else
            {
                if (text == null &&
                   m_signalGridView.SelectedRowsCount < 1 && m_paramGridView.SelectedRowsCount < 1 &&
                   m_systemParamGridView.SelectedRowsCount < 1)
                {
                    this.ChangeButtonOKEnable(false);
                }
            }
            UpdateTitleOnControl(m_holdingTabPage, text);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Cleared before closing so that a caller reading the result after Cancel gets null.
            this.SelectedSettingInfoList = null;
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Opens the channel selector. When OKCancelFunc is set it runs modally and its result
        /// closes this dialog. Otherwise it runs modeless, centred over this form.
        /// </summary>
        private void buttonChannelEditor_Click(object sender, EventArgs e)
        {
            SelectiTestChannelForm dialog = new SelectiTestChannelForm(
                        ModelCoreList.AllSigParamSettingInfoList,
                        m_specifiedItemName,
                        m_multiSelect);

            if (m_funcManager.OKCancelFunc)
            {
                var dialogResult = (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog());
                // モーダルの場合は破棄前にプロパティをコピーしておく必要あり
                string channels = dialog.SelectedChannels;
                dialog.Dispose();
                if (dialogResult == true)
                {
                    this.SelectedSettingInfoList = new List<SettingInfo>();
                    // An empty channel string gives an empty list, not null. Names are split on
                    // single spaces, so two adjacent spaces produce an entry with an empty name.
                    if (string.IsNullOrEmpty(channels) == false)
                    {
                        foreach (string name in channels.Split(' '))
                        {
                            // Each channel name is wrapped in a SettingInfo whose other arguments
                            // are empty strings, zeros, false and None.
                            this.SelectedSettingInfoList.Add(
                                new SettingInfo(string.Empty, name, string.Empty, Map.eRemoteType.None, 0, 0, false, Map.MapStatusEnum.None, string.Empty));
                        }
                    }

                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
            else
            {
                dialog.StartPosition = FormStartPosition.Manual;
                // Centres the dialog over this form. For example, a 600-wide form at X 100 and a
                // 400-wide dialog gives X 100 + (600 - 400) / 2 = 200.
                dialog.Location = new System.Drawing.Point(this.Location.X + (this.Width - dialog.Width) / 2, this.Location.Y + (this.Height - dialog.Height) / 2);
                // Passing this as owner keeps the dialog tied to this form. Nothing reads the
                // dialog's result here.
                dialog.Show(this);
            }
        }

        private void BlockMenuToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            // ShowBlock writes the same value back to Checked, which does not raise this event
            // again.
            this.ShowBlock(this.m_blockToolStripMenuItem.Checked);
        }

        private void groupControl3_CustomButtonClick(object sender, DevExpress.XtraBars.Docking2010.BaseButtonEventArgs e)
        {
            // The group's close button hides the block pane, and ShowBlock also unchecks the menu
            // item.
            ShowBlock(false);
        }

        /// <summary>
        /// アドレスブロックをダイアログ内に表示する
        /// </summary>
        /// <param name="show">trueならアドレスブロックを表示する</param>
        private void ShowBlock(bool show)
        {
            // When the pane is shown again after being hidden, pane 1 is given half of its current
            // height to make room, so 600 becomes 300. If the pane was already visible, the
            // heights are left alone. Hiding sets both the splitter and the pane to Never.
            if (show)
            {
                LayoutVisibility visibility = this.layoutControlItem2.Visibility;
                int restoreHeight = this.layoutControlItem1.Height / 2;

                this.splitterItem2.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                this.layoutControlItem2.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                if (visibility == LayoutVisibility.Never)
                {
                    this.layoutControlItem1.Height = restoreHeight;
                }
            }
            else
            {
                this.splitterItem2.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                this.layoutControlItem2.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            // Keeps the menu check in step when the call comes from the group's close button.
            m_blockToolStripMenuItem.Checked = show;
        }

        private void AllPaneMenuStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            // Same round trip as the block toggle: ShowAllPane writes back the value it was given.
            ShowAllPane(m_allPaneToolStripMenuItem.Checked);
        }

        private void groupControl5_CustomButtonClick(object sender, DevExpress.XtraBars.Docking2010.BaseButtonEventArgs e)
        {
            // The group's close button hides the All pane and unchecks its menu item.
            ShowAllPane(false);
        }

        /// <summary>
        /// オールリストペインをダイアログ内に表示する
        /// </summary>
        /// <param name="show">trueなら表示する</param>

        private void ShowAllPane(bool show)
        {
            // Works like ShowBlock for the All pane, with pane 3 halved when the pane returns. If
            // the block pane is also visible, panes 1 and 2 each get half of pane 3's new height.
            // For example, pane 3 at 800 becomes 400, then panes 1 and 2 become 200 each.
            if (show)
            {
                LayoutVisibility visibility = this.layoutControlItem5.Visibility;
                int restoreHeight = this.layoutControlItem3.Height / 2;

                this.splitterItem4.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                this.layoutControlItem5.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                if (visibility == LayoutVisibility.Never)
                {
                    this.layoutControlItem3.Height = restoreHeight;
                    if (this.layoutControlItem2.Visibility == DevExpress.XtraLayout.Utils.LayoutVisibility.Always)
                    {
                        this.layoutControlItem1.Height = this.layoutControlItem3.Height / 2;
                        this.layoutControlItem2.Height = this.layoutControlItem3.Height / 2;
                    }
                }
            }
            else
            {
                this.splitterItem4.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                this.layoutControlItem5.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            m_allPaneToolStripMenuItem.Checked = show;
        }

        private void PropInfoMenuStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            // The property info toggle follows the menu check state.
            ShowPropInfo(this.m_propInfoToolStripMenuItem.Checked);
        }

        private void groupControl4_CustomButtonClick(object sender, DevExpress.XtraBars.Docking2010.BaseButtonEventArgs e)
        {
            // The group's close button hides the property info pane.
            ShowPropInfo(false);
        }
        #endregion
    }
}
