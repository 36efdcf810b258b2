/*
 * Wraps one TcpClient with blocking writes and reads that return only once exactly the requested
 * number of bytes has arrived. CommandController and EventController each own one. Connect
 * replaces the client object every time, so the one built in the constructor only lets Connected
 * and DisConnect be called before any connect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Net;

namespace NordaTec.TcNgi.Components.Core
{
    class ClientSocket
    {

        private TcpClient client;

        internal ClientSocket()
        {
            this.client = new TcpClient();
        }
        ~ClientSocket()
        {
            this.client = null;
        }

        internal void Connect(IPAddress address, int port)
        {
            this.client = new TcpClient();
            this.client.Connect(address, port);
            // Turns off Nagle's algorithm, so the small header and timeout writes go out at once
            // instead of being batched.
            this.client.NoDelay = true;

            // for detect disconnect
            byte[] inValue = new byte[3 * 4];
            BitConverter.GetBytes((UInt32)1).CopyTo(inValue, 0);     // on/off
            BitConverter.GetBytes((UInt32)1800000).CopyTo(inValue, 4);  // keepalive interval
            BitConverter.GetBytes((UInt32)1000 * 10).CopyTo(inValue, 8); // keepalive retry interval
            // The 12 bytes are read as three millisecond values: the on flag, the idle time before
            // the first probe and the gap between probes. Here that is 30 minutes idle and then
            // probes 10 seconds apart, so a dead peer eventually makes a blocked read fail.
            this.client.Client.IOControl(IOControlCode.KeepAliveValues, inValue, null );
        }

        internal void DisConnect()
        {
            if (this.client.Connected)
            {
                this.client.GetStream().Close();
                this.client.Close();
            }
        }

        internal void Receive(Byte[] message, int size, int timeout)
        {
            int m_size = size;
            int receiveSize;
            int offset = 0;

            NetworkStream stream = this.client.GetStream();
            // With -1 the read waits forever; when a timeout runs out, Read throws an IOException.
            stream.ReadTimeout = timeout;

            // Read may return fewer bytes than asked. For example, asking for 8 and getting 5
            // moves offset to 5, and the next pass asks for the last 3.
            while (m_size > 0)
            {
                receiveSize = stream.Read(message, offset, m_size);
                if (receiveSize == 0)
                {
                    // A Read returning 0 means the peer closed the stream before size bytes
                    // arrived.
                    throw new System.Net.Sockets.SocketException();
                }
                offset += receiveSize;
                m_size -= receiveSize;
            }
        }

        internal void Send(Byte[] message, int size)
        {
            this.client.GetStream().Write(message, 0, size);
        }

        internal bool Connected
        {
            get { return this.client.Connected; }
        }
    }
}
