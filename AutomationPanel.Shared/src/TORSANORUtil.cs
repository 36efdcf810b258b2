/*
 * Declares the torsanor.dll entry points used by the console for macro substitution, solution
 * selection, help and logging. It also wraps the native support-file search. FindSupportFiles runs
 * an open, count, read and close sequence on a search handle, and FindSupportFile retries once
 * with a larger buffer when the first one is too small.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;

namespace Console.Shared
{
	public static class TORSANORUtil
	{
		const string TORSANOR_DLL_NAME = "torsanor.dll";

		/// <summary>
		/// Both substitution calls write into a caller-supplied StringBuilder whose size limit is
		/// passed as maxlen.
		/// </summary>
		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern Int16 MacroSubstituteRDB( string inValue, [MarshalAs( UnmanagedType.LPStr )] StringBuilder retValue, Int32 maxlen );
		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern Int16 MacroSubstituteFile( string inValue, [MarshalAs( UnmanagedType.LPStr )] StringBuilder retValue, Int32 maxlen, [MarshalAs( UnmanagedType.LPStr )] string filepath );

		/// <summary>
		/// This export is bound by its C++ decorated name, so the import must give the exact symbol
		/// as EntryPoint.
		/// </summary>
		const string SHOW_ABOUT_DIALOG_PROC = "?ShowAboutDialog@@YAXPAD0@Z";
		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = SHOW_ABOUT_DIALOG_PROC )]
		public static extern void ShowAboutDialog( string ExePath, string Name );

    [DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
    public static extern int HtmlHelpW( IntPtr hwndCaller, [MarshalAs( UnmanagedType.LPWStr )] string pszFile, uint uCommand, IntPtr dwData );
    
    [DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern int DynamicCalcRebuild( );

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern int SelectSupport();

		/// <summary>
		/// The Ex variants return the chosen result in retValue, limited to maxlen, and take a flag
		/// that controls whether the config INI is updated.
		/// </summary>
		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern int SelectSupportEx( [MarshalAs( UnmanagedType.LPStr )] StringBuilder retValue, Int32 maxlen, bool UpdateConfigIni );
		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern int SelectSupportEx2( [MarshalAs( UnmanagedType.LPStr )] StringBuilder retValue, Int32 maxlen, bool UpdateConfigIni, bool bPatchModuleOnly );

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern bool ValidateSolutionArg( [MarshalAs( UnmanagedType.LPStr )] string SupportDir, [MarshalAs( UnmanagedType.LPStr )] string ErrorTitle );

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern void SavePersistentChannels();

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern int GetNumberOfPIDs( int iFrequence, string strExclude );

		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern int IsStringErrorWarningMessage( string strMsg );
		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern bool CopyRemoteSupportFile( string LocalFilePath );
		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern int GetMaxBlackBoxChannels( );
		[DllImport( TORSANOR_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern void LogSecurityMessage( bool NotifySoftpanel, string Message );

		public const string FSF_SUBDIR_TEST = "Test";
		/// <summary>
		/// Found paths are appended to the caller's list without clearing it first, so repeated
		/// calls accumulate results.
		/// </summary>
		public static void FindSupportFiles( string SubDir, string Pattern, List<string> list, uint Flags = 0 )
		{
			// The search handle from Open must be passed to GetCount and GetAt and then released
			// with Close.
			IntPtr ph = ConsoleNativeUtil.FindSupportFiles_Open( SubDir, Pattern, Flags );
			int count = ConsoleNativeUtil.FindSupportFiles_GetCount(ph);
			for ( int n = 0; n < count; n++ )
			{
				IntPtr pb = ConsoleNativeUtil.FindSupportFiles_GetAt( ph, n );
				// Each result is read from native memory as an ANSI string.
				list.Add( Marshal.PtrToStringAnsi( pb ) );
			}
			ConsoleNativeUtil.FindSupportFiles_Close( ph );
		}

		public static string FindSupportFile( string SubDir, string FileName )
		{
			StringBuilder strPath = new StringBuilder( 256 );
			// A return of 0 means the path fit; a non-zero value is the length the native side
			// needs.
			Int32 Size = ConsoleNativeUtil._FindSupportFile( SubDir, FileName, strPath, strPath.Capacity );
			if ( 0 != Size )
			{
				//Buffer was too small: retry with the requested size (+1 for the null termination)
				strPath.EnsureCapacity( Size + 1 );
				ConsoleNativeUtil._FindSupportFile( SubDir, FileName, strPath, strPath.Capacity );
			}
			// After the retry the builder holds the full path; if the second call also fails,
			// whatever is in the buffer is returned.
			return strPath.ToString();
		}
	}
}
