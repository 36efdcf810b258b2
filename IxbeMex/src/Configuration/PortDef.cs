using ASAM.XIL.Interfaces.Framework.Configuration;
using ASAM.XIL.Interfaces.Framework.Configuration.Enum;
using System.Xml.Serialization;

namespace IxbeMex.Configuration
{
    /// <summary>
    /// Each Port is configured by a PortDef in the IXILFarmeworkConfiguration.
    /// </summary>
    public class PortDef : IPortDef
    {
        /// <summary>
        /// Holds ClassName, which is marked XmlIgnore. It is never written to XML, and it stays
        /// null after a PortDef is read back from XML.
        /// </summary>
        private string m_className;
        private string m_portInstanceName;
        /// <summary>
        /// PortConfigurationFile carries no XmlAttribute, so it is written as a child element.
        /// ProductName, ProductVersion and VendorName are written the same way. The other settings
        /// are written as attributes of the PortDef element.
        /// </summary>
        private string m_portConfigurationFile;
        private PortType m_portType;

        /// <summary>
        /// Returns whether two PortDefs are the same, i.e. that all attributes are identical
        /// </summary>
        /// <param name="other">the PortDef to compare against</param>
        public bool Equals(IPortDef other)
        {
            // ClassName is left out of this comparison, so two PortDefs that differ only in
            // ClassName count as equal. A null argument gives false. The string members use ==,
            // which compares by value; two null strings are equal, but a null and an empty string
            // are not.
            return other != null && other.InitOrder == InitOrder && other.PortConfigurationFile == PortConfigurationFile
                && other.PortInstanceName == PortInstanceName && other.PortType == PortType && other.ProductName == ProductName
                && other.ProductVersion == ProductVersion && other.ShutdownOrder == ShutdownOrder && other.VendorName == VendorName;
        }

        /// <summary>
        /// Implicit name of port class to use, if not given in the configuration
        /// </summary>
        [XmlIgnore]
        public string ClassName { get => m_className; set => m_className = value; }

        /// <summary>
        /// Order of initialization of ports startup.
        /// </summary>
        [XmlAttribute("InitOrder")]
        public long InitOrder { get; set; }

        /// <summary>
        /// Path to the port's non-standard configuration file.
        /// Must be set if the port requires the configuration.
        /// </summary>
        public string PortConfigurationFile { get => m_portConfigurationFile; set => m_portConfigurationFile = value; }

        /// <summary>
        /// Instance name of the port to create
        /// </summary>
        [XmlAttribute("InstanceName")]
        public string PortInstanceName { get => m_portInstanceName; set => m_portInstanceName = value; }

        /// <summary>
        /// Type of port
        /// </summary>
        [XmlAttribute("PortType")]
        public PortType PortType { get => m_portType; set => m_portType = value; }

        /// <summary>
        /// Product name of the port that is added. Must match the product name of the port's
        /// product information.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Version of the port that is added on framework loading. Needs to match
        /// the version of the port.
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Order of ports on shutdown.
        /// </summary>
        [XmlAttribute("ShutdownOrder")]
        public long ShutdownOrder { get; set; }

        /// <summary>
        /// Vendor name of the port that is added. Needs to match the vendor
        /// of the port.
        /// </summary>
        public string VendorName { get; set; }
    }
}
