using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Net;
using System.Runtime.InteropServices;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;

using TorveVia.Interface.Common;
using TorveVia.Interface.Enum;
using TorveVia.Interface.Enum.Log;
using TorveVia.Interface.Enum.DirXfer;
using TorveVia.Interface.Enum.MAPort;
using TorveVia.Interface.MAPort;
using TorveVia.Interface.Common.MetaInfo;
using TorveVia.Interface.Enum.MetaInfo;
using TorveVia.Interface.Common.ValueContainer;
using TorveVia.Interface.Enum.ValueContainer;
using TorveVia.Implementation.TestBench.Common.MetaInfo;
using TorveVia.Implementation.TestBench.Common.Error;
using TorveVia.Properties;
using TorveVia.calneNixCommon;
using TorveVia.ADXProject;

using Model;

using NordaTec.TcNgi.Components.Common;
using NordaTec.TcNgi.Components.ModelAccessor;
using NordaTec.TcNgi.Components.Utility;

namespace TorveVia.MAPort
{
    /// <summary>
    /// Port that accesses the ADX DSP target.
    /// </summary>
    internal class ADXMAPort : IADXMAPort, IADXDSPAccessor, IADXTelnetAccessor
    {
        //*************************************************************
        //          Constants, Enums, Delegates
        //*************************************************************
        private static readonly object m_modelNotifyEventSyncObj = new object();
        private const int k_comunregisteredException = unchecked((int)0x80040154);
        private const int k_comunspecifiedException = unchecked((int)0x80004005);
        private const string k_task_suffix = "_ms";
        private const int k_contAttribCount = 1011010027;
        private readonly int[] k_task_RateList = new int[] { 1, 2, 5, 10, 100, 1000 };

        //*************************************************************
        //          Private Members
        //*************************************************************
        /// <summary>
        /// Internal State.
        /// </summary>
        private MAPortState _state = MAPortState.Stopped;

        private ILog m_log = null;
        private IDirXferManager m_dirXferManager = null;

        private Dictionary<string, ITaskInfo> m_taskInfoList;

        // To detect redundant calls
        private bool disposedValue = false;

        //*************************************************************
        //          Constructors
        //*************************************************************
        /// <summary>
        /// MAPort constructor.
        /// </summary>
        /// <param name="name">Port name.</param>
        public ADXMAPort(string name)
        {
            // The state field already starts as Stopped, so this call raises no
            // StatusChangedEvent.
            Name = name;

            // The default state should be Stopped.
            UpdateState(ExecMode.Halt);
        }

        //*************************************************************
        //          Events
        //*************************************************************
        #region Events
        /// <summary>
        /// The Event is called when the ADX notify something to Testbench.
        /// </summary>
        public event NotifyEventHandler NotifyEvent;

        /// <summary>
        /// The Event is called when the state is changed.
        /// </summary>
        public event StatusChangedEventHandler StatusChangedEvent;

        /// <summary>
        /// The Event is called when a TSW file is transferred.
        /// </summary>
        public event DirXferStatusChangedEventHandler DirXferStatusChangedEvent;

        /// <summary>
        /// The Event is called when model parameters are updated.
        /// </summary>
        public event ModelAccessorModelParameterUpdatedEventHandler MAModelParameterUpdatedEvent;
        #endregion

        //*************************************************************
        //          Public Properties
        //*************************************************************
        /// <summary>
        /// Indicates ModelCore instance to be used in ADXMAPort
        /// </summary>
        public Core ModelCore { get; set; }

        /// <summary>
        /// Indicates ADXDSPAccessor instance to be used in ADXMAPort
        /// </summary>
        internal ADXDSPAccessor DSPAccessor { get; private set; }

        /// <summary>
        /// Indicates ADXTelnetAccessor instance to be used in ADXMAPort
        /// </summary>
        internal ADXTelnetAccessor TelnetAccessor { get; private set; }

        //*************************************************************
        //          Public Methods
        //*************************************************************
        #region Operations
        /// <summary>
        /// This interface sets other port configuration.
        /// </summary>
        /// <param name="config">The port configuration</param>
        public void Configure(IADXConfiguration config, bool forceConfig)
        {
            ADXConfiguration = config;

            // The previous SMIO representation is destroyed before the new accessor replaces it.
            // The old accessor's event handlers are not removed here.
            if (DSPAccessor != null)
            {
                DSPAccessor.DestructSMIORep();
            }

            //Initialize DSP Accessor class
            DSPAccessor = new ADXDSPAccessor(m_log, config);

            if (TelnetAccessor != null)
            {
                TelnetAccessor.Disconnect();
            }
            // CreateAdxTelnetAccessor reads m_log.LogFilePath without a null check, so Init must
            // have run before Configure.
            CreateAdxTelnetAccessor(config);

            var modelPath = Path.Combine(ADXConfiguration.LocalModelFolderPath,
                ADXConfiguration.RTModuleName);
            m_log?.LogMessage(LogLevel.Info, "Model Path: " + modelPath);

            try
            {
                // Prepare Flatfile Xfer list
                m_dirXferManager.LoadConfiguration(
                    Path.Combine(ADXConfiguration.LocalModelFolderPath,
                    "FolderTransferSetup.xml"));

                // Generate Flatfile Xfer list
                m_dirXferManager.GenerateXferList();
            }
            catch (Exception exception)
            {
                m_log?.LogMessage(LogLevel.Error,
                    "Failed to generate xfer list:" + exception.ToString());
            }

            // Checks the IP address of the server.
            IPAddress ipAddress;
            if (!IPAddress.TryParse(ADXConfiguration.RemoteServer, out ipAddress))
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_PORT_SETTING(
                    null, string.Format(@"IPAddress is wrong format: {0}",
                    ADXConfiguration.RemoteServer));
            }
            // Check if rtmdoule exists
            else if (!File.Exists(modelPath))
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_FILE_NOT_FOUND(
                    null, modelPath);
            }

            // Check if the ModelCore is already initialized or not.
            if (ModelCore == null)
            {
                var message = "Initialize is not called.";
                m_log?.LogMessage(LogLevel.Error, message);
                throw TestbenchPortExceptionFactory.Create_eCOMMON_PORT_NOT_AVAILABLE(
                    null, message);
            }

            // Checks signals count
            int receivedSignalsCount = 0;
            // A true result means the model exceeds the signal limit. This aborts Configure before
            // anything touches the target, and a dialog is shown unless the configuration is
            // Silent.
            if (ModelCore.CheckSignalMaximumCount(out receivedSignalsCount))
            {
                var message = string.Format(Resources.ERROR_EXCEEDSIGNALCOUNT,
                    receivedSignalsCount, ModelCore.SignalMaxCount);
                m_log?.LogMessage(LogLevel.Error, message);
                if (!ADXConfiguration.Silent)
                {
                    MessageBox.Show(message, Name, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                throw TestbenchPortExceptionFactory.Create_eCOMMON_PORT_NOT_AVAILABLE(
                    null, message);
            }

            // Checks history signals count
            int receivedHistroySignalsCount = 0;
            if (ModelCore.CheckSignalHistoryMaximumCount(
                out receivedHistroySignalsCount))
            {
                var message = string.Format(Resources.ERROR_EXCEEDSIGNALHISTORYCOUNT,
                    receivedHistroySignalsCount, ModelCore.SignalHistoryMaxCount);
                m_log?.LogMessage(LogLevel.Error, message);
                if (!ADXConfiguration.Silent)
                {
                    MessageBox.Show(message, Name, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                throw TestbenchPortExceptionFactory.Create_eCOMMON_PORT_NOT_AVAILABLE(
                    null, message);
            }

            //If mode is virtual target, log it.
            if (ADXConfiguration.IsVMOnly)
            {
                m_log?.LogMessage(LogLevel.Info, "VM Only Mode");
            }

            //Connect to target
            if (ConnectToTarget(forceConfig))
            {
                //Create TaskInfo
                CreateTaskInfos(ADXConfiguration.SamplingInterval);

                // Successfully transferred and configured.
                var message = @"Successfully connected to target: " +
                    ADXConfiguration.RemoteServer;
                m_log?.LogMessage(LogLevel.Info, message);

                // After the model is loaded, resume will lead to the Model Run state
                // if the model is not reloaded.
                // If the pause state is kept after the model loaded, UpdateState is called
                // from TCNGI StatusUpdated event and Converter_NotifyChanged when ADX send
                // the change state event to TestBench.
                UpdateState(DSPAccessor.GetExecutionMode());
            }
            else
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_PORT_SETTING(
                    null, "Could not connect to target.");
            }
        }

        private void CreateAdxTelnetAccessor(TorveVia.Interface.MAPort.IADXConfiguration config)
        {
            string logFile = m_log.LogFilePath;
            string directory = Path.GetDirectoryName(logFile);

            // A stamp of the form 4 digits, 2, 2 and 4 in the log file name ties the target info
            // log to this session. Without a stamp the info file name ends in "_info_.log".
            Match match = Regex.Match(Path.GetFileName(logFile), @"\d{4}_\d{2}_\d{2}_\d{4}");
            string logId = match.Success ? match.Value : string.Empty;

            string adxInfoName =
                string.Format("{0}_ZENROVIO_info_{1}.log", config.DriverName, logId);
            string adxInfoPath = Path.Combine(directory, adxInfoName);

            TelnetAccessor = new ADXTelnetAccessor(ADXConfiguration, adxInfoPath);
        }

        /// <summary>
        /// Connect to target.
        /// </summary>
        /// <param name="force">Force to reload rtmodule when the IO Configurations are
        /// incompatible.</param>
        /// <returns>True if successfully connected to target</returns>
        private bool ConnectToTarget(bool force)
        {
            m_log?.LogMessage(LogLevel.Trace, string.Format("Call {0}",
                MethodInfo.GetCurrentMethod().Name));

            bool bRet = false;
            int retryCount = 0;

            while (true)
            {
                // Termination and reload requests are checked before each attempt and on each
                // second of the retry wait. Setting either flag ends the loop within about a
                // second.
                if (Terminating || ReloadRequired)
                {
                    // Termination or reload was requested. Do nothing and return false.
                    m_log?.LogMessage(LogLevel.Info, "Skipped to connect to target.");
                    return false;
                }

                var watch = Stopwatch.StartNew();
                m_log?.LogMessage(LogLevel.Info, "Attempting to connect to: " +
                    ADXConfiguration.RemoteServer);

                // Print DSP Information to log via telnet.
                if (TelnetAccessor.Connect())
                {
                    // The telnet connection only logs version info. A telnet failure does not stop
                    // the attempt.
                    TelnetAccessor.LogTagetVersionInfo();
                }

                // Connect to target
                try
                {
                    bRet = CreateSystem(force);
                }
                catch (COMException ex)
                {
                    // HandleHResult returns true for the known target errors and for the license
                    // errors. Those abort without retrying, while unknown codes fall through to
                    // the retry logic. A class-not-registered code throws from HandleHResult
                    // instead.
                    bool isAbort = HandleHResult(ex);
                    ConfirmSaveTargetInfoEvent?.Invoke(
                        SaveTargetInfoErrorCode.ConfirmSaveTargetInfoError);
                    if (isAbort)
                    {
                        return false;
                    }
                }
                catch (OperationCanceledException ex)
                {
                    m_log?.LogMessage(LogLevel.Warning,
                        "Canceled connecting to target:" + ex.Message);
                    return false;
                }
                catch (TorveVia.Interface.Common.Error.TestbenchPortException exception)
                {
                    // 0x402 Code 1026 ui32BitPattern: 0x80040402 Communication error: 'RT
                    // Module not Loaded' "THIS ERROR IS A COMMUNICATION ERROR AND UNDER
                    // NORMAL CIRCUMSTANCES SHOULD NEVER HAPPEN
                    // 0x41B Code 1047 ui32BitPattern: 0x8004041B Communication error: 'Specified
                    // Read/Write Request Contains Unrecognized Packet Definition'
                    if (exception.Code == 1026 || exception.Code == 1047)
                    {
                        throw exception;
                    }

                    m_log?.LogMessage(LogLevel.Error,
                        "Exception while connecting to target: " +
                        exception.Message);
                }
                catch (Exception ex)
                {
                    m_log?.LogMessage(LogLevel.Error,
                        "Exception while connecting to target: " +
                        ex.Message);
                }

                try
                {
                    if (bRet)
                    {
                        break;
                    }

                    m_log?.LogMessage(LogLevel.Error, "Failed to connect to target");

                    // Exit infinity loop if auto reconnect was false or number of tries.
                    if (!ADXConfiguration.AutoReconnect)
                    {
                        break;
                    }

                    // Exit this loop if retry count is more than value in ADXConfiguration.
                    retryCount++;
                    // A negative ReconnectNumberTries means retry without limit. Example: a value
                    // of 2 allows 3 attempts in total.
                    if (ADXConfiguration.ReconnectNumberTries > -1 &&
                        retryCount > ADXConfiguration.ReconnectNumberTries)
                    {
                        break;
                    }

                    // Interval of retry
                    m_log?.LogMessage(LogLevel.Info, "Waiting for the next try");
                    // The wait runs from the start of this attempt, so the attempt's own time
                    // counts toward the interval. An attempt longer than the interval retries at
                    // once.
                    while (watch.ElapsedMilliseconds < (ADXConfiguration.ReconnectRetryIntervalSeconds * 1000))
                    {
                        if (Terminating || ReloadRequired)
                        {
                            // Termination or reload was requested. Do nothing and return false.
                            m_log?.LogMessage(LogLevel.Info, "Skipped to connect to target.");
                            return false;
                        }

                        Thread.Sleep(1000);
                    }

                    m_log?.LogMessage(LogLevel.Info, "Trying to reconnect to target...");
                }
                catch (Exception ex)
                {
                    m_log?.LogMessage(LogLevel.Error,
                        "Exception while connecting to target: " + ex.Message);
                    return false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Connect to target.
        /// </summary>
        /// <param name="forceReload">Force to reload rtmodule</param>
        /// <returns>True if successfully connected to target</returns>
        private bool CreateSystem(bool forceReload)
        {
            m_log?.LogMessage(LogLevel.Trace, string.Format("Call {0}",
                MethodInfo.GetCurrentMethod().Name));

            bool bRet = false;
            IADXRemoteManipulator remoteManipulator = null;

            if (ADXConfiguration.IsADXSystem)
            {
                remoteManipulator = Factory.CreateRemoteManipulator(m_log);
                remoteManipulator.Initialize(Path.GetDirectoryName(
                    ADXConfiguration.ConfigDrvPath),
                    ADXConfiguration.DriverName);
            }

            bool isReloadTarget = false;

            bRet = FirstConnect(remoteManipulator, out isReloadTarget);

            // Configure IO configuration and Transfer model.
            if (bRet)
            {
                // forceReload forces a reload even when FirstConnect found the loaded model
                // compatible.
                if (forceReload)
                {
                    isReloadTarget = true;
                }

                if (isReloadTarget)
                {
                    bRet = ReloadTarget();
                }

                if (bRet)
                {
                    string modelPath = Path.Combine(ADXConfiguration.LocalModelFolderPath,
                        ADXConfiguration.RTModuleName);

                    bool isVCR;
                    // This comparison runs after any reload, which checks that the transfer took
                    // effect. System code parameters are written only when the target sits in
                    // Init, so a running target keeps its own settings.
                    if (CompareModelOnTarget(modelPath, out isVCR))
                    {
                        // Set up target using System Code Parameter
                        if (DSPAccessor.GetExecutionMode() == ExecMode.Init)
                        {
                            SetSystemCodeParameter();
                            m_log?.LogMessage(LogLevel.Info,
                                @"Successfully set System Code Parameter to target.");
                        }
                    }
                    else
                    {
                        // Both connections are dropped before throwing, so the retry loop does not
                        // reuse the half-configured session.
                        DSPAccessor.Disconnect();
                        TelnetAccessor.Disconnect();

                        throw TestbenchPortExceptionFactory.
                            Create_eCOMMON_PORT_CONFIGURATION_FAILED(
                            null,
                            @"Could not transfer the specified rtmodule" +
                            @" since another client might be connecting to the" +
                            @" target with the different rtmodule.");
                    }
                }

                if (ADXConfiguration.IsADXSystem)
                {
                    // If ConfigureDriver() was not called, the ADX Project will not be
                    // transferred and executed.
                    try
                    {
                        // The ADX project is transferred and executed only while the manipulator
                        // is still held. It runs even after a failed or mismatched connect because
                        // it sits outside the inner bRet check, and its errors are only logged.
                        if (remoteManipulator != null)
                        {
                            remoteManipulator.TransferProject(true);
                            remoteManipulator.ExecuteVCR();
                            remoteManipulator.Dispose();
                            remoteManipulator = null;
                        }
                    }
                    catch (Exception exception)
                    {
                        m_log?.LogMessage(LogLevel.Error,
                            @"Failed while transferring or executing ADXproject.: " +
                            exception.Message, true);
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// The function to run the first process to communicate with target.
        /// </summary>
        /// <param name="remoteManipulator"></param>
        /// <param name="isReloadTarget"></param>
        /// <returns>True if model is already loaded and IO configuration files and model is
        /// compatible with ADXMAPort</returns>
        private bool FirstConnect(IADXRemoteManipulator remoteManipulator,
            out bool isReloadTarget)
        {
            m_log?.LogMessage(LogLevel.Trace, string.Format("Call {0}",
                MethodInfo.GetCurrentMethod().Name));

            bool bRet = false;
            bool isModelLoaded = false;

            isReloadTarget = false;

            // The SMIO representation is built and the handlers are attached on every connect
            // attempt. A retry on the same accessor detaches them first, so each stays attached
            // once and Dispose removes it.
            DSPAccessor.ConstructSMIORep();

            // Attach the event handler
            DSPAccessor.ConverterNotifyChanged -= Converter_NotifyChanged;
            DSPAccessor.ModelParameterUpdated -= DSPAccessor_ModelParameterUpdated;
            DSPAccessor.ConverterNotifyChanged += Converter_NotifyChanged;
            DSPAccessor.ModelParameterUpdated += DSPAccessor_ModelParameterUpdated;

            // Terminate connection once to reconnect to target.
            if (DSPAccessor?.Count > 0)
            {
                DSPAccessor.Disconnect();
            }

            // Check Target existence
            if (CheckTargetExistence(ADXConfiguration.RemoteServer, ref isModelLoaded))
            {
                if (isModelLoaded)
                {
                    m_log?.LogMessage(LogLevel.Info,
                        @"A model is already loaded to the target.");
                }

                // Terminate ADX project
                if (ADXConfiguration.IsADXSystem)
                {
                    try
                    {
                        m_log?.LogMessage(LogLevel.Info, @"Terminating VCRADX.");
                        // Terminating the VCR project is followed by a fixed one-second wait
                        // before files are touched. On failure, only the local reference is
                        // cleared, while the caller keeps its own and still runs TransferProject
                        // and ExecuteVCR later.
                        remoteManipulator.TerminateVCR();
                        Thread.Sleep(1000);
                    }
                    catch (Exception exception)
                    {
                        string message = string.Empty;
                        if (exception is NotSupportedException ||
                            exception is NotImplementedException)
                        {
                            message = "Transferring ADX Project has not supported.";
                        }
                        else
                        {
                            message = @"Error while terminating ADX project." +
                                " ADX project won't work on the target: " +
                                exception.Message;
                        }

                        m_log?.LogMessage(LogLevel.Error, message, true);

                        if (remoteManipulator != null)
                            remoteManipulator.Dispose();
                        remoteManipulator = null;
                    }
                }

                // Load Model and IOConfig
                if (!isModelLoaded)
                {
                    //Create directory folder for Target on DSP
                    m_dirXferManager.CreateDirectories(
                        ADXConfiguration.RemoteServer);

                    // Transmit Directory
                    TransferFolder(TransferTimingEnum.BeforeLoading);

                    // Transfere io config file
                    CheckIOConfigFiles(ADXConfiguration.RemoteServer,
                        ADXConfiguration.IOConfigEnable,
                        ADXConfiguration.LocalIOFolderPath);

                    bRet = DSPAccessor.Connect(ModelCore);

                    if (bRet && ADXConfiguration.IsADXSystem)
                    {
                        SetKeepRTModuleAtRemoveFlag(true);
                    }
                }
                else
                {
                    bRet = DSPAccessor.Connect(ModelCore);
                    if (bRet)
                    {
                        if (ADXConfiguration.IsADXSystem)
                        {
                            SetKeepRTModuleAtRemoveFlag(true);
                        }

                        string modelPath = Path.Combine(
                            ADXConfiguration.LocalModelFolderPath,
                            ADXConfiguration.RTModuleName);

                        // Check rtm and io config files
                        bool isVCR;
                        // Reuse of the loaded model needs both conditions: the IO files must
                        // already be identical (2) and the checksums, date and path must match.
                        // Either mismatch falls through to a reload.
                        if (CheckIOConfigFiles(ADXConfiguration.RemoteServer,
                            ADXConfiguration.IOConfigEnable,
                            ADXConfiguration.LocalIOFolderPath) == 2 &&
                            CompareModelOnTarget(modelPath, out isVCR))
                        {
                            if (isVCR)
                            {
                                m_log?.LogMessage(LogLevel.Info,
                                    "VCRADX project loaded the model.");
                            }

                            m_log?.LogMessage(LogLevel.Info, "Model status: " +
                                "Reloading is not required");

                            // Get system code parameter from target if reloading is not
                            // necessary.
                            if (DSPAccessor.GetExecutionMode() == ExecMode.Run)
                            {
                                GetSystemCodeParameter();
                                m_log?.LogMessage(LogLevel.Info,
                                    @"Successfully get System Code Parameter from target.");
                            }
                        }
                        else
                        {
                            // If both IO configuration files and model are not compatilble
                            // with ADXMAPort, the model should be loaded again.
                            m_log?.LogMessage(LogLevel.Info,
                                string.Format("Other ioconfig or model is loaded on the" +
                                " target. The model is going to be reloaded by new model." +
                                " Target IPAddress:{0}",
                                 ADXConfiguration.RemoteServer));
                            isReloadTarget = true;
                        }
                    }
                }

                // The result reflects only whether Connect succeeded. A model mismatch is reported
                // through isReloadTarget, not through the return value.
                return bRet;
            }
            else
            {
                m_log?.LogMessage(LogLevel.Error, "Could not find the specified target");
            }

            return false;
        }

        /// <summary>
        /// The function to reload the model file and io config to dsp.
        /// </summary>
        /// <returns></returns>
        private bool ReloadTarget()
        {
            m_log?.LogMessage(LogLevel.Info, "Configuring Target");

            // The target is put in Init and given a short pause before the flag is cleared and the
            // connection is dropped.
            DSPAccessor.SetExecuteMode(ExecMode.Init);
            Thread.Sleep(200);

            // Clearing KeepRTModuleAtRemove lets the disconnect below drop the loaded rtmodule, so
            // the new one can take its place. The flag is set again once the new connection
            // succeeds.
            if (ADXConfiguration.IsADXSystem)
            {
                SetKeepRTModuleAtRemoveFlag(false);
            }

            // The rtmodule is instantly removed before disconnecting if ADX is not used.
            // If the new rtmdoule which ADX Project doesn't support is transferred while
            // already loaded rtmodule is readin on target,
            // FTP error will happens without doing disconnect.
            DSPAccessor.Disconnect();
            // FTP error will happens on target if two programs try to transfer file in
            // parallel. So, we need to wait
            // until flatfiles are completely transferred.
            Thread.Sleep(2000);

            // Create Directories
            m_dirXferManager.CreateDirectories(ADXConfiguration.RemoteServer);

            // Directories are created before the ModelInit flat-file transfer, because the
            // transfer writes into them.
            TransferFolder(TransferTimingEnum.BeforeLoading);

            // Transfere io config file
            if (CheckIOConfigFiles(ADXConfiguration.RemoteServer,
                ADXConfiguration.IOConfigEnable,
                ADXConfiguration.LocalIOFolderPath) < 0)
            {
                m_log?.LogMessage(LogLevel.Error, "Failed reloading io config", true);
                return false;
            }

            // Connect to Target
            if (DSPAccessor.Connect(ModelCore))
            {
                if (ADXConfiguration.IsADXSystem)
                {
                    SetKeepRTModuleAtRemoveFlag(true);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// true: if KeepRTModuleAtRemove is Yes, otherwise No.
        /// </summary>
        /// <param name="bFlg"></param>
        private void SetKeepRTModuleAtRemoveFlag(bool bFlg)
        {
            // The flag is sent to the target as the integer 1 or 0.
            int iKeehRTModuleAtRemove = bFlg ? 1 : 0;

            // The system parameter block is a 1-based 2-D object array. Column 1 holds the
            // parameter index and column 2 holds its value, and here it has a single row.
            Array dataIndexes = Array.CreateInstance(typeof(Object), new int[] { 1, 2 }, new int[] { 1, 1 });
            dataIndexes.SetValue(ModelBasicInfo.GetSystemParameterIndexFromString("KeepRTModuleAtRemove"), 1, 1); //DSP Param Index
            dataIndexes.SetValue(iKeehRTModuleAtRemove, 1, 2); //DSP Param Value
            SetSysParam(dataIndexes);
        }

        private void UpdateState(ExecMode execMode)
        {
            switch (execMode)
            {
                case ExecMode.Run:
                    State = MAPortState.Running;
                    break;
                case ExecMode.Pause:
                    State = MAPortState.Paused;
                    break;
                case ExecMode.Init:
                    State = MAPortState.Idle;
                    break;
                case ExecMode.Halt:
                    State = MAPortState.Stopped;
                    break;
            }
        }

        /// <summary>
        /// Compare model on the target with the specified model file.
        /// </summary>
        /// <param name="localModelFilePath">Absolute path for model</param>
        /// <param name="isVCR">True if model is on the vrc folder</param>
        /// <returns></returns>
        private bool CompareModelOnTarget(string localModelFilePath, out bool isVCR)
        {
            m_log?.LogMessage(LogLevel.Trace, string.Format("Call {0}",
                MethodInfo.GetCurrentMethod().Name));

            bool bRet = true;
            isVCR = false;
            string[] localCheckSum = ModelCore.GetModelCheckSum();

            var modelFileInfo = new FileInfo(localModelFilePath);

            // At least four checksum words are needed, because the request below holds four
            // checksum slots. A shorter local checksum is taken as a mismatch.
            if (localCheckSum.Length < 4)
            {
                return false;
            }

            try
            {
                // The request is a 1-based array of six system parameter indexes. The reply is
                // read as a 2-D array with the value in column 2, in the same row order: checksums
                // in rows 1-4, the modification date in row 5 and the rtmodule path in row 6.
                Array dataIndexes = Array.CreateInstance(typeof(Object), new int[] { 6 },
                    new int[] { 1 });
                dataIndexes.SetValue(ModelBasicInfo.
                    GetSystemParameterIndexFromString("RTModuleChecksum0"), 1);
                dataIndexes.SetValue(ModelBasicInfo.
                    GetSystemParameterIndexFromString("RTModuleChecksum1"), 2);
                dataIndexes.SetValue(ModelBasicInfo.
                    GetSystemParameterIndexFromString("RTModuleChecksum2"), 3);
                dataIndexes.SetValue(ModelBasicInfo.
                    GetSystemParameterIndexFromString("RTModuleChecksum3"), 4);
                dataIndexes.SetValue(ModelBasicInfo.
                    GetSystemParameterIndexFromString("RTModuleModDate"), 5);
                dataIndexes.SetValue(ModelBasicInfo.
                    GetSystemParameterIndexFromString("RTModulePath"), 6);

                // Get rtmodule checksum from target and compare
                Array array = GetSysParam(dataIndexes);
                // The loop runs over every local checksum word. More than four words would read
                // rows 5 and 6, the date and the path, as checksums.
                for (int i = 0; i < localCheckSum.Length; i++)
                {
                    // The local words are parsed with the current culture, so their text must
                    // match the number format of the thread culture.
                    double dHostCheck = double.Parse(localCheckSum[i]);
                    double dTargetCheck = Convert.ToDouble(array.GetValue(i + 1, 2));
                    if (dHostCheck != dTargetCheck)
                    {
                        bRet = false;
                        break;
                    }
                }

                // Compare modified date if checksums were the same
                if (bRet)
                {
                    try
                    {
                        // The host side uses the UTC write time, while the target value is an OLE
                        // Automation date. Date and time are compared as formatted strings, so
                        // this is second-resolution and culture-formatted. Sub-second differences
                        // do not count as a mismatch.
                        DateTime hostModifiedDate = modelFileInfo.LastWriteTimeUtc;
                        DateTime tagetModifiedDate = DateTime.Now;
                        tagetModifiedDate = DateTime.FromOADate(Convert.ToDouble(
                            array.GetValue(5, 2)));

                        if (!hostModifiedDate.ToShortDateString()
                            .Equals(tagetModifiedDate.ToShortDateString()))
                        {
                            bRet = false;
                        }
                        else if (!hostModifiedDate.ToLongTimeString()
                            .Equals(tagetModifiedDate.ToLongTimeString()))
                        {
                            bRet = false;
                        }
                    }
                    catch (ArgumentException exception)
                    {
                        m_log?.LogMessage(LogLevel.Warning,
                            "Warning while comparing rtmodule between host and target: " +
                        exception.Message);
                    }
                }

                // Compare rtmodule path
                if (bRet)
                {
                    string path = array.GetValue(6, 2).ToString();
                    // A path under the vcrproject root means the model was loaded through the VCR
                    // project. It matches only the exact VC folder of the configured driver. Any
                    // other location must be exactly the fixed rtmodule path.
                    if (path.StartsWith("/home/and/vcrproject/", StringComparison.Ordinal))
                    {
                        isVCR = true;
                        bRet = path.Equals(GetTargetVCFolder(ADXConfiguration.ConfigDrvPath));
                    }
                    else
                    {
                        bRet = path.Equals("/home/and/rtmodule");
                    }
                }
            }
            catch (Exception exception)
            {
                m_log?.LogMessage(LogLevel.Warning,
                "Warning while comparing rtmodule between host and target: " +
                exception.Message);
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Transfer/Deletes IOConfigurator compressed files
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="ioEnable"></param>
        /// <param name="localIOFolderPath"></param>
        /// <returns>1: Successfully transferred, 2: IO config files are already same.</returns>
        private int CheckIOConfigFiles(string ipAddress, bool ioEnable, string localIOFolderPath)
        {
            m_log?.LogMessage(LogLevel.Trace, string.Format("Call {0}",
                MethodInfo.GetCurrentMethod().Name));

            try
            {
                // Transfers IOConfig files.
                if (ioEnable)
                {
                    return XferIOConfigFiles(ipAddress, localIOFolderPath);
                }

                // Deletes IOConfig files on target.
                return DeleteIOConfigFiles(ipAddress);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error,
                    @"Exception while transfering/deleting IOConfig files to/from target: " +
                    ex.Message);
            }

            // Any exception gives 0. That is not 2, so an existing model is treated as needing a
            // reload, and it is not below 0, so ReloadTarget still goes ahead.
            return 0;
        }

        /// <summary>
        /// Transfers IOConfigurator compressed files
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="localIOFolderPath"></param>
        /// <returns></returns>
        private int XferIOConfigFiles(string ipAddress, string localIOFolderPath)
        {
            m_log?.LogMessage(LogLevel.Trace, string.Format("Call {0}",
                MethodInfo.GetCurrentMethod().Name));

            int result = -1;
            bool bAlreadyExists = false;
            ReturnCode commApiRetVal = ReturnCode.ReturnCode_NotImplementedError;

            if (ADXConfiguration.IsADXSystem)
            {
                var targetVCFolder = GetTargetVCFolder(ADXConfiguration.ConfigDrvPath);
                // The parent of the VC folder is created first by dropping the trailing two
                // characters. This works only while the path ends in "VC" with no trailing slash,
                // as GetTargetVCFolder builds it.
                m_dirXferManager.CreateDirectory(ipAddress, targetVCFolder.Remove(targetVCFolder.Length - 2, 2));
                commApiRetVal = Target.Transfer(@localIOFolderPath, ipAddress,
                        targetVCFolder,
                        ref bAlreadyExists);
            }
            else
            {
                commApiRetVal = Target.Transfer(@localIOFolderPath, ipAddress, ref bAlreadyExists);
            }

            if (commApiRetVal == ReturnCode.ReturnCode_NotImplementedError)
            {
                m_log?.LogMessage(LogLevel.Warning,
                    @"Warning while transmiting IOConfigurator compressed files to target:" +
                    @" The target doesn't support IOConfigurator.");
                result = 0;
            }
            else if (commApiRetVal == ReturnCode.ReturnCode_Success)
            {
                // With a success code, bAlreadyExists true is reported as a fresh transfer (1),
                // and false as already identical (2). ConnectToTarget treats 2 as the state in
                // which no reload is needed.
                if (bAlreadyExists)
                {
                    m_log?.LogMessage(LogLevel.Info,
                        @"Successfully transmitted IOConfigurator compressed files to target: " +
                        ipAddress);
                    result = 1;
                }
                else
                {
                    // All files are already existed on target.
                    // There is no need to restart rtmodule.
                    result = 2;
                }
            }
            else
            {
                m_log?.LogMessage(LogLevel.Error,
                    @"Error while transmiting IOConfigurator compressed files to target: " +
                    commApiRetVal.ToString());
                // Other return codes are passed on as their integer value. ReloadTarget counts
                // only negative results as failure, so 0, 1, 2 and any non-negative error code all
                // let the reload continue.
                result = (int) commApiRetVal;
            }

            m_log?.LogMessage(LogLevel.Trace, @"After TransmitIOConfigFile()");
            return result;
        }

        private int DeleteIOConfigFiles(string ipAddress)
        {
            m_log?.LogMessage(LogLevel.Trace, string.Format("Call {0}",
                MethodInfo.GetCurrentMethod().Name));

            int result = -1;
            bool bAlreadyExists = false;
            ReturnCode commApiRetVal = ReturnCode.ReturnCode_NotImplementedError;

            if (ADXConfiguration.IsADXSystem)
            {
                commApiRetVal = Target.Delete(ipAddress,
                    GetTargetVCFolder(ADXConfiguration.ConfigDrvPath), ref bAlreadyExists);
            }
            else
            {
                commApiRetVal = Target.Delete(ipAddress,ref bAlreadyExists);
            }

            if (commApiRetVal == ReturnCode.ReturnCode_NotImplementedError)
            {
                m_log?.LogMessage(LogLevel.Warning,
                    @"Warning while deleting IOConfigurator compressed files on target:" +
                    @" The target doesn't support IOConfigurator.");
                result = 0;
            }
            else if (commApiRetVal == ReturnCode.ReturnCode_Success)
            {
                if (bAlreadyExists)
                {
                    m_log?.LogMessage(LogLevel.Info,
                        @"Successfully deleted IOConfigurator compressed files on target: " +
                        ipAddress);
                    result = 1;
                }
                else
                {
                    // All files are already existed on target.
                    // There is no need to restart rtmodule.
                    result = 2;
                }
            }
            else
            {
                m_log?.LogMessage(LogLevel.Error,
                    @"Error while deleting IOConfigurator compressed files on target: " +
                    commApiRetVal.ToString());
                result = (int)commApiRetVal;
            }

            m_log?.LogMessage(LogLevel.Trace, @"After DeleteIOConfigFile()");
            return result;
        }

        private static string GetTargetVCFolder(string configDrvPath)
        {
            // The VC folder on the target is named after the folder that holds the driver
            // configuration file. Example: a ConfigDrvPath of C:\x\Proj\drv.cfg gives
            // /home/and/vcrproject/Proj/VC.
            return string.
                Format("/home/and/vcrproject/{0}/VC",
                Path.GetFileName(Path.GetDirectoryName(configDrvPath)));
        }

        private void CreateTaskInfos(double samplingInterval)
        {
            try
            {
                // The dictionary is rebuilt on each successful Configure, so the task list follows
                // the latest sampling interval. One task is made for each multiplier in
                // k_task_RateList, and each task is named by its period in milliseconds. Example:
                // an interval of 0.001 s gives "1_ms", "2_ms", "5_ms", "10_ms", "100_ms" and
                // "1000_ms".
                m_taskInfoList = new Dictionary<string, ITaskInfo>();
                foreach (int rate in k_task_RateList)
                {
                    double rateInSeconds = samplingInterval * rate;
                    // The name is built from double arithmetic and default formatting. Some
                    // intervals can therefore produce long names, for example 0.1*1000 printing
                    // with trailing digits, and two rates that format the same would make Add
                    // throw.
                    string name = (rateInSeconds * 1000).ToString() + k_task_suffix;
                    m_taskInfoList.Add(name, new TaskInfo(name, rateInSeconds));
                }
            }
            catch (Exception)
            {
            }
        }

        private bool HandleHResult(COMException exception)
        {
            bool errorResult = true;
            string message = string.Empty;

            // Codes defined in the target error enumeration get a specific message. Codes that are
            // defined but not listed fall to default and are retried.
            if (Enum.IsDefined(typeof(AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION), exception.ErrorCode))
            {
                var errorDef =
                (AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION)
                exception.ErrorCode;
                switch (errorDef)
                {
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_CANT_LOAD_RTMODULE:
                        message = @"The RTModule is not loaded: " +
                            @"You may need to check target version and rtmodule version.";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_CANT_LOAD_MICROCODE:
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_CANT_LOAD_CONFIG:
                        message = "Could not load config.";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_RTMODULE_TOO_NEW:
                        message = "The RTModule is too new.";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_GENERAL:
                        message = @"Generic error happened";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_CONNECT_CMD_SOCKET:
                        message = "Could not connect to command socket.";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_CONNECT_EVT_SOCKET:
                        message = "Could not connect to event socket.";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_INET_OPEN:
                        message = "Could not open FTP port";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_INET_CONNECT:
                        message = "Could not connect to FTP";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_RTMODULE_XFER:
                        message = "Could not transfer RTModule";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_DEL_RTMODULE:
                        message = "Could not remove RTModule";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_BUSBRIDGE_NODETECT:
                        message = "Could not detect bus bridge";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_BUSBRIDGE_MEMCHECK:
                        message = "Error while checking bus bridge memory";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_BACKPLANE_NODETECT:
                        message = "Could not detect back plane";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_TNGDEV_NODETECT:
                        message = "Could not detect TMG board";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_TNGDEV_INVALID:
                        message = @"The setting on TNG board is different from dspsystemd.conf";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_TNGDEV_FPGACONFIG:
                        message = @"FPGA on TNG board has not started.";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_TNGDEV_FPGAFLUSH:
                        message = @"Incorrect setting in FlushRow in FPGA on TNG board/";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_HEAP_FAILALLOC:
                        message = "Could not store heap memory.";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_TNGDEV_FAILUPLOADCOMPLETE:
                        message = @"Failed while waiting for loading farmware.";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_PROFI_FAILUPLOAD:
                        message = @"Failded while loading farmware on profi board.";
                        break;
                    case AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION.
                    enum_AD7100RTLSIMIO_E_AD7121_NOUNIT:
                        message = @"Units are not connected properly.";
                        break;
                    default:
                        message = errorDef.ToString();
                        errorResult = false;
                        break;
                }
            }
            else
            {
                // Class-not-registered is raised at once as port-not-available, skipping the log
                // and the retry loop.
                if (exception.ErrorCode == k_comunregisteredException)
                {
                    message = "Class not registered.";
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_PORT_NOT_AVAILABLE(
                        exception, message);
                }
                else if (exception.ErrorCode == -1073438208)
                {
                    message = "License authorization error";
                }
                else if (exception.ErrorCode == -1073438207)
                {
                    message = "This license is not allowed to access to this system";
                }
                else
                {
                    message = "Unspecified error";
                    errorResult = false;
                }
            }

            if (!string.IsNullOrEmpty(message))
            {
                m_log?.LogMessage(LogLevel.Error, @"HRESULT Error: " + message, true);
            }

            return errorResult;
        }

        /// <summary>
        /// Disconnect target.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                // Check Target existence
                bool isModelLoaded = false;
                // The accessor is disconnected only when the target answers. The port is marked
                // Stopped either way, and any failure is wrapped as an invalid-state error.
                if (CheckTargetExistence(ADXConfiguration.RemoteServer, ref isModelLoaded))
                {
                    DSPAccessor.Disconnect();
                }
                else
                {
                    m_log?.LogMessage(LogLevel.Warning,
                        "Could not find the target. The termination process for disconnecting from the target was skipped.");
                }

                UpdateState(ExecMode.Halt);
            }
            catch (Exception exception)
            {
                var message = "Exception while disconnecting from target: " +
                    exception.Message;
                throw TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_STATE(exception,
                    message);
            }
        }

        /// <summary>
        /// Check the target existence by using TCNGI.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="isModelLoaded"></param>
        /// <returns>True if target exists</returns>
        private bool CheckTargetExistence(string ipAddress, ref bool isModelLoaded)
        {
            bool isExistedTarget = false;
            isModelLoaded = false;

            // This asks about the configured RemoteServer, not about the ipAddress argument.
            ReturnCode retVal = Target.ModelLoaded(ADXConfiguration.RemoteServer,
                ref isModelLoaded);

            if (retVal == ReturnCode.ReturnCode_Success)
            {
                isExistedTarget = true;

                // The message which tells if a model was already loaded or currently under
                // the connection desgin to move to Connect method.
            }
            else
            {
                if (retVal == ReturnCode.ReturnCode_NotImplementedError)
                {
                    m_log?.LogMessage(LogLevel.Info,
                        "This target doesn't support TcNgi library.");
                }
                else
                {
                    m_log?.LogMessage(LogLevel.Warning,
                        "Failed chicking target existence using tcngi. " +
                        "Try checking existence with ping: " +
                        retVal.ToString());
                }

                // As used here, a PingCheck result of false is taken to mean that the target
                // exists.
                if (!Core.PingCheck(ADXConfiguration.RemoteServer))
                {
                    isExistedTarget = true;
                }
            }

            return isExistedTarget;
        }

        /// <summary>
        /// Even if the model was already loaded to the target, there will be different
        /// configuration. Set SystemCodeParameter using the input parameters when GUI.
        /// 1 Tested on DSP VCRADX<br />
        /// * 0 (direct) : Simulink Direct Writing via shared memory<br />
        /// * 1 (Explicit) : Using explicit locking to prevent data overwriting<br />
        /// * 2 (Protected) : Using locking via double buffering,
        ///   which can hold 2 or more values continuously<br />
        /// 2 Tested on DSP VCRADX<br />
        /// * 0 (Process immediately at IOConf scheduling point): Process IOConf writes
        ///   immediately<br />
        /// * 1 (Process at End of Step): Process IOConf writes at the end of the cycle<br />
        /// 3 Tested on DSP VCRADX, it is always 10 ms.<br />
        /// * In target, shared memory is overwritten at every this interval?
        /// </summary>
        private void SetSystemCodeParameter()
        {
            m_log?.LogMessage(LogLevel.Trace, string.Format("Call {0}",
                MethodInfo.GetCurrentMethod().Name));

            // Create the 2 dimensional array with a defined lower bound. The first
            // dimension is the param index and the second is the value.
            int[] lengths = new int[] { 8, 2 };
            int[] lowerBound = new int[] { 1, 1 };
            Array dataIndexes = Array.CreateInstance(typeof(Object), lengths, lowerBound);

            dataIndexes.SetValue(ModelBasicInfo.
                GetSystemParameterIndexFromString("StepStartEventType"), 1, 1); //DSP Param Index
            dataIndexes.SetValue(Convert.
                ToInt32(ADXConfiguration.StepStartEventType), 1, 2); //DSP Param Value

            dataIndexes.SetValue(ModelBasicInfo.
                GetSystemParameterIndexFromString("SamplingInterval"), 2, 1);
            dataIndexes.SetValue(ADXConfiguration.SamplingInterval, 2, 2);

            dataIndexes.SetValue(ModelBasicInfo.
                GetSystemParameterIndexFromString("TimerInterval"), 3, 1);
            dataIndexes.SetValue(ADXConfiguration.SamplingInterval, 3, 2);

            dataIndexes.SetValue(ModelBasicInfo.
                GetSystemParameterIndexFromString("DecimationCount"), 4, 1);
            dataIndexes.SetValue((double)ADXConfiguration.MonitorTHDataDecimationCount, 4, 2);

            dataIndexes.SetValue(ModelBasicInfo.
                GetSystemParameterIndexFromString("OverrunErrorProcessType"), 5, 1); // DSP Param Index
            dataIndexes.SetValue(Convert.
                ToInt32(ADXConfiguration.OverrunErrorProcessType), 5, 2); // DSP Param Value

            dataIndexes.SetValue(ModelBasicInfo.
                GetSystemParameterIndexFromString("BufferOverrunErrorProcessType"), 6, 1); // DSP Param Index
            dataIndexes.SetValue(Convert.
                ToInt32(ADXConfiguration.BufferOverrunErrorProcessType),6, 2); // DSP Param Value

            dataIndexes.SetValue(ModelBasicInfo.
                GetSystemParameterIndexFromString("SamplingDecimationCount"), 7, 1);
            dataIndexes.SetValue((double)ADXConfiguration.SamplingDecimationCount, 7, 2);

            dataIndexes.SetValue(ModelBasicInfo.
                GetSystemParameterIndexFromString("THMonitorInterval"), 8, 1);
            dataIndexes.SetValue(ADXConfiguration.THMonitorInterval, 8, 2);

            SetSysParam(dataIndexes);
        }

        /// <summary>
        /// Gets System COde Parameter using Target If Target is already connected by other.
        /// </summary>
        private void GetSystemCodeParameter()
        {
            m_log?.LogMessage(LogLevel.Trace, string.Format("Call {0}",
                MethodInfo.GetCurrentMethod().Name));

            var paramNameList = new List<int>
            {
                ModelBasicInfo.GetSystemParameterIndexFromString("StepStartEventType"),
                ModelBasicInfo.GetSystemParameterIndexFromString("SamplingInterval"),
                ModelBasicInfo.GetSystemParameterIndexFromString("DecimationCount"),
                ModelBasicInfo.GetSystemParameterIndexFromString("OverrunErrorProcessType"),
                ModelBasicInfo.GetSystemParameterIndexFromString("BufferOverrunErrorProcessType"),
                ModelBasicInfo.GetSystemParameterIndexFromString("SamplingDecimationCount"),
                ModelBasicInfo.GetSystemParameterIndexFromString("THMonitorInterval")
            };

            // The seven parameters are requested in a fixed order, and the values below are read
            // back by position.
            double[] doubleIndexes =
                GetSysParam(paramNameList.ToArray());

            // Set Configuration
            if (doubleIndexes.Length == paramNameList.Count)
            {
                double value = doubleIndexes[0];
                if ((int)ADXConfiguration.StepStartEventType != value)
                {
                    ADXConfiguration.StepStartEventType = (StepStartEventTypeEnum)value;
                    m_log?.LogMessage(LogLevel.Info, string.Format("{0} is {1}",
                        "StepStartEventType", ADXConfiguration.StepStartEventType.ToString()));
                }

                // The value in slot 1 is the sampling interval. Changing it here also changes
                // SimulationStepSize and the task periods built in Configure.
                value = doubleIndexes[1];
                if (ADXConfiguration.SamplingInterval != value)
                {
                    ADXConfiguration.SamplingInterval = value;
                    m_log?.LogMessage(LogLevel.Info, string.Format("{0} is {1}",
                        "SamplingInterval", value));
                }

                long longValue = Convert.ToInt64(doubleIndexes[2]);
                if (ADXConfiguration.MonitorTHDataDecimationCount != longValue)
                {
                    ADXConfiguration.MonitorTHDataDecimationCount = longValue;
                    m_log?.LogMessage(LogLevel.Info, string.Format("{0} is {1}",
                        "DecimationCount", longValue));
                }

                value = doubleIndexes[3];
                if ((int)ADXConfiguration.OverrunErrorProcessType != value)
                {
                    ADXConfiguration.OverrunErrorProcessType = (ErrorProcessTypeEnum)value;
                    m_log?.LogMessage(LogLevel.Info, string.Format("{0} is {1}",
                        "OverrunErrorProcessType", ADXConfiguration.OverrunErrorProcessType.ToString()));
                }

                value = doubleIndexes[4];
                if ((int)ADXConfiguration.BufferOverrunErrorProcessType != value)
                {
                    ADXConfiguration.BufferOverrunErrorProcessType = (ErrorProcessTypeEnum)value;
                    m_log?.LogMessage(LogLevel.Info, string.Format("{0} is {1}",
                        "BufferOverrunErrorProcessType", ADXConfiguration.BufferOverrunErrorProcessType.ToString()));
                }

                longValue = Convert.ToInt64(doubleIndexes[5]);
                if (ADXConfiguration.SamplingDecimationCount != longValue)
                {
                    ADXConfiguration.SamplingDecimationCount = longValue;
                    m_log?.LogMessage(LogLevel.Info, string.Format("{0} is {1}",
                        "SamplingDecimationCount", longValue));
                }

                value = doubleIndexes[6];
                if (ADXConfiguration.THMonitorInterval != value)
                {
                    ADXConfiguration.THMonitorInterval = value;
                    m_log?.LogMessage(LogLevel.Info, string.Format("{0} is {1}",
                        "THMonitorInterval", value));
                }
            }
        }

        /// <summary>
        /// Transfer flatfiles.
        /// </summary>
        private void TransferFolder(TransferTimingEnum timing)
        {
            m_log?.LogMessage(LogLevel.Trace, string.Format("Call {0}",
                MethodInfo.GetCurrentMethod().Name));

            // The event is always raised twice: first with Pass before the transfer starts, then
            // with the final outcome. Any non-zero manager result, a null manager or an exception
            // counts as Failed.
            TransferStatusEnum transferStatus = TransferStatusEnum.Pass;

            DirXferStatusChangedEvent?.Invoke(transferStatus);

            try
            {
                if (m_dirXferManager != null)
                {
                    if (m_dirXferManager.TransferFiles(timing, ADXConfiguration.RemoteServer) != 0)
                    {
                        transferStatus = TransferStatusEnum.Failed;
                    }
                    else
                    {
                        m_log?.LogMessage(LogLevel.Trace, "Successfully transferring Directories");
                        transferStatus = TransferStatusEnum.Success;
                    }
                }
                else
                {
                    transferStatus = TransferStatusEnum.Failed;
                }
            }
            catch
            {
                transferStatus = TransferStatusEnum.Failed;
            }

            DirXferStatusChangedEvent?.Invoke(transferStatus);
        }
        #endregion

        //*************************************************************
        //          Properties
        //*************************************************************
        #region Properties
        /// <summary>
        /// The name of the port.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The simulation step size of the port. The unit is seconds.
        /// </summary>
        public double SimulationStepSize
        {
            get
            {
                return ADXConfiguration.SamplingInterval;
            }
        }

        /// <summary>
        /// The variables for this Port.
        /// </summary>
        public IList<string> VariableNames
        {
            get
            {
                var list = new List<string>();

                // Before Init, the list is empty. Variables mapped as Excluded are left out.
                if (ModelCore != null)
                {
                    foreach (SettingInfo info in ModelCore.AllSigParamSettingInfoList.Values)
                    {
                        // Exclude "Excluded" variables.
                        if (info.MapStatus != Map.MapStatusEnum.Excluded)
                        {
                            list.Add(info.Name);
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// The names of the tasks. These are the values allowed for the "TaskName"
        /// arguments in the read, write, and ReadWriteMultiple.
        /// May be null if this port does not support tasks.
        /// </summary>
        public IList<string> TaskNames
        {
            get
            {
                if (m_taskInfoList == null)
                {
                    return null;
                }

                return (from m_taskInfo in m_taskInfoList
                        select m_taskInfo.Key).ToList();
            }
        }

        /// <summary>
        /// The information about the tasks. These are the values returned for the "TaskName"
        /// via GetVariableInfo.
        /// May be null if this port does not support tasks.
        /// </summary>
        public IList<ITaskInfo> TaskInfos
        {
            get
            {
                if (m_taskInfoList == null)
                {
                    return null;
                }

                return (from m_taskInfo in m_taskInfoList
                        select m_taskInfo.Value).ToList();
            }
        }

        /// <summary>
        /// Simulation status of the model.
        /// </summary>
        public MAPortState State
        {
            get
            {
                return _state;
            }
            private set
            {
                // StatusChangedEvent fires only on a real change, and it runs synchronously on
                // whichever thread changed the state, which may be a notification thread.
                if (_state != value)
                {
                    _state = value;
                    StatusChangedEvent?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// ADX system specific configuration
        /// </summary>
        public IADXConfiguration ADXConfiguration { get; set; }

        /// <summary>
        /// Indicates whether there is a request for terminating the port
        /// </summary>
        public bool Terminating
        {
            get; set;
        }

        /// <summary>
        /// Indicates whether there is request to reload target or not.
        /// </summary>
        public bool ReloadRequired { get; set; }

        /// <summary>
        /// The indexes of reading data.
        /// </summary>
        public Array DataIndexes
        {
            // This property throws until Configure has created DSPAccessor.
            get { return DSPAccessor.DataIndexes; }
            set { DSPAccessor.DataIndexes = value; }
        }

        /// <summary>
        /// The indexes of reading data for MonitorTH.
        /// </summary>
        public Array MonitorTHDataIndexes
        {
            get { return DSPAccessor.MonitorTHDataIndexes; }
            set { DSPAccessor.MonitorTHDataIndexes = value; }
        }
        #endregion

        //*************************************************************
        //          IADXMAPort
        //*************************************************************
        /// <summary>
        /// Initializes the port with the log and the model core.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="modelCore"></param>
        public void Init(ILog log, Core modelCore)
        {
            m_log = log;
            ModelCore = modelCore;
            m_dirXferManager = Factory.CreateDirXferManager(log);
        }

        /// <summary>
        /// This interface starts the simulation.
        /// </summary>
        void IADXMAPort.StartSimulation()
        {
            // Flat files with BeforeExecuting timing are transferred only on a start from a non-running
            // state. A start while already running resends the Run mode without a transfer.
            if (State != MAPortState.Running)
            {
                //Transmit Directory
                TransferFolder(TransferTimingEnum.BeforeExecuting);
            }

            // The local state is set right after the command is sent. A later NT_EXECMODECHANGED
            // notification may overwrite it with the mode the target actually reports.
            DSPAccessor.SetExecuteMode(ExecMode.Run);
            UpdateState(ExecMode.Run);

            m_log?.LogMessage(LogLevel.Info, @"Model Started");
        }

        /// <summary>
        /// This interface stops the simulation.
        /// </summary>
        void IADXMAPort.StopSimulation()
        {
            // Stop puts the target in Init, which maps to Idle, not Stopped. Stopped is reached
            // only through the constructor and Disconnect.
            DSPAccessor.SetExecuteMode(ExecMode.Init);
            UpdateState(ExecMode.Init);

            m_log?.LogMessage(LogLevel.Info, @"Model Stopped");
        }

        /// <summary>
        /// This interface pauses the simulation.
        /// </summary>
        void IADXMAPort.PauseSimulation()
        {
            DSPAccessor.SetExecuteMode(ExecMode.Pause);
            UpdateState(ExecMode.Pause);

            m_log?.LogMessage(LogLevel.Info, @"Model Paused");
        }

        /// <summary>
        /// Checks whether the specified variable can be read
        /// </summary>
        /// <param name="variableName"></param>
        /// <returns></returns>
        public bool IsReadable(string variableName)
        {
            bool isReadable = false;
            // The braces below form a plain block with no condition.
            var variableInfo = ModelCore.GetSettingInfoByFullPath(variableName);
            {
                // This reads Type without a null check. A name that only resolves through its
                // parent array makes this line throw, so callers pass the parent's name.
                if (variableInfo.Type != Map.eRemoteType.None)
                {
                    isReadable = true;
                }
            }
            return isReadable;
        }

        /// <summary>
        /// Checks whether the specified variable can be written
        /// </summary>
        /// <param name="variableName"></param>
        /// <returns></returns>
        public bool IsWritable(string variableName)
        {
            bool writable = false;

            SettingInfo info = ModelCore.GetSettingInfoByFullPath(variableName);

            // Model parameters can always be written. System parameters can be written only while
            // the port is Idle, that is, while the target is in Init mode.
            if (info.Type == Map.eRemoteType.Parameter)
            {
                writable = true;
            }
            else if (info.Type == Map.eRemoteType.SystemSet &&
                State == MAPortState.Idle)
            {
                writable = true;
            }
            return writable;
        }

        public DataType GetDataType(string variableName)
        {
            SettingInfo setting = ModelCore.GetSettingInfoByFullPath(variableName);
            // A name without its own SettingInfo is retried as an element of a parent array. Such
            // an element is always typed as a scalar of the array's element type.
            if (setting != null)
            {
                return ADXUtility.ConvertDataType(setting);
            }
            else
            {
                // If indexing to 1D array, return scalar because all inside of the array are
                // the same type.
                // If indexing to 2D array, return scalar.
                SettingInfo arraySetting = ModelCore.GetParentSettingInfoByFullPath(variableName);
                if (arraySetting != null)
                {
                    return ADXUtility.ConvertDataType(arraySetting.ModelDataType,
                        ADXUtility.DataDirectionType.Scalar);
                }
                else
                {
                    throw TestbenchPortExceptionFactory.
                        Create_eCOMMON_VARIABLE_NOT_FOUND(null, variableName);
                }
            }
        }

        public IADXMAPortVariableInfo GetVariableInfo(string variableName)
        {
            bool isIndexing = false;

            SettingInfo info = ModelCore.GetSettingInfoByFullPath(variableName);
            if (info == null)
            {
                // If indexing
                info = ModelCore.GetParentSettingInfoByFullPath(variableName);
                if (info == null)
                {
                    throw TestbenchPortExceptionFactory.
                        Create_eCOMMON_VARIABLE_NOT_FOUND(null, variableName);
                }
                else
                {
                    isIndexing = true;
                }
            }

            var variableInfo = new MAPortVariableInfo(TaskNames)
            {
                Readable = IsReadable(info.Name),
                Writeable = IsWritable(info.Name),
                Name = variableName,
                UnitInfo = new UnitInfo(info.Unit)
            };

            // Indexing to 1D array, 2D array
            if (isIndexing ||
                ADXUtility.GetDataDirectionType(info) ==
                ADXUtility.DataDirectionType.Scalar)
            {
                // Scalar
                variableInfo.DataType =
                    ADXUtility.ConvertDataType(info.ModelDataType,
                    ADXUtility.DataDirectionType.Scalar);
                variableInfo.DataTypeInfo = new DataTypeInfo()
                {
                    ElementType = ADXUtility.ConvertPrimitiveDataType(info),
                    ContainerType = ContainerDataType.Scalar,
                    XSize = isIndexing ? 1 : (uint)info.Length,
                    YSize = 1
                };
                variableInfo.XSize = isIndexing ? 1 : (uint)info.Length;
                variableInfo.YSize = 1;
            }
            else
            {
                variableInfo.DataType = ADXUtility.ConvertDataType(info);
                if (ADXUtility.GetDataDirectionType(info) ==
                    ADXUtility.DataDirectionType.Vector)
                {
                    // Vector
                    variableInfo.DataTypeInfo = new DataTypeInfo()
                    {
                        ElementType = ADXUtility.ConvertPrimitiveDataType(info),
                        ContainerType = ContainerDataType.Vector,
                        XSize = isIndexing ? 1 : (uint)info.Length,
                        YSize = 1
                    };
                    variableInfo.XSize = isIndexing ? 1 : (uint)info.Length;
                    variableInfo.YSize = 1;
                }
                else if (ADXUtility.GetDataDirectionType(info) ==
                    ADXUtility.DataDirectionType.Matrix)
                {
                    // Matrix
                    variableInfo.DataTypeInfo = new DataTypeInfo()
                    {
                        ElementType = ADXUtility.ConvertPrimitiveDataType(info),
                        ContainerType = ContainerDataType.Matrix,
                        XSize = (uint)info.GetX(),
                        YSize = (uint)info.GetY()
                    };
                    variableInfo.XSize = (uint)info.GetX();
                    variableInfo.YSize = (uint)info.GetY();
                }
            }

            return variableInfo;
        }

        /// <summary>
        /// This interface provides the ability to read variables from the port.
        /// </summary>
        /// <param name="variableName">The name of the variable to read.</param>
        /// <returns>The value returned.</returns>
        public IBaseValue Read(string variableName)
        {
            // Read is the single-name case of ReadSimultaneously. The task name passed here is
            // only the literal "Read", and ReadSimultaneously never looks at it. An empty result
            // list would make First() throw, so a name that resolves to no returned value surfaces
            // as an InvalidOperationException.
            return ReadSimultaneously(new List<string> { variableName }, @"Read").First();
        }

        /// <summary>
        /// This interface provides the ability to read variables from the port. It allows
        /// for more than one variable to be read at the same time. The driver must
        /// guarantee that all the variables read will have the same timestamp.
        /// </summary>
        /// <param name="variableNames">An array of names of variables to be read.</param>
        /// <param name="taskName">The name of the task under which the variables must be
        /// accessed.  This must be one of the task names that the port returned in the
        /// TaskNames array output argument. May be null for all ports that
        /// do not support tasks - like emulators.</param>
        /// <returns>An Array containing the values read.</returns>
        public IList<IBaseValue> ReadSimultaneously(IList<string> variableNames, string taskName)
        {
            var values = new List<IBaseValue>();
            var indexes = new List<int>();
            var units = new List<string>();
            Map.eRemoteType remoteType = Map.eRemoteType.None;

            // Converts variables into indexes.
            foreach (string item in variableNames)
            {
                var info = ModelCore.GetSettingInfoByFullPath(item);

                // If not indexing
                if (info != null)
                {
                    // Vector or Scalar
                    remoteType = info.Type;
                    if (info.IsScalar)
                    {
                        indexes.Add(info.RemoteIndex);
                        units.Add(info.Unit);
                    }
                    else
                    {
                        // A non-scalar variable occupies consecutive remote indexes starting at
                        // RemoteIndex. Each element gets its own slot and a copy of the variable's
                        // unit.
                        for (int i = 0; i < info.Length; i++)
                        {
                            indexes.Add(info.RemoteIndex + i);
                            units.Add(info.Unit);
                        }
                    }
                }
                else
                {
                    // If indexing
                    var arrayInfo = ModelCore.GetParentSettingInfoByFullPath(item);
                    if (arrayInfo != null)
                    {
                        int index = ModelBasicInfo.GetRemoteStartingIndexByFullPath(item);
                        if (index >= arrayInfo.Length)
                        {
                            throw TestbenchPortExceptionFactory.
                                Create_eCOMMON_VARIABLE_NOT_FOUND(null, item);
                        }

                        remoteType = arrayInfo.Type;
                        indexes.Add(arrayInfo.RemoteIndex + index);
                        units.Add(arrayInfo.Unit);
                    }
                    else
                    {
                        throw TestbenchPortExceptionFactory.
                            Create_eCOMMON_VARIABLE_NOT_FOUND(null, item);
                    }
                }
            }

            float[] currentDataArray = null;
            double[] modelParamArray = null;

            // A list's Count is never negative, so this branch always runs, even when no names
            // were given. With an empty list, remoteType stays Unknown, no read is issued and an
            // empty list is returned.
            if (indexes.Count > -1)
            {
                // Convert index array and Read values
                switch (remoteType)
                {
                    case Map.eRemoteType.Signal:
                        currentDataArray = GetCurrentData(indexes.ToArray());
                        break;
                    case Map.eRemoteType.Parameter:
                        modelParamArray = GetModelParam(indexes.ToArray());
                        break;
                    case Map.eRemoteType.SystemGet:
                    case Map.eRemoteType.SystemSet:
                        modelParamArray = GetSysParam(indexes.ToArray());
                        break;
                }

                // valueIndex walks the flat result array in the same order the indexes were built.
                // Each name consumes as many slots as X*Y of its variable info. Example: a scalar,
                // then a 3-element vector, then a scalar use slots 0, 1-3 and 4.
                var valueIndex = 0;
                // The float branch wins whenever signal data came back. The double branch below is
                // only reached for parameter and system parameter reads.
                if (currentDataArray != null && currentDataArray.Length > 0)
                {
                    foreach (string item in variableNames)
                    {
                        var variableInfo = GetVariableInfo(item);
                        IBaseValue value = null;

                        // Converting variables to TestBench's format
                        int valueCount = (int)(variableInfo.DataTypeInfo.GetSize(Dimension.X) *
                            variableInfo.DataTypeInfo.GetSize(Dimension.Y));
                        if (valueCount == 1)
                        {
                            // Scalar
                            value = ADXUtility.ConvertToTBValue(variableInfo,
                                double.Parse(currentDataArray[valueIndex].ToString()),
                                units[valueIndex]);
                        }
                        else
                        {
                            // Vector and Matrix
                            var values2 = new double[valueCount];
                            for (int i = 0; i < valueCount; i++)
                            {
                                values2[i] =
                                    double.Parse(currentDataArray[valueIndex + i].ToString());
                            }
                            // valueIndex is moved to the last slot of this value so that the unit
                            // is taken from that slot. The valueIndex++ below then steps onto the
                            // next name. For a 3-element vector that starts at slot 1, the unit
                            // comes from slot 3 and the next name starts at slot 4.
                            valueIndex += valueCount - 1;
                            value = ADXUtility.ConvertToTBValue(variableInfo, values2,
                                units[valueIndex]);
                        }

                        if (value != null)
                        {
                            values.Add(value);
                        }
                        valueIndex++;
                    }
                }
                else if (modelParamArray != null && modelParamArray.Length > 0)
                {
                    foreach (string item in variableNames)
                    {
                        var variableInfo = GetVariableInfo(item);
                        IBaseValue value = null;

                        // Converting variables to TestBench's format
                        int valueCount = (int)(variableInfo.DataTypeInfo.GetSize(Dimension.X) *
                            variableInfo.DataTypeInfo.GetSize(Dimension.Y));
                        if (valueCount == 1)
                        {
                            // Scalar
                            value = ADXUtility.ConvertToTBValue(variableInfo,
                                modelParamArray[valueIndex],
                                units[valueIndex]);
                        }
                        else
                        {
                            // Vector and Matrix
                            var values2 = new double[valueCount];
                            for (int i = 0; i < valueCount; i++)
                            {
                                values2[i] = modelParamArray[valueIndex + i];
                            }
                            valueIndex += valueCount - 1;
                            value = ADXUtility.ConvertToTBValue(variableInfo, values2,
                                units[valueIndex]);
                        }

                        if (value != null)
                        {
                            values.Add(value);
                        }
                        valueIndex++;
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Converts the variables to indexes and called GetCurrentData on DSPAccessor
        /// </summary>
        /// <param name="indexes"></param>
        /// <returns></returns>
        private float[] GetCurrentData(int[] indexes)
        {
            float[] result = null;
            if (indexes != null && indexes.Length > 0)
            {
                int[] lengths = new int[] { indexes.Length };
                int[] indexBounds = new int[] { 1 };

                Array in_pvParam =
                    Array.CreateInstance(typeof(int), lengths, indexBounds);

                for (int i = 0; i < indexes.Length; i++)
                {
                    in_pvParam.SetValue(indexes[i], i + 1);
                }

                Array out_pvRawValue =
                    GetCurrentData(in_pvParam);

                if (out_pvRawValue != null)
                {
                    // The result is sized from the request array, and each value is read from the
                    // 1-based reply.
                    result = new float[in_pvParam.Length];

                    for (int i = 0; i < indexes.Length; i++)
                    {
                        result[i] = Convert.ToSingle(out_pvRawValue.GetValue(i + 1));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Converts the variables to indexes and called GetModelParam on DSPAccessor
        /// </summary>
        /// <param name="indexes"></param>
        /// <returns></returns>
        private double[] GetModelParam(int[] indexes)
        {
            // indexes.Length is read before the null check, so a null array throws here.
            double[] result = new double[indexes.Length];
            if (indexes != null && indexes.Length > 0)
            {
                int[] lengths = new int[] { indexes.Length, 2 };
                int[] indexBounds = new int[] { 1, 1 };

                Array in_pvParam =
                    Array.CreateInstance(typeof(Object), lengths, indexBounds);

                for (int i = 0; i < indexes.Length; i++)
                {
                    in_pvParam.SetValue(indexes[i], i + 1, 1);
                }

                Array out_pvRawValue =
                    GetModelParam(in_pvParam);

                for (int i = 0; i < indexes.Length; i++)
                {
                    result[i] = Convert.ToDouble(out_pvRawValue.GetValue(i + 1, 2));
                }
            }

            return result;
        }

        /// <summary>
        /// Converts the variables to indexes and called GetSysParam on DSPAccessor
        /// </summary>
        /// <param name="indexes"></param>
        /// <returns></returns>
        private double[] GetSysParam(int[] indexes)
        {
            double[] result = new double[indexes.Length];
            if (indexes != null && indexes.Length > 0)
            {
                int[] lengths = new int[] { indexes.Length };
                int[] indexBounds = new int[] { 1 };

                Array in_pvParam =
                    Array.CreateInstance(typeof(Object), lengths, indexBounds);

                for (int i = 0; i < indexes.Length; i++)
                {
                    in_pvParam.SetValue(indexes[i], i + 1);
                }

                Array out_pvRawValue =
                    GetSysParam(in_pvParam);

                for (int i = 0; i < indexes.Length; i++)
                {
                    result[i] = Convert.ToDouble(out_pvRawValue.GetValue(i + 1, 2));
                }
            }

            return result;
        }

        /// <summary>
        /// This interface provides the ability to write data to the port.
        /// </summary>
        /// <param name="variableName"></param>
        /// <param name="value"></param>
        public void Write(string variableName, IBaseValue value)
        {
            WriteSimultaneously(new List<string> { variableName },
                new List<IBaseValue> { value }, @"Write");
        }

        /// <summary>
        /// This interface provides the ability to write data to a port at the same .
        /// </summary>
        /// <param name="variableNames">An array of variables to be written.</param>
        /// <param name="values">The values to write to the port.</param>
        /// <param name="taskName">The name of the task under which the variables must be
        /// accessed.  This must be one of the task names that the port returned in the
        /// TaskNames array output argument. May be null for all ports that
        /// do not support tasks - like emulators.</param>
        public void WriteSimultaneously(IList<string> variableNames,
            IList<IBaseValue> values, string taskName)
        {
            var indexes = new List<int>();
            var valueArray = new List<double>();

            // Names and values are paired by position, so their counts must match before any index
            // is resolved.
            if (variableNames.Count != values.Count)
            {
                throw TestbenchPortExceptionFactory.Create_eMA_COULD_NOT_WRITE_VARIABLE(
                    null,
                    string.Empty,
                    @"The count of variables and values is not equal.");
            }

            Map.eRemoteType remoteType = Map.eRemoteType.None;
            for (int i = 0; i < variableNames.Count; i++)
            {
                string name = variableNames[i];
                var info = ModelCore.GetSettingInfoByFullPath(name);

                // If not indexing
                if (info != null)
                {
                    // Vector or Scalar
                    remoteType = info.Type;

                    if (remoteType == Map.eRemoteType.Signal ||
                        remoteType == Map.eRemoteType.SystemGet)
                    {
                        throw TestbenchPortExceptionFactory.
                             Create_eMA_COULD_NOT_WRITE_VARIABLE(null, name,
                             @"Signal or SystemGet type are not writable parameters.");
                    }
                    else
                    {
                        // The name is compared with its form stripped of any array index. When
                        // they are equal, only the starting RemoteIndex is added. Otherwise one
                        // index is added per element, so the index count must still line up with
                        // the values expanded by ConvertToDouble below.
                        if (info.Name == ModelBasicInfo.GetNameExcludeArrayIndex(info.Name))
                        {
                            indexes.Add(info.RemoteIndex);
                        }
                        else
                        {
                            for (int n = 0; n < info.Length; n++)
                            {
                                indexes.Add(info.RemoteIndex + n);
                            }
                        }
                    }
                }
                else
                {
                    var arrayInfo = ModelCore.GetParentSettingInfoByFullPath(name);
                    if (arrayInfo != null)
                    {
                        int index = ModelBasicInfo.GetRemoteStartingIndexByFullPath(name);
                        if (index >= arrayInfo.Length)
                        {
                            throw TestbenchPortExceptionFactory.Create_eCOMMON_VARIABLE_NOT_FOUND(
                                null, name);
                        }

                        remoteType = arrayInfo.Type;
                        if (remoteType == Map.eRemoteType.Signal ||
                            remoteType == Map.eRemoteType.SystemGet)
                        {
                            throw TestbenchPortExceptionFactory.
                                Create_eMA_COULD_NOT_WRITE_VARIABLE(null, name, "");
                        }
                        else
                        {
                            indexes.Add(arrayInfo.RemoteIndex + index);
                        }
                    }
                    else
                    {
                        throw TestbenchPortExceptionFactory.Create_eCOMMON_VARIABLE_NOT_FOUND(
                            null, name);
                    }
                }

                valueArray.AddRange(ADXUtility.ConvertToDouble(values[i]));
            }

            // Each value can expand to several doubles. The total must equal the number of
            // resolved remote indexes, or no write is issued at all. Example: a 4-element vector
            // needs 4 indexes and 4 doubles.
            if (indexes.Count != valueArray.Count)
            {
                throw TestbenchPortExceptionFactory.
                    Create_eCOMMON_ARGUMENT_SIZE_MISMATCH(null,
                    string.Format(@"Index count = {0}, value count = {1}", indexes.Count,
                    valueArray.Count));
            }

            //Convert index array and Write values
            if (indexes.Count > -1)
            {
                switch (remoteType)
                {
                    case Map.eRemoteType.Signal:
                        break;
                    case Map.eRemoteType.Parameter:
                        SetModelParam(indexes.ToArray(), valueArray.ToArray());
                        break;
                    case Map.eRemoteType.SystemGet:
                    case Map.eRemoteType.SystemSet:
                        SetSysParam(indexes.ToArray(), valueArray.ToArray());
                        break;
                }
            }
        }

        private void SetModelParam(int[] indexes, double[] valueArray)
        {
            if (indexes != null && indexes.Length > 0 && valueArray != null && valueArray.Length > 0 &&
                indexes.Length == valueArray.Length)
            {
                int[] lengths = new int[] { indexes.Length, 2 };
                int[] indexBounds = new int[] { 1, 1 };

                Array dataIndexes =
                    Array.CreateInstance(typeof(Object), lengths, indexBounds);
                for (int i = 0; i < indexes.Length; i++)
                {
                    dataIndexes.SetValue(indexes[i], i + 1, 1);
                    dataIndexes.SetValue(valueArray[i], i + 1, 2);
                }

                SetModelParam(dataIndexes);
            }
        }

        private void SetSysParam(int[] indexes, double[] valueArray)
        {
            if (indexes != null && indexes.Length > 0 && valueArray != null && valueArray.Length > 0 &&
                indexes.Length == valueArray.Length)
            {
                int[] lengths = new int[] { indexes.Length, 2 };
                int[] indexBounds = new int[] { 1, 1 };

                Array dataIndexes =
                    Array.CreateInstance(typeof(Object), lengths, indexBounds);
                for (int i = 0; i < indexes.Length; i++)
                {
                    dataIndexes.SetValue(indexes[i], i + 1, 1);
                    dataIndexes.SetValue(valueArray[i], i + 1, 2);
                }

                SetSysParam(dataIndexes);
            }
        }

        /// <summary>
        /// The event is called from ADX when a change is found in the executable module.
        /// The notification types are:<br />
        ///   1 Upload of MonitorTH data<br />
        ///   2 Encoding of an Event_Out (not implemented yet)<br />
        ///   3 Encoding of a comdump frame (not implemented yet, but will be after SW2.0)<br />
        ///   4 Possible encoding of an Event_Action (not implemented yet)<br />
        ///   5 Storage of data for one page of data collection<br />
        ///   15 Event Sequence starting<br />
        ///   16 Event Sequence finished<br />
        ///   17 RTModule redownloaded<br />
        ///   18 A client connection was rejected because the maximum number of connections
        ///     was already reached<br />
        ///   19 A client used to access the RT Module was lost (or never established)<br />
        ///   20 The run execution mode, i.e. run/pause/init of the RT Module changed
        /// </summary>
        /// <param name="io_pvChangeType"></param>
        /// <param name="io_pnError"></param>
        private void Converter_NotifyChanged(ref object io_pvChangeType, ref int io_pnError)
        {
            try
            {
                // Notifications are dropped after termination is requested or when CIMS is not
                // connected, so nothing reaches subscribers while the port is shutting down.
                if (Terminating)
                {
                    // If terminate called, return.
                    return;
                }
                else if (!DSPAccessor.IsCIMSConnected)
                {
                    // If CIMS was not connected, return.
                    return;
                }


                // A shared static lock serializes notifications and parameter updates across all
                // port instances.
                lock (m_modelNotifyEventSyncObj)
                {
                    Array values = null;
                    int count = 0;
                    // The payload is a 1-based array. Slot 1 holds the notification type, slot 2
                    // an application id, and slot 3 a type-specific value: the storage container
                    // number or the new execution mode.
                    Array notifyChange = (Array)io_pvChangeType;

                    int modelNotifyType;
                    modelNotifyType = (int)notifyChange.GetValue(1);
                    int appId = (int)notifyChange.GetValue(2);
                    
                    m_log?.LogMessage(LogLevel.NonOperational,
                        @"Converter_NotifyChanged(): " + modelNotifyType.ToString());

                    switch (modelNotifyType)
                    {
                        case (int)ModelNotifyChangeType.
                        NT_UPLOADCURRENTDATA:
                            int para = (int)notifyChange.GetValue(3);
                            var storageContainer =
                                (AD7100RTLSIMIO0100.OIMSDataContainer)
                                DSPAccessor.StorageDataContainers.
                                Item("PackedStorageDataContainer-" + para);
                            values =
                                ((AD7100RTLSIMIO0100.OIMSData)
                                ((AD7100RTLSIMIO0100.OIMSDataCollection)
                                storageContainer.DataCollection).
                                Item(1)).
                                ArrayData as Array;
                            count =
                                (int)storageContainer.
                                GetContAttribute(k_contAttribCount);
                            break;

                        // Just inquire the current data
                        case (int)ModelNotifyChangeType.
                        NT_UPLOADDATAMONITORTH:
                            var monitorContainer =
                                (AD7100RTLSIMIO0100.OIMSDataContainer)
                                DSPAccessor.MonitorTHDataContainers.
                                Item(1);
                            values =
                                ((AD7100RTLSIMIO0100.OIMSData)
                                ((AD7100RTLSIMIO0100.OIMSDataCollection)
                                monitorContainer.DataCollection).
                                Item(1)).
                                ArrayData as Array;
                            // For both upload types, the element count is read from the container
                            // attribute under k_contAttribCount.
                            count =
                                (int)monitorContainer.
                                GetContAttribute(k_contAttribCount);
                            break;

                        // Execution mode was changed
                        case (int)ModelNotifyChangeType.
                        NT_EXECMODECHANGED:
                            int state = (int)notifyChange.GetValue(3);

                            // Only modes defined in ExecMode update the state. Other values are
                            // logged and ignored.
                            if (typeof(ExecMode).IsEnumDefined(state))
                            {
                                UpdateState((ExecMode)state);
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning,
                                    "Reveived invalid exec mode:" + state);
                            }

                            break;

                        // Rtmodule was reloaded
                        case (int)ModelNotifyChangeType.
                        NT_RTMODULEREDOWNLOADED:
                            UpdateState(ExecMode.Init);
                            break;

                        // Info
                        case (int)ModelNotifyChangeType.
                        NT_EVENTOUT:
                            break;
                        // Info
                        case (int)ModelNotifyChangeType.
                        NT_COMDUMPFRAME:
                            break;
                        // Info
                        case (int)ModelNotifyChangeType.
                        NT_ENCDECEVENTACTION:
                            break;
                        // Info
                        case (int)ModelNotifyChangeType.
                        NT_SEQSTART:
                            break;
                        // Info
                        case (int)ModelNotifyChangeType.
                        NT_SEQFINISH:
                            break;
                        // Info
                        case (int)ModelNotifyChangeType.
                        NT_MAXCLIENTCONNECTIONSREACHED:
                            break;
                        // Info
                        case (int)ModelNotifyChangeType.
                        NT_CONNECTIONLOST:
                            break;
                    }

                    // Update CurrentData
                    if (modelNotifyType ==
                        (int)ModelNotifyChangeType.
                        NT_CONNECTIONLOST)
                    {
                        NotifyEvent?.
                            BeginInvoke(ref io_pvChangeType, ref io_pnError, values, count, null, null);
                    }
                    else
                    {
                        NotifyEvent?.
                            Invoke(ref io_pvChangeType, ref io_pnError, values, count);
                    }
                }
            }
            catch (Exception e)
            {
                m_log?.LogMessage(LogLevel.Error,
                    "Exception happens in Converter_NotifyChanged:" + e.Message);
            }
        }

        private void DSPAccessor_ModelParameterUpdated(int[] indexes, object[] values)
        {
            if (Terminating)
            {
                // If terminate was called, return.
                return;
            }
            else if (!DSPAccessor.IsTcNgiConnected)
            {
                // If TCNGI was not connected, return.
                return;
            }

            lock (m_modelNotifyEventSyncObj)
            {
                // Parameter updates are forwarded asynchronously.
                MAModelParameterUpdatedEvent?.BeginInvoke(indexes, values, null, null);
            }
        }

        /// <summary>
        /// Gets Current Data from DSP(DataIndexes are set) .
        /// </summary>
        // dataIndexes: 1x1 array of int
        // Return: 1xN array of float32, where N = dataIndexes.Length
        public Array GetCurrentData(Array dataIndexes)
        {
            return DSPAccessor.GetCurrentData(dataIndexes);
        }

        // dataIndexes: 1x1 array of int
        // Return 1xN array of float64, where N = dataIndexes.Length
        public object[] GetCurrentData2(Array dataIndexes)
        {
            return DSPAccessor.GetCurrentData2(dataIndexes);
        }

        // dataIndexes: 1x1 array of int
        // Return: 2xN array of object, where N = dataIndexes.Length
        public Array GetModelParam(Array dataIndexes)
        {
            return DSPAccessor.GetModelParam(dataIndexes);
        }

        // dataIndexes: 1x1 array of int
        // Return: 1xN array of float64, where N = dataIndexes.Length
        public object[] GetModelParam2(Array dataIndexes)
        {
            return DSPAccessor.GetModelParam2(dataIndexes);
        }

        // dataIndexes: 1x1 array of int
        // Return: 2xN array of object, where N = dataIndexes.Length
        public Array GetSysParam(Array dataIndexes)
        {
            return DSPAccessor.GetSysParam(dataIndexes);
        }

        // dataIndexes: 2xN array of object, where N = dataIndexes.Length
        // Return: void
        public void SetModelParam(Array dataIndexes)
        {
            // Model parameter writes are passed to the accessor together with the model's
            // ParameterMaxCount.
            DSPAccessor.SetModelParam(dataIndexes, ModelCore.ParameterMaxCount);
        }

        // dataIndexes: 1xN array of float64, where N = dataIndexes.Length
        // Return: void
        public void SetModelParam2(Array dataIndexes)
        {
            DSPAccessor.SetModelParam2(dataIndexes, ModelCore.ParameterMaxCount);
        }

        public void SetSysParam(Array dataIndexes)
        {
            DSPAccessor.SetSysParam(dataIndexes);
        }

        public event ConfirmSaveTargetInfoEventHandler ConfirmSaveTargetInfoEvent;
        public string SaveTargetInfo(SaveTargetInfoMode mode, CancellationToken token)
        {
            // Before Configure, there is no telnet accessor and an empty string is returned.
            if (TelnetAccessor == null)
            {
                return string.Empty;
            }
            
            return TelnetAccessor.SaveTargetInfo(mode, token);
        }

        public bool CheckModelInvalidTermination()
        {
            if (TelnetAccessor == null)
            {
                return false;
            }
            return TelnetAccessor.CheckModelInvalidTermination();
        }

        #region IDisposable Support

        // This code added to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Handlers are removed and the SMIO representation is destroyed, but the target is not
            // disconnected. The finalizer path releases nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (DSPAccessor != null)
                    {
                        DSPAccessor.ModelParameterUpdated -= DSPAccessor_ModelParameterUpdated;
                        DSPAccessor.ConverterNotifyChanged -= Converter_NotifyChanged;
                        DSPAccessor.DestructSMIORep();
                    }
                    DSPAccessor = null;

                    TelnetAccessor = null;
                    m_dirXferManager = null;

                    ModelCore = null;
                    m_log = null;
                }

                disposedValue = true;
            }
        }

        ~ADXMAPort()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
