/*
 * Releases a registered log by sending its 4-byte id. Status changes from -1 to 0 only when the
 * acknowledgement has AckId 1, and LogId returns the id that was sent.
 */
using System;

namespace NordaTec.TcNgi.Components.DataLog
{
    internal class CommandDataLogRelease : Core.CommandBase
    {
        private int logId;
        private int status;

        internal CommandDataLogRelease(int logId) : base(0x00000402)
        {
            this.logId = logId;
            // Stays -1 until a successful acknowledgement arrives.
            this.status = -1;
        }

        public override void PreProcess()
        {

            this.Packet.ComHeader.ComId = this.CommandId;
            this.Packet.ComHeader.ComSize = 4;
            this.Packet.ComMessage = BitConverter.GetBytes(logId);

            return;
        }

        public override void OnReceive()
        {
                if (Packet.AckHeader.AckId == 1)
                {
                    this.status = 0;
                }
            }

        internal int LogId
            { get { return this.logId; } }

        internal int Status
            { get { return this.status; } }
    }
}
