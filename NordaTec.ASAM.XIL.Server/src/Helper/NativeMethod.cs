/*
 * Wraps native Windows calls for two start-up tasks. One adds an x64 folder beside the running
 * assembly to the DLL search path. The other checks product licences through a native entry point
 * chosen by process bitness.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace NordaTec.ASAM.XIL.Server.Helper {
  internal class NativeMethod {
    private const UInt32 LOAD_LIBRARY_SEARCH_DEFAULT_DIRS = 0x00001000;

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    static extern bool SetDefaultDllDirectories(UInt32 directoryFlags);
    
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    static extern Int32 AddDllDirectory(String lpPathName);
    
    internal static Boolean ProductLicensedEx(String productName, Int32 productNumber, Int32 featureNumber, Boolean bErrorMsg) {
      // Picks the 64-bit or 32-bit native implementation to match the running process.
      if (Environment.Is64BitProcess) {
        return NativeX64.ProductLicensedEx(productName, productNumber, featureNumber, bErrorMsg);
      } else {
        return NativeX86.ProductLicensedEx(productName, productNumber, featureNumber, bErrorMsg);
      }
    }

    internal static void AddDllDir() {
      if (IntPtr.Size == 8) {
        var runtimeDirName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "x64");
        // Runs in 64-bit processes only. Setting the default search directories first makes the
        // process search folders added through AddDllDirectory when it loads DLLs.
        SetDefaultDllDirectories(LOAD_LIBRARY_SEARCH_DEFAULT_DIRS);
        AddDllDirectory(runtimeDirName);
      }
    }

    internal static Boolean XILAPILicensed() {

      var licensed = false;

      // Passing the first check alone grants access. Failing it, one of the four checks below and
      // the named option check must both pass.
      if (!ProductLicensedEx(String.Empty, 3999, 999, false)) {
        if (ProductLicensedEx(String.Empty, 4150, 4150, false) || ProductLicensedEx(String.Empty, 4151, 4151, false) ||
            ProductLicensedEx(String.Empty, 4155, 4155, false) || ProductLicensedEx(String.Empty, 4156, 4156, false)) {
          if (ProductLicensedEx("calneNix.DC.Option.XILAPI", 4162, 4162, false)) {
            licensed = true;
          }
        }
      } else {
        licensed = true;
      }

      return licensed;
    }
  }
}
