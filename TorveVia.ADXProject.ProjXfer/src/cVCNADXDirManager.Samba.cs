using Microsoft.VisualBasic;

namespace TorveVia.ADXProject.ProjXfer
{
    /// DESCRIPTION : VCNADXDirManager クラス (SAMBA)
    internal partial class cVCNADXDirManager
    {
        /// ****************************************************************
        /// Summary ディレクトリ構造変更
        /// Summary
        /// SC5430ソフトウェアとの上位互換性を保つためにディレクトリ構造を変更する@-- for SAMBA (a shared folder)
        /// Param in_rbsRootPath 
        /// Param in_rtDirCol 
        private void AdjustDirStructureOnSAMBA(ref string in_rbsRootPath, ref Collection in_rtDirCol)
        {
            System.IO.Directory.CreateDirectory(in_rbsRootPath);
            foreach (string tempObject in in_rtDirCol)
            {
                System.IO.Directory.CreateDirectory(in_rbsRootPath + tempObject);
            }
        }
    }
}
