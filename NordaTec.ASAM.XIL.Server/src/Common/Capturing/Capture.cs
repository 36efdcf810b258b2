/*
 * Exposes a test-bench capture on top of an MA port's data-logging engine. Every setting read or
 * written through the capture interface maps onto one logging config object, and the port's data
 * log manager registers, starts, stops and releases that config. Configuration comes first
 * (variables, downsampling, start and stop triggers, retrigger count). Start then picks file name,
 * format and save mode from the writer type and hands the config to the manager, and Stop halts
 * and releases it. State is not stored; it is derived from the config's log status, its logging
 * count and a start counter fed by the adapter's start event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NordaTec.ASAM.XIL.Server.Common.Duration;
using NordaTec.ASAM.XIL.Server.Common.Error;
using NordaTec.ASAM.XIL.Server.Common.VariableRef;
using NordaTec.ASAM.XIL.Server.MAPort;
using NordaTec.TcNgi.Components.DataLog;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.Duration;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using ASAM.XIL.Interfaces.Testbench;
using Model;
using System.Diagnostics;
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    internal class Capture : ICapture, IDisposable
    {
        private readonly ICapturablePort port;
        /// <summary>
        /// The task name is used to label results loaded by CaptureResult and appears in the
        /// restart error trace.
        /// </summary>
        private readonly ITaskInfo taskInfo;

        private CaptureResultWriterBase writer;

        private ILog m_log;
        internal const string k_captureNamePrefix = "ADXCapture";
        private MAPort.MAPort m_maInstance;
        /// <summary>
        /// This config is passed by reference into the manager's item and trigger setters, so those
        /// calls may replace the object this field holds.
        /// </summary>
        private cTALSATORConfig m_cTALSATORConfig;
        private ICaptureResult m_captureResult;
        private double m_lastdatatime = 0;
        public Capture(ILog log, MAPort.MAPort portInstance, cTALSATORConfig config, ITaskInfo taskInfo)
        {
            m_log = log;
            m_maInstance = portInstance;
            m_cTALSATORConfig = config;
            this.taskInfo = taskInfo;
            // First() throws when the target list is empty, so the port must already have a target
            // when a capture is built; Dispose removes this subscription again.
            portInstance.DataLogManager.TargetInfoList.First().Adapter.StartEventHandler += Adapter_StartEventHandler;

            // Default start mode: logging begins as soon as StartDataLog runs, until
            // SetStartTrigger installs a condition trigger.
            m_cTALSATORConfig.Setting.StartCondition.StartMode = StartMode.Immediately;
        }


        #region ICapture interface implementation
        public ICaptureResult CaptureResult
        {
            get
            {
                // Reading is allowed only while State is INITIALIZED, which it reports for an
                // unregistered or failed log, so the file is not read while logging is configured
                // or running.
                CheckState(CaptureState.INITIALIZED);
                // Only CSV files can be parsed back; MDF recordings cannot be read through this
                // property.
                if (m_cTALSATORConfig.Setting.LogFileCondition.FileFormat != FileFormat.Csv)
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name), "Support CSV format only");
                // The loaded result is cached until the next Start, which discards it so the new
                // recording is loaded on the next read.
                if (m_captureResult == null)
                {
                    // Reads the file named in the config, which Start set from the writer, and
                    // tags the result with the task name.
                    var csvreader = new CaptureResultReader(taskInfo.Name, m_cTALSATORConfig.Setting.LogFileCondition.FileName, 0d);
                    csvreader.Load(out m_captureResult);
                }

                return m_captureResult;
            }
        }

        public ulong Downsampling
        {
            get
            {
                // Downsampling is derived rather than stored: it is the configured interval
                // divided by the base rate, after the interval is snapped to a whole multiple of
                // the base rate. Decimal avoids binary rounding in the remainder test below.
                decimal interval = Convert.ToDecimal(m_cTALSATORConfig.Setting.LoggingCondition.Interval);
                decimal baseRate = Convert.ToDecimal(m_cTALSATORConfig.Setting.LoggingCondition.BaseRate);

                // An interval below the base rate is raised to it, e.g. interval 0.0005 with base
                // rate 0.001 becomes 0.001 and the result is 1; only the local copy changes, so
                // the warning repeats on every read.
                if (interval < baseRate)
                {
                    m_log?.LogMessage(LogLevel.WARNING, $"Log Name={m_cTALSATORConfig.DataLogName}: Logging interval cannot set less than baserate. It is changed to base rate:{interval}->{baseRate}", true);
                    interval = baseRate;
                }
                else if (interval % baseRate != 0)
                {
                    // Walks multiples of the base rate until one reaches the interval, then steps
                    // back one. With base rate 0.001 and interval 0.0025, closestTime goes 0.001,
                    // 0.001, 0.002, 0.003; the loop ends, subtracting gives 0.002, and the getter
                    // returns 2.
                    decimal closestTime = baseRate;
                    int n = 1;
                    //find out the closest time which is larger than interval
                    while (closestTime < interval)
                    {
                        closestTime = baseRate * n;
                        n += 1;
                    }
                    //get the closest smaller time
                    closestTime -= baseRate;

                    m_log?.LogMessage(LogLevel.WARNING, $"Log Name={m_cTALSATORConfig.DataLogName}: Logging interval must be multiple of model step interval. It is changed to closest smaller valid number:{interval}->{closestTime}", true);

                    interval = closestTime;
                }
                // Convert.ToUInt64 rounds the quotient to the nearest integer; after the snapping
                // above it is already whole.
                return Convert.ToUInt64(interval / baseRate);
            }
            set
            {
                // The interval becomes base rate times the factor, e.g. base rate 0.01 and value 5
                // give 0.05.
                var interval = m_cTALSATORConfig.Setting.LoggingCondition.BaseRate * value;
                m_cTALSATORConfig.Setting.LoggingCondition.Interval = interval;

                // UpdateTime is 0.5 unless the interval exceeds it, in which case it is twice the
                // interval: value 100 at base rate 0.01 gives interval 1 and UpdateTime 2.
                double showInterval = 0.5;
                if (showInterval < interval)
                    showInterval = interval * 2;
                m_cTALSATORConfig.Setting.LoggingCondition.UpdateTime = showInterval;
            }
        }

        /// <summary>
        /// Neither duration unit nor minimum buffer size can be read or set; every access throws
        /// NotSupportedException.
        /// </summary>
        public DurationUnit DurationUnit { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public long MinBufferSize { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }


        /// <summary>
        /// Returns the MA port passed to the constructor; it is null after Dispose.
        /// </summary>
        public IPort Port
        {
            get { return m_maInstance; }
        }

        public long Retriggering { 
            get 
            {
                // The stored repeat count holds the retrigger value plus one (see the setter), so
                // one is subtracted: a stored 1 reads back as 0 retriggers and a stored 0 as -1.
                long repeat = m_cTALSATORConfig.Setting.StartCondition.RepeatCount;

                //+1 since one trigger will be triggered after first run
                if (repeat + 1 > 0)
                {
                    repeat -= 1;
                    return repeat;
                }
                else
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_GET_RETRIGGERING();
            }
            set 
            {
                // The value can only change while State is INITIALIZED; once the log is
                // configured, started or stopped, setting it throws.
                if (State != CaptureState.INITIALIZED)
                {
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_STATE();
                }

                long repeat = value;
                // Values down to -1 are accepted and stored shifted by one: -1 becomes 0, 0
                // becomes 1 and 3 becomes 4; anything below -1 throws. Start later forces the
                // count back to 0 unless the start trigger is a condition watcher.
                if (repeat > -2)
                {
                    // the first trigger + retrigger + 1 for covering runtime for retriggering
                    repeat += 1;
                    m_cTALSATORConfig.Setting.StartCondition.RepeatCount = Convert.ToUInt32(repeat);
                }
                else
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_SET_RETRIGGERING();
            } 
        }

        public CaptureState State
        {
            get
            {
                // Maps the engine's log status onto XIL capture states; any status not listed
                // below is reported as INITIALIZED.
                var state = CaptureState.INITIALIZED;
                switch (m_cTALSATORConfig.Status)
                {
                    case cTALSATORConfig.LogStatus.Waiting:
                        // A waiting log that has already recorded, and has seen at least as many
                        // start events as Retriggering reports, counts as STOPPED; otherwise it is
                        // waiting for its trigger and counts as CONFIGURED. With Retriggering 0,
                        // one start event after some logging yields STOPPED.
                        if (m_cTALSATORConfig.LoggingCount > 0 && StartTriggerCount >= Retriggering)
                            state = CaptureState.STOPPED;
                        else
                            state = CaptureState.CONFIGURED;
                        break;
                    case cTALSATORConfig.LogStatus.UnRegistered:
                    case cTALSATORConfig.LogStatus.Error:
                        state = CaptureState.INITIALIZED;
                        break;
                    case cTALSATORConfig.LogStatus.Logging:
                        state = CaptureState.STARTED;
                        break;
                    default:
                        break;
                }
                return state;
            }
        }

        [Obsolete("This method is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public IList<string> Variables
        {
            get
            {
                // Legacy string view over Variables2: reading returns the variable names, and
                // writing wraps each name as a raw-representation reference and goes through the
                // Variables2 setter.
                return Variables2.Select(x => x.VariableName).ToList();
            }

            set
            {
                Variables2 = value.Select(x => (IVariableRef)new GenericVariableRef(x, ValueRepresentation.Raw)).ToList();
            }
        }

        public IList<IVariableRef> Variables2
        {
            get
            {
                // Builds a new list from the config's item list on every read, so changes to the
                // returned list do not reach the config; only the setter changes the logged items.
                List<IVariableRef> results = new List<IVariableRef>();
                foreach (var item in m_cTALSATORConfig.Setting.ItemList)
                    results.Add(new GenericVariableRef(item.LogName, ValueRepresentation.Raw));
                return results;
            }
            set
            {
                // Without a data log manager the assignment has no effect and the old item list
                // stays.
                if (m_maInstance.DataLogManager != null)
                {
                    // Any registered log is released first, then the list is rebuilt from scratch.
                    // Names are added in order, so if a later name is unknown, the exception
                    // leaves the earlier ones already in the list.
                    m_maInstance.DataLogManager.ReleaseDataLog(null, m_cTALSATORConfig);
                    m_cTALSATORConfig.Setting.ItemList.Clear();

                    var varfullpathlist = value.Select(x => x.VariableName);
                    foreach (var varname in varfullpathlist)
                    {

                        // Each name is tried first as a full variable path: a scalar adds one item
                        // and an array adds all of its elements.
                        var si = m_maInstance.ModelCore.GetSettingInfoByFullPath(varname);
                        if (si != null)
                        {
                            if (si.IsScalar)
                            {
                                m_maInstance.DataLogManager.SetLogDataItem(ref m_cTALSATORConfig, si);
                            }
                            else
                            {
                                //Behavior: if input variable name is map name, get all array. Or get the exactly array element from array variable name
                                string mapName = ModelBasicInfo.GetNameExcludeArrayIndex(si.Name);
                                string mapsiglable = ModelBasicInfo.GetNameExcludeArrayIndex(si.SigLabel);
                                //get all array
                                for (int i = 0; i < si.Length; i++)
                                {
                                    // Element i uses remote index RemoteIndex + i and local index
                                    // i; an array of length 4 at remote index 10 adds elements at
                                    // remote 10 to 13.
                                    m_maInstance.DataLogManager.SetLogDataItem(ref m_cTALSATORConfig, m_maInstance.ModelCore.GetElementSettingInfo(si, mapName, mapsiglable, si.RemoteIndex + i, i, string.Empty));
                                }
                            }
                        }
                        else
                        {
                            // A name that is not itself a variable is retried as one element of an
                            // array. The parent array is looked up and the element offset is
                            // parsed from the path, so only that single element is logged.
                            var psi = m_maInstance.ModelCore.GetParentSettingInfoByFullPath(varname);
                            if (psi != null)
                            {
                                //Behavior: if input variable name is map name, get all array. Or get the exactly array element from array variable name
                                string mapName = ModelBasicInfo.GetNameExcludeArrayIndex(psi.Name);
                                string mapsiglable = ModelBasicInfo.GetNameExcludeArrayIndex(psi.SigLabel);
                                int offset = ModelBasicInfo.GetRemoteStartingIndexByFullPath(varname);
                                // For an element at offset 2 of an array at remote index 10, the
                                // item gets remote index 12 and local index 2.
                                m_maInstance.DataLogManager.SetLogDataItem(ref m_cTALSATORConfig, m_maInstance.ModelCore.GetElementSettingInfo(psi, mapName, mapsiglable, psi.RemoteIndex + offset, offset, string.Empty));
                            }
                            else
                                throw TestbenchPortExceptionFactory.Create_eCOMMON_VARIABLE_NOT_FOUND(varname);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts start events received for this config since the last Start; State compares it
        /// with Retriggering.
        /// </summary>
        public long StartTriggerCount { get; private set; }

        /// <summary>
        /// Returns the start trigger watcher that is connected to this capture component.
        /// </summary>
        public IWatcher StartTriggerWatcher { get; private set; }
        /// <summary>
        /// Returns the stop trigger watcher that is connected to this capture component.
        /// </summary>
        public IWatcher StopTriggerWatcher { get; private set; }
        /// <summary>
        /// Returns the start trigger delay that is connected to this capture component.
        /// </summary>
        public IDuration StartTriggerDelay { get; private set; }
        /// <summary>
        /// Returns the stop trigger delay that is connected to this capture component.
        /// </summary>
        public IDuration StopTriggerDelay { get; private set; }

        /// <summary>
        /// Discarding fetched data is not supported; both accessors throw.
        /// </summary>
        public bool DiscardFetchedData
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void ClearConfiguration()
        {
            // A running capture is stopped first, which also releases the data log.
            if (State == CaptureState.STARTED)
                this.Stop();

            this.Variables.Clear();
            // Assigning an empty list releases the data log and empties the item list through the
            // Variables2 setter.
            Variables2 = new List<IVariableRef>();
            StartTriggerWatcher = null;
            StartTriggerDelay = null;
            StopTriggerWatcher = null;
            StopTriggerDelay = null;
            // A factor of 1 sets the logging interval to the base rate and resets UpdateTime as
            // the Downsampling setter computes it.
            this.Downsampling = 1;
            m_lastdatatime = 0;

        }

        public void SetStartTrigger(IWatcher watcher, IDuration delay)
        {
            // Only two watcher kinds are accepted. A duration watcher is accepted only with a
            // duration of zero, meaning start immediately with no pre-trigger samples and no
            // repeats.
            if (watcher is IDurationWatcher)
            {
                if(((IDurationWatcher)watcher).Duration == 0)
                {
                    m_cTALSATORConfig.Setting.StartCondition.StartMode = StartMode.Immediately;
                    m_cTALSATORConfig.Setting.StartCondition.PreTriggerCount = 0;
                    m_cTALSATORConfig.Setting.StartCondition.RepeatCount = 0;
                }
                else
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED("XIL Server only supports starting from 0 as StartTrigger.");
            }
            else if (watcher is IConditionWatcher)
            {
                // A condition watcher switches to a level trigger on one variable. The condition
                // is parsed into a variable name, a level and a syntax flag, and the variable must
                // resolve to a model setting or the call throws.
                if (!string.IsNullOrEmpty(((IConditionWatcher)watcher).Condition))
                {
                    m_cTALSATORConfig.Setting.StartCondition.StartMode = StartMode.ChannelConditionLevelTrigger;

                    string varname;
                    double level;
                    bool hasSimpleSyntax;
                    MAPortConditionWatcher.GetSimpleSyntaxResult((IConditionWatcher)watcher, out varname, out level, out hasSimpleSyntax);
                    var si = m_maInstance.ModelCore.GetSettingInfoByFullPath(varname);
                    if (si == null)
                        throw TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_SET_TRIGGERCONDITION();
                    m_cTALSATORConfig.Setting.StartCondition.LevelTrigger.Level = level;
                    // The slope follows the parser's flag: Falling when it reports simple syntax,
                    // Rising otherwise.
                    m_cTALSATORConfig.Setting.StartCondition.LevelTrigger.Slope = (hasSimpleSyntax ? (SlopeMode.Falling) : (SlopeMode.Rising));
                    m_maInstance.DataLogManager.SetStartLevelTriggerItem(ref m_cTALSATORConfig, si);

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

            // Watcher and delay are recorded only after the config was updated without error; the
            // delay is kept on the property and is not written into the config here. Start reads
            // StartTriggerWatcher to choose between starting at once and waiting for the level
            // trigger.
            StartTriggerWatcher = watcher;
            StartTriggerDelay = delay;
        }

        [Obsolete("This method is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public void SetStartTriggerCondition(IWatcher triggerDefinition, double delay = 0)
        {
            // Legacy overload: the numeric delay is wrapped into a time-span duration and passed
            // to SetStartTrigger.
            var df = new DurationFactory();
            SetStartTrigger(triggerDefinition, df.CreateTimeSpanDuration(delay));
        }

        public void SetStopTrigger(IWatcher watcher, IDuration delay)
        {
            // Unlike the start trigger, any duration is accepted here. The log stops on time, with
            // the watcher's duration as the save-time trigger and the point trigger cleared.
            if (watcher is IDurationWatcher)
            {
                m_cTALSATORConfig.Setting.StopCondition.StopMode = StopMode.Timed;
                m_cTALSATORConfig.Setting.StopCondition.SavePointTrigger = 0;
                m_cTALSATORConfig.Setting.StopCondition.SaveTimeTrigger = ((IDurationWatcher)watcher).Duration;
            }
            else if (watcher is IConditionWatcher)
            {
                // A condition stop trigger clears both the time and point triggers and uses a
                // level trigger on the parsed variable, with the same slope rule as the start
                // trigger.
                if (!string.IsNullOrEmpty(((IConditionWatcher)watcher).Condition))
                {
                    m_cTALSATORConfig.Setting.StopCondition.StopMode = StopMode.ChannelConditionLevelTrigger;
                    m_cTALSATORConfig.Setting.StopCondition.SavePointTrigger = 0;
                    m_cTALSATORConfig.Setting.StopCondition.SaveTimeTrigger = 0;
                    string varname;
                    double level;
                    bool hasSimpleSyntax;
                    MAPortConditionWatcher.GetSimpleSyntaxResult(((IConditionWatcher)watcher), out varname, out level, out hasSimpleSyntax);
                    var si = m_maInstance.ModelCore.GetSettingInfoByFullPath(varname);
                    if (si == null)
                        throw TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_SET_TRIGGERCONDITION();
                    m_cTALSATORConfig.Setting.StopCondition.LevelTrigger.Level = level;
                    m_cTALSATORConfig.Setting.StopCondition.LevelTrigger.Slope = (hasSimpleSyntax ? (SlopeMode.Falling) : (SlopeMode.Rising));
                    m_maInstance.DataLogManager.SetStopLevelTriggerItem(ref m_cTALSATORConfig, si);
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

            // Recorded only after the config update succeeded.
            StopTriggerWatcher = watcher;
            StopTriggerDelay = delay;
        }

        [Obsolete("This method is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public void SetStopTriggerCondition(IWatcher triggerDefinition, double delay = 0)
        {
            // Legacy overload that wraps the numeric delay into a time-span duration.
            var df = new DurationFactory();
            SetStopTrigger(triggerDefinition, df.CreateTimeSpanDuration(delay));
        }

        public void Start(ICaptureResultWriter writer)
        {
            try
            {
                m_log?.LogMessage(LogLevel.DETAIL, $"Calling {MethodBase.GetCurrentMethod().Name}");
                // A running capture must be stopped before it can be started again.
                if (State == CaptureState.STARTED)
                {
                    Trace.TraceError($"Cannot restart running capture for task '{taskInfo.Name}'. Please stop it first.");

                    throw TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE();
                }
                if (writer == null || m_maInstance.DataLogManager == null)
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE(), "Cannot start this operation without writer or data log mannager");
                // The writer type decides where and how the log is written. An in-memory writer
                // gets a temporary CSV file named from the driver and data log names, overwritten
                // on each start, so CaptureResult can parse it back.
                if (writer is ICaptureResultMemoryWriter)
                {
                    m_cTALSATORConfig.Setting.LogFileCondition.FileName = ADXUtility.GetTempDataLogFilePath(m_maInstance.CalneNixConfig.DriverName, m_cTALSATORConfig.DataLogName, ".csv");
                    m_cTALSATORConfig.Setting.LogFileCondition.FileFormat = FileFormat.Csv;
                    m_cTALSATORConfig.Setting.LogFileCondition.SaveMode = SaveMode.Overwrite;
                }
                else if (writer is CaptureResultWriter)
                {
                    // A file writer supplies its own path, format and save mode.
                    var csvwriter = (CaptureResultWriter)writer;
                    m_cTALSATORConfig.Setting.LogFileCondition.FileName = csvwriter.FilePath;
                    m_cTALSATORConfig.Setting.LogFileCondition.FileFormat = csvwriter.FileFormat;
                    m_cTALSATORConfig.Setting.LogFileCondition.SaveMode = csvwriter.SaveMode;

                }
                else if (writer is CaptureResultMDFWriter)
                {
                    var mdfwriter = (CaptureResultMDFWriter)writer;
                    // An MDF writer without a file name gets a temporary .mdf path; appending is
                    // refused, so only overwrite is accepted.
                    m_cTALSATORConfig.Setting.LogFileCondition.FileName = string.IsNullOrEmpty(mdfwriter.FileName) ? ADXUtility.GetTempDataLogFilePath(m_maInstance.CalneNixConfig.DriverName, m_cTALSATORConfig.DataLogName, ".mdf") : mdfwriter.FileName;
                    m_cTALSATORConfig.Setting.LogFileCondition.FileFormat = FileFormat.Mdf;
                    if (mdfwriter.Overwrite)
                        m_cTALSATORConfig.Setting.LogFileCondition.SaveMode = SaveMode.Overwrite;
                    else
                        throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name), "MDF format doesn't support appending datalog feature");
                    // The version check is a case-insensitive string comparison, so "2.10" is
                    // rejected and "3.30" accepted.
                    if (String.Compare(mdfwriter.Version, "3.00", true) < 0)
                        throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_MDF_VERSION_NOT_SUPPORTED(mdfwriter.Version), "Only support version 3.00 or later");
                }
                else
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE(), String.Format("This component doesn't support the writer type: {0}", ((Object)writer).GetType()));

                //Only use infinite repeat for static condition
                if (StartTriggerWatcher == null || !(StartTriggerWatcher is IConditionWatcher))
                    m_cTALSATORConfig.Setting.StartCondition.RepeatCount = 0;
                // Resetting the counter makes State count only the start events of this run.
                // Dropping the cached result makes the next CaptureResult read load the new file.
                StartTriggerCount = 0;
                m_captureResult = null;

                // Registration hands the config to the data log manager; a negative return code is
                // turned into a start failure that carries that code.
                int retsult = m_maInstance.DataLogManager.RegisterDataLog(null, m_cTALSATORConfig);
                if (retsult < 0)
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE(), String.Format("Cannot register the data log. ErrorCode: {0}", retsult));

                // With a condition start trigger the log is only registered, and starting is left
                // to the level trigger; otherwise it starts right away. When the start call is
                // skipped, retsult still holds the non-negative registration code, so the next
                // check passes.
                if (StartTriggerWatcher == null || !(StartTriggerWatcher is IConditionWatcher))
                    retsult = m_maInstance.DataLogManager.StartDataLog(null, m_cTALSATORConfig);
                if (retsult < 0)
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE(), String.Format("Cannot start the data log. ErrorCode: {0}", retsult));
            }
            catch (Exception ex)
            {
                // Every failure is logged and rethrown unchanged, so callers see the original
                // exception type and stack.
                m_log?.LogMessage(LogLevel.ERROR, "Exception happens in starting capture: " + ex.Message);
                throw;
            }
        }

        public void Stop()
        {
            try
            {
                m_log?.LogMessage(LogLevel.DETAIL, $"Calling {MethodBase.GetCurrentMethod().Name}");
                if (m_maInstance.DataLogManager == null)
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE(), "Cannot stop the capture without data log manager");

                // Logging is halted before the registration is released; either step returning a
                // negative code becomes a stop failure.
                if (m_maInstance.DataLogManager.StopDataLog(null, m_cTALSATORConfig) < 0)
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE(), "Cannot stop the capture since there is not an available data log config");
                if (m_maInstance.DataLogManager.ReleaseDataLog(null, m_cTALSATORConfig) < 0)
                    throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE(), "Cannot stop the capture since there is an error at releasing data log");
            }
            catch (Exception ex)
            {
                // Logged and rethrown as in Start.
                m_log?.LogMessage(LogLevel.ERROR, "Exception happens in stopping capture: " + ex.Message);
                throw;
            }
        }
        #endregion
        #region private

        /// <summary>
        /// Client events are not supported; every call throws.
        /// </summary>
        public void TriggerClientEvent(ulong eventId, string description)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Logs the current state and throws an invalid-state error unless State is one of the
        /// given states.
        /// </summary>
        private void CheckState(params CaptureState[] validStates)
        {
            if (!validStates.Contains(State))
            {
                string msg = "It is invalid operation in this state: " + State.ToString();
                m_log?.LogMessage(LogLevel.NORMAL, msg);
                throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_STATE(), msg);
            }
        }

        private void Adapter_StartEventHandler(cTALSATORTarget target, cTALSATORConfig config)
        {
            // Only start events raised for this capture's own config are counted, since the first
            // target's adapter can report events for other configs on that target.
            if (config == m_cTALSATORConfig)
                StartTriggerCount++;
        }

        #endregion
        #region disposable
        #region IDisposable Support
        private bool disposedValue = false; // 偵測多餘的呼叫

        /// <summary>
        /// Runs once: it clears the configuration (stopping and releasing a running log), detaches
        /// the start-event handler, removes the config from the first target and drops the
        /// references. After that, Port returns null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ClearConfiguration();

                    if (m_maInstance.DataLogManager != null)
                    {
                        m_maInstance.DataLogManager.TargetInfoList.First().Adapter.StartEventHandler -= Adapter_StartEventHandler;
                        m_maInstance.DataLogManager.TargetInfoList.First().RemoveConfig(new List<cTALSATORConfig>() { m_cTALSATORConfig });
                    }
                    m_maInstance = null;
                    m_cTALSATORConfig = null;
                    m_captureResult = null;
                    m_log = null;
                }

                disposedValue = true;
            }
        }

        // 加入這個程式碼的目的在正確實作可處置的模式。
        public void Dispose()
        {
            // 請勿變更這個程式碼。請將清除程式碼放入上方的 Dispose(bool disposing) 中。
            Dispose(true);
        }
        #endregion

        #endregion
    }
}
