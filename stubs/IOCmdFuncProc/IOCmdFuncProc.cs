// Stand-in for the IO command function library the driver (BrariVan, 029) calls to switch a CAN
// channel of the IO device on or off (mailslot ACTIVECANCHANNEL / DEACTIVECANCHANNEL). There is no
// IO device here: the stand-in keeps each channel's state.
using System.Collections.Concurrent;

namespace BrariVan
{
    internal static class IOCmdFuncProc
    {
        private static readonly ConcurrentDictionary<uint, int> s_commState = new ConcurrentDictionary<uint, int>();

        /// <summary>Sets the communication of CAN channel ch on (1) or off (0); returns 0.</summary>
        internal static int SetConfigComm(uint ch, int on)
        {
            s_commState[ch] = on;
            return 0;
        }

    }
}
