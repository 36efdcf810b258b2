/*
 * Holds one WinINet FTP connection through the declarations in mTALSATORWin32ApiDef. OpenSession
 * first closes any connection it holds. It then opens a direct session with InternetOpen and
 * connects to the given address on the default FTP port in passive mode. Handle then gives the
 * connection handle to pass to other FTP calls. CloseSession releases the connection handle before
 * the session handle and zeroes both, so it can be called any number of times.
 */
using System.Diagnostics;

namespace TorveVia.ADXProject.ProjXfer
{
    /// DESCRIPTION : VCNADXFtpSession クラス
    /// One FTP connection to the controller (passive, anonymous) through the WinINet calls of
    /// mTALSATORWin32ApiDef; Handle is the connection handle the FTP calls take.
    internal class cVCNADXFtpSession
    {
        private const string k_bsAgent = "VCNADXFtpSession";

        /// メンバ変数
        private int m_hInternet;
        /// <summary>
        /// Non-zero only while a connection stands; Connected and Handle both read it.
        /// </summary>
        private int m_hConnect;

        public cVCNADXFtpSession()
        {
            m_hInternet = 0;
            m_hConnect = 0;
        }

        /// ****************************************************************
        /// Summary 接続ハンドル (0 when not connected)
        public int Handle
        {
            get { return m_hConnect; }
        }

        public bool Connected
        {
            get { return m_hConnect != 0; }
        }

        /// ****************************************************************
        /// Summary 接続
        /// Returns true when the connection stands.
        public bool OpenSession(string in_bsIPAddress)
        {
            CloseSession();
            string bsAgent = k_bsAgent;
            string bsProxy = "";
            string bsBypass = "";
            // The declarations take the strings by ref, so each value goes through a local.
            m_hInternet = mTALSATORWin32ApiDef.InternetOpen(ref bsAgent, mTALSATORWin32ApiDef.INTERNET_OPEN_TYPE_DIRECT, ref bsProxy, ref bsBypass, 0);
            if (m_hInternet == 0)
            {
                // Debug.Print is compiled only into debug builds, so a release build just returns
                // false here.
                Debug.Print("cVCNADXFtpSession::OpenSession InternetOpen failed");
                return false;
            }
            string bsServer = in_bsIPAddress;
            string bsUser = "";
            string bsPassword = "";
            m_hConnect = mTALSATORWin32ApiDef.InternetConnect(m_hInternet, ref bsServer, mTALSATORWin32ApiDef.INTERNET_DEFAULT_FTP_PORT,
                ref bsUser, ref bsPassword, mTALSATORWin32ApiDef.INTERNET_SERVICE_FTP, mTALSATORWin32ApiDef.INTERNET_FLAG_PASSIVE, 0);
            if (m_hConnect == 0)
            {
                Debug.Print("cVCNADXFtpSession::OpenSession InternetConnect failed [" + in_bsIPAddress + "]");
                // Closes the session handle as well, so a failed call leaves both handles zero.
                CloseSession();
                return false;
            }
            return true;
        }

        /// ****************************************************************
        /// Summary 切断
        public void CloseSession()
        {
            if (m_hConnect != 0)
            {
                mTALSATORWin32ApiDef.InternetCloseHandle(m_hConnect);
                m_hConnect = 0;
            }
            if (m_hInternet != 0)
            {
                mTALSATORWin32ApiDef.InternetCloseHandle(m_hInternet);
                m_hInternet = 0;
            }
        }
    }
}
