using System;
using System.Runtime.InteropServices;
using System.Text;

namespace quatetra
{
	/// <summary>
	/// Wraps a WinINet FTP session. Every call clears the thread's last error first and then reads
	/// it back, so a nonzero last error is what marks failure, not the returned bool. Errors are
	/// echoed to the console while bolDebug is true and then rethrown.
	/// </summary>
	public class FTP
	{
		public const uint OPEN_TYPE_PRECONFIG=0;
		public const uint OPEN_TYPE_DIRECT=1;
		public const uint OPEN_TYPE_GATEWAY=2;
		public const uint OPEN_TYPE_PROXY=3;
		public const uint INVALID_PORT_NUMBER=0;
		public const uint DEFAULT_FTP_PORT=21;
		public const uint DEFAULT_GOPHER_PORT=70;
		public const uint DEFAULT_HTTP_PORT=80;
		public const uint DEFAULT_HTTPS_PORT=443;
		public const uint DEFAULT_SOCKS_PORT=1080;
		public const uint SERVICE_FTP=1;
		public const uint SERVICE_GOPHER=2;
		public const uint SERVICE_HTTP=3;
		public const uint CONNECTION_MODEM=1;
		public const uint CONNECTION_LAN=2;
		public const uint CONNECTION_PROXY=4;
		public const uint CONNECTION_MODEM_BUSY=8;
		public const uint FTP_TRANSFER_TYPE_ASCII=0x00000001;
		public const uint FTP_TRANSFER_TYPE_BINARY=0x00000002;

		private uint intErrorValue = 0;
		/// <summary>
		/// SetLastError(0) before each WinINet call is what lets GetError tell a fresh failure from
		/// a stale code left by an earlier call.
		/// </summary>
		[DllImport("kernel32.dll", CharSet=CharSet.Auto, EntryPoint="SetLastError")]
		public static extern uint SetLastError(uint uiErrorCode);
		[DllImport("kernel32.dll", CharSet=CharSet.Auto, EntryPoint="GetLastError")]
		public static extern uint GetLastError();
		[DllImport("wininet.dll", CharSet=CharSet.Auto, EntryPoint="InternetGetLastResponseInfo")]
		public static extern bool InternetGetLastResponseInfo(ref uint ulError, [MarshalAs(UnmanagedType.LPTStr)] string strBuffer, ref uint ulBufferLength);

		/// <summary>
		/// A zero handle means "not opened". Connect and Disconnect test against zero, so reset
		/// these to zero whenever a handle is closed.
		/// </summary>
		private IntPtr hInternetSession = new IntPtr(0);
		private IntPtr hInternetConnection = new IntPtr(0);
		private string strErrorText = "";
		private bool bolDebug = true;

		/// <summary>
		/// Laid out field by field to match the WIN32_FIND_DATA record that the find calls fill in.
		/// The field order and the fixed 260 and 14 character name buffers must not change.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		public class FileData
		{
			public int fileAttributes;
			public int creationTime_lowDateTime;
			public int creationTime_highDateTime;
			public int lastAccessTime_lowDateTime;
			public int lastAccessTime_highDateTime;
			public int lastWriteTime_lowDateTime;
			public int lastWriteTime_highDateTime;
			public int nFileSizeHigh;
			public int nFileSizeLow;
			public int dwReserved0;
			public int dwReserved1;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
				public string fileName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=14)]
				public string alternateFileName;
		}

		/// <summary>
		/// Only one buffer exists per instance, so each find call overwrites the previous result.
		/// Read fileName before making the next call.
		/// </summary>
		private FileData myFileData;

		public FTP()
		{
			myFileData = new FileData();
		}
		[DllImport("wininet.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Auto, EntryPoint="InternetOpen")]
		public static extern IntPtr InternetOpen(string strAppName, uint ulAccessType, string strProxy, string strProxyBypass, uint ulFlags);
		/// <summary>
		/// Opens a direct session with no proxy, under the fixed agent name "FTPTest".
		/// </summary>
		public void Open()
		{
			string strProxy = "";
			string strProxyBypass = "";

			try
			{
				ClearError();
				this.hInternetSession = InternetOpen("FTPTest", OPEN_TYPE_DIRECT, strProxy, strProxyBypass, 0);
				// Error 127 is tolerated here. A session handle can still come back while that
				// code is left over from loading the library, so only other codes count as
				// failure.
				if (GetError() && (this.intErrorValue!=127))
				{
					throw(new Exception("funIOpen failed, error value: " + this.intErrorValue + " - " + this.strErrorText));
				}
			}
			catch (Exception e)
			{
				if (this.bolDebug) Console.WriteLine(e.Message);
				throw(e);
			}
		}
		[DllImport("wininet.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Auto, EntryPoint="InternetConnect")]
		public static extern IntPtr InternetConnect(IntPtr ulSession, string strServer, uint ulPort, string strUser, string strPassword, uint ulService, uint ulFlags, uint ulContext);
		/// <summary>
		/// Opens the session on demand, then logs on to port 21 with the given user and password.
		/// Both the error check and the zero-handle check are needed because the call can fail
		/// without setting a last error.
		/// </summary>
		public void Connect(string strHostURL, string strUser, string strPW)
		{
			if (this.hInternetSession == (IntPtr)0)
			{
				this.Open();
			}
			try
			{
				ClearError();
				this.hInternetConnection = InternetConnect(this.hInternetSession, strHostURL, DEFAULT_FTP_PORT, strUser,
					strPW,
					SERVICE_FTP,
					0,
					0);
				if (GetError())
				{
					throw(new Exception("funIConnect failed, error value: " + this.intErrorValue + " - " + this.strErrorText));
				}
				if (this.hInternetConnection == (IntPtr)0)
				{
					throw(new Exception("Failed to get a handle in funIConnect - no error code given!"));
				}
			}
			catch (Exception e)
			{
				if (this.bolDebug) Console.WriteLine(e.Message);
				throw(e);
			}
		}
		[DllImport("wininet.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Auto, EntryPoint="InternetGetConnectedState")]
		public static extern bool InternetGetConnectedState(ref uint ulFlags, uint ulReserved);
		/// <summary>
		/// Requires a connection handle and throws without one. Note that this reports the
		/// machine's general connected state rather than the state of this FTP link: any nonzero
		/// flag counts as connected.
		/// </summary>
		public bool Connected()
		{
			uint x=0;
			bool bolConnected = false;

			try
			{
				if (this.hInternetConnection != (IntPtr)0)
				{
					ClearError();
					InternetGetConnectedState(ref x, 0);
					if (x > 0) bolConnected = true;
					if (GetError())
					{
						throw(new Exception("funIConnected failed, error value: " + this.intErrorValue + " - " + this.strErrorText));
					}
				}
				else
				{
					throw(new Exception("funIConnected failed; need to establish an Internet session first!"));
				}
			}
			catch (Exception e)
			{
				if (this.bolDebug) Console.WriteLine(e.Message);
				throw(e);
			}
			return bolConnected;
		}

		[DllImport("wininet.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Auto, EntryPoint="FtpGetCurrentDirectory")]
		public static extern bool FtpGetCurrentDirectory(IntPtr ulSession, System.Text.StringBuilder strPath, ref uint ulBuffLength);

		/// <summary>
		/// The buffer holds 255 characters, and the result is truncated or empty if the call fails.
		/// No error is checked or raised here.
		/// </summary>
		public string GetCurrentDirectory()
		{
			if (!this.Connected())
			{
				throw(new Exception("Please connect to FTP host first!"));
			}
			
			ClearError();
			// The capacity passed in is the buffer length the API may fill, so keep it equal to
			// b.Capacity.
			System.Text.StringBuilder b= new System.Text.StringBuilder(255);
			uint uiBuffLength = (uint)b.Capacity;
			FtpGetCurrentDirectory(this.hInternetConnection, b, ref uiBuffLength);
			return b.ToString();
		}

		[DllImport("wininet.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Auto, EntryPoint="FtpSetCurrentDirectory")]
		public static extern bool FtpSetCurrentDirectory(IntPtr ulSession, string strPath);
		public void ChangeDir(string strDir)
		{
			try
			{
				if (!this.Connected())
				{
					throw(new Exception("Please connect to FTP host first!"));
				}
				ClearError();
				FtpSetCurrentDirectory(this.hInternetConnection, strDir);
				if (GetError())
				{
					throw(new Exception("funFTPChangeDir failed, error value: " + this.intErrorValue + " - " + this.strErrorText));
				}
			}
			catch (Exception e)
			{
				if (this.bolDebug) Console.WriteLine(e.Message);
				throw(e);
			}
		}

		[DllImport("wininet.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Auto, EntryPoint="FtpFindFirstFile")]
		public static extern IntPtr FtpFindFirstFile(IntPtr ulSession, string strPath, [In][Out] FileData dirData, uint ulFlags, uint ulContext);
		[DllImport("wininet.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Auto, EntryPoint="InternetFindNextFile")]
		public static extern bool InternetFindNextFile(IntPtr ulFindFirst, [In][Out] FileData dirData);

		/// <summary>
		/// Returns the first match for Filter and hands the search handle back through the ref
		/// argument so FindNextFile can continue from it. With no match, the last error is 18 ("no
		/// more files") and this throws rather than returning empty.
		/// </summary>
		public string FindFirstFile(string Filter, ref IntPtr handleFindFirstFile)
		{
			string strFileNameFound = "";

			try
			{
				if (!this.Connected())
				{
					throw(new Exception("Please connect to FTP host first!"));
				}

				ClearError();
				handleFindFirstFile = FtpFindFirstFile(this.hInternetConnection, Filter, this.myFileData, 0, 0);
				if (GetError())
				{
					throw(new Exception("funFTPFirstFile failed, error value: " + this.intErrorValue + " - " + this.strErrorText));
				}
				// fileName is copied out of the shared buffer, which the next find call will
				// overwrite.
				strFileNameFound = this.myFileData.fileName;
			}
			catch (Exception e)
			{
				if (this.bolDebug) Console.WriteLine(e.Message);
				throw(e);
			}

			return strFileNameFound;
		}
		/// <summary>
		/// Returns "" once the search is exhausted or fails. The failure code is not read, so an
		/// empty name is the only end signal. The caller must pass the handle from FindFirstFile.
		/// </summary>
		public string FindNextFile(IntPtr handleFindFirstFile)
		{
			string strFileNameFound = "";

			try
			{
				if (!this.Connected())
				{
					throw(new Exception("Please connect to FTP host first!"));
				}

				ClearError();
				if (!InternetFindNextFile(handleFindFirstFile, this.myFileData))
				{
					strFileNameFound = "";
				}
				else
				{
					strFileNameFound = this.myFileData.fileName;
				}
			}
			catch (Exception e)
			{
				if (this.bolDebug) Console.WriteLine(e.Message);
				throw(e);
			}

			return strFileNameFound;
		}
		[DllImport("wininet.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Auto, EntryPoint="FtpGetFile")]
		public static extern bool FtpGetFile(IntPtr ulSession, string strRemoteFile, string strLocalFile, bool bolFailIfExist,
			uint ulFlags, uint ulInetFals, uint ulContext);
		/// <summary>
		/// The fail-if-exists flag is false, so an existing local file is overwritten. Flags 0
		/// leave the transfer type at the WinINet default rather than ASCII or BINARY.
		/// </summary>
		public void GetFile(string strRemoteFile, string strLocalFile)
		{
			try
			{
				if (!this.Connected())
				{
					throw(new Exception("Please connect to FTP host first!"));
				}
			
				ClearError();
				FtpGetFile(this.hInternetConnection, strRemoteFile, strLocalFile, false, 0, 0, 0);
				if (GetError())
				{
					throw(new Exception("funFTPGet failed, error value: " + this.intErrorValue + " - " + this.strErrorText));
				}
			}
			catch (Exception e)
			{
				if (this.bolDebug) Console.WriteLine(e.Message);
				throw(e);
			}
		}

		[DllImport("wininet.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Auto, EntryPoint="FtpPutFile")]
		public static extern bool FtpPutFile(IntPtr ulSession, string strLocalFile, string strRemoteFile,
			uint ulFlags, uint ulContext);
		/// <summary>
		/// Flags 0 use the default transfer type. Failure is detected only through the last error.
		/// </summary>
		public void PutFile(string strLocalFile, string strRemoteFile)
		{
			try
			{
				if (!this.Connected())
				{
					throw(new Exception("Please connect to FTP host first!"));
				}
			
				ClearError();
				FtpPutFile(this.hInternetConnection, strLocalFile, strRemoteFile, 0, 0);
				if (GetError())
				{
					throw(new Exception("funFTPPut failed, error value: " + this.intErrorValue + " - " + this.strErrorText));
				}
			}
			catch (Exception e)
			{
				if (this.bolDebug) Console.WriteLine(e.Message);
				throw(e);
			}
		}

		[DllImport("wininet.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Auto, EntryPoint="FtpDeleteFile")]
		public static extern bool FtpDeleteFile(IntPtr ulSession, string strFileName);
		public void DeleteFile(string strFileName)
		{
			try
			{
				if (!this.Connected())
				{
					throw(new Exception("Please connect to FTP host first!"));
				}
			
				ClearError();
				FtpDeleteFile(this.hInternetConnection, strFileName);
				if (GetError())
				{
					// Error 2 (file not found) is logged and swallowed, so deleting a file that is
					// already absent does not throw.
					if (this.intErrorValue == 2)
					{
						if (this.bolDebug) Console.WriteLine ("funFTPDeleteFile succeeded, but returned an error code " +
							this.intErrorValue.ToString() + " - ignored!");
					}
					else
					{
						throw(new Exception("funFTPDeleteFile failed, error value: " + this.intErrorValue + 
							" - " + this.strErrorText));
					}
				}
			}
			catch (Exception e)
			{
				if (this.bolDebug) Console.WriteLine(e.Message);
				throw(e);
			}
		}

		[DllImport("Wininet.dll", CallingConvention=CallingConvention.Winapi, CharSet=CharSet.Auto, EntryPoint="InternetCloseHandle")]
		public static extern bool InternetCloseHandle(IntPtr ulSession);
		/// <summary>
		/// Closes only the session handle. The session is reset to zero even when the close throws,
		/// so a later Connect reopens it; hInternetConnection keeps its old value.
		/// </summary>
		public void Disconnect()
		{
		    if (this.hInternetSession != (IntPtr)0)
			{
				try
				{
					ClearError();
				    InternetCloseHandle(this.hInternetSession);
				    if (GetError()) 
					{
						throw(new Exception("funFTPDisconnect failed, error value: " + this.intErrorValue + " - " + this.strErrorText));
					}
				}
				catch (Exception e)
				{
					if (this.bolDebug) Console.WriteLine(e.Message);
					throw(e);
				}
			}
		    this.hInternetSession = (IntPtr)0;
		}



		public void ClearError()
		{
			SetLastError(0);
		}
		/// <summary>
		/// Translates the current last error into strErrorText and returns true when it is nonzero.
		/// It must be called straight after the API call, before anything else can change the last
		/// error.
		/// </summary>
		public bool GetError()
		{
			intErrorValue = GetLastError();
			switch (intErrorValue)
			{
				case 127:
					strErrorText = "The specified procedure could not be found.";
					break;
				case 2:
					strErrorText = "The system cannot find the file specified.";
					break;
				case 18:
					strErrorText = "There are no more files.";
					break;
				case 123:
					strErrorText = "The filename, directory name, or volume label syntax is incorrect.";
					break;

				// For a server-side error, this first asks for the response length with an empty
				// buffer, then pads a string to that length and asks again. The padding gives the
				// second call room to write into.
				case 12003:
					//ERROR_INTERNET_EXTENDED_ERROR - extended error returned from the server
					try
					{
						string strError = "";
						uint uiLen = 0;
						// This call may replace intErrorValue with the server's own code. The
						// method's return value then reflects that code, not 12003.
						InternetGetLastResponseInfo(ref this.intErrorValue, strError, ref uiLen);
						if (uiLen > 0)
						{
							strError += new string(' ', (int)uiLen);
							InternetGetLastResponseInfo(ref this.intErrorValue, strError, ref uiLen);
							if (uiLen > 0)
							{
								strErrorText = "The server has returned an extended error: " + strError;
							}
							else
							{
								strErrorText = "The server has returned an extended error, but the text can not be recovered at all?!?.";
							}
						}
						else
						{
							strErrorText = "The server has returned an extended error, but the text can not be recovered!?.";
						}
					}
					catch (Exception e)
					{
						if (this.bolDebug) Console.WriteLine(e.Message);
					}
					break;
				case 12111:
					strErrorText = "The FTP operation was not completed because the session was aborted.";
					break;
				case 12110:
					strErrorText = "The requested operation cannot be made on the FTP session handle because an operation is already in progress.";
					break;
				case 12137:
					//ERROR_INTERNET_GOPHER_ATTRIBUTE_NOT_FOUND - The requested attribute could not be located.
					strErrorText = "The requested attribute could not be located.";
					break;
				case 12132:
					//ERROR_INTERNET_GOPHER_DATA_ERROR - An error was detected while receiving data from the Gopher server.
					strErrorText = "An error was detected while receiving data from the Gopher server.";
					break;
				case 12133:
					//ERROR_INTERNET_GOPHER_END - The end of the data has been reached.
					strErrorText = "The end of the data has been reached.";
					break;
				case 12135:
					strErrorText = "The type of the locator is not correct for this operation.";
					break;
				case 12134:
					//ERROR_INTERNET_GOPHER_INVALID_LOCATOR - The supplied locator is not valid.
					strErrorText = "The supplied locator is not valid.";
					break;
				case 12131:
					//ERROR_INTERNET_GOPHER_NOT_FILE - The request must be made for a file locator.
					strErrorText = "The request must be made for a file locator.";
					break;
				case 12136:
					//ERROR_INTERNET_GOPHER_NOT_GOPHER_PLUS - The requested operation can only be made against a Gopher+ server, or with a locator that specifies a Gopher+ operation.
					strErrorText = "The requested operation can only be made against a Gopher+ server, or with a locator that specifies a Gopher+ operation.";
					break;
				case 12130:
					//ERROR_INTERNET_GOPHER_PROTOCOL_ERROR - An error was detected while parsing data returned from the Gopher server.
					strErrorText = "An error was detected while parsing data returned from the Gopher server.";
					break;
				case 12138:
					//ERROR_INTERNET_GOPHER_UNKNOWN_LOCATOR - The locator type is unknown.
					strErrorText = "The locator type is unknown.";
					break;
				case 12151:
					strErrorText = "The server did not return any headers.";
					break;
				case 12155:
					//ERROR_INTERNET_HTTP_HEADER_ALREADY_EXISTS - The header could not be added because it already exists.
					strErrorText = "The header could not be added because it already exists.";
					break;
				case 12150:
					strErrorText = "The requested header could not be located.";
					break;
				case 12153:
					strErrorText = "The supplied header is invalid.";
					break;
				case 12154:
					//ERROR_INTERNET_INVALID_QUERY_REQUEST - The request made to HttpQueryInfo is invalid.
					strErrorText = "The request made to HttpQueryInfo is invalid.";
					break;
				case 12156:
					// ERROR_INTERNET_REDIRECT_FAILED - The redirection failed because either the scheme changed (HTTP to FTP) or all attempts made to redirect failed.
					strErrorText = "The redirection failed because either the scheme changed (HTTP to FTP) or all attempts made to redirect failed.";
					break;
				case 12168:
					strErrorText = "The redirection requires user confirmation.";
					break;
				case 12152:
					//ERROR_INTERNET_INVALID_SERVER_RESPONSE - The server response could not be parsed.
					strErrorText = "The server response could not be parsed.";
					break;
				case 12047:
					//ERROR_INTERNET_ASYNC_THREAD_FAILED - The application could not start an asynchronous thread.
					strErrorText = "The application could not start an asynchronous thread.";
					break;
				case 12010:
					//ERROR_INTERNET_BAD_OPTION_LENGTH - The length of an option supplied to InternetQueryOption or InternetSetOption is incorrect for the type of option specified.
					strErrorText = "The length of an option supplied to InternetQueryOption or InternetSetOption is incorrect for the type of option specified.";
					break;
				case 12166:
					strErrorText = "There was an error in the automatic proxy configuration script.";
					break;
				case 12022:
					//ERROR_INTERNET_BAD_REGISTRY_PARAMETER - A required registry value was located but is an incorrect type or has an invalid value.
					strErrorText = "A required registry value was located but is an incorrect type or has an invalid value.";
					break;
				case 12029:
					//ERROR_INTERNET_CANNOT_CONNECT - The attempt to connect to the server failed.
					strErrorText = "The attempt to connect to the server failed.";
					break;
				case 12042:
					strErrorText = "The application is posting and attempting to change multiple lines of text on a server that is not secure.";
					break;
				case 12044:
					//ERROR_INTERNET_CLIENT_AUTH_CERT_NEEDED - The server is requesting client authentication.
					strErrorText = "The server is requesting client authentication.";
					break;
				case 12046:
					//ERROR_INTERNET_CLIENT_AUTH_NOT_SETUP - Client authorization is not set up on this computer.
					strErrorText = "Client authorization is not set up on this computer.";
					break;
				case 12030:
					//ERROR_INTERNET_CONNECTION_ABORTED - The connection with the server has been terminated.
					strErrorText = "The connection with the server has been terminated.";
					break;
				case 12031:
					//ERROR_INTERNET_CONNECTION_RESET - The connection with the server has been reset.
					strErrorText = "The connection with the server has been reset.";
					break;
				case 12049:
					strErrorText = "Another thread has a password dialog in progress.";
					break;
				case 12163:
					strErrorText = "The Internet connection has been lost.";
					break;
				case 12171:
					strErrorText = "The function failed due to a security check.";
					break;
				case 12032:
					strErrorText = "The Win32 Internet function needs to redo the request.";
					break;
				case 12036:
					strErrorText = "The request failed because the handle already exists.";
					break;
				case 12039:
					strErrorText = "The application is moving from a non-SSL to an SSL connection because of a redirect.";
					break;
				case 12040:
					strErrorText = "The application is moving from an SSL to an non-SSL connection because of a redirect.";
					break;
				case 12027:
					strErrorText = "The format of the request is invalid.";
					break;
				case 12019:
					strErrorText = "The requested operation cannot be carried out because the handle supplied is not in the correct state.";
					break;
				case 12018:
					//ERROR_INTERNET_INCORRECT_HANDLE_TYPE - The type of handle supplied is incorrect for this operation.
					strErrorText = "The type of handle supplied is incorrect for this operation.";
					break;
				case 12014:
					strErrorText = "The request to connect and log on to an FTP server could not be completed because the supplied password is incorrect.";
					break;
				case 12013:
					strErrorText = "The request to connect and log on to an FTP server could not be completed because the supplied user name is incorrect.";
					break;
				case 12053:
					strErrorText = "The request requires a CD-ROM to be inserted in the CD-ROM drive to locate the resource requested.";
					break;
				case 12004:
					//ERROR_INTERNET_INTERNAL_ERROR - An internal error has occurred.
					strErrorText = "An internal error has occurred.";
					break;
				case 12045:
					//ERROR_INTERNET_INVALID_CA - The function is unfamiliar with the Certificate Authority that generated the server's certificate.
					strErrorText = "The function is unfamiliar with the Certificate Authority that generated the server's certificate.";
					break;
				case 12016:
					//ERROR_INTERNET_INVALID_OPERATION - The requested operation is invalid.
					strErrorText = "The requested operation is invalid.";
					break;
				case 12009:
					strErrorText = "A request to InternetQueryOption or InternetSetOption specified an invalid option value.";
					break;
				case 12033:
					//ERROR_INTERNET_INVALID_PROXY_REQUEST - The request to the proxy was invalid.
					strErrorText = "The request to the proxy was invalid.";
					break;
				case 12005:
					//ERROR_INTERNET_INVALID_URL - The URL is invalid.
					strErrorText = "The URL is invalid.";
					break;
				case 12028:
					//ERROR_INTERNET_ITEM_NOT_FOUND - The requested item could not be located.
					strErrorText = "The requested item could not be located.";
					break;
				case 12015:
					//ERROR_INTERNET_LOGIN_FAILURE - The request to connect and log on to an FTP server failed.
					strErrorText = "The request to connect and log on to an FTP server failed.";
					break;
				case 12041:
					//ERROR_INTERNET_MIXED_SECURITY - The content is not entirely secure. Some of the content being viewed may have come from unsecured servers.
					strErrorText = "The content is not entirely secure. Some of the content being viewed may have come from unsecured servers.";
					break;
				case 12007:
					//ERROR_INTERNET_NAME_NOT_RESOLVED - The server name could not be resolved.
					strErrorText = "The server name could not be resolved.";
					break;
				case 12034:
					strErrorText = "A user interface or other blocking operation has been requested.";
					break;
				case 12025:
					strErrorText = "An asynchronous request could not be made because a callback function has not been set.";
					break;
				case 12024:
					//ERROR_INTERNET_NO_CONTEXT - An asynchronous request could not be made because a zero context value was supplied.
					strErrorText = "An asynchronous request could not be made because a zero context value was supplied.";
					break;
				case 12023:
					//ERROR_INTERNET_NO_DIRECT_ACCESS - Direct network access cannot be made at this time.
					strErrorText = "Direct network access cannot be made at this time.";
					break;
				case 12020:
					strErrorText = "The request cannot be made via a proxy.";
					break;
				case 12017:
					//ERROR_INTERNET_OPERATION_CANCELLED - The operation was canceled, usually because the handle on which the request was operating was closed before the operation completed.
					strErrorText = "The operation was canceled, usually because the handle on which the request was operating was closed before the operation completed.";
					break;
				case 12011:
					//ERROR_INTERNET_OPTION_NOT_SETTABLE - The requested option cannot be set, only queried.
					strErrorText = "The requested option cannot be set, only queried.";
					break;
				case 12001:
					//ERROR_INTERNET_OUT_OF_HANDLES - No more handles could be generated at this time.
					strErrorText = "No more handles could be generated at this time.";
					break;
				case 12043:
					//ERROR_INTERNET_POST_IS_NON_SECURE - The application is posting data to a sever that is not secure.
					strErrorText = "The application is posting data to a sever that is not secure.";
					break;
				case 12008:
					//ERROR_INTERNET_PROTOCOL_NOT_FOUND - The requested protocol could not be located.
					strErrorText = "The requested protocol could not be located.";
					break;
				case 12165:
					//ERROR_INTERNET_PROXY_SERVER_UNREACHABLE - The designated proxy server cannot be reached.
					strErrorText = "The designated proxy server cannot be reached.";
					break;
				case 12048:
					//ERROR_INTERNET_REDIRECT_SCHEME_CHANGE - The function could not handle the redirection, because the scheme changed (HTTP to FTP).
					strErrorText = "The function could not handle the redirection, because the scheme changed (HTTP to FTP).";
					break;
				case 12021:
					//ERROR_INTERNET_REGISTRY_VALUE_NOT_FOUND - A required registry value could not be located.
					strErrorText = "A required registry value could not be located.";
					break;
				case 12026:
					//ERROR_INTERNET_REQUEST_PENDING - The required operation could not be completed because one or more requests are pending.
					strErrorText = "The required operation could not be completed because one or more requests are pending.";
					break;
				case 12038:
					//ERROR_INTERNET_SEC_CERT_CN_INVALID - SSL certificate common name (host name field) is incorrect - e.g. if you entered www.server.com and the common name on the certificate says www.different.com.
					strErrorText = "SSL certificate common name (host name field) is incorrect. eg if you entered www.server.com and the common name on the certificate says www.different.com.";
					break;
				case 12037:
					//ERROR_INTERNET_SEC_CERT_DATE_INVALID - SSL Certificate Date that was received from the server is bad. The certificate is expired.
					strErrorText = "SSL certificate date that was received from the server is bad. The certificate is expired.";
					break;
				case 12170:
					//ERROR_INTERNET_SEC_CERT_REVOKED - SSL Certificate had been revoked.
					strErrorText = "SSL certificate was revoked.";
					break;
				case 12169:
					//ERROR_INTERNET_SEC_INVALID_CERT - SSL certificate is invalid.
					strErrorText = "SSL certificate is invalid.";
					break;
				case 12157:
					strErrorText = "The application experienced an internal error loading the SSL libraries.";
					break;
				case 12164:
					strErrorText = "The Web site or server indicated is unreachable.";
					break;
				case 12012:
					//ERROR_INTERNET_SHUTDOWN - The Win32 Internet function support is being shut down or unloaded.
					strErrorText = "The Win32 Internet function support is being shut down or unloaded.";
					break;
				case 12159:
					strErrorText = "The required protocol stack is not loaded and the application cannot start WinSock.";
					break;
				case 12002:
					//ERROR_INTERNET_TIMEOUT - The request has timed out.
					strErrorText = "The request has timed out.";
					break;
				case 12158:
					//ERROR_INTERNET_UNABLE_TO_CACHE_FILE - The function was unable to cache the file.
					strErrorText = "The function was unable to cache the file.";
					break;
				case 12167:
					//ERROR_INTERNET_UNABLE_TO_DOWNLOAD_SCRIPT - The automatic proxy configuration script could not be downloaded. The INTERNET_FLAG_MUST_CACHE_REQUEST flag was set.
					strErrorText = "The automatic proxy configuration script could not be downloaded. The INTERNET_FLAG_MUST_CACHE_REQUEST flag was set.";
					break;
				case 12006:
					//ERROR_INTERNET_UNRECOGNIZED_SCHEME - The URL scheme could not be recognized, or is not supported.
					strErrorText = "The URL scheme could not be recognized, or is not supported.";
					break;

				// Unlisted codes still count as errors. Only the message text is generic.
				default:
					strErrorText = "Unknown error code: " + this.intErrorValue;
					break;
			}

			return this.intErrorValue != 0;
		}

	}
}
