/*
 * Runs a window that manages a single target. The constructor builds the grid row, creates the App
 * object that does the target work and hooks its log and status events. It then loads the XML
 * settings and registers the stored target name and IP address. Each target-related click handler
 * passes index 0 to App and then refreshes the grid, the software-info label or the status picture
 * from what App reports. TargetStatusUpdate is where a status picks the status image and enables
 * or disables the read-info and system-update buttons. On close, the current name and IP address
 * are written back to the same settings file.
 */
using System;
using System.Windows.Forms;
using NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool.Properties;
using System.Xml.Serialization;
using System.IO;
using System.Text;

namespace NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Built once in the constructor as the local application data folder, then a fixed
        /// subfolder, then the file name from Settings.C_SETTINGS_FILE. Loading and saving both use
        /// this same path.
        /// </summary>
        string k_settingsFilePath;
        /// <summary>
        /// Sets how many grid rows are created and how many entries the settings loops read and
        /// write. With the value 1, index 0 is the only valid target, which is why every click
        /// handler hardcodes 0.
        /// </summary>
        const int k_targetNum = 1;
        App m_app;
        const string NotAvailable = "N/A";
        /// <summary>
        /// Starts as an empty instance so that a failed load still leaves lists to read.
        /// OpenSettingsFile replaces it only when the file deserializes.
        /// </summary>
        SettingsFile m_settingsFile;

        /// <summary>
        /// 診断タブ Detail情報の列
        /// </summary>
        enum eColumnDiagDetail
        {
            FunctionName = 0,
            CH,
            ErrorInfo,

            /// <summary>
            /// Count is 3, one past the last column index.
            /// </summary>
            Count
        }

        /// <summary>
        /// 診断タブ 対象ボード情報の列
        /// </summary>
        enum eColumnDiagTarget
        {
            MS = 0,
            Slot,
            LgcDevID,
            DevName,
            DevType,
            ID,

            /// <summary>
            /// Count is 6, one past the last column index.
            /// </summary>
            Count
        }

        /// <summary>
        /// 診断タブ Info情報の列
        /// </summary>
        enum eColumnDiagInfo
        {
            Err = 0,
            MS,
            Slot,
            LgcDevID,
            DevName,
            DevType,
            ID,
            Date,

            /// <summary>
            /// Count is 8, one past the last column index.
            /// </summary>
            Count
        }

        /// <summary>
        /// 稼働時間単位
        /// </summary>
        enum eWorkTimeUnit
        {
            Days = 0,
            Hours,
            Minutes,

            /// <summary>
            /// Count is 3, one past the last unit index.
            /// </summary>
            Count
        }

        /// <summary>
        /// 履歴ボードの列
        /// </summary>
        enum eColumnHistoryBoard
        {
            Err = 0,
            MS,
            Slot,
            LgcDevID,
            DevName,
            DevType,
            ID,

            /// <summary>
            /// Count is 7, one past the last column index.
            /// </summary>
            Count
        }

        /// <summary>
        /// ハードウェア情報ボードの列
        /// </summary>
        enum eColumnHardwareInfo
        {
            MS = 0,
            Slot,
            LgcDevID,
            DevName,
            DevType,
            ID,
            PN,
            EC,
            FPGA,
            SN,
            LicenseDate,
            License,
            HWStatus,
            BIOS,

            /// <summary>
            /// Count is 14, one past the last column index.
            /// </summary>
            Count
        }


        public MainForm()
        {
            InitializeComponent();

            k_settingsFilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            k_settingsFilePath = Path.Combine(k_settingsFilePath, "NordaTec\\calneNixXenomaiManagementTool");
            k_settingsFilePath = Path.Combine(k_settingsFilePath, Settings.Default.C_SETTINGS_FILE);


            // InitializeControl must run before TargetRegistrationBasedOnSettingsFile, because
            // SetTargetRegistrationList writes into Rows[targetIdx], and that row exists only
            // after InitializeControl adds it. It also runs before m_app exists, which works
            // because it touches only the log box and the status controls.
            InitializeControl();

            m_app = new App(k_targetNum);
            m_app.m_SetLogMessageEvent += SetLogMessage;
            m_app.m_ChangeTargetStatusEvent += ChangeTargetStatus;

            m_settingsFile = new SettingsFile();
            // The bool result is not needed: on a missing or unreadable file the empty
            // m_settingsFile stays, and the next call falls back to the default name and IP.
            OpenSettingsFile(k_settingsFilePath);
            TargetRegistrationBasedOnSettingsFile();
        }

        /// <summary>
        /// 終了前通知
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Logs the end message before FormClosed saves the settings.
            SetLogMessage("End A&D calneNix Xenomai Management Tool");
        }

        /// <summary>
        /// 終了通知
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saving here captures whatever name and IP App holds at close, including any changes
            // from registration during the session.
            SaveSettingsFile(k_settingsFilePath);
        }

        /// <summary>
        /// 閉じるメニュー クリックイベント
        /// </summary>
        private void closeXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The designer binds btnClose's Click to this handler. Close raises FormClosing and
            // then FormClosed, so the end message is logged and then the settings are saved.
            this.Close();
        }

        /// <summary>
        /// ターゲット登録ボタン クリックイベント
        /// </summary>
        private void btnTargetRegistration_Click(object sender, EventArgs e)
        {
            const int targetIdx = 0;        //!< TargetIndex

            TargetRegistration(targetIdx);
        }

        /// <summary>
        /// 接続ボタン クリックイベント
        /// </summary>
        private void btnTargetConnect_Click(object sender, EventArgs e)
        {
            const int targetIdx = 0;        //!< TargetIndex

            Connect(targetIdx);
        }

        /// <summary>
        /// 情報取得ボタン クリックイベント
        /// </summary>
        private void btnReadInfo_Click(object sender, EventArgs e)
        {
            const int targetIdx = 0;        //!< TargetIndex

            ReadInfo(targetIdx);
        }

        /// <summary>
        /// システム情報更新ボタン クリックイベント
        /// </summary>
        private void btnSystemInfoUpdate_Click(object sender, EventArgs e)
        {
            const int targetIdx = 0;        //!< TargetIndex

            // Reads the board info first only if App reports it has not been read yet.
            // TargetManager runs whether or not that read succeeds.
            if (!m_app.GetBoardInfoReadStatus(targetIdx))
            {
                ReadInfo(targetIdx);
            }

            m_app.TargetManager(targetIdx);
        }

        /// <summary>
        /// リカバリ クリックイベント
        /// </summary>
        private void recoveryRToolStripMenuItem_Click(object sender, EventArgs e)
        {
            const int targetIdx = 0;        //!< TargetIndex

            m_app.TargetManager_Recovery(targetIdx);
        }

        /// <summary>
        /// バックアップ クリックイベント
        /// </summary>
        private void backupBToolStripMenuItem_Click(object sender, EventArgs e)
        {
            const int targetIdx = 0;        //!< TargetIndex

            m_app.TargetManager_Backup(targetIdx);
        }

        /// <summary>
        /// リストア クリックイベント
        /// </summary>
        private void restoreSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            const int targetIdx = 0;        //!< TargetIndex

            m_app.TargetManager_Restore(targetIdx);
        }

        /// <summary>
        /// 情報保存ボタン クリックイベント
        /// </summary>
        private void btnSaveInfo_Click(object sender, EventArgs e)
        {
            const int targetIdx = 0;        //!< TargetIndex

            m_app.TargetManager_SaveInfo(targetIdx);
        }

        /// <summary>
        /// Log TextBox KeyDown
        /// </summary>
        private void tbLog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                // ctrl + A
                if (e.KeyCode == Keys.A)
                {
                    this.tbLog.SelectAll();
                }
            }
        }

        /// <summary>
        /// 表示するController数などを元にコントロールを初期化する
        /// </summary>
        void InitializeControl()
        {
            SetLogMessage("Start A&D calneNix Xenomai Management Tool");
            // Adds one empty name/IP row per target and starts every target in the Disconnect
            // state, so the status image shows offline and both info buttons are disabled.
            for (int i = 0; i < k_targetNum; i++)
            {
                dgvRegisteredTarget.Rows.Add("", "");

                TargetStatusUpdate(i, eTargetStatus.Disconnect);
            }
        }

        /// <summary>
        /// 設定ファイルを保存する
        /// </summary>
        /// <param name="fileName">保存する設定ファイルパス</param>
        bool SaveSettingsFile(string fileName)
        {
            try
            {
                // 設定ファイル項目に各コントロール等の値を設定
                StoreToSettingsFile();

                // 保存先フォルダの作成
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));

                // XML シリアライザの作成
                XmlSerializer serializer = new XmlSerializer(typeof(SettingsFile));
                // With UTF-8 and no byte order mark, the written file matches the encoding that
                // OpenSettingsFile reads with.
                UTF8Encoding encUTF8WithoutBOM = new UTF8Encoding(false);

                // ファイルの書き込み
                using (StreamWriter tw = new StreamWriter(fileName, false, encUTF8WithoutBOM))
                {
                    serializer.Serialize(tw, m_settingsFile);
                    tw.Close();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 設定ファイルに値を格納する
        /// </summary>
        void StoreToSettingsFile()
        {
            // Clearing before refilling makes each list exactly k_targetNum long. For example, a
            // loaded file with three names is saved back with one: App's name for index 0.
            m_settingsFile.TargetNameList.Clear();
            m_settingsFile.IPAddressList.Clear();
            for (var i = 0; i < k_targetNum; i++)
            {
                m_settingsFile.TargetNameList.Add(m_app.GetTargetName(i));
                m_settingsFile.IPAddressList.Add(m_app.GetIPAddress(i));
            }
        }

        /// <summary>
        /// 設定ファイルの読み込みを行う
        /// </summary>
        /// <param name="fileName">読み込む設定ファイルパス</param>
        bool OpenSettingsFile(string fileName)
        {
            try
            {
                // XmlSerializer オブジェクトを作成
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SettingsFile));
                UTF8Encoding encUTF8WithoutBOM = new UTF8Encoding(false);

                // ファイルの読み込み
                using (var sr = new System.IO.StreamReader(fileName, encUTF8WithoutBOM))
                {
                    m_settingsFile = (SettingsFile)serializer.Deserialize(sr);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 設定ファイルに基づき、ターゲット登録を行う
        /// </summary>
        void TargetRegistrationBasedOnSettingsFile()
        {
            for (var i = 0; i < k_targetNum; i++)
            {
                // Defaults are used when the file supplies no entry for this index. The two lists
                // are checked separately, so a file with one name and no IP gives that name plus
                // Settings.Default.C_DEFAULT_IP.
                var targetName = "calneNixRT";
                var ipAddress = Settings.Default.C_DEFAULT_IP;

                if(i < m_settingsFile.TargetNameList.Count)
                {
                    targetName = m_settingsFile.TargetNameList[i];
                }
                if (i < m_settingsFile.IPAddressList.Count)
                {
                    ipAddress = m_settingsFile.IPAddressList[i];
                }

                TargetRegistration(i, targetName, ipAddress);
            }
        }

        /// <summary>
        /// ターゲット登録を行う
        /// </summary>
        /// <param name="targetIdx">ターゲットインデックス</param>
        void TargetRegistration(int targetIdx)
        {
            // The grid row is refreshed and the message logged only when App reports that the
            // registration succeeded. On false, the row keeps its old values.
            if (m_app.TargetRegistration(targetIdx))
            {
                UpdateTargetRegistrationList(targetIdx);
                SetLogMessage("The target has been registered.");
            }
        }
        
        /// <summary>
        /// ターゲット登録を行う
        /// </summary>
        /// <param name="targetIdx">ターゲットインデックス</param>
        /// <param name="targetName">ターゲット名</param>
        /// <param name="ipAddress">IPアドレス</param>
        void TargetRegistration(int targetIdx, string targetName, string ipAddress)
        {
            // Pushes the values into App and writes the grid row directly. Unlike the one-argument
            // overload, it logs nothing and asks App for no confirmation.
            m_app.SetTargetName(targetIdx, targetName);
            m_app.SetIPAddress(targetIdx, ipAddress);
            SetTargetRegistrationList(targetIdx, targetName, ipAddress);
        }

        /// <summary>
        /// ターゲット登録の一覧を更新する
        /// </summary>
        /// <param name="targetIdx">ターゲットインデックス</param>
        void UpdateTargetRegistrationList(int targetIdx)
        {
            var targetName = m_app.GetTargetName(targetIdx);
            var ipAddress = m_app.GetIPAddress(targetIdx);
            
            SetTargetRegistrationList(targetIdx, targetName, ipAddress);
        }

        /// <summary>
        /// ターゲット登録の一覧を更新する
        /// </summary>
        /// <param name="targetIdx">ターゲットインデックス</param>
        /// <param name="targetName">ターゲット名</param>
        /// <param name="ipAddress">IPアドレス</param>
        void SetTargetRegistrationList(int targetIdx, string targetName, string ipAddress)
        {
            // SetValues fills the cells in column order, so targetName goes to columnTargetName
            // and ipAddress goes to colIPAddress.
            dgvRegisteredTarget.Rows[targetIdx].SetValues(targetName, ipAddress);
        }

        /// <summary>
        /// 指定されたIPアドレスのターゲットへ接続する
        /// </summary>
        /// <param name="targetIdx">接続を試みるTargetのインデックス</param>
        /// <returns>試行結果 TRUE：接続成功, FALSE：接続失敗</returns>
        bool Connect(int targetIdx)
        {
            // The wait cursor covers the whole connection attempt and the status read that follows
            // it.
            this.Cursor = Cursors.WaitCursor;
            var isConnect = m_app.TargetConnect(targetIdx);
            if (isConnect)
            {
                // 接続後コントロールの初期化
                InitializeControl_Connect(targetIdx);
                // 状態取得
                ReadStatus(targetIdx);
            }
            else
            {
                // On failure, the offline image is shown and both info buttons are disabled again.
                TargetStatusUpdate(targetIdx, eTargetStatus.Disconnect);
            }
            this.Cursor = Cursors.Default;

            return isConnect;
        }
        
        /// <summary>
        /// ターゲットの情報を取得する
        /// </summary>
        /// <param name="targetIdx">接続したTargetのインデックス</param>
        void ReadInfo(int targetIdx)
        {
            this.Cursor = Cursors.WaitCursor;

            // Target情報の読み込み
            if (m_app.ReadInfo(targetIdx))
            {
                UpdateControl_Info(targetIdx);
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// ターゲットの状態を取得する
        /// </summary>
        /// <param name="targetIdx">接続したTargetのインデックス</param>
        void ReadStatus(int targetIdx)
        {
            this.Cursor = Cursors.WaitCursor;

            // The status image and the button states change only when App reports a successful
            // status read.
            if (m_app.ReadStatus(targetIdx))
            {
                UpdateControl_Status(targetIdx);
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// ターゲットの状態に応じてコントロールを更新する
        /// </summary>
        void TargetStatusUpdate(int targetIndex, eTargetStatus status)
        {
            // Each branch updates the single status picture box and the same two buttons, whatever
            // targetIndex is passed. A status value not listed leaves the controls unchanged.
            switch (status)
            {
                case eTargetStatus.Disconnect:
                    ControlChangeEnable_Disconnect(targetIndex);
                    break;
                case eTargetStatus.Connect:
                    ControlChangeEnable_Connect(targetIndex);
                    break;
                case eTargetStatus.ModelLoad:
                    ControlChangeEnable_ModelLoad(targetIndex);
                    break;
                case eTargetStatus.Warning:
                    ControlChangeEnable_Warning(targetIndex);
                    break;
                case eTargetStatus.Error:
                    ControlChangeEnable_Error(targetIndex);
                    break;
            }
        }
        
        /// <summary>
        /// 接続状態なし時のコントロール更新
        /// </summary>
        void ControlChangeEnable_Disconnect(int targetIndex)
        {
            // ターゲットの状態を設定
            this.pictureBoxTargetStatus1.Image = Resources.Status_Offline;

            ControlChangeEnable_HoldProcess(targetIndex, false);
        }

        /// <summary>
        /// 接続状態かつモデル未ロード時のコントロール更新
        /// </summary>
        void ControlChangeEnable_Connect(int targetIndex)
        {
            // ターゲットの状態を設定
            this.pictureBoxTargetStatus1.Image = Resources.Status_Unload;

            // Connect is the only status that enables btnReadInfo and btnSystemInfoUpdate.
            // Disconnect, ModelLoad, Warning and Error all disable them.
            ControlChangeEnable_HoldProcess(targetIndex, true);
        }

        /// <summary>
        /// モデルロード済み状態時のコントロール更新
        /// </summary>
        void ControlChangeEnable_ModelLoad(int targetIndex)
        {
            // ターゲットの状態を設定
            this.pictureBoxTargetStatus1.Image = Resources.Status_Load;

            ControlChangeEnable_HoldProcess(targetIndex, false);
        }

        /// <summary>
        /// Warning状態時のコントロール更新
        /// </summary>
        /// <param name="targetIndex"></param>
        void ControlChangeEnable_Warning(int targetIndex)
        {
            // ターゲットの状態を設定
            this.pictureBoxTargetStatus1.Image = Resources.Status_Warning;

            ControlChangeEnable_HoldProcess(targetIndex, false);
        }

        /// <summary>
        /// Error状態時のコントロール更新
        /// </summary>
        /// <param name="targetIndex"></param>
        void ControlChangeEnable_Error(int targetIndex)
        {
            // ターゲットの状態を設定
            this.pictureBoxTargetStatus1.Image = Resources.Status_Error;

            ControlChangeEnable_HoldProcess(targetIndex, false);
        }

        /// <summary>
        /// ターゲットが保持する接続状態に応じて、コントロールの有効/無効を更新する
        /// </summary>
        /// <param name="targetIndex">TargetのIndex</param>
        /// <param name="flag">有効/無効</param>
        void ControlChangeEnable_HoldProcess(int targetIndex, bool flag)
        {
            // The flag is applied to the read-info button and the system-update button and to no
            // other control.
            this.btnReadInfo.Enabled = flag;
            this.btnSystemInfoUpdate.Enabled = flag;
        }

        /// <summary>
        /// 接続後、コントロールの初期化を行わす
        /// </summary>
        /// <param name="targetIdx"></param>
        void InitializeControl_Connect(int targetIdx)
        {
            // Initialize All
            InitializeAllControl();

            this.tbIPAddress.Text = m_app.GetIPAddress(targetIdx);
        }

        /// <summary>
        /// 全コントロールを初期化
        /// </summary>
        void InitializeAllControl()
        {
            // Called on each new connection, so values shown for an earlier connection do not stay
            // on screen.
            this.tbIPAddress.Text = "";
            this.lblSoftwareInfo.Text = NotAvailable;
        }

        /// <summary>
        /// ターゲットの情報を元にデバイスタブのコントロールを更新する
        /// </summary>
        /// <param name="targetIdx">情報を更新する対象のTargetのインデックス</param>
        void UpdateControl_Info(int targetIdx)
        {
            UpdateSoftwareInfoControl(targetIdx);
        }

        /// <summary>
        /// ソフトウェア情報を更新する
        /// </summary>
        /// <param name="targetIdx">情報を更新する対象のTargetのインデックス</param>
        void UpdateSoftwareInfoControl(int targetIdx)
        {
            // Shows only the first entry, as Name and Date joined by a space; for example, Name
            // "X" with Date "Y" becomes "X Y". If App says the info is not ready, or the list is
            // empty, the label shows NotAvailable.
            var isReady = m_app.GetReadySoftwareInfo(targetIdx);
            var infoList = m_app.GetSoftwareInfoList(targetIdx);
            var text = NotAvailable;
            
            if (isReady && infoList.Count > 0)
            {
                var info = infoList[0];
                text = info.Name + " " + info.Date;
            }
            
            this.lblSoftwareInfo.Text = text;
        }

        /// <summary>
        /// ターゲットの状態を元にコントロールを更新する
        /// </summary>
        /// <param name="targetIdx">状態を更新する対象のTargetのインデックス</param>
        void UpdateControl_Status(int targetIdx)
        {
            // Targetの状態チェック
            eTargetStatus status = eTargetStatus.Connect;

            // ターゲットの状態反映
            if (status == eTargetStatus.Connect)
            {
                if (m_app.GetIsModelLoad(targetIdx))
                {
                    TargetStatusUpdate(targetIdx, eTargetStatus.ModelLoad);
                }
                else
                {
                    TargetStatusUpdate(targetIdx, eTargetStatus.Connect);
                }
            }
            else
            {
                TargetStatusUpdate(targetIdx, status);
            }
        }

        /// <summary>
        /// ログを表示する
        /// </summary>
        /// <param name="str">毎秒カウンタなどで対応するときの引数など(ログメッセージ)</param>
        void SetLogMessage(string str)
        {
            // Each line starts with DateTime.Now in the current culture's default format.
            // AppendText adds at the end of the text and scrolls there.
            tbLog.AppendText(DateTime.Now + " : " + str + Environment.NewLine);
        }

        /// <summary>
        /// ログを表示する
        /// </summary>
        void SetLogMessage(object sender, SetLogMessageEventArgs e)
        {
            // Adapter for App's log event, subscribed in the constructor, so that App messages go
            // into the same log box.
            SetLogMessage(e.LogMessage);
        }

        /// <summary>
        /// ターゲットの状態コントロールを変更する
        /// </summary>
        void ChangeTargetStatus(object sender, ChangeTargetStatusEventArgs e)
        {
            // Adapter for App's status event, subscribed in the constructor, so that status
            // changes raised by App also update the image and the buttons.
            TargetStatusUpdate(e.Index, e.Status);
        }

        /// <summary>
        /// ソート(メタデータ1,2列目)
        /// </summary>
        void SortByInteger(DataGridViewSortCompareEventArgs e)
        {
            String cellData1 = e.CellValue1.ToString();
            String cellData2 = e.CellValue2.ToString();

            int cellData1Int;
            int cellData2Int;

            // Ordering rules: two non-numeric cells compare as strings, and a non-numeric cell
            // sorts before a numeric one. Two numeric cells compare by value, so "9" comes before
            // "10", while a string compare would put "10" first.
            if (!int.TryParse(cellData1, out cellData1Int))
            {
                // cellData1は変換できず
                if (!int.TryParse(cellData2, out cellData2Int))
                {
                    e.SortResult = string.Compare(cellData1, cellData2);
                }
                else
                {
                    // cellData2変換できる
                    e.SortResult = -1;
                }
            }
            else if (!int.TryParse(cellData2, out cellData2Int))
            {
                // cellData1は変換できて、cellData2はできなかった
                e.SortResult = 1;
            }
            else
            {
                // 数値として扱う必要がある。
                e.SortResult = cellData1Int - cellData2Int;
            }

            // Setting Handled makes the grid use this SortResult in place of its own comparison.
            e.Handled = true;
        }

    }
}
