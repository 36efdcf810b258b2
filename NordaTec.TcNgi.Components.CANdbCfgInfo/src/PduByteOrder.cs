/*
 * Signal byte order: Intel (little-endian) is 0 and Motorola (big-endian) is 1.
 */
using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // 信号のデータ体系
    // PduByteOrder編集で使用
    public enum PduByteOrder : int
    {
        Intel       = 0,       // Intel
        Motorola    = 1,       // Motorola
    };
}
