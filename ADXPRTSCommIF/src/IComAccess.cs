/*
 * Declares the contract shared by the server object and the client wrapper: the notification
 * kinds, the callback delegate that carries them, and IComAccess itself. The interface covers the
 * Connect and Disconnect pair, value reads and writes by path, by index or by file, data log
 * control, monitor lists and variable setting queries. Callers connect first and disconnect or
 * dispose last. In between, every call crosses remoting, so parameter and out types must
 * serialize. Settings travel from the server as parallel arrays in GetSettingInfoServer and are
 * rebuilt into SettingInfo objects by GetSettingInfoClient, while notifications travel back
 * through NotifyEvent.
 */
using System;
using Model;

namespace ADXPRTSCommIF
{
    //-------------------------------------------------------------------
    /// <summary>
    /// ADXP-RTSとの通知イベントの種類
    /// </summary>
    //-------------------------------------------------------------------
    public enum ComNotifyEventType
    {
        /// <summary>
        /// Zero is the enum's default, so an unassigned ComNotifyEventType reads as ServerTerm.
        /// ComClient answers this value by tearing down its whole connection before forwarding it,
        /// so it should only be sent when the server really is going away.
        /// </summary>
        ServerTerm = 0,     // サーバー終了
        /// <summary>
        /// ComClient passes this value and every other non-ServerTerm value to its subscribers
        /// unchanged, together with the sender name and the untyped obj argument. What obj holds
        /// for each kind is therefore settled between sender and subscriber, not here.
        /// </summary>
        LogFileOpen = 1,    // ログファイルがオープンされた
        /// <summary>
        /// The values are sequential, not bit flags, so OR-ing two kinds yields another member:
        /// LogFileOpen | LogFileClose is 1 | 2 = 3, which equals ParamChanged.
        /// </summary>
        LogFileClose = 2,   // ログファイルがクローズされた
        /// <summary>
        /// ParamChanged has the largest value, so a kind added after it would get 4 unless it is
        /// given a value explicitly, as the aliases below are.
        /// </summary>
        ParamChanged = 3,   // Paramが変更された

        // 呼び出し側の名前
        Disposing = ServerTerm,
        /// <summary>
        /// Each alias shares its value with a member above, so comparisons cannot tell them apart.
        /// A test for COM_DATALOG_FILE_OPEN_EVENT also matches LogFileOpen, and a switch may list
        /// only one name per value or it will not compile. The same goes for Disposing just above,
        /// which equals ServerTerm and so also triggers ComClient's teardown. ToString on a shared
        /// value may give either name.
        /// </summary>
        COM_DATALOG_FILE_OPEN_EVENT = LogFileOpen,
        /// <summary>
        /// A subscriber that checks both the alias and the base name still receives a single
        /// notification for one log close, because only one value is ever sent.
        /// </summary>
        COM_DATALOG_FILE_CLOSE_EVENT = LogFileClose,
        COM_NOTIFY_PARAM_CHANGED = ParamChanged,
        /// <summary>
        /// Send, COM_NOTIFY_PARAM_CHANGED and ParamChanged are all the value 3. A notification
        /// raised under any of the three names reaches subscribers as that one value, and the
        /// receiver cannot tell which name the sender used.
        /// </summary>
        Send = ParamChanged,
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// ADXP-RTSとの通知イベント定義(Server⇔Client間)
    /// </summary>
    /// <param name="senderName">送信者名</param>
    /// <param name="eventType">イベントの種類</param>
    /// <param name="obj">イベント要因の任意の値</param>
    //-------------------------------------------------------------------
    public delegate void NotifyEventHandler(string senderName, ComNotifyEventType eventType, object obj);

    //-------------------------------------------------------------------
    /// <summary>
    /// RTSコンポーネントの外部へのインターフェース定義
    /// </summary>
    //-------------------------------------------------------------------
    public interface IComAccess : IDisposable
    {
        //-------------------------------------------------------------------
        /// <summary>
        /// ADXP-RTSのイベント通知を定義する
        /// </summary>
        //-------------------------------------------------------------------
        event NotifyEventHandler NotifyEvent;

        //-------------------------------------------------------------------
        /// <summary>
        /// ADXP-RTSとの接続をする
        /// </summary>
        /// <param name="driverName">ドライバ名（通信モジュール名）</param>
        /// <returns>
        /// 0より小さい:エラー
        ///   0以上 :通知 ID (ID の指定がないユーザは、戻り値を 0 以上で使用できません)
        /// </returns>
        //-------------------------------------------------------------------
        int Connect(string driverName);

        //-------------------------------------------------------------------
        /// <summary>
        /// ADXP-RTSとの接続を解除する
        /// </summary>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int Disconnect();

        //-------------------------------------------------------------------
        /// <summary>
        /// 変数名リストを取得する
        /// </summary>
        /// <param name="pattern">取得したい変数名(* ワイルドカード可)</param>
        /// <param name="fullPathArray">取得した変数名</param>
        /// <returns>成功：変数名の数 失敗：-1</returns>
        //-------------------------------------------------------------------
        int GetVariableNames(string pattern, out string[] fullPathArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// Signal変数の値を取得する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int GetSignal(string[] fullPathArray, out double[] out_valueArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// Param変数の値を取得する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int GetParam(string[] fullPathArray, out double[] out_valueArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// Param変数の値を設定する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int SetParam(string[] fullPathArray, double[] valueArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// システムパラメータ取得
        /// </summary>
        /// <param name="paramNameArray">取得対象パラメータ名配列</param>
        /// <param name="out_valueArray">取得されたパラメータ値配列</param>
        /// <returns>成功時：0
        ///          失敗時：0以外</returns>
        //-------------------------------------------------------------------
        int GetSysParam(string[] paramNameArray, out double[] out_valueArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// システムパラメータ設定
        /// </summary>
        /// <param name="paramNameArray">設定対象パラメータ名配列</param>
        /// <param name="valueArray">設定対象パラメータ値配列</param>
        /// <returns>成功時：0
        ///          失敗時：0以外</returns>
        //-------------------------------------------------------------------
        int SetSysParam(string[] paramNameArray, double[] valueArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// Signal変数の値を取得する
        /// </summary>
        /// <param name="fullPathIdxArray">フルパスインデックス番号配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int GetSignal(int[] fullPathIdxArray, out double[] out_valueArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// Param変数の値を取得する
        /// </summary>
        /// <param name="fullPathIdxArray">フルパスインデックス番号配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int GetParam(int[] fullPathIdxArray, out double[] out_valueArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// Param変数の値を設定する
        /// </summary>
        /// <param name="fullPathIdxArray">フルパスインデックス番号配列</param>
        /// <param name="valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int SetParam(int[] fullPathIdxArray, double[] valueArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// 同時取得する機能
        /// </summary>
        /// <param name="mssFilePath">MSSファイルのパス</param>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int GetSignalByMSS(string mssFilePath, out string[] fullPathArray, out double[] out_valueArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// 同時取得する機能
        /// </summary>
        /// <param name="mssFilePath">MSSファイルのパス</param>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int GetParamByMSS(string mssFilePath, out string[] fullPathArray, out double[] out_valueArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// 同時設定する機能
        /// </summary>
        /// <param name="mssFilePath">MSSファイルのパス</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int SetParamByMSS(string mssFilePath);

        //-------------------------------------------------------------------
        /// <summary>
        /// 文字列Param変数に値を設定する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="stringValue">設定する文字列</param>
        /// <param name="fullPathRowIndex">フルパスの何行目か</param>
        /// <param name="encoding">エンコーディング(null指定で既定値)</param>
        /// <returns>成功:0以上 エラー:-1</returns>
        //-------------------------------------------------------------------
        int SetStringParam(string fullPathArray, string stringValue, int fullPathRowIndex, string encoding);

        //-------------------------------------------------------------------
        /// <summary>
        /// 文字列Param変数に値を取得する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="fullPathRowIndex">フルパスの何行目か</param>
        /// <param name="encoding">エンコーディング(null指定で既定値)</param>
        /// <param name="stringValue">取得した文字列</param>
        /// <returns>成功:0以上 エラー:-1</returns>
        //-------------------------------------------------------------------
        int GetStringParam(string fullPathArray, int fullPathRowIndex, string encoding, out string stringValue);

        //-------------------------------------------------------------------
        /// <summary>
        /// 文字列Signal変数に値を取得する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="fullPathRowIndex">フルパスの何行目か</param>
        /// <param name="encoding">エンコーディング(null指定で既定値)</param>
        /// <param name="stringValue">取得した文字列</param>
        /// <returns>成功:0以上 エラー:-1</returns>
        //-------------------------------------------------------------------
        int GetStringSignal(string fullPathArray, int fullPathRowIndex, string encoding, out string stringValue);

        //-------------------------------------------------------------------
        /// <summary>
        /// データログOpen処理
        /// </summary>
        /// <param name="dataLogNameArray">
        /// データログファイル名配列
        /// </param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int EnableDataLog(string[] dataLogNameArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// データログClose処理
        /// </summary>
        /// <param name="dataLogNameArray">
        /// データログファイル名配列
        /// </param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int DisableDataLog(string[] dataLogNameArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// データログをExcel立ち上げ後に再取り込みする
        /// </summary>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int ReEnableDataLog();

        //-------------------------------------------------------------------
        /// <summary>
        /// データログ開始処理
        /// </summary>
        /// <param name="dataLogNameArray">
        /// データログファイル名配列
        /// </param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int StartDataLog(string[] dataLogNameArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// データログ停止処理
        /// </summary>
        /// <param name="dataLogNameArray">
        /// データログファイル名配列
        /// </param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int StopDataLog(string[] dataLogNameArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// データログ名リスト取得処理
        /// </summary>
        /// <param name="out_dataLogNameArray">データログ名配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int GetDataLogNameList(out string[] out_dataLogNameArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// データログステータスリスト取得処理
        /// </summary>
        /// <param name="out_dataLogStatusArray">データログステータス配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int GetDataLogStatus(out int[] out_dataLogStatusArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// データログのファイル名変更処理
        /// </summary>
        /// <param name="dataLogNameArray">変更するデータログ名配列</param>
        /// <param name="newFileNameArray">新ファイル名配列</param>
        /// <returns>成功：0 失敗：0以外</returns>
        //-------------------------------------------------------------------
        int ChangeDataLogFileName(string[] dataLogNameArray, string[] newFileNameArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// データログSetup設定ファイル読込
        /// </summary>
        /// <param name="filePath">
        /// Setup設定ファイルパス
        /// </param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int ImportDataLogSetupFile(string filePath);

        //-------------------------------------------------------------------
        /// <summary>
        /// 電源操作リレー設定インポート処理
        /// </summary>
        /// <param name="filePath">設定ファイルパス</param>
        /// <returns>成功:0 以外エラー名</returns>
        //-------------------------------------------------------------------
        int ImportRelayPanelRelaySetting(string filePath);

        //-------------------------------------------------------------------
        /// <summary>
        /// 電源操作電源制御設定インポート処理
        /// </summary>
        /// <param name="filePath">設定ファイルパス</param>
        /// <returns>成功:0 以外エラー</returns>
        //-------------------------------------------------------------------
        int ImportRelayPanelPowerSetting(string filePath);

        //-------------------------------------------------------------------
        /// <summary>
        /// Signalのインデックスから変数名取得処理
        /// </summary>
        /// <param name="index">Signal変数インデックス</param>
        /// <param name="name">取得した変数名</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int GetSignalNameByIndex(int index, out string name);

        //-------------------------------------------------------------------
        /// <summary>
        /// Paramのインデックスから変数名取得処理
        /// </summary>
        /// <param name="index">Param変数インデックス</param>
        /// <param name="name">取得した変数名</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int GetParamNameByIndex(int index, out string name);

        //-------------------------------------------------------------------
        /// <summary>
        /// MonitorVariableに変数を追加する処理
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int AddMonitorVariable(string[] fullPathArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// MonitorVariableから変数を削除する処理
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int RemoveMonitorVariable(string[] fullPathArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// MonitorVariableの値を取得する処理
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int GetMonitorVariable(string[] fullPathArray, out double[] out_valueArray);

        //-------------------------------------------------------------------
        /// <summary>
        /// ドライバ稼働状態を取得する
        /// </summary>
        /// <param name="driverStatus">ドライバ稼働状態</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int GetDriverStatus(out int driverStatus);

        //-------------------------------------------------------------------
        /// <summary>
        /// Signal/Param変数情報を取得する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="settingInfos">取得した設定情報配列</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int GetSettingInfoClient(string[] fullPathArray, out SettingInfo[] settingInfos);

        //-------------------------------------------------------------------
        /// <summary>
        /// Signal/Param変数情報を取得する（サーバー側の存在が必要なviewerに対するインターフェース）
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="name">変数名</param>
        /// <param name="driverName">ドライバ名</param>
        /// <param name="type">変数種類</param>
        /// <param name="modelDataType">モデルのデータ型</param>
        /// <param name="dimension">モデルのデータ次元文字列</param>
        /// <param name="channelName">チャネル名</param>
        /// <param name="customerName">ユーザー設定名</param>
        /// <param name="alias">別名</param>
        /// <param name="description">概要</param>
        /// <param name="highEU">表示用換算上限値</param>
        /// <param name="lowEU">表示用換算下限値</param>
        /// <param name="limitActive">リミットの有効無効</param>
        /// <param name="highLimit">リミット値（上）</param>
        /// <param name="highWarning">警報値（上）</param>
        /// <param name="lowWarning">警報値（下）</param>
        /// <param name="lowLimit">リミット値（下）</param>
        /// <param name="unit">単位文字列</param>
        /// <param name="precision">表現桁数</param>
        /// <returns>成功:0 以外: 失敗</returns>
        //-------------------------------------------------------------------
        int GetSettingInfoServer(string[] fullPathArray,
                                 out string[] name,
                                 out string[] driverName,
                                 out int[] type,
                                 out string[] modelDataType,
                                 out string[] dimension,
                                 out string[] channelName,
                                 out string[] customerName,
                                 out string[] alias,
                                 out string[] description,
                                 out double[] highEU,
                                 out double[] lowEU,
                                 out bool[] limitActive,
                                 out double[] highLimit,
                                 out double[] highWarning,
                                 out double[] lowWarning,
                                 out double[] lowLimit,
                                 out string[] unit,
                                 out int[] precision);
    }
}
