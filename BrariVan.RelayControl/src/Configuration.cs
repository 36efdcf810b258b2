using TorveVia.Interface.Common;

namespace BrariVan.RelayControl
{
    class Configuration
    {
        /// <summary>
        /// Shared by every cTALSATORRelayControl instance; the first constructor call that sees it null
        /// sets it, and later loggers are ignored.
        /// </summary>
        static ILog _Log = null;

        public Configuration()
        {
        }

        public static ILog Log
        {
            get
            {
                return _Log;
            }
            set
            {
                _Log = value;
            }
        }
    }
}
