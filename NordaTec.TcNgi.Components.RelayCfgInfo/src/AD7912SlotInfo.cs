/*
 * Holds an integer ID and an ActiveChannelInfo. Clone delegates to the copy constructor, which
 * copies ID and clones the channel info, so a copy shares no list with its source.
 */
using System;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class AD7912SlotInfo : ICloneable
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

        public AD7912SlotInfo()
        { }

        public AD7912SlotInfo(AD7912SlotInfo obj)
        {
            this.ID = obj.ID;
            // Cloning rather than assigning keeps the copy's NumberList separate from the one in
            // obj.
            this.ActiveChannelInfo = (ActiveChannelInfo)obj.ActiveChannelInfo.Clone();
        }

        public object Clone()
        {
            return new AD7912SlotInfo(this);
        }
    }
}
