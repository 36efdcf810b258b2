using System;
using System.Collections.Generic;
using System.Text;
using NordaTec.TcNgi.Components.Core;
using NordaTec.TcNgi.Components.CANdbCfgInfo;

namespace NordaTec.TcNgi.Components.CANMonitor
{
    /// <summary>
    /// Set Monitor Enable Command Class
    /// </summary>
    internal class CommandSetMonitorEnable : CommandBase
    {
        private bool monitorEnable;     // CAN Monitor Enable
        private int cmdError;           // Error for Command Process

        /// <summary>
        /// Command Error
        /// </summary>
        internal int Error { get { return cmdError; } }

        #region General Process
        /// <summary>
        /// Constructor
        /// </summary>
        internal CommandSetMonitorEnable(bool enable)
            : base(0x00000605)
        {
            monitorEnable = enable;
        }

        /// <summary>
        /// Pre Process
        /// </summary>
        public override void PreProcess()
        {
            CommandHeader comHeader = this.Packet.ComHeader;

            // --- command header --- //
            comHeader.ComId = this.CommandId;

            // --- command message --- //

            // Get Message Size
            int comMsgSize = GetSize();
            comHeader.ComSize = comMsgSize;

            // Set command message
            this.Packet.ComMessage = GetMessage(comMsgSize);
        }

        /// <summary>
        /// On Receive
        /// </summary>
        public override void OnReceive()
        {
            // --- acknowledge --- //
            if (Packet.AckHeader.AckId == 1)
            {
                // Only AckId 1 counts as success; any other acknowledgement gives -1.
                cmdError = 0;
            }
            else
            {
                cmdError = -1;
            }
        }
        #endregion

        #region Local Process
        /// <summary>
        /// Get Message Size
        /// </summary>
        private int GetSize()
        {
            // The request is a single 4-byte integer: 1 to enable monitoring, 0 to disable it.
            return 4;   // CAN Monitor Enable
        }

        /// <summary>
        /// Get Message
        /// </summary>
        /// <param name="size">Message Size</param>
        private byte[] GetMessage(int size)
        {
            byte[] comMsg = new byte[size];
            int comMsgPtr = 0;  // Command Message Buffer Position
            int enable = 0;     // Monitor Enable

            // CAN Monitor Enable
            if (monitorEnable)
            {
                enable = 1;
            }
            BitConverter.GetBytes(enable).CopyTo(comMsg, comMsgPtr);        comMsgPtr += 4;

            return comMsg;
        }
        #endregion
    }
}
