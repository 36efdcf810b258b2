/*
 * Groups the signals of one device: an enable flag, the device type and name, and a list of
 * RelaySignalInfo. Clone goes through the copy constructor, which copies the three scalar fields
 * and appends a clone of each source signal to the new object's empty list, keeping their order.
 */
using System;
using System.Collections.Generic;
using NordaTec.TcNgi.Components.RelayCommon;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class RelayStatusInfo : ICloneable
    {
        private bool enable;
        public bool Enable
        {
            get { return this.enable; }
            set { this.enable = value; }
        }

        /// <summary>
        /// Like RelayParameterInfo.DeviceType, this starts at the enum value -1 instead of the zero
        /// default.
        /// </summary>
        private RelayDeviceType deviceType = (RelayDeviceType)(-1);
        public RelayDeviceType DeviceType
        {
            get { return this.deviceType; }
            set { this.deviceType = value; }
        }

        private string deviceName = "";
        public string DeviceName
        {
            get { return this.deviceName; }
            set { this.deviceName = value; }
        }

        private List<RelaySignalInfo> relaySignalList = new List<RelaySignalInfo>();
        public List<RelaySignalInfo> RelaySignalList
        {
            get { return this.relaySignalList; }
            set { this.relaySignalList = value; }
        }

        public RelayStatusInfo()
        { }

        public RelayStatusInfo(RelayStatusInfo obj)
        {
            this.Enable = obj.Enable;
            this.DeviceType = obj.DeviceType;
            this.DeviceName = obj.DeviceName;
            Utility.Clone(obj.RelaySignalList, this.RelaySignalList);
        }

        public object Clone()
        {
            return new RelayStatusInfo(this);
        }
    }
}
