/*
 * Sends an 8-byte request holding a log id followed by a 0/1 flag, and maps the acknowledgement to
 * Status: AckId 1 gives 0, AckId 3 gives 1, and any other value leaves -1.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.DataLog
{
    internal class CommandDataLogTSReset : Core.CommandBase
    {
        private int logId;
        private uint tsReset;
        private int status;

        internal CommandDataLogTSReset(int logId, bool TSReset) : base(0x00000409)
        {
            this.logId = logId;
            // The bool is sent as a 4-byte unsigned value, 1 for true and 0 for false.
            this.tsReset = 0;
            if (TSReset) { this.tsReset = 1; }

            this.status = -1;
        }

        public override void PreProcess()
        {
            // The log id fills bytes 0–3 and the flag fills bytes 4–7, which matches the ComSize
            // of 8.
            byte[] comMessage = new byte[8];
            int offset = 0;

            BitConverter.GetBytes(this.logId).CopyTo(comMessage, offset); offset += 4;
            BitConverter.GetBytes(this.tsReset).CopyTo(comMessage, offset); offset += 4;

            this.Packet.ComHeader.ComId = this.CommandId;
            this.Packet.ComHeader.ComSize = 8;
            this.Packet.ComMessage = comMessage;

            return;
        }

        public override void OnReceive()
        {
                if (Packet.AckHeader.AckId == 1)
                {
                    this.status = 0;
                }
                else if (Packet.AckHeader.AckId == 3)
                {
                    this.status = 1;
                }
            }

        internal int LogId
            { get { return this.logId; } }

        internal int Status
            { get { return this.status; } }
    }
}
