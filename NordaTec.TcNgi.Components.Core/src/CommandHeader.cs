/*
 * Defines the two 8-byte headers that CommandController writes and reads: a 32-bit ID followed by
 * a 32-bit byte count for the body that follows.
 */
using System;

namespace NordaTec.TcNgi.Components.Core
{
    [Serializable]
    public class CommandHeader
    {
        /// <summary>
        /// Starts as Cmd_Invalid (0x80000000) until a command sets its ID.
        /// </summary>
        private uint id = (uint)CommandIdentifier.Command.Cmd_Invalid;
        private Int32 size;

        public uint ComId
        {
            get { return id; }
            set { id = value; }
        }

        public Int32 ComSize
        {
            get { return size; }
            set { size = value; }
        }
    }

    [Serializable]
    public class CommandAckHeader
    {
        private uint id;
        private Int32 size;

        public uint AckId
        {
            get { return id; }
            set { id = value; }
        }

        public Int32 AckSize
        {
            get { return size; }
            set { size = value; }
        }
    }
}
