/*
 * Relays the model-termination event to registered handlers. Each handler joins one multicast
 * delegate through the accessor. OnReceive calls it with no arguments when any handler is
 * attached; the packet contents are not read.
 */
using NordaTec.TcNgi.Components.Core;

namespace NordaTec.TcNgi.Components.ModelAccessor
{
    /// <summary>
    /// Eventシミュレーション終了通知ハンドラ
    /// </summary>
    public delegate void ModelTermEvent();

    /// <summary>
    /// Event
    /// </summary>
    internal class EventModelAccessModelTerm : EventBase
    {
        #region メンバ変数
        private ModelTermEvent eventHandler;
        #endregion

        #region プロパティ
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        internal EventModelAccessModelTerm()
            : base(0x0302u)
        {
        }
        #endregion
        
        #region メソッド
        /// <summary>
        /// パケット受信時処理
        /// </summary>
        public override void OnReceive()
        {
            // Without this check, an event arriving after the last handler was removed would throw
            // NullReferenceException.
            if (null != this.eventHandler)
            {
                this.eventHandler();
            }
        }
        #endregion

        #region デリゲートイベント
        /// <summary>
        /// 終了ハンドラ
        /// </summary>
        internal event ModelTermEvent ModelTermEventHandler
        {
            add { this.eventHandler += value; }
            remove { this.eventHandler -= value; }
        }
        #endregion
    }
}
