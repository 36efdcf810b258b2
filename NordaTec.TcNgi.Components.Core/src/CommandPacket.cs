/*
 * Describes one command exchange: the outgoing header and body, the ack header and body that
 * CommandController fills in, and a timeout in milliseconds. The timeout is both sent to the host
 * and used for the ack header read.
 */
using System;

namespace NordaTec.TcNgi.Components.Core
{
    public class CommandPacket
    {
        /// <summary>
        /// Static and not readonly, so changing it affects only packets built afterwards.
        /// </summary>
        private static int K_Default_TimeOut = 5000;

        private CommandHeader comHeader;
        private byte[] comMsg;

        private CommandAckHeader ackHeader;
        private byte[] ackMsg;

        private int timeOut;

        public CommandPacket()
        {
            this.comHeader = new CommandHeader();
            // Empty arrays let a command with ComSize 0 be sent without setting a body.
            this.comMsg = new byte[0];

            this.ackHeader = new CommandAckHeader();
            this.ackMsg = new byte[0];

            this.timeOut = K_Default_TimeOut;
        }

        public CommandHeader ComHeader
        {
            get { return this.comHeader; }
            set { this.comHeader = value; }
        }

        public Byte[] ComMessage
        {
            get { return this.comMsg; }
            set
            {
                this.comMsg = new Byte[value.Length];
                // Keeps the caller's array itself, so later changes to that array show up in the
                // packet.
                this.comMsg = value;
            }
        }

        public CommandAckHeader AckHeader
        {
            get { return this.ackHeader; }
            set { this.ackHeader = value; }
        }

        public Byte[] AckMessage
        {
            get { return this.ackMsg; }
            set
            {
                this.ackMsg = new Byte[value.Length];
                this.ackMsg = value;
            }
        }

        public int TimeOut
        {
            get { return this.timeOut; }
            set { this.timeOut = value; }
        }
    }
}
