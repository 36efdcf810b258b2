/*
 * Holds a named, switchable group of PowerConfigParameterInfo entries. Cloning goes through the
 * copy constructor, which copies Enable and Name and then fills the new, empty parameter list with
 * a clone of each source entry, in order.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class PowerConfigInfo : ICloneable
    {
        private bool enable;
        public bool Enable
        {
            get { return this.enable; }
            set { this.enable = value; }
        }

        private string name = "";
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        private List<PowerConfigParameterInfo> powerConfigParameterList = new List<PowerConfigParameterInfo>();
        public List<PowerConfigParameterInfo> PowerConfigParameterList
        {
            get { return this.powerConfigParameterList; }
            set { this.powerConfigParameterList = value; }
        }

        public PowerConfigInfo()
        { }

        public PowerConfigInfo(PowerConfigInfo obj)
        {
            this.Enable = obj.Enable;
            this.Name = obj.Name;
            // Each entry is cloned through its overridden Clone, so the copies stay
            // PowerConfigParameterInfo instances and the cast inside Utility.Clone succeeds.
            Utility.Clone(obj.PowerConfigParameterList, this.PowerConfigParameterList);
        }

        public object Clone()
        {
            return new PowerConfigInfo(this);
        }
    }
}
