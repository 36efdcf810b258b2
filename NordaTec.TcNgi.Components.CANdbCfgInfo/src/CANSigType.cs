/*
 * Kind of entry a CAN full path names, with -1 for unknown. ArxmlCANFrameInfo.GetFrameInfo uses
 * ARXMLFrame's value 2 as its path-length threshold, so renumbering it changes that check.
 */
using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // CAN信号のフルパスタイプ
    public enum CANSigType : int
    {
        Unknown        = -1,             // 未知使用時はこちら
        CANDBMessage   =  0,             // CANDBファイルの場合はこちら
        CANDBSignal    =  1,             // CANDBファイルの場合はこちら
        ARXMLFrame     =  2,             // ARXMLファイルの場合はこちら
        ARXMLPdu       =  3,             // ARXMLファイルの場合はこちら
        ARXMLSignal    =  4,             // ARXMLファイルの場合はこちら
        ControlSignal  =  5,             // CAN制御信号
        Constant       =  6,             // 定数
    };
}
