/*
 * Describes one relay configuration entry: an enable flag, the signal it is tied to by name and
 * ID, and names for the interface signal, external device, physical IO and relay control. It also
 * holds a colour value and two lists of switch and relay parameters. Clone returns a deep copy
 * made by the copy constructor, which copies the scalar and string fields and clones each list
 * element.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class RelayConfigInfo : ICloneable
    {
        private bool enable;
        public bool Enable
        {
            get { return this.enable; }
            set { this.enable = value; }
        }

        private string signalName = "";
        public string SignalName
        {
            get { return this.signalName; }
            set { this.signalName = value; }
        }

        /// <summary>
        /// A new entry's SignalID is -1, not the int default of 0, until one is assigned. The copy
        /// constructor carries -1 over unchanged.
        /// </summary>
        private int signalId = -1;
        public int SignalID
        {
            get { return this.signalId; }
            set { this.signalId = value; }
        }

        private string ifSignalName = "";
        public string IFSignalName
        {
            get { return this.ifSignalName; }
            set { this.ifSignalName = value; }
        }

        private string externaldeviceName = "";
        public string ExternalDeviceName
        {
            get { return this.externaldeviceName; }
            set { this.externaldeviceName = value; }
        }

        private string physicalioName = "";
        public string PhysicalIOName
        {
            get { return this.physicalioName; }
            set { this.physicalioName = value; }
        }

        private string relayControl = "";
        public string RelayControl
        {
            get { return this.relayControl; }
            set { this.relayControl = value; }
        }

        private List<SwitchParameterInfo> switchParameterList = new List<SwitchParameterInfo>();
        public List<SwitchParameterInfo> SwitchParameterList
        {
            get { return this.switchParameterList; }
            set { this.switchParameterList = value; }
        }

        private List<RelayConfigParameterInfo> relayConfigParameterList = new List<RelayConfigParameterInfo>();
        public List<RelayConfigParameterInfo> RelayConfigParameterList
        {
            get { return this.relayConfigParameterList; }
            set { this.relayConfigParameterList = value; }
        }

        /// <summary>
        /// Stored as a plain int. The code attaches no colour format to it.
        /// </summary>
        private int backColor;
        public int BackColor
        {
            get { return this.backColor; }
            set { this.backColor = value; }
        }

        public RelayConfigInfo()
        { }

        public RelayConfigInfo(RelayConfigInfo obj)
        {
            this.Enable = obj.Enable;
            this.SignalName = obj.SignalName;
            this.SignalID = obj.SignalID;
            this.IFSignalName = obj.IFSignalName;
            this.ExternalDeviceName = obj.ExternalDeviceName;
            this.PhysicalIOName = obj.PhysicalIOName;
            this.RelayControl = obj.RelayControl;
            // Strings are immutable, so assigning them above shares nothing mutable. The two
            // lists, by contrast, are rebuilt element by element here, so parameter edits in the
            // copy never reach obj.
            Utility.Clone(obj.SwitchParameterList, this.SwitchParameterList);
            // Elements are cloned through RelayConfigParameterInfo.Clone, which keeps the labels
            // and RelayType along with the inherited addressing fields.
            Utility.Clone(obj.RelayConfigParameterList, this.RelayConfigParameterList);
            // BackColor is copied after the lists. The order has no effect, because none of these
            // assignments reads another field.
            this.BackColor = obj.BackColor;
        }

        public object Clone()
        {
            return new RelayConfigInfo(this);
        }
    }
}
