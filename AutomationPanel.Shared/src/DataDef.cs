/*
 * Wraps a native data definition handle in instance methods that forward to private exports,
 * passing the stored handle first. Record and field indexes are plain integers chosen by the
 * caller. GetChanTypeIndex and FindField build searches on top of the single-item calls.
 * GetDefaultStr grows the caller's buffer and retries when the native side reports a larger
 * length.
 */
using System;
using System.Text;

using System.Runtime.InteropServices;

namespace Console.Shared
{
    public class DataDef
    {
        #region DLL

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataDef_Create")]
        public static extern IntPtr Create();

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataDef_GetNumRecords")]
        static extern Int32 _GetNumRecords(IntPtr Handle);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataDef_GetNumFields")]
        static extern Int32 _GetNumFields(IntPtr Handle, Int32 iRec);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataDef_GetFieldLength")]
        static extern Int32 _GetFieldLength(IntPtr Handle, Int32 iRec, Int32 iField);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataDef_GetFieldName")]
        static extern bool _GetFieldName(IntPtr Handle, Int32 iRec, Int32 iField, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbName, Int32 iNameLen);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataDef_IsRunTimeField")]
        static extern bool _IsRunTimeField(IntPtr Handle, Int32 iRec, Int32 iField);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataDef_GetRecordType")]
        static extern Int32 _GetRecordType(IntPtr Handle, Int32 iRec);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataDef_GetRecordName")]
        static extern bool _GetRecordName(IntPtr Handle, Int32 iRec, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbName, Int32 iNameLen);

        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DataDef_GetDefaultStr")]
        static extern Int32 _GetDefaultStr(IntPtr Handle, Int32 iRec, Int32 iField, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, Int32 iLen);

        #endregion

        /// <summary>
        /// Set only by the constructor; this class has no method that releases it.
        /// </summary>
        protected IntPtr _Handle = IntPtr.Zero;
        
        public DataDef(IntPtr Handle)
        {
            _Handle = Handle;
        }

        public Int32 GetNumRecords()
        {
            return _GetNumRecords(_Handle);
        }

        public int GetNumFields(Int32 Rec)
        {
            return _GetNumFields(_Handle,Rec);
        }

        public Int32 GetFieldLength(Int32 Rec, Int32 Field)
        {
            return _GetFieldLength(_Handle, Rec, Field);
        }

        public bool GetFieldName(Int32 Rec, Int32 Field, StringBuilder sb)
        {
            return _GetFieldName(_Handle, Rec, Field, sb, sb.Capacity);
        }

        public bool IsRunTimeField(Int32 Rec, Int32 Field)
        {
            return _IsRunTimeField(_Handle,Rec,Field);
        }

        /// <summary>
        /// Maps a channel type to its record index by scanning records from 0 until _GetRecordType
        /// returns a negative value, which ends the list. Example: record types 3, 7, 5 followed by
        /// -1 give index 1 for ChanType 7 and -1 for ChanType 9.
        /// </summary>
        public int GetChanTypeIndex(Int32 ChanType)
        {
            Int32 Rec = 0;
            Int32 RecType;
            while ((RecType = _GetRecordType(_Handle, Rec)) >= 0)
            {
                if (RecType == ChanType) return Rec;
                Rec++;                
            }
            return -1;
        }

        public Int32 GetRecordType(Int32 Rec)
        {
            return _GetRecordType(_Handle,Rec);
        }

        public bool GetRecordName(Int32 Rec, StringBuilder sb)
        {
            return _GetRecordName(_Handle, Rec, sb, sb.Capacity);
        }

        /// <summary>
        /// Follows the same protocol as DataBase.GetChannelValue, except that a negative first
        /// result falls through to the Error == 0 test and yields false. Example: Capacity 32 with
        /// a required length of 50 sets Capacity to 51 and retries once.
        /// </summary>
        public bool GetDefaultStr(Int32 Rec, Int32 Field, StringBuilder sb)
        {
            Int32 Error = _GetDefaultStr(_Handle, Rec, Field, sb, sb.Capacity);
            if (Error > 0)
            {
                sb.Capacity = Error + 1;
                Error = _GetDefaultStr(_Handle, Rec, Field, sb, sb.Capacity);
            }
            return Error == 0;
        }

        /// <summary>
        /// Returns the index of the first field in record Rec whose name matches FieldName ignoring
        /// case, or -1 if none does. A field whose name cannot be read is skipped rather than
        /// ending the search.
        /// </summary>
        public int FindField(int Rec, string FieldName)
        {
            // One builder is reused for every field, and its capacity of 128 is the buffer length
            // each GetFieldName call is given.
            StringBuilder sb = new StringBuilder(128);

            int Count = GetNumFields(Rec);
            int i=0;
            for(i=0;i<Count;i++)
            {
                if (!GetFieldName(Rec, i, sb))
                    continue;
                if (string.Compare(FieldName, sb.ToString(), true) == 0)
                    return i;
            }
            return -1;
        }

    }
}
