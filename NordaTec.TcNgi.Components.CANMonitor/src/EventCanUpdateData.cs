using System;
using System.Collections.Generic;
using NordaTec.TcNgi.Components.Core;

namespace NordaTec.TcNgi.Components.CANMonitor
{
    /// <summary>
    /// Event Handler : Update Message Event
    /// </summary>
    /// <param name="dataList">CAN Event Data List</param>
    public delegate void UpdateDataOnReceiveEvent(List<EventData> dataList);

    /// <summary>
    /// CAN Event Data
    /// </summary>
    public class EventData
    {
        protected double timestamp;              //!< Time Stamp
        protected ushort logicalID;              //!< Logical Bus Number
        protected uint ch;                       //!< Physical Channel
        protected byte [] data = new byte[8];    //!< CAN Data
        protected int id;                        //!< CAN ID
        protected byte direction;                //!< Communication direction 
        protected byte format;                   //!< 0:Standard Frame(11Bit) 1:Extend Frame(29Bit)
        protected byte length;                   //!< CAN message length

        /// <summary>
        /// Time Stamp
        /// </summary>
        public double Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        /// <summary>
        /// Logical Bus Number
        /// </summary>
        public ushort LogicalID
        {
            get { return logicalID; }
            set { logicalID = value; }
        }

        /// <summary>
        /// Physical Channel
        /// </summary>
        public uint Ch
        {
            get { return ch; }
            set { ch = value; }
        }

        /// <summary>
        /// Communication direction 
        /// </summary>
        public byte Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        /// <summary>
        /// CAN ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 0:Standard Frame(11Bit) 1:Extend Frame(29Bit)
        /// </summary>
        public byte Format
        {
            get { return format; }
            set { format = value; }
        }

        /// <summary>
        /// CAN message length
        /// </summary>
        public byte Length
        {
            get { return length; }
            set { length = value; }
        }

        /// <summary>
        /// CAN Data
        /// </summary>
        public byte [] Data
        {
            get { return data; }
            set { data = value; }
        }
    }

    /// <summary>
    /// CAN Update Message Event Class
    /// </summary>
    internal class EventCanUpdateData : EventBase
    {
        private UpdateDataOnReceiveEvent eventHandler;            //!< Event Handler

        /// <summary>
        /// Event Handler Definition : Update CAN Data Event
        /// </summary>
        internal event UpdateDataOnReceiveEvent UpdateDataOnReceiveEventHandler
        {
            add { eventHandler += value; }
            remove { eventHandler -= value; }
        }

        #region General Event Process

        /// <summary>
        /// Constructor
        /// </summary>
        internal EventCanUpdateData()
            : base(0x00000603)
        { }

        /// <summary>
        /// On Receive
        /// </summary>
        public override void OnReceive()
        {
            // Callback
            if (eventHandler == null)
            {
                return; // Not Set callback procedure then Event Cancelled
            }

            // Create Update Parameter List
            List<EventData> updateDataList = new List<EventData>();

            // Save
            byte [] eventMsg = Packet.EventMessage;
            int eventMsgPtr = 0; // Event Message Buffer Position

            // Dara Item Num
            uint updateDataInfoNum = BitConverter.ToUInt32(eventMsg, eventMsgPtr);   eventMsgPtr += 4;
            // Each record takes 32 bytes (8+2+2+4+4+2+1+1+8), so a count that needs more bytes
            // than the message holds drops the whole event.
            if (updateDataInfoNum > (uint)((eventMsg.Length - eventMsgPtr) / 32))
            {
                return; // Data Item Num exceeds Event Message then Event Cancelled
            }

            // Update Parameter
            for (uint i = 0; i < updateDataInfoNum; i++)
            {
                EventData updateCanData = new EventData();

                // Time Stamp
                updateCanData.Timestamp = BitConverter.ToDouble(eventMsg, eventMsgPtr);     eventMsgPtr += 8;

                // Logical Bus Number
                updateCanData.LogicalID = BitConverter.ToUInt16(eventMsg, eventMsgPtr);     eventMsgPtr += 2;

                // Padding
                eventMsgPtr += 2;

                // Physical Channel
                updateCanData.Ch = BitConverter.ToUInt32(eventMsg, eventMsgPtr);            eventMsgPtr += 4;

                // CAN ID
                updateCanData.ID = BitConverter.ToInt32(eventMsg, eventMsgPtr);             eventMsgPtr += 4;

                // Communication direction
                updateCanData.Direction = (byte)BitConverter.ToUInt16(eventMsg, eventMsgPtr);            
                eventMsgPtr += 2;

                // Message Format
                updateCanData.Format = eventMsg[eventMsgPtr];                               eventMsgPtr += 1;

                // CAN message length
                updateCanData.Length = eventMsg[eventMsgPtr];                               eventMsgPtr += 1;

                //  CAN Data
                Array.Copy(eventMsg, eventMsgPtr, updateCanData.Data, 0, 8);                  eventMsgPtr += 8;
                
                updateDataList.Add(updateCanData);
            }

            // Handlers are called only after all records are parsed, so a rejected message
            // produces no partial list.
            eventHandler(updateDataList);
        }
        #endregion
    }
}
