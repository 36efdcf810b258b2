/*
 * Drives a Linux target device over two channels: a Telnet shell for commands and FTP for files. A
 * caller constructs it, calls Connect (which opens the Telnet socket and probes FTP), then
 * ChangeUser_root to log the shell in, and only then sends commands. Before Connect the Telnet
 * field is null, so the command methods return false. Commands whose output is wanted run with
 * stdout redirected to a per-instance temp file on the target; that file is pulled back over FTP
 * into a matching local temp file and read line by line. Both temp paths stay fixed for the
 * instance's lifetime and are shared by every such call and by GetFile(targetPath, isASCII), so
 * those calls must not overlap on one instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace NordaTec.AD_XPRTS.Utility
{
    public class TargetConnector
    {
        /// <summary>
        /// Created by Connect and null until then; SendCommand and ChangeUser_root catch the
        /// resulting NullReferenceException and report false.
        /// </summary>
        private TelnetConnection m_telnetSession;
        /// <summary>
        /// Created unconnected in the constructor; Connect stores the host and transfer mode in it,
        /// and its Get and Put return false until that has succeeded.
        /// </summary>
        private FileTransfer m_ftpSession;

        private string m_tmpDirectory; //ファイル出力を行うディレクトリ
        private string m_tmpFile; //ファイル出力を行うファイル名

        private string m_tmpLocalFilePath; //ローカル側へ一時ファイル格納用のパス
        private string m_tmpTargetFilePath; //ターゲット側へ一時ファイル格納用のパス

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public TargetConnector()
        {
            m_telnetSession = null;
            m_ftpSession = new FileTransfer();

            // 一時フォルダのパスを取得（OS環境に依存）
            m_tmpDirectory = Path.GetTempPath();

            // One random name serves both sides and never changes afterwards, e.g. "abcd1234.xyz"
            // in the local temp folder and "/home/and/tmp/abcd1234.xyz.tmp" on the target.
            m_tmpFile = Path.GetRandomFileName();
            m_tmpLocalFilePath = Path.Combine(m_tmpDirectory, m_tmpFile);

            // ターゲット側はLinux固定
            m_tmpTargetFilePath = "/home/and/tmp/" + m_tmpFile + ".tmp";
        }
        /// <summary>
        /// デストラクタ.
        /// </summary>
        ~TargetConnector()
        {
            // Runs on the finalizer thread when the object is collected; only the local copy is
            // removed here.
            if (File.Exists(m_tmpLocalFilePath))
            {
                File.Delete(m_tmpLocalFilePath);
            }
        }

        /// <summary>
        /// Targetがネットワーク上で生存しているか確認.
        /// </summary>
        /// <param name="ipAddress">IPアドレス</param>
        /// <returns>
        /// ネットワーク上で生存している場合はTrue.<br/>
        /// それ以外はFalse.
        /// </returns>
        public static bool TargetCheck(string ipAddress)
        {
            // A 1000 ms budget means exactly one ping.
            return TargetCheck(ipAddress, 1000);
        }

        /// <summary>
        /// Targetがネットワーク上で生存しているか指定時間分確認.
        /// </summary>
        /// <param name="ipAddress">IPアドレス</param>
        /// <param name="timeout_ms">タイムアウト時間(ミリ秒)</param>
        /// <returns>
        /// ネットワーク上で生存している場合はTrue.<br/>
        /// それ以外はFalse.
        /// </returns>
        public static bool TargetCheck(string ipAddress, int timeout_ms)
        {
            System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
            int interval = 1000;
            // Sends one ping per whole second of timeout, each waiting up to 1000 ms: 3000 gives
            // three pings, 2500 gives two (integer division), and 0 to 999 is raised to one. A
            // negative timeout gives a negative count, so no ping is sent and the result is false.
            int trialNum = timeout_ms / interval;
            if (trialNum == 0)
            {
                trialNum = 1;
            }
            try
            {
                for (int i = 0; i < trialNum; i++)
                {
                    // Returns on the first success. An unknown host or any other exception from
                    // Send lands in the catch and gives false.
                    PingReply reply = ping.Send(ipAddress, interval);
                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                // The finally block also runs after the early return true, so the Ping is disposed
                // on every path.
                ping.Dispose();
            }
        }

        /// <summary>
        /// Targetへのコネクションが生存しているか確認.
        /// </summary>
        /// <returns>
        /// コネクションが生存している場合はTrue.<br/>
        /// それ以外はFalse.
        /// </returns>
        public bool ConnectionCheck()
        {
            // The whoami output must contain a line exactly equal to "root", because List.Contains
            // compares whole lines. A live shell logged in as another user therefore counts as no
            // connection. The prompt is awaited for only 1000 ms.
            List<string> RetMessage = new List<string>();
            // 管理者権限の確認
            if (this.SendCommand("whoami", ref RetMessage, 1000) == false)
            {
                return false;
            }
            if (!RetMessage.Contains("root"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ターゲット装置に接続.
        /// </summary>
        /// <param name="ipAddress">指定IPアドレス</param>
        /// <returns>
        /// 接続成功の場合はTrue.<br/>
        /// 接続失敗の場合はFalse.
        /// </returns>
        public bool Connect(string ipAddress)
        {
            // Opens the Telnet TCP connection on port 23 at once. A refused or unreachable host
            // throws out of Connect, because nothing here catches it. The shell is not logged in
            // yet; ChangeUser_root does that.
            m_telnetSession = new TelnetConnection(ipAddress, 23);

            // パッシブ開始
            if (!this.m_ftpSession.Connect(ipAddress, true) &&
                !this.m_ftpSession.Connect(ipAddress, false))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ターゲット装置を切断.
        /// </summary>
        public void Disconnect()
        {
            if(m_telnetSession != null)
            {
                m_telnetSession.Disconnect();
            }
            m_ftpSession.Disconnect();
        }

        /// <summary>
        /// ルート権限に変更.
        /// </summary>
        /// <returns>
        /// 変更成功の場合はTrue.<br/>
        /// 変更失敗の場合はFalse.
        /// </returns>
        public bool ChangeUser_root()
        {
            try
            {
                // Login throws when no login or password prompt arrives within 1000 ms each, and
                // the catch turns that into false.
                string ret = m_telnetSession.Login("root", "ROOT_PASSWORD_PLACEHOLDER", 1000);
                string rettrim = ret.TrimEnd();
                // Takes the last non-blank character. Because trimming removes only trailing
                // characters, index rettrim.Length-1 in ret holds the same character, so text
                // ending in "# " yields "#". Empty text makes the index -1; Substring then throws
                // and the catch returns false.
                rettrim = ret.Substring(rettrim.Length - 1, 1);
                // A reply that stopped on "incorrect" (Login's other stop word), or that timed
                // out, ends in some other character and counts as a failed login.
                if ((rettrim != "$") && (rettrim != ">") && (rettrim != "#"))
                {
                    // ログイン失敗
                    throw new Exception("Connection failed");
                }
            }catch(Exception)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// ターゲットの対象ファイルにコマンドを送信して結果を取得.
        /// ターゲット上で起動されている対象のファイルの配列内のIdを戻す
        /// </summary>
        /// <param name="projectList">対象ファイルを格納したリスト</param>
        /// <param name="runningProjectID">projectListから起動されているファイル(対象)が見つかった際のprojectList配列のindex</param>
        /// <param name="listRetMessage">ターゲットにコマンドを送信した結果の内容.</param>
        public bool SendCommandForRunningProject(List<string> projectList, out int runningProjectID, ref List<string> listRetMessage)
        {
            runningProjectID = -1;
            try
            {
                for (int ID = 0; ID < projectList.Count; ID++)
                {
                    string projectName = projectList[ID];
                    // listRetMessage is shared across the loop, and each probe appends the name
                    // only when that project runs. With an empty list passed in, the first running
                    // project becomes element 0 and the loop stops there. For [A, B, C] with B and
                    // C running, the ID is 1 and the list holds only "B". A non-empty list passed
                    // in keeps its own element 0, so no match is found.
                    if (!SendCommandForIsRunningProject(projectName, ref listRetMessage))
                    {
                        return false;
                    }
                    if (listRetMessage.Count > 0 && projectName.Equals(listRetMessage[0]))
                    {
                        runningProjectID = ID;
                        return true;
                    }
                }
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// ターゲットプロジェクト上で、指定のプロジェクトが起動しているかを取得.
        /// </summary>
        /// <param name="projectName">対象のプロジェクト名</param>
        /// <param name="listRetMessage">
        /// プロジェクト名(起動中)の場合、ターゲットにコマンドを送信した結果の内容.<br/>
        /// プロジェクト名(起動していない)の場合は、空白.<br/>
        /// </param>
        public bool SendCommandForIsRunningProject(string projectName, ref List<string> listRetMessage)
        {
            try
            {
                // Escapes the name for the single-quoted shell argument below: each ' becomes '\''
                // (close quote, escaped quote, reopen), so a'b is sent as a'\''b inside the
                // quotes. Null is treated as empty.
                string safeProjectName = (projectName ?? "").Replace("'", "'\\''");
                // pgrep -f matches the pattern against whole command lines, and the pattern is a
                // regular expression, so characters such as "." in the name keep their pattern
                // meaning.
                string sCommand = string.Format("pgrep -f '/home/and/vcr/VCRADX /home/and/vcrproject/{0}/vcrpjfile.vcrapf'", safeProjectName);
                // A separate list, so only this command's output is judged and the caller's list
                // receives just the project name.
                List<string> listRetMessageThread = new List<string>();
                bool retSendCommand;
                retSendCommand = this.SendCommand(sCommand, ref listRetMessageThread);
                if (retSendCommand == false)
                {
                    return false;
                }

                int processID;
                // Exactly one numeric line means the project is running. No output, or two or more
                // matching PIDs, leaves the list unchanged. The method returns true in all of
                // these cases; false only means the command could not be run or its output could
                // not be read back.
                if (listRetMessageThread.Count == 1 && int.TryParse(listRetMessageThread[0], out processID)) //プロセスIDが取得できていれば起動中
                {
                    listRetMessage.Add(projectName);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// ターゲットにコマンドを送信して、結果を取得.
        /// </summary>
        /// <param name="command">内容.</param>
        /// <param name="listRetMessage">ターゲットにコマンドを送信した結果の内容.</param>
        public bool SendCommand(string command, ref List<string> listRetMessage)
        {
            // Targetからの応答待ち時間 5000ms
            return SendCommand(command, ref listRetMessage, 5000);
        }
        /// <summary>
        /// ターゲットにコマンドを送信して、結果を取得.
        /// </summary>
        /// <param name="command">内容.</param>
        /// <param name="listRetMessage">ターゲットにコマンドを送信した結果の内容.</param>
        /// <param name="timeout_ms">ターゲットからの応答待ち時間(ミリ秒)</param>
        public bool SendCommand(string command, ref List<string> listRetMessage, int timeout_ms)
        {
            try
            {
                //コマンド実行結果をターゲット内一時ファイルに出力
                command = command + " > " + m_tmpTargetFilePath;
                if (!SendCommand(command, timeout_ms))
                {
                    return false;
                }

                //一時ファイルを読み込んで結果を取得
                if (!m_ftpSession.Get(m_tmpLocalFilePath, m_tmpTargetFilePath, true))
                {
                    return false;
                }
                // Lines are appended to the caller's list without clearing it; empty output adds
                // nothing.
                using (StreamReader sr = new StreamReader(m_tmpLocalFilePath, Encoding.UTF8))
                {
                    while (sr.Peek() >= 0)
                    {
                        string line = sr.ReadLine();
                        listRetMessage.Add(line);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// ターゲットにコマンドを送信.<br/>
        /// 結果は受け取らない.
        /// </summary>
        /// <param name="command">内容.</param>
        public bool SendCommand(string command)
        {
            return SendCommand(command, 5000);
        }
        /// <summary>
        /// ターゲットにコマンドを送信.<br/>
        /// 結果は受け取らない.
        /// </summary>
        /// <param name="command">内容.</param>
        /// <param name="timeout_ms">ターゲットからの応答待ち時間(ミリ秒)</param>
        public bool SendCommand(string command, int timeout_ms)
        {
            try
            {
                long linearErrNo = 0;
                // ExecuteCommand sets linearErrNo to -1 when the prompt does not come back within
                // timeout_ms; its returned text is not used.
                m_telnetSession.ExecuteCommand(command, timeout_ms, ref linearErrNo);
                if (linearErrNo != 0)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// ターゲットからファイルをダウンロード.<br/>
        /// ローカル側はこのライブラリの内部フォルダにセットされる.
        /// </summary>
        /// <param name="targetPath">ターゲット側のパス</param>
        /// <param name="isASCII">
        /// テキストファイル場合はTrue.<br/>
        /// バイナリファイル場合はFalse.
        /// </param>
        /// <returns>
        /// ローカル側の格納パス
        /// </returns>
        public string GetFile(string targetPath, bool isASCII)
        {
            try
            {
                // Downloads into the instance's single temp file and returns that path, or "" on
                // failure. The next GetFile or result-returning SendCommand overwrites the file,
                // so a caller must copy it first.
                if (m_ftpSession.Get(m_tmpLocalFilePath, targetPath, isASCII))
                {
                    return m_tmpLocalFilePath;
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// ターゲットからファイルをダウンロード.
        /// </summary>
        /// <param name="localPath">ローカル側のパス</param>
        /// <param name="targetPath">ターゲット側のパス</param>
        /// <param name="isASCII">
        /// テキストファイル場合はTrue.<br/>
        /// バイナリファイル場合はFalse.
        /// </param>
        public bool GetFile(string localPath, string targetPath, bool isASCII)
        {
            try
            {
                if (m_ftpSession.Get(localPath, targetPath, isASCII))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// ターゲットへファイルをアップロード.
        /// </summary>
        /// <param name="localPath">ローカル側のパス</param>
        /// <param name="targetPath">ターゲット側のパス</param>
        /// <param name="isASCII">
        /// テキストファイル場合はTrue.<br/>
        /// バイナリファイル場合はFalse.
        /// </param>
        public bool PutFile(string localPath, string targetPath, bool isASCII)
        {
            try
            {
                // targetPath names a directory, and the local file name is appended to it. Where
                // the local separator is a backslash, ("C:\w\a.bin", "/home/and") becomes
                // "/home/and\a.bin", which FileTransfer.Put turns into "/home/and/a.bin".
                targetPath = Path.Combine(targetPath, Path.GetFileName(localPath));
                if (m_ftpSession.Put(localPath, targetPath, isASCII))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// ロードモジュールがロード済み確認
        /// </summary>
        public bool IsModelLoad()
        {
            List<string> listRetMessage = new List<string>();
            try
            {
				//ロードモジュールがロード済み確認
                if (this.SendCommand("ismdlload", ref listRetMessage))
                {
                    // Only the first output line is searched for "rtmodule.o". Empty output makes
                    // index 0 throw, and the catch turns that into false.
                    if (listRetMessage[0].IndexOf("rtmodule.o") >= 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
