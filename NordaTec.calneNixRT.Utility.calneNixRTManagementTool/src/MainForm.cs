/*
 * Runs the main window of a management tool for one target device, with every per-target call
 * going through an App object by target index. The constructor builds the controls, adds one blank
 * row per target, creates App, routes App's log and status events into the form, then loads the
 * XML settings file and registers each target from it. Button and grid handlers call App, and on
 * success they copy its results into the target grid, the software list, the project grid or the
 * status image. Every status change goes through TargetStatusUpdate, which sets the status picture
 * and enables three buttons only while the target is connected with no model loaded. On close, the
 * names, IP addresses and time zone are written back to the same settings file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using NordaTec.AD_XPRTS.Utility;
using NordaTec.VELBELIA.Utility;
using NordaTec.calneNixRT.Utility.calneNixRTManagementTool.Properties;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    public class MainForm : Form
    {
        /// <summary>
        /// Full path of the XML settings file, built once in the constructor. OpenSettingsFile and
        /// SaveSettingsFile both use it, so reads and writes always hit the same file.
        /// </summary>
        private string k_settingsFilePath;
        /// <summary>
        /// Number of targets the form manages. It sizes the registered-target grid, is passed to
        /// App, and bounds the loops that load and store settings, while the handlers address only
        /// index 0.
        /// </summary>
        private const int k_targetNum = 1;

        private App m_app;
        /// <summary>
        /// Starts as a new instance and is replaced as a whole when the file deserializes. It holds
        /// the target name list, the IP address list and the time zone between load and save.
        /// </summary>
        private SettingsFile m_settingsFile;

        /// <summary>
        /// Target index passed to the explorer and time zone dialogs. It is set to 0 in the
        /// constructor and not changed elsewhere.
        /// </summary>
        private int m_TargetIdx;

        private const string NotAvailable = "N/A";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainerTargetAthersSplit;
        private System.Windows.Forms.SplitContainer splitContainerFunctionLogSplit;
        private System.Windows.Forms.SplitContainer splitContainerLogoAthersSplit;
        private System.Windows.Forms.PictureBox pictureBoxANDLogo;
        private System.Windows.Forms.PictureBox pictureBoxTargetStatus1;
        private System.Windows.Forms.DataGridView dgvRegisteredTarget;
        private System.Windows.Forms.Button btnTargetRegistration;
        private System.Windows.Forms.TextBox tbLog;
        private System.Windows.Forms.Button btnTargetConnect;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnTargetName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIPAddress;
        private System.Windows.Forms.TabControl tabFunction;
        private System.Windows.Forms.TabPage tabPageTargetInfo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnSystemInfoUpdate;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label labelPackageType;
        private System.Windows.Forms.RadioButton btniView;
        private System.Windows.Forms.RadioButton btniTest;
        private System.Windows.Forms.TabPage tabPageTargetStatus;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.DataGridView dgvProjectList;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnProjectName;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnProjectStatus;
        private System.Windows.Forms.DataGridViewCheckBoxColumn columnRunStartup;
        private System.Windows.Forms.DataGridViewButtonColumn columnDeleteButton;
        private System.Windows.Forms.Button btnReadStatus;
        private System.Windows.Forms.Button btnExplorer;
        private System.Windows.Forms.Button btnSelectTimeZone;
        private System.Windows.Forms.ListView lvSoftwareInfo;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colVersion;
        private System.Windows.Forms.ColumnHeader colDate;

        /// <summary>
        /// Imported with Cdecl. ReturnSize must be the capacity of the Return buffer, and
        /// PackageFileExists passes exactly that.
        /// </summary>
        [DllImport("ini.dll", EntryPoint = "INIRead", CallingConvention = CallingConvention.Cdecl)]
        public static extern int INIRead(string Section, string Entry, string Char, StringBuilder Return, int ReturnSize, string FileName);

        public MainForm()
        {
            // Must run first, because every later step reads or writes controls that it creates.
            InitializeComponent();

            this.m_TargetIdx = 0;

            // The settings path is LocalApplicationData, then NordaTec\calneNixRTManagementTool, then
            // the file name from the application settings.
            this.k_settingsFilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            this.k_settingsFilePath = Path.Combine(this.k_settingsFilePath, "NordaTec\\calneNixRTManagementTool");
            this.k_settingsFilePath = Path.Combine(this.k_settingsFilePath, Settings.Default.C_SETTINGS_FILE);

            // Adds the blank grid rows that SetTargetRegistrationList writes into by index. It has
            // to run before TargetRegistrationBasedOnSettingsFile, or Rows[targetIdx] would not
            // exist.
            InitializeControl();

            m_app = new App(MainForm.k_targetNum, this);
            m_app.m_SetLogMessageEvent += new SetLogMessage_EventHandler(SetLogMessage);
            m_app.m_ChangeTargetStatusEvent += new ChangeTargetStatus_EventHandler(ChangeTargetStatus);

            // The default instance stays in place when the file is missing or cannot be read,
            // because OpenSettingsFile replaces it only on a successful deserialize. In that case
            // registration uses the fallback name and IP.
            m_settingsFile = new SettingsFile();
            OpenSettingsFile(this.k_settingsFilePath);
            TargetRegistrationBasedOnSettingsFile();

            // The package type label and both radio buttons are shown or hidden together,
            // depending on whether the file named by the lookup exists.
            labelPackageType.Visible = this.btniTest.Visible = this.btniView.Visible = PackageFileExists("iview_version");
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SetLogMessage("End TORTAZO calneNix Xenomai Management Tool");
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after the window has closed. A failed save returns false, which is ignored
            // here, so closing is never blocked.
            SaveSettingsFile(this.k_settingsFilePath);
        }

        private void closeXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnTargetRegistration_Click(object sender, EventArgs e)
        {
            int targetIdx = 0;

            TargetRegistration(targetIdx);
        }

        private void btnTargetConnect_Click(object sender, EventArgs e)
        {
            int targetIdx = 0;

            Connect(targetIdx);
            // ReadInfo runs whatever Connect returns.
            ReadInfo(targetIdx);
        }

        private void btnReadInfo_Click(object sender, EventArgs e)
        {
            int targetIdx = 0;

            ReadInfo(targetIdx);
        }

        private void btnReadStatus_Click(object sender, EventArgs e)
        {
            int targetIdx = 0;

            ReadStatus(targetIdx);
        }

        private void btnSystemInfoUpdate_Click(object sender, EventArgs e)
        {
            // With the calneNix package selected, the update is refused while an RDBSERV process is
            // running on this PC, and the user is told to shut it down first.
            if (this.btniTest.Checked && System.Diagnostics.Process.GetProcessesByName("RDBSERV").Length > 0)
            {
                MessageBoxEx.Show(this, Resources.str_Shutdown_calneNix, this.btnSystemInfoUpdate.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int targetIdx = 0;

            // Board info is read first when App reports it has not been read yet, so it is in
            // place before TargetManager is called.
            if (m_app.GetBoardInfoReadStatus(targetIdx) != true)
            {
                ReadInfo(targetIdx);
            }

            m_app.TargetManager(targetIdx);
        }

        private void recoveryRToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int targetIdx = 0;

            m_app.TargetManager_Recovery(targetIdx);
        }

        private void backupBToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int targetIdx = 0;

            m_app.TargetManager_Backup(targetIdx);
        }

        private void restoreSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int targetIdx = 0;

            m_app.TargetManager_Restore(targetIdx);
        }

        private void btnSaveInfo_Click(object sender, EventArgs e)
        {
            int targetIdx = 0;

            m_app.TargetManager_SaveInfo(targetIdx);
        }

        private void tbLog_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects the whole log text.
            if (e.Control && e.KeyCode == Keys.A)
            {
                this.tbLog.SelectAll();
            }
        }

        private void InitializeControl()
        {
            SetLogMessage("Start TORTAZO calneNix Xenomai Management Tool");

            for (int i = 0; i < MainForm.k_targetNum; i++)
            {
                // Two empty cells, one for the name column and one for the IP column.
                dgvRegisteredTarget.Rows.Add(new object[] { "", "" });
                // Each target starts with the offline image and the three connected-only buttons
                // disabled.
                TargetStatusUpdate(i, eTargetStatus.Disconnect);
            }
        }

        private bool SaveSettingsFile(string fileName)
        {
            try
            {
                // Pulls the current names, IPs and a checked time zone from App before
                // serializing, so the file reflects App state rather than what was loaded.
                StoreToSettingsFile();

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(SettingsFile));
                // Creates the folder on first run, when it does not exist yet.
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));

                // Overwrites the file (append is false) as UTF-8 without a BOM, the same encoding
                // OpenSettingsFile reads with.
                using (StreamWriter streamWriter = new StreamWriter(fileName, false, new UTF8Encoding(false)))
                {
                    xmlSerializer.Serialize(streamWriter, m_settingsFile);
                    streamWriter.Close();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        private void StoreToSettingsFile()
        {
            // Both lists are cleared and refilled in index order, so entry i always belongs to
            // target i, which is how TargetRegistrationBasedOnSettingsFile reads them back.
            m_settingsFile.TargetNameList.Clear();
            m_settingsFile.IPAddressList.Clear();
            // Any time zone that IsValidLinuxTimeZone rejects, such as one never set, is stored as
            // "UTC".
            m_settingsFile.TimeZone = TimeZoneSelectionForm.IsValidLinuxTimeZone(m_settingsFile.TimeZone) ? m_settingsFile.TimeZone : "UTC";

            for (int targetIdx = 0; targetIdx < MainForm.k_targetNum; targetIdx++)
            {
                m_settingsFile.TargetNameList.Add(m_app.GetTargetName(targetIdx));
                m_settingsFile.IPAddressList.Add(m_app.GetIPAddress(targetIdx));
            }
        }

        private bool OpenSettingsFile(string fileName)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(SettingsFile));

                using (StreamReader streamReader = new StreamReader(fileName, new UTF8Encoding(false)))
                {
                    // The field is assigned only after Deserialize returns, so a missing file or
                    // malformed XML leaves the previous instance untouched.
                    m_settingsFile = (SettingsFile)xmlSerializer.Deserialize(streamReader);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        private void TargetRegistrationBasedOnSettingsFile()
        {
            for (int targetIdx = 0; targetIdx < MainForm.k_targetNum; targetIdx++)
            {
                string targetName = "calneNixRT";
                string ipAddress = Settings.Default.C_DEFAULT_IP;

                // A missing or shorter list in the file falls back to "calneNixRT" and the default IP
                // for that target.
                if (targetIdx < m_settingsFile.TargetNameList.Count)
                {
                    targetName = m_settingsFile.TargetNameList[targetIdx];
                }
                if (targetIdx < m_settingsFile.IPAddressList.Count)
                {
                    ipAddress = m_settingsFile.IPAddressList[targetIdx];
                }

                // Uses the three-argument overload, which writes straight into App and the grid
                // without going through App.TargetRegistration.
                TargetRegistration(targetIdx, targetName, ipAddress);
            }
        }

        private void TargetRegistration(int targetIdx)
        {
            // The grid is updated only when App reports success. The values shown are read back
            // from App, not taken from any input here.
            if (m_app.TargetRegistration(targetIdx))
            {
                UpdateTargetRegistrationList(targetIdx);
                this.SetLogMessage("The target has been registered.");
            }
        }

        private void TargetRegistration(int targetIdx, string targetName, string ipAddress)
        {
            m_app.SetTargetName(targetIdx, targetName);
            m_app.SetIPAddress(targetIdx, ipAddress);
            SetTargetRegistrationList(targetIdx, targetName, ipAddress);
        }

        private void UpdateTargetRegistrationList(int targetIdx)
        {
            String targetName = m_app.GetTargetName(targetIdx);
            String ipAddress = m_app.GetIPAddress(targetIdx);

            SetTargetRegistrationList(targetIdx, targetName, ipAddress);
        }

        private void SetTargetRegistrationList(int targetIdx, string targetName, string ipAddress)
        {
            // Requires the row added by InitializeControl at this index.
            dgvRegisteredTarget.Rows[targetIdx].SetValues(new object[] { targetName, ipAddress });
        }

        private bool Connect(int targetIdx)
        {
            bool ret = false;

            // The wait cursor covers the connect and the status read that follows it.
            this.Cursor = Cursors.WaitCursor;
            if (m_app.TargetConnect(targetIdx))
            {
                // Clears the project grid before ReadStatus fills it again for the new connection.
                InitializeControl_Connect(targetIdx);
                ReadStatus(targetIdx);
                ret = true;
            }
            else
            {
                // A failed connect shows the offline image and disables the connected-only
                // buttons.
                TargetStatusUpdate(targetIdx, eTargetStatus.Disconnect);
            }
            this.Cursor = Cursors.Default;

            return ret;
        }

        private void ReadInfo(int targetIdx)
        {
            this.Cursor = Cursors.WaitCursor;
            // The software list is refreshed only when the read succeeds. Otherwise the previous
            // contents stay.
            if (m_app.ReadInfo(targetIdx))
            {
                UpdateControl_Info(targetIdx);
            }
            this.Cursor = Cursors.Default;
        }

        private void ReadStatus(int targetIdx)
        {
            this.Cursor = Cursors.WaitCursor;
            if (m_app.ReadStatus(targetIdx))
            {
                UpdateControl_Status(targetIdx);
            }
            this.Cursor = Cursors.Default;
        }

        private void TargetStatusUpdate(int targetIndex, eTargetStatus status)
        {
            // Picks the image and button state for the status. A value with no case changes
            // nothing. targetIndex is passed on, but the picture box and the buttons are single
            // controls shared by all targets.
            switch (status)
            {

                case eTargetStatus.Disconnect:
                    ControlChangeEnable_Disconnect(targetIndex);
                    break;
                case eTargetStatus.Connect:
                    ControlChangeEnable_Connect(targetIndex);
                    break;
                case eTargetStatus.ModelLoad:
                    ControlChangeEnable_ModelLoad(targetIndex);
                    break;
                case eTargetStatus.Warning:
                    ControlChangeEnable_Warning(targetIndex);
                    break;
                case eTargetStatus.Error:
                    ControlChangeEnable_Error(targetIndex);
                    break;
                default:
                    break;
            }
        }

        private void ControlChangeEnable_Disconnect(int targetIndex)
        {
            pictureBoxTargetStatus1.Image = Resources.Status_Offline;

            ControlChangeEnable_HoldProcess(targetIndex, false);
        }

        /// <summary>
        /// Connect is the only status that enables the three buttons.
        /// </summary>
        private void ControlChangeEnable_Connect(int targetIndex)
        {
            pictureBoxTargetStatus1.Image = Resources.Status_Unload;

            ControlChangeEnable_HoldProcess(targetIndex, true);
        }

        /// <summary>
        /// With a model loaded, the buttons are disabled, the same as for warning, error and
        /// disconnect.
        /// </summary>
        private void ControlChangeEnable_ModelLoad(int targetIndex)
        {
            pictureBoxTargetStatus1.Image = Resources.Status_Load;

            ControlChangeEnable_HoldProcess(targetIndex, false);
        }

        private void ControlChangeEnable_Warning(int targetIndex)
        {
            pictureBoxTargetStatus1.Image = Resources.Status_Warning;

            ControlChangeEnable_HoldProcess(targetIndex, false);
        }

        private void ControlChangeEnable_Error(int targetIndex)
        {
            pictureBoxTargetStatus1.Image = Resources.Status_Error;

            ControlChangeEnable_HoldProcess(targetIndex, false);
        }

        private void ControlChangeEnable_HoldProcess(int targetIndex, bool flag)
        {
            // Enables or disables the system update, explorer and time zone buttons together.
            this.btnSystemInfoUpdate.Enabled = flag;
            this.btnExplorer.Enabled = flag;
            this.btnSelectTimeZone.Enabled = flag;
        }

        private void InitializeControl_Connect(int targetIdx)
        {
            InitializeAllControl();
        }

        private void InitializeAllControl()
        {
            dgvProjectList.Rows.Clear();
        }

        private void UpdateControl_Info(int targetIdx)
        {
            UpdateSoftwareInfoControl(targetIdx);
        }

        private void UpdateSoftwareInfoControl(int targetIdx)
        {
            // When App reports the info is not ready, the list view keeps its old items and the
            // fetched list is not used.
            bool flag = m_app.GetReadySoftwareInfo(targetIdx);
            List<ListViewItem> targetSoftwareInfo = m_app.GetSoftwareInfoList(targetIdx);

            if (flag)
            {
                lvSoftwareInfo.Items.Clear();
                foreach (ListViewItem item in targetSoftwareInfo)
                {
                    lvSoftwareInfo.Items.Add(item);
                }
            }
        }

        private void UpdateControl_Status(int targetIdx)
        {
            eTargetStatus targetMaxStatus = eTargetStatus.Connect;

            UpdateProjectInfo(targetIdx);

            if (targetMaxStatus == eTargetStatus.Connect)
            {
                // Picks ModelLoad when App reports a loaded model, and Connect otherwise. Either
                // choice runs through TargetStatusUpdate, which sets the image and the button
                // state.
                if (m_app.GetIsModelLoad(targetIdx))
                {
                    TargetStatusUpdate(targetIdx, eTargetStatus.ModelLoad);
                }
                else
                {
                    TargetStatusUpdate(targetIdx, eTargetStatus.Connect);
                }
            }
            else
            {
                TargetStatusUpdate(targetIdx, targetMaxStatus);
            }
        }

        private void UpdateProjectInfo(int targetIdx)
        {
            bool startup = false;
            String running = "";
            List<String> projectList = m_app.GetProjectList(targetIdx);
            int startupProjectIdx = m_app.GetStartupProjectIdx(targetIdx);
            int runningProjectIdx = m_app.GetRunningProjectIdx(targetIdx);

            // The grid is rebuilt from scratch on every status read, so earlier checkbox edits not
            // reflected in App are lost.
            dgvProjectList.Rows.Clear();

            if (projectList.Count > 0)
            {
                foreach (string str in projectList)
                {
                    startup = false;
                    running = "";

                    DataGridViewRow dataGridViewRow = new DataGridViewRow();

                    // Before this row is added, Rows.Count equals the index it will get, so this
                    // compares App's index against the row's position. For example, with
                    // startupProjectIdx 2, only the third project is checked, and -1 matches no
                    // row.
                    if (startupProjectIdx == dgvProjectList.Rows.Count)
                    {
                        startup = true;
                    }
                    if (runningProjectIdx == dgvProjectList.Rows.Count)
                    {
                        running = "Running";
                    }

                    // Cell values are in column order: name, running text, startup checkbox,
                    // button caption.
                    dataGridViewRow.CreateCells(this.dgvProjectList, new object[] { str, running, startup, "Delete" });

                    // The "SystemSetting" row gets a plain empty text cell in place of the button
                    // cell at the same index, so that row shows no Delete button.
                    if (str == "SystemSetting")
                    {
                        dataGridViewRow.Cells.RemoveAt(columnDeleteButton.Index);
                        dataGridViewRow.Cells.Insert(columnDeleteButton.Index, new DataGridViewTextBoxCell());
                    }

                    dgvProjectList.Rows.Add(dataGridViewRow);
                }
            }
        }

        private void SetLogMessage(string str)
        {
            // Each entry is the local time in the current culture's default format, then " : ",
            // then the message.
            tbLog.AppendText(DateTime.Now.ToString() + " : " + str + Environment.NewLine);
        }

        /// <summary>
        /// Adapter that lets App's log event feed the same timestamped log.
        /// </summary>
        private void SetLogMessage(object sender, SetLogMessageEventArgs e)
        {
            SetLogMessage(e.LogMessage);
        }

        /// <summary>
        /// Routes App's status changes through the same image and button logic as the form's own
        /// updates.
        /// </summary>
        private void ChangeTargetStatus(object sender, ChangeTargetStatusEventArgs e)
        {
            TargetStatusUpdate(e.Index, e.Status);
        }

        /// <summary>
        /// Function of wanting to do sort based on the integer value
        /// </summary>
        /// <param name="e"></param>
        private void SortByInteger(DataGridViewSortCompareEventArgs e)
        {
            string sortTarget1 = e.CellValue1.ToString();
            string sortTarget2 = e.CellValue2.ToString();

            int targetParseInt = 0;
            int targetParseAnotherInt = 0;

            if (int.TryParse(sortTarget1, out targetParseInt) == false)
            {
                if (int.TryParse(sortTarget2, out targetParseAnotherInt) == false)
                {
                    e.SortResult = string.Compare(sortTarget1, sortTarget2);
                }
                else
                {
                    e.SortResult = -1;
                }
            }
            else
            {
                if (int.TryParse(sortTarget2, out targetParseAnotherInt) == false)
                {
                    e.SortResult = 1;
                }
                else
                {
                    e.SortResult = (targetParseInt - targetParseAnotherInt);
                }
            }
            e.Handled = true;
        }

        private void dgvProjectList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The cursor is saved and restored in finally, so it returns to normal even when the
            // App call throws. Exceptions are caught here and not reported.
            Cursor cursor = Cursor.Current;
            try
            {
                // Clicks are told apart by comparing the clicked column object with the checkbox
                // column and the button column. Clicks in other columns do nothing.
                if (dgvProjectList.Columns[e.ColumnIndex] == columnRunStartup)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    ChangeStartupProject(e.RowIndex);
                }
                else if (dgvProjectList.Columns[e.ColumnIndex] == columnDeleteButton)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    DeleteProject(e.RowIndex);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }

        private void ChangeStartupProject(int rowIdx)
        {
            // A negative row index, such as a header click, is ignored.
            if (rowIdx < 0)
            {
                return;
            }

            this.columnRunStartup.ReadOnly = true;

            int targetIdx = 0;
            int rowIdx_Startup = m_app.GetStartupProjectIdx(targetIdx);

            // Toggles the startup project. With startup at row 1, clicking row 3 sets App to 3,
            // checks row 3 and unchecks row 1. Clicking row 3 again sets App to -1 and unchecks
            // it, leaving no startup project.
            if (rowIdx == rowIdx_Startup)
            {
                m_app.SetStartupProjectIdx(targetIdx, -1);
                dgvProjectList[this.columnRunStartup.Index, rowIdx].Value = false;
            }
            else
            {
                m_app.SetStartupProjectIdx(targetIdx, rowIdx);
                dgvProjectList[this.columnRunStartup.Index, rowIdx].Value = true;

                // -1 means there was no previous startup row to uncheck.
                if (rowIdx_Startup >= 0)
                {
                    dgvProjectList[this.columnRunStartup.Index, rowIdx_Startup].Value = false;
                }
            }

            this.columnRunStartup.ReadOnly = false;
        }

        private void DeleteProject(int rowIdx)
        {
            if (rowIdx < 0)
            {
                return;
            }

            this.columnRunStartup.ReadOnly = true;

            int targetIdx = 0;
            int rowIdx_Startup = m_app.GetStartupProjectIdx(targetIdx);

            // The grid row is removed only when App reports the delete succeeded, so on failure
            // the list is left as it was.
            if (m_app.DeleteProject(targetIdx, rowIdx))
            {
                // row delete
                dgvProjectList.Rows.RemoveAt(rowIdx);
            }

            this.columnRunStartup.ReadOnly = false;
        }

        private void PackageTypeChanged()
        {
            // Sets a static property on TargetManager, so the choice applies to every later
            // TargetManager call, not only to this form. Both radio handlers call this and derive
            // the value from btniTest alone.
            NordaTec.VELBELIA.Utility.TargetManager.PackageType = this.btniTest.Checked ? TargetManager.PACKAGE_TYPE.TEST : TargetManager.PACKAGE_TYPE.VIEW;
        }

        private void btniTest_CheckedChanged(object sender, EventArgs e)
        {
            // btniTest is checked in InitializeComponent before this handler is attached, so no
            // call happens at startup, and the static keeps its own initial value until the user
            // switches.
            PackageTypeChanged();
        }

        private void btniView_CheckedChanged(object sender, EventArgs e)
        {
            PackageTypeChanged();
        }

        private bool PackageFileExists(string sTargetFileName)
        {
            // 260 characters of capacity, passed to INIRead as ReturnSize.
            StringBuilder _result = new StringBuilder(260);

            // Section, entry and file name are null, and the combined path is the third argument.
            // Only the text written back into _result is used.
            INIRead(null, null, Path.Combine("$EXECUTEDIR\\ADXPRTSDevEnv\\target\\", sTargetFileName), _result, _result.Capacity, null);

            // Whatever INIRead wrote is tested as a file path. An empty result gives false.
            return File.Exists(_result.ToString());
        }

        private void btnExplorer_Click(object sender, EventArgs e)
        {
            calneNixExplorer frm = new calneNixExplorer();
            frm.StartPosition = FormStartPosition.CenterParent;

            // The dialog shares this form's App instance, so work it does on the target goes
            // through the same connection state.
            frm.Init(m_app, m_TargetIdx);

            frm.ShowDialog(this);

            // Disposed explicitly, because a form shown with ShowDialog is not disposed when it
            // closes.
            frm.Dispose();
        }

        private void btnSelectTimeZone_Click(object sender, EventArgs e)
        {
            // The dialog is seeded with the time zone from the settings file.
            using (TimeZoneSelectionForm dialog = new TimeZoneSelectionForm(m_app, this.m_TargetIdx, this.m_settingsFile.TimeZone))
            {
                dialog.ShowDialog(this);

                if (dialog.TimeZoneApplied)
                {
                    // The new zone is kept only in memory. It reaches the file on close, after
                    // StoreToSettingsFile checks it again.
                    this.m_settingsFile.TimeZone = dialog.SelectedTimeZone;
                    this.SetLogMessage("Time zone has been set to " + dialog.SelectedTimeZone + ".");
                }
                // Checked independently, so applying both the zone and the date writes two log
                // lines.
                if (dialog.DateApplied)
                {
                    this.SetLogMessage("Date and time have been set from the host PC.");
                }
            }
        }

        private void DrawColumnHeaderCustom(DrawListViewColumnHeaderEventArgs e)
        {
            using (Font titleFont = new Font("Microsoft Sans Serif", 8, FontStyle.Italic))
            {
                // Vertical gradient, white at the top to light gray at the bottom, across the
                // whole header cell.
                using (LinearGradientBrush brush = new LinearGradientBrush(
                    e.Bounds,
                    Color.White,
                    Color.LightGray,
                    LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }

                // Dark lines on the top and left edges and white lines one pixel inside the bottom
                // and right edges give the header a raised look.
                e.Graphics.DrawLine(Pens.DarkGray, e.Bounds.X, e.Bounds.Y, e.Bounds.Right, e.Bounds.Y);
                e.Graphics.DrawLine(Pens.DarkGray, e.Bounds.X, e.Bounds.Y, e.Bounds.X, e.Bounds.Bottom);
                e.Graphics.DrawLine(Pens.White, e.Bounds.X, e.Bounds.Bottom - 1, e.Bounds.Right, e.Bounds.Bottom - 1);
                e.Graphics.DrawLine(Pens.White, e.Bounds.Right - 1, e.Bounds.Y, e.Bounds.Right - 1, e.Bounds.Bottom);

                // Text is inset 4 pixels on each side. A 100 by 24 header gets a 92 by 16 text
                // area, left-aligned and vertically centered.
                Rectangle textBounds = new Rectangle(
                    e.Bounds.X + 4,
                    e.Bounds.Y + 4,
                    e.Bounds.Width - 8,
                    e.Bounds.Height - 8
                );

                e.Graphics.DrawString(
                    e.Header.Text,
                    titleFont,
                    Brushes.Black,
                    textBounds,
                    new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center }
                );
            }
        }

        private void lvSoftwareInfo_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            DrawColumnHeaderCustom(e);
        }

        /// <summary>
        /// OwnerDraw is on for the whole list view, so items must be handled. Only the headers are
        /// custom drawn here, and items use the default drawing.
        /// </summary>
        private void lvSoftwareInfo_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Draw Item default.
            e.DrawDefault = true;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit Dispose, then lets the base form
            // release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree and wires the event handlers. Most sizes, positions and captions
        /// come from the form's resources through ApplyResources, so layout changes belong there,
        /// not in this code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainerTargetAthersSplit = new System.Windows.Forms.SplitContainer();
            this.btnExplorer = new System.Windows.Forms.Button();
            this.btnSelectTimeZone = new System.Windows.Forms.Button();
            this.labelPackageType = new System.Windows.Forms.Label();
            this.btniView = new System.Windows.Forms.RadioButton();
            this.btniTest = new System.Windows.Forms.RadioButton();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSystemInfoUpdate = new System.Windows.Forms.Button();
            this.btnTargetConnect = new System.Windows.Forms.Button();
            this.btnTargetRegistration = new System.Windows.Forms.Button();
            this.dgvRegisteredTarget = new System.Windows.Forms.DataGridView();
            this.columnTargetName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIPAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainerFunctionLogSplit = new System.Windows.Forms.SplitContainer();
            this.tabFunction = new System.Windows.Forms.TabControl();
            this.tabPageTargetInfo = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.tabPageTargetStatus = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.dgvProjectList = new System.Windows.Forms.DataGridView();
            this.columnProjectName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnProjectStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnRunStartup = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.columnDeleteButton = new System.Windows.Forms.DataGridViewButtonColumn();
            this.btnReadStatus = new System.Windows.Forms.Button();
            this.tbLog = new System.Windows.Forms.TextBox();
            this.pictureBoxTargetStatus1 = new System.Windows.Forms.PictureBox();
            this.splitContainerLogoAthersSplit = new System.Windows.Forms.SplitContainer();
            this.pictureBoxANDLogo = new System.Windows.Forms.PictureBox();
            this.lvSoftwareInfo = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colVersion = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTargetAthersSplit)).BeginInit();
            this.splitContainerTargetAthersSplit.Panel1.SuspendLayout();
            this.splitContainerTargetAthersSplit.Panel2.SuspendLayout();
            this.splitContainerTargetAthersSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegisteredTarget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerFunctionLogSplit)).BeginInit();
            this.splitContainerFunctionLogSplit.Panel1.SuspendLayout();
            this.splitContainerFunctionLogSplit.Panel2.SuspendLayout();
            this.splitContainerFunctionLogSplit.SuspendLayout();
            this.tabFunction.SuspendLayout();
            this.tabPageTargetInfo.SuspendLayout();
            this.tabPageTargetStatus.SuspendLayout();
            this.groupBox9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProjectList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetStatus1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLogoAthersSplit)).BeginInit();
            this.splitContainerLogoAthersSplit.Panel1.SuspendLayout();
            this.splitContainerLogoAthersSplit.Panel2.SuspendLayout();
            this.splitContainerLogoAthersSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxANDLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerTargetAthersSplit
            // 
            resources.ApplyResources(this.splitContainerTargetAthersSplit, "splitContainerTargetAthersSplit");
            this.splitContainerTargetAthersSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerTargetAthersSplit.Name = "splitContainerTargetAthersSplit";
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btnExplorer);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btnSelectTimeZone);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.labelPackageType);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btniView);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btniTest);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btnClose);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btnSystemInfoUpdate);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btnTargetConnect);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.btnTargetRegistration);
            this.splitContainerTargetAthersSplit.Panel1.Controls.Add(this.dgvRegisteredTarget);
            this.splitContainerTargetAthersSplit.Panel2.Controls.Add(this.splitContainerFunctionLogSplit);
            this.splitContainerTargetAthersSplit.TabStop = false;
            // 
            // btnExplorer
            // 
            resources.ApplyResources(this.btnExplorer, "btnExplorer");
            this.btnExplorer.Name = "btnExplorer";
            this.btnExplorer.UseVisualStyleBackColor = true;
            this.btnExplorer.Click += new System.EventHandler(this.btnExplorer_Click);
            // 
            // btnSelectTimeZone
            // 
            resources.ApplyResources(this.btnSelectTimeZone, "btnSelectTimeZone");
            this.btnSelectTimeZone.Name = "btnSelectTimeZone";
            this.btnSelectTimeZone.UseVisualStyleBackColor = true;
            this.btnSelectTimeZone.Click += new System.EventHandler(this.btnSelectTimeZone_Click);
            // 
            // labelPackageType
            // 
            resources.ApplyResources(this.labelPackageType, "labelPackageType");
            this.labelPackageType.Name = "labelPackageType";
            // 
            // btniView
            // 
            resources.ApplyResources(this.btniView, "btniView");
            this.btniView.Name = "btniView";
            this.btniView.UseVisualStyleBackColor = true;
            this.btniView.CheckedChanged += new System.EventHandler(this.btniView_CheckedChanged);
            // 
            // btniTest
            // 
            resources.ApplyResources(this.btniTest, "btniTest");
            this.btniTest.Checked = true;
            this.btniTest.Name = "btniTest";
            this.btniTest.TabStop = true;
            this.btniTest.UseVisualStyleBackColor = true;
            this.btniTest.CheckedChanged += new System.EventHandler(this.btniTest_CheckedChanged);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.closeXToolStripMenuItem_Click);
            // 
            // btnSystemInfoUpdate
            // 
            resources.ApplyResources(this.btnSystemInfoUpdate, "btnSystemInfoUpdate");
            this.btnSystemInfoUpdate.Name = "btnSystemInfoUpdate";
            this.btnSystemInfoUpdate.UseVisualStyleBackColor = true;
            this.btnSystemInfoUpdate.Click += new System.EventHandler(this.btnSystemInfoUpdate_Click);
            // 
            // btnTargetConnect
            // 
            resources.ApplyResources(this.btnTargetConnect, "btnTargetConnect");
            this.btnTargetConnect.Name = "btnTargetConnect";
            this.btnTargetConnect.UseVisualStyleBackColor = true;
            this.btnTargetConnect.Click += new System.EventHandler(this.btnTargetConnect_Click);
            // 
            // btnTargetRegistration
            // 
            resources.ApplyResources(this.btnTargetRegistration, "btnTargetRegistration");
            this.btnTargetRegistration.Name = "btnTargetRegistration";
            this.btnTargetRegistration.UseVisualStyleBackColor = true;
            this.btnTargetRegistration.Click += new System.EventHandler(this.btnTargetRegistration_Click);
            // 
            // dgvRegisteredTarget
            // 
            this.dgvRegisteredTarget.AllowUserToAddRows = false;
            this.dgvRegisteredTarget.AllowUserToDeleteRows = false;
            this.dgvRegisteredTarget.AllowUserToResizeRows = false;
            this.dgvRegisteredTarget.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRegisteredTarget.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvRegisteredTarget.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRegisteredTarget.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnTargetName,
            this.colIPAddress});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvRegisteredTarget.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvRegisteredTarget.GridColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.dgvRegisteredTarget, "dgvRegisteredTarget");
            this.dgvRegisteredTarget.Name = "dgvRegisteredTarget";
            this.dgvRegisteredTarget.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRegisteredTarget.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvRegisteredTarget.RowHeadersVisible = false;
            this.dgvRegisteredTarget.RowTemplate.Height = 28;
            // 
            // columnTargetName
            // 
            this.columnTargetName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.columnTargetName.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.columnTargetName, "columnTargetName");
            this.columnTargetName.Name = "columnTargetName";
            this.columnTargetName.ReadOnly = true;
            this.columnTargetName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.columnTargetName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colIPAddress
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colIPAddress.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.colIPAddress, "colIPAddress");
            this.colIPAddress.Name = "colIPAddress";
            this.colIPAddress.ReadOnly = true;
            this.colIPAddress.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colIPAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // splitContainerFunctionLogSplit
            // 
            resources.ApplyResources(this.splitContainerFunctionLogSplit, "splitContainerFunctionLogSplit");
            this.splitContainerFunctionLogSplit.Name = "splitContainerFunctionLogSplit";
            this.splitContainerFunctionLogSplit.Panel1.Controls.Add(this.tabFunction);
            this.splitContainerFunctionLogSplit.Panel2.Controls.Add(this.tbLog);
            this.splitContainerFunctionLogSplit.TabStop = false;
            // 
            // tabFunction
            // 
            this.tabFunction.Controls.Add(this.tabPageTargetInfo);
            this.tabFunction.Controls.Add(this.tabPageTargetStatus);
            resources.ApplyResources(this.tabFunction, "tabFunction");
            this.tabFunction.Name = "tabFunction";
            this.tabFunction.SelectedIndex = 0;
            // 
            // tabPageTargetInfo
            // 
            resources.ApplyResources(this.tabPageTargetInfo, "tabPageTargetInfo");
            this.tabPageTargetInfo.BackColor = System.Drawing.Color.Transparent;
            this.tabPageTargetInfo.Controls.Add(this.lvSoftwareInfo);
            this.tabPageTargetInfo.Controls.Add(this.label6);
            this.tabPageTargetInfo.Name = "tabPageTargetInfo";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tabPageTargetStatus
            // 
            this.tabPageTargetStatus.Controls.Add(this.groupBox9);
            this.tabPageTargetStatus.Controls.Add(this.btnReadStatus);
            resources.ApplyResources(this.tabPageTargetStatus, "tabPageTargetStatus");
            this.tabPageTargetStatus.Name = "tabPageTargetStatus";
            // 
            // groupBox9
            // 
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Controls.Add(this.dgvProjectList);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // dgvProjectList
            // 
            this.dgvProjectList.AllowUserToAddRows = false;
            this.dgvProjectList.AllowUserToDeleteRows = false;
            this.dgvProjectList.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgvProjectList, "dgvProjectList");
            this.dgvProjectList.BackgroundColor = System.Drawing.Color.White;
            this.dgvProjectList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvProjectList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnProjectName,
            this.columnProjectStatus,
            this.columnRunStartup,
            this.columnDeleteButton});
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvProjectList.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgvProjectList.GridColor = System.Drawing.Color.LightGray;
            this.dgvProjectList.Name = "dgvProjectList";
            this.dgvProjectList.ReadOnly = true;
            this.dgvProjectList.RowHeadersVisible = false;
            this.dgvProjectList.RowTemplate.Height = 21;
            this.dgvProjectList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProjectList_CellContentClick);
            // 
            // columnProjectName
            // 
            this.columnProjectName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.columnProjectName, "columnProjectName");
            this.columnProjectName.Name = "columnProjectName";
            this.columnProjectName.ReadOnly = true;
            this.columnProjectName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // columnProjectStatus
            // 
            resources.ApplyResources(this.columnProjectStatus, "columnProjectStatus");
            this.columnProjectStatus.Name = "columnProjectStatus";
            this.columnProjectStatus.ReadOnly = true;
            this.columnProjectStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // columnRunStartup
            // 
            resources.ApplyResources(this.columnRunStartup, "columnRunStartup");
            this.columnRunStartup.Name = "columnRunStartup";
            this.columnRunStartup.ReadOnly = true;
            // 
            // columnDeleteButton
            // 
            resources.ApplyResources(this.columnDeleteButton, "columnDeleteButton");
            this.columnDeleteButton.Name = "columnDeleteButton";
            this.columnDeleteButton.ReadOnly = true;
            this.columnDeleteButton.Text = "Delete";
            // 
            // btnReadStatus
            // 
            resources.ApplyResources(this.btnReadStatus, "btnReadStatus");
            this.btnReadStatus.Name = "btnReadStatus";
            this.btnReadStatus.UseVisualStyleBackColor = true;
            this.btnReadStatus.Click += new System.EventHandler(this.btnReadStatus_Click);
            // 
            // tbLog
            // 
            resources.ApplyResources(this.tbLog, "tbLog");
            this.tbLog.BackColor = System.Drawing.SystemColors.Window;
            this.tbLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbLog.Name = "tbLog";
            this.tbLog.ReadOnly = true;
            this.tbLog.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbLog_KeyDown);
            // 
            // pictureBoxTargetStatus1
            // 
            this.pictureBoxTargetStatus1.Image = global::NordaTec.calneNixRT.Utility.calneNixRTManagementTool.Properties.Resources.Status_Offline;
            resources.ApplyResources(this.pictureBoxTargetStatus1, "pictureBoxTargetStatus1");
            this.pictureBoxTargetStatus1.Name = "pictureBoxTargetStatus1";
            this.pictureBoxTargetStatus1.TabStop = false;
            // 
            // splitContainerLogoAthersSplit
            // 
            resources.ApplyResources(this.splitContainerLogoAthersSplit, "splitContainerLogoAthersSplit");
            this.splitContainerLogoAthersSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerLogoAthersSplit.Name = "splitContainerLogoAthersSplit";
            this.splitContainerLogoAthersSplit.Panel1.Controls.Add(this.pictureBoxANDLogo);
            this.splitContainerLogoAthersSplit.Panel1.Controls.Add(this.pictureBoxTargetStatus1);
            this.splitContainerLogoAthersSplit.Panel2.Controls.Add(this.splitContainerTargetAthersSplit);
            this.splitContainerLogoAthersSplit.TabStop = false;
            // 
            // pictureBoxANDLogo
            // 
            this.pictureBoxANDLogo.Image = global::NordaTec.calneNixRT.Utility.calneNixRTManagementTool.Properties.Resources.AND_logo;
            resources.ApplyResources(this.pictureBoxANDLogo, "pictureBoxANDLogo");
            this.pictureBoxANDLogo.Name = "pictureBoxANDLogo";
            this.pictureBoxANDLogo.TabStop = false;
            // 
            // lvSoftwareInfo
            // 
            resources.ApplyResources(this.lvSoftwareInfo, "lvSoftwareInfo");
            this.lvSoftwareInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colVersion,
            this.colDate});
            this.lvSoftwareInfo.HideSelection = false;
            this.lvSoftwareInfo.Name = "lvSoftwareInfo";
            this.lvSoftwareInfo.OwnerDraw = true;
            this.lvSoftwareInfo.UseCompatibleStateImageBehavior = false;
            this.lvSoftwareInfo.View = System.Windows.Forms.View.Details;
            this.lvSoftwareInfo.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lvSoftwareInfo_DrawColumnHeader);
            this.lvSoftwareInfo.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lvSoftwareInfo_DrawItem);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            // 
            // colVersion
            // 
            resources.ApplyResources(this.colVersion, "colVersion");
            // 
            // colDate
            // 
            resources.ApplyResources(this.colDate, "colDate");
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splitContainerLogoAthersSplit);
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.splitContainerTargetAthersSplit.Panel1.ResumeLayout(false);
            this.splitContainerTargetAthersSplit.Panel1.PerformLayout();
            this.splitContainerTargetAthersSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTargetAthersSplit)).EndInit();
            this.splitContainerTargetAthersSplit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegisteredTarget)).EndInit();
            this.splitContainerFunctionLogSplit.Panel1.ResumeLayout(false);
            this.splitContainerFunctionLogSplit.Panel2.ResumeLayout(false);
            this.splitContainerFunctionLogSplit.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerFunctionLogSplit)).EndInit();
            this.splitContainerFunctionLogSplit.ResumeLayout(false);
            this.tabFunction.ResumeLayout(false);
            this.tabPageTargetInfo.ResumeLayout(false);
            this.tabPageTargetInfo.PerformLayout();
            this.tabPageTargetStatus.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvProjectList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetStatus1)).EndInit();
            this.splitContainerLogoAthersSplit.Panel1.ResumeLayout(false);
            this.splitContainerLogoAthersSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLogoAthersSplit)).EndInit();
            this.splitContainerLogoAthersSplit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxANDLogo)).EndInit();
            this.ResumeLayout(false);
        }

        private enum eColumnDiagDetail : int
        {
            FunctionName = 0,
            CH = 1,
            ErrorInfo = 2,
            Count = 3,
        }

        private enum eColumnDiagInfo : int
        {
            Err = 0,
            MS = 1,
            Slot = 2,
            LgcDevID = 3,
            DevName = 4,
            DevType = 5,
            ID = 6,
            Date = 7,
            Count = 8,
        }

        private enum eColumnDiagTarget : int
        {
            MS = 0,
            Slot = 1,
            LgcDevID = 2,
            DevName = 3,
            DevType = 4,
            ID = 5,
            Count = 6,
        }

        private enum eColumnHardwareInfo : int
        {
            MS = 0,
            Slot = 1,
            LgcDevID = 2,
            DevName = 3,
            DevType = 4,
            ID = 5,
            PN = 6,
            EC = 7,
            FPGA = 8,
            SN = 9,
            LicenseDate = 10,
            License = 11,
            HWStatus = 12,
            BIOS = 13,
            Count = 14,
        }

        private enum eColumnHistoryBoard : int
        {
            Err = 0,
            MS = 1,
            Slot = 2,
            LgcDevID = 3,
            DevName = 4,
            DevType = 5,
            ID = 6,
            Count = 7,
        }

        private enum eWorkTimeUnit : int
        {
            Days = 0,
            Hours = 1,
            Minutes = 2,
            Count = 3,
        }
    }

}
