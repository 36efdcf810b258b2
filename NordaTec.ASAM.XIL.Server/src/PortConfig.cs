namespace NordaTec.ASAM.XIL.Server
{
    using global::ASAM.XIL.Interfaces.Testbench;
    using NordaTec.ASAM.XIL.Server.MAPort;
    using System.Xml.Serialization;

    /// <summary>
    /// This component implements the IPortConfig interface.
    /// It is used to configure a MAPort while instantiation.
    /// With this component additional parameters for the configuration of a port are available.
    /// </summary>
    public class PortConfig : IPortConfig
    {
        private VendorConfig _vendorConfiguration;

        public PortConfig()
        {
            // Both sub-configurations are created up front so a default-constructed config never
            // hands out null for them.
            this.SignalGeneratorConfig = new SignalGeneratorConfig();
            this.CommonConfig = new CommonConfig();
        }

        [XmlIgnore]
        public IVendorSpecificConfiguration VendorSpecificConfiguration
        {
            get => _vendorConfiguration;
            // Any assigned object that is not a MAPort.VendorConfig, including one from another
            // vendor, is stored as null, so the getter then returns null rather than the object
            // that was passed in.
            set => _vendorConfiguration = value as MAPort.VendorConfig;
        }

        protected SignalGeneratorConfig m_signalGeneratorConfig;
        /// <summary>
        /// Specifies configuration options for signal generator.
        /// </summary>
        public SignalGeneratorConfig SignalGeneratorConfig
        {
            get { return this.m_signalGeneratorConfig; }
            set { this.m_signalGeneratorConfig = value; }
        }

        protected CommonConfig m_commonConfig;
        /// <summary>
        /// Specifies common configuration options.
        /// </summary>
        public CommonConfig CommonConfig
        {
            get { return this.m_commonConfig; }
            set { this.m_commonConfig = value; }
        }
    }
}
