// Stand-in for the VB6 telnet ActiveX control TelnetCtrl0101 (CTelnet): the interop types the
// generated file lacks, and a managed telnet client that new CTelnet() creates in place of the COM object.
using System;
using System.Runtime.InteropServices;

namespace TelnetCtrl0101 {
    public delegate void __CTelnet_NotifyErrorEventHandler(int a, ref string b, int c, ref string d, ref string e, int f);

    public interface __CTelnet {
        void NotifyError(int a, ref string b, int c, ref string d, ref string e, int f);
    }

    [ComVisible(false)]
    public interface __CTelnet_Event {
        event __CTelnet_NotifyErrorEventHandler NotifyError;
    }

    [ComImport, Guid("281623D5-5F8E-4074-9571-C3BC33D32B4E"), CoClass(typeof(CTelnetStandIn))]
    public interface CTelnet : _CTelnet, __CTelnet_Event {
    }

    public partial class CTelnetClass {
        public virtual extern event __CTelnet_NotifyErrorEventHandler NotifyError;
    }

    internal sealed partial class __CTelnet_EventProvider {
        event __CTelnet_NotifyErrorEventHandler __CTelnet_Event.NotifyError {
            add { add_NotifyError(value); }
            remove { remove_NotifyError(value); }
        }
    }

    /// <summary>
    /// Stands in for the VB6 telnet control: a plain telnet client over TCP port 23 of IP. Option
    /// negotiations are refused; GetData returns the text received so far (or ""), SendData sends
    /// one line. Failures give a non-zero error code and raise NotifyError.
    /// </summary>
    public class CTelnetStandIn : CTelnet {
        private const int k_lPort = 23;
        private const int k_lErr_NotConnected = -2;
        private string m_ip = "", m_user = "", m_password = "", m_logFileName = "";
        private System.Net.Sockets.TcpClient m_client;
        private System.Net.Sockets.NetworkStream m_stream;

        public event __CTelnet_NotifyErrorEventHandler NotifyError;

        public string get_IP() { return m_ip; }
        public void set_IP(ref string p0) { m_ip = p0; }
        public string get_LoginUser() { return m_user; }
        public void set_LoginUser(ref string p0) { m_user = p0; }
        public string get_LoginPassword() { return m_password; }
        public void set_LoginPassword(ref string p0) { m_password = p0; }
        public string get_LogFileName() { return m_logFileName; }
        public void set_LogFileName(ref string p0) { m_logFileName = p0; }

        public void Connect() {
            CloseConnection();
            try {
                m_client = new System.Net.Sockets.TcpClient(m_ip, k_lPort);
                m_stream = m_client.GetStream();
            }
            catch (Exception ex) {
                CloseConnection();
                RaiseError(ex);
            }
        }

        public void CloseConnection() {
            if (m_client != null) {
                m_client.Close();
            }
            m_client = null;
            m_stream = null;
        }

        public void SendData(ref string in_rbsData, ref int out_rlError) {
            out_rlError = 0;
            try {
                if (m_stream == null) {
                    out_rlError = k_lErr_NotConnected;
                    return;
                }
                byte[] data = System.Text.Encoding.ASCII.GetBytes(in_rbsData + "\r\n");
                m_stream.Write(data, 0, data.Length);
                Log(in_rbsData + Environment.NewLine);
            }
            catch (Exception ex) {
                out_rlError = Marshal.GetHRForException(ex);
                RaiseError(ex);
            }
        }

        public void GetData(ref string out_rbsData, ref int out_rlError) {
            out_rlError = 0;
            out_rbsData = "";
            try {
                if (m_stream == null) {
                    out_rlError = k_lErr_NotConnected;
                    return;
                }
                var text = new System.Text.StringBuilder();
                while (m_stream.DataAvailable) {
                    int b = m_stream.ReadByte();
                    if (b == 255) {
                        // IAC: answer DO with WONT and WILL with DONT, skip the rest
                        int cmd = m_stream.ReadByte();
                        if (cmd >= 251 && cmd <= 254) {
                            int opt = m_stream.ReadByte();
                            if (cmd == 251 || cmd == 253) {
                                m_stream.Write(new byte[] { 255, (byte)(cmd == 253 ? 252 : 254), (byte)opt }, 0, 3);
                            }
                        }
                        continue;
                    }
                    if (b >= 0 && b != 0) {
                        text.Append((char)b);
                    }
                }
                out_rbsData = text.ToString();
                Log(out_rbsData);
            }
            catch (Exception ex) {
                out_rlError = Marshal.GetHRForException(ex);
                RaiseError(ex);
            }
        }

        private void Log(string text) {
            if (!string.IsNullOrEmpty(m_logFileName) && text.Length > 0) {
                System.IO.File.AppendAllText(m_logFileName, text);
            }
        }

        private void RaiseError(Exception ex) {
            string description = ex.Message, source = ex.Source ?? "", helpFile = "";
            NotifyError?.Invoke(Marshal.GetHRForException(ex), ref description, 0, ref source, ref helpFile, 0);
        }
    }
}
