/*
 * Holds the event ID constants, laid out like command IDs: the event number in the low 16 bits,
 * bit 31 on some members, and bits 16 to 19 left free for a client ID.
 */
using System;
using System.Collections.Generic;


namespace NordaTec.TcNgi.Components.Core
{
    /// <summary>
    /// The definition of an event ID. 
    /// The event ID is uniquely defined.
    /// BitNOT operation in an client ID mask defines the event ID.
    /// </summary>
    public abstract class EventIdentifier
    {
        /// <summary>
        /// EventHeader clears client bits with CommandIdentifier.Cmd_ClientID_Mask rather than
        /// Evt_ClientID_Mask, so both masks must keep the same value, 0x000F0000.
        /// </summary>
        protected EventIdentifier()
        {
        }

        /// <summary>
        /// Event ID mask for attribute
        /// </summary>
        public static readonly uint Evt_Attr_Mask = 0x80000000;

        /// <summary>
        /// Event ID mask for client ID
        /// </summary>
        public static readonly uint Evt_ClientID_Mask = (uint)(0xF << 16);

        /// <summary>
        /// Event ID bit position for client ID 
        /// </summary>
        public static readonly int Evt_BitPosition_ClientID = 16;

        /// <summary>
        /// List of Event ID masks
        /// </summary>
        [Flags]
        public enum Event : uint
        {
            /* Test Daemons */
            Evt_Invalid = 0x80000000,

            /// <summary>
            /// Evt_Invalid equals Command.Cmd_Invalid, the ID EventController gives a failed read,
            /// so an event registered with Evt_Invalid is called on each such failure.
            /// </summary>
            Evt_Test_Daemon = 0x80000000 | 0x101,

            /* Test Host */
            Evt_Test_Host = 0x102,

            /* TestUtility */
            Evt_Utility_ChangeModule = 0x201,
            Evt_Utility_SetErrorStatus = 0x202,

            /* ModelAccess */

            Evt_ModelAccess_ModelStart = 0x301,
            Evt_ModelAccess_ModelTerm = 0x302,
            /// <summary>
            /// The only ModelAccess event with bit 31 set, giving 0x80000303.
            /// </summary>
            Evt_ModelAccess_Cleanup = 0x80000000 | 0x303,

            Evt_ModelAccess_ParamUpdate = 0x304,

            /* Data Log */
            Evt_DataLog_Update = 0x401,
            Evt_DataLog_Start = 0x402,
            Evt_DataLog_Stop = 0x403,

            /* IO Config */
            Evt_IOCfg_Error = 0x501,
            Evt_IOCfg_NoFile = 0x502,

            /* CAN */
            Evt_CAN_NotifyError = 0x601,
            Evt_CAN_UpdateStatus = 0x602,
            Evt_CAN_UpdateData = 0x603,
            Evt_CAN_UpdateParam = 0x604,
        }
    }
}
