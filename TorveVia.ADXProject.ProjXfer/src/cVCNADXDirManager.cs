/*
 * Works out which local project files go to a target system and under which names, and prepares
 * the target's directory tree before the transfer. PostInitialize must run first, because
 * GetFilePack and AdjustDirStructure read the model definition name, project path, multi-user flag
 * and FTP session it stores. GetFilePack scans the system folder under the pack's root path and
 * appends source/destination pairs to the pack's collection. AdjustDirStructure lists the same
 * folder's subfolders, prefixes each with VC\ and creates them on the target by FTP or Samba, as
 * FileXferMethod selects. Both methods catch every exception, so in release builds, where
 * Debug.Assert is compiled out, a failure just stops the remaining work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualBasic;


namespace TorveVia.ADXProject.ProjXfer
{
    /// DESCRIPTION : VCNADXDirManager クラス
    /// 個別送信モード
    internal partial class cVCNADXDirManager
    {
        /// 定数定義
        private const string k_bsSPFFile = "VC2SetPrm.spf";
        /// <summary>
        /// Fixed name the project file gets on the target, whichever of the two project file
        /// variants is sent; GetADXPjFile returns it too.
        /// </summary>
        private const string k_bsADXPjFile = "vcrpjfile.vcrapf";
        private const string k_bsADXExtension = ".adxapf";
        /// <summary>
        /// When a file with this extension exists for the system index, it is sent in place of the
        /// .adxapf file.
        /// </summary>
        private const string k_bsADXForTargetExtension = ".adxapfft";
        private const string k_bsADXMDFFile = "ModelDef.mdf";
        private const string k_bsMdfFileExtension = ".mdf";
        private const string k_bsSPFTmpFile = "VC2SetPrm.spftmp";
        /// <summary>
        /// The .spftmp extension starts with .spf, so an IndexOf test for .spf also matches .spftmp
        /// names.
        /// </summary>
        private const string k_bsSetPrmTempFileExtension = ".spftmp";
        private const string k_bsSetPrmFileExtension = ".spf";

        /// メンバ変数
        private cVCNADXFtpSession m_rtFtpSession;
        /// <summary>
        /// When set, only the setting files named after this computer are sent, renamed to the
        /// fixed names; when clear, files that already carry the fixed names are sent as they are.
        /// </summary>
        private bool m_bMultiUser;
        /// <summary>
        /// Chooses how AdjustDirStructure creates directories; it is FTP unless changed through
        /// FileXferMethod.
        /// </summary>
        private eFileXferMethod m_eFileXferMethod;

        /// データ
        private string m_bsMdlDefFile;
        /// <summary>
        /// Used only as the prefix of the .adxapfft existence check, joined to the index with no
        /// separator added.
        /// </summary>
        private string m_bsProjectPath;

        //
        // クラスのメンバ関数
        //

        public cVCNADXDirManager()
        {
            m_eFileXferMethod = eFileXferMethod.FXM_Ftp;
            // initialize default
            m_eFileXferMethod = eFileXferMethod.FXM_Ftp;
        }


        /// ****************************************************************
        /// Summary シーケンスファイル転送方法の設定、取得
        /// Summary
        /// 
        /// Returns eFileXferMethodシーケンスファイル転送の方法
        /// Returns
        public eFileXferMethod FileXferMethod
        {
            get
            {
                return m_eFileXferMethod;
            }
            set
            {
                m_eFileXferMethod = value;
            }
        }



        /// ****************************************************************
        /// Param in_bsMdlDefFile
        /// Param in_bsProjectPath
        /// Param in_bMultiUser
        /// Param in_rtFtpSession
        public void PostInitialize(ref string in_bsMdlDefFile, ref string in_bsProjectPath, ref bool in_bMultiUser, ref cVCNADXFtpSession in_rtFtpSession)
        {
            // Only references are stored and nothing is checked, so a null session shows up later
            // inside the FTP branch of AdjustDirStructure.
            m_bsMdlDefFile = in_bsMdlDefFile;
            m_bsProjectPath = in_bsProjectPath;
            m_rtFtpSession = in_rtFtpSession;
            m_bMultiUser = in_bMultiUser;
        }

        /// ****************************************************************
        public void Preterminate()
        {
            // After this, the FTP branch of AdjustDirStructure fails on the null session and the
            // exception ends in that method's catch.
            m_rtFtpSession = null;
        }

        /// ****************************************************************
        /// Summary ファイルパス取得
        /// Summary
        /// 転送すべきファイルのパスを取得する。
        /// Param in_rtSysInfo
        /// Param io_rtFilePack
        public void GetFilePack(ref cVCNADXSysInfo in_rtSysInfo, ref cVCNADXFilePack io_rtFilePack)
        {
            try
            {
                // Pairs are appended and existing ones stay, so calling this twice without
                // ClearFilePairCol adds duplicates.
                var transferFilepairCol = io_rtFilePack.FilePairCol;

                int systemIndex = in_rtSysInfo.SystemIndex;
                // The trailing backslash lets names be appended directly; this string is both the
                // scan root suffix and the prefix of every set-file source path.
                string folderNameNew = in_rtSysInfo.AD5430FolderNameNew + @"\";

                string sourceFilePath = "";
                string destinationFilePath = "";
                string fileRootPath = "";
                string fileAddress = "";

                // --- APF file transfer ---
                //  <ADX index number>.adxapf is sent as vcrpjfile.vcrapf for up-compatibility
                if (System.IO.File.Exists(m_bsProjectPath + systemIndex + k_bsADXForTargetExtension))
                {
                    // Example: index 3 with project path P tests P + "3.adxapfft"; the source
                    // stored is then just "3.adxapfft" or "3.adxapf", without P.
                    sourceFilePath = systemIndex + k_bsADXForTargetExtension;
                }
                else
                {
                    sourceFilePath = systemIndex + k_bsADXExtension;
                }

                var filePair = new cVCNADXFilePair();
                destinationFilePath = k_bsADXPjFile;
                filePair.PostInitialize(ref sourceFilePath, ref destinationFilePath);
                transferFilepairCol.Add(filePair);

                // --- MDF file transfer ---
                sourceFilePath = folderNameNew + m_bsMdlDefFile;
                destinationFilePath = "VC/" + k_bsADXMDFFile;
                filePair = new cVCNADXFilePair();
                filePair.PostInitialize(ref sourceFilePath, ref destinationFilePath);
                transferFilepairCol.Add(filePair);

                // --- set file transfer(*.spf) ---
                // create all file list for setfile
                var AllFileList = new Collection();

                fileRootPath = folderNameNew;
                fileAddress = io_rtFilePack.RootPath + fileRootPath;
                // The scan yields every file below the system folder as a relative name such as
                // "Sub\X.dat".
                GetDirList(eGetDirListType.GDLT_File, ref fileAddress, ref AllFileList);

                string sourceduplicateCheck = m_bMultiUser ? in_rtSysInfo.ComputerName : "";
                foreach (Object tempObject in AllFileList)
                {
                    var fileName = tempObject.ToString();
                    bool bTransFile = false;
                    string sendFileName = "";
                    // Since & binds tighter than |, this reads as a top-level name containing
                    // .spf, or any name containing .spftmp, even one inside a subfolder; a setting
                    // file that matches none of the cases below is skipped rather than sent as an
                    // ordinary file.
                    if (fileName.IndexOf("\\", 0) + 1 <= 0 & fileName.IndexOf(k_bsSetPrmFileExtension, 0) + 1 > 0
                        | fileName.IndexOf(k_bsSetPrmTempFileExtension, 0) + 1 > 0)
                    {
                        // this file is setfile
                        if (!m_bMultiUser & (string.Compare(fileName, k_bsSPFFile, false) == 0 | string.Compare(fileName, k_bsSPFTmpFile, false) == 0))
                        {
                            // not multiuser mode
                            bTransFile = true;
                            // Single-user example: "VC2SetPrm.spf" goes to "VC/VC2SetPrm.spf"; the
                            // name comparison is case-sensitive.
                            sendFileName = fileName;
                        }
                        else
                        {
                            // This computer's setting file (<computer name>.spf or .spftmp) is sent as
                            // the target setting file; in single-user mode the name compared is empty.
                            // Substring throws when the name is shorter than four characters; the
                            // outer catch then ends the whole scan.
                            if (string.Compare(sourceduplicateCheck, fileName.Substring(0, fileName.Length - k_bsSetPrmFileExtension.Length), false) == 0)
                            {
                                // Example with computer name PC01: "PC01.spf" is cut to "PC01",
                                // matches, and is sent as VC2SetPrm.spf.
                                bTransFile = true;
                                sendFileName = k_bsSPFFile;
                            }
                            else if (0 <= fileName.Length - k_bsSetPrmTempFileExtension.Length)
                            {
                                // The length guard skips names shorter than seven characters.
                                // "PC01.spftmp" gave "PC01.sp" in the four-character cut above,
                                // but here it is cut to "PC01" and sent as VC2SetPrm.spftmp.
                                if (string.Compare(sourceduplicateCheck, fileName.Substring(0, fileName.Length - k_bsSetPrmTempFileExtension.Length), false) == 0)
                                {
                                    bTransFile = true;
                                    sendFileName = k_bsSPFTmpFile;
                                }
                            }
                        }
                    }
                    // check MDF file
                    else if (!(fileName.IndexOf("\\", 0) + 1 <= 0 & fileName.IndexOf(k_bsMdfFileExtension, 0) + 1 > 0))
                    {
                        // Every file that is not a setting file gets here except a top-level name
                        // containing .mdf, which is left out because the model definition goes
                        // separately as ModelDef.mdf; subfolder files keep their relative names.
                        bTransFile = true;
                        sendFileName = fileName;
                    }

                    if (bTransFile & string.Compare(sendFileName, "", false) != 0)
                    {
                        // The source stays relative to the pack's root path; "Sub\X.dat" becomes
                        // source folderNameNew + "Sub\X.dat" with destination "VC/Sub/X.dat".
                        sourceFilePath = fileRootPath + fileName;
                        fileName = sendFileName.Replace("\\", "/");
                        destinationFilePath = "VC/" + fileName;

                        filePair = new cVCNADXFilePair();
                        filePair.PostInitialize(ref sourceFilePath, ref destinationFilePath);
                        transferFilepairCol.Add(filePair);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception leaves the pairs added so far in the pack, for example a name too
                // short for the Substring cut or an empty path rejected by
                // cVCNADXFilePair.PostInitialize.
                System.Diagnostics.Debug.Assert(false, ex.Message);
            }
        }

        /// ****************************************************************
        /// Summary ディレクトリ構造変更
        /// Summary
        ///  adjust the directory structure for up-compatibility
        /// Param in_rtFilePack 
        /// Param in_rtSysInfo 
        public void AdjustDirStructure(ref cVCNADXFilePack in_rtFilePack, ref cVCNADXSysInfo in_rtSysInfo)
        {
            try
            {
                var tempDirList = new Collection();

                string fileParentFolder = in_rtFilePack.RootPath + in_rtSysInfo.AD5430FolderNameNew + @"\";

                // Lists every subfolder below the system folder as relative names such as "A" and
                // "A\B".
                GetDirList(eGetDirListType.GDLT_Folder, ref fileParentFolder, ref tempDirList);

                int i;
                int Loopbound = tempDirList.Count;
                // Rotates the 1-based VB Collection. Each pass appends a prefixed copy of the
                // current first entry and removes that entry, so after Count passes every entry
                // carries "VC\" and keeps its original order.
                for (i = 1; (i <= Loopbound); i++)
                {
                    tempDirList.Add("VC" + @"\" + tempDirList[1]);
                    tempDirList.Remove(1);
                }

                string tempValue = "VC" + @"\";
                // VC\ goes first so it is created before anything under it. Add with a Before
                // index needs an existing element, which is why the empty case is separate.
                // Example: "A" and "A\B" become "VC\", "VC\A", "VC\A\B".
                if (tempDirList.Count == 0)
                    tempDirList.Add(tempValue);
                else
                    tempDirList.Add(tempValue, null, 1);


                switch (m_eFileXferMethod)
                {
                    case eFileXferMethod.FXM_Ftp:
                        AdjustDirStructureOnFTP(in_rtSysInfo.IPAddress, in_rtFilePack.FtpRootPath, tempDirList);
                        break;
                    case eFileXferMethod.FXM_Samba:
                        // The property value is copied into a local because a ref argument needs a
                        // variable.
                        string tempVar = in_rtFilePack.SambaRootPath;
                        AdjustDirStructureOnSAMBA(ref tempVar, ref tempDirList);
                        break;
                    default:
                        // Any other method leaves the target's directories untouched.
                        System.Diagnostics.Debug.Assert(false);
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Assert(false, ex.Message);
            }
        }


        /// ****************************************************************
        /// Summary プロジェクトファイル名取得
        /// Summary
        public string GetADXPjFile()
        {
            return k_bsADXPjFile;
        }


        /// ****************************************************************
        /// Summary ディレクトリ構成を取得
        /// Summary
        /// 
        /// Param in_eType
        /// Param in_rbsRootPath 
        /// Param out_rtDirList 
        private void GetDirList(eGetDirListType in_eType, ref string in_rbsRootPath, ref Collection out_rtDirList)
        {
            if (out_rtDirList == null)
            {
                System.Diagnostics.Debug.Assert(false, "");
                return;
            }

            // The list is emptied first, so earlier contents are replaced, not extended.
            ClearCollection(ref out_rtDirList);

            // Entries are returned relative to the root by cutting its length, in the form "Sub\X.dat"
            // (where the platform joins the root and the entry with its own separator, that one
            // is dropped and the separators are written as backslashes).
            int offset = in_rbsRootPath.Length;
            // With GDLT_Both, folders are listed before files. Both searches cover the whole tree
            // and throw if the root does not exist, leaving the exception to the caller's catch.
            if (in_eType == eGetDirListType.GDLT_Both | in_eType == eGetDirListType.GDLT_Folder)
            {
                string[] dirs = System.IO.Directory.GetDirectories(in_rbsRootPath, "*", SearchOption.AllDirectories);
                foreach (string d in dirs)
                {
                    out_rtDirList.Add(d.Substring(offset, d.Length - offset).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '\\'));
                }
            }
            if (in_eType == eGetDirListType.GDLT_Both | in_eType == eGetDirListType.GDLT_File)
            {
                string[] files = System.IO.Directory.GetFiles(in_rbsRootPath, "*", SearchOption.AllDirectories);
                foreach (string f in files)
                {
                    FileAttribute fileAtt = FileSystem.GetAttr(f);
                    // A file is kept only when none of the attribute bits 64, System and Volume is
                    // set.
                    if ((fileAtt & (FileAttribute)64) == 0 & (fileAtt & FileAttribute.System) == 0 & (fileAtt & FileAttribute.Volume) == 0)
                    out_rtDirList.Add(f.Substring(offset, f.Length - offset).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '\\'));
                }
            }
        }
        /// ****************************************************************
        /// Summary コレクションの要素をすべて削除
        /// Summary
        /// 
        /// Param in_rtCollection 
        private void ClearCollection(ref Collection in_rtCollection)
        {
            if (in_rtCollection == null)
            {
                System.Diagnostics.Debug.Assert(false, "");
                return;
            }

            // Removing index 1 Count times empties the collection, because the remaining items
            // shift down after each removal.
            int count = in_rtCollection.Count;
            int i;
            int Loopbound = count;
            for (i = 1; (i <= Loopbound); i++)
                in_rtCollection.Remove(1);

            System.Diagnostics.Debug.Assert(in_rtCollection.Count == 0, "");
        }

        /// ****************************************************************
        /// Summary ディレクトリ構造変更
        /// Summary
        /// SC5430ソフトウェアとの上位互換性を保つためにディレクトリ構造を変更する@-- for FTP
        /// Param in_rbsRootPath 
        /// Param in_rtDirCol 
        private void AdjustDirStructureOnFTP(string in_ipaddress, string in_rbsRootPath, Collection in_rtDirCol)
        {
            // Needs the session stored by PostInitialize; after Preterminate, reading Handle
            // throws here.
            int FTPHndle = m_rtFtpSession.Handle;

            // The root is created first, then each entry joined to it, with backslashes turned
            // into slashes. Entries are appended to the root as is, so root "/prj/" and "VC\A"
            // give "/prj/VC/A".
            int rtn = mTALSATORWin32ApiDef.FtpCreateDirectory(FTPHndle, ref in_rbsRootPath);
            foreach(string tempObject in in_rtDirCol)
            {
                string dirPAth = in_rbsRootPath + tempObject;
                dirPAth = dirPAth.Replace("\\", "/");
                rtn = mTALSATORWin32ApiDef.FtpCreateDirectory(FTPHndle, ref dirPAth);
            }
        }

        /// <summary>
        /// Selects what GetDirList collects: folders, files or both.
        /// </summary>
        private enum eGetDirListType : int
        {
            GDLT_Both = 0,
            GDLT_Folder = 1,
            GDLT_File = 2,
        }

    }

}
