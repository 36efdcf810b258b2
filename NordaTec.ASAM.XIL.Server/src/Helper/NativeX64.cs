/*
 * Binds ProductLicensedEx from the named native library with cdecl calling, marshalling the
 * product name as an ANSI string.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace NordaTec.ASAM.XIL.Server.Helper
{
  static class NativeX64
  {
    const string TORSANOR_X64_DLL_NAME = "ptlibx64.dll";

    [DllImport(TORSANOR_X64_DLL_NAME,
        CallingConvention = CallingConvention.Cdecl)]
    public static extern bool ProductLicensedEx([MarshalAs(UnmanagedType.LPStr)] string productName, int productNumber, int featureNumber, bool bErrorMsg);
  }
}
