/*
 * Declares the cdecl entry points of remotedb.dll and mailbox.dll, with strings marshalled as ANSI
 * (LPStr).
 */
using System.Runtime.InteropServices;

namespace calnenix.belnerel.com
{
    /// <summary>
    /// The calneNix libraries the plug-in talks to: the RDB client (remotedb.dll) and the
    /// mailslot library (mailbox.dll).
    /// </summary>
    public static class calneNixLibraryWrapper
    {
        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern short RDBConnect([MarshalAs(UnmanagedType.LPStr)] string MachineName);

        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern short RDBDisconnect();

        [DllImport("mailbox.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SendToMailslot([MarshalAs(UnmanagedType.LPStr)] string senderName,
            [MarshalAs(UnmanagedType.LPStr)] string sendToAddress,
            [MarshalAs(UnmanagedType.LPStr)] string mailMessage, int Length, int Priority);

        public static int SendMail(string From, string To, string Message)
        {
            // The length is Message's byte count in the system's default ANSI code page, which is
            // what LPStr marshalling sends, rather than its character count. The priority is
            // always 0.
            return SendToMailslot(From, To, Message, System.Text.Encoding.Default.GetByteCount(Message), 0);
        }
    }
}
