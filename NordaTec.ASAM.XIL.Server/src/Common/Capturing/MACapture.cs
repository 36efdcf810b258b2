/*
 * Adapts one data-log configuration of the MA port to the XIL capture interface. The setters write
 * variables, downsampling, retriggering and start/stop watchers into the shared config object.
 * Start picks the output file from the writer and registers the log with the port's data-log
 * manager; it starts the log at once unless the start trigger is a condition. Stop stops the log
 * and then releases it. State is worked out on each read from the config's log status and from a
 * count of start events taken from the first target's adapter. Once the capture is idle,
 * CaptureResult reads the written CSV file back and caches it until the next Start.
 */
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;
using NordaTec.ASAM.XIL.Server.Common.Duration;
using NordaTec.ASAM.XIL.Server.Common.Error;
using NordaTec.ASAM.XIL.Server.MAPort;
using NordaTec.TcNgi.Components.DataLog;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Implementation.Testbench.Common.Port;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Duration;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    internal class MACapture : ICapture
    {
        private ILog m_log = null;
        internal const string k_captureNamePrefix = "ADXCapture";
        /// <summary>
        /// Port that owns the data-log manager and the model lookup used to resolve variable and
        /// trigger paths; it is set to null on Dispose.
        /// </summary>
        private MAPort.MAPort m_maInstance;
        /// <summary>
        /// Data-log configuration that every setter writes into and that is passed to the manager
        /// on register, start, stop and release. Start events are matched against this instance.
        /// </summary>
        private cTALSATORConfig m_cTALSATORConfig;
        /// <summary>
        /// Cached result loaded from the log file on the first CaptureResult read; Start resets it
        /// to null so that the next read loads the new file.
        /// </summary>
        private ICaptureResult m_captureResult = null;
        private double m_lastdatatime = 0;

        public ICaptureResult CaptureResult {
            get {
                // Reading is allowed only while idle, so the log file is complete before it is
                // parsed.
                CheckState(CaptureState.eIDLE);

                if (m_cTALSATORConfig.Setting.LogFileCondition.FileFormat != FileFormat.eCSV)
                {
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name), "Support CSV format only");
                }
                if (m_captureResult == null)
                {
                    // The reader parses the file named in the config, which Start set from the
                    // writer.
                    MACaptureResultReader reader = new MACaptureResultReader(m_cTALSATORConfig.Setting.LogFileCondition.FileName, 0);
                    reader.Load(out m_captureResult);
                }
                return m_captureResult;

            }
        }

        public ulong Downsampling {
            get {
                // Converting to decimal lets % test divisibility for values such as 0.1 and 0.01
                // without binary rounding remainders.
                decimal interval = Convert.ToDecimal(m_cTALSATORConfig.Setting.LoggingCondition.Interval);
                decimal baseRate = Convert.ToDecimal(m_cTALSATORConfig.Setting.LoggingCondition.BaseRate);
                // The returned factor is adjusted, but the stored Interval itself is not changed
                // here.
                if (interval < baseRate)
                {
                    m_log?.LogMessage(LogLevel.eINFO, $"Log Name={m_cTALSATORConfig.DataLogName}: Logging interval cannot set less than baserate. It is changed to base rate:{interval}->{baseRate}", true);
                    interval = baseRate;
                }
                else if (interval % baseRate != 0)
                {
                    decimal lowerValidInterval = baseRate;
                    int i = 1;
                    // Steps up in multiples of baseRate until the first multiple at or above
                    // interval; subtracting one baseRate then gives the largest multiple below it.
                    // Example: interval 0.025 and baseRate 0.01 give 0.01, 0.02, 0.03, then 0.02,
                    // so the result is 2.
                    while (lowerValidInterval < interval)
                    {
                        lowerValidInterval = baseRate * i;
                        i++;
                    }
                    lowerValidInterval = lowerValidInterval - baseRate;
                    m_log?.LogMessage(LogLevel.eINFO, $"Log Name={m_cTALSATORConfig.DataLogName}: Logging interval must be multiple of model step interval. It is changed to closest smaller valid number:{interval}->{lowerValidInterval}", true);
                    interval = lowerValidInterval;
                }
                // For a whole multiple the result is exact, e.g. interval 0.05 and baseRate 0.01
                // give 5.
                return Convert.ToUInt64(interval / baseRate);
            }
            set {
                // Inverse of the getter: interval = baseRate × factor, e.g. 0.01 × 10 = 0.1.
                double downsample = m_cTALSATORConfig.Setting.LoggingCondition.BaseRate * value;
                m_cTALSATORConfig.Setting.LoggingCondition.Interval = downsample;
                double updateTime = 0.5;
                // UpdateTime stays at 0.5 unless the interval exceeds it, in which case it becomes
                // twice the interval. Example: 0.01 × 100 = 1.0 gives UpdateTime 2.0.
                if(updateTime < downsample)
                {
                    updateTime = downsample * 2;
                }
                m_cTALSATORConfig.Setting.LoggingCondition.UpdateTime = updateTime;
            }
        }

        public DurationUnit DurationUnit {
            get {
                throw new NotImplementedException();
            }

            set {
                throw new NotImplementedException();
            }
        }

        public long MinBufferSize {
            get {
                throw new NotImplementedException();
            }

            set {
                throw new NotImplementedException();
            }
        }

        public global::ASAM.XIL.Interfaces.Testbench.IPort Port {
            get
            {
                return m_maInstance;
            }
        }

        /// <summary>
        /// Exposes RepeatCount shifted down by one: a stored count of 1 reads as 0 and a stored
        /// count of 0 reads as -1. State compares StartTriggerCount against this value.
        /// </summary>
        public long Retriggering {
            get {
                long retrigging = m_cTALSATORConfig.Setting.StartCondition.RepeatCount;

                if (retrigging > -1)
                {
                    retrigging = retrigging - 1;
                    return retrigging;
                }
                throw TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_GET_RETRIGGERING();
            }
            set {
                // Changing the repeat count is only allowed while no log is armed or running.
                if (State != CaptureState.eIDLE)
                {
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_STATE();
                }
                long retrigging = value;
                // Accepts -1 and above and stores value + 1, so -1 becomes 0 and 2 becomes 3.
                // Convert.ToUInt32 throws OverflowException if the sum exceeds the uint range.
                if (retrigging > -2)
                {
                    retrigging = retrigging + 1;
                    m_cTALSATORConfig.Setting.StartCondition.RepeatCount = Convert.ToUInt32(retrigging);
                }
                else
                {
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_SET_RETRIGGERING();
                }
            }
        }

        public CaptureState State {
            get {
                // Statuses not matched below leave the capture reported as idle.
                CaptureState curState = CaptureState.eIDLE;
                
                switch (m_cTALSATORConfig.Status)
                {
                    case cTALSATORConfig.LogStatus.Waiting:
                        // Waiting means registered but not logging. It counts as finished only
                        // after at least one logging pass and once the start events received reach
                        // the Retriggering value. Example: with RepeatCount 1 (Retriggering 0),
                        // one start event and a positive LoggingCount give eFINISHED. Before any
                        // logging it reports eARMED.
                        if (m_cTALSATORConfig.LoggingCount > 0 && StartTriggerCount >= Retriggering)
                        {
                            curState = CaptureState.eFINISHED;
                        }
                        else
                        {
                            curState = CaptureState.eARMED;
                        }
                        break;
                    case cTALSATORConfig.LogStatus.UnRegistered:
                    case cTALSATORConfig.LogStatus.Error:
                        curState = CaptureState.eIDLE;
                        break;
                    case cTALSATORConfig.LogStatus.Logging:
                        curState = CaptureState.eRUNNING;
                        break;
                }
                return curState;
            }
        }

        public IList<string> Variables {
            get {
                // Returns a new list of the configured item log names, so changes to it do not
                // reach the config.
                List<string> loggedList = new List<string>();
                foreach(var item in m_cTALSATORConfig.Setting.ItemList)
                {
                    loggedList.Add(item.LogName);
                }
                return loggedList;
            }
            set {
                // Without a data-log manager the assignment is ignored and the current items are
                // kept.
                if (m_maInstance.DataLogManager != null)
                {
                    // Releases the registered log first, so that the item list is rebuilt on an
                    // unregistered config.
                    m_maInstance.DataLogManager.ReleaseDataLog(null, m_cTALSATORConfig);
                    m_cTALSATORConfig.Setting.ItemList.Clear();
                    foreach (string fullPath in value)
                    {

                        SettingInfo searchedSettingInfo = m_maInstance.ModelCore.GetSettingInfoByFullPath(fullPath);
                        if (searchedSettingInfo is object)
                        {
                            // A scalar path adds one item. An array adds one item per element: for
                            // Length 3 and RemoteIndex 10 it adds remote indices 10, 11 and 12
                            // with element indices 0, 1 and 2.
                            if (searchedSettingInfo.IsScalar)
                            {
                                m_maInstance.DataLogManager.SetLogDataItem(ref m_cTALSATORConfig, searchedSettingInfo);
                            }
                            else
                            {
                                string searchedName = ModelBasicInfo.GetNameExcludeArrayIndex(searchedSettingInfo.Name);
                                string searchedSigLabel = ModelBasicInfo.GetNameExcludeArrayIndex(searchedSettingInfo.SigLabel);
                                for (int i = 0; i < searchedSettingInfo.Length; i++)
                                {
                                    m_maInstance.DataLogManager.SetLogDataItem(ref m_cTALSATORConfig, m_maInstance.ModelCore.GetElementSettingInfo(searchedSettingInfo, searchedName, searchedSigLabel, searchedSettingInfo.RemoteIndex + i, i, string.Empty));
                                }
                            }
                        }
                        else
                        {
                            // A path with no exact match is treated as one element of an array.
                            // The parent is looked up and the starting index is read from the path
                            // to pick that single element.
                            SettingInfo searchedParentSettingInfo = m_maInstance.ModelCore.GetParentSettingInfoByFullPath(fullPath);
                            if(searchedParentSettingInfo is object)
                            {
                                string searchedName = ModelBasicInfo.GetNameExcludeArrayIndex(searchedParentSettingInfo.Name);
                                string searchedSigLabel = ModelBasicInfo.GetNameExcludeArrayIndex(searchedParentSettingInfo.SigLabel);
                                int startingIndex = ModelBasicInfo.GetRemoteStartingIndexByFullPath(fullPath);
                                m_maInstance.DataLogManager.SetLogDataItem(ref m_cTALSATORConfig, m_maInstance.ModelCore.GetElementSettingInfo(searchedParentSettingInfo, searchedName, searchedSigLabel, searchedParentSettingInfo.RemoteIndex + startingIndex, startingIndex, string.Empty));
                            }
                            else
                            {
                                // Items added for earlier paths in this assignment stay in the
                                // list when a later path is not found.
                                throw TestbenchPortExceptionFactory.Create_eCOMMON_VARIABLE_NOT_FOUND(fullPath);
                            }
                        }
                    }
                }
            }
        }

        public long StartTriggerCount { get; private set; }
        public IWatcher StartTriggerWatcher { get; private set; }
        public IWatcher StopTriggerWatcher { get; private set; }
        public IDuration StartTriggerDelay { get; private set; }
        public IDuration StopTriggerDelay { get; private set; }

        /// <summary>
        /// The first target must exist: First() throws InvalidOperationException on an empty
        /// TargetInfoList. The subscription made here is removed again in Dispose.
        /// </summary>
        public MACapture(ILog log, MAPort.MAPort portInstance, cTALSATORConfig config)
        {
            m_log = log;

            m_maInstance = portInstance;
            m_cTALSATORConfig = config;

            portInstance.DataLogManager.TargetInfoList.First().Adapter.StartEventHandler += Adapter_StartEventHandler;
            // Starts from a full trigger, the same mode that a zero-duration start watcher sets.
            m_cTALSATORConfig.Setting.StartCondition.StartMode = StartMode.eFULLTRIGGER;

        }

        public void ClearConfiguration()
        {
            // A running log is stopped and released before its items are cleared.
            if (State == CaptureState.eRUNNING)
            {
                Stop();
            }

            // Assigning an empty list releases the log and clears the configured items.
            Variables = new List<string>();

            StartTriggerWatcher = null;
            StartTriggerDelay = null;
            StopTriggerWatcher = null;
            StopTriggerDelay = null;

            // A factor of 1 sets Interval to BaseRate, and UpdateTime to 0.5 whenever BaseRate
            // does not exceed it.
            Downsampling = 1;
            m_lastdatatime = 0;

        }

        /// <summary>
        /// Is not available in XIL API for MA Port, but exist here
        /// </summary>
        /// <param name="watcher"></param>
        /// <param name="delay"></param>
        public void SetStartTrigger(IWatcher watcher, IDuration delay)
        {
            // A duration watcher is accepted only with Duration 0. It selects a full trigger with
            // no pre-trigger samples and a repeat count of 0.
            if (watcher is IDurationWatcher startTimeSpanDuration)
            {
                if (startTimeSpanDuration.Duration == 0d)
                {
                    m_cTALSATORConfig.Setting.StartCondition.StartMode = StartMode.eFULLTRIGGER;
                    m_cTALSATORConfig.Setting.StartCondition.PreTriggerCount = 0;
                    m_cTALSATORConfig.Setting.StartCondition.RepeatCount = 0;
                }
                else
                {
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED("XIL Server only supports starting from 0 as StartTrigger.");
                }
            }
            else if (watcher is IConditionWatcher startCondition)
            {
                // A condition is parsed into a signal path, a level and a slope direction. The
                // path must resolve to a model signal, which the manager then registers as the
                // start level-trigger item.
                if (!string.IsNullOrEmpty(startCondition.Condition))
                {
                    m_cTALSATORConfig.Setting.StartCondition.StartMode = StartMode.eLEVELTRIGGER;
                    MAPortConditionWatcher.GetSimpleSyntaxResult(startCondition, out string name, out double level, out bool isRising);
                    SettingInfo searchedSettingInfo = m_maInstance.ModelCore.GetSettingInfoByFullPath(name);

                    if (searchedSettingInfo is null)
                    {
                        throw TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_SET_TRIGGERCONDITION();
                    }

                    m_cTALSATORConfig.Setting.StartCondition.LevelTrigger.Level = level;
                    m_cTALSATORConfig.Setting.StartCondition.LevelTrigger.Slope = isRising ? SlopeMode.eRISING : SlopeMode.eFALLING;
                    m_maInstance.DataLogManager.SetStartLevelTriggerItem(ref m_cTALSATORConfig, searchedSettingInfo);
                }
                else
                {
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_SET_TRIGGERCONDITION();
                }
            }
            else
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED("XIL Server doesn't support the watcher.");
            }
            // Watcher and delay are recorded only after the config was updated without an
            // exception; the delay is kept as StartTriggerDelay only.
            StartTriggerWatcher = watcher;
            StartTriggerDelay = delay;
        }

        public void SetStartTriggerCondition(IWatcher triggerDefinition, double delay = 0)
        {
            // Wraps the numeric delay in a time-span duration and applies the same rules as
            // SetStartTrigger.
            SetStartTrigger(triggerDefinition, new DurationFactory().CreateTimeSpanDuration(delay));
        }

        /// <summary>
        /// Is not available in XIL API for MA Port, but exist here
        /// </summary>
        /// <param name="watcher"></param>
        /// <param name="delay"></param>
        public void SetStopTrigger(IWatcher watcher, IDuration delay)
        {
            // Unlike the start trigger, any duration is accepted here and becomes the stop-on-time
            // value, with the point trigger set to 0.
            if (watcher is IDurationWatcher)
            {
                m_cTALSATORConfig.Setting.StopCondition.StopMode = StopMode.eSTOPONTIME;
                m_cTALSATORConfig.Setting.StopCondition.SavePointTrigger = 0;
                m_cTALSATORConfig.Setting.StopCondition.SaveTimeTrigger = ((IDurationWatcher)watcher).Duration;
                
            }
            else if (watcher is IConditionWatcher stopCondition)
            {
                // Switches to a level-trigger stop and zeroes both save triggers, so only the
                // parsed condition ends the log.
                if (!string.IsNullOrEmpty(stopCondition.Condition))
                {
                    m_cTALSATORConfig.Setting.StopCondition.StopMode = StopMode.eSTOPONLEVELTRIGGER;
                    m_cTALSATORConfig.Setting.StopCondition.SavePointTrigger = 0;
                    m_cTALSATORConfig.Setting.StopCondition.SaveTimeTrigger = 0;
                    MAPortConditionWatcher.GetSimpleSyntaxResult(stopCondition, out string name, out double level, out bool isRising);
                    SettingInfo searchedSettingInfo = m_maInstance.ModelCore.GetSettingInfoByFullPath(name);

                    if (searchedSettingInfo is null)
                    {
                        throw TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_SET_TRIGGERCONDITION();
                    }

                    m_cTALSATORConfig.Setting.StopCondition.LevelTrigger.Level = level;
                    m_cTALSATORConfig.Setting.StopCondition.LevelTrigger.Slope = isRising ? SlopeMode.eRISING : SlopeMode.eFALLING;
                    m_maInstance.DataLogManager.SetStopLevelTriggerItem(ref m_cTALSATORConfig, searchedSettingInfo);
                }
                else
                {
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_SET_TRIGGERCONDITION();
                }
            }
            else
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED("XIL Server doesn't support the watcher.");
            }

            // Like the start trigger, these are stored only after the config was updated.
            StopTriggerWatcher = watcher;
            StopTriggerDelay = delay;
        }

        public void SetStopTriggerCondition(IWatcher triggerDefinition, double delay = 0)
        {
            // Wraps the numeric delay in a time-span duration and applies the same rules as
            // SetStopTrigger.
            SetStopTrigger(triggerDefinition, new DurationFactory().CreateTimeSpanDuration(delay));
        }

        public void Start(ICaptureResultWriter writer)
        {
            try
            {
                if (writer is null || m_maInstance.DataLogManager is null)
                {
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE(), "Cannot start this operation without writer or data log mannager");
                }

                // A memory writer gets a temporary CSV file in overwrite mode, which is the format
                // the CaptureResult getter can read back.
                if (writer is ICaptureResultMemoryWriter memoryWriter)
                {
                    m_cTALSATORConfig.Setting.LogFileCondition.FileName = ADXUtility.GetTempDataLogFilePath(m_maInstance.CalneNixConfig.DriverName, m_cTALSATORConfig.DataLogName, ".csv");
                    m_cTALSATORConfig.Setting.LogFileCondition.FileFormat = FileFormat.eCSV;
                    m_cTALSATORConfig.Setting.LogFileCondition.SaveMode = SaveMode.eOVERWRITE;
                }
                else if (writer is MACaptureResultWriter resultWriter)
                {
                    // Path and save mode come from the "path,flag" string parsed by
                    // MACaptureResultWriter; its format is CSV.
                    m_cTALSATORConfig.Setting.LogFileCondition.FileName = resultWriter.FilePath;
                    m_cTALSATORConfig.Setting.LogFileCondition.FileFormat = resultWriter.FileFormat;
                    m_cTALSATORConfig.Setting.LogFileCondition.SaveMode = resultWriter.SaveMode;
                }
                else if (writer is MACaptureResultMDFWriter MDFWriter)
                {
                    // An empty MDF file name falls back to a temporary .mdf path. Only overwrite
                    // is accepted.
                    m_cTALSATORConfig.Setting.LogFileCondition.FileName = string.IsNullOrEmpty(MDFWriter.FileName) ?
                            ADXUtility.GetTempDataLogFilePath(m_maInstance.CalneNixConfig.DriverName, m_cTALSATORConfig.DataLogName, ".mdf") :
                            MDFWriter.FileName;
                    m_cTALSATORConfig.Setting.LogFileCondition.FileFormat = FileFormat.eMDF;
                    if (MDFWriter.Overwrite)
                    {
                        m_cTALSATORConfig.Setting.LogFileCondition.SaveMode = SaveMode.eOVERWRITE;
                    }
                    else
                    {
                        throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name), "MDF format doesn't support appending datalog feature");
                    }
                    // The version is compared as a case-insensitive string, so "2.10" is rejected
                    // and "3.00" or "3.30" pass.
                    if (String.Compare(MDFWriter.Version, "3.00", true) < 0)
                    {
                        throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_MDF_VERSION_NOT_SUPPORTED(MDFWriter.Version), "Only support 3.00 or later");
                    }
                }
                else
                {
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE(), $"This component doesn't support the writer type: {writer.GetType()}");
                }

                // Without a condition start trigger the log runs once, so the repeat count is
                // forced to 0 and Retriggering then reads -1.
                if (StartTriggerWatcher is null || !(StartTriggerWatcher is IConditionWatcher))
                {
                    m_cTALSATORConfig.Setting.StartCondition.RepeatCount = 0; 
                }

                int error;

                // The start-event count and the cached result are reset before registering, so
                // State and CaptureResult reflect only this run.
                StartTriggerCount = 0;
                m_captureResult = null;

                error = m_maInstance.DataLogManager.RegisterDataLog(null, m_cTALSATORConfig);

                if(error < 0)
                {
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE(), $"Cannot register the data log. ErrorCode: {error}");
                }

                // Only non-condition triggers are started here. A condition trigger is left
                // registered and waiting (reported as eARMED) until the level trigger fires.
                if( StartTriggerWatcher is null || !(StartTriggerWatcher is IConditionWatcher) )
                { 
                    error = m_maInstance.DataLogManager.StartDataLog(null, m_cTALSATORConfig);

                    if (error < 0)
                    {
                        throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE(), $"Cannot start the data log. ErrorCode: {error}");
                    }
                }
            }
            catch(Exception e)
            {
                // Every failure, including the ones raised above, is logged as an error before it
                // is rethrown to the caller.
                m_log?.LogMessage(LogLevel.eERROR, "Exception happens in starting capture: " + e.Message, false);
                throw e;
            }
        }

        public void Stop()
        {
            try
            {
                if (m_maInstance.DataLogManager is null)
                {
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE(), "Cannot stop the capture without data log manager");
                }
                // The log is stopped before it is released; a negative return from either call
                // raises a stop error.
                if (m_maInstance.DataLogManager.StopDataLog(null, m_cTALSATORConfig) < 0)
                {
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE(), "Cannot stop the capture since there is not an available data log config");
                }
                if (m_maInstance.DataLogManager.ReleaseDataLog(null, m_cTALSATORConfig) < 0)
                {
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE(), "Cannot stop the capture since there is an error at releasing data log");
                }
            }
            catch (Exception e)
            {
                m_log?.LogMessage(LogLevel.eERROR, "Exception happens in stopping capture: " + e.Message, false);
                throw e;
            }

        }

        public void TriggerClientEvent(ulong eventId, string description)
        {
            throw new NotImplementedException();

        }

        private void CheckState(params CaptureState[] validStates)
        {
            // Passes when the current State equals any of the given states. Otherwise the failure
            // is logged as a warning and an invalid-state error is thrown.
            if (!Array.Exists(validStates, s => s == State))
            {
                string message = "It is invalid operation in this state: " + State.ToString();
                m_log?.LogMessage(LogLevel.eWARN, message, false);
                throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_STATE(), message);
            }
        }

        /// <summary>
        /// The adapter raises this for every config on the target, so only events for this
        /// capture's own config are counted toward State.
        /// </summary>
        private void Adapter_StartEventHandler(cTALSATORTarget target, cTALSATORConfig config)
        {
            if(config == m_cTALSATORConfig)
            {
                StartTriggerCount++;
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing once disposedValue is set.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Clearing stops and releases a running log before the event handler is
                    // unsubscribed and the config is removed from the first target.
                    ClearConfiguration();
                    if (m_maInstance.DataLogManager != null)
                    {
                        m_maInstance.DataLogManager.TargetInfoList.First().Adapter.StartEventHandler -= Adapter_StartEventHandler;
                        m_maInstance.DataLogManager.TargetInfoList.First().RemoveConfig(new List<cTALSATORConfig>() { m_cTALSATORConfig });
                    }
                    // After this the instance cannot be used: all members that read the config or
                    // the port would hit null.
                    m_maInstance = null;
                    m_cTALSATORConfig = null;
                    m_captureResult = null;
                    m_log = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
