/*
 * Describes a unit by its ID, its own ActiveChannelInfo and a list of AD7912SlotInfo entries. All
 * three are deep-copied by the copy constructor that Clone calls.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class AD7912UnitInfo : ICloneable
    {
        private int id;
        public int ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        private ActiveChannelInfo activeChannelInfo = new ActiveChannelInfo();
        public ActiveChannelInfo ActiveChannelInfo
        {
            get { return this.activeChannelInfo; }
            set { this.activeChannelInfo = value; }
        }

        private List<AD7912SlotInfo> ad7912SlotList = new List<AD7912SlotInfo>();
        public List<AD7912SlotInfo> AD7912SlotList
        {
            get { return this.ad7912SlotList; }
            set { this.ad7912SlotList = value; }
        }

        public AD7912UnitInfo()
        { }

        public AD7912UnitInfo(AD7912UnitInfo obj)
        {
            this.ID = obj.ID;
            this.ActiveChannelInfo = (ActiveChannelInfo)obj.ActiveChannelInfo.Clone();
            // Utility.Clone appends a clone of each source slot to this object's new, still empty
            // list, so order is kept and no slot instance is shared. A null source list throws
            // here.
            Utility.Clone(obj.AD7912SlotList, this.AD7912SlotList);
        }

        public object Clone()
        {
            return new AD7912UnitInfo(this);
        }
    }
}
