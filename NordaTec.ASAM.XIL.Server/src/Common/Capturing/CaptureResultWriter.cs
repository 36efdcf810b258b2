/*
 * Configures a capture result writer from a comma-separated proprietary name that holds a file
 * path and an optional save-mode flag; the file format stays csv.
 */
using System;
using NordaTec.ASAM.XIL.Server.Common.CaptureResult;
using NordaTec.TcNgi.Components.DataLog;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    /// <summary>
    /// A simple implementation of CaptureResultXilWriter
    /// </summary>
    class CaptureResultWriter : ICaptureResultWriter
    {
        #region properties

        public string FilePath { get; private set; }
        public SaveMode SaveMode { get; private set; } = SaveMode.ASYNC;
        public FileFormat FileFormat { get; private set; } = FileFormat.csv;

        #endregion

        #region ctors

        public CaptureResultWriter(string ProprietaryName)
        {
            // The first field is the path. A second field of true, in any case, selects ASYNC, and
            // any other text selects SYNC; fields after the second are ignored. For out.csv,false
            // the mode is SYNC, and without a second field it stays ASYNC.
            var options = ProprietaryName.Split(new char[] {','});
            FilePath = options[0];
            if (options.Length > 1)
            {
                SaveMode = options[1].Equals("true", StringComparison.CurrentCultureIgnoreCase) ? SaveMode.ASYNC : SaveMode.SYNC;
            }
        }

        #endregion

        #region Methods

        public void Save(ICaptureResult captureResult)
        {
            throw new System.NotImplementedException();
        }

        #endregion
    }
}
