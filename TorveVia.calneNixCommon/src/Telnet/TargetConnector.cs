/*
 * Passes each call straight to one NordaTec.AD_XPRTS.Utility.TargetConnector, held for the
 * object's lifetime, under the method names these callers use. Ping is static and goes through
 * TargetCheck without any connection. SURoot maps to ChangeUser_root, and IsConnected maps to
 * ConnectionCheck.
 */
using System.Collections.Generic;

namespace TorveVia.calneNixCommon.Telnet
{
    /// <summary>
    /// Telnet and FTP access to the target for the calneNix accessors: the AD-XPRTS utility's
    /// connector under the names these callers use.
    /// </summary>
    public class TargetConnector
    {
        private readonly NordaTec.AD_XPRTS.Utility.TargetConnector m_connector = new NordaTec.AD_XPRTS.Utility.TargetConnector();

        public static bool Ping(string ipAddress)
        {
            return NordaTec.AD_XPRTS.Utility.TargetConnector.TargetCheck(ipAddress);
        }

        public bool Connect(string ipAddress)
        {
            return m_connector.Connect(ipAddress);
        }

        public bool SURoot()
        {
            return m_connector.ChangeUser_root();
        }

        public void Disconnect()
        {
            m_connector.Disconnect();
        }

        public bool IsConnected()
        {
            return m_connector.ConnectionCheck();
        }

        public bool SendCommand(string command)
        {
            return m_connector.SendCommand(command);
        }

        public bool SendCommand(string command, int timeout_ms)
        {
            return m_connector.SendCommand(command, timeout_ms);
        }

        public bool SendCommand(string command, out List<string> result)
        {
            // The caller's list starts empty and is passed by ref to the utility, which may fill
            // or replace it.
            result = new List<string>();
            return m_connector.SendCommand(command, ref result);
        }

        public bool GetFile(string localPath, string remotePath, bool isASCII)
        {
            return m_connector.GetFile(localPath, remotePath, isASCII);
        }
    }
}
