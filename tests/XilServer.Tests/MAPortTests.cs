using System;
using System.IO;
using System.Linq;
using ASAM.XIL.Interfaces.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using Xunit;

namespace XilServer.Tests
{
    /// <summary>The MAPort made directly, as Testbench.MAPortFactory would behind its licence check.</summary>
    public class MAPortTests : IDisposable
    {
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "xil-maport-" + Guid.NewGuid().ToString("N"));
        private string m_dir => Path.Combine(m_root, "Sys", "Support");

        public MAPortTests()
        {
            string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../043_Model/sample/Solution"));
            foreach (string f in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(m_dir, f.Substring(sample.Length + 1).Replace("M1Model", "ADX1Model"));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            File.WriteAllText(Path.Combine(m_dir, "AD-XPRTS/ADX1Model/engine.rtm"), "");
            File.WriteAllText(Path.Combine(m_dir, "Config.drv"),
                "ADXPRTSComm1,DRIVER NAME,ADXPRTSComm1\nADXPRTSComm1,ENABLED,ENABLED\nADXPRTSComm1,MODULE_ID,ADX1\n" +
                "ADXPRTSComm1,RT_MODULE_PATH,$SUPPORTDIR\\AD-XPRTS\\ADX1Model\\engine.rtm\nADXPRTSComm1,AKA_FILE_NAME,M1.aka\n" +
                "ADXPRTSComm1,RESERVED_NAME,adxM1_\nADXPRTSComm1,IOCONFIG_ENABLE,FALSE\nADXPRTSComm1,ETHERNET_INET,127.0.0.1\n" +
                "ADXPRTSComm1,SILENT,TRUE\nADXPRTSComm1,ADXPRTS_AUTO_RECONNECT,FALSE\n");
            File.WriteAllText(Path.Combine(m_dir, "ADX1MAPort.xml"),
                "<?xml version=\"1.0\"?><MAPortConfig><CommonConfig><LogLevel>LogLevel_User</LogLevel></CommonConfig></MAPortConfig>");
            // the system folder ($SYSTEMDIR, with Logs) named by the Config.ini two levels above the support folder
            File.WriteAllText(Path.Combine(m_root, "Sys", "Config.ini"), "SYSTEMDIR=" + m_root + "/\n");
            Directory.CreateDirectory(Path.Combine(m_root, "Logs"));
        }

        public void Dispose() => Directory.Delete(m_root, true);

        [Fact]
        public void PortConfigurationLoadsAndConfigureStopsAtTheUnreachableTarget()
        {
            IMAPort port = new NordaTec.ASAM.XIL.Server.MAPort.MAPort("MAPort1");
            Assert.Equal(MAPortState.eDISCONNECTED, port.State);
            IMAPortConfig config = port.LoadConfiguration(Path.Combine(m_dir, "ADX1MAPort.xml"));
            Assert.Equal(Path.Combine(m_dir, "AD-XPRTS/ADX1Model", "engine.rtm"), config.ModelFile.Replace('\\', '/'));

            // the DSP-access stand-in has no target to connect to
            var e = Assert.ThrowsAny<TestbenchPortException>(() => port.Configure(config, false));
            Assert.Contains("Could not connect to target", e.VendorCodeDescription);
            Assert.Equal(MAPortState.eDISCONNECTED, port.State);
            string log = File.ReadAllText(Directory.GetFiles(Path.Combine(m_root, "Logs"), "MAPortADXPRTSComm1_*.log").Single());
            Assert.Contains("Attempting to connect to: 127.0.0.1", log);
        }
    }
}
