/*
 * Handles the mapping dialog's navigation and its apply step. It moves through the subsystem tree
 * with the keyboard, and it jumps from a double-clicked SettingInfo to its block, signal,
 * parameter, system or array-element row. It applies mapping changes through DoProcess, whose path
 * depends on DialogMode. Explicit and Modeless write every setting of each driver core. Implicit
 * assigns free channels to unmapped settings through ImplicitMapping and a CustomerNameAssignForm
 * before writing. Select only records the chosen settings. File monitoring is switched off around
 * the writes and switched back on in finally blocks, and FormClosing may run DoProcess before it
 * saves the application config.
 */
using NordaTec.TcNgi.Components.InfoFileAccessor;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid;
using static Model.Map;
using Model.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

namespace Model
{
    public partial class MappingForm : Form
    {
        /// <summary>
        /// Right on a collapsed node that has children only expands it, and a second Right moves to
        /// the next visible node. Left on an expanded node only collapses it, otherwise it moves to
        /// the previous visible node. Keys are ignored while no node is focused, and sender is
        /// taken to be a TreeList.
        /// </summary>
        private void m_subSystemTreeList_KeyDown(object sender, KeyEventArgs e)
        {
            DevExpress.XtraTreeList.TreeList tl = sender as DevExpress.XtraTreeList.TreeList;
            if (tl.FocusedNode != null)
            {
                if (e.KeyCode == Keys.Right)
                {
                    if (!tl.FocusedNode.Expanded && tl.FocusedNode.HasChildren)
                    {
                        tl.FocusedNode.Expanded = true;
                        return;
                    }
                    tl.MoveNextVisible();
                    return;
                }
                if (e.KeyCode == Keys.Left)
                {
                    if (tl.FocusedNode.Expanded)
                    {
                        tl.FocusedNode.Expanded = false;
                        return;
                    }
                    tl.MovePrevVisible();
                    return;
                }
                if (e.KeyCode == Keys.Space)
                {
                    // Space removes focus from the tree so that no subsystem node stays focused.
                    tl.FocusedNode = null;
                }
            }
        }

        /// <summary>
        /// Brings the UI to the row that settingInfo refers to. It first switches to the setting's
        /// driver core. System items are then matched by Name in the system grid. Signals and
        /// parameters go through their block, the owning subsystem node, the block grid and the
        /// matching tab, down to the master row or, for array elements, the row in the "Elements"
        /// detail view. A null settingInfo does nothing.
        /// </summary>
        private void SelectSpecifiedSignalParam(SettingInfo settingInfo)
        {
            if (settingInfo == null)
            {
                return;
            }

            // m_suspendUpdating is true only while SwitchModelCore runs. The core is then looked
            // up by m_currentDriverName, which is read after the switch.
            m_suspendUpdating = true;

            SwitchModelCore(settingInfo.DriverName);

            m_suspendUpdating = false;

            Core core = ModelCoreList[m_currentDriverName];


            ModelInfoDataSet.BlockInfoRow[] foundBlockRows = null;

            // SystemGet and SystemSet items are looked up only in the system parameter grid. If
            // the system tab is not in the tab control, the method ends. If the tab is there but
            // no row's Name matches, control falls through to the block lookup below.
            if (settingInfo.Type == eRemoteType.SystemGet || settingInfo.Type == eRemoteType.SystemSet)
            {
                if (m_signalParamTabControl.Contains(m_systemTabPage))
                {
                    m_signalParamTabControl.SelectTab(m_systemTabPage);
                    if (m_systemParamGridView != null)
                    {
                        GridViewClearSelections(m_systemParamGridView, false);
                    }

                    int rowCount = m_systemParamGridView.RowCount;
                    for (int i = 0; i < rowCount; i++)
                    {
                        // Rows are scanned from 0 to RowCount-1. The first row whose Name equals
                        // the setting's Name is selected, scrolled to the top, and ends the
                        // method.
                        if (m_systemParamGridView.GetDataRow(i)["Name"].ToString() == settingInfo.Name)
                        {
                            m_systemParamGridView.BeginSelection();
                            GridViewSelectRow(m_systemParamGridView, i);
                            m_systemParamGridView.EndSelection();
                            m_systemParamGridView.TopRowIndex = i;
                            return;
                        }
                    }
                }
                else
                {
                    return;
                }
            }

            // For signals and parameters, the setting's data row supplies BlkIdx, and the block
            // table is filtered on it. For example, BlkIdx 12 gives the filter "Index=12".
            DataRow row = core.ModelBasicInfo.GetSignalParamDataRow(settingInfo);

            if (row != null)
            {
                foundBlockRows = core.ModelBasicInfo.BlockDataTable.Select(string.Format("{0}={1}", "Index", row["BlkIdx"])) as ModelInfoDataSet.BlockInfoRow[];
            }

            // The method stops here if no data row was found, the cast gave null, or no block
            // matched.
            if (foundBlockRows == null || foundBlockRows.Length == 0)
            {
                return;
            }
            // Only Signal and Parameter have a target grid. Any other type ends here, after the
            // block lookup but before any selection changes.
            GridView gridView = null;
            if (settingInfo.Type == eRemoteType.Signal)
            {
                gridView = m_signalGridView;
            }
            else if (settingInfo.Type == eRemoteType.Parameter)
            {
                gridView = m_paramGridView;
            }
            else
            {
                //Other types are expected but need not to be handled, here.
                return;
            }
            // The selection batch opened on gridView is closed by EndSelection in whichever branch
            // below handles the row.
            gridView?.BeginSelection();
            ModelInfoDataSet.BlockInfoRow firstBlockRow = foundBlockRows.First();
            // Only the first matching block is used. Its SubSysIdx gives the subsystem row, and
            // the per-driver lookup table maps that subsystem's Index to the tree node ID that
            // gets focus before the block grid is touched.
            ModelInfoDataSet.SubSystemInfoRow subSystemRow = core.ModelBasicInfo.SubSysDataTable.FindByIndex(firstBlockRow.SubSysIdx);
            Dictionary<int, int> lookupSubsysMap = m_multiSubSystemTreeNodeIDLookuptable[settingInfo.DriverName];
            DevExpress.XtraTreeList.Nodes.TreeListNode subsysTreeNode = m_subSystemTreeList.FindNodeByID(lookupSubsysMap[subSystemRow.Index]);
            m_subSystemTreeList.FocusedNode = subsysTreeNode;

            m_blockGridView.BeginSelection();
            // GetRowHandle takes a data source index, so the block's Index is used as its position
            // in the block grid's data source.
            int blockRowHandle = m_blockGridView.GetRowHandle(firstBlockRow.Index);
            m_blockGridView.SelectRow(blockRowHandle);
            m_blockGridView.EndSelection();
            m_blockGridView.TopRowIndex = blockRowHandle;

            // The grid on the tab shown now has its selection cleared before the tab changes,
            // using the same tab-to-grid mapping as in Deselected and FormClosing.
            GridView currentGridView = null;
            var curTabPage = m_signalParamTabControl.SelectedTab;
            if (curTabPage == m_signalTabPage)
            {
                currentGridView = m_signalGridView;
            }
            else if (curTabPage == m_paramTabPage)
            {
                currentGridView = m_paramGridView;
            }
            else if (curTabPage == m_systemTabPage)
            {
                currentGridView = m_systemParamGridView;
            }

            if (currentGridView != null)
            {
                GridViewClearSelections(currentGridView, false);
            }

            // The tab that holds the target grid is shown after the old grid's selection is
            // cleared.
            switch (settingInfo.Type)
            {
                case eRemoteType.Signal:
                    m_signalParamTabControl.SelectedTab = m_signalTabPage;
                    break;

                case eRemoteType.Parameter:
                    m_signalParamTabControl.SelectedTab = m_paramTabPage;
                    break;

                default:
                    //Other types are expected but need not to be handled, here.
                    break;
            }

            // Scalar rows, and settings with StartingIndex -1, are found in the master grid by
            // their own Index. All other settings are array elements. Their master row has Index
            // RemoteIndex minus StartingIndex, and the element is row StartingIndex of the master
            // row's detail view. For example, RemoteIndex 105 with StartingIndex 5 targets master
            // Index 100 and element row 5.
            int rowHandle = -1;
            if (ModelBasicInfo.IsScalar(row) || settingInfo.StartingIndex == -1)
            {
                rowHandle = gridView.GetVisibleRowHandle(gridView.LocateByValue("Index", (int)row["Index"]));
                GridViewSelectRow(gridView, rowHandle);
                gridView?.EndSelection();
                gridView.TopRowIndex = rowHandle;
            }
            else
            {
                gridView?.EndSelection();
                int targetElementIndex = settingInfo.RemoteIndex - settingInfo.StartingIndex;
                GridView targetElementGrid = null;
                // Detail views that are already open are searched first, skipping gridView itself
                // and hidden views. A view is taken when it has a visible row whose Index equals
                // RemoteIndex, and the master row handle is then located by the element's base
                // Index.
                for (int i = 0; i < gridView.GridControl.Views.Count; i++)
                {
                    GridView dummy = gridView.GridControl.Views[i] as GridView;
                    if (dummy == gridView || dummy.IsVisible == false)
                    {
                        continue;
                    }

                    if (dummy.GetVisibleRowHandle(dummy.LocateByValue("Index", settingInfo.RemoteIndex)) > -1)
                    {
                        targetElementGrid = dummy as GridView;
                        rowHandle = gridView.GetVisibleRowHandle(gridView.LocateByValue("Index", targetElementIndex));
                        break;
                    }
                }

                // If no open detail view held the element, the master grid's selection is cleared
                // and the master row is expanded on the "Elements" relation. Its visible detail
                // view then becomes the target. If no detail view appears, the method ends without
                // selecting an element.
                if (targetElementGrid == null)
                {
                    GridViewClearSelections(gridView, true);
                    rowHandle = gridView.GetVisibleRowHandle(gridView.LocateByValue("Index", targetElementIndex));
                    gridView.ExpandMasterRow(rowHandle, "Elements");
                    targetElementGrid = gridView.GetVisibleDetailView(rowHandle) as GridView;
                    if (targetElementGrid == null)
                    {
                        return;
                    }
                }
                // The element grid gets focus and its row StartingIndex is selected. The master
                // grid then scrolls to rowHandle plus StartingIndex, so a master handle of 20 with
                // StartingIndex 5 sets the top row to 25.
                GridViewFocusControl(targetElementGrid, true, false);
                GridViewSelectRow(targetElementGrid, settingInfo.StartingIndex);
                gridView.TopRowIndex = rowHandle + settingInfo.StartingIndex;
            }
        }

        /// <summary>
        /// The search runs from row 0 for the first row whose ChannelName display text equals
        /// channelName. That row is selected and scrolled to the top. A null or empty name changes
        /// nothing.
        /// </summary>
        private void SelectSpecifiedModelErr(string channelName)
        {
            if (string.IsNullOrEmpty(channelName) == false)
            {
                int rowHandle = m_allGridView.GetVisibleRowHandle(m_allGridView.LocateByDisplayText(0, m_allGridView.Columns["ChannelName"], channelName));
                m_allGridView.BeginSelection();
                GridViewSelectRow(m_allGridView, rowHandle);
                m_allGridView.EndSelection();
                m_allGridView.TopRowIndex = rowHandle;
            }
        }

        /// <summary>
        /// FindNodeByFieldValue searches the whole tree list that owns rootNode, so the result can
        /// lie outside rootNode's own subtree.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode FindTreeListNode(DevExpress.XtraTreeList.Nodes.TreeListNode rootNode, string modelNode)
        {
            return rootNode.TreeList.FindNodeByFieldValue("Name", modelNode);


        }

        /// <summary>
        /// Clears the selection of the grid on the tab being left, so a selection made there is
        /// gone when the tab is shown again.
        /// </summary>
        private void m_signalParamTabControl_Deselected(object sender, TabControlEventArgs e)
        {
            var curTabPage = e.TabPage;
            GridView currentGridView = null;
            if (curTabPage == m_signalTabPage)
            {
                currentGridView = m_signalGridView;
            }
            else if (curTabPage == m_paramTabPage)
            {
                currentGridView = m_paramGridView;
            }
            else if (curTabPage == m_systemTabPage)
            {
                currentGridView = m_systemParamGridView;
            }

            if (currentGridView != null)
            {
                GridViewClearSelections(currentGridView, false);
            }
        }

        /// <summary>
        /// A wait cursor is shown while the double-click is handled. The mouse position is
        /// hit-tested in grid coordinates, and the clicked row must be a SettingInfo to be passed
        /// on to SelectSpecifiedSignalParam.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            Cursor preCur = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            var gridView = sender as GridView;
            Point point = gridView.GridControl.PointToClient(Control.MousePosition);
            var info = gridView.CalcHitInfo(point);

            // Clicks outside rows, and on rows with negative handles such as group rows, are
            // ignored.
            if (info.InRow == false || info.RowHandle < 0)
            {
                return;
            }
            SettingInfo settingInfo = gridView.GetRow(info.RowHandle) as SettingInfo;
            if (settingInfo != null)
            {
                SelectSpecifiedSignalParam(settingInfo);
            }
            Cursor.Current = preCur;
        }

        /// <summary>
        /// Apply and OK both run DoProcess. Whether the dialog closes is decided inside DoProcess
        /// from DialogMode.
        /// </summary>
        private void m_applyButton_Click(object sender, EventArgs e)
        {
            DoProcess();
        }

        private void m_oKButton_Click(object sender, EventArgs e)
        {
            DoProcess();
        }

        /// <summary>
        /// Runs the checks, applies the changes for the current DialogMode, stores appliedList in
        /// SelectedSettingInfoList and closes every mode except Modeless. Any early return leaves
        /// the dialog open with nothing closed. Exceptions that reach the outer catch are shown in
        /// a message box, and the cursor is restored in finally.
        /// </summary>
        private void DoProcess()
        {
            Cursor preCur = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // When ReloadRequired is true, nothing is applied and the user is told to reopen
                // the dialog.
                if (ReloadRequired)
                {
                    MessageBox.Show("Mapping has been changed from the outside of this dialog, so you need to re-open this dialog for mapping items.", DialogMode.ToString());
                    return;
                }

                #region check duplicated CalnenixChannel
                // Duplicate channel names, and then duplicate customer names, across all cores in
                // ModelCoreList each stop the process before anything is written.
                if (ModelCoreList.CheckDuplicatedChannelName())
                {
                    MessageBox.Show(Resources.ERROR_DUPLICATEDCHANNELNAME, DialogMode.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                #endregion

                #region check duplicated Customer name
                if (ModelCoreList.CheckDuplicatedCustomerNameExist())
                {
                    MessageBox.Show(Resources.ERROR_DUPLICATEDCUSTOMERNAME, DialogMode.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                #endregion
                // appliedList is set only in the Implicit and Select modes. After Explicit and
                // Modeless, SelectedSettingInfoList is therefore null.
                List<SettingInfo> appliedList = null;
                switch (DialogMode)
                {
                    case DialogModeEnum.Explicit:
                        // Settings are grouped per driver key. If a core fails the history limit
                        // check, the method returns, and cores handled earlier in the loop keep
                        // what was written for them.
                        Dictionary<string, List<SettingInfo>> allSettingInfoDic = ModelCoreList.GetSetingInfoListDictionary(ModelCoreList.AllSigParamSettingInfoList);
                        foreach (string key in allSettingInfoDic.Keys)
                        {
                            Core modelCore = ModelCoreList[key];
                            if (CheckSigSigHistoryMaxLimit(modelCore, allSettingInfoDic[key]))
                            {
                                return;
                            }

                            modelCore.UpdateCustomerName();
                            modelCore.UpdateAlias();
                            // Customer names and aliases are updated before persistent values.
                            // Files are written only if the setting list changed, settings were
                            // deleted, settings are not compatible, or persistent items were
                            // returned.
                            SettingInfo[] persisitenItems = modelCore.UpdatePersistentValue();
                            Cursor.Current = Cursors.WaitCursor;
                            if (modelCore.UpdateSettingInfoList(allSettingInfoDic[key].ToArray()) || modelCore.DeletedSettingInfoList.Count > 0 || !modelCore.CheckSettingCompatibility() || persisitenItems.Count() > 0)
                            {
                                // The write order is setting info, persistent values, system code
                                // parameter values, and then the persist type of the returned
                                // persistent items.
                                modelCore.WriteSettingInfo();
                                modelCore.WritePersistentVal();
                                modelCore.WriteSysAdxSystemcodeParameterVal();
                                AdxSystemMDAccessor.WritePersistType(persisitenItems);
                            }
                        }
                        break;
                    case DialogModeEnum.Implicit:
                        {
                            // A non-empty held list takes priority. Otherwise the property grid's
                            // selected objects are used, leaving out SettingInfoMulti entries. An
                            // empty result returns without writing or closing.
                            if (m_holdingSettingInfoList.Count > 0)
                            {
                                appliedList = m_holdingSettingInfoList;
                            }
                            else
                            {
                                appliedList = new List<SettingInfo>();
                                SettingInfo[] selectedSettingInfos = m_propertyGridControl.SelectedObjects as SettingInfo[];
                                if (selectedSettingInfos != null && selectedSettingInfos.Length > 0)
                                {
                                    foreach (SettingInfo settingInfo in selectedSettingInfos)
                                    {
                                        if (settingInfo is SettingInfoMulti)
                                        {
                                            continue;
                                        }
                                        appliedList.Add(settingInfo);
                                    }
                                }
                            }

                            if (appliedList.Count < 1)
                            {
                                return;
                            }

                            bool forceReload = false;
                            try
                            {
                                // Monitoring is switched off before the per-core writes, and
                                // finally switches it back on even when the loop returns early or
                                // throws.
                                MonitorFiles(false);
                                allSettingInfoDic = ModelCoreList.GetSetingInfoListDictionary(appliedList);
                                foreach (string key in allSettingInfoDic.Keys)
                                {
                                    Core modelCore = ModelCoreList[key];
                                    List<SettingInfo> setingInfoListPerModelCore = allSettingInfoDic[key];
                                    // forceMapping is true when the map-edit menu item is
                                    // unchecked. ImplicitMapping then runs the assign form's
                                    // processing without showing it.
                                    bool forceMapping = !m_displayMapEditToolStripMenuItem.Checked;
                                    List<BaseManager.FileItem> out_akaItems;
                                    List<BaseManager.FileItem> out_aliasItems;
                                    // A false result ends DoProcess at once. Causes include too
                                    // few channels, the history limit, an Init failure, or the
                                    // user leaving the assign form. Cores already written in this
                                    // loop stay written.
                                    var result = ImplicitMapping(modelCore, setingInfoListPerModelCore, out out_akaItems, out out_aliasItems, false, forceMapping);
                                    if (result == false)
                                    {
                                        return;
                                    }
                                    else
                                    {
                                        // A true result from either name update sets forceReload,
                                        // which makes finally rebind the all-settings grid.
                                        if (out_akaItems != null)
                                        {
                                            forceReload = modelCore.UpdateCustomerName(out_akaItems);
                                        }
                                        if (out_aliasItems != null)
                                        {
                                            forceReload |= modelCore.UpdateAlias(out_aliasItems);
                                        }
                                    }

                                    // The setting list is written, and other processes are told
                                    // through the mail slot, only when UpdateSettingInfoList
                                    // reports a change.
                                    if (modelCore.UpdateSettingInfoList(setingInfoListPerModelCore.ToArray()))
                                    {
                                        modelCore.WriteSettingInfo();
                                        forceReload = true;
                                        ImportedAPI.SendToMailSlot(DialogMode.ToString(), modelCore.DriverName, k_message_Updatehandellist);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                            finally
                            {
                                MonitorFiles(true);
                                if (forceReload)
                                {
                                    ResetBindingSource(m_allGridControl, false);
                                }
                            }
                        }
                        break;
                    case DialogModeEnum.Select:
                        // Select builds its list the same way as Implicit but writes nothing. The
                        // list only becomes SelectedSettingInfoList for the caller.
                        if (m_holdingSettingInfoList.Count > 0)
                        {
                            appliedList = m_holdingSettingInfoList;
                        }
                        else
                        {
                            appliedList = new List<SettingInfo>();
                            SettingInfo[] selectedSettingInfos = m_propertyGridControl.SelectedObjects as SettingInfo[];
                            if (selectedSettingInfos != null && selectedSettingInfos.Length > 0)
                            {
                                foreach (SettingInfo settingInfo in selectedSettingInfos)
                                {
                                    if (settingInfo is SettingInfoMulti)
                                    {
                                        continue;
                                    }
                                    appliedList.Add(settingInfo);
                                }
                            }
                        }
                        break;
                    // Modeless follows the Explicit per-core flow without persistent values. It
                    // sends a mail-slot message when the alias update or the setting write reports
                    // a change. Errors are shown here and the dialog stays open.
                    case DialogModeEnum.Modeless:
                        try
                        {
                            MonitorFiles(false);
                            allSettingInfoDic = ModelCoreList.GetSetingInfoListDictionary(ModelCoreList.AllSigParamSettingInfoList);
                            foreach (string key in allSettingInfoDic.Keys)
                            {
                                Core modelCore = ModelCoreList[key];
                                if (CheckSigSigHistoryMaxLimit(modelCore, allSettingInfoDic[key]))
                                {
                                    return;
                                }
                                bool sendMailSlotFlg = false;
                                modelCore.UpdateCustomerName();
                                sendMailSlotFlg = modelCore.UpdateAlias();
                                Cursor.Current = Cursors.WaitCursor;
                                if (modelCore.UpdateSettingInfoList(allSettingInfoDic[key].ToArray()) || modelCore.DeletedSettingInfoList.Count > 0 || !modelCore.CheckSettingCompatibility())
                                {
                                    modelCore.WriteSettingInfo();
                                    sendMailSlotFlg = true;
                                }
                                if (sendMailSlotFlg)
                                {
                                    ImportedAPI.SendToMailSlot(DialogMode.ToString(), modelCore.DriverName, k_message_Updatehandellist);
                                }
                            }
                            // Apply is disabled only after every core has been processed. A
                            // history-limit return leaves it enabled.
                            ChangeButtonApplyEnable(false);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, DialogMode.ToString(), MessageBoxButtons.OK);
                        }
                        finally
                        {
                            MonitorFiles(true);
                        }
                        break;
                }

                SelectedSettingInfoList = appliedList;

                if (DialogMode != DialogModeEnum.Modeless)
                {
                    // Explicit always closes with OK. Other modes close with OK when
                    // m_holdingSelect is set or settings were applied, and otherwise with Cancel,
                    // for example Select with nothing chosen.
                    if (DialogMode == DialogModeEnum.Explicit || m_holdingSelect || (SelectedSettingInfoList != null && SelectedSettingInfoList.Count > 0))
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    else
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
            finally
            {
                Cursor.Current = preCur;
            }
        }

        /// <summary>
        /// Execute Implicit mapping the signal list
        /// </summary>
        /// <param name="modelCore"></param>
        /// <param name="targetSettingList"></param>
        public bool ImplicitMapping(Core modelCore, List<SettingInfo> targetSettingList, out List<string> out_akaItems, out List<string> out_aliasItems)
        {
            // Runs the mapping with editFlg false and forceMapping true, so the assign form is not
            // shown. Its FileItem outputs are turned into lists of names, and a null output
            // becomes an empty list.
            List<BaseManager.FileItem> out_akaItemObj;
            List<BaseManager.FileItem> out_aliasItemObj;
            var result = ImplicitMapping(modelCore, targetSettingList, out out_akaItemObj, out out_aliasItemObj, false, true);
            out_akaItems = (out_akaItemObj == null) ? new List<string>() : out_akaItemObj.Select(x => x.Name).ToList();
            out_aliasItems = (out_aliasItemObj == null) ? new List<string>() : out_aliasItemObj.Select(x => x.Name).ToList();
            return result;
        }

        /// <summary>
        /// Execute Implicit mapping the signal list
        /// </summary>
        /// <param name="modelCore"></param>
        /// <param name="targetSettingList"></param>
        private bool ImplicitMapping(Core modelCore, List<SettingInfo> targetSettingList, out List<BaseManager.FileItem> out_akaItems, out List<BaseManager.FileItem> out_aliasItems, bool editFlg, bool forceMapping, List<string> duplicateList = null)
        {
            // Both out lists stay null unless the mapping succeeds. Settings without a channel
            // name are collected to receive channels. Settings that already have one are sent to
            // the assign form only when editFlg is set.
            out_akaItems = null;
            out_aliasItems = null;
            List<SettingInfo> unMappedSettingInfoList = new List<SettingInfo>();
            List<SettingInfo> assignedSettingInfoList = new List<SettingInfo>();
            foreach (SettingInfo info in targetSettingList)
            {
                if (string.IsNullOrEmpty(info.ChannelName))
                {
                    unMappedSettingInfoList.Add(info);
                }
                else
                {
                    if (editFlg)
                    {
                        assignedSettingInfoList.Add(info);
                    }
                }
            }

            // With nothing unmapped and editFlg false, there is nothing to assign and the call
            // succeeds.
            if (unMappedSettingInfoList.Count < 1 && !editFlg)
            {
                return true;
            }

            // One free channel is requested per unmapped setting. With 10 unmapped and 7
            // available, shortage is 3, the user sees the message and the call fails.
            List<string> availableChannelList = modelCore.GetAvailableChannelList(unMappedSettingInfoList.Count);
            int shortage = unMappedSettingInfoList.Count - availableChannelList.Count;
            if (shortage > 0)
            {
                MessageBox.Show(modelCore.DriverName + ":" + "There are not enough available reserved calneNix channels" + ". " + "Over: " + shortage + " channels" + System.Environment.NewLine + "Please increase the number of reserved channels in Test Manager.");
                return false;
            }

            List<SettingInfo> updateInfoList = new List<SettingInfo>();
            // The i-th unmapped setting is copied with the i-th available channel and MapStatus
            // None. The targets themselves are only changed after success.
            for (int i = 0; i < unMappedSettingInfoList.Count; i++)
            {
                SettingInfo itemSetting = new SettingInfo(unMappedSettingInfoList[i])
                {
                    ChannelName = availableChannelList[i],
                    CustomerName = unMappedSettingInfoList[i].CustomerName,
                    Alias = unMappedSettingInfoList[i].Alias,
                    Unit = unMappedSettingInfoList[i].Unit,
                    HighEU = unMappedSettingInfoList[i].HighEU,
                    LowEU = unMappedSettingInfoList[i].LowEU,
                    MapStatus = MapStatusEnum.None
                };
                updateInfoList.Add(itemSetting);
            }
            // The history limit is checked on the core's current settings plus the new copies,
            // before the assign form opens.
            List<SettingInfo> integrateStratusList = new List<SettingInfo>(modelCore.AllSigParamSettingInfoList.Values);
            integrateStratusList.AddRange(updateInfoList);
            if (CheckSigSigHistoryMaxLimit(modelCore, integrateStratusList))
            {
                return false;
            }

            // Default customer names and aliases are set only on the newly mapped copies. Copies
            // of already mapped settings are appended afterwards, so they keep their names.
            modelCore.SetDefaultCustomerNameAlias(updateInfoList, duplicateList);
            foreach (SettingInfo settingInfo in assignedSettingInfoList)
            {
                updateInfoList.Add(new SettingInfo(settingInfo));
            }

            // previousHistoryCount measures the core as it is, and settingHistoryCount measures
            // updateInfoList before editing. After the form runs, total = previous + additional -
            // setting. For example, 90 + 15 - 10 gives 95, which must not exceed
            // SignalHistoryMaxCount.
            int previousHistoryCount, settingHistoryCount;
            modelCore.CheckSignalHistoryMaximumCount(out previousHistoryCount);
            modelCore.CheckSignalHistoryMaximumCount(updateInfoList, out settingHistoryCount);
            bool result = false;
            if (updateInfoList.Count > 0 || editFlg)
            {
                m_assignForm = new CustomerNameAssignForm(modelCore.DriverName, modelCore.AkaFileManager, updateInfoList, duplicateList);
                var initRet = m_assignForm.Init();
                // Init returning true is treated as failure, and the method returns false.
                if (initRet)
                {
                    return false;
                }
                // The dialog is shown again until the history total fits within
                // SignalHistoryMaxCount or the user leaves with something other than OK. With
                // forceMapping the dialog is not shown and its processing runs directly, so a
                // failed check ends the loop.
                while (true)
                {
                    if (forceMapping || m_assignForm.ShowDialog(this) == DialogResult.OK)
                    {
                        if (forceMapping)
                        {
                            m_assignForm.DoProcess();
                        }
                        int additionalHistoryCount;
                        modelCore.CheckSignalHistoryMaximumCount(updateInfoList, out additionalHistoryCount);
                        int totalHistoryCount = previousHistoryCount + additionalHistoryCount - settingHistoryCount;
                        if (totalHistoryCount <= modelCore.SignalHistoryMaxCount)
                        {
                            result = true;
                            break;
                        }
                        else
                        {
                            MessageBox.Show(string.Format(Resources.ERROR_EXCEEDHISTORYCOUNT, totalHistoryCount, modelCore.SignalHistoryMaxCount), modelCore.DriverName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            if (forceMapping)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // The aka and alias items are read from the form before it is disposed and set to
                // null.
                if (result)
                {
                    out_akaItems = m_assignForm.AkaItems;
                    out_aliasItems = m_assignForm.AliasItems;
                }
                m_assignForm.Dispose();
                m_assignForm = null;
                if (result)
                {
                    // Each copy is written back to the first target whose Name matches, field by
                    // field. Then the core's full setting list is updated with the copies.
                    foreach (SettingInfo assignedInfo in updateInfoList)
                    {
                        SettingInfo siginfo = targetSettingList.Find(x => x.Name == assignedInfo.Name);
                        if (siginfo != null)
                        {
                            siginfo.Alias = assignedInfo.Alias;
                            siginfo.ChannelName = assignedInfo.ChannelName;
                            siginfo.CustomerName = assignedInfo.CustomerName;
                            siginfo.Description = assignedInfo.Description;
                            siginfo.Unit = assignedInfo.Unit;
                            siginfo.TimeHistory = assignedInfo.TimeHistory;
                        }
                    }
                    modelCore.UpdateAllSettingInfoList(updateInfoList.ToArray());
                }
            }
            else
            {
                //No need mapping because all of selected signals are already mapped
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Only user closes are handled here. For a Modeless dialog with apply enabled, the user is
        /// asked first. Cancel keeps the form open, Yes runs DoProcess and No closes without
        /// applying.
        /// </summary>
        private void MappingDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                if (DialogMode == DialogModeEnum.Modeless && m_funcManager.ApplyFunc && buttonApply.Enabled)
                {
                    DialogResult result = MessageBox.Show(this, "Would you like to apply the changes before closing dialog?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                    else if (result == DialogResult.Yes)
                    {
                        DoProcess();
                    }
                }

                // These steps run even when the close was cancelled above. The current grid is
                // scrolled to its focused row, its selection is cleared, and the app config is
                // saved.
                var curTabPage = m_signalParamTabControl.SelectedTab;
                GridView currentGridView = null;
                if (curTabPage == m_signalTabPage)
                {
                    currentGridView = m_signalGridView;
                }
                else if (curTabPage == m_paramTabPage)
                {
                    currentGridView = m_paramGridView;
                }
                else if (curTabPage == m_systemTabPage)
                {
                    currentGridView = m_systemParamGridView;
                }

                if (currentGridView != null)
                {
                    currentGridView.TopRowIndex = currentGridView.FocusedRowHandle;
                    GridViewClearSelections(currentGridView, false);
                }
                SaveAppConfig();
            }
            else if (e.CloseReason == CloseReason.None)
            {
                e.Cancel = true;
            }
        }
    }
}
