/*
 * Receives the target's data log stop notification, reads the log id from the first four bytes of
 * the message, and passes the id to the handler supplied by DataLogClient. The base constructor
 * binds the object to the DataLogStop message type.
 */
using System;
using NordaTec.TcNgi.Components.Core;

namespace NordaTec.TcNgi.Components.DataLog
{
    internal class EventDataLogStop : EventBase    
    {
        private StopOnReceiveEvent stopEventHandler;

        internal EventDataLogStop(StopOnReceiveEvent handler)
            : base((UInt32)MessageType.DataLogStop)
        {
            stopEventHandler += handler;
        }

        public override void OnReceive()
        {
            // int32型、int64型、double型はlittle endianの順番で格納されている。
            Int32 logId = BitConverter.ToInt32(Packet.EventMessage, 0);

            //イベントハンドラを呼び出す
            if (stopEventHandler != null)
            {
                stopEventHandler(logId);
            }
        }
    }
}
