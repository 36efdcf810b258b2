/*
 * Covers server parts that need no running target. The tests check that framework Init stops at
 * the testbench licence check, that STI files become signal descriptions, and that sampled
 * segments become DataLoader MAT pattern files. They also check how MAT reads, writes and file
 * names handle native memory, measured through glibc's mallinfo2, and that EES ports load
 * configurations and step through error sets. Data resolves sample files in the Data folder of the
 * test output directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ASAM.XIL.Implementation.TestbenchFactory.Testbench;
using ASAM.XIL.Interfaces.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator;
using ASAM.XIL.Interfaces.Testbench.EESPort;
using ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using NordaTec.ASAM.XIL.Server.Common.Signal;
using NordaTec.ASAM.XIL.Server.Common.SignalGenerator;
using NordaTec.ASAM.XIL.Server.Helper;
using NordaTec.ASAM.XIL.Server.EESPort;
using Xunit;

namespace XilServer.Tests
{
    public class ServerTests
    {
        private static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);

        [Fact]
        public void FrameworkInitStopsAtTheTestbenchLicenceCheck()
        {
            var framework = (ASAM.XIL.Interfaces.Framework.IFramework)Activator.CreateInstance(typeof(IxbeMex.Configuration.FrameworkConfiguration).Assembly.GetType("IxbeMex.Framework"), true);
            var config = framework.LoadConfiguration(Data("FrameworkConfiguration.xml"));
            var e = Assert.ThrowsAny<Exception>(() => framework.Init(config));
            while (e.InnerException != null && !(e is TestbenchPortException)) e = e.InnerException;
            Assert.Equal(1050ul, ((TestbenchPortException)e).Code);
            Assert.Contains("calneNix.DC.Option.XILAPI", ((TestbenchPortException)e).VendorCodeDescription);
            // A failed Init leaves the framework with no configuration.
            Assert.Null(framework.Configuration);
        }

        [Fact]
        public void StiFileBecomesSignalDescriptionSet()
        {
            new SignalGeneratorFactory().CreateSignalGeneratorSTIReaderByFileName(Data("Ramp.sti")).Load(out ISignalGenerator generator);
            var description = (ISegmentSignalDescription)generator.SignalDescriptionSet.Single();
            Assert.Equal("Speed", description.Name);
            Assert.Equal(5.0, description.GetValueAt(0.5, null));
            Assert.Equal(5.0, description.GetValueAt(2.0, null));
        }

        [Fact]
        public void SignalValueSegmentBecomesMatPatternFile()
        {
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "NordaTec.ASAM.XIL.Server", "Stimulation")); // as the DataLoader manager makes it
            var samples = new SignalValue(new FloatVectorValue(new List<double> { 0, 1, 2 }), new FloatVectorValue(new List<double> { 0, 10, 20 }));
            // Samples the linear segment every 0.5 s. Value is 10 * t here, so t = 0, 0.5, 1 and
            // 1.5 give 0, 5, 10 and 15.
            string mat = DataLoaderPatternFileCreator.Create(new SignalValueSegment(samples, InterpolationTypes.enumLINEAR), 0.5, null);
            // the pattern file: rows {time, value} sampled every 0.5 s through libmatio
            Assert.True(MATFile.GetDoubleVectorMatData(mat, "Vector", out double[,] rows));
            // Cast flattens the two-dimensional array row by row, so the rows appear as time,
            // value pairs.
            Assert.Equal(new double[] { 0, 0, 0.5, 5, 1, 10, 1.5, 15 }, rows.Cast<double>());
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MallInfo2 { public UIntPtr arena, ordblks, smblks, hblks, hblkhd, usmblks, fsmblks, uordblks, fordblks, keepcost; }

        [DllImport("libc")]
        private static extern MallInfo2 mallinfo2();

        /// <summary>Reading a MAT variable by name frees libmatio's copy once its values are taken: ten reads of an 8 MB
        /// variable leave the native heap in use (malloc's own count) less than one variable bigger.</summary>
        [Fact]
        public void ReadingAMatVariableFreesTheNativeVariable()
        {
            // In-use bytes are the allocated ordinary blocks plus the mmapped bytes; allocations
            // as large as these vectors typically fall in the mmapped part.
            Func<long> inUse = () => { MallInfo2 m = mallinfo2(); return (long)(ulong)m.uordblks + (long)(ulong)m.hblkhd; };
            string mat = Path.Combine(Path.GetTempPath(), "XilServer.Tests-" + Guid.NewGuid().ToString("N") + ".mat");
            // 500000 samples form two columns of doubles, time and value, which make 8 MB.
            double[] times = Enumerable.Range(0, 500000).Select(i => i * 0.001).ToArray();
            Assert.True(MATFile.WriteMATDoubleData(mat, "Vector", times, new double[times.Length, 1]));
            // A first read before the measurement keeps one-time allocations out of the count.
            Assert.True(MATFile.GetDoubleVectorMatData(mat, "Vector", out double[,] rows));
            long before = inUse();
            for (int i = 0; i < 10; i++)
                Assert.True(MATFile.GetDoubleVectorMatData(mat, "Vector", out rows));
            long grown = inUse() - before;
            File.Delete(mat);
            // Ten unfreed copies would add about 80 MB, while the limit is below a single 8 MB
            // variable.
            Assert.True(grown < 8000000, "native heap grew by " + grown + " bytes");
        }

        /// <summary>Writing a MAT variable frees the copies of its values and dims once libmatio has taken its own: ten
        /// writes of an 8 MB variable leave the native heap in use (malloc's own count) less than half of the 80 MB that
        /// ten unfreed copies would hold (the port tests beside it use the native heap too).</summary>
        [Fact]
        public void WritingAMatVariableFreesItsBuffers()
        {
            Func<long> inUse = () => { MallInfo2 m = mallinfo2(); return (long)(ulong)m.uordblks + (long)(ulong)m.hblkhd; };
            string mat = Path.Combine(Path.GetTempPath(), "XilServer.Tests-" + Guid.NewGuid().ToString("N") + ".mat");
            double[] times = Enumerable.Range(0, 500000).Select(i => i * 0.001).ToArray();
            var values = new double[times.Length, 1];
            Assert.True(MATFile.WriteMATDoubleData(mat, "Vector", times, values));
            long before = inUse();
            for (int i = 0; i < 10; i++)
                Assert.True(MATFile.WriteMATDoubleData(mat, "Vector", times, values));
            long grown = inUse() - before;
            File.Delete(mat);
            // The limit of 40 MB is half of the 80 MB that ten unfreed copies would hold.
            Assert.True(grown < 40000000, "native heap grew by " + grown + " bytes");
        }

        /// <summary>The file name of an open MAT file is read from libmatio's own copy, which stays the library's to free
        /// when the file is closed.</summary>
        [Fact]
        public unsafe void MatFileNameIsReadWhileTheFileIsOpen()
        {
            string mat = Path.Combine(Path.GetTempPath(), "XilServer.Tests-" + Guid.NewGuid().ToString("N") + ".mat");
            Assert.True(MATFile.WriteMATDoubleData(mat, "Vector", new double[] { 0, 1 }, new double[2, 1]));
            Assert.True(MATFile.OpenMatFile(mat, out mat_t* file));
            try
            {
                Assert.Equal(mat, Marshal.PtrToStringAnsi(MATFile.Mat_GetFilename(file)));
                // The name is read a second time to show that the first read left libmatio's copy
                // in place.
                Assert.Equal(mat, Marshal.PtrToStringAnsi(MATFile.Mat_GetFilename(file)));
            }
            finally
            {
                // Closed in finally so the file is released even when an assert fails.
                MATFile.CloseMatFile(file);
                File.Delete(mat);
            }
        }

        [Fact]
        public void SignalGeneratorFromTheFactoryDisposes()
        {
            var generator = (IDisposable)new SignalGeneratorFactory().CreateSignalGenerator();
            // Record.Exception returns null when Dispose throws nothing.
            Assert.Null(Record.Exception(() => generator.Dispose()));
        }

        [Fact]
        public void StiReaderRefusesMissingFile()
        {
            ISignalGenerator generator = null;
            Assert.ThrowsAny<TestbenchPortException>(() => new SignalGeneratorFactory().CreateSignalGeneratorSTIReaderByFileName(Data("none.sti")).Load(out generator));
        }

        [Fact]
        public void EesPortBuildsAndStepsThroughErrorSets()
        {
            var factory = new EESPortFactory();
            IEESPort port = factory.CreateEESPort("EES1");
            port.Configure(port.LoadConfiguration(Data("EESPortConfig.xml")));
            Assert.Equal(new[] { "IgnitionLine", "SensorSupply" }, port.SignalInfos.Select(s => s.Name));
            Assert.Equal(1, port.PotentialInfos.Single().PotentialType);

            IErrorConfiguration configuration = factory.CreateErrorConfiguration("Errors");
            IErrorSet first = configuration.CreateErrorSet("ToGround", default(TriggerType));
            // The first error set holds a single simple to-ground error on IgnitionLine.
            first.AddError(configuration.GetErrorFactory().CreateErrorToGround("IgnitionLine", default(LoadType)).AsSimple().Create());
            IErrorSet second = configuration.CreateErrorSet("Interrupt", default(TriggerType));
            second.AddError(configuration.GetErrorFactory().CreateInterruptError("SensorSupply").AsDynamic(500).Create());
            configuration.AddErrorSet(first);
            configuration.AddErrorSet(second);

            port.SetErrorConfiguration(configuration);
            // Download, Activate and Trigger are called in that order. Each Trigger moves to the
            // next error set in the order the sets were added.
            port.Download();
            port.Activate();
            port.Trigger();
            Assert.Equal(ErrorCategory.EC_ToGnd, port.GetActiveErrorSet().Errors.Single().ErrorCategory);
            port.Trigger();
            // The second Trigger activates the Interrupt set, whose only error names SensorSupply.
            Assert.Equal(new[] { "SensorSupply" }, port.GetActiveErrorSet().Errors.Single().SignalList);
        }

        [Fact]
        public void EesPortWithoutConfigFileHasNoSignalInfos()
        {
            IEESPort port = new EESPortFactory().CreateEESPort("EES1");
            // A missing configuration file does not throw; the port still reaches PORT_CONFIGURED,
            // only without signal infos.
            port.Configure(port.LoadConfiguration(Data("none.xml")));
            Assert.Null(port.SignalInfos);
            Assert.Equal(EESPortState.PORT_CONFIGURED, port.State);
        }
    }
}
