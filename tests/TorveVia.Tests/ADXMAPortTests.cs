/*
 * Runs the ADX port end to end against a target process started for each test. The constructor
 * copies the sample Support tree into a fresh temporary folder and starts the target there.
 * Dispose kills the target and deletes the folder, so every test works on its own copy and may
 * rewrite Config.drv freely. ConfiguredPort assembles a port in a fixed order: load the
 * configuration, create the port, Init with a log and the model core, run an optional hook, then
 * Configure. The tests cover parameter writes and signal reads around a running model, a configure
 * that connects on a retry, address and locale parsing of the configuration, and loading model
 * info files.
 */
using System;
using System.IO;
using System.Linq;
using Model;
using TorveVia.calneNixCommon;
using TorveVia.Common;
using TorveVia.Implementation.TestBench.Common.ValueContainer;
using TorveVia.Interface.Common.ValueContainer;
using TorveVia.Interface.Enum.MAPort;
using TorveVia.Interface.MAPort;
using TorveVia.MAPort;
using Xunit;

namespace TorveVia.Tests
{
    /// <summary>The ADX port on the sample model of samples/Xil, against the DSP-access stand-in and the target stand-in whose model it runs.</summary>
    public class ADXMAPortTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format is 32 hex digits without dashes. xUnit builds a new class
        /// instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "adx-maport-" + Guid.NewGuid().ToString("N"));

        public ADXMAPortTests()
        {
            // The sample folder is found two levels above the test binary's directory.
            string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../samples/Xil/Support"));
            foreach (string f in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                // Cuts off the sample root and its separator to keep the tree shape. For sample
                // "C:\s" and file "C:\s\target\a.cfg", the copy lands at m_dir\target\a.cfg.
                string to = Path.Combine(m_dir, f.Substring(sample.Length + 1));
                // File.Copy creates no folders, so each target folder is made first.
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            // The log is opened in this folder by ConfiguredPort, and the reconnect test scans it,
            // so it must exist before either runs.
            Directory.CreateDirectory(Path.Combine(m_dir, "logs"));
            // the target stand-in whose model the port runs
            m_target = DaemonTarget.Start(Path.Combine(m_dir, "target"), "--telnet-port 0 --ftp-port 0");
        }

        /// <summary>
        /// The target process that the constructor starts. Dispose kills it.
        /// </summary>
        private readonly System.Diagnostics.Process m_target;

        public void Dispose()
        {
            // WaitForExit after Kill makes sure the target has ended before the folder it ran in
            // is deleted.
            m_target.Kill();
            m_target.WaitForExit();
            Directory.Delete(m_dir, true);
        }

        /// <summary>The port as the driver (BrariVan MainThread) joins it: configuration, model core, Init, Configure.</summary>
        private IADXMAPort ConfiguredPort(bool reload = false, Action<CalneNixConfiguration> configuring = null)
        {
            // Config.drv is read twice: once into the configuration object and once by CreateCore
            // for the model core. Any edit a test makes to the file beforehand therefore reaches
            // both.
            string drv = Path.Combine(m_dir, "Config.drv");
            var config = new CalneNixConfiguration();
            // The boolean result is asserted, so a configuration that does not load fails the test
            // here rather than later in Configure.
            Assert.True(config.LoadConfiguration(drv, "ADXPRTSComm1"));
            var log = new Log();
            log.Open(Path.Combine(m_dir, "logs"), "MAPort", false);
            // The factory gets the same section name as the configuration, which ties the port to
            // that driver's entries.
            IADXMAPort port = new MAPortFactory().CreateMAPort("ADXPRTSComm1");
            port.Init(log, MappingDialogHelper.CreateCore(drv, "ADXPRTSComm1", true));
            // The hook runs after Init and before Configure. It can therefore use the loaded
            // configuration and start work that Configure will meet, as the reconnect test does. A
            // null hook is skipped.
            configuring?.Invoke(config);
            port.Configure(config, reload);
            return port;
        }

        /// <summary>
        /// Writes both parameters while idle, runs the model for at least 200 ms, and checks the
        /// relation Torque = Gain * time + Offset on one simultaneous read.
        /// </summary>
        [Fact]
        public void ConfiguredPortWritesParametersRunsTheModelAndReadsSignals()
        {
            IADXMAPort port = ConfiguredPort();
            Assert.Equal(MAPortState.Idle, port.State);
            Assert.Contains("Model/Torque/o0", port.VariableNames);

            port.Write("Model/Control/Gain/Gain", new FloatValue(3));
            port.Write("Model/Control/Offset/Value", new FloatValue(1.5));
            // A parameter written while idle reads back at once, before any simulation has run.
            Assert.Equal(3, ((IFloatValue)port.Read("Model/Control/Gain/Gain")).Value);

            port.StartSimulation();
            Assert.Equal(MAPortState.Running, port.State);
            // The 200 ms sleep lets model time advance, which the time >= 0.2 assert below relies
            // on.
            System.Threading.Thread.Sleep(200);
            // the model on the target: Torque = Gain * time + Offset, time being the first signal (Speed)
            var values = port.ReadSimultaneously(new[] { "Model/Speed/o0", "Model/Torque/o0" }, "Read")
                .Cast<IFloatValue>().Select(v => v.Value).ToArray();
            // The failure message carries the time that was read.
            Assert.True(values[0] >= 0.2, "time " + values[0]);
            // Both values come from one simultaneous read, so they belong together. Precision 3
            // compares after rounding to three decimals: with time 0.25 the expected torque is 3 *
            // 0.25 + 1.5 = 2.25.
            Assert.Equal(3 * values[0] + 1.5, values[1], 3);

            port.StopSimulation();
            Assert.Equal(MAPortState.Idle, port.State);
            // 1.5 is Gain * 0 + Offset, so the stopped model is expected to report the torque of
            // time zero.
            Assert.Equal(1.5, ((IFloatValue)port.Read("Model/Torque/o0")).Value, 3);
            // a signal is read only
            Assert.ThrowsAny<Exception>(() => port.Write("Model/Torque/o0", new FloatValue(1)));
            port.Dispose();
        }

        /// <summary>
        /// Checks that a port whose first connect fails and whose retry succeeds holds exactly one
        /// handler on each notification of its DSP accessor.
        /// </summary>
        [Fact]
        public void APortConnectedOnARetryTakesTheTargetsNotificationsOnce()
        {
            // a forced reload with auto reconnect: the model's IO configuration folder is missing at the first
            // attempt (it fails) and is there for the next
            string drv = Path.Combine(m_dir, "Config.drv");
            // Turns on auto reconnect and IO configuration, then appends a one-second reconnect
            // interval as a new "section,key,value" line. The Replace calls only match the entries
            // exactly as the sample file writes them.
            File.WriteAllText(drv, File.ReadAllText(drv).Replace("AUTO_RECONNECT,FALSE", "AUTO_RECONNECT,TRUE")
                .Replace("IOCONFIG_ENABLE,FALSE", "IOCONFIG_ENABLE,TRUE") + "ADXPRTSComm1,ADXPRTS_RECONNECT_SECONDS,1\n");
            // The thread is declared outside the hook so the test can join it after ConfiguredPort
            // has returned.
            System.Threading.Thread export = null;
            IADXMAPort port = ConfiguredPort(true, config =>
            {
                // The helper thread waits until some log file reports the failed connect and only
                // then creates the local IO folder. Creating it earlier would let the first
                // attempt succeed, and no retry would happen.
                export = new System.Threading.Thread(() =>
                {
                    // Polls every 100 ms with no time limit, reading each log through ReadShared.
                    while (!Directory.GetFiles(Path.Combine(m_dir, "logs")).Any(f => ReadShared(f).Contains("Failed to connect to target")))
                        System.Threading.Thread.Sleep(100);
                    Directory.CreateDirectory(config.LocalIOFolderPath);
                });
                export.Start();
            });
            // Joining makes sure the helper has finished creating the folder before the handlers
            // are inspected.
            export.Join();
            // the target's notifications reach the port once: one handler each on the port's DSP accessor
            const System.Reflection.BindingFlags member = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            object accessor = port.GetType().GetProperty("DSPAccessor", member).GetValue(port);
            foreach (string name in new[] { "ConverterNotifyChanged", "ModelParameterUpdated" })
                Assert.Single(((Delegate)accessor.GetType().GetField(name, member).GetValue(accessor)).GetInvocationList());
            port.Dispose();
        }

        private static string ReadShared(string file)
        {
            // FileShare.ReadWrite allows reading a log that the port still holds open for writing.
            // Opening it without sharing write access would fail with a sharing violation.
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        [Fact]
        public void ConfigureWithAServerAddressThatIsNoIPAddressFailsOnTheAddress()
        {
            string drv = Path.Combine(m_dir, "Config.drv");
            File.WriteAllText(drv, File.ReadAllText(drv).Replace(",ETHERNET_INET,127.0.0.1", ",ETHERNET_INET,192.168.0.256"));
            var e = Assert.ThrowsAny<TorveVia.Interface.Common.Error.TestbenchPortException>(() => ConfiguredPort());
            Assert.Equal("IPAddress is wrong format: 192.168.0.256", e.VendorCodeDescription);
        }

        [Fact]
        public void ConfigurationReadsDotDecimalIntervalsUnderACommaLocale()
        {
            string drv = Path.Combine(m_dir, "Config.drv");
            // Both lines are appended to the end of the section's entries, each ending with a
            // newline.
            File.AppendAllText(drv, "ADXPRTSComm1,SYSCODEPARAM_SAMPINTERVAL,0.0005\nADXPRTSComm1,SYSPARAM_THMONINTVL,0.05\n");
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // LoadConfiguration runs on this same thread, so it sees the changed culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var config = new CalneNixConfiguration();
                Assert.True(config.LoadConfiguration(drv, "ADXPRTSComm1"));
                Assert.Equal(0.0005, config.SamplingInterval);
                Assert.Equal(0.05, config.THMonitorInterval);
            }
            finally
            {
                // Restored in finally so later tests on this thread keep their culture even after
                // a failed assert.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ModelBasicInfoLoadsTheSignalsAndParametersOfTheModelInfo()
        {
            string model = Path.Combine(m_dir, "AD-XPRTS", "ADX1Model");
            var info = new TorveVia.Model.ADXModelBasicInfo(Path.Combine(model, "engine.info"),
                Path.Combine(model, "Model.setting"), false, string.Empty);
            info.Init();
            Assert.Equal(new[] { "Model/Speed/o0", "Model/Torque/o0" },
                info.SignalDataTable.Rows.Cast<System.Data.DataRow>().Select(info.GetFullPath));
            Assert.Equal(new[] { "Model/Control/Gain/Gain", "Model/Control/Offset/Value" },
                info.ParamDataTable.Rows.Cast<System.Data.DataRow>().Select(info.GetFullPath));
            // the system code parameters of SystemParameters.xml, with their target indexes
            Assert.Equal("1034701003", info.SystemCodeParamsDataTable.Rows[0][0].ToString());
            // The first row of the model info table carries the model name "engine".
            Assert.Equal("engine", info.ModelInfoDataTable.Rows[0]["Name"]);
        }

        [Fact]
        public void ModelInfoWithAnEmptyVersionLoads()
        {
            string model = Path.Combine(m_dir, "AD-XPRTS", "ADX1Model");
            string file = Path.Combine(model, "engine.info");
            // Swaps the tab-separated quoted version "1.0" for an empty quoted string. The test
            // passes if Init still reads both signals.
            File.WriteAllText(file, File.ReadAllText(file).Replace("Version\t\t\"1.0\"", "Version\t\t\"\""));
            var info = new TorveVia.Model.ADXModelBasicInfo(file, Path.Combine(model, "Model.setting"), false, string.Empty);
            info.Init();
            Assert.Equal(2, info.SignalDataTable.Rows.Count);
        }
    }

    /// <summary>The error codes of the testbench port exceptions, as clients compare them.</summary>
    public class TestbenchPortExceptionFactoryTests
    {
        [Fact]
        public void ScriptWriteFailureCarriesItsOwnErrorCode()
        {
            var notWritable = TorveVia.Implementation.TestBench.Common.Error.TestbenchPortExceptionFactory
                .Create_eCOMMON_SCRIPT_PARAMETER_TYPE_NOT_WRITABLE(null, "Gain");
            var writeFailed = TorveVia.Implementation.TestBench.Common.Error.TestbenchPortExceptionFactory
                .Create_eCOMMON_SCRIPT_WRITE_PARAMETER_FAILED(null, "Gain", "timeout");
            Assert.Equal((ulong)TorveVia.Interface.Enum.Error.TestbenchErrorCodes.eCOMMON_SCRIPT_PARAMETER_TYPE_NOT_WRITABLE, notWritable.Code);
            Assert.Equal((ulong)TorveVia.Interface.Enum.Error.TestbenchErrorCodes.eCOMMON_SCRIPT_WRITE_PARAMETER_FAILED, writeFailed.Code);
        }
    }
}
