/*
 * Shows an overview of four EGate controllers in a grid. Setting Item rebuilds a string DataTable
 * that holds, for each controller, a label row, a row of drive config values, a bus sub-header row
 * and one row per bus device with its channel list. SetupGrid records the label and sub-header
 * positions in lstHdrRows and lstSubHdrRows. The grid event handlers use those positions to style
 * those rows, block editing on them, and attach a button editor only to the Channels cell of
 * device rows. Clicking that button opens a dialog listing the cell's comma-separated channel
 * names.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using System.Data;
using DevExpress.XtraGrid.Views.Base;

namespace SolutionEditors
{
    public partial class EGateDrvEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        #region Solution Editor code
        /// <summary>
        /// Device whose DrvInstanceName keys the drive config lookups for the label and values
        /// rows.
        /// </summary>
        private SolutionData.Device _EGateDrv;
        /// <summary>
        /// Row positions of each controller's label row; the values row always follows it, and the
        /// handlers treat both as header rows.
        /// </summary>
        private List<int> lstHdrRows = new List<int>();
        /// <summary>
        /// Row positions of each controller's bus sub-header row.
        /// </summary>
        private List<int> lstSubHdrRows = new List<int>();
        /// <summary>
        /// Button editor shared by the Channels cell of every device row; its click handler is
        /// hooked in SetupGrid on the first call only.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit editChans = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        public EGateDrvEditor()
        {
            InitializeComponent();
            // Loaded before any Item is set, because the bus rows are built from eGates.lstEGates.
            eGates.Load();
        }

        public object Item  // (eGateDrv object)
        {
            get { return _EGateDrv; }
            // A value that is not a Device becomes null, and every set rebuilds the grid rows.
            set { _EGateDrv = value as SolutionData.Device; SetupGrid(); }
        }
        public SolutionData.FindItem FindItem
        {
            set { }  // (unused)
        }
        #endregion Solution Editor code

        private void SetupGrid()
        {
            // Columns are created only on the first call, one string column per designer column
            // with the same field name. Later calls only refill the rows, so the click handler is
            // not attached twice.
            if (gridData.Columns.Count < gridView1.Columns.Count)
            {
                for (int i = 0; i < gridView1.Columns.Count; i++)
                { 
                    gridData.Columns.Add(gridView1.Columns[i].FieldName, typeof(string));
                    gridData.Columns[i].Caption = gridView1.Columns[i].Caption;
                }
                // Setup the edit button after the columns get created.
                editChans.ButtonClick +=  new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.Edit_ButtonClick);
            }
            gridData.Rows.Clear();
            int iRow = 0;
            // Controllers are numbered 1 to 4. For example, if controller 1 has two bus devices,
            // its label row is at 0, values at 1, sub-header at 2 and devices at 3 and 4, so
            // controller 2 starts at 5.
            for (int iController = 0; iController < 4; iController++)
            {
                lstHdrRows.Add(iRow);
                iRow += ShowEGateDrvInfo(iController + 1);
                lstSubHdrRows.Add(iRow);
                iRow += ShowEGateBusInfo(iController + 1);
            }
            gridEGateDrv.DataSource = gridData;
        }

        private void Edit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit edit = sender as DevExpress.XtraEditors.ButtonEdit;
            // Empty text opens no dialog; otherwise the dialog receives the names split on commas.
            if (edit.Text.Length == 0)
                return;
            DlgChannelDetails dlg = new DlgChannelDetails();
            dlg.aryChanNames = edit.Text.Split(',');
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// Adds a label row and a values row whose entries come from drive config keys with the
        /// controller number appended, e.g. IP2 for controller 2. It returns 2, the number of rows
        /// added.
        /// </summary>
        int ShowEGateDrvInfo(int iController)
        {
            DataRow gridRow = gridData.NewRow();
            gridRow.SetField(gridData.Columns[0], "Controller Type");
            gridRow.SetField(gridData.Columns[1], "IP Address");
            gridRow.SetField(gridData.Columns[2], "SYNC");
            gridRow.SetField(gridData.Columns[3], "Interface");
            gridRow.SetField(gridData.Columns[4], "Ethercat IP");
            gridRow.SetField(gridData.Columns[5], "");
            gridData.Rows.Add(gridRow);
            gridRow = gridData.NewRow();
            gridRow.SetField(gridData.Columns[0], SolutionData.Solution.Devices.GetDriveConfigEntry(_EGateDrv.DrvInstanceName, "CONTROLLERTYPE" + iController.ToString()));
            gridRow.SetField(gridData.Columns[1], SolutionData.Solution.Devices.GetDriveConfigEntry(_EGateDrv.DrvInstanceName, "IP" + iController.ToString()));
            gridRow.SetField(gridData.Columns[2], SolutionData.Solution.Devices.GetDriveConfigEntry(_EGateDrv.DrvInstanceName, "SYNC" + iController.ToString()));
            gridRow.SetField(gridData.Columns[3], SolutionData.Solution.Devices.GetDriveConfigEntry(_EGateDrv.DrvInstanceName, "INTERFACETYPE" + iController.ToString()));
            gridRow.SetField(gridData.Columns[4], SolutionData.Solution.Devices.GetDriveConfigEntry(_EGateDrv.DrvInstanceName, "ETHERCATIP" + iController.ToString()));
            gridRow.SetField(gridData.Columns[5], "");
            gridData.Rows.Add(gridRow);
            return 2;
        }

        int ShowEGateBusInfo(int iController)
        {
            DataRow gridRow = gridData.NewRow();
            gridRow.SetField(gridData.Columns[0], "");
            gridRow.SetField(gridData.Columns[1], "BUS#");
            gridRow.SetField(gridData.Columns[2], "Module Type");
            gridRow.SetField(gridData.Columns[3], "Device ID");
            gridRow.SetField(gridData.Columns[4], "Channels");
            gridRow.SetField(gridData.Columns[5], "Channel Count");
            gridData.Rows.Add(gridRow);
            // Starts at 1 to count the sub-header row, so the result is one plus the number of
            // device rows.
            int iRow = 1;
            int numChans = 0;
            // Device rows are ordered by bus number 1 to 4 and, within a bus, by their order in
            // lstEGates; buses above 4 are not shown.
            for (int iBus = 1; iBus <= 4; iBus++)
                for (int i = 0; i < eGates.lstEGates.Count; i++)
                {
                    SolutionData.eGate iter = eGates.lstEGates[i];
                    if (iter.iEGate == iController && iter.iBus == iBus)
                    {
                        gridRow = gridData.NewRow();
                        gridRow.SetField(gridData.Columns[1], "Bus" + iBus.ToString());
                        gridRow.SetField(gridData.Columns[2], iter.devicename);
                        gridRow.SetField(gridData.Columns[3], iter.deviceid);
                        string strChanNames = GetChannelsForDevice(iter.deviceid, ref numChans);
                        gridRow.SetField(gridData.Columns[4], GetChannelsForDevice(iter.deviceid, ref numChans));
                        // The count is the number of comma-separated names, prefixed with a tab;
                        // an empty list leaves the cell empty.
                        if (strChanNames.Length > 0)
                            gridRow.SetField(gridData.Columns[5], "\t" + strChanNames.Split(',').Length.ToString());
                        else
                            gridRow.SetField(gridData.Columns[5], "");
                        gridData.Rows.Add(gridRow);
                        iRow++;
                    }
                }
            return iRow;    // Number of rows added; used to track the header row on channels for each EGate...
        }

        /// <summary>
        /// Scans every channel tag name and reads its Device Options text. It keeps channels whose
        /// parsed DeviceID, turned back into text, equals strDeviceID. It returns them
        /// comma-separated, or empty when none match, and sets numChans to how many matched.
        /// </summary>
        string GetChannelsForDevice(string strDeviceID, ref int numChans)
        {
            string strChanNames = "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            int idxDevice = 0;
            numChans = 0;
            for (int iChan = 0; iChan < Console.Shared.RDB.ChannelNames.Length; iChan++)
            {
                // Each channel tagname in Console.Shared.RDB.ChannelNames
                string strTagName = Console.Shared.RDB.ChannelNames[iChan];
                // A nonzero return skips the channel.
                if (Console.Shared.RDB.RDBGetHandleRead(strTagName, "Device Options", sb) == 0)
                {
                    if (ParseDeviceOptions(sb.ToString(), ref idxDevice) && idxDevice.ToString() == strDeviceID)
                    {
                        strChanNames = strChanNames + strTagName + ",";
                        numChans++;
                    }
                }
            }
            if (strChanNames.Length > 0)
                strChanNames = strChanNames.Substring(0, strChanNames.Length - 1);  // Strip final ','
            return strChanNames;
        }

        /// <summary>
        /// Returns true when any semicolon-separated option begins with DeviceID=, leaving the
        /// value after that 9-character prefix in idxDevice; if several appear, the last one wins.
        /// For example, Mode=1;DeviceID=3 gives 3 and true, while options with no DeviceID give -1
        /// and false.
        /// </summary>
        bool ParseDeviceOptions(string strOptions, ref int idxDevice)
        {
            string[] aryOptions = strOptions.Split(';');
            idxDevice = -1;
            for (int i = 0; i < aryOptions.Length; i++)
            {
                string strOption = aryOptions[i];
                // DeviceID=0
                if (strOption.IndexOf("DeviceID=") == 0)
                    int.TryParse(strOption.Substring(9), out idxDevice);
            }
            if (idxDevice == -1)
                return false;
            return true;
        }

        private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only edit Channels... other fields read only.
            GridView view = sender as GridView;
            // Column 4 is Channels, the only column that may open an editor.
            if (view.FocusedColumn.AbsoluteIndex != 4)
            {
                e.Cancel = true;
                return;
            }
            // Cancels on each label row and on the values row that follows it.
            for (int i = 0; i < lstHdrRows.Count; i++)
            {
                if (view.FocusedRowHandle == lstHdrRows[i] || view.FocusedRowHandle == lstHdrRows[i] + 1)
                {
                    // Header row to be cancelled...
                    e.Cancel = true;
                    break;
                }
            }
            // Cancels on bus sub-header rows, so only device rows remain editable.
            for (int i = 0; i < lstSubHdrRows.Count; i++)
            {
                if (view.FocusedRowHandle == lstSubHdrRows[i])
                {
                    // Header row to be cancelled...
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Setup header rows like: Controller Type, IP Address, SYNC...
            for (int i = 0; i < lstHdrRows.Count; i++)
            {
                if (e.RowHandle == lstHdrRows[i])
                {  // Header row...
                    e.Appearance.BackColor = System.Drawing.Color.LightGray;
                    e.Appearance.ForeColor = gridView1.Appearance.HeaderPanel.ForeColor;
                    e.Appearance.Font = gridView1.Appearance.HeaderPanel.Font;
                    // Draws a dark blue line just above each label-row cell to separate one
                    // controller from the next.
                    e.Graphics.DrawLine(System.Drawing.Pens.DarkBlue, e.Bounds.Left, e.Bounds.Top - 1, e.Bounds.Right, e.Bounds.Top - 1);
                }
            }
            for (int i = 0; i < lstSubHdrRows.Count; i++)
            {
                if (e.RowHandle == lstSubHdrRows[i])
                {  // Header row...
                    // Sub-header rows get a beige background, unlike the light gray of label rows.
                    e.Appearance.BackColor = System.Drawing.Color.Beige;
                    e.Appearance.ForeColor = gridView1.Appearance.HeaderPanel.ForeColor;
                    e.Appearance.Font = gridView1.Appearance.HeaderPanel.Font;
                }
            }
        }

        private void gridView1_CellMerge(object sender, CellMergeEventArgs e)
        {
            // No cell merge on the detail columns; only the first two columns merge.
            if (e.Column.AbsoluteIndex == 2 || e.Column.AbsoluteIndex == 3 || e.Column.AbsoluteIndex == 4 || e.Column.AbsoluteIndex == 5)
                e.Handled = true;
        }

        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Clears the indicator image on data rows; negative handles are left alone.
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                e.Info.ImageIndex = -1;
            }
        }

        private void gridView1_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {   // Add custom editors for the user controls.
            // Skips the same rows that gridView1_ShowingEditor blocks, so only device rows get the
            // button editor in the Channels column.
            if (e.Column.AbsoluteIndex == 4)  // Channel column... channel lists
            {
                for (int i = 0; i < lstHdrRows.Count; i++)
                {
                    if (e.RowHandle == lstHdrRows[i] || e.RowHandle == lstHdrRows[i] + 1)
                    {
                        // Header row
                        return;
                    }
                }
                for (int i = 0; i < lstSubHdrRows.Count; i++)
                {
                    if (e.RowHandle == lstSubHdrRows[i])
                    {
                        // Header row
                        return;
                    }
                }
                e.RepositoryItem = editChans;
            }
        }
    }
}
