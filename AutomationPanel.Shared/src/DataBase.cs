/*
 * Binds the native database functions and adds one managed helper. Create takes a data definition
 * handle and returns a database handle. That handle is passed as h to the load, save, edit and
 * query calls, and finally to Delete. GetChannelValue wraps the private DataBase_GetAt export with
 * a grow-and-retry step, so a caller's StringBuilder is enlarged when the native side reports it
 * needs more room. The other members expose native dialogs and selection-string builders that fill
 * caller-supplied buffers.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Console.Shared
{
    public static class DataBase
    {

        #region DLL

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataBase_Create")]
        public static extern IntPtr Create(IntPtr hDataDef);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataBase_Delete")]
        public static extern void Delete(IntPtr h);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataBase_Load")]
        public static extern bool Load(IntPtr h, string szFilePath);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataBase_Save")]
        public static extern bool Save(IntPtr h, string szFilePath);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataBase_InsertChan")]
        public static extern bool InsertChan(IntPtr h, string ChannelName, string Type, string Before);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataBase_ModifyChan")]
        public static extern bool ModifyChan(IntPtr h, string ChannelName, string Field, string Value);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataBase_DeleteChan")]
        public static extern bool DeleteChan(IntPtr h, string ChannelName);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataBase_GetNumChannels")]
        public static extern Int32 GetNumChannels(IntPtr h);

        /// <summary>
        /// Kept private because its return code needs interpreting. GetChannelValue treats a
        /// negative result as failure, zero as success, and a positive value as the length the text
        /// requires.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataBase_GetAt")]
        static extern Int32 DataBase_GetAt(IntPtr h, Int32 Row, Int32 Col, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, Int32 Len);

        /// <summary>
        /// Reads the cell at Row and Col into sb, calling the native side at most twice. Example:
        /// with sb.Capacity 16 and a 40-character value, the first call returns 40. Capacity then
        /// becomes 41 to leave room for the terminator, and the second call returns 0, so the
        /// method returns true.
        /// </summary>
        public static bool GetChannelValue(IntPtr h, Int32 Row, Int32 Col, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb)
        {
            Int32 Error = DataBase_GetAt(h, Row, Col, sb, sb.Capacity);
            // A negative code ends the read at once without resizing.
            if (Error < 0) return false;
            if (Error > 0)
            {
                sb.Capacity = Error + 1;
                Error = DataBase_GetAt(h, Row, Col, sb, sb.Capacity);
            }
            // Any nonzero result from the second call, including another positive length, makes
            // the method return false.
            return Error == 0;
        }

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataBase_HasChannel")]
        public static extern bool HasChannel(IntPtr h, [MarshalAs(UnmanagedType.LPStr)] string ChannelName);

        /// <summary>
        /// No EntryPoint is given, so the export is looked up under the method name. Its integer
        /// result is marshalled directly as a WinForms DialogResult.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern DialogResult PromptChangeType(IntPtr hwnd);

        /// <summary>
        /// The runtime keeps a delegate alive only for the length of the native call. If the native
        /// side stores it beyond EditChannel, the caller must keep its own reference.
        /// </summary>
        public delegate int EditChannelCallback([MarshalAs(UnmanagedType.LPStr)] string ChannelName);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool EditChannel(IntPtr hwnd,
                                              IntPtr hDataBase,
                                              string szFilePath,
                                              Int32 iRow,
                                              [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb,
                                              Int32 iLen,
                                              MulticastDelegate EditChannelCallback);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int BuildLinearizationSelectionsStr([MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int iLen);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int BuildeGateLinearizationSelectionsStrs([MarshalAs(UnmanagedType.LPStr)] StringBuilder sb1,
                                                                       [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb2,
                                                                       [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb3,
                                                                       [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb4,
                                                                       int iLen);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GeteBloxxTypeFromDevice(string strDevice);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int BuildFieldIOLinearizationSelectionsStrs([MarshalAs(UnmanagedType.LPStr)] StringBuilder sb1,
                                                                         [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb2, 
                                                                         int iLen);


        /// <summary>
        /// Row and NewType are plain integers. NewType is presumably a record type as reported by
        /// DataDef.GetRecordType.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataBase_ChangeRowRecordType")]
        public static extern bool ChangeRowRecordType(IntPtr hDatabase, Int32 Row, Int32 NewType);

        #endregion DLL
    }

}
