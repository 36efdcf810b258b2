/*
 * Declares native calls for test information that Read loads from a support directory. It adds
 * string-returning overloads of GetName and GetCode that size their buffers by asking the native
 * side for the length first.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Console.Shared
{
    public static class TestInfo
    {
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "TestInfo_Read")]
        public static extern bool Read(string sSupportDir);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "TestInfo_GetHandle")]
        public static extern int GetHandle(int hashid);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "TestInfo_GetName")]
        static extern int GetName(int iHandle, [MarshalAs(UnmanagedType.LPStr)] StringBuilder retValue, int Len);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "TestInfo_GetCode")]
        static extern int GetCode(int iHandle, [MarshalAs(UnmanagedType.LPStr)] StringBuilder retValue, int Len);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "TestInfo_GetNumLines")]
        public static extern int GetNumLines(int iHandle);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "TestInfo_hashid")]
        public static extern int hashid(String sHash);

        /// <summary>
        /// Calls the native export twice: first with a null buffer and zero length to learn the
        /// length, then with a buffer one larger for the terminator. Example: a length of 12 gives
        /// a capacity of 13. A length of zero or less returns null rather than an empty string.
        /// </summary>
        public static string GetName(int iHandle)
        {
            Int32 Len = GetName(iHandle, null, 0);
            if (0 >= Len)
                return null;
            StringBuilder retValue = new StringBuilder(Len + 1);
            GetName(iHandle, retValue, retValue.Capacity);
            return retValue.ToString();
        }

        public static string GetCode(int iHandle)
        {
            int Len = GetCode(iHandle, null, 0);
            if (0 >= Len)
                return null;
            StringBuilder retValue = new StringBuilder(Len + 1);
            // Uses the same two-call sizing as GetName, and the result of the second call is not
            // checked.
            GetCode(iHandle, retValue, retValue.Capacity);
            return retValue.ToString();
        }


    }

}
