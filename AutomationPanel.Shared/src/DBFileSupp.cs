/*
 * Exposes native entry points in AutomationPanel.Native.dll that work on a channel file object
 * held on the native side. A caller gets an IntPtr from New, passes it as the first argument to
 * every other call, and hands it to Delete when finished. The class keeps no state of its own, so
 * the caller must track that handle. Channels are changed by name through AddChan, InsertChan,
 * DeleteChan and ModifyChan. They are read by row index or by channel and field name. Load and
 * Save move the contents to and from a file path.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Console.Shared
{
    public class DBFileSupp
    {
        #region DLL

        /// <summary>
        /// The returned handle should eventually go to Delete, and after that it must not be passed
        /// to any other method here.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_New")]
        public static extern IntPtr New();

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_Delete")]
        public static extern void Delete(IntPtr Handle);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_Load")]
        public static extern bool Load(IntPtr Handle, string FilePath);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_Save")]
        public static extern bool Save(IntPtr Handle, string FilePath);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_AddChan")]
        public static extern bool AddChan(IntPtr Handle, string Name, string Type);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_InsertChan")]
        public static extern bool InsertChan(IntPtr Handle, string Name, string Type, string Before);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_DeleteChan")]
        public static extern bool DeleteChan(IntPtr Handle, string Name);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_ModifyChan")]
        public static extern bool ModifyChan(IntPtr Handle, string Name, string Field, string Value);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_GetNumChannels")]
        public static extern Int32 GetNumChannels(IntPtr Handle);

        /// <summary>
        /// Returns an Int32 rather than a bool and has no managed wrapper that resizes sbName. The
        /// caller passes a buffer with a matching iNameLen and must interpret the result code
        /// itself.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_GetChannelName")]
        public static extern Int32 GetChannelName(IntPtr Handle, Int32 iRow, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbName, Int32 iNameLen);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_GetChannelValue")]
        public static extern bool GetChannelValue(IntPtr Handle, Int32 iRow, Int32 iField, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbValue, Int32 iValueLen);

        /// <summary>
        /// Looks a value up by channel and field name, where GetChannelValue uses a row and a field
        /// index. Both write into the caller's StringBuilder, bounded by iValueLen.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_GetChannelFieldValue")]
        public static extern bool GetChannelFieldValue(IntPtr Handle, string ChanName, string FieldName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbValue, Int32 iValueLen);

        /// <summary>
        /// Gets the datadef class associated with this file
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DBFileSupp_GetDataDef")]
        public static extern IntPtr GetDataDef(IntPtr Handle);

        #endregion DLL
    }
}
