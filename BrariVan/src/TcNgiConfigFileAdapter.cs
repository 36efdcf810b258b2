using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BrariVan.Properties;


namespace BrariVan
{
    /// <summary>
    /// Data Logger file container class.
    /// </summary>
    public class TcNgiDataLogConfigFile
    {
        #region ##### Constant #####

        /// <summary>Version</summary>
        [XmlIgnore]
        public const int K_VERSION = 3;
        /// <summary>Old file format Version (v1.9.0 not supported non manual setting)</summary>
        public const int K_NONMANUALSETTING_VERSION = 2;
        #endregion

        #region ##### Private variable #####

        /// <summary>Target information list.</summary>
        private List<cTALSATORTarget> m_targetList;

        /// <summary>Version.</summary>
        private int m_version = K_VERSION;
        #endregion

        #region ##### Accessors/mutators #####
        /// <summary>Gets/Sets Version.</summary>
        public int Version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        /// <summary>Gets/Sets TargetList.</summary>
        public List<cTALSATORTarget> TargetList
        {
            get { return m_targetList; }
            set { m_targetList = value; }
        }
        #endregion

        #region ##### Life Cycle Method #####
        // default constructor needed for XML serialization
        /// <summary>Construct this object.</summary>
        public TcNgiDataLogConfigFile()
        {
        }
        #endregion
    }

    /// <summary>Adapter class for loading and saving PRTSComm config file. (*.adxcfg)</summary>
    public class TcNgiConfigFileAdapter
    {
        #region ##### Method #####

        /// <summary>Load the configuration for DataLogger.</summary>
        /// <param name="in_targetList">all target information</param>
        /// <param name="in_filename">file path</param>
        public static void Load(ref List<cTALSATORTarget> in_targetList, string in_filename)
        {
            TcNgiDataLogConfigFile dataLogConfig = new TcNgiDataLogConfigFile();

            // Deserialization is driven by the public Version and TargetList properties; the
            // constants are not read from the file.
            var serializer = new XmlSerializer(typeof(TcNgiDataLogConfigFile));

            // FileMode.Open throws when the file does not exist; nothing here catches it.
            using (var reader = new FileStream(in_filename, FileMode.Open))
            {
                dataLogConfig = (TcNgiDataLogConfigFile)serializer.Deserialize(reader);
            }

            // Files written by a newer format are rejected instead of being read partially.
            if (dataLogConfig.Version > TcNgiDataLogConfigFile.K_VERSION)
            {
                throw new System.ArgumentException(Resources.WARN_CONFIG_FILE_VERSION);
            }

            // Files at version 2 or lower predate non-manual logging conditions, so every config
            // is forced to manual. This keeps their old behaviour under the current format.
            if (dataLogConfig.Version <= TcNgiDataLogConfigFile.K_NONMANUALSETTING_VERSION)
            {
                // old file format started configuration file version number with v1.9.0, and does not support
                // non manual settings for data logger. 
                foreach (var target in dataLogConfig.TargetList)
                {
                    foreach(var config in target.ConfigList)
                    {
                        config.Setting.LoggingCondition.ManualSetting = true;
                    }
                }
            }

            // Replaces the caller's list reference with the loaded one, so the ref parameter is
            // the only output.
            in_targetList = dataLogConfig.TargetList;
        }

        /// <summary>Save the configuration for DataLogger.</summary>
        /// <param name="in_targetList">all target information</param>
        /// <param name="in_filename">file path</param>
        public static void Save(List<cTALSATORTarget> in_targetList, string in_filename)
        {
            // Only TargetList is set; Version keeps its default, so files are always saved at the
            // current version.
            TcNgiDataLogConfigFile dataLogConfig = new TcNgiDataLogConfigFile();

            dataLogConfig.TargetList = in_targetList;

            var serializer = new XmlSerializer(typeof(TcNgiDataLogConfigFile));
            // FileMode.Create overwrites an existing file, so a serialization failure can leave it
            // truncated.
            using (var writer = new FileStream(in_filename, FileMode.Create))
            {
                serializer.Serialize(writer, dataLogConfig);
            };
        }

        #endregion

        #region ##### Life Cycle Method #####

        /// <summary>Hidden constructor.</summary>
        private TcNgiConfigFileAdapter()
        {
        }
        #endregion
    }
}
