/*
 * Reads one value from an INI file through the Windows GetPrivateProfileString call. When nothing
 * is read, it returns the fallback string the caller passes in.
 */
using System.Text;
using System.Runtime.InteropServices;
using System.Security;

namespace NordaTec.Components.ModelDef.calneNixInformation
{
	internal class IniFileHelper
	{
		public static string ReadValue(string path, string section, string key, string initialString)
		{
			// The buffer holds 256 characters, and the API cuts longer values short to fit.
			var temp = new StringBuilder(256);
			// Passing null as the API default makes a missing key yield zero characters, which
			// selects initialString. An empty value also reads as zero characters and so falls
			// back too.
			var i = NativeMethods.GetPrivateProfileString(section, key, null, temp, (uint)temp.Capacity, path);
			return i > 0 ? temp.ToString() : initialString;
		}

		[SuppressUnmanagedCodeSecurity]
		internal static class NativeMethods
		{
			[DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString", CharSet = CharSet.Unicode)]
			[return: MarshalAs(UnmanagedType.U4)]
			internal static extern uint GetPrivateProfileString(string lpAppName,
				string lpKeyName, string lpDefault, StringBuilder lpReturnedString,
				[MarshalAs(UnmanagedType.U4)] uint nSize, string lpFileName);
		}
	}
}
