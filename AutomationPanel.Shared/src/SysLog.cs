/*
 * Reads system log files through torsanor.dll and turns raw native event records into SysLogEvent
 * objects for display. Open fetches a handle, loads the table of type codes and their names,
 * resets the sequence counter and reads the log info. A caller then gets a start handle from
 * GetFirstEventHandle and calls GetNextEvent repeatedly, which decodes each record from a shared
 * byte buffer. Close releases the handle, and the finalizer also calls it. A static helper exports
 * a log to CSV without opening one.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Collections.Generic;
using System.Text;


namespace Console.Shared
{
	public class SysLog
	{
		const string TORSANOR_DLL_NAME = "torsanor.dll";

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		private static extern IntPtr SysLogOpenExisting( string FilePath );

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		private static extern int SysLogClose( IntPtr hLog, [MarshalAs( UnmanagedType.Bool )] bool New );

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		private static extern IntPtr SysLogGetFirstEventHandle( IntPtr hLog, int Section );

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		private static extern int SysLogGetNextEvent( IntPtr hLog, ref IntPtr hEvent, [MarshalAs( UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1 )] byte[] buf );
		/// <summary>
		/// Reused receive buffer for every GetNextEvent call; it is allocated lazily and dropped by
		/// Close.
		/// </summary>
		byte[] Data;

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		private static extern int SysLogGetInfo( IntPtr hLog, ref SL_INFO Info );

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		private static extern IntPtr SysLogGetFirstTypeHandle( IntPtr hLog );

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		private static extern bool SysLogExport( string SysLogFile, string StartTime, string Endtime, string OutputFile, string StatusChan, [MarshalAs( UnmanagedType.LPStr )] StringBuilder strErr );

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		private static extern int SysLogGetNextType( IntPtr hLog, ref IntPtr hType, ref Int16 Type, [MarshalAs( UnmanagedType.LPStr )] StringBuilder TypeString );

		/// <summary>
		/// Native log handle; IntPtr.Zero means no log is open, and Close and GetFirstEventHandle
		/// both check for it.
		/// </summary>
		IntPtr hLog = IntPtr.Zero;
		/// <summary>
		/// Running event number, reset to 0 by Open and incremented once per decoded event, so it
		/// counts events across all sections read since opening.
		/// </summary>
		int Sequence;
		public SL_INFO Info;
		/// <summary>
		/// Maps each type code reported by the log to its text; GetTypeText falls back to "Unknown"
		/// for codes not in it.
		/// </summary>
		public Dictionary<Int16, string> mapTypeText = new Dictionary<Int16, string>();

		/// <summary>
		/// Releases the native handle if the owner never called Close.
		/// </summary>
		~SysLog()
		{
			Close();
		}

		public bool Open( string FilePath )
		{
			hLog = SysLogOpenExisting( FilePath );
			if ( IntPtr.Zero == hLog )
				return false;

			StringBuilder sb = new StringBuilder( 256 );
			Int16 type = 0;
			// The table is cleared so that reopening does not keep type names from an earlier
			// file; Dictionary.Add throws if the log reports the same code twice.
			mapTypeText.Clear();

			IntPtr t = SysLogGetFirstTypeHandle( hLog );
			while ( IntPtr.Zero != t )
			{
				// Each call fills the code and name for the current handle and advances the
				// handle, ending the loop when it becomes IntPtr.Zero; the same StringBuilder is
				// reused for every name.
				SysLogGetNextType( hLog, ref t, ref type, sb );
				mapTypeText.Add( type, sb.ToString() );
			}

			Sequence = 0;
			// Open returns true only if both the open and the info read succeed.
			return GetInfo();
		}

		public void Close()
		{
			if ( IntPtr.Zero != hLog )
			{
				SysLogClose( hLog, false );
				hLog = IntPtr.Zero;
				// Dropping the buffer means the next GetNextEvent allocates a fresh one.
				Data = null;
			}
		}

		public IntPtr GetFirstEventHandle( int Section )
		{
			if ( IntPtr.Zero == hLog )
				return IntPtr.Zero;

			return SysLogGetFirstEventHandle( hLog, Section );
		}

		/// <summary>
		/// Record layout: bytes 0-1 total size, 2-3 type, 4-7 Unix seconds, 8-11 microseconds, then
		/// text from byte 12, with the last byte left out.
		/// </summary>
		public bool GetNextEvent( ref IntPtr Events, ref SysLogEvent e )
		{
			if ( null == Data )
				Data = new byte[32 * 1024]; //The torsanor message is limited to 32 768 bytes 

			// A return of 0 ends iteration and leaves the event and the sequence counter
			// untouched.
			if ( 0 == SysLogGetNextEvent( hLog, ref Events, Data ) )
				return false;

			UInt16 Size = BitConverter.ToUInt16( Data, 0 );
			e.Sequence = Sequence;
			e.Type = BitConverter.ToInt16( Data, 2 );
			e.TypeText = GetTypeText( e.Type );
			UInt32 secs = BitConverter.ToUInt32( Data, 4 );
			UInt32 usecs = BitConverter.ToUInt32( Data, 8 );
			DateTime dt = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
			dt = dt.AddSeconds( secs );
			// Microseconds become whole milliseconds by integer division, so 1999 gives 1 ms; the
			// UTC time is then converted to local time.
			dt = dt.AddMilliseconds( usecs / 1000 );
			e.Time = dt.ToLocalTime();
			// Text length is Size minus the 12 header bytes minus 1; for example, Size 20 gives 7
			// text bytes.
			byte[] a = new byte[Size - sizeof( UInt16 ) * 6 - 1];
			Buffer.BlockCopy( Data, sizeof( UInt16 ) * 6, a, 0, Size - sizeof( UInt16 ) * 6 - 1 );
			// Bytes are decoded with the system's default ANSI code page.
			e.Text = Encoding.Default.GetString( a );
			Sequence++;
			return true;
		}

		public bool GetInfo()
		{
			// cbSize is set to the managed size of SL_INFO before each call, so the native side
			// knows how large the structure it fills is.
			Info.cbSize = (UInt16)Marshal.SizeOf( Info );
			return 0 != SysLogGetInfo( hLog, ref Info );
		}

		public string GetTypeText( Int16 Type )
		{
			string s;
			if ( !mapTypeText.TryGetValue( Type, out s ) )
				return "Unknown";
			return s;
		}

		/// <summary>
		/// Exports between the given times through the native call; whatever text the native side
		/// wrote into the 1024-char buffer is returned in strMsg whether or not the export
		/// succeeded.
		/// </summary>
		static public bool SysLogExportToCSV( string SysLogFile, string StartTime, string EndTime, string OutputFile, string StatusChan, ref string strMsg )
		{
			StringBuilder sb = new StringBuilder( 1024 );
			bool ret = SysLogExport( SysLogFile, StartTime, EndTime, OutputFile, StatusChan, sb );

			strMsg = sb.ToString();
			return ret;
		}
	}

	/// <summary>
	/// One decoded log record; its TypeImage is derived from Type rather than stored.
	/// </summary>
	public class SysLogEvent
	{
		public int Sequence
		{
			get;
			set;
		}

		public Int16 Type
		{
			get;
			set;
		}

		/// <summary>
		/// Passing NONE takes the default branch of each type, giving the plain icon with no check
		/// state.
		/// </summary>
		public Image TypeImage
		{
		  get
		  {
				return GetTypeImage(Type, MSG_ICON_CHECK_TYPE.NONE );
		  }
		}

		public string TypeText
		{
			get;
			set;
		}

		public DateTime Time
		{
			get;
			set;
		}

		public string Text
		{
			get;
			set;
		}

		/// <summary>
		/// Each known type has three icons, chosen by check state: UNCHECKED, CHECKED, or the plain
		/// icon for any other value.
		/// </summary>
		public static Image GetTypeImage( Int16 Type, MSG_ICON_CHECK_TYPE icontype )
		{
			switch( Type )
			{
				case SYSLOG_MSG_TYPE.ERROR:
					switch( icontype )
					{
					  case MSG_ICON_CHECK_TYPE.UNCHECKED:
					    return Console.Shared.Resources.msg_error_unchecked;
					    
					  case MSG_ICON_CHECK_TYPE.CHECKED:
		        return Console.Shared.Resources.msg_error_checked;
		        
		      default:
		        return Console.Shared.Resources.msg_error;
		      }

		    case SYSLOG_MSG_TYPE.LIMITS_CHANGE:
		      switch( icontype )
		      {
		      case MSG_ICON_CHECK_TYPE.UNCHECKED:
		        return Console.Shared.Resources.msg_limits_unchecked;
		        
		      case MSG_ICON_CHECK_TYPE.CHECKED:
		        return Console.Shared.Resources.msg_limits_checked;

		      default:
		        return Console.Shared.Resources.msg_limits;
		      }

		    case SYSLOG_MSG_TYPE.LOG:
		      switch( icontype )
		      {
		      case MSG_ICON_CHECK_TYPE.UNCHECKED:
		        return Console.Shared.Resources.syslog_img_log_unchecked;
		        
		      case MSG_ICON_CHECK_TYPE.CHECKED:
		        return Console.Shared.Resources.syslog_img_log_checked;

		      default:
		        return Console.Shared.Resources.syslog_img_log;
		      }

		    case SYSLOG_MSG_TYPE.COMMENT:
		      switch( icontype )
		      {
		      case MSG_ICON_CHECK_TYPE.UNCHECKED:
		        return Console.Shared.Resources.syslog_img_comment_unchecked;
		        
		      case MSG_ICON_CHECK_TYPE.CHECKED:
		        return Console.Shared.Resources.syslog_img_comment_checked;

		      default:
		        return Console.Shared.Resources.syslog_img_comment;
		      }
		     
		    case SYSLOG_MSG_TYPE.SECURITY:
		      switch( icontype )
		      {
		      case MSG_ICON_CHECK_TYPE.UNCHECKED:
		        return Console.Shared.Resources.syslog_img_security_unchecked;
		        
		      case MSG_ICON_CHECK_TYPE.CHECKED:
		        return Console.Shared.Resources.syslog_img_security_checked;

		      default:
		        return Console.Shared.Resources.syslog_img_security;
		      }
		      
		    case SYSLOG_MSG_TYPE.MAIL:
		      switch( icontype )
		      {
		      case MSG_ICON_CHECK_TYPE.UNCHECKED:
		        return Console.Shared.Resources.msg_mail_unchecked;
		        
		      case MSG_ICON_CHECK_TYPE.CHECKED:
		        return Console.Shared.Resources.msg_mail_checked;

		      default:
		        return Console.Shared.Resources.msg_mail;
		      }
		      
		    case SYSLOG_MSG_TYPE.USER_ATTENTION_REQUIRED:
		      switch( icontype )
		      {
		      case MSG_ICON_CHECK_TYPE.UNCHECKED:
		        return Console.Shared.Resources.msg_check_unchecked;
		        
		      case MSG_ICON_CHECK_TYPE.CHECKED:
		        return Console.Shared.Resources.msg_check_checked;

		      default:
		        return Console.Shared.Resources.msg_check;
		      }

		    // Any type code not listed above gets the malformed-message icons.
		    default:
		      switch( icontype )
		      {
		      case MSG_ICON_CHECK_TYPE.UNCHECKED:
          return Console.Shared.Resources.msg_malformed_unchecked;
          
        case MSG_ICON_CHECK_TYPE.CHECKED:
          return Console.Shared.Resources.msg_malformed_checked;

        default:
          return Console.Shared.Resources.msg_malformed;
        }
	  }
	}
}
}
