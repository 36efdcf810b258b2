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
            string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../samples/Xil/Support"));
            foreach (string f in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(m_dir, f.Substring(sample.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            // the system folder ($SYSTEMDIR, with Logs) named by the Config.ini two levels above the support folder
            File.WriteAllText(Path.Combine(m_root, "Sys", "Config.ini"), "SYSTEMDIR=" + m_root + "/\n");
            Directory.CreateDirectory(Path.Combine(m_root, "Logs"));
        }

        public void Dispose() => Directory.Delete(m_root, true);

        [Fact]
        public void ConfigureConnectsTheTargetAndStopsWhereTheDataLoaderHasNone()
        {
            IMAPort port = new NordaTec.ASAM.XIL.Server.MAPort.MAPort("MAPort1");
            IMAPortConfig config = port.LoadConfiguration(Path.Combine(m_dir, "ADX1MAPort.xml"));
            Assert.Equal(Path.Combine(m_dir, "AD-XPRTS/ADX1Model", "engine.rtm"), config.ModelFile.Replace('\\', '/'));

            // the DSP board and the data logging connect; the DataLoader stand-in has no target to stream to
            var e = Assert.ThrowsAny<TestbenchPortException>(() => port.Configure(config, false));
            Assert.Contains("DataLoaderComponent", e.VendorCodeDescription);
            Assert.Equal(MAPortState.eDISCONNECTED, port.State);
            string log = File.ReadAllText(Directory.GetFiles(Path.Combine(m_root, "Logs"), "MAPortADXPRTSComm1_*.log").Single());
            Assert.Contains("Successfully connected to target: 127.0.0.1", log);
            Assert.Contains("Successfully ready for TcNgi Data Logging.", log);
            Assert.Contains("Disconnected from target", log);
        }
    }
}
