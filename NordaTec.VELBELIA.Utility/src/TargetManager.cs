/*
 * Runs maintenance jobs on a remote target from a Windows form, mainly uploading packages and
 * running their setup scripts, and fetching a target information file. SetupProgressBar creates a
 * fresh BackgroundWorker and ProgressDialog and wires the handlers for the chosen function.
 * DoProcess then shows the dialog modally until the completion handler closes it. DoWork handlers
 * run off the UI thread, connect through InitSetting, report through the UpdateProgress overloads
 * and leave their outcome in e.Result. Completion handlers read that result, show messages and
 * call BackGroundWorkerComplete, which disconnects and closes the dialog. The connector, the
 * worker and the SaveInfo flags are fields shared across these steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NordaTec.AD_XPRTS.Utility;

namespace NordaTec.VELBELIA.Utility
{
    public partial class TargetManager : Form
    {
        // Target側ファイル配置用パス
        private string m_path_target_tmp = "/home/and/tmp/";
        /// <summary>
        /// Local folder filled from the INI lookup in SetupConstantValue; SoftwareUpdate scans it
        /// for the archives and setup scripts it uploads.
        /// </summary>
        private string m_path_xperts_target;
        /// <summary>
        /// Target folder where the check and boot scripts run and where IsResultExit0 reads
        /// result.txt, kept apart from the upload folder that SoftwareUpdate uses.
        /// </summary>
        private string m_path_target_tmpfs = "/mnt/tmpfs/";

        /// <summary>
        /// Shown in the host software label when the caller passes a null, empty or whitespace-only
        /// local software string.
        /// </summary>
        private const string NotAvailable = "N/A";

        /// <summary>
        /// Maps each function to its DoWork handler; SetupConstantValue fills it with Update and
        /// SaveInfo, and SetupProgressBar reads it with the chosen function as key.
        /// </summary>
        private Dictionary<eManagementFunc, DoWorkEventHandler> k_DoWorkMethod;

        /// <summary>
        /// Selects which archives SoftwareUpdate uploads and which setup script it runs first; the
        /// alias members share the values 0 and 1, so TEST equals calneNixRT and VIEW and
        /// IVIEWPACKAGE equal iView.
        /// </summary>
        public enum PACKAGE_TYPE
        {
            calneNixRT = 0,
            iView,
            // the names the calneNix management tools use
            TEST = calneNixRT,
            VIEW = iView,
            IVIEWPACKAGE = iView
        };
        /// <summary>
        /// The attribute only documents the default; the property starts as calneNixRT because that
        /// is the enum's zero value. Being static, the setting is shared by every instance.
        /// </summary>
        [DefaultValue(PACKAGE_TYPE.calneNixRT)]
        public static PACKAGE_TYPE PackageType { get; set; }

        /// <summary>
        /// Operations the form can run; the value travels to the worker as its argument and selects
        /// the handlers and message prefixes.
        /// </summary>
        private enum eManagementFunc
        {
            Update,
            Recovery,
            Backup,
            Restore,
            SaveInfo
        };
        /// <summary>
        /// Localized operation names used as prefixes for progress and result messages, for example
        /// the SaveInfo name followed by str_FuncSuccess.
        /// </summary>
        private Dictionary<eManagementFunc, string> k_FuncName = new Dictionary<eManagementFunc, string>()
        {
            {eManagementFunc.Update, Properties.Resources.str_Update},
            {eManagementFunc.Recovery, Properties.Resources.str_Recovery},
            {eManagementFunc.Backup, Properties.Resources.str_Backup},
            {eManagementFunc.Restore, Properties.Resources.str_Restore},
            {eManagementFunc.SaveInfo, Properties.Resources.str_SaveInfo},
        };
        /// <summary>
        /// InitSetting looks up m_targetType here, so a target type other than these two keys
        /// raises KeyNotFoundException there.
        /// </summary>
        private Dictionary<string, string> k_SystemType = new Dictionary<string, string>()
        {
            {"AD5445", "AD5445"},
            {"VS2000", "HELIOS"},
        };

        /// <summary>
        /// Both are recreated by every SetupProgressBar call; BackGroundWorkerComplete sets the
        /// dialog field back to null.
        /// </summary>
        private ProgressDialog m_progressDialog;
        private BackgroundWorker m_backgroundWorker;

        /// <summary>
        /// Replaced in each InitSetting call; the SaveInfo completion handler still uses this
        /// session to fetch the file before BackGroundWorkerComplete disconnects it.
        /// </summary>
        private TargetConnector m_targetConnector;
        private string m_ipAddress;
        /// <summary>
        /// Must be a key of k_SystemType for InitSetting to succeed; VS2000 also changes the file
        /// name suggested by the SaveInfo completion handler.
        /// </summary>
        private string m_targetType;

        /// <summary>
        /// Image paths picked by the file dialogs in Backup and Restore before any work starts.
        /// </summary>
        private string m_backupImagePath;
        private string m_restoreImagePath;
        /// <summary>
        /// The SaveInfo worker sets this to true before starting the info thread, and that thread
        /// sets it to false when its command returns, which ends the animation in
        /// IncreaseUpdateProgress early.
        /// </summary>
        private bool m_wait_ReadInfo;
        /// <summary>
        /// Written by the SaveInfo completion handler and returned by SaveInfo after the modal
        /// dialog closes; true only when the file was collected and the user chose where to save
        /// it.
        /// </summary>
        private bool m_endSaveInfo;

        /// <summary>
        /// Native INI reader; GetXPRTSTargetPath is its only caller here and passes a StringBuilder
        /// and its capacity as the output buffer.
        /// </summary>
        [DllImport("ini.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int INIRead(string Section, string Entry, string Char, StringBuilder Return, int ReturnSize, string FileName);

        /// <summary>
        /// Uses a built-in address and the VS2000 type; this is the constructor Program uses.
        /// </summary>
        public TargetManager()
        {
            InitializeComponent();
            m_ipAddress = "192.168.56.99";
            m_targetType = "VS2000";
            SetupConstantValue();
        }

        /// <summary>
        /// Leaves both software labels and the Update button as the designer resources set them.
        /// </summary>
        public TargetManager(string ipAddress, string targetType)
        {
            InitializeComponent();
            m_ipAddress = ipAddress;
            m_targetType = targetType;
            SetupConstantValue();
        }

        /// <summary>
        /// softwareList must not be null; Update is enabled only when it has at least one row,
        /// otherwise the button keeps its designer state.
        /// </summary>
        public TargetManager(string ipAddress, string targetType, List<string[]> softwareList, string localSoftware)
        {
            InitializeComponent();
            m_ipAddress = ipAddress;
            m_targetType = targetType;
            SetupConstantValue();

            // Only the first row is shown, its elements joined by spaces.
            if (softwareList.Count > 0)
            {
                string[] info = softwareList[0];
                lblTargetUpdateSoftware.Text = string.Join(" ", info);
                btnUpdate_ChangeEnableProperty();
            }
            lblHostUpdateSoftware.Text = String.IsNullOrWhiteSpace(localSoftware) ? NotAvailable : localSoftware;
        }

        /// <summary>
        /// Returns the text INIRead writes into a 260-character buffer, passing the capacity as the
        /// size limit; the result becomes the local package folder.
        /// </summary>
        private string GetXPRTSTargetPath()
        {
            StringBuilder ret1 = new StringBuilder(260);

            INIRead(null, null, "$EXECUTEDIR\\VELBELIADevEnv\\target", ret1, ret1.Capacity, null);
            return ret1.ToString();
        }
        /// <summary>
        /// Every constructor calls this after InitializeComponent, and it has to run before any
        /// SetupProgressBar call, which looks up handlers in the dictionary built here.
        /// </summary>
        private void SetupConstantValue()
        {
            k_DoWorkMethod = new Dictionary<eManagementFunc, DoWorkEventHandler>();
            k_DoWorkMethod.Add(eManagementFunc.Update, backgroundWorker_DoWork_Update);
            k_DoWorkMethod.Add(eManagementFunc.SaveInfo, backgroundWorker_DoWork_SaveInfo);
            m_path_xperts_target = GetXPRTSTargetPath();
        }

        /// <summary>
        /// DoProcess returns only after the dialog closes, so any error has already been shown; the
        /// form then closes with OK whatever the outcome was.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            SetupProgressBar(eManagementFunc.Update);
            DoProcess(this);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Asks twice, first about recovery and then about initializing the boot medium; cancelling
        /// either one returns false before any worker is created.
        /// </summary>
        public bool Recovery()
        {
            if (!AskDoProcess(Properties.Resources.str_AskRecovery, Properties.Resources.str_Recovery))
                return false;
            if (!AskDoProcess(Properties.Resources.str_AskInitBootMedia, Properties.Resources.str_Recovery))
                return false;

            SetupProgressBar(eManagementFunc.Recovery);
            DoProcess();
            return true;
        }

        public bool Backup()
        {
            if (!AskDoProcess(Properties.Resources.str_AskBackup, Properties.Resources.str_Backup))
                return false;
            if (!GetSaveFilePath("Specification of a Backup image file", "tar files|*.tar.bz2", "", out m_backupImagePath))
                return false;
            // A path ending in .tar.bz2.tar.bz2 is trimmed to a single .tar.bz2 before the work
            // starts.
            RemoveDoubleExtension(".tar.bz2", ref m_backupImagePath);

            SetupProgressBar(eManagementFunc.Backup);
            DoProcess();
            return true;
        }

        /// <summary>
        /// Confirms, asks for an existing image file, then confirms overwriting the boot medium;
        /// cancelling at any step returns false.
        /// </summary>
        public bool Restore()
        {
            if (!AskDoProcess(Properties.Resources.str_AskRestore, Properties.Resources.str_Restore))
                return false;
            if (!GetOpenFilePath("Specification of a Restore image file", "tar files|*.tar.bz2", out m_restoreImagePath))
                return false;
            if (!AskDoProcess(Properties.Resources.str_AskOverwriteBootMedia, Properties.Resources.str_Restore))
                return false;

            SetupProgressBar(eManagementFunc.Restore);
            DoProcess();
            return true;
        }

        /// <summary>
        /// m_endSaveInfo is read only after DoProcess returns, because the completion handler sets
        /// it before it closes the modal dialog.
        /// </summary>
        public bool SaveInfo()
        {
            SetupProgressBar(eManagementFunc.SaveInfo);
            DoProcess();
            return m_endSaveInfo;
        }

        private void btnUpdate_ChangeEnableProperty()
        {
            btnUpdate.Enabled = true;
        }

        /// <summary>
        /// Only a Cancel answer returns false; the message box is owned by this form.
        /// </summary>
        bool AskDoProcess(string message, string caption)
        {
            if (MessageBoxEx.Show(this, message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
                return false;
            return true;
        }

        private bool GetOpenFilePath(string caption, string extList, out string path)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = extList;
            dlg.Title = caption;
            dlg.RestoreDirectory = true;
            DialogResult result = dlg.ShowDialog();
            dlg.Dispose();
            // OK yields the chosen file and true; any other result leaves path empty and returns
            // false.
            if (result == DialogResult.OK)
            {
                path = dlg.FileName;
                return true;
            }
            path = "";
            return false;
        }

        /// <summary>
        /// Works like GetOpenFilePath but pre-fills initFileName, which the SaveInfo completion
        /// handler uses to suggest the target's file name.
        /// </summary>
        private bool GetSaveFilePath(string caption, string extList, string initFileName, out string path)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = initFileName;
            dlg.Filter = extList;
            dlg.Title = caption;
            dlg.RestoreDirectory = true;
            DialogResult result = dlg.ShowDialog();
            dlg.Dispose();
            if (result == DialogResult.OK)
            {
                path = dlg.FileName;
                return true;
            }
            path = "";
            return false;
        }

        /// <summary>
        /// Compares case-insensitively and cuts at the last occurrence; with .tar.bz2,
        /// Img.TAR.BZ2.tar.bz2 becomes Img.TAR.BZ2. The return value tells whether the path
        /// changed.
        /// </summary>
        private bool RemoveDoubleExtension(string ext, ref string path)
        {
            if (path.ToLower().EndsWith(ext + ext))
            {
                path = path.Remove(path.ToLower().LastIndexOf(ext));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Must run before DoProcess: it creates the worker with progress reporting on, which
        /// ReportProgress in the UpdateProgress overloads requires. It also wires one DoWork
        /// handler and one completion handler for func.
        /// </summary>
        private void SetupProgressBar(eManagementFunc func)
        {
            // The wait cursor stays on for the whole operation until BackGroundWorkerComplete
            // turns it off.
            Application.UseWaitCursor = true;
            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.WorkerReportsProgress = true;
            m_progressDialog = new ProgressDialog();
            m_progressDialog.BackgroundWorker = m_backgroundWorker;
            // The handlers cast e.Argument back to eManagementFunc, so func is handed over here as
            // the worker argument.
            m_progressDialog.RunWorkerAsyncArgument = func;
            m_progressDialog.BackgroundWorker.DoWork += k_DoWorkMethod[func].Invoke;
            m_progressDialog.BackgroundWorker.ProgressChanged += backgroundWorker_ProgressChanged;
            // The SaveInfo handler returns a SaveInfoCompletedArgs and the Update handler returns
            // a string, so each needs the completion handler that casts to its result type.
            if (func == eManagementFunc.SaveInfo)
                m_progressDialog.BackgroundWorker.RunWorkerCompleted += backgroundWorker_SaveInfo_RunWorkerCompleted;
            else
                m_progressDialog.BackgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Blocks the caller until BackGroundWorkerComplete closes the dialog, so code after
        /// DoProcess sees the state of the finished operation.
        /// </summary>
        void DoProcess(Form parent = null)
        {
            m_progressDialog.StartPosition = FormStartPosition.CenterParent;
            m_progressDialog.Owner = parent;
            m_progressDialog.ShowDialog(parent);
        }

        /// <summary>
        /// Result contract: an empty string means success, any other string is the message
        /// backgroundWorker_RunWorkerCompleted shows.
        /// </summary>
        void backgroundWorker_DoWork_Update(object sender, DoWorkEventArgs e)
        {
            eManagementFunc func = (eManagementFunc)e.Argument;
            string errorMessage;

            UpdateProgress(Properties.Resources.str_DontTurnOff1, Properties.Resources.str_DontTurnOff2, 1);

            errorMessage = InitSetting(func);
            if (errorMessage != "")
            {
                e.Result = errorMessage;
                return;
            }

            // Stops before uploading anything while a model is loaded on the target, and returns
            // that notice as the message.
            if (m_targetConnector.IsModelLoad() == true)
            {
                e.Result = Properties.Resources.str_ModelLoaded;
                return;
            }

            // Sets the working directory so that the script names and appresult.txt used in
            // SoftwareUpdate resolve inside the upload folder.
            m_targetConnector.SendCommand("cd " + m_path_target_tmp);

            SoftwareUpdate();

            // The finish text is reported at 100 percent, but the empty result keeps the
            // completion handler from showing a message box.
            UpdateProgress(Properties.Resources.str_UpdateFinish, 100);
            e.Result = "";
        }

        /// <summary>
        /// Splits the bar into 0 to 30 percent for archive uploads and 30 to 100 percent for
        /// running scripts, in integer steps, followed by a final 100 report.
        /// </summary>
        private void SoftwareUpdate()
        {
            // The main setup script; it runs first and, unlike the others, without beginrw1 and
            // endrw1 around it.
            String update_execute = TargetManager.PACKAGE_TYPE.iView == PackageType ? "iview_setup.sh" : "nordatec_velbelia_itestrt_setup";
            int relativePos = 0;
            int relativeStep = 0;
            List<string> pathList_File = new List<string>();
            List<string> nameList_File = new List<string>();
            List<string> pathList_Execute = new List<string>();
            List<string> nameList_Execute = new List<string>();

            // iView uploads a single archive name; calneNixRT uploads every gz, tgz and bz2
            // archive in the local folder.
            if (TargetManager.PACKAGE_TYPE.iView == PackageType)
            {
                GetFilePathName(m_path_xperts_target, "iview.tgz", ref pathList_File, ref nameList_File);
            }
            else
            {
                GetFilePathName(m_path_xperts_target, "*.gz", ref pathList_File, ref nameList_File);
                GetFilePathName(m_path_xperts_target, "*.tgz", ref pathList_File, ref nameList_File);
                GetFilePathName(m_path_xperts_target, "*.bz2", ref pathList_File, ref nameList_File);
            }
            // Integer division: with 4 archives each step is 30 / 4 = 7, so the bar reaches 28
            // before the script phase resets it to 30. With no archives the step is 0.
            relativeStep = pathList_File.Count > 0 ? 30 / pathList_File.Count : 0;
            UpdateProgress(Properties.Resources.str_SoftwareUpdating, Properties.Resources.str_DontTurnOff2, relativePos);
            for (int i = 0; i < pathList_File.Count; i++)
            {
                m_targetConnector.PutFile(pathList_File[i], m_path_target_tmp, false);
                relativePos += relativeStep;
                UpdateProgress(relativePos);
            }

            // Scripts go to the same folder after the archives; for calneNixRT the pattern matches
            // any name ending in _setup, the main script included.
            GetFilePathName(m_path_xperts_target, TargetManager.PACKAGE_TYPE.iView == PackageType ? "iview_setup.sh" : "*_setup", ref pathList_Execute, ref nameList_Execute);
            for (int i = 0; i < pathList_Execute.Count; i++)
                m_targetConnector.PutFile(pathList_Execute[i], m_path_target_tmp, false);

            relativePos = 30;
            // The step counts every uploaded script, the main one included; for example 3 scripts
            // give 70 / 3 = 23 each, ending at 99 before the final 100 report.
            relativeStep = pathList_Execute.Count > 0 ? 70 / pathList_Execute.Count : 0;
            // The main script runs only if it was found locally. Each script writes its output to
            // appresult.txt with a single redirect, so each run overwrites the previous output.
            if (nameList_Execute.Contains(update_execute))
            {
                UpdateProgress(Properties.Resources.str_SoftwareUpdating + " [ " + update_execute + " ]", Properties.Resources.str_DontTurnOff2, relativePos);
                m_targetConnector.SendCommand("sh " + QuoteShellArgument(update_execute) + " > appresult.txt 2>&1", 120000);
                relativePos += relativeStep;
            }
            // The other scripts run in the order Directory.GetFiles returned them, each wrapped in
            // beginrw1 and endrw1, and endrw2 is sent once after the last one.
            foreach (String item in nameList_Execute)
            {
                if (item != update_execute)
                {
                    UpdateProgress(Properties.Resources.str_SoftwareUpdating + " [ " + item + " ]", Properties.Resources.str_DontTurnOff2, relativePos);
                    m_targetConnector.SendCommand("beginrw1");
                    m_targetConnector.SendCommand("sh " + QuoteShellArgument(item) + " > appresult.txt 2>&1", 120000);
                    m_targetConnector.SendCommand("endrw1");
                    relativePos += relativeStep;
                }
            }
            m_targetConnector.SendCommand("endrw2");

            UpdateProgress(Properties.Resources.str_SoftwareUpdating, Properties.Resources.str_DontTurnOff2, 100);
            Thread.Sleep(500);
        }

        /// <summary>
        /// Wraps value in single quotes for a POSIX shell and turns each embedded quote into '\''
        /// so the shell reads one word: it's becomes 'it'\''s'. Null becomes an empty quoted
        /// string.
        /// </summary>
        private static string QuoteShellArgument(string value)
        {
            if (value == null)
                return "''";
            return "'" + value.Replace("'", "'\\''") + "'";
        }

        /// <summary>
        /// Appends without clearing, so repeated calls add to the same lists; the two lists stay
        /// index-aligned, holding the full path and the bare file name.
        /// </summary>
        private void GetFilePathName(string dirPath, string pattern, ref List<string> pathList, ref List<string> nameList)
        {
            string[] tempList = Directory.GetFiles(dirPath, pattern);

            foreach (string item in tempList)
            {
                pathList.Add(item);
                nameList.Add(Path.GetFileName(item));
            }
        }

        /// <summary>
        /// Every return sets e.Result to a SaveInfoCompletedArgs: a failure carries its message in
        /// errorMessage, a success carries the file name and the success text.
        /// </summary>
        void backgroundWorker_DoWork_SaveInfo(object sender, DoWorkEventArgs e)
        {
            eManagementFunc func = (eManagementFunc)e.Argument;
            SaveInfoCompletedArgs result = new SaveInfoCompletedArgs();
            string errorMessage;
            string targetInfoPath = "";
            string targetInfo = "";

            UpdateProgress(Properties.Resources.str_DontTurnOffSaveInfo1, Properties.Resources.str_DontTurnOff2, 0);

            errorMessage = InitSetting(func);
            if (errorMessage != "")
            {
                result.success = false;
                result.errorMessage = errorMessage;
                e.Result = result;
                return;
            }

            UpdateProgress(5);
            // Deletes earlier info files first, so the ls in FindLogFileName lists the file
            // produced by this run and not an old one.
            m_targetConnector.SendCommand("rm -f /home/and/tmp/ANDDSP_info*");
            UpdateProgress(10);

            // The info command runs on its own thread so this worker can animate the bar
            // meanwhile. The flag is set before Start so the animation cannot see a stale false
            // left by an earlier run.
            Thread thread = new Thread(new ThreadStart(SendCommand_target_info));
            m_wait_ReadInfo = true;
            thread.Start();
            // The bar creeps from 10 to 90 over about 60000 ms, then Join waits for the command
            // itself, so the bar holds at 90 if the command takes longer.
            IncreaseUpdateProgress(10, 90, 60000);
            thread.Join();
            UpdateProgress(90);
            // An empty return means the ls failed or listed nothing, which is reported as a
            // collection failure.
            targetInfoPath = FindLogFileName();
            if (targetInfoPath != "")
                targetInfo = Path.GetFileName(targetInfoPath);
            else
            {
                result.success = false;
                result.errorMessage = Properties.Resources.str_SaveInfoCollectFailed;
                e.Result = result;
                return;
            }

            // On success errorMessage holds the success text, which the completion handler shows
            // after the file is saved.
            UpdateProgress(k_FuncName[func] + Properties.Resources.str_FuncSuccess, 100);
            result.success = true;
            result.fileName = targetInfo;
            result.errorMessage = k_FuncName[func] + Properties.Resources.str_FuncSuccess;
            e.Result = result;
        }

        /// <summary>
        /// Runs on the helper thread; the flag is cleared once SendCommand returns, whatever its
        /// outcome, and that ends IncreaseUpdateProgress.
        /// </summary>
        private void SendCommand_target_info()
        {
            m_targetConnector.SendCommand("target_info_vs2000", 120000);
            m_wait_ReadInfo = false;
        }

        /// <summary>
        /// Ticks every 100 ms and adds (end - start) / (time_ms / 100); for 10, 90 and 60000 that
        /// is 80 / 600 ≈ 0.133 per tick, about 600 ticks. After each sleep it reports end and
        /// returns once the value reaches end or m_wait_ReadInfo is false.
        /// </summary>
        private void IncreaseUpdateProgress(int startPercentage, int endPercentage, int time_ms)
        {
            int initDelayTime = 0;  //何も増加させない初期時間
            int interval = 100;     //ms単位
            double value = startPercentage;
            double inc = (double)(endPercentage - startPercentage) / ((double)(time_ms - initDelayTime) / (double)interval);

            while (true)
            {
                Thread.Sleep(interval);
                value += inc;
                if (value >= endPercentage || !m_wait_ReadInfo)
                {
                    UpdateProgress(endPercentage);
                    return;
                }
                UpdateProgress((int)value);
            }
        }

        /// <summary>
        /// Returns the first line collected for the ls, which is the listed path, or an empty
        /// string when the command fails or prints nothing.
        /// </summary>
        private string FindLogFileName()
        {
            string ret = "";
            List<string> result = new List<string>();
            if (m_targetConnector.SendCommand("ls /home/and/tmp/ANDDSP_info*", ref result))
            {
                if (result.Count > 0)
                    ret = result[0];
            }

            return ret;
        }

        /// <summary>
        /// Returns an empty string on success. The reachability check, the connection and the
        /// switch to root are tried in that order, and any failure returns str_ConnectionFailed. A
        /// new connector replaces m_targetConnector on each call.
        /// </summary>
        private string InitSetting(eManagementFunc func)
        {
            if (!TargetConnector.TargetCheck(m_ipAddress))
                return Properties.Resources.str_ConnectionFailed;

            m_targetConnector = new TargetConnector();
            if (!m_targetConnector.Connect(m_ipAddress))
                return Properties.Resources.str_ConnectionFailed;

            if (!m_targetConnector.ChangeUser_root())
                return Properties.Resources.str_ConnectionFailed;

            List<string> targetTypeList = new List<string>();
            targetTypeList.Add(k_SystemType[m_targetType]);
            if (m_targetType == "VS2000")
                targetTypeList.Add(k_SystemType["AD5445"]);
            else if (m_targetType == "AD5445")
                targetTypeList.Add(k_SystemType["VS2000"]);

            return "";
        }

        /// <summary>
        /// Runs enetcfg on the target and returns true when any output line contains m_ipAddress as
        /// a substring, so an address that is the start of a longer listed one also matches.
        /// </summary>
        bool CheckIPAddressMatched()
        {
            List<string> ret = new List<string>();

            m_targetConnector.SendCommand("enetcfg -r -i 2>/dev/null", ref ret);
            foreach (string str in ret)
            {
                if (str.IndexOf(m_ipAddress) >= 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true both in the normal OS and when either command fails; callers tell these
        /// apart by error, which is empty only after both commands succeed.
        /// </summary>
        bool CheckNormalOS(eManagementFunc func, string scriptFile, ref string error)
        {
            UpdateProgress(k_FuncName[func] + Properties.Resources.str_FuncCheckNormalMode, Properties.Resources.str_DontTurnOff2, 10);

            if (!m_targetConnector.SendCommand("cd " + m_path_target_tmpfs))
            {
                error = k_FuncName[func] + Properties.Resources.str_FuncFailed;
                return true;    // 既にメンテナンス起動中などの状態
            }
            if (!m_targetConnector.SendCommand("sh " + QuoteShellArgument(scriptFile) + " check-normal"))
            {
                error = k_FuncName[func] + Properties.Resources.str_FuncFailed;
                return true;    // 既にメンテナンス起動中などの状態
            }
            error = "";
            if (IsResultExit0())
                return true;    // 通常OS中

            return false;       // メンテナンスOS中
        }

        /// <summary>
        /// Unlike CheckNormalOS, a failed command here returns false, the same answer as being in
        /// the normal OS.
        /// </summary>
        bool CheckUpdateOS(eManagementFunc func, string scriptFile)
        {
            if (!m_targetConnector.SendCommand("cd " + m_path_target_tmpfs))
                return false;
            if (!m_targetConnector.SendCommand("sh " + QuoteShellArgument(scriptFile) + " check-update"))
                return false;
            if (IsResultExit0())
                return true;    // 更新OS中

            return false;       // 通常OS中
        }

        /// <summary>
        /// Sends boot-update, drops the session, waits 10 s, then waits up to 120000 ms for the
        /// target to answer and reconnects as root on the same connector; progress moves from 15 to
        /// 30.
        /// </summary>
        bool RebootUpdateOS(eManagementFunc func, string scriptFile)
        {
            UpdateProgress(k_FuncName[func] + Properties.Resources.str_FuncWaitMaintenanceMode, Properties.Resources.str_DontTurnOff2, 15);

            m_targetConnector.SendCommand("sh " + QuoteShellArgument(scriptFile) + " boot-update", 300000);
            m_targetConnector.Disconnect();

            Thread.Sleep(10000);
            UpdateProgress(30);
            if (!TargetConnector.TargetCheck(m_ipAddress, 120000))
                return false;
            if (!m_targetConnector.Connect(m_ipAddress))
                return false;
            if (!m_targetConnector.ChangeUser_root())
                return false;

            return true;
        }

        /// <summary>
        /// Does not reconnect after the reboot; it only waits for the target to answer again before
        /// it reports success at 100 percent.
        /// </summary>
        bool RebootNormalOS(eManagementFunc func, string scriptFile)
        {
            UpdateProgress(k_FuncName[func] + Properties.Resources.str_FuncWaitNormalMode, Properties.Resources.str_DontTurnOff2, 80);

            m_targetConnector.SendCommand("sh " + QuoteShellArgument(scriptFile) + " boot-normal", 300000);
            m_targetConnector.Disconnect();
            Thread.Sleep(10000);
            if (!TargetConnector.TargetCheck(m_ipAddress, 120000))
                return false;

            UpdateProgress(k_FuncName[func] + Properties.Resources.str_FuncSuccess, 100);

            return true;
        }

        /// <summary>
        /// Fetches result.txt from the tmpfs folder and checks only its first line: a line
        /// containing exit 0 gives true, while an empty file, a failed fetch or any exception gives
        /// false.
        /// </summary>
        bool IsResultExit0()
        {
            try
            {
                string resultTxtPath = m_targetConnector.GetFile(m_path_target_tmpfs + "result.txt", true);
                if (resultTxtPath == "")
                    return false;
                using (StreamReader rd = new StreamReader(resultTxtPath, Encoding.UTF8))
                {
                    if (rd.Peek() >= 0)
                    {
                        string exitLine = rd.ReadLine();
                        if (exitLine.IndexOf("exit 0") >= 0)
                            return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// These overloads need the worker from SetupProgressBar, since ReportProgress throws
        /// InvalidOperationException unless WorkerReportsProgress is true. The messages travel as a
        /// two-item list that backgroundWorker_ProgressChanged reads.
        /// </summary>
        private void UpdateProgress(string message1, string message2, int percentage)
        {
            List<string> messages = new List<string>() { message1, message2 };
            m_backgroundWorker.ReportProgress(percentage, messages);
        }
        /// <summary>
        /// The second line is blanked so that an earlier notice does not stay on screen.
        /// </summary>
        private void UpdateProgress(string message1, int percentage)
        {
            List<string> messages = new List<string>() { message1, "" };
            m_backgroundWorker.ReportProgress(percentage, messages);
        }
        /// <summary>
        /// A null user state moves only the bar and leaves both message lines as they were.
        /// </summary>
        private void UpdateProgress(int percentage)
        {
            object userState = null;
            m_backgroundWorker.ReportProgress(percentage, userState);
        }

        /// <summary>
        /// Treats any non-null state as a list of at least two strings, which is what the
        /// UpdateProgress overloads build.
        /// </summary>
        void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                List<string> messages = (List<string>)e.UserState;
                m_progressDialog.Message1 = messages[0];
                m_progressDialog.Message2 = messages[1];
            }
            m_progressDialog.ProgressValue = e.ProgressPercentage;
        }

        /// <summary>
        /// Handles the Update worker's string: a non-empty string is shown as a message, an empty
        /// one shows nothing, and cleanup follows in both cases.
        /// </summary>
        void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string result = (string)e.Result;
            if (result != "")
                MessageBoxEx.Show(this, result, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            BackGroundWorkerComplete();
        }

        /// <summary>
        /// On a successful collect, suggests the target's file name and lets the user pick a local
        /// path; the fetch must happen here, before BackGroundWorkerComplete disconnects.
        /// Cancelling the save dialog shows no message and leaves m_endSaveInfo false.
        /// </summary>
        void backgroundWorker_SaveInfo_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string fileName = "";
            SaveInfoCompletedArgs args = (SaveInfoCompletedArgs)e.Result;
            string result = args.errorMessage;
            if (args.success)
            {
                string defaultInfoName = args.fileName;

                // For VS2000 the suggested name replaces DSP with _HELIOS, so ANDDSP_info… becomes
                // AND_HELIOS_info…, while the remote path keeps the original name.
                if (m_targetType == "VS2000")
                    defaultInfoName = defaultInfoName.Replace("DSP", "_HELIOS");

                if (GetSaveFilePath("Specification of a TargetInfo file", "text files|*.txt", defaultInfoName, out fileName))
                {
                    // TargetInfo取得
                    m_targetConnector.GetFile(fileName, "/home/and/tmp/" + args.fileName, true);
                    MessageBoxEx.Show(this, result, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    m_endSaveInfo = true;
                }
                else
                    m_endSaveInfo = false;
            }
            else
            {
                MessageBoxEx.Show(this, result, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                m_endSaveInfo = false;
            }

            BackGroundWorkerComplete();
        }

        /// <summary>
        /// Runs last in both completion handlers: clears the wait cursor, disconnects when a
        /// connector exists, and closes the dialog, which ends ShowDialog in DoProcess. The
        /// connector is null until an InitSetting call gets past the reachability check.
        /// </summary>
        private void BackGroundWorkerComplete()
        {
            Application.UseWaitCursor = false;
            if (m_targetConnector != null)
                m_targetConnector.Disconnect();
            m_progressDialog.Close();
            m_progressDialog = null;
        }
    }
}
