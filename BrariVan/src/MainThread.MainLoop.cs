/*
 * Answers request services from values the main thread already holds: monitor values come from the
 * cached signal and parameter dictionaries, driver status from the RDB status channel, and setting
 * details from the model's lookup tables. Each service returns a MailSlotStatusEnum and logs
 * failures instead of throwing. ResetWatchdog writes the reset code to the watchdog channel.
 * MainLoop runs MainFunc, disconnects from the RDB through PostTerminate, then raises either the
 * reload event or the form-close event depending on MainFunc's result. The Running setter keeps
 * m_bRunning and the port's Terminating flag as opposites.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TorveVia.Interface;
using TorveVia.Interface.Enum;
using TorveVia.Interface.Enum.Log;
using TorveVia.Interface.MAPort;

namespace BrariVan
{
    /// <summary>
    /// Class processing main thread.
    /// </summary>
    public partial class MainThread : IDisposable
    {
        #region ##### Constant #####
        private static System.Text.RegularExpressions.Regex m_asciiRegex = null;

        ///<summary>synchronization object for monitor </summary>
        static readonly object m_modelNotifyEventSyncObj = new object();

        ///<summary>checker for direct variable getting</summary>
        static readonly System.Threading.AutoResetEvent m_directGetAutoReset = new System.Threading.AutoResetEvent(false);
        ///<summary>checker for direct variable setting</summary>
        static readonly System.Threading.AutoResetEvent m_directSetAutoReset = new System.Threading.AutoResetEvent(false);
        private static int k_directTimeout = 5000;
        #endregion
        #region ##### Delegate #####
        /// <summary>Delegate for main form closing.</summary>
        public delegate void MainFormCloseEventHandler();

        ///<summary>Delegate for status change.</summary>
        public delegate void StatusChangedEventHandler(MainForm.DriverStatus status);

        ///<summary>Delegate for parameter change.</summary>
        public delegate void ParameterChangedEventHandler(Array indexValueArray);

        ///<summary>Delegate for monitor </summary>
        public delegate void UpdateDisplaysEventHandler(Model.Map.eRemoteType type, Model.MapInfo[] mapInfo);

        /// <summary>Function action event handler</summary>
        /// <param name="action">Function action</param>
        public delegate void FunctionActionEventHandler(MailSlotMsgEnum action);

        /// <summary>Data log action event handler</summary>
        /// <param name="action">Data log action</param>
        /// <param name="messages">Parameters</param>
        public delegate void DataLogActionEventHandler(MailSlotMsgEnum action, string[] messages);

        /// <summary>Relay action event handler</summary>
        /// <param name="action">Relay action</param>
        /// <param name="messages">Parameters</param>
        public delegate void RelayPanelActionEventHandler(MailSlotMsgEnum action, string[] messages);

        /// <summary>Setup function event handler</summary>
        /// <param name="init">true:initialize false:terminate</param>
        public delegate void SetupFunctionEventHandler(bool init);

        /// <summary>Setup data log event handler</summary>
        /// <param name="mode">Data log setup type</param>
        public delegate void SetupDataLogEventHandler(int mode);

        ///<summary>Take snap event handler</summary>
        ///<param name="fileName">File Name</param>
        public delegate void TakeSnapEventHandler(string fileName);

        ///<summary>Set Data Store Time Span event handler</summary>
        ///<param name="span">Time Span</param>
        public delegate void SetDataStoreTimeSpanEventHandler(TimeSpan span);

        public delegate void StoreDataLogEventHandler(int nSourceIndex, int nBufferId, int nChannelCount, Array dataArray);

        public delegate void StoreDataMonitorClearEventHandler(int nSourceIndex, int nBufferId, bool bImidate);

        /// <summary>
        /// Delegate for ConfirmSaveTargetInfo service
        /// </summary>
        /// <param name="errorCode">Error code</param>
        /// <param name="silent">True if not display dialog</param>
        public delegate void ConfirmSaveTargetInfoEventHandler(SaveTargetInfoErrorCode errorCode, bool silent);

        #endregion

        #region ##### Accessor/mutators #####
        #region ##### PRTSComm service #####
        /// <summary>This function to get monitor variables.</summary>
        /// <param name="fullPathArray">Monitor variables</param>
        /// <param name="valueArray">Monitor variables value</param>
        /// <returns>Service status</returns>
        internal MailSlotStatusEnum GetMonitorVariable(string[] fullPathArray, out double[] valueArray)
        {
            // Status starts as OK and is only ever downgraded to Error; later successful paths do
            // not restore it, so one bad path makes the whole call report Error while valueArray
            // may still be returned.
            MailSlotStatusEnum ret = MailSlotStatusEnum.OK;
            valueArray = null;

            try
            {
                // When the remote side is not connected nothing is read: the method returns Error
                // and valueArray stays null.
                if (m_bRemoteConnected)
                {
                    // The result is index-aligned with fullPathArray; a path found in neither
                    // dictionary leaves 0 at its slot without affecting the status, e.g. input
                    // {known, unknown} yields {value, 0}.
                    double[] values = new double[fullPathArray.Length];

                    for (int i = 0; i < fullPathArray.Length; i++)
                    {
                        string fullPath = fullPathArray[i];

                        // Signals are searched before parameters, so a path present in both
                        // dictionaries is read from the signal entry.
                        if (m_monitorSignals.ContainsKey(fullPath))
                        {
                            var setting = m_monitorSignals[fullPath]?.SettingInfo;
                            if (setting == null)
                            {
                                m_log?.LogMessage(LogLevel.Error, $"Not found signal: {fullPath}", false);
                                ret = MailSlotStatusEnum.Error;
                            }

                            // The stored type must equal the signal kind; a mismatch only flags
                            // Error, and the value below is still copied into the result.
                            if (setting.Type != (Model.Map.eRemoteType)eSignalTypeForOdx.Signal)
                            {
                                m_log?.LogMessage(LogLevel.Error, $"Not signal type: {fullPath}", false);
                                ret = MailSlotStatusEnum.Error;
                            }
                            values[i] = setting.DoubleValue;
                        }
                        else if (m_monitorParameters.ContainsKey(fullPath))
                        {
                            Model.SettingInfo setting = m_monitorParameters[fullPath]?.SettingInfo;
                            if (setting == null)
                            {
                                m_log?.LogMessage(LogLevel.Error, $"Not found parameter: {fullPath}", false);
                                ret = MailSlotStatusEnum.Error;
                            }

                            if (setting.Type != (Model.Map.eRemoteType)eSignalTypeForOdx.Parameter)
                            {
                                m_log?.LogMessage(LogLevel.Error, $"Not parameter type: {fullPath}", false);
                                ret = MailSlotStatusEnum.Error;
                            }
                            values[i] = setting.DoubleValue;
                        }
                    }

                    // Published only after the loop finishes, so an exception inside the loop
                    // leaves the caller with a null array.
                    valueArray = values;
                }
                else
                {
                    ret = MailSlotStatusEnum.Error;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and converted to Error rather than propagated to the
                // service caller.
                m_log?.LogMessage(LogLevel.Error, $"Error get monitor variable.{ex.Message}", false);
                ret = MailSlotStatusEnum.Error;
            }
            return ret;
        }

        /// <summary>This function to get driver status.</summary>
        /// <param name="driverStatus">Driver status</param>
        /// <returns>Service status</returns>
        internal MailSlotStatusEnum GetDriverStatus(out int driverStatus)
        {
            MailSlotStatusEnum ret = MailSlotStatusEnum.OK;
            driverStatus = 0;

            try
            {
                // Defaults to the numeric Error code, so when no status channel is configured
                // driverStatus becomes that code while the service itself still returns OK.
                double getValue = (int)MailSlotStatusEnum.Error;

                int handle = -1;
                short fieldType = -1;
                if (m_statusCh != null)
                {
                    // The read handle is resolved from the channel name on each call rather than
                    // taken from the stored Handle; the field type comes back alongside it.
                    RDBAccess.GetHandle(m_statusCh.ChannelName, RDBSelector.Read, ref handle, ref fieldType);
                    RDBAccess.Read(handle, ref getValue);
                }

                // The RDB value is a double; the cast truncates toward zero, e.g. 2.9 becomes 2.
                driverStatus = (int)getValue;
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, $"Error get driver status.{ex.Message}", false);
                ret = MailSlotStatusEnum.Error;
            }
            return ret;
        }

        /// <summary>This function to GetSettingInfo.</summary>
        /// <param name="fullPathArray">Full path name string array</param>
        /// <param name="settingInfoArray">SettingInfo object</param>
        /// <returns>Service status</returns>
        internal MailSlotStatusEnum GetSettingInfo(string[] fullPathArray, out Model.SettingInfo[] settingInfoArray)
        {
            MailSlotStatusEnum ret = MailSlotStatusEnum.OK;
            settingInfoArray = null;

            try
            {
                // Only found paths are added, so the returned array can be shorter than
                // fullPathArray and its positions need not match the input; e.g. {a, missing, b}
                // yields two entries.
                var settingInfoList = new List<Model.SettingInfo>();
                foreach (var fullPath in fullPathArray)
                {
                    Model.SettingInfo setting;
                    // TryGetValue leaves setting null when the key is absent, which the next check
                    // relies on.
                    ModelCore.AllSigParamSettingInfoList.TryGetValue(fullPath, out setting);
                    if (setting == null)
                    {
                        m_log?.LogMessage(LogLevel.Error, $"Not found variable:{fullPath}", false);
                        ret = MailSlotStatusEnum.Error;
                    }
                    else
                    {
                        // A new SettingInfo is built from the stored one and returned in place of
                        // the stored instance, and the alias is set on this new object.
                        var settingInfo = new Model.SettingInfo(setting);
                        Model.SettingInfo aliasInfo;
                        // The alias comes from a second table keyed by the setting's Name, not by
                        // the full path; without a match the Alias is left as the constructor set
                        // it.
                        if (ModelCore.SettingInfoList.TryGetValue(setting.Name, out aliasInfo))
                        {
                            settingInfo.Alias = aliasInfo.Alias;
                        }
                        settingInfoList.Add(settingInfo);
                    }
                }

                settingInfoArray = settingInfoList.ToArray();
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, $"Error get setting info.{ex.Message}", false);
                ret = MailSlotStatusEnum.Error;
            }
            return ret;
        }

        /// <summary>This function to reset watchdog.</summary>
        private void ResetWatchdog()
        {
            // Does nothing when no watchdog channel exists; otherwise writes the reset code as a
            // double through the handle and field type given when the channel was defined.
            if (m_watchdogCh != null)
            {
                double val = (int)DriverWatchDog.Reset;
                RDBAccess.Write(m_watchdogCh.Handle, m_watchdogCh.FieldType, val);
            }
        }
        #endregion /PRTSComm service
        #endregion

        #region ##### Life cycle method #####

        private void NotifyLogMessage(string message, LogLevel logLevel)
        {
            // Without a logger there is nowhere to send the message, so it returns before touching
            // LogFilePath.
            if (m_log is null) { return; }

            // FileInfo.Name strips the directory, e.g. logs\run.log gives run.log, which becomes
            // the link text shown next to the full path.
            var logFile = new FileInfo(m_log?.LogFilePath)?.Name;
            var format = Properties.Resources.Msg_NotifyLinkFormat;
            var link = string.Format(format, m_log?.LogFilePath, logFile);
            m_log?.LogMessage(logLevel, $"{message}<br>{link}", true);
        }
        #endregion /Life cycle method

        /// <summary>
        /// Run main
        /// </summary>
        public void MainLoop()
        {
            // Stays false if MainFunc throws, so any failure falls through to closing the main
            // form rather than reloading.
            var reload = false;
            try
            {
                // MainFunc's result decides, after shutdown, whether the reload event or the close
                // event is raised; if it throws, PostTerminate below is skipped.
                reload = MainFunc();

                //Disconnect to RDB
                if (PostTerminate() == 0)
                {
                    m_log?.LogMessage(LogLevel.Info, "Disconnected from RDB");
                }
                else
                {
                    m_log?.LogMessage(LogLevel.Warning, "Fail while disconnecting from RDB");
                }
            }
            catch (ThreadAbortException)
            {
                m_log?.LogMessage(LogLevel.Error, "Aborting main loop...");
                // ResetAbort cancels the pending abort so execution continues into the
                // event-raising block; without it the runtime would re-raise the abort at the end
                // of this catch and neither event would fire.
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, "Error: " + ex.Message);
            }

            try
            {
                if (reload)
                {
                    ReloadRequiredEvent?.Invoke(null, EventArgs.Empty);
                }
                else
                {
                    MainFormCloseEvent?.Invoke();
                }
            }
            catch (System.Threading.ThreadAbortException) 
            {
                // There is no ResetAbort here, so after logging, the abort resumes and ends the
                // thread.
                m_log?.LogMessage(LogLevel.Error, "Aborting main loop...");
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, "Error in ReloadModel: " + ex.Message);
            }
        }
        public Configuration Config
        {
            get { return m_config; }
            set { m_config = value; }
        }

        /// <summary>
        /// Setting false marks the loop as stopping and sets the port's Terminating flag to true;
        /// when the port is null only the flag is stored.
        /// </summary>
        public bool Running
        {
            set
            {
                m_bRunning = value;
                if (m_adxMAPort != null)
                {
                    m_adxMAPort.Terminating = !value;
                }
            }
            get { return m_bRunning; }
        }
    }
}
