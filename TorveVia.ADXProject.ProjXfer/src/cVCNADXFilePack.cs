/*
 * Carries one transfer job: the local root that holds the system folder, the FTP and Samba roots
 * on the target, and the collection of cVCNADXFilePair objects that GetFilePack fills. The roots
 * start empty and can be set only through PostInitialize. The collection is created once and
 * reused for the pack's lifetime.
 */
using System.Collections.Generic;
using Microsoft.VisualBasic;

namespace TorveVia.ADXProject.ProjXfer
{
    /// DESCRIPTION : 個別送信モード
    internal class cVCNADXFilePack
    {
        /// <summary>
        /// A 1-based VB Collection; the getter hands out this same instance, so pairs added through
        /// it land here.
        /// </summary>
        private Collection m_rtFilePairCol;
        private string m_bsRootPath;
        private string m_bsFtpRootPath;
        private string m_bsSambaRootPath;
        public cVCNADXFilePack()
        {
            m_bsRootPath = "";
            m_bsFtpRootPath = "";
            m_bsSambaRootPath = "";
            m_rtFilePairCol = new Collection();
            m_bsRootPath = "";
            m_bsFtpRootPath = "";
            m_bsSambaRootPath = "";
        }


        public Collection FilePairCol
        {
            get
            {
                return m_rtFilePairCol;
            }
        }

        public string RootPath
        {
            get
            {
                return m_bsRootPath;
            }
        }

        public string FtpRootPath
        {
            get
            {
                return m_bsFtpRootPath;
            }
        }

        public string SambaRootPath
        {
            get
            {
                return m_bsSambaRootPath;
            }
        }


        /// ****************************************************************
        /// Summary 初期化関数
        /// Summary
        /// 
        /// Param in_rbsRootPath 
        /// Param in_rbsFtpRootPath 
        /// Param in_rbsSambaRootPath 
        public void PostInitialize(ref string in_rbsRootPath, ref string in_rbsFtpRootPath, ref string in_rbsSambaRootPath)
        {
            m_bsRootPath = in_rbsRootPath;
            m_bsFtpRootPath = in_rbsFtpRootPath;
            m_bsSambaRootPath = in_rbsSambaRootPath;
        }


        public void ClearFilePairCol()
        {
            // Removing index 1 Count times empties the collection, because later items move down
            // after each removal; the collection object itself is kept.
            int count = m_rtFilePairCol.Count;
            int i;
            int Loopbound = count;
            for (i = 1; (i <= Loopbound); i++)
                m_rtFilePairCol.Remove(1);

            System.Diagnostics.Debug.Assert(m_rtFilePairCol.Count == 0, "");
        }
    }

}
