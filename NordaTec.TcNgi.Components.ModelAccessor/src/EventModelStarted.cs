/*
 * Relays the model-start event to registered handlers. The accessor adds each handler to one
 * multicast delegate. OnReceive invokes it with no arguments whenever at least one handler is
 * attached, without reading the packet.
 */
using NordaTec.TcNgi.Components.Core;

namespace NordaTec.TcNgi.Components.ModelAccessor
{
    /// <summary>
    /// Eventシミュレーション開始通知ハンドラ
    /// </summary>
    public delegate void ModelStartEvent();

    /// <summary>
    /// Event
    /// </summary>
    internal class EventModelAccessModelStart : EventBase
    {
        #region メンバ変数
        private ModelStartEvent eventHandler;
        #endregion

        #region プロパティ
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        internal EventModelAccessModelStart()
            : base(0x0301u)
        {
        }
        #endregion
        
        #region メソッド
        /// <summary>
        /// パケット受信時処理
        /// </summary>
        public override void OnReceive()
        {
            // The null check keeps an event with no subscribers from throwing; attached handlers
            // run in the order they were added.
            if (null != this.eventHandler)
            {
                this.eventHandler();
            }
        }
        #endregion

        #region デリゲートイベント
        /// <summary>
        /// 開始ハンドラ
        /// </summary>
        internal event ModelStartEvent ModelStartEventHandler
        {
            add { this.eventHandler += value; }
            remove { this.eventHandler -= value; }
        }
        #endregion
    }
}
