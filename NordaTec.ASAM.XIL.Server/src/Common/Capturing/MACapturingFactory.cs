/*
 * Creates the writer objects that MACapture.Start accepts: MDF writers and memory writers, plus
 * the file writer built from a proprietary "path[,flag]" string. All reader and result factories
 * throw NotImplementedException. The file writer's parsed path, save mode and format are read by
 * Start to fill the data-log file condition; its own Save is not used for that.
 */
using NordaTec.TcNgi.Components.DataLog;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Implementation.Testbench.Common.Port;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.DocumentHandling;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using System;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    internal class MACapturingFactory : ICapturingFactory
    {
        public ICaptureResult CreateCaptureResult()
        {
            throw new NotImplementedException();
        }

        public ICaptureResultMDFReader CreateCaptureResultMDFReader()
        {
            throw new NotImplementedException();
        }

        public ICaptureResultMDFReader CreateCaptureResultMDFReaderByFileName(string fileName)
        {
            throw new NotImplementedException();
        }

        public ICaptureResultMDFWriter CreateCaptureResultMDFWriter()
        {
            return new MACaptureResultMDFWriter();
        }

        public ICaptureResultMDFWriter CreateCaptureResultMDFWriterByFileName(string fileName)
        {
            return new MACaptureResultMDFWriter(fileName);
        }

        public ICaptureResultMemoryWriter CreateCaptureResultMemoryWriter()
        {
            return new MACaptureResultMemoryWriter();
        }

        public ICaptureResultReader CreateCaptureResultReaderByName(string proprietaryName)
        {
            throw new NotImplementedException();
        }

        public ICaptureResultWriter CreateCaptureResultWriterByName(string proprietaryName)
        {
            // The name is passed unchanged and parsed into path and save mode by the writer's
            // constructor.
            return new MACaptureResultWriter(proprietaryName);
        }
    }

    internal class MACaptureResultMemoryWriter : ICaptureResultMemoryWriter
    {
        public void Save(ICaptureResult captureResult)
        {
            throw new NotImplementedException();
        }
    }

    internal class MACaptureResultWriter : ICaptureResultWriter
    {
        public string FilePath { get; private set; }
        /// <summary>
        /// Overwrite is the default when the name has no second part.
        /// </summary>
        public SaveMode SaveMode { get; private set; } = SaveMode.eOVERWRITE;
        /// <summary>
        /// No code in this class changes the format, so it stays CSV.
        /// </summary>
        public FileFormat FileFormat { get; private set; } = FileFormat.eCSV;

        public MACaptureResultWriter(string ProprietaryName)
        {
            // Splits on commas: "log.csv,false" gives path "log.csv" and append mode,
            // "log.csv,TRUE" gives overwrite, and "log.csv" keeps overwrite. Any text after a
            // second comma is ignored.
            string[] spliit = ProprietaryName.Split(',');
            FilePath = spliit[0];
            if (spliit.Length > 1)
                SaveMode = spliit[1].Equals("true", StringComparison.CurrentCultureIgnoreCase) ? SaveMode.eOVERWRITE : SaveMode.eAPPEND;
        }

        public void Save(ICaptureResult captureResult)
        {
            throw new NotImplementedException();
        }
    }


}
