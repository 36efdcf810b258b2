/*
 * Declares two native calls that take a support directory, a data quality type, a handler text and
 * two data items with their names. Each reports its outcome as a bool plus a message written into
 * szMsg, limited to iMsgLen characters.
 */
using System;
using System.Text;

using System.Runtime.InteropServices;

namespace Console.Shared
{
    public class DataQuality
    {
        #region DLL

        /// <summary>
        /// ParseFormulas and ParseHandler take identical arguments and differ only in the native
        /// export they reach.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataQuality_ParseFormulas")]
        public static extern bool ParseFormulas(string szSupportDir, 
                                          int nDQType, 
                                          string szHandler, 
                                          string szData1,
                                          string szData2, 
                                          string szData1Name, 
                                          string szData2Name, 
                                          [MarshalAs(UnmanagedType.LPStr)] StringBuilder szMsg, 
                                          int iMsgLen);

        /// <summary>
        /// szMsg must already have room for iMsgLen characters, since that length is what the
        /// native side is told it can write.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataQuality_ParseHandler")]
        public static extern bool ParseHandler(string szSupportDir,
                                                int nDQType,
                                                string szHandler,
                                                string szData1,
                                                string szData2,
                                                string szData1Name,
                                                string szData2Name,
                                                [MarshalAs(UnmanagedType.LPStr)] StringBuilder szMsg,
                                                int iMsgLen);

        #endregion


    }

}
