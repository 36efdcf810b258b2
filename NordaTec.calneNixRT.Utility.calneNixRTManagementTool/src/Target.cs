/*
 * Models one remote controller target identified by name and IP address, and drives it through a
 * TargetConnector that runs shell commands and moves files. A connect step checks registration and
 * reachability, then switches to root and clears leftover temporary files. After that, ReadInfo
 * fills the software version table and ReadStatus fills the model load flag and the project list.
 * Disconnecting, either explicitly or when ConnectionCheck finds the link gone, raises a
 * Disconnect status event and resets all cached state to defaults. Progress and errors go out
 * through the log message event, and the TargetManager dialogs handle update, recovery, backup,
 * restore and info saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Net.NetworkInformation;
using System.IO;
using global::NordaTec.AD_XPRTS.Utility;
using NordaTec.VELBELIA.Utility;
using NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool;
using NordaTec.calneNixRT.Utility.calneNixRTManagementTool.Properties;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    public class Target
    {
        #region Private members
        /// <summary>
        /// Position of this target in the caller's collection; it is sent with every status change
        /// event so listeners can tell which target changed.
        /// </summary>
        private int m_targetIndex;
        private string m_targetName;
        private string m_ipAddress;
        private const string NotAvailable = "N/A";

        /// <summary>
        /// One row per software component, with up to three columns (key, version, date) from
        /// FixupVersionDate, or the tab-split columns of the RTOS listing.
        /// </summary>
        private List<ListViewItem> m_softwareInfoList;
        private bool m_readyWorkTime;
        private bool m_readyBoardInfo;
        /// <summary>
        /// The ready flags are reset to false on every disconnect, so they only describe data read
        /// over the current connection.
        /// </summary>
        private bool m_readySoftwareInfo;

        private double m_rtmoduleSize;
        private string m_rtmoduleDate;

        private List<string> m_fanPercentage;
        private List<int> m_temperature;
                          
        private bool m_interlockExist; 
        private bool m_systemErrorExist;
        private bool m_fanErrorExist;
        private bool m_temperatureErrorExist;
        private bool m_currentErrorExist;
        private bool m_linkDownExist;
        private bool m_diagErrorExist;

        private bool m_isModelLoad;
        /// <summary>
        /// Project folder names found under /home/and/vcrproject; the startup and running indices
        /// point into this list, and -1 means none.
        /// </summary>
        private List<string> m_projectList;
        private int m_startupProjectIdx;
        private int m_runningProjectIdx;

        /// <summary>
        /// Both events are raised directly by the private helpers at the end of the class.
        /// </summary>
        public event SetLogMessage_EventHandler m_SetLogMessageEvent;
        public event ChangeTargetStatus_EventHandler m_ChangeTargetStatusEvent;

        private TargetConnector m_targetConnector;
        public Form m_Parent;

        #endregion

        #region Properties
        /// <summary>
        /// A target counts as registered only when its name is not the empty string and its IP
        /// address passes DSPSysTargetIP's validity check; TelnetConnect refuses to run otherwise.
        /// </summary>
        public bool IsRegistrated
        {
            get
            {
                if (m_targetName == "")
                {
                    return false;
                }
                if (!DSPSysTargetIP.CheckValidIPAddress(m_ipAddress))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// True only when both the board flag and the software flag are set.
        /// </summary>
        public bool ReadySoftHardInfo
        {
            get
            {
                return m_readyBoardInfo && m_readySoftwareInfo;
            }
        }

        public string TargetName
        {
            set
            {
                m_targetName = value;
            }

            get
            {
                return m_targetName;
            }
        }

        public string IPAddress
        {
            set
            {
                m_ipAddress = value;
            }

            get
            {
                return m_ipAddress;
            }
        }

        public List<ListViewItem> SoftwareInfoList
        {
            get
            {
                return m_softwareInfoList;
            }
        }

        public bool ReadyWorkTime
        {
            get
            {
                return m_readyWorkTime;
            }
        }

        public bool ReadyBoardInfo
        {
            get
            {
                return m_readyBoardInfo;
            }
        }

        public bool ReadySoftwareInfo
        {
            get
            {
                return m_readySoftwareInfo;
            }
        }

        public double RTModuleSize
        {
            get
            {
                return m_rtmoduleSize;
            }
        }

        public string RTModuleDate
        {
            get
            {
                return m_rtmoduleDate;
            }
        }

        public List<string> ProjectList
        {
            get
            {
                return m_projectList;
            }
        }

        public int StartupProjectIdx
        {
            set
            {
                m_startupProjectIdx = value;
            }

            get
            {
                return m_startupProjectIdx;
            }
        }

        public int RunningProjectIdx
        {
            set
            {
                m_runningProjectIdx = value;
            }

            get
            {
                return m_runningProjectIdx;
            }
        }

        public List<string> FANPercentage
        {
            get
            {
                return m_fanPercentage;
            }
        }

        public List<int> Temperature
        {
            get
            {
                return m_temperature;
            }
        }

        public bool InterlockExist
        {
            get
            {
                return m_interlockExist;
            }
        }

        public bool SystemErrorExist
        {
            get
            {
                return m_systemErrorExist;
            }
        }

        public bool FanErrorExist
        {
            get
            {
                return m_fanErrorExist;
            }
        }

        public bool TemperatureErrorExist
        {
            get
            {
                return m_temperatureErrorExist;
            }
        }

        public bool CurrentErrorExist
        {
            get
            {
                return m_currentErrorExist;
            }
        }

        public bool LinkDownExist
        {
            get
            {
                return m_linkDownExist;
            }
        }

        public bool DiagErrorExist
        {
            get
            {
                return m_diagErrorExist;
            }
        }

        public bool IsModelLoad
        {
            get
            {
                return m_isModelLoad;
            }
        }
 
        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Lists are created once here and only cleared afterwards, so references returned by the
        /// list properties stay tied to this instance across disconnects.
        /// </summary>
        public Target(int index, string targetName, string ipAddress)
        {
            m_targetIndex = index;
            m_targetName = targetName;
            m_ipAddress = ipAddress;

            m_softwareInfoList = new List<ListViewItem>();

            m_targetConnector = new TargetConnector();

            m_fanPercentage = new List<string>();
            m_temperature = new List<int>();

            m_projectList = new List<string>();

            // Other Init
            InitMemberVariables();
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Restores every cached reading to its default: flags false, size zero, date empty, lists
        /// emptied in place, project indices -1; it runs at construction and after each disconnect.
        /// </summary>
        private void InitMemberVariables()
        {
            // ready to read target information
            m_readyWorkTime = false;
            m_readyBoardInfo = false;
            m_readySoftwareInfo = false;

            // RT module size and date
            m_rtmoduleSize = 0.0;
            m_rtmoduleDate = "";

            // FAN and temperature
            m_fanPercentage.Clear();
            m_temperature.Clear();

            // Error status
            m_interlockExist = false;
            m_systemErrorExist = false;
            m_fanErrorExist = false;
            m_temperatureErrorExist = false;
            m_currentErrorExist = false;
            m_linkDownExist = false;
            m_diagErrorExist = false;

            // Project Status
            m_isModelLoad = false;
            m_projectList.Clear();
            m_startupProjectIdx = -1;
            m_runningProjectIdx = -1;
        }

        /// <summary>
        /// Wraps the value in single quotes for the remote shell and turns each embedded quote into
        /// '\'' so it cannot end the quoting; for example it's becomes 'it'\''s', and null becomes
        /// two quotes, an empty argument.
        /// </summary>
        private static string ShellQuote(string value)
        {
            if (value == null)
            {
                return "''";
            }
            return "'" + value.Replace("'", "'\\''") + "'";
        }

        #endregion

        #region Exposed functions
        /// <summary>
        /// Shows the registration dialog seeded with the current name and address; Cancel leaves
        /// everything unchanged and returns false.
        /// </summary>
        public bool TargetRegistration()
        {
            TargetRegistrationForm dlg = new TargetRegistrationForm(m_targetName, m_ipAddress);
            DialogResult dlgret = dlg.ShowDialog();
            dlg.Dispose();

            if(dlgret == DialogResult.Cancel)
            {
                return false;
            }

            // A changed address means the existing session points at the old target, so it is
            // closed before the new values are stored.
            if (m_ipAddress != dlg.IPAddress)
            {
                TelnetDisconnect();
            }

            m_targetName = dlg.TargetName;
            m_ipAddress = dlg.IPAddress;

            dlg.Dispose();

            return true;
        }

        /// <summary>
        /// Registration is checked first, then reachability through TargetConnector.TargetCheck
        /// with a limit of 10000, and only then is a connection opened; each failure is logged and
        /// returns false.
        /// </summary>
        public bool TelnetConnect()
        {
            if (!IsRegistrated)
            {
                SetLogMessage("Target isn't registrated.");
                return false;
            }
            if (!TargetConnector.TargetCheck(m_ipAddress, 10000))
            {
                SetLogMessage("Target not found.");
                return false;
            }

            SetLogMessage("Connecting to : " + m_targetName + " (" + m_ipAddress + ")");
            // Both the connection and the switch to root must succeed; the second call is skipped
            // if the first fails.
            if (m_targetConnector.Connect(m_ipAddress) && m_targetConnector.ChangeUser_root())
            {
                // Cleanup remaining temporary files
                DeleteTempFiles();
                SetLogMessage("Connection succeeded.");
                return true;
            }
            else
            {
                SetLogMessage("Connection failed.");
                return false;
            }
        }

        /// <summary>
        /// Closes the connector, raises a Disconnect status event for this target's index, logs the
        /// address, then clears all cached data.
        /// </summary>
        public void TelnetDisconnect()
        {
            m_targetConnector.Disconnect();

            ChangeTargetStatus(eTargetStatus.Disconnect);

            SetLogMessage("The connection has been disconnected. : " + m_targetName + " (" + m_ipAddress + ")");

            InitMemberVariables();
        }

        /// <summary>
        /// When the connector reports the link is gone, this runs the full disconnect path, so
        /// every public method that starts with this check leaves the target reset when it returns
        /// false.
        /// </summary>
        public bool ConnectionCheck()
        {
            if (!m_targetConnector.ConnectionCheck())
            {
                TelnetDisconnect();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the software table is collected here; the result is true whenever the connection is
        /// alive, even if the software read fails, which is instead shown by ReadySoftwareInfo and
        /// a log line.
        /// </summary>
        public bool ReadInfo()
        {
            if (!ConnectionCheck())
            {
                return false;
            }

            SetLogMessage("Collecting target information....");

            ReadInfo_Software();

            SetLogMessage("Finish.");

            return true;
        }

        /// <summary>
        /// Points vcrproject.current at a project's vcrpjfile.vcrapf, or removes it when projectIdx
        /// is negative; logmsg controls whether progress is logged. Every write is wrapped in
        /// beginrw1 and endrw1.
        /// </summary>
        public bool ChangeStartupProject(int projectIdx, bool logmsg)
        {
            if (!ConnectionCheck())
            {
                return false;
            }

            if (logmsg)
            {
                SetLogMessage("Setting startup project....");
            }

            string targetFile = "/home/and/vcrproject/vcrproject.current";
            string backupFile = "/home/and/vcrproject/vcrproject.previous";
            // The old backup is deleted and the current file copied to vcrproject.previous before
            // the current file is overwritten, so the setting just replaced survives as the
            // previous one.
            string delCommand = "beginrw1; rm -f " + backupFile + "; endrw1";
            string backupCommand = "beginrw1; cp " + targetFile + " " + backupFile + "; endrw1";
            string strCommand = "";
            if (projectIdx < 0)
            {
                strCommand = "beginrw1; rm -f " + targetFile + "; endrw1";
            }
            else
            {
                // For example, a project named P1 produces
                // /home/and/vcrproject/P1/vcrpjfile.vcrapf; a non-negative index must be valid for
                // m_projectList or the lookup throws.
                string projectPath = "/home/and/vcrproject/" + m_projectList[projectIdx] + "/vcrpjfile.vcrapf";
                strCommand = "beginrw1; echo " + ShellQuote(projectPath) + " > " + targetFile + "; endrw1";
            }
            
            // The three commands run strictly in order, and the first failure stops the sequence
            // and returns false.
            if (!m_targetConnector.SendCommand(delCommand))
            {
                if (logmsg)
                {
                    SetLogMessage("Failed to make backup file.");
                }
                return false;
            }

            if (!m_targetConnector.SendCommand(backupCommand))
            {
                if (logmsg)
                {
                    SetLogMessage("Failed to make backup file.");
                }
                return false;
            }

            if (!m_targetConnector.SendCommand(strCommand))
            {
                if (logmsg)
                {
                    SetLogMessage("Failed to change setting.");
                }
                return false;
            }

            if (logmsg)
            {
                SetLogMessage("Complete.");
            }
            return true;
        }

        /// <summary>
        /// Same as the two-argument form with logging turned on.
        /// </summary>
        public bool ChangeStartupProject(int projectIdx)
        {
            return ChangeStartupProject(projectIdx, true);
        }

        /// <summary>
        /// Deletes a project folder after asking the connector whether it is running and after user
        /// confirmation; returns false on a failed check, a running project, a declined prompt or a
        /// lost connection.
        /// </summary>
        public bool DeleteProject(int projectIdx)
        {
            List<string> runningProject = new List<string>();
            string delCommand = "beginrw1; rm -rf " + ShellQuote("/home/and/vcrproject/" + m_projectList[projectIdx]) + "; endrw1";

            if (!m_targetConnector.SendCommandForIsRunningProject(m_projectList[projectIdx], out runningProject))
            {
                SetLogMessage("Failed to delete project.");
                return false;
            }
            // The delete is refused only when the running check yields exactly one entry equal to
            // this project's name; the user is told to stop it first.
            if (runningProject.Count == 1 && runningProject[0] == m_projectList[projectIdx])
            {
                MessageBoxEx.Show(m_Parent, Resources.str_FailedDeleteProject + "\n"
                    + Resources.str_RunningProjectOff + "\n" + "Project: " + m_projectList[projectIdx]
                    , "Error", MessageBoxButtons.OK);
                return false;
            }

            if (MessageBoxEx.Show(m_Parent, Resources.str_ConfirmDelete + " \n" 
                + "Project: " + m_projectList[projectIdx], "Confirm Delete", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return false;
            }

            if (!ConnectionCheck())
            {
                return false;
            }

            SetLogMessage("Delete project [" + m_projectList[projectIdx] + "] ....");

            // If the project being removed is the startup project, the startup file is removed
            // first, without logging, so it does not keep pointing at a deleted folder.
            if (m_startupProjectIdx == projectIdx)
            {
                ChangeStartupProject(-1, false);
            }

            if (!m_targetConnector.SendCommand(delCommand))
            {
                SetLogMessage("Failed to delete project.");
                return false;
            }

            // Removing the entry shifts every later project down by one index.
            m_projectList.RemoveAt(projectIdx);

            SetLogMessage("Complete.");

            return true;
        }

        /// <summary>
        /// Enable runs before start, and start is sent only if enable succeeded; the command output
        /// is not examined.
        /// </summary>
        public bool EnableRTnet()
        {
            List<string> msg = new List<string>();
            if (m_targetConnector.SendCommand("/usr/sbin/calnenix-rtnet enable", out msg))
            {
                if (m_targetConnector.SendCommand("/usr/sbin/calnenix-rtnet start", out msg))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Disable runs before stop, and stop is sent only if disable succeeded.
        /// </summary>
        public bool DisableRTnet()
        {
            List<string> msg = new List<string>();
            if (m_targetConnector.SendCommand("/usr/sbin/calnenix-rtnet disable", out msg))
            {
                if (m_targetConnector.SendCommand("/usr/sbin/calnenix-rtnet stop", out msg))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects warning and error flags, then the model load state, then the project list with
        /// its startup and running indices.
        /// </summary>
        public bool ReadStatus()
        {
            if (!ConnectionCheck())
            {
                return false;
            }

            SetLogMessage("Collecting target status....");

            ReadStatus_WarningError();
            ReadStatus_ModelLoadStatus();
            ReadStatus_ProjectList();

            SetLogMessage("Finish.");

            return true;
        }

        /// <summary>
        /// This reader and the ones below send one command and return whatever output lines come
        /// back; the command's success flag is not passed on, so a failure shows only as empty or
        /// partial output.
        /// </summary>
        public string[] ReadUsbDrives()
        {
            List<string> drives = new List<string>();
            m_targetConnector.SendCommand("/usr/sbin/calnenix-cmd usb-ls", out drives);
            return drives.ToArray();
        }

        public string[] GetFilesInDir(string strDir)
        {
            List<string> files = new List<string>();
            // The directory is quoted so spaces or shell characters in the path are treated as one
            // argument to ls.
            string strCmd = String.Format("ls {0}", ShellQuote(strDir));
            m_targetConnector.SendCommand(strCmd, out files);
            return files.ToArray();
        }

        public string[] ReadPrograms()
        {
            List<string> programs = new List<string>();
            m_targetConnector.SendCommand("/usr/bin/ps aux", out programs);
            return programs.ToArray();
        }

        public string[] ReadEthernetProps()
        {
            List<string> eths = new List<string>();
            m_targetConnector.SendCommand("/usr/sbin/calnenix-cmd eth-ls", out eths);
            return eths.ToArray();
        }

        public string[] SetEthernetLed(string strDevice)
        {
            List<string> eths = new List<string>();
            // timeout 0.5 stops the ethtool -p identify run after half a second, so the call
            // returns quickly.
            String str = String.Format("/usr/bin/timeout 0.5 /usr/sbin/ethtool -p {0}", ShellQuote(strDevice));
            m_targetConnector.SendCommand(str, out eths);
            return eths.ToArray();
        }

        public string[] ReadEthernetStats()
        {
            List<string> stats = new List<string>();
            m_targetConnector.SendCommand("/usr/sbin/calnenix-cmd eth-stats", out stats);
            return stats.ToArray();
        }

        /// <summary>
        /// The command string is sent exactly as given, without quoting.
        /// </summary>
        public string[] RunCmd(string strCmd)
        {
            List<string> stats = new List<string>();
            m_targetConnector.SendCommand(strCmd, out stats);
            return stats.ToArray();
        }

        /// <summary>
        /// Uploads a local file to /home/and/tmp/, then asks calnenix-cmd usb-cp to copy it by bare
        /// file name to the given drive; success requires the copy command to produce no output,
        /// and otherwise its first output line is logged.
        /// </summary>
        public bool CopyToUsbDrive(string strFile, string strDrive)
        {
            List<string> msg = new List<string>();

            string strFileName = Path.GetFileName(strFile);
            if (m_targetConnector.PutFile(strFile, "/home/and/tmp/", false))
            {
                String str = String.Format("/usr/sbin/calnenix-cmd usb-cp {0} {1}", ShellQuote(strFileName), ShellQuote(strDrive));
                if (m_targetConnector.SendCommand(str, out msg))
                {
                    if (msg.Count == 0)
                    {
                        SetLogMessage((String.Format("Copied {0} to USB Drive ...", strFileName)));
                        return true;
                    }
                    else
                    {
                        SetLogMessage((String.Format("Error copying file {0}", msg[0])));
                    }
                }
                return false;
            } else
            {
                SetLogMessage((String.Format("Error uploading file {0}", strFileName)));
                return false;
            }
        }

        /// <summary>
        /// Downloads strRemoteFile from the target into strLocalFile and returns the connector's
        /// result.
        /// </summary>
        public bool GetFile(string strLocalFile, string strRemoteFile)
        {
            List<string> msg = new List<string>();
            if (m_targetConnector.GetFile(strLocalFile, strRemoteFile, false))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes *.tmp files in /home/and/tmp; TelnetConnect runs it on every successful connect
        /// so uploads from earlier sessions are cleared.
        /// </summary>
        public bool DeleteTempFiles()
        {
            List<string> msg = new List<string>();

            if (m_targetConnector.SendCommand("rm /home/and/tmp/*.tmp", out msg))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Zips the log directory on the target into /home/and/tmp/calnenix.log.zip and downloads
        /// it only if the zip command printed nothing.
        /// </summary>
        public bool GetLogFiles(string strLocalFile)
        {
            List<string> msg = new List<string>();

            string logTargetDir = "/mnt/ramfs/home/and/itestrt/support/logs";
            string logZipFile = "/home/and/tmp/calnenix.log.zip";
            String strCmd = String.Format("/usr/sbin/calnenix-cmd zlog {0} {1}", logTargetDir, logZipFile);

            if (m_targetConnector.SendCommand(strCmd, out msg))
            {
                if (msg.Count == 0)
                {
                    if (m_targetConnector.GetFile(strLocalFile, logZipFile, false))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool UpdateBoardInfo()
        {
            if (!ConnectionCheck())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the local version file under the current directory's ADXPRTSDevEnv\target folder;
        /// on any read error the preset two-element array of nulls is returned, which
        /// FixupVersionDate turns into an empty list.
        /// </summary>
        public string[] GetLocalSoftwareInfo()
        {
            string[] arrInfo = new String[2];
            try
            {
                arrInfo = File.ReadAllLines(Path.Combine(System.Environment.CurrentDirectory, @"ADXPRTSDevEnv\target\" + VersionFileName));
            }
            catch (Exception) 
            { } // ignore error : Local version file is not found
            return arrInfo;
        }

        /// <summary>
        /// Normalises a version file's lines into [key, version, date]: the key is the first three
        /// space-separated words, the version is the first word starting with ver or a digit with
        /// each dotted part reparsed as an integer, and the date comes from line two.
        /// </summary>
        private List<string> FixupVersionDate(string[] astr)
        {
            var astrList = new List<string>();

            // Fewer than two lines, or a null first line, yields an empty list, which callers
            // treat as unavailable.
            if (astr.Count() > 1)
            {
                if (astr[0] != null)
                {
                    var firstLine = astr[0].Split(' ');
                    var key = firstLine[0] + " " + firstLine[1] + " " + firstLine[2];
                    var version = "Not Found";
                    foreach (String s in firstLine)
                    {
                        if (s.StartsWith("ver"))
                        {
                            var ver = s.Replace("ver", "");
                            // Reparsing drops leading zeros; ver01.02.10 becomes 1.2.10. If
                            // neither form is found, the version stays Not Found.
                            version = string.Join(".", ver.Split('.').Select(part => int.Parse(part).ToString()));
                            break;
                        }
                        else if (Char.IsDigit(s[0]))
                        {
                            version = string.Join(".", s.Split('.').Select(part => int.Parse(part).ToString()));
                            break;
                        }
                    }
                    astrList.Add(key);
                    astrList.Add(version);

                    var date = astr[1];
                    // The first eight characters of line two, in YYYYMMDD form, become YYYY-MM-DD.
                    var dateStr = date.Substring(0, 4) + '-' + date.Substring(4, 2) + '-' + date.Substring(6, 2);
                    astrList.Add(dateStr);
                }
            }

            return astrList;
        }

        /// <summary>
        /// Joins key, version and date with spaces when all three are present; otherwise returns
        /// N/A, for example when the local file is missing.
        /// </summary>
        private string GetLocalSoftware()
        {
            var astrList = FixupVersionDate(GetLocalSoftwareInfo());
            var strVersion = NotAvailable;
            if ( astrList.Count > 2)
            {
                strVersion = astrList[0] + " " + astrList[1] + " " + astrList[2];
            }
            return strVersion;
        }

        /// <summary>
        /// Copies the first three columns of each software row into plain arrays and opens the
        /// TargetManager update dialog with them and the local version string; an OK result closes
        /// the connection.
        /// </summary>
        public void TargetManager_Update()
        {
            List<string[]> list = new List<string[]>();
            foreach (ListViewItem item in m_softwareInfoList)
            {
                string[] array = new string[]
                {
                    item.SubItems[0].Text,
                    item.SubItems[1].Text,
                    item.SubItems[2].Text
                };
                list.Add(array);
            }
            string localSoftware = GetLocalSoftware();
            TargetManager targetManager = new TargetManager(m_ipAddress, "VS2000", list, localSoftware);
            targetManager.StartPosition = FormStartPosition.CenterParent;
            System.Windows.Forms.DialogResult dialogResult = targetManager.ShowDialog(m_Parent);
            targetManager.Dispose();
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                this.TelnetDisconnect();
            }
        }

        public void TargetManager_Recovery()
        {
            SetLogMessage("Recovery start.");
            // Recovery, backup and restore each close the connection only when TargetManager
            // reports success, and each logs canceled otherwise; SaveInfo never disconnects.
            using (TargetManager targetManager = new TargetManager(this.m_ipAddress, "VS2000"))
            {
                if (targetManager.Recovery())
                {
                    this.TelnetDisconnect();
                    SetLogMessage("Recovery end.");
                }
                else
                {
                    SetLogMessage("Recovery canceled.");
                }
            }
        }

        public void TargetManager_Backup()
        {
            SetLogMessage("Backup start.");
            using (TargetManager targetManager = new TargetManager(this.m_ipAddress, "VS2000"))
            {
                if (targetManager.Backup())
                {
                    this.TelnetDisconnect();
                    SetLogMessage("Backup end.");
                }
                else
                {
                    SetLogMessage("Backup canceled.");
                }
            }
        }

        public void TargetManager_Restore()
        {
            SetLogMessage("Restore start.");
            using (TargetManager targetManager = new TargetManager(this.m_ipAddress, "VS2000"))
            {
                if (targetManager.Restore())
                {
                    this.TelnetDisconnect();
                    SetLogMessage("Restore end.");
                }
                else
                {
                    SetLogMessage("Restore canceled.");
                }
            }
        }

        public void TargetManager_SaveInfo()
        {
            SetLogMessage("SaveInfo start.");
            using (TargetManager targetManager = new TargetManager(this.m_ipAddress, "VS2000"))
            {
                if (targetManager.SaveInfo())
                {
                    SetLogMessage("SaveInfo end.");
                }
                else
                {
                    SetLogMessage("SaveInfo canceled.");
                }
            }
        }
        #endregion

        #region Private functions of ReadInfo()
        /// <summary>
        /// Sets ReadySoftwareInfo from the result of building the table and logs a failure line
        /// when it fails.
        /// </summary>
        private void ReadInfo_Software()
        {
            if (MakeSoftwareList())
            {
                m_readySoftwareInfo = true;
            }
            else
            {
                m_readySoftwareInfo = false;
                SetLogMessage("Failed to collect software infomation.");
            }
        }
        /// <summary>
        /// The file name depends on TargetManager.PackageType: iview_version for the IVIEWPACKAGE
        /// type and itestrt_version for every other type.
        /// </summary>
        private string VersionFileName
        {
            get
            {
                if (TargetManager.PackageType == TargetManager.PACKAGE_TYPE.IVIEWPACKAGE)
                {
                    return "iview_version";
                }
                return "itestrt_version";
            }
        }
        /// <summary>
        /// Overall success depends only on the first version file returning at least two lines; the
        /// system version and RTOS rows are added when their commands succeed, and a failure there
        /// leaves a partial table with a true result.
        /// </summary>
        private bool MakeSoftwareList()
        {
            bool bRetVal = false;
            List<String> msgList = new List<String>();

            if (m_targetConnector.SendCommand("cat /home/and/daemon/" + VersionFileName, out msgList) && msgList.Count > 1)
            {
                // Script (cat itestrt_version)
                m_softwareInfoList.Clear();
                // The table is cleared only after the first read succeeds, so a failed read leaves
                // the earlier rows in place.
                ListViewItem lvi = new ListViewItem(this.FixupVersionDate(msgList.ToArray()).ToArray());
                m_softwareInfoList.Add(lvi);

                bRetVal = true;
                msgList.Clear();

                // Script (cat systemversion)
                if (m_targetConnector.SendCommand("cat /home/and/daemon/systemversion", out msgList))
                {
                    lvi = new ListViewItem(this.FixupVersionDate(msgList.ToArray()).ToArray());
                    m_softwareInfoList.Add(lvi);

                    msgList.Clear();

                    // RTOS
                    if (m_targetConnector.SendCommand("/home/and/itestrt/execute/itestlisten_64.xenomai -v", out msgList) && msgList.Count > 1)
                    {
                        foreach (String strInfo in msgList)
                        {
                            // Each RTOS output line is split on tabs and trimmed; only lines with
                            // at least three columns become rows.
                            String[] strInfoArr = strInfo.Split('\t').Select(s => s.Trim()).ToArray();
                            if (strInfoArr.Length > 2)
                            {
                                // The third column is cut at its first space; for example name, X,
                                // 1.2 build becomes name, X, 1.2.
                                strInfoArr[2] = strInfoArr[2].Split(' ')[0];
                                lvi = new ListViewItem(strInfoArr);
                                m_softwareInfoList.Add(lvi);
                            }
                        }
                    }
                }
            }

            return bRetVal;
        }
        #endregion
        #region Private functions of ReadStatus()
        /// <summary>
        /// Rebuilds the project list from scratch: it reads the startup project name from
        /// vcrproject.current, lists every folder that holds vcrpjfile.vcrapf, then asks the
        /// connector which one is running.
        /// </summary>
        private void ReadStatus_ProjectList()
        {
            List<string> listStr = new List<string>();
            string runningProjectName = "";

            m_projectList.Clear();
            m_startupProjectIdx = -1;
            m_runningProjectIdx = -1;

            if (m_targetConnector.SendCommand("cat /home/and/vcrproject/vcrproject.current", out listStr))
            {
                foreach (string str in listStr)
                {
                    // A path such as /home/and/vcrproject/P1/vcrpjfile.vcrapf splits into six
                    // parts with an empty first part, so part 4 is P1; shorter paths are skipped,
                    // and the last matching line wins.
                    if (5 < str.Split('/').Length)
                    {
                        runningProjectName = str.Split('/')[4];
                    }
                }
            }

            listStr = new List<string>();
            if (m_targetConnector.SendCommand("find /home/and/vcrproject/ -name 'vcrpjfile.vcrapf'", out listStr))
            {
                foreach (string str in listStr)
                {
                    if (5 < str.Split('/').Length)
                    {
                        m_projectList.Add(str.Split('/')[4]);
                        // The startup index is the position of the project whose name matches the
                        // one read from vcrproject.current, and stays -1 if none match.
                        if (str.Split('/')[4] == runningProjectName)
                        {
                            m_startupProjectIdx = m_projectList.Count - 1;
                        }
                    }
                }
            }

            listStr = new List<string>();
            int runningIndex = 0;
            if (m_targetConnector.SendCommandForRunningProject(m_projectList, out runningIndex, out listStr))
            {
                // The running index is taken only when the connector's output has exactly one
                // line; otherwise it stays -1.
                if (listStr.Count == 1)
                {
                    m_runningProjectIdx = runningIndex;
                }
            }
        }

        /// <summary>
        /// Sets each warning and error flag to false.
        /// </summary>
        private void ReadStatus_WarningError()
        {
            bool tmpInterlockExist = false;
            bool tmpSystemErrorExist = false;
            bool tmpFanErrorExist = false;
            bool tmpTemperatureErrorExist = false;
            bool tmpCurrentErrorExist = false;

            m_interlockExist = tmpInterlockExist;
            m_systemErrorExist = tmpSystemErrorExist;
            m_fanErrorExist = tmpFanErrorExist;
            m_temperatureErrorExist = tmpTemperatureErrorExist;
            m_currentErrorExist = tmpCurrentErrorExist;

            m_linkDownExist = false;
        }

        /// <summary>
        /// Copies the connector's model load answer into IsModelLoad.
        /// </summary>
        private void ReadStatus_ModelLoadStatus()
        {
            if (m_targetConnector.IsModelLoad())
            {
                m_isModelLoad = true;
            }
            else
            {
                m_isModelLoad = false;
            }
        }
        #endregion

        #region Event Handler
        #region Private functions
        /// <summary>
        /// Wraps the text in event arguments and raises the log event with this target as sender.
        /// </summary>
        private void SetLogMessage(String message)
        {
            SetLogMessage(this, new SetLogMessageEventArgs(message));
        }

        private void SetLogMessage(object sender, SetLogMessageEventArgs e)
        {
            // The handler is invoked without a null check, so a subscriber must be attached before
            // any method that logs is called.
            m_SetLogMessageEvent(this, e);
        }

        /// <summary>
        /// Status events always carry this target's index along with the new status.
        /// </summary>
        private void ChangeTargetStatus(eTargetStatus status)
        {
            ChangeTargetStatus(this, new ChangeTargetStatusEventArgs(m_targetIndex, status));
        }

        private void ChangeTargetStatus(object sender, ChangeTargetStatusEventArgs e)
        {
            m_ChangeTargetStatusEvent(sender, e);
        }
        #endregion
        #endregion
    }
}
