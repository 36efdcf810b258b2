/*
 * Runs data logging for a simulated model on a remote target through each target's data-log
 * adapter, using a list of cTALSATORTarget objects that each hold cTALSATORConfig log
 * configurations. Rebuild fills the list, Execute connects each target, subscribes this class's
 * handlers to the adapter's events, resets and prepares the adapter, and registers every Waiting
 * config; Terminate stops, releases, resets and disconnects. Target address, sampling interval and
 * the model core that maps signal paths to indices are read through the MAPort given to the
 * constructor. The adapter's Start, Stop, Update and Error events set the status and counters that
 * the stop, release and reconnect methods poll or read.
 */
using NordaTec.TcNgi.Components.DataLog;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    /// <summary>
    /// Is responsible for datalogging on TCNGI
    /// </summary>
    public class TcNgiDataLogManager
    {
        #region Enum
        /// <summary>
        /// In Design mode there is no adapter work. Execute returns at once. The register, release,
        /// start, stop, get, refresh, reset and prepare methods only update local config state, or
        /// just return 0.
        /// </summary>
        public enum ModeEnum
        {
            Design,
            Run
        }
        #endregion

        #region Field
        /// <summary>
        /// Every use goes through ?., so a null logger, as Dispose leaves it, simply drops the
        /// message.
        /// </summary>
        private TorveVia.Interface.Common.ILog m_log;

        /// <summary>
        /// Starts as Run and is exposed read-only through Mode. No code in this class assigns it.
        /// </summary>
        private ModeEnum m_mode = ModeEnum.Run;

        private string m_lastUserVariableListPath = string.Empty;
        private string m_defaultLogFolderPath = string.Empty;

        /// <summary>
        /// Supplies the target address, sampling interval, model folder, driver name and model
        /// core. The properties below read it on every access, so it must stay set until Dispose.
        /// </summary>
        private NordaTec.ASAM.XIL.Server.MAPort.MAPort m_mainThread;
        /// <summary>
        /// Null until Rebuild or the TargetInfoList setter fills it. The null-target fallbacks in
        /// the public methods take its first entry, so those calls need at least one target here.
        /// </summary>
        private List<cTALSATORTarget> m_targetList = null;
        #endregion

        #region Property

        /// <summary>
        /// Hands out and replaces the very list the manager works on. Changes a caller makes
        /// through it are seen by Execute and Terminate, and setting it discards what Rebuild
        /// created.
        /// </summary>
        public List<cTALSATORTarget> TargetInfoList
        {
            get { return m_targetList; }
            set { m_targetList = value; }
        }

        #endregion

        public const string k_dataLogConfigFileName = "DataLog.dlf";
        public const string k_defaultUVLMacro = "<default>";
        public const int k_loglabel_MaxSize = 32;

        private bool m_dataRedTimeStampSeconds = false;

        #region Construct Destruct
        /// <summary>
        /// Only stores its arguments. No target exists until Rebuild runs or TargetInfoList is set.
        /// </summary>
        public TcNgiDataLogManager(TorveVia.Interface.Common.ILog log, MAPort.MAPort mainThread)
        {
            m_log = log;
            m_mainThread = mainThread;
        }
        #endregion
        #region Method
        #region Manage
        /// <summary>
        /// Get current state of adapter.
        /// </summary>
        public ModeEnum Mode
        {
            get { return m_mode; }
        }

        public bool DataRedTimeStampSeconds
        {
            get { return m_dataRedTimeStampSeconds; }
        }

        public string LastUserVariableListPath
        {
            get { return m_lastUserVariableListPath; }
        }

        /// <summary>
        /// Folder Path
        /// </summary>
        public string DefaultDataLogFolderPath
        {
            get { return m_defaultLogFolderPath; }
        }
        public string ModelFolderPath
        {
            get
            {
                return m_mainThread.CalneNixConfig.LocalModelFolderPath;
            }
        }
        public IPAddress TargetIPAddress
        {
            get
            {
                // The remote server setting is parsed as a literal IP address, so a host name
                // makes IPAddress.Parse throw FormatException. ConnectTarget swallows that
                // exception, while ReConnectTarget lets it reach its caller.
                return IPAddress.Parse(m_mainThread.CalneNixConfig.RemoteServer);
            }
        }
        public Model.Core CoreData
        {
            get
            {
                // RebuildDataItem, SetLogDataItem and the trigger setters use this core to turn a
                // signal's full path into its working index and data type.
                return m_mainThread.ModelCore;
            }
        }

        public double SamplingInterval
        {
            get
            {
                // RegisterDataLog copies this value into each config's BaseRate and snaps the
                // logging interval to a multiple of it.
                return m_mainThread.CalneNixConfig.SamplingInterval;
            }
        }

        /// <summary>
        /// Release ALL data
        /// </summary>
        public void Dispose()
        {
            // Reset empties the target list before the references are dropped. After this,
            // anything that reads the MAPort, such as TargetIPAddress or SamplingInterval, throws,
            // so no further call may follow Dispose.
            Reset();
            m_mainThread = null;
            m_targetList = null;
            m_log = null;
        }

        /// <summary>
        /// Clear all data
        /// </summary>
        public void Reset()
        {
            try
            {
                // The list is cleared in place, so a caller still holding it through
                // TargetInfoList sees it empty as well. A null list stays null.
                if (m_targetList != null)
                {
                    m_targetList.Clear();
                }
            }
            catch (SystemException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
            }
            finally 
            { 
            }
        }

        public void Rebuild()
        {
            try
            {
                // RebuildTarget must run first. It guarantees the list exists and holds at least
                // one target before RebuildConfig walks it.
                RebuildTarget();
                // Looks up the data index of every logged item again against the current model
                // core, so each index matches the model as it is now.
                RebuildConfig(DataRedTimeStampSeconds
                            , LastUserVariableListPath);
            }
            catch (SystemException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
            }
        }

        private void RebuildTarget()
        {
            if (m_targetList == null)
            {
                m_targetList = new List<cTALSATORTarget>();
            }

            // An empty list gets one default target with system index 1 and one config named
            // DataLog. A list that already has targets is left untouched, so repeated Rebuild
            // calls never add a second default.
            if (m_targetList.Count < 1)
            {
                cTALSATORTarget target = new cTALSATORTarget();
                target.SystemIndex = 1;
                cTALSATORConfig config = new cTALSATORConfig();
                config.DataLogName = "DataLog";
                target.ConfigList.Add(config);
                m_targetList.Add(target);
            }
        }

        private void RebuildConfig( bool dataRedTimeStampSeconds
                                  , string lastUserVariableListPath)
        {
            foreach (var item in m_targetList)
            {
                foreach (var config in item.ConfigList)
                {
                    foreach (var dataItem in config.Setting.ItemList)
                    {
                        RebuildDataItem(item,dataItem);
                    }
                }
            }

        }

        private void RebuildDataItem(cTALSATORTarget in_target,DataItem in_dataItem)
        {
            //in_dataItem.LogName 配下が変化しう
            in_dataItem.DataIndex = -1;
            // DataIndex was set to -1 just above, so a lookup that throws leaves -1 rather than an
            // older index. That exception then reaches Rebuild's handler and stops the remaining
            // items.
            in_dataItem.DataIndex = CoreData.GetSignalParamWorkingIndexByFullPath(in_dataItem.LogName);
        }

        /// <summary>
        /// Load DataLogConfig Static method
        /// </summary>
        /// <param name="in_filename">input filename</param>
        public void Load(string in_filename)
        {
            try
            {
                if (System.IO.File.Exists(in_filename))
                {
                }
            }
            catch (SystemException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
            }
        }
        /// <summary>
        /// Get current input arugument
        /// </summary>
        /// <returns>at that work or not</returns>
        public bool IsLoad()
        {
            return true;
        }
        /// <summary>
        /// Register and Start DataLog
        /// </summary>
        internal void Execute()
        {

            try
            {
                #region Execute
                // The try encloses the whole loop, so an exception from one target skips all later
                // targets. ConnectTarget swallows its own errors, and the codes from ResetDataLog
                // and PrepareDataLog are not checked, so those steps never stop the loop.
                foreach (var target in TargetInfoList)
                {
                    // Design mode leaves the method on the first target, before anything is
                    // connected.
                    if (Mode == ModeEnum.Design)
                    {
                        return;
                    }
                    // Connecting also subscribes the handlers. It must come before registration so
                    // the adapter's Start, Stop and Update events reach this class and set the
                    // status that StopDataLog and Terminate poll.
                    ConnectTarget(target);
                    ResetDataLog(target);
                    //ごみ取り処理
                    PrepareDataLog(target);

                    // Only configs whose Status is Waiting are registered; configs in any other
                    // status are skipped.
                    RegisterDataLogForExecute(target);
                }
                #endregion

            }
            catch (SystemException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
            }
        }

        internal void ReConnectTarget()
        {
            // Only the first target is probed, using its first config. A Refresh that throws is
            // taken as a lost connection and triggers Reconnect. A successful Refresh, or a target
            // with no configs, leaves the connection alone.
            if(m_targetList != null && 0 < m_targetList.Count)
            {
                cTALSATORTarget target = m_targetList.First();
                bool f_reconnect = false;
                if(target != null && 0 < target.ConfigList.Count)
                {
                    try
                    {
                        bool b_logging, b_update;
                        ulong loggingCount, failCount;
                        target.Adapter.Refresh(target.ConfigList.First(), out b_logging, out b_update, out loggingCount, out failCount);
                    }
                    catch (Exception )
                    {
                        f_reconnect = true;
                    }
                }
                if(f_reconnect)
                {
                    // Reconnect sits outside the try, so its exceptions, and a FormatException
                    // from TargetIPAddress, go to the caller.
                    target.Adapter.Reconnect(TargetIPAddress);

                }
            }
        }

        private void ConnectTarget(cTALSATORTarget in_target)
        {
            try
            {
                // If Connect or TargetIPAddress throws, the exception is swallowed and no handler
                // is subscribed for this target. Execute still goes on to reset, prepare and
                // register it.
                in_target.Adapter.Connect(TargetIPAddress);

                // Each Connect adds the handlers again. Every Execute must therefore be paired
                // with a Terminate, whose DisConnectTarget removes them, or each event would call
                // the handlers more than once.
                in_target.Adapter.ModelStartEventHandler += ModelStartEventHandler;
                in_target.Adapter.ModelTermEventHandler += ModelTermEventHandler;

                in_target.Adapter.StartEventHandler += StartEventHandler;
                in_target.Adapter.StopEventHandler += StopEventHandler;
                in_target.Adapter.UpdateEventHandler += UpdateEventHandler;

                in_target.Adapter.ErrorEventHandler += ErrorEventHandler;

                in_target.Adapter.OpenFileEventHandler += OpenFileEventHandler;
                in_target.Adapter.CloseFileEventHandler += CloseFileEventHandler;
            }
            catch (SystemException)
            {
            }
        }

        private void RegisterDataLogForExecute(cTALSATORTarget in_target)
        {
            foreach (var conf in in_target.ConfigList)
            {
                if (conf.Status == cTALSATORConfig.LogStatus.Waiting)
                {
                    // Any nonzero code (-1, -2 or -3) clears Register. RegisterDataLog has already
                    // shown the error by then.
                    if (RegisterDataLog(in_target, conf) != 0)
                    {
                        conf.Register = false;
                    }
                }
            }
        }

        private void RefreshBindingConfig()
        {
        }

        private void RefreshBinding()
        {
        }

        /// <summary>
        /// TerminateData
        /// Stop execute data logging
        /// When stop simulation
        /// </summary>
        public void Terminate()
        {
            try
            {
                {
                    if (TargetInfoList != null)
                    {
                        // For each target the configs are stopped and released, then the adapter
                        // is reset, and only then are the handlers removed and the target
                        // disconnected. Disconnecting last keeps Stop events arriving while
                        // ReleaseDataLogForTerminate waits on them.
                        foreach (var target in TargetInfoList)
                        {
                            ReleaseDataLogForTerminate(target);
                            ResetDataLog(target);
                            DisConnectTarget(target);
                        }
                    }
                }
            }
            catch (SystemException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
            }
        }

        private void ReleaseDataLogForTerminate(cTALSATORTarget in_target)
        {
            foreach (var conf in in_target.ConfigList)
            {
                // A config still Logging is stopped first. The loop below then waits in 10 ms
                // steps until StopEventHandler moves the status out of Logging.
                if (conf.Status == cTALSATORConfig.LogStatus.Logging)
                {
                    if (StopDataLog(in_target, conf) == 0)
                    {
                        while (conf.Status == cTALSATORConfig.LogStatus.Logging)
                        {
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }

                // Release is attempted only for Waiting configs, which includes those just
                // stopped. On success Register is set true here, after ReleaseDataLog itself
                // cleared it.
                if (conf.Status == cTALSATORConfig.LogStatus.Waiting)
                {
                    if (ReleaseDataLog(in_target, conf) == 0)
                    {
                        conf.Register = true;
                    }
                }
                // The final status depends only on Register: true gives Registerd and false gives
                // UnRegisterd, whatever the config held before, Error included.
                conf.Status = (conf.Register) ? cTALSATORConfig.LogStatus.Registerd : cTALSATORConfig.LogStatus.UnRegisterd;
            }
        }

        private void DisConnectTarget(cTALSATORTarget in_target)
        {
            try
            {
                // The handlers are removed before DisConnect is called. An exception anywhere in
                // this block is swallowed and skips the remaining steps, DisConnect included.
                in_target.Adapter.ModelStartEventHandler -= ModelStartEventHandler;
                in_target.Adapter.ModelTermEventHandler -= ModelTermEventHandler;

                in_target.Adapter.StartEventHandler -= StartEventHandler;
                in_target.Adapter.StopEventHandler -= StopEventHandler;
                in_target.Adapter.UpdateEventHandler -= UpdateEventHandler;

                in_target.Adapter.ErrorEventHandler -= ErrorEventHandler;

                in_target.Adapter.OpenFileEventHandler -= OpenFileEventHandler;
                in_target.Adapter.CloseFileEventHandler -= CloseFileEventHandler;

                in_target.Adapter.DisConnect();
            }
            catch (SystemException)
            {
            }
        }

        /// <summary>
        /// Register DataLog
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        /// <returns></returns>
        public int RegisterDataLog(cTALSATORTarget in_target, cTALSATORConfig in_config)
        {
            // BaseRate is always overwritten with the current sampling interval, in Design mode
            // too, before the interval checks below use it.
            in_config.Setting.LoggingCondition.BaseRate = SamplingInterval;
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Debug, "BaseRate=" + in_config.Setting.LoggingCondition.BaseRate.ToString(), false);
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Debug, "Interval=" + in_config.Setting.LoggingCondition.Interval.ToString(), false);

            try
            {
                if (Mode != ModeEnum.Design)
                {
                    // Both values go through decimal so the remainder test below is exact for
                    // values such as 0.03 and 0.01. In double arithmetic the remainder of such
                    // values can come out as a tiny nonzero number.
                    decimal newInterval = Convert.ToDecimal(in_config.Setting.LoggingCondition.Interval);
                    var baserate = Convert.ToDecimal(in_config.Setting.LoggingCondition.BaseRate);
                    // An interval below the base rate is raised to the base rate and logged at
                    // Info; for example, 0.005 with a base rate of 0.01 becomes 0.01.
                    if (newInterval < baserate)
                    {
                        m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, string.Format("Log Name={0}: Logging interval cannot set less than baserate. It is changed to base rate:{1}->{2}"
                            , in_config.DataLogName
                            , newInterval
                            , baserate)
                            , true);
                        in_config.Setting.LoggingCondition.Interval = Convert.ToDouble(baserate);
                    }
                    else
                    {
                        // An interval that is not a whole multiple of the base rate is lowered to
                        // the largest multiple below it. Because this branch has interval >= base
                        // rate, the result is never below one base rate.
                        if (newInterval % baserate != 0)
                        {
                            var adjustedInterval = baserate;
                            int count = 1;
                            // Trace with base 0.01 and interval 0.025: adjusted takes 0.01, 0.02
                            // and 0.03 as count runs 1, 2 and 3. The loop stops at 0.03, the first
                            // multiple not below 0.025, and subtracting one base rate gives 0.02.
                            while (adjustedInterval < newInterval)
                            {
                                adjustedInterval = baserate * count;
                                count++;
                            }
                            adjustedInterval -= baserate;
                            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, string.Format("Log Name={0}: Logging interval must be multiple of model step interval. It is changed to closest smaller valid number:{1}->{2}"
                                , in_config.DataLogName
                                , newInterval
                                , adjustedInterval)
                                , true);
                            in_config.Setting.LoggingCondition.Interval = Convert.ToDouble(adjustedInterval);
                        }
                    }

                    // $LOGNAME in the file name is replaced by the config's DataLogName, and the
                    // path is made absolute where that is possible.
                    var output = GetAbsoluteFilePathWithDefault(in_config.Setting.LogFileCondition.FileName,in_config.DataLogName);
                    // Only .csv, .dat, .mat and .mdf count as an extension. With csv format,
                    // run1.txt becomes run1.txt.csv, while run1.mat is kept as it is. Format other
                    // appends nothing.
                    if (string.IsNullOrEmpty(GetExtension(output)))
                    {
                        output += GetLogExtension(in_config.Setting.LogFileCondition.FileFormat);
                    }
                    // The resolved name is written back into the config, so the adapter and later
                    // calls see the absolute path with its extension.
                    in_config.Setting.LogFileCondition.FileName = output;
                    var folderPath = System.IO.Path.GetDirectoryName(output);
                    // Only rooted paths get their folder created here. A relative path is resolved
                    // on the calneNix side as $DATADIR, as the note below says.
                    if (!System.IO.Directory.Exists(folderPath))
                    {
                        //相対パスで指定した場合は$DATADIRとしてiTestから指定される
                        if (System.IO.Path.IsPathRooted(output))
                        {
                            System.IO.Directory.CreateDirectory(folderPath);
                        }
                    }

                    m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Info, string.Format("TcNgiDataLog:{0}, output:{1}", in_config.DataLogName, in_config.Setting.LogFileCondition.FileName));

                    //Log Data Name 同期
                    in_config.Setting.Name = in_config.DataLogName;

                    // A null target falls back to the first target in the list. First throws
                    // InvalidOperationException on an empty list, which returns -2, and
                    // ArgumentNullException on a null list, which returns -1.
                    if (in_target == null)
                    {
                        in_target = m_targetList.First();
                    }

                    in_target.Adapter.Register(in_config);
                }
                // Register is set after the adapter registration succeeds, and in Design mode
                // without any adapter call at all.
                in_config.Register = true;
                RefreshBindingConfig();
            }
            catch (InvalidOperationException exception)
            {
                // The register, release, start and stop methods share these codes: 0 success, -1
                // ArgumentException, -2 InvalidOperationException, -3 any other SystemException.
                // The two specific catches must stay before SystemException because both types
                // derive from it.
                ShowErrorDialog(null, null, exception.Message);
                return -2;
            }
            catch (ArgumentException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
                return -1;
            }
            catch (SystemException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
                return -3;
            }
            finally
            {
            }
            return 0;
        }
        /// <summary>
        /// Release DataLog
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        /// <returns></returns>
        public int ReleaseDataLog(cTALSATORTarget in_target, cTALSATORConfig in_config)
        {
            try
            {
                if (Mode != ModeEnum.Design)
                {
                    if (in_target == null)
                    {
                        in_target = m_targetList.First();
                    }
                    //正常に登録してないときは無視
                    if (in_config.LogId > -1)
                    {
                        // The adapter release and the monitor release run only for a config with a
                        // LogId of 0 or more. Any other config only has the flags and counters
                        // below cleared.
                        in_target.Adapter.Release(in_config);
                        in_config.ReleaseMonitor();
                    }
                }
                // Register and all four counters are cleared in every mode, so counting after a
                // new registration starts from zero.
                in_config.Register = false;
                in_config.LoggingCount = 0;
                in_config.FailCount = 0;
                in_config.LastLoggingCount = 0;
                in_config.LastFailCount = 0;
                RefreshBindingConfig();
            }
            catch (InvalidOperationException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
                return -2;
            }
            catch (ArgumentException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
                return -1;
            }
            catch (SystemException)
            {
                return -3;
            }
            finally
            {
            }
            return 0;
        }
        /// <summary>
        /// Start DataLog
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        /// <returns></returns>
        public int StartDataLog(cTALSATORTarget in_target, cTALSATORConfig in_config)
        {
            try
            {
                if (Mode != ModeEnum.Design)
                {
                    if (in_target == null)
                    {
                        in_target = m_targetList.First();
                    }
                    // Start errors put the full exception text (ToString) in the dialog rather
                    // than only the message. Other SystemExceptions return -3 with no dialog.
                    in_target.Adapter.Start(in_config);
                    RefreshBindingConfig();
                }
            }
            catch (InvalidOperationException exception)
            {
                ShowErrorDialog(null, null, exception.ToString());
                return -2;
            }
            catch (ArgumentException exception)
            {
                ShowErrorDialog(null, null, exception.ToString());
                return -1;
            }
            catch (SystemException)
            {
                return -3;
            }
            finally
            {
            }
            return 0;
        }
        /// <summary>
        /// StopDataLog
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        /// <returns></returns>
        public int StopDataLog(cTALSATORTarget in_target, cTALSATORConfig in_config)
        {
            try
            {
                if (Mode != ModeEnum.Design)
                {
                    if (in_target == null)
                    {
                        in_target = m_targetList.First();
                    }
                    // Stop returns before logging has ended. The loop below waits for
                    // StopEventHandler or ErrorEventHandler to move Status out of Logging.
                    in_target.Adapter.Stop(in_config);

                    //終了待ち
                    const int TIMEOUT = 30000;
                    // Polls every 10 ms for at most 30000 ms, about 3000 checks, blocking the
                    // calling thread.
                    int ms = 0;

                    while (in_config.Status == cTALSATORConfig.LogStatus.Logging && ms < TIMEOUT)
                    {
                        System.Threading.Thread.Sleep(10);
                        ms += 10;
                    }

                    RefreshBindingConfig();

                    // A status still Logging after the timeout, or Error, gives -3 even though
                    // Stop itself did not throw. Waiting or any other status gives 0.
                    if (in_config.Status == cTALSATORConfig.LogStatus.Error || in_config.Status == cTALSATORConfig.LogStatus.Logging)
                    {
                        return -3;
                    }
                }
            }
            catch (InvalidOperationException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
                return -2;
            }
            catch (ArgumentException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
                return -1;
            }
            catch (SystemException)
            {
                return -3;
            }
            finally
            {
            }
            return 0;
        }
        /// <summary>
        /// GetDataLog
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        /// <param name="out_loggingTime"></param>
        /// <param name="out_logData"></param>
        /// <returns></returns>
        public int GetDataLog(
            cTALSATORTarget in_target,
            cTALSATORConfig in_config,
            out double out_loggingTime,
            out List<double> out_logData)
        {
            // The outputs are set before the try, so in Design mode the caller gets a time of zero
            // and an empty list.
            out_loggingTime = 0;
            out_logData = new List<double>();
            try
            {
                if (Mode != ModeEnum.Design)
                {
                    in_target.Adapter.GetLogData(in_config, out out_loggingTime, out out_logData);
                }
            }
            catch (SystemException)
            {
                // A failing read marks the config Error and returns -1 without showing a dialog.
                // Refresh below follows the same pattern.
                in_config.Status = cTALSATORConfig.LogStatus.Error;
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// RefreshDataLog
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        /// <param name="out_logging"></param>
        /// <param name="out_update"></param>
        /// <param name="out_loggingCount"></param>
        /// <param name="out_failCount"></param>
        /// <returns></returns>
        public int RefreshDataLog(
            cTALSATORTarget in_target,
            cTALSATORConfig in_config,
            out bool out_logging,
            out bool out_update,
            out ulong out_loggingCount,
            out ulong out_failCount)
        {
            // The defaults are false and 0, so in Design mode the caller sees no logging, no
            // update and zero counts.
            out_logging = false;
            out_update = false;
            out_loggingCount = 0;
            out_failCount = 0;
            try
            {
                if (Mode != ModeEnum.Design)
                {
                    in_target.Adapter.Refresh(in_config, out out_logging, out out_update, out out_loggingCount, out out_failCount);
                }
            }
            catch (SystemException)
            {
                in_config.Status = cTALSATORConfig.LogStatus.Error;
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// ResetDataLog
        /// </summary>
        /// <param name="in_target"></param>
        /// <returns></returns>
        public int ResetDataLog(cTALSATORTarget in_target)
        {
            try
            {
                if (Mode != ModeEnum.Design)
                {
                    // The return codes of Reset and Prepare are not checked by Execute or
                    // Terminate. -1 means only that the adapter threw.
                    in_target.Adapter.Reset();
                }
            }
            catch (System.SystemException)
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// PrepareDataLog
        /// </summary>
        /// <param name="in_target"></param>
        /// <returns></returns>
        public int PrepareDataLog(cTALSATORTarget in_target)
        {
            try
            {
                if (Mode != ModeEnum.Design)
                {
                    in_target.Adapter.Prepare();
                }
            }
            catch (SystemException)
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// GetLogDataItemNames
        /// </summary>
        /// <param name="in_config"></param>
        /// <param name="in_dataAttr"></param>
        /// <param name="out_itemNames"></param>
        public void GetLogDataItemNames(
            ref cTALSATORConfig in_config,
            DataAttribute in_dataAttr,
            out ICollection<string> out_itemNames)
        {
            // Returns the LogName of every item whose DataAttribute equals the one given, in
            // ItemList order. An empty list means no match.
            out_itemNames = new List<string>();
            foreach (var dataItem in in_config.Setting.ItemList)
            {
                if (dataItem.DataAttribute == in_dataAttr)
                {
                    out_itemNames.Add(dataItem.LogName);
                }
            }
        }
        /// <summary>
        /// SetLogDataItems
        /// </summary>
        /// <param name="in_config"></param>
        /// <param name="in_itemNames"></param>
        /// <returns></returns>
        public bool SetLogDataItems(
            ref cTALSATORConfig in_config,
            ICollection<SettingInfo> in_itemNames)
        {
            // Merges the names into the config: items already present only get their data type
            // updated, and names not yet present are appended as new items.
            Dictionary<string, SettingInfo> nameDic = new Dictionary<string, SettingInfo>();

            // A null collection returns false and leaves the config untouched.
            if (in_itemNames == null)
            {
                return false;
            }

            foreach (var name in in_itemNames)
            {
                // Dictionary.Add throws ArgumentException on a repeated name, so the input must
                // not list the same signal twice. That exception reaches the caller.
                nameDic.Add(name.Name, name);
            }

            foreach (var dataItem in in_config.Setting.ItemList)
            {
                // A matching name is removed from the dictionary, so the names left afterwards are
                // exactly those not yet in the config.
                if (nameDic.ContainsKey(dataItem.LogName))
                {
                    DataType dType;
                    // An unrecognised ModelDataType leaves the item's current DataType unchanged.
                    if (Enum.TryParse<DataType>(nameDic[dataItem.LogName].ModelDataType, out dType))
                    {
                        dataItem.DataType = dType;
                    }
                    nameDic.Remove(dataItem.LogName);
                }
            }

            // Returns false when nothing new was added, even if existing items had their types
            // updated; for example, two names that are both already present give false.
            if (nameDic.Values.Count < 1)
            {
                return false;
            }

            foreach (var settinginfo in nameDic.Values)
            {
                SetLogDataItem(ref in_config, settinginfo);
            }

            return true;
        }
        /// <summary>
        /// SetLogDataItem
        /// </summary>
        /// <param name="in_config"></param>
        /// <param name="in_settingInfo"></param>
        public void SetLogDataItem(
            ref cTALSATORConfig in_config,
            SettingInfo in_settingInfo)
        {
            // DataIndex comes from the model core by full path. Remote type Parameter gives
            // Parameter and every other type gives Monitor. An unparsable model type leaves
            // DataType at the new item's default.
            DataItem item = new DataItem();

            item.LogName = in_settingInfo.Name;
            item.DataIndex = CoreData.GetSignalParamWorkingIndexByFullPath(item.LogName);

            if (in_settingInfo.Type == Map.eRemoteType.Parameter)
            {
                item.DataAttribute = DataAttribute.Parameter;
            }
            else
            {
                item.DataAttribute = DataAttribute.Monitor;
            }

            DataType dType;
            if (Enum.TryParse<DataType>(in_settingInfo.ModelDataType, out dType))
            {
                item.DataType = dType;
            }


            in_config.Setting.ItemList.Add(item);
        }

        public void SetStartLevelTriggerItem(
            ref cTALSATORConfig in_config,
            SettingInfo in_settingInfo)
        {
            LevelTrigger trigger = in_config.Setting.StartCondition.LevelTrigger;
            // Unlike SetLogDataItem, this uses Enum.Parse, which ignores case and throws
            // ArgumentException when the core's type name matches no DataType. The exception
            // reaches the caller.
            trigger.DataType = (DataType)Enum.Parse(typeof(DataType), CoreData.GetDataType(in_settingInfo), true);
            trigger.DataIndex = CoreData.GetSignalParamWorkingIndexByFullPath(in_settingInfo.Name);
            if (in_settingInfo.Type == Map.eRemoteType.Parameter)
            {
                trigger.DataAttribute = DataAttribute.Parameter;
            }
            else
            {
                trigger.DataAttribute = DataAttribute.Monitor;
            }
        }

        public void SetStopLevelTriggerItem(
            ref cTALSATORConfig in_config,
            SettingInfo in_settingInfo)
        {
            LevelTrigger trigger = in_config.Setting.StopCondition.LevelTrigger;
            // Same steps as the start trigger setter, applied to the stop condition's level
            // trigger.
            trigger.DataType = (DataType)Enum.Parse(typeof(DataType), CoreData.GetDataType(in_settingInfo), true);
            trigger.DataIndex = CoreData.GetSignalParamWorkingIndexByFullPath(in_settingInfo.Name);
            if (in_settingInfo.Type == Map.eRemoteType.Parameter)
            {
                trigger.DataAttribute = DataAttribute.Parameter;
            }
            else
            {
                trigger.DataAttribute = DataAttribute.Monitor;
            }
        }

        /// <summary>
        /// ShowDataSelectDialog
        /// </summary>
        /// <param name="out_selectedNames"></param>
        /// <returns></returns>
        public int ShowDataSelectDialog(out List<SettingInfo> out_selectedNames, string specifiedItemFullName)
        {
            List<SettingInfo> selectedNames = null;

            // The dialog is given a core list holding only this model core, under the configured
            // driver name. It opens in select mode, showing functions and variables.
            CoreList coreList = new CoreList();
            coreList.Add(m_mainThread.CalneNixConfig.DriverName,this.CoreData);
            if (MappingDialogHelper.CreateStaticMappingForm(coreList, MappingForm.DialogModeEnum.Select, MappingForm.FuncFilterEnum.FunctionAndVariable, false))
            {
                selectedNames = MappingDialogHelper.DisplayStaticMappingForm(string.Empty,specifiedItemFullName, true, MappingForm.PaneFilterEnum.Model);
            }


            out_selectedNames = selectedNames;

            // Returns 0 when the dialog returned a list. Returns -1 when the form could not be
            // created or no list came back, and out_selectedNames is then null.
            if (out_selectedNames != null)
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// GetConfig
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="datalogName"></param>
        /// <returns></returns>
        public cTALSATORConfig GetConfig(cTALSATORTarget in_target, string datalogName)
        {
            cTALSATORConfig config = null;

            if (in_target == null)
            {
                in_target = m_targetList.First();
            }
            int p_index;
            // A name that parses as an integer is taken as a list index, so "1" returns the second
            // config when at least two exist and null otherwise. A config actually named "1" can
            // never be found by name.
            if (int.TryParse(datalogName, out p_index))
            {
                if (in_target.ConfigList.Count > p_index)
                {
                    config = in_target.ConfigList[p_index];
                }
            }
            else
            {
                // Otherwise the first config whose DataLogName equals the name exactly, with case
                // counted, is returned. No match returns null.
                foreach (var item in in_target.ConfigList)
                {
                    if (datalogName == item.DataLogName)
                    {
                        config = item;
                        break;
                    }
                }
            }
            return config;
        }
        /// <summary>
        /// SetLogFileName
        /// </summary>
        /// <param name="in_config"></param>
        /// <param name="in_logfileName"></param>
        /// <returns></returns>
        public int SetLogFileName(cTALSATORConfig in_config, string in_logfileName)
        {
            // The file name can change only while the config is UnRegisterd. Any other status
            // returns -2 and changes nothing.
            if (in_config.Status != cTALSATORConfig.LogStatus.UnRegisterd)
            {
                return -2;
            }


            string filePath = string.Empty;
            // The extension is forced to match the file format; for example, run1.txt with format
            // mat becomes run1.mat before the path is resolved.
            switch (in_config.Setting.LogFileCondition.FileFormat)
            {
                case FileFormat.csv:
                    filePath = ChangeExtension(in_logfileName, ".csv");
                    break;
                case FileFormat.mat:
                    filePath = ChangeExtension(in_logfileName, ".mat");
                    break;
                case FileFormat.mdf:
                    filePath = ChangeExtension(in_logfileName, ".mdf");
                    break;
                case FileFormat.dat:
                    filePath = ChangeExtension(in_logfileName, ".dat");
                    break;
            }

            in_config.Setting.LogFileCondition.FileName = GetAbsoluteFilePathWithDefault(filePath, in_config.DataLogName);

            RefreshBinding();
            return 0;
        }

        public static string GetExtension(string path)
        {
            // Any extension other than the four log types comes back as empty, so callers treat
            // such a name as having no extension.
            string ext = Model.FileUtility.GetExtension(path);
            if (!CheckValidLogExtension(ext))
            {
                ext = string.Empty;
            }
            return ext;
        }

        public static string GetLogExtension(FileFormat format)
        {
            // Maps the format to its extension with the leading dot. Other, and any value not
            // listed, gives an empty string.
            string ext = string.Empty;
            switch (format)
            {
                case FileFormat.csv:
                    ext = ".csv";
                    break;
                case FileFormat.dat:
                    ext = ".dat";
                    break;
                case FileFormat.mat:
                    ext = ".mat";
                    break;
                case FileFormat.mdf:
                    ext = ".mdf";
                    break;
                case FileFormat.other:
                    break;
            }
            return ext;
        }

        public static string ChangeExtension(string fileName, string extension)
        {
            string ret = fileName;
            char[] invalidStr = System.IO.Path.GetInvalidPathChars();
            // A name with no invalid path characters goes through Path.ChangeExtension, which
            // replaces whatever follows the last dot, or appends the extension when there is none.
            if (fileName.IndexOfAny(invalidStr) < 0)
            {
                ret = System.IO.Path.ChangeExtension(fileName, extension);
            }
            //ファイル名が不正文字を含む場合、ピリオドを含む会社名などを含んでいると仮定し
            //最後にピリオドを含んだものを置換
            else
            {
                // With invalid characters present, the name is split on every dot and only the
                // last part is swapped, and only if it is a known log extension. a<b.Co.dat with
                // .csv gives a<b.Co.csv, while a<b.Co and names without a dot stay unchanged.
                string[] strs = fileName.Split(new string[] { "." }, StringSplitOptions.None);
                if (strs.Length > 1)
                {
                    // The leading dot is dropped because string.Join puts the dot back between the
                    // parts.
                    if (extension.StartsWith("."))
                    {
                        extension = extension.Substring(1);
                    }

                    if (CheckValidLogExtension("." + strs[strs.Length - 1]))
                    {
                        strs[strs.Length - 1] = extension;
                        ret = string.Join(".", strs);
                    }
                }
            }
            return ret;
        }

        private static bool CheckValidLogExtension(string extension)
        {
            bool valid = false;
            // The match is exact and case-sensitive, so .CSV is not accepted.
            if (extension == ".csv" || extension == ".dat" || extension == ".mat" || extension == ".mdf")
            {
                valid = true;
            }
            return valid;
        }

        #endregion
        #region Event

        /// <summary>
        /// This event is occured when model starts.
        /// </summary>
        /// <param name="in_target"></param>
        public void ModelStartEventHandler(cTALSATORTarget in_target)
        {
            // On a model start every config has its four counters cleared and its monitor values
            // zeroed, so the counts restart for each model run.
            try
            {
                foreach (var config in in_target.ConfigList)
                {
                    config.LoggingCount = 0;
                    config.FailCount = 0;
                    config.LastLoggingCount = 0;
                    config.LastFailCount = 0;
                    ResetMonitor(in_target, config);
                    RefreshBindingConfig();
                }
            }
            catch (SystemException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
            }
        }

        /// <summary>
        /// This event is occured when model stops.
        /// </summary>
        /// <param name="in_target"></param>
        public void ModelTermEventHandler(cTALSATORTarget in_target)
        {
        }

        /// <summary>
        /// This event is occured when data log starts.
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        public void StartEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config)
        {
            try
            {
                // StopDataLog and ReleaseDataLogForTerminate poll for the Logging status set here.
                // The monitor values are zeroed for the new logging run.
                in_config.Status = cTALSATORConfig.LogStatus.Logging;
                ResetMonitor(in_target, in_config);
                RefreshBindingConfig();
            }
            catch (SystemException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
            }
        }

        /// <summary>
        /// This event is occured when data log stops.
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        public void StopEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config)
        {
            try
            {
                // Setting Waiting ends the stop wait loops. The totals so far are copied to the
                // Last counters so later updates add on top of them.
                in_config.Status = cTALSATORConfig.LogStatus.Waiting;
                in_config.LastLoggingCount = in_config.LoggingCount;
                in_config.LastFailCount = in_config.FailCount;
                RefreshBindingConfig();
                TorveVia.Interface.Enum.Log.LogLevel msgLevel = TorveVia.Interface.Enum.Log.LogLevel.Info;
                // Any failed sample raises the summary message from Info to Warning.
                if (in_config.LastFailCount > 0)
                {
                    msgLevel = TorveVia.Interface.Enum.Log.LogLevel.Warning;
                }
                m_log?.LogMessage(msgLevel, string.Format("{0}: Data Count = {1}, Fail Count = {2}", in_config.DataLogName, in_config.LastLoggingCount, in_config.LastFailCount), true);

            }
            catch (SystemException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
            }
        }

        /// <summary>
        /// This event is occured when monitor value is updated.
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        /// <param name="in_updateCount"></param>
        /// <param name="in_failCount"></param>
        public void UpdateEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config, ulong in_updateCount, ulong in_failCount)
        {
            try
            {
                // The reported counts are added to the totals saved at the last stop: with
                // LastLoggingCount 500 and an update count of 20, LoggingCount becomes 520.
                in_config.LoggingCount = in_config.LastLoggingCount + in_updateCount;
                in_config.FailCount = in_config.LastFailCount + in_failCount;
                // Monitor data is fetched on a thread-pool thread, so this event returns without
                // waiting for GetDataLog.
                SetMonitor(in_target, in_config);
                RefreshBindingConfig();
            }
            catch (SystemException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
            }
        }

        /// <summary>
        /// This event is occured when an error in the process of DataLog. 
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        /// <param name="in_exception"></param>
        public void ErrorEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config, System.SystemException in_exception)
        {
            try
            {
                // Error ends StopDataLog's wait loop and makes it return -3. It also stops
                // SetStatusForDisConnect from changing this config.
                in_config.Status = cTALSATORConfig.LogStatus.Error;
                RefreshBindingConfig();
            }
            catch (SystemException exception)
            {
                ShowErrorDialog(null, null, exception.Message);
            }
        }

        /// <summary>
        /// This event is occured when a log file is opened. 
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        /// <param name="in_logFilePath"></param>
        public void OpenFileEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config, string in_logFilePath)
        {
        }
        /// <summary>
        /// This event is occured when a log file is closed. 
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        /// <param name="in_logFilePath"></param>
        public void CloseFileEventHandler(cTALSATORTarget in_target, cTALSATORConfig in_config, string in_logFilePath)
        {
        }

        private void SetMonitorThread(object in_args)
        {
            // args holds the target and then the config, in the order SetMonitor packs them.
            // SetMonitorData receives the out values whatever GetDataLog returned.
            object[] args = (object[])in_args;
            cTALSATORTarget in_target = (cTALSATORTarget)args[0];
            cTALSATORConfig in_config = (cTALSATORConfig)args[1];
            double out_loggingTime;
            List<double> out_logData;
            this.GetDataLog(in_target, in_config, out out_loggingTime, out out_logData);

            in_config.SetMonitorData(out_loggingTime, out_logData);
        }

        private void SetMonitor(cTALSATORTarget in_target, cTALSATORConfig in_config)
        {
            // A config with no monitor entries skips the fetch entirely.
            if (in_config.MonitorData.MonitorDataList.Count > 0)
            {
                object[] args = new object[] { in_target, in_config };
                System.Threading.ThreadPool.QueueUserWorkItem(SetMonitorThread, args);
            }
        }

        private void ResetMonitor(cTALSATORTarget in_target, cTALSATORConfig in_config)
        {
            if (in_config.MonitorData.MonitorDataList.Count > 0)
            {
                double out_loggingTime = 0.0;
                List<double> out_logData = new List<double>();
                // Builds one 0.0 per entry in ItemList with a time of 0.0, so the zeroed vector
                // has the length of the item list.
                for (int i = 0; i < in_config.Setting.ItemList.Count; i++)
                {
                    double value = 0.0;
                    out_logData.Add(value);
                }
                in_config.SetMonitorData(out_loggingTime, out_logData);
            }
        }

        private void NotifyLogFileThread(object in_args)
        {
        }

        private void ShowErrorDialog(cTALSATORTarget in_target, cTALSATORConfig in_config, string in_text)
        {
            // The message joins the target name, the config name and the text, one per line. Every
            // call in this class passes null for both, so only the text remains.
            string message = "";
            if (in_target != null)
            {
                message += "Target Name :" + in_target.TargetName + "\n";
            }
            if (in_config != null)
            {
                message += "Target Name :" + in_config.DataLogName + "\n";
            }
            message += in_text;
            // Errors are logged only outside Design mode, but the box is shown in both.
            // MessageBox.Show blocks until the user closes it, so it runs on a task and this
            // method returns at once.
            if (Mode != ModeEnum.Design)
            {
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.Error, message);
            }
            // 呼び出し元が持つMAPortスレッドが処理を継続できるようにするため 
            Task.Factory.StartNew(
                () => MessageBox.Show(message, "Log Data", MessageBoxButtons.OK, MessageBoxIcon.Error)
            );
        }

        private void fTALSATORDataLogView_Disposed(object sender, EventArgs e)
        {
        }

        public string GetAbsoluteFilePathWithDefault(string path, string logName)
        {
            // $LOGNAME is replaced with the log name before resolving the path. For the path
            // $LOGNAME.csv and the log name DataLog, the text becomes DataLog.csv before it is
            // made absolute.
            const string dataLogName = @"$LOGNAME";

            string newPath = path;

            if (newPath.Contains(dataLogName))
            {
                newPath = newPath.Replace(dataLogName, logName);
            }
            try
            {
                newPath = Model.FileUtility.GetAbsolutePath(newPath);
                // If the resolved folder does not exist, substitution and resolution run once more
                // on the resolved path. Exceptions inside the try are swallowed, and the last
                // value newPath held is returned.
                if (!string.IsNullOrEmpty(newPath) && !System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(newPath)))
                {
                    if (newPath.Contains(dataLogName))
                    {
                        newPath = newPath.Replace(dataLogName, logName);
                    }
                    newPath = Model.FileUtility.GetAbsolutePath(newPath);
                }
            }
            catch (Exception)
            {
            }
            return newPath;
        }

        public const string k_datalognameMacro = "$LOGNAME";

        public const string k_datafolderMacro = "$DATADIR\\";
        public const string k_supportDirMacro = "$SUPPORTDIR\\";

        internal string GetDisplayFilePath(string p)
        {
            // Turns an absolute path back into macro form for display. The resolved $DATADIR\
            // folder, then the resolved $SUPPORTDIR\ folder, is swapped for its macro when the
            // path starts with it.
            string newPath = p;

            string datafolder = Model.FileUtility.GetiTestMacroAbsolutePath(k_datafolderMacro);
            if (newPath.StartsWith(datafolder))
            {
                // StartsWith is case-sensitive, so a path whose folder differs from the resolved
                // one only in case keeps its absolute form. Replace swaps every occurrence, not
                // just the leading one.
                newPath = newPath.Replace(datafolder, k_datafolderMacro);
            }

            string supportfolder = Model.FileUtility.GetiTestMacroAbsolutePath(k_supportDirMacro);
            if (newPath.StartsWith(supportfolder))
            {
                newPath = newPath.Replace(supportfolder, k_supportDirMacro);
            }

            return newPath;
        }

        public int Import(string in_filename)
        {
            return 0;
        }

        public int Import(List<cTALSATORConfig> configList, bool delete)
        {
            return 0;
        }

        #endregion

        #endregion



        #region Manage FullPath

        public int Export(List<cTALSATORTarget> targetList, string in_filename)
        {
            return 0;
        }

        #endregion

        private void AdjustFilePath()
        {
            // With no target list there is nothing to adjust.
            if (m_targetList == null)
            {
                return;
            }

            foreach (var item in m_targetList)
            {
                foreach (var config in item.ConfigList)
                {
                    // Each name is first resolved to an absolute path and then rewritten to macro
                    // form, so the stored names use $DATADIR\ or $SUPPORTDIR\ wherever they apply.
                    config.Setting.LogFileCondition.FileName = GetAbsoluteFilePathWithDefault(config.Setting.LogFileCondition.FileName, config.DataLogName);
                    config.Setting.LogFileCondition.FileName = GetDisplayFilePath(config.Setting.LogFileCondition.FileName);
                }
            }
        }

        #region IPC Ipcと、TcNgiの切り分け　すべてIPC経由
        /// <summary>
        /// ターゲットの切断
        /// </summary>
        /// <param name="in_target"></param>
        private void SetStatusForDisConnect(cTALSATORTarget in_target)
        {
            // Configs that were Waiting or Logging become Error when the target is lost.
            // Registerd, UnRegisterd and Error configs keep their status.
            foreach (var conf in in_target.ConfigList)
            {
                if (conf.Status == cTALSATORConfig.LogStatus.Waiting || conf.Status == cTALSATORConfig.LogStatus.Logging)
                {
                    conf.Status = cTALSATORConfig.LogStatus.Error;
                    RefreshBindingConfig();
                }
            }
        }

        /// <summary>
        /// ターゲットの再接続
        /// </summary>
        /// <param name="in_target"></param>
        /// <returns></returns>
        private int SetStatusForReConnect(cTALSATORTarget in_target)
        {
            // Sums the per-config codes, each 0 or -1, so the total is minus the number of failed
            // refreshes; for example, -2 when two of three configs fail.
            int exceptionCount = 0;
            foreach (var conf in in_target.ConfigList)
            {
                exceptionCount += SetStatusForReConnect(in_target, conf);
            }
            return exceptionCount;
        }

        /// <summary>
        /// ターゲットの再接続
        /// </summary>
        /// <param name="in_target"></param>
        /// <param name="in_config"></param>
        /// <returns></returns>
        public int SetStatusForReConnect(cTALSATORTarget in_target, cTALSATORConfig in_config)
        {
            // Only configs in Error or Logging, the states SetStatusForDisConnect leaves lost ones
            // in, are queried again. The adapter's logging flag then chooses Logging or Waiting.
            int exceptionCount = 0;
            //停止　切断状態で計測は終わっているときは無視
            if (in_config.Status == cTALSATORConfig.LogStatus.Error || in_config.Status == cTALSATORConfig.LogStatus.Logging)
            {
                bool logging;
                bool update;
                ulong loggingCount;
                ulong failCount;
                exceptionCount = RefreshDataLog(in_target, in_config, out logging, out update, out loggingCount, out failCount);
                in_config.Status = (logging) ? cTALSATORConfig.LogStatus.Logging : cTALSATORConfig.LogStatus.Waiting;
                // The counts come straight from the adapter instead of being added to the Last
                // counters the way UpdateEventHandler adds them.
                in_config.LoggingCount = loggingCount;
                in_config.FailCount = failCount;
                RefreshBindingConfig();
            }
            return exceptionCount;
        }
        #endregion
    }
}
