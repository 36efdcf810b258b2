/*
 * Send and receive direction of a CAN message; CANDirectionTx and CANDirectionRx are aliases with
 * the same values as Tx and Rx.
 */
using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // CANメッセージの送受タイプ
    public enum CANDirection : int
    {
        Unknown = 0,
        Tx      = 1,
        Rx      = 2,
        TxRx    = 3,        // ASWがPortを使った送受信CAN PDU を使用することができる Arxmlで使用
        CANDirectionTx = Tx,
        CANDirectionRx = Rx,
    };
}
