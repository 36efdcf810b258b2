using System;
using NordaTec.TcNgi.Components.Core;

namespace NordaTec.TcNgi.Components.CANMonitor
{
    /// <summary>
    /// CAN Update Message Event Class
    /// </summary>
    internal class EventCanUpdateParam : EventBase
    {
        private UpdateParamOnReceiveEvent eventHandler;            //!< Event Handler

        /// <summary>
        /// Event Handler Definition : CAN UpdateMessage Event
        /// </summary>
        internal event UpdateParamOnReceiveEvent UpdateParamOnReceiveEventHandler
        {
            add { eventHandler += value; }
            remove { eventHandler -= value; }
        }

        #region General Event Process

        /// <summary>
        /// Constructor
        /// </summary>
        internal EventCanUpdateParam()
            : base(0x00000604)
        { }

        /// <summary>
        /// On Receive
        /// </summary>
        public override void OnReceive()
        {
            // Callback
            if (eventHandler == null)
            {
                // With no handler the message is not parsed at all.
                return; // Not Set callback procedure then Event Cancelled
            }

            // Save
            byte [] eventMsg = Packet.EventMessage;
            int eventMsgPtr = 0; // Event Message Buffer Position

            // Parameter Index Data
            int prmIndex = 0;
            // The message must hold at least 12 bytes: a 4-byte parameter index followed by an
            // 8-byte double value.
            prmIndex = BitConverter.ToInt32(eventMsg, eventMsgPtr); eventMsgPtr += 4;

            // Parameter Data
            double prmValue = 0;
            prmValue = BitConverter.ToDouble(eventMsg, eventMsgPtr); eventMsgPtr += 8;

            eventHandler(prmIndex, prmValue);
        }
        #endregion
    }
}
