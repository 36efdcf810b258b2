/*
 * Extends RelayParameterInfo with an interface signal name, two labels named for relay 0 and relay
 * 1, and a RelayType. Its copy constructor first runs the base copy for the inherited addressing
 * fields, then copies these four. Clone is overridden to return that derived copy.
 */
using NordaTec.TcNgi.Components.RelayCommon;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class RelayConfigParameterInfo : RelayParameterInfo
    {
        private string ifSignalName = "";
        public string IFSignalName
        {
            get { return this.ifSignalName; }
            set { this.ifSignalName = value; }
        }

        private string relay0Label = "";
        public string Relay0Label
        {
            get { return this.relay0Label; }
            set { this.relay0Label = value; }
        }
        
        private string relay1Label = "";
        public string Relay1Label
        {
            get { return this.relay1Label; }
            set { this.relay1Label = value; }
        }

        /// <summary>
        /// Starts at the enum value -1 rather than the zero default, and keeps it until set.
        /// </summary>
        private RelayType relayType = (RelayType)(-1);
        public RelayType RelayType
        {
            get { return this.relayType; }
            set { this.relayType = value; }
        }
        
        public RelayConfigParameterInfo()
        { }

        public RelayConfigParameterInfo(RelayConfigParameterInfo obj):base(obj)
        {
            this.IFSignalName = obj.IFSignalName;
            this.Relay0Label = obj.Relay0Label;
            this.Relay1Label = obj.Relay1Label;
            this.RelayType = obj.RelayType;
        }

        public override object Clone()
        {
            return new RelayConfigParameterInfo(this);
        }
    }
}
