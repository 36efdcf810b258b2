/*
 * Declares P/Invoke entry points into kernel32, wininet and user32, along with the Win32 constant
 * values passed to them. Handles and pointers are declared as int. The ANSI "A" entry points take
 * strings marshalled with VBByRefStr, so text crosses as ANSI and is copied back into the caller's
 * string. The WinINet FTP calls go in order: InternetOpen gives a session handle, InternetConnect
 * opens an FTP connection on it, the Ftp functions work on that handle, and InternetCloseHandle
 * releases it.
 */
using System;
using System.Runtime.InteropServices;

namespace TorveVia.ADXProject.ProjXfer
{


	internal sealed class mTALSATORWin32ApiDef
	{
		#region "Win32API Declaration"

		/// <summary>
		/// Milliseconds since system start, read as int: the value turns negative after about 24.9
		/// days and wraps after about 49.7. cVCNADXTelnetSession subtracts values unchecked to get
		/// elapsed time.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "GetTickCount")]
		public static extern int GetTickCount();

		[DllImport("kernel32.dll", EntryPoint = "lstrcpyA")]
		public static extern int lstrcpy(int lpString1, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpString2);

		/// <summary>
		/// WinINet BOOL results come back as int: nonzero means success, 0 means failure.
		/// </summary>
		[DllImport("wininet.dll", EntryPoint = "InternetCloseHandle")]
		public static extern int InternetCloseHandle(int hInet);

		[DllImport("wininet.dll", EntryPoint = "InternetConnectA")]
		public static extern int InternetConnect(int hInternetSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszServerName, short nServerPort, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszUsername, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPassword, int dwService, int dwFlags, int dwContext);

		[DllImport("wininet.dll", EntryPoint = "InternetOpenA")]
		public static extern int InternetOpen([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszAgent, int dwAccessType, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszProxyName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszProxyBypass, int dwFlags);

		[DllImport("wininet.dll", EntryPoint = "FtpCreateDirectoryA")]
		public static extern int FtpCreateDirectory(int hFtpSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszDirectory);

		[DllImport("wininet.dll", EntryPoint = "FtpDeleteFileA")]
		public static extern int FtpDeleteFile(int hFtpSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszFileName);

		[DllImport("wininet.dll", EntryPoint = "FtpGetFileA")]
		public static extern int FtpGetFile(int hFtpSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszRemoteFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszNewFile, bool fFailIfExists, int dwLocalFlagsAndAttributes, int dwInternetFlags, int dwContext);

		[DllImport("wininet.dll", EntryPoint = "FtpPutFileA")]
		public static extern int FtpPutFile(int hFtpSession, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszLocalFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszNewRemoteFile, int dwFlags, int dwContext);

		[DllImport("user32.dll", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
		#endregion

		#region "Const Declaration"

		public const short MAX_PATH = 260;
		public const short CF_TEXT = 1;
		public const short CF_PRIVATEFIRST = 512;
		public const short CF_PRIVATELAST = 767;
		/// <summary>
		/// 512 + 10 = 522, a format number inside the private clipboard range 512–767.
		/// </summary>
		public const int CF_PRIVATEVC2 = CF_PRIVATEFIRST + 10;
		/// <summary>
		/// 64 * 1024 - 10 = 65526.
		/// </summary>
		public const int CF_STRINGMAX = 64 * 1024 - 10;
		public const short INTERNET_OPEN_TYPE_PRECONFIG = 0;
		public const short INTERNET_OPEN_TYPE_DIRECT = 1;
		public const short INTERNET_OPEN_TYPE_PROXY = 3;
		public const short FILE_ATTRIBUTE_ARCHIVE = 32;
		public const short FILE_ATTRIBUTE_COMPRESSED = 2048;
		public const short FILE_ATTRIBUTE_DIRECTORY = 16;
		public const short FILE_ATTRIBUTE_HIDDEN = 2;
		public const short FILE_ATTRIBUTE_NORMAL = 128;
		public const short FILE_ATTRIBUTE_READONLY = 1;
		public const short FILE_ATTRIBUTE_SYSTEM = 4;
		public const short FILE_ATTRIBUTE_TEMPORARY = 256;
		public const short INTERNET_FLAG_TRANSFER_ASCII = 1;
		public const short INTERNET_FLAG_TRANSFER_BINARY = 2;
		public const short INTERNET_DEFAULT_FTP_PORT = 21;
		public const short INTERNET_SERVICE_FTP = 1;
		/// <summary>
		/// 134217728 is 0x08000000, the passive-mode FTP flag for InternetConnect.
		/// </summary>
		public const int INTERNET_FLAG_PASSIVE = 134217728;
		public const int EM_LINESCROLL = 182;
		public const int EM_GETLINECOUNT = 186;
		public const int EM_LINEINDEX = 187;
		public const int EM_GETFIRSTVISIBLELINE = 206;

		// Bitmap表示時のちらつき防止用
		public const int WM_SETREDRAW = 0x0B;

		/// <summary>
		/// Declared uint, unlike the int message constants around it, so it needs a cast where
		/// SendMessage expects int.
		/// </summary>
		public const uint WM_NCLBUTTONDOWN = 0xa1;
		public const int WM_SYSCOMMAND = 0x112;
		public const int CS_NOCLOSE = 0x200;
		#endregion
	}
}
