/*
 * Polls the state of one log by sending its id. On AckId 1 it decodes two flags and two 64-bit
 * counters from the reply and sets Status to 0; for any other AckId, Status stays -1 and the
 * values keep their defaults.
 */
using System;

namespace NordaTec.TcNgi.Components.DataLog
{
    internal class CommandDataLogRefresh : Core.CommandBase
    {
        private int logId;
        private bool logging;
        private bool update;
        private ulong updatedCount;
        private ulong bufefrOverCount;
        private int status;

        internal CommandDataLogRefresh(int logId) : base(0x00000407)
        {
            this.logId = logId;
            this.status = -1;
        }

        public override void PreProcess()
        {

            this.Packet.ComHeader.ComId = this.CommandId;
            // The message is only the 4-byte log id.
            this.Packet.ComHeader.ComSize = 4;
            this.Packet.ComMessage = BitConverter.GetBytes(logId);

            return;
        }

        public override void OnReceive()
        {
                if (Packet.AckHeader.AckId == 1)
                {
                    this.status = 0;
                    // Layout read here: a flag at byte 0, a flag at byte 2, and counters at bytes
                    // 4 and 12, so the reply needs at least 20 bytes; ToBoolean treats any nonzero
                    // byte as true.
                    this.logging = BitConverter.ToBoolean(this.Packet.AckMessage, 0);
                    this.update = BitConverter.ToBoolean(this.Packet.AckMessage, 2);
                    this.updatedCount = BitConverter.ToUInt64(this.Packet.AckMessage, 4);
                    this.bufefrOverCount = BitConverter.ToUInt64(this.Packet.AckMessage, 12);
                }
            }

        internal int Status
            { get { return this.status; } }
            
        internal bool IsLogging
            { get { return this.logging; } }

        internal bool IsUpdate
            { get { return this.update; } }

        internal ulong UpdatedCount
            { get { return this.updatedCount; } }

        internal ulong BufefrOverCount
            { get { return this.bufefrOverCount; } }
    }
}
