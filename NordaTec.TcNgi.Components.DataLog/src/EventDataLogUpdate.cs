/*
 * Receives the data log update notification and unpacks its fixed layout: the log id at bytes 0-3,
 * the updated count at 4-11 and the buffer overflow count at 12-19. It then passes all three to
 * DataLogClient's handler. A message shorter than 20 bytes makes BitConverter throw.
 */
using System;
using NordaTec.TcNgi.Components.Core;

namespace NordaTec.TcNgi.Components.DataLog
{
    internal class EventDataLogUpdate : EventBase
    {
        private UpdateOnReceiveEvent updateEventHandler;

        internal EventDataLogUpdate(UpdateOnReceiveEvent handler)
            : base((UInt32)MessageType.DataLogUpdate)
        {
            updateEventHandler += handler;
        }

        public override void OnReceive()
        {
            // int32型、uint64型、double型はlittle endianの順番で格納されている。
            Int32 logId = BitConverter.ToInt32(Packet.EventMessage, 0);
            // Each offset is the sum of the sizes before it: after the 4-byte id, then after the
            // 4-byte id and the 8-byte count.
            UInt64 updatedCount = BitConverter.ToUInt64(Packet.EventMessage, 0 + 4);
            UInt64 bufferOverCount = BitConverter.ToUInt64(Packet.EventMessage, 0 + 8 + 4);

            //イベントハンドラを呼び出す
            if (updateEventHandler != null)
            {
                updateEventHandler(logId, updatedCount, bufferOverCount);
            }
        }
    }
}
