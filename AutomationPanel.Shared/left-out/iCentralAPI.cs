/*
 * Static helpers for talking to an iCentral server. ConnectToiCentral fills in a missing server
 * name and port from the system Config.ini, late-binds a COM object by ProgID and caches its type
 * and instance in static fields. iCentralWrite reuses that cached instance, so it returns false
 * until some connection attempt has created it. Failures are reported as text messages sent
 * through Mailbox to Softpanel. The remaining helpers compare two files in fixed-size chunks and
 * wrap native exports that upload a file or query a file lock, copying text out of fixed-size
 * buffers.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace Console.Shared
{
    public struct iCentralAPI
    {
        /// <summary>
        /// Shared by all callers; set by the first ConnectToiCentral that resolves the ProgID and
        /// not cleared afterwards.
        /// </summary>
        static Type type;
        static object instance;

        public static string GetServerName()
        {
            // The first read resolves the path of the system Config.ini; its ICENTRAL entry may be
            // written as a UNC path.
            string strSysIniFile = INI.Read("", @"$SYSTEMDIR\Config.ini", "");
            string strServerName = INI.Read("ICENTRAL", "", strSysIniFile);
            if (strServerName.StartsWith(@"\\"))
            {
                strServerName = strServerName.Substring(2);
            }
            // Example: \\host\share loses its prefix to become host\share and is then cut at the
            // next backslash, leaving host.
            int n = strServerName.IndexOf(@"\");
            if (n != -1)
                strServerName = strServerName.Substring(0, n);
            strServerName = strServerName.Trim(); // remove spaces, some older files have it after the =
            return strServerName;
        }

        public static bool ConnectToiCentral(string strIP, string strPW, string strUN, uint iPort)
        {
            double dEU = 0;
            // A nonzero return means the flag channel could not be read, which is treated the same
            // as iCentral being switched off.
            if (RDB.RDBGetHandleRead("flgSysICentral", "dEU", ref dEU) != 0)
                return false;
            if (dEU != 1)
                return false; // if not using iCentral, no need to connect
            string strSysIniFile = INI.Read("", @"$SYSTEMDIR\Config.ini", "");
            // An empty IP or a zero port falls back to Config.ini; if the fallback is still empty
            // or zero, the method returns false without sending a message.
            if (strIP == "")
                strIP = GetServerName();
            if (strIP == "")
                return false;

            if (iPort == 0)
            {
                int port = 0;
                INI.INIReadLong("", "ICentralServerPort", 0, ref port, strSysIniFile);
                iPort = (uint)port;
            }
            if (iPort == 0) return false;

            string strErrMsg = "";
            // Activation happens only once per process; later calls reuse the cached instance.
            if (type == null)
            {
                type = Type.GetTypeFromProgID("iCentralAPI.TestData");
                if (type != null)
                    instance = Activator.CreateInstance(type);
            }
            if (type == null)
            {
                strErrMsg = "Error: Faild to load iCentralAPI.dll";
                Mailbox.Send("AutomationPanel", "Softpanel", strErrMsg);
                return false;
            }

            // Any exception from the late-bound call is swallowed, and the method then returns
            // false without sending a mailbox message.
            try
            {
                object[] prms = null;
                {
                    prms = new object[4];
                    // Empty credentials default to Administrator; the COM method receives its
                    // arguments in the order IP, password, user name, port.
                    if (strPW == "")
                        strPW = "Administrator";
                    if (strUN == "")
                        strUN = "Administrator";
                    prms[0] = strIP;
                    prms[1] = strPW;
                    prms[2] = strUN;
                    prms[3] = iPort;
                }
                object answer = type.InvokeMember("iCentralServerConnect",
                    System.Reflection.BindingFlags.InvokeMethod |
                    System.Reflection.BindingFlags.Instance, null,
                    instance, prms);

                if (answer.Equals(0) || answer.Equals(7)) // 7=Already connected
                    return true;
                strErrMsg = string.Format("Error({0}): can not connect to LabCentral. IP={1}, Port={2}, UN={3}", answer.ToString(), strIP, iPort, strUN);
                Mailbox.Send("AutomationPanel", "Softpanel", strErrMsg);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Sends each "param=value" line of strIniFile to the server. Returns false if any write
        /// reports failure. An exception from a single write also makes the result false.
        /// </summary>
        public static bool iCentralWrite(string strDatabase, string strIniFile, string strPartID, string strCmd,
            bool bCreateDB, int aryIdx, string strStatusChan, ref string strStatus)
        {
            if (type == null || instance == null)
                return false;
            string strErrMsg = "";
            // Reads with the system default ANSI encoding; lines without '=' are skipped, and only
            // the first '=' splits name from value, so a value may itself contain '='.
            StreamReader sr = new StreamReader(strIniFile, Encoding.Default);
            if (sr == null)
                return false;
            bool bRval = true;
            while (!sr.EndOfStream)
            {
                string str = sr.ReadLine();
                int n = str.IndexOf("=");
                if (n != -1)
                {
                    string strParam = str.Substring(0, n);
                    string strValue = str.Substring(n + 1);
                    // When aryIdx is not -1, array channels get an index suffix, for example Temp
                    // with aryIdx 2 becomes Temp[2].
                    if (aryIdx != -1 && BcTS.IsArrayChannel(strParam))
                        strParam = strParam + "[" + aryIdx.ToString() + "]";
                    // With an index, a nonempty value is treated as a channel name and replaced by
                    // that channel's String Value, or by its dEU if no string can be read; if both
                    // reads fail, the literal text is sent.
                    if (aryIdx != -1 && strValue != "")
                    {
                        string strValueChan = strValue;
                        if (BcTS.IsArrayChannel(strValueChan))
                            strValueChan = strValueChan + "[" + aryIdx.ToString() + "]";
                        double dEU = 0;
                        StringBuilder sbCurVal = new StringBuilder(256);
                        if (RDB.RDBGetHandleRead(strValueChan, "String Value", sbCurVal) == 0)
                            strValue = sbCurVal.ToString();
                        else if (RDB.RDBGetHandleRead(strValueChan, "dEU", ref dEU) == 0)
                            strValue = dEU.ToString();
                    }

                    try
                    {
                        object[] prms = null;
                        {
                            prms = new object[8];
                            prms[0] = strDatabase;
                            prms[1] = strPartID;
                            prms[2] = strParam;
                            prms[3] = strValue;
                            prms[4] = strCmd;
                            prms[5] = strStatusChan;
                            prms[6] = true;
                            prms[7] = strStatus;
                        }
                        object answer = type.InvokeMember("iCentralWrite",
                            System.Reflection.BindingFlags.InvokeMethod |
                            System.Reflection.BindingFlags.Instance, null,
                            instance, prms);
                        // Success here is 1, unlike the connect call, where 0 means success; each
                        // failing line is reported and the loop keeps sending the lines that
                        // follow.
                        if (!answer.Equals(1))
                        {
                            strErrMsg = string.Format("Error: iCentralWrite failed. PartTracker={0}, Param={1}, Value={2}", strPartID, strParam, strValue);
                            Mailbox.Send("AutomationPanel", "Softpanel", strErrMsg);
                            bRval = false;
                        }
                    }
                    catch (Exception)
                    {
                        bRval = false;
                    }
                }

            }
            sr.Close();
            return bRval;
        }
        public static bool AreFilesEqual(string strFirstFile, string strSecondFile)
        {
            // Compares 8 bytes at a time; the lengths are checked first, so files of different
            // sizes return false without being opened.
            const int BYTES_TO_READ = sizeof(Int64);

            FileInfo first = new FileInfo(strFirstFile);
            FileInfo second = new FileInfo(strSecondFile);

            if (first.Length != second.Length)
                return false;

            // Example: a 20-byte file takes ceil(20/8) = 3 reads, and the last read fills only 4
            // bytes of each buffer.
            int iterations = (int)Math.Ceiling((double)first.Length / BYTES_TO_READ);

            using (FileStream fs1 = first.OpenRead())
            using (FileStream fs2 = second.OpenRead())
            {
                byte[] one = new byte[BYTES_TO_READ];
                byte[] two = new byte[BYTES_TO_READ];

                for (int i = 0; i < iterations; i++)
                {
                    fs1.Read(one, 0, BYTES_TO_READ);
                    fs2.Read(two, 0, BYTES_TO_READ);

                    if (BitConverter.ToInt64(one, 0) != BitConverter.ToInt64(two, 0))
                        return false;
                }
            }

            return true;
        }
        [DllImport("AutomationPanel.Native.dll", EntryPoint = "PutFile",
        CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _PutFile(string pszId, string pszLocalPath, ref UInt64 ulFlags, [MarshalAs(UnmanagedType.LPStr)] StringBuilder pszstrFileId, int nFileIdBufferLength, string pszCheckinComment, int nConnectTimeoutMs, int nSendTimeoutMs, int nReceiveTimeoutMs);

        public static bool PutFile(string szId, string szLocalPath, ref UInt64 ulFlags, ref string szFileId, string pszCheckinComment)
        {
            StringBuilder sbFileId = new StringBuilder(1024);
            // Gives the native call a 1024-character buffer for the file id and 30-second connect,
            // send and receive timeouts; szFileId is overwritten only on success.
            bool bRet = _PutFile(szId, szLocalPath, ref ulFlags, sbFileId, sbFileId.Capacity, pszCheckinComment, 30000, 30000, 30000);
            if (bRet)
                szFileId = sbFileId.ToString();
            return bRet;
        }
        [DllImport("AutomationPanel.Native.dll", EntryPoint = "iCentralFileLocked",
        CallingConvention = CallingConvention.Cdecl)]
        private static extern bool iCentralFileLocked(string Id, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int len);

        public static bool FileLocked(string Id, ref string LockedBy)
        {
            StringBuilder sb = new StringBuilder(256);
            // On success the lock owner's text, limited to the 256-character buffer, is copied
            // into LockedBy; otherwise LockedBy keeps its previous value.
            bool bRet = iCentralFileLocked(Id, sb, sb.Capacity);
            if (bRet)
                LockedBy = sb.ToString();
            return bRet;
        }
    }
}
