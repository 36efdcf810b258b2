/*
 * Wraps a data-log client tied to one target so that callers work with config objects instead of
 * numeric log ids. The constructor builds a client controller and a data-log client on top of it.
 * Connect subscribes the private handlers to the client's events, connects, and asks for target
 * information; DisConnect reverses the subscriptions and the connection. Register stores each
 * config under the id the client returns. The event handlers use that dictionary to map an
 * incoming log id back to its config, then raise the matching public event together with the
 * target. Start, Stop, GetLogData and Refresh therefore need a config that is registered and not
 * yet released.
 */
using System;
using System.Collections.Generic;
using System.Net;
using NordaTec.TcNgi.Components.Core;
using NordaTec.TcNgi.Components.DataLog;

namespace BrariVan
{
    /// <summary>
    /// ＴＣ−ＮＧＩデータロガーアダプタ
    /// </summary>
    public class TcNgiDataLogAdapter
    {
        /// <summary>
        /// ターゲット
        /// </summary>
        private cTALSATORTarget m_target;

        /// <summary>
        /// ＴＣ−ＮＧＩクライアント
        /// </summary>
        private ClientController m_clientController;
        
        /// <summary>
        /// ＴＣ−ＮＧＩデータロガークライアント
        /// </summary>
        private DataLogClient m_dataLogClient;

        /// <summary>
        /// モデル開始イベントハンドラ
        /// </summary>
        private ModelStartEvent m_modelStartEventHandler;

        /// <summary>
        /// モデル終了イベントハンドラ
        /// </summary>
        private ModelTermEvent m_modelTermEventHandler;

        /// <summary>
        /// 更新イベントハンドラ
        /// </summary>
        private UpdateEvent m_updateEventHandler;
        
        /// <summary>
        /// 開始イベントハンドラ
        /// </summary>
        private StartEvent m_startEventHandler;
        
        /// <summary>
        /// 停止イベントハンドラ
        /// </summary>
        private StopEvent m_stopEventHandler;
        
        /// <summary>
        /// エラーイベントハンドラ
        /// </summary>
        private ErrorEvent m_errorEventHandler;
        
        /// <summary>
        /// ファイルオープンイベントハンドラ
        /// </summary>
        private OpenFileEvent m_openFileEventHandler;
        
        /// <summary>
        /// ファイルクローズイベントハンドラ
        /// </summary>
        private CloseFileEvent m_closeFileEventHandler;
        
        /// <summary>
        /// システム名＋文言とＶＣＮＲＣＤクラスの辞書
        /// </summary>
        private Dictionary<int, cTALSATORConfig> m_configDict;
        
        /// <summary>
        /// モデル開始イベント
        /// </summary>
        public event ModelStartEvent ModelStartEventHandler
        {
            // Each public event is an explicit accessor pair over a private delegate field, so the
            // handlers below can test that field for null and invoke it directly.
            add
            {
                m_modelStartEventHandler += value;
            }
            remove
            {
                m_modelStartEventHandler -= value;
            }
        }

        /// <summary>
        /// モデル終了イベント
        /// </summary>
        public event ModelTermEvent ModelTermEventHandler
        {
            add
            {
                m_modelTermEventHandler += value;
            }
            remove
            {
                m_modelTermEventHandler -= value;
            }
        }

        /// <summary>
        /// 開始イベント
        /// </summary>
        public event StartEvent StartEventHandler
        {
            add
            {
                m_startEventHandler += value;
            }
            remove
            {
                m_startEventHandler -= value;
            }
        }

        /// <summary>
        /// 停止イベント
        /// </summary>
        public event StopEvent StopEventHandler
        {
            add
            {
                m_stopEventHandler += value;
            }
            remove
            {
                m_stopEventHandler -= value;
            }
        }

        /// <summary>
        /// 更新イベント
        /// </summary>
        public event UpdateEvent UpdateEventHandler
        {
            add
            {
                m_updateEventHandler += value;
            }
            remove
            {
                m_updateEventHandler -= value;
            }
        }

        /// <summary>
        /// エラーイベント
        /// </summary>
        public event ErrorEvent ErrorEventHandler
        {
            add
            {
                m_errorEventHandler += value;
            }
            remove
            {
                m_errorEventHandler -= value;
            }
        }

        /// <summary>
        /// ファイルオープンイベント
        /// </summary>
        public event OpenFileEvent OpenFileEventHandler
        {
            add
            {
                m_openFileEventHandler += value;
            }
            remove
            {
                m_openFileEventHandler -= value;
            }
        }

        /// <summary>
        /// ファイルクローズイベント
        /// </summary>
        public event CloseFileEvent CloseFileEventHandler
        {
            add
            {
                m_closeFileEventHandler += value;
            }
            remove
            {
                m_closeFileEventHandler -= value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="in_target"></param>
        public TcNgiDataLogAdapter(cTALSATORTarget in_target)
        {
            // The target is never changed after this and is passed unchanged as the first argument
            // of every event this adapter raises.
            m_target = in_target;

            m_clientController = new ClientController();
            // The data-log client is built on the controller, so its calls go over the connection
            // the controller opens in Connect or Reconnect.
            m_dataLogClient = new DataLogClient(m_clientController);

            // Keys are the log ids the client assigns in Register. Entries are added only by
            // Register and removed only by Release and Reset.
            m_configDict = new Dictionary<int, cTALSATORConfig>();
        }

        /// <summary>
        /// 接続
        /// </summary>
        /// <param name="in_ipaddr">IPアドレス</param>
        public void Connect(IPAddress in_ipaddr)
        {
            // The handlers are subscribed before connecting, so events raised during the
            // connection or by GetTargetInfo reach them. A second Connect without DisConnect in
            // between subscribes every handler again, and each event is then raised once per
            // subscription.
            m_dataLogClient.ModelStartEventHandler += ModelStartHandler;
            m_dataLogClient.ModelTermEventHandler += ModelTermHandler;
            m_dataLogClient.StartEventHandler += StartHandler;
            m_dataLogClient.StopEventHandler += StopHandler;
            m_dataLogClient.UpdateEventHandler += UpdateHandler;
            m_dataLogClient.ErrorEventHandler += ErrorHandler;
            m_dataLogClient.OpenFileEventHandler += OpenFileHandler;
            m_dataLogClient.CloseFileEventHandler += CloseFileHandler;

            m_clientController.Connect(in_ipaddr);
            // Target information is requested only after the controller has connected.
            m_dataLogClient.GetTargetInfo();
        }

        /// <summary>
        /// 再接続
        /// </summary>
        /// <param name="in_ipaddr">IPアドレス</param>
        internal void Reconnect(IPAddress in_ipaddr)
        {
            // Only the controller connects again here. The subscriptions made by Connect and the
            // registered configs are left as they are.
            m_clientController.Connect(in_ipaddr);
        }

        /// <summary>
        /// 切断
        /// </summary>
        public void DisConnect()
        {
            // Removes exactly the handlers Connect added, before the controller disconnects. The
            // config dictionary is not cleared here; Reset does that.
            m_dataLogClient.ModelStartEventHandler -= ModelStartHandler;
            m_dataLogClient.ModelTermEventHandler -= ModelTermHandler;
            m_dataLogClient.StartEventHandler -= StartHandler;
            m_dataLogClient.StopEventHandler -= StopHandler;
            m_dataLogClient.UpdateEventHandler -= UpdateHandler;
            m_dataLogClient.ErrorEventHandler -= ErrorHandler;
            m_dataLogClient.OpenFileEventHandler -= OpenFileHandler;
            m_dataLogClient.CloseFileEventHandler -= CloseFileHandler;

            m_clientController.DisConnect();
        }

        /// <summary>
        /// 記録準備
        /// </summary>
        public void Prepare()
        {
            m_dataLogClient.PrePare();
        }

        /// <summary>
        /// 登録
        /// </summary>
        /// <param name="in_config">登録対象コンフィグ情報</param>
        public void Register(cTALSATORConfig in_config)
        {
            // This cast throws InvalidCastException when the config's Setting is not a
            // DataLogSetting, and the config is then neither registered nor stored.
            DataLogSetting dataLogSetting = (DataLogSetting)in_config.Setting;

            // The client's id is written back into the config. From then on, every later call for
            // this config passes only that id.
            in_config.LogId = m_dataLogClient.Register(dataLogSetting);

            // Dictionary.Add throws ArgumentException if the returned id is already a key. In that
            // case the client has registered the setting, but it has no local entry.
            m_configDict.Add(in_config.LogId, in_config);
        }

        /// <summary>
        ///  登録解除
        /// </summary>
        /// <param name="in_config">登録解除対象コンフィグ情報</param>
        public void Release(cTALSATORConfig in_config)
        {
            // The client releases the id first, then the local entry is removed. Remove simply
            // returns false when the id is not present.
            m_dataLogClient.Release(in_config.LogId);

            m_configDict.Remove(in_config.LogId);

            // -1 marks the config as released. A later Start or Stop with this config hands -1 to
            // the client.
            in_config.LogId = -1;
        }

        /// <summary>
        /// データロガー開始
        /// </summary>
        /// <param name="in_config">対象コンフィグ情報</param>
        public void Start(cTALSATORConfig in_config)
        {
            // Start, Stop, GetLogData and Refresh only turn the config into its LogId and forward
            // the call to the client.
            m_dataLogClient.Start(in_config.LogId);
        }

        /// <summary>
        /// データロガー停止
        /// </summary>
        /// <param name="in_config">対象コンフィグ情報</param>
        public void Stop(cTALSATORConfig in_config)
        {
            m_dataLogClient.Stop(in_config.LogId);
        }

        /// <summary>
        /// ログデータ取得
        /// </summary>
        /// <param name="in_config">対象コンフィグ情報</param>
        /// <param name="out_loggingTime">ロギング時間</param>
        /// <param name="out_logData">ログデータ</param>
        public void GetLogData(cTALSATORConfig in_config, out double out_loggingTime, out List<double> out_logData)
        {
            // Both out values come straight from the client's GetData for this id: the logging
            // time and the list of logged values.
            m_dataLogClient.GetData(in_config.LogId, out out_loggingTime, out out_logData);
        }


        /// <summary>
        /// データロガー情報更新
        /// </summary>
        /// <param name="in_config">対象コンフィグ情報</param>
        /// <param name="out_logging">記録中か</param>
        /// <param name="out_update">更新中か</param>
        /// <param name="out_loggingCount">記録回数</param>
        /// <param name="out_failCount">記録失敗回数</param>
        public void Refresh(cTALSATORConfig in_config, out bool out_logging, out bool out_update, out ulong out_loggingCount, out ulong out_failCount)
        {
            // Forwards to the client's Refreah with the same out parameters: whether it is
            // logging, whether it is updating, the logging count and the failure count.
            m_dataLogClient.Refreah(in_config.LogId, out out_logging, out out_update, out out_loggingCount, out out_failCount);
        }

        /// <summary>
        /// リセット
        /// </summary>
        public void Reset()
        {
            // The client is reset before the mappings are dropped. Configs keep their old LogId
            // values, so they must be registered again before their events can be mapped.
            m_dataLogClient.Reset();
            m_configDict.Clear();
        }
        
        /// <summary>
        /// モデル開始イベントハンドラ
        /// </summary>
        private void ModelStartHandler()
        {
            // The model start and end events carry no log id, so only the target is passed on and
            // the dictionary is not used.
            if (m_modelStartEventHandler != null)
            {
                m_modelStartEventHandler(m_target);
            }
        }

        /// <summary>
        /// モデル終了イベントハンドラ
        /// </summary>
        private void ModelTermHandler()
        {
            if (m_modelTermEventHandler != null)
            {
                m_modelTermEventHandler(m_target);
            }
        }

        /// <summary>
        /// 開始イベントハンドラ
        /// </summary>
        /// <param name="logId"></param>
        private void StartHandler(int logId)
        {
            // Unlike ErrorHandler, this indexer does not check the key first. It throws
            // KeyNotFoundException for an id that was never registered, or that was released or
            // reset since.
            if (m_startEventHandler != null)
            {
                m_startEventHandler(m_target, m_configDict[logId]);
            }
        }

        /// <summary>
        /// 停止イベントハンドラ
        /// </summary>
        /// <param name="logId"></param>
        private void StopHandler(int logId)
        {
            if (m_stopEventHandler != null)
            {
                // The same lookup rule as the start handler applies: the id must still be
                // registered.
                m_stopEventHandler(m_target, m_configDict[logId]);
            }
        }
        
        /// <summary>
        /// 更新イベントハンドラ
        /// </summary>
        /// <param name="logId"></param>
        /// <param name="updatedCount"></param>
        /// <param name="failCount"></param>
        private void UpdateHandler(int logId, ulong updatedCount, ulong failCount)
        {
            if (m_updateEventHandler != null)
            {
                // The update and failure counts from the client are passed through unchanged,
                // along with the config found for the id.
                m_updateEventHandler(m_target, m_configDict[logId], updatedCount, failCount);
            }
        }

        /// <summary>
        /// エラーイベントハンドラ
        /// </summary>
        /// <param name="logId"></param>
        /// <param name="exception"></param>
        public void ErrorHandler(int logId, SystemException exception)
        {
            // エラーハンドラが設定されていて、記録中のデータを持ってる場合はハンドラ呼び出し
            if (m_errorEventHandler != null && m_configDict != null && m_configDict.ContainsKey(logId))
            {
                // The guard checks logId against the keys, so an id that is not registered is
                // skipped instead of reaching the indexer.
                m_errorEventHandler(m_target, m_configDict[logId], exception);
            }
        }

        /// <summary>
        /// ファイルを開いた
        /// </summary>
        /// <param name="logId"></param>
        /// <param name="logfile"></param>
        public void OpenFileHandler(int logId, string logfile)
        {
            if (m_openFileEventHandler != null)
            {
                // The log file name from the client is passed on unchanged. The id must still be
                // in the dictionary for the lookup to succeed.
                m_openFileEventHandler(m_target, m_configDict[logId], logfile);
            }
        }

        /// <summary>
        /// ファイルを閉じた
        /// </summary>
        /// <param name="logId"></param>
        /// <param name="logfile"></param>
        public void CloseFileHandler(int logId, string logfile)
        {
            if (m_closeFileEventHandler != null)
            {
                // This mirrors the open-file handler: the config is looked up by id, and the
                // closed file's name is passed on unchanged.
                m_closeFileEventHandler(m_target, m_configDict[logId], logfile);
            }
        }
    }
}
