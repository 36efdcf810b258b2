/*
 * Holds the two transports that TargetConnector builds on. TelnetConnection connects in its
 * constructor. Login and ExecuteCommand each write one line and then collect bytes through
 * ReadUntil, which strips Telnet negotiation and stops when the text ends with an expected prompt
 * and no more bytes are waiting, or when the deadline passes. Callers can tell success from a
 * timeout only by how the returned text ends. FileTransfer keeps just a host and a passive flag,
 * and every Get or Put builds a fresh FtpWebRequest. A null host, whether before Connect, after a
 * failed Connect or after Disconnect, makes Get and Put return false.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NordaTec.AD_XPRTS.Utility
{
    /// <summary>
    /// Telnet session to the target: login, then one shell command at a time, each answered by
    /// the shell prompt. Option requests of the server are refused (plain line mode).
    /// </summary>
    public class TelnetConnection
    {
        /// <summary>
        /// Telnet protocol command codes; IAC (255) introduces every command embedded in the byte
        /// stream.
        /// </summary>
        private const byte IAC = 255, DONT = 254, DO = 253, WONT = 252, WILL = 251, SB = 250, SE = 240;
        private TcpClient m_client;

        public TelnetConnection(string hostName, int port)
        {
            // The TcpClient constructor connects synchronously and throws a SocketException when
            // the host cannot be reached.
            m_client = new TcpClient(hostName, port);
        }

        public bool IsConnected
        {
            // TcpClient.Connected reflects the outcome of the last socket operation, not a live
            // probe of the peer.
            get { return m_client != null && m_client.Connected; }
        }

        /// <summary>
        /// Answers the login and password prompts and returns all text received up to the shell
        /// prompt (or up to the timeout).
        /// </summary>
        public string Login(string userName, string password, int loginTimeOutMs)
        {
            string s = ReadUntil(loginTimeOutMs, "login:", "name:");
            // ReadUntil also returns on timeout, so the ending is checked here. Any text ending in
            // a colon passes, e.g. "Username:" matched through "name:".
            if (!s.TrimEnd().EndsWith(":"))
            {
                throw new Exception("Failed to connect : no login prompt");
            }
            WriteLine(userName);
            s += ReadUntil(loginTimeOutMs, "assword:");
            if (!s.TrimEnd().EndsWith(":"))
            {
                throw new Exception("Failed to connect : no password prompt");
            }
            WriteLine(password);
            // "incorrect" ends the wait early on a rejected login; the caller then judges the
            // result by the last character.
            s += ReadUntil(loginTimeOutMs, "#", "$", ">", "incorrect");
            return s;
        }

        /// <summary>
        /// Sends one command line and returns the output up to the next prompt. errNo is 0 when
        /// the prompt came back in time, -1 otherwise.
        /// </summary>
        public string ExecuteCommand(string command, int timeOutMs, ref long errNo)
        {
            errNo = 0;
            WriteLine(command);
            // ReadUntil trims trailing spaces from both sides before comparing, so "# " also
            // matches text that ends in "#" without a space.
            string s = ReadUntil(timeOutMs, "# ", "$ ", "> ");
            string trimmed = s.TrimEnd();
            // The text returned still contains the echoed command and its output; the caller
            // receives only the error code as the verdict.
            if (trimmed.Length == 0 || "#$>".IndexOf(trimmed[trimmed.Length - 1]) < 0)
            {
                errNo = -1;
            }
            return s;
        }

        public void Disconnect()
        {
            if (m_client != null)
            {
                m_client.Close();
                // Clearing the field makes a second Disconnect a no-op; a later WriteLine or
                // ReadUntil would then throw.
                m_client = null;
            }
        }

        private void WriteLine(string line)
        {
            // Encoding.ASCII replaces every non-ASCII character with '?', so such characters in a
            // command or project name reach the target altered.
            byte[] buf = Encoding.ASCII.GetBytes(line + "\r\n");
            m_client.GetStream().Write(buf, 0, buf.Length);
        }

        /// <summary>Reads until the text (trimmed of trailing blanks) ends with one of the endings.</summary>
        private string ReadUntil(int timeOutMs, params string[] endings)
        {
            StringBuilder sb = new StringBuilder();
            NetworkStream stream = m_client.GetStream();
            // The deadline is wall-clock time taken from DateTime.Now.
            DateTime limit = DateTime.Now.AddMilliseconds(timeOutMs);
            while (DateTime.Now < limit)
            {
                // Polls every 10 ms instead of blocking in ReadByte, so the deadline is checked
                // even when the server stays silent.
                if (!stream.DataAvailable)
                {
                    Thread.Sleep(10);
                    continue;
                }
                int b = stream.ReadByte();
                // ReadByte returns -1 once the peer has closed the stream.
                if (b < 0)
                {
                    break;
                }
                if (b == IAC)
                {
                    int verb = stream.ReadByte();
                    if (verb == DO || verb == DONT || verb == WILL || verb == WONT)
                    {
                        int option = stream.ReadByte();
                        // Refuses every option: a DO or DONT is answered with WONT and a WILL or
                        // WONT with DONT. For example, IAC DO 1 gets IAC WONT 1.
                        byte reply = (verb == DO || verb == DONT) ? WONT : DONT;
                        stream.Write(new byte[] { IAC, reply, (byte)option }, 0, 3);
                    }
                    else if (verb == SB)
                    {
                        // Skips a subnegotiation block byte by byte up to SE, or up to the end of
                        // the stream.
                        while ((b = stream.ReadByte()) >= 0 && b != SE) { }
                    }
                    else if (verb == IAC)
                    {
                        // IAC IAC is an escaped data byte 255.
                        sb.Append((char)IAC);
                    }
                    continue;
                }
                // Each byte is appended as a single char, so multi-byte UTF-8 output is not
                // decoded here.
                sb.Append((char)b);
                string text = sb.ToString().TrimEnd(' ');
                foreach (string end in endings)
                {
                    // Also requires that no further bytes are waiting, so a prompt character
                    // followed by more buffered data does not end the read.
                    if (text.EndsWith(end.TrimEnd(' ')) && !stream.DataAvailable)
                    {
                        return sb.ToString();
                    }
                }
            }
            // On timeout or a closed stream the partial text is returned; callers detect this by
            // checking its ending.
            return sb.ToString();
        }
    }

    /// <summary>
    /// FTP file transfer to and from the target (anonymous login, FtpWebRequest).
    /// </summary>
    public class FileTransfer
    {
        private string m_host;
        private bool m_passive = true;

        /// <summary>Checks that the FTP server answers (lists its root) and keeps the settings.</summary>
        public bool Connect(string hostName, bool passive)
        {
            m_host = hostName;
            m_passive = passive;
            try
            {
                // Listing the root proves that the server answers; the response is disposed at
                // once, and no connection is kept open.
                using (WebResponse response = CreateRequest("/", WebRequestMethods.Ftp.ListDirectory, true).GetResponse())
                {
                }
                return true;
            }
            catch (Exception)
            {
                // A null host marks the object as not connected.
                m_host = null;
                return false;
            }
        }

        public void Disconnect()
        {
            m_host = null;
        }

        public bool Get(string localPath, string remotePath, bool isASCII)
        {
            if (m_host == null)
            {
                return false;
            }
            try
            {
                // isASCII is inverted into UseBinary, so ASCII mode lets FTP convert line endings.
                using (WebResponse response = CreateRequest(remotePath, WebRequestMethods.Ftp.DownloadFile, !isASCII).GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (FileStream file = new FileStream(localPath, FileMode.Create))
                {
                    stream.CopyTo(file);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Put(string localPath, string remotePath, bool isASCII)
        {
            if (m_host == null)
            {
                return false;
            }
            try
            {
                // Converts backslashes coming from Path.Combine into FTP path separators.
                FtpWebRequest request = CreateRequest(remotePath.Replace('\\', '/'), WebRequestMethods.Ftp.UploadFile, !isASCII);
                // Reads the whole file into memory before sending it.
                byte[] data = File.ReadAllBytes(localPath);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                // Reading the response completes the upload and surfaces a server rejection as an
                // exception, which becomes false.
                using (request.GetResponse())
                {
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private FtpWebRequest CreateRequest(string remotePath, string method, bool binary)
        {
            string path = remotePath.StartsWith("/") ? "%2F" + remotePath.TrimStart('/') : remotePath;
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + m_host + "/" + path);
            request.Method = method;
            request.UseBinary = binary;
            request.UsePassive = m_passive;
            // Each request closes its control connection once it completes.
            request.KeepAlive = false;
            return request;
        }
    }
}
