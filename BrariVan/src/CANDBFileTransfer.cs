/*
 * Switches the CAN database used by a simulation model. One shared instance exists per model name:
 * GetCANDBFileTransfer hands it out and counts references, and Dispose releases them.
 * TransferCANDBFile takes a selected list index, resolves and checks the archive path, and hands
 * over to TransferCANDBFileChangeModelExecMode according to whether the model is running, paused
 * or stopped. That method stops the model through the commander, calls MakeUploadFilePath to
 * extract the archive with the tar DLL and send its files through UploadFile, and restarts the
 * model only if it was running. ChangeCANDBIndex is the entry for index changes, and m_Index, the
 * last index applied, is read and restored by all of these paths.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;
using TorveVia.Interface.Enum.Log;

using NordaTec.TcNgi.Components.ModelAccessor;
using System.Threading;


namespace BrariVan
{
    //add by 190228_High-Load  from here
    public class CANDBFileTransferredEventArgs : EventArgs
    {
        /// <summary>
        /// Index of the CANDB list entry that was just switched to; TransferCANDBFile passes the
        /// selectIndex it handled.
        /// </summary>
        public int Index;
        public CANDBFileTransferredEventArgs(int index)
        {
            Index = index;
        }

    }
    //add by 190228_High-Load to here

    /// <summary>
    /// CANDB切替用クラス
    /// </summary>
    public class CANDBFileTransfer
    {
        #region GETCANDBFileTransfer

        #region CONSTSTRING
        /// <summary>
        /// FTP login name and password that UploadFile sets on every request.
        /// </summary>
        private const string k_User = "<FTP_USER>";
        private const string k_Passwd = "<FTP_PASSWORD>";
        /// <summary>
        /// AD-XPRTS2フォルダ名
        /// </summary>
        public const string k_aDXPRTSFolderName = @"AD-XPRTS\";
        #endregion CONSTSTRING

        /// <summary>
        /// CANDBCommanderに対する参照リスト
        /// </summary>
        private static Dictionary<string, CANDBFileTransfer> m_CANDBFileTransferList = null;

        /// <summary>
        /// インスタンス数
        /// </summary>
        private static Dictionary<string, int> m_InstanceCounterList = null;

        /// <summary>
        /// Source of the model execution mode and target of every property write in this class;
        /// Dispose clears it once the model's last reference is released.
        /// </summary>
        private CANDBCommander m_commander;
        /// <summary>
        /// Created once per instance in the constructor; the transfer methods read the CANDB lists,
        /// paths, target address and flags from it.
        /// </summary>
        private TransferProperty m_TransferProperty = null;

        /// <summary>
        /// While true, ChangeCANDBIndex ignores index changes and returns at once.
        /// </summary>
        private bool m_IsSetIndexParamProcess = false;

        /// <summary>
        /// 指定したmodelのために、CANDBFileTransferオブジェクトを作る、取る。
        /// </summary>
        /// <param name="modelName"></param>
        /// <param name="commander"></param>
        /// <returns></returns>
        public static CANDBFileTransfer GetCANDBFileTransfer(string modelName, CANDBCommander commander)
        {
            // Both dictionaries are created together on first use and set to null together by
            // Dispose when the last model is released, so one null check covers both.
            if (m_CANDBFileTransferList == null)
            {
                m_CANDBFileTransferList = new Dictionary<string, CANDBFileTransfer>();
                m_InstanceCounterList = new Dictionary<string, int>();
            }

            if (!m_CANDBFileTransferList.ContainsKey(modelName))
            {
                // The commander argument is stored only when the model's instance is first
                // created; later calls for the same model get the existing instance and their
                // commander is not used.
                CANDBFileTransfer canDBFileTransfer = new CANDBFileTransfer(commander);
                m_CANDBFileTransferList.Add(modelName, canDBFileTransfer);

                int counterValue = 0;
                m_InstanceCounterList.Add(modelName, counterValue);
            }

            // Every call counts one reference, including the first: two calls for model M leave
            // its counter at 2, so Dispose must be called twice before M's instance is dropped.
            m_InstanceCounterList[modelName] += 1;
            return m_CANDBFileTransferList[modelName];
        }
        
        /// <summary>
        /// 指定したmodelのために、CANDBFileTransferオブジェクトをクリアする。
        /// </summary>
        /// <param name="modelName"></param>
        public void Dispose(string modelName)
        {
            // A counter of 1 or less means this is the last reference, so the entry leaves both
            // dictionaries; otherwise only the counter goes down. The model name must have been
            // registered by GetCANDBFileTransfer, since the dictionary indexer throws for an
            // unknown key.
            if (m_InstanceCounterList[modelName] <= 1)
            {
                if (m_CANDBFileTransferList[modelName] != null)
                {
                    m_CANDBFileTransferList[modelName] = null;
                    m_CANDBFileTransferList.Remove(modelName);
                    m_InstanceCounterList.Remove(modelName);
                }
            }
            else
            {
                m_InstanceCounterList[modelName] -= 1;
            }

            // With no models left both dictionaries are dropped, and the next GetCANDBFileTransfer
            // call builds them anew.
            if (m_CANDBFileTransferList.Count == 0)
            {
                m_CANDBFileTransferList.Clear();
                m_CANDBFileTransferList = null;

                m_InstanceCounterList.Clear();
                m_InstanceCounterList = null;
            }
            // The commander is dropped only when the last reference to this shared instance is
            // released.
            if (m_commander != null && (m_CANDBFileTransferList == null || !m_CANDBFileTransferList.ContainsKey(modelName)))
            {
                m_commander = null;
            }
        }

        #endregion GETCANDBFileTransfer

        #region CLASSINSTANCE

        /// <summary>
        /// Native archiver entry used by MakeUploadFilePath; it gets a command line, no window
        /// handle and no output buffer, and a negative return is treated as an extraction error.
        /// </summary>
        [DllImport("tar32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int Tar(IntPtr _hwnd, string _szCmdLine, string _szOutput, int _dwSize);

        #endregion CLASSINSTANCE

        #region PROPERTY
        /// <summary>
        /// CANDB切替を行うために必要なプロパティ
        /// </summary>
        public TransferProperty TransferProperty
        {
            get { return m_TransferProperty; }
        }

        #endregion PROPERTY

        #region EVENT

        /// <summary>
        /// CANDBFileTransferred is raised with a CANDBFileTransferredEventArgs carrying the index,
        /// so handlers cast the EventArgs to read it; CANDBFileTransferring is raised at the start
        /// of every TransferCANDBFile call, even when nothing is then transferred.
        /// </summary>
        public event EventHandler CANDBFileTransferred;
        public event EventHandler CANDBFileTransferring;

        //add by 190228_High-Load  from here
        public event EventHandler CallBackNotifyEvent;
        //add by 190228_High-Load  to here

        #endregion EVENT

        #region VARIABLE

        /// <summary>
        /// CANDB切替の対象のindex
        /// </summary>
        private int m_Index = -1;

        /// <summary>
        /// メッセージボックス表示可否
        /// </summary>
        private bool showMsgBoxEnable = true;
        #endregion VARIABLE

        #region CONSTRUCTOR

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="commander">COMMANDERへの参照</param>
        private CANDBFileTransfer(CANDBCommander commander)
                  {
            m_commander = commander;
            m_TransferProperty = new TransferProperty();            
        }// public CANDBFileTransfer(CANDBCommander commander)
        #endregion CONSTRUCTOR

        #region CANDBFILETRANSFER
        /// <summary>
        /// CANDB切替実施。
        /// </summary>
        /// <param name="selectIndex"></param>
        public int TransferCANDBFile(int selectIndex)
        {
            string szBinFilePath = string.Empty;
            if (CANDBFileTransferring != null)
                CANDBFileTransferring(this, EventArgs.Empty);
            
            // m_Index starts at -1 and holds the last index applied, so a request for the index
            // already loaded does nothing and returns 0, while the first valid request always goes
            // on.
            if (selectIndex != m_Index)
            {
                if ((selectIndex >= 0) && (selectIndex < m_TransferProperty.CANDBCount))
                {
                    //メニュー項目からcdbファイルの指定を取る
                    string CANDBFilePath = m_TransferProperty.CANDBListFile[selectIndex].Replace("\"", "");
                    // Entries are resolved in three ways: a bare file name goes under the
                    // project's IO folder, a path starting with the AD-XPRTS folder is taken
                    // relative to the directory two levels above ProjectPath, and any other path
                    // is kept as written. With ProjectPath C:\W\Proj\P1, the entry AD-XPRTS\a.cdb
                    // becomes C:\W\AD-XPRTS\a.cdb and a.cdb becomes C:\W\Proj\P1\IO\a.cdb.
                    if (CANDBFilePath.IndexOf(@"\") < 0)
                    {
                        CANDBFilePath = Path.Combine(m_TransferProperty.ProjectPath, "IO", CANDBFilePath);
                    }
                    else if (CANDBFilePath.StartsWith(k_aDXPRTSFolderName))
                    {
                        CANDBFilePath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(m_TransferProperty.ProjectPath)), CANDBFilePath);
                    }

                    if (CANDBFilePath == "")
                    {
                        MessageBox.Show(m_TransferProperty.CANDBListName[selectIndex] + Properties.Resources.Msg_NoCANDBFile, Properties.Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return -1;
                    }

                    //ファイルが存在しない場合はエラー
                    //capl from here
                    if (!File.Exists(CANDBFilePath))
                    {
                        // If the resolved file is missing, the raw entry is tried once more
                        // relative to ProjectPath before the request fails with a message.
                        CANDBFilePath = Path.Combine(m_TransferProperty.ProjectPath, m_TransferProperty.CANDBListFile[selectIndex].Replace("\"", ""));
                        if (!File.Exists(CANDBFilePath))
                        {
                            //ファイルが開けない　
                            MessageBox.Show(m_TransferProperty.CANDBListName[selectIndex] + Properties.Resources.Msg_NoCANDBFile, Properties.Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return -1;
                        }
                    }
                    //capl to here

                    //選択された拡張子がとったらまずい拡張子なら戻ります
                    if (CANDBFilePath.Contains(".bin"))
                    {
                        // The test matches the text .bin anywhere in the resolved path and rejects
                        // the entry before the model state is read or changed.
                        MessageBox.Show(m_TransferProperty.CANDBListName[selectIndex] + Properties.Resources.Msg_SetupOfFileWrong, Properties.Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return -1;
                    }
                    //          △：他システムへの依存性あり：Exec/Pause(Stop)処理

                    // シミュレーション状態を取得する
                    ExecMode status = (NordaTec.TcNgi.Components.ModelAccessor.ExecMode)m_commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_MdlExeMode);

                    // While the commander is initializing and the model is already running,
                    // nothing is uploaded. With more than one CANDB name the skip is flagged on
                    // the commander and m_Index stays as it was; with a single name the index is
                    // recorded as loaded. In every other state the switch goes through
                    // TransferCANDBFileChangeModelExecMode.
                    if (m_commander.IsInitializing)
                    {
                        if (status == NordaTec.TcNgi.Components.ModelAccessor.ExecMode.E_EXEMODE_BEGIN)
                        {
                            if (m_commander.CANDBListName.Length > 1)
                            {
                                m_commander.IsTransferSkippedExecutingAndMultiCANDB = true;
                                m_commander.Log?.LogMessage(LogLevel.Info, "Transfer skipped because executing and multiple Switch CANDB.", false);
                            }
                            else
                            {
                                m_Index = selectIndex;
                                m_commander.Log?.LogMessage(LogLevel.Info,"skipped Transfer CANDB file and stop model.", false);
                            }
                        }
                        else
                        {
                    int transferResult = TransferCANDBFileChangeModelExecMode(selectIndex, status);
                    if (transferResult < 0)
                    {
                        return transferResult;
                    }
                        }
                    }
                    else
                    {
                        int transferResult = TransferCANDBFileChangeModelExecMode(selectIndex, status);
                        if (transferResult < 0)
                        {
                            return transferResult;
                        }
                    }
                    // Raised even when the transfer was skipped, but not when
                    // TransferCANDBFileChangeModelExecMode reports a failure.
                    if (CANDBFileTransferred != null)
                    {
                        CANDBFileTransferredEventArgs arg = new CANDBFileTransferredEventArgs(selectIndex);
                        CANDBFileTransferred(this, arg);
                    }

                    // The selected index is written back to the commander only when the properties
                    // allow it, and only after listeners have been told.
                    if (m_TransferProperty.IsSetIndexParamOK)
                    {
                        m_commander.SetProperty( CANDBCommander.eCANDBPropID.CDPID_SelectCANDBIndex, selectIndex);
                    }
                }
                else
                {
                    _ = Properties.Resources.CANDBLibrary;
                    // An index outside 0 to CANDBCount-1 is reported to the commander's error log
                    // instead of a message box, and returns -1 with m_Index unchanged.
                    string szmsg = Properties.Resources.Msg_IndexParameterOutsideRange;

                    m_commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SetErrLog, szmsg);
                    return -1;
                }
            }
            return 0;
                }

        /// <summary>
        /// Stops the model where needed, uploads the selected CANDB and on success leaves m_Index
        /// at selectIndex. It returns 0, the negative result of MakeUploadFilePath, or -1 when the
        /// user cancels. Each failure after m_Index is set restores previousIndex, so the skip test
        /// in TransferCANDBFile still lets the same index be retried.
        /// </summary>
        public int TransferCANDBFileChangeModelExecMode(int selectIndex, ExecMode status)
                {
            string szBinFilePath = string.Empty;

            int retVal = 0;
            int previousIndex = m_Index;
                    //          △：他システムへの依存性あり：Exec/Pause(Stop)処理
            switch (status)
            {
                case ExecMode.E_EXEMODE_BEGIN:
                    // With IsUseReset the user must confirm stopping the running model; Cancel
                    // returns -1 before anything is changed.
                    if (m_TransferProperty.IsUseReset)
                    {
                        if (MessageBox.Show(Properties.Resources.Msg_ModelStopped_SinceModelRunning, Properties.Resources.CANDBLibrary, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)
                            == DialogResult.OK)
                        {
                            // m_Index is set before the upload and put back if the upload
                            // fails.
                            m_Index = selectIndex;
                            //Stopを押されたとき
                            m_commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MdlExeMode, ExecMode.E_EXEMODE_END);

                            int makeCANDBCheckStatus = -1;
                            makeCANDBCheckStatus = MakeUploadFilePath(selectIndex);
                    // On a failed upload the model is left stopped, because the restart below is
                    // not reached.
                    if (makeCANDBCheckStatus < 0)
                    {
                                m_Index = previousIndex;
                                return makeCANDBCheckStatus;
                    }

                            //m_CANDB切替系のExec
                            m_commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MdlExeMode, ExecMode.E_EXEMODE_BEGIN);
                        }
                        else
                        {
                            return -1;

                        }
                    }
                    else
                    {
                        m_Index = selectIndex;

                        //Stopを押されたとき
                        m_commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MdlExeMode,  ExecMode.E_EXEMODE_END);
                        int makeCANDBCheckStatus = -1;
                        makeCANDBCheckStatus = MakeUploadFilePath(selectIndex);
                        if (makeCANDBCheckStatus < 0)
                        {
                            m_Index = previousIndex;
                            return makeCANDBCheckStatus;
                        }

                        //m_CANDB切替系のExec
                        m_commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_MdlExeMode, ExecMode.E_EXEMODE_BEGIN);
                    }
                    // A successful switch while running ends here and returns 0 through retVal.
                    break;
                // A paused model is handled like a running one, but after the upload it stays
                // stopped and is not resumed.
                case ExecMode.E_EXEMODE_PAUSE:
                    if (m_TransferProperty.IsUseReset)
                    {
                        if (MessageBox.Show(Properties.Resources.Msg_ModelStopped_SinceModelPause, Properties.Resources.CANDBLibrary, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)
                            == DialogResult.OK)
                        {
                            m_Index = selectIndex;
                            //Stopを押されたとき
                            m_commander.SetProperty( CANDBCommander.eCANDBPropID.CDPID_MdlExeMode, ExecMode.E_EXEMODE_END);

                            retVal = MakeUploadFilePath(selectIndex);
                            if (retVal < 0)
                            {
                                m_Index = previousIndex;
                            }
                            return retVal;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        m_Index = selectIndex;
                        //Stopを押されたとき
                        m_commander.SetProperty( CANDBCommander.eCANDBPropID.CDPID_MdlExeMode,  ExecMode.E_EXEMODE_END);

                        retVal = MakeUploadFilePath(selectIndex);
                        if (retVal < 0)
                        {
                            m_Index = previousIndex;
                        }
                        return retVal;
                    }
                // Any other mode counts as stopped. The mode is read again first, and if the model
                // is running by then the request returns 0 without uploading and without changing
                // m_Index.
                default:
            //Stopのとき　エラーって意味はstatus=0
                    if ((ExecMode)m_commander.GetProperty(CANDBCommander.eCANDBPropID.CDPID_MdlExeMode) == ExecMode.E_EXEMODE_BEGIN)
                    {
                        return 0;
                    }

                    m_Index = selectIndex;

                    retVal = MakeUploadFilePath(selectIndex);
                    if (retVal < 0)
                    {
                        m_Index = previousIndex;
                    }
                    return retVal;

            }

            return retVal;
        }
        #endregion CANDBFILETRANSFER

        #region SHOWMESSAGEBOX
        /// <summary>
        /// メッセージボックスを表示する。
        /// </summary>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        public void ShowMessageBox(string text, string caption)
        {
            // The flag is cleared after the first box and set nowhere else in this class, so each
            // instance shows at most one such message.
            if (showMsgBoxEnable)
            {
                MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                showMsgBoxEnable = false;
            }
        }
        #endregion SHOWMESSAGEBOX

        #region MAKEUPLOADFILEPATH
        /// <summary>
        /// Extracts the selected archive into CANDBtempPath and uploads candbcfg.bin plus every
        /// libtcngi_user_def_calc.* file to TargetPath on the target. Returns 0 on success, -1 if
        /// the archive or candbcfg.bin is missing or an upload fails, or the archiver's negative code.
        /// </summary>
        private int MakeUploadFilePath(int selectIndex)
        {
            //メニュー項目からcdbファイルの指定を取る
            string CANDBFilePath = m_TransferProperty.CANDBListFile[selectIndex].Replace("\"", "");
            // Same path resolution as TransferCANDBFile.
            if (CANDBFilePath.IndexOf(@"\") < 0)
            {
                CANDBFilePath = Path.Combine(m_TransferProperty.ProjectPath, "IO", CANDBFilePath);
            }
            else if (CANDBFilePath.StartsWith(k_aDXPRTSFolderName))
            {
                CANDBFilePath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(m_TransferProperty.ProjectPath)), CANDBFilePath);
            }
            //ファイルが存在しない場合はエラー
            //capl from here
            if (!File.Exists(CANDBFilePath))
            {
                CANDBFilePath = Path.Combine(m_TransferProperty.ProjectPath, m_TransferProperty.CANDBListFile[selectIndex].Replace("\"", ""));
                // Unlike TransferCANDBFile, a missing file returns -1 here without a message box.
                if (!File.Exists(CANDBFilePath))
                {
                    //ファイルが開けない　
                    return -1;
                }
            }
            //capl to here

            string szCANDBFileFullPath = "";
            szCANDBFileFullPath = CANDBFilePath.Replace("\"", "");
            Directory.GetParent(szCANDBFileFullPath);

            //各CANDB用ファイルを一旦$(temp)に展開
            string szArg;

            // Dialog off, extract all files into the temp folder. The archive path is quoted so a
            // path with spaces stays one argument.
            szArg = "--display-dialog=0 -" + "xvf" + " \"" + CANDBFilePath + "\" -o " + m_TransferProperty.CANDBtempPath + " *.*";

            // Any negative code from the archiver is passed straight back to the caller. The temp
            // path after -o is inserted as stored, and its quotes are stripped below wherever it
            // is used as a file path.
            int iResult = Tar(IntPtr.Zero, szArg, "", 0);
            if (iResult < 0)
            {
                return iResult;
            }

            string targetFilePath;

            // candbcfg.bin is required: without it the entry's name is shown with an error and
            // nothing is uploaded.
            string binFilePath = m_TransferProperty.CANDBtempPath.Replace("\"", "") + @"\" + "candbcfg.bin";
            if (!File.Exists(binFilePath))
            {
                MessageBox.Show(m_TransferProperty.CANDBListName[selectIndex] + Properties.Resources.Msg_NoCANDBFile_bin, Properties.Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
            // TargetPath is joined by plain concatenation, so it must end with a separator: a
            // TargetPath of /a/b/ gives /a/b/candbcfg.bin.
            targetFilePath = m_TransferProperty.TargetPath + "candbcfg.bin";

            // A failed FTP upload leads to a return value of -1.
            if (UploadFile(m_TransferProperty.IPAddress, binFilePath, targetFilePath, m_TransferProperty.ProjectPath.Replace("\"", "")) < 0)
            {
                return -1;
            }

            // Every extracted file whose name starts with libtcngi_user_def_calc. is uploaded
            // under the same name into TargetPath, and none found means only candbcfg.bin is sent.
            // The first failed upload returns -1, and files uploaded before it stay on the target.
            var libFiles = Directory.GetFiles(m_TransferProperty.CANDBtempPath.Replace("\"", ""), "libtcngi_user_def_calc.*");
            for (int i = 0; i < libFiles.Length; i++)
            {
                string uploadFilePath = libFiles[i];
                string srcPath = m_TransferProperty.TargetPath + Path.GetFileName(libFiles[i]);
                if (UploadFile(m_TransferProperty.IPAddress, uploadFilePath, srcPath, m_TransferProperty.ProjectPath) < 0)
                {
                    return -1;
                }
            
            }

            return 0;
        }
        #endregion MAKEUPLOADFILEPATH

        //Ver4.0.3.3.ftpサーバ実装
        #region UPLOADFILE
        private int UploadFile(IPAddress ipAddress, string hostFile, string targetFile, string projectPath)
        {
            try
            {
                // The URL joins the IP address, a fixed escaped prefix and targetFile with no
                // separator added between the prefix and targetFile.
                var request = (FtpWebRequest)FtpWebRequest.Create("ftp://" + ipAddress + "/%2F../%2F.." + targetFile);
                request.Credentials = new NetworkCredential(k_User, k_Passwd);
                // STOR: 同名ファイルは上書き
                request.Method = "STOR";
                // Each upload uses its own binary, passive-mode connection that is closed
                // afterwards, goes without any proxy and times out after 10000 ms.
                request.KeepAlive = false;
                request.UseBinary = true;
                request.UsePassive = true;
                request.Proxy = null;
                request.Timeout = 10000;

                string projectPath_current = System.IO.Directory.GetCurrentDirectory();
                string projectPath_parentCurrent = string.Empty;

                // A relative hostFile is resolved against the directory two levels above
                // projectPath. The process working directory is switched only for the
                // Path.GetFullPath call and put back at once; for example, projectPath
                // C:\W\Proj\IO gives C:\W.
                if (projectPath.EndsWith("IO"))
                {
                    projectPath_parentCurrent = Path.GetDirectoryName(Path.GetDirectoryName(projectPath));
                }
                else
                {
                    projectPath_parentCurrent = Path.GetDirectoryName(Path.GetDirectoryName(projectPath));
                }
                Environment.CurrentDirectory = projectPath_parentCurrent;

                string hostFilePath = Path.GetFullPath(hostFile);

                Environment.CurrentDirectory = projectPath_current;
                
                // The file is copied in chunks of up to 1024 bytes until Read returns 0.
                using (System.IO.Stream requestStream = request.GetRequestStream())
                {
                    using (System.IO.FileStream file = new System.IO.FileStream(hostFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        byte[] buffer = new byte[1024];
                        int length;
                        while (true)
                        {
                            length = file.Read(buffer, 0, buffer.Length);
                            if (length == 0)
                            {
                                break;
                            }

                            requestStream.Write(buffer, 0, length);
                        }
                    }
                }
            }
            catch (IOException) // Ignoring Exceptions...
            {
                return -1;
            }
            catch (WebException) // Netwroking Issue...
            {
                return -1;
            }
            return 0;
        }
        #endregion UPLOADFILE

        #region CHANGE_CANDB_INDEX
        /// <summary>
        /// CANDB Indexを変更する
        /// </summary>
        /// <param name="index"></param>
        public void ChangeCANDBIndex(int index)
        {
            try
            {
                if (m_IsSetIndexParamProcess)
                {
                    return;
                }

                //add by 190228_High-Load  from here            
                int cndBIndex = index;


                // Listeners of CallBackNotifyEvent are told before the transfer starts.
                if (CallBackNotifyEvent != null)
                {
                    CallBackNotifyEvent(this, EventArgs.Empty);
                }
                // On failure the commander's selected index is set back to m_Index, the index
                // actually loaded, or -1 if none has been loaded yet.
                if (TransferCANDBFile(cndBIndex) < 0)
                {
                    m_commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SelectCANDBIndex, m_Index);
                }
                //add by 190228_High-Load  to here
            }
            catch (Exception e)
            {
                // Any exception from the transfer, including those UploadFile lets through, ends
                // here and is written to the commander's error log with this method's name.
                if (m_commander != null)
                {
                    m_commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_SetErrLog, $"Exception occurred in {System.Reflection.MethodBase.GetCurrentMethod().Name}: {e.Message}");
                }
            }
        }
        #endregion CHANGE_CANDB_INDEX

    }// CANDBFileTransfer
}// namespace BrariVan
