/*
 * Main window of a PID loop tuning tool. It hosts one PIDTunePanel for the primary loop and opens
 * secondary and simultaneous loop windows on demand. On load it connects to the RDB server named
 * in the settings, sends Mode Manual to Data_Engine and restores window geometry. On close it
 * stops the mailslot thread, sends Mode Auto, disconnects, saves geometry and recent files, and
 * sends a PID reset to Softpanel. Init, which this class does not call itself, takes a named mutex
 * and opens the PIDTune mailslot; a background thread then passes DIE and MODIFYPID; messages to
 * the UI thread. Opening a loop rebuilds the secondary, recent-file and simultaneous menus in that
 * order, because the simultaneous menu reuses the group list the secondary menu fills.
 */
using System;
using System.Windows.Forms;

using System.Text;
using System.IO;

using DevExpress.XtraEditors;
using DevExpress.XtraCharts;
using DevExpress.XtraBars;
using System.Collections.Generic;
using System.Drawing;
using PIDTune;
using System.Text.RegularExpressions;
using Console.Shared;
using System.Threading;
using System.Diagnostics;

namespace PIDTune
{
    public class Form1 : DevExpress.XtraEditors.XtraForm
    {
        public string strAdvSettingFeedForwardChan = "";
        public string strAdvSettingReverse = "";

        /// <summary>
        /// Cap on recent-file entries kept in the File menu; BuildRecentFilesMenu trims its list
        /// back to this count.
        /// </summary>
        private int MAX_RECENT_FILES = 5;
        /// <summary>
        /// Size in points used with strMenuFontName for every menu item font set in this class,
        /// including items created at run time.
        /// </summary>
        private int iMenuFontSize = 14;
        private string strMenuFontName = "Tahoma";

        /// <summary>
        /// Created in Form1_Load and docked into panel1; almost every handler reads strCurPidFile
        /// or iPidMode from it, so it must exist before any menu is used.
        /// </summary>
        private PIDTunePanel PIDPanel;
        /// <summary>
        /// Created on first use by itemLoop_ItemClick and kept afterwards; null means no secondary
        /// window has been opened yet.
        /// </summary>
        public SecondaryPIDDlg pidSecondaryDlg;
        /// <summary>
        /// Created on first use by itemSimultaneousLoop_ItemClick; while it is null, save, mode,
        /// group and tuning actions apply to the primary panel only.
        /// </summary>
        public SimultaneousPIDDlg pidSimultaneousDlg;

        /// <summary>
        /// Simultaneous dialog geometry, public so it can be set from outside; LoadApplicationInfo
        /// fills it from the INI file and SaveApplicationInfo writes it back.
        /// </summary>
        public int SimDlgTop, SimDlgLeft, SimDlgWd, SimDlgHt;



        /// <summary>
        /// One entry per file extension found in the PID folder, built by GetAvailableSecondaryPIDs
        /// and shared by the secondary, simultaneous and popup menu builders.
        /// </summary>
        private System.Collections.Generic.List<SecondaryPIDGroup> arySecPIDList = new System.Collections.Generic.List<SecondaryPIDGroup>();

        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar barTools;
        private DevExpress.XtraBars.Bar barMenu;
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarSubItem menuFile;
        private DevExpress.XtraBars.BarSubItem menuView;
        private DevExpress.XtraBars.BarSubItem menuHelp;
        private DevExpress.XtraBars.Ribbon.ApplicationMenu applicationMenu1;
        private DevExpress.XtraBars.BarButtonItem menuFileExit;
        private DevExpress.XtraBars.BarButtonItem menuFileOpen;
        private DevExpress.XtraBars.BarCheckItem barCheckItem1;
        private DevExpress.XtraBars.BarCheckItem barCheckItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonFileOpen;
        private DevExpress.XtraBars.BarButtonItem barButtonFileSave;
        private DevExpress.XtraBars.BarButtonItem menuFileClose;
        private DevExpress.XtraBars.BarButtonItem menuFileSaveGroup;
        private DevExpress.XtraBars.BarSubItem barSubItem4;
        private DevExpress.XtraBars.BarSubItem barSubItem5;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarButtonItem menuFileLoadGroup;
        private DevExpress.XtraBars.BarSubItem menuOpenSecondaryPID;
        private DevExpress.XtraBars.BarButtonItem menuFileOpenSecondaryPID;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarCheckItem menuSetpointManual;
        private DevExpress.XtraBars.BarCheckItem menuSetpointSquareWave;
        private DevExpress.XtraBars.BarButtonItem menuAdvTunningParams;
        private DevExpress.XtraBars.BarButtonItem menuFileSave;
        private DevExpress.XtraBars.BarSubItem barSubItem6;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarSubItem menuRecentFiles;
        private DevExpress.XtraBars.BarDockingMenuItem barDockingMenuSecPID;
        private DevExpress.XtraBars.BarSubItem barSubSecPID;
        private DevExpress.XtraBars.BarSubItem barSubSetpointMode;
        private DevExpress.XtraBars.BarCheckItem barMenuSetpointManual;
        private DevExpress.XtraBars.BarCheckItem barMenuSetpointSquareWave;
        private DevExpress.XtraBars.BarButtonItem barMenuAdvTunningParams;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1;
        private DevExpress.XtraBars.BarButtonItem barMenuHelpAbout;
        private DevExpress.XtraBars.BarButtonItem barYAxisRanges;
        private DevExpress.XtraBars.BarButtonItem menuFilePIDClose;
        private DevExpress.XtraBars.BarSubItem barSubSimultaneousPID;
        private System.Windows.Forms.Timer timer1;
        private DevExpress.XtraBars.BarSubItem menuOpenSimultaneousPID;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarManager barManager2;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private System.ComponentModel.IContainer components;



        /// <summary>
        /// The mailslot helper is only constructed here; it is opened later by Init, which also
        /// starts the thread that reads it.
        /// </summary>
        public Form1()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.Icon = Resource1.PIDTune;

            Shown += new EventHandler(Form1_Shown);

            // The slot name is a local-machine mailslot path; the second argument is passed to
            // MailslotHelper unchanged.
            _Mailslot = new MailslotHelper("\\\\.\\mailslot\\PIDTune", 1);
        }

        /// <summary>
        /// Recent files are restored on Shown rather than Load, once the File menu and its Exit
        /// link exist to insert before.
        /// </summary>
        void Form1_Shown(object sender, EventArgs e)
        {
            //Recent files
            string RecentFilesPath = INI.Read("", "$SUPPORTDIR\\", "") + "PIDTune.ini";
            // A missing NumRecentFiles key gives the default "0", so no entries are added; a
            // non-numeric value makes Convert.ToInt32 throw FormatException.
            int NumRecentFiles = Convert.ToInt32(INI.Read("NumRecentFiles", "0", RecentFilesPath));
            for (int i = 0; i < NumRecentFiles; i++)
            {
                // Keys are numbered from 1 to match SaveApplicationInfo; only the first entry gets
                // bFirst, so one separator is drawn above the whole recent-file block.
                AddRecentFileToMenu(INI.Read("RecentFile" + (i + 1).ToString(), "", RecentFilesPath), ((i == 0) ? true : false));
            }
        }

        /// <summary>
        /// Order matters: the RDB connection comes first, then the panel is created, setpoint
        /// checks are set to Manual to match the Mode Manual message, saved geometry is applied,
        /// and fonts are set last so they reach every item the manager holds.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            //Connect to RDB
            
            StringBuilder RDBServerMachineName = new StringBuilder(128);
            // The server name defaults to "." when the key is absent; the 128-character buffer
            // caps how much of the value is read.
            INI.INIRead("", "RDBServerMachineName", ".", RDBServerMachineName, RDBServerMachineName.Capacity, null);
            string strServerName = RDBServerMachineName.ToString();

            RDB.RDBConnect(strServerName);
            // A nonzero result counts as failure: the error is shown and Application.Exit is
            // requested.
            if (RDB.RDBConnect(strServerName) != 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.ERR_CANNOT_CONNECT_RDB, Resource1.APPNAME);
                Application.Exit();
            }

            PIDPanel = new PIDTunePanel();
            PIDPanel.parentForm = this;
            PIDPanel.Dock = DockStyle.Fill;
            // The panel fills panel1, which is itself docked to fill the space left between the
            // bar dock controls.
            panel1.Controls.Add(PIDPanel);

            //Set initial setpoint mode
            menuSetpointManual.Checked = true;
            menuSetpointSquareWave.Checked = false;

            barMenuSetpointManual.Checked = true;
            barMenuSetpointSquareWave.Checked = false;


            //Set mode manual
            Mailbox.Send("PIDTune", "Data_Engine", "Mode Manual");

            //Load app info from INI file
            LoadApplicationInfo();

            //Set menu fonts
            foreach (BarItem item in this.menuFile.Manager.Items)
            {
                // Every item registered with the bar manager gets the configured font, not only
                // the File menu's own links.
                item.Appearance.Font = new System.Drawing.Font(strMenuFontName, (float)iMenuFontSize, System.Drawing.FontStyle.Regular);
            }
        }

        /// <summary>
        /// Only a modified loop prompts. Cancel keeps the form open, Yes saves the loop, and No
        /// reverts the panel to the file contents before the form closes.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (PIDPanel != null && PIDPanel.IsModified())
            {
                DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(Resource1.MSG_SAVE_BEFORE_CLOSING, Path.GetFileName(PIDPanel.strCurPidFile)), Resource1.APPNAME, MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                if (result == DialogResult.Yes)
                {
                    PIDPanel.SavePIDLoop();
                }
                else if (result == DialogResult.No)
                {
                    PIDPanel.RevertPIDChangesFromFile();
                }
            }
        }

        /// <summary>
        /// The mailslot thread is stopped and joined first so it cannot marshal DIE or MODIFYPID
        /// work onto a form that is shutting down; the external notifications and settings writes
        /// follow.
        /// </summary>
        private void Form1_FormClosed(System.Object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            _eventMailStop.Set();
            _MailslotThread.Join();
            //Set setpoint mode back to Auto
            Mailbox.Send("PIDTune", "Data_Engine", "Mode Auto");


            //Disconnect from RDB
            RDB.RDBDisconnect();

            //Write app info to INI file
            SaveApplicationInfo();

            //Send reset PID message to host
            Mailbox.Send("PIDTune", "Softpanel", "$RESETPIDCONTROL");
        }

        private void barMenuFileExit_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Close();
        }

        private void barMenuFileOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenPIDFile();
        }

        private void barButtonFileOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenPIDFile();
        }

        /// <summary>
        /// Menus are rebuilt only when the panel reports that a file was actually opened; the
        /// setpoint checks go back to Manual for the new loop.
        /// </summary>
        private void OpenPIDFile()
        {
            if (PIDPanel.BrowsePIDLoopToOpen())
            {
                //Reset setpoint mode when new PID file was opened
                menuSetpointManual.Checked = true;
                menuSetpointSquareWave.Checked = false;

                barMenuSetpointManual.Checked = true;
                barMenuSetpointSquareWave.Checked = false;

                // Must run before BuildSimultaneousPIDMenu, which builds from arySecPIDList
                // without refilling it.
                BuildSecondaryPIDMenu();
                BuildRecentFilesMenu();
                BuildSimultaneousPIDMenu();
            }
        }

        /// <summary>
        /// The simultaneous loop, when its window exists, is saved together with the primary loop;
        /// the toolbar Save button below does the same.
        /// </summary>
        private void menuFileSave_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PIDPanel.SavePIDLoop();

            if (pidSimultaneousDlg != null)
            {
                pidSimultaneousDlg.SaveSimultaneousPID();
            }
        }

        private void barButtonFileSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            PIDPanel.SavePIDLoop();

            if (pidSimultaneousDlg != null)
            {
                pidSimultaneousDlg.SaveSimultaneousPID();
            }
        }

        /// <summary>
        /// The check marks in both the File submenu and the toolbar submenu are updated together,
        /// and this happens before the no-file check, so they change even when no loop is open.
        /// </summary>
        private void menuSetpointManual_ItemClick(object sender, ItemClickEventArgs e)
        {
            menuSetpointManual.Checked = true;
            menuSetpointSquareWave.Checked = false;

            barMenuSetpointManual.Checked = true;
            barMenuSetpointSquareWave.Checked = false;


            if (PIDPanel.strCurPidFile == "")
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.ERR_MSG_NOPID_OPEN, Resource1.APPNAME);
                return;
            }
            // Setpoint controls are rebuilt only when the mode actually changes; picking the
            // current mode again leaves the panel alone.
            if (PIDPanel.iPidMode != PIDTunePanel.PID_MODE_MANUAL)
            {
                PIDPanel.iPidMode = PIDTunePanel.PID_MODE_MANUAL;
                PIDPanel.SetupSetpointControls(false);
            }

            // The simultaneous window follows the primary panel's mode after every mode choice.
            SetSimultaneousPIDMode();
        }

        
        /// <summary>
        /// Toolbar twin of menuSetpointManual_ItemClick, with the same steps in the same order.
        /// </summary>
        private void barMenuSetpointMenu_ItemClick(object sender, ItemClickEventArgs e)
        {
            menuSetpointManual.Checked = true;
            menuSetpointSquareWave.Checked = false;

            barMenuSetpointManual.Checked = true;
            barMenuSetpointSquareWave.Checked = false;


            if (PIDPanel.strCurPidFile == "")
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.ERR_MSG_NOPID_OPEN, Resource1.APPNAME);
                return;
            }
            if (PIDPanel.iPidMode != PIDTunePanel.PID_MODE_MANUAL)
            {
                PIDPanel.iPidMode = PIDTunePanel.PID_MODE_MANUAL;
                PIDPanel.SetupSetpointControls(false);
            }


            SetSimultaneousPIDMode();
        }

        /// <summary>
        /// Square-wave twin of the manual handler; the check marks flip the other way and the panel
        /// is set to PID_MODE_SQUAREWAVE.
        /// </summary>
        private void menuSetpointSquareWave_ItemClick(object sender, ItemClickEventArgs e)
        {
            menuSetpointManual.Checked = false;
            menuSetpointSquareWave.Checked = true;

            barMenuSetpointManual.Checked = false;
            barMenuSetpointSquareWave.Checked = true;

            if (PIDPanel.strCurPidFile == "")
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.ERR_MSG_NOPID_OPEN, Resource1.APPNAME);
                return;
            }
            if (PIDPanel.iPidMode != PIDTunePanel.PID_MODE_SQUAREWAVE)
            {
                PIDPanel.iPidMode = PIDTunePanel.PID_MODE_SQUAREWAVE;
                PIDPanel.SetupSetpointControls(false);
            }

            SetSimultaneousPIDMode();
        }

        /// <summary>
        /// Does nothing while no simultaneous window exists; otherwise copies the primary panel's
        /// current mode into it.
        /// </summary>
        private void SetSimultaneousPIDMode()
        {
            if (pidSimultaneousDlg != null)
            {
                pidSimultaneousDlg.SetPidSetpointMode(PIDPanel.iPidMode);
            }
        }

        /// <summary>
        /// Toolbar twin of menuSetpointSquareWave_ItemClick.
        /// </summary>
        private void barMenuSetpointSquareWave_ItemClick(object sender, ItemClickEventArgs e)
        {
            menuSetpointManual.Checked = false;
            menuSetpointSquareWave.Checked = true;

            barMenuSetpointManual.Checked = false;
            barMenuSetpointSquareWave.Checked = true;

            if (PIDPanel.strCurPidFile == "")
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.ERR_MSG_NOPID_OPEN, Resource1.APPNAME);
                return;
            }
            if (PIDPanel.iPidMode != PIDTunePanel.PID_MODE_SQUAREWAVE)
            {
                PIDPanel.iPidMode = PIDTunePanel.PID_MODE_SQUAREWAVE;
                PIDPanel.SetupSetpointControls(false);
            }

            SetSimultaneousPIDMode();
        }

        /// <summary>
        /// The dialog is handed both the panel and its current feed-forward and reverse values;
        /// when a simultaneous window exists, its panel and values are passed as well so one dialog
        /// covers both loops.
        /// </summary>
        private void AdvancedTuningParamSetup()
        {
            if (PIDPanel.strCurPidFile == "")
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.ERR_MSG_NOPID_OPEN, Resource1.APPNAME);
                return;
            }
            AdvTuningDlg ATDlg = new AdvTuningDlg();
            ATDlg.parent = PIDPanel;
            ATDlg.strFeedForwardChan = PIDPanel.GetPIDDataValue(PidData.PIDFILE_ITEM.FEEDFORWARD);
            ATDlg.strReverse = PIDPanel.GetPIDDataValue(PidData.PIDFILE_ITEM.REVERSE);

            if (pidSimultaneousDlg != null)
            {
                ATDlg.parentSimultaneous = pidSimultaneousDlg;
                ATDlg.strFeedForwardChanSimultaneous = pidSimultaneousDlg.GetPIDDataValue(PidData.PIDFILE_ITEM.FEEDFORWARD);
                ATDlg.strReverseSimultaneous = pidSimultaneousDlg.GetPIDDataValue(PidData.PIDFILE_ITEM.REVERSE);
            }

                // Shown modally, so the caller waits until the dialog is closed.
                ATDlg.ShowDialog();
        }


        private void menuAdvTunningParams_ItemClick(object sender, ItemClickEventArgs e)
        {
            AdvancedTuningParamSetup();
        }

        private void barMenuAdvTunningParams_ItemClick(object sender, ItemClickEventArgs e)
        {
            AdvancedTuningParamSetup();
        }

        private void menuFileSaveGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (PIDPanel.strCurPidFile == "")
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.ERR_MSG_NOPID_OPEN, Resource1.APPNAME);
                return;
            }
            PIDGroupDlg savegroupDlg = new PIDGroupDlg();
            savegroupDlg.bOpen = false;
            savegroupDlg.strPIDName = Path.GetFileName(PIDPanel.strCurPidFile);
            if (savegroupDlg.ShowDialog() == DialogResult.OK)
            {                
                string strNewP = "", strNewI = "", strNewD = "";


                // The three strings are filled by reference; the simultaneous call below
                // overwrites them, so the primary values must be saved before it.
                PIDPanel.GetPIDParameterSaveValues(ref strNewP, ref strNewI, ref strNewD);


                savegroupDlg.SaveGroupCfgFile(strNewP, strNewI, strNewD);

                if (pidSimultaneousDlg != null)
                {
                    pidSimultaneousDlg.GetPIDParameterSaveValues(ref strNewP, ref strNewI, ref strNewD);

                    savegroupDlg.strPIDName = this.pidSimultaneousDlg.GetSimultaneousPIDName();

                    savegroupDlg.SaveGroupCfgFile(strNewP, strNewI, strNewD);
                }
            }
        }

        /// <summary>
        /// The simultaneous loop name is passed in so the dialog can return a second P, I, D set
        /// for it.
        /// </summary>
        private void menuFileLoadGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (PIDPanel.strCurPidFile == "")
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.ERR_MSG_NOPID_OPEN, Resource1.APPNAME);
                return;
            }
            PIDGroupDlg loadgroupDlg = new PIDGroupDlg();
            loadgroupDlg.bOpen = true;
            loadgroupDlg.strPIDName = Path.GetFileName(PIDPanel.strCurPidFile);
            if (pidSimultaneousDlg != null)
            {
                loadgroupDlg.strSim_PIDName = pidSimultaneousDlg.GetSimultaneousPIDName();
            }
            if (loadgroupDlg.ShowDialog() == DialogResult.OK)
            {
                PIDPanel.ApplyPIDParameters(loadgroupDlg.strP, loadgroupDlg.strI, loadgroupDlg.strD);
                // The simultaneous loop is updated only when all three of its values came back
                // non-null; otherwise just the primary loop changes.
                if (pidSimultaneousDlg != null && loadgroupDlg.strSim_P != null && loadgroupDlg.strSim_I != null && loadgroupDlg.strSim_D  != null)
                {
                    pidSimultaneousDlg.ApplyPIDParameters(loadgroupDlg.strSim_P, loadgroupDlg.strSim_I, loadgroupDlg.strSim_D);
                }
            }

        }

        /// <summary>
        /// Scans the PID support folder and groups files by extension, skipping pidgroups.cfg and
        /// any file with the current loop's extension. For example, with current file x.p0 and
        /// files a.p1, b.p1 and c.p2, it builds group p1 with a and b, and group p2 with c.
        /// </summary>
        private void GetAvailableSecondaryPIDs()
        {
            arySecPIDList.Clear();

            // The dot is stripped so extensions compare as plain text, case-insensitively, with
            // each file's extension below.
            String myExt = Path.GetExtension(PIDPanel.strCurPidFile).Replace(".", "");
            String[] strFiles = (Directory.GetFiles((INI.Read("", "$SUPPORTDIR\\pid\\", null))));
            for (int i = 0; i < strFiles.Length; i++)
            {
                if (string.Compare(Path.GetFileName(strFiles[i]), "pidgroups.cfg", true) == 0)
                    continue;
                String strFileExt = Path.GetExtension(strFiles[i]).Replace(".", "");
                if (string.Compare(strFileExt, myExt, true) == 0)
                    continue;
                int iNumGroups = arySecPIDList.Count;
                bool bExist = false;
                // The linear search keeps one group per extension; a later file with an extension
                // already seen adds nothing, because its group was filled completely when first
                // met.
                for (int j = 0; j < iNumGroups; j++)
                {
                    if (string.Compare(arySecPIDList[j].strGroupName, strFileExt, true) == 0)
                    {
                        bExist = true;
                        break;
                    }
                }
                if (bExist == false)
                {
                    SecondaryPIDGroup grpItem = new SecondaryPIDGroup();
                    grpItem.aryLoopNames = new System.Collections.Generic.List<string>();
                    grpItem.aryPIDNames = new System.Collections.Generic.List<string>();

                    grpItem.strGroupName = strFileExt;
                    // A second pass over all files collects every member of the new group, storing
                    // the bare name for display and the full path for opening.
                    for (int k = 0; k < strFiles.Length; k++)
                    {
                        if (string.Compare(Path.GetExtension(strFiles[k]).Replace(".", ""), strFileExt, true) == 0)
                        {
                            grpItem.aryPIDNames.Add(Path.GetFileNameWithoutExtension(strFiles[k]));
                            grpItem.aryLoopNames.Add(strFiles[k]);
                        }
                    }
                    arySecPIDList.Add(grpItem);
                }
            }
        }


        /// <summary>
        /// Refills arySecPIDList, then clears both the File submenu and the toolbar submenu and
        /// fills them with the same group items, so the two always match.
        /// </summary>
        private void BuildSecondaryPIDMenu()
        {
            GetAvailableSecondaryPIDs();

            menuOpenSecondaryPID.Reset();
            barSubSecPID.Reset();

            // Create a BarSubItem that holds sub-items
            for (int i = 0; i < arySecPIDList.Count; i++)
            {
                DevExpress.XtraBars.BarSubItem item = new DevExpress.XtraBars.BarSubItem();
                item.Caption = arySecPIDList[i].strGroupName;
                item.Name = arySecPIDList[i].strGroupName;

                menuOpenSecondaryPID.AddItem(item);
                // The same BarSubItem is linked into both parents, so its loop buttons appear
                // under each.
                barSubSecPID.AddItem(item);

                for (int j = 0; j < arySecPIDList[i].aryPIDNames.Count; j++)
                {
                    DevExpress.XtraBars.BarButtonItem loopNameItem = new DevExpress.XtraBars.BarButtonItem();
                    loopNameItem.Caption = Path.GetFileNameWithoutExtension(arySecPIDList[i].aryPIDNames[j]);
                    // The item Name carries the full file path; itemLoop_ItemClick reads it back
                    // through e.Item.Name.
                    loopNameItem.Name = arySecPIDList[i].aryLoopNames[j];
                    loopNameItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(itemLoop_ItemClick);
                    item.AddItem(loopNameItem);
                }
                // Set the font
                foreach (BarItem myitem in this.menuOpenSecondaryPID.Manager.Items)
                {
                    myitem.Appearance.Font = new System.Drawing.Font(strMenuFontName, (float)iMenuFontSize, System.Drawing.FontStyle.Regular);
                }
                
            }
        }

        /// <summary>
        /// Builds from arySecPIDList as it stands, without rescanning, so BuildSecondaryPIDMenu
        /// must run before it.
        /// </summary>
        private void BuildSimultaneousPIDMenu()
        {
            menuOpenSimultaneousPID.Reset();
            barSubSimultaneousPID.Reset();

            // Create a BarSubItem that holds sub-items
            for (int i = 0; i < arySecPIDList.Count; i++)
            {
                DevExpress.XtraBars.BarSubItem item = new DevExpress.XtraBars.BarSubItem();
                item.Caption = arySecPIDList[i].strGroupName;
                item.Name = arySecPIDList[i].strGroupName;

                menuOpenSimultaneousPID.AddItem(item);
                barSubSimultaneousPID.AddItem(item);

                for (int j = 0; j < arySecPIDList[i].aryPIDNames.Count; j++)
                {
                    DevExpress.XtraBars.BarButtonItem loopNameItem = new DevExpress.XtraBars.BarButtonItem();
                    loopNameItem.Caption = Path.GetFileNameWithoutExtension(arySecPIDList[i].aryPIDNames[j]);
                    loopNameItem.Name = arySecPIDList[i].aryLoopNames[j];
                    // Clicks here go to the simultaneous handler, while the same files in the
                    // secondary menu go to itemLoop_ItemClick.
                    loopNameItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(itemSimultaneousLoop_ItemClick);
                    item.AddItem(loopNameItem);
                }
                // Set the font
                foreach (BarItem myitem in this.menuOpenSimultaneousPID.Manager.Items)
                {
                    myitem.Appearance.Font = new System.Drawing.Font(strMenuFontName, (float)iMenuFontSize, System.Drawing.FontStyle.Regular);
                }
            }
        }

        /// <summary>
        /// A loop already shown in the simultaneous window is refused, so one file is not open in
        /// both windows at once.
        /// </summary>
        private void itemLoop_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (pidSimultaneousDlg != null && pidSimultaneousDlg.IsPIDShownasSimultaneousPID(e.Item.Name) && (pidSimultaneousDlg.IsPIDShownasSimultaneousPID(e.Item.Name)))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(Resource1.ERR_PID_OPENED_IN_SIMWINDOW2, Path.GetFileName(e.Item.Name)));
                return;
            }
            // On first use the window is created and shown owned by this form, and the menus are
            // rebuilt, including the new window's popup menu; later clicks reuse it.
            if (pidSecondaryDlg == null)
            {
                pidSecondaryDlg = new SecondaryPIDDlg();
                pidSecondaryDlg.Show((System.Windows.Forms.IWin32Window)this);
                BuildSecondaryPIDMenu();
                BuildViewSecondaryPIDMenu(pidSecondaryDlg.GetPopupMen());
            }
            pidSecondaryDlg.Visible = true;
            pidSecondaryDlg.BringToFront();
            // e.Item.Name is the full path stored by the menu builders.
            pidSecondaryDlg.ShowPID(e.Item.Name);
        }

        /// <summary>
        /// The reverse rule of itemLoop_ItemClick applies: a loop already shown in the secondary
        /// window is refused.
        /// </summary>
        private void itemSimultaneousLoop_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (pidSecondaryDlg != null && pidSecondaryDlg.IsPIDShownAsSecondaryPID(e.Item.Name))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(Resource1.ERR_PID_OPENED_IN_SECWINDOW, Path.GetFileName(e.Item.Name)));
                return;
            }
            if (pidSimultaneousDlg == null)
            {
                pidSimultaneousDlg = new SimultaneousPIDDlg();
                pidSimultaneousDlg.Show(this);
            }
            // The loop is shown with the primary panel's loop rate; the settings below then copy
            // the primary panel's Y-axis ranges, setpoint mode, wave state and square-wave period,
            // low and high into it.
            pidSimultaneousDlg.ShowPID(e.Item.Name, PIDPanel.GetLoopRate());
            if (pidSimultaneousDlg != null)
            {
                pidSimultaneousDlg.Visible = true;
                pidSimultaneousDlg.BringToFront();

                //Apply PID's setpoint range settings (passed over as parameter)
                pidSimultaneousDlg.SetSimultaneousPIDYAxisRangeSettings(PIDPanel.bAutoRange, PIDPanel.yAxisLeftLowOrg, PIDPanel.yAxisLeftHighOrg,
                                                        PIDPanel.yAxisRightLowOrg, PIDPanel.yAxisRightHighOrg);
                //Apply PID's mode settings (passed over as parameter)
                pidSimultaneousDlg.SetPidSetpointMode(PIDPanel.iPidMode);
                pidSimultaneousDlg.SetPidSetpointWaveOn(PIDPanel.bWaveOn);

                pidSimultaneousDlg.SetSquareWavePeriod(PIDPanel.squarewave_period);
                pidSimultaneousDlg.SetSquareWaveLow(PIDPanel.squarewave_low);
                pidSimultaneousDlg.SetSquareWaveHigh(PIDPanel.squarewave_high);
            }
        }

        /// <summary>
        /// Removes every link except the last one, then inserts each group before that remaining
        /// link. For example, with four links, three removals at index 0 leave the original fourth
        /// link as the anchor. The menu must hold at least one link, since ItemLinks[0] is read
        /// afterwards.
        /// </summary>
        public void BuildViewSecondaryPIDMenu(PopupMenu menu)
        {
            int iNumItems = menu.ItemLinks.Count;
            for (int i = 0; i < iNumItems - 1; i++)
                menu.RemoveLink(menu.ItemLinks[0]);

            BarItemLink linkSeperatorItem = menu.ItemLinks[0];

            for (int i = 0; i < arySecPIDList.Count; i++)
            {
                DevExpress.XtraBars.BarSubItem item = new DevExpress.XtraBars.BarSubItem();
                item.Caption = arySecPIDList[i].strGroupName;
                item.Name = arySecPIDList[i].strGroupName;

                menu.InsertItem(linkSeperatorItem, item);

                for (int j = 0; j < arySecPIDList[i].aryPIDNames.Count; j++)
                {
                    DevExpress.XtraBars.BarButtonItem loopNameItem = new DevExpress.XtraBars.BarButtonItem();
                    // aryPIDNames already holds names without extensions, so they are used as
                    // captions directly.
                    loopNameItem.Caption = arySecPIDList[i].aryPIDNames[j];
                    loopNameItem.Name = arySecPIDList[i].aryLoopNames[j];
                    loopNameItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(itemLoop_ItemClick);
                    item.AddItem(loopNameItem);
                }
            }
        }

        /// <summary>
        /// Rebuilds the recent-file block with the current file first, followed by the earlier
        /// entries in menu order, with any earlier copy of the current path dropped by a
        /// case-insensitive comparison.
        /// </summary>
        private void BuildRecentFilesMenu()
        {
            List<string> aryRecentFiles = new List<string>();
            aryRecentFiles.Add(PIDPanel.strCurPidFile);

            string strRecentFile = "";
            int i = 0;
            for (i = 0; i < menuFile.ItemLinks.Count; i++)
            {
                // Links with Data set are the ones AddRecentFileToMenu tagged; designer links keep
                // Data null.
                if (menuFile.ItemLinks[i].Data != null)
                {
                    strRecentFile = menuFile.ItemLinks[i].Caption;
                    if (menuFile.ItemLinks[i].Data.ToString() == "RecentFile"
                        && string.Compare(strRecentFile, PIDPanel.strCurPidFile, true) != 0)
                    {
                        aryRecentFiles.Add(strRecentFile);
                    }
                }
            }
            //Remove recent file links from menu
            int count = 0;
            int iNumLinks = menuFile.ItemLinks.Count;
            // count only moves past untagged links, because RemoveAt shifts the next link into the
            // same index. For example, with links [Open, R1, R2, Exit], R1 and R2 are removed at
            // index 1 and the loop ends with count at 2.
            for (i = 0; i < iNumLinks; i++)
            {
                if (menuFile.ItemLinks[count].Data == null)
                    count++;
                else
                    menuFile.ItemLinks.RemoveAt(count);
            }
            //Remove element if more elements than allowed
            if (aryRecentFiles.Count > MAX_RECENT_FILES)
                aryRecentFiles.RemoveRange(MAX_RECENT_FILES, 1);
            //Add elements to menu
            for (i = 0; i < aryRecentFiles.Count; i++)
            {
                AddRecentFileToMenu(aryRecentFiles[i], (i == 0 ? true : false));
            }
        }

        /// <summary>
        /// Inserts one recent-file button above Exit and tags its link so it can be found again
        /// later.
        /// </summary>
        private void AddRecentFileToMenu(string strRecentFile, bool bFirst)
        {
            // Exit must already have a link, since it is the insertion anchor.
            if (menuFileExit.Links.Count == 0)
                return;

            DevExpress.XtraBars.BarButtonItem recentFileItem = new DevExpress.XtraBars.BarButtonItem();
            recentFileItem.Caption = strRecentFile;
            recentFileItem.Name = strRecentFile;

            recentFileItem.Appearance.Font = new System.Drawing.Font(strMenuFontName, (float)iMenuFontSize, System.Drawing.FontStyle.Regular);
            recentFileItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(RecentFiles_ItemClick);

            // Each insert goes directly above Exit, so entries added in order appear top to bottom
            // in that same order.
            menuFile.InsertItem(menuFileExit.Links[0], recentFileItem);
            if (bFirst)
                recentFileItem.Links[0].BeginGroup = true;
            // The "RecentFile" tag is what BuildRecentFilesMenu and SaveApplicationInfo match on;
            // the caption holds the path.
            recentFileItem.Links[0].Data = "RecentFile";
        }

        /// <summary>
        /// The item Name holds the path; menus are rebuilt only when the panel reports that the
        /// file opened.
        /// </summary>
        private void RecentFiles_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //Open the recent PID file
            if (PIDPanel.OpenPIDLoop(e.Item.Name))
            {
                //Reset setpoint mode when new PID file was opened
                menuSetpointManual.Checked = true;
                menuSetpointSquareWave.Checked = false;

                //Update menus
                BuildSecondaryPIDMenu();
                BuildRecentFilesMenu();
                BuildSimultaneousPIDMenu();
            }
        }

        /// <summary>
        /// The recent-file count is computed while writing, so NumRecentFiles always equals the
        /// number of RecentFileN keys written in this pass.
        /// </summary>
        private void SaveApplicationInfo()
        {
            string strAppINIFileFullPath = INI.Read("", "$SUPPORTDIR\\", "") + "PIDTune.ini";
            //save current top, left, height, width
            INI.Write("", "Top", Top.ToString(), strAppINIFileFullPath);
            INI.Write("", "Left", Left.ToString(), strAppINIFileFullPath);
            INI.Write("", "Height", Height.ToString(), strAppINIFileFullPath);
            INI.Write("", "Width", Width.ToString(), strAppINIFileFullPath);

            INI.Write("", "SimDlgTop", SimDlgTop.ToString(), strAppINIFileFullPath);
            INI.Write("", "SimDlgLeft", SimDlgLeft.ToString(), strAppINIFileFullPath);
            INI.Write("", "SimDlgHeight", SimDlgHt.ToString(), strAppINIFileFullPath);
            INI.Write("", "SimDlgWidth", SimDlgWd.ToString(), strAppINIFileFullPath);

            //save recent files
            int iNumRecentFiles = 0;
            for (int j = 0; j < menuFile.ItemLinks.Count; j++)
            {
                if (menuFile.ItemLinks[j].Data != null &&
                    menuFile.ItemLinks[j].Data.ToString() == "RecentFile")
                {
                    iNumRecentFiles++;
                    INI.Write("", "RecentFile" + iNumRecentFiles.ToString(), menuFile.ItemLinks[j].Caption, strAppINIFileFullPath);
                }
            }
            INI.Write("", "NumRecentFiles", iNumRecentFiles.ToString(), strAppINIFileFullPath);
        }

        /// <summary>
        /// Defaults apply when a key is absent: main window at 100,100 sized 1400 by 760,
        /// simultaneous dialog at 200,200 sized 1350 by 760.
        /// </summary>
        private void LoadApplicationInfo()
        {
            //load top, left, height, width
            string strAppINIFileFullPath = INI.Read("", "$SUPPORTDIR\\", "") + "PIDTune.ini";

            Top = Convert.ToInt32(INI.Read("Top", "100", strAppINIFileFullPath));
            Left = Convert.ToInt32(INI.Read("Left", "100", strAppINIFileFullPath));
            Height = Convert.ToInt32(INI.Read("Height", "760", strAppINIFileFullPath));
            Width = Convert.ToInt32(INI.Read("Width", "1400", strAppINIFileFullPath));

            SimDlgTop = Convert.ToInt32(INI.Read("SimDlgTop", "200", strAppINIFileFullPath));
            SimDlgLeft = Convert.ToInt32(INI.Read("SimDlgLeft", "200", strAppINIFileFullPath));
            SimDlgHt = Convert.ToInt32(INI.Read("SimDlgHeight", "760", strAppINIFileFullPath));
            SimDlgWd = Convert.ToInt32(INI.Read("SimDlgWidth", "1350", strAppINIFileFullPath));
        }

        /// <summary>
        /// Holding the mutex in a field keeps a reference to it for the form's lifetime.
        /// </summary>
        System.Threading.Mutex _mutex;
        MailslotHelper _Mailslot;
        Thread _MailslotThread;
        /// <summary>
        /// Starts unsignalled; Form1_FormClosed sets it to end ProcessMail.
        /// </summary>
        ManualResetEvent _eventMailStop = new ManualResetEvent(false);


        /// <summary>
        /// Returns false when another instance holds the named mutex or when the mailslot cannot be
        /// opened. In the mailslot case, a $SHOWTOOL;PIDTune request is sent to the slot's name
        /// before startup is refused.
        /// </summary>
        public bool Init()
        {
            var AppName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            //Application mutex
            bool bAppCreated;
            // initialOwner true with bAppCreated false means the mutex already existed.
            _mutex = new System.Threading.Mutex(true, "Lock_BRARANIX_PIDTune", out bAppCreated);
            if (bAppCreated == false)
            {
                XtraMessageBox.Show(string.Format(Resource1.ERR_MSG_ALREADY_RUNNING, AppName), AppName);
                return false;
            }


			if (!_Mailslot.Open())
			{
                _Mailslot.Send(_Mailslot.Name, "$SHOWTOOL;PIDTune");
				return false;
			}
			else
			{
				// Softpanel is told which slot name this instance listens on.
				_Mailslot.Send("\\\\.\\mailslot\\softpanel", string.Format("RUNNING@{0}", _Mailslot.Name));

				//Monitor the mailslot
				_MailslotThread = new Thread(ProcessMail) { IsBackground = true };
				_MailslotThread.Start(_eventMailStop);
			}

            return true;
        }

        private void barMenuHelpAbout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TORSANORUtil.ShowAboutDialog(System.Reflection.Assembly.GetExecutingAssembly().Location, this.Text);
        }

        private void barYAxisRanges_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PIDPanel.YAxisRangesSetup();
        }

        /// <summary>
        /// Polls the mailslot about once a millisecond, because WaitOne(1) returns false on
        /// timeout, and exits once the stop event is set. All UI work is posted with BeginInvoke,
        /// since this runs off the UI thread.
        /// </summary>
        void ProcessMail(object oEventStop)
        {
            ManualResetEvent eventStop = (ManualResetEvent)oEventStop;
            while (!eventStop.WaitOne(1))
            {
                string from = "";
                string msg = "";
                if (_Mailslot.Check(ref from, ref msg))
                {
                    if (msg.Equals("DIE", StringComparison.OrdinalIgnoreCase))
                    {
                        // After DIE the loop keeps polling; it only ends when FormClosed sets the
                        // stop event.
                        BeginInvoke(new Action(Close));
                        continue;
                    }

                    //Command to notify PID is modified
                    if (msg.StartsWith("MODIFYPID;"))
                    {
                       // The trimmed message is passed as the sender argument, which
                       // OnPIDModifiedOutsidePIDTune casts back to a string.
                       this.BeginInvoke(new EventHandler(OnPIDModifiedOutsidePIDTune), msg.Trim(), EventArgs.Empty);
                    }
                }
            }

        }

        /// <summary>
        /// When the external change hits the loop that is currently open, it is saved and then
        /// closed.
        /// </summary>
        private void OnPIDModifiedOutsidePIDTune(object sender, EventArgs e)
        {
             if (OnExternalModeChange((string)sender))
             {
                 PIDPanel.SavePIDLoop();
                 PIDPanel.CloseCurrentPIDLoop();

             }
        }

        /// <summary>
        /// Strips the ten-character "MODIFYPID;" prefix and keeps the text up to the first space,
        /// then compares it case-insensitively with the current file's extension. For example,
        /// "MODIFYPID;p1 x" gives "p1", which matches a current file named a.p1; a message with no
        /// space returns false.
        /// </summary>
        private bool OnExternalModeChange(string message)
        {
            string modeLoop = message.Substring(10).Trim();
            int end = modeLoop.IndexOf(" ");
            if (end == -1)
                return false;
            modeLoop = modeLoop.Substring(0, end);

             String myExt = Path.GetExtension(PIDPanel.strCurPidFile).Replace(".", "");
             if (string.Compare(modeLoop, myExt, true) == 0)
            {
                XtraMessageBox.Show(string.Format(Resource1.MSG_CLOSE_CURLOOP, modeLoop, Path.GetFileName(PIDPanel.strCurPidFile)), Resource1.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                 return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same save prompt as closing the form, but Cancel only abandons the close. After
        /// the loop is closed, the toolbar secondary and simultaneous submenus are cleared.
        /// </summary>
        private void menuFilePIDClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (PIDPanel.strCurPidFile == "")
            {
               DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.ERR_MSG_NOPID_OPEN, Resource1.APPNAME);
                return;
            }
            if (PIDPanel.IsModified())
            {
                DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(Resource1.MSG_SAVE_BEFORE_CLOSING, Path.GetFileName(PIDPanel.strCurPidFile)), Resource1.APPNAME, MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
                if (result == DialogResult.Yes)
                {
                    PIDPanel.SavePIDLoop();
                }
                else if (result == DialogResult.No)
                {
                    PIDPanel.RevertPIDChangesFromFile();
                }
            }
            PIDPanel.CloseCurrentPIDLoop();
            barSubSecPID.Reset();
            barSubSimultaneousPID.Reset();
        }

        /// <summary>
        /// Forwards to the simultaneous window and does nothing while none exists.
        /// </summary>
        public void UpdateSimultaneousPID()
        {
            if (pidSimultaneousDlg != null)
            {
                pidSimultaneousDlg.UpdateSimultaneousPID();
            }

        }

        /// <summary>
        /// Forwards the rate string to the simultaneous window, if one exists.
        /// </summary>
        public void SetSimultaneousPIDLoopRate(string strRate)
        {
            if (pidSimultaneousDlg != null)
            {
                pidSimultaneousDlg.SetSimultaneousPIDLoopRate(strRate);
            }

        }

        /// <summary>
        /// Disposes the designer container, which owns the bar managers, the application menu and
        /// the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer layout. menuFile lists Exit as its last link, which AddRecentFileToMenu uses as
        /// its insertion anchor; the two bar managers each own their own set of four dock controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barTools = new DevExpress.XtraBars.Bar();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonFileOpen = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonFileSave = new DevExpress.XtraBars.BarButtonItem();
            this.barYAxisRanges = new DevExpress.XtraBars.BarButtonItem();
            this.barSubSetpointMode = new DevExpress.XtraBars.BarSubItem();
            this.barMenuSetpointManual = new DevExpress.XtraBars.BarCheckItem();
            this.barMenuSetpointSquareWave = new DevExpress.XtraBars.BarCheckItem();
            this.barMenuAdvTunningParams = new DevExpress.XtraBars.BarButtonItem();
            this.barSubSecPID = new DevExpress.XtraBars.BarSubItem();
            this.barSubSimultaneousPID = new DevExpress.XtraBars.BarSubItem();
            this.barMenu = new DevExpress.XtraBars.Bar();
            this.menuFile = new DevExpress.XtraBars.BarSubItem();
            this.menuFileOpen = new DevExpress.XtraBars.BarButtonItem();
            this.menuFilePIDClose = new DevExpress.XtraBars.BarButtonItem();
            this.menuFileSave = new DevExpress.XtraBars.BarButtonItem();
            this.menuFileSaveGroup = new DevExpress.XtraBars.BarButtonItem();
            this.menuFileLoadGroup = new DevExpress.XtraBars.BarButtonItem();
            this.menuOpenSecondaryPID = new DevExpress.XtraBars.BarSubItem();
            this.menuOpenSimultaneousPID = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.menuSetpointManual = new DevExpress.XtraBars.BarCheckItem();
            this.menuSetpointSquareWave = new DevExpress.XtraBars.BarCheckItem();
            this.menuAdvTunningParams = new DevExpress.XtraBars.BarButtonItem();
            this.menuFileExit = new DevExpress.XtraBars.BarButtonItem();
            this.menuHelp = new DevExpress.XtraBars.BarSubItem();
            this.barMenuHelpAbout = new DevExpress.XtraBars.BarButtonItem();
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.menuView = new DevExpress.XtraBars.BarSubItem();
            this.barCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem2 = new DevExpress.XtraBars.BarCheckItem();
            this.menuFileClose = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem4 = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem5 = new DevExpress.XtraBars.BarSubItem();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.menuFileOpenSecondaryPID = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem6 = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.menuRecentFiles = new DevExpress.XtraBars.BarSubItem();
            this.barDockingMenuSecPID = new DevExpress.XtraBars.BarDockingMenuItem();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckedComboBoxEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.applicationMenu1 = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.barManager2 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager2)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 45);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1323, 476);
            this.panel1.TabIndex = 2;
            // 
            // barManager1
            // 
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barTools,
            this.barMenu,
            this.barStatus});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuFile,
            this.menuView,
            this.menuHelp,
            this.menuFileExit,
            this.menuFileOpen,
            this.barCheckItem1,
            this.barCheckItem2,
            this.barButtonItem3,
            this.barButtonFileOpen,
            this.barButtonFileSave,
            this.menuFileClose,
            this.barSubItem4,
            this.barSubItem5,
            this.barStaticItem1,
            this.menuFileSaveGroup,
            this.menuFileLoadGroup,
            this.menuFileOpenSecondaryPID,
            this.menuOpenSecondaryPID,
            this.barSubItem1,
            this.menuSetpointManual,
            this.menuSetpointSquareWave,
            this.menuAdvTunningParams,
            this.menuFileSave,
            this.barSubItem6,
            this.barButtonItem1,
            this.menuRecentFiles,
            this.barDockingMenuSecPID,
            this.barSubSecPID,
            this.barSubSetpointMode,
            this.barMenuSetpointManual,
            this.barMenuSetpointSquareWave,
            this.barMenuAdvTunningParams,
            this.barEditItem1,
            this.barMenuHelpAbout,
            this.barYAxisRanges,
            this.menuFilePIDClose,
            this.barSubSimultaneousPID,
            this.menuOpenSimultaneousPID});
            this.barManager1.MainMenu = this.barMenu;
            this.barManager1.MaxItemId = 40;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckedComboBoxEdit1});
            this.barManager1.StatusBar = this.barStatus;
            // 
            // barTools
            // 
            this.barTools.BarName = "Tools";
            this.barTools.DockCol = 0;
            this.barTools.DockRow = 1;
            this.barTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonFileOpen, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonFileSave, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.barYAxisRanges, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubSetpointMode, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barMenuAdvTunningParams, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubSecPID, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubSimultaneousPID, true)});
            this.barTools.Text = "Tools";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Id = 7;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // barButtonFileOpen
            // 
            this.barButtonFileOpen.Caption = "Open";
            this.barButtonFileOpen.Id = 8;
            this.barButtonFileOpen.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonFileOpen.ImageOptions.Image")));
            this.barButtonFileOpen.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonFileOpen.ImageOptions.LargeImage")));
            this.barButtonFileOpen.Name = "barButtonFileOpen";
            toolTipItem1.Text = "Open a PID loop file";
            superToolTip1.Items.Add(toolTipItem1);
            this.barButtonFileOpen.SuperTip = superToolTip1;
            this.barButtonFileOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonFileOpen_ItemClick);
            // 
            // barButtonFileSave
            // 
            this.barButtonFileSave.Caption = "Save";
            this.barButtonFileSave.Id = 9;
            this.barButtonFileSave.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonFileSave.ImageOptions.Image")));
            this.barButtonFileSave.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonFileSave.ImageOptions.LargeImage")));
            this.barButtonFileSave.Name = "barButtonFileSave";
            toolTipItem2.Text = "Save";
            superToolTip2.Items.Add(toolTipItem2);
            this.barButtonFileSave.SuperTip = superToolTip2;
            this.barButtonFileSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonFileSave_ItemClick);
            // 
            // barYAxisRanges
            // 
            this.barYAxisRanges.Caption = "Y Axis Ranges";
            this.barYAxisRanges.Id = 36;
            this.barYAxisRanges.Name = "barYAxisRanges";
            this.barYAxisRanges.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barYAxisRanges_ItemClick);
            // 
            // barSubSetpointMode
            // 
            this.barSubSetpointMode.Caption = "Setpoint Control Mode";
            this.barSubSetpointMode.Id = 29;
            this.barSubSetpointMode.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barMenuSetpointManual),
            new DevExpress.XtraBars.LinkPersistInfo(this.barMenuSetpointSquareWave)});
            this.barSubSetpointMode.Name = "barSubSetpointMode";
            // 
            // barMenuSetpointManual
            // 
            this.barMenuSetpointManual.Caption = "Manual";
            this.barMenuSetpointManual.Id = 30;
            this.barMenuSetpointManual.Name = "barMenuSetpointManual";
            this.barMenuSetpointManual.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMenuSetpointMenu_ItemClick);
            // 
            // barMenuSetpointSquareWave
            // 
            this.barMenuSetpointSquareWave.Caption = "Square Wave";
            this.barMenuSetpointSquareWave.Id = 31;
            this.barMenuSetpointSquareWave.Name = "barMenuSetpointSquareWave";
            this.barMenuSetpointSquareWave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMenuSetpointSquareWave_ItemClick);
            // 
            // barMenuAdvTunningParams
            // 
            this.barMenuAdvTunningParams.Caption = "Advanced Tuning Parameters";
            this.barMenuAdvTunningParams.Id = 32;
            this.barMenuAdvTunningParams.Name = "barMenuAdvTunningParams";
            this.barMenuAdvTunningParams.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMenuAdvTunningParams_ItemClick);
            // 
            // barSubSecPID
            // 
            this.barSubSecPID.Caption = "Secondary PID";
            this.barSubSecPID.Id = 28;
            this.barSubSecPID.Name = "barSubSecPID";
            // 
            // barSubSimultaneousPID
            // 
            this.barSubSimultaneousPID.Caption = "Simultaneous PID";
            this.barSubSimultaneousPID.Id = 38;
            this.barSubSimultaneousPID.Name = "barSubSimultaneousPID";
            // 
            // barMenu
            // 
            this.barMenu.BarName = "Main menu";
            this.barMenu.DockCol = 0;
            this.barMenu.DockRow = 0;
            this.barMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuHelp)});
            this.barMenu.OptionsBar.MultiLine = true;
            this.barMenu.OptionsBar.UseWholeRow = true;
            this.barMenu.Text = "Main menu";
            // 
            // menuFile
            // 
            this.menuFile.Caption = "File";
            this.menuFile.Id = 0;
            this.menuFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuFileOpen, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuFilePIDClose),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuFileSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuFileSaveGroup, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuFileLoadGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuOpenSecondaryPID, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuOpenSimultaneousPID, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem1, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAdvTunningParams, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuFileExit, true)});
            this.menuFile.Name = "menuFile";
            // 
            // menuFileOpen
            // 
            this.menuFileOpen.Caption = "Open";
            this.menuFileOpen.Id = 4;
            this.menuFileOpen.Name = "menuFileOpen";
            this.menuFileOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMenuFileOpen_ItemClick);
            // 
            // menuFilePIDClose
            // 
            this.menuFilePIDClose.Caption = "Close";
            this.menuFilePIDClose.Id = 37;
            this.menuFilePIDClose.Name = "menuFilePIDClose";
            this.menuFilePIDClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFilePIDClose_ItemClick);
            // 
            // menuFileSave
            // 
            this.menuFileSave.Caption = "Save";
            this.menuFileSave.Id = 23;
            this.menuFileSave.Name = "menuFileSave";
            this.menuFileSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFileSave_ItemClick);
            // 
            // menuFileSaveGroup
            // 
            this.menuFileSaveGroup.Caption = "Save Settings To Group...";
            this.menuFileSaveGroup.Id = 14;
            this.menuFileSaveGroup.Name = "menuFileSaveGroup";
            this.menuFileSaveGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFileSaveGroup_ItemClick);
            // 
            // menuFileLoadGroup
            // 
            this.menuFileLoadGroup.Caption = "Load Settings From Group...";
            this.menuFileLoadGroup.Id = 15;
            this.menuFileLoadGroup.Name = "menuFileLoadGroup";
            this.menuFileLoadGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFileLoadGroup_ItemClick);
            // 
            // menuOpenSecondaryPID
            // 
            this.menuOpenSecondaryPID.Caption = "Open Secondary PID";
            this.menuOpenSecondaryPID.Id = 17;
            this.menuOpenSecondaryPID.Name = "menuOpenSecondaryPID";
            // 
            // menuOpenSimultaneousPID
            // 
            this.menuOpenSimultaneousPID.Caption = "Open Simultaneous PID";
            this.menuOpenSimultaneousPID.Id = 39;
            this.menuOpenSimultaneousPID.Name = "menuOpenSimultaneousPID";
            // 
            // barSubItem1
            // 
            this.barSubItem1.Caption = "Setpoint Control Mode";
            this.barSubItem1.Id = 19;
            this.barSubItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSetpointManual),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSetpointSquareWave)});
            this.barSubItem1.Name = "barSubItem1";
            // 
            // menuSetpointManual
            // 
            this.menuSetpointManual.Caption = "Manual";
            this.menuSetpointManual.Id = 20;
            this.menuSetpointManual.Name = "menuSetpointManual";
            this.menuSetpointManual.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuSetpointManual_ItemClick);
            // 
            // menuSetpointSquareWave
            // 
            this.menuSetpointSquareWave.Caption = "Square Wave";
            this.menuSetpointSquareWave.Id = 21;
            this.menuSetpointSquareWave.Name = "menuSetpointSquareWave";
            this.menuSetpointSquareWave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuSetpointSquareWave_ItemClick);
            // 
            // menuAdvTunningParams
            // 
            this.menuAdvTunningParams.Caption = "Advanced Tuning Parameters...";
            this.menuAdvTunningParams.Id = 22;
            this.menuAdvTunningParams.Name = "menuAdvTunningParams";
            this.menuAdvTunningParams.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAdvTunningParams_ItemClick);
            // 
            // menuFileExit
            // 
            this.menuFileExit.Caption = "Exit";
            this.menuFileExit.Id = 3;
            this.menuFileExit.Name = "menuFileExit";
            this.menuFileExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMenuFileExit_ItemClick);
            // 
            // menuHelp
            // 
            this.menuHelp.Caption = "Help";
            this.menuHelp.Id = 2;
            this.menuHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barMenuHelpAbout)});
            this.menuHelp.Name = "menuHelp";
            // 
            // barMenuHelpAbout
            // 
            this.barMenuHelpAbout.Caption = "About";
            this.barMenuHelpAbout.Id = 35;
            this.barMenuHelpAbout.Name = "barMenuHelpAbout";
            this.barMenuHelpAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMenuHelpAbout_ItemClick);
            // 
            // barStatus
            // 
            this.barStatus.BarName = "Status bar";
            this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatus.DockCol = 0;
            this.barStatus.DockRow = 0;
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DrawDragBorder = false;
            this.barStatus.OptionsBar.UseWholeRow = true;
            this.barStatus.Text = "Status bar";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1323, 45);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 521);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1323, 20);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 45);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 476);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1323, 45);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 476);
            // 
            // menuView
            // 
            this.menuView.Caption = "View";
            this.menuView.Id = 1;
            this.menuView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem2)});
            this.menuView.Name = "menuView";
            // 
            // barCheckItem1
            // 
            this.barCheckItem1.Caption = "Tool Bar";
            this.barCheckItem1.Id = 5;
            this.barCheckItem1.Name = "barCheckItem1";
            // 
            // barCheckItem2
            // 
            this.barCheckItem2.Caption = "Status Bar";
            this.barCheckItem2.Id = 6;
            this.barCheckItem2.Name = "barCheckItem2";
            // 
            // menuFileClose
            // 
            this.menuFileClose.Caption = "Close";
            this.menuFileClose.Id = 10;
            this.menuFileClose.Name = "menuFileClose";
            // 
            // barSubItem4
            // 
            this.barSubItem4.Caption = "barSubItem4";
            this.barSubItem4.Id = 11;
            this.barSubItem4.Name = "barSubItem4";
            // 
            // barSubItem5
            // 
            this.barSubItem5.Caption = "barSubItem5";
            this.barSubItem5.Id = 12;
            this.barSubItem5.Name = "barSubItem5";
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Id = 13;
            this.barStaticItem1.Name = "barStaticItem1";
            // 
            // menuFileOpenSecondaryPID
            // 
            this.menuFileOpenSecondaryPID.Caption = "barButtonItem1";
            this.menuFileOpenSecondaryPID.Id = 16;
            this.menuFileOpenSecondaryPID.Name = "menuFileOpenSecondaryPID";
            // 
            // barSubItem6
            // 
            this.barSubItem6.Caption = "PIDGroup";
            this.barSubItem6.Id = 24;
            this.barSubItem6.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1)});
            this.barSubItem6.Name = "barSubItem6";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "PIDLoop";
            this.barButtonItem1.Id = 25;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // menuRecentFiles
            // 
            this.menuRecentFiles.Caption = "Recent Files";
            this.menuRecentFiles.Id = 26;
            this.menuRecentFiles.Name = "menuRecentFiles";
            // 
            // barDockingMenuSecPID
            // 
            this.barDockingMenuSecPID.Caption = "Second PID";
            this.barDockingMenuSecPID.Id = 27;
            this.barDockingMenuSecPID.Name = "barDockingMenuSecPID";
            // 
            // barEditItem1
            // 
            this.barEditItem1.Edit = null;
            this.barEditItem1.Id = 34;
            this.barEditItem1.Name = "barEditItem1";
            // 
            // repositoryItemCheckedComboBoxEdit1
            // 
            this.repositoryItemCheckedComboBoxEdit1.AutoHeight = false;
            this.repositoryItemCheckedComboBoxEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCheckedComboBoxEdit1.Items.AddRange(new DevExpress.XtraEditors.Controls.CheckedListBoxItem[] {
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Manual", "Manual"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Square Wave", "Square Wave"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null)});
            this.repositoryItemCheckedComboBoxEdit1.Name = "repositoryItemCheckedComboBoxEdit1";
            // 
            // applicationMenu1
            // 
            this.applicationMenu1.AllowRibbonQATMenu = false;
            this.applicationMenu1.Name = "applicationMenu1";
            // 
            // barManager2
            // 
            this.barManager2.DockControls.Add(this.barDockControl1);
            this.barManager2.DockControls.Add(this.barDockControl2);
            this.barManager2.DockControls.Add(this.barDockControl3);
            this.barManager2.DockControls.Add(this.barDockControl4);
            this.barManager2.Form = this;
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControl1.Location = new System.Drawing.Point(0, 0);
            this.barDockControl1.Manager = this.barManager2;
            this.barDockControl1.Size = new System.Drawing.Size(1323, 0);
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControl2.Location = new System.Drawing.Point(0, 541);
            this.barDockControl2.Manager = this.barManager2;
            this.barDockControl2.Size = new System.Drawing.Size(1323, 0);
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControl3.Location = new System.Drawing.Point(0, 0);
            this.barDockControl3.Manager = this.barManager2;
            this.barDockControl3.Size = new System.Drawing.Size(0, 541);
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControl4.Location = new System.Drawing.Point(1323, 0);
            this.barDockControl4.Manager = this.barManager2;
            this.barDockControl4.Size = new System.Drawing.Size(0, 541);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1323, 541);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.Name = "Form1";
            this.Text = "PID Tune";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
