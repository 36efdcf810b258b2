/*
 * Declares the WinINet and kernel32 entry points, constants and structures needed to run FTP from
 * managed code. The usual order is InternetOpen for a session handle, then InternetConnect with
 * INTERNET_SERVICE_FTP for a connection handle. The Ftp functions then run on that connection, and
 * InternetCloseHandle closes each handle in reverse order. Handles are carried as int, and strings
 * go by reference as ANSI to the A entry points.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.InteropServices;

namespace sysenv_xfer
{
    [StandardModule]
    internal sealed class mdlFTP
    {
        public const short MAX_PATH = 260;
        public const short INTERNET_OPEN_TYPE_DIRECT = 1;
        /// <summary>
        /// Passing port 0 to InternetConnect makes it use the default port of the chosen service.
        /// </summary>
        public const short INTERNET_INVALID_PORT_NUMBER = 0;
        public const short INTERNET_DEFAULT_FTP_PORT = 21;
        public const short INTERNET_SERVICE_FTP = 1;
        /// <summary>
        /// The transfer flags go in the dwFlags argument of FtpGetFile and FtpPutFile and may be
        /// ORed with INTERNET_FLAG_RELOAD; INTERNET_FLAG_PASSIVE belongs in the flags of
        /// InternetConnect.
        /// </summary>
        public const int INTERNET_FLAG_TRANSFER_ASCII = 1;
        public const int INTERNET_FLAG_TRANSFER_BINARY = 2;
        /// <summary>
        /// Written as a signed int, this value has only the top bit set.
        /// </summary>
        public const int INTERNET_FLAG_RELOAD = -2147483648;
        public const int INTERNET_FLAG_PASSIVE = 134217728;

        [DllImport("wininet.dll", EntryPoint="InternetCloseHandle", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern short InternetCloseHandle(int hInet);
        /// <summary>
        /// VBByRefStr passes each string by reference so native code can write into it; because
        /// SetLastError is set, Marshal.GetLastWin32Error gives the cause after a zero or false
        /// return.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint="InternetConnectA", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern int InternetConnect(int hInternetSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string sServerName, short nServerPort, [MarshalAs(UnmanagedType.VBByRefStr)] ref string sUsername, [MarshalAs(UnmanagedType.VBByRefStr)] ref string sPassword, int lService, int lFlags, int lContext);
        [DllImport("Kernel32", EntryPoint="CloseHandle", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern int CloseHandle(int hObject);
        [DllImport("wininet.dll", EntryPoint="FtpCreateDirectoryA", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern bool FtpCreateDirectory(int hFtpSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszDirectory);
        [DllImport("wininet.dll", EntryPoint="FtpDeleteFileA", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern bool FtpDeleteFile(int hFtpSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszRemoteFile);
        /// <summary>
        /// Returns a find handle, or 0 when nothing matches or the call fails; InternetFindNextFile
        /// is then called with that handle until it returns 0, and the handle is closed with
        /// InternetCloseHandle.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint="FtpFindFirstFileA", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern int FtpFindFirstFile(int hFtpSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszSearchFile, ref WIN32_FIND_DATA lpFindFileData, int dwFlags, int dwContent);
        /// <summary>
        /// The directory string must already be long enough, with its length passed in
        /// lpdwCurrentDirectory, because native code writes the path into that buffer.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint="FtpGetCurrentDirectoryA", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern int FtpGetCurrentDirectory(int hFtpSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszCurrentDirectory, ref int lpdwCurrentDirectory);
        /// <summary>
        /// With fFailIfExists true, the download fails if the local file already exists.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint="FtpGetFileA", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern bool FtpGetFile(int hFtpSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszRemoteFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszNewFile, bool fFailIfExists, int dwFlagsAndAttributes, int dwFlags, int dwContext);
        [DllImport("wininet.dll", EntryPoint="FtpPutFileA", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern bool FtpPutFile(int hFtpSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszLocalFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszRemoteFile, int dwFlags, int dwContext);
        [DllImport("wininet.dll", EntryPoint="FtpSetCurrentDirectoryA", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern bool FtpSetCurrentDirectory(int hFtpSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszDirectory);
        [DllImport("wininet.dll", EntryPoint="InternetFindNextFileA", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern int InternetFindNextFile(int hFind, ref WIN32_FIND_DATA lpvFindData);
        [DllImport("wininet.dll", EntryPoint="InternetOpenA", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern int InternetOpen([MarshalAs(UnmanagedType.VBByRefStr)] ref string sAgent, int lAccessType, [MarshalAs(UnmanagedType.VBByRefStr)] ref string sProxyName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string sProxyBypass, int lFlags);
        [DllImport("wininet.dll", EntryPoint="InternetReadFile", CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern short InternetReadFile(int hFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string sBuffer, int lNumBytesToRead, ref int lNumberOfBytesRead);

        /// <summary>
        /// Two halves of one 64-bit time value, low half first.
        /// </summary>
        public struct FILETIME
        {
            public int dwLowDateTime;
            public int dwHighDateTime;
        }

        public struct WIN32_FIND_DATA
        {
            public int dwFileAttributes;
            public mdlFTP.FILETIME ftCreationTime;
            public mdlFTP.FILETIME ftLastAccessTime;
            public mdlFTP.FILETIME ftLastWriteTime;
            /// <summary>
            /// The file size is nFileSizeHigh times 2^32 plus nFileSizeLow, both read as unsigned;
            /// a 5,000,000,000-byte file gives high 1 and low 705,032,704.
            /// </summary>
            public int nFileSizeHigh;
            public int nFileSizeLow;
            public int dwReserved0;
            public int dwReserved1;
            /// <summary>
            /// ByValTStr with SizeConst keeps both name buffers inline at fixed native sizes, the
            /// first matching MAX_PATH, so the marshaled layout matches the native structure.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=260), VBFixedString(260)]
            public string cFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=14), VBFixedString(14)]
            public string cAlternate;
        }
    }
}
