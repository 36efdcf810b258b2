using System;

namespace NordaTec.Components.ModelDef.calneNixInformation
{
    /// <summary>
    /// モデル定義コンポーネントを有効にした場合の静的設定値の定義クラス
    /// </summary>
    static class calneNixConstDef
    {
        #region 固定文言
        /// <summary> ドライバ情報ファイル名称 </summary>
        public const string kConfigDrvFileName = "Config.drv";

        /// <summary> 機器情報ファイル名称 </summary>
        public const string kConfigIniFileName = "Config.ini";

        /// <summary> ドライバ 実行フォルダ名 </summary>
        public const string kExecuteFolderName = "Execute";

        /// <summary> セッション情報ファイルのキー名 ：システムフォルダ </summary>
        public const string kKeyName_SystemDir = "SystemDir";

        /// <summary> セッション情報ファイルのキー名 ：サポートフォルダ </summary>
        public const string kKeyName_SupportDir = "SupportDir";

        /// <summary> セッション情報ファイルのキー名 ：データフォルダ </summary>
        public const string kKeyName_DataDir = "Datadir";

        /// <summary> セッション情報ファイルのキー名 ：機器情報 </summary>
        public const string kKeyName_SelectSupport = "selectsupport";

        /// <summary> ドライバ情報ファイルのキー名 ：ドライバ名 </summary>
        public const string kDrverName_Keyword = "DRIVER NAME";
        
        /// <summary> ドライバ情報ファイルのキー名 ：固有モジュールID </summary>
        public const string kModuleID_Keyword = "MODULE_ID";

        /// <summary> ドライバ情報ファイルのキー名 ：有効/無効 </summary>
        public const string kEnabled_Keyword = "ENABLED";
        
        /// <summary> ドライバ情報ファイルのキー名 ：ステータス </summary>
        public const string kStatus_Keyword = "STATUS";
        
        /// <summary> ドライバ情報ファイルのキー名 ：WT使用可否 </summary>
        public const string kWatchDog_Keyword = "WATCHDOG";

        /// <summary> ドライバ情報ファイルのキー名 ：メインイベントループ </summary>
        public const string kEventloopInterval_Keyword = "MAINEVENTLOOP_INTERVAL";

        /// <summary> ドライバ情報ファイルのキー名 ：メールスロットチェック </summary>
        public const string kMailslotRecieveInterval_Keyword = "MAILSLOT_RECIEVE_INTERVAL";

        /// <summary> logsフォルダ名 </summary>
        public const string kLogsFolderName = "logs";
        
        /// <summary> メールスロット呼出し名称 </summary>
        public const string kMailSlotKey = "\\\\.\\mailslot\\";
        
        /// <summary> データエンジン </summary>
        public const string kDataEngine = "Data_Engine";
        
        /// <summary> ソフトパネル </summary>
        public const string kSoftpanel = "Softpanel";
        
        /// <summary> シーケンス開始ログ </summary>
        public const string kSequenceStart = "SEQUENCE START ";

        /// <summary> ターゲット接続先フォルダ </summary>
        public const string kADXPRTSFolderName = "AD-XPRTS";
        
        /// <summary> モデル定義フォルダ </summary>
        public const string kModelDefFolderName = "ModelDef";
        
        /// <summary> モデル定義フォルダ </summary>
        public const string kADXTargetFolderName = "ADXTarget";
        
        /// <summary> モデルフォルダ名 </summary>
        public const string kModelFolderFormat = "{0}Model";
        
        /// <summary> データログファイル </summary>
        public const string kDataLogFileName = "DataLog.dlf";
        
        /// <summary> モデル定義ファイル </summary>
        public const string kMdrFileName = "ModelDef.mdr";

        /// <summary> SamplingInterval </summary>
        public const string kSamplingInterval = "SamplingInterval";
        #endregion

        #region Enum
        /// <summary> プロパティグリッド中身敷き詰め状況 </summary>
        internal enum ShowType
        {
            /// <summary>
            /// Members have no explicit values, so their order sets them. All is 0, the default for
            /// an unassigned field, and inserting a member shifts the numbers of every member after
            /// it.
            /// </summary>
            All,
            ParameterOnly,
            ParameterAndGetSystemParam,
            ParameterAndSetSystemParam,
            /// <summary>
            /// SignalOnly is the last member, with value 4; a member added after it gets 5 without
            /// renumbering the others.
            /// </summary>
            SignalOnly,
        }
        #endregion
    }
}
