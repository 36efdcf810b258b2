/*
 * Base record for a single parameter address: a device type and name, a unit, slot and channel
 * each given as an ID plus a name, and a parameter index. The copy constructor copies all nine
 * fields, and derived classes chain to it with base(obj). Clone is virtual, so cloning through a
 * base-typed reference still yields the derived type with its extra fields.
 */
using System;
using NordaTec.TcNgi.Components.RelayCommon;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class RelayParameterInfo : ICloneable
    {
        /// <summary>
        /// Starts as the enum value -1, not the zero default. RelayStatusInfo uses the same
        /// starting value for its own DeviceType.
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
        
        /// <summary>
        /// UnitID starts at 1, whereas SlotID, ChannelID and ParameterIndex start at 0.
        /// </summary>
        private int unitId = 1;
        public int UnitID
        {
            get { return this.unitId; }
            set { this.unitId = value; }
        }

        private string unitName = "";
        public string UnitName
        {
            get { return this.unitName; }
            set { this.unitName = value; }
        }
        
        private int slotId;
        public int SlotID
        {
            get { return this.slotId; }
            set { this.slotId = value; }
        }

        private string slotName = "";
        public string SlotName
        {
            get { return this.slotName; }
            set { this.slotName = value; }
        }
        
        private int channelId;
        public int ChannelID
        {
            get { return this.channelId; }
            set { this.channelId = value; }
        }

        private string channelName = "";
        public string ChannelName
        {
            get { return this.channelName; }
            set { this.channelName = value; }
        }

        private int parameterIndex;
        public int ParameterIndex
        {
            get { return this.parameterIndex; }
            set { this.parameterIndex = value; }
        }

        public RelayParameterInfo()
        { }

        public RelayParameterInfo(RelayParameterInfo obj)
        {
            this.DeviceType = obj.DeviceType;
            this.DeviceName = obj.DeviceName;
            this.UnitID = obj.UnitID;
            this.UnitName = obj.UnitName;
            this.SlotID = obj.SlotID;
            this.SlotName = obj.SlotName;
            this.ChannelID = obj.ChannelID;
            this.ChannelName = obj.ChannelName;
            this.ParameterIndex = obj.ParameterIndex;
        }

        /// <summary>
        /// Derived classes override this method. Without the override, Utility.Clone would call
        /// this version, and its cast to the derived element type would throw InvalidCastException.
        /// </summary>
        public virtual object Clone()
        {
            return new RelayParameterInfo(this);
        }
    }
}
