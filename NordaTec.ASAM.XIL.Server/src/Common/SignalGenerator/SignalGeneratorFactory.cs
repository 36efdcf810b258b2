/*
 * Creates signal generators and the STI and STZ readers for the XIL testbench. Readers made by
 * file name get FileName set at creation, and the others start without one.
 */
using System;

namespace NordaTec.ASAM.XIL.Server.Common.SignalGenerator
{
    public class SignalGeneratorFactory : global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorFactory
    {
        public global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator CreateSignalGenerator()
        {
            // The generator made here has no log, MAPort or data loader manager of its own; only
            // the three-argument constructor supplies them, and the shared static log keeps
            // whatever another instance last set.
            return new SignalGenerator();
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTIReader CreateSignalGeneratorSTIReader()
        {
            return new SignalGeneratorSTIReader();
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTIReader CreateSignalGeneratorSTIReaderByFileName(string fileName)
        {
            // Only the path is stored here; the STI reader checks that the file exists when Load
            // runs.
            return new SignalGeneratorSTIReader() { FileName = fileName };
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTIWriter CreateSignalGeneratorSTIWriter()
        {
            throw new NotImplementedException();
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTIWriter CreateSignalGeneratorSTIWriterByFileName(string fileName)
        {
            throw new NotImplementedException();
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTZReader CreateSignalGeneratorSTZReader()
        {
            return new SignalGeneratorSTZReader();
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTZReader CreateSignalGeneratorSTZReaderByFileName(string fileName)
        {
            // Same as the STI case, with the file name stored for the STZ reader.
            return new SignalGeneratorSTZReader() { FileName = fileName };
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTZWriter CreateSignalGeneratorSTZWriter()
        {
            throw new NotImplementedException();
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTZWriter CreateSignalGeneratorSTZWriterByFileName(string fileName)
        {
            throw new NotImplementedException();
        }
    }
}
