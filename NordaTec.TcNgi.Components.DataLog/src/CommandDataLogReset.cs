/*
 * Sends a reset request with an empty message that carries no log id; Status stays -1 until an
 * acknowledgement with AckId 1 sets it to 0.
 */
namespace NordaTec.TcNgi.Components.DataLog
{
    internal class CommandDataLogReset : Core.CommandBase
    {
        private int status;

        internal CommandDataLogReset() : base(0x00000408)
        {
            this.status = -1;
        }

        public override void PreProcess()
        {

            this.Packet.ComHeader.ComId = this.CommandId;
            this.Packet.ComHeader.ComSize = 0;

            return;
        }

        public override void OnReceive()
        {
                if (Packet.AckHeader.AckId == 1)
                {
                    this.status = 0;
                }
            }

        internal int Status
            { get { return this.status; } }
    }
}
