/*
 * Declares the shared enumerations and delegate types for the BrariVan namespace and contains no
 * executable logic. The enums cover model modes, number bases, exit codes, logger start/stop/save
 * settings, mailslot command and status codes, relay read/write selectors, remote synchronisation
 * channel names, notification event types, error kinds and file formats. The delegates fix the
 * callback shapes for model start and termination, logger lifecycle events and error reporting,
 * and each one receives a cTALSATORTarget. Where members have explicit or aliased values, those
 * numbers are what callers compare and store.
 */
using System;

namespace BrariVan
{

    #region Enum
    //
    // DEFINE
    //
    #region Target
    /// <summary>
    /// Model動作モード
    /// </summary>
    public enum ModeEnum
    {
        /// <summary>
        /// Design is 0 and Run is 1, so an unassigned ModeEnum field reads as Design.
        /// </summary>
        Design,     ///< DesignModeに遷移時
        Run,        ///< RunModeに遷移時
        /// <summary>
        /// Main and Setting share Design's value 0, so a switch cannot list them as separate cases,
        /// and converting 0 back to a name may give any of the three.
        /// </summary>
        Main = Design,      ///< 設定画面(Design)の呼び名
        Setting = Design,   ///< 設定画面(Design)の呼び名
    }

    public enum BaseNumberType
    {
        Decimal,
        Hexadecimal,
    }

    public enum ExitCode
    {
        None,
        InitError,
        Error,
        /// <summary>
        /// Canceled is fixed at 10 while None, InitError and Error take 0, 1 and 2, so new members
        /// added after Error get 3 onward without reaching Canceled until the tenth.
        /// </summary>
        Canceled = 10,
    }

    public enum DataAttribute
    {
        /// <summary>
        /// Because Unkown is -1, Parameter is 0 and Signal is 1, so default(DataAttribute) is
        /// Parameter rather than Unkown.
        /// </summary>
        Unkown = -1,
        Parameter,
        Signal,
    }


    public enum OperationType
    {
        Direct = 0,
        Offset = 1,
        Magnification = 2,
    }
    #endregion

    #region Logger
    #region Control
    public enum UpdateMode
    {
        LoggingTime = 0, // 記録時間指定
        LoggingCount     // 記録回数指定
    }

    public enum StartMode
    {
        Manual  = 0,  // 手動計測開始
        Model,        // Model実行と同時に計測開始
        Trigger       // Trigger信号の発生と同時に計測開始
    }

    public enum StopMode
    {
        Manual  = 0,  // 手動計測停止
        Model,        // Model停止と同時に計測停止
        Trigger,      // Trigger信号の発生と同時に計測停止
        LogCount,     // 記録回数到達時に停止
        LogTime       // 記録時間到達時に停止
    }

    public enum Repeat
    {
        Infinity = 0, // 無限繰り返し
        Determinate   // 定義回数繰り返し
    }


    public enum SaveMode
    {
        Append = 0, // 追記
        OverWrite   // 上書き
    }

    public enum EdgeMode
    {
        Positive = 0,
        Negative
    }
    public enum LogStatus
    {
        UnRegistered = 0, // Excel File 連携未登録
        Waiting,          // 待機中
        Logging,          // 記録中
        Error,            // エラー
        /// <summary>
        /// These three aliases all equal UnRegistered (0), which is also the default value of a
        /// LogStatus field.
        /// </summary>
        NotRegisted = UnRegistered,
        Init = UnRegistered,
        Disable = UnRegistered,
    }
    #endregion  // Control

    public enum CANSigKeyType
    {
        CANSigKey = 0,
        ArxmlCANSigKey
    }
    internal enum CANMsgDirection
    {
        /// <summary>
        /// Unknown is -1, so Tx is 0 and a default-initialised CANMsgDirection is Tx, not Unknown.
        /// </summary>
        Unknown = -1,
        Tx = 0,
        Rx
    }
    #endregion  // Logger

    #region Mailslot
    /// <summary>
    /// Values run on implicitly from HELP = 0, for example STARTMODEL is 7. Inserting a member
    /// anywhere shifts every later value, which changes the meaning of any numbers already stored
    /// or exchanged.
    /// </summary>
    public enum MailSlotMsgEnum
    {
        //下位の通信が必要ない処理
        HELP = 0,
        DIE,
        SHOW,
        HIDE,  // ADXPRTSCommを非表示に変更
        RESTART,
        MINIMIZE,
        RESTORE,

        //モデル制御
        STARTMODEL,
        PAUSEMODEL,
        STOPMODEL,
        RELOADMODEL,
        UPDATEMODEL,
        UPDATEHANDLELIST,

        //DataLog制御
        SHOWDATALOG,
        ENABLEDATALOG,
        DISABLEDATALOG,
        STARTDATALOG,
        STOPDATALOG,
        GETDATALOGFAILCOUNT,
        CHANGEDATALOGFILENAME,

        //CANモニタ制御
        SHOWCANMONITOR,

        //リレーパネル制御
        SHOWRELAYPANEL,
        UPDATERELAYPANEL,
        IMPORTRELAYPANELRELAYSETTING,
        IMPORTRELAYPANELPOWERSETTING,
        
        //DataStore制御
        SHOWDATASTOREDIALOG,

        //Test Client間連携
        GETSIGNAL,                  //!< Signal値取得リクエスト
        GETPARAM,                   //!< Param値取得リクエスト
        SETPARAM,                   //!< Param値設定リクエスト
        GETMULTISIGNAL,             //!< Multi Signal値取得リクエスト
        GETMULTIPARAM,              //!< Multi Param値取得リクエスト
        SETMULTIPARAM,              //!< Multi Param値設定リクエスト

        RELOADPARAM,                //!< Param一括Syncリクエスト
        REENABLEDATALOG,            //!< 記録対象変数の再設定 リクエスト
        LOADTOTABLE,                //!< 記録対象変数をペイロードのテーブルに読込 リクエスト
        LOADFROMTABLE,              //!< ペイロードのテーブルの記録対象変数を読込 リクエスト

        EXISTS,                     //!< 変数の存在確認
        GETDRVPROP,                 //!< 変数の属性などを取得 リクエスト

        //Model診断
        SETMODELERRVAL,

        //Snap通知専用
        SNAP,                       //!< Snap通知

        //Target情報保存
        SAVETARGETINFO,             //!< Target情報をxmlに保存する

        //CANチャンネル制御
        ACTIVECANCHANNEL,
        DEACTIVECANCHANNEL,
    }

    public enum MailSlotStatusEnum
    {
        /// <summary>
        /// OK is 0, so a default MailSlotStatusEnum reads as success, and Error is the only
        /// negative value.
        /// </summary>
        Error = -1,         // Errorで中断
        OK = 0,             // 処理が終了した。
        Busy,               // 処理対象のクラスが使用されている。
    }

    #endregion  // Mailslot

    /// <summary>
    /// 初回データ記録に書き込むラベル名
    /// </summary>
    public enum eInitialDataLogLabelName
    {
        IDLLN_Label = 0,    //!< Label名で保存
        IDLLN_Name,         //!< Name名 
    }

    #region Relay Control
    public enum RDBSelector
    {
        /// <summary>
        /// ReadWrite's value 3 equals Read | Write (1 | 2), and WritedEU takes the next bit 4. The
        /// value 0 matches no member.
        /// </summary>
        Read = 1,
        Write = 2,
        ReadWrite = 3,
        WritedEU = 4,
    }

    #endregion // Relay Control


    #region 他DLLクラス（他メンバのTargetの制御を行う）　EXE／DLL間通信
    /// <summary>
    /// クラス間同期用Mutex（他メンバのTargetの制御を行う）Name定義
    /// </summary>
    public enum RemoteChannels
    {
        Parameters,                //!< Parameters用Mutex  
        Signals,                   //!< Signals用Mutex
        SystemParametersGet,       //!< SystemParameters用Get Mutex
        SystemParametersSet,       //!< SystemParameters用Set Mutex
    }
    #endregion // 他DLLクラス（他メンバのTargetの制御を行う）　EXE／DLL間通信



    #region Event Type
    /// <summary>
    /// クラス間で通知するEventTypeの定義
    /// </summary>
    public enum NotifyEventType
    {
        /// <summary>
        /// Numbering starts at 1, so default(NotifyEventType) is not a defined member.
        /// </summary>
        LogFileOpenEvent = 1,
        LogFileCloseEvent = 2,
    }
    #endregion Event Type

    /// <summary> エラーの種類 </summary>
    public enum ErrorKind
    {
        /// <summary>
        /// Every member is negative, so the default value 0 is not a defined ErrorKind.
        /// </summary>
        ArgumentError = -1, ///< 引数の値が不正である
        InvalidOperationError = -2, ///< 設定の整合性が取れないなど
        SystemError = -3, ///< その他のエラー
    }

    #region Data Store
    /// <summary>
    /// Member保存ファイル形式
    /// </summary>
    public enum DataStoreFileFormatEnum
    {
        None = 0,  //!< 無し
        Csv,       //!< CSV形式
        Dat,       //!< DAT形式
        Bin,       //!< BIN形式
    }
    #endregion
    #endregion

    /// <summary>
    /// These numbers differ from DataStoreFileFormatEnum: Dat is 3 here but 2 there, so the two
    /// enums cannot be converted by value.
    /// </summary>
    public enum FileFormat {
        Csv = 0,
        Mdf = 1,
        Mat = 2,
        Dat = 3,
    }


    //
    // DEFINE
    //
    #region Target状態を通知するイベント
    /// <summary>
    /// Modelの実行開始を通知するイベント
    /// </summary>
    public delegate void ModelStartEvent(BrariVan.cTALSATORTarget target);

    /// <summary>
    /// Modelの実行中断を通知するイベント
    /// </summary>
    public delegate void ModelTermEvent(cTALSATORTarget target);
    #endregion

    #region Logger関連
    /// <summary>
    /// StartEvent and StopEvent have identical parameter lists but are distinct delegate types. The
    /// same method can be bound to either, but an instance of one cannot be assigned to the other.
    /// </summary>
    public delegate void StartEvent(cTALSATORTarget target, cTALSATORConfig config);
    public delegate void StopEvent(BrariVan.cTALSATORTarget target, BrariVan.cTALSATORConfig config);
    /// <summary>
    /// Along with target and config, each update passes two unsigned 64-bit counts, updatedCount
    /// and bufefrOverCount.
    /// </summary>
    public delegate void UpdateEvent(cTALSATORTarget target,  cTALSATORConfig config, ulong updatedCount, ulong bufefrOverCount);
    public delegate void OpenFileEvent(cTALSATORTarget target, BrariVan.cTALSATORConfig config, string path);
    public delegate void CloseFileEvent(cTALSATORTarget target, BrariVan.cTALSATORConfig config, string path);
    #endregion // Logger関連

    #region PRTSComm (発生エラーを通知する専用イベント)
    /// <summary>
    /// 発生エラーを通知するイベント
    /// </summary>
    public delegate void ErrorEvent(BrariVan.cTALSATORTarget target, BrariVan.cTALSATORConfig config, System.SystemException exception);
    #endregion PRTSComm (発生エラーを通知する専用イベント)

}
