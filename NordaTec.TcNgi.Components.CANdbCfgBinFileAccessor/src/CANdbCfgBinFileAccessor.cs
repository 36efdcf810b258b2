/*
 * Enumerations index each CAN message and signal parameter, with message layouts in two versions;
 * each PrmCount counts the entries listed before it.
 */
using NordaTec.TcNgi.Components.CANdbCfgInfo;
using System;
namespace NordaTec.TcNgi.Components.CANdbCfgBinFileAccessor
{
    // CAN 기능 항목 수정 / 추가로 인하여 CANdb 모듈 Ver.2 정보 추가
    #region Definition of CAN Message Parameters Ver.1
    public enum CANMsgParamVer1
    {
        Format = 0,
        ID,
        DLC,
        Cycle,
        UserDefCalcEnable,
        TxEnable,
        /// <summary>
        /// Implicitly 6, one past TxEnable at 5.
        /// </summary>
        PrmCount,
        PrmOffset = 32
    }
    #endregion

    #region Definition of CAN Message Parameters Ver.2
    public enum CANMsgParamVer2
    {
        /// <summary>
        /// Ver.2 keeps Ver.1's indexes 0 to 5 and adds TxDelay at 6, so its PrmCount becomes 7.
        /// </summary>
        TxDelay = 6, 
        PrmCount,
        PrmOffset = 32
    }
    #endregion
    
    public enum CANSigParam
    {
        StartBit = 0,
        BitCount,
        ByteOrder,
        ValueType,
        InitValue,
        Factor,
        Offset,
        Min,
        Max,
        MultiplexerType,
        MultiplexValue,
        UserDefCalcEnable,
        Manual,
        Switch,
        Operation,
        ValueTableIdx,
        /// <summary>
        /// Implicitly 16, one past ValueTableIdx at 15.
        /// </summary>
        PrmCount,
        PrmOffset = 64
    }

}
