/*
 * Wraps access to a central data service in two ways: a COM object located by ProgID and called
 * through reflection, and a native library called through P/Invoke. ConnectToiCentral checks a
 * database flag, resolves the server name and port from configuration, creates the COM object once
 * and connects. iCentralWrite then reuses that cached object to send one value per line of an
 * INI-style file. PutFile, FileLocked and GetReport call native exports with sized string buffers
 * and timeouts. Failures are posted as text through Mailbox and returned as false.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace Console.Shared
{
    public struct iCentralAPI
    {
        /// <summary>
        /// Shared state: ConnectToiCentral fills both fields, and iCentralWrite refuses to run
        /// until they are set.
        /// </summary>
        private static Type type = null;
        private static object instance;

        /// <summary>
        /// Files are compared in blocks of this many bytes, which is eight.
        /// </summary>
        private const int BYTES_TO_READ = sizeof(Int64);

        /// <summary>
        /// The native side receives the new file id in pszstrFileId, and that buffer's capacity is
        /// passed as nFileIdBufferLength.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", EntryPoint = "PutFile", CallingConvention = CallingConvention.Cdecl)]
        static extern bool _PutFile(
          string pszId,
          string pszLocalPath,
          ref UInt64 ulFlags,
          [MarshalAs(UnmanagedType.LPStr)]
          StringBuilder pszstrFileId, // buffer for new file id
          int nFileIdBufferLength,
          string pszCheckinComment, // NULL or checkin comment
          int nConnectTimeoutMs,
          int nSendTimeoutMs,
          int nReceiveTimeoutMs,
          string UserName,
          string Password
          );

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "iCentralFileLocked", CallingConvention = CallingConvention.Cdecl)]
        static extern bool iCentralFileLocked(string Id, [MarshalAs(UnmanagedType.LPStr)]StringBuilder sb, int len);

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "GetReport", CallingConvention = CallingConvention.Cdecl)]
        static extern int _GetReport(string Url, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int iLen, string User, string Password, int nConnectTimeoutMs, int nSendTimeoutMs, int nReceiveTimeoutMs);

        /// <summary>
        /// Reads a location from Config.ini, then reads the ICENTRAL key using that string as the
        /// last argument, and keeps only the host part. Example: \\srv01\db1 becomes srv01\db1
        /// after the prefix is stripped, then srv01 after the cut at the first backslash.
        /// </summary>
        public static string GetServerName()
        {
            string loc = INI.Read("", "$SYSTEMDIR\\Config.ini", "");
            string ServerName = INI.Read("ICENTRAL", "", loc);

            // ServerName Convention: [\\]LabCentral.server.name[\dbname]
            if (ServerName.StartsWith("\\\\"))
                ServerName = ServerName.Substring(2);

            int iSlash = ServerName.IndexOf("\\");
            if (iSlash != -1)
                ServerName = ServerName.Substring(0, iSlash);

            ServerName = ServerName.Trim();
            return ServerName;
        }
        public static bool ConnectToiCentral(string strIP, string strPW, string strUN, uint iPort)
        {
            double UseLabCentral = 0;
            // A connection is attempted only when the flag reads successfully (return 0) and its
            // value is exactly 1.
            if (RDB.RDBGetHandleRead("flgSysICentral", "dEU", ref UseLabCentral) != 0)
                return false;

            if (UseLabCentral != 1)
                return false;

            string localstr = INI.Read("", "$SYSTEMDIR\\Config.ini", "");

            // LabCentral IP
            if (strIP == "")
                strIP = GetServerName();
            // If the IP is still empty after the configured fallback, no server is known and
            // nothing is contacted.
            if (strIP == "")
                return false;

            // port, if not specified
            if (iPort == 0)
            {
                int x = 0;
                INI.INIReadLong("", "ICentralServerPort", 0, ref x, localstr);
                iPort = (uint)x;
            }

            // A zero port, both as the argument and in ICentralServerPort, ends the attempt.
            if (iPort == 0)
                return false;

            string strTemp = "";
            // The COM type and instance are created once and reused by later calls. A failed
            // lookup leaves type null, so each later call tries again.
            if (type == null)
            {
                type = Type.GetTypeFromProgID("iCentralAPI.TestData");
                if (type != null)
                    instance = Activator.CreateInstance(type);
            }
            if (type == null)
            {
                strTemp = "Error: Faild to load iCentralAPI.dll";
                Mailbox.Send("AutomationPanel", "Softpanel", strTemp);
                return false;
            }
            try
            {
                object[] Params = null;
                Params = new object[4];
                if (strPW == "")
                    strPW = "Administrator";
                if (strUN == "")
                    strUN = "Administrator";
                Params[0] = strIP;
                Params[1] = strPW;
                Params[2] = strUN;
                Params[3] = iPort;

                object Res;
                Res = type.InvokeMember("iCentralServerConnect", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, instance, Params);
                // A result of 0 or 7 counts as connected; any other result is reported with the
                // IP, port and user name.
                if (Res.Equals(0) || Res.Equals(7))
                {
                    return true;
                }
                else
                {
                    strTemp = $"Error({Res.ToString()}): can not connect to LabCentral. IP={strIP}, Port={iPort}, UN={strUN}";

                    Mailbox.Send("AutomationPanel", "Softpanel", strTemp);
                }
            }
            catch (Exception e)
            {
            }
            // Exceptions from the COM call are swallowed and also end here with false, without a
            // Mailbox message.
            return false;
        }
        /// <summary>
        /// Needs the COM setup done by ConnectToiCentral. Each line of strIniFile that contains '='
        /// becomes one write, with the left side as the channel and the right side as the value;
        /// lines without '=' are skipped.
        /// </summary>
        public static bool iCentralWrite(string strDatabase, string strIniFile, string strPartID, string strCmd, bool bCreateDB, int aryIdx, string strStatusChan, ref string strStatus)
        {
            if (type == null || instance == null)
                return false;

            string strTemp;
            StreamReader objReader = new StreamReader(strIniFile, Encoding.Default);
            if (objReader == null)
                return false;

            bool bSuccess = true;
            while (!objReader.EndOfStream)
            {
                string strChan;
                string sLine;

                sLine = objReader.ReadLine();
                int iEq = sLine.IndexOf("=");
                if (iEq != -1)
                {
                    strChan = sLine.Substring(0, iEq);
                    string strValue = sLine.Substring(iEq + 1, sLine.Length - iEq - 1);
                    // With an array index, an array channel gets the index appended; for example,
                    // Temp with aryIdx 2 becomes Temp[2].
                    if (aryIdx != -1)
                    {
                        if (BcTS.IsArrayChannel(strChan))
                        {
                            strChan = String.Concat(strChan + "[" + aryIdx.ToString() + "]");
                        }
                    }

                    StringBuilder sbField;
                    // With an array index, a non-empty right side names a source channel. Its
                    // string value is used if it can be read, otherwise its numeric dEU value; if
                    // neither read succeeds, the text itself is sent.
                    if (aryIdx != -1 && strValue != "")
                    {
                        string strTmepChan = strValue;
                        if (BcTS.IsArrayChannel(strTmepChan))
                        {
                            strTmepChan = String.Concat(strTmepChan + "[" + aryIdx.ToString() + "]");
                        }

                        double fValue = 0;
                        sbField = new StringBuilder(256);
                        if (RDB.RDBGetHandleRead(strTmepChan, "String Value", sbField) == 0)
                        {
                            strValue = sbField.ToString();
                        }
                        else if (RDB.RDBGetHandleRead(strTmepChan, "dEU", ref fValue) == 0)
                        {
                            strValue = fValue.ToString();
                        }
                    }

                    try
                    {
                        object Res;
                        object[] Params = null;
                        Params = new object[8];
                        Params[0] = strDatabase;
                        Params[1] = strPartID;
                        Params[2] = strChan;
                        Params[3] = strValue;
                        Params[4] = strCmd;
                        Params[5] = strStatusChan;
                        Params[6] = true;
                        Params[7] = strStatus;
                        // The status is passed by reference, so the value the COM method fills comes back in Params[7].
                        System.Reflection.ParameterModifier byRef = new System.Reflection.ParameterModifier(8);
                        byRef[7] = true;
                        Res = type.InvokeMember("iCentralWrite", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod, null, instance, Params, new System.Reflection.ParameterModifier[] { byRef }, null, null);
                        // strStatus carries over, so the status returned here is also the input
                        // status for the next line's call.
                        strStatus = Params[7] as string;
                        // Only a result of 1 counts as success. A failed or throwing line makes
                        // the whole call return false, but the remaining lines are still written.
                        if (Res.Equals(1) == false)
                        {
                            strTemp = $"Error: iCentralWrite failed. PartTracker={strPartID}, Param={strChan}, Value={strValue}";
                            Mailbox.Send("AutomationPanel", "Softpanel", strTemp);

                            bSuccess = false;
                        }
                    }
                    catch (Exception e)
                    {
                        bSuccess = false;
                    }
                }
            }

            objReader.Close();
            return bSuccess;
        }
        /// <summary>
        /// Files of different length are unequal at once; otherwise they are read in eight-byte
        /// blocks, ceil(length / 8) of them. Example: two 20-byte files take 3 blocks, and two
        /// empty files take none and compare equal.
        /// </summary>
        public static bool AreFilesEqual(string strFirstFile, string strSecondFile)
        {
            FileInfo file1 = new FileInfo(strFirstFile);
            FileInfo file2 = new FileInfo(strSecondFile);

            if (file1.Length != file2.Length)
                return false;   // Early out to save time

            int numberOfIterations = (int)Math.Ceiling((double)file1.Length / BYTES_TO_READ);

            using (FileStream fs1 = file1.OpenRead())
            using (FileStream fs2 = file2.OpenRead())
            {
                byte[] one = new byte[BYTES_TO_READ];
                byte[] two = new byte[BYTES_TO_READ];

                for (int i = 0; i < numberOfIterations; i++)
                {
                    fs1.Read(one, 0, BYTES_TO_READ);
                    fs2.Read(two, 0, BYTES_TO_READ);

                    if (BitConverter.ToInt64(one, 0) != BitConverter.ToInt64(two, 0))
                        return false;
                }
            }

            return true;
        }
        /// <summary>
        /// szFileId changes only when the native call succeeds. The 1024-character buffer and the
        /// 30000 ms connect, send and receive timeouts are fixed here.
        /// </summary>
        public static bool PutFile(string szId, string szLocalPath, ref UInt64 ulFlags, ref string szFileId, string pszCheckinComment, string UserName = null, string Password = null)
        {
            StringBuilder pszstrFileId = new StringBuilder(1024);
            bool ok = _PutFile(szId, szLocalPath, ref ulFlags, pszstrFileId, pszstrFileId.Capacity, pszCheckinComment, 30000, 30000, 30000, UserName, Password);

            if (ok)
                szFileId = pszstrFileId.ToString();

            return ok;
        }
        /// <summary>
        /// LockedBy is filled from a 256-character buffer only when the native call returns true.
        /// </summary>
        public static bool FileLocked(string Id, ref string LockedBy)
        {
            var sb = new StringBuilder(256);
            var ok = iCentralFileLocked(Id, sb, sb.Capacity);
            if (ok)
                LockedBy = sb.ToString();
            return ok;
        }
        /// <summary>
        /// A positive return is taken as the buffer size needed: capacity is raised to that size
        /// plus one and the call is repeated once, and the second result is returned as is.
        /// Example: a return of 300 leads to a retry with capacity 301.
        /// </summary>
        public static int GetReport(string Url, StringBuilder sb, string UserName, string Password,
                int nConnectTimeoutMs = 30000, int nSendTimeoutMs = 30000, int nReceiveTimeoutMs = 30000)
        {
            var ret = _GetReport(Url, sb, sb.Capacity, UserName, Password, nConnectTimeoutMs, nSendTimeoutMs, nReceiveTimeoutMs);
            if (ret > 0)
            {
                // Out buffer too small, increase it to needed size and try again
                sb.Capacity = ret + 1;
                ret = _GetReport(Url, sb, sb.Capacity, UserName, Password, nConnectTimeoutMs, nSendTimeoutMs, nReceiveTimeoutMs);
            }
            return ret;
        }
    }
}
