/*
 * Builds, saves and loads MA port configurations. CreateMAConfiguration locates the Config.drv
 * driver file from the given path, loads vendor settings from it, then reads the XML configuration
 * with Load and returns a new config combining the vendor model path with the loaded signal
 * generator and common settings. Save and Load run XmlSerializer over the whole object, so
 * ModelFile, marked XmlIgnore, is never stored and is recomputed by each CreateMAConfiguration.
 */
using TorveVia.Interface.Enum.MAPort;
using System;
using System.IO;
using System.Xml.Serialization;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Capture.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using System.Windows.Forms;

namespace NordaTec.ASAM.XIL.Server.MAPort
{
    public class MAPortConfig : PortConfig, IMAPortConfig
    {
        private const string k_extension_MAPortConfig = ".xml";
        private const string k_configDrvFileName = @"Config.drv";

        [XmlIgnore]
        public string ModelFile { get; set; }

        public static MAPortConfig CreateMAConfiguration(string filePath)
        {
            VendorConfig vendor = new VendorConfig();
            string driverConfigPath = string.Empty;
            string driverName = string.Empty;
            // An .xml file, in any case, has Config.drv in its own folder; any other file has it
            // two folders above its own, e.g. root/a/b/m.dat resolves to root/Config.drv.
            if (Path.GetExtension(filePath).Equals(k_extension_MAPortConfig, StringComparison.CurrentCultureIgnoreCase))
            {
                driverConfigPath = Path.Combine(Path.GetDirectoryName(filePath), k_configDrvFileName);
            }
            else
            {
                driverConfigPath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(filePath))), k_configDrvFileName);
            }

            driverName = TorveVia.calneNixCommon.CalneNixUtility.GetDriverNameByMID(
                    TorveVia.calneNixCommon.CalneNixUtility.GetMIDByFilePath(filePath), driverConfigPath);

            // A failed vendor load stops here with a port configuration error, before the XML file
            // is read.
            if (!vendor.LoadConfiguration(driverConfigPath, driverName))
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_PORT_CONFIGURATION_FAILED();
            }
            else
            {
                // Only the signal generator and common settings are taken from the loaded file;
                // the returned object is new, so its other settings come from the vendor data or
                // keep their defaults.
                MAPortConfig config = MAPortConfig.Load(filePath);
                return new MAPortConfig() { ModelFile = Path.Combine(vendor.LocalModelFolderPath, vendor.RTModuleName), VendorSpecificConfiguration = vendor, SignalGeneratorConfig = config.SignalGeneratorConfig, CommonConfig = config.CommonConfig };
            }
        }

        public void Save(string path)
        {
            // The writer is opened before the try, so errors opening the path propagate unchanged;
            // only serialization failures become FormatException, and the finally closes the
            // writer either way.
            TextWriter textWriter = new StreamWriter(path);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MAPortConfig));
                serializer.Serialize(textWriter, this);
            }
            catch (Exception exception)
            {
                throw new FormatException("XML formatting is wrong. Please confirm the format : " + exception.Message);
            }
            finally
            {
                textWriter.Close();
            }
        }

        public static MAPortConfig Load(string path)
        {
            // As in Save, opening errors escape unwrapped, while any deserialization failure
            // becomes a FormatException naming the path instead of the original exception.
            TextReader textReader = new StreamReader(path);
            MAPortConfig config = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MAPortConfig));
                config = (MAPortConfig)serializer.Deserialize(textReader);
            }
            catch
            {
                throw new FormatException("XML formatting is wrong. Please confirm the format : " + path);
            }
            finally
            {
                textReader.Close();
            }

            return config;
        }
    }
}
