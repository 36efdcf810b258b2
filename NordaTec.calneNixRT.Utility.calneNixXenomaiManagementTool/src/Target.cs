/*
 * Represents one real-time target machine. It keeps the target's name and IP address and connects
 * to it over telnet through a TargetConnector, switching the session to root. It reads the
 * target's software list and model-load state, and opens TargetManager dialogs for update,
 * recovery, backup, restore and saving backup information. Progress goes out through the log event
 * and state changes through the status event, and both events are raised without a null check. The
 * usual call order is registration, then TelnetConnect, then ReadInfo or ReadStatus. Every
 * disconnect resets the collected values through InitMemberVariables.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Windows.Forms;

using NordaTec.AD_XPRTS.Utility;
using NordaTec.VELBELIA.Utility;

using NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool.Properties;

namespace NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool
{
    /// <summary>
    /// Sent inside ChangeTargetStatusEventArgs; within this class only Disconnect is raised, by
    /// TelnetDisconnect.
    /// </summary>
    public enum eTargetStatus
    {
        Disconnect,
        Connect,
        ModelLoad,
        Warning,
        Error
    }

    /// <summary>
    /// Class for calneNixRT target
    /// </summary>
    public class Target
    {
        /// <summary>
        /// Invoked directly for every progress and error line, so a handler must be attached before
        /// any method that logs is called, or the call throws.
        /// </summary>
        public event SetLogMessage_EventHandler m_SetLogMessageEvent;
        /// <summary>
        /// Invoked directly like the log event, so it also needs a handler before TelnetDisconnect
        /// runs on any path.
        /// </summary>
        public event ChangeTargetStatus_EventHandler m_ChangeTargetStatusEvent;

        /// <summary>
        /// Not exposed as a property; it is only sent with status changes so a listener can tell
        /// which target changed.
        /// </summary>
        private int m_targetIndex;                                      //!< Target index
        private string m_targetName;                                    //!< Target name
        private string m_ipAddress;                                     //!< IP Address
        /// <summary>
        /// Filled by MakeSoftwareList from name and date line pairs, and kept across disconnects
        /// because InitMemberVariables does not clear it.
        /// </summary>
        private List<SoftwareInfo> m_softwareInfoList;                  //!< List of software information

        private bool m_readyWorkTime;                                   //!< Flag to display the value obtained from the target
        private bool m_readyBoardInfo;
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
        /// Created once per Target and reused for every connect and disconnect cycle.
        /// </summary>
        private TargetConnector m_targetConnector;

        /// <summary>
        /// Returned by GetLocalSoftware when the local version file cannot be read or is empty.
        /// </summary>
        private const string NotAvailable = "N/A";

        /// <summary>
        /// A null name is not equal to "", so for a null name only the IP check can reject the
        /// registration.
        /// </summary>
        public bool IsRegistrated { get { 
                if (m_targetName == "") return false;
                if (!DSPSysTargetIP.CheckValidIPAddress(m_ipAddress)) return false;
                return true;
            } }
        /// <summary>
        /// True only after both board and software information have been read successfully.
        /// </summary>
        public bool ReadySoftHardInfo { get { return (m_readyBoardInfo && m_readySoftwareInfo); } }
        public string TargetName { get { return m_targetName; } set { m_targetName = value; } }
        public string IPAddress { get { return m_ipAddress; } set { m_ipAddress = value; } }        
        /// <summary>
        /// Returns the live list rather than a copy; MakeSoftwareList clears and refills this same
        /// instance, so a held reference sees later reads.
        /// </summary>
        public List<SoftwareInfo> SoftwareInfoList { get { return m_softwareInfoList; } }
        public bool ReadyWorkTime { get { return m_readyWorkTime; } }
        public bool ReadyBoardInfo { get { return m_readyBoardInfo; } }
        public bool ReadySoftwareInfo { get { return m_readySoftwareInfo; } }
        public double RTModuleSize { get { return m_rtmoduleSize; } }
        public string RTModuleDate { get { return m_rtmoduleDate; } }
        public List<string> FANPercentage { get { return m_fanPercentage; } }
        public List<int> Temperature { get { return m_temperature; } }

        public bool InterlockExist { get { return m_interlockExist; } }
        public bool SystemErrorExist { get { return m_systemErrorExist; } }
        public bool FanErrorExist { get { return m_fanErrorExist; } }
        public bool TemperatureErrorExist { get { return m_temperatureErrorExist; } }
        public bool CurrentErrorExist { get { return m_currentErrorExist; } }
        public bool LinkDownExist { get { return m_linkDownExist; } }
        public bool DiagErrorExist { get { return m_diagErrorExist; } }
        public bool IsModelLoad { get { return m_isModelLoad; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Target(int index, string targetName, string ipAddress)
        {
            m_targetIndex = index;
            m_targetName = targetName;
            m_ipAddress = ipAddress;

            // Both lists must exist before InitMemberVariables runs, because it calls Clear on
            // them.
            m_softwareInfoList = new List<SoftwareInfo>();

            m_targetConnector = new TargetConnector();

            m_fanPercentage = new List<string>();
            m_temperature = new List<int>();

            InitMemberVariables();
        }

        /// <summary>
        /// Resets every collected value to its not-ready default on construction and after each
        /// disconnect; name, IP and the software list are left as they are.
        /// </summary>
        private void InitMemberVariables()
        {
            m_readyWorkTime = false;
            m_readyBoardInfo = false;
            m_readySoftwareInfo = false;
            m_rtmoduleSize = 0;
            m_rtmoduleDate = "";
            m_fanPercentage.Clear();
            m_temperature.Clear();
            m_interlockExist = false;
            m_systemErrorExist = false;
            m_fanErrorExist = false;
            m_temperatureErrorExist = false;
            m_currentErrorExist = false;
            m_linkDownExist = false;
            m_diagErrorExist = false;
            m_isModelLoad = false;
        }

        /// <summary>
        /// target registration
        /// </summary>
        public bool TargetRegistration()
        {
            // A Cancel result leaves the name, IP and connection unchanged.
            TargetRegistrationForm frmReg = new TargetRegistrationForm(m_targetName, m_ipAddress);
            DialogResult dlgResult = frmReg.ShowDialog();
            frmReg.Dispose();
            if(dlgResult == DialogResult.Cancel) return false;

            // A new IP drops the current session first, which raises Disconnect and clears
            // collected data; keeping the same IP with only a new name keeps the connection.
            if (m_ipAddress != frmReg.IPAddress) TelnetDisconnect();

            m_targetName = frmReg.TargetName;
            m_ipAddress = frmReg.IPAddress;

            frmReg.Dispose();

            return true;
        }

        /// <summary>
        /// telnet connection
        /// </summary>
        public bool TelnetConnect()
        {
            // Each step logs and returns false on failure: registration, a reachability check with
            // a 10000 limit, the connect, and then the switch to root. The short-circuit means
            // root is requested only after Connect succeeds.
            if(!IsRegistrated)
            {
                SetLogMessage("Target isn't registrated.");
                return false;
            }

            // check the target is connect contactable
            if (!TargetConnector.TargetCheck(m_ipAddress, 10000))
            {
                SetLogMessage("Target not found.");
                return false;
            }

            SetLogMessage("Connecting to : " + m_targetName + " (" + m_ipAddress + ")");

            // if fail to connect then notify a invalid connection for the user in log list box
            if (!m_targetConnector.Connect(m_ipAddress) || !m_targetConnector.ChangeUser_root())
            {
                SetLogMessage("Connection failed.");
                return false;
            }

            SetLogMessage("Connection succeeded.");

            return true;
        }

        /// <summary>
        /// telnet disconnection
        /// </summary>
        public void TelnetDisconnect()
        {
            // The Disconnect status goes out before the reset, so listeners run while the old
            // values are still present.
            m_targetConnector.Disconnect();

            ChangeTargetStatus(eTargetStatus.Disconnect);
            SetLogMessage("The connection has been disconnected. : " + m_targetName + " (" + m_ipAddress + ")");

            InitMemberVariables();
        }

        /// <summary>
        /// telnet connection check
        /// </summary>
        public bool ConnectionCheck()
        {
            // A lost session is handled as a full disconnect, so the caller also gets the
            // Disconnect event and the reset values.
            if(!m_targetConnector.ConnectionCheck())
            {
                TelnetDisconnect();
                return false;
            }

            return true;
        }

        /// <summary>
        /// target information
        /// </summary>
        public bool ReadInfo()
        {
            // Returns true even when the software read fails; that failure shows only in
            // ReadySoftwareInfo and the log.
            if (!ConnectionCheck()) return false;

            SetLogMessage("Collecting target information....");
            
            ReadInfo_Software();

            SetLogMessage("Finish.");

            return true;
        }

        /// <summary>
        /// target status
        /// </summary>
        public bool ReadStatus()
        {
            // The warning flags are written first and the model-load state second, each replacing
            // the value from the previous read.
            if (!ConnectionCheck()) return false;

            SetLogMessage("Collecting target status....");

            ReadStatus_WarningError();
            ReadStatus_ModelLoadStatus();

            SetLogMessage("Finish.");

            return true;
        }

        public bool UpdateBoardInfo()
        {
            // Only confirms the connection, disconnecting if it is lost; no board data is read
            // here.
            if(!ConnectionCheck()) return false;

            return true;
        }

        public SoftwareInfo GetLocalSoftwareInfo()
        {
            SoftwareInfo softwareInfo = null;

            try
            {
                // The path is resolved against the process's current directory, not the
                // executable's folder.
                var allLines = File.ReadAllLines(Path.Combine(Environment.CurrentDirectory, "ADXPRTSDevEnv\\target\\itestrt_version"));
                int count = 0;
                foreach (var item in allLines)
                {
                    // Only the first two lines are used: the first gives Name, the second gives
                    // Date, and the loop then stops. An empty file yields null, and a single line
                    // yields a Name with a null Date.
                    if (count == 0)
                    {
                        softwareInfo = new SoftwareInfo();
                        softwareInfo.Name = item;
                        count = 1;
                    }
                    else
                    {
                        softwareInfo.Date = item;
                        count = 0;
                        break;
                    }
                }
            }
            catch (Exception) { }

            // Any read failure, such as a missing file, is swallowed and leaves null.
            return softwareInfo;
        }

        private string GetLocalSoftware()
        {
            SoftwareInfo info = GetLocalSoftwareInfo();

            if(info == null)
            {
                return NotAvailable;
            }

            // For example, lines "X" and "Y" give "X Y".
            return info.Name + " " + info.Date;
        }

        /// <summary>
        /// target software update
        /// </summary>
        public void TargetManager_Update()
        {
            // The dialog takes each software entry as a two-element array of name and date.
            List<string[]> targetsoftwareinfo = new List<string[]>();
            foreach(SoftwareInfo info in m_softwareInfoList)
            {
                string[] item = new string[] { info.Name, info.Date };
                targetsoftwareinfo.Add(item);
            }

            string localsoftwareinfo;
            localsoftwareinfo = GetLocalSoftware();

            TargetManager frmUpd = new TargetManager(m_ipAddress, "VS2000", targetsoftwareinfo, localsoftwareinfo);
            DialogResult dlgResult = frmUpd.ShowDialog();
            frmUpd.Dispose();
            // An OK result disconnects, which clears the collected data so it has to be read
            // again.
            if (dlgResult == DialogResult.OK) TelnetDisconnect();
        }

        /// <summary>
        /// target recovery
        /// </summary>
        public void TargetManager_Recovery()
        {
            SetLogMessage("Recovery start.");

            // The manager object is used here without being shown by this method. A false return
            // logs a cancel and keeps the connection, while success disconnects before logging the
            // end. The finally block disposes the object even if Recovery throws.
            TargetManager frmRec = new TargetManager(m_ipAddress, "VS2000");

            try
            {
                // execute recovery
                if (!frmRec.Recovery())
                {
                    SetLogMessage("Recovery canceled.");
                }
                else
                {
                    TelnetDisconnect();
                    SetLogMessage("Recovery end.");
                }
            }
            finally
            {
                frmRec.Dispose();
            }
        }

        /// <summary>
        /// target backup
        /// </summary>
        public void TargetManager_Backup()
        {
            SetLogMessage("Backup start.");

            // Uses the same pattern as recovery: a cancel keeps the session, and success
            // disconnects.
            TargetManager frmBack = new TargetManager(m_ipAddress, "VS2000");

            try
            {
                // execute backup
                if (!frmBack.Backup())
                {
                    SetLogMessage("Backup canceled.");
                }
                else
                {
                    TelnetDisconnect();
                    SetLogMessage("Backup end.");
                }
            }
            finally
            {
                frmBack.Dispose();
            }
        }

        /// <summary>
        /// target restore
        /// </summary>
        public void TargetManager_Restore()
        {
            SetLogMessage("Restore start.");

            // Uses the same pattern as recovery: a cancel keeps the session, and success
            // disconnects.
            TargetManager frmRest = new TargetManager(m_ipAddress, "VS2000");

            try
            {
                // execute restore
                if (!frmRest.Restore())
                {
                    SetLogMessage("Restore canceled.");
                }
                else
                {
                    TelnetDisconnect();
                    SetLogMessage("Restore end.");
                }
            }
            finally
            {
                frmRest.Dispose();
            }
        }

        /// <summary>
        /// target backup infomation saved
        /// </summary>
        public void TargetManager_SaveInfo()
        {
            SetLogMessage("SaveInfo start.");

            // Unlike the other manager actions, success here does not disconnect, so the collected
            // data stays valid.
            TargetManager frmSaveInfo = new TargetManager(m_ipAddress, "VS2000");

            try
            {
                // execute save info
                if (!frmSaveInfo.SaveInfo())
                {
                    SetLogMessage("SaveInfo canceled.");
                }
                else
                {
                    SetLogMessage("SaveInfo end.");
                }
            }
            finally
            {
                frmSaveInfo.Dispose();
            }
        }

        /// <summary>
        /// read software infomation from the target
        /// </summary>
        private void ReadInfo_Software()
        {
            // On failure the flag drops to false, but the list keeps its previous contents.
            if (!MakeSoftwareList())
            {
                m_readySoftwareInfo = false;
                SetLogMessage("Failed to collect software infomation.");
                return;
            }

            m_readySoftwareInfo = true;
            return;
        }

        private bool MakeSoftwareList()
        {
            List<string> results = new List<string>();
            // On command failure the method returns before Clear, so the earlier list survives.
            if(!m_targetConnector.SendCommand("cat /home/and/daemon/itestrt_version", ref results))
            {
                return false;
            }

            m_softwareInfoList.Clear();

            int count = 0;
            SoftwareInfo softwareInfo = null;

            // Output lines alternate between name and date. For example, "A","d1","B","d2" gives
            // two entries. With an odd count, such as "A","d1","B", the trailing name is never
            // added.
            foreach (string result in results)
            {
                if(count == 0)
                {
                    softwareInfo = new SoftwareInfo();
                    softwareInfo.Name = result;

                    count = 1;
                }
                else
                {
                    softwareInfo.Date = result;
                    m_softwareInfoList.Add(softwareInfo);
                    softwareInfo = null;
                    count = 0;
                }
            }

            return true;
        }

        private void ReadStatus_WarningError()
        {
            bool interlock = false;
            bool systemError = false;
            bool fanError = false;
            bool temperatureError = false;
            bool currentError = false;

            m_interlockExist = interlock;
            m_systemErrorExist = systemError;
            m_fanErrorExist = fanError;
            m_temperatureErrorExist = temperatureError;
            m_currentErrorExist = currentError;

            m_linkDownExist = false;
        }

        private void ReadStatus_ModelLoadStatus()
        {
            // The flag mirrors the connector's answer on every status read.
            if(m_targetConnector.IsModelLoad())
            {
                m_isModelLoad = true;
            }
            else
            {
                m_isModelLoad = false;
            }
        }

        private void SetLogMessage(string message) { SetLogMessage(this, new SetLogMessageEventArgs(message)); }
        /// <summary>
        /// The sender argument is ignored and this Target is always passed as sender.
        /// </summary>
        private void SetLogMessage(Object sender, SetLogMessageEventArgs e) { m_SetLogMessageEvent(this, e); }
        /// <summary>
        /// Attaches m_targetIndex so listeners know which target changed.
        /// </summary>
        private void ChangeTargetStatus(eTargetStatus status) { ChangeTargetStatus(this, new ChangeTargetStatusEventArgs(m_targetIndex, status)); }
        private void ChangeTargetStatus(Object sender, ChangeTargetStatusEventArgs e) { m_ChangeTargetStatusEvent(sender, e); }
    }
}
