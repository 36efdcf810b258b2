/*
 * Gives a user interface one entry point to a fixed set of Target objects, each addressed by its
 * position in an internal list. The constructor builds all targets up front and hooks their log
 * and status events. Every public method then takes a targetIdx and hands the work to the Target
 * at that position, returning its value unchanged. Log and status events that targets raise come
 * back out through App's own two events. Log messages carry App as sender, while status changes
 * keep the originating Target's sender.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool
{
    public class App
    {
        /// <summary>
        /// Built once in the constructor and never resized afterwards. Valid targetIdx values are
        /// therefore 0 to targetNum-1, and any other value makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private List<Target> m_listTarget;

        /// <summary>
        /// Re-raised for every log message a Target sends, with App rather than the Target as
        /// sender.
        /// </summary>
        public event SetLogMessage_EventHandler m_SetLogMessageEvent;
        /// <summary>
        /// Re-raised for every Target status change, passing the Target's sender and event args
        /// through untouched.
        /// </summary>
        public event ChangeTargetStatus_EventHandler m_ChangeTargetStatusEvent;

        /// <summary>
        /// With targetNum 3 the list holds Targets built with 0, 1 and 2. With 0 or a negative
        /// count the loop never runs, the list stays empty, and every indexed call below throws.
        /// </summary>
        public App(int targetNum)
        {
            m_listTarget = new List<Target>();
            for (int i = 0; i < targetNum; i++)
            {
                // Each Target gets its loop position i as first argument, so the Target stored at
                // m_listTarget[k] was constructed with k.
                Target target = new Target(i, "", "");
                // The overload bound here is SetLogMessage(object, SetLogMessageEventArgs),
                // because m_SetLogMessageEvent has this same delegate type and is invoked with
                // that argument pair.
                target.m_SetLogMessageEvent += new SetLogMessage_EventHandler(SetLogMessage);
                // The handler is attached before the Target is added to the list, so its status
                // changes are forwarded from the moment it becomes reachable by index.
                target.m_ChangeTargetStatusEvent += new ChangeTargetStatus_EventHandler(ChangeTargetStatus);
                m_listTarget.Add(target);
            }
        }

        /// <summary>
        /// サーバ名を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>サーバ名</returns>
        public string GetTargetName(int targetIdx)
        {
            // Like every accessor below, this reads straight from the Target on each call and
            // keeps no copy in App.
            return m_listTarget[targetIdx].TargetName;
        }
        /// <summary>
        /// サーバ名を設定します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <param name="targetName">サーバ名</param>
        public void SetTargetName(int targetIdx, string targetName)
        {
            m_listTarget[targetIdx].TargetName = targetName;
        }

        /// <summary>
        /// IPアドレスを取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>IPアドレス</returns>
        public string GetIPAddress(int targetIdx)
        {
            return m_listTarget[targetIdx].IPAddress;
        }
        /// <summary>
        /// IPアドレスを設定します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <param name="ipAddress">IPアドレス</param>
        public void SetIPAddress(int targetIdx, string ipAddress)
        {
            m_listTarget[targetIdx].IPAddress = ipAddress;
        }

        /// <summary>
        /// ソフトウェア情報リストを取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>ソフトウェア情報リスト</returns>
        public List<SoftwareInfo> GetSoftwareInfoList(int targetIdx)
        {
            return m_listTarget[targetIdx].SoftwareInfoList;
        }

        /// <summary>
        /// 動作時間情報が取得済みかどうかを取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <return>動作時間情報取得済みの場合はture、反対はfalseを返す。</return>
        public bool GetReadyWorkTime(int targetIdx)
        {
            return m_listTarget[targetIdx].ReadyWorkTime;
        }
        /// <summary>
        /// ボード情報・SW情報が取得済みかどうかを取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <return>ボード情報取得済みの場合はture、反対はfalseを返す。</return>
        public bool GetReadyBoardInfo(int targetIdx)
        {
            // Reads ReadyBoardInfo, a different flag from the ReadySoftHardInfo that
            // GetBoardInfoReadStatus returns.
            return m_listTarget[targetIdx].ReadyBoardInfo;
        }
        /// <summary>
        /// SW情報が取得済みかどうかを取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <return>SW情報取得済みの場合はture、反対はfalseを返す。</return>
        public bool GetReadySoftwareInfo(int targetIdx)
        {
            return m_listTarget[targetIdx].ReadySoftwareInfo;
        }
        /// <summary>
        /// 最新のRTモジュールサイズを取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>最新のRTモジュールサイズ</returns>
        public double GetRTModuleSize(int targetIdx)
        {
            return m_listTarget[targetIdx].RTModuleSize;
        }

        /// <summary>
        /// 最新のRTモジュールの更新日付を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>最新のRTモジュールの更新日付</returns>
        public string GetRTModuleDate(int targetIdx)
        {
            return m_listTarget[targetIdx].RTModuleDate;
        }


        /// <summary>
        /// ファン回転率を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>ファン回転率を表す文字列の配列</returns>
        public List<string> GetFANPercentage(int targetIdx)
        {
            return m_listTarget[targetIdx].FANPercentage;
        }

        /// <summary>
        /// 温度情報を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>温度情報</returns>
        public List<int> GetTemperature(int targetIdx)
        {
            return m_listTarget[targetIdx].Temperature;
        }

        /// <summary>
        /// インターロックの有無を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>インターロックの有無</returns>
        public bool GetInterlockExist(int targetIdx)
        {
            return m_listTarget[targetIdx].InterlockExist;
        }

        /// <summary>
        /// システムエラーの有無を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>システムエラーの有無</returns>
        public bool GetSystemErrorExist(int targetIdx)
        {
            return m_listTarget[targetIdx].SystemErrorExist;
        }

        /// <summary>
        /// ファンエラーの有無を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>ファンエラーの有無</returns>
        public bool GetFANErrorExist(int targetIdx)
        {
            return m_listTarget[targetIdx].FanErrorExist;
        }

        /// <summary>
        /// 温度エラーの有無を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>温度エラーの有無</returns>
        public bool GetTemperatureErrorExist(int targetIdx)
        {
            return m_listTarget[targetIdx].TemperatureErrorExist;
        }

        /// <summary>
        /// 電圧エラーの有無を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>電圧エラーの有無</returns>
        public bool GetCurrentErrorExist(int targetIdx)
        {
            return m_listTarget[targetIdx].CurrentErrorExist;
        }

        /// <summary>
        /// EtherCATリンクダウンの有無を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>EtherCATリンクダウンの有無</returns>
        public bool GetLinkDownExist(int targetIdx)
        {
            return m_listTarget[targetIdx].LinkDownExist;
        }

        /// <summary>
        /// モデルロードが実施されているかの有無を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>モデルロードの有無</returns>
        public bool GetIsModelLoad(int targetIdx)
        {
            return m_listTarget[targetIdx].IsModelLoad;
        }

        /// <summary>
        /// targetManagerへのターゲットの登録を行います。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>情報を取得できた場合はtrue、反対は falseを返します。</returns>
        public bool TargetRegistration(int targetIdx)
        {
            // The result is exactly what the Target's TargetRegistration returns; App adds no
            // checking of its own.
            return m_listTarget[targetIdx].TargetRegistration();
        }

        /// <summary>
        /// ｔ_telnetコネクトクラスを使用し、ターゲットと接続を行います。
        /// ターゲットの情報（SW情報・ボード情報・番号情報）を取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>情報を取得できた場合はtrue、反対は falseを返します。</returns>
        public bool TargetConnect(int targetIdx)
        {
            // App only selects the Target by index; the Target's TelnetConnect supplies the
            // success flag returned here.
            return m_listTarget[targetIdx].TelnetConnect();
        }

        /// <summary>
        /// 各ターゲットからの情報取得を行います。
        /// ターゲットマネージャが保持する情報の変更やターゲットと接続を行います。
        /// calneNixXenomaiManagementToolのターゲットリスト表示・各タブの情報表示を行います。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>情報を取得できた場合はtrue、反対は falseを返します。</returns>
        public bool ReadInfo(int targetIdx)
        {
            // The success flag comes straight from the Target's ReadInfo.
            return m_listTarget[targetIdx].ReadInfo();
        }

        /// <summary>
        /// ボードとSWのバージョンを表示する
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>情報を取得できた場合はtrue、反対は false </returns>
        public bool GetBoardInfoReadStatus(int targetIdx)
        {
            // Despite the name, this returns the ReadySoftHardInfo flag rather than reading
            // anything.
            return m_listTarget[targetIdx].ReadySoftHardInfo;
        }

        /// <summary>
        /// 状態表示の整形データを取得します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        /// <returns>情報を取得できた場合はtrue、反対は falseを返します。</returns>
        public bool ReadStatus(int targetIdx)
        {
            // The success flag comes straight from the Target's ReadStatus.
            return m_listTarget[targetIdx].ReadStatus();
        }

        /// <summary>
        /// Runs the Target's TargetManager_Update; it has no return value, so failure is not
        /// reported to the caller here.
        /// </summary>
        public void TargetManager(int targetIdx)
        {
            m_listTarget[targetIdx].TargetManager_Update();
        }

        /// <summary>
        /// calneNixRT情報の復旧を行います。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        public void TargetManager_Recovery(int targetIdx)
        {
            m_listTarget[targetIdx].TargetManager_Recovery();
        }

        /// <summary>
        /// calneNixRT情報のバックアップを行います。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        public void TargetManager_Backup(int targetIdx)
        {
            m_listTarget[targetIdx].TargetManager_Backup();
        }

        /// <summary>
        /// calneNixRT情報の復元を行います。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        public void TargetManager_Restore(int targetIdx)
        {
            m_listTarget[targetIdx].TargetManager_Restore();
        }

        /// <summary>
        /// calneNixRT情報を上書き保存します。
        /// </summary>
        /// <param name="targetIdx">ターゲットを示すインデックス番号</param>
        public void TargetManager_SaveInfo(int targetIdx)
        {
            m_listTarget[targetIdx].TargetManager_SaveInfo();
        }


        //--------------------------------------------
        //ログファイル出力処理
        //--------------------------------------------
        /// <summary>
        /// Targetからのログメッセージを処理
        /// </summary>
        /// <param name="message"></param>
        private void SetLogMessage(string message)
        {
            // Wraps the plain text in SetLogMessageEventArgs and sends it down the same path as
            // Target-raised messages, so subscribers see one format.
            SetLogMessage(this, new SetLogMessageEventArgs(message));
        }

        /// <summary>
        /// ログメッセージイベントを通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetLogMessage(object sender, SetLogMessageEventArgs e)
        {
            // The event is invoked with no null check. A handler must therefore be attached to
            // m_SetLogMessageEvent before any Target logs, or this line throws
            // NullReferenceException.
            m_SetLogMessageEvent(this, e);
        }

        //--------------------------------------------
        //ステータス変更処理
        //--------------------------------------------
        /// <summary>
        /// Targetからステータス変更を受信した場合の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeTargetStatus(object sender, ChangeTargetStatusEventArgs e)
        {
            // This is also invoked with no null check, so m_ChangeTargetStatusEvent needs a
            // subscriber before any Target changes status.
            m_ChangeTargetStatusEvent(sender, e);
        }
    }

    /// <summary>
    /// Carries one log line from a Target to App's subscribers.
    /// </summary>
    public class SetLogMessageEventArgs : EventArgs
    {
        public string LogMessage;
        public SetLogMessageEventArgs(string logMessage)
        {
            LogMessage = logMessage;
        }
    }
    /// <summary>
    /// Index and Status are public writable fields set only by the constructor, so receivers can
    /// read which target changed and to what state.
    /// </summary>
    public class ChangeTargetStatusEventArgs : EventArgs
    {
        public int Index;
        public eTargetStatus Status;
        public ChangeTargetStatusEventArgs(int index, eTargetStatus status)
        {
            Index = index;
            Status = status;
        }
    }
}
