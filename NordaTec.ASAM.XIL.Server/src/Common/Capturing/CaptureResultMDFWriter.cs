/*
 * Holds the settings for writing a capture result in MDF format: a target file name, a version
 * string and an overwrite flag. The file name comes from the constructor or the setter, and 3.00
 * is the only version it reports as supported.
 */
using System.Collections.Generic;
using NordaTec.ASAM.XIL.Server.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    /// <summary>
    /// Functions to save the capture result of the capturing unit
    /// </summary>
    class CaptureResultMDFWriter : ICaptureResultMDFWriter
    {
        #region member

        public const string k_supportMDFVer = "3.00";

        #endregion

        #region properties

        public string FileName { get; set; }

        /// <summary>
        /// Builds a new one-element list on each read, so a caller that modifies the list does not
        /// change what later reads return.
        /// </summary>
        public IList<string> SupportedVersions => new List<string> { k_supportMDFVer };

        public string Version { get; set; } = "3.00";

        public bool Overwrite { get; set; } = true;

        #endregion

        #region ctors
        public CaptureResultMDFWriter()
        {

        }

        public CaptureResultMDFWriter(string fileName)
        {
            FileName = fileName;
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
