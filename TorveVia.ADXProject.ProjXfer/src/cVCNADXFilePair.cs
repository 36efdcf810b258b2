/*
 * Holds one source and one destination path for a transfer. Both are set together through
 * PostInitialize, and neither can be read before that call succeeds.
 */
using System;

namespace TorveVia.ADXProject.ProjXfer
{
    /// DESCRIPTION :  個別送信モード
    internal class cVCNADXFilePair
    {
        private bool m_bInit;
        private string m_bsSource;
        private string m_bsDestination;

        public cVCNADXFilePair()
        {
            m_bsSource = "";
            m_bsDestination = "";
            m_bInit = false;
        }

        // (ReadOnly)
        public string Source
        {
            get
            {
                // Reading either path before a successful PostInitialize asserts and then throws.
                if (!m_bInit)
                {
                    System.Diagnostics.Debug.Assert(false, "");
                    throw new Exception("Source - E_FAIL");
                }
                return m_bsSource;
            }
        }

        // (ReadOnly)
        public string Destination
        {
            get
            {
                if (!m_bInit)
                {
                    System.Diagnostics.Debug.Assert(false, "");
                    throw new Exception("Destination - E_FAIL");
                }
                return m_bsDestination;
            }
        }

        //
        // クラスのメンバ関数
        // ------------------------
        //
        // (Public)
        public void PostInitialize(ref string in_rbsSource, ref string in_rbsDestination)
        {
            // 初期値チェック
            if (string.IsNullOrEmpty(in_rbsSource) | string.IsNullOrEmpty(in_rbsDestination))
            {
                System.Diagnostics.Debug.Assert(false, "");
                throw new Exception("PostInitialize - E_INVALIDARG");
            }

            // Only reached when both values are non-empty; a rejected call leaves the earlier
            // values and initialized state unchanged.
            this.m_bsSource = in_rbsSource;
            this.m_bsDestination = in_rbsDestination;
            this.m_bInit = true;
        }
    }

}
