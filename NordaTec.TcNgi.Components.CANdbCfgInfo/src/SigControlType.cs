using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // Signalの制御タイプ
    public enum SigControlType : int
    {
        /// <summary>
        /// 通常（そのまま反映）
        /// </summary>
        Normal,
        /// <summary>
        /// 当該値によって、送信メッセージの送信処理が決定される。
        /// </summary>
        TxEnable,
        /// <summary>
        /// 当該値によって、受信メッセージの受信信号生成処理が決定される。
        /// </summary>
        RxEnable,
        /// <summary>
        /// 当該値の変化によって、受信メッセージの受信信号生成処理が決定される。
        /// </summary>
        RxEvent,
        /// <summary>
        /// 当該値の変化によって、送信メッセージの送信処理が決定される。
        /// </summary>
        TxEvent,
    };
}
