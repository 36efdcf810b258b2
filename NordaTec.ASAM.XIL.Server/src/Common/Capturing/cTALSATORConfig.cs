/*
 * Holds one capture log's settings and run-time state: whether it is to be recorded, its status,
 * name, client setting, log id, counters with their previous values, and the latest monitored
 * values. Setting Register also sets Status. Members marked XmlIgnore are left out of XML
 * serialization, so a saved config keeps Register, DataLogName and Setting. Loading a saved config
 * sets Register through its setter and so restores Status as well. RegisterMonitor builds one
 * monitor entry per setting item, SetMonitorData fills those entries by position and
 * ReleaseMonitor empties them, so RegisterMonitor must run before SetMonitorData.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using NordaTec.TcNgi.Components.DataLog;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    /// <summary>
    /// Capturing Configuration
    /// </summary>
    public class cTALSATORConfig
    {
        /// <summary>
        /// ログ名託
        /// </summary>
        public const string k_defaultDataLogName = "DataLog";

        /// <summary>
        /// Log拡張子（CSV）
        /// </summary>
        public const string k_extention_CSV = ".csv";

        /// <summary>
        /// Log拡張子（Matlab）
        /// </summary>
        public const string k_extention_MAT = ".mat";

        /// <summary>
        /// Log拡張子（MDF）
        /// </summary>
        public const string k_extention_MDF = ".mdf";

        /// <summary>
        /// Log拡張子（DAT）
        /// </summary>
        public const string k_extention_DAT = ".dat";

        /// <summary>
        /// エラー種別
        /// </summary>
        public enum ErrorKind
        {
            /// <summary>
            /// 引数エラー
            /// </summary>
            ArgumentError = -1,

            /// <summary>
            /// 動作状態エラー
            /// </summary>
            InvalidOperationError = -2,

            /// <summary>
            /// システムエラー
            /// </summary>
            SystemError = -3
        }

        /// <summary>
        /// 登録状態
        /// </summary>
        public enum LogStatus
        {
            /// <summary>
            /// 未登録 
            /// </summary>
            UnRegistered = 0,
            
            /// <summary>
            /// 登録待ち
            /// </summary>
            Waiting = 1,

            /// <summary>
            /// ロギング中
            /// </summary>
            Logging = 2,
            
            /// <summary>
            /// エラー     
            /// </summary>
            Error = 3,

            /// <summary>
            /// Alias with the same value as UnRegistered (0), so comparing against either name
            /// gives the same result; Registerd below likewise equals Waiting (1).
            /// </summary>
            UnRegisterd = UnRegistered,

            Registerd = Waiting
        }

        /// <summary>
        /// Backs Register; Status is stored separately and can be changed on its own after Register
        /// is set.
        /// </summary>
        private bool m_register;
        private LogStatus m_status = LogStatus.UnRegistered;
        private string m_datalogName = string.Empty;
        private DataLogSetting m_setting = new DataLogSetting();
        private ulong m_loggingCount=0;
        private ulong m_failCount=0;
        /// <summary>
        /// Previous counter values, kept beside the current ones; nothing in this class reads or
        /// updates them.
        /// </summary>
        private ulong m_loggingCountLast=0;
        private ulong m_failCountLast=0;
        /// <summary>
        /// -1 means no id has been assigned by the data log client; the adapter's Release writes -1
        /// back here.
        /// </summary>
        private int m_logId=-1;
        
        private cTALSATORMonitorData m_monitorData = new cTALSATORMonitorData();
        

        /// <summary>
        /// 記録対象：true or false
        /// </summary>
        public bool Register
        {
            get { return m_register; }
            set
            {
                m_register = value;
                // Status follows the flag on every set, so assigning Register while Status is
                // Logging or Error puts it back to Waiting or UnRegistered.
                if (value)
                {
                    Status = LogStatus.Waiting;
                }
                else
                {
                    Status = LogStatus.UnRegistered;
                }
            }
        }

        /// <summary>
        /// 登録状態
        /// </summary>
        [XmlIgnore]
        public LogStatus Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        /// <summary>
        /// ログ名
        /// </summary>
        public string DataLogName
        {
            get { return m_datalogName; }
            set { m_datalogName = value; }
        }
        
        /// <summary>
        /// 記録回数
        /// </summary>
        [XmlIgnore]
        public ulong LoggingCount
        {
            get { return m_loggingCount; }
            set { m_loggingCount = value; }
        }
        
        /// <summary>
        /// 記録失敗回数
        /// </summary>
        [XmlIgnore]
        public ulong FailCount
        {
            get { return m_failCount; }
            set { m_failCount = value; }
        }
        
        /// <summary>
        /// 記録回数（前回値）
        /// </summary>
        [XmlIgnore]
        public ulong LastLoggingCount
        {
            get { return m_loggingCountLast; }
            set { m_loggingCountLast = value; }
        }
        
        /// <summary>
        /// 記録失敗回数（前回値）
        /// </summary>
        [XmlIgnore]
        public ulong LastFailCount
        {
            get { return m_failCountLast; }
            set { m_failCountLast = value; }
        }
        
        /// <summary>
        /// データロガー設定（TALSATOR⇔捕捉DLL間）
        /// </summary>
        public DataLogSetting Setting
        {
            get { return m_setting; }
            set { m_setting = value; }
        }

        /// <summary>
        /// ログＩＤ（ＶＣＮ⇔捕捉ＤＬＬ間）
        /// </summary>
        [XmlIgnore]
        public int LogId
        {
            get { return m_logId; }
            set { m_logId = value; }
        }

        /// <summary>
        /// 記録対象監視データ
        /// </summary>
        [XmlIgnore]
        public cTALSATORMonitorData MonitorData
        {
            get { return m_monitorData; }
            set { m_monitorData = value; }
        }

        /// <summary>
        /// Consttructor（Para-less）
        /// </summary>
        public cTALSATORConfig()
        {
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="config"></param>
        public cTALSATORConfig(cTALSATORConfig config)
        {
            // Only the name, monitor data and setting are taken. Register, Status, the counters
            // and LogId keep their defaults, so the copy starts UnRegistered with LogId -1.
            this.DataLogName = config.DataLogName;
            this.MonitorData = config.MonitorData;
            this.Setting = config.Setting;
        }

        /// <summary>
        /// データロガ登録時ReLoad情報設定(TALSATOR⇔ＤＬＬ間) 
        /// </summary>
        public void RegisterMonitor()
        {

            // Appends one monitor item per setting item, carrying its LogName in the same order;
            // for example, items A, B, C give entries A, B, C. The list is not cleared first, so
            // calling this again without ReleaseMonitor doubles the entries.
            for (int row = 0; row < Setting.ItemList.Count; row++)
            {
                var data = new cTALSATORMonitorDataItem();
                data.LogName = Setting.ItemList[row].LogName;
                m_monitorData.MonitorDataList.Add(data);
            }
        }
         
        /// <summary>
        /// データロガ解除時ReLoad情報廃棄(TALSATOR⇔ＤＬＬ間)
        /// </summary>
        public void ReleaseMonitor()
        {
            // Resets the time to 0 and removes every entry, so the next RegisterMonitor starts
            // from an empty list.
            m_monitorData.LoggingTime = 0;
            m_monitorData.MonitorDataList.Clear();
        }
        
        /// <summary>
        /// 記録対象監視データ設定（監視時）
        /// </summary>
        /// <param name="loggingTime"></param>
        /// <param name="logData"></param>
        public void SetMonitorData(double loggingTime, List<double> logData)
        {
            m_monitorData.LoggingTime = loggingTime;
            int setRow = 0;
            int logDateCol = 0;
            int monitorRow = 0;
            // The three indexes advance together, so monitor entry i gets logData[i]. With 2
            // setting items and logData {1.5, 4.0, 9.0}, the entries get 1.5 and 4.0, and 9.0 is
            // ignored. Both lists need at least Setting.ItemList.Count entries, and LoggingTime is
            // already stored before the loop runs.
            for (setRow = 0; setRow < Setting.ItemList.Count; setRow++)
            {
                m_monitorData.MonitorDataList[monitorRow++].Value = logData[logDateCol++];
            }
        }
    }
}
