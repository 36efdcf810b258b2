/*
 * Receives the target's data log start notification, reads the log id from the first four bytes of
 * the message, and passes the id to the handler supplied by DataLogClient. The base constructor
 * binds the object to the DataLogStart message type.
 */
using System;
using NordaTec.TcNgi.Components.Core;

namespace NordaTec.TcNgi.Components.DataLog
{
    internal class EventDataLogStart : EventBase
    {
        private StartOnReceiveEvent startEventHandler;

        internal EventDataLogStart(StartOnReceiveEvent handler)
            : base((UInt32)MessageType.DataLogStart)
        {
            startEventHandler += handler;
        }

        public override void OnReceive()
        {
            // int32型、int64型、double型はlittle endianの順番で格納されている。
            Int32 logId = BitConverter.ToInt32(Packet.EventMessage, 0);

            //イベントハンドラを呼び出す
            if (startEventHandler != null)
            {
                startEventHandler(logId);
            }
        }
    }
}
