/*
 * Holds a user-edited copy of a CAN message's ID, ID format, cycle time, length and CAN-FD flag,
 * together with an Edited value. The copy constructor delegates to CopyFrom, which copies all six
 * fields. A field added here is kept by both copy paths only once it is added to CopyFrom.
 */
using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // CanMsgInfoの編集したデータの格納クラス
    public class CANMsgEdited
    {
        private uint edited;
        private uint canId;
        private MsgIDFormat format;
        private uint cycleTime;
        private byte length;
        private bool canfd;

        public uint Edited
        {
            set { edited = value; }
            get { return edited; }
        }

        public uint CANID
        {
            set { canId = value; }
            get { return canId; }
        }

        public MsgIDFormat Format
        {
            set { format = value; }
            get { return format; }
        }

        public uint CycleTime
        {
            set { cycleTime = value; }
            get { return cycleTime; }
        }

        public byte Length
        {
            set { length = value; }
            get { return length; }
        }

        public bool CANFD
        {
            set { canfd = value; }
            get { return canfd; }
        }

        /// <summary>
        /// Fields start at their type defaults: zeros, false, and the MsgIDFormat value that is
        /// zero.
        /// </summary>
        public CANMsgEdited()
        {
        }

        public CANMsgEdited(CANMsgEdited obj)
        {
            this.CopyFrom(obj);
        }

        /// <summary>
        /// Copies plain values into this existing object, so it can also reset an already used
        /// record.
        /// </summary>
        public void CopyFrom(CANMsgEdited obj)
        {
            Edited = obj.Edited;
            CANID = obj.CANID;
            Format = obj.Format;
            Length = obj.Length;
            CycleTime = obj.CycleTime;
            CANFD = obj.CANFD;
        }
    }
}
