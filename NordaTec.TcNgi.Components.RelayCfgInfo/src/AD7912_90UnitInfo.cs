/*
 * Has the same shape as AD7912SlotInfo: an integer ID plus an ActiveChannelInfo, with Clone
 * returning a copy built by the copy constructor.
 */
using System;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class AD7912_90UnitInfo : ICloneable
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

        public AD7912_90UnitInfo()
        { }

        public AD7912_90UnitInfo(AD7912_90UnitInfo obj)
        {
            this.ID = obj.ID;
            // The channel info is cloned, not assigned, so edits to one instance's NumberList
            // never show in the other.
            this.ActiveChannelInfo = (ActiveChannelInfo)obj.ActiveChannelInfo.Clone();
        }

        public object Clone()
        {
            return new AD7912_90UnitInfo(this);
        }
    }
}
