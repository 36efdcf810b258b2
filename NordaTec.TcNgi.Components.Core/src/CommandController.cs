/*
 * Sends commands over a TCP connection on port 50101 and waits for each reply, one exchange at a
 * time. Exec runs the command's PreProcess, then, under comLock, writes the header, body and
 * timeout and reads the ack back into the same packet, and finally runs OnReceive. The lock keeps
 * one thread's request and reply from interleaving with another thread's on the shared socket.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Net;

namespace NordaTec.TcNgi.Components.Core
{
    public class CommandController
    {
        private const int comPort = 50101;
        private ClientSocket client;
        private object comLock;

        /// <summary>
        /// constructor
        /// </summary>
        public CommandController()
        {
            this.client = new ClientSocket();
            this.comLock = new object();
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~CommandController()
        {
        }

        /// <summary>
        /// connect internalSystem with ip-address.
        /// </summary>
        /// <param name="address"></param>
        public void Connect(IPAddress address)
        {
            this.client.Connect(address, comPort);
        }

        /// <summary>
        /// Disconnect connection between clients.
        /// </summary>
        public void DisConnect()
        {
            this.client.DisConnect();
        }

        /// <summary>
        /// execute command.
        /// </summary>
        public void Exec(ICommand command)
        {
            // A command not derived from CommandBase throws InvalidCastException here, before
            // PreProcess runs.
            CommandBase comBase = (CommandBase)command;

            command.PreProcess();

            lock (this.comLock)
            {
                SendCommand(comBase.Packet);

                ReceiveAck(comBase.Packet);
            }

            // Runs outside the lock, so a slow OnReceive does not hold up other threads' commands;
            // it is skipped if sending or receiving throws.
            command.OnReceive();
        }

        public bool Connected
        {
            get { return this.client.Connected; }
        }

        private void SendCommand(CommandPacket packet)
        {
            Byte[] headerBytes = new Byte[8];

            // The header is the 32-bit ComHeader.ComId followed by the 32-bit body size, in the
            // host's byte order as BitConverter gives it.
            BitConverter.GetBytes(packet.ComHeader.ComId).CopyTo(headerBytes, 0);
            BitConverter.GetBytes(packet.ComHeader.ComSize).CopyTo(headerBytes, 4);

            this.client.Send(headerBytes, headerBytes.Length);
            // Sends exactly ComSize bytes of ComMessage; a ComSize larger than the array makes
            // Write throw.
            this.client.Send(packet.ComMessage, packet.ComHeader.ComSize);

            //最後にタイムアウト時間を送信
            byte[] timeOutBytes = new Byte[4];
            BitConverter.GetBytes(packet.TimeOut).CopyTo(timeOutBytes, 0);
            this.client.Send(timeOutBytes, 4);
        }

        private void ReceiveAck(CommandPacket packet)
        {
            Byte[] headerBytes = new Byte[8];

            // Only this header read uses the packet's timeout, which is 5000 ms by default.
            this.client.Receive(headerBytes, headerBytes.Length, packet.TimeOut);
            packet.AckHeader.AckId = (uint)BitConverter.ToInt32(headerBytes, 0);
            packet.AckHeader.AckSize = BitConverter.ToInt32(headerBytes, 4);

            // A negative AckSize makes this allocation throw OverflowException.
            byte[] ackMessage = new Byte[packet.AckHeader.AckSize];
            //ackのタイムアウト検出は無効
            client.Receive(ackMessage, packet.AckHeader.AckSize, -1);
            packet.AckMessage = ackMessage;
        }
    }
}
