/*
 * Wraps a native channel-assignment library behind a handle that is loaded on the first
 * GetSystemChannel call and reused until Reset unloads it, after which the next call loads it
 * again. GetSystemChannel fills the caller's StringBuilder with the system channel for a module
 * channel name.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SolutionData
{
    public class ChanAssign
    {
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern IntPtr ChanAssign_Load();

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern bool ChanAssign_Unload(IntPtr h);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern int ChanAssign_GetSystemChannel(IntPtr h, string szModuleName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szChannel, int iChannelLen);

        IntPtr _Handle = IntPtr.Zero;


        public void Reset()
        {
            if (_Handle != IntPtr.Zero)
            {
                ChanAssign_Unload(_Handle);
                _Handle = IntPtr.Zero;
            }
        }
        public bool GetSystemChannel(string ModuleChannelName, StringBuilder sb)
        {
            if (_Handle == IntPtr.Zero)
            {
                _Handle = ChanAssign_Load();
            }

            // A negative return means failure. A positive return is taken as the length needed, so
            // the buffer grows to that length plus one and the call is repeated. For example, a
            // capacity of 16 and a return of 40 give a capacity of 41 and a second call; zero
            // means the first call's result stands.
            int iRetVal = ChanAssign_GetSystemChannel(_Handle, ModuleChannelName, sb, sb.Capacity);
            if (iRetVal < 0)
                return false;

            if (iRetVal > 0)
            {
                sb.Capacity = iRetVal + 1;
                ChanAssign_GetSystemChannel(_Handle, ModuleChannelName, sb, sb.Capacity);
            }

            return true;
        }
    }
}
