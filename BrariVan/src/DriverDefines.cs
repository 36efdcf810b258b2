using TorveVia.Interface.Enum.MAPort;

namespace BrariVan
{
    /// <summary>
    /// Slots of the CAN db parameter blocks: message slots as CANdbCfgBinFileAccessor.CANMsgParamVer2,
    /// signal slots as CANSigParam (offsets from the block's PrmOffset).
    /// </summary>
    internal static class CANdbParam
    {
        internal const int IDX_FORMAT = 0;
        internal const int IDX_CANID = 1;
        internal const int IDX_LENGTH = 2;
        internal const int IDX_CYCLETIME = 3;
        internal const int IDX_USERCALCV = 4;
        internal const int IDX_TXEANABLE = 5;
        internal const int IDX_TXDELAY = 6;

        internal const int IDX_STARTBIT = 0;
        internal const int IDX_BITCOUNT = 1;
        internal const int IDX_BITLENGTH = IDX_BITCOUNT;
        internal const int IDX_BYTEORDER = 2;
        internal const int IDX_VALUETYPE = 3;
        internal const int IDX_INITIALVALUE = 4;
        internal const int IDX_MIN = 7;
        internal const int IDX_MAX = 8;
        internal const int IDX_MULTIPLEXERTYPE = 9;
        internal const int IDX_MULTIPLEXERVALUE = 10;
        internal const int IDX_SIGUSERCALCV = 11;
    }

    /// <summary>Direction byte of a CAN event key.</summary>
    internal enum TxRxID : byte
    {
        Tx = 1,
        Rx = 2,
        RxTxErr = 0xFF,
    }

    /// <summary>Event types of the data engine's NotifyChanged payload (element 1).</summary>
    internal static class DataEngineNotifyEventTypeDefine
    {
        internal const int NotifyEventAck = 0;
        internal const int NotifyData = 1;
        internal const int NotifySampling = 2;
        internal const int NotifyEvent = 3;
        internal const int NotifyDStorStore = 4;
        internal const int NotifyDstorClear = 5;
        internal const int NotifyDstorReset = 6;
    }

    /// <summary>Results of the data-log manager calls (negative: error).</summary>
    internal static class TcNgiDatalogErrorManager
    {
        internal const int K_OK = 0;
    }

    /// <summary>Data-log manager mode names of the view.</summary>
    internal static class TcNgiDataLogMode
    {
        internal const ModeEnum configuration = ModeEnum.Design;
    }

    /// <summary>Modes of MainThread.SetupDataLogEvent (see MainForm.M_threadMain_SetupDataLogEvent).</summary>
    internal enum SetupDataLogArgs
    {
        SetupPre = 0,
        CancelPre = 1,
    }

    /// <summary>Value written to the watchdog channel.</summary>
    internal enum DriverWatchDog
    {
        Reset = 0,
    }

    /// <summary>Signal/parameter kinds of a setting, as Model.Map.eRemoteType numbers them.</summary>
    internal enum eSignalTypeForOdx
    {
        Signal = Model.Map.eRemoteType.Signal,
        Parameter = Model.Map.eRemoteType.Parameter,
    }

    /// <summary>Target port of the real-time API.</summary>
    internal enum DevPortNumberEnum
    {
        API_RTX = TargetPortEnum.eCalneNix,
    }
}
