// Stand-in for the IO command function library the driver (BrariVan, 029) calls to switch a CAN
// channel of the IO device on or off (mailslot ACTIVECANCHANNEL / DEACTIVECANCHANNEL). There is no
// IO device here: the call is accepted.
namespace BrariVan
{
    internal static class IOCmdFuncProc
    {
        /// <summary>Sets the communication of CAN channel ch on (1) or off (0); returns 0.</summary>
        internal static int SetConfigComm(uint ch, int on)
        {
            return 0;
        }

    }
}
