/*
 * Stores a channel count and a list of channel numbers, and copies both by value when cloned, so
 * each owning slot or unit gets its own list.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class ActiveChannelInfo : ICloneable
    {
        private int count;
        public int Count
        {
            get { return this.count; }
            set { this.count = value; }
        }

        private List<int> numberList = new List<int>();
        public List<int> NumberList
        {
            get { return this.numberList; }
            set { this.numberList = value; }
        }

        public ActiveChannelInfo()
        { }

        public ActiveChannelInfo(ActiveChannelInfo obj)
        {
            // Count is copied as stored. Nothing here ties it to the number of entries in
            // NumberList.
            this.Count = obj.Count;

            foreach (var number in obj.NumberList)
                this.NumberList.Add(number);
        }

        public object Clone()
        {
            return new ActiveChannelInfo(this);
        }
    }
}
