/*
 * Holds one received event's header and body; ReceiveEvent fills a fresh one on each pass of the
 * loop.
 */
using System;

namespace NordaTec.TcNgi.Components.Core
{
    public class EventPacket
    {
        EventHeader evtHeader;
        byte[] evtMsg;

        public EventPacket()
        {
            this.evtHeader = new EventHeader();
            this.evtMsg = new byte[0];
        }

        public EventHeader EventHeader
        {
            get { return evtHeader; }
            set { evtHeader = value; }
        }

        public Byte[] EventMessage
        {
            get { return evtMsg; }
            set
            {
                evtMsg = new Byte[value.Length];
                // Stores the given array itself, not a copy.
                evtMsg = value;
            }
        }
    }
}
