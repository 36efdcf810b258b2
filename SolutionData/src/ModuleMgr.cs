/*
 * Wraps a native module manager in AutomationPanel.Native.dll. The constructor creates the native
 * object and keeps its handle, passing a callback that forwards to the OnFileInfo event. Each
 * instance method passes that handle to the matching native export, and the finalizer releases it.
 * GetInfo and the static ReadModuleInfo both fill a buffer with newline-separated key=value pairs
 * and pick out the keys they need.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SolutionData
{
    public class ModuleMgr
    {
        /// <summary>
        /// Matches the integer the native CheckSource export returns; Success is an alias of OK, so
        /// the two compare equal.
        /// </summary>
        public enum CheckSourceResult
        {
            OK,
            NoServer,
            NoSource,
            // name SolutionBuilder uses
            Success = OK
        }

        public delegate void OnFileInfoCallback(IntPtr lParam, [MarshalAs(UnmanagedType.LPStr)]string Id);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr ModuleMgr_Create(OnFileInfoCallback Callback);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ModuleMgr_Delete(IntPtr Handle);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ModuleMgr_AddRequest(IntPtr Handle, IntPtr lParam, [MarshalAs(UnmanagedType.LPStr)]string Id);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ModuleMgr_GetInfo(IntPtr Handle, [MarshalAs(UnmanagedType.LPStr)] string Id,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder Ret, int RetLen);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ModuleMgr_ReadModuleInfo([MarshalAs(UnmanagedType.LPStr)] string Path,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder Ret, int RetLen);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern CheckSourceResult ModuleMgr_CheckSource(IntPtr Handle, [MarshalAs(UnmanagedType.LPStr)] string ModuleSource);

        /// <summary>
        /// Raised from the native callback with the lParam and Id it passes; AddRequest sends
        /// values of the same kinds.
        /// </summary>
        public event OnFileInfoCallback OnFileInfo;

        /// <summary>
        /// Keeps the delegate given to native code reachable, so the garbage collector cannot
        /// reclaim it while the native side may still call it.
        /// </summary>
        private OnFileInfoCallback _Callback = null;
        private IntPtr _Handle = IntPtr.Zero;

        private void Callback(IntPtr lParam, string Id)
        {
            if (OnFileInfo != null)
            {
                OnFileInfo(lParam, Id);
            }
        }

        public ModuleMgr()
        {
            _Callback = new OnFileInfoCallback(Callback);
            _Handle = ModuleMgr_Create(_Callback);
        }

        ~ModuleMgr()
        {
            DeleteContents();
        }

        /// <summary>
        /// Frees the native object at most once: the handle is zeroed after ModuleMgr_Delete, so a
        /// second call does nothing.
        /// </summary>
        private void DeleteContents()
        {
            if (IntPtr.Zero != _Handle)
            {
                ModuleMgr_Delete(_Handle);
                _Handle = IntPtr.Zero;
                _Callback = null;
            }
        }

        public void AddRequest(IntPtr lParam, string Id)
        {
            ModuleMgr_AddRequest(_Handle, lParam, Id);
        }

        /// <summary>
        /// A positive return means the 128-character buffer was too small; the buffer is grown to
        /// that count and the call is repeated. Any non-zero result after that means failure, and
        /// both outputs stay null. On success, keys are matched ignoring case and only the text
        /// between the first and second '=' is kept, so "Revision=12=a" yields "12". A missing key
        /// leaves its output null.
        /// </summary>
        public bool GetInfo(string Id, out string Locked, out string Revision)
        {
            StringBuilder Sb = new StringBuilder(128);
            int Count = ModuleMgr_GetInfo(_Handle, Id, Sb, Sb.Capacity);
            if (Count > 0)
            {
                Sb.Capacity = Count;
                Count = ModuleMgr_GetInfo(_Handle, Id, Sb, Sb.Capacity);
            }
            Locked = null;
            Revision = null;
            if (Count != 0)
            {
                return false;
            }
            foreach (string Pair in Sb.ToString().Split('\n'))
            {
                string[] Parts = Pair.Split('=');
                if (Parts.Length >= 2)
                {
                    if (0 == string.Compare("Locked", Parts[0], true))
                    {
                        Locked = Parts[1];
                    }
                    else if (0 == string.Compare("Revision", Parts[0], true))
                    {
                        Revision = Parts[1];
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the same buffer and parsing scheme as GetInfo, starting with 256 characters. Source
        /// is trimmed, then forward slashes become backslashes and doubled backslashes are merged,
        /// repeated until nothing changes: "a///b" becomes "a\\b" after the first pass and "a\b"
        /// after the second.
        /// </summary>
        public static bool ReadModuleInfo(string Path, out string Source, out string Revision)
        {
            StringBuilder Sb = new StringBuilder(256);
            int Count = ModuleMgr_ReadModuleInfo(Path, Sb, Sb.Capacity);
            if (Count > 0)
            {
                Sb.Capacity = Count;
                Count = ModuleMgr_ReadModuleInfo(Path, Sb, Sb.Capacity);
            }
            Source = null;
            Revision = null;
            if (Count != 0)
            {
                return false;
            }
            foreach (string Pair in Sb.ToString().Split('\n'))
            {
                string[] Parts = Pair.Split('=');
                if (Parts.Length >= 2)
                {
                    if (0 == string.Compare("Source", Parts[0], true))
                    {
                        Source = Parts[1].Trim();
                        for(;;)
                        {
                            string s = Source.Replace('/', '\\').Replace(@"\\", @"\");
                            if (0 == string.Compare(s, Source, true))
                            {
                                break;
                            }
                            Source = s;
                        }
                    }
                    else if (0 == string.Compare("Revision", Parts[0], true))
                    {
                        Revision = Parts[1].Trim();
                    }
                }
            }
            return true;
        }

        public CheckSourceResult CheckSource(string ModuleSource)
        {
            return ModuleMgr_CheckSource(_Handle, ModuleSource);
        }
    }
}
