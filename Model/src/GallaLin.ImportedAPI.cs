/*
 * Collects the native entry points and managed helpers this program uses for RDB channel access,
 * INI and driver-file reads, mailslot messages and directory macros. The INI struct forwards
 * straight to Console.Shared. The RDB struct forwards there too, but returns a neutral value
 * without calling it wherever NoNativeDlls holds. Setting SUPPORTDIR ties the rest together: it
 * fixes the ini path that INIReadEx reads by default, and it loads the SYSTEMDIR, DATADIR and
 * EXECUTEDIR values from the Config.ini one folder above it. ConvertiTestMacro and
 * ConvertToiTestMacro translate between those macro tokens and real paths, so they give real paths
 * only after SUPPORTDIR has been set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Console.Shared;
using Shared = Console.Shared;

namespace Model
{
    /// <summary>
    /// Holds no instance state: every field is static or const, so a change of SUPPORTDIR affects
    /// every later read and macro conversion in the whole process.
    /// </summary>
    public class ImportedAPI
    {
        /// <summary>NOTIFY先のペア名</summary>
        public const string k_mailslotName_SoftPanel = @"\\.\mailslot\softpanel";

        /// <summary>マクロ</summary>
        private const string k_systemDir = "SYSTEMDIR";
        /// <summary>
        /// Passed to SetMacro as the registered macro name and used to build the $SUPPORTDIR\
        /// pattern; unlike the three names below it is never looked up in Config.ini, because its
        /// value comes only from the property setter.
        /// </summary>
        private const string k_supportDir = "SUPPORTDIR";
        /// <summary>
        /// These names are the keys SetiTestMacros compares against the text left of '=' in
        /// Config.ini, and ConvertiTestMacro builds its $NAME\ patterns from them.
        /// </summary>
        private const string k_dataDir = "DATADIR";
        private const string k_executeDir = "EXECUTEDIR";

        /// <summary>
        /// Looked for in the parent folder of SUPPORTDIR, not inside SUPPORTDIR itself.
        /// </summary>
        private const string k_file_configIni = "Config.ini";
        /// <summary>
        /// Combined with SUPPORTDIR to form m_powertekIniPath, the file INIReadEx reads when the
        /// caller gives no path.
        /// </summary>
        private const string k_file_powertekIni = "Powertek.ini";

        /// <summary>
        /// Every stored directory is normalized to end with this separator, so macro tokens and
        /// paths can be swapped by plain text replacement without doubling or losing a backslash.
        /// </summary>
        private const string k_backSlash = @"\";        // filepath mark.
        /// <summary>
        /// Stays empty until SUPPORTDIR is set to a new value; while it is empty, INIReadEx with no
        /// file path hands the read to Shared.INI.INIRead instead.
        /// </summary>
        private static string m_powertekIniPath = string.Empty;
        /// <summary>
        /// Each directory field starts out as its own macro token, so ConvertToiTestMacro maps that
        /// token back to itself until a real path has been stored.
        /// </summary>
        private static string _supportDir = "$SUPPORTDIR\\";
        private static string m_systemDir = "$SYSTEMDIR\\";
        private static string m_dataDir = "$DATADIR\\";
        private static string m_executeDir = "$EXECUTEDIR\\";

        /// <summary>
        /// True where the suite's native DLLs behind the RDB and INI calls can't be loaded: they are 32-bit Windows
        /// DLLs, so a 64-bit Windows process goes without them. Elsewhere their stand-ins (stubs/native) load in a
        /// process of any width.
        /// </summary>
        internal static bool NoNativeDlls => Environment.Is64BitProcess && Environment.OSVersion.Platform == PlatformID.Win32NT;

        #region PRTS API
        /// <summary>
        /// The local names come back as a COM SAFEARRAY of BSTRs, which is marshalled into a
        /// managed string array.
        /// </summary>
        [DllImport("ADXPRTSComm.tdaddin", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern bool GetLocalChannels(int deviceID, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] localNames);

        /// <summary>
        /// The path comes back through the StringBuilder, so the caller allocates it before the
        /// call and passes its room as the size argument.
        /// </summary>
        [DllImport("ADXPRTSComm.tdaddin", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
        public static extern void GetLocalModelDirectoryPath(int nDeviceId, string modelName, StringBuilder lpszModelDirectoryPath, int nModelDirectoryPathBufferSize);

        /// <summary>
        /// Uses Ansi marshalling, unlike the Unicode GetLocalChannels from the same library; the
        /// new channel name is written into newChannel, and nRemoteLength is passed by reference so
        /// it can be updated.
        /// </summary>
        [DllImport("ADXPRTSComm.tdaddin", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
        public static extern bool AddNewChannel(int deviceID, string remoteChannel, string channelFileName, 
                                                    StringBuilder newChannel, int newChannelBufferLength, ref int nRemoteLength, bool bSilent,                                                   
                                                    string lpszDefaultLocalChannelName, string lpszDefaultChannelType, int nDefaultRemoteLength);
        #endregion PRTS API
        #region ImportA2L API
        /// <summary>
        /// Every import in this region binds to this library with Cdecl and Ansi strings.
        /// </summary>
        const string k_ini_dll_name = "ImportA2L.dll";
        /// <summary>
        /// The text result is written into psValue, with iLen given as the room in that buffer.
        /// </summary>
        [DllImport(k_ini_dll_name, EntryPoint = "DrvRead", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int DrvRead(
            string psDriver,
            string psKeyword,
            string psDefault,
            StringBuilder psValue,
            int iLen,
            string psFilePath);
        [DllImport(k_ini_dll_name, EntryPoint = "DrvReadLong", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int DrvReadLong(
            string psDriver,
            string psKeyword,
            int iDefault,
            string psFilePath);
        [DllImport(k_ini_dll_name, EntryPoint = "DrvReadBool", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern bool DrvReadBool(
            string psDriver,
            string psKeyword,
            bool bDefault,
            string psFilePath);

        [DllImport(k_ini_dll_name, EntryPoint = "DrvClose", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void DrvClose();

        #endregion
        //=============
        // Precision INI.DLL - ANSI
        //=============
        #region INI
        const string k_ini_dll = "ini.dll";

        /// <summary>
        /// No CharSet is given, so strings marshal as ANSI by the C# default, which matches the
        /// ANSI label above.
        /// </summary>
        [DllImport(k_ini_dll, EntryPoint = "INIRead", CallingConvention = CallingConvention.Cdecl)]
        public static extern int INIRead
        (
            string Section,         // Section of INI file where to find Entry
            string Entry,           // Keyname within the Section - Returned Value
            string Char,            // Defult value if Entry can not be found
            StringBuilder Return,   // Returns Text 
            int ReturnSize,         // Maximum Size that can be returned
            string FileName         // INI File To Read - Include Full Path if 
                                    // not within current application directory
        );

        [DllImport(k_ini_dll, EntryPoint = "INIWrite", CallingConvention = CallingConvention.Cdecl)]
        public static extern int INIWrite(
            string Section,         // Section of INI file where Key exists - or
                                    // will be written.
            string Key,             // Key that needs to be written to INI file
            string Entry,           // Value that will be placed into the ini Key
            string FileName         // INI File to Write To - Include Full Path if 
                                    // not within current application directory
        );
        #endregion

        //=========
        // MAILBOX.DLL
        //=========
        #region Mailbox
        const string k_mailbox_dll = "mailbox.dll";

        /// <summary>
        /// Private: callers go through SendToMailSlot, which chooses this import or
        /// SendToMailslot64 by the width of the process.
        /// </summary>
        [DllImport(k_mailbox_dll, EntryPoint = "SendToMailslot", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SendToMailslot(
            string senderName,
            string sendToAddress,
            string mailMessage,
            int Length,
            int Priority);

        /// <summary>
        /// Expects the handle filled by OpenMailslot; the sender and message buffers have their
        /// lengths passed by reference, and remaining is passed by reference too, so the native
        /// side can update all three.
        /// </summary>
        [DllImport(k_mailbox_dll, EntryPoint = "CheckMailslot", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CheckMailslot(
            ref IntPtr handle,
            StringBuilder sender,
            ref int senderLength,
            StringBuilder message,
            ref int messageLength,
            ref int remaining);

        /// <summary>
        /// Fills handle by reference; that same handle is what CheckMailslot, SetMailslotTimeout
        /// and CloseMailslot take afterwards.
        /// </summary>
        [DllImport(k_mailbox_dll, EntryPoint = "OpenMailslot", CallingConvention = CallingConvention.Cdecl)]
        public static extern int OpenMailslot(
            string mailslotName,
            ref IntPtr handle);

        [DllImport(k_mailbox_dll, EntryPoint = "SetMailslotTimeout", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetMailslotTimeout(
            ref IntPtr pcHandle,
            int liMilliseconds);

        [DllImport(k_mailbox_dll, EntryPoint = "CloseMailslot", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CloseMailslot(ref IntPtr pcHandle);
        #endregion

        #region Execute Package Utility
        const string k_execute_package_utility_dll = "torsanor.dll";

        [DllImport(k_execute_package_utility_dll, EntryPoint = "WriteUserVariables", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WriteUserVariables(string psFilePath, string psUVL);

        #endregion

        #region 64bit

        /// <summary>
        /// No CallingConvention is set here, so the platform default applies; the only caller is
        /// SendToMailSlot, and only in a 64-bit process.
        /// </summary>
        [DllImport("mailboxx64.dll", EntryPoint = "SendToMailslot")]
        private static extern int SendToMailslot64(
            string senderName,
            string sendToAddress,
            string mailMessage,
            int Length,
            int Priority);

        #endregion

        #region StructEx

        /// <summary>
        /// INI関連。
        /// </summary>
        public struct INI
        {
            /// <summary>
            /// These are thin pass-throughs to Shared.INI. Unlike the RDB wrappers they call
            /// through even when NoNativeDlls holds, and they forward an empty filePath exactly as
            /// given.
            /// </summary>
            public static string Read(string name, string defaultVal, string filePath = "")
            {
                return Shared.INI.Read(name, defaultVal, filePath);
            }
            public static int ReadLong(string name, int defaultVal, string filePath = "")
            {
                return Shared.INI.ReadLong(name, defaultVal, filePath);
            }
            public static bool ReadBOOL(string name, bool defaultVal, string filePath = "")
            {
                return Shared.INI.ReadBOOL(name, defaultVal, filePath);
            }

            /// <param name="pcSection">Section Header In .Ini File </param>
            /// <param name="pcEntry">Entry within given section,Refer to Valid Entry List</param>
            /// <param name="pcDefault">Default Value If Entry Not Found</param>
            /// <param name="buf">StringBuilder That Will Be Returned</param>
            /// <param name="bufSize">Max Length MMust Be Value + Length</param>
            /// <param name="fileName">Path & File Name if exe folder if Null or Blank</param>
            public static int INIRead(string pcSection, string pcEntry, string pcDefault, StringBuilder buf, int bufSize, string fileName)
            {
                return Shared.INI.INIRead(pcSection, pcEntry, pcDefault, buf, bufSize, fileName);
            }
        }

        /// <summary>
        /// RDB関連。ifdef使えばいいと思ったけど、VirtualModuleで無理だった。
        /// </summary>
        public struct RDB
        {
            /// <summary>
            /// RDB参照用Flags。
            /// </summary>
            public enum Flags : int
            {
                /// <summary>none</summary>
                NONE,
                /// <summary>uint64として扱う</summary>
                UINT64,
                /// <summary>int64として扱う</summary>
                INT64
            }

            #region RDBUtil

            /// <summary>map.txtで扱われる浮動小数点数値型のデフォルト値</summary>
            public static double RMISS
            {
                get
                {
                    // Fixed at 1e30 with no native call, so callers can compare against it even
                    // where NoNativeDlls holds.
                    return 1e+30;
                }
            }

            /// <summary>Descriptionの最大長</summary>
            public static int MAX_DESCRIPTION_LENGTH
            {
                get
                {
                    if (NoNativeDlls)
                    {
                        // valueをstringのままで返却するからRDBの仕様とは厳密には違う
                        return 256;
                    }

                    return Shared.RDB.MAX_DESCRIPTION_LENGTH;
                }
            }

            public static short RDBConnectEx(string MachineName)
            {
                // Every RDB wrapper below returns -1, an empty string, an empty array or false
                // without the native database (NoNativeDlls) instead of calling it. A -1 return therefore also
                // means "not available in this process".
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBConnectEx(MachineName);
            }

            public static short RDBDisconnect()
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBDisconnect();
            }

            /// <summary>
            /// RDBにあるチャンネルネームを取得します。
            /// </summary>
            public static string[] ChannelNames
            {
                // Returns an empty array under NoNativeDlls. Otherwise it tries three sources in
                // turn, and each later source is used only when the one before it gave fewer than
                // three names.
                get
                {
                    if (NoNativeDlls)
                    {
                        return new string[0];
                    }

                    // The first source is the list Shared.RDB reports; fewer than three entries is
                    // treated as no usable list and starts the fallbacks below.
                    string[] result = Shared.RDB.ChannelNames;
                    // Any exception in the fallbacks ends in an empty array rather than
                    // propagating. That includes a null list from Shared.RDB, which throws on the
                    // Length check.
                    try
                    {
                        if (result.Length < 3)
                        {
                            // MAP.txtもDBファイルも無い状態
                            StringBuilder Descriptions = new StringBuilder(Shared.RDB.RDBGetMaxStrLength() * Shared.RDB.RDBGetNumChannels());
                            // Room is one maximum-length string per channel, for example 64
                            // characters times 200 channels gives 12800. buffLen and iPosition are
                            // passed by reference for the listing call to update.
                            int buffLen = Descriptions.Capacity, iPosition = 0;
                            Shared.RDB.RDBListStrings32("Channel Name", Descriptions, ref iPosition, ref buffLen, Descriptions.Capacity, '\t');
                            // An empty buffer splits into a single empty string, so a listing that
                            // wrote nothing also falls below three entries.
                            result = Descriptions.ToString().Split('\t');

                            if (result.Length < 3)
                            {
                                // RDBからDescriptionが取れないのでDBディレクトリから取得する。
                                string dbDir = FileUtility.GetiTestMacroAbsolutePath(@"$SUPPORTDIR\DB");
                                // Last fallback: read every *.fil file directly inside the DB
                                // folder under SUPPORTDIR. If that folder does not exist, the
                                // tab-split result from above is kept as it is.
                                if (System.IO.Directory.Exists(dbDir))
                                {
                                    List<string> list = new List<string>();
                                    // MAP.txtが空のような状態
                                    foreach (string fileName in Directory.GetFiles(dbDir, "*.fil", SearchOption.TopDirectoryOnly))
                                    {
                                        using (StreamReader sr = new StreamReader(fileName, FileUtility.k_encording_ShiftJIS))
                                        {
                                            string line = string.Empty;
                                            while ((line = sr.ReadLine()) != null)
                                            {
                                                // Only the first tab-separated column is a candidate
                                                // name; a line with no tab splits into one word and
                                                // is skipped.
                                                string[] words = line.Split(new char[] { '\t' }, StringSplitOptions.None);
                                                if (words != null && words.Length > 1)
                                                {
                                                    string word = words[0];
                                                    // 必要条件＝コメント文が付いていないこと。
                                                    if (!list.Contains(word) && Shared.RDB.GetChannelType(word) > 0)
                                                    {
                                                        // The list keeps first-seen order and drops repeats
                                                        // across all the files. A name counts only when
                                                        // Shared.RDB.GetChannelType reports a type above 0
                                                        // for it.
                                                        list.Add(word);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    result = list.ToArray();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Channel Namesが無いときの挙動が分からないので握りつぶすしかない。
                        result = new string[0];
                    }
                    return result;
                }
            }

            /// <summary>
            /// returnType and rdbHandle come back by reference; the int handle filled here is the
            /// kind the handle-based RDBRead and RDBWrite overloads below take.
            /// </summary>
            public static short RDBGetHandle(string ChanName, string FieldName,
                            ref short returnType, ref int rdbHandle)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBGetHandle(ChanName, FieldName, ref returnType, ref rdbHandle);
            }

            /// <summary>
            /// Looks up and reads a numeric field in one call, by channel and field name, without
            /// keeping a handle.
            /// </summary>
            public static short RDBGetHandleRead(string ChanName, string FieldName, ref double Value)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBGetHandleRead(ChanName, FieldName, ref Value);
            }

            public static short RDBGetHandleRead(string ChanName, string FieldName, StringBuilder Value)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBGetHandleRead(ChanName, FieldName, Value);
            }

            /// <summary>
            /// retValue is set to empty before the forwarded call as well as on the -1 path, so it
            /// starts empty in every case.
            /// </summary>
            public static int RDBRead(int Handle, out string retValue)
            {
                if (NoNativeDlls)
                {
                    retValue = string.Empty;
                    return -1;
                }
                retValue = string.Empty;
                return Shared.RDB.RDBRead(Handle, ref retValue);
            }

            /// <summary>
            /// Raw-buffer read: Value points to a buffer of lenBuffer supplied by the caller, and
            /// retLength is passed by reference so it can be updated.
            /// </summary>
            public static short RDBRead(int Handle, IntPtr Value, ref short retLength, short lenBuffer)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBRead(Handle, Value, ref retLength, lenBuffer);
            }

            public static short RDBRead(int Handle, ref short Value, ref short retLength, short lenBuffer)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBRead(Handle, ref Value, ref retLength, lenBuffer);
            }

            public static short RDBRead(int Handle, ref int Value, ref short retLength, short lenBuffer)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBRead(Handle, ref Value, ref retLength, lenBuffer);
            }

            public static short RDBRead(int Handle, ref float Value, ref short retLength, short lenBuffer)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBRead(Handle, ref Value, ref retLength, lenBuffer);
            }

            public static short RDBRead(int Handle, ref UInt64 Value, ref short retLength, short lenBuffer)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBRead(Handle, ref Value, ref retLength, lenBuffer);
            }

            public static short RDBRead(int Handle, ref Int64 Value, ref short retLength, short lenBuffer)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBRead(Handle, ref Value, ref retLength, lenBuffer);
            }

            public static short RDBReadDouble(int iFieldHandle, ref double pDbl)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBReadDouble(iFieldHandle, ref pDbl);
            }

            public static short RDBWrite(int rdbHandle, ref short Value, short Len)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBWrite(rdbHandle, ref Value, Len);
            }

            public static short RDBWrite(int rdbHandle, ref int Value, short Len)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBWrite(rdbHandle, ref Value, Len);
            }

            public static short RDBWrite(int rdbHandle, ref float Value, short Len)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBWrite(rdbHandle, ref Value, Len);
            }

            public static short RDBWrite(int rdbHandle, ref UInt64 Value, short Len)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBWrite(rdbHandle, ref Value, Len);
            }

            public static short RDBWrite(int rdbHandle, ref Int64 Value, short Len)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBWrite(rdbHandle, ref Value, Len);
            }

            public static short RDBWriteDouble(int rdbHandle, ref double Value)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBWriteDouble(rdbHandle, ref Value);
            }

            /// <summary>
            /// Named differently from the RDBWrite overloads, but forwards to Shared.RDB.RDBWrite
            /// with a string argument.
            /// </summary>
            public static short RDBWriteString(int rdbHandle, string strVal)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBWrite(rdbHandle, strVal);
            }

            /// <summary>
            /// Under NoNativeDlls the -1 is returned without any lookup, so a -1 here does not by
            /// itself mean the type name is unknown.
            /// </summary>
            public static short RDBGetChanTypeNum(string chanType)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBGetChanTypeNum(chanType);
            }

            /// <summary>
            /// ChannelNames depends on this reporting a value above 0 for a real channel when it
            /// filters entries read from the .fil files.
            /// </summary>
            public static short GetChannelType(string channelName)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.GetChannelType(channelName);
            }

            public static string GetChanType(int ChanType)
            {
                if (NoNativeDlls)
                {
                    return string.Empty;
                }
                return Shared.RDB.GetChanType(ChanType);
            }

            /// <summary>
            /// Returns silently under NoNativeDlls, giving the caller no sign that nothing was
            /// updated.
            /// </summary>
            public static void RDBUpdateAliasFields()
            {
                if (NoNativeDlls)
                {
                    return;
                }
                Shared.RDB.RDBUpdateAliasFields();
            }

            public static bool IsChanString(string channelName)
            {
                if (NoNativeDlls)
                {
                    return false;
                }
                return Shared.RDB.IsChanString(channelName);
            }

            /// <summary>
            /// Writes by channel name with no separate handle lookup; under NoNativeDlls it returns
            /// -1 and nothing is written.
            /// </summary>
            public static short GetHandleWriteStr(string channelName, string value)
            {
                if (NoNativeDlls)
                {
                    return -1;
                }
                return Shared.RDB.RDBGetHandleWriteStr(channelName, value);
            }

            public static string GetHandleReadStr(string channelName)
            {
                if (NoNativeDlls)
                {
                    return string.Empty;
                }
                return Shared.RDB.RDBGetHandleReadStr(channelName);
            }
            #endregion
        }

        #endregion

        #region Property
        /// <summary>
        /// SUPPORTDIR指定
        /// </summary>
        public static string SUPPORTDIR
        {
            get { return _supportDir; }
            set
            {
                // 設定値をiTestマクロに変更
                bool changed = false;
                // Normalizes the value to one trailing backslash before comparing, so
                // C:\Suite\Support and C:\Suite\Support\ count as the same folder and setting the
                // second after the first changes nothing. A null value throws here.
                if (value.EndsWith(k_backSlash))
                {
                    if (_supportDir != value)
                    {
                        _supportDir = value;
                        changed = true;
                    }
                }
                else
                {
                    if (_supportDir != value + k_backSlash)
                    {
                        _supportDir = value + k_backSlash;
                        changed = true;
                    }
                }

                // Everything below runs only on a real change, so setting the same folder again
                // does not reread Config.ini or re-register the macro.
                if (changed)
                {
                    // For C:\Suite\Support\ this gives C:\Suite\Support\ plus k_file_powertekIni.
                    // The Config.ini path below trims the trailing separator, takes the parent
                    // folder and gives C:\Suite\Config.ini.
                    m_powertekIniPath = Path.Combine(_supportDir, k_file_powertekIni);

                    // 正しいSupport dirからconfig.iniのパスを取り直す
                    string configIniPath = Path.Combine(Path.GetDirectoryName(_supportDir.TrimEnd('\\', '/')), k_file_configIni);

                    // The -1 that SetMacro returns under NoNativeDlls is thrown away, so the
                    // managed paths are still updated and Config.ini is still read.
                    _ = SetMacro(k_supportDir, _supportDir);
                    // SYSTEMDIR参照を処理するが、Config.iniが無いと失敗する。
                    SetiTestMacros(configIniPath);
                }
            }
        }
        #endregion

        #region Methods

        private static int SetMacro(string macroName, string newVal)
        {
            // Macros are registered only where the native INI DLL loads; otherwise this returns -1,
            // and the SUPPORTDIR setter discards that result.
            if (NoNativeDlls)
            {
                return -1;
            }
            // Whatever Shared.INI.SetMacro reports is not looked at; 0 is returned whenever that
            // call comes back without throwing.
            Shared.INI.SetMacro(macroName, newVal);
            return 0;
        }

        /// <summary>
        /// SYSTEMDIR, DATADIRを取得し、処理する
        /// </summary>
        private static void SetiTestMacros(string configPath)
        {
            // A missing Config.ini leaves SYSTEMDIR, DATADIR and EXECUTEDIR at their previous
            // values, which on first use are the macro tokens themselves.
            if (!System.IO.File.Exists(configPath))
            {
                return;
            }

            // Any read or decode error is swallowed, and the values already stored from lines
            // before the failing one are kept.
            try
            {
                string val = string.Empty;
                // FileShare.ReadWrite lets the file be read while another process holds it open
                // for writing.
                using (FileStream fs = new FileStream(configPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    //文字リストからShiftJIS指定
                    using (StreamReader sr = new StreamReader(fs, FileUtility.k_encording_ShiftJIS))
                    {
                        while (!sr.EndOfStream)
                        {
                            // Lines are split on every "=", and only the text between the first
                            // and second "=" is taken as the value. Key matching ignores case, and
                            // a later duplicate key overwrites an earlier one. Values are stored
                            // with a trailing backslash added when it is missing.
                            string[] words = sr.ReadLine().Split(new string[] { "=" }, StringSplitOptions.None);
                            // Example: SYSTEMDIR=C:\Suite\System stores C:\Suite\System\. Keys are
                            // not trimmed, so a line written as SYSTEMDIR = C:\x has the key
                            // "SYSTEMDIR " and matches nothing.
                            if (words.Length > 1)
                            {
                                if (words[0].Equals(k_systemDir, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    m_systemDir = words[1].EndsWith(k_backSlash) ? words[1] : words[1] + k_backSlash;
                                }
                                else if (words[0].Equals(k_dataDir, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    m_dataDir = words[1].EndsWith(k_backSlash) ? words[1] : words[1] + k_backSlash;
                                }
                                else if(words[0].Equals(k_executeDir, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    m_executeDir = words[1].EndsWith(k_backSlash) ? words[1] : words[1] + k_backSlash;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region Mailslot系
        /// <summary>
        /// メールスロット送信。
        /// </summary>
        public static int SendToMailSlot(string FROM, string TO, string MSG)
        {
            // The length passed is the byte count under the runtime's default encoding, so for
            // non-ASCII text it can differ from MSG.Length.
            int Length = Encoding.Default.GetByteCount(MSG);
            string targetName = TO;
            // A TO such as softpanel becomes \\.\mailslot\softpanel, while a name that already
            // starts with a backslash, like k_mailslotName_SoftPanel, is used unchanged.
            if (!targetName.StartsWith(k_backSlash))
            {
                // 先頭スラッシュが足りなければ付ける。
                targetName = @"\\.\mailslot\" + TO;
            }
            // The 64-bit import is picked by process width alone; the priority argument is 0 in
            // both branches.
            if (Environment.Is64BitProcess)
            {
                return SendToMailslot64(FROM, targetName, MSG, Length, 0);
            }

            return SendToMailslot(FROM, targetName, MSG, Length, 0);
        }

        public static void NotifySoftPanel(string from, string text, int level)
        {
            string logLevelTag = string.Empty;
            // Levels of 1 or less, negatives included, get Notice, 2 gets Warning, 3 gets Error,
            // and anything above 3 gets no tag, though the raw level is still sent. Example: text
            // "disk full" at level 2 sends $NOTIFY;TEXT=Warning: disk full;LEVEL=2.
            if (level < 2)
            {
                logLevelTag = "Notice: ";
            }
            else if (level  == 2)
            {
                logLevelTag = "Warning: ";
            }
            else if (level  == 3)
            {
                logLevelTag = "Error: ";
            }

            // softpanel devel
            ImportedAPI.SendToMailSlot(from, ImportedAPI.k_mailslotName_SoftPanel,
                string.Format("$NOTIFY;TEXT={0}{1};LEVEL={2}", logLevelTag, text, level));
        }
        #endregion Mailslot系

        /// <summary>
        /// DRVREADLONG。
        /// </summary>
        /// <param name="filePath">$SUPPORTDIRは使えない</param>
        public static int DrvReadLongEx(string driverName, string keyword, int defaultVal, string filePath)
        {
            // Reads plain comma-separated driver,keyword,value lines itself instead of calling
            // DrvReadLong; the driver and keyword must match exactly, with case.
            int retLong = defaultVal;
            // A missing file returns -1, not defaultVal.
            if (!System.IO.File.Exists(filePath))
            {
                return -1;
            }

            using (StreamReader sr = new StreamReader(filePath, FileUtility.k_encording_ShiftJIS))
            {
                while (!sr.EndOfStream)
                {
                    // Splits on every comma, so fields after the third are ignored; for example
                    // CAN,Baud,500 yields 500, and the loop stops at the first matching line that
                    // parses.
                    string[] words = sr.ReadLine().Split(",".ToArray());
                    if (words.Length > 2)
                    {
                        if (words[0] == driverName && words[1] == keyword)
                        {
                            if (int.TryParse(words[2], out retLong))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return retLong;
        }

        /// <summary>
        /// DRVREAD。
        /// </summary>
        /// <param name="filePath">iTestマクロは列挙に入っていない</param>
        public static int DrvReadEx(string driverName, string keyword, string defaultStr, StringBuilder sb, int length, string filePath)
        {
            bool error = false;
            // sb is cleared before the file check, so a missing file returns -1 with sb left empty
            // and without defaultStr.
            sb.Clear();
            if (!System.IO.File.Exists(filePath))
            {
                return -1;
            }

            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader sr = new StreamReader(fs, FileUtility.k_encording_ShiftJIS))
                {
                    while (!sr.EndOfStream)
                    {
                        string[] words = sr.ReadLine().Split(@",".ToArray());
                        if (words.Length > 2)
                        {
                            if (words[0] == driverName && words[1] == keyword)
                            {
                                // Only the third field is copied, so DRV,Port,COM3,extra yields
                                // COM3; the first matching line wins, with exact case-sensitive
                                // matching.
                                sb.Append(words[2]);
                                break;
                            }
                        }
                    }
                }
            }
            // An empty third field counts the same as no match and yields defaultStr.
            if (sb.Length == 0)
            {
                sb.Append(defaultStr);
            }

            return error ? -1 : 0;
        }

        /// <summary>
        /// INIREAD。キー文字列を読んで初期値を返す。
        /// </summary>
        /// <param name="filePath">Powertek.iniのファイルパスを明示する時に指定する。</param>
        public static int INIReadEx(string section, string entry, string defaultVal, StringBuilder sb, int returnSize, string filePath = null)
        {
            bool error = false;

            // result starts as defaultVal, so a missing file, an empty entry or no matching key
            // all give the default, which is still passed through ConvertiTestMacro.
            string result = defaultVal;

            // Without an explicit path the file derived from SUPPORTDIR is used. If SUPPORTDIR was
            // never set, the read goes to Shared.INI.INIRead with an empty file name, or returns
            // -1 under NoNativeDlls, and in both cases sb is not cleared here.
            if (string.IsNullOrEmpty(filePath))
            {
                if (!string.IsNullOrEmpty(m_powertekIniPath))
                {
                    filePath = m_powertekIniPath;
                }
                else
                {
                    // Powertek.iniのある場所が不明なので被測定の作法に従う。
                    if (NoNativeDlls)
                    {
                        return -1;
                    }

                    return Shared.INI.INIRead(section, entry, defaultVal, sb, returnSize, "");
                }
            }

            // Read
            sb.Clear();
            try
            {
                // section is not consulted on this path: the first line anywhere in the file whose
                // text before '=' equals entry, ignoring case, wins, and returnSize does not limit
                // what is appended.
                if (!string.IsNullOrEmpty(entry) && System.IO.File.Exists(filePath))
                {
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        //文字リストからShiftJIS指定
                        using (StreamReader sr = new StreamReader(fs, FileUtility.k_encording_ShiftJIS))
                        {
                            while (!sr.EndOfStream)
                            {
                                // Example: the line LogDir=$DATADIR\logs, with DATADIR read as
                                // D:\Data\, appends D:\Data\logs to sb.
                                string[] words = sr.ReadLine().Split(new string[] { "=" }, StringSplitOptions.None);
                                if (words.Length > 1 && words[0].Equals(entry, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    result = words[1];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                error = true;
                // read deafult value
            }

            // Conversion runs on the default as well as on a read value, and also after an
            // exception, when the method then returns -1.
            result = ConvertiTestMacro(result);
            sb.Append(result);

            return error ? -1 : 0;
        }

        /// <summary>
        /// バックスラッシュの数合わせ。
        /// </summary>
        private static string ConvertiTestMacro(string in_value)
        {
            // Replaces the tokens in the order EXECUTEDIR, DATADIR, SUPPORTDIR, SYSTEMDIR, each
            // ignoring case and each needing the backslash right after it; $datadir\x is expanded,
            // but a bare $DATADIR at the end of a string is left as it is.
            return Regex.Replace(
                    Regex.Replace(
                        Regex.Replace(
                            Regex.Replace(in_value, $@"\${k_executeDir}\\", m_executeDir, RegexOptions.IgnoreCase),
                        $@"\${k_dataDir}\\", m_dataDir, RegexOptions.IgnoreCase), 
                    $@"\${k_supportDir}\\", SUPPORTDIR, RegexOptions.IgnoreCase),
                $@"\${k_systemDir}\\", m_systemDir, RegexOptions.IgnoreCase);
        }

        internal static string ConvertToiTestMacro(string in_value)
        {
            // Reverses ConvertiTestMacro using plain case-sensitive Replace in the same order, so
            // a path must match the stored casing. If SUPPORTDIR is C:\Suite\Support\ and
            // SYSTEMDIR is C:\Suite\, then C:\Suite\Support\a.ini becomes $SUPPORTDIR\a.ini,
            // because SUPPORTDIR is replaced first.
            return in_value.Replace(m_executeDir, @"$EXECUTEDIR\")
                .Replace(m_dataDir, @"$DATADIR\")
                .Replace(SUPPORTDIR, @"$SUPPORTDIR\")
                .Replace(m_systemDir, @"$SYSTEMDIR\");
        }

        #endregion Methods
    }
}
