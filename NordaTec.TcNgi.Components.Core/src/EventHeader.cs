/*
 * Header of a received event: a 32-bit ID, which may carry a client ID, and a body size.
 */
using System;

namespace NordaTec.TcNgi.Components.Core
{
    [Serializable]
    public class EventHeader
    {
        private UInt32 id = (UInt32)CommandIdentifier.Command.Cmd_Invalid;

        private Int32 size;

        public UInt32 EventtId
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public UInt32 EventtId_WithoutClientId
        {
            // Clears bits 16 to 19, so 0x80030401 becomes 0x80000401.
            get { return (this.id) & ~(UInt32)(CommandIdentifier.Cmd_ClientID_Mask); }
        }

        public Int32 EventSize
        {
            get { return this.size; }
            set { this.size = value; }
        }
    }
}
