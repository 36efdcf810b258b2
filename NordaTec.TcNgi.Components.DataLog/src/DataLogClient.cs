/*
 * Drives data logging on a connected target through a ClientController. Commands such as get-info,
 * register, start, stop, refresh and reset go out through ComController.Exec, and the target's
 * update, start and stop notifications come back through three registered event objects. Each
 * registered log id maps to a DataLogInfo that holds its setting, latest sample, counters and log
 * file agent. On each update the raw sample block is fetched, its last row is kept for GetData and
 * the block is written to the file. GetTargetInfo must run before anything that checks Supported,
 * and PrePare must run before Register because it loads the static limits that Register and
 * DataLogSetting.Check compare against.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NordaTec.TcNgi.Components.Core;
using NordaTec.TcNgi.Components.ModelAccessor;
using NordaTec.TcNgi.Components.Utility;
using NordaTec.TcNgi.Components.LogFileAccessor;
using NordaTec.TcNgi.Components.DataLog.Properties;

namespace NordaTec.TcNgi.Components.DataLog
{
    public class DataLogClient
    {
        /// <summary>
        /// These limits are static, so they are shared by every instance and read by
        /// DataLogSetting.Check; each new client zeroes them and only PrePare fills them, so until
        /// PrePare succeeds Register rejects every setting (logInfo.Count 0 &gt;= IdMax 0).
        /// </summary>
        public static uint IdMax = 0;
        public static uint ItemMax = 0;
        public static uint PreTriggerPointMax = 0;
        public static uint StorageSizeMax = 0;
        public static uint RepeatCountMax = 0;

        private ModelAccessClient modelAccessClient;
        private ModelStartEventDelegate modelStartEventHandler;
        private ModelTermEventDelegate modelTermEventHandler;
        private UpdateEventDelegate updateEventHandler;
        private StartEventDelegate startEventHandler;
        private StopEventDelegate stopEventHandler;
        private ErrorEventDelegate errorEventHandler;
        private OpenFileEventDelegate openFileHandler;
        private CloseFileEventDelegate closeFileHandler;
        private ClientController clientController;
        private EventDataLogUpdate eventDataLogUpdate;
        private EventDataLogStart eventDataLogStart;
        private EventDataLogStop eventDataLogStop;
        /// <summary>
        /// Registered logs, keyed by the id the target returned; the event handlers ignore ids
        /// missing from here, Register adds entries, and Release or Reset removes them.
        /// </summary>
        private Dictionary<int, DataLogInfo> logInfo;
        /// <summary>
        /// Set on each model start and handed to the file agent as LoggingDate when a file is
        /// opened; it stays at DateTime's default value until the first model start arrives.
        /// </summary>
        private DateTime modelStartTime;
        /// <summary>
        /// Null until GetTargetInfo runs; while it is null Supported is false and the command
        /// methods throw NotSupported.
        /// </summary>
        private TcNgiInfo tcngiInfo;

        /// <summary>
        /// Zeroes the shared limits, hooks model start and termination from a new
        /// ModelAccessClient, and registers the three event receivers last, after logInfo exists,
        /// because the handlers they call index logInfo.
        /// </summary>
        public DataLogClient(ClientController controller)
        {
            IdMax = 0;
            ItemMax = 0;
            PreTriggerPointMax = 0;
            StorageSizeMax = 0;
            RepeatCountMax = 0;
            clientController = controller;
            modelAccessClient = new ModelAccessClient(controller);
            modelAccessClient.ModelStartEventHandler += new ModelStartEvent(ModelStartHandler);
            modelAccessClient.ModelTermEventHandler += new ModelTermEvent(ModelTermHandler);
            eventDataLogUpdate = new EventDataLogUpdate(new UpdateOnReceiveEvent(UpdateOnReceiveEventHandler));
            eventDataLogStart = new EventDataLogStart(new StartOnReceiveEvent(StartOnReceiveEventHandler));
            eventDataLogStop = new EventDataLogStop(new StopOnReceiveEvent(StopOnReceiveEventHandler));
            logInfo = new Dictionary<int, DataLogInfo>();
            modelStartTime = new DateTime();
            tcngiInfo = null;
            clientController.EvtController.Regist(eventDataLogUpdate);
            clientController.EvtController.Regist(eventDataLogStart);
            clientController.EvtController.Regist(eventDataLogStop);
        }

        /// <summary>
        /// Fetches the target's capability info from the controller's address; Supported depends on
        /// the result.
        /// </summary>
        public void GetTargetInfo()
        {
            tcngiInfo = TcNgiInfoClient.Get(clientController.IpAddress);
        }

        /// <summary>
        /// Loads the target's limits into the static fields. A nonzero status or any
        /// SystemException during the exchange becomes InvalidOperationException, and in that case
        /// the previous limits stay in place.
        /// </summary>
        public void PrePare()
        {
            if (!Connected)
            {
                throw new InvalidOperationException(Resources.NotConnectTarget);
            }

            if (!Supported)
            {
                throw new InvalidOperationException(Resources.NotSupported);
            }

            //Information取得コマンドの発行
            CommandDataLogGetInfo comGetInfo;
            try
            {
                comGetInfo = new CommandDataLogGetInfo();
                clientController.ComController.Exec(comGetInfo);
                if (comGetInfo.Status != (ushort)0)
                {
                    throw new InvalidOperationException(Resources.InvalidOperation);
                }
            }
            catch (SystemException)
            {
                throw new InvalidOperationException(Resources.InvalidOperation);
            }

            //登録に必要な情報をセット
            IdMax = comGetInfo.IdMax;
            ItemMax = comGetInfo.ItemMax;
            PreTriggerPointMax = comGetInfo.PreTriggerPointMax;
            // The target's storage point maximum becomes StorageSizeMax, the bound Check applies
            // to samples per update.
            StorageSizeMax = comGetInfo.StoragePointMax;
            RepeatCountMax = comGetInfo.RepeatCountMax;
        }

        /// <summary>
        /// Checks the id limit and validates the setting before anything is sent, then records the
        /// id the target returns; a negative id means the target refused. The new entry's file
        /// agent open and close notifications are routed to this client's OpenFileEventHandler and
        /// CloseFileEventHandler subscribers.
        /// </summary>
        public int Register(DataLogSetting setting)
        {
            if (!Connected)
            {
                throw new InvalidOperationException(Resources.NotConnectTarget);
            }

            if (!Supported)
            {
                throw new InvalidOperationException(Resources.NotSupported);
            }

            // With IdMax 4 and four logs already registered, 4 >= 4 rejects a fifth.
            if (logInfo.Count >= IdMax)
            {
                throw new ArgumentException(Resources.IdCountUpperLimits);
            }

            setting.Check();

            CommandDataLogRegister comRegister;
            try
            {
                comRegister = new CommandDataLogRegister(setting);
                clientController.ComController.Exec(comRegister);
                if (comRegister.LogId < 0)
                {
                    throw new InvalidOperationException(Resources.InvalidRegisterOperation);
                }
            }
            catch (SystemException)
            {
                throw new InvalidOperationException(Resources.InvalidRegisterOperation);
            }

            DataLogInfo info = new DataLogInfo(comRegister.LogId, setting);
            // Dictionary.Add throws ArgumentException if the returned id is already held here.
            logInfo.Add(comRegister.LogId, info);

            info.logFileAgent.OpenFileHandler += new OpenFileEvent(OpenFileHandler);
            info.logFileAgent.CloseFileHandler += new CloseFileEvent(CloseFileHandler);

            return comRegister.LogId;
        }

        /// <summary>
        /// The local entry is removed only after the target reports status 0, so a failed release
        /// leaves the id registered locally.
        /// </summary>
        public void Release(int logId)
        {
            if (!Connected)
            {
                throw new InvalidOperationException(Resources.NotConnectTarget);
            }

            if (!Supported)
            {
                throw new InvalidOperationException(Resources.NotSupported);
            }

            CommandDataLogRelease comRelease;
            try
            {
                comRelease = new CommandDataLogRelease(logId);
                clientController.ComController.Exec(comRelease);
                if (comRelease.Status != (ushort)0)
                {
                    throw new InvalidOperationException(Resources.InvalidReleaseOperation);
                }
            }
            catch (SystemException)
            {
                throw new InvalidOperationException(Resources.InvalidReleaseOperation);
            }

            logInfo.Remove(logId);
        }

        /// <summary>
        /// Only sends the start command; the local logging flag and the file opening wait for the
        /// target's start notification, or for a Refreah call that reports logging.
        /// </summary>
        public void Start(int logId)
        {
            if (!Connected)
            {
                throw new InvalidOperationException(Resources.NotConnectTarget);
            }

            if (!Supported)
            {
                throw new InvalidOperationException(Resources.NotSupported);
            }

            CommandDataLogStart comStart;
            try
            {
                comStart = new CommandDataLogStart(logId);
                clientController.ComController.Exec(comStart);
                if (comStart.Status != (ushort)0)
                {
                    throw new InvalidOperationException(Resources.InvalidStartOperation);
                }
            }
            catch (SystemException)
            {
                throw new InvalidOperationException(Resources.InvalidStartOperation);
            }
        }

        /// <summary>
        /// Only sends the stop command; the file is closed when the target's stop notification
        /// arrives.
        /// </summary>
        public void Stop(int logId)
        {
            if (!Connected)
            {
                throw new InvalidOperationException(Resources.NotConnectTarget);
            }

            if (!Supported)
            {
                throw new InvalidOperationException(Resources.NotSupported);
            }

            CommandDataLogStop comStop;
            try
            {
                comStop = new CommandDataLogStop(logId);
                clientController.ComController.Exec(comStop);
                if (comStop.Status != (ushort)0)
                {
                    throw new InvalidOperationException(Resources.InvalidStopOperation);
                }
            }
            catch (SystemException)
            {
                throw new InvalidOperationException(Resources.InvalidStopOperation);
            }
        }

        /// <summary>
        /// Copies the latest sample under the entry's lock, so the returned list is not affected
        /// when the update handler swaps in a new sample. An unknown id gives time 0 and an empty
        /// list instead of an error.
        /// </summary>
        public void GetData(int logId, out double loggingTime, out List<double> logData)
        {
            if (logInfo.ContainsKey(logId))
            {
                lock (logInfo[logId].logLock)
                {
                    loggingTime = logInfo[logId].latestLog.time;
                    logData = new List<double>(logInfo[logId].latestLog.data);
                }
            }
            else
            {
                loggingTime = 0;
                logData = new List<double>();
            }
        }

        /// <summary>
        /// Polls the target state of one log. failCount is the target's buffer overflow count plus
        /// the file agent's write errors; for example, 3 overflows and 2 write errors give 5.
        /// </summary>
        public void Refreah(int logId, out bool logging, out bool update, out ulong updatedCount, out ulong failCount)
        {
            if (!Connected)
            {
                throw new InvalidOperationException(Resources.NotConnectTarget);
            }

            if (!Supported)
            {
                throw new InvalidOperationException(Resources.NotSupported);
            }

            CommandDataLogRefresh comRefresh;
            try
            {
                comRefresh = new CommandDataLogRefresh(logId);
                clientController.ComController.Exec(comRefresh);
                if (comRefresh.Status != (ushort)0)
                {
                    throw new InvalidOperationException(Resources.InvalidOperation);
                }
            }
            catch (SystemException)
            {
                throw new InvalidOperationException(Resources.InvalidOperation);
            }

            logging = comRefresh.IsLogging;
            update = comRefresh.IsUpdate;
            updatedCount = comRefresh.UpdatedCount;
            failCount = comRefresh.BufefrOverCount + logInfo[logId].logFileAgent.WriteErrorCount;

            //リフレッシュ結果からロギングが実施されていることを判定した場合は、
            //ロギングを開始する
            if (logging && !logInfo[logId].logging)
            {
                OpenLog(logId);
            }
        }

        /// <summary>
        /// Closes every local log file and forgets all registrations before the connection is
        /// checked, so local state is cleared even when the reset command then throws; one failed
        /// close does not stop the others.
        /// </summary>
        public void Reset()
        {
            //アクティブなロギングを停止する
            foreach (int logId in logInfo.Keys)
            {
                try
                {
                    CloseLog(logId);
                }
                catch (SystemException)
                {
                }
            }
            logInfo.Clear();

            if (!Connected)
            {
                throw new InvalidOperationException(Resources.NotConnectTarget);
            }

            if (!Supported)
            {
                throw new InvalidOperationException(Resources.NotSupported);
            }

            CommandDataLogReset comReset;
            try
            {
                comReset = new CommandDataLogReset();
                clientController.ComController.Exec(comReset);
                if (comReset.Status != (ushort)0)
                {
                    throw new InvalidOperationException(Resources.InvalidOperation);
                }
            }
            catch (SystemException)
            {
                throw new InvalidOperationException(Resources.InvalidOperation);
            }
        }

        /// <summary>
        /// For Dat and Dat2 files a request with ts_reset true is refused before anything is sent,
        /// while a request with false is still sent. A reply status of 1 also raises
        /// TSResetNotSupported, but only when a reset was requested.
        /// </summary>
        public void TimestampReset(int logId, bool ts_reset)
        {
            if (!Connected)
            {
                throw new InvalidOperationException(Resources.NotConnectTarget);
            }

            if (!Supported)
            {
                throw new InvalidOperationException(Resources.NotSupported);
            }

            // dat/dat2ファイルはタイムスタンプリセットを非サポート
            if (logInfo[logId].logSetting.LogFileCondition.FileFormat == FileFormat.Dat ||
                logInfo[logId].logSetting.LogFileCondition.FileFormat == FileFormat.Dat2)
            {
                if (ts_reset)
                {
                    throw new InvalidOperationException(Resources.TSResetNotSupported);
                }
            }

            CommandDataLogTSReset comReset;
            try
            {
                comReset = new CommandDataLogTSReset(logId, ts_reset);
                clientController.ComController.Exec(comReset);
            }
            catch (SystemException)
            {
                throw new InvalidOperationException(Resources.InvalidOperation);
            }

            if (comReset.Status == 1)
            {
                if (ts_reset)
                {
                    throw new InvalidOperationException(Resources.TSResetNotSupported);
                }
            }
        }

        /// <summary>
        /// The public events store their subscribers in private delegate fields, and the private
        /// handlers below invoke these fields after a null check.
        /// </summary>
        public event ModelStartEventDelegate ModelStartEventHandler
        {
            add { modelStartEventHandler += value; }
            remove { modelStartEventHandler -= value; }
        }

        public event ModelTermEventDelegate ModelTermEventHandler
        {
            add { modelTermEventHandler += value; }
            remove { modelTermEventHandler -= value; }
        }

        public event UpdateEventDelegate UpdateEventHandler
        {
            add { updateEventHandler += value; }
            remove { updateEventHandler -= value; }
        }

        public event StartEventDelegate StartEventHandler
        {
            add { startEventHandler += value; }
            remove { startEventHandler -= value; }

        }

        public event StopEventDelegate StopEventHandler
        {
            add { stopEventHandler += value; }
            remove { stopEventHandler -= value; }
        }

        public event ErrorEventDelegate ErrorEventHandler
        {
            add { errorEventHandler += value; }
            remove { errorEventHandler -= value; }
        }

        public event OpenFileEventDelegate OpenFileEventHandler
        {
            add { openFileHandler += value; }
            remove { openFileHandler -= value; }

        }

        public event CloseFileEventDelegate CloseFileEventHandler
        {
            add { closeFileHandler += value; }
            remove { closeFileHandler -= value; }
        }

        /// <summary>
        /// Mirrors the controller's connection state and is read again on every call.
        /// </summary>
        public bool Connected 
        {
            get 
            {
                return clientController.Connected;
            }
        }

        /// <summary>
        /// False until GetTargetInfo has supplied target info; after that it is the target's data
        /// log capability flag.
        /// </summary>
        public bool Supported
        {
            get
            {
                if (tcngiInfo == null)
                {
                    return false;
                }

                return tcngiInfo.DataLog;
            }
        }


        //A: Event関連
        private void UpdateOnReceiveEventHandler(Int32 logId, UInt64 updatedCount, UInt64 bufefrOverCount)
        {
            // Runs for each update notification. It records the counters, fetches the data block,
            // keeps the block's last row, appends the block to the file and then reports the
            // combined failure count. A SystemException thrown here, including one from
            // GetLogData, goes to the ErrorEventHandler subscribers and does not propagate.
            try
            {
                //登録されていないロギングであった場合は終了する
                if (!(logInfo.ContainsKey(logId)))
                {
                    return;
                }

                // This count is passed to the file agent on every write and open, and
                // ModelStartHandler resets it to zero.
                logInfo[logId].updateEventCount++;
                logInfo[logId].updateCount = updatedCount;
                logInfo[logId].bufefrOverCount = bufefrOverCount;

                //ログ情報を取得する
                byte[] logData = GetLogData(logId);

                //ログ情報が取得できた場合のみ格納・出力する
                if (logData.Length != 0)
                {
                    //最新のログ情報を格納する
                    SetLatestLog(logId, logData);

                    //ログ情報をファイル出力する
                    WriteLog(logId, logData);
                }

                //イベントハンドラを呼び出す
                if (updateEventHandler != null)
                {
                    // The reported failure count is the target's buffer overflow count plus this
                    // client's file write errors.
                    updateEventHandler((int)logId, updatedCount, bufefrOverCount + logInfo[logId].logFileAgent.WriteErrorCount);
                }
            }
            catch (SystemException ex)
            {
                if (errorEventHandler != null)
                {
                    errorEventHandler(logId, ex);
                }
            }
        }

        private void StartOnReceiveEventHandler(Int32 logId)
        {
            // Sets the local logging flag, notifies Start subscribers and only then opens the
            // file, so subscribers run before the file is opened; OpenLog reports no failure of
            // its own.
            try
            {
                //登録されていないロギングであった場合は終了する
                if (!(logInfo.ContainsKey(logId)))
                {
                    return;
                }

                //ロギング情報を更新する
                logInfo[logId].logging = true;

                //イベントハンドラを呼び出す
                if (startEventHandler != null)
                {
                    startEventHandler((int)logId);
                }

                OpenLog(logId);
            }
            catch (SystemException ex)
            {
                if (errorEventHandler != null)
                {
                    errorEventHandler(logId, ex);
                }
            }
        }

        private void StopOnReceiveEventHandler(Int32 logId)
        {
            // Clears the flag and closes the file, then raises an extra update only when
            // WriteErrorCount is above zero. That update repeats the last counters received from
            // the target with the write errors added, and the Stop subscribers are told last.
            try
            {
                //登録されていないロギングであった場合は終了する
                if (!(logInfo.ContainsKey(logId)))
                {
                    return;
                }

                //ロギング情報を更新する
                logInfo[logId].logging = false;

                CloseLog(logId);

                //書き込み失敗があった場合はイベントを発行
                if (updateEventHandler != null && logInfo[logId].logFileAgent.WriteErrorCount > 0)
                {
                    updateEventHandler((int)logId, logInfo[logId].updateCount, logInfo[logId].bufefrOverCount + logInfo[logId].logFileAgent.WriteErrorCount);
                }

                //イベントハンドラを呼び出す
                if (stopEventHandler != null)
                {
                    stopEventHandler((int)logId);
                }
            }
            catch (SystemException ex)
            {
                if (errorEventHandler != null)
                {
                    errorEventHandler(logId, ex);
                }
            }
        }


        //B: ResourceCtrl IF関連
        private Byte[] GetLogData(int logId)
        {
            // Fetches the raw block for one log. Its errors are not wrapped the way the public
            // methods wrap theirs, so a nonzero status reaches the update handler's catch and is
            // then passed to ErrorEventHandler.
            if (!Connected)
            {
                throw new InvalidOperationException(Resources.InvalidOperation);
            }

            if (!Supported)
            {
                throw new InvalidOperationException(Resources.NotSupported);
            }

            CommandDataLogGetData comDataLogGetData = new CommandDataLogGetData(logId);
            clientController.ComController.Exec(comDataLogGetData);
            if (comDataLogGetData.Status != (ushort)0)
            {
                throw new InvalidOperationException();
            }

            return comDataLogGetData.Data;
        }


        //C: ロギングファイルアクセサ関連
        private void SetLatestLog(int logId, Byte[] logData)
        {
            // The block consists of rows of 8-byte doubles, each a time followed by one value per
            // item, and only the last row is read. With 3 items a row is (3 + 1) * 8 = 32 bytes,
            // so in a 96-byte block the last row starts at offset 64.
            int startIndex = logData.Length - (logInfo[logId].logSetting.ItemList.Count + 1) * 8;

            LogDataUnit logDataUnit = new LogDataUnit();
            logDataUnit.time = BitConverter.ToDouble(logData, startIndex);
            startIndex += 8;

            for (int count = 0; count < logInfo[logId].logSetting.ItemList.Count; count++)            
            {
                logDataUnit.data.Add(BitConverter.ToDouble(logData, startIndex));
                startIndex += 8;
            }

            // The finished sample is swapped in under the same lock that GetData takes while
            // copying.
            lock (logInfo[logId].logLock)
            {
                logInfo[logId].latestLog = logDataUnit;
            }
        }

        private void OpenLog(int logId)
        {
            // Gives the agent the model start time and the current update count before the file is
            // opened. Exceptions are swallowed, so callers see no error.
            try
            {
                logInfo[logId].logFileAgent.LoggingDate = modelStartTime;
                logInfo[logId].logFileAgent.UpdateEventCount = logInfo[logId].updateEventCount;
                logInfo[logId].logFileAgent.Open();
            }
            catch (SystemException)
            {
            }
        }

        private void CloseLog(int logId)
        {
            // Exceptions from closing are swallowed, so Reset and the stop handler continue.
            try
            {
                logInfo[logId].logFileAgent.Close();
            }
            catch (SystemException)
            {
            }
        }

        private void WriteLog(int logId, Byte[] logData)
        {
            // Keeps the agent's update count current before writing. Exceptions are swallowed
            // here, while the failure counts reported elsewhere read the agent's WriteErrorCount.
            try
            {
                logInfo[logId].logFileAgent.UpdateEventCount = logInfo[logId].updateEventCount;
                logInfo[logId].logFileAgent.Write(logData);
            }
            catch (SystemException)
            {
            }
        }

        private void ModelStartHandler()
        {
            // Stamps the time that files opened afterwards use as LoggingDate, and restarts every
            // registered log's update count at zero before the subscribers are notified.
            modelStartTime = DateTime.Now;

            //UpdateEventの回数を初期化
            foreach (int logId in logInfo.Keys)
            {
                logInfo[logId].updateEventCount = 0;
            }

            //イベントハンドラを呼び出す
            if (modelStartEventHandler != null)
            {
                modelStartEventHandler();
            }
        }

        private void ModelTermHandler()
        {
            //イベントハンドラを呼び出す
            if (modelTermEventHandler != null)
            {
                modelTermEventHandler();
            }
        }

        /// <summary>
        /// Relays the file agent's open notification, with the log id and file path, to this
        /// client's subscribers.
        /// </summary>
        private void OpenFileHandler(int logId, String path)
        {
            if (openFileHandler != null)
            {
                openFileHandler(logId, path);
            }
        }

        /// <summary>
        /// Relays the file agent's close notification in the same way.
        /// </summary>
        private void CloseFileHandler(int logId, String path)
        {
            if (closeFileHandler != null)
            {
                closeFileHandler(logId, path);
            }
        }

        /// <summary>
        /// Steps through the block row by row, using the same row size as SetLatestLog, (item count
        /// + 1) * 8 bytes, without reading any values.
        /// </summary>
        private void DebugLog(int logId, Byte[] logData)
        {
            int startIndex = 0;

            while (startIndex < logData.Length)
            {
                startIndex += 8;

                for (int count = 0; count < logInfo[logId].logSetting.ItemList.Count; count++)
                {
                    startIndex += 8;
                }
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the latest sample holds no values.
        /// </summary>
        private void DebugLatestLog(int logId)
        {
            if (logInfo[logId].latestLog.data.Count == 0)
            {
                throw new InvalidOperationException();
            }

            for (int count = 0; count < logInfo[logId].latestLog.data.Count; count++)
            {
            }
        }
    }
}
