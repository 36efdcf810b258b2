/*
 * Owns one DataLog per configured data store, keyed by the setting's ID, and routes samples, time
 * offsets and monitor commands to them by buffer ID. The needed call order is Init to load the
 * configuration, then CreateDataLog to build and initialize the loggers, then LogData and the
 * other routing calls, and finally Terminate. LogData queues each write as a background task
 * chained behind the previous one for the same ID, so writes keep their order without blocking the
 * caller. ShowDataStoreDialog edits and saves the configuration file, which takes effect at the
 * next Init.
 */
using System.Collections.Generic;
using NordaTec.TcNgi.Components.DataLog;
using System;
using TorveVia.Interface.Enum;
using TorveVia.Interface.Enum.Log;
using TorveVia.Interface.Common;
using System.Text;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BrariVan
{
    /**
     * @brief データ記録をコントロールするクラス
     */
    class DataStoreManager
    {
        /** @brief ログ */
        private ILog m_log;
        /** @brief 設定ファイルのディレクトリパス */
        private string m_configFilePath = string.Empty;
        /** @brief 設定保持 */
        private DataStoreConfig m_config;
        /** @brief データ記録クラスの辞書 */
        private Dictionary<int, DataLog> m_dataLogList;
        /** @brief 記録データ更新インターバル生成方式 */
        private bool m_dataRedTimeStampSeconds;
        /** @brief GBM name format string */
        private const string k_gbmNameFormat = "{0}DS{1}GBM";
        /** @brief Last queued write task for each buffer ID */
        private readonly Dictionary<int, Task> m_logTaskList = new Dictionary<int, Task>();
        /** @brief Monitor event ID: Clear plot if ADXProc current motion sequence is x10000. */
        public const int k_monitorEvent_Clear = 10000;
        /** @brief Monitor event ID: Clear plot when ADXProc transisions from a standStill state to a running state. */
        public const int k_monitorEvent_ClearAtNewData = 10001;
        /**
         * @brief コンストラクタ
         * @param log ログ
         * @param localModelFolderPath 設定ファイル保存パス
         */
        public DataStoreManager(ILog log, string localModelFolderPath, bool dataRedTimeStampSeconds)
        {
            m_log = log;
            // A model folder models\A gives models\A\DataStorageFile.stfx.
            m_configFilePath = Path.Combine(localModelFolderPath, DataStoreConfig.k_DataStoreFileName);
            // Every DataLog receives this flag, which selects the seven-column Dat time prefix
            // when true.
            m_dataRedTimeStampSeconds = dataRedTimeStampSeconds;
        }
        /**
         * @brief デストラクタ
         */
        ~DataStoreManager()
        {
            m_log = null;
        }
        /**
         * @brief 初期化
         */
        public void Init()
        {
            // Creating the dictionary here makes Init a prerequisite for every other call that
            // reads m_dataLogList.
            m_dataLogList = new Dictionary<int, DataLog>();
            // 設定ファイル読み込み
            m_config = DataStoreConfig.LoadConfig(m_configFilePath);
        }
        /**
         * @brief データ記録クラスを作成する
         * @return データ記録数
         */
        public int CreateDataLog(string driverName, string stopwatchSeries, double samplingInterval)
        {
            int dataLogCount = 0;
            if (m_config == null)
            {
                // -1 signals that Init has not loaded a configuration.
                return (-1);
            }
            StringBuilder logStr = new StringBuilder(32);
            foreach (DataStoreSetting setting in m_config.DataStoreSettingList)
            {
                // A setting is used when it names a file format or asks for monitoring, so
                // monitor-only settings still get a DataLog.
                if ((setting.DataStoreFileFormat != DataStoreFileFormatEnum.None) ||
                    (setting.MonitorFlag))
                {
                    DataLog dataLog = new DataLog(m_log, setting, m_dataRedTimeStampSeconds);
                    try
                    {
                        // 初期化する
                        bool isInited = dataLog.Init();

                        // Init returns false for a monitor-only setting, and a successful
                        // InitMonitor turns that into true. A failed InitMonitor leaves Init's
                        // result as it was, so file logging can still go ahead.
                        if (setting.MonitorFlag)
                        {
                            // Driver Drv and ID 3 give DrvDS3GBM.
                            string gbmName = string.Format(k_gbmNameFormat, driverName, setting.ID);
                            if (dataLog.InitMonitor(gbmName, stopwatchSeries, samplingInterval))
                            {
                                m_log?.LogMessage(LogLevel.Information, string.Format("{0} handle: {1}",
                                    gbmName, dataLog.GBMHandle));
                                m_log?.LogMessage(LogLevel.Information, string.Format("Channel Names: {0}",
                                    dataLog.GBMChannelNames));
                                isInited = true;
                            }
                            else
                            {
                                // On failure, the handle and its error text from GBMWrapper are
                                // logged.
                                m_log?.LogMessage(LogLevel.Error, string.Format("{0} handle: {1}: {2}",
                                    gbmName, dataLog.GBMHandle, GBMWrapper.GetErrorMessage(dataLog.GBMHandle)));
                            }
                        }

                        if (isInited)
                        {
                            // A duplicate ID makes Add throw; the catch below logs it, and that
                            // DataLog is not kept.
                            m_dataLogList.Add(setting.ID, dataLog);
                            logStr.Append(setting.ID.ToString() + ",");
                            dataLogCount++;
                        }
                        else
                        {
                            m_log?.LogMessage(LogLevel.Warning, string.Format("Could not create store data: ID={0}", setting.ID));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from Init, such as an invalid path, skip only this setting.
                        m_log?.LogMessage(LogLevel.Error, string.Format("Failed to create data store ID = {0} Exception: {1}",
                            setting.ID, ex.Message));
                    }
                }
            }
            if (logStr.Length > 0)
            {
                // ログ登録
                m_log?.LogMessage(LogLevel.Information, "Data Store IDs: " + logStr.ToString(0, (logStr.Length - 1)));
            }
            return (dataLogCount);
        }
        /**
         * @brief 終了作業
         */
        public void Terminate()
        {
            // After Terminate, Init must run again before any call that uses m_dataLogList.
            if (m_dataLogList != null)
            {
                // 記録クラスのメモリを解放する
                foreach (DataLog dataLog in m_dataLogList.Values)
                {
                    dataLog.Terminate();
                }
            }
            m_dataLogList?.Clear();
            m_dataLogList = null;
        }
        /**
         * @brief データログに記録する
         * @param nSourceIndex データのインデックス
         * @param nBufferId 記録クラスのID
         * @param nChannelCount チャンネル数
         * @param dataArray 記録データ
         */
        public void LogData(int nSourceIndex, int nBufferId, int nChannelCount, Array dataArray)
        {
            // Unknown buffer IDs are ignored.
            if (m_dataLogList.TryGetValue(nBufferId, out DataLog dataLog))
            {
                // The write runs in the background and is not awaited, so the result is discarded.
                // Writes for one buffer run in call order, and DataLog's lock keeps file writes from
                // overlapping.
                lock (m_logTaskList)
                {
                    // Only the latest task per ID is stored, which is all the next call needs to
                    // chain behind.
                    m_logTaskList.TryGetValue(nBufferId, out Task prevTask);
                    // The lambda captures the dataArray reference itself, so the caller should not
                    // change that array until the queued write has run.
                    Action write = () =>
                    {
                        // データログ記録クラスを呼び出し
                        dataLog.LogData(nChannelCount, dataArray);
                    };
                    // Each new task continues from the previous one whether it completed or
                    // failed, so one failed write does not stop later ones; exceptions from a
                    // write stay in its task.
                    m_logTaskList[nBufferId] = (prevTask == null)
                        ? Task.Run(write)
                        : prevTask.ContinueWith(t => write(), TaskScheduler.Default);
                }
            }
        }
        /**
         * @brief データログ時刻を補正するための TimeSpan を設定する
         * @param span 設定する TimeSpan
         */
        public void SetDataLogTimeSpanOffset(TimeSpan span)
        {
            // Applies to every registered logger and, through each one, to its monitor.
            foreach (DataLog dataLog in m_dataLogList.Values)
            {
                dataLog.DataLogTimeSpanOffset = span;
            }
        }
        /**
         * @brief データログ表示データクリアする
         * @param nSourceIndex データのインデックス
         * @param nBufferId 記録クラスのID
         */
        public void ClearMonitorData(int nSourceIndex, int nBufferId)
        {
            if (m_dataLogList.TryGetValue(nBufferId, out DataLog dataLog))
            {
                // The clear runs on its own task, not behind the queued writes, so it may happen
                // before or after pending writes for the same buffer.
                Task.Run(() =>
                {
                    dataLog.ClearMonitorData();
                });
            }
        }
        /**
         * @brief 新しいデータの受信時にモニタデータをクリアするようセットする
         * @param nSourceIndex データのインデックス
         * @param nBufferId 記録クラスのID
         */
        public void SetClearMonitorFlag(int nSourceIndex, int nBufferId)
        {
            if (m_dataLogList.TryGetValue(nBufferId, out DataLog dataLog))
            {
                // Only ever sets the flag to true, and runs synchronously.
                dataLog.SetClearMonitorFlag(true);
            }
        }
        /**
         * @brief データログ設定ダイアログを表示する
         */
        public void ShowDataStoreDialog()
        {
            DataStoreSettingForm form = new DataStoreSettingForm();
            // The form is filled from the loaded configuration, which is null if Init has not run.
            form.Init(m_config);

            if (form.ShowDialog() == DialogResult.OK)
            {
                // Only the file is updated and m_config is not replaced, so the change takes
                // effect at the next Init.
                DataStoreConfig.SaveConfig(m_configFilePath, form.GetResult());
            }
            form.Dispose();
        }
    }
}
