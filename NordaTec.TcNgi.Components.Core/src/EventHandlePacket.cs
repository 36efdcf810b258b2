/*
 * Defines the internal message that tells the host to send, or stop sending, one event ID;
 * EventController writes it as 8 bytes.
 */
using System;

namespace NordaTec.TcNgi.Components.Core
{
    enum EventHandleMode
    {
        NotHandle,
        Handle,
    }

    class EventHandlePacket
    {
        private UInt32 id;
        private EventHandleMode handleMode;

        internal EventHandlePacket()
        {
            // Defaults to Cmd_Invalid and NotHandle; SendEventHandles overwrites both before each
            // send.
            this.id = (UInt32)CommandIdentifier.Command.Cmd_Invalid;
            this.handleMode = EventHandleMode.NotHandle;
        }

        internal EventHandlePacket(UInt32 eventId, EventHandleMode mode)
        {
            this.id = eventId;
            this.handleMode = mode;
        }

        internal UInt32 Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        internal EventHandleMode HandleMode
        {
            get { return this.handleMode; }
            set { this.handleMode = value; }
        }
    }
}
