/*
 * Drives the mapping form's grids. It lays out the columns of the subsystem tree and of the block,
 * signal, parameter, system-parameter, all-items and holding grids. It then chains filters:
 * focusing a tree node switches to the model core of that node's root and filters blocks by
 * subsystem, which in turn filters signals and parameters by SysIdx. Selecting blocks then filters
 * signals and parameters by BlkIdx, and selecting signal or parameter rows fills the property
 * grid. The shared flag m_suspendUpdating makes the event handlers return early while filters or
 * the model core are being changed by code, so those changes do not trigger the handlers again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using NordaTec.TcNgi.Components.InfoFileAccessor;
using NordaTec.TcNgi.Components.InfoListAccessor;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using static Model.Map;
using Model.Properties;

namespace Model
{
    public partial class MappingForm : Form
    {
        /// <summary>
        /// Fixes captions, order and visibility once per grid. In each loop, a column not matched
        /// by name is hidden, and the Index or SubSysIdx columns are shown at position 0 only when
        /// m_funcManager.DebugFunc is set. Columns hidden here, such as SubSysIdx, SysIdx and
        /// BlkIdx, are still looked up by name later as filter targets.
        /// </summary>
        private void InitializeColumnSettings()
        {
            // BeginUpdate and EndUpdate bracket each grid's changes so that the grid redraws once
            // after all of its columns are set.
            m_subSystemTreeList.BeginUpdate();
            foreach (TreeListColumn column in m_subSystemTreeList.Columns)
            {
                if (column.FieldName == "Name")
                {
                    column.Caption = Resources.BLOCKNAME;
                    column.VisibleIndex = 1;
                }
                else if (m_funcManager.DebugFunc && column.FieldName == "SubSysIdx")
                {
                    column.Caption = Resources.RemoteIndex;
                    column.VisibleIndex = 0;
                }
                else
                {
                    column.Visible = false;
                }
            }
            m_subSystemTreeList.EndUpdate();

            m_blockGridView.BeginUpdate();
            m_blockGridView.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DevExpress.Utils.DefaultBoolean.True;
            // This runs before the loop below, so the width goes to whichever column is visible
            // first at this moment, not necessarily the one the loop later places at index 0.
            m_blockGridView.VisibleColumns[0].Width = 30;
            foreach (GridColumn column in m_blockGridView.Columns)
            {
                if (column.FieldName == "SLName")
                {
                    column.Caption = Resources.BLOCKNAME;
                    column.VisibleIndex = 1;
                }
                else if (column.FieldName == "Type")
                {
                    column.VisibleIndex = 2;
                }
                else if (m_funcManager.DebugFunc && column.FieldName == "Index")
                {
                    column.VisibleIndex = 0;
                }
                else
                {
                    column.Visible = false;
                }
            }
            GridColumn typeColumn = m_blockGridView.Columns["Type"];
            if (typeColumn != null)
            {
                // This fixed filter drops rows whose Type is 'SubSystem', so subsystems appear
                // only in the tree. It sits on the Type column, while FilterbySubSystem later
                // filters the SubSysIdx column, and the grid applies both filters together.
                typeColumn.FilterInfo = new ColumnFilterInfo("[Type] <> 'SubSystem'");
            }
            m_blockGridView.EndUpdate();

            m_signalGridView.BeginUpdate();
            foreach (GridColumn column in m_signalGridView.Columns)
            {
                if (column.FieldName == "Identifier")
                {
                    column.Caption = Resources.MODELNAME;
                    column.VisibleIndex = 1;
                }
                else if (column.FieldName == "SigLabel")
                {
                    column.VisibleIndex = 2;
                }
                else if (m_funcManager.DebugFunc && column.FieldName == "Index")
                {
                    column.VisibleIndex = 0;
                }
                else
                {
                    column.Visible = false;
                }
            }
            m_signalGridView.EndUpdate();

            m_paramGridView.BeginUpdate();
            foreach (GridColumn column in m_paramGridView.Columns)
            {
                if (column.FieldName == "Identifier")
                {
                    column.Caption = Resources.MODELNAME;
                    column.VisibleIndex = 1;
                }
                else if (m_funcManager.DebugFunc && column.FieldName == "Index")
                {
                    column.VisibleIndex = 0;
                }
                else
                {
                    column.Visible = false;
                }
            }
            m_paramGridView.EndUpdate();

            m_systemParamGridView.BeginUpdate();
            foreach (GridColumn column in m_systemParamGridView.Columns)
            {
                if (column.FieldName == "Name")
                {
                    column.Caption = Resources.CAPTION_NAME;
                    column.VisibleIndex = 1;
                }
                else if (column.FieldName == "Type")
                {
                    // Only the Type column of the system-parameter grid is given left-aligned cell
                    // text.
                    column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                    column.VisibleIndex = 2;
                }
                else if (m_funcManager.DebugFunc && column.FieldName == "Index")
                {
                    column.VisibleIndex = 0;
                }
                else
                {
                    column.Visible = false;
                }
            }
            m_systemParamGridView.EndUpdate();

            // An image combo box editor shows each map status as an icon. Each item's ImageIndex
            // must match the order of the AddImage calls, so None is image 0 and RDBErr is image
            // 4. Enum.Parse of a value's own name gives that value back, so each Description is
            // simply the enum name, such as "Defined". The editor is registered with
            // m_allGridControl but is also assigned to the holding grid's MapStatus column below.
            RepositoryItemImageComboBox mapStatusImageComboBox = new RepositoryItemImageComboBox();
            m_allGridControl.RepositoryItems.Add(mapStatusImageComboBox);
            DevExpress.Utils.ImageCollection mapStatusImage = new DevExpress.Utils.ImageCollection();
            mapStatusImage.AddImage(Resources.LinkErrorNoneIcon.ToBitmap());
            mapStatusImage.AddImage(Resources.LinkErrorDefinedIcon.ToBitmap());
            mapStatusImage.AddImage(Resources.LinkErrorConnectedIcon.ToBitmap());
            mapStatusImage.AddImage(Resources.LinkErrorModelIcon.ToBitmap());
            mapStatusImage.AddImage(Resources.LinkErrorRDBIcon.ToBitmap());
            mapStatusImageComboBox.SmallImages = mapStatusImage;
            mapStatusImageComboBox.Items.Add(new ImageComboBoxItem
            {
                Description = Enum.Parse(typeof(MapStatusEnum), MapStatusEnum.None.ToString()).ToString(),
                Value = MapStatusEnum.None,
                ImageIndex = 0
            });
            mapStatusImageComboBox.Items.Add(new ImageComboBoxItem
            {
                Description = Enum.Parse(typeof(MapStatusEnum), MapStatusEnum.Defined.ToString()).ToString(),
                Value = MapStatusEnum.Defined,
                ImageIndex = 1
            });
            mapStatusImageComboBox.Items.Add(new ImageComboBoxItem
            {
                Description = Enum.Parse(typeof(MapStatusEnum), MapStatusEnum.Connected.ToString()).ToString(),
                Value = MapStatusEnum.Connected,
                ImageIndex = 2
            });
            mapStatusImageComboBox.Items.Add(new ImageComboBoxItem
            {
                Description = Enum.Parse(typeof(MapStatusEnum), MapStatusEnum.ModelErr.ToString()).ToString(),
                Value = MapStatusEnum.ModelErr,
                ImageIndex = 3
            });
            mapStatusImageComboBox.Items.Add(new ImageComboBoxItem
            {
                Description = Enum.Parse(typeof(MapStatusEnum), MapStatusEnum.RDBErr.ToString()).ToString(),
                Value = MapStatusEnum.RDBErr,
                ImageIndex = 4
            });
            mapStatusImageComboBox.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;

            // This works the same way for eRemoteType: image 0 (the "none" link icon) through
            // image 4 (system set) pair with None, Signal, Parameter, SystemGet and SystemSet in
            // that order.
            RepositoryItemImageComboBox typeImageComboBox = new RepositoryItemImageComboBox();
            m_allGridControl.RepositoryItems.Add(typeImageComboBox);
            DevExpress.Utils.ImageCollection eTypeImage = new DevExpress.Utils.ImageCollection();
            eTypeImage.AddImage(Resources.LinkErrorNoneIcon.ToBitmap());
            eTypeImage.AddImage(Resources.SignalIcon.ToBitmap());
            eTypeImage.AddImage(Resources.ParamIcon.ToBitmap());
            eTypeImage.AddImage(Resources.SysGetIcon.ToBitmap());
            eTypeImage.AddImage(Resources.SysSetICon.ToBitmap());
            typeImageComboBox.SmallImages = eTypeImage;
            typeImageComboBox.Items.Add(new ImageComboBoxItem
            {
                Description = Enum.Parse(typeof(eRemoteType), eRemoteType.None.ToString()).ToString(),
                Value = eRemoteType.None,
                ImageIndex = 0
            });
            typeImageComboBox.Items.Add(new ImageComboBoxItem
            {
                Description = Enum.Parse(typeof(eRemoteType), eRemoteType.Signal.ToString()).ToString(),
                Value = eRemoteType.Signal,
                ImageIndex = 1
            });
            typeImageComboBox.Items.Add(new ImageComboBoxItem
            {
                Description = Enum.Parse(typeof(eRemoteType), eRemoteType.Parameter.ToString()).ToString(),
                Value = eRemoteType.Parameter,
                ImageIndex = 2
            });
            typeImageComboBox.Items.Add(new ImageComboBoxItem
            {
                Description = Enum.Parse(typeof(eRemoteType), eRemoteType.SystemGet.ToString()).ToString(),
                Value = eRemoteType.SystemGet,
                ImageIndex = 3
            });
            typeImageComboBox.Items.Add(new ImageComboBoxItem
            {
                Description = Enum.Parse(typeof(eRemoteType), eRemoteType.SystemSet.ToString()).ToString(),
                Value = eRemoteType.SystemSet,
                ImageIndex = 4
            });
            typeImageComboBox.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;

            // These steps are skipped while the grid has no columns yet. Once it has columns, the
            // lookups by name below expect every named field to exist.
            if (m_allGridView.Columns.Count > 0)
            {
                m_allGridView.BeginUpdate();
                // Every column is hidden first, so that the VisibleIndex assignments below alone
                // decide which columns show and in what relative order.
                foreach (GridColumn column in m_allGridView.Columns)
                {
                    column.Visible = false;
                }
                // A driver-name column is only needed when more than one model core is loaded;
                // with a single core it stays hidden.
                if (ModelCoreList.Count > 1)
                {
                    GridColumn driverNameColumn = m_allGridView.Columns["DriverName"];
                    driverNameColumn.VisibleIndex = 1;
                    driverNameColumn.Width = 30;
                }
                // MapStatus uses the status icon editor. When MappingInfoFunc is off, this column,
                // and Alias, CustomerName and ChannelName below, stay hidden.
                if (m_funcManager.MappingInfoFunc)
                {
                    GridColumn mapStatusColumn = m_allGridView.Columns["MapStatus"];
                    mapStatusColumn.VisibleIndex = 2;
                    mapStatusColumn.ColumnEdit = mapStatusImageComboBox;
                    mapStatusColumn.Width = 10;
                }
                GridColumn allTypeColumn = m_allGridView.Columns["Type"];
                allTypeColumn.VisibleIndex = 3;
                allTypeColumn.ColumnEdit = typeImageComboBox;
                allTypeColumn.Width = 5;
                m_allGridView.Columns["Name"].VisibleIndex = 4;
                GridColumn sigLabel = m_allGridView.Columns["SigLabel"];
                sigLabel.VisibleIndex = 5;
                sigLabel.Width = 30;

                if (m_funcManager.MappingInfoFunc)
                {
                    m_allGridView.Columns["Alias"].VisibleIndex = 6;
                    m_allGridView.Columns["CustomerName"].VisibleIndex = 7;
                    m_allGridView.Columns["ChannelName"].VisibleIndex = 8;
                }
                // In debug mode RemoteIndex is placed at position 0, to the left of DriverName at
                // 1.
                if (m_funcManager.DebugFunc)
                {
                    GridColumn remoteIndex = m_allGridView.Columns["RemoteIndex"];
                    remoteIndex.VisibleIndex = 0;
                    remoteIndex.Width = 30;
                }

                m_allGridView.EndUpdate();
            }
            // The holding grid does not hide every column in all cases. Its columns are hidden
            // first only when MappingInfoFunc is off. When MappingInfoFunc is on, columns not
            // named below keep their current visibility.
            if (m_holdingGridView.Columns.Count > 0)
            {
                m_holdingGridView.BeginUpdate();
                if (!m_funcManager.MappingInfoFunc)
                {
                    foreach (GridColumn column in m_holdingGridView.Columns)
                    {
                        column.Visible = false;
                    }
                }

                GridColumn channelTypeColumn = m_holdingGridView.Columns["ChannelType"];
                // ChannelType is made read-only, but its visibility is left as it is.
                channelTypeColumn.OptionsColumn.AllowEdit = false;

                var remoteIndex = m_holdingGridView.Columns["RemoteIndex"];
                if (m_funcManager.DebugFunc)
                {
                    remoteIndex.OptionsColumn.AllowEdit = false;
                    remoteIndex.VisibleIndex = 0;
                }
                else
                {
                    // RemoteIndex is hidden explicitly because the hide-all loop above does not
                    // run when MappingInfoFunc is on.
                    remoteIndex.Visible = false;
                }

                if (m_funcManager.MappingInfoFunc)
                {
                    var mapStatusColumn = m_holdingGridView.Columns["MapStatus"];
                    mapStatusColumn.OptionsColumn.AllowEdit = false;
                    mapStatusColumn.VisibleIndex = 1;
                    mapStatusColumn.ColumnEdit = mapStatusImageComboBox;
                    mapStatusColumn.Width = 10;
                }

                var typeColumn1 = m_holdingGridView.Columns["Type"];
                // Type, DriverName, Name and SigLabel are made read-only. Alias, CustomerName,
                // ChannelName and Unit keep their existing AllowEdit setting.
                typeColumn1.OptionsColumn.AllowEdit = false;
                typeColumn1.VisibleIndex = 2;
                typeColumn1.ColumnEdit = typeImageComboBox;
                typeColumn1.Width = 5;
                var driverName = m_holdingGridView.Columns["DriverName"];
                driverName.OptionsColumn.AllowEdit = false;
                driverName.VisibleIndex = 3;
                var name = m_holdingGridView.Columns["Name"];
                name.OptionsColumn.AllowEdit = false;
                name.VisibleIndex = 4;
                var sigLabel = m_holdingGridView.Columns["SigLabel"];
                sigLabel.OptionsColumn.AllowEdit = false;
                sigLabel.VisibleIndex = 5;

                if (m_funcManager.MappingInfoFunc)
                {
                    var alias = m_holdingGridView.Columns["Alias"];
                    alias.VisibleIndex = 6;
                    var customerName = m_holdingGridView.Columns["CustomerName"];
                    customerName.VisibleIndex = 7;
                    var channelName = m_holdingGridView.Columns["ChannelName"];
                    channelName.VisibleIndex = 8;
                    var unit = m_holdingGridView.Columns["Unit"];
                    unit.VisibleIndex = 9;
                }
                m_holdingGridView.EndUpdate();
            }
        }
        /// <summary>
        /// A subSysIdx above -1 filters blocks to that subsystem. It then finds the SysIdx of the
        /// subsystem's first block in the current driver's BlockDataTable and filters signals and
        /// parameters to that SysIdx. For example, subSysIdx 3 whose first block row has SysIdx 7
        /// leaves blocks with SubSysIdx 3 and signals and parameters with SysIdx 7. Any value of -1
        /// or below clears the block filter and hides signal and parameter rows whose SysIdx is -1.
        /// </summary>
        private void FilterbySubSystem(int subSysIdx)
        {
            // The flag stays set while the block filter changes, so that selection events raised
            // by the refiltered block grid return early instead of refiltering signals by block
            // midway.
            m_suspendUpdating = true;
            m_blockGridView.BeginDataUpdate();
            if (subSysIdx > -1)
            {
                GridColumn subSystemIndexColumn = m_blockGridView.Columns["SubSysIdx"];
                if (subSystemIndexColumn != null)
                {
                    subSystemIndexColumn.FilterInfo =
                        new ColumnFilterInfo(subSystemIndexColumn, subSysIdx);
                }
                // If Select finds no row, or its array is not a BlockInfoRow[] so that the as-cast
                // gives null, sysIdx stays -2. The signal and parameter grids then show only rows
                // whose SysIdx is -2.
                ModelInfoDataSet.BlockInfoRow[] row = (ModelCoreList[m_currentDriverName].ModelBasicInfo.BlockDataTable.Select(string.Format("SubSysIdx = {0}", subSysIdx)) as ModelInfoDataSet.BlockInfoRow[]);
                int sysIdx = -2;
                if (row != null)
                {
                    if (row.Length > 0)
                    {
                        sysIdx = row.First().SysIdx;
                    }
                }

                GridColumn signalSubSysIdxColumn = m_signalGridView.Columns["SysIdx"];
                if (signalSubSysIdxColumn != null)
                {
                    signalSubSysIdxColumn.FilterInfo = new ColumnFilterInfo(signalSubSysIdxColumn, sysIdx);
                }
                GridColumn paramSubSysIdxColumn = m_paramGridView.Columns["SysIdx"];
                if (paramSubSysIdxColumn != null)
                {
                    paramSubSysIdxColumn.FilterInfo = new ColumnFilterInfo(paramSubSysIdxColumn, sysIdx);
                }
            }
            else
            {
                GridColumn subSystemIndexColumn = m_blockGridView.Columns["SubSysIdx"];
                if (subSystemIndexColumn != null)
                {
                    subSystemIndexColumn.ClearFilter();
                }

                // This builds the criteria "[SysIdx] <> -1". Any earlier equality filter is
                // cleared before it is set.
                string filterInfo = string.Format("[{0}] <> {1}", "SysIdx", "-1");
                GridColumn signalSubSysIdxColumn = m_signalGridView.Columns["SysIdx"];
                if (signalSubSysIdxColumn != null)
                {
                    signalSubSysIdxColumn.ClearFilter();
                    signalSubSysIdxColumn.FilterInfo = new ColumnFilterInfo(filterInfo);
                }
                GridColumn paramSubSysIdxColumn = m_paramGridView.Columns["SysIdx"];
                if (paramSubSysIdxColumn != null)
                {
                    paramSubSysIdxColumn.ClearFilter();
                    paramSubSysIdxColumn.FilterInfo = new ColumnFilterInfo(filterInfo);
                }
            }
            m_blockGridView.EndDataUpdate();

            m_suspendUpdating = false;

            // The block selection is restored after the flag is cleared, so that any
            // SelectionChanged event these calls raise reaches m_blockGridView_SelectionChanged
            // and refilters by block. m_blockSelectAll is taken in
            // m_subSystemTreeList_FocusedNodeChanged before the filter changes, so a "select all"
            // choice carries over to the blocks of the new subsystem.
            if (m_blockSelectAll)
            {
                m_blockGridView.SelectAll();
            }
            else
            {
                m_blockGridView.ClearSelection();
            }
        }

        /// <summary>
        /// ブロックインデックスによるフィルタ
        /// </summary>
        private void FilterbyBlock(int[] blockIndexes)
        {
            // There are three cases. When every visible block row is selected, the BlkIdx filters
            // are cleared; this includes a block grid with zero rows, since zero equals zero. When
            // some blocks are selected, the filter is an OR of equalities. When none are selected,
            // the filter is BlkIdx = -1. The system-parameter grid is refreshed and its selection
            // cleared here, but it is not filtered.
            m_signalGridView.BeginDataUpdate();
            m_paramGridView.BeginDataUpdate();
            m_systemParamGridView.BeginDataUpdate();
            if (m_blockGridView.SelectedRowsCount != m_blockGridView.RowCount)
            {
                if (blockIndexes != null && 0 < blockIndexes.Length)
                {
                    string filterinfo = string.Empty;
                    // For blockIndexes [1, 4] this builds "[BlkIdx] = 1 OR [BlkIdx] = 4". The
                    // separator is added before each term except the first.
                    foreach (int blockIndex in blockIndexes)
                    {
                        if (!string.Equals(filterinfo, string.Empty))
                        {
                            filterinfo += " OR ";
                        }
                        filterinfo += string.Format("[{0}] = {1}", "BlkIdx", blockIndex);
                    }

                    GridColumn signalBlockIndexColumn = m_signalGridView.Columns["BlkIdx"];
                    if (signalBlockIndexColumn != null)
                    {
                        signalBlockIndexColumn.FilterInfo = new ColumnFilterInfo(filterinfo);
                    }
                    GridColumn paramBlockIndexColumn = m_paramGridView.Columns["BlkIdx"];
                    if (paramBlockIndexColumn != null)
                    {
                        paramBlockIndexColumn.FilterInfo = new ColumnFilterInfo(filterinfo);
                    }
                }
                else
                {
                    GridColumn signalBlockIndexColumn = m_signalGridView.Columns["BlkIdx"];
                    if (signalBlockIndexColumn != null)
                    {
                        signalBlockIndexColumn.FilterInfo = new ColumnFilterInfo(signalBlockIndexColumn, -1);
                    }
                    GridColumn paramBlockIndexColumn = m_paramGridView.Columns["BlkIdx"];
                    if (paramBlockIndexColumn != null)
                    {
                        paramBlockIndexColumn.FilterInfo = new ColumnFilterInfo(paramBlockIndexColumn, -1);
                    }
                }
            }
            else
            {
                GridColumn signalBlockIndexColumn = m_signalGridView.Columns["BlkIdx"];
                if (signalBlockIndexColumn != null)
                {
                    signalBlockIndexColumn.ClearFilter();
                }
                GridColumn paramBlockIndexColumn = m_paramGridView.Columns["BlkIdx"];
                if (paramBlockIndexColumn != null)
                {
                    paramBlockIndexColumn.ClearFilter();
                }
            }
            m_signalGridView.EndDataUpdate();
            m_paramGridView.EndDataUpdate();
            m_systemParamGridView.EndDataUpdate();
            // Selections are cleared only after EndDataUpdate, so that they apply to the newly
            // filtered rows.
            GridViewClearSelections(m_signalGridView, false);
            GridViewClearSelections(m_paramGridView, false);
            GridViewClearSelections(m_systemParamGridView, false);
        }

        /// <summary>
        /// The handler walks up from the focused node to its root, reads the driver name from the
        /// root's Name cell and switches to that model core. It then filters by the focused node's
        /// subsystem.
        /// </summary>
        private void m_subSystemTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (m_suspendUpdating == true)
            {
                return;
            }

            Cursor cursorDefault = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            if (e != null && e.Node != null)
            {
                TreeListNode rootNode = e.Node;
                if (rootNode != null)
                {
                    while (rootNode.ParentNode != null)
                    {
                        rootNode = rootNode.ParentNode;
                    }
                    string driverName = rootNode.GetValue(m_subSystemTreeList.Columns["Name"]).ToString();
                    // The flag is raised around SwitchModelCore so that grid events it causes
                    // return early in the handlers of this form.
                    m_suspendUpdating = true;
                    SwitchModelCore(driverName);
                    m_suspendUpdating = false;
                }
            }
            //入/出力情報の表示行単位で選択されているかチェック
            if (m_blockGridView.RowCount > 0)
            {
                // This records whether the user had all block rows selected, before the filter
                // changes the rows. With no block rows, the previous value is kept.
                if (m_blockGridView.SelectedRowsCount == m_blockGridView.RowCount)
                {
                    m_blockSelectAll = true;
                }
                else
                {
                    m_blockSelectAll = false;
                }
            }

            int subSysIdx = -1;
            if (e.Node != null)
            {
                // A node whose Tag is not a SubSystemInfoRow leaves subSysIdx at -1, which shows
                // all blocks.
                ModelInfoDataSet.SubSystemInfoRow subSystemRow = e.Node.Tag as ModelInfoDataSet.SubSystemInfoRow;
                if (subSystemRow != null)
                {
                    subSysIdx = subSystemRow.Index;
                }
            }
            FilterbySubSystem(subSysIdx);
            m_signalGridView.TopRowIndex = -1;
            m_paramGridView.TopRowIndex = -1;
            m_systemParamGridView.TopRowIndex = -1;
            Cursor.Current = cursorDefault;
        }

        /// <summary>
        /// The handler turns the selected row handles into block Index values. Each handle is
        /// mapped to its data-source row index, and that index is read from the current driver's
        /// BlockDataTable. This assumes the block grid is bound to that table, so that the
        /// data-source index addresses the same row there.
        /// </summary>
        private void m_blockGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_suspendUpdating == true)
            {
                return;
            }

            Cursor cursorDefault = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            GridView blockGridView = sender as GridView;
            int[] rowHandles = blockGridView.GetSelectedRows();
            int[] blockIndexes = new int[rowHandles.Length];
            for (int i = 0; i < rowHandles.Length; i++)
            {
                int dataRowIndex = blockGridView.GetDataSourceRowIndex(rowHandles[i]);
                ModelInfoDataSet.BlockInfoRow blockInfoRow = ModelCoreList[m_currentDriverName].ModelBasicInfo.BlockDataTable[dataRowIndex];
                blockIndexes[i] = blockInfoRow.Index;
            }
            FilterbyBlock(blockIndexes);
            
            Cursor.Current = cursorDefault;
        }

        private void GridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_suspendUpdating == true)
            {
                return;
            }
            SigParamRowChanged(sender);
        }

        private void GridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (m_suspendUpdating == true)
            {
                return;
            }
            // In multi-select mode, focus changes are ignored and GridView_SelectionChanged drives
            // the update instead.
            if (m_multiSelect) return;
            SigParamRowChanged(sender);
        }

        /// <summary>
        /// The detail view copies its parent's MultiSelect setting. When multi-select is on, the
        /// parent's selection is cleared so that only the detail rows feed the property grid.
        /// </summary>
        private void DetailGridView_GotFocus(object sender, EventArgs e)
        {
            GridView detailGridView = sender as GridView;
            GridView gridView = detailGridView.ParentView as GridView;
            if (detailGridView.OptionsSelection.MultiSelect != gridView.OptionsSelection.MultiSelect)
            {
                detailGridView.OptionsSelection.MultiSelect = gridView.OptionsSelection.MultiSelect;
            }
            if (gridView.OptionsSelection.MultiSelect)
            {
                GridViewClearSelection(gridView);
            }
            SigParamRowChanged(sender);
        }

        /// <summary>
        /// A double-click on a row with a detail view toggles its "Elements" detail. On any other
        /// row, it either adds the selection to the holding list or runs DoProcess. Any exception
        /// is caught and discarded.
        /// </summary>
        private void GridView_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                GridView gridView = sender as GridView;
                int[] targetRows = gridView.GetSelectedRows();
                if (targetRows.Length < 1) return;
                // Only the first selected row is considered.
                int targetIndex = targetRows.First();
                if (HasDetailView(gridView, targetIndex))
                {
                    if (gridView.GetVisibleDetailView(targetIndex) as GridView == null)
                    {
                        gridView.ExpandMasterRow(targetIndex, "Elements");
                    }
                    else
                    {
                        gridView.CollapseMasterRow(targetIndex);
                    }
                }
                else
                {
                    // Holding takes priority: it applies when the hold function is enabled and
                    // either MapFunc is set, holdings already exist, or m_holdingSelect is set.
                    // DoProcess runs only when nothing is held.
                    if (m_funcManager.HoldFunc && (m_funcManager.MapFunc || m_holdingSettingInfoList.Count > 0 || m_holdingSelect))
                    {
                        AddHoldingSettingInfoList(gridView.GridControl);
                    }
                    else if (m_funcManager.OKCancelFunc && m_holdingSettingInfoList.Count == 0)
                    {
                        DoProcess();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The handler acts only when the sender view belongs to the grid control on the tab
        /// currently selected, so events from hidden tabs or unrelated views are ignored. It then
        /// sets the OK button and fills the property grid from the view's selected settings.
        /// </summary>
        private void SigParamRowChanged(object sender)
        {
            GridView targetView = sender as GridView;
            try
            {
                if (m_signalGridControl.Views.Contains(targetView))
                {
                    if (m_signalParamTabControl.SelectedTab != m_signalTabPage)
                    {
                        return;
                    }
                }
                else if (m_paramGridControl.Views.Contains(targetView))
                {
                    if (m_signalParamTabControl.SelectedTab != m_paramTabPage)
                    {
                        return;
                    }
                }
                else if(m_systemParamGridControl.Views.Contains(targetView))
                {
                    if (m_signalParamTabControl.SelectedTab != m_systemTabPage)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }

                List<SettingInfo> settingInfoList = GetSelectedSettingInfoList(targetView, false);
                // The OK button is turned off only when the selection is empty and the holding
                // list is also empty. With holdings present, it keeps its current state.
                if ((settingInfoList != null && settingInfoList.Count > 0) || m_holdingSelect)
                {
                    ChangeButtonOKEnable(true);
                }
                else
                {
                    if (m_holdingSettingInfoList.Count < 1)
                    {
                        ChangeButtonOKEnable(false);
                    }
                }

                if (settingInfoList != null)
                {
                    UpdateSettingInfoPropetyGrid(settingInfoList.ToArray());
                }
                else
                {
                    UpdateSettingInfoPropetyGrid(null);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// With null or no settings, the property grid is cleared and the hint label is shown.
        /// Otherwise each setting is wrapped in a display class before it is shown.
        /// </summary>
        private void UpdateSettingInfoPropetyGrid(SettingInfo[] settings)
        {
            List<SettingInfo> selectedObjects = new List<SettingInfo>();
            if (settings == null || settings.Length < 1)
            {
                m_propertyGridControl.SelectedObjects = null;
                m_selectLabel.Visible = true;
                return;
            }
            m_selectLabel.Visible = false;

            foreach (SettingInfo setting in settings)
            {
                SettingInfo settingInfo = null;
                // The checks run in order. With MappingInfoFunc off, every setting gets
                // SettingInfoHideMapping. A VirtualString channel then wins over the remote type.
                // Signal and SystemGet get their own classes, and every other type, including
                // Parameter, SystemSet and None, falls to SettingInfoRealParam.
                if (m_funcManager.MappingInfoFunc == false)
                {
                    settingInfo = new SettingInfoHideMapping(setting);
                }
                else if (setting.ChannelType == ChannelTypeEnum.VirtualString)
                {
                    settingInfo = new SettingInfoString(setting);
                }
                else if (setting.Type == eRemoteType.Signal)
                {
                    settingInfo = new SettingInfoRealSignal(setting);
                }
                else if (setting.Type == eRemoteType.SystemGet)
                {
                    settingInfo = new SettingInfoRealSysGet(setting);
                }
                else
                {
                    settingInfo = new SettingInfoRealParam(setting);
                }
                if (settingInfo != null)
                {
                    selectedObjects.Add(settingInfo);
                }
            }
            // With several selections, one SettingInfoMulti built from the first wrapper is
            // appended, so three selected settings give four objects in the property grid.
            if (selectedObjects.Count > 1)
            {
                selectedObjects.Add(new SettingInfoMulti(selectedObjects.First()));
            }
            // When ExplicitFunc is off, a ReadOnlyAttribute is added through TypeDescriptor to
            // each object in the list, including the appended SettingInfoMulti.
            if (m_funcManager.ExplicitFunc == false)
            {
                foreach (SettingInfoProp settingInfoProp in selectedObjects)
                {
                    TypeDescriptor.AddAttributes(settingInfoProp, new ReadOnlyAttribute(true));
                }
            }
            m_propertyGridControl.SelectedObjects = selectedObjects.ToArray();
            m_propertyGridControl.Refresh();
        }
    }
}
