/*
 * Holds a fixed list of Target objects, one per index, and exposes each target's settings, status
 * flags and operations through methods that take a target index and forward to the matching Target
 * member. The list is filled once in the constructor and is never resized here, so valid indices
 * run from 0 to targetNum minus one; any other index makes the List indexer throw
 * ArgumentOutOfRangeException. Log and status events raised by every Target go through App's
 * private handlers and are raised again on App's public events, so a form subscribes once to App
 * instead of to each target.
 */
using System.Collections.Generic;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    public class App
    {
        /// <summary>
        /// Element i is the Target constructed with index i, and callers address targets by this
        /// position.
        /// </summary>
        private List<Target> m_listTarget;
        /// <summary>
        /// Raised with App as sender for every log message a Target reports; it is invoked without
        /// a null check, so a handler must be attached before any target can log.
        /// </summary>
        public event SetLogMessage_EventHandler m_SetLogMessageEvent;
        /// <summary>
        /// Raised with the original Target as sender, unlike the log event.
        /// </summary>
        public event ChangeTargetStatus_EventHandler m_ChangeTargetStatusEvent;
        /// <summary>
        /// A targetNum of zero or less leaves the list empty, and every index-based method then
        /// throws. For targetNum 3 the targets get indices 0, 1 and 2, each with empty name and IP
        /// address strings to be filled in later through SetTargetName and SetIPAddress.
        /// </summary>
        public App(int targetNum, System.Windows.Forms.Form parent = null)
        {
            this.m_listTarget = new List<Target>();
            for (int index = 0; index < targetNum; ++index)
            {
                Target target = new Target(index, "", "");
                target.m_SetLogMessageEvent += new SetLogMessage_EventHandler(this.SetLogMessage);
                target.m_ChangeTargetStatusEvent += new ChangeTargetStatus_EventHandler(this.ChangeTargetStatus);
                // The optional parent form, null by default, is handed to every target unchanged.
                target.m_Parent = parent;
                this.m_listTarget.Add(target);
            }
        }

        public string GetTargetName(int targetIdx)
        {
            // Like every accessor below, this reads the Target's property at call time, so it
            // returns whatever that target currently holds; App keeps no copy.
            return this.m_listTarget[targetIdx].TargetName;
        }

        public void SetTargetName(int targetIdx, string targetName)
        {
            this.m_listTarget[targetIdx].TargetName = targetName;
        }

        public string GetIPAddress(int targetIdx)
        {
            return this.m_listTarget[targetIdx].IPAddress;
        }

        public void SetIPAddress(int targetIdx, string ipAddress)
        {
            this.m_listTarget[targetIdx].IPAddress = ipAddress;
        }

        public List<System.Windows.Forms.ListViewItem> GetSoftwareInfoList(int targetIdx)
        {
            return this.m_listTarget[targetIdx].SoftwareInfoList;
        }

        public bool EnableRTnet(int targetIdx)
        {
            return this.m_listTarget[targetIdx].EnableRTnet();
        }

        public bool DisableRTnet(int targetIdx)
        {
            return this.m_listTarget[targetIdx].DisableRTnet();
        }

        public bool GetReadyWorkTime(int targetIdx)
        {
            return this.m_listTarget[targetIdx].ReadyWorkTime;
        }

        public bool GetReadyBoardInfo(int targetIdx)
        {
            return this.m_listTarget[targetIdx].ReadyBoardInfo;
        }

        public bool GetReadySoftwareInfo(int targetIdx)
        {
            return this.m_listTarget[targetIdx].ReadySoftwareInfo;
        }

        public double GetRTModuleSize(int targetIdx)
        {
            return this.m_listTarget[targetIdx].RTModuleSize;
        }

        public string GetRTModuleDate(int targetIdx)
        {
            return this.m_listTarget[targetIdx].RTModuleDate;
        }

        public List<string> GetProjectList(int targetIdx)
        {
            return this.m_listTarget[targetIdx].ProjectList;
        }

        public int GetStartupProjectIdx(int targetIdx)
        {
            return this.m_listTarget[targetIdx].StartupProjectIdx;
        }

        public int GetRunningProjectIdx(int targetIdx)
        {
            return this.m_listTarget[targetIdx].RunningProjectIdx;
        }

        /// <summary>
        /// ChangeStartupProject runs first and StartupProjectIdx is assigned only after it returns,
        /// so if that call throws, the stored startup index is left unchanged.
        /// </summary>
        public void SetStartupProjectIdx(int targetIdx, int index)
        {
            Target listTarget = this.m_listTarget[targetIdx];
            listTarget.ChangeStartupProject(index);
            listTarget.StartupProjectIdx = index;
        }

        public bool DeleteProject(int targetIdx, int index)
        {
            return this.m_listTarget[targetIdx].DeleteProject(index);
        }

        public List<string> GetFANPercentage(int targetIdx)
        {
            return this.m_listTarget[targetIdx].FANPercentage;
        }

        public List<int> GetTemperature(int targetIdx)
        {
            return this.m_listTarget[targetIdx].Temperature;
        }

        public bool GetInterlockExist(int targetIdx)
        {
            return this.m_listTarget[targetIdx].InterlockExist;
        }

        public bool GetSystemErrorExist(int targetIdx)
        {
            return this.m_listTarget[targetIdx].SystemErrorExist;
        }

        public bool GetFANErrorExist(int targetIdx)
        {
            return this.m_listTarget[targetIdx].FanErrorExist;
        }

        public bool GetTemperatureErrorExist(int targetIdx)
        {
            return this.m_listTarget[targetIdx].TemperatureErrorExist;
        }

        public bool GetCurrentErrorExist(int targetIdx)
        {
            return this.m_listTarget[targetIdx].CurrentErrorExist;
        }

        public bool GetLinkDownExist(int targetIdx)
        {
            return this.m_listTarget[targetIdx].LinkDownExist;
        }
        
        public bool GetIsModelLoad(int targetIdx)
        {
            return this.m_listTarget[targetIdx].IsModelLoad;
        }

        public bool TargetRegistration(int targetIdx)
        {
            return this.m_listTarget[targetIdx].TargetRegistration();
        }
        
        /// <summary>
        /// Connection goes through the target's TelnetConnect method.
        /// </summary>
        public bool TargetConnect(int targetIdx)
        {
            return this.m_listTarget[targetIdx].TelnetConnect();
        }

        public bool ReadInfo(int targetIdx)
        {
            return this.m_listTarget[targetIdx].ReadInfo();
        }

        public string[] ReadUsbDrives(int targetIdx)
        {
            return this.m_listTarget[targetIdx].ReadUsbDrives();
        }

        public bool GetFile(int targetIdx, string strLocalFile, string strRemoteFile)
        {
            return this.m_listTarget[targetIdx].GetFile(strLocalFile, strRemoteFile);
        }

        public string[] GetFilesInDir(int targetIdx, string strDir)
        {
            return this.m_listTarget[targetIdx].GetFilesInDir(strDir);
        }

        public string[] ReadPrograms(int targetIdx)
        {
            return this.m_listTarget[targetIdx].ReadPrograms();
        }

        public string[] ReadEthernetProps(int targetIdx)
        {
            return this.m_listTarget[targetIdx].ReadEthernetProps();
        }

        public string[] SetEthernetLed(int targetIdx, string strDevice)
        {
            return this.m_listTarget[targetIdx].SetEthernetLed(strDevice);
        }

        public string[] ReadEthernetStats(int targetIdx)
        {
            return this.m_listTarget[targetIdx].ReadEthernetStats();
        }

        /// <summary>
        /// The command string is passed to the target unchanged; App adds no checks or quoting.
        /// </summary>
        public string[] RunCmd(int targetIdx, string strCmd)
        {
            return this.m_listTarget[targetIdx].RunCmd(strCmd);
        }   
        
        public bool CopyToUsbDrive(int targetIdx, string strFile, string strDrive)
        {
            return this.m_listTarget[targetIdx].CopyToUsbDrive(strFile, strDrive);
        }
       
        public bool GetLogFiles(int targetIdx, string strLocalFile)
        {
            return this.m_listTarget[targetIdx].GetLogFiles(strLocalFile);
        }

        /// <summary>
        /// Reads ReadySoftHardInfo, which is a separate flag from the ReadyBoardInfo returned by
        /// GetReadyBoardInfo.
        /// </summary>
        public bool GetBoardInfoReadStatus(int targetIdx)
        {
            return m_listTarget[targetIdx].ReadySoftHardInfo;
        }

        public bool ReadStatus(int targetIdx)
        {
            return m_listTarget[targetIdx].ReadStatus();
        }

        /// <summary>
        /// Forwards to TargetManager_Update; the other TargetManager_ methods below forward to the
        /// Target method of the same name.
        /// </summary>
        public void TargetManager(int targetIdx)
        {
            this.m_listTarget[targetIdx].TargetManager_Update();
        }

        public void TargetManager_Recovery(int targetIdx)
        {
            this.m_listTarget[targetIdx].TargetManager_Recovery();
        }

        public void TargetManager_Backup(int targetIdx)
        {
            this.m_listTarget[targetIdx].TargetManager_Backup();
        }

        public void TargetManager_Restore(int targetIdx)
        {
            this.m_listTarget[targetIdx].TargetManager_Restore();
        }

        public void TargetManager_SaveInfo(int targetIdx)
        {
            this.m_listTarget[targetIdx].TargetManager_SaveInfo();
        }

        /// <summary>
        /// Wraps a bare message in event args and passes App as sender to the overload below.
        /// </summary>
        private void SetLogMessage(string message)
        {
            SetLogMessage(this, new SetLogMessageEventArgs(message));
        }    
        
        /// <summary>
        /// The incoming sender is dropped and App is passed instead, so subscribers cannot tell
        /// from the sender which target logged.
        /// </summary>
        private void SetLogMessage(object sender, SetLogMessageEventArgs e)
        {
            this.m_SetLogMessageEvent(this, e);
        }

        /// <summary>
        /// Passes the original sender through and is also invoked without a null check; the
        /// target's index travels in ChangeTargetStatusEventArgs.Index.
        /// </summary>
        private void ChangeTargetStatus(object sender, ChangeTargetStatusEventArgs e)
        {
            this.m_ChangeTargetStatusEvent(sender, e);
        }
    }
}
