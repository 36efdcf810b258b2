/*
 * Holds a named, switchable group of SystemConfigParameterInfo entries and is built like
 * PowerConfigInfo. The copy constructor behind Clone copies Enable and Name, then fills the new,
 * empty parameter list with a clone of each source entry.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class SystemConfigInfo : ICloneable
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
        
        private List<SystemConfigParameterInfo> systemConfigParameterList = new List<SystemConfigParameterInfo>();
        public List<SystemConfigParameterInfo> SystemConfigParameterList
        {
            get { return this.systemConfigParameterList; }
            set { this.systemConfigParameterList = value; }
        }

        public SystemConfigInfo()
        { }

        public SystemConfigInfo(SystemConfigInfo obj)
        {
            this.Enable = obj.Enable;
            this.Name = obj.Name;
            // Because SystemConfigParameterInfo overrides Clone, each copied entry keeps its
            // derived type and the cast inside Utility.Clone succeeds.
            Utility.Clone(obj.SystemConfigParameterList, this.SystemConfigParameterList);
        }

        public object Clone()
        {
            return new SystemConfigInfo(this);
        }
    }
}
