/*
 * Loads and saves the framework configuration as XML through XmlSerializer. The serializer fills
 * only the two public list properties, and the load method copies their entries into the private
 * interface-typed lists that the rest of the program reads through PortDefs and MappingFileNames.
 * Saving does the reverse: it rebuilds the XML lists from those interface lists before
 * serializing. Port configuration and mapping file paths are resolved against the configuration
 * file's folder on load and made relative to it again on save. Any failure while loading is
 * wrapped in the control library's load-configuration error.
 */
using ASAM.XIL.Interfaces.Framework.Configuration;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using ASAM.XIL.Implementation.Framework.Error;
using ASAM.XIL.Interfaces.Framework.MappingInfoAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ASAM.XIL.Interfaces.Framework.Configuration.Enum;

namespace IxbeMex.Configuration
{
    /// <summary>
    /// The interface-typed members are marked XmlIgnore, so the XML round trip runs only through
    /// PortDefinitionList and MappingFileList, and the load and save methods keep the two views in
    /// step.
    /// </summary>
    public class FrameworkConfiguration : IFrameworkConfig
    {
        #region Member
        private string m_configFileName = null;
        /// <summary>
        /// Runtime view of the port definitions, filled from PortDefinitionList during load;
        /// GetPortDef, PortDefs and the save method all read this list, not the XML list.
        /// </summary>
        private IList<IPortDef> m_portDefinitions = new List<IPortDef>();
        /// <summary>
        /// Runtime view of the mapping files, filled from MappingFileList during load;
        /// Framework.LoadConfiguration reads entry 0 of it.
        /// </summary>
        private IList<IMappingFileInfo> m_mappingFiles = new List<IMappingFileInfo>();
        /// <summary>
        /// Set from outside after loading (Framework.LoadConfiguration assigns it) and never
        /// written to XML.
        /// </summary>
        private IFrameworkMapping m_frameworkMapping = null;
        #endregion

        #region Readonly Properties

        /// <value>Name of the configuration file.</value>
        [XmlIgnore]
        public string ConfigFileName => m_configFileName;

        /// <value>Access to Mapping.</value>
        [XmlIgnore]
        public IFrameworkMapping Mapping
        {
            get
            {
                return m_frameworkMapping;
            }
            set
            {
                m_frameworkMapping = value;
            }
        }

        [XmlIgnore]
        public IList<IMappingFileInfo> MappingFileNames => m_mappingFiles;

        /// <summary>
        /// Linear scan that returns the first definition whose PortInstanceName equals portName
        /// exactly (case-sensitive), or null when none matches or the list is empty.
        /// </summary>
        public IPortDef GetPortDef(string portName)
        {
            foreach (PortDef portDef in m_portDefinitions)
            {
                if (portName == portDef.PortInstanceName) return portDef;
            }
            return null;
        }

        [XmlIgnore]
        public IList<IPortDef> PortDefs => m_portDefinitions;
        #endregion

        #region Xml Properties

        /// <summary>
        /// Filled by the deserializer; if the XML has no such element it stays null, and the load
        /// loop then throws, which surfaces as a load-configuration error.
        /// </summary>
        public List<MAPortDefinition> PortDefinitionList { get; set; }

        /// <summary>
        /// Filled by the deserializer; a missing element leaves it null and fails the load in the
        /// same way as PortDefinitionList.
        /// </summary>
        public List<MappingFile> MappingFileList { get; set; }

        #endregion

        #region Load/Save Configuration

        /// <summary>
        /// Deserializes the file, records its path, resolves relative file paths, and copies both
        /// XML lists into the runtime lists. Every exception, including the one from a null list,
        /// is rethrown as eCONTROL_LOAD_CONFIGURATION_FAILED.
        /// </summary>
        public static IFrameworkConfig LoadFrameworkConfiguration(string filePath)
        {
            FrameworkConfiguration frameworkConfiguration = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(FrameworkConfiguration));
                // With CheckCharacters off, the reader does not reject characters that are invalid
                // in XML.
                XmlReaderSettings settings = new XmlReaderSettings { CheckCharacters = false };
                using (var sr = new StreamReader(filePath, System.Text.Encoding.UTF8))
                using (XmlReader reader = XmlReader.Create(sr, settings))
                {
                    frameworkConfiguration = (FrameworkConfiguration)serializer.Deserialize(reader);
                }
                // ConfigFileName is the path exactly as the caller passed it.
                frameworkConfiguration.m_configFileName = filePath;
                string configFileDir = Path.GetDirectoryName(filePath);

                foreach (MAPortDefinition portDef in frameworkConfiguration.PortDefinitionList)
                {
                    // A path that already exists, resolved against the working directory, is kept.
                    // Otherwise it is tried relative to the config file's folder: for "port.xml"
                    // with the config in folder D:\cfg, the candidate is D:\cfg\port.xml, and it
                    // is used only if that file exists. If neither exists, the original text stays
                    // unchanged.
                    if (portDef.PortConfigurationFile != null && !File.Exists(portDef.PortConfigurationFile))
                    {
                        string modifiedPath = Path.Combine(configFileDir, portDef.PortConfigurationFile);
                        if (File.Exists(modifiedPath))
                        {
                            portDef.PortConfigurationFile = modifiedPath;
                        }
                    }
                    // Definitions are added whether or not their file was found, so a missing file
                    // only shows up later, when the port loads it.
                    frameworkConfiguration.m_portDefinitions.Add(portDef);
                }

                foreach (MappingFile mappingFile in frameworkConfiguration.MappingFileList)
                {
                    // Same resolution rule as for the port configuration files above.
                    if (mappingFile.Path != null && !File.Exists(mappingFile.Path))
                    {
                        string modifiedPath = Path.Combine(configFileDir, mappingFile.Path);
                        if (File.Exists(modifiedPath))
                        {
                            mappingFile.Path = modifiedPath;
                        }
                    }
                    frameworkConfiguration.m_mappingFiles.Add(mappingFile);
                }
            }
            catch (Exception e)
            {

                throw ControlExceptionFactory.Create_eCONTROL_LOAD_CONFIGURATION_FAILED(e);
            }
            return frameworkConfiguration;
        }

        /// <summary>
        /// Inverse of the load method: it makes paths relative and refreshes the XML lists from the
        /// runtime lists. Entries that are not MAPortDefinition or MappingFile objects are dropped
        /// from the written file. The entries are changed in place, so after saving they hold the
        /// shortened paths in memory too.
        /// </summary>
        public static void SaveFrameworkConfiguration(string filePath, IFrameworkConfig aconfig)
        {
            FrameworkConfiguration frameworkConfiguration = aconfig as FrameworkConfiguration;
            string configFileDir = Path.GetDirectoryName(filePath);
            if (frameworkConfiguration.PortDefs != null)
            {
                List<MAPortDefinition> portDefinitions = new List<MAPortDefinition>();
                foreach (IPortDef portDef in frameworkConfiguration.PortDefs)
                {
                    MAPortDefinition maPortDef = portDef as MAPortDefinition;
                    if (maPortDef != null)
                    {
                        // Only a path whose folder string exactly equals the target file's folder
                        // is cut to its bare file name. For D:\cfg\port.xml saved to D:\cfg\fw.xml
                        // it becomes "port.xml". Paths in other folders are written in full.
                        if (maPortDef.PortConfigurationFile != null && Path.GetDirectoryName(maPortDef.PortConfigurationFile).Equals(configFileDir))
                        {
                            maPortDef.PortConfigurationFile = Path.GetFileName(maPortDef.PortConfigurationFile);
                        }
                        portDefinitions.Add(maPortDef);
                    }
                }
                frameworkConfiguration.PortDefinitionList = portDefinitions;
            }

            if (frameworkConfiguration.MappingFileNames != null)
            {
                List<MappingFile> mappingFiles = new List<MappingFile>();
                foreach (IMappingFileInfo mappingFile in frameworkConfiguration.MappingFileNames)
                {
                    MappingFile newmappingFile = mappingFile as MappingFile;
                    if (newmappingFile != null)
                    {
                        if (newmappingFile.Path != null && Path.GetDirectoryName(newmappingFile.Path).Equals(configFileDir))
                        {
                            newmappingFile.Path = Path.GetFileName(newmappingFile.Path);
                        }
                        mappingFiles.Add(newmappingFile);
                    }
                }
                frameworkConfiguration.MappingFileList = mappingFiles;
            }

            // The StreamWriter is opened with append set to false, so an existing file is
            // overwritten, and it writes UTF-8.
            XmlSerializer serializer = new XmlSerializer(typeof(FrameworkConfiguration));
            using (var sw = new StreamWriter(filePath, false, System.Text.Encoding.UTF8))
            {
                serializer.Serialize(sw, frameworkConfiguration);
                sw.Flush();
            }
        }
        #endregion
    }

    /// <summary>
    /// Port definition for a model access port; the constructor sets its port type to MA port.
    /// Framework.Init creates a testbench and connector only for definitions of this type.
    /// </summary>
    public class MAPortDefinition : PortDef, IMAPortDef
    {
        #region Member
        /// <summary>
        /// Read from the TargetState XML attribute; Framework.Init starts the simulation when it
        /// equals eSIMULATION_RUNNING.
        /// </summary>
        [XmlAttribute("TargetState")]
        public MAPortState TargetState { get; set; }
        #endregion
        #region Construction
        public MAPortDefinition() : base()
        {
            PortType = PortType.XIL_PORT_MA_PORT;
        }
        #endregion
    }
}
