/*
 * Connects to the real-time database (RDB) and drives a model-access port, turning port callbacks
 * into RDB channel writes, sample writes to the GBM wrapper, an index-to-value parameter map and
 * events for the UI. PreInitialize opens the RDB connection, Initialize builds the Model.Core,
 * InitMAPort creates the port from that core, and Configure subscribes the callback handlers
 * before configuring the port. DestructSMIORep unsubscribes and disposes the port. The notify
 * handlers share m_parametersToChannels and the m_bRunning, m_reloadingSetting and m_bRunEvent
 * guard flags, and they serialise on m_modelNotifyEventSyncObj. Execution-mode changes pass
 * through the ModelExecMode setter, which writes the execution status channel and raises
 * ModelExecModeChanged.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ADXPRTSCommIF;
using TorveVia.Interface;
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum;
using TorveVia.Interface.Enum.DirXfer;
using TorveVia.Interface.Enum.Log;
using TorveVia.Interface.Enum.MAPort;
using TorveVia.Interface.MAPort;
using NordaTec.TcNgi.Components.CANdbCfgInfo;
using NordaTec.TcNgi.Components.CANMonitor;
using NordaTec.TcNgi.Components.Common;
using NordaTec.TcNgi.Components.DataLog;
using NordaTec.TcNgi.Components.ModelAccessor;
using Model;
using AutoAddParser = Model.AutoAddChParser;

namespace BrariVan
{
    public partial class MainThread : IDisposable
    {
        private const int RECONNECT_DELAY_MS = 1000;
        private const int MAIN_LOOP_SLEEP_MS = 1000;
        private const int CHANNEL_SLEEP_MS = 10;
        private const int CHANNEL_TIMEOUT_MS = 5000;
        private const int STRING_CAPACITY = 1024;
        /// <summary>
        /// One tick is 100 ns, so 5,000,000 ticks × 100 ns gives the half second.
        /// </summary>
        private const long DISPLAY_UPDATE_MIN_TICKS = 5000000;  // 0.5 Sec
        private const string CLOCK_TIME_CHANNEL_NAME = "CLOCK_TIME";
        private const string k_globalBufferManagerName = "GBM";
        private const double k_positiveInfRDB = 1.0E+29;
        private const double k_negativeInfRDB = -1.0E+29;
        private const string k_mat_PositiveInf = "Inf";
        private const string k_mat_NegativeInf = "-Inf";
        private const char k_mss_separater = '\t';
        private const char k_csv_separater = ',';
        private const int k_comunregisteredException = -2147221164;
        private const int k_comunspecifiedException = -2147467259;
        private const int k_differenttargetLoadedException = 2021;
        private const string k_workFolderName = "work";
        private const string k_adxprts_User = "ftpuser";
        private const string k_adxprts_Passward = "<PASSWORD>";
        private const string k_adxprts_Ftp = "ftp://";
        private const string k_nullString = "\0";
        private const string k_asciiMacroStart = "%#";
        private const string k_asciiMacroEnd = "#%";
        private const string k_mailslotName_DataEngine = "Data_Engine";
        private const string k_message_LimitsActivate = "Limits Activate";
        private const string k_message_SequenceStart = "SEQUENCE START";

        /// <summary>
        /// Built without a DateTimeKind, so its Kind is Unspecified.
        /// </summary>
        private readonly DateTime k_unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);
        private ILog m_log = null;
        /// <summary>
        /// Both notify handlers return at once when this is false, so clearing it stops all
        /// callback processing.
        /// </summary>
        private bool m_bRunning = true;
        private object m_runEventObject = new object();
        private Configuration m_config = null;
        private IntPtr m_mailslotHandleRemote = IntPtr.Zero;
        private AutoAddParser m_autoAddParser = null;

        private bool m_bRemoteConnected = false;
        /// <summary>
        /// Starts false: port callbacks are ignored until something sets this to true.
        /// </summary>
        private bool m_bRunEvent = false;
        private string m_timeHistoryItems = string.Empty;
        private Multimedia.Timer m_timerMain = null;
        private System.Timers.Timer m_timerMailslot = null;
        private object m_updateLockObj = new object();
        private object m_processParamLockObj = new object();
        private object m_dataLogAccessLockObj = new object();
        private object m_relayPanelAccessLockObj = new object();
        private object m_directAccessLockObj = new object();
        private Array m_systemParametersGet = null;
        private Array m_systemParametersSet = null;
        /// <summary>
        /// Latest value seen for each model parameter, keyed by its dictionary index. Both notify
        /// handlers write to it under m_modelNotifyEventSyncObj, and each write replaces any
        /// earlier value for the same index.
        /// </summary>
        private ConcurrentDictionary<int, object> m_parametersToChannels = null;
        private long m_lastUpdateSignalsTicks;
        private long m_lastUpdateParametersTicks;
        private long m_lastUpdateSystemParametersGetTicks;
        private long m_lastUpdateSystemParametersSetTicks;
        private GBMWrapper m_gbmWrapper = null;
        private ChannelDef m_excutionStatusCh = null;
        private ChannelDef m_statusCh = null;
        private ChannelDef m_watchdogCh = null;
        private ChannelDef m_dirXferCh = null;
        private ChannelDef m_silentOptionCh = null;
        private bool m_disposed = false;
        private ConcurrentDictionary<string, Model.MonitorInfo> m_monitorSignals;
        private ConcurrentDictionary<string, Model.MonitorInfo> m_monitorParameters;
        internal TorveVia.Interface.MAPort.IADXMAPort m_adxMAPort = null;

        /// <summary>
        /// While true, both notify handlers drop incoming port callbacks.
        /// </summary>
        private bool m_reloadingSetting = false;
        private SettingInfo m_directGetMap = null;
        private bool m_directSetInterrupt = false;
        private string _reloadStatusChName = string.Empty;
        private bool _reloadRequired = false;
        private bool m_isRDBConnected = false;
        private ExecMode _modelExecMode = ExecMode.ModelNotLoaded;

        /// <summary>
        /// When a port exists its flag takes precedence on read. Every set is stored locally and
        /// pushed to the port if there is one, so a value set before the port exists stays only in
        /// _reloadRequired until the next set.
        /// </summary>
        private bool ReloadRequired
        {
            get
            {
                if (m_adxMAPort != null)
                {
                    return m_adxMAPort.ReloadRequired;
                }
                else
                {
                    return _reloadRequired;
                }
            }
            set
            {
                _reloadRequired = value;
                if (m_adxMAPort != null)
                {
                    m_adxMAPort.ReloadRequired = _reloadRequired;
                }
            }
        }

        public string ReloadStatusChName
        {
            get { return _reloadStatusChName; }
            set { _reloadStatusChName = value; }
        }

        public event EventHandler ReloadRequiredEvent;

        public Model.Core ModelCore { get; set; }

        public event EventHandler ModelExecModeChanged;

        /// <summary>
        /// The setter acts only on a real change: it logs, writes the numeric mode to the execution
        /// status channel if that handle was resolved, then raises ModelExecModeChanged. Assigning
        /// the current value does nothing.
        /// </summary>
        public ExecMode ModelExecMode
        {
            get
            {
                return _modelExecMode;
            }
            set
            {
                if (_modelExecMode != value)
                {
                    _modelExecMode = value;
                    if (m_log != null)
                        m_log.LogMessage(LogLevel.DEBUG, $"ModelExecMode is changed: {value}");

                    if (m_excutionStatusCh != null)
                        RDBAccess.Write(m_excutionStatusCh.Handle, m_excutionStatusCh.FieldType, (double)_modelExecMode);

                    if (ModelExecModeChanged != null)
                        ModelExecModeChanged(this, EventArgs.Empty);
                }
            }
        }

        public int DataStoreCount { get; set; }

        internal IntPtr MailSlotHandleRemote
        {
            get { return m_mailslotHandleRemote; }
            set { m_mailslotHandleRemote = value; }
        }

        public MainThread(MainThreadArgs args)
        {
            m_log = args.Log;
            m_monitorSignals = args.MonitorSignals;
            m_monitorParameters = args.MonitorParameters;

            m_config = new Configuration();
            // Matches a run of digits wrapped in the macro markers, for example "%#12#%", but not
            // "%##%" or "%#1a#%".
            m_asciiRegex = new Regex("%#\\d+#%", RegexOptions.Compiled);
        }

        /// <summary>
        /// Returns the status code from RDBAccess.Connect unchanged; 0 is treated as success.
        /// </summary>
        public short PreInitialize()
        {
            string  rdbMachineName = RDBAccess.GetRDBMachineName();

            short ret = RDBAccess.Connect(rdbMachineName);
            // m_isRDBConnected is set only for a successful connection to the local machine (".").
            // A successful connection to a named remote machine leaves it false.
            if (ret == 0 && rdbMachineName.Equals("."))
            {
                m_isRDBConnected = true;
            }

            return ret;
        }

        /// <summary>
        /// Stores the configuration, fetches the auto-add parser and builds a new Model.Core from
        /// the configuration values.
        /// </summary>
        public bool Initialize(Configuration config)
        {
            Config = config;
            bool ret = false;
            m_autoAddParser = AutoAddParser.GetAutoAddChParser();

            // Create Model core
            ModelCore = new Model.Core(Config.InfoName, Config.DriverName, Config.ModuleID, Config.AkaFileName, Config.AliasFileName, Config.ReservedChPrefix, 
                                        Config.IOConfigEnable, Config.IOConfigFilePath, false, m_autoAddParser, "");

            // If the core initialises, the result is true. Otherwise the result is whatever
            // Config.LoadMapping returns for that core.
            if (ModelCore.Init())
            {
                ret = true;
            }
            else
            {
                ret = Config.LoadMapping(ModelCore);
            }

            return ret;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern. Only the first call does any work, because m_disposed is set
        /// after it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    DisposeComponent();
                }
                m_disposed = true;
            }
        }

        /// <summary>
        /// Only drops the references to the core and the log; the port is not touched here.
        /// </summary>
        private void DisposeComponent()
        {
            ModelCore = null;
            m_log = null;
        }

        /// <summary>
        /// Resolves RDB handles for the configured status channels, skipping any channel whose name
        /// is empty. Channels whose handle comes back negative keep their null ChannelDef, and the
        /// writers check for null before writing.
        /// </summary>
        private bool SetChannelHandles()
        {
            bool ret = true;
            bool error = false;
            int handle = -1;
            short fieldType = -1;

            // Execution status channel
            if (!string.IsNullOrEmpty(Config.ExecutionStatusChName))
            {
                RDBAccess.GetHandle(Config.ExecutionStatusChName, RDBSelector.Write, ref handle, ref fieldType, false);
                if (handle > -1)
                {
                    m_excutionStatusCh = new ChannelDef(Config.ExecutionStatusChName, handle, fieldType);
                }
                else
                {
                    // ret is never changed from true, so this marks the result as failed.
                    error |= ret;
                }
            }

            // status channel
            if (!string.IsNullOrEmpty(Config.StatusChName))
            {
                // A missing status channel is not counted in the result; only the execution
                // status, watchdog and silent option channels are.
                RDBAccess.GetHandle(Config.StatusChName, RDBSelector.Write, ref handle, ref fieldType, false);
                if (handle > -1)
                {
                    m_statusCh = new ChannelDef(Config.StatusChName, handle, fieldType);
                }
            }

            // watchdog channel
            if (!string.IsNullOrEmpty(Config.WatchdogChName))
            {
                RDBAccess.GetHandle(Config.WatchdogChName, RDBSelector.Write, ref handle, ref fieldType, false);
                if (handle > -1)
                {
                    m_watchdogCh = new ChannelDef(Config.WatchdogChName, handle, fieldType);
                }
                else
                {
                    error |= ret;
                }
            }

            // Folder transfer status channel
            if (!string.IsNullOrEmpty(Config.FolderXferStatusChName))
            {
                RDBAccess.GetHandle(Config.FolderXferStatusChName, RDBSelector.Write, ref handle, ref fieldType, false);
                if (handle > -1)
                {
                    m_dirXferCh = new ChannelDef(Config.FolderXferStatusChName, handle, fieldType);
                }
            }

            if (!string.IsNullOrEmpty(Config.SilentOptionChName))
            {
                // Opened with the Read selector because its value is read when a save-target-info
                // confirmation arrives; the other channels are opened for writing.
                RDBAccess.GetHandle(Config.SilentOptionChName, RDBSelector.Read, ref handle, ref fieldType, false);
                if (handle > -1)
                {
                    m_silentOptionCh = new ChannelDef(Config.SilentOptionChName, handle, fieldType);
                }
                else
                {
                    error |= ret;
                }
            }

            // Returns true when at least one counted channel failed to resolve, and false when all
            // resolved or were not configured.
            return error;
        }


        public event StatusChangedEventHandler StatusChanged;

        /// <summary>
        /// Writes the status code as a double when the status channel was resolved. StatusChanged
        /// is raised either way, so subscribers still hear about the change when there is no
        /// channel.
        /// </summary>
        public void SetDriverStatus(MainForm.DriverStatus driverStatus)
        {
            if (m_statusCh != null)
            {
                RDBAccess.Write(m_statusCh.Handle, m_statusCh.FieldType, (double)driverStatus);
            }

            if (StatusChanged != null)
            {
                StatusChanged(driverStatus);
            }
        }

        public event UpdateDisplaysEventHandler UpdateDisplayChanged;

        public event SetupDataLogEventHandler SetupDataLogEvent;
        public event DataLogActionEventHandler DataLogActionEvent;
        public event SetupFunctionEventHandler SetupCANMonitorEvent;
        public event FunctionActionEventHandler CANMonitorActionEvent;
        public event SetupFunctionEventHandler SetupRelayControlEvent;
        public event RelayPanelActionEventHandler RelayControlActionEvent;
        public event SetupFunctionEventHandler SetupDataStoreEvent;
        public event FunctionActionEventHandler DataStoreActionEvent;
        public event StoreDataLogEventHandler StoreDataLogEvent;
        public event SetDataStoreTimeSpanEventHandler SetDataStoreTimeSpanEvent;
        public event StoreDataMonitorClearEventHandler StoreDataMonitorClearEvent;
        public event FunctionActionEventHandler FormWindowStatusChanged;
        public event TakeSnapEventHandler TakeSnapEvent;
        public event MainFormCloseEventHandler MainFormCloseEvent;
        public event ParameterChangedEventHandler ParameterChangedEvent;

        /// <summary>
        /// Callback from the port's NotifyEvent. The first element of the change-type array selects
        /// the event, the second is the run ID and the third is a type-specific payload. Every
        /// exception is caught and logged so that none reaches the port.
        /// </summary>
        private void OnNotifyEvent(ref object io_pvChangeType, ref int io_pnError, Array addendumData, int addendumCount)
        {
            try
            {
                // The four guards drop the event silently when not running, when there is no port,
                // during a settings reload, or before events are enabled.
                if (m_bRunning == false)
                    return;

                if (m_adxMAPort == null)
                    return;

                if (m_reloadingSetting == true)
                    return;

                if (m_bRunEvent == false)
                    return;

                // Serialises this handler with OnMAModelParameterUpdatedEvent so that parameter
                // map updates from both paths do not interleave.
                lock (m_modelNotifyEventSyncObj)
                {
                    // The array is indexed from 1, so elements 1, 2 and 3 hold the event type, the
                    // run ID and the payload.
                    Array modelAccChangeType = (Array)io_pvChangeType;
                    int eventType = (int)modelAccChangeType.GetValue(1);
                    int runID = (int)modelAccChangeType.GetValue(2);
                    if (m_log != null)
                        m_log.LogMessage(LogLevel.TRACE, "Converter_NotifyChanged(): " + eventType);

                    switch (eventType)
                    {
                        case DataEngineNotifyEventTypeDefine.NotifyEventAck:
                            break;

                        // Sample data is forwarded only when there is at least one sample and the
                        // GBM wrapper exists; otherwise it is dropped.
                        case DataEngineNotifyEventTypeDefine.NotifyData:
                            if ((addendumData != null) && (addendumCount != 0))
                            {
                                if (m_gbmWrapper != null)
                                    m_gbmWrapper.GBMWriteSamples(addendumData, addendumCount);
                            }
                            break;

                        case DataEngineNotifyEventTypeDefine.NotifySampling:
                            Array paramValues = (Array)modelAccChangeType.GetValue(3);
                            // The payload is a two-column array indexed from 1. For three rows, i
                            // runs over 1, 2 and 3, reading the dictionary index from column 1 and
                            // the double value from column 2.
                            for (int i = 1; i < paramValues.GetLength(0) + 1; i++)
                            {
                                int dictionaryIndex = (int)paramValues.GetValue(i, 1);
                                double valueUpdated = (double)paramValues.GetValue(i, 2);

                                if (m_parametersToChannels != null)
                                {
                                    // Adds the index or overwrites its old value with the new one.
                                    m_parametersToChannels.AddOrUpdate(dictionaryIndex, valueUpdated, (key, oldValue) => { return valueUpdated; });
                                }
                            }

                            try
                            {
                                // BeginInvoke raises the event on another thread, so subscribers
                                // do not run inside the notify lock. Exceptions from starting that
                                // call are caught and logged here.
                                if (ParameterChangedEvent != null)
                                    ParameterChangedEvent.BeginInvoke(paramValues, null, null);
                            }
                            catch (Exception ex)
                            {
                                if (m_log != null)
                                    m_log.LogMessage(LogLevel.ERROR, "Error raising param changed event: " + ex.Message);
                            }
                            break;

                        case DataEngineNotifyEventTypeDefine.NotifyEvent:
                            Array eventValues = (Array)modelAccChangeType.GetValue(3);
                            int eventID = (int)eventValues.GetValue(1);
                            int parameter1 = (int)eventValues.GetValue(2);

                            string eventProc = Config.ModelEventProc;
                            // Nothing is sent when no event procedure is configured or when it is
                            // the "*.TSC" wildcard. The comparison ignores case, so "*.tsc" is
                            // skipped too.
                            if (!string.IsNullOrEmpty(eventProc) && !eventProc.Equals("*.TSC", StringComparison.CurrentCultureIgnoreCase))
                            {
                                if (Path.GetExtension(eventProc).Equals(".TSC", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // Removes a .TSC extension of any case, so "Startup.tsc"
                                    // becomes "Startup".
                                    eventProc = Path.GetFileNameWithoutExtension(eventProc);
                                }

                                // With procedure "Startup", module 3, event 7 and parameter 0, the
                                // mailslot receives: SEQUENCE START Startup("3",7,0).
                                Model.ImportedAPI.SendToMailSlot(Config.DriverName, k_mailslotName_DataEngine, string.Format("{0} {1}(\"{2}\",{3},{4})",
                                                                                                        k_message_SequenceStart, eventProc, Config.ModuleID, eventID, parameter1));
                            }
                            break;

                        case DataEngineNotifyEventTypeDefine.NotifyDStorStore:
                            // The three data-store cases do nothing unless at least one data store
                            // is counted. In these cases the payload element is the data-store
                            // index.
                            if (this.DataStoreCount >= 1)
                            {
                                int index = (int)modelAccChangeType.GetValue(3);
                                if (addendumData != null && addendumCount != 0)
                                {
                                    StoreDataLogEvent?.Invoke(runID, index, addendumCount, addendumData);
                                }
                            }
                            break;
                        case DataEngineNotifyEventTypeDefine.NotifyDstorReset:
                            if (this.DataStoreCount >= 1)
                            {
                                int index = (int)modelAccChangeType.GetValue(3);
                                // Reset passes true and Clear passes false to the same clear
                                // event; that flag is the only difference between the two cases.
                                StoreDataMonitorClearEvent?.Invoke(runID, index, true);
                            }
                            break;
                        case DataEngineNotifyEventTypeDefine.NotifyDstorClear:
                            if (this.DataStoreCount >= 1)
                            {
                                int index = (int)modelAccChangeType.GetValue(3);
                                StoreDataMonitorClearEvent?.Invoke(runID, index, false);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures such as a bad cast from a payload of an unexpected shape.
                if (m_log != null)
                    m_log.LogMessage(LogLevel.ERROR, "Exception happens in OnNodifyEvent:" + ex.Message);
            }
        }

        private void OnStatusChangedEvent(MAPortState state)
        {
            // Goes through the property setter, so the channel write and the change event happen
            // only when the mapped mode actually differs.
            ModelExecMode = ConvertToExecMode(state);
        }

        /// <summary>
        /// Does nothing unless the folder-transfer channel was resolved with a valid handle.
        /// </summary>
        private void OnDirXferStatusChangedEvent(TransferStatusEnum state)
        {
            if (m_dirXferCh == null || m_dirXferCh.Handle < 0)
                return;

            RDBAccess.Write(m_dirXferCh.Handle, m_dirXferCh.FieldType, (int)state);

            // After writing the new state, waits up to k_directTimeout through the helper.
            // Anything other than Completed is logged as a warning and ends the handler.
            TransferStatusEnum ret = (TransferStatusEnum)MainThreadHelper.WaitStatusChange(Config.FolderXferStatusChName, (int)state, k_directTimeout);

            if (ret != TransferStatusEnum.Completed)
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.WARN, "Could not update status while transferring folder.");
                return;
            }

            // The error message is logged only for an Error state, and only when the wait above
            // returned Completed.
            if (state == TransferStatusEnum.Error)
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.ERROR, string.Format("{0}: Error happened while transferring folder.<br>Please check the detail in the log file. <href=\"{1}\">Click Here</href>", Config.DriverName, m_log.LogFilePath), true);
            }
        }

        /// <summary>
        /// Callback for parameter updates that arrive as parallel index and value arrays. It uses
        /// the same guards and lock as OnNotifyEvent, and values[i] belongs to indexes[i].
        /// </summary>
        private void OnMAModelParameterUpdatedEvent(int[] indexes, object[] values)
        {
            try
            {
                if (!m_bRunning)
                    return;

                if (m_adxMAPort == null)
                    return;

                if (m_reloadingSetting)
                    return;

                if (!m_bRunEvent)
                    return;

                lock (m_modelNotifyEventSyncObj)
                {
                    for (int i = 0; i < indexes.Length; i++)
                    {
                        int dictionaryIndex = indexes[i];
                        object value = values[i];

                        if (m_parametersToChannels != null)
                        {
                            // Unlike the NotifySampling path, this stores the raw value object, so
                            // the map can hold long, ulong or double values.
                            m_parametersToChannels.AddOrUpdate(dictionaryIndex, value, (key, oldValue) => { return value; });
                        }
                    }

                    try
                    {
                        // Builds an [n, 2] array indexed from 1, the same shape as the
                        // NotifySampling payload, so ParameterChangedEvent subscribers get one
                        // layout from both paths.
                        Array paramValues = Array.CreateInstance(typeof(object), new int[] { indexes.Length, 2 }, new int[] { 1, 1 });
                        for (int i = 0; i < indexes.Length; i++)
                        {
                            paramValues.SetValue(indexes[i], i + 1, 1);
                            
                            // Only long, ulong and double are converted. A value of any other type
                            // is reported as 0.0, though the map above still holds the raw object.
                            double valueUpdated = 0.0;
                            if (values[i] is long)
                            {
                                long temp = (long)values[i];
                                valueUpdated = (double)temp;
                            }
                            else if (values[i] is ulong)
                            {
                                ulong temp = (ulong)values[i];
                                valueUpdated = (double)temp;
                            }
                            else if(values[i] is double)
                            {
                                double temp = (double)values[i];
                                valueUpdated = (double)temp;
                            }
                            paramValues.SetValue(valueUpdated, i + 1, 2);
                        }

                        // Raised asynchronously, as in OnNotifyEvent. Failures are logged with the
                        // full exception text instead of just the message.
                        if (ParameterChangedEvent != null)
                            ParameterChangedEvent.BeginInvoke(paramValues, null, null);
                    }
                    catch (Exception ex)
                    {
                        if (m_log != null)
                            m_log.LogMessage(LogLevel.ERROR, "Error raising param changed event: " + ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.ERROR, "Exception happens in OnMAModelParameterUpdatedEvent:" + ex.ToString());
            }
        }

        public event ConfirmSaveTargetInfoEventHandler ConfirmSaveTargetInfoEvent;
        /// <summary>
        /// Silent mode is on only when the silent option channel exists and reads a value above 0.
        /// With no channel, or a value of 0 or less, the prompt is not silent.
        /// </summary>
        private void OnConfirmSaveTargetInfoEvent(SaveTargetInfoErrorCode errorCode)
        {
            bool silentMode = false;
            // Starts at -1 so that a read which leaves the value unchanged still gives non-silent
            // mode.
            double silentOptionValue = -1;
            if (m_silentOptionCh != null)
            {
                RDBAccess.Read(m_silentOptionCh.Handle, ref silentOptionValue);
                silentMode = (silentOptionValue > 0);
            }

            ConfirmSaveTargetInfoEvent(errorCode, silentMode);
        }


        /// <summary>
        /// Creates the port for the configured driver name and initialises it with the log and
        /// model core. The other port methods here need m_adxMAPort to be set first.
        /// </summary>
        private void InitMAPort(TorveVia.Interface.Common.ILog log, Model.Core modelCore)
        {
            TorveVia.MAPort.MAPortFactory factory = new TorveVia.MAPort.MAPortFactory();
            m_adxMAPort = factory.CreateMAPort(Config.DriverName);
            m_adxMAPort.Init(log, modelCore);
        }

        /// <summary>
        /// Wires the handlers, configures the port and then syncs ModelExecMode from the port's
        /// state. Any exception is logged and reported as false.
        /// </summary>
        private bool Configure(IADXConfiguration config, bool forceConfig)
        {
            bool ret = true;

            try
            {
                // Removing each handler before adding it means repeated Configure calls leave
                // exactly one subscription per event instead of stacking duplicates.
                m_adxMAPort.NotifyEvent -= new TorveVia.Interface.MAPort.NotifyEventHandler(OnNotifyEvent);
                m_adxMAPort.StatusChangedEvent -= new TorveVia.Interface.MAPort.StatusChangedEventHandler(OnStatusChangedEvent);
                m_adxMAPort.DirXferStatusChangedEvent -= new DirXferStatusChangedEventHandler(OnDirXferStatusChangedEvent);
                m_adxMAPort.MAModelParameterUpdatedEvent -= new ModelAccessorModelParameterUpdatedEventHandler(OnMAModelParameterUpdatedEvent);
                m_adxMAPort.ConfirmSaveTargetInfoEvent -= new TorveVia.Interface.MAPort.ConfirmSaveTargetInfoEventHandler(OnConfirmSaveTargetInfoEvent);

                m_adxMAPort.NotifyEvent += new TorveVia.Interface.MAPort.NotifyEventHandler(OnNotifyEvent);
                m_adxMAPort.StatusChangedEvent += new TorveVia.Interface.MAPort.StatusChangedEventHandler(OnStatusChangedEvent);
                m_adxMAPort.DirXferStatusChangedEvent += new DirXferStatusChangedEventHandler(OnDirXferStatusChangedEvent);
                m_adxMAPort.MAModelParameterUpdatedEvent += new ModelAccessorModelParameterUpdatedEventHandler(OnMAModelParameterUpdatedEvent);
                m_adxMAPort.ConfirmSaveTargetInfoEvent += new TorveVia.Interface.MAPort.ConfirmSaveTargetInfoEventHandler(OnConfirmSaveTargetInfoEvent);

                m_adxMAPort.Configure(config, forceConfig);
                // Reads the state directly after configuring, because the port may already be
                // running before any StatusChangedEvent arrives.
                ModelExecMode = ConvertToExecMode(m_adxMAPort.State);
            }
            catch (Exception ex)
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.ERROR, "Exception while configuring Port: " + ex.Message);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Tears down the port: it unsubscribes the four handlers listed below, disposes the port
        /// and clears the field. After that, both notify handlers return early on their null-port
        /// guard.
        /// </summary>
        private void DestructSMIORep()
        {
            if (m_log != null)
                m_log.LogMessage(LogLevel.DEBUG, string.Format("Call {0}", System.Reflection.MethodBase.GetCurrentMethod().Name));

            if (m_adxMAPort != null)
            {
                m_adxMAPort.MAModelParameterUpdatedEvent -= new ModelAccessorModelParameterUpdatedEventHandler(OnMAModelParameterUpdatedEvent);
                m_adxMAPort.DirXferStatusChangedEvent -= new DirXferStatusChangedEventHandler(OnDirXferStatusChangedEvent);
                m_adxMAPort.StatusChangedEvent -= new TorveVia.Interface.MAPort.StatusChangedEventHandler(OnStatusChangedEvent);
                m_adxMAPort.NotifyEvent -= new TorveVia.Interface.MAPort.NotifyEventHandler(OnNotifyEvent);

                m_adxMAPort.Dispose();
                m_adxMAPort = null;
            }
        }

        /// <summary>
        /// Returns false when the port's Disconnect throws. With no port, the call throws inside
        /// the try, so the result is also false.
        /// </summary>
        private bool Disconnect()
        {
            bool ret = true;
            try
            {
                m_adxMAPort.Disconnect();
            }
            catch (Exception ex)
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.ERROR, "Exception while disconnecting from target: " + ex.ToString());
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Returns an empty string when there is no port. Otherwise the port must also implement
        /// IADXTelnetAccessor, or the explicit cast throws InvalidCastException.
        /// </summary>
        internal string ProcessSaveTargetInfo(SaveTargetInfoMode mode, CancellationToken token)
        {
            if (m_adxMAPort == null)
            {
                return string.Empty;
            }
            return ((IADXTelnetAccessor)m_adxMAPort).SaveTargetInfo(mode, token);
        }

        /// <summary>
        /// Turns the requested mode into a start, stop or pause call on the port. Modes other than
        /// Run, Holt and Freeze make no port call.
        /// </summary>
        public void SetExecuteMode(ExecMode executeMode)
        {
            // Ignored when there is no port or the port is Offline.
            if (m_adxMAPort == null || m_adxMAPort.State == MAPortState.Offline)
                return;

            // Only a switch into Run from another mode stamps the GBM start time and sends the
            // data-store time span; asking for Run while already running does neither.
            if (executeMode == ExecMode.Run && ModelExecMode != ExecMode.Run)
            {
                m_gbmWrapper.SetTHStartDateTime();

                if (SetDataStoreTimeSpanEvent != null)
                {
                    DateTime nowDateTime = DateTime.UtcNow;
                    // new DateTime() is DateTime.MinValue, so this span's Ticks equal
                    // DateTime.UtcNow.Ticks, the count of 100 ns ticks since year 1.
                    TimeSpan time = nowDateTime.Subtract(new DateTime());
                    SetDataStoreTimeSpanEvent(time);
                }
            }

            switch (executeMode)
            {
                case ExecMode.Run:
                    m_adxMAPort.StartSimulation();
                    break;
                case ExecMode.Holt:
                    m_adxMAPort.StopSimulation();
                    break;
                case ExecMode.Freeze:
                    m_adxMAPort.PauseSimulation();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Running maps to Run, Stopping to Holt and Paused to Freeze. Every other port state,
        /// Offline included, maps to ModelNotLoaded.
        /// </summary>
        private ExecMode ConvertToExecMode(MAPortState state)
        {
            ExecMode ret = ExecMode.ModelNotLoaded;
            switch (state)
            {
                case MAPortState.Running:
                    ret = ExecMode.Run;
                    break;
                case MAPortState.Stopping:
                    ret = ExecMode.Holt;
                    break;
                case MAPortState.Paused:
                    ret = ExecMode.Freeze;
                    break;
                default:
                    ret = ExecMode.ModelNotLoaded;
                    break;
            }

            return ret;
        }


        /// <summary>
        /// Marks every configured model-error channel by writing 1.0E+31 to its "Pending dEU"
        /// field. When a status channel name is given, the method uses it as a handshake around
        /// these writes.
        /// </summary>
        private void SetModelErrorToChannel(string statusChName)
        {
            MailSlotStatusEnum status = MailSlotStatusEnum.Busy;
            if (!string.IsNullOrEmpty(statusChName))
            {
                double value = 0;
                // If the status channel cannot be read, the method logs a warning and returns
                // without writing any error items.
                if (RDBAccess.Get(statusChName, ref value) != 0)
                {
                    if (m_log != null)
                        m_log.LogMessage(LogLevel.WARN, string.Format("Doesn't exist staus channel: {0}", statusChName));
                    return;
                }

                RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Busy);
                // Sets the channel to Busy, then waits up to CHANNEL_TIMEOUT_MS (5000 ms) through
                // the helper. The result decides whether the items are written and is written back
                // at the end.
                status = MainThreadHelper.WaitStatusChange(statusChName, 1.0, CHANNEL_TIMEOUT_MS);
            }


            // With no status channel name, status stays Busy, so the items are always written.
            if (status != MailSlotStatusEnum.Error)
            {
                foreach (Model.MapInfo mapInfo in Config.ModelErrorItems)
                {
                    RDBAccess.Set(mapInfo.ChannelName, "Pending dEU", 1.0E+31);
                }
            }

            // Restores the status channel to the value returned by the wait; nothing is written
            // when no status name was given.
            if (!string.IsNullOrEmpty(statusChName))
            {
                RDBAccess.Set(statusChName, (int)status);
            }
        }

        /// <summary>
        /// Fills a MapInfo with RDB handles chosen by its "Channel Type" field and with remote-side
        /// identifiers chosen by remoteType.
        /// </summary>
        private void CreateMapInfo(MapInfo crrInfo, Model.Map.eRemoteType remoteType)
        {
            int nameRdbHandle = -1;
            short nameRdbFieldType = -1;
            float typeValue = -1;
            string typeString = "";
            RDBAccess.GetHandle(crrInfo.ChannelName, "Channel Type", ref nameRdbHandle, ref nameRdbFieldType);
            // A failed read (-1) forces the type to -1, which then goes through the non-Result
            // branch below.
            if (RDBAccess.Read(nameRdbHandle, nameRdbFieldType, ref typeValue, ref typeString) == -1)
            {
                typeValue = -1;
            }

            crrInfo.ChannelType = (ChannelTypeEnum)typeValue;
            // A Result channel uses one ReadWrite handle for both reading and writing and gets no
            // WritedEU handle.
            if (crrInfo.ChannelType == ChannelTypeEnum.Result)
            {
                short readWriteRdbFieldType = -1;
                RDBAccess.GetHandle(crrInfo.ChannelName, RDBSelector.ReadWrite, ref nameRdbHandle, ref readWriteRdbFieldType, false);

                crrInfo.RDBReadHandle = nameRdbHandle;
                crrInfo.RDBFieldType = readWriteRdbFieldType;

                crrInfo.RDBWriteHandle = nameRdbHandle;
            }
            else
            {
                short readRdbFieldType = -1;
                RDBAccess.GetHandle(crrInfo.ChannelName, RDBSelector.Read, ref nameRdbHandle, ref readRdbFieldType, false);

                crrInfo.RDBReadHandle = nameRdbHandle;
                crrInfo.RDBFieldType = readRdbFieldType;

                // The handle is reset to -1 before each lookup, so a lookup that assigns nothing
                // leaves -1 instead of the handle from the previous lookup.
                nameRdbHandle = -1;
                short writeRdbFieldType = -1;
                RDBAccess.GetHandle(crrInfo.ChannelName, RDBSelector.Write, ref nameRdbHandle, ref writeRdbFieldType, false);
                crrInfo.RDBWriteHandle = nameRdbHandle;

                nameRdbHandle = -1;
                short writedEUFieldType = -1;

                RDBAccess.GetHandle(crrInfo.ChannelName, RDBSelector.WritedEU, ref nameRdbHandle, ref writedEUFieldType, false);
                crrInfo.RDBWritedEUHandle = nameRdbHandle;
            }

            // Signal and Parameter entries copy RemoteIndex, LinkedName and ModelDataType from the
            // core setting that matches crrInfo.Name as a full path. If there is no match, those
            // fields are left unchanged.
            if (remoteType == Map.eRemoteType.Signal
                || remoteType == Map.eRemoteType.Parameter)
            {
                Model.MapInfo remoteInfo = ModelCore.GetSettingInfoByFullPath(crrInfo.Name);
                if (remoteInfo != null)
                {
                    crrInfo.RemoteIndex = remoteInfo.RemoteIndex;
                    crrInfo.LinkedName = remoteInfo.LinkedName;

                    crrInfo.ModelDataType = remoteInfo.ModelDataType;
                }
            }
            else if (remoteType == Map.eRemoteType.SystemGet
                || remoteType == Map.eRemoteType.SystemSet)
            {
                // System parameters get their remote index from the parameter name. Remote types
                // other than the four handled here leave the remote fields unchanged.
                crrInfo.RemoteIndex = ModelBasicInfo.GetSystemParameterIndexFromString(crrInfo.Name);
            }
        }
    }
}
