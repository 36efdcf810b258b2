/*
 * Splits a raw system code version into a 16-bit version number and four capability flags held in
 * bits 16 to 19. All values are computed once in the constructor and then exposed through
 * read-only properties. The parameterless constructor leaves every field at zero, which gives
 * version 0 with all flags false.
 */
namespace TorveVia.MAPort
{
    public class SystemCodeVersion
    {
        // SystemCodeVersion: Definition
        private const long SUPPORTED_DATA_TYPE = 0x00010000;
        private const long INDEX_LIST_USE_SHM = 0x00020000;
        private const long XFER_MONITOR_DOUBLE = 0x00040000;
        private const long SUPPORTED_64BIT_INT = 0x00080000;
        /// <summary>
        /// Masks the whole low word, below the capability flags. For example, raw 0x0009000A gives
        /// version 10, with 64-bit int and data type support set.
        /// </summary>
        private const long SYSTEM_CODE_VERSION = 0x0000FFFF;

        // Member variable
        private readonly long _rawValue;
        private readonly int _systemCodeVersionValue;
        private readonly bool _isSupported64BitInt;
        private readonly bool _isSupportedDataType;
        private readonly bool _isIndexListUseShm;
        private readonly bool _isXferMonitorDouble;

        // Constructor
        public SystemCodeVersion()
        {
        }

        /// <summary>
        /// A flag is true when its bit is set in rawValue; bits above bit 19 are ignored, so
        /// 0x00100005 yields version 5 with no flags.
        /// </summary>
        public SystemCodeVersion(long rawValue)
        {
            _rawValue = rawValue;
            // The mask limits the result to 0 through 65535, so the cast to int never overflows,
            // even when the raw value is negative.
            _systemCodeVersionValue = (int) (_rawValue & SYSTEM_CODE_VERSION);
            _isSupported64BitInt = (_rawValue & SUPPORTED_64BIT_INT) != 0;
            _isSupportedDataType = (_rawValue & SUPPORTED_DATA_TYPE) != 0;
            _isIndexListUseShm = (_rawValue & INDEX_LIST_USE_SHM) != 0;
            _isXferMonitorDouble = (_rawValue & XFER_MONITOR_DOUBLE) != 0;
        }

        // Member function
        public long RawValue => _rawValue;

        public int SystemCodeVersionValue => _systemCodeVersionValue;

        public bool IsSupported64BitInt => _isSupported64BitInt;

        public bool IsSupportedDataType => _isSupportedDataType;

        public bool IsIndexListUseShm => _isIndexListUseShm;

        public bool IsXferMonitorDouble => _isXferMonitorDouble;
    }
}
