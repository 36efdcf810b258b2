/*
 * Exposes functions exported by one native DLL to managed code through P/Invoke declarations,
 * grouped by area: devices, units, security and login, logging, PID configuration, data logs,
 * timestamps, file lookup, crash dumps and a driver database. Most imports are called directly. A
 * few private imports get public wrappers that turn caller-supplied text buffers into plain
 * strings or arrays. Those wrappers use the same two-pass buffer scheme: a positive return code is
 * taken as the capacity needed, and the call is repeated with a buffer that large. Unit lists and
 * unit-type lookups are cached in static fields for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Console.Shared
{
    /// <summary>
    /// Holds only static members and keeps no per-instance state. The caches below are shared by
    /// every caller in the process.
    /// </summary>
    public class ConsoleNativeUtil
    {
        #region DLL Search Path Setup

        /// <summary>
        /// Attribute arguments must be compile-time constants, so every DllImport in the class
        /// names the library through this const. The runtime loads the DLL on the first call to any
        /// import. If the file cannot be found, that first call throws DllNotFoundException, not
        /// class construction.
        /// </summary>
        public const string NATIVE_DLL_NAME = "AutomationPanel.Native.dll";

        #endregion


        #region Native Definitions

        #endregion

        #region Driver API

        /// <summary>
        /// These imports give no CharSet, so plain string arguments are marshaled as ANSI. A bool
        /// without MarshalAs is marshaled as a 4-byte Win32 BOOL. Unless EntryPoint is set, the
        /// method name is the export looked up, so renaming a method without adding EntryPoint
        /// breaks binding at first call.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetNumDevices();

        /// <summary>
        /// The integer passed by ref is written back by the native side. BufSize should be the
        /// builder's capacity so the native code knows how much it may fill.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetDeviceInfo(int iDevice, ref int iID, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int BufSize);

        /// <summary>
        /// The two output builders each carry their own size argument. Pass each builder's own
        /// capacity, not a shared length.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetDeviceStartupInfo(string DeviceName, ref int Enabled, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbLoadFileName, int LoadFileBufSize, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbDrvFileName, int DrvFileBufSize);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void ClearDevices();
        #endregion

        /// <summary>
        /// The two doubles passed by ref are written back by the native call. The label text comes
        /// back in the builder, bounded by BufSize.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetUnitConvertInfo(string sUnitsFrom, int iUnitSystemTo, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbUnitsLabelTo, int BufSize, ref double m, ref double b);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetConversionFactor(string SrcUnits, string DestUnits, ref double m, ref double b);

        /// <summary>
        /// Shares its name with the wrapper below and is told apart by parameter count. Callers
        /// outside the class can reach only the one-argument wrapper.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int FillUnitString(string sUnits, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbList, int ListLen);
        /// <summary>
        /// Tries a 64-character buffer first. If the native call returns a positive count, the
        /// capacity is raised to that count and the call is repeated. Example: a return of 150 sets
        /// Capacity to 150, and the second call fills the larger buffer.
        /// </summary>
        private static string FillUnitString(string sUnits)
        {
            StringBuilder sb = new StringBuilder(64);
            int rc = FillUnitString(sUnits, sb, sb.Capacity);
            if (rc > 0)
            {
                sb.Capacity = rc;
                // The second call's return code is not checked, so whatever the buffer holds
                // afterwards is returned.
                FillUnitString(sUnits, sb, sb.Capacity);
            }
            return sb.ToString();
        }

        /// <summary>
        /// EntryPoint binds the underscored private name to the export, leaving the plain name free
        /// for the caching public method.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, EntryPoint = "GetAllUnitTypes", CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetAllUnitTypes([MarshalAs(UnmanagedType.LPStr)] StringBuilder sbList, int Length);
        /// <summary>
        /// Stays null until the first GetAllUnitTypes call and is never reset after that, so the
        /// native list is queried at most once per process in normal use.
        /// </summary>
        private static string[] _AllUnitTypes = null;
        /// <summary>
        /// Every call after the first returns the same array instance. A caller that changes an
        /// element changes what later callers see.
        /// </summary>
        public static string[] GetAllUnitTypes()
        {
            if (_AllUnitTypes == null)
            {
                StringBuilder sb = new StringBuilder(256);           // Start big.
                // A positive code means 256 characters were not enough. The code is used as the
                // new capacity for a second call.
                int rc = _GetAllUnitTypes(sb, sb.Capacity);
                if (rc > 0)
                {
                    sb.Capacity = rc;
                    _GetAllUnitTypes(sb, sb.Capacity);
                }
                // Only a newline separates entries. An empty buffer yields a one-element array
                // that holds an empty string, not an empty array.
                List<string> items = sb.ToString().Split(new char[] { '\n' }).ToList();
                // List<string>.Sort with no comparer uses the current culture's string ordering,
                // so the cached order can differ between cultures.
                items.Sort();
                _AllUnitTypes = items.ToArray();
            }
            return _AllUnitTypes;
        }

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, EntryPoint = "GetUnitType", CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetUnitType([MarshalAs(UnmanagedType.LPStr)] string Unit, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbUnitType, int Length);
        /// <summary>
        /// Case-insensitive keys mean "kg" and "KG" share one cache entry and cause only one native
        /// lookup.
        /// </summary>
        private static Dictionary<string, string> _UnitTypes = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Looks the unit up in the cache first. On a miss it calls the native export with a
        /// 64-character buffer and retries once at the returned size if that size is positive. The
        /// text is accepted only when a call returns 0. Example: first call returns 90, so Capacity
        /// becomes 90; second call returns 0, so the buffer text is the result.
        /// </summary>
        public static string GetUnitType(string Unit)
        {
            string UnitType = "";
            // Dictionary lookups throw ArgumentNullException for a null key, so Unit must not be
            // null.
            if (!_UnitTypes.TryGetValue(Unit, out UnitType))
            {
                UnitType = "";
                StringBuilder sb = new StringBuilder(64);           // Start small. Usually enough.
                int rc = _GetUnitType(Unit, sb, sb.Capacity);
                // A negative code skips both the retry and the read, leaving UnitType empty.
                if (rc >= 0)
                {
                    if (rc > 0)
                    {
                        sb.Capacity = rc;
                        rc = _GetUnitType(Unit, sb, sb.Capacity);
                    }
                    if (rc == 0)
                    {
                        UnitType = sb.ToString();
                    }
                }
                // The result is stored even when it is empty, so a unit that failed once returns
                // "" from then on without calling the native side again.
                _UnitTypes.Add(Unit, UnitType);
            }
            return UnitType;
        }

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, EntryPoint = "GetDefaultUnit", CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetDefaultUnit([MarshalAs(UnmanagedType.LPStr)] string UnitType, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int Length);
        /// <summary>
        /// Unlike GetUnitType, this neither caches nor checks that the retry returned 0. Whatever
        /// text is in the buffer after the calls is returned, and on a negative first code that is
        /// the buffer as the single call left it.
        /// </summary>
        public static string GetDefaultUnit(string UnitType)
        {
            StringBuilder sb = new StringBuilder(256);           // Start big.
            int rc = _GetDefaultUnit(UnitType, sb, sb.Capacity);
            if (rc >= 0)
            {
                if (rc > 0)
                {
                    sb.Capacity = rc;
                    _GetDefaultUnit(UnitType, sb, sb.Capacity);
                }
            }
            return sb.ToString();
        }

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, EntryPoint = "GetDelimitedUserUnits", CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetDelimitedUserUnits([MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int Length, string delimiter);
        /// <summary>
        /// Not cached: every call goes to the native side. On a negative code, or a positive code
        /// from the retry, the result is an empty array.
        /// </summary>
        public static string[] GetUserUnitsArray()
        {
            string[] arr = new string[0];
            StringBuilder sb = new StringBuilder(2048);              // Start big.
            // The delimiter sent to the native side and the character split on below must stay the
            // same, or entries will not separate.
            int rc = _GetDelimitedUserUnits(sb, sb.Capacity, "\n");
            if (rc >= 0)                                                // Negative would mean library call failed.
            {
                if (rc > 0)                                             // Not big enough.
                {
                    sb.Capacity = rc;                                   // Make it a big as it needs to be.
                    rc = _GetDelimitedUserUnits(sb, sb.Capacity, "\n");
                }
                if (rc == 0)
                {
                    // An empty buffer with a 0 code gives a one-element array that holds an empty
                    // string.
                    arr = sb.ToString().Split(new char[] { '\n' });
                }
            }
            return arr;
        }

        private static Dictionary<string, string[]> _UnitsByType = new Dictionary<string, string[]>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Resolves a unit type to its list of units in two native steps: GetDefaultUnit gives one
        /// unit of that type, and FillUnitString on that unit gives the newline-separated list,
        /// which is then sorted. Results, including empty ones, are cached per type without regard
        /// to case.
        /// </summary>
        public static string[] GetUnits(string UnitType)
        {
            string[] Units = null;
            if (!_UnitsByType.TryGetValue(UnitType, out Units))
            {
                string defaultUnit = GetDefaultUnit(UnitType);
                // With no default unit there is no unit to pass to FillUnitString, so the type
                // maps to an empty array.
                if (!String.IsNullOrEmpty(defaultUnit))
                {                    
                    List<string> items = FillUnitString(defaultUnit).Split(new char[] { '\n' }).ToList();
                    items.Sort();
                    Units = items.ToArray();
                }
                else
                {
                    Units = new string[0];
                }
                // Storing the empty array too means a type with no default unit is not queried
                // again.
                _UnitsByType.Add(UnitType, Units);
            }
            return Units;
        }

        #region Security API
        /// <summary>
        /// Both checks take a plain string and return the native result as a Win32 BOOL.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CheckMenuSecurity(string sMenuItem);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CheckApplicationSecurity(string sFileName);
        #endregion

        #region Login API
        /// <summary>
        /// Returns a native int code rather than bool, so callers compare against the library's
        /// codes instead of testing for true.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int LogIn(string UserName, string PassWord, bool bCheckPassword);

        /// <summary>
        /// No length is passed with the builder, so the caller must give it enough capacity before
        /// the call.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetLogInStatus([MarshalAs(UnmanagedType.LPStr)] StringBuilder userName);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Logout();


        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ciVerifyUser();

        /// <summary>
        /// The group name is bounded by the length argument, which should match the builder's
        /// capacity.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ciGetUserGroupName(string UserName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder GroupName, int nGroupNameBufferLength);


        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, EntryPoint = "GetUsers", CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetUsers([MarshalAs(UnmanagedType.LPStr)] StringBuilder Users, int UsersLen);
        /// <summary>
        /// Starts with 1024 characters and, on a positive code, grows to that size and retries.
        /// Names are read only when the last call returns 0. A negative code or a positive retry
        /// gives an empty list.
        /// </summary>
        public static List<string> GetUsers()
        {
            List<string> l = new List<string>();
            StringBuilder sb = new StringBuilder(1024);              // Start big.
            int rc = _GetUsers(sb, sb.Capacity);
            if (rc > 0)
            {
                sb.Capacity = rc;                                   // Make it a big as it needs to be.
                rc = _GetUsers(sb, sb.Capacity);
            }
            if (rc == 0)
            {
                string sUsers = sb.ToString();
                // This check keeps an empty reply from becoming a list with one empty name.
                if (!String.IsNullOrEmpty(sUsers))
                {
                    // Users are split on tab, not newline as in the unit lists.
                    l.AddRange(sUsers.Split('\t'));
                }
            }
            return l;
        }
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CanChangeLogIn();

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool VerifyUserPassword(string UserName, string OldPassword);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ChangePassword(string UserName, string OldPassword, string NewPassword);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsValidPassword(string Password, [MarshalAs(UnmanagedType.LPStr)] StringBuilder Message, int MessageLen);

        /// <summary>
        /// The two builders are bounded by the length argument that follows each one.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetUserNamePassword(StringBuilder sbUserName, int iUserNameLen, StringBuilder sbPassword, int iPasswordLen);

        #endregion

        #region Logging

        /// <summary>
        /// The IntPtr returned here is the handle passed to LogWrite, LogSetMode and LogDestroy.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr LogCreate(string sLogTitle);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void LogDestroy(IntPtr pHandle);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void LogWrite(IntPtr pHandle, string sMessage, int iMode, int iType);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void LogSetMode(IntPtr pHandle, int iMode);
        #endregion

        #region Xml API
        /// <summary>
        /// Unlike most imports here, both text arguments are marshaled as UTF-16 through LPWStr, so
        /// iMaxTextOutLen counts wide characters.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int TranslateString([MarshalAs(UnmanagedType.LPWStr)] string sText, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder sbTextOut, int iMaxTextOutLen);

        /// <summary>
        /// Sequential layout keeps the fields in declared order so the struct can stand in for its
        /// native counterpart. Reordering or retyping a field changes what the native side reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public unsafe struct XMODE_CONFIG_PARAMS
        {
            public int m_bReverse;
            public float m_fP;
            public float m_fI;
            public float m_fD;
            public float m_fSetpointMin;
            public float m_fSetpointMax;
        }

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PIDXModeConfig_GetXModeFilePath([MarshalAs(UnmanagedType.LPStr)] StringBuilder sbFilePath, int iMaxFilePathLen);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PIDXModeConfig_GetXModeFileName([MarshalAs(UnmanagedType.LPStr)] StringBuilder sbFileName, int iMaxFileNameLen);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PIDXModeConfig_IsXModeEnabled();

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PIDXModeConfig_IsModeValid(string sFilePath);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PIDXModeConfig_Load();

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PIDXModeConfig_LoadParams();

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PIDXModeConfig_Save();

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PIDXModeConfig_SaveParams();

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PIDXModeConfig_SetFeedbackChannel(string szFeedback);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PIDXModeConfig_GetFeedbackChannel([MarshalAs(UnmanagedType.LPStr)] StringBuilder sbFeedback, int iMaxFeedbackLen);

        /// <summary>
        /// Get and Set take a raw pointer, so callers need an unsafe context and a pinned or
        /// stack-held XMODE_CONFIG_PARAMS whose address they pass.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe void PIDXModeConfig_GetParams(XMODE_CONFIG_PARAMS* pParams);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe void PIDXModeConfig_SetParams(XMODE_CONFIG_PARAMS* pParams);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PIDXModeConfig_Default();

        #endregion

        #region Data Log API
        /// <summary>
        /// Named return values for comparing against the int results of the data log calls.
        /// </summary>
        public const int DATALOG_ERR_OK = 0;
        public const int DATALOG_ERR_DATA_CHANGED = -6;

        /// <summary>
        /// Optional parameters work on extern methods, so callers may pass only the path. The
        /// returned handle is what every other DataLog_ call takes, including DataLog_Unload.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DataLog_Load([MarshalAs(UnmanagedType.LPStr)] string FilePath, bool bSkipData = false, [MarshalAs(UnmanagedType.LPStr)] string ColumnHeaderFields = "", [MarshalAs(UnmanagedType.LPStr)] string InvalidColumn = "");

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DataLog_IsRowInvalid(IntPtr hDataLog, int iRow);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DataLog_GetColumn(IntPtr hDataLog, int iCol, [MarshalAs(UnmanagedType.LPStr)] System.Text.StringBuilder sbBuf, int iBufLen);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DataLog_GetDataSetRow(IntPtr hDataLog, int iRow);

        /// <summary>
        /// Row and column counts come back through the two ref arguments, and the int return is a
        /// separate status.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DataLog_GetInfo(IntPtr hDataLog, ref int iRow, ref int iCol);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DataLog_GetValue(IntPtr hDataLog, int iRow, int iCol, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbBuf, int iBufLen);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DataLog_Unload(IntPtr hDataLog);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DataLog_ReadNewRows(IntPtr hDataLog);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DataLog_GetHeader(IntPtr hDataLog, int iIndex, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbName, int iNameLen, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbValue, int iValueLen);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DataLog_SetFilter(IntPtr hDataLog, string Filter);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DataLog_ColumnOpen(IntPtr hDataLog, int iCol);

        /// <summary>
        /// Takes no column index, so the column it reads must come from state held behind the
        /// handle, as set by an earlier call such as DataLog_ColumnOpen.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DataLog_ColumnReadNextValue(IntPtr hDataLog, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbBuf, int iBufLen, int nSkipRows);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DataLog_ColumnRowGetValue(IntPtr hDataLog, int iCol, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbBuf, int iBufLen);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DataLog_ColumnClose(IntPtr hDataLog);

        /// <summary>
        /// Seconds and microseconds are written back through the two ref arguments.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DataLog_TimeStampFromString(string sTime, ref uint secs, ref uint usecs);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DataLog_Cancel(IntPtr hDataLog);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern void TimeStamp_FormatTime(uint dwFlags, uint dwSecs, uint dwUSecs, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbBuf, int size);
        /// <summary>
        /// Uses a fixed 64-character buffer with no resize pass, so the result is whatever fits in
        /// that capacity.
        /// </summary>
        public static string TimeStamp_FormatTime(uint dwFlags, uint dwSecs, uint dwUSecs)
        {
            StringBuilder sb = new StringBuilder(64);
            TimeStamp_FormatTime(dwFlags, dwSecs, dwUSecs, sb, sb.Capacity);
            return sb.ToString();
        }

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern void TimeStamp_SecsUSecsToSystemTime(uint dwSecs, uint dwUSecs, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbBuf, int size);
        /// <summary>
        /// Like the formatter above but with a fixed 256-character buffer and no retry.
        /// </summary>
        public static string TimeStamp_SecsUSecsToSystemTime(uint dwSecs, uint dwUSecs)
        {
            StringBuilder sb = new StringBuilder(256);
            TimeStamp_SecsUSecsToSystemTime(dwSecs, dwUSecs, sb, sb.Capacity);
            return sb.ToString();
        }

        #endregion

        #region Cirrus enhanced vocabulary
        /// <summary>
        /// No buffer length is passed, so the alias builder must be sized before the call.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetCirTemplateChannelAlias(string sChanName, [MarshalAs(UnmanagedType.LPStr)]  StringBuilder sAlias);
        #endregion GetCirTemplateChannelAlias

        #region TestSuite Manager
        /// <summary>
        /// The folder-name builder also has no length argument. Its capacity is the only bound
        /// available.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetLabCentralRemoteFolderName(string sFolderType, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sFolderName);

        /// <summary>
        /// The result text is bounded by len, which should match the builder's capacity.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetLabCentralFiles(string sFolderName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder xml, int len);

        /// <summary>
        /// The three trailing strings are optional. The null defaults for the user name and
        /// password are marshaled as null pointers, and the version defaults to an empty string.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DownlaodLabCentralFile(string strLabCentralFile, string strLocalFile, string Version = "", string UserName = null, string Password = null);


        #endregion TestSuite Manager

        #region WebView2

        /// <summary>
        /// Marshals the folder path as UTF-16, so iLen is a count of wide characters.
        /// </summary>
        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetEdgeUserDataFolder([MarshalAs(UnmanagedType.LPWStr)] StringBuilder sb, int iLen);
        #endregion WebView2

        #region OCX registration

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RegisterOCXs();

        #endregion OCX registration

        #region EOS

        /// <summary>
        /// The managed name differs from the export, which EntryPoint supplies. Renaming either
        /// side breaks binding at first call.
        /// </summary>
        [DllImport(NATIVE_DLL_NAME, EntryPoint = "FixEOSName", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool FixupEOSName(string FilePath, string Name, [MarshalAs(UnmanagedType.LPStr)] StringBuilder NewName, int iNewNameLen);
        #endregion

        #region ProcedureEx
        /// <summary>
        /// Delegate signature the native procedure validator calls back into. A delegate passed to
        /// native code must stay referenced by the caller while native code may still call it, or
        /// the garbage collector can reclaim it.
        /// </summary>
        public delegate int GetProcedureLinesCallback([MarshalAs(UnmanagedType.LPStr)] string szText, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int iMaxLen);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, EntryPoint = "ValidateStartProcedure", CallingConvention = CallingConvention.Cdecl)]
        private static extern int _ValidateStartProcedure(ConsoleNativeUtil.GetProcedureLinesCallback gpl, string Text, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int iMaxLen);
        /// <summary>
        /// Passes sb.Capacity as the maximum length, so the caller sets the builder's capacity
        /// before calling. The native int result is returned unchanged.
        /// </summary>
        public static int ValidateStartProcedure(GetProcedureLinesCallback gpl, string Text, StringBuilder sb)
        {
            return _ValidateStartProcedure(gpl, Text, sb, sb.Capacity);
        }

        /// <summary>
        /// With no StructLayout given, a C# struct uses sequential layout: two doubles in this
        /// order, 16 bytes in all.
        /// </summary>
        public struct CChannelValue
        {
            public double dTime;

            /// double
            public double dValue;
        }

        /// <summary>
        /// The pointer and count are written back through the ref arguments. The block behind the
        /// pointer is unmanaged memory, not a managed array.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool MDF_ReadMDF(string MDFPath, string ChannelName, int nMaxChannelValues, int nSkipScan, ref IntPtr pChannelValues, ref int NumberValues);

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool MDF_FreeChannelValues(IntPtr ChannelValues);

        #endregion ProcedureEx

        #region Mini Dump (64-bit safe)

        // must mirror enum MINIDUMP_TYPE in minidump.h
        public enum MINIDUMP_TYPE
        {
            /// <summary>
            /// Each value is a distinct power of two, so flags can be combined with bitwise OR and
            /// cast to this enum even though it has no Flags attribute.
            /// </summary>
            MiniDumpNormal = 0,
            MiniDumpWithDataSegs = 1,
            MiniDumpWithFullMemory = 2,
            MiniDumpWithHandleData = 4,
            MiniDumpFilterMemory = 8,
            MiniDumpScanMemory = 16,
            MiniDumpWithUnloadedModules = 32,
            MiniDumpWithIndirectlyReferencedMemory = 64,
            MiniDumpFilterModulePaths = 128,
            MiniDumpWithProcessThreadData = 256,
            MiniDumpWithPrivateReadWriteMemory = 512,
            MiniDumpWithoutOptionalData = 1024,
            MiniDumpWithFullMemoryInfo = 2048,
            MiniDumpWithThreadInfo = 4096,
            MiniDumpWithCodeSegs = 8192,
            MiniDumpWithoutAuxiliaryState = 16384,
            MiniDumpWithFullAuxiliaryState = 32768,
            MiniDumpWithPrivateWriteCopyMemory = 65536,
            MiniDumpIgnoreInaccessibleMemory = 131072,
            MiniDumpWithTokenInformation = 262144,
            MiniDumpWithModuleHeaders = 524288,
            MiniDumpFilterTriage = 1048576,
            MiniDumpWithAvxXStateContext = 2097152,
            MiniDumpWithIptTrace = 4194304,
            /// <summary>
            /// Equals the OR of all 23 flags above, from 1 through 4194304, which is 2 to the 23rd
            /// minus 1.
            /// </summary>
            MiniDumpValidTypeFlags = 8388607,
        }

        /// <summary>
        /// Public entry point that accepts the enum. It converts the value to int and calls the
        /// private extern overload, which is chosen because its third parameter is an int.
        /// </summary>
        public static bool MiniDumper2_Init(string sApp, bool bSupportsRestart = false, MINIDUMP_TYPE DumpType = MINIDUMP_TYPE.MiniDumpNormal)
        {
            return MiniDumper2_Init(sApp, bSupportsRestart, Convert.ToInt32(DumpType));
        }

        /// <summary>
        /// Private so callers go through the enum overload. The int passes the dump-type bits
        /// straight to native code.
        /// </summary>
        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool MiniDumper2_Init(string sApp, bool bSupportsRestart, int iDumpType);

        #endregion

        #region File Manager
        /// <summary>
        /// Both paths go as ANSI strings, and the result is a Win32 BOOL.
        /// </summary>
        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CopyFolder(string Src, string Dest);
        #endregion


        #region ResolveArtPath

        /// <summary>
        /// Public raw import under an underscored name. The caller supplies the builder and its
        /// maximum length and reads the int result itself.
        /// </summary>
        [DllImport(NATIVE_DLL_NAME, EntryPoint = "ResolveArtPath", CallingConvention = CallingConvention.Cdecl)]
        public static extern int _ResolveArtPath(string Path, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int iMaxLen);
        #endregion

        #region FindSupportFiles
        /// <summary>
        /// The returned handle feeds GetCount, GetAt and Close.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr FindSupportFiles_Open([MarshalAs(UnmanagedType.LPStr)] string SubDir, [MarshalAs(UnmanagedType.LPStr)] string Pattern, uint Flags);
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int FindSupportFiles_GetCount(IntPtr h);
        /// <summary>
        /// Returns a raw pointer rather than a string, so the caller converts it with the
        /// marshaling call that matches the native text format.
        /// </summary>
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr FindSupportFiles_GetAt(IntPtr h, int Index);
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int FindSupportFiles_Close(IntPtr h);


        /// <summary>
        /// Raw import: the caller supplies the builder and Len, and handles the int result.
        /// </summary>
        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int _FindSupportFile([MarshalAs(UnmanagedType.LPStr)] string SubDir, [MarshalAs(UnmanagedType.LPStr)] string FileName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int Len);

        #endregion FindSupportFiles

        #region PIDCalc

        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PIDget")]
        private static extern void _PIDget(string Name, string In, [MarshalAs(UnmanagedType.LPStr)] StringBuilder Out, int OutLen);
        /// <summary>
        /// Uses a fixed 32-character buffer with no retry, so the output is limited to that
        /// capacity.
        /// </summary>
        public static string PIDget(string Name, string In)
        {
            StringBuilder sbOut = new StringBuilder(32);
            _PIDget(Name, In, sbOut, sbOut.Capacity);
            return sbOut.ToString();
        }
        [DllImport(ConsoleNativeUtil.NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PIDset")]
        private static extern void _PIDset(string Name, string In, [MarshalAs(UnmanagedType.LPStr)] StringBuilder Out, int OutLen);
        /// <summary>
        /// Same fixed 32-character buffer as PIDget, and also without a retry.
        /// </summary>
        public static string PIDset(string Name, string In)
        {
            StringBuilder sbOut = new StringBuilder(32);
            _PIDset(Name, In, sbOut, sbOut.Capacity);
            return sbOut.ToString();
        }

        #endregion

        #region Driver Installer API
        /// <summary>
        /// The handle created here is passed to every other DriverDB_ call that takes one and is
        /// released through DriverDB_Delete.
        /// </summary>
        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DriverDB_Create();

        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DriverDB_Delete(IntPtr Handle);

        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DriverDB_Load(IntPtr Handle);

        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DriverDB_GetDriverDeviceIDs(IntPtr Handle, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int Len);

        /// <summary>
        /// Unlike its neighbours, this call takes no database handle, only a buffer and its length.
        /// </summary>
        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DriverDB_ReadDeviceLines([MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int Len);

        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DriverDB_ShowAdvanced(IntPtr Handle, [MarshalAs(UnmanagedType.LPStr)] string Name);

        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DriverDB_UpdateDBFile(IntPtr Handle, [MarshalAs(UnmanagedType.LPStr)] string Name);

        /// <summary>
        /// ParentWnd is a raw window handle passed unchanged to the native side.
        /// </summary>
        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DriverDB_DeleteHardware(IntPtr Handle, [MarshalAs(UnmanagedType.LPStr)] string SupportDir, [MarshalAs(UnmanagedType.LPStr)] string DrvName, IntPtr ParentWnd, [MarshalAs(UnmanagedType.LPStr)] string Title);

        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DriverDB_AddUpdateDevice(IntPtr Handle, [MarshalAs(UnmanagedType.LPStr)] string SupportDir, [MarshalAs(UnmanagedType.LPStr)] string DrvName, [MarshalAs(UnmanagedType.LPStr)] string ModuleID, bool NewDevice);

        /// <summary>
        /// Takes a folder path as an ANSI string and returns the native answer as a Win32 BOOL.
        /// </summary>
        [DllImport(NATIVE_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsModulePath(string FolderPath);
        #endregion Driver Installer API
    }
}
