/*
 * Implements the capturing factory by handing out the writer types of this namespace: MDF writers
 * with or without a preset file name, an in-memory writer, and a writer configured by proprietary
 * name. Writers are built fresh on each call, and the factory keeps no state between calls.
 */
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    class CapturingFactory : ICapturingFactory
    {
        #region ICapturingFactory Members

        public ICaptureResult CreateCaptureResult()
        {
            throw new System.NotImplementedException();
        }

        public ICaptureResultMDFReader CreateCaptureResultMDFReader()
        {
            throw new System.NotImplementedException();
        }
        public ICaptureResultMDFReader CreateCaptureResultMDFReaderByFileName(string fileName)
        {
            throw new System.NotImplementedException();
        }

        public ICaptureResultMDFWriter CreateCaptureResultMDFWriter()
        {
            return new CaptureResultMDFWriter();
        }
        public ICaptureResultMDFWriter CreateCaptureResultMDFWriterByFileName(string fileName)
        {
            return new CaptureResultMDFWriter(fileName);
        }
        public ICaptureResultMemoryWriter CreateCaptureResultMemoryWriter()
        {
            return new CaptureResultMemoryWriter();
        }
        public ICaptureResultReader CreateCaptureResultReaderByName(string proprietaryName)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The proprietary name is passed through unchanged; CaptureResultWriter splits it into a
        /// file path and an optional save-mode flag.
        /// </summary>
        public ICaptureResultWriter CreateCaptureResultWriterByName(string proprietaryName)
        {
            return new CaptureResultWriter(proprietaryName);
        }

        #endregion
    }
}
