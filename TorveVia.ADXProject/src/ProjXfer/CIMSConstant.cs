/*
 * Defines integer tag type codes for I/O parameters as constants; the class has no state or
 * methods, so other code only reads these values.
 */
namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// DataType for CIMS constant class.
    /// </summary>
    internal class CIMSConstant
    {
        #region Public Constants

        /// <summary>
        /// Each value is a const, so it is compiled into the code that uses it; changing a value
        /// needs that code rebuilt.
        /// </summary>
        public const int K_IOPARAMTAGTYPE_DECIMATIONCOUNT = 1031620004;
 
        public const int K_IOPARAMTAGTYPE_SAMPLINGINTERVAL = 1034021009;
        public const int K_IOPARAMTAGTYPE_STEPSTARTEVENTTYPE = 1031701001;
        public const int K_IOPARAMTAGTYPE_SAMPLINGDECIMATIONCOUNT = 1031701002;
        public const int K_IOPARAMTAGTYPE_OVERRUNERRORPROCESSTYPE = 1031701004;
        public const int K_IOPARAMTAGTYPE_BUFFEROVERRUNERRORPROCESSTYPE = 1031701005;

        public const int K_IOPARAMTAGTYPE_TIMERINTERVAL = 1034701003;
        public const int K_IOPARAMTAGTYPE_THMONITORINTERVAL = 1034701027;

        #endregion
    }
}
