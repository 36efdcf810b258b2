/*
 * Runs the driver thread's session lifecycle. MainFunc clears the work folder, connects to the
 * RDB, waits for the clock channel to tick and checks signal limits and the setting format. It
 * then loops: connect to the target, run online or offline until a stop, disconnect or reload
 * request, then tear the session down through Ternimate and its finally block. ReloadModel and
 * UpdateModel set status channels and the ReloadRequired flag that MainFunc's wait loops poll;
 * ReleaseReloadModel writes the outcome back and clears the flag. In distributed mode,
 * StartupADXPRTSDist, TerminateADXPRTSDist and UpdateRTMappingInfo configure the remote module
 * over a TCP client instead of the local main timer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using ADXPRTSCommIF;
using TorveVia.Interface.Common;
using NordaTec.TcNgi.Components.Common;
using NordaTec.TcNgi.Components.ModelAccessor;
using NordaTec.TcNgi.Components.Utility;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Win32;
using Model;
using Multimedia;
using static BrariVan.MainForm;
using NordaTec.TcNgi.Components.DataLog;
using BrariVan.RelayControl;

namespace BrariVan
{
    #region Mainthread class
    /// <summary>
    /// Object that defines the interaction between 
    /// the GUI elements with the driver thread.
    /// </summary>
    public partial class MainThread
    {
        #region Main Thread Methods
        /// <summary>
        /// Wait until the clock channel changes its value.
        /// </summary>
        /// <returns>False if the driver stopped while waiting.</returns>
        private bool WaitForClockChange()
        {
            double firstClockTime;
            double currentClockTime;
            bool isRead;

            // Phase one: keep polling until a read succeeds, so firstClockTime is taken from a
            // successful read; a failed read is retried after CHANNEL_SLEEP_MS, and a cleared
            // m_bRunning ends the wait at once.
            while (true)
            {
                isRead = ReadClockTime(out firstClockTime);
                if (!m_bRunning || isRead)
                    break;
                Thread.Sleep(CHANNEL_SLEEP_MS);
            }
            if (!m_bRunning)
                return false;

            // Phase two: only a successful read whose value differs from the baseline ends the
            // wait. For example, a baseline of 12.5 followed by reads of 12.5, 12.5 and 12.6
            // returns on the third. A failed read never counts as a change, and there is no
            // timeout; only clearing m_bRunning ends the wait on a clock that never changes.
            while (true)
            {
                isRead = ReadClockTime(out currentClockTime);
                if (!m_bRunning || (isRead && currentClockTime != firstClockTime))
                    break;
                Thread.Sleep(CHANNEL_SLEEP_MS);
            }
            if (!m_bRunning)
                return false;

            return true;
        }

        /// <summary>
        /// Main process of the driver thread.
        /// </summary>
        /// <returns>True if the whole model has to be reloaded.</returns>
        private bool MainFunc()
        {
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Debug, String.Format("Call {0}", System.Reflection.MethodBase.GetCurrentMethod().Name));
            // retReloadAll becomes the return value. It is set only on the reload paths, a failed
            // Configure with a reload pending or Ternimate finding changed info files, and it
            // makes the outer session loop break.
            bool retReloadAll = false;
            // Maps each info file captured by StoreInfoFiles to its stored copy. Ternimate
            // compares the pairs and the outer finally deletes the copies; it starts empty so that
            // early exits have nothing to delete.
            Dictionary<string, string> storedInfoDictionary = new Dictionary<string, string>();
            // When Ternimate sets this, the per-session finally skips Disconnect,
            // ProcessSaveTargetInfo and DestructSMIORep.
            bool closeWOTermination = false;

            // New timers are built on each MainFunc call. The 10 ms mailslot timer starts before
            // the RDB connect. The periodic main timer runs at Config.PollingIntervalMs with 1 ms
            // resolution and is started only once a target session is online in non-distributed
            // mode.
            m_timerMailslot = new System.Timers.Timer(10);
            m_timerMailslot.Elapsed += new System.Timers.ElapsedEventHandler(M_timerMailslot_Tick);
            m_timerMain = new Multimedia.Timer()
            {
                Mode = Multimedia.TimerMode.Periodic,
                Period = Config.PollingIntervalMs,
                Resolution = 1,
                SynchronizingObject = null
            };
            m_timerMain.Tick += new EventHandler(timerMain_Tick);

            try
            {
                //Remove temporary work folder
                string workFolder = Path.Combine(this.Config.LocalModelFolderPath, k_workFolderName);
                // Deleting the work folder also discards the All.map snapshot, so the first
                // UpdateRTMappingInfo after start treats every mapping category as changed and
                // regenerates all map files.
                if (Directory.Exists(workFolder))
                {
                    Configuration.DeleteDirectory(workFolder, true, CHANNEL_SLEEP_MS);
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, string.Format("Delete temp work folder:{0}", workFolder));
                }

                this.m_bRemoteConnected = false;
                m_timerMailslot.Start();

                //Connect to RDB
                while (!m_isRDBConnected && m_bRunning)
                {
                    // The loop is skipped when the RDB is already connected. Each attempt first
                    // reports an error and DeviceError, then tries RDBAccess.Connect, where 0
                    // means connected. Attempts are one second apart until success or stop, and a
                    // stop returns false before any model work.
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error connecting to the RDB");
                    SetDriverStatus(MainForm.DriverStatus.DeviceError);
                    if (RDBAccess.Connect(".") == 0)
                    {
                        m_isRDBConnected = true;
                        break;
                    }
                    if (!m_bRunning)
                        return false;
                    Thread.Sleep(1000);
                }

                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Waiting for the channel: CLOCK_TIME to change value...");
                // WaitForClockChange returns false only after m_bRunning is cleared, so false with
                // the flag still set is treated as an error; a plain stop falls through to code
                // that sees m_bRunning false.
                if (!WaitForClockChange() && m_bRunning)
                {
                    throw new Exception("Unknown error while waiting for the clock to change");
                }

                if (m_isRDBConnected)
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Connected to the RDB");
                    // A true result from SetChannelHandles is the failure case; the driver still
                    // reports DriverStarted.
                    if (SetChannelHandles())
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Could not get watchdog or status handle.");
                    }
                    SetDriverStatus(MainForm.DriverStatus.DriverStarted);
                }
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Verified the channel: CLOCK_TIME changed value");

                if (m_autoAddParser != null)
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "AutoAddChCount: " + m_autoAddParser.AutoAddChCount.ToString());
                }

                //Check signal count limits
                int signalCount;
                // A true result means the model exceeds the limit. The count is shown in a modal
                // message box, which blocks this thread until dismissed. Status then goes to
                // DeviceError and MainFunc returns false, so no full model reload follows.
                if (ModelCore.CheckSignalMaximumCount(out signalCount))
                {
                    string message = string.Format(Properties.Resources.ERROR_EXCEEDSIGNALCOUNT, signalCount, ModelCore.SignalMaxCount);
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, message);
                    MessageBox.Show(message, Config.DriverName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    SetDriverStatus(MainForm.DriverStatus.DeviceError);
                    return false;
                }

                int signalHistoryCount;
                // The signal history limit is checked and handled the same way, only after the
                // signal count passes.
                if (ModelCore.CheckSignalHistoryMaximumCount(out signalHistoryCount))
                {
                    string message = string.Format(Properties.Resources.ERROR_EXCEEDSIGNALHISTORYCOUNT, signalHistoryCount, ModelCore.SignalHistoryMaxCount);
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, message);
                    MessageBox.Show(message, Config.DriverName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    SetDriverStatus(MainForm.DriverStatus.DeviceError);
                    return false;
                }

                //Update setting file format if needed
                if (!ModelCore.CheckSettingCompatibility())
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Updating new setting file format.");
                    // UpdateAliasFormat returns 0 or more on success, -1 when the alias file
                    // failed and -2 when the setting file failed. Any lower value is not logged.
                    // Failures are only logged, and startup continues with the existing files.
                    int updateResult = ModelCore.UpdateAliasFormat();
                    if (updateResult > -1)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Updated als file: " + Config.AliasFileName);
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Successfully updating to new setting file format.");
                    }
                    else if (updateResult == -1)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Fail while Updating alias file.");
                    }
                    else if (updateResult == -2)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Fail while Updating setting file.");
                    }
                }

                // The GBM wrapper is created once per MainFunc call and released in the outer
                // finally when its handle is above -1.
                m_gbmWrapper = new GBMWrapper(Config.DriverName + k_globalBufferManagerName, Config.StopwatchSeries);

                // Setting attributes is best-effort: a failure is logged and startup continues.
                if (SetAttributes())
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Successfully set attribute to RDB channels.");
                }
                else
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while set attribute to RDB channels.");
                }

                // RefreshAP signals failure by returning true; like the attribute step, it only
                // logs.
                if (MainThreadHelper.RefreshAP())
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while update RDB attribute to AutomationPanel.");
                }

                // Each pass is one target session. The loop continues while running or while a
                // reload is pending, so a reload request arriving during shutdown still gets
                // another pass. It is left through retReloadAll, through the unregistered-COM
                // return, or when both flags are false.
                while (m_bRunning || ReloadRequired)
                {
                    // Reset on every pass. isInitialized makes the first online connection of a
                    // pass do the full setup, while later reconnections only refresh parameters.
                    // reloadStatus is the value later written to the reload status channel.
                    bool isInitialized = false;
                    MailSlotStatusEnum reloadStatus = MailSlotStatusEnum.Busy;
                    closeWOTermination = false;

                    // A pending reload is acknowledged by clearing the flag here, so later checks
                    // of ReloadRequired in this pass see only new requests.
                    if (ReloadRequired)
                    {
                        SetDriverStatus(MainForm.DriverStatus.DriverStarted);
                        ReloadRequired = false;
                    }
                    // Ternimate stops the mailslot timer, so it is restarted on each pass after
                    // the first.
                    if (!m_timerMailslot.Enabled)
                    {
                        m_timerMailslot.Start();
                    }

                    try
                    {
                        InitMAPort(m_log, ModelCore);
                        while (m_bRunning)
                        {
                            //Connect to target
                            bool forceLoad = !isInitialized && Config.ForceLoad;
                            // ForceLoad applies only to the first Configure of a pass;
                            // reconnections within the pass use false. Configure's result is taken
                            // as the connection state.
                            m_bRemoteConnected = Configure(Config, forceLoad);
                            if (!m_bRemoteConnected)
                            {
                                // A failed connect marks the reload outcome as Error. If a reload
                                // is already pending at that point, the whole model must be
                                // reloaded: retReloadAll is set, and the inner loop exits to
                                // Ternimate without calling StoreInfoFiles.
                                reloadStatus = MailSlotStatusEnum.Error;
                                if (ReloadRequired)
                                {
                                    retReloadAll = true;
                                }
                            }
                            if (retReloadAll)
                                break;

                            // Info files are captured on every attempt, connected or not, and the
                            // dictionary is replaced each time, so Ternimate compares the latest
                            // set.
                            storedInfoDictionary = StoreInfoFiles();

                            if (!m_bRemoteConnected)
                            {
                                if (m_bRunning)
                                {
                                    //Offline mode
                                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error connecting to target");
                                    SetDriverStatus(MainForm.DriverStatus.DriverStarted);
                                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, string.Format("ADXPRTSComm driver: {0}, Running as offline mode... ", Config.DriverName), true);
                                    // Offline mode still completes a pending reload with OK, then
                                    // idles in one-second steps until a stop or a new reload. It
                                    // does not retry the connection, since leaving the idle loop
                                    // leads either to the reload break or to the end of the inner
                                    // loop.
                                    reloadStatus = MailSlotStatusEnum.OK;
                                    ReleaseReloadModel(reloadStatus);
                                    while (m_bRunning && !ReloadRequired)
                                    {
                                        Thread.Sleep(1000);
                                    }
                                }
                            }
                            else
                            {
                                SetDriverStatus(MainForm.DriverStatus.DriverStarted);
                                if (!isInitialized)
                                {
                                    // First online connection of the pass: handles are mapped
                                    // first. The local path then reports OK and DeviceOK; in
                                    // distributed mode the remote module is configured and its
                                    // success decides the reload status. A stop during that remote
                                    // setup leaves the inner loop before the workers start.
                                    SetMappingHandleList();
                                    if (!Config.IsVELBELIADist)
                                    {
                                        reloadStatus = MailSlotStatusEnum.OK;
                                        SetDriverStatus(MainForm.DriverStatus.DeviceOK);
                                    }
                                    else
                                    {
                                        reloadStatus = StartupADXPRTSDist() ? MailSlotStatusEnum.OK : MailSlotStatusEnum.Error;
                                        if (!m_bRunning)
                                            break;
                                    }
                                    // The setup events are raised only on this first connection:
                                    // data log with 0 and data store with true. CAN monitor and
                                    // relay control are raised only when IOConfigEnable is set.
                                    // Ternimate raises the matching teardown.
                                    SetupDataLogEvent?.Invoke(0);
                                    SetupDataStoreEvent?.Invoke(true);
                                    if (Config.IOConfigEnable)
                                    {
                                        SetupCANMonitorEvent?.Invoke(true);
                                        SetupRelayControlEvent?.Invoke(true);
                                    }
                                    SetModelErrorToChannel(string.Empty);
                                    isInitialized = true;
                                }
                                else
                                {
                                    // Reconnection within the same pass: the data log gets 2.
                                    // Mapped parameters are written and read back only when
                                    // ModelExecMode equals the default value of ExecMode.
                                    SetupDataLogEvent?.Invoke(2);
                                    if (ModelExecMode == default(ExecMode))
                                    {
                                        SetMappedParameters();
                                        ReadMappedParameters();
                                    }
                                    SetDriverStatus(MainForm.DriverStatus.DeviceOK);
                                }

                                //Start workers
                                lock (m_runEventObject)
                                {
                                    // m_bRunEvent and the main timer are switched under
                                    // m_runEventObject, the same lock Ternimate normally uses to
                                    // stop them, so start and stop do not interleave. In
                                    // distributed mode the local timer is not started.
                                    m_bRunEvent = true;
                                    if (!Config.IsVELBELIADist)
                                    {
                                        m_timerMain.Start();
                                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Debug, "Started the main timer...");
                                    }
                                }
                                // The reload outcome is written to the status channel only after
                                // the workers are started.
                                ReleaseReloadModel(reloadStatus);
                                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Executing....");

                                // The session runs until the connection flag drops, the driver
                                // stops or a reload is requested. A dropped connection without a
                                // reload loops back to Configure with isInitialized still true.
                                while (m_bRemoteConnected && m_bRunning && !ReloadRequired)
                                {
                                    Thread.Sleep(1000);
                                }
                            }

                            if (ReloadRequired)
                                break;
                        }
                        // Ternimate is reached only when the inner loop ends without an exception;
                        // an exception goes straight to the catch blocks and the finally.
                        Ternimate(storedInfoDictionary, ref closeWOTermination, ref retReloadAll);
                    }
                    catch (COMException e)
                    {
                        // Any COM failure reports Error for a pending reload and marks the target
                        // disconnected. Only the unregistered-component code ends MainFunc with
                        // false; other COM errors fall through to the finally and the next pass.
                        ReleaseReloadModel(MailSlotStatusEnum.Error);
                        m_bRemoteConnected = false;
                        if (e.ErrorCode == k_comunregisteredException)
                        {
                            string message = "The COM component is not registered. Please run the Execute\\ADXPRTSDevEnv\\BuildDevEnv.bat to register the COM Component before stating ADXPRTSComm driver.";
                            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, message, true);
                            SetDriverStatus(MainForm.DriverStatus.DeviceError);
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        // Other exceptions are logged and the reload is reported as Error. The
                        // outer loop then continues unless the finally clears m_bRunning.
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, string.Format("Error while running target session: {0}", e));
                        ReleaseReloadModel(MailSlotStatusEnum.Error);
                        m_bRemoteConnected = false;
                    }
                    finally
                    {
                        // closeWOTermination is true only when Ternimate found the target
                        // unreachable with no reload pending; the disconnect sequence is then
                        // skipped. Disconnect returning true means disconnected, hence the
                        // negation.
                        if (!closeWOTermination)
                        {
                            m_bRemoteConnected = !Disconnect();
                            ProcessSaveTargetInfo(TorveVia.Interface.Enum.SaveTargetInfoMode.Disconnect, CancellationToken.None);
                            DestructSMIORep();
                        }
                        // m_timeHistoryItems is cleared at the end of every pass, whatever the
                        // outcome.
                        m_timeHistoryItems = string.Empty;
                        // Without AutoReconnect, a pass that ends with no pending reload stops the
                        // driver, which ends the outer loop. With AutoReconnect, the next pass
                        // reconnects.
                        if (!Config.AutoReconnect && !ReloadRequired)
                        {
                            m_bRunning = false;
                        }
                    }

                    // retReloadAll breaks out even while running, so MainFunc returns true for a
                    // full model reload.
                    if (retReloadAll)
                        break;
                }
            }
            finally
            {
                //Release GBM
                if (m_gbmWrapper.GBMHandle > -1)
                {
                    // Terminate returning false is only logged as a warning.
                    if (m_gbmWrapper.Terminate())
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Released GBM");
                    }
                    else
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Warning, "Fail while disconnecting GBM");
                    }
                }
                // Terminated is reported only when the driver is stopping, not when returning for
                // a full reload.
                if (!m_bRunning)
                {
                    SetDriverStatus(MainForm.DriverStatus.Terminated);
                }
                //Remove stored info files
                foreach (KeyValuePair<string, string> kv in storedInfoDictionary)
                {
                    // The stored copies are deleted on every exit path; after an early return the
                    // dictionary is still empty.
                    if (File.Exists(kv.Value))
                    {
                        File.Delete(kv.Value);
                    }
                }
            }
            return retReloadAll;
        }
        #endregion

        #region Main Public Methods
        /// <summary>
        /// Clears the RDB connection flag, so a later MainFunc runs its connect loop again. Also
        /// drops the auto-add parser and returns the RDBAccess.Disconnect result unchanged.
        /// </summary>
        public short PostTerminate()
        {
            //RDB disconnect
            m_isRDBConnected = false;
            m_autoAddParser = null;
            return RDBAccess.Disconnect();        
        }
        #endregion

        #region Termination/ADXPRTS DIST Methods
        /// <summary>
        /// Ends a target session in four steps: decide whether the target is reachable, stop the
        /// workers and raise the teardown events, decide whether a reload needs the whole model,
        /// and close the distributed module. It reports back only by setting closeWOTermination and
        /// retReloadAll to true; it never clears either.
        /// </summary>
        private void Ternimate(Dictionary<string, string> storedInfoDictionary, ref bool closeWOTermination, ref bool retReloadAll)
        {
            bool isModelLoaded = false;
            bool isTargetAvailable = false;
            // The target counts as available when ModelLoaded succeeds, or when it returns -4 and
            // PingCheck on the remote server returns false. Any other code counts as unavailable.
            ReturnCode returnCode = Target.ModelLoaded(Config.RemoteServer, ref isModelLoaded);
            if (returnCode == ReturnCode.Success)
            {
                isTargetAvailable = true;
            }
            else if ((int)returnCode == -4 && !Model.Core.PingCheck(Config.RemoteServer))
            {
                isTargetAvailable = true;
            }

            // With no reload pending and no target, the run flag and timers are stopped without
            // taking m_runEventObject and no teardown events are raised. closeWOTermination then
            // tells MainFunc to skip the disconnect sequence. A pending reload always takes the
            // full path.
            if (!ReloadRequired && !isTargetAvailable)
            {
                m_bRunEvent = false;
                m_timerMailslot.Stop();
                m_timerMain.Stop();
                closeWOTermination = true;
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Could not find the target. The termination process for disconnecting from the target will be skipped.");
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Stopped the main timer...");
            }
            else
            {
                lock (m_runEventObject)
                {
                    m_bRunEvent = false;
                    m_timerMailslot.Stop();
                    m_timerMain.Stop();
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Stopped the main timer...");
                }
                // These teardown events mirror the first-connection setup in MainFunc: data log 1
                // and data store false, plus CAN monitor and relay control false when
                // IOConfigEnable is set.
                SetupDataLogEvent?.Invoke(1);
                SetupDataStoreEvent?.Invoke(false);
                if (Config.IOConfigEnable)
                {
                    SetupCANMonitorEvent?.Invoke(false);
                    SetupRelayControlEvent?.Invoke(false);
                }
            }

            if (ReloadRequired)
            {
                // Each stored copy is compared with its source file. A true result from
                // CompareFiles for any pair sets retReloadAll, so MainFunc returns for a
                // whole-model reload instead of only reconnecting.
                foreach (KeyValuePair<string, string> kv in storedInfoDictionary)
                {
                    if (Configuration.CompareFiles(kv.Key, kv.Value, false))
                    {
                        retReloadAll = true;
                    }
                }
                if (retReloadAll)
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Terminating for Reload updated Model.");
                }
                else
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Terminating for Reload Model.");
                }
            }

            // The distributed module is shut down however the session ended, including the
            // unreachable-target path; its result is not used here.
            if (Config.IsVELBELIADist)
            {
                TerminateADXPRTSDist();
            }
        }

        /// <summary>
        /// Configures the distributed module over a fresh TCP client, in this order: open the
        /// socket on port 21936 if it exists, connect the RDB, send the system code parameters,
        /// apply the mapping, enable scan rate and drive mode, then set the watchdog and status
        /// channels. Each step runs only if all earlier steps succeeded, and the socket is closed
        /// on every path.
        /// </summary>
        private bool StartupADXPRTSDist()
        {
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Startup ADXPRTS DIST.");
            ADXPRTSCommdClient rtClient = new ADXPRTSCommdClient(m_log, Config.DebugMode);
            bool ret = false;
            // The socket is opened only when CheckSocketExistence finds it. Otherwise ret stays
            // false, every later step is skipped, and the finally still closes the client.
            if (rtClient.CheckSocketExistence(Config.RemoteServer, 21936))
            {
                ret = rtClient.OpenSocket(Config.RemoteServer, 21936);
            }
            if (!ret)
            {
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while open TCP socket.");
            }

            try
            {
                if (ret)
                {
                    ret = rtClient.ConnectRDB();
                    if (!ret)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while send Connect RDB.");
                    }
                }
                if (ret)
                {
                    // These four use &=, so all are sent even after one fails. For example, a
                    // failed SetSamplingInterval still lets SetTimerInterval and
                    // SetDecimationCount run but leaves ret false. The timer interval is sent the
                    // same SamplingInterval value.
                    ret &= rtClient.SetStartEventType(Config.StepStartEventType);
                    ret &= rtClient.SetSamplingInterval(Config.SamplingInterval);
                    ret &= rtClient.SetTimerInterval(Config.SamplingInterval);
                    ret &= rtClient.SetDecimationCount(Config.MonitorTHDataDecimationCount);
                    // The overrun settings are optional: a failure only logs a warning and does
                    // not change ret.
                    if (!rtClient.SetOverrunErrorProcType(Config.OverrunErrorProcessType))
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Warning, "Failed to set overrun error proc type.");
                    }
                    if (!rtClient.SetBufferOverrunErrorProcType(Config.BufferOverrunErrorProcessType))
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Warning, "Failed to set buffer overrun error proc type.");
                    }
                    if (!ret)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while send SetSystemCodeParameters.");
                    }
                }
                if (ret)
                {
                    // Map files are regenerated, transmitted and applied only for the categories
                    // changed since the last snapshot.
                    ret = UpdateRTMappingInfo(rtClient);
                    if (!ret)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while send ApplyMapping.");
                    }
                }
                if (ret)
                {
                    ret = rtClient.ApplyScanRateVxinDriveMode(true, Config.VxinDriveMode, Config.SkipCountScanRate);
                    if (!ret)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while send ScanRateVxinDriverMode.");
                    }
                }
                if (ret)
                {
                    // Intervals are PollingIntervalMs multiplied by 1000; for example, 50 ms is
                    // sent as 50000. The watchdog is set only when it has a name. The status
                    // channel is set when either the status name or the execution status name is
                    // present, and both names are passed.
                    if (!string.IsNullOrEmpty(Config.WatchdogChName))
                    {
                        ret &= rtClient.SetWatchDogChannel(Config.PollingIntervalMs * 1000, ADXPRTSCommdClient.ChannelStatusEnum.Run, Config.WatchdogChName);
                    }
                    if (!string.IsNullOrEmpty(Config.StatusChName) || !string.IsNullOrEmpty(Config.ExecutionStatusChName))
                    {
                        ret &= rtClient.SetStatusChannel(Config.PollingIntervalMs * 1000, ADXPRTSCommdClient.ChannelStatusEnum.Run, Config.StatusChName, Config.ExecutionStatusChName);
                    }
                    if (!ret)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while send status/watchdog channel.");
                    }
                }
            }
            catch (Exception e)
            {
                // An exception in any step counts as failure, and the finally then reports
                // DeviceError; success only logs.
                ret = false;
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, string.Format("Error while setup AD-XPRTS: {0}", e));
            }
            finally
            {
                if (ret)
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Successfully ready for start ADXPRTS_DIST mode.");
                }
                else
                {
                    SetDriverStatus(MainForm.DriverStatus.DeviceError);
                }
                //Close socket
                rtClient.CloseSocket();
                rtClient = null;
            }
            return ret;
        }

        /// <summary>
        /// Reverses the startup on a fresh TCP client. It disables scan rate and drive mode with
        /// skip count 0, puts the status and watchdog channels into Stop with interval 1,
        /// disconnects the RDB and terminates the remote process. The socket is opened without an
        /// existence check, and later steps run even after earlier ones fail.
        /// </summary>
        private bool TerminateADXPRTSDist()
        {
            ADXPRTSCommdClient rtClient = new ADXPRTSCommdClient(m_log, Config.DebugMode);
            bool ret = false;
            try
            {
                ret = rtClient.OpenSocket(Config.RemoteServer, 21936);
                if (ret)
                {
                    ret = rtClient.ApplyScanRateVxinDriveMode(false, Config.VxinDriveMode, 0);
                    if (!ret)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while send ScanRateVxinDriverMode.");
                    }
                    if (!ret)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while send HighSpeedVxinDriverMode.");
                    }
                    // The status channel is stopped only when StatusChName is set; the execution
                    // status name is passed along with it.
                    if (!string.IsNullOrEmpty(Config.StatusChName))
                    {
                        ret &= rtClient.SetStatusChannel(1, ADXPRTSCommdClient.ChannelStatusEnum.Stop, Config.StatusChName, Config.ExecutionStatusChName);
                    }
                    if (!string.IsNullOrEmpty(Config.WatchdogChName))
                    {
                        ret &= rtClient.SetWatchDogChannel(1, ADXPRTSCommdClient.ChannelStatusEnum.Stop, Config.WatchdogChName);
                    }
                    if (!ret)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while send status/watchdog channel.");
                    }
                    // DisconnectRDB and Terminate assign ret instead of combining it, so the
                    // returned value reflects only Terminate; earlier failures appear only in the
                    // log.
                    ret = rtClient.DisconnectRDB();
                    if (!ret)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while send Disconnect RDB.");
                    }
                    ret = rtClient.Terminate();
                    if (!ret)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while send Terminate adxprtscommd.");
                    }
                }
                else
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while open TCP socket.");
                }
            }
            catch (Exception e)
            {
                ret = false;
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, string.Format("Error while closing AD-XPRTS: {0}", e));
            }
            finally
            {
                // The socket is closed whether or not any step succeeded.
                if (ret)
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Successfully close ADXPRTS_DIST mode.");
                }
                //Close socket
                rtClient.CloseSocket();
                rtClient = null;
            }
            return ret;
        }
        #endregion
        
        #region Update/Reload Model Method
        /// <summary>
        /// start reload
        /// </summary>
        /// <param name="statusChName">If update successfully, stauts value will set 0.\n
        /// If failed, status value will set -1.</param>
        private void ReloadModel(string statusChName)
        {
            // The status channel is set to 1 and remembered only if that write returns 0, so
            // ReleaseReloadModel later answers only a channel that accepted the 1. The execution
            // mode and ReloadRequired are set regardless, which ends MainFunc's wait loops and
            // starts a reload pass.
            if (RDBAccess.Set(statusChName, 1) == 0)
            {
                this.ReloadStatusChName = statusChName;
            }
            this.SetExecuteMode(ExecMode.geERR_MODEL_RELOAD);
            this.ReloadRequired = true;
        }

        /// <summary>
        /// UpdateModel process.
        /// </summary>
        /// <param name="statusChName"></param>
        private void UpdateModel(string statusChName)
        {
            // The lock is taken before the try and released in the finally, so updates on
            // m_updateLockObj run one at a time and the lock is freed even when an update throws.
            System.Threading.Monitor.Enter(m_updateLockObj);
            bool isRDBSetAvailable = false;
            try
            {
                //Set model updating flag on
                if (!string.IsNullOrEmpty(statusChName))
                {
                    // Status rules: when a name is given and accepts the first write, the channel
                    // holds 1 while updating, 0 on success and -1 on any failure. An empty name or
                    // a rejected write means no status is written at all.
                    if (RDBAccess.Set(statusChName, 1) == 0)
                        isRDBSetAvailable = true;
                    else
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Warning, "UpdateModel: Invalid status channel name.");
                }
                // Config.Initialize and Configuration.UpdateModel both return false on success;
                // the status is set to 0 only when both do.
                if (!this.Config.Initialize(this.Config.ConfigDrvPath, this.Config.DriverName, this.Config.DebugMode))
                {
                    //Perform Model update & Driver Config refresh
                    if (!Configuration.UpdateModel(Config, true))
                    {
                        // Update success, set status 0.
                        if (isRDBSetAvailable)
                            RDBAccess.Set(statusChName, 0);

                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Completed UpdateModel.");
                    }
                    else
                    {
                        // Update fail, set status -1.
                        if (isRDBSetAvailable)
                            RDBAccess.Set(statusChName, -1);

                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Failed while updating model.");
                    }
                }
                else
                {
                    // Update fail, set status -1.
                    if (isRDBSetAvailable)
                        RDBAccess.Set(statusChName, -1);

                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Failed while initializing in updating model.");
                }
            }
            catch (Exception e)
            {
                // Update fail, set status -1.
                if (isRDBSetAvailable)
                    RDBAccess.Set(statusChName, -1);

                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Failed while updating model: " + e);
            }
            finally
            {
                System.Threading.Monitor.Exit(m_updateLockObj);
            }
        }

        private void ReleaseReloadModel(MailSlotStatusEnum status)
        {
            // Writes the status only when ReloadModel recorded a channel, then clears the name so
            // each request is answered once. For example, after ReloadModel succeeded, the first
            // ReleaseReloadModel(OK) writes OK and later calls write nothing. Statuses other than
            // OK and Error are written without a log entry.
            if (this.ReloadStatusChName != string.Empty && !string.IsNullOrEmpty(ReloadStatusChName))
            {
                RDBAccess.Set(ReloadStatusChName, (int)status);
                this.ReloadStatusChName = string.Empty;
                if (status == MailSlotStatusEnum.OK)
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, "Completed ReloadModel.");
                }
                else if (status == MailSlotStatusEnum.Error)
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while ReloadModel.");
                }
            }
            // ReloadRequired is cleared on every call, with or without a recorded channel.
            this.ReloadRequired = false;
        }

        /// <summary>
        /// Call when an Alias/Parameter/Signal list change.
        /// </summary>
        private void UpdateMappingHandleList()
        {
            // Workers are paused by clearing m_bRunEvent, without taking m_runEventObject, while
            // the setting info and handles are reloaded. They are resumed before the RDB
            // attributes and the AutomationPanel are refreshed; RefreshAP signals failure by
            // returning true.
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Debug, String.Format("Call {0}", System.Reflection.MethodBase.GetCurrentMethod().Name));

            //Pause workers: timer, runEvent
            this.m_bRunEvent = false;

            //Reload setting info
            this.ReloadSettingInfo(true);

            //resume workers.
            this.m_bRunEvent = true;

            if (!SetAttributes())
            {
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while set attribute to RDB channels.");
            }

            if (MainThreadHelper.RefreshAP())
            {
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while update RDB attribute to AutomationPanel.");
            }
            // In distributed mode the mapping is also pushed over a fresh TCP client. A failed
            // socket open returns without an exception, and an exception during the push is
            // rethrown after the finally closes the socket.
            if (this.Config.IsVELBELIADist)
            {
                //send mapping information to distibuted module.
                ADXPRTSCommdClient rtClient = new ADXPRTSCommdClient(m_log, Config.DebugMode);

                if (!rtClient.OpenSocket(Config.RemoteServer, 21936))
                {
                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while open TCP socket.");
                    return;
                }

                try
                {
                    if (!UpdateRTMappingInfo(rtClient))
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, "Error while update mapping files for ADXPRTS.");
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    //Close socket
                    rtClient.CloseSocket();
                    rtClient = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds the mapping under m_modelNotifyEventSyncObj: clear the configuration mapping,
        /// reload the model's setting list, then load the mapping from it, with m_reloadingSetting
        /// raised meanwhile. Handles are remapped only when setHandle is true and a target is
        /// connected.
        /// </summary>
        private void ReloadSettingInfo(bool setHandle)
        {
            lock (m_modelNotifyEventSyncObj)
            {
                this.m_reloadingSetting = true;
                this.Config.ClearMapping();
                this.ModelCore.ReloadSettingInfoList();
                this.Config.LoadMapping(ModelCore);
                if (setHandle && this.m_bRemoteConnected)
                    SetMappingHandleList();
            }
            this.m_reloadingSetting = false;
        }

        /// <summary>
        /// Works out which mapping categories changed since the last snapshot and regenerates their
        /// map files in the work folder. It then transmits them and applies each one on the remote
        /// module. Returns false when the transmission or any apply fails, or on any exception,
        /// which is logged.
        /// </summary>
        private bool UpdateRTMappingInfo(ADXPRTSCommdClient rtClient)
        {
            bool ret = true;
            List<MapInfo> newSettingInfo = new List<MapInfo>();
            List<SettingInfo> lastSettingInfo = new List<SettingInfo>();
            Dictionary<ADXPRTSCommdClient.FileTypeEnum, string> mapFilePath = new Dictionary<ADXPRTSCommdClient.FileTypeEnum, string>();
            string workFolder = Path.Combine(this.Config.LocalModelFolderPath, k_workFolderName);
            string lastSettingFilePath = Path.Combine(workFolder, ADXPRTSCommdClient.FileTypeEnum.All.ToString() + ".map");
            bool isChangedSignal = false;
            bool isChangedParameter = false;
            bool isChangedSystemParameter = false;
            try
            {
                // The snapshot is All.map in the work folder, read as a UTF-8 XML list of
                // SettingInfo. When it is missing, as after MainFunc deletes the work folder at
                // start, all three categories are treated as changed.
                if (File.Exists(lastSettingFilePath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<SettingInfo>));
                    using (StreamReader reader = new StreamReader(lastSettingFilePath, new UTF8Encoding(false)))
                    {
                        lastSettingInfo = (List<SettingInfo>)serializer.Deserialize(reader);
                    }

                    //detecting changing items.
                    foreach (SettingInfo si in ModelCore.SettingInfoList.Values)
                    {
                        // Only names present now and absent from the snapshot count as changes; an
                        // item removed from the list, or changed under the same name, sets no
                        // flag. Each current item is compared with every snapshot entry by name.
                        bool isFound = false;
                        foreach (SettingInfo lastSi in lastSettingInfo)
                        {
                            if (si.Name == lastSi.Name)
                            {
                                isFound = true;
                                break;
                            }
                        }
                        if (!isFound)
                        {
                            newSettingInfo.Add(si);
                        }

                    }
                    if (newSettingInfo.Count > 0)
                    {
                        // Each new item flags its category. For example, one new Parameter and two
                        // new Signals set isChangedSignal and isChangedParameter, while
                        // SystemParameters stays false and its file is neither regenerated nor
                        // sent. Other types flag nothing.
                        foreach (SettingInfo si in newSettingInfo)
                        {
                            if (si.Type == Map.eRemoteType.Signal)
                            {
                                isChangedSignal = true;
                            }
                            else if (si.Type == Map.eRemoteType.Parameter)
                            {
                                isChangedParameter = true;
                            }
                            else if (si.Type == Map.eRemoteType.SystemGet || si.Type == Map.eRemoteType.SystemSet)
                            {
                                isChangedSystemParameter = true;
                            }
                        }
                    }
                }
                else
                {
                    isChangedSignal = true;
                    isChangedParameter = true;
                    isChangedSystemParameter = true;
                }

                // Each changed category gets a freshly created map file whose path is recorded
                // under its type; these are the files transmitted and applied below.
                if (isChangedSignal)
                {
                    mapFilePath.Add(ADXPRTSCommdClient.FileTypeEnum.Signals, CreateRTMapFile(workFolder, ADXPRTSCommdClient.FileTypeEnum.Signals));
                }
                if (isChangedParameter)
                {
                    mapFilePath.Add(ADXPRTSCommdClient.FileTypeEnum.Parameters, CreateRTMapFile(workFolder, ADXPRTSCommdClient.FileTypeEnum.Parameters));
                }
                if (isChangedSystemParameter)
                {
                    mapFilePath.Add(ADXPRTSCommdClient.FileTypeEnum.SystemParameters, CreateRTMapFile(workFolder, ADXPRTSCommdClient.FileTypeEnum.SystemParameters));
                }

                //update model setting filepath.
                CreateRTMapFile(workFolder, ADXPRTSCommdClient.FileTypeEnum.All);
                //transmit mapping files to adxprtscommd.
                if (ret)
                {
                    // The All file is rewritten on every call before this transmission, under the
                    // type whose .map file the next call reads as its snapshot. Only the
                    // per-category files in mapFilePath are transmitted, and the apply step runs
                    // only if that succeeds.
                    ret = TransmitRTMapFiles(mapFilePath);
                }

                // During a reload, every existing category file in the work folder is added as
                // well, even unchanged ones. Each file name is parsed as a FileTypeEnum, skipping
                // All and any type already present. With only Signals changed, for example,
                // Parameters.map and SystemParameters.map are added if present, without having
                // been transmitted above.
                if (ReloadRequired)
                {
                    string[] files = Directory.GetFiles(workFolder);
                    ADXPRTSCommdClient.FileTypeEnum type = ADXPRTSCommdClient.FileTypeEnum.All;
                    foreach (string s in files)
                    {
                        if (Enum.TryParse(Path.GetFileNameWithoutExtension(s), out type))
                        {
                            if (type != ADXPRTSCommdClient.FileTypeEnum.All)
                            {
                                if (!mapFilePath.ContainsKey(type))
                                {
                                    mapFilePath.Add(type, s);
                                }
                            }
                        }
                    }
                }

                //for change signals handle
                if (ret)
                {
                    // Each category has its own apply call, combined with &=, so all are attempted
                    // and any failure makes the result false. The All type is not applied.
                    foreach (KeyValuePair<ADXPRTSCommdClient.FileTypeEnum, string> kv in mapFilePath)
                    {
                        ADXPRTSCommdClient.FileTypeEnum type = kv.Key;
                        switch (type)
                        {
                            case ADXPRTSCommdClient.FileTypeEnum.Signals:
                                ret &= rtClient.ApplyMappingSignal(kv.Value);
                                break;
                            case ADXPRTSCommdClient.FileTypeEnum.Parameters:
                                ret &= rtClient.ApplyMappingParam(kv.Value);
                                break;
                            case ADXPRTSCommdClient.FileTypeEnum.SystemParameters:
                                ret &= rtClient.ApplyMappingSystemParam(kv.Value);
                                break;
                            default:
                                break;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                ret = false;
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, string.Format("Error while updating rt mapping files. {0}", e));
            }
            return ret;
        }


        #endregion
    }
    #endregion
}
