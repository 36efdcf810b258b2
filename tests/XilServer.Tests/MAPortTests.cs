/*
 * Exercises the MAPort against a separate target process. The constructor copies the sample
 * support folder into a per-test temp tree, writes a Config.ini naming that tree as the system
 * folder, and starts the target under mono. Each test configures a new port from the copied port
 * configuration. It then writes parameters, runs the simulation and checks the model relation
 * Torque = Gain * Speed + Offset, either in simultaneous reads or in captures kept in memory and
 * MDF. The signal generator tests read the target's standard output, which StartTarget has already
 * advanced past its ready line. The last test builds the framework path by reflection, reaching
 * the port through a proxy testbench.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.Script.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using NordaTec.ASAM.XIL.Server.Common.SignalGenerator;
using NordaTec.ASAM.XIL.Server.Common.VariableRef;
using Xunit;

namespace XilServer.Tests
{
    /// <summary>The MAPort made directly, as Testbench.MAPortFactory would behind its licence check; the target stand-in runs beside it.</summary>
    public class MAPortTests : IDisposable
    {
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "xil-maport-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The support folder sits two levels below the root, so the Config.ini written in Sys can
        /// point at the root.
        /// </summary>
        private string m_dir => Path.Combine(m_root, "Sys", "Support");

        public MAPortTests()
        {
            // The sample folder is found relative to the test assembly's output directory.
            string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../samples/Xil/Support"));
            foreach (string f in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                // Removes the sample prefix and its separator to keep the subfolder layout. For
                // example, sample "/s/Support" and file "/s/Support/Data/a.sti" give "Data/a.sti"
                // under m_dir.
                string to = Path.Combine(m_dir, f.Substring(sample.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            // the system folder ($SYSTEMDIR, with Logs) named by the Config.ini two levels above the support folder
            File.WriteAllText(Path.Combine(m_root, "Sys", "Config.ini"), "SYSTEMDIR=" + m_root + "/\n");
            Directory.CreateDirectory(Path.Combine(m_root, "Logs"));
            // The target starts only after all of its files exist.
            m_target = StartTarget(Path.Combine(m_root, "target"));
        }

        private readonly System.Diagnostics.Process m_target;

        public void Dispose()
        {
            // Killing an exited process throws, so HasExited is checked first. WaitForExit then
            // makes sure the process is gone before its files are deleted.
            if (!m_target.HasExited) m_target.Kill(); // a test may have ended the target itself
            m_target.WaitForExit();
            Directory.Delete(m_root, true);
        }

        /// <summary>The target stand-in with its data logging and DataLoader ports; started again while another run holds the ports.</summary>
        private static System.Diagnostics.Process StartTarget(string root)
        {
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../out/TcNgiTarget.exe"));
            // The DataLoader ports are fixed at 40001 and 40002, so only one target can hold them
            // at a time. Standard output is redirected so its lines can be read, both here and by
            // the tests.
            var psi = new System.Diagnostics.ProcessStartInfo("mono", $"\"{exe}\" --root \"{root}\" --telnet-port 0 --ftp-port 0 --dl-cmd-port 40001 --dl-data-port 40002") { UseShellExecute = false, RedirectStandardOutput = true };
            // Retries until a start succeeds. Attempt i runs only after the assert passed for i -
            // 1, so there are at most 121 starts, about two minutes apart from start-up time,
            // before the assert fails.
            for (int i = 0; ; i++)
            {
                var process = System.Diagnostics.Process.Start(psi);
                // The first line must begin with "target ready". A null line means the output
                // closed, so the process is ending and is waited for before the next try.
                string line = process.StandardOutput.ReadLine();
                if (line != null && line.StartsWith("target ready")) return process;
                process.WaitForExit();
                Assert.True(i < 120, "target stand-in did not start");
                Thread.Sleep(1000);
            }
        }

        private IMAPort ConfiguredPort()
        {
            IMAPort port = new NordaTec.ASAM.XIL.Server.MAPort.MAPort("MAPort1");
            // LoadConfiguration reads the copied port configuration, and Configure applies it to
            // the port.
            port.Configure(port.LoadConfiguration(Path.Combine(m_dir, "ADX1MAPort.xml")), false);
            return port;
        }

        [Fact]
        public void ConfiguredPortWritesParametersRunsAndReadsSignals()
        {
            IMAPort port = ConfiguredPort();
            Assert.Equal(MAPortState.eSIMULATION_STOPPED, port.State);
            Assert.Contains("Model/Torque/o0", port.VariableNames);
            // Gain and Offset set here are the factors that the Torque check below uses.
            port.Write("Model/Control/Gain/Gain", new FloatValue(3));
            port.Write("Model/Control/Offset/Value", new FloatValue(1.5));
            Assert.Equal(3.0, ((IFloatValue)port.Read("Model/Control/Gain/Gain")).Value);

            port.StartSimulation();
            Assert.Equal(MAPortState.eSIMULATION_RUNNING, port.State);
            Thread.Sleep(200);
            // Both signals are read in one call on the first task. The assert then needs Torque =
            // 3 * Speed + 1.5 to three decimals; for example, Speed 0.2 gives 2.1.
            double[] values = port.ReadSimultaneously(new List<string> { "Model/Speed/o0", "Model/Torque/o0" }, port.TaskNames.First())
                .Cast<IFloatValue>().Select(v => v.Value).ToArray();
            Assert.Equal(3 * values[0] + 1.5, values[1], 3);
            port.StopSimulation();
            port.Disconnect();
            Assert.Equal(MAPortState.eDISCONNECTED, port.State);
        }

        [Fact]
        public void CaptureWritesMemoryAndMdfResults()
        {
            IMAPort port = ConfiguredPort();
            port.Write("Model/Control/Gain/Gain", new FloatValue(4));
            port.Write("Model/Control/Offset/Value", new FloatValue(-1));
            port.StartSimulation();
            // The capturing factory is created by name from the port's assembly, allowing a
            // non-public constructor.
            var factory = (ICapturingFactory)Activator.CreateInstance(typeof(NordaTec.ASAM.XIL.Server.MAPort.MAPort).Assembly.GetType("NordaTec.ASAM.XIL.Server.Common.Capturing.CapturingFactory"), true);
            string task = port.TaskNames.First();
            ICapture capture = port.CreateCapture(task);
            capture.Variables = new List<string> { "Model/Speed/o0", "Model/Torque/o0" };
            // The memory writer keeps the recording in the capture's result, which is read after
            // Stop.
            capture.Start(factory.CreateCaptureResultMemoryWriter());
            Thread.Sleep(300);
            capture.Stop();
            ICaptureResult result = capture.CaptureResult;
            IList<double> speed = ((IFloatVectorValue)result.ExtractSignalValue(task, "Model/Speed/o0").FcnValues).Value;
            IList<double> torque = ((IFloatVectorValue)result.ExtractSignalValue(task, "Model/Torque/o0").FcnValues).Value;
            // Over 300 ms the capture must have collected more than ten samples.
            Assert.True(torque.Count > 10);
            // the captured rows follow the port's model: Torque = Gain * time + Offset, time (Speed) running on
            Assert.True(speed.Last() > speed.First(), string.Join(" ", speed));
            // With Gain 4 and Offset -1, every row must satisfy Torque = 4 * Speed - 1; for
            // example, Speed 0.5 gives 1.0, to nine decimals.
            for (int i = 0; i < torque.Count; i++) Assert.Equal(4 * speed[i] - 1, torque[i], 9);

            string mdf = Path.Combine(m_root, "capture.mdf");
            // The same capture is started again, this time with a writer that goes to an MDF file.
            capture.Start(factory.CreateCaptureResultMDFWriterByFileName(mdf));
            Thread.Sleep(300);
            capture.Stop();
            // An MDF 3 file opens with the identifier "MDF     3." in its first bytes, read here
            // as ASCII.
            Assert.StartsWith("MDF     3.", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(mdf), 0, 12));
            port.Disconnect();
        }

        [Fact]
        public void SecondCaptureResultHoldsTheSecondRecording()
        {
            IMAPort port = ConfiguredPort();
            port.Write("Model/Control/Gain/Gain", new FloatValue(4));
            port.Write("Model/Control/Offset/Value", new FloatValue(-1));
            port.StartSimulation();
            var factory = (ICapturingFactory)Activator.CreateInstance(typeof(NordaTec.ASAM.XIL.Server.MAPort.MAPort).Assembly.GetType("NordaTec.ASAM.XIL.Server.Common.Capturing.CapturingFactory"), true);
            string task = port.TaskNames.First();
            ICapture capture = port.CreateCapture(task);
            capture.Variables = new List<string> { "Model/Speed/o0", "Model/Torque/o0" };
            capture.Start(factory.CreateCaptureResultMemoryWriter());
            Thread.Sleep(300);
            capture.Stop();
            // The first recording is checked only for existence. Its Offset of -1 tells it apart
            // from the second recording.
            Assert.NotNull(capture.CaptureResult);

            // Offset changes between the recordings, so rows that satisfy +7 prove the result
            // holds the second recording and not the first.
            port.Write("Model/Control/Offset/Value", new FloatValue(7));
            capture.Start(factory.CreateCaptureResultMemoryWriter());
            Thread.Sleep(300);
            capture.Stop();
            ICaptureResult result = capture.CaptureResult;
            IList<double> speed = ((IFloatVectorValue)result.ExtractSignalValue(task, "Model/Speed/o0").FcnValues).Value;
            IList<double> torque = ((IFloatVectorValue)result.ExtractSignalValue(task, "Model/Torque/o0").FcnValues).Value;
            Assert.True(torque.Count > 10);
            for (int i = 0; i < torque.Count; i++) Assert.Equal(4 * speed[i] + 7, torque[i], 9);
            port.Disconnect();
        }

        [Fact]
        public void CaptureResultOfARecordingWithoutRowsIsEmpty()
        {
            string csv = Path.Combine(m_root, "empty.csv");
            // A header line, a blank line and the column line, with no data rows after them.
            File.WriteAllText(csv, "2026/12/16 10:00:00" + Environment.NewLine + Environment.NewLine + "Time,Model/Speed/o0" + Environment.NewLine);
            Type readerType = typeof(NordaTec.ASAM.XIL.Server.MAPort.MAPort).Assembly.GetType("NordaTec.ASAM.XIL.Server.Common.Capturing.CaptureResultReader");
            // The constructor takes the task name, the file and a start time of 0.
            var reader = (ICaptureResultReader)Activator.CreateInstance(readerType, "Task1", csv, 0d);
            reader.Load(out ICaptureResult result);
            Assert.NotNull(result);
            // Without rows, LastDataTime stays at the start time that was passed in.
            Assert.Equal(0d, reader.LastDataTime);
        }

        [Fact]
        public void StiSignalPlaysThroughSignalGeneratorToTheTarget()
        {
            IMAPort port = ConfiguredPort();
            ISignalGenerator generator = RampLoaded(port);
            Assert.Equal(ScriptState.READY, generator.ScriptState);
            generator.Start();
            Assert.Equal(ScriptState.RUNNING, generator.ScriptState);

            // the target hands the streamed samples to the mapped parameter: the 1 s constant, then the 2 s ramp to 10
            Task<string> line = m_target.StandardOutput.ReadLineAsync();
            Assert.True(line.Wait(10000));
            Assert.EndsWith("played 1000 samples, param 1 = 5", line.Result);
            line = m_target.StandardOutput.ReadLineAsync();
            Assert.True(line.Wait(10000));
            // The last played sample leaves the parameter at 9.995, just under the ramp's end
            // value of 10.
            Assert.EndsWith("played 2000 samples, param 1 = 9.995", line.Result);
            // the port reads the value played into the parameter
            Assert.Equal(9.995, ((IFloatValue)port.Read("Model/Control/Offset/Value")).Value, 9);
            // Polls every 50 ms, up to 5 s in all, for the generator to leave RUNNING.
            for (int i = 0; i < 100 && generator.ScriptState == ScriptState.RUNNING; i++) Thread.Sleep(50);
            Assert.Equal(ScriptState.FINISHED, generator.ScriptState);
            port.Disconnect();
        }

        /// <summary>The sample ramp (Data/Ramp.sti) loaded onto the running target for the parameter Offset.</summary>
        private static ISignalGenerator RampLoaded(IMAPort port)
        {
            // The simulation is started before the generator is created and loaded onto the
            // target.
            port.StartSimulation();
            ISignalGenerator generator = port.CreateSignalGenerator();
            generator.Load((ISignalGeneratorReader)new SignalGeneratorFactory().CreateSignalGeneratorSTIReaderByFileName(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Ramp.sti")));
            // Maps the Offset parameter onto the signal named "Speed" in Ramp.sti.
            generator.Assignments2 = new Dictionary<IVariableRef, string> { { new GenericVariableRef("Model/Control/Offset/Value"), "Speed" } };
            generator.LoadToTarget();
            return generator;
        }

        [Fact]
        public void SignalGeneratorStopsWithThePlayErrorWhenTheTargetGoesAway()
        {
            IMAPort port = ConfiguredPort();
            ISignalGenerator generator = RampLoaded(port);
            generator.Start();

            // the target stops after the 1 s constant, during the 2 s ramp: the loader reports a play error
            Task<string> line = m_target.StandardOutput.ReadLineAsync();
            Assert.True(line.Wait(10000));
            Assert.EndsWith("played 1000 samples, param 1 = 5", line.Result);
            // Killing the target here means Dispose finds it already exited.
            m_target.Kill();
            m_target.WaitForExit();
            // Waits up to 10 s, 200 polls of 50 ms, for the generator to leave RUNNING.
            for (int i = 0; i < 200 && generator.ScriptState == ScriptState.RUNNING; i++) Thread.Sleep(50);
            Assert.Equal(ScriptState.STOPPED, generator.ScriptState);
            // The stop code and description are those the generator reports for the failed play.
            Assert.Equal(1052ul, generator.StopInfo.Code);
            Assert.Contains("Play Error Code:-1", generator.StopInfo.CodeDescription);
            port.Disconnect();
        }

        /// <summary>A testbench of which only the MA port factory is reached, as Testbench hands it out behind its licence check.</summary>
        private class TestbenchBehindLicence : System.Runtime.Remoting.Proxies.RealProxy
        {
            /// <summary>
            /// The transparent proxy implements ITestbench and routes every call into Invoke.
            /// </summary>
            public TestbenchBehindLicence() : base(typeof(ASAM.XIL.Interfaces.Testbench.ITestbench)) { }
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                // Only the MAPortFactory getter is served, so any other use of the testbench
                // throws NotSupportedException and fails the test.
                if (call.MethodName != "get_MAPortFactory") throw new NotSupportedException(call.MethodName);
                // Returns a new port factory with no out arguments.
                return new System.Runtime.Remoting.Messaging.ReturnMessage(new NordaTec.ASAM.XIL.Server.MAPort.MAPortFactory(), null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void FrameworkWritesAndReadsVariableThroughMAPortConnector()
        {
            // Maps the sample's testbench label onto the Gain parameter, so writes to the
            // framework variable "Speed" reach Gain.
            string mapping = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "FrameworkMapping.xml")).Replace("Model/speed", "Model/Control/Gain/Gain");
            File.WriteAllText(Path.Combine(m_dir, "FrameworkMapping.xml"), mapping);
            // Points the framework configuration at the copied port configuration file.
            File.WriteAllText(Path.Combine(m_dir, "FrameworkConfiguration.xml"), File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "FrameworkConfiguration.xml")).Replace("Adx1MAPortConfig.xml", "ADX1MAPort.xml"));
            Type frameworkType = typeof(IxbeMex.Configuration.FrameworkConfiguration).Assembly.GetType("IxbeMex.Framework");
            var framework = (ASAM.XIL.Interfaces.Framework.IFramework)Activator.CreateInstance(frameworkType, true);
            var config = framework.LoadConfiguration(Path.Combine(m_dir, "FrameworkConfiguration.xml"));

            // the port connector Init would make, on the testbench's MA port factory
            var testbench = (ASAM.XIL.Interfaces.Testbench.ITestbench)new TestbenchBehindLicence().GetTransparentProxy();
            // Builds the connector with the proxy testbench as its only constructor argument,
            // allowing a non-public constructor.
            var connector = (ASAM.XIL.Implementation.XILSupportLibrary.Resolver.PortConnector)Activator.CreateInstance(frameworkType.Assembly.GetType("IxbeMex.PortConnectors.MAPortConnector"), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { testbench }, null);
            connector.Connect(config.PortDefs.Single());
            // Registers the connected connector in the framework's private dictionary under the
            // port instance name, in place of Init, which stops at the licence check (see
            // ServerTests).
            var connectors = (System.Collections.IDictionary)frameworkType.GetField("m_portConnectors", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(framework);
            connectors.Add(config.PortDefs.Single().PortInstanceName, connector);

            var speed = framework.CreateVariable("Speed");
            speed.Write(new FloatValue(2.5));
            // The value travels from the framework variable through the connector and the MAPort
            // to Gain, and back.
            Assert.Equal(2.5, ((IFloatValue)speed.Read()).Value);
            framework.Shutdown();
        }
    }
}
