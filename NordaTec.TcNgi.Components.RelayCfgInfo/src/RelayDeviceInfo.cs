/*
 * Holds a board ID and two 16-bit device IDs. It does not implement ICloneable, so copies come
 * only from the copy constructor. Because every field is a value type, that copy is already
 * complete.
 */
using System;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class RelayDeviceInfo
    {
        private int boardId;
        public int BoardID
        {
            get { return this.boardId; }
            set { this.boardId = value; }
        }

        /// <summary>
        /// LogicalDeviceID starts at 1, while BoardID and UnitDeviceID start at 0.
        /// </summary>
        private UInt16 logicalDeviceId = 1;
        public UInt16 LogicalDeviceID
        {
            get { return this.logicalDeviceId; }
            set { this.logicalDeviceId = value; }
        }

        private UInt16 unitDeviceId;
        public UInt16 UnitDeviceID
        {
            get { return this.unitDeviceId; }
            set { this.unitDeviceId = value; }
        }

        public RelayDeviceInfo()
        { }

        public RelayDeviceInfo(RelayDeviceInfo obj)
        {
            this.BoardID = obj.BoardID;
            this.LogicalDeviceID = obj.LogicalDeviceID;
            this.UnitDeviceID = obj.UnitDeviceID;
        }
    }
}
