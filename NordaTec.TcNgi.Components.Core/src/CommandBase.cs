/*
 * Base class for commands, holding a command ID, a client ID and the packet that
 * CommandController.Exec sends. Exec calls PreProcess before sending and OnReceive after the ack
 * has been stored in Packet.
 */
using System;
using System.Threading;

namespace NordaTec.TcNgi.Components.Core
{
    public abstract class CommandBase : ICommand
    {
        private UInt32 comId;

        private UInt32 clientId;

        private CommandPacket packet;//報送信用データ

        protected CommandBase(UInt32 id)
        {
            this.comId = id;
            this.clientId = 0;
            this.packet = new CommandPacket();
        }

        public UInt32 CommandId
        {
            get { return comId; }
            set { comId = value; }
        }

        public UInt32 ClientId
        {
            get { return clientId; }
            set { clientId = value; }
        }

        //クライアントID付コマンドID
        public UInt32 CommandId_ClientIdIncluded
        {
            // ORs the client ID in at bit 16. For example, comId 0x102 with clientId 3 gives
            // 0x30102; only client IDs 0 to 15 stay inside Cmd_ClientID_Mask.
            get { return (UInt32)((this.comId) | ((this.clientId) << (int)CommandIdentifier.Cmd_BitPosition_ClientID)); }
        }

        public CommandPacket Packet
        {
            get { return packet; }
            set { packet = value; }
        }

        public int Timeout
        {
            // The timeout lives in the packet, so assigning a new Packet also replaces the
            // timeout.
            get { return packet.TimeOut; }
            set { packet.TimeOut = value; }
        }

        public virtual void PreProcess()
        {
        }

        public virtual void OnReceive()
        {
        }
    }
}
