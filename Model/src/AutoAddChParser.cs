/*
 * Builds the set of automatically added channels from the INI settings and runs the reload
 * handshake with the Data_Engine process. GetAutoAddChParser reads the channel count, base name
 * and status channel name. The private constructor then collects the numbered channels that exist
 * in the RDB into a dictionary keyed by name. The status channel name is static, so constructing a
 * parser changes the name that SetStatusHandles and both Reload methods use for every caller. A
 * caller gets handles from SetStatusHandles and passes them to a Reload method, which resets the
 * status, sends a mailslot command and polls for the result under one process-local mutex.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Model
{
    public class AutoAddChParser
    {
        #region 定数

        /// <summary>
        /// INI key holding the number of channels to enumerate; if its value is not an integer,
        /// GetAutoAddChParser returns null.
        /// </summary>
        private const string k_powertek_autoAddChNum = "AutoAddNumChannels";
        private const string k_powertek_autoAddChBaseName = "AutoAddChannelBaseName";
        /// <summary>
        /// Base name used when the INI has no base-name entry; channel names are this base followed
        /// by a five-digit index.
        /// </summary>
        private const string k_powertek_autoAddChBaseDefaultName = "autoadded";

        private const string k_drvEntry_autoAddChStatusChName = "AutoAddChannelStatusChName";
        private const string k_defaultStatusChName = "valSysMailslotComm2";
        /// <summary>
        /// Shared by all instances and the static methods; it keeps the default until a parser is
        /// constructed, and each construction overwrites it with the name read from the INI.
        /// </summary>
        public static string StatusChName { get; private set; } = k_defaultStatusChName;
        
        private const string k_reloadActiveCommand = "ReloadActiveChannels";
        private const string k_reloadReadOnlyCommand = "ReloadReadOnlyChannels";
        private const string k_proc_DataEngine = "Data_Engine";

        /// <summary>
        /// Both polling loops add k_sleepTime per pass and stop at k_timeout, so each wait allows
        /// up to 1000 passes of 10 ms, roughly ten seconds plus the time spent in the reads.
        /// </summary>
        private const int k_timeout = 10000;
        private const int k_sleepTime = 10;

        private const int k_retInitVal = -1;
        #endregion

        /// <summary>
        /// Per-channel state: InActive set to true marks the channel as taken, which
        /// GetAvailableChannelList skips; ReadOnly records the read-only choice made when it was
        /// taken.
        /// </summary>
        private class AutoAddChInfo
        {
            #region 変数

            public string ChName { get; private set; } = string.Empty;
            public bool InActive { get; set; }
            public bool ReadOnly { get; set; }
            #endregion

            #region 関数

            public AutoAddChInfo(string chName)
            {
                ChName = chName;
            }
            #endregion
        }
        #region 変数

        /// <summary>
        /// Keyed by channel name; only names that existed in the RDB when the parser was built are
        /// in it.
        /// </summary>
        private Dictionary<string, AutoAddChInfo> m_autoAddChList = null;

        /// <summary>
        /// Number of channels actually found, which can be less than the configured count because
        /// enumeration stops at the first missing name.
        /// </summary>
        public int AutoAddChCount { get; private set; }

        public string AutoAddBaseName { get; private set; } = string.Empty;

        /// <summary>
        /// Unnamed, so it only serializes reload calls between threads of this process; it is held
        /// for the whole handshake, including every polling wait.
        /// </summary>
        private static System.Threading.Mutex AutoAddMutex = new System.Threading.Mutex();

        #endregion

        #region 関数

        /// <summary>
        /// パーサー取得
        /// </summary>
        /// <returns></returns>
        public static AutoAddChParser GetAutoAddChParser()
        {
            AutoAddChParser autoAddChP = null;

            // A process without the native DLLs gets no parser, so callers must handle null here and CreateCore
            // then passes a null parser to Core.
            if(ImportedAPI.NoNativeDlls == true)
            {
                return null;
            }

            try
            {
                // One 32-character buffer is reused for the three reads, and each value is copied
                // out with ToString before the next read.
                StringBuilder buf = new StringBuilder(32);

                ImportedAPI.INIReadEx("", k_powertek_autoAddChNum, "", buf, buf.Capacity, null);
                // A missing or non-numeric count skips construction entirely, so the method
                // returns null and StatusChName keeps its previous value.
                if (int.TryParse(buf.ToString(), out int num) == true)
                {
                    int autoAddChCount = num;

                    ImportedAPI.INIReadEx("", k_powertek_autoAddChBaseName, k_powertek_autoAddChBaseDefaultName, buf, buf.Capacity, null);
                    string autoAddChBaseName = buf.ToString();

                    ImportedAPI.INIReadEx("", k_drvEntry_autoAddChStatusChName, k_defaultStatusChName, buf, buf.Capacity, null);
                    string statusChName = buf.ToString();

                    autoAddChP = new AutoAddChParser(autoAddChCount, autoAddChBaseName, statusChName);
                }
            }
            catch (Exception)
            {
                // Any exception from the native reads or from enumeration becomes a null parser
                // instead of propagating.
                autoAddChP = null;
            }

            return autoAddChP;
        }

        /// <summary>
        /// Looks up RDB handles for the status channel: the read handle for its dEU value and the
        /// write handle for its Pending dEU value. The write handle is requested only when the read
        /// lookup succeeds. Both stay -1 on failure, on an empty name or on an exception, and the
        /// Reload methods then skip the matching steps.
        /// </summary>
        public static void SetStatusHandles(out int statusReadHandle, out int statusWriteHandle)
        {
            statusReadHandle = -1;
            statusWriteHandle = -1;

            try
            {
                if (string.IsNullOrEmpty(StatusChName) == true) { return; }

                short type = -1;
                if (ImportedAPI.RDB.RDBGetHandle(StatusChName, "dEU", ref type, ref statusReadHandle) > -1)
                {
                    ImportedAPI.RDB.RDBGetHandle(StatusChName, "Pending dEU", ref type, ref statusWriteHandle);
                }
            } 
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Asks Data_Engine to reload active channels and returns the status value it reports, or
        /// -1 on timeout, on exception or when there is no read handle. With a write handle, the
        /// status is first set to -1 and the method waits until the read side shows a negative
        /// value. This clears a value left from an earlier reload before the command goes out. The
        /// status channel name is then appended after a space.
        /// </summary>
        public static double ReloadActiveChannels(int statusReadHandle, int statusWriteHandle)
        {
            // Taken before the try so that the finally releases only a mutex this thread owns; the
            // early timeout return inside the try still passes through the finally.
            AutoAddMutex.WaitOne();
            double ret = -1;

            try
            {
                string command = k_reloadActiveCommand;

                if (statusWriteHandle > -1)
                {
                    double value = -1;
                    int timeout = 0;
                    double readCheck = 0.0;

                    // If the reset write fails, no waiting is done and the command is sent without
                    // the status channel name.
                    if (ImportedAPI.RDB.RDBWriteDouble(statusWriteHandle, ref value) > -1)
                    {
                        while (timeout < k_timeout)
                        {
                            int retLen = ImportedAPI.RDB.RDBReadDouble(statusReadHandle, ref readCheck);
                            if ((retLen > -1) && (readCheck < 0))
                            {
                                break;
                            }

                            timeout += k_sleepTime;
                            System.Threading.Thread.Sleep(k_sleepTime);
                        }

                        // Reaching the limit means the reset never appeared on the read side, so
                        // the command is not sent at all.
                        if (timeout >= k_timeout)
                        {
                            return -1;  // パラメータコマンド通知領域の準備が完了しないのでタイムアウトとする
                        }
                        
                        command += " " + StatusChName;
                    }
                }

                // The sender name is the class name and the target is Data_Engine; the outcome is
                // read back from the status channel below, not from this call.
                ImportedAPI.SendToMailSlot(typeof(AutoAddChParser).Name, k_proc_DataEngine, command);

                // Without a read handle the command is still sent, but ret stays -1 because the
                // outcome cannot be observed.
                if (statusReadHandle > -1)
                {
                    int timeout = 0;
                    double readCheck = 0.0;
                    while (timeout < k_timeout)
                    {
                        int retLen = ImportedAPI.RDB.RDBReadDouble(statusReadHandle, ref readCheck);
                        // Any value above -1 ends the wait, so a result of 0 or a positive code is
                        // returned as read.
                        if ((retLen > -1) && (readCheck > -1))
                        {
                            break;
                        }

                        timeout += k_sleepTime;
                        System.Threading.Thread.Sleep(k_sleepTime);
                    }

                    if (timeout < k_timeout)
                    {
                        ret = readCheck;
                    }
                }

            }
            catch(Exception)
            {
                ret = -1;   // 例外時は失敗扱いとして戻り値は復帰ステータス対応の-1を指定
            }
            finally
            {
                AutoAddMutex.ReleaseMutex();
            }

            return ret;
        }

        /// <summary>
        /// Same handshake as ReloadActiveChannels but with the ReloadReadOnlyChannels command. The
        /// result of the reset write is not checked, so the wait for a negative status runs
        /// whenever a write handle exists.
        /// </summary>
        public static double ReloadReadOnlyChannels(int statusReadHandle, int statusWriteHandle)
        {
            AutoAddMutex.WaitOne();
            double ret = -1;

            try
            {
                string command = k_reloadReadOnlyCommand;

                if (statusWriteHandle > -1)
                {
                    double value = -1;
                    int timeout = 0;
                    double readCheck = 0.0;
                    
                    ImportedAPI.RDB.RDBWriteDouble(statusWriteHandle, ref value);
                    while (timeout < k_timeout)
                    {
                        if (ImportedAPI.RDB.RDBReadDouble(statusReadHandle, ref readCheck) > -1 && readCheck < 0)
                        {
                            break;
                        }

                        timeout += k_sleepTime;
                        System.Threading.Thread.Sleep(k_sleepTime);
                    }

                    if (timeout >= k_timeout)
                    {
                        return -1;  // パラメータコマンド通知領域の準備が完了しないのでタイムアウトとする
                    }
                    
                    command += " " + StatusChName;
                }

                ImportedAPI.SendToMailSlot(typeof(AutoAddChParser).Name, k_proc_DataEngine, command);

                if (statusReadHandle > -1)
                {
                    int timeout = 0;
                    double readCheck = 0.0;
                    while (timeout < k_timeout)
                    {
                        if (ImportedAPI.RDB.RDBReadDouble(statusReadHandle, ref readCheck) > -1 && readCheck > -1)
                        {
                            break;
                        }

                        timeout += k_sleepTime;
                        System.Threading.Thread.Sleep(k_sleepTime);
                    }

                    if (timeout < k_timeout)
                    {
                        ret = readCheck;
                    }
                }
            }
            catch(Exception)
            {
                ret = -1;   // 例外時は失敗扱いとして戻り値は復帰ステータス対応の-1を指定
            }
            finally
            {
                AutoAddMutex.ReleaseMutex();
            }

            return ret;
        }

        /// <summary>
        /// Clears the channel's Channel Inactive value and sets its Read Only value, looking each
        /// handle up by name. A failed lookup skips only that write, and exceptions are swallowed.
        /// Read Only is written as a 4-byte float, 1 for read-only and 0 otherwise, while Channel
        /// Inactive is written as a double.
        /// </summary>
        public static void EnableAutoAddCh(string channelName, bool readOnly = false)
        {
            try
            {
                float readOnlyValue = readOnly ? 1 : 0;
                double inactiveValue = 0.0;
                short type = -1;
                int handle = -1;

                if (ImportedAPI.RDB.RDBGetHandle(channelName, "Channel Inactive", ref type, ref handle) > -1)
                {
                    ImportedAPI.RDB.RDBWriteDouble(handle, ref inactiveValue);
                }

                if (ImportedAPI.RDB.RDBGetHandle(channelName, "Read Only", ref type, ref handle) > -1)
                {
                    ImportedAPI.RDB.RDBWrite(handle, ref readOnlyValue, 4);
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Prefix match with string.StartsWith(string), which compares using the current culture;
        /// for example the base autoadded matches autoadded00003.
        /// </summary>
        private static bool IsAutoAddChannel(string autoAddPrefix, string channelName)
        {
            bool isAutoAdd = false;

            if (channelName.StartsWith(autoAddPrefix))
            {
                isAutoAdd = true;
            }

            return isAutoAdd;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="autoAddChCount"></param>
        /// <param name="autoAddChBaseName"></param>
        private AutoAddChParser(int autoAddChCount, string autoAddChBaseName, string statusChName)
        {
            // StatusChName is set for the whole process before the channel list is built.
            // AutoAddChCount comes from the built list, not from the configured count.
            this.AutoAddBaseName = autoAddChBaseName;
            StatusChName = statusChName;
            this.m_autoAddChList = CreateAutoAddChArray(autoAddChCount, this.AutoAddBaseName);
            this.AutoAddChCount = m_autoAddChList.Count;
        }

        /// <summary>
        /// Builds names as the base plus the index padded to five digits; for example base
        /// autoadded and index 12 give autoadded00012, and indexes of six or more digits are not
        /// truncated. Enumeration stops at the first name whose RDB channel type is zero or less. A
        /// configured count of 100 with only 40 existing channels yields 40 entries, and a count of
        /// zero or less yields an empty dictionary.
        /// </summary>
        private Dictionary<string, AutoAddChInfo> CreateAutoAddChArray(int autoAddChCount, string autoAddChBaseName)
        {
            Dictionary<string, AutoAddChInfo> autoAddChList = new Dictionary<string, AutoAddChInfo>();

            string autoAddChBaseAbsoluteName = autoAddChBaseName;

            for (int chCount = 0; chCount < autoAddChCount; chCount++)
            {
                string autoAddChName = autoAddChBaseAbsoluteName
                    + chCount.ToString().PadLeft(5, '0');

                if (ImportedAPI.RDB.GetChannelType(autoAddChName) <= 0)
                {
                    break;
                }

                autoAddChList.Add(autoAddChName, new AutoAddChInfo(autoAddChName));
            }

            return autoAddChList;
        }

        /// <summary>
        /// 自動追加チャンネルリストを取得する
        /// </summary>
        /// <returns></returns>
        internal List<string> GetAvailableChannelList(int count)
        {
            // Returns up to count channels not yet taken, in dictionary order, and fewer when not
            // enough are free. Because the check runs after each add, a count of 0 or less still
            // returns the first free channel.
            List<string> autoAddChList = new List<string>();

            foreach (AutoAddChInfo autoAddChInfo in this.m_autoAddChList.Values)
            {
                if (autoAddChInfo.InActive == false)
                {
                    autoAddChList.Add((autoAddChInfo.ChName));

                    if (autoAddChList.Count >= count)
                    {
                        break;
                    }
                }
            }

            return autoAddChList;
        }

        /// <summary>
        /// 自動追加チャンネルを有効化する
        /// </summary>
        /// <param name="channels"></param>
        internal void ActivateChannels(string[] channels, bool[] readOnlyArray)
        {
            // Marks each named channel as taken with its read-only flag. A name not in the
            // dictionary throws KeyNotFoundException, and readOnlyArray must be at least as long
            // as channels.
            for (int chCount = 0; chCount < channels.Length; chCount++)
            {
                this.m_autoAddChList[channels[chCount]].InActive = true;
                this.m_autoAddChList[channels[chCount]].ReadOnly = readOnlyArray[chCount];
            }
        }

        /// <summary>
        /// Marks channels from the setting infos as taken and ignores names that are not auto-added
        /// channels. Signal and SystemGet types force ReadOnly to true; other types leave any
        /// earlier ReadOnly value unchanged.
        /// </summary>
        internal void ActivateChannels(SettingInfo[] settingInfoArray)
        {
            foreach (var info in settingInfoArray)
            {
                if(this.m_autoAddChList.TryGetValue(info.ChannelName, out var autoAddChInfo) == true)
                {
                    autoAddChInfo.InActive = true;

                    if (info.Type == Map.eRemoteType.Signal || info.Type == Map.eRemoteType.SystemGet)
                    {
                        autoAddChInfo.ReadOnly = true;
                    }
                }
            }
        }
        #endregion
    }
}
