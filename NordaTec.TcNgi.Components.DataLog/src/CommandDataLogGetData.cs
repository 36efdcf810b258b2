/*
 * Requests the recorded data of one log. PreProcess puts the log id into the outgoing packet as a
 * 4-byte message. OnReceive keeps the acknowledgement bytes as Data, but only when AckId is 1.
 */
using System;

namespace NordaTec.TcNgi.Components.DataLog
{
    internal class CommandDataLogGetData : Core.CommandBase
    {
        private int logId;
        private int status;
        private byte[] data;

        internal CommandDataLogGetData(int logId) : base(0x00000405)
        {
            this.logId = logId;
            // -1 means no successful acknowledgement has arrived yet; only AckId 1 changes it to
            // 0, and Data stays null until then.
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
                    this.data = this.Packet.AckMessage;
                }
            }

        internal int Status
            { get { return this.status; } }

        internal byte[] Data
            { get { return this.data; } }
    }
}
