/*
 * Base class for events that EventController matches by EventId against incoming IDs with the
 * client bits cleared. The receive thread stores the received packet in Packet before calling
 * OnReceive.
 */
using System;

namespace NordaTec.TcNgi.Components.Core
{
    public abstract class EventBase : IEvent
    {
        private uint eventId;
        /// <summary>
        /// Not compared when EventController matches incoming events.
        /// </summary>
        private uint clientId;

        private EventPacket packet;

        protected EventBase(UInt32 id)
        {
            this.eventId = id;
            this.clientId = 0;
            this.packet = new EventPacket();
        }

        public uint EventId
        {
            get { return eventId; }
            set { eventId = value; }
        }

        public uint ClientId
        {
            get { return clientId; }
            set { clientId = value; }
        }

        public EventPacket Packet
        {
            get { return packet; }
            set { packet = value; }
        }

        public virtual void OnReceive()
        {
        }
    }
}
