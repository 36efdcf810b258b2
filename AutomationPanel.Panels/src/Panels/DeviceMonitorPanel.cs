/*
 * Shows a grid of device modules: one "Sys" row, then one row per module that
 * Modules.GetDeviceModules reports, with enable, connection, busy and fault states read from RDB
 * flags. The constructor fills ColNames, and SetupGrid builds matching string columns in the
 * DataTable bound to the grid. It adds rows in the same order as ModuleIDs, so row i of the table
 * belongs to ModuleIDs[i]. OnUpdateUI refreshes those cells, the summary labels and the
 * user-defined columns from RDB on each call. Buttons and grid clicks send Mailbox messages that
 * start reset or sound-cancel sequences or ask Softpanel to open displays, and ReadWrite keeps
 * grid appearance and user column entries in XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Console.Panels {
    [ConsolePanelAttribute]
    [DisplayNameLocalizedAttribute(typeof(PanelsResources), "MODULE_DEVICE_MONITOR")]
    public partial class DeviceMonitorPanel : UserControl, IXmlNodeSerialize, IConsolePanel {
        /// <summary>
        /// Set by each of the five Grid appearance setters and by a confirmed column edit; read and
        /// cleared through IsDirty.
        /// </summary>
        private bool _Dirty = false;
        private bool _ReadOnly = false;
        /// <summary>
        /// Positions of the fixed columns. The values index ColNames and the DataTable columns, so
        /// they must keep the order in which the constructor adds the names; COL_DESCRIPTION refers
        /// to the "Module Display" column.
        /// </summary>
        private enum COLIDX {
            COL_MODULE_ID = 0,
            COL_MODULE_NAME,
            COL_ENABLE,
            COL_DESCRIPTION,
            COL_CONNECTED,
            COL_BUSY,
            COL_FAULT
        };
        /// <summary>
        /// Fixed column names, used as the DataTable column names; they match the FieldName values
        /// of the designer grid columns.
        /// </summary>
        private List<string> ColNames = new List<string>();
        /// <summary>
        /// User column entries in their raw "&lt;base&gt;(&lt;title&gt;)" form, as saved in XML and
        /// edited in the dialog; each title becomes an extra column after the fixed ones.
        /// </summary>
        private List<string> UserColNames = new List<string>();
        /// <summary>
        /// Module IDs in row order, starting with "Sys"; entry i names the module in data.Rows[i].
        /// </summary>
        private List<string> ModuleIDs = new List<string>();
        /// <summary>
        /// Backing table for the grid; every column holds strings.
        /// </summary>
        private DataTable data = new DataTable();

        /// <summary>
        /// Cell text used whenever an RDB read for that cell returns nonzero.
        /// </summary>
        internal string CHAN_NOT_DEFINED = "----";

        private int _CircuitIndex = -1;

        /// <summary>
        /// InitializeComponent must run first because SetupGrid binds gridControl1, and ColNames
        /// must be filled before SetupGrid creates the table columns from it.
        /// </summary>
        public DeviceMonitorPanel() {
            InitializeComponent();

            ColNames.Add("Module ID");
            ColNames.Add("Module Name");
            ColNames.Add("Status");
            ColNames.Add("Module Display");
            ColNames.Add("Connection");
            ColNames.Add("Busy");
            ColNames.Add("Fault");

            SetupGrid();
        }

        /// <summary>
        /// The menu's single link opens the user column editor through barButtonItem4_ItemClick.
        /// </summary>
        PopupMenu IConsolePanel.Actions {
            get {
                return popupMenuActions;
            }
        }

        public int CircuitIndex {
            set {
                _CircuitIndex = value;
            }
        }

        public bool IsDirty {
            get { return _Dirty; }
            set { _Dirty = value; }
        }

        void IConsolePanel.OnMessage(string Message) {
        }

        void IConsolePanel.OnUpdateData() {
        }

        /// <summary>
        /// Exits until the window handle exists, so controls are only updated once the panel has a
        /// handle.
        /// </summary>
        public void OnUpdateUI() {
            if(!IsHandleCreated)
                return;
            double fRDBValue = 0.0;
            int iCol = -1;
            int iRow = 0;
            // Counts modules whose Disabled flag is neither 0 nor -1; the total is shown in
            // labelNumDisabled.
            int iNumEnabled = 0;

            // Rows are addressed by position, relying on ModuleIDs and data.Rows being in the same
            // order.
            foreach(string strModuleID in ModuleIDs) {
                // Enable
                short ret = RDB.RDBGetHandleRead("flg" + strModuleID + "Disabled", "dEU", ref fRDBValue);
                iCol = (int)COLIDX.COL_ENABLE;
                DataRow dataRow = data.Rows[iRow];
                DataColumn dataCol = data.Columns[ColNames[iCol]];
                // A zero return means the read succeeded. Flag 0 shows Enabled, -1 shows Required
                // and any other value shows Disabled; for example 1.0 gives Disabled and adds one
                // to the count.
                if(ret == 0) {
                    if(fRDBValue == 0.0)
                        dataRow.SetField<string>(dataCol, "Enabled");
                    else if(fRDBValue == -1.0)
                        dataRow.SetField<string>(dataCol, "Required");
                    else {
                        iNumEnabled++;
                        dataRow.SetField<string>(dataCol, "Disabled");
                    }
                } else
                    dataRow.SetField<string>(dataCol, CHAN_NOT_DEFINED);

                // Connected
                ret = RDB.RDBGetHandleRead("flg" + strModuleID + "Connected", "dEU", ref fRDBValue);
                iCol = (int)COLIDX.COL_CONNECTED;
                dataCol = data.Columns[ColNames[iCol]];
                if(ret == 0) {
                    if(fRDBValue == 0.0)
                        dataRow.SetField<string>(dataCol, "Offline");
                    else
                        dataRow.SetField<string>(dataCol, "Online");
                } else
                    dataRow.SetField<string>(dataCol, CHAN_NOT_DEFINED);

                // Busy
                ret = RDB.RDBGetHandleRead("flg" + strModuleID + "Busy", "dEU", ref fRDBValue);
                iCol = (int)COLIDX.COL_BUSY;
                dataCol = data.Columns[ColNames[iCol]];
                if(ret == 0) {
                    if(fRDBValue == 0.0)
                        dataRow.SetField<string>(dataCol, "Ready");
                    else
                        dataRow.SetField<string>(dataCol, "Busy");
                } else
                    dataRow.SetField<string>(dataCol, CHAN_NOT_DEFINED);

                // Fault
                ret = RDB.RDBGetHandleRead("flg" + strModuleID + "Fault", "dEU", ref fRDBValue);
                iCol = (int)COLIDX.COL_FAULT;
                dataCol = data.Columns[ColNames[iCol]];
                if(ret == 0) {
                    // 0 gives OK, exactly 1 gives Fault, and any other value, such as 2, gives
                    // Critical Fault.
                    if(fRDBValue == 0.0)
                        dataRow.SetField<string>(dataCol, "OK");
                    else
                        if(fRDBValue == 1.0)
                        dataRow.SetField<string>(dataCol, "Fault");
                    else
                        dataRow.SetField<string>(dataCol, "Critical Fault");
                } else
                    dataRow.SetField<string>(dataCol, CHAN_NOT_DEFINED);

                iRow++;
            }
            // Pushes all changed cell values to the grid once, after every row is written.
            gridControl1.RefreshDataSource();

            // Uses the same flag-to-icon mapping as btnSoundCancel_Click, so each refresh sets the
            // icon from the stored flag.
            RDB.RDBGetHandleRead("flgSysSoundDisabled", "dEU", ref fRDBValue);
            if(fRDBValue == 0.0)
                btnSoundCancel.ImageIndex = 0; // Silence icon
            else
                btnSoundCancel.ImageIndex = 1; // Sound icon

            RDB.RDBGetHandleRead("numSysFaultStatus", "dEU", ref fRDBValue);
            if(fRDBValue == 0.0) // No faults, green color
                labelFaultAlarms.BackColor = System.Drawing.Color.Green;
            else if(fRDBValue == 2.0) // Critical Fault, red color
                labelFaultAlarms.BackColor = System.Drawing.Color.Red;
            else // Just Fault (non-critical), yellow color
                labelFaultAlarms.BackColor = System.Drawing.Color.Yellow;

            // One buffer, sized to the RDB maximum string length plus one, serves all three reads;
            // a failed read leaves that label's previous text in place.
            StringBuilder sSB = new StringBuilder(RDB.RDBGetMaxStrLength() + 1);
            if(RDB.RDBGetHandleRead("vsSysFaultInfo", "String Value", sSB) == 0)
                this.textInfo.Text = sSB.ToString();

            if(RDB.RDBGetHandleRead("vsSysFaultMID", "String Value", sSB) == 0)
                this.textMID.Text = sSB.ToString();

            if(RDB.RDBGetHandleRead("vsSysFaultAction", "String Value", sSB) == 0)
                this.textAction.Text = sSB.ToString();

            // Any nonzero count turns the label orange; zero keeps it white.
            this.labelNumDisabled.Text = iNumEnabled.ToString();
            if(iNumEnabled == 0)
                this.labelNumDisabled.BackColor = Color.White;
            else
                this.labelNumDisabled.BackColor = Color.Orange;

            // The value is truncated to int for display, so 3.0 shows as 3; zero keeps a white
            // background, otherwise yellow.
            RDB.RDBGetHandleRead("numSysModuleFaults", "dEU", ref fRDBValue);
            this.labelNumFaults.Text = ((int)fRDBValue).ToString();
            if(fRDBValue == 0.0)
                this.labelNumFaults.BackColor = Color.White;
            else
                this.labelNumFaults.BackColor = Color.Yellow;

            // Same pattern as the fault count, with red for a nonzero critical count.
            RDB.RDBGetHandleRead("numSysModuleCritical", "dEU", ref fRDBValue);
            this.labelNumCriticals.Text = ((int)fRDBValue).ToString();
            if(fRDBValue == 0.0)
                this.labelNumCriticals.BackColor = Color.White;
            else
                this.labelNumCriticals.BackColor = Color.Red;

            // User-defined columns are filled for the same rows after the fixed cells.
            UpdateUserColumns();
        }

        public bool ReadOnly { get { return _ReadOnly; } set { _ReadOnly = value; } }

        #region IXmlNodeSerialize

        /// <summary>
        /// Read restores appearance and user columns from child elements of node, and write appends
        /// the same elements. Values read go through the public properties, so each element found
        /// also sets _Dirty.
        /// </summary>
        void IXmlNodeSerialize.ReadWrite(bool Read, XmlNode node) {
            if(Read) {
                XmlNode nodeGridFont = node.SelectSingleNode("GridFont");
                if(nodeGridFont != null) {
                    FontConverter fc = new FontConverter();
                    // Font text is parsed with the invariant culture to match
                    // ConvertToInvariantString on write; the setter also changes the panel's own
                    // Font.
                    GridFont = fc.ConvertFromInvariantString(nodeGridFont.InnerText) as System.Drawing.Font;
                };

                ColorConverter cc = new ColorConverter();

                XmlNode nodeTextColor = node.SelectSingleNode("GridTextColor");
                if(nodeTextColor != null) {
                    GridTextColor = (System.Drawing.Color)cc.ConvertFromString(nodeTextColor.InnerText);
                }

                XmlNode nodeEvenRowColor = node.SelectSingleNode("GridEvenRowColor");
                if(nodeEvenRowColor != null) {
                    GridEvenRowColor = (System.Drawing.Color)cc.ConvertFromString(nodeEvenRowColor.InnerText);
                }

                XmlNode nodeOddRowColor = node.SelectSingleNode("GridOddRowColor");
                if(nodeOddRowColor != null) {
                    GridOddRowColor = (System.Drawing.Color)cc.ConvertFromString(nodeOddRowColor.InnerText);
                }

                XmlNode nodeHighlightRowColor = node.SelectSingleNode("GridHighlightRowColor");
                if(nodeHighlightRowColor != null) {
                    GridHighlightRowColor = (System.Drawing.Color)cc.ConvertFromString(nodeHighlightRowColor.InnerText);
                }

                // Names are appended to whatever UserColNames already holds. AddUserColumns then
                // drops the table columns past the fixed ones and adds one per entry.
                XmlNode nodeUserColumns = node.SelectSingleNode("UserColumns");
                if(nodeUserColumns != null) {
                    XmlNodeList nodeUserColumnNames = node.SelectNodes("UserColumns/name");
                    for(int i = 0; i < nodeUserColumnNames.Count; i++)
                        UserColNames.Add(nodeUserColumnNames[i].InnerText);
                    AddUserColumns();
                }
            } else {
                // Write emits all six elements every time, including an empty UserColumns element
                // when there are no user columns.
                XmlNode nodeGridFont = node.OwnerDocument.CreateElement("GridFont");
                FontConverter fc = new FontConverter();
                nodeGridFont.InnerText = fc.ConvertToInvariantString(GridFont);
                node.AppendChild(nodeGridFont);

                ColorConverter cc = new ColorConverter();

                XmlNode nodeTextColor = node.OwnerDocument.CreateElement("GridTextColor");
                nodeTextColor.InnerText = cc.ConvertToString(GridTextColor);
                node.AppendChild(nodeTextColor);

                XmlNode nodeEvenRowColor = node.OwnerDocument.CreateElement("GridEvenRowColor");
                nodeEvenRowColor.InnerText = cc.ConvertToString(GridEvenRowColor);
                node.AppendChild(nodeEvenRowColor);

                XmlNode nodeOddRowColor = node.OwnerDocument.CreateElement("GridOddRowColor");
                nodeOddRowColor.InnerText = cc.ConvertToString(GridOddRowColor);
                node.AppendChild(nodeOddRowColor);

                XmlNode nodeHighlightRowColor = node.OwnerDocument.CreateElement("GridHighlightRowColor");
                nodeHighlightRowColor.InnerText = cc.ConvertToString(GridHighlightRowColor);
                node.AppendChild(nodeHighlightRowColor);

                XmlNode nodeUserColumns = node.OwnerDocument.CreateElement("UserColumns");
                // Entries are stored raw, brackets included, so a read rebuilds the same titles.
                foreach(string strUserCol in UserColNames) {
                    XmlElement nodeUserColumnName = node.OwnerDocument.CreateElement("name");
                    nodeUserColumnName.InnerText = strUserCol;
                    nodeUserColumns.AppendChild(nodeUserColumnName);
                }
                node.AppendChild(nodeUserColumns);
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Builds one string column per fixed name and binds the table. It then adds the Sys row
        /// and, after it, every module from Modules.GetDeviceModules.
        /// </summary>
        private void SetupGrid() {
            // Create the columns in the dataTable
            int iCol = 0;
            for(; iCol < ColNames.Count; iCol++) {
                data.Columns.Add(ColNames[iCol], typeof(String));
            }

            // Bind an array to a DataGrid
            gridControl1.DataSource = data;

            // Needed for performance reasons
            gridControl1.ForceInitialize();

            // Fill the data; this can be replaced by OnUpdateUI
            SetupGridRow("Sys", "System");

            List<string> listIDs = new List<string>();
            List<string> listNames = new List<string>();

            // Read all modules
            Modules.GetDeviceModules(ref listIDs, ref listNames);

            iCol = 0;
            // listNames[i] is taken as the name of listIDs[i]; the loop runs over the ID count.
            for(; iCol < listIDs.Count; iCol++) {
                SetupGridRow(listIDs[iCol], listNames[iCol]);
            }

            // Posts the row being added so it is stored in the table before the data source is
            // refreshed.
            gridView1.UpdateCurrentRow();
            gridControl1.RefreshDataSource();
        }

        /// <summary>
        /// Add one row to the grid
        /// </summary>
        /// <param name="strModuleID"></param>
        /// <param name="strModuleName"></param>
        private void SetupGridRow(string strModuleID, string strModuleName) {
            // Create a new row in the grid view
            gridView1.AddNewRow();

            // Values go to the row just started by AddNewRow through NewItemRowHandle. Status,
            // connection, busy and fault cells stay empty until OnUpdateUI fills them.
            string strCol = ColNames[(int)COLIDX.COL_MODULE_ID];
            gridView1.SetRowCellValue(GridControl.NewItemRowHandle, gridView1.Columns[strCol], strModuleID);

            strCol = ColNames[(int)COLIDX.COL_MODULE_NAME];
            gridView1.SetRowCellValue(GridControl.NewItemRowHandle, gridView1.Columns[strCol], strModuleName);

            strCol = ColNames[(int)COLIDX.COL_DESCRIPTION];
            // The description goes into the Module Display column, where gridView1_CustomDrawCell
            // uses it as a file name.
            gridView1.SetRowCellValue(GridControl.NewItemRowHandle, gridView1.Columns[strCol], GetModuleDescription(strModuleID, strModuleName));

            // Appending here keeps ModuleIDs in step with the table rows.
            ModuleIDs.Add(strModuleID);
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Sends the same request as the reset button on the Sys row: it starts SysResetFaults.
        /// </summary>
        private void btnResetFaults_Click(object sender, EventArgs e) {
            // Reset all faults
            ModuleReset("Sys");
        }

        // Disable or enable the sound
        private void btnSoundCancel_Click(object sender, EventArgs e) {
            double fRDBValue = 0.0;
            // Toggle the state of flgSysSoundDisabled
            RDB.RDBGetHandleRead("flgSysSoundDisabled", "dEU", ref fRDBValue);
            // Writes the opposite of the current flag through "Pending EU". Only the disabling
            // branch also asks Data_Engine to start SysSoundCancel.
            if(fRDBValue == 0.0) {   // sound is not disabled
                float fValue = 1.0f;    // set to disable
                RDB.RDBGetHandleWrite("flgSysSoundDisabled", "Pending EU", fValue);
                // The icon changes at once, and OnUpdateUI sets it again from the flag on its next
                // call.
                btnSoundCancel.ImageIndex = 1; // sound icon
                Console.Shared.Mailbox.Send(Console.Shared.AppInfo.Name, "Data_Engine", "Sequence Start SysSoundCancel");
            } else {
                float fValue = 0.0f;    // set to enable
                RDB.RDBGetHandleWrite("flgSysSoundDisabled", "Pending EU", fValue);
                btnSoundCancel.ImageIndex = 0; // silence icon
            }
        }

        [CategoryLocalizedAttribute(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "CELL_FONT"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "GRID_FONT_DESCRIPTION"),
        ConsoleBrowsableAttribute(true, false)]
        public System.Drawing.Font GridFont {
            get {
                return gridView1.Appearance.Row.Font;
            }
            set {
                // Sets the control's own Font as well as the grid row font, and marks the panel
                // dirty.
                this.Font = value;
                gridView1.Appearance.Row.Font = value;
                _Dirty = true;
            }
        }
        
        [CategoryLocalizedAttribute(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "CELL_TEXT_COLOR"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "GRID_TEXT_COLOR_DESCRIPTION"),
        ConsoleBrowsableAttribute(true, false)]
        public System.Drawing.Color GridTextColor {
            get {
                return gridView1.Appearance.Row.ForeColor;
            }
            set {
                gridView1.Appearance.Row.ForeColor = value;
                _Dirty = true;
            }
        }

        [CategoryLocalizedAttribute(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "EVEN_ROW_COLOR"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "GRID_EVEN_ROW_COLOR_DESCRIPTION"),
        ConsoleBrowsableAttribute(true, false)]
        public System.Drawing.Color GridEvenRowColor {
            get {
                return gridView1.Appearance.EvenRow.BackColor;
            }
            set {
                gridView1.Appearance.EvenRow.BackColor = value;
                _Dirty = true;
            }
        }

        [CategoryLocalizedAttribute(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "ODD_ROW_COLOR"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "GRID_ODD_ROW_COLOR_DESCRIPTION"),
        ConsoleBrowsableAttribute(true, false)]
        public System.Drawing.Color GridOddRowColor {
            get {
                return gridView1.Appearance.OddRow.BackColor;
            }
            set {
                gridView1.Appearance.OddRow.BackColor = value;
                _Dirty = true;
            }
        }

        [CategoryLocalizedAttribute(typeof(Resources), "CATEGORY_APPEARANCE"),
        DisplayNameLocalizedAttribute(typeof(PanelsResources), "HIGHLIGHT_ROW_COLOR"),
        DescriptionLocalizedAttribute(typeof(PanelsResources), "GRID_HIGHLIGHT_ROW_COLOR_DESCRIPTION"),
        ConsoleBrowsableAttribute(true, false)]
        public System.Drawing.Color GridHighlightRowColor {
            // The highlight color is the focused row's background, not the SelectedRow color set
            // in the designer.
            get {
                return gridView1.Appearance.FocusedRow.BackColor;
            }
            set {
                gridView1.Appearance.FocusedRow.BackColor = value;
                _Dirty = true;
            }
        }

        /// <summary>
        /// Write-only. Unlike the Grid appearance setters it leaves _Dirty unchanged, and ReadWrite
        /// does not save it.
        /// </summary>
        public Color PanelBackground {
            set {
                gridView1.Appearance.Empty.Options.UseBackColor = true;
                gridView1.Appearance.Empty.BackColor = value;
            }
        }

        /// <summary>
        /// Hit testing uses the current mouse position rather than event data.
        /// </summary>
        private void gridView1_Click(object sender, EventArgs e) {
            // Send mailbox message to run associated display
            GridHitInfo hInfo = gridView1.CalcHitInfo(gridControl1.PointToClient(Control.MousePosition));
            DevExpress.Utils.DXMouseEventArgs ea = e as DevExpress.Utils.DXMouseEventArgs;
            // Only a left click on a Module Display cell acts. The button's disabled state,
            // checked next, is set by gridView1_CustomDrawCell.
            if(hInfo.InRowCell && hInfo.Column == gridColumnDisplay) {
                if(ea.Button == MouseButtons.Left) {
                    // Finds the button editor info of the clicked cell in the drawn row; if there
                    // is none, the click is ignored.
                    ButtonEditViewInfo info = (((sender as GridView).GetViewInfo() as GridViewInfo).RowsInfo.FindRow(hInfo.RowHandle) as GridDataRowInfo).Cells[hInfo.Column].ViewInfo as ButtonEditViewInfo;
                    if(info == null || info.RightButtons[0].State == DevExpress.Utils.Drawing.ObjectState.Disabled)
                        return;

                    // Button edit link - when clicked, data row is obtained to build the string for the click action and send a mailbox notice to the SoftPanel to run the displays
                    DataRow dataRow = gridView1.GetDataRow(hInfo.RowHandle);
                    // Columns are read by COLIDX position. For example, ID "M1" and name "Pump"
                    // give "$CUSTOMDISPLAY;M1_Pump.dsp", which is sent to Softpanel.
                    string sRecipient = "$CUSTOMDISPLAY;" + dataRow[(int)COLIDX.COL_MODULE_ID] + "_" + dataRow[(int)COLIDX.COL_MODULE_NAME] + ".dsp";
                    Mailbox.Send(AppInfo.Name, "Softpanel", sRecipient);
                }
            }
        }

        /// <summary>
        /// Fills the dialog with the fixed names, the current user entries and the module IDs. On
        /// OK it removes one grid column at index ColNames.Count per old user entry, replaces
        /// UserColNames with the dialog's list and rebuilds through AddUserColumns.
        /// </summary>
        private void barButtonItem4_ItemClick(object sender, ItemClickEventArgs e) {
            DeviceMonitorColumnEditDlg dlg = new DeviceMonitorColumnEditDlg();
            foreach(string strCol in ColNames)
                dlg.ListFixedColNames.Add(strCol);
            foreach(string strCol in UserColNames)
                dlg.ListUserColNames.Add(strCol);
            foreach(string strModuleID in ModuleIDs)
                dlg.ListModuleIDs.Add(strModuleID);

            if(dlg.ShowDialog() == DialogResult.OK) {
                for(int i = 0; i < UserColNames.Count; i++)
                    gridView1.Columns.RemoveAt(ColNames.Count);
                while(UserColNames.Count > 0)
                    UserColNames.RemoveAt(0);
                foreach(string strCol in dlg.ListUserColNames)
                    UserColNames.Add(strCol);

                AddUserColumns();
                // Only a confirmed edit marks the panel dirty; cancel changes nothing.
                _Dirty = true;
            }
        }

        /// <summary>
        /// Drops every DataTable column past the fixed ones, then adds one grid column and one
        /// table column per user entry. Grid columns are not removed here; barButtonItem4_ItemClick
        /// removes them before calling.
        /// </summary>
        private void AddUserColumns() {
            // Take care of the case when the dataSet has columns but no customColumns, from previous installation
            int iCnt = data.Columns.Count;
            // iCnt is fixed before the loop, and each pass removes the column at index
            // ColNames.Count; with 10 table columns and 7 fixed names, three are removed.
            for(int iCol = ColNames.Count; iCol < iCnt; iCol++)
                data.Columns.RemoveAt(ColNames.Count);

            // Add only the titles without the "(xxx)" suffix
            foreach(string strCol in UserColNames) {
                string sTitle = strCol;
                int iPos = strCol.IndexOf("(");
                if(iPos != -1) {
                    // Takes the text between "(" and the last character: "num<MID>Temp(Temp)"
                    // gives "Temp". "numX()" gives a blank title, so the text before the bracket,
                    // "numX", is used. The result must match the title UpdateUserColumns derives.
                    sTitle = strCol.Substring(iPos + 1, strCol.Length - iPos - 2);
                    if(sTitle.Trim().Length == 0)
                        sTitle = strCol.Substring(0, iPos);
                }
                GridColumn col = gridView1.Columns.AddField(sTitle);
                // Places the new column after all current columns in visible order.
                col.VisibleIndex = gridView1.Columns.Count;
                col.OptionsColumn.AllowEdit = false;

                // The table column gets the same name as the grid field so the grid binds it; a
                // title already present in the table makes Add throw DuplicateNameException.
                data.Columns.Add(sTitle);
            }
        }

        /// <summary>
        /// Runs on each refresh and fills the user columns for every module row. Entries without
        /// "&lt;MID&gt;" are skipped, so their cells stay empty.
        /// </summary>
        private void UpdateUserColumns() {
            string strRDBHandle = "";
            double fValue = 0.0;
            int iRow = 0;
            string strRDBPrefix = "";
            string strRDBSuffix = "";
            int iPos = -1;
            string strStringValue = "";
            double fPrecision = 0.0;

            StringBuilder sSB = new StringBuilder(RDB.RDBGetMaxStrLength() + 1);

            foreach(string strUserCol in UserColNames) {
                string strRDBBase = strUserCol;
                string strCol = strUserCol;

                // User column entries have the form "<base>(<title>)". The last character is
                // dropped as the closing bracket. For example, "num<MID>Temp(Temp)" gives base
                // "num<MID>Temp" and title "Temp". If the title is empty or blank, the base is used.
                iPos = strUserCol.IndexOf("(");
                if(iPos != -1) {
                    strRDBBase = strUserCol.Substring(0, iPos);
                    strCol = strUserCol.Substring(iPos + 1, strUserCol.Length - iPos - 2);
                    if(strCol.Trim().Length == 0)
                        strCol = strRDBBase;
                }

                // The RDB handle is the base with "<MID>" replaced by each module ID; 5 is the
                // marker's length. For example "num<MID>Temp" with ID "M1" gives "numM1Temp".
                iPos = strRDBBase.IndexOf("<MID>");
                if(iPos != -1) {
                    strRDBPrefix = strRDBBase.Substring(0, iPos);
                    strRDBSuffix = strRDBBase.Substring(iPos + 5);

                    // Looks the column up by the title AddUserColumns gave it.
                    DataColumn col = data.Columns[strCol];
                    iRow = 0;
                    foreach(string strModuleID in ModuleIDs) {
                        // Stops when there are more IDs than table rows.
                        if(iRow >= data.Rows.Count)
                            break;
                        strRDBHandle = strRDBPrefix + strModuleID + strRDBSuffix;

                        // A string value is tried first, then a numeric dEU value formatted with
                        // its Decimal Point count; 3.14159 with precision 2 uses "F2" and gives
                        // "3.14". Without precision the default ToString is used, and if neither
                        // read succeeds the cell gets CHAN_NOT_DEFINED.
                        if(RDB.RDBGetHandleRead(strRDBHandle, "String Value", sSB) == 0) {
                            strStringValue = sSB.ToString();
                        } else if(RDB.RDBGetHandleRead(strRDBHandle, "dEU", ref fValue) == 0) {
                            if(RDB.RDBGetHandleRead(strRDBHandle, "Decimal Point", ref fPrecision) == 0) {
                                string strFormat = "F" + ((int)fPrecision).ToString();
                                strStringValue = fValue.ToString(strFormat);
                            } else {
                                strStringValue = fValue.ToString();
                            }
                        } else
                            strStringValue = CHAN_NOT_DEFINED;
                        data.Rows[iRow].SetField<string>(col, strStringValue);
                        iRow++;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every cell draw, so a file that appears or disappears shows at the next repaint.
        /// For Module Display cells, the button is enabled only when a file exists at the string
        /// INI.Read returns for these arguments followed by the cell value.
        /// </summary>
        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) {
            GridCellInfo info = e.Cell as GridCellInfo;
            int iCol = (int)COLIDX.COL_DESCRIPTION;
            if(info.ColumnInfo.Column.FieldName == ColNames[iCol]) {
                string strFileToCheck = Console.Shared.INI.Read((string)null, "$SUPPORTDIR\\EXECUTE\\CUSTOM\\", "") + info.CellValue;
                ButtonEditViewInfo cellInfo = info.ViewInfo as ButtonEditViewInfo;
                if(System.IO.File.Exists(strFileToCheck))
                    cellInfo.RightButtons[0].State = DevExpress.Utils.Drawing.ObjectState.Normal;
                else
                    cellInfo.RightButtons[0].State = DevExpress.Utils.Drawing.ObjectState.Disabled;
            }
        }

        /// <summary>
        /// Asks Softpanel to show the module configuration tool; nothing is changed locally.
        /// </summary>
        private void btnModuleConfiguration_Click(object sender, EventArgs e) {
            // Send mailbox message to Softpanel
            string sRecipient = "$ShowTool;" + "ModuleConfigurationPanel";
            Mailbox.Send(AppInfo.Name, "Softpanel", sRecipient);
        }

        /// <summary>
        /// True only for a DataRowView whose first column, Module ID, equals "Sys" ignoring case;
        /// null rows and null or empty IDs give false.
        /// </summary>
        private bool IsSys(object RowObject) {
            DataRowView row = RowObject as DataRowView;
            if(row == null)
                return false;
            string strModuleID = row[0] as string;
            if(string.IsNullOrEmpty(strModuleID))
                return false;
            return (string.Compare("Sys", strModuleID, true) == 0);
        }

        /// <summary>
        /// Fires only for columns whose SortMode is Custom. When either row is Sys, the result is
        /// forced and its sign flips with SortOrder; the first row is checked first. Pairs without
        /// Sys stay unhandled and use the default comparison.
        /// </summary>
        private void gridView1_CustomColumnSort(object sender, CustomColumnSortEventArgs e) {
            if(IsSys(e.RowObject1)) {
                e.Handled = true;
                e.Result = (e.SortOrder == ColumnSortOrder.Ascending) ? -1 : 1;
            } else if(IsSys(e.RowObject2)) {
                e.Handled = true;
                e.Result = (e.SortOrder == ColumnSortOrder.Ascending) ? 1 : -1;
            }
        }

        /// <summary>
        /// The reset column has no field, so the row comes from a hit test at the mouse position
        /// and its first value gives the module ID; the Sys row resets through SysResetFaults.
        /// </summary>
        private void colReset_ButtonClick(object sender, ButtonPressedEventArgs e) {
            GridHitInfo hInfo = gridView1.CalcHitInfo(gridControl1.PointToClient(Control.MousePosition));
            if(hInfo.InRowCell) {
                DataRowView row = gridView1.GetRow(hInfo.RowHandle) as DataRowView;
                if(row != null)
                    ModuleReset(row[0].ToString());
            }
        }

        /// <summary>
        /// Null or empty IDs send nothing. "M1" sends "Sequence Start M1ResetFaults" to
        /// Data_Engine.
        /// </summary>
        private void ModuleReset(string strModuleID) {
            if(string.IsNullOrEmpty(strModuleID))
                return;

            string strResetSequence = strModuleID + "ResetFaults";

            // Send command "Sequence Start <sequence_name>" to data engine
            Mailbox.Send(AppInfo.Name, "Data_Engine", "Sequence Start " + strResetSequence);
        }
        #endregion

        #region helper

        /// <summary>
        /// "Sys" returns "System" by exact, case-sensitive match, unlike IsSys. Other modules get a
        /// file path from INI.Read for $SUPPORTDIR\&lt;ID&gt;.ini, and then the key
        /// vs&lt;ID&gt;Desc is read with that path, with the module name as the second argument.
        /// </summary>
        private string GetModuleDescription(string strModuleID, string strModuleName) {
            if("Sys" == strModuleID)
                return "System";

            string strFile = Console.Shared.INI.Read((string)null, "$SUPPORTDIR\\" + strModuleID + ".ini", "");
            return Console.Shared.INI.Read("vs" + strModuleID + "Desc", strModuleName, strFile);
        }

        #endregion
    }
}
