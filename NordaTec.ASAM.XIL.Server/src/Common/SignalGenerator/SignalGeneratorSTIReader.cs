/*
 * Loads an STI file into a signal generator. After checking that the file exists, it reads the
 * root element's default namespace and takes the last URI path segment as a version. It then picks
 * the matching versioned parser and assigns the parsed, transformed description set to the
 * generator.
 */
using NordaTec.ASAM.XIL.Server.Common.Error;
using NordaTec.ASAM.XIL.Server.Common.Signal.STI;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NordaTec.ASAM.XIL.Server.Common.SignalGenerator
{
    internal class SignalGeneratorSTIReader : SignalGeneratorReader, global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTIReader
    {
        public string FileName { get; set; }

        public override void Load(global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator signalGenerator)
        {
            if (!File.Exists(FileName))
            {
                throw new TorveViaPortException(global::ASAM.XIL.Implementation.Testbench.Common.Error.TestbenchPortExceptionFactory.Create_eCOMMON_FILE_NOT_FOUND(FileName), string.Empty);
            }

            ISTIReader ir = Read();
            // Goes through the generator's SignalDescriptionSet setter, so it fails unless the
            // generator is in CONFIGURATION.
            signalGenerator.SignalDescriptionSet = ir.transform();
        }


        private ISTIReader Read()
        {
            ISTIReader reader = GetSTIReader();
            reader.parse(this.FileName);

            return reader;
        }

        private ISTIReader GetSTIReader()
        {
            // The file is opened here for the namespace and again by the chosen parser; a root
            // with no default namespace has no such attribute and fails here.
            var uriAttribute = XElement.Load(FileName).Attribute("xmlns");
            var uri = new Uri(uriAttribute.Value);

            // A namespace ending in "/2.1.0" gives version 2.1.0 and the V_2_1_0 reader; any 2.0
            // version whose build is not 2, such as 2.0.1, uses V_2_0_0.
            Version version = new Version(uri.Segments.Last());
            if (version.Major == 2)
            {
                if (version.Minor == 0)
                {
                    if (version.Build == 2)
                    {
                        return new Signal.STI.V_2_0_2.STIReader();
                    }
                    else
                    {
                        return new Signal.STI.V_2_0_0.STIReader();
                    }

                }
                else if (version.Minor == 1)
                {
                    return new Signal.STI.V_2_1_0.STIReader();
                }
                else if (version.Minor == 2)
                {
                    return new Signal.STI.V_2_2_0.STIReader();
                }

            }
            throw new NotImplementedException();

        }

    }



}
