/*
 * Receives event messages on a second TCP connection, port 50102, and hands each one to registered
 * IEvent objects. Connect opens the socket, starts a background thread that reads events while the
 * socket is connected, and then tells the host which event IDs to send. eventList holds the
 * objects to notify. eventHandleList holds one entry per registration, so the host gets Handle on
 * an ID's first registration and NotHandle only when its last one is removed. Callbacks run on the
 * receive thread while eventListLock is held.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Net.Sockets;

namespace NordaTec.TcNgi.Components.Core
{
    public class EventController
    {
        private const int eventPort = 50102;
        private ClientSocket client;

        private Thread thread;

        private List<IEvent> eventList;
        private object eventListLock;

        /// <summary>
        /// May hold the same ID several times; the number of copies of an ID is its count of live
        /// registrations.
        /// </summary>
        private List<uint> eventHandleList;
        private object eventHandleListLock;

        /// <summary>
        /// constructor
        /// </summary>
        public EventController()
        {
            this.client = new ClientSocket();
            this.eventList = new List<IEvent>();
            this.eventListLock = new object();

            this.eventHandleList = new List<uint>();
            this.eventHandleListLock = new object();
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~EventController()
        {
        }

        /// <summary>
        /// connect internalSystem with ip-address.
        /// </summary>
        /// <param name="address"></param>
        public void Connect(IPAddress address)
        {
            this.client.Connect(address, eventPort);

            StartEventTask();

            // Runs after the receive thread has started and replays every recorded ID.
            SendEventHandles();
        }

        /// <summary>
        /// Disconnect connection between clients.
        /// </summary>
        public void DisConnect()
        {
            // Closes the socket before joining the receive thread, whose loop runs only while the
            // socket is connected.
            this.client.DisConnect();

            StopEventTack();
        }

        public void Regist(IEvent evt)
        {
            lock (this.eventListLock)
            {
                this.eventList.Add(evt);
            }

            lock (this.eventHandleListLock)
            {
                // シミュレータのイベントハンドル指示
                if (!this.eventHandleList.Contains(((EventBase)evt).EventId))
                {
                    // Sent only for an ID not yet recorded. For example, registering two events
                    // with ID 0x401 sends one Handle and leaves two 0x401 entries.
                    this.SendEventHandle(
                        new EventHandlePacket(((EventBase)evt).EventId, EventHandleMode.Handle));

                }

                // イベント情報の登録を記録
                this.eventHandleList.Add(((EventBase)evt).EventId);
            }
        }

        public void Release(IEvent evt)
        {
            lock (this.eventListLock)
            {
                this.eventList.Remove(evt);
            }

            lock (this.eventHandleListLock)
            {
                // イベント情報の登録を記録
                this.eventHandleList.Remove(((EventBase)evt).EventId);
                // Continuing the example, releasing the first 0x401 event leaves one entry and
                // sends nothing, and releasing the second sends NotHandle. An ID that was never
                // registered also reaches this check and sends NotHandle.
                if (!this.eventHandleList.Contains(((EventBase)evt).EventId))
                {
                    // シミュレータに対する不要イベントの通知指示
                    this.SendEventHandle(
                        new EventHandlePacket(((EventBase)evt).EventId, EventHandleMode.NotHandle));
                }
            }
        }

        public bool Connected
        {
            get { return this.client.Connected; }
        }

        private void SendEventHandle(EventHandlePacket packet)
        {
            // Before Connect, an ID is only recorded, and SendEventHandles sends it once the
            // socket is up.
            if (!this.client.Connected)
            {
                return;
            }

            byte[] Bytes = new Byte[8];

            // The message is 8 bytes: the 32-bit event ID, then the mode as an int (NotHandle 0,
            // Handle 1).
            BitConverter.GetBytes(packet.Id).CopyTo(Bytes, 0);
            BitConverter.GetBytes((int)packet.HandleMode).CopyTo(Bytes, 4);

            this.client.Send(Bytes, Bytes.Length);
        }

        private void SendEventHandles()
        {
            // One packet is reused for every ID, which works because SendEventHandle writes it out
            // before the next change.
            EventHandlePacket handlePacket = new EventHandlePacket();

            lock (this.eventHandleListLock)
            {
                foreach (uint id in eventHandleList)
                {
                    handlePacket.Id = id;
                    handlePacket.HandleMode = EventHandleMode.Handle;

                    this.SendEventHandle(handlePacket);
                }
            }
        }

        private void ReceiveEvent(EventPacket packet)
        {
            try
            {
                Byte[] headerBytes = new Byte[8];
                // With -1 the read waits without limit, so the thread sits here until an event
                // arrives or the read fails.
                this.client.Receive(headerBytes, headerBytes.Length, -1);
                packet.EventHeader.EventtId = (UInt32)BitConverter.ToInt32(headerBytes, 0);
                packet.EventHeader.EventSize = BitConverter.ToInt32(headerBytes, 4);

                byte[] evtMessage = new Byte[packet.EventHeader.EventSize];
                this.client.Receive(evtMessage, packet.EventHeader.EventSize, -1);
                packet.EventMessage = evtMessage;
            }
            catch (SystemException)
            {
                // meaning 'No Event' - Okay!.
                packet.EventHeader.EventtId = (uint)CommandIdentifier.Command.Cmd_Invalid;
            }
        }

        private void StartEventTask()
        {
            this.thread = new Thread(new ThreadStart(EventReceiveTask));
            // Background, so this thread does not keep the process alive once the application's
            // foreground threads end.
            this.thread.IsBackground = true;
            this.thread.Start();

            // スレッドの動作開始をウェイト
            do
            {
            }
            while (!this.thread.IsAlive);
        }

        private void StopEventTack()
        {
            if (this.thread != null)
            {
                // Join has no timeout, so DisConnect waits for the receive loop to end. Calling
                // DisConnect from an OnReceive handler, which runs on that same thread, would make
                // the thread wait on itself.
                this.thread.Join();
            }
        }

        private void EventReceiveTask()
        {
            // The loop ends only when the socket reports not connected; a failed read alone just
            // produces an invalid packet and another pass.
            while (this.client.Connected)
            {
                EventPacket packet = new EventPacket();

                this.ReceiveEvent(packet);

                // クライアントのイベント情報が登録されている場合にのみメッセージを配送する
                lock (this.eventListLock)
                {
                    // Iterates a copy because OnReceive runs on this thread with the lock held,
                    // and the lock is re-entrant. A handler calling Regist or Release would
                    // otherwise change the list during enumeration.
                    foreach (IEvent evt in eventList.ToArray())
                    {

                        // Client ID bits are cleared before comparing: incoming 0x00030401 becomes
                        // 0x401 and matches Evt_DataLog_Update. All matching events receive the
                        // same packet object.
                        if (packet.EventHeader.EventtId_WithoutClientId == ((EventBase)evt).EventId)
                        {
                            ((EventBase)evt).Packet = packet;

                            // イベント受信における通知
                            // Note: 自クライアントがEvtIdを登録しているかどうかを判断している。
                            evt.OnReceive();
                        }
                    }
                }
            }
        }
    }
}
