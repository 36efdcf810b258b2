using System;
using System.Diagnostics;
using System.IO;

namespace TorveVia.ADXProject.ProjXfer
{
    /// DESCRIPTION : VCNADXFileXferF クラス
    /// Uploads a project to the controller: the project folder's files (the pairs that
    /// cVCNADXDirManager.GetFilePack lists) go by FTP under /home/devuser/vcrproject/<project folder>/.
    public class cVCNADXFileXferF
    {
        private const string k_bsFtpRootPath = "/home/devuser/vcrproject/";

        /// データ
        private string m_bsMdlDefFile;
        private string m_bsProjectPath;
        private bool m_bMultiUser;
        private int m_lCompressTransmit;

        public cVCNADXFileXferF()
        {
            m_bsMdlDefFile = "";
            m_bsProjectPath = "";
        }

        /// ****************************************************************
        /// Param in_bsMdlDefFile     model definition file name (ModelDef.mdf)
        /// Param in_bsProjectPath    project folder (ends with a separator)
        /// Param in_bMultiUser
        /// Param in_lCompressTransmit 0: files are sent one by one
        public void PostInitialize(string in_bsMdlDefFile, string in_bsProjectPath, bool in_bMultiUser, int in_lCompressTransmit)
        {
            m_bsMdlDefFile = in_bsMdlDefFile;
            m_bsProjectPath = in_bsProjectPath;
            m_bMultiUser = in_bMultiUser;
            m_lCompressTransmit = in_lCompressTransmit;
        }

        /// ****************************************************************
        /// Summary プロジェクト転送
        /// Returns true when the transfer failed.
        public bool UploadProject(cVCNADXSysInfo in_rtSysInfo, bool in_bMultiUser)
        {
            var ftpSession = new cVCNADXFtpSession();
            var dirManager = new cVCNADXDirManager();
            try
            {
                if (!ftpSession.OpenSession(in_rtSysInfo.IPAddress))
                {
                    return true;
                }

                string bsMdlDefFile = m_bsMdlDefFile;
                string bsProjectPath = m_bsProjectPath;
                bool bMultiUser = in_bMultiUser;
                dirManager.PostInitialize(ref bsMdlDefFile, ref bsProjectPath, ref bMultiUser, ref ftpSession);

                var filePack = new cVCNADXFilePack();
                string bsFtpRootPath = k_bsFtpRootPath + in_rtSysInfo.AD5430FolderNameNew + "/";
                string bsSambaRootPath = "";
                filePack.PostInitialize(ref bsProjectPath, ref bsFtpRootPath, ref bsSambaRootPath);
                dirManager.GetFilePack(ref in_rtSysInfo, ref filePack);
                dirManager.AdjustDirStructure(ref filePack, ref in_rtSysInfo);

                foreach (cVCNADXFilePair filePair in filePack.FilePairCol)
                {
                    // the local path goes to the native FTP call as the platform writes it
                    string bsLocal = (filePack.RootPath + filePair.Source).Replace('\\', Path.DirectorySeparatorChar);
                    string bsRemote = filePack.FtpRootPath + filePair.Destination;
                    if (mTALSATORWin32ApiDef.FtpPutFile(ftpSession.Handle, ref bsLocal, ref bsRemote, mTALSATORWin32ApiDef.INTERNET_FLAG_TRANSFER_BINARY, 0) == 0)
                    {
                        Debug.Print("cVCNADXFileXferF::UploadProject failed [" + bsLocal + " -> " + bsRemote + "]");
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Debug.Print("cVCNADXFileXferF::UploadProject " + ex.Message);
                return true;
            }
            finally
            {
                dirManager.Preterminate();
                ftpSession.CloseSession();
            }
        }
    }
}
