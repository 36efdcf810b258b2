/*
 * Collects diagnostic logs from a remote target over one telnet session and writes them to the
 * local LogFilePath. SaveTargetInfo is the entry point. It reconnects on demand by pinging,
 * connecting and switching to root. It then picks a strategy from the model state. While
 * rtmodule.o runs, journalctl or dmesg output is saved. When the journal shows the stall message,
 * a file the target writes under /home/and/data/ is awaited and downloaded. Otherwise a
 * target_info command is run and its output file under /home/and/tmp/ is downloaded. Every public
 * method other than the constructor catches exceptions, traces them and returns false or an empty
 * string instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TorveVia.Interface.Enum;
using TorveVia.Interface.MAPort;
using TorveVia.calneNixCommon.Telnet;

namespace TorveVia.calneNixCommon
{
    public class ADXTelnetAccessor : IADXTelnetAccessor
    {
        /// <summary>
        /// The single telnet session used by every method. All commands go through it one after
        /// another, including the one sent from the background task in
        /// SaveTargetInfoWhenModelUnloaded, which is waited on before anything else is sent.
        /// </summary>
        private readonly TargetConnector m_targetConnector;
        private const string REMOTE_TMP_DIR = "/home/and/tmp/";
        /// <summary>
        /// Shell glob that FindLogFileName lists with ls and that CMD_RM_TMP_ANDDSP_INFO removes
        /// before target_info runs.
        /// </summary>
        private const string REMOTE_TMP_ANDDSP_INFO_PATTERN = REMOTE_TMP_DIR + "ANDDSP_info*";
        private const string REMOTE_DATA_DIR = "/home/and/data/";
        private const string CMD_CAT_VERSION = "cat /home/and/daemon/*version";
        private const string CMD_WHICH = "which";
        private const string CMD_JOURNALCTL = "journalctl";
        private const string CMD_DMESG = "dmesg";
        private const string CMD_TARGET_INFO_VS2000 = "target_info_vs2000";
        private const string CMD_TARGET_INFO = "target_info";
        private const string CMD_PGREP_RTMODULE = "pgrep rtmodule.o";
        private const string CMD_RM_TMP_ANDDSP_INFO = "rm -f " + REMOTE_TMP_ANDDSP_INFO_PATTERN;
        /// <summary>
        /// Passed as the per-command timeout to SendCommand for the target_info run.
        /// </summary>
        private const int TARGET_INFO_TIMEOUT_MS = 120000;
        private const string INVALID_TERMINATION_GREP_TEXT = "RT Module stalled. Trying to save logs.";
        /// <summary>
        /// Searches the journal for the stall message. CheckModelInvalidTermination treats the
        /// model as abnormally stopped when the first returned line contains
        /// INVALID_TERMINATION_GREP_TEXT.
        /// </summary>
        private const string CMD_CHECK_INVALID_TERMINATION = "journalctl -g \"" + INVALID_TERMINATION_GREP_TEXT + "\"";
        /// <summary>
        /// With the 100 ms interval below, the existence check in
        /// SaveTargetInfoWhenModelInvalidTermination is sent at most about 3000 times (300 s / 0.1
        /// s). It is sent fewer times when each command itself takes time.
        /// </summary>
        private const int WAIT_REMOTE_FILE_TIMEOUT_SEC = 300;
        private const int WAIT_REMOTE_FILE_RETRY_INTERVAL_MS = 100;

        /// <summary>
        /// The remote shell echoes this only when test -f succeeds, so its presence in any output
        /// line means the file exists.
        /// </summary>
        private const string REMOTE_FILE_EXISTS_MARKER = "EXISTS";

        public IADXConfiguration ADXConfiguration { get; private set; }
        public string DriverName { get; private set; }

        public string LogFilePath { get; private set; }


        /// <summary>
        /// Stores settings only; no connection is opened here. Call Connect, or let SaveTargetInfo
        /// or CheckModelInvalidTermination connect on demand.
        /// </summary>
        public ADXTelnetAccessor(IADXConfiguration config, string logfilePath)
        {
            ADXConfiguration = config;
            LogFilePath = logfilePath;
            m_targetConnector = new TargetConnector();
        }

        public bool Connect()
        {
            // Steps run in order and stop at the first failure: a ping to RemoteServer, the telnet
            // connect, then the switch to root. Any exception is traced and reported as false.
            try
            {
                if (TargetConnector.Ping(ADXConfiguration.RemoteServer) == false)
                {
                    Trace.TraceError("Failed to ping telnet target.");
                    return false;
                }

                if (m_targetConnector.Connect(ADXConfiguration.RemoteServer) == false)
                {
                    Trace.TraceError("Failed to connect telnet target.");
                    return false;
                }

                if (m_targetConnector.SURoot() == false)
                {
                    Trace.TraceError("Failed to root telnet target.");
                    return false;
                }

                Trace.TraceInformation("Connected telnet.");
                return true;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                return false;
            }
        }

        public void Disconnect()
        {
            try
            {
                m_targetConnector.Disconnect();
                Trace.TraceInformation("Disconnected telnet.");
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
            }
        }

        public bool IsConnected()
        {
            try
            {
                // A dropped session is also disconnected here, so the connector is closed before
                // callers such as SaveTargetInfo call Connect again.
                if (m_targetConnector.IsConnected() == false)
                {
                    Disconnect();
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                return false;
            }
        }

        public void LogTagetVersionInfo()
        {
            try
            {
                if (IsConnected() == false)
                    return;

                // One cat over a glob prints the version files. All returned lines are joined with
                // spaces into a single trace entry. Nothing is logged when disconnected or when
                // the command returns no lines.
                if (m_targetConnector.SendCommand(CMD_CAT_VERSION, out var result) && result != null && result.Count > 0)
                {
                    Trace.TraceInformation(string.Join(" ", result));
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
            }
        }

        /// <summary>
        /// Save target info.
        /// </summary>
        /// <returns>If failed to save it, return empty</returns>
        public string SaveTargetInfo(SaveTargetInfoMode mode, CancellationToken token)
        {
            try
            {
                // Cancellation before or during any step ends in the OperationCanceledException
                // handler below and yields an empty string, like any other failure.
                token.ThrowIfCancellationRequested();
                // Connect is tried only when IsConnected reports the session as down.
                if (IsConnected() == false && Connect() == false)
                    return string.Empty;

                token.ThrowIfCancellationRequested();
                // In Both mode a running rtmodule.o takes priority. Otherwise the journal is
                // checked for the stall message, and target_info is run only when neither applies.
                // OnlyWhenModelLoaded takes the journalctl/dmesg path even when the model is not
                // running.
                if (mode == SaveTargetInfoMode.Both)
                {
                    if (IsModelLoaded())
                    {
                        return SaveTargetInfoWhenModelLoaded(token);
                    }
                    else if (CheckModelInvalidTermination())
                    {
                        return SaveTargetInfoWhenModelInvalidTermination(token);
                    }
                    else
                    {
                        return SaveTargetInfoWhenModelUnloaded(token);
                    }
                }
                else if (mode == SaveTargetInfoMode.OnlyWhenModelLoaded)
                {
                    return SaveTargetInfoWhenModelLoaded(token);
                }
                else
                {
                    Trace.TraceInformation("Cannot find SaveTargetInfoMode.");
                    return string.Empty;
                }
            }
            catch (OperationCanceledException)
            {
                Trace.TraceInformation("SaveTargetInfo was canceled.");
                return string.Empty;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                return string.Empty;
            }
        }

        public bool CheckModelInvalidTermination()
        {
            try
            {
                if (IsConnected() == false && Connect() == false)
                    return false;

                if (m_targetConnector.SendCommand(CMD_CHECK_INVALID_TERMINATION, out var result) && result != null && result.Count > 0)
                {
                    // Only the first returned line is checked for the stall text.
                    string text = result[0] ?? string.Empty;
                    if (text.Contains(INVALID_TERMINATION_GREP_TEXT))
                    {
                        Trace.TraceError(text);
                        return true;
                    }
                    else
                    {
                        Trace.TraceInformation(text);
                        return false;
                    }
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                return false;
            }
        }

        public bool IsModelLoaded()
        {
            try
            {
                // pgrep prints one process ID per matching process, so any returned line counts as
                // loaded and a failed command counts as not loaded. No connection check is made
                // here; SaveTargetInfo connects before calling it.
                if (m_targetConnector.SendCommand(CMD_PGREP_RTMODULE, out var result) && result != null)
                {
                    return result.Count > 0;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                return false;
            }
        }

        private string FindLogFileName()
        {
            try
            {
                // ls lists matches in sorted order, so the last non-blank line is the greatest
                // name; of ANDDSP_info_1 and ANDDSP_info_2 the latter is returned. An empty string
                // is returned when no line is returned or the command fails.
                if (m_targetConnector.SendCommand("ls " + REMOTE_TMP_ANDDSP_INFO_PATTERN, out var list) && list != null && list.Count > 0)
                {
                    List<string> names = list.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                    if (names.Count > 0)
                    {
                        return names[names.Count - 1];
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
            }
            return string.Empty;
        }

        private bool DownloadFile(string strLocalFile, string strRemoteFile)
        {
            try
            {
                // The local directory is created first so GetFile can write into it. A bare file
                // name has no directory part and skips this step.
                string outDir = Path.GetDirectoryName(strLocalFile);
                if (string.IsNullOrWhiteSpace(outDir) == false)
                {
                    Directory.CreateDirectory(outDir);
                }

                return m_targetConnector.GetFile(strLocalFile, strRemoteFile, false);
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                return false;
            }
        }

        private string SaveTargetInfoWhenModelLoaded(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            string[] cmdList = new string[] { CMD_JOURNALCTL, CMD_DMESG };
            // journalctl is tried first, and only the first command that which finds is run. If
            // that command fails or prints nothing, dmesg is not tried and an empty string is
            // returned.
            foreach (string inf in cmdList)
            {
                token.ThrowIfCancellationRequested();

                if (m_targetConnector.SendCommand(CMD_WHICH + " " + inf, out var result) && result != null && result.Count > 0)
                {
                    token.ThrowIfCancellationRequested();
                    string journalOption = GetJournalOption(inf);

                    if (m_targetConnector.SendCommand(inf + journalOption, out var result2) && result2 != null && result2.Count > 0)
                    {
                        // Any existing content at LogFilePath is replaced by the command's lines.
                        File.WriteAllLines(LogFilePath, result2);
                        Trace.TraceInformation($"Successfully download save info: {LogFilePath}");
                        return LogFilePath;
                    }
                    else
                    {
                        Trace.TraceError($"Failed to get {inf}.");
                        return string.Empty;
                    }
                }
            }

            Trace.TraceError("Not found journalctl and dmesg command.");
            return string.Empty;
        }

        private string GetJournalOption(string cmdName)
        {
            // Limits output to the newest lines. With MaxLogJournalLines 10000 the commands become
            // "journalctl -n 10000" and "dmesg | tail -n 10000". Zero or a negative value gives no
            // limit, and any other command name gets no option.
            if (ADXConfiguration.MaxLogJournalLines > 0)
            {
                if (cmdName == CMD_JOURNALCTL)
                {
                    return $" -n {ADXConfiguration.MaxLogJournalLines}";
                }
                else if (cmdName == CMD_DMESG)
                {
                    return $" | tail -n {ADXConfiguration.MaxLogJournalLines}";
                }
            }
            return string.Empty;
        }

        private string SaveTargetInfoWhenModelInvalidTermination(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // The newest tmp info file only supplies the name. The file with that same name under
            // REMOTE_DATA_DIR is what gets downloaded.
            string strRemoteFile = FindLogFileName();

            if (string.IsNullOrWhiteSpace(strRemoteFile))
            {
                Trace.TraceError("Remote tmp log file not found: " + REMOTE_TMP_ANDDSP_INFO_PATTERN);
                return string.Empty;
            }

            string strInputFileName = Path.GetFileName(strRemoteFile);
            if (string.IsNullOrWhiteSpace(strInputFileName))
            {
                Trace.TraceError("Invalid tmp log file path: " + strRemoteFile);
                return string.Empty;
            }

            string strDataFileName = REMOTE_DATA_DIR + strInputFileName;
            // Wraps the path in single quotes for the remote shell and turns each embedded quote
            // into '\'' so the quoting is not broken. For example, /home/and/data/a'b becomes
            // '/home/and/data/a'\''b'.
            string quotedDataFileName = "'" + strDataFileName.Replace("'", "'\\''") + "'";

            TimeSpan timeout = TimeSpan.FromSeconds(WAIT_REMOTE_FILE_TIMEOUT_SEC);
            TimeSpan interval = TimeSpan.FromMilliseconds(WAIT_REMOTE_FILE_RETRY_INTERVAL_MS);

            DateTime start = DateTime.UtcNow;
            bool exists = false;

            // Polls until the file appears or 300 s have passed since start.
            while ((DateTime.UtcNow - start) < timeout)
            {
                token.ThrowIfCancellationRequested();
                string cmd = $"test -f {quotedDataFileName} && echo {REMOTE_FILE_EXISTS_MARKER}";
                if (m_targetConnector.SendCommand(cmd, out var result) && result != null)
                {
                    if (result.Any(x => x != null && x.Contains(REMOTE_FILE_EXISTS_MARKER)))
                    {
                        exists = true;
                        break;
                    }
                }

                // WaitOne returns true as soon as the token is cancelled. A cancel therefore cuts
                // the 100 ms pause short, and the next line throws.
                if (token.WaitHandle.WaitOne(interval))
                {
                    token.ThrowIfCancellationRequested();
                }
            }

            if (exists == false)
            {
                Trace.TraceError("Remote log file not found (timeout): " + strDataFileName);
                return string.Empty;
            }
            token.ThrowIfCancellationRequested();

            string strLocalFile = LogFilePath;

            // The old local file is removed first, so a failed download cannot leave an earlier
            // file at LogFilePath.
            if (File.Exists(strLocalFile))
            {
                File.Delete(strLocalFile);
            }

            if (DownloadFile(strLocalFile, strDataFileName))
            {
                Trace.TraceInformation($"Download target info: {strLocalFile}");
                return strLocalFile;
            }
            else
            {
                Trace.TraceError("Failed to download save info.");
                return string.Empty;
            }
        }

        private string SaveTargetInfoWhenModelUnloaded(CancellationToken token)
        {
            // Removes earlier ANDDSP_info files so the later FindLogFileName lookup does not
            // return one of them. The command's result is not checked.
            m_targetConnector.SendCommand(CMD_RM_TMP_ANDDSP_INFO);
            token.ThrowIfCancellationRequested();

            // The command runs on a pool thread while this thread blocks in Wait(token).
            // Cancelling the token ends the wait with OperationCanceledException, which
            // SaveTargetInfo turns into an empty result. Exceptions inside the task are traced
            // there and do not reach the caller.
            Task.Run(() =>
            {
                try
                {
                    // target_info_vs2000 is preferred. The first command that which reports is run
                    // and the loop stops; if neither exists, nothing is run.
                    string[] cmdList = new string[] { CMD_TARGET_INFO_VS2000, CMD_TARGET_INFO };
                    foreach (string inf in cmdList)
                    {
                        if (m_targetConnector.SendCommand(CMD_WHICH + " " + inf, out var list) && list != null && list.Count > 0)
                        {
                            // This typically takes about 1 minute, so we set a timeout of 2 minutes and proceed to the next step.
                            m_targetConnector.SendCommand(inf, TARGET_INFO_TIMEOUT_MS);
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    Trace.TraceError(e.ToString());
                }
            }, token).Wait(token);

            token.ThrowIfCancellationRequested();
            // Finds the info file the target_info run left under REMOTE_TMP_DIR; without one the
            // method returns an empty string.
            string strRemoteFile = FindLogFileName();

            if (string.IsNullOrWhiteSpace(strRemoteFile))
            {
                Trace.TraceError("Remote log file not found after target_info. Pattern=" + REMOTE_TMP_ANDDSP_INFO_PATTERN);
                return string.Empty;
            }
            token.ThrowIfCancellationRequested();

            string strLocalFile = LogFilePath;

            if (File.Exists(strLocalFile))
            {
                File.Delete(strLocalFile);
            }

            if (DownloadFile(strLocalFile, strRemoteFile))
            {
                Trace.TraceInformation($"Successfully download save info: {strLocalFile}");
                return strLocalFile;
            }
            else
            {
                Trace.TraceError("Failed to download save info.");
                return string.Empty;
            }
        }
    }
}
