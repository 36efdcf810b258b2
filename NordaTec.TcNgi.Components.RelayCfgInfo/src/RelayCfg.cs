/*
 * Root of the relay configuration: a version, an enable flag, the device addressing in
 * RelayDeviceInfo, and six lists holding relay, power, system, status and the two kinds of AD7912
 * unit entries. Clone builds a full deep copy through the copy constructor, which clones every
 * list element and copies the device info, so the result can be edited without touching the
 * source. Each list is filled by appending to the empty list that its field initializer created.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class RelayCfg : ICloneable
    {
        private uint version;
        public uint Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        private bool enable;
        public bool Enable
        {
            get { return this.enable; }
            set { this.enable = value; }
        }

        /// <summary>
        /// A newly constructed configuration has device info to read without one being assigned.
        /// </summary>
        private RelayDeviceInfo relayDevInfo = new RelayDeviceInfo();
        public RelayDeviceInfo RelayDeviceInfo
        {
            get { return this.relayDevInfo; }
            set { this.relayDevInfo = value; }
        }

        private List<RelayConfigInfo> relayConfigList = new List<RelayConfigInfo>();
        public List<RelayConfigInfo> RelayConfigList
        {
            get { return this.relayConfigList; }
            set { this.relayConfigList = value; }
        }

        private List<PowerConfigInfo> powerConfigList = new List<PowerConfigInfo>();
        public List<PowerConfigInfo> PowerConfigList
        {
            get { return this.powerConfigList; }
            set { this.powerConfigList = value; }
        }

        private List<SystemConfigInfo> systemConfigList = new List<SystemConfigInfo>();
        public List<SystemConfigInfo> SystemConfigList
        {
            get { return this.systemConfigList; }
            set { this.systemConfigList = value; }
        }

        private List<RelayStatusInfo> relayStatusList = new List<RelayStatusInfo>();
        public List<RelayStatusInfo> RelayStatusList
        {
            get { return this.relayStatusList; }
            set { this.relayStatusList = value; }
        }

        private List<AD7912UnitInfo> ad7912UnitList = new List<AD7912UnitInfo>();
        public List<AD7912UnitInfo> AD7912UnitList
        {
            get { return this.ad7912UnitList; }
            set { this.ad7912UnitList = value; }
        }

        private List<AD7912_90UnitInfo> ad7912_90UnitList = new List<AD7912_90UnitInfo>();
        public List<AD7912_90UnitInfo> AD7912_90UnitList
        {
            get { return this.ad7912_90UnitList; }
            set { this.ad7912_90UnitList = value; }
        }

        public RelayCfg()
        { }

        public RelayCfg(RelayCfg obj)
        {
            this.Version = obj.Version;
            this.Enable = obj.Enable;
            // If any list in obj is null, Utility.Clone's foreach throws and the constructor
            // fails.
            Utility.Clone(obj.RelayConfigList, this.RelayConfigList);
            Utility.Clone(obj.PowerConfigList, this.PowerConfigList);
            Utility.Clone(obj.SystemConfigList, this.SystemConfigList);
            Utility.Clone(obj.RelayStatusList, this.RelayStatusList);
            Utility.Clone(obj.AD7912UnitList, this.AD7912UnitList);
            Utility.Clone(obj.AD7912_90UnitList, this.AD7912_90UnitList);
            // RelayDeviceInfo does not implement ICloneable, so it is copied through its own copy
            // constructor rather than Clone(). It holds only value-type fields, so this copy
            // shares nothing with obj.
            this.RelayDeviceInfo = new RelayDeviceInfo(obj.RelayDeviceInfo);
        }

        public object Clone()
        {
            return new RelayCfg(this);
        }
    }
}
