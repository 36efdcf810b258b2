/*
 * Pairs an index with an integer value. The copy constructor copies both, and Clone returns that
 * copy.
 */
using System;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class SwitchParameterInfo : ICloneable
    {
        private int index;
        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        /// <summary>
        /// Both fields default to 0 and accept any int. Nothing here checks them.
        /// </summary>
        private int val;
        public int Value
        {
            get { return this.val; }
            set { this.val = value; }
        }

        public SwitchParameterInfo()
        { }

        public SwitchParameterInfo(SwitchParameterInfo obj)
        {
            this.Index = obj.Index;
            this.Value = obj.Value;
        }

        public object Clone()
        {
            return new SwitchParameterInfo(this);
        }
    }
}
