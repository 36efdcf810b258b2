/*
 * Queries the device's data-log limits by sending a command with no payload. When the
 * acknowledgement has AckId 1, it decodes five unsigned 32-bit maxima from the reply and sets
 * Status to 0. For any other AckId, Status stays -1 and every limit property reads 0.
 */
using System;

namespace NordaTec.TcNgi.Components.DataLog
{
    internal class CommandDataLogGetInfo : Core.CommandBase
    {
        private int status;

        private uint idMax;
        private uint itemMax;
        private uint preTriggerPointMax;
        private uint storagePointMax;
        private uint repeatCountMax;

        internal CommandDataLogGetInfo() : base(0x00000406)
        {
            this.status = -1;
        }

        public override void PreProcess()
        {

            this.Packet.ComHeader.ComId = this.CommandId;
            // No payload: the request is identified by its command id alone.
            this.Packet.ComHeader.ComSize = 0;

            return;
        }

        public override void OnReceive()
        {
                if (Packet.AckHeader.AckId == 1)
                {
                    this.status = 0;
                    // The reply holds five consecutive 4-byte values at offsets 0, 4, 8, 12 and
                    // 16, so it must be at least 20 bytes long or BitConverter throws.
                    this.idMax = BitConverter.ToUInt32(this.Packet.AckMessage, 0);
                    this.itemMax = BitConverter.ToUInt32(this.Packet.AckMessage, 4);
                    this.preTriggerPointMax = BitConverter.ToUInt32(this.Packet.AckMessage, 8);
                    this.storagePointMax = BitConverter.ToUInt32(this.Packet.AckMessage, 12);
                    this.repeatCountMax = BitConverter.ToUInt32(this.Packet.AckMessage, 16);
                }
            }

        internal int Status
            { get { return this.status; } }

        internal uint IdMax
            { get { return this.idMax; } }

        internal uint ItemMax
            { get { return this.itemMax; } }

        internal uint PreTriggerPointMax
            { get { return this.preTriggerPointMax; } }

        internal uint StoragePointMax
            { get { return this.storagePointMax; } }

        internal uint RepeatCountMax
            { get { return this.repeatCountMax; } }
    }
}
