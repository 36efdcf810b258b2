using System;
using System.Collections.Generic;
using System.Text;
using NordaTec.TcNgi.Components.Core;
using NordaTec.TcNgi.Components.CANdbCfgInfo;

namespace NordaTec.TcNgi.Components.CANMonitor
{
    /// <summary>
    /// Get Monitor Data Values Command Class
    /// </summary>
    internal class CommandGetMonitorValues : CommandBase
    {
        private MonitorInfo [] monitorInfo; //!< Monitor Information Structure Array
        private int cmdError;               //!< Error for Command Process

        /// <summary>
        /// Parameter Definition
        /// </summary>
        internal MonitorInfo [] MonitorValues
        {
            get { return monitorInfo; }
        }

        /// <summary>
        /// Command Error
        /// </summary>
        internal int Error { get { return cmdError; } }

        #region General Process
        /// <summary>
        /// Constructor
        /// </summary>
        internal CommandGetMonitorValues(MonitorInfo [] monitorValues)
            : base(0x00000606)
        {
            // The command works on its own copy of the array, so the caller's array changes only
            // when the result is copied back.
            monitorInfo = new MonitorInfo[monitorValues.Length];
            monitorValues.CopyTo(monitorInfo, 0);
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
                // Save
                byte[] ackMsg = Packet.AckMessage;
                int ackMsgPtr = 0;  // Acknowledge Message Buffer Position
                int monitorInfoNum = 0;   // Monitor Index Num

                // Monitor Index Num
                monitorInfoNum = BitConverter.ToInt32(ackMsg, ackMsgPtr);      ackMsgPtr += 4;
                // The count is rejected when it is negative, larger than the number of requested
                // entries, or needs more than the bytes that follow (8 per value).
                if (monitorInfoNum < 0
                    || monitorInfoNum > monitorInfo.Length
                    || monitorInfoNum > (ackMsg.Length - ackMsgPtr) / 8)
                {
                    cmdError = -1;
                    return;
                }

                // Monitor Data
                for (int i = 0; i < monitorInfoNum; i++)
                {
                    // Values are written in request order; entries past the returned count keep
                    // the values they had before.
                    monitorInfo[i].value = BitConverter.ToDouble(ackMsg, ackMsgPtr);      ackMsgPtr += 8;
                }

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
            // The request is a 4-byte count followed by one 4-byte index per entry, e.g. 3 entries
            // give 16 bytes.
            return (4                       // Monitor Index Num
                    + (4 * monitorInfo.Length));  // Monitor Index
        }

        /// <summary>
        /// Get Message
        /// </summary>
        /// <param name="size">Message Size</param>
        private byte[] GetMessage(int size)
        {
            byte[] comMsg = new byte[size];
            int comMsgPtr = 0;  // Command Message Buffer Position
            int monitorInfoNum = monitorInfo.Length;     // Monitor Index Num
            int index = 0;

            // Monitor Item Num
            BitConverter.GetBytes(monitorInfoNum).CopyTo(comMsg, comMsgPtr);   comMsgPtr += 4;

            // Monitor Index
            for (index = 0; index < monitorInfoNum; index++)
            {
                BitConverter.GetBytes(monitorInfo[index].index).CopyTo(comMsg, comMsgPtr);   comMsgPtr += 4;
            }

            return comMsg;
        }
        #endregion
    }
}
