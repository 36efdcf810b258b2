/*
 * Carries the settings for one download to a target: its IP address, the target and project paths,
 * the CANDB configuration files and names, and whether to reset the target. It also holds the temp
 * folder used while building the CAN database, the parameter that receives signal indexes, and the
 * model name. It is a plain holder with no validation, and every property reads and writes its
 * backing field directly.
 */
namespace BrariVan
{
    public class TransferProperty
    {
        System.Net.IPAddress m_ipAddress;
        string m_targetPath = string.Empty;
        string m_projectPath = string.Empty;
        /// <summary>
        /// IPAddress and the two CANDB arrays start null, unlike the string fields, which start
        /// empty. Callers must assign them before reading their length or contents.
        /// </summary>
        string[] m_CANDBListFile;
        string[] m_CANDBListName;
        bool m_isUseReset;
        string m_CANDBtempPath = string.Empty;
        string m_indexParamName = string.Empty;
        /// <summary>
        /// Starts true, so it reports success until something sets it to false.
        /// </summary>
        bool m_isSetIndexParamOK = true;
        /// <summary>
        /// Set independently of the CANDB arrays; nothing here keeps it equal to their length.
        /// </summary>
        int m_CANDBCount = 0;
        string m_ModelName = string.Empty;

        /// <summary>
        /// TargetのIPアドレス
        /// </summary>
        public System.Net.IPAddress IPAddress
        {
            get { return m_ipAddress; }
            set { m_ipAddress = value; }
        }

        /// <summary>
        /// ダウンロードするターゲットパス
        /// </summary>
        public string TargetPath
        {
            set { m_targetPath = value; }
            get { return m_targetPath; }
        }

        /// <summary>
        /// ダウンロードするプロジェクトのフルパス
        /// </summary>
        public string ProjectPath
        {
            set { m_projectPath = value; }
            get { return m_projectPath; }
        }

        /// <summary>
        /// ダウンロードするCANDB設定のフルパスリスト
        /// </summary>
        public string[] CANDBListFile
        {
            set { m_CANDBListFile = value; }
            get { return m_CANDBListFile; }
        }

        /// <summary>
        /// ダウンロードするCANDB設定のファイル名リスト
        /// </summary>
        public string[] CANDBListName
        {
            set { m_CANDBListName = value; }
            get { return m_CANDBListName; }
        }


        /// <summary>
        /// TargetのReset実行制御(true:Resetを実施)
        /// </summary>
        public bool IsUseReset
        {
            get { return m_isUseReset; }
            set { m_isUseReset = value; }
        }

        /// <summary>
        /// パラメータにシグナルインデックスを設定する変数名
        /// [Model名]\[LIB名]\[モデル階層]\[ブロック名]\[変数名]
        /// </summary>
        public string IndexParamName
        {
            set { m_indexParamName = value; }
            get { return m_indexParamName; }
        }

        /// <summary>
        /// CANデータベース作成に際し、使用したtempの配置場所
        /// </summary>
        public string CANDBtempPath
        {
            set { m_CANDBtempPath = value; }
            get { return m_CANDBtempPath; }
        }

        /// <summary>
        /// Dowload対象のCANDB数
        /// </summary>
        public int CANDBCount
        {
            set { m_CANDBCount = value; }
            get { return m_CANDBCount; }
        }

        /// <summary>
        /// パラメータにシグナルインデックスを設定成功可否
        /// </summary>
        public bool IsSetIndexParamOK
        {
            set { m_isSetIndexParamOK = value; }
            get { return m_isSetIndexParamOK; }
        }

        /// <summary>
        /// RTP（ADXのBusSIM用）のモデル名
        /// </summary>
        public string ModelName
        {
            set { m_ModelName = value; }
            get { return m_ModelName; }
        }

    }
}
