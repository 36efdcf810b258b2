/*
 * Holds the command ID constants and their bit masks. An ID keeps its command number in the low 16
 * bits and leaves bits 16 to 19 for a client ID, while some members also set bit 31 or bits 31 and
 * 30. No member uses bits 16 to 19, so CommandBase can OR a client ID into any of them without
 * clashing.
 */
using System;

namespace NordaTec.TcNgi.Components.Core
{
    public abstract class CommandIdentifier
    {
        protected CommandIdentifier()
        {
        }

        /// <summary>
        /// Command ID mask for attribute
        /// </summary>
        public static readonly uint Cmd_Attr_Mak = 0x80000000;

        /// <summary>
        /// Command ID mask for system code
        /// </summary>
        public static readonly uint Cmd_isSyscode = (uint)(0x1 << 30);

        /// <summary>
        /// Command ID mask for client ID
        /// </summary>
        public static readonly uint Cmd_ClientID_Mask = (uint)(0xF << 16);

        /// <summary>
        /// Command ID bit position for client ID 
        /// </summary>
        public static readonly int Cmd_BitPosition_ClientID = 16;

        [Flags]
        public enum Command : uint
        {
            /// <summary>
            /// This is 0x80000000 alone. It is the default ID in CommandHeader, EventHeader and
            /// EventHandlePacket, and EventController assigns it to mark a failed event read.
            /// </summary>
            Cmd_Invalid = 0x80000000,

            /* Test Daemon */
            Cmd_Test_Daemon = 0x80000000 | 0x101,

            /* Test Host */
            Cmd_Test_Target = 0x102,
            Cmd_Test_Event = 0x103,
            Cmd_Test_SharedMemory = 0x104,

            /* TestUtility */

            Cmd_Utility_ExecShellCommand = 0x80000000 | 0x201,
            Cmd_Utility_GetModuleType = 0x80000000 | 0x202,
            Cmd_Utility_ExecShellCommandEx = 0x80000000 | 0x203,
            Cmd_Utility_HealthCheck = 0x80000000 | 0x204,

            /* ModelAccess */

            Cmd_ModelAccess_SetExecMode = 0x301,
            Cmd_ModelAccess_GetExecMode = 0x302,
            Cmd_ModelAccess_SetTimerInterval = 0x303,
            /// <summary>
            /// Sets bits 31 and 30 (0xC0000000), so this ID is 0xC0002007; bits 16 to 19 stay clear
            /// for a client ID.
            /// </summary>
            Cmd_ModelAccess_RequestMonitorData = 0x80000000 | 0x40000000 | 0x2007,
            Cmd_ModelAccess_SetModelParamGroup = 0x80000000 | 0x40000000 | 0x2106,

            /// <summary>
            /// Same pattern: 0xC000220B here and 0xC000220C below.
            /// </summary>
            Cmd_ModelAccess_MonitorDataSizeList = 0x80000000 | 0x40000000 | 0x220B,
            Cmd_ModelAccess_GetModelParamGroup = 0x80000000 | 0x40000000 | 0x220C,

            /* Data Log */

            Cmd_DataLog_Regist = 0x401,
            Cmd_DataLog_Release = 0x402,
            Cmd_DataLog_Start = 0x403,
            Cmd_DataLog_Stop = 0x404,

            Cmd_DataLog_GetData = 0x405,
            Cmd_DataLog_GetInfo = 0x406,
            Cmd_DataLog_Refresh = 0x407,
            Cmd_DataLog_Reset = 0x408,
            Cmd_DataLog_TSReset = 0x409,

            /* IO Config */

            Cmd_IOCfg_RegisterInputData = 0x501,
            Cmd_IOCfg_ReleaseInputData = 0x502,
            Cmd_IOCfg_GetInputData = 0x503,
            Cmd_IOCfg_SetOutputData = 0x504,
            Cmd_IOCfg_SetElePhyOutputMode = 0x505,

            /* CAN */

            Cmd_CAN_BusReset = 0x601,
            Cmd_CAN_SetSendList = 0x602,
            Cmd_CAN_ExecSend = 0x603,
            Cmd_CAN_SetMonitorFilter = 0x604,
            Cmd_CAN_SetMonitorEnable = 0x605,
            Cmd_CAN_GetMonitorValues = 0x606,

            // Proxy
            Cmd_Proxy_Control = 0x80000000 | 0x701,
        }

        public enum CommandAck
        {
            /// <summary>
            /// Starts at 1, so 0 is not a valid ack code; the rest follow as Failed 2, InvalidCmd 3
            /// and InvalidParam 4.
            /// </summary>
            CmdAck_Success = 1,
            CmdAck_Failed,
            CmdAck_InvalidCmd,
            CmdAck_InvalidParam,
            /// <summary>
            /// The short names share the values above, so either spelling compares equal.
            /// </summary>
            Success = CmdAck_Success,
            Failed = CmdAck_Failed,
            InvalidCmd = CmdAck_InvalidCmd,
            InvalidParam = CmdAck_InvalidParam
        }
    }
}
