/*
 * A grid-based user control that edits the solution's circuit list, where each row holds a cycler,
 * circuit address, circuit ID, mode, channel assignment and up to three CAN bus names. The
 * constructor builds the cell editors and binds the grid to Solution.Circuits.Rows. Cell edits,
 * menu commands and undo/redo all go through the shared UndoManager, and each of them sets
 * IsDirty. The focused-row and context-menu handlers keep _ContextRowHandle current, and
 * EnableMenuItems reads it to enable or disable the menu items. The CAN signal commands work on
 * cached and on-disk config.drv text lines, rewrite them and can also change the CAN message CSV
 * files and the CAN database channels.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;

using Console.Shared;
using SolutionData;
using SolutionEditors.Properties;
using Resources = SolutionEditors.Properties.Resources;

namespace SolutionEditors
{
    public partial class CircuitEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        /// <summary>
        /// The grid's DataSource is this collection's Rows list, so the code treats a grid row
        /// handle and a list index as the same number.
        /// </summary>
        private CircuitsCollection _Circuits;       // data being edited
        /// <summary>
        /// Taken from the circuits collection. It may be null, which is why the subscription and
        /// the undo/redo menu items check for it.
        /// </summary>
        private UndoManager _UndoManager;           // manages undoes and redoes
        /// <summary>
        /// Value of the cell before the current edit. gridView1_CellValueChanged records an undo
        /// entry only while this is non-null, and button columns set it to null.
        /// </summary>
        private object _OldValue;                   // old cell value

        /// <summary>
        /// Four button editors. The first opens the channel-assignment dialog, and the three CAN
        /// bus buttons launch an external configuration tool.
        /// </summary>
        private RepositoryItemButtonEdit cellBtnChanAssign = null;
        private RepositoryItemButtonEdit cellBtnCanBus1 = null;
        private RepositoryItemButtonEdit cellBtnCanBus2 = null;
        private RepositoryItemButtonEdit cellBtnCanBus3 = null;
        /// <summary>
        /// Combo editors are created in the constructor or its helpers. Their items are filled
        /// once, apart from the address and mode lists, which are rebuilt each time an editor
        /// opens.
        /// </summary>
        private RepositoryItemComboBox cellCboCyclers = null;
        private RepositoryItemComboBox cellCboAddress = null;
        private RepositoryItemComboBox cellCboModes = null;
        private RepositoryItemComboBox cellCboCanBus1 = new RepositoryItemComboBox();
        private RepositoryItemComboBox cellCboCanBus2 = new RepositoryItemComboBox();
        private RepositoryItemComboBox cellCboCanBus3 = new RepositoryItemComboBox();
        /// <summary>
        /// int.MinValue stands for "no row", so every row-dependent menu item stays disabled until
        /// a row is focused or right-clicked.
        /// </summary>
        private int _ContextRowHandle = int.MinValue; /* row whose context menu was last invoked */
        /// <summary>
        /// An empty string means nothing has been copied, and EnableMenuItems then disables the
        /// matching Paste command.
        /// </summary>
        private string CopiedChanAssign = "";
        private string CopiedCanBus = "";
        private List<Charger> lstChargers = null;
        private List<CanNeo> lstCanNeos = null;
        /// <summary>
        /// Trimmed lines of Solution.Dir\config.drv, reloaded by LoadConfigDrvFile.
        /// GetDrvSignalLinesAndConfigFile searches these lines before the *.config.drv files.
        /// </summary>
        private List<string> _lstConfigDrvLines = new List<string>();
        /// <summary>
        /// Set from the SYNCHRONOUS line of config.drv. It selects the CELL circuit limit in
        /// GetMaxNumOfCircuit.
        /// </summary>
        private bool bSyncMode = false;

        // constructors ----------------------------------------------------- 
        public CircuitEditor()
        {
            // Must run first, because the code below indexes gridView1.Columns and the column
            // fields that the designer creates.
            InitializeComponent();
            lstChargers = new List<Charger>();
            // Also fills lstCanNeos and loads config.drv. The CAN bus combo loops below read
            // lstCanNeos, so this call has to come before them.
            SetupCyclerComboBox();

            // set up Cct Address column combo box editor
            cellCboAddress = new RepositoryItemComboBox();
            // DisableTextEditor stops free typing, so a value can only be chosen from the
            // drop-down list.
            cellCboAddress.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cellCboAddress.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            cellCboAddress.ReadOnly = false;
            // The address items are not set here. gridView1_ShownEditor fills them for each row
            // from that row's cycler.
            gridView1.Columns["CirAddress"].ColumnEdit = cellCboAddress;

            // set up Cct Mode column combo box editor
            cellCboModes = new RepositoryItemComboBox();
            cellCboModes.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cellCboModes.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            cellCboModes.ReadOnly = false;
            // The mode items are likewise rebuilt in gridView1_ShownEditor each time the editor
            // opens.
            gridView1.Columns["CirMode"].ColumnEdit = cellCboModes;

            // set up channel assignment button
            SetupChanAssignButton();

            // set up can bus1 combobox and button
            this.cellCboCanBus1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cellCboCanBus1.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            this.cellCboCanBus1.ReadOnly = false;
            // Each CAN bus list starts with an empty entry (no bus) and "Various", followed by
            // every CanNeo device name.
            cellCboCanBus1.Items.Add("");
            cellCboCanBus1.Items.Add("Various");
            for (int i = 0; i < lstCanNeos.Count; i++)
            {
                cellCboCanBus1.Items.Add(lstCanNeos[i].Name);
            }
            // Columns[int] indexes the collection by position. At this point the designer's
            // visible order matches that position, so this reaches the CanBus1 column.
            gridView1.Columns[colCanBus1.VisibleIndex].ColumnEdit = cellCboCanBus1;

            // set up can bus2 combobox and button
            this.cellCboCanBus2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cellCboCanBus2.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            this.cellCboCanBus2.ReadOnly = false;
            cellCboCanBus2.Items.Add("");
            cellCboCanBus2.Items.Add("Various");
            for (int i = 0; i < lstCanNeos.Count; i++)
            {
                cellCboCanBus2.Items.Add(lstCanNeos[i].Name);
            }
            gridView1.Columns[colCanBus2.VisibleIndex].ColumnEdit = cellCboCanBus2;

            // set up can bus3 combobox and button
            this.cellCboCanBus3.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cellCboCanBus3.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            this.cellCboCanBus3.ReadOnly = false;
            cellCboCanBus3.Items.Add("");
            cellCboCanBus3.Items.Add("Various");
            for (int i = 0; i < lstCanNeos.Count; i++)
            {
                cellCboCanBus3.Items.Add(lstCanNeos[i].Name);
            }
            gridView1.Columns[colCanBus3.VisibleIndex].ColumnEdit = cellCboCanBus3;

            // set up can bus button
            SetupCanBusButtons();

            // set up can bus columns visibility
            if (false == INI.IsSolutionPackOrModule())
            {
                // Outside pack or module solutions, all six CAN columns and the three CAN signal
                // menu items are hidden.
                colCanBus1.Visible = false;
                colCanBus1Btn.Visible = false;
                colCanBus2.Visible = false;
                colCanBus2Btn.Visible = false;
                colCanBus3.Visible = false;
                colCanBus3Btn.Visible = false;

                // With the columns hidden their VisibleIndex is -1, so EnableMenuItems could never
                // match them anyway. Here the items are also removed from the menu.
                menuCopyCirCanSig.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                menuPasteCirCanSig.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                menuDeleteCirCanSig.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }

            // bind circuits collection to grid
            _Circuits = SolutionData.Solution.Circuits;
            // The grid shows and edits the list objects directly, so inserting, removing or
            // swapping rows in _Circuits.Rows changes what the grid shows.
            gridCircuits.DataSource = _Circuits.Rows;

            // monitor undos
            _UndoManager = _Circuits.UndoManager;
            if (_UndoManager != null)
            {
                // Lets the editor refocus the affected cell and refresh menu states when the undo
                // manager replays an entry.
                _UndoManager.UndoCalled += UndoManager_UndoCalled;
            }

            // when editor closes, stop monitoring undos
            HandleDestroyed += CircuitEditor_HandleDestroyed;
            // Right-clicking the grid opens popupMenu1, and PopupMenu1_BeforePopup then hit-tests
            // the cursor to choose the context row.
            barManager1.SetPopupContextMenu(gridCircuits, popupMenu1);

            popupMenu1.BeforePopup += new System.ComponentModel.CancelEventHandler(PopupMenu1_BeforePopup);
            popupMenu1.CloseUp += new EventHandler(PopupMenu1_CloseUp);
            gridView1.HiddenEditor += new EventHandler(GridView1_HiddenEditor);
        }

        /// <summary>
        /// BeginInvoke delays EnableMenuItems until the current message has been handled, so the
        /// editor's value has been committed and any undo entry it creates is counted.
        /// </summary>
        private void GridView1_HiddenEditor(object sender, EventArgs e)
        {
            BeginInvoke(new System.Action(EnableMenuItems));
        }

        /// <summary>
        /// Returns the circuit limit for the battery type, read from the INI BatteryType key, which
        /// defaults to CELL and is compared in upper case.
        /// </summary>
        private int GetMaxNumOfCircuit()
        {
            StringBuilder bufferType = new StringBuilder(512);
            INI.INIRead(null, "BatteryType", "CELL", bufferType, bufferType.Capacity, null);
            string strBatType = bufferType.ToString();

            strBatType = strBatType.ToUpper();
            // CELL uses one of two limits, chosen by bSyncMode as loaded from config.drv.
            if (strBatType == "CELL" && bSyncMode)
            {
                return calneNixLimits.MAX_CELLSYNC_CIRCUITS;
            }
            else if (strBatType == "CELL")
            {
                return calneNixLimits.MAX_CELLNSYNC_CIRCUITS;
            }
            else if (strBatType == "PACK")
            {
                return calneNixLimits.MAX_PACK_CIRCUITS;
            }
            else if (strBatType == "MODULE")
            {
                return calneNixLimits.MAX_MODULE_CIRCUITS;
            }
            // Any other type returns 0. CanAddCircuit then refuses every add or insert, since the
            // row count is always at least 0.
            return 0;
        }

        /// <summary>
        /// Overwrites the whole file with the given lines, using the system default encoding.
        /// </summary>
        private void SaveConfigDrvFile(string strConfigDrvFile, ref List<string> lstConfigDrvLines)
        {
            using (var sw = new StreamWriter(strConfigDrvFile, false, System.Text.Encoding.Default))
            {
                for (int i = 0; i < lstConfigDrvLines.Count; i++)
                {
                    sw.WriteLine(lstConfigDrvLines[i]);
                }
            }

            // The comparison is case-sensitive and uses only the file name. When the main
            // config.drv has been rewritten, the cache and bSyncMode are reloaded so later lookups
            // see the new lines.
            if (string.Compare("config.drv", Path.GetFileName(strConfigDrvFile)) == 0)
            {
                LoadConfigDrvFile();
            }
        }

        /// <summary>
        /// Rebuilds the _lstConfigDrvLines cache from Solution.Dir\config.drv. When the file is
        /// missing the cache stays empty and bSyncMode keeps its previous value.
        /// </summary>
        private void LoadConfigDrvFile()
        {
            _lstConfigDrvLines.Clear();

            // load config.drv file to get SYNCHRONOUS mode
            string sDrvFn = Solution.Dir + "\\config.drv";
            if (File.Exists(sDrvFn))
            {
                using (var srDrv = new StreamReader(sDrvFn))
                {
                    while (false == srDrv.EndOfStream)
                    {
                        string strLine = srDrv.ReadLine().Trim();
                        _lstConfigDrvLines.Add(strLine);

                        string[] subLines = strLine.Split(',');
                        // A line needs more than three comma fields with SYNCHRONOUS in the
                        // second. For example "X,SYNCHRONOUS,YES,1" sets sync mode, and if several
                        // such lines exist the last one wins.
                        if (subLines.Length > 3 && subLines[1] == "SYNCHRONOUS")
                        {
                            if (subLines[2] == "YES")
                            {
                                bSyncMode = true;
                            }
                            else
                            {
                                bSyncMode = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the cycler drop-down from the solution's cyclers, and also caches the CanNeo
        /// devices and config.drv lines that the rest of the editor uses.
        /// </summary>
        private void SetupCyclerComboBox()
        {
            cellCboCyclers = new RepositoryItemComboBox();
            cellCboCyclers.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cellCboCyclers.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;

            // lstChargers is kept for later use: the address list, a new row's default cycler, and
            // the lookup of each cycler's NumCircuits.
            lstChargers = Solution.Devices.GetCyclers();
            lstCanNeos = Solution.Devices.GetCanNeos();
            LoadConfigDrvFile();

            for (int i = 0; i < lstChargers.Count; i++)
            {
                cellCboCyclers.Items.Add(lstChargers[i].Name);
            }

            // set up cycler column combo box editor
            gridView1.Columns[0].ColumnEdit = cellCboCyclers;
        }

        /// <summary>
        /// True when the name starts with "CanNeo" and has '_' at index 7, with at least one
        /// character after it. For example "CanNeo1_A" passes, while "CanNeo_1" fails because index
        /// 7 is '1'.
        /// </summary>
        private bool IsCanNeoBus(string name)
        {
            if (name.Length > 7 && name.IndexOf("CanNeo") == 0 &&
                name.Substring(7, 1) == "_")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// HideTextEditor turns the cell into a bare button, and ReadOnly keeps the cell from being
        /// typed into. Its caption-less column makes gridView1_ShownEditor clear _OldValue.
        /// </summary>
        private void SetupChanAssignButton()
        {
            cellBtnChanAssign = new RepositoryItemButtonEdit();
            cellBtnChanAssign.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
            cellBtnChanAssign.Buttons[0].Image = null;
            cellBtnChanAssign.Buttons[0].Caption = "";
            this.cellBtnChanAssign.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cellBtnChanAssign.Buttons[0].ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.cellBtnChanAssign.Buttons[0].Image = Resources.ChanAssign;
            this.cellBtnChanAssign.Buttons[0].ToolTip = Resources.CIREDITOR_CHANASSIGN_BTN_TOOLTIP;
            this.cellBtnChanAssign.AllowFocused = false;
            this.cellBtnChanAssign.ReadOnly = true;
            cellBtnChanAssign.ButtonClick += OnChanAssignButton_Clicked;
            // The button is attached by position, using the VisibleIndex the designer gives this
            // column (5).
            gridView1.Columns[colChanAssignBtn.VisibleIndex].ColumnEdit = cellBtnChanAssign;
        }

        /// <summary>
        /// Builds the three CAN bus button editors the same way as the channel-assignment button.
        /// Each one gets its own click handler for the bus column it belongs to.
        /// </summary>
        private void SetupCanBusButtons()
        {
            cellBtnCanBus1 = new RepositoryItemButtonEdit();
            cellBtnCanBus1.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
            cellBtnCanBus1.Buttons[0].Image = null;
            cellBtnCanBus1.Buttons[0].Caption = "";
            this.cellBtnCanBus1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cellBtnCanBus1.Buttons[0].ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.cellBtnCanBus1.Buttons[0].Image = Resources.ChanAssign;
            this.cellBtnCanBus1.Buttons[0].ToolTip = Resources.CIREDITOR_CANBUS_BTN_TOOLTIP;
            this.cellBtnCanBus1.AllowFocused = false;
            this.cellBtnCanBus1.ReadOnly = true;
            cellBtnCanBus1.ButtonClick += OnCanBus1Button_Clicked;
            gridView1.Columns[colCanBus1Btn.VisibleIndex].ColumnEdit = cellBtnCanBus1;

            cellBtnCanBus2 = new RepositoryItemButtonEdit();
            cellBtnCanBus2.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
            cellBtnCanBus2.Buttons[0].Image = null;
            cellBtnCanBus2.Buttons[0].Caption = "";
            this.cellBtnCanBus2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cellBtnCanBus2.Buttons[0].ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.cellBtnCanBus2.Buttons[0].Image = Resources.ChanAssign;
            this.cellBtnCanBus2.Buttons[0].ToolTip = Resources.CIREDITOR_CANBUS_BTN_TOOLTIP;
            this.cellBtnCanBus2.AllowFocused = false;
            this.cellBtnCanBus2.ReadOnly = true;
            cellBtnCanBus2.ButtonClick += OnCanBus2Button_Clicked;
            gridView1.Columns[colCanBus2Btn.VisibleIndex].ColumnEdit = cellBtnCanBus2;

            cellBtnCanBus3 = new RepositoryItemButtonEdit();
            cellBtnCanBus3.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
            cellBtnCanBus3.Buttons[0].Image = null;
            cellBtnCanBus3.Buttons[0].Caption = "";
            this.cellBtnCanBus3.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cellBtnCanBus3.Buttons[0].ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.cellBtnCanBus3.Buttons[0].Image = Resources.ChanAssign;
            this.cellBtnCanBus3.Buttons[0].ToolTip = Resources.CIREDITOR_CANBUS_BTN_TOOLTIP;
            this.cellBtnCanBus3.AllowFocused = false;
            this.cellBtnCanBus3.ReadOnly = true;
            cellBtnCanBus3.ButtonClick += OnCanBus3Button_Clicked;
            gridView1.Columns[colCanBus3Btn.VisibleIndex].ColumnEdit = cellBtnCanBus3;
        }

        // button in the assignable channel cell click handler -----------------
        protected virtual void OnChanAssignButton_Clicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // if the assignable channel button does not use arrays, i.e., the capacity
            // channels are scalars, 01CapacityCh01, 02CapacityCh01, etc., display a message
            // explaining that the chans are just using the base scalar
            if (!Solution.BatteryAppUsesArrays)
            {
                // Channel assignment here only works with array channels, so when the battery app
                // uses scalar channels the user is told so and nothing changes.
                Solution.MsgBox(Resources.CIREDITOR_ERR_NEED_ARRAY_CHANS,
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // get the row
            int rowHandle = gridView1.FocusedRowHandle;
            // Uses the focused row handle as an index into the bound list.
            CircuitRow row = _Circuits.Rows[rowHandle];
            // The dialog is keyed by the circuit ID, so an empty ID is refused before the dialog
            // opens.
            if (row.CirID.Length == 0)
            {
                Solution.MsgBox(Resources.CIREDITOR_ERR_NO_CIRID, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // launch dialog for specifying channels
            DlgChanAssign dlg = new DlgChanAssign();
            dlg.CirID = row.CirID;
            dlg.strChanAssign = row.ChanAssign;

            // Only Cancel aborts, so any other dialog result applies the edited string.
            if (dlg.ShowDialog(this) == DialogResult.Cancel)
                return;

            // Setting _OldValue before SetRowCellValue lets gridView1_CellValueChanged, which
            // SetRowCellValue triggers, record the change as an undoable property change.
            _OldValue = row.ChanAssign;
            gridView1.SetRowCellValue(rowHandle, gridView1.Columns["ChanAssign"], dlg.strChanAssign);
            _Circuits.IsDirty = true;
        }

        /// <summary>
        /// Opens the external configuration tool for the row's CanBus1 device. The CanBus2 and
        /// CanBus3 handlers below repeat the same steps for their own columns.
        /// </summary>
        protected virtual void OnCanBus1Button_Clicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // get the row
            int rowHandle = gridView1.FocusedRowHandle;
            if (_Circuits.Rows[rowHandle].CanBus1 == "")
            {
                Solution.MsgBox(Resources.CIREDITOR_ERR_NO_CANBUS, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // Any unsaved circuit change blocks the launch, and the user is asked to save first.
            if (_Circuits.IsDirty)
            {
                Solution.MsgBox(Resources.CIREDITOR_ERR_SAVE_FIRST, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            string strCanBus = _Circuits.Rows[rowHandle].CanBus1;
            // "Various" is not a device name, so the user picks one CanNeo from a dialog. Cancel
            // or an empty pick stops here.
            if (strCanBus == "Various")
            {
                DlgCanBusSelect dlgSel = new DlgCanBusSelect();
                for (int i = 0; i < lstCanNeos.Count; i++)
                {
                    dlgSel.lstCanBus.Add(lstCanNeos[i].Name);
                }
                if (dlgSel.ShowDialog(this) == DialogResult.OK && dlgSel.strCanBus.Length > 0)
                {
                    strCanBus = dlgSel.strCanBus;
                }
                else
                {
                    return;
                }
            }
            // Starts TestMgr.exe with "DrvConfiguration <bus>" and returns without waiting for it
            // to exit.
            Process pA = new Process();
            ProcessStartInfo pi = new ProcessStartInfo();
            pi.FileName = "TestMgr.exe";
            pi.Arguments = "DrvConfiguration " + strCanBus;
            pA.StartInfo = pi;
            pA.Start();
        }

        /// <summary>
        /// Same flow as OnCanBus1Button_Clicked, applied to the row's CanBus2 value.
        /// </summary>
        protected virtual void OnCanBus2Button_Clicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // get the row
            int rowHandle = gridView1.FocusedRowHandle;
            if (_Circuits.Rows[rowHandle].CanBus2 == "")
            {
                Solution.MsgBox(Resources.CIREDITOR_ERR_NO_CANBUS, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            if (_Circuits.IsDirty)
            {
                Solution.MsgBox(Resources.CIREDITOR_ERR_SAVE_FIRST, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            string strCanBus = _Circuits.Rows[rowHandle].CanBus2;
            if (strCanBus == "Various")
            {
                DlgCanBusSelect dlgSel = new DlgCanBusSelect();
                for (int i = 0; i < lstCanNeos.Count; i++)
                {
                    dlgSel.lstCanBus.Add(lstCanNeos[i].Name);
                }
                if (dlgSel.ShowDialog(this) == DialogResult.OK && dlgSel.strCanBus.Length > 0)
                {
                    strCanBus = dlgSel.strCanBus;
                }
                else
                {
                    return;
                }
            }
            Process pA = new Process();
            ProcessStartInfo pi = new ProcessStartInfo();
            pi.FileName = "TestMgr.exe";
            pi.Arguments = "DrvConfiguration " + strCanBus;
            pA.StartInfo = pi;
            pA.Start();
        }

        /// <summary>
        /// Same flow as OnCanBus1Button_Clicked, applied to the row's CanBus3 value.
        /// </summary>
        protected virtual void OnCanBus3Button_Clicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // get the row
            int rowHandle = gridView1.FocusedRowHandle;
            if (_Circuits.Rows[rowHandle].CanBus3 == "")
            {
                Solution.MsgBox(Resources.CIREDITOR_ERR_NO_CANBUS, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            if (_Circuits.IsDirty)
            {
                Solution.MsgBox(Resources.CIREDITOR_ERR_SAVE_FIRST, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            string strCanBus = _Circuits.Rows[rowHandle].CanBus3;
            if (strCanBus == "Various")
            {
                DlgCanBusSelect dlgSel = new DlgCanBusSelect();
                for (int i = 0; i < lstCanNeos.Count; i++)
                {
                    dlgSel.lstCanBus.Add(lstCanNeos[i].Name);
                }
                if (dlgSel.ShowDialog(this) == DialogResult.OK && dlgSel.strCanBus.Length > 0)
                {
                    strCanBus = dlgSel.strCanBus;
                }
                else
                {
                    return;
                }
            }
            Process pA = new Process();
            ProcessStartInfo pi = new ProcessStartInfo();
            pi.FileName = "TestMgr.exe";
            pi.Arguments = "DrvConfiguration " + strCanBus;
            pA.StartInfo = pi;
            pA.Start();
        }

        /// <summary>
        /// The getter always returns null and the setter ignores the value assigned.
        /// </summary>
        public object Item
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Called when the undo manager replays an entry. It brings the affected cell into view for
        /// property changes and swaps list positions for row moves.
        /// </summary>
        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            // Here's an overly complicated, but potentially generic way to undo/redo things:
            //
            // 1. Reselect the last selected column.
            // 2. Reselect the last selected row.
            // 3. Focus on the controls representing the restored item. (Change tab pages. etc.)
            // 2. Refresh the grid rows.

            bool bRet = true;

            Type type = Item.GetType();
            // For a property change, the early returns below also skip the IsDirty update at the
            // end.
            if (type == typeof(UndoPropertyChange))
            {
                UndoPropertyChange uc = Item as UndoPropertyChange;
                if (uc == null)
                    return;

                CircuitRow oc = uc.Object as CircuitRow;
                if (oc == null)
                    return;

                GridColumn col = gridView1.Columns.ColumnByFieldName(uc.PropertyName);
                if (col == null)
                    return;

                // FindRow returns a negative handle when the row object is no longer in the grid,
                // for example after it was deleted, and then nothing is focused.
                int iRowHandle = gridView1.FindRow(oc);
                if (iRowHandle < 0)
                    return;

                gridView1.Focus();
                gridView1.FocusedColumn = col;
                gridView1.FocusedRowHandle = iRowHandle;
                // RefreshData makes the grid redraw the property value as the undo item leaves it.
                gridView1.RefreshData();
            }
            else if (type == typeof(CircuitEditorUndoListRowMove))
            {
                CircuitEditorUndoListRowMove mv = Item as CircuitEditorUndoListRowMove;
                int iRow = mv.MovedRowIdx;
                int iOffset = mv.MoveRowOffset;
                // Writes MovedToRow at MovedRowIdx and MovedRow at MovedRowIdx + MoveRowOffset,
                // directly in the bound list.
                _Circuits.Rows[iRow] = mv.MovedToRow;
                _Circuits.Rows[iRow + iOffset] = mv.MovedRow;
                bRet = true;
            }
            else
            {
                // Entries of other types, such as list adds and removes, do not refresh the menu
                // here but still set IsDirty below.
                bRet = false;
            }

            if (bRet == true)
            {
                EnableMenuItems();
            }

            _Circuits.IsDirty = true;
            
        }   // UndoManager_UndoCalled

        // FindItem property. When assigned to, forces the list to show the indicated item:
        public FindItem FindItem
        {
            // Assigning a CircuitsFindItem focuses that circuit's row and the Assignable Channel
            // column. Other find item types and rows that are not found are ignored.
            set
            {
                CircuitsFindItem cfi = value as CircuitsFindItem;
                if (cfi == null)
                    return;

                int focus = gridView1.FindRow((cfi).Item);
                if (focus >= 0)
                {
                    gridView1.Focus();
                    gridView1.FocusedRowHandle = focus;
                    gridView1.FocusedColumn = colAssignable;
                }

            }
        }

        // gridView1 custom draw to number the row indicators
        private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            // Only data rows (handle 0 and up) get a number. Handle 0 shows "1", handle 9 shows
            // "10", and the image is cleared so it does not cover the text.
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
                e.Info.ImageIndex = -1;
                e.Appearance.Font = new Font("Segoe UI", 10f, FontStyle.Regular);
            }
        }

        // called when a cell value changes
        private void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // get circuits row
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            // Any edit marks the row dirty, but an undo entry is recorded only when
            // gridView1_ShownEditor or a button handler has stored a non-null _OldValue.
            CircuitRow cirRow = view.GetRow(e.RowHandle) as CircuitRow;

            // get and store the grid view column field name of change
            string sFieldName = e.Column.FieldName;
            if (_OldValue != null)
            {
                // compile all changes into an undoable item which we store in the undo stack
                _UndoManager.Add(new UndoPropertyChange(cirRow, sFieldName, _OldValue, e.Value));
                EnableMenuItems();
            }
            cirRow.IsDirty = true;
        }

        private void gridView1_ShownEditor(object sender, System.EventArgs e)
        {
            // Runs when an editor opens. It records the cell's current value for undo and fills
            // the drop-downs whose items depend on the row.
            CircuitRow iRow = gridView1.GetRow(gridView1.FocusedRowHandle) as CircuitRow;
            GridColumn col = gridView1.FocusedColumn;
            if (iRow != null && col != null)
            {
                // Only the button columns have no caption, so editing a data column saves the
                // property value read through reflection by FieldName, and a button column clears
                // _OldValue.
                if (col.Caption != "")
                {
                    object objVal = iRow.GetType().GetProperty(col.FieldName).GetValue(iRow, null);
                    _OldValue = objVal;
                }
                else
                {
                    _OldValue = null;
                }
            }

            // AbsoluteIndex 1 is the CirAddress column and 3 is CirMode, following the designer's
            // column order.
            if (col.AbsoluteIndex == 1) // AbsoluteIndex == the zero based column visual index.
            {
                // circuit address
                string strCycler = iRow.Cycler;
                // The addresses match the circuit count of the row's cycler. A cycler with
                // NumCircuits 4 gives "Address 1" to "Address 4". If no charger matches, the list
                // keeps its previous items.
                for (int i = 0; i < lstChargers.Count; i++)
                {
                    if (lstChargers[i].Name == strCycler)
                    {
                        ComboBoxEdit edit = (ComboBoxEdit)gridView1.ActiveEditor;
                        edit.Properties.Items.Clear();

                        for (int j = 0; j < lstChargers[i].NumCircuits; j++)
                        {
                            edit.Properties.Items.Add("Address " + (j + 1));
                        }
                        break;
                    }
                }
            }
            else if (col.AbsoluteIndex == 3)
            {
                // circuit mode
                ComboBoxEdit edit = (ComboBoxEdit)gridView1.ActiveEditor;
                edit.Properties.Items.Clear();

                // The modes are Active, Inactive, and "Slave of <CirID>" for every other row. The
                // focused row is skipped, so a circuit cannot be offered as its own slave.
                edit.Properties.Items.Add("Active");
                edit.Properties.Items.Add("Inactive");

                for (int i = 0; i < _Circuits.Rows.Count; i++)
                {
                    if (i != gridView1.FocusedRowHandle)
                    {
                        edit.Properties.Items.Add("Slave of " + _Circuits.Rows[i].CirID);
                    }
                }
            }
        }

        // catch handle disposal so can clean up -----------------------------
        private void CircuitEditor_HandleDestroyed(object sender, EventArgs e)
        {
            // Unsubscribes from the shared undo manager when the control's handle is destroyed.
            if (_UndoManager != null)
            {
                _UndoManager.UndoCalled -= UndoManager_UndoCalled;
            }
        }

        // context menu event handlers ---------------------------------------
        private void PopupMenu1_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Hit-tests the mouse position to find the row under the cursor. Right-clicking empty
            // space gives a negative handle, which leaves only Add to End and Undo/Redo enabled.
            GridViewSolutionEditor view = gridView1;
            view.Focus();
            GridHitInfo info = view.CalcHitInfo(gridCircuits.PointToClient(Control.MousePosition));
            _ContextRowHandle = info.RowHandle;
            EnableMenuItems();
        }

        private void PopupMenu1_CloseUp(object sender, System.EventArgs e)
        {
            // After the menu closes, the context goes back to the focused row, so the keyboard
            // shortcuts and later menu states follow the focus.
            _ContextRowHandle = gridView1.FocusedRowHandle;
            EnableMenuItems();
        }

        // enable/disable the context menu items for the context row
        private void EnableMenuItems()
        {
            // Called after every focus, menu or undo change. It recomputes each item from
            // _ContextRowHandle, the undo manager and the copy buffers.
            bool bInGrid = (_ContextRowHandle >= 0);
            menuInsertBefore.Enabled = bInGrid;
            menuDelete.Enabled = bInGrid;
            // Move Up needs a row above and Move Down needs a row below. With 5 rows, handle 0
            // disables Up and handle 4 disables Down.
            menuMoveUp.Enabled = bInGrid && (_ContextRowHandle > 0);
            menuMoveDown.Enabled = bInGrid && (_ContextRowHandle < (_Circuits.Rows.Count - 1));

            bool bUndo = (_UndoManager != null);
            // The undo manager is asked whether this control has an entry to undo or redo.
            menuUndo.Enabled = bUndo && _UndoManager.CanUndoRedo(true, this);
            menuRedo.Enabled = bUndo && _UndoManager.CanUndoRedo(false, this);

            // cir assignment
            string strAssign = "";
            if (bInGrid)
            {
                strAssign = _Circuits.Rows[_ContextRowHandle].ChanAssign;
            }
            menuCopyCirAssign.Enabled = (bInGrid && strAssign.Length > 0);
            // Paste only needs something in the buffer, while Copy and Delete need the context row
            // to have a non-empty assignment.
            menuPasteCirAssign.Enabled = (bInGrid && CopiedChanAssign.Length > 0);
            menuDeleteCirAssign.Enabled = (bInGrid && strAssign.Length > 0);

            // cir can bus
            strAssign = "";
            if (bInGrid)
            {
                // The CAN signal commands act on the bus column that has focus. AbsoluteIndex is
                // compared with each CAN column's VisibleIndex, and when no CAN column is focused
                // the commands stay disabled.
                int iColIdx = gridView1.FocusedColumn.AbsoluteIndex;
                if (colCanBus1.VisibleIndex == iColIdx)
                {
                    strAssign = _Circuits.Rows[_ContextRowHandle].CanBus1;
                }
                else if (colCanBus2.VisibleIndex == iColIdx)
                {
                    strAssign = _Circuits.Rows[_ContextRowHandle].CanBus2;
                }
                else if (colCanBus3.VisibleIndex == iColIdx)
                {
                    strAssign = _Circuits.Rows[_ContextRowHandle].CanBus3;
                }
            }

            menuCopyCirCanSig.Enabled = (bInGrid && strAssign.Length > 0);
            menuPasteCirCanSig.Enabled = (bInGrid && CopiedCanBus.Length > 0);
            menuDeleteCirCanSig.Enabled = (bInGrid && strAssign.Length > 0);

        }

        private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Column 4 is Assignable Channel. It cannot be typed into and is only changed through
            // the button dialog or the Paste and Delete menu commands.
            if (gridView1.FocusedColumn.AbsoluteIndex == 4)
            {
                e.Cancel = true;
            }
        }

        private void menuUndo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _UndoManager?.UndoRedo(true, this);
        }

        private void menuRedo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _UndoManager?.UndoRedo(false, this);
        }

        private void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Keyboard or mouse focus changes move the context row, so menu states follow the
            // focused row.
            _ContextRowHandle = e.FocusedRowHandle;
            EnableMenuItems();
        }

        /// <summary>
        /// Shows an error and returns false when the list already holds the maximum number of
        /// circuits. For example, with a limit of 8 the ninth add is refused.
        /// </summary>
        private bool CanAddCircuit()
        {
            int iMaxCircuits = GetMaxNumOfCircuit();
            if (_Circuits.Rows.Count >= iMaxCircuits)
            {
                Solution.MsgBox(Resources.CIREDITOR_ERR_EXCEED_MAX_CIRCUITS.Replace("{0}", iMaxCircuits.ToString()),
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                return false;
            }
            return true;
        }

        private void menuInsertBefore_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The limit is checked before the context row, so on a full list the error appears
            // even when no row is under the cursor.
            if (!CanAddCircuit())
                return;

            if (_ContextRowHandle < 0)
                return;

            CircuitRow oc = gridView1.GetRow(_ContextRowHandle) as CircuitRow;
            if (oc == null)
                return;
            
            // The new row takes the context row's list position, which pushes the context row down
            // by one.
            int iNewIdx = _Circuits.Rows.IndexOf(oc);

            CircuitRow cirRow = CreateNewCircuitRow(false);
            _Circuits.Rows.Insert(iNewIdx, cirRow);
            // The context row is passed as the reference row of the add entry, and
            // menuAdd_ItemClick passes null instead.
            _UndoManager.Add(new UndoListAdd(_Circuits.Rows, cirRow, oc));
            _Circuits.IsDirty = true;
        }

        /// <summary>
        /// Builds a default row: the first cycler (or empty when there are none), Address 1, Active
        /// mode and empty assignment and bus fields.
        /// </summary>
        private CircuitRow CreateNewCircuitRow(bool bAdd)
        {
            string strCycler = "";
            if (lstChargers.Count > 0)
            {
                strCycler = lstChargers[0].Name;
            }
            string strCirID = "Cct";
            if (bAdd)
            {
                // Adding to the end numbers by the new row count, so with 4 rows the ID is
                // "Cct05". Inserting numbers by the context position, so at handle 2 the ID is
                // "Cct03". D2 pads numbers to two digits.
                strCirID += (_Circuits.Rows.Count+1).ToString("D2");
            }
            else
            {
                strCirID += (_ContextRowHandle+1).ToString("D2");
            }
            // CirIDOld is set to empty for a row created here.
            return new CircuitRow(_Circuits, strCycler, "Address 1", strCirID, 
                "Active", "", "", "", "", "", "") { CirIDOld = "" };
        }

        private void menuAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!CanAddCircuit())
                return;

            CircuitRow cirRow = CreateNewCircuitRow(true);
            _Circuits.Rows.Add(cirRow);
            _UndoManager.Add(new UndoListAdd(_Circuits.Rows, cirRow, null));
            _Circuits.IsDirty = true;
        }

        private void menuDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CircuitRow oc = gridView1.GetRow(_ContextRowHandle) as CircuitRow;
            if (oc == null)
                return;
            
            // The remove entry is built while the row is still in the list, before the row is
            // removed.
            UndoListRemove rm = new UndoListRemove(_Circuits.Rows, oc);
            _Circuits.Rows.Remove(oc);
            _UndoManager.Add(rm);
            _Circuits.IsDirty = true;
        }

        private void menuMoveUp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MoveRow(-1);
        }

        private void menuMoveDown_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MoveRow(+1);
        }

        /// <summary>
        /// Swaps the context row with its neighbour at offset -1 or +1. If either row does not
        /// exist, nothing happens.
        /// </summary>
        private void MoveRow(int offset)
        {
            if (_ContextRowHandle < 0)
                return;

            CircuitRow cr = gridView1.GetRow(_ContextRowHandle) as CircuitRow;
            if (cr == null)
                return;

            CircuitRow candidateCr = gridView1.GetRow(_ContextRowHandle + offset) as CircuitRow;
            if (candidateCr == null)
                return;

            // The two list slots are overwritten directly, so the same CircuitRow objects trade
            // places, and only those two grid rows are refreshed afterwards.
            _Circuits.Rows[_ContextRowHandle] = candidateCr;
            _Circuits.Rows[_ContextRowHandle + offset] = cr;

            // The entry stores both rows, the original handle and the offset.
            // UndoManager_UndoCalled uses them to write the rows back.
            _UndoManager.Add(new CircuitEditorUndoListRowMove(
                cr, candidateCr, _ContextRowHandle, offset));

            _Circuits.IsDirty = true;
            gridView1.RefreshRow(_ContextRowHandle);
            gridView1.RefreshRow(_ContextRowHandle + offset);
        }

        private void menuCopyCirAssign_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Copies only the string into the buffer, so later changes to the source row do not
            // affect a paste.
            CopiedChanAssign = _Circuits.Rows[_ContextRowHandle].ChanAssign;
        }

        private void menuPasteCirAssign_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _OldValue = _Circuits.Rows[_ContextRowHandle].ChanAssign;
            // The property is set directly rather than through the grid, so no CellValueChanged
            // fires and the undo entry is added explicitly. Columns[4] is the ChanAssign column.
            _Circuits.Rows[_ContextRowHandle].ChanAssign = CopiedChanAssign;
            _UndoManager.Add(new UndoPropertyChange(
                _Circuits.Rows[_ContextRowHandle], gridView1.Columns[4].FieldName, _OldValue, CopiedChanAssign));
            _Circuits.IsDirty = true;
            gridView1.RefreshRow(_ContextRowHandle);
        }

        private void menuDeleteCirAssign_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _OldValue = _Circuits.Rows[_ContextRowHandle].ChanAssign;
            // Clearing works like pasting an empty string: set the property, record the old and
            // new values, then refresh the row.
            _Circuits.Rows[_ContextRowHandle].ChanAssign = "";
            _UndoManager.Add(new UndoPropertyChange(
                _Circuits.Rows[_ContextRowHandle], gridView1.Columns[4].FieldName, _OldValue, ""));
            _Circuits.IsDirty = true;
            gridView1.RefreshRow(_ContextRowHandle);
        }

        private void menuCopyCirCanSig_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Copies the bus name from whichever CAN column has focus. With no CAN column focused
            // the buffer keeps its previous value.
            int iColIdx = gridView1.FocusedColumn.AbsoluteIndex;
            if (colCanBus1.VisibleIndex == iColIdx)
            {
                CopiedCanBus = _Circuits.Rows[_ContextRowHandle].CanBus1;
            }
            else if (colCanBus2.VisibleIndex == iColIdx)
            {
                CopiedCanBus = _Circuits.Rows[_ContextRowHandle].CanBus2;
            }
            else if (colCanBus3.VisibleIndex == iColIdx)
            {
                CopiedCanBus = _Circuits.Rows[_ContextRowHandle].CanBus3;
            }
        }

        /// <summary>
        /// Copies the signal definitions of the copied bus onto the focused row's bus in the
        /// config.drv files, renaming per-circuit channels, and can then copy the bus's CAN message
        /// CSV.
        /// </summary>
        private void menuPasteCirCanSig_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            int i;

            // A copied "Various" is first narrowed to one CanNeo by the user. The chosen name
            // replaces the buffer, so later pastes use it directly.
            if (CopiedCanBus == "Various")
            {
                Solution.MsgBox(Resources.CIREDITOR_ERR_SELECT_CANBUS, MessageBoxButtons.OK, MessageBoxIcon.None);
                DlgCanBusSelect dlgSel = new DlgCanBusSelect();
                for (i = 0; i < lstCanNeos.Count; i++)
                {
                    dlgSel.lstCanBus.Add(lstCanNeos[i].Name);
                }
                if (dlgSel.ShowDialog(this) == DialogResult.Cancel || dlgSel.strCanBus.Length == 0)
                {
                    // no CanBus selected, cancel
                    return;
                }
                CopiedCanBus = dlgSel.strCanBus;
            }

            int iColIdx = gridView1.FocusedColumn.AbsoluteIndex;
            string strCanBus = "";
            if (colCanBus1.VisibleIndex == iColIdx)
            {
                strCanBus = _Circuits.Rows[_ContextRowHandle].CanBus1;
            }
            else if (colCanBus2.VisibleIndex == iColIdx)
            {
                strCanBus = _Circuits.Rows[_ContextRowHandle].CanBus2;
            }
            else if (colCanBus3.VisibleIndex == iColIdx)
            {
                strCanBus = _Circuits.Rows[_ContextRowHandle].CanBus3;
            }

            // Pasting onto the same bus is refused, because the source and target lines would be
            // the same.
            if (CopiedCanBus == strCanBus)
            {
                Solution.MsgBox(Resources.CIREDITOR_ERR_CANNOT_PASTE_SAMEBUS, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            if (strCanBus == "Various")
            {
                Solution.MsgBox(Resources.ERR_CIREDITOR_ERR_SELECT_CANBUS_PASTE, MessageBoxButtons.OK, MessageBoxIcon.None);
                DlgCanBusSelect dlgSel = new DlgCanBusSelect();
                for (i = 0; i < lstCanNeos.Count; i++)
                {
                    dlgSel.lstCanBus.Add(lstCanNeos[i].Name);
                }
                if (dlgSel.ShowDialog(this) == DialogResult.Cancel || dlgSel.strCanBus.Length == 0)
                {
                    // no CanBus selected, cancel
                    return;
                }
                strCanBus = dlgSel.strCanBus;
            }

            string s = Resources.CIREDITOR_PROMPT_PASTE.Replace("{0}", CopiedCanBus).Replace("{1}", strCanBus);
            if (Solution.MsgBox(s, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // The source circuit is the first row that uses the copied bus on any of its three bus
            // columns, and row 0 is used when none does.
            int iCircuitNum = 0;
            for ( i = 0; i < _Circuits.Rows.Count; i++)
            {
                if (_Circuits.Rows[i].CanBus1 == CopiedCanBus ||
                    _Circuits.Rows[i].CanBus2 == CopiedCanBus ||
                    _Circuits.Rows[i].CanBus3 == CopiedCanBus)
                {
                    iCircuitNum = i;
                    break;
                }
            }

            // copy lines from _lstConfigDrvLines
            string strFrom = "Pack" + (iCircuitNum + 1).ToString();
            string strTo = "Pack" + (_ContextRowHandle + 1).ToString();
            string strConfigDrvFile = "";

            List<string> lstDrvLinesFrom = new List<string>();
            // The source bus must have SIGNAL lines, either in the cached config.drv or in a
            // *.config.drv file in the support directory, or the paste stops.
            if (!GetDrvSignalLinesAndConfigFile(CopiedCanBus, "SIGNAL", ref lstDrvLinesFrom, ref strConfigDrvFile))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    string.Format(Resource1.ERR_CANBUS_SOURCE_SIG_NOT_FOUND, CopiedCanBus),
                    AppInfo.Name,
                    MessageBoxButtons.OK);
                return;
            }

            string strConfigDrvFileTo = "";
            List<string> lstDrvLinesTo = new List<string>();
            // The target file is searched first by SIGNAL lines, then by DEVICE_ID lines, and
            // finally falls back to the path read from INI key "$SUPPORTDIR\config.drv".
            GetDrvSignalLinesAndConfigFile(strCanBus, "SIGNAL", ref lstDrvLinesTo, ref strConfigDrvFileTo);
            if (strConfigDrvFileTo == "")
            {
                lstDrvLinesTo.Clear();
                GetDrvSignalLinesAndConfigFile(strCanBus, "DEVICE_ID", ref lstDrvLinesTo, ref strConfigDrvFileTo);

                if (strConfigDrvFileTo == "")
                {
                    // no signal lines in the to drv, so take Support\config.drv
                    strConfigDrvFileTo = INI.Read("", "$SUPPORTDIR\\config.drv", "");
                    if (File.Exists(strConfigDrvFileTo))
                    {
                        lstDrvLinesTo = File.ReadAllLines(strConfigDrvFileTo).ToList();
                    }
                }
            }

            string strCanBusSignal = CopiedCanBus + ",SIGNAL,";
            List<string> lstCopiedChans = new List<string>();
            for (i = 0; i < lstDrvLinesFrom.Count; i++)
            {
                string line = lstDrvLinesFrom[i];
                // Only lines that start with "<source bus>,SIGNAL," are copied.
                if (line.IndexOf(strCanBusSignal) == 0)
                {
                    lstCopiedChans.Add(line);
                }
            }

            string strChan = "";
            string strFindWhat = ""; 
            string strReplaceTo = "";
            string strTmpFrom, strTmpTo = "";
            for (i = 0; i < lstCopiedChans.Count; i++)
            {
                strChan = lstCopiedChans[i];

                int index = strChan.IndexOf("\"");
                if (index != -1)
                {
                    int index2 = strChan.IndexOf("\"", index + 1);
                    if (index2 != -1)
                    {
                        // The text between the first two double quotes is split on commas, and its
                        // first field is the channel name being renamed.
                        strChan = strChan.Substring(index + 1, index2 - index - 1);

                        string[] subLines = strChan.Split(',');
                        if (subLines.Length >= 2)
                        {
                            strTmpFrom = subLines[0];
                            // A name containing the source tag is renamed, so "Pack1Volt" becomes
                            // "Pack3Volt", and that new name is also the one searched for in the
                            // target.
                            if (strTmpFrom.IndexOf(strFrom) != -1)
                            {
                                strTmpTo = strTmpFrom.Replace(strFrom, strTo);
                                strReplaceTo = strTmpTo;
                            }
                            else
                            {
                                strReplaceTo = strTmpFrom;
                                // reference to another run based channel, ex. Pack1 ref. to Pack2Starttime
                                // set to Pack2Starttime[2]
                                if (RDB.GetChanType((int)RDB.GetChannelType(strTmpFrom)) == "Virtual Output Array")
                                {
                                    index = strTmpFrom.IndexOf("[");
                                    if (index == -1)
                                    {
                                        // there is no [], append [x]
                                        strTmpTo = strTmpFrom + "[" + (_ContextRowHandle + 1).ToString() + "]";
                                    }
                                    else
                                    {
                                        // there is [], get OnlyChan and append [x]
                                        strReplaceTo = strTmpFrom.Substring(0, index);
                                        strTmpTo = strReplaceTo + "[" + (_ContextRowHandle + 1).ToString() + "]";
                                    }
                                }
                                else
                                {
                                    strTmpTo = strTmpFrom;
                                }
                            }

                            // Only the bus name and channel name at the start of the quoted text
                            // are replaced, and the rest of the line is kept unchanged.
                            string strSearchFrom = CopiedCanBus + ",SIGNAL,\"" + strTmpFrom + ",";
                            string strSearchTo = strCanBus + ",SIGNAL,\"" + strTmpTo + ",";
                            string strNewLine = lstCopiedChans[i].Replace(strSearchFrom, strSearchTo);

                            strFindWhat = strCanBus + ",SIGNAL,\"" + strReplaceTo;
                            string strFindWhat2 = strCanBus + ",SIGNAL," + strReplaceTo;

                            string strFindWhatSampleTime = strCanBus + ",SPEED,";

                            bool bExistInTo = false;
                            // The first target line naming the same channel (quoted or unquoted)
                            // is replaced. Otherwise the new line goes before the first SPEED line
                            // of the target bus, and if there is none it is appended at the end.
                            for (int j = 0; j < lstDrvLinesTo.Count; j++)
                            {
                                strChan = lstDrvLinesTo[j];
                                if (strChan.IndexOf(strFindWhat) != -1 ||
                                    strChan.IndexOf(strFindWhat2) != -1)
                                {
                                    // found matching already existed channel!
                                    // replace with this
                                    lstDrvLinesTo[j] = strNewLine;
                                    bExistInTo = true;
                                    break;
                                }
                                else if (strChan.IndexOf(strFindWhatSampleTime) != -1)
                                {
                                    // found SPEED section
                                    // insert in front of this
                                    lstDrvLinesTo.Insert(j, strNewLine);
                                    bExistInTo = true;
                                    break;
                                }
                            }

                            // cannot find matching channel on drvTo, append at the end
                            if (!bExistInTo)
                            {
                                lstDrvLinesTo.Add(strNewLine);
                            }
                        }
                    }
                }
            }

            // The SignalCount1 entry is recalculated before saving, so it matches the number of
            // SIGNAL lines after the paste.
            UpdateSignalCount(strCanBus, ref lstDrvLinesTo);
            SaveConfigDrvFile(strConfigDrvFileTo, ref lstDrvLinesTo);

            // copy csv file from canbus to where its put into
            string strCsvFileFrom = GetCanMessageFile(ref lstDrvLinesFrom, CopiedCanBus + ",CAN_Messages,");
            string strCsvFileTo = GetCanMessageFile(ref lstDrvLinesTo, strCanBus + ",CAN_Messages,");
            if (Solution.MsgBox(Resources.CIREDITOR_COPY_CAN_MESSAGE.Replace("{0}", strCsvFileFrom).Replace("{1}", strCsvFileTo), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            string strSupportDir = INI.Read(null, "$SUPPORTDIR", "");
            // The support directory and the file name are joined directly, with no separator
            // added.
            File.Copy(strSupportDir + strCsvFileFrom, strSupportDir + strCsvFileTo, true);
        }

        /// <summary>
        /// Returns the third comma field of the first line containing strItem, or an empty string.
        /// "Bus,CAN_Messages,msgs.csv,..." gives "msgs.csv".
        /// </summary>
        private string GetCanMessageFile(ref List<string> lstConfigDrvFilesLines, string strItem)
        {
            string strCsvFile = "";
            string strLine = "";

            for (int i = 0; i < lstConfigDrvFilesLines.Count; i++)
            {
                strLine = lstConfigDrvFilesLines[i];

                if (strLine.IndexOf(strItem) != -1)
                {
                    string[] subLines = strLine.Split(',');
                    if (subLines.Length > 2)
                    {
                        strCsvFile = subLines[2];
                        break;
                    }
                }
            }
            return strCsvFile;
        }

        /// <summary>
        /// Removes the focused CAN column's bus signals from its config.drv, offers to delete CAN
        /// database channels no longer referenced, then clears the bus's message CSV.
        /// </summary>
        private void menuDeleteCirCanSig_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            int i;

            int iColIdx = gridView1.FocusedColumn.AbsoluteIndex;
            string strCanBus = "";
            if (colCanBus1.VisibleIndex == iColIdx)
            {
                strCanBus = _Circuits.Rows[_ContextRowHandle].CanBus1;
            }
            else if (colCanBus2.VisibleIndex == iColIdx)
            {
                strCanBus = _Circuits.Rows[_ContextRowHandle].CanBus2;
            }
            else if (colCanBus3.VisibleIndex == iColIdx)
            {
                strCanBus = _Circuits.Rows[_ContextRowHandle].CanBus3;
            }

            // An empty bus cell does nothing. "Various" is first narrowed to one CanNeo by the
            // user.
            if (strCanBus.Length == 0)
            {
                return;
            }

            if (strCanBus == "Various")
            {
                DlgCanBusSelect dlgSel = new DlgCanBusSelect();
                for (i = 0; i < lstCanNeos.Count; i++)
                {
                    dlgSel.lstCanBus.Add(lstCanNeos[i].Name);
                }
                if (dlgSel.ShowDialog(this) == DialogResult.Cancel || dlgSel.strCanBus.Length == 0)
                {
                    // no CanBus selected, cancel
                    return;
                }
                strCanBus = dlgSel.strCanBus;
            }

            string s = Resources.CIREDITOR_DELETE_CAN_SIGNAL.Replace("{0}", strCanBus);
            if (Solution.MsgBox(s, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // get signals of canbus
            string strConfigDrvFile = "";
            List<string> lstDrvLines = new List<string>();
            // When the bus has no SIGNAL lines, an error is shown but the bus's message CSV is
            // still cleared, using the file that holds its CAN_Messages line.
            if (!GetDrvSignalLinesAndConfigFile(strCanBus, "SIGNAL", ref lstDrvLines, ref strConfigDrvFile))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    string.Format(Resource1.ERR_CANBUS_SOURCE_SIG_NOT_FOUND, strCanBus),
                    AppInfo.Name,
                    MessageBoxButtons.OK);
                GetDrvSignalLinesAndConfigFile(strCanBus, "CAN_Messages", ref lstDrvLines, ref strConfigDrvFile);
                DeleteCanMessagesInCsvFile(ref lstDrvLines, strCanBus);
                return;
            }

            string strCanBusSignal = strCanBus + ",SIGNAL,";

            // remove signals of canbus
            int k = 0;
            int iCount = lstDrvLines.Count;
            // Removes in place. k only advances past kept lines, and the loop runs over the
            // original count. With lines [S, X, S], the first S is removed, X moves k to 1, and
            // the last S is removed at k = 1.
            for ( i = 0; i < iCount; i++)
            {
                string line = lstDrvLines[k];
                if (line.IndexOf(strCanBusSignal) == 0)
                {
                    lstDrvLines.RemoveAt(k);
                }
                else
                {
                    k++;
                }
            }

            UpdateSignalCount(strCanBus, ref lstDrvLines);
            iCount = lstDrvLines.Count;

            SaveConfigDrvFile(strConfigDrvFile, ref lstDrvLines);

            // get can signal in can.fil
            List<string> lstToBeDeleteChan = new List<string>();
            // Collects every channel whose database file is named can.fil (case-insensitive), as
            // candidates for deletion.
            string[] channam = RDB.ChannelNames;
            string strDBFile = "";
            for (i = 0; i < channam.Length; i++)
            {
                if (RDB.RDBGetDBFile(channam[i], out strDBFile) == 0 && string.Compare(Path.GetFileName(strDBFile), "can.fil", true) == 0)
                {
                    lstToBeDeleteChan.Add(channam[i]);
                }
            }

            // Any candidate still used by a remaining SIGNAL line of a CanNeo bus in this file is
            // dropped. The third comma field `"Pack1Volt[2]` is stripped of its quote and index to
            // give Pack1Volt, and names are compared case-insensitively.
            for (i = 0; i < iCount; i++)
            {
                string[] subLines = lstDrvLines[i].Split(',');
                if (subLines.Length > 2 &&
                    IsCanNeoBus(subLines[0]) &&
                    subLines[1] == "SIGNAL")
                {
                    strCanBusSignal = subLines[2].Replace("\"","");
                    int index = strCanBusSignal.IndexOf("[");
                    if (index != -1)
                    {
                        strCanBusSignal = strCanBusSignal.Substring(0, index);
                    }

                    for (int j = 0; j < lstToBeDeleteChan.Count; j++)
                    {
                        if (string.Compare(lstToBeDeleteChan[j], strCanBusSignal, true) == 0)
                        {
                            lstToBeDeleteChan.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            // if any left, ask to delete
            if (lstToBeDeleteChan.Count > 0)
            {
                s = Resources.CIREDITOR_DELETE_UNREFERENCED_CAN_SIG;
                for (i = 0; i < lstToBeDeleteChan.Count; i++)
                {
                    s += "\n" + lstToBeDeleteChan[i];
                }

                // Answering No keeps the channels and also skips clearing the message CSV below.
                if (Solution.MsgBox(s, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                // The channels are deleted from the DB file found by the name "CAN", and the
                // circuits are marked dirty so the change is saved.
                DBFile canFile = Solution.DBFiles.FindItem("CAN", FindItemReason.FileName) as DBFile;
                for (i = 0; i < lstToBeDeleteChan.Count; i++)
                {
                    canFile.DeleteChan(lstToBeDeleteChan[i]);
                }
                _Circuits.IsDirty = true;
            }

            // Runs whether or not any candidate channels remained.
            DeleteCanMessagesInCsvFile(ref lstDrvLines, strCanBus);
        }

        /// <summary>
        /// Rewrites the bus's message CSV in the support directory, keeping only lines that start
        /// with '#'. A missing or empty file is left alone.
        /// </summary>
        private void DeleteCanMessagesInCsvFile(ref List<string> lstDrvLines, string CanBus)
        {
            string strMessageFn = INI.Read(null, "$SUPPORTDIR", "") + GetCanMessageFile(ref lstDrvLines, CanBus + ",CAN_Messages,");
            if (!File.Exists(strMessageFn))
            {
                return;
            }

            string[] fileLines = File.ReadAllLines(strMessageFn);
            if (fileLines.Length == 0)
            {
                return;
            }

            using (StreamWriter sw = new StreamWriter(strMessageFn))
            {
                for (int i = 0; i < fileLines.Length; i++)
                {
                    if (fileLines[i].Length > 0 && fileLines[i].Substring(0, 1) == "#")
                    {
                        sw.WriteLine(fileLines[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Counts the lines that start with "&lt;bus&gt;,SIGNAL," and writes that count into the
        /// first "&lt;bus&gt;,SignalCount1," line. With 3 signals, "B,SignalCount1,7,x" becomes
        /// "B,SignalCount1,3,x". Without such a line nothing changes.
        /// </summary>
        private void UpdateSignalCount(string strDrvName, ref List<string> lstLines)
        {
            int sigCount = 0;
            string strFind = strDrvName + ",SIGNAL,";
            string strLine;

            for (int i = 0; i < lstLines.Count; i++)
            {
                if (lstLines[i].IndexOf(strFind) == 0)
                {
                    sigCount++;
                }
            }

            strFind = strDrvName + ",SignalCount1,";
            strLine = "";

            for (int i = 0; i < lstLines.Count; i++)
            {
                strLine = lstLines[i];

                if (strLine.IndexOf(strFind) == 0)
                {
                    int index = strLine.IndexOf(",", strFind.Length);
                    if (index == -1)
                    {
                        lstLines[i] = strFind + sigCount.ToString();
                    }
                    else
                    {
                        lstLines[i] = strFind + sigCount.ToString() + "," + strLine.Substring(index + 1);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Finds which config.drv holds lines starting with "&lt;bus&gt;,&lt;key&gt;,". It returns
        /// that file's path and all of its lines, not only the matching ones, and false when no
        /// file has one.
        /// </summary>
        private bool GetDrvSignalLinesAndConfigFile(string strDrvName, string strFind, ref List<string> lstDrvSigLines, ref string strConfigDrvFile)
        {
            string strCanBusSignal = strDrvName + "," + strFind + ",";
            string strSupportDir = INI.Read("", "$SUPPORTDIR", "");
            for (int i = 0; i < _lstConfigDrvLines.Count; i++)
            {
                if (_lstConfigDrvLines[i].IndexOf(strCanBusSignal) == 0)
                {
                    // On a cache hit the path comes from an INI read keyed by the support
                    // directory plus "\config.drv", and the lines are a copy of the cache.
                    strConfigDrvFile = INI.Read("", strSupportDir + "\\config.drv", "");
                    lstDrvSigLines = _lstConfigDrvLines.ToList();
                    return true;
                }
            }

            // Otherwise every *.config.drv in the support directory is read in turn, and the first
            // file with a matching line wins.
            string[] files = Directory.GetFiles(strSupportDir, "*.config.drv");
            string[] lines;
            for (int j = 0; j < files.Length; j++)
            {
                lines = File.ReadAllLines(files[j]);
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].IndexOf(strCanBusSignal) == 0)
                    {
                        strConfigDrvFile = files[j];
                        lstDrvSigLines = lines.ToList();
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
