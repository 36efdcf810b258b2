/*
 * Gives callers one handle for model control over a client controller: execution mode, control
 * period, parameter reads and writes, monitor data and model events. Each request method builds a
 * fresh command, passes it to the controller's command executor and then reads the result the
 * command stored while handling its reply. The constructor creates one object per event type. The
 * public event accessors attach handlers to those shared objects and register or release them with
 * the controller's event registry. Error handling differs per method: some turn exceptions into
 * Failed or Unkown, others let them propagate.
 */
using NordaTec.TcNgi.Components.Core;
using System;

namespace NordaTec.TcNgi.Components.ModelAccessor
{
    /// <summary>
    /// 実行モード
    /// </summary>
    public enum ExecMode
    {
        /// <summary>
        /// The numeric values are what GetExecMode casts from the reply and what SetExecMode sends,
        /// so they must not change.
        /// </summary>
        Execute = 0,                    /**< シミュレーション実行状態 */
        Pause = 1,                      /**< シミュレーション一時停止状態   */
        Wait = 2,                       /**< シミュレーション待機状態   */
        Unkown = 3,                     /**< 不明   */

        // names the driver (BrariVan) uses for the same states
        Run = Execute, Running = Execute, Normal = Execute, MODE_EXECUTING = Execute, E_EXEMODE_BEGIN = Execute,
        /// <summary>
        /// Each alias has its target's value, so comparisons treat them as the same mode, and
        /// ToString on such a value may return any of the equal names.
        /// </summary>
        Freeze = Pause, E_EXEMODE_PAUSE = Pause, CANdbMessage = Pause,
        Holt = Wait, Stop = Wait, Reload = Wait, E_EXEMODE_END = Wait, Common = Wait,
        ModelNotLoaded = Unkown, UM = Unkown, geERR_MODEL_RELOAD = Unkown, Load = Unkown,
        // names the TorveVia port (025) uses for the DSP's modes: halted, initialised, and no model system to ask
        Halt = Wait, Init = Unkown, Error = -1,
    };

    /// <summary>
    /// 応答結果定義
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Client methods cast CommandAck straight to this enum, so these values must stay equal to
        /// the matching acknowledgement codes.
        /// </summary>
        Success = 1,                   /**< 要求成功 */
        Failed = 2,                    /**< 要求実行エラー  */
        InvalidCmd = 3,                /**< 要求不正 */
        InvalidParam = 4               /**< 要求パラメータ不正  */
    };

    /// <summary>
    /// ModelAccessorのハンドルクラス
    /// </summary>
    public class ModelAccessClient
    {
        #region メンバ変数
        /// <summary>
        /// Supplies the client type, the command executor and the event registry used by every
        /// method.
        /// </summary>
        private ClientController clientController;          //!< クライアントコントローラーへの参照
        /// <summary>
        /// One event object per type is created in the constructor and shared by every subscriber
        /// of the matching public event.
        /// </summary>
        private EventModelAccessModelStart modelStartEvent = null;
        private EventModelAccessModelTerm modelTermEvent = null;
        private EventModelParameterUpdated modelParamUpdatedEvent = null;
        #endregion

        #region プロパティ
        #endregion

        #region コンストラクタ、デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="controller"></param>
        public ModelAccessClient(ClientController controller)
        {
            this.clientController = controller;
            //イベント
            this.modelStartEvent = new EventModelAccessModelStart();
            this.modelTermEvent = new EventModelAccessModelTerm();
            // Passing the client type lets the update event skip updates whose sender field
            // matches this client.
            this.modelParamUpdatedEvent = new EventModelParameterUpdated(this.clientController.Type);
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ModelAccessClient()
        {
        }

        #endregion

        #region メソッド
        /// <summary>
        /// 実行モード設定。
        /// </summary>
        /// <returns>応答結果</returns>
        public Status SetExecMode(ExecMode mode)
        {
            // Only exceptions derived from SystemException become Failed; others propagate.
            try
            {
                CommandModelAccessSetExecMode SetExecMode = new CommandModelAccessSetExecMode();
                SetExecMode.Mode = mode;

                this.clientController.ComController.Exec(SetExecMode);

                // The acknowledgement is returned as cast, so a reply that was never handled reads
                // as Failed.
                return (Status)SetExecMode.Status;
            }
            catch (System.SystemException)
            {                
                return Status.Failed;
            }
        }

        /// <summary>
        /// 制御周期を設定。
        /// </summary>
        /// <returns>応答結果</returns>
        public Status SetTimerInterval(double interval)
        {
            CommandModelAccessSetTimerInterval SetTierInterval = null;
            // Stays Failed unless the command completes and its acknowledgement is read.
            Status Result = Status.Failed;
            try
            {
                SetTierInterval = new CommandModelAccessSetTimerInterval(interval);
                this.clientController.ComController.Exec(SetTierInterval);

                Result = (Status)SetTierInterval.Status;
            }
            catch (System.SystemException)
            {
                Result = Status.Failed;
            }

            return Result;
        }

        /// <summary>
        /// 実行モード取得。
        /// </summary>
        /// <returns>実行モード</returns>
        public ExecMode GetExecMode()
        {
            try
            {
                CommandModelAccessGetExecMode GetExecMode = new CommandModelAccessGetExecMode();
                this.clientController.ComController.Exec(GetExecMode);

                // Only the decoded mode is returned; the acknowledgement is not consulted.
                return GetExecMode.Mode;
            }
            catch (System.SystemException)
            {
                // A SystemException is reported as Unkown instead of propagating.
                return ExecMode.Unkown;
            }
        }

        /// <summary>
        /// モデルパラメータ取得。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>データ</returns>
        /// <excetion cref="NordaTec.TcNgi.Components.Core.ComException"></excetion>
        public byte[] GetModelParam(int[] index)
        {
            CommandModelAccessGetParam GetModelParam = null;
            byte[] Result = null;
            try
            {
                GetModelParam = new CommandModelAccessGetParam(index);
                this.clientController.ComController.Exec(GetModelParam);

                // Null unless the reply held exactly eight bytes per index; otherwise value i sits
                // at bytes 8*i to 8*i+7.
                Result = GetModelParam.Data;
            }
            catch
            {
                // Every exception reaches the caller; the bare rethrow keeps the original stack
                // trace.
                throw;
            }

            return Result;
        }

        /// <summary>
        /// モデルパラメータ更新。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="data">データ</param>
        /// <returns>0:正常終了, それ以外:応答結果の符号反転値</returns>
        /// <excetion cref="NordaTec.TcNgi.Components.Core.ComException"></excetion>
        public int SetModelParam(int[] index, byte[] data)
        {
            CommandModelAccessSetParam SetModelParam = null;
            Int32 ResultCode = 0;
            try
            {
                SetModelParam = new CommandModelAccessSetParam(this.clientController.Type, index, data);
                this.clientController.ComController.Exec(SetModelParam);

                // Success gives 0, and any other acknowledgement gives its code negated, so a code
                // of 2 returns -2.
                if (SetModelParam.Status == CommandIdentifier.CommandAck.Success)
                {
                    ResultCode = 0;
                }
                else
                {
                    ResultCode = -(int)SetModelParam.Status;
                }
            }
            catch (SystemException)
            {
                // A SystemException is rethrown unchanged, keeping its stack trace.
                throw;
            }

            return ResultCode;
        }

        /// <summary>
        /// モデル監視データの取得。
        /// </summary>
        /// <returns></returns>
        /// <excetion cref="NordaTec.TcNgi.Components.Core.ComException"></excetion>
        public byte[] GetCurrentData()
        {
            CommandModelAccessGetCurrentData GetCurrentData = null;
            byte[] Result = null;
            try
            {
                GetCurrentData = new CommandModelAccessGetCurrentData(this.clientController.Type);
                this.clientController.ComController.Exec(GetCurrentData);

                // Null when the reply carried no valid length-prefixed payload.
                Result = GetCurrentData.Data;
            }
            catch
            {
                throw;
            }

            return Result;
        }

        /// <summary>
        /// モデル監視データサイズの取得。
        /// </summary>
        /// <returns>int[] size</returns>
        public int[] GetMonitorDataSize()
        {
            CommandModelAccessGetMonitorDataSize GetMonitorDataSize = null;
            try
            {
                GetMonitorDataSize = new CommandModelAccessGetMonitorDataSize(this.clientController.Type);
                this.clientController.ComController.Exec(GetMonitorDataSize);

                // Null when the reply was empty or not a whole number of four-byte values.
                return GetMonitorDataSize.Size;
            }
            catch
            {
                throw;
            }            
        }
        #endregion

        #region イベント
        /// <summary>
        /// モデル開始通知受信イベントデリゲート
        /// </summary>
        public event ModelStartEvent ModelStartEventHandler
        {
            add 
            {
                // The handler is attached before registration, so the object already carries it
                // when it is registered.
                this.modelStartEvent.ModelStartEventHandler += value;
                this.clientController.EvtController.Regist(this.modelStartEvent);
            }
            remove 
            {
                this.modelStartEvent.ModelStartEventHandler -= value;
                // Release is called on the shared object at each removal, even while other
                // handlers are still attached to it.
                this.clientController.EvtController.Release(this.modelStartEvent);                
            }
        }
        /// <summary>
        /// モデル終了通知受信イベントデリゲート
        /// </summary>
        public event ModelTermEvent ModelTermEventHandler
        {
            add
            {
                // Same order as the start event: attach the handler, then register the shared
                // object.
                this.modelTermEvent.ModelTermEventHandler += value;
                this.clientController.EvtController.Regist(this.modelTermEvent);
            }
            remove
            {
                this.modelTermEvent.ModelTermEventHandler -= value;
                // Like the start event, each removal releases the shared object regardless of
                // remaining handlers.
                this.clientController.EvtController.Release(this.modelTermEvent);
            }
        }
        /// <summary>
        /// モデルパラメータ更新通知受信イベントデリゲート 
        /// </summary>
        public event ModelParameterUpdatedEvent ModelParameterUpdatedEventHandler
        {
            add
            {
                // Handlers get the indexes and eight bytes per index, and never see updates whose
                // sender field equals this client's type.
                this.modelParamUpdatedEvent.ModelParameterUpdatedEventHandler += value;
                this.clientController.EvtController.Regist(this.modelParamUpdatedEvent);
            }
            remove
            {
                this.modelParamUpdatedEvent.ModelParameterUpdatedEventHandler -= value;
                // Each removal releases the shared update object, whatever handlers remain
                // attached.
                this.clientController.EvtController.Release(this.modelParamUpdatedEvent);
            }
        }
        #endregion
        
    }
}
