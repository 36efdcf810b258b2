/*
 * Keeps a CAN message monitor's settings, saves and loads them as a comma-separated config file in
 * the model folder, and manages the list of CANDB archives sent to a target. PostInitialize must
 * run first, since it sets the project and IO folder paths the loaders combine with. Initialize
 * then loads the config, starts polling the RDB index parameter, creates the transfer object and
 * loads the selected archive. The loader, poller, windows and transfer callbacks share the list
 * arrays, entry count and current index. GetProperty and SetProperty expose the settings;
 * PreTerminate stops the poller and releases the window and transfer object.
 */
using System;
using NordaTec.TcNgi.Components.ModelAccessor;
using TorveVia.Interface;

using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using TorveVia.Interface.Common;
using System.Text;
using System.Collections.Generic;
using TorveVia.Interface.Enum.Log;
using System.Reflection;
using System.Drawing;
using System.Threading;

namespace BrariVan
{
    public class CANDBCommander
    {
        #region Constant
        /// <summary>
        /// Each key is the first comma-separated field of one config line. SaveCANMonitorConfig
        /// writes these exact strings and LoadCANMonitorConfig switches on them, so changing one
        /// makes lines in existing files fall to the default branch, where a key that is not an
        /// integer is ignored.
        /// </summary>
        private const string propLineKey_CangeCANDB = "CangeCANDB";
        private const string propLineKey_ListSetting = "ListSetting";
        private const string propLineKey_MsgIDDispSetting = "MsgIDDispSetting";
        private const string propLineKey_DispAttrSetting = "DispAttrSetting";
        private const string propLineKey_SWLabeLSetting = "SWLabelSetting";
        private const string propLineKey_MainWindowState = "MainWindowState";
        private const string propLineKey_IndexParam = "IndexParam";
        private const string propLineKey_PanelTitle = "PanelTitle";


        /// <summary>
        /// IDs for the GetProperty and SetProperty switches. Not every ID has a case in both: an ID
        /// without a case returns null from GetProperty and shows the invalid-argument message in
        /// SetProperty. Members before CDPID_CANdbParam take 1 to 28 in declaration order, so
        /// inserting one there renumbers the members up to CDPID_CANDBtempPath.
        /// </summary>
        public enum eCANDBPropID : int
        {
            CDPID_IsModified = 1,
            CDPID_ControlType,           //Contorol type should be needed.
            CDPID_SignalTitleLabel,
            CDPID_SignalValueTitle,
            CDPID_ManualTitle,
            CDPID_SwitchTitle,
            //
            CDPID_Deci,
            CDPID_Interval,
            CDPID_ZeroPadding,
            CDPID_ZeroPaddingDigits,
            CDPID_DecimalPlaces,
            CDPID_SwitchSignalLabel,
            CDPID_SwitchManualLabel,
            CDPID_SwitchSignalRawLabel,
            CDPID_SwitchManualRawLabel,
            CDPID_TargetIndex,
            CDPID_IPAddress,
            CDPID_IOProjectPath,
            CDPID_ModelName,
            CDPID_UseReset,
            CDPID_IndexParamName,
            CDPID_MsgIDHex,
            CDPID_BinFileName,
            CDPID_SelectCANDBIndex,
            CDPID_TargetNameText,                                     
            CDPID_PanelTitle,                                         
            CDPID_DefaultPath,                                        
            CDPID_CANDBtempPath,

            /// <summary>
            /// The explicit 31 leaves 29 and 30 unassigned; the members after it take 32 to 40 in
            /// order, so CDPID_SetErrLog is 40.
            /// </summary>
            CDPID_CANdbParam = 31,
            CDPID_MdlExeMode,
            CDPID_MainWindowLocation,
            CDPID_MainWindowSize,
            CDPID_MainWindowState,
            CDPID_MdlInterval,
            CDPID_SetParamEnable,
            CDPID_SplitterDistance,
            CDPID_ProjectPath,
            CDPID_SetErrLog,
        }
        #endregion

        #region private field
        /// <summary>
        /// Set true by SetProperty when a tracked setting actually changes; each case compares with
        /// != first, so writing the same value leaves it as it is. Read through get_IsModified or
        /// CDPID_IsModified.
        /// </summary>
        private bool m_isModified;
        private ILog m_log = null;
        private MainThread m_mainThread = null;
        /// <summary>
        /// Only ModeEnum.Run makes CreateMainWindow build a window and CreateCANDBFileTransfer
        /// create the transfer object; in other modes both fields stay null.
        /// </summary>
        private ModeEnum m_mode = ModeEnum.Setting;


        private string m_TargetNameText = "";
        /// <summary>
        /// Saved as the second field of the CangeCANDB line and read back with int.Parse;
        /// GetMdlInterval treats values below 1 as no interval.
        /// </summary>
        private int m_targetIndex = 0;
        /// <summary>
        /// The display settings below keep booleans and numbers as text because they are written to
        /// and read from the config file verbatim; these initial values stay in force when the file
        /// lacks a line or the line has too few fields.
        /// </summary>
        private string m_ControlType = "1";
        private string m_SignalTitleLabel = "Signal Label";
        private string m_SignalValueTitle = "Signal Value";
        private string m_ManualTitle = "Manual";
        private string m_SwitchTitle = "Switch";
        private string m_ModelName = "";
        private bool m_MsgIDHex = true;
        private string m_Deci = "true";
        private string m_Interval = "100";
        private string m_ZeroPadding = "False";
        private string m_ZeroPaddingDigits = "8";
        private string m_DecimalPlaces = "2";
        private string m_SwitchSignalLabel = "Signal";
        private string m_SwitchManualLabel = "Manual";
        private string m_SwitchSignalRawLabel = "Signal [1|0]";
        private string m_SwitchManualRawLabel = "Manual [1|0]";
        /// <summary>
        /// Parsed with bool.Parse when a transfer starts, so it must hold text such as "True" or
        /// "False" in any letter case.
        /// </summary>
        private string m_UseReset = "False";
        /// <summary>
        /// Name of the RDB parameter whose value selects the CANDB entry; CreateIndexTimer opens
        /// its handles from this name, and CheckParamName overwrites it as a side effect.
        /// </summary>
        private string m_IndexParamName = "";
        private string m_PanelTitle = "CAN Message Monitor";
        /// <summary>
        /// Set to the file of list entry 0 whenever the list is built, including any quotes added
        /// because of spaces.
        /// </summary>
        private string m_DefaultPath = "";
        /// <summary>
        /// Replaced in PostInitialize only when the configured remote server text parses as an IP
        /// address; a host name leaves 0.0.0.0.
        /// </summary>
        private System.Net.IPAddress m_ipAddress = System.Net.IPAddress.Parse("0.0.0.0");
        /// <summary>
        /// Folder of the IO configuration file; stays empty when Path.GetDirectoryName throws
        /// IOException in PostInitialize.
        /// </summary>
        private string m_ioProjPath = string.Empty;
        /// <summary>
        /// Location, size, window state and splitter distance are persisted together on the
        /// MainWindowState line, in that order.
        /// </summary>
        private Point m_mainLocation = new Point(0, 0);
        private Size m_mainSize = new Size(800, 500);
        private FormWindowState mainWindowState;
        /// <summary>
        /// Sampling interval in milliseconds: seconds times 1000, truncated by the int cast, so
        /// 0.01 s gives 10 and 0.0015 s gives 1.
        /// </summary>
        private int m_mdlInterval;
        /// <summary>
        /// Kept as text and written as the optional seventh field of the MainWindowState line; set
        /// to empty when a loaded line has only six fields.
        /// </summary>
        private string m_splitterDistance = "";
        
        /// <summary>
        /// Base folder for the config file and the CANDB file lookups; set in PostInitialize or
        /// through CDPID_ProjectPath, and needed before LoadCANMonitorConfig or
        /// SaveCANMonitorConfig run.
        /// </summary>
        private string m_projectPath;

        /// <summary>
        /// True only while Initialize runs, from before the config load until after the first CANDB
        /// load.
        /// </summary>
        internal bool IsInitializing { get; set; }

        /// <summary>
        /// Quoted path of the CANMonitorTemp folder under the IO folder, built at the end of
        /// LoadCANMonitorConfig; the quotes are stripped again before it goes to the signal-info
        /// comparison.
        /// </summary>
        private string m_CANDBtempPath;
        /// <summary>
        /// Number of list entries; the name loops and the poller's range check use this count
        /// rather than the array length.
        /// </summary>
        private int m_CANDBCount;
        /// <summary>
        /// Parallel arrays: the name and file at the same position describe one CANDB entry, and
        /// position 0 is the default entry. A file entry containing a space may be stored wrapped
        /// in double quotes.
        /// </summary>
        private string[] m_CANDBListName;
        private string[] m_CANDBListFile;
        /// <summary>
        /// Model folder plus "IO"; searched recursively for *.tar.gz archives.
        /// </summary>
        private string m_CANDBDefFolderPath;
        private const string k_defaultCANDBName = "(default)";
        public const string k_canMoniDefFileName = "CANMonitor.config";
        private const string k_canMoniTempFolderName = "CANMonitorTemp";
        //CAN(D)B Helpファイル
        private string m_stCurrentDir = System.Reflection.Assembly.GetExecutingAssembly().Location;
        private string m_DllName = "CANDBLibrary.dll";
        private string m_HelpFile = "CANDBLibrary.htm";

        //パラメータ取得有効化フラグ
        private bool setParamEnable = true;
        //CANDB配列のインデックス取得用RDBハンドル
        private int m_candbIndexHandleRead = -1;
        /// <summary>
        /// Both handles stay -1 until CreateIndexTimer obtains them: the read handle on the
        /// parameter's "dEU" item and the write handle on its "Pending dEU" item. The read and
        /// write helpers test for values above -1, so without handles the RDB calls are skipped.
        /// </summary>
        private int m_candbIndexHandleWrite = -1;
        //インデックスポーリング用タイマー
        private System.Threading.Timer m_indexTimer; 
        //現在のCANDB配列のインデックス
        private int m_candbIndex = -1;
        
        /// <summary>
        /// Built only in Run mode by CreateMainWindow and released by CloseMainWindow, which also
        /// sets it back to null.
        /// </summary>
        private MainWindow m_mainWindow;
        /// <summary>
        /// Built by CreatePropertyFrm; ShowPropertyFrm disposes it once the dialog has closed.
        /// </summary>
        private PropertyForm m_propForm;
        /// <summary>
        /// Exists only in Run mode; PreTerminate detaches its three handlers, disposes it with the
        /// model name and sets it to null.
        /// </summary>
        private CANDBFileTransfer m_CANDBFileTransfer;
        /// <summary>
        /// Copied from the IO-configuration flag in PostInitialize; ExecuteCmdAsync and
        /// ShowPropertyFrm show a warning and stop when it is false.
        /// </summary>
        private bool m_UseIOConfig;

        /// <summary>
        /// The logger is null after Terminate, so each use of it in this class goes through ?. and
        /// is skipped then.
        /// </summary>
        internal ILog Log
        {
            get
            {
                return m_log;
            }
        }

        /// <summary>
        /// When set, CreateMainWindow leaves the window's CANDB selection untouched, and
        /// ExecuteCmdAsync shows an information message after showing the window and then clears
        /// the flag, so the message appears once each time the flag is set.
        /// </summary>
        internal bool IsTransferSkippedExecutingAndMultiCANDB { get; set; }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Returns the array itself, not a copy, so element writes by a caller change this object's
        /// list.
        /// </summary>
        internal string[] CANDBListName
        {
            get
            {
                return m_CANDBListName;
            }
        }


        /// <summary>
        /// Only stores its arguments; files, RDB handles and windows are touched later by
        /// PostInitialize and Initialize.
        /// </summary>
        public CANDBCommander(ILog log, MainThread mainThread, ModeEnum mode) 
        {
            this.m_log = log;
            this.m_mainThread = mainThread;
            this.m_mode = mode;
        }

        /// <summary>
        /// Overwrites the config file (append is false) with eight fixed setting lines, then one
        /// line per row of the property form's CANDB grid. Fields are joined with commas without
        /// quoting, so a comma inside a value adds a field: a signal title "A,B" loads as
        /// SignalTitleLabel "A" and SignalValueTitle "B", and each later title takes its
        /// predecessor's text.
        /// </summary>
        public void SaveCANMonitorConfig()
        {

            using (StreamWriter sw = new StreamWriter(System.IO.Path.Combine(m_projectPath, k_canMoniDefFileName), false, System.Text.Encoding.GetEncoding("utf-8")))
            {
                string strLine = string.Empty;
                // GetProperty supplies "False" for a null reset flag. Line order does not matter
                // to the loader, which matches each line by its key.
                strLine = propLineKey_IndexParam + "," +  GetProperty(eCANDBPropID.CDPID_UseReset).ToString() + "," + GetProperty(eCANDBPropID.CDPID_IndexParamName).ToString();
                sw.WriteLine(strLine);
                strLine = propLineKey_CangeCANDB + "," + m_targetIndex.ToString() + "," + m_ModelName;
                sw.WriteLine(strLine);

                strLine = propLineKey_ListSetting + "," + m_ControlType.ToString() + "," + m_SignalTitleLabel + "," + m_SignalValueTitle + "," + m_ManualTitle + "," + m_SwitchTitle;
                sw.WriteLine(strLine);
                strLine = propLineKey_MsgIDDispSetting + "," + m_MsgIDHex.ToString();
                sw.WriteLine(strLine);
                strLine = propLineKey_DispAttrSetting + "," + m_Deci + "," + m_Interval + "," + m_ZeroPadding.ToString() + "," + m_ZeroPaddingDigits + "," + m_DecimalPlaces.ToString();
                sw.WriteLine(strLine);
                strLine = propLineKey_SWLabeLSetting + "," + m_SwitchSignalLabel + "," + m_SwitchManualLabel + "," + m_SwitchSignalRawLabel + "," + m_SwitchManualRawLabel;
                sw.WriteLine(strLine);
                // Fields are X, Y, width, height, window-state name and splitter distance; the
                // loader needs at least six fields and treats the seventh as optional.
                strLine = propLineKey_MainWindowState + "," + m_mainLocation.X.ToString() + "," + m_mainLocation.Y.ToString() + "," + m_mainSize.Width.ToString() + "," + m_mainSize.Height.ToString() + "," + mainWindowState.ToString() + "," + m_splitterDistance.ToString();
                sw.WriteLine(strLine);
                strLine = propLineKey_PanelTitle + "," + m_PanelTitle;
                sw.WriteLine(strLine);
                
                    // Runs inside ShowPropertyFrm after an OK and before the form is disposed, so
                    // the grid is still readable. The last grid column is left out and null cells
                    // become empty fields; the loader keeps such a row only when its first cell
                    // parses as an integer.
                    for (int i = 0; i < m_propForm.dataGridView1.Rows.Count; i++)
                    {
                        List<string> lineData = new List<string>();
                        for (int j = 0; j < m_propForm.dataGridView1.Columns.Count - 1; j++)
                        {
                            if (m_propForm.dataGridView1[j, i].Value != null)
                                lineData.Add(m_propForm.dataGridView1[j, i].Value.ToString());
                            else
                                lineData.Add("");
                        }
                        string[] arrline = lineData.ToArray();
                        strLine = string.Join(",", arrline);
                        sw.WriteLine(strLine);
                    }
                
            }
        }

        #endregion

        #region Interface Methods

        /// <summary>Start the model command execution process. </summary>
        /// <returns>char</returns>
        public int ExecuteCmdAsync()
        {

        // Every path returns 0, including the early returns and the case where an exception was
        // caught and logged.
        int result = 0;

            m_log?.LogMessage(LogLevel.DEBUG, string.Format("Call {0}", System.Reflection.MethodBase.GetCurrentMethod().Name), false); // for debug

            // Without IO configuration no window is opened; the warning is the only effect.
            if (!m_UseIOConfig)
            {
                MessageBox.Show(Properties.Resources.Msg_ProjectIsNotUseIOConfigurator, Properties.Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return 0;
            }

            try
            {
            
                // A live modeless window is reused: shown if hidden and brought to the front. A
                // modal one is closed and rebuilt, and a missing or disposed one is rebuilt below.
                if (m_mainWindow != null && !m_mainWindow.IsDisposed)
                {
                    if (!m_mainWindow.Modal)
                    {
                        if (!m_mainWindow.Visible)
                        {
                            m_mainWindow.Show();
                        }
                        MainForm.ActivateForm(m_mainWindow);

                        return 0;
                    }
                    else
                    {
                        CloseMainWindow();
                    }
                }

                // CreateMainWindow builds the window only in Run mode and fills its list and
                // selection before it is shown.
                CreateMainWindow();

                m_mainWindow.Show();
                MainForm.ActivateForm(m_mainWindow);
                if (IsTransferSkippedExecutingAndMultiCANDB)
                {
                    MessageBox.Show(
                        Properties.Resources.Msg_NotSupportedInitLoadSwitchCANDB,
                        Properties.Resources.CANDBLibrary,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    IsTransferSkippedExecutingAndMultiCANDB = false;
                }

            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.ERROR, string.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message), false);
            }

            return result;
        }

        /// <summary>Reference enable of Help file.</summary>
        /// <returns>char</returns>
        public bool HelpFileEnable
        {
            get
            {
                // The file is checked on every read, so the result follows the file system. An
                // assembly at C:\x\CANDBLibrary.dll gives C:\x\CANDBLibrary.htm; Replace changes
                // every occurrence of the DLL name in the path, folder names included.
                if (File.Exists(""
                    + m_stCurrentDir.Replace(m_DllName, m_HelpFile)))
                {
                    return true;
                }
                else
                {
                    return false;

                }
            }
        }

        /// <summary>Short description of the method.</summary>
        /// <returns>char</returns>
        public string HelpFilePath
        {
            get
            {
                // Evaluates HelpFileEnable again, so reading this getter while the help file is
                // missing throws.
                if (HelpFileEnable)
                {
                    return "" + m_stCurrentDir.Replace(m_DllName, m_HelpFile);
                }
                else
                {
                    throw new Exception("The method or operation is not implemented.");
                }
            }
        }

        /// <summary>Post initialization process.</summary>
        /// <returns>char</returns>
        public bool PostInitialize()
        {
            // Returns false without a main thread, or when neither the config file nor any archive
            // is found; then CANMessageMonitorEnable keeps its previous value and the mode-change
            // handler is not attached.
            if (m_mainThread != null)
            {
                m_projectPath = m_mainThread.Config.LocalModelFolderPath;
                // The IO subfolder of the model folder holds the CANDB archives and, later, the
                // CANMonitorTemp folder.
                m_CANDBDefFolderPath = Path.Combine(m_projectPath, "IO");
                try
                {
                    m_ioProjPath = Path.GetDirectoryName(m_mainThread.Config.IOConfigFilePath);
                }
                catch (IOException)
                {
                }

                m_UseIOConfig = m_mainThread.Config.IOConfigEnable;
                m_mdlInterval = (int)(m_mainThread.Config.SamplingInterval * 1000);
                System.Net.IPAddress ip;
                if (System.Net.IPAddress.TryParse(m_mainThread.Config.RemoteServer, out ip))
                {
                    m_ipAddress = ip;
                }
                string canDefFilePath = Path.Combine(m_projectPath, k_canMoniDefFileName);
                // GetFilesMostDeep returns null only when the IO folder is missing, and only then
                // is the model folder's top level searched. An existing IO folder with no archives
                // gives an empty array, and the model folder is not consulted.
                string[] CANDBbinFiles = GetFilesMostDeep(m_CANDBDefFolderPath, "*.tar.gz");
                if (CANDBbinFiles == null)
                {
                    CANDBbinFiles = Directory.GetFiles(m_projectPath, "*.tar.gz", SearchOption.TopDirectoryOnly);
                }
                // The mode-change handler is attached only on this path; PreTerminate removes it.
                if (File.Exists(canDefFilePath) || CANDBbinFiles.Length > 0)
                {
                    CANMessageMonitorEnable = true;
                    m_mainThread.ModelExecModeChanged += new EventHandler(mdlExeModeCallBack_NotifyEvent);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            
            return true;
        }

        public void CreatePropertyFrm()
        {
            // The form receives this object so it can read and write settings back.
            // SaveCANMonitorConfig and CheckParamName use the form without a null check, while the
            // loader skips it when it is null.
            m_propForm = new PropertyForm();
            m_propForm.PostInitialize(this);
        }

        /// <summary>Pre-Termination process.</summary>
        public void PreTerminate()
        {
            // The index timer stops first, so no tick pushes an index into a window or transfer
            // object that is being released. Handlers are removed with new delegate instances,
            // which works because delegates compare equal when target and method match.
            m_log?.LogMessage(LogLevel.INFO, string.Format(Properties.Resources.Msg_StartMethod, System.Reflection.MethodBase.GetCurrentMethod().Name), false);

            CloseIndexTimer();
            if (m_mainWindow != null)
            {
                CloseMainWindow();
            }

            if (m_CANDBFileTransfer != null)
            {
                m_CANDBFileTransfer.CANDBFileTransferred -= new EventHandler(m_CANDBFileTransfer_CANDBFileTransferred);
                m_CANDBFileTransfer.CANDBFileTransferring -= new EventHandler(m_CANDBFileTransfer_CANDBFileTransferring);
                m_CANDBFileTransfer.CallBackNotifyEvent -= new System.EventHandler(m_CANDBFileTransfer_CallBackNotifyEvent);
                // Dispose is given the current model name, which CreateCANDBFileTransfer also
                // passed to GetCANDBFileTransfer.
                m_CANDBFileTransfer.Dispose(m_ModelName);
                m_CANDBFileTransfer = null;
            }

            if (m_mainThread != null)
            {
                m_mainThread.ModelExecModeChanged -= new EventHandler(mdlExeModeCallBack_NotifyEvent);
            }

            m_log?.LogMessage(LogLevel.INFO, string.Format(Properties.Resources.Msg_EndMethod, System.Reflection.MethodBase.GetCurrentMethod().Name), false);
        }

        /// <summary>Termination process.</summary>
        public void Terminate()
        {
            // Runs the full PreTerminate cleanup, then drops the main thread and logger;
            // afterwards GetProperty reports ExecMode.UM for the execution mode and SetProperty
            // ignores mode and error-log requests.
            PreTerminate();
            m_mainThread = null;
            m_log = null;
        }

        /// <summary>
        /// This sets a value that indicates to which the file reference property form can be referred.
        /// </summary>
        /// <returns>bool</returns>
        public bool PropertyFrmEnable
        {
            get
            {

                return true;
            }
        }

        /// <summary>
        /// This sets a value that indicates to which the CAN message monitor property form can be referred.
        /// </summary>
        /// <returns>bool</returns>
        public bool CANMessageMonitorEnable { get; set; }


        /// <summary>
        /// This indicates the contents of the  configuration file.
        /// </summary>
        /// <returns>bool</returns>
        public bool LoadCANMonitorConfig()
        {
            // Returns true only when the config file exists and is read without an exception.
            // Without the file, the list may still be built from an archive below, but the result
            // stays false, which Initialize logs as missing configuration. An exception, such as a
            // failed int.Parse, bool.Parse or Enum.Parse on a setting line, jumps to the catch:
            // later lines are not read, the list arrays keep their old contents, the temp path is
            // not rebuilt and false is returned.
            bool result = false;
            try
            {
                string filePath = System.IO.Path.Combine(m_projectPath, k_canMoniDefFileName);
                if (File.Exists(filePath))
                {
                    bool isSetDefaultCANDB = false;
                    using (StreamReader sr = new StreamReader(filePath, System.Text.Encoding.GetEncoding("utf-8")))
                    {
                        string line = null;
                        string[] splitLine = null;
                        List<string> cseldbStrList = new List<string>();
                        while ((line = sr.ReadLine()) != null)
                        {
                            // No quoting is understood: a line is cut at every comma, and an empty
                            // line yields one empty key that falls to the default branch and is
                            // ignored.
                            splitLine = line.Split(',');

                            int index = 0;
                            string key = splitLine[0];
                            switch (key)
                            {
                                case propLineKey_CangeCANDB:
                                    // Needs at least three fields, so a line without the model
                                    // name field is ignored.
                                    if (splitLine.Length > 2)
                                    {
                                        m_targetIndex = int.Parse(splitLine[1]);
                                        if (splitLine.Length >= 3)
                                        {
                                            m_ModelName = splitLine[2];
                                        }
                                        else
                                        {
                                            m_ModelName = "";
                                        }

                                    }
                                    break;
                                // A line with fewer than six fields is skipped whole, keeping
                                // every current title.
                                case propLineKey_ListSetting:
                                    if (splitLine.Length > 5)
                                    {
                                        m_ControlType = splitLine[1];
                                        m_SignalTitleLabel = splitLine[2];
                                        m_SignalValueTitle = splitLine[3];
                                        m_ManualTitle = splitLine[4];
                                        m_SwitchTitle = splitLine[5];
                                    }
                                    break;
                                case propLineKey_MsgIDDispSetting:
                                    if (splitLine.Length > 1)
                                    {
                                        // bool.Parse ignores letter case, so both "True" from
                                        // bool.ToString and "true" are accepted.
                                        m_MsgIDHex = bool.Parse(splitLine[1]);
                                    }
                                    break;
                                case propLineKey_DispAttrSetting:
                                    if (splitLine.Length > 5)
                                    {
                                        m_Deci = splitLine[1];
                                        m_Interval = splitLine[2];
                                        m_ZeroPadding = splitLine[3];
                                        m_ZeroPaddingDigits = splitLine[4];
                                        m_DecimalPlaces = splitLine[5];
                                    }
                                    break;
                                case propLineKey_SWLabeLSetting:
                                    if (splitLine.Length > 4)
                                    {
                                        m_SwitchSignalLabel = splitLine[1];
                                        m_SwitchManualLabel = splitLine[2];
                                        m_SwitchSignalRawLabel = splitLine[3];
                                        m_SwitchManualRawLabel = splitLine[4];
                                    }
                                    break;
                                // The state is parsed by name, matching what
                                // FormWindowState.ToString wrote, for example "Maximized".
                                case propLineKey_MainWindowState:
                                    if (splitLine.Length > 5)
                                    {
                                        m_mainLocation.X = Int32.Parse(splitLine[1]);
                                        m_mainLocation.Y = Int32.Parse(splitLine[2]);
                                        m_mainSize.Width = Int32.Parse(splitLine[3]);
                                        m_mainSize.Height = Int32.Parse(splitLine[4]);
                                        mainWindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), splitLine[5]);
                                        if (splitLine.Length > 6)
                                        {
                                            m_splitterDistance = splitLine[6];
                                        }
                                        else
                                        {
                                            m_splitterDistance = string.Empty;
                                        }
                                    }
                                    break;
                                case propLineKey_IndexParam:
                                    if (splitLine.Length > 2)
                                    {
                                        m_UseReset = splitLine[1];
                                        m_IndexParamName = splitLine[2];
                                    }
                                    break;
                                case propLineKey_PanelTitle:
                                    if (splitLine.Length > 1)
                                    {
                                        m_PanelTitle = splitLine[1];
                                    }
                                    break;
                                // A line whose key parses as an integer is a CANDB list entry,
                                // kept as raw text for the sort below.
                                default:
                                    index = 0;
                                    if (int.TryParse(splitLine[0], out index))
                                    {
                                        // A "(default)" entry is kept only when it names a file.
                                        // "0,(default)," or "0,(default)" is dropped by the break,
                                        // which leaves the switch before the line is added, so the
                                        // archive scan below can supply a file.
                                        if (splitLine[1].Equals(k_defaultCANDBName, StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            if (splitLine.Length > 2 && !string.IsNullOrEmpty(splitLine[2]))
                                            {
                                                //Defalut setting does have valid file name in setting file.
                                                isSetDefaultCANDB = true;
                                            }
                                            else
                                            {
                                                //Defalut setting is old version
                                                //No option and no set any file in setting file.
                                                //this case is set default later.
                                                break;
                                            }
                                        }
                                        cseldbStrList.Add(line);
                                    }
                                    break;
                            }
                        }
                        // Only when no default entry with a file was read is the IO folder
                        // searched; the first archive found is added as "0,(default),name" if that
                        // file name exists directly in the IO folder or in the model folder. An
                        // archive found only in a subfolder of IO therefore adds nothing.
                        if (!isSetDefaultCANDB
                            && !string.IsNullOrEmpty(m_CANDBDefFolderPath))
                        {
                            //no default setting and exist Toc.gz file in CANMonitor.config folder
                            string[] cANDBbinFiles = GetFilesMostDeep(m_CANDBDefFolderPath, "*.tar.gz");
                            if (cANDBbinFiles != null && cANDBbinFiles.Length > 0)
                            {
                                string fileName = System.IO.Path.GetFileName(cANDBbinFiles[0]);
                                string csiProjPath = m_projectPath.Replace("\"", "");
                                if (File.Exists(Path.Combine(csiProjPath, "IO", fileName))
                                    || File.Exists(Path.Combine(csiProjPath, fileName)))
                                {
                                    cseldbStrList.Add(string.Format("{0},{1},{2}", 0, k_defaultCANDBName, fileName));
                                }
                            }
                        }
                        // Guarantees at least one entry: a default with an empty file name.
                        if (cseldbStrList.Count == 0)
                        {
                            cseldbStrList.Add(string.Format("{0},{1},", 0, k_defaultCANDBName));
                        }

                        //変更前の設定情報の数値が飛んでいたりするため、ここでソートし、以降は連番で処理する
                        cseldbStrList.Sort();
                        // The grid is cleared before InitCANDBList refills it; both steps are
                        // skipped when no property form exists.
                        m_propForm?.dataGridView1.Rows.Clear();
                        // The list was sorted as whole strings, not by number, so positions follow
                        // text order: entries keyed 0, 2 and 10 end up at positions 0, 1 and 2 as
                        // 0, 10, 2. The numeric key itself is not kept.
                        m_CANDBListName = new string[cseldbStrList.Count];
                        m_CANDBListFile = new string[cseldbStrList.Count];
                        for (int i = 0; i < cseldbStrList.Count; i++)
                        {
                            string[] sTmp = cseldbStrList[i].Split(',');
                            // An entry with fewer than three fields leaves null name and file
                            // slots but is still counted in m_CANDBCount.
                            if (sTmp.Length > 2)
                            {
                                m_CANDBListName[i] = sTmp[1];
                                string specifiedCANDBName = sTmp[2];
                                // A file name with a space after its first character and no quote
                                // yet is wrapped in quotes, so my can.tar.gz becomes "my
                                // can.tar.gz"; a name starting with a space is not wrapped, since
                                // IndexOf then returns 0.
                                if (specifiedCANDBName.IndexOf(" ") > 0 && (specifiedCANDBName.IndexOf("\"") < 0))
                                {
                                    specifiedCANDBName = "\"" + specifiedCANDBName + "\"";
                                }
                                m_CANDBListFile[i] = specifiedCANDBName;
                                if (i == 0)
                                {
                                    m_DefaultPath = specifiedCANDBName;
                                }
                                // The form gets the file name with quotes removed; the arrays keep
                                // the quoted form.
                                m_propForm?.InitCANDBList(i, m_CANDBListName[i], specifiedCANDBName.Replace("\"", ""));
                            }
                        }
                        m_CANDBCount = cseldbStrList.Count;
                    }
                    result = true;
                }
                else if (m_CANDBDefFolderPath != string.Empty)
                {
                    string[] cANDBbinFiles = GetFilesMostDeep(m_CANDBDefFolderPath, "*.tar.gz");
                    if (cANDBbinFiles == null)
                    {
                        cANDBbinFiles = Directory.GetFiles(m_projectPath, "*.tar.gz", SearchOption.TopDirectoryOnly);
                    }
                    // Array.Resize creates or trims each array to exactly one slot; when no
                    // archive is found, slot 0 keeps its previous value, or null for a new array,
                    // and m_CANDBCount is unchanged.
                    System.Array.Resize(ref m_CANDBListName, 1);
                    System.Array.Resize(ref m_CANDBListFile, 1);

                    if (cANDBbinFiles.Length > 0)
                    {
                        string fileName = Path.GetFileName(cANDBbinFiles[0]);
                        m_CANDBListName[0] = k_defaultCANDBName;
                        string csiProjPath = m_projectPath.Replace("\"", "");
                        // The file name, without folder, is recorded when it exists in the IO
                        // folder or in the model folder; otherwise the entry gets an empty file
                        // name. Each of the three branches sets the count to 1.
                        if (File.Exists(Path.Combine(csiProjPath, "IO", fileName)))
                        {
                            m_CANDBListFile[0] = fileName;
                            m_propForm?.InitCANDBList(0, m_CANDBListName[0], fileName);
                            m_DefaultPath = fileName;
                            m_CANDBCount = 1;
                        }
                        else if (File.Exists(Path.Combine(csiProjPath, fileName)))
                        {
                            m_CANDBListFile[0] = fileName;
                            m_propForm?.InitCANDBList(0, m_CANDBListName[0], fileName);
                            m_DefaultPath = fileName;
                            m_CANDBCount = 1;
                        }
                        else
                        {
                            m_CANDBListFile[0] = string.Empty;
                            m_propForm?.InitCANDBList(0, m_CANDBListName[0], string.Empty);
                            m_DefaultPath = string.Empty;
                            m_CANDBCount = 1;
                        }


                    }
                }
                // Quotes are removed from the IO folder path before combining, so the result has
                // one pair of quotes around the whole path, such as "C:\p\IO\CANMonitorTemp" for a
                // model folder at C:\p.
                m_CANDBtempPath = "\"" + Path.Combine(m_CANDBDefFolderPath.Replace("\"", ""), k_canMoniTempFolderName) + "\"";
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.ERROR, string.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message), false);
            }
            return result;
        }

        /// <summary>
        /// Opens two handles on the index parameter, one for reading and one for writing. The
        /// poller starts only when both are obtained, after the current value is read so the first
        /// tick has a baseline to compare with. The timer fires at once (due time 0) and then every
        /// PollingIntervalMs on a thread-pool thread.
        /// </summary>
        private void CreateIndexTimer()
        {
            short errorCompoNum = -1;

            int result = RDBAccess.GetHandle(m_IndexParamName, "dEU", ref m_candbIndexHandleRead, ref errorCompoNum);
            result = RDBAccess.GetHandle(m_IndexParamName, "Pending dEU", ref m_candbIndexHandleWrite, ref errorCompoNum);

            if ((m_candbIndexHandleRead != -1) && (m_candbIndexHandleWrite != -1))
            {
                m_candbIndex = GetCANDBIndexFromRDB();
                m_indexTimer = new System.Threading.Timer(m_indexTimer_Tick);
                m_indexTimer.Change(0, m_mainThread.Config.PollingIntervalMs);
            }

        }

        /// <summary>
        /// Change(-1, -1) stops further ticks before Dispose; a tick already running can still
        /// finish. Setting the field to null makes a second call do nothing.
        /// </summary>
        public void CloseIndexTimer()
        {
            if (m_indexTimer != null)
            {
                m_indexTimer.Change(-1, -1);
                m_indexTimer.Dispose();
                m_indexTimer = null;
            }
        }

        private void m_indexTimer_Tick(Object args)
        {
            UpdataCANDBIndex();
        }

        /// <summary>
        /// Accepts an RDB index only from 0 to m_CANDBCount - 1. A changed valid value becomes
        /// current and goes to the window if one exists, otherwise to the transfer object. An
        /// out-of-range value, including -1 when there is no read handle, is overwritten with the
        /// current index: with three entries, current 1 and a read of 5, 1 is written back.
        /// </summary>
        private void UpdataCANDBIndex()
        {
            int index = -1;

            if (m_candbIndexHandleRead > -1)
                index = GetCANDBIndexFromRDB();

            if (index < m_CANDBCount && index > -1)
            {
                if (m_candbIndex != index)
                {
                    m_candbIndex = index;
                    if (m_mainWindow != null)
                    {
                        m_mainWindow.SelectCANDBIndex = m_candbIndex;
                    }
                    else if (m_CANDBFileTransfer != null)
                    {
                        m_CANDBFileTransfer.ChangeCANDBIndex(m_candbIndex);
                    }
                }
            }
            else
            {
                SetCANDBIndexToRDB(m_candbIndex);
            }
        }

        /// <summary>
        /// The RDB value is a double; the int cast truncates toward zero, so 2.9 gives 2. Without a
        /// read handle the result is -1.
        /// </summary>
        private int GetCANDBIndexFromRDB()
        {
            double index = -1;

            if (m_candbIndexHandleRead > -1)
            {
                RDBAccess.Read(m_candbIndexHandleRead, ref index);
            }
            return (int)index;
        }

        /// <summary>
        /// Writes through the "Pending dEU" handle and does nothing when that handle is missing.
        /// </summary>
        private void SetCANDBIndexToRDB(int index)
        {
            if (m_candbIndexHandleWrite > -1)
            {

                double dIndex = index;

                RDBAccess.RDBWriteDouble(m_candbIndexHandleWrite, dIndex);
            }
        }

        /// <summary>
        /// Fills the property form with the model name (module file name without extension), the IP
        /// address and the model folder, pushes the current display settings, runs the dialog and,
        /// on OK, copies the values back through SetProperty and saves the config file. Without IO
        /// configuration it warns and returns before the dialog.
        /// </summary>
        public void ShowPropertyFrm()
        {
            //Get IO configure file path and parameters from project setting.
            bool bIOConfigure = false;

            m_propForm.AddModelName(Path.GetFileNameWithoutExtension(m_mainThread.Config.RTModuleName));
            m_propForm.AddIPAddress(m_ipAddress.ToString());
            if (m_UseIOConfig)
            {
                m_propForm.AddIOProjectPath(m_projectPath);
                bIOConfigure = true;
            }
            else
            {
                m_propForm.AddIOProjectPath("");
            }

            //IO Configure not use, show error message
            if (!bIOConfigure)
            {
                MessageBox.Show(Properties.Resources.Msg_SettingUseIOConfigurator, Properties.Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //Send current parameter to prepertyForm.
            m_propForm.ControlType = GetProperty(eCANDBPropID.CDPID_ControlType).ToString();
            m_propForm.SignalTitleLabel = GetProperty(eCANDBPropID.CDPID_SignalTitleLabel).ToString();
            m_propForm.SignalValueTitle = GetProperty(eCANDBPropID.CDPID_SignalValueTitle).ToString();
            m_propForm.ManualTitle = GetProperty(eCANDBPropID.CDPID_ManualTitle).ToString();
            m_propForm.SwitchTitle = GetProperty(eCANDBPropID.CDPID_SwitchTitle).ToString();

            // GetProperty returns the flag boxed, hence the cast; the string getters above replace
            // a null field with a fallback first, so ToString does not meet null.
            m_propForm.MsgIDHex = (bool)GetProperty(eCANDBPropID.CDPID_MsgIDHex);
            m_propForm.Deci = GetProperty(eCANDBPropID.CDPID_Deci).ToString();
            m_propForm.Interval = GetProperty(eCANDBPropID.CDPID_Interval).ToString();
            m_propForm.ZeroPadding = GetProperty(eCANDBPropID.CDPID_ZeroPadding).ToString();
            m_propForm.ZeroPaddingDigits = GetProperty(eCANDBPropID.CDPID_ZeroPaddingDigits).ToString();
            m_propForm.DecimalPlaces = GetProperty(eCANDBPropID.CDPID_DecimalPlaces).ToString();

            m_propForm.SignalValueLabel = GetProperty(eCANDBPropID.CDPID_SwitchSignalLabel).ToString();
            m_propForm.CANManualDataLabel = GetProperty(eCANDBPropID.CDPID_SwitchManualLabel).ToString();
            m_propForm.CANSignal = GetProperty(eCANDBPropID.CDPID_SwitchSignalRawLabel).ToString();
            m_propForm.CANManualData = GetProperty(eCANDBPropID.CDPID_SwitchManualRawLabel).ToString();

            m_propForm.PanelTitle = GetProperty(eCANDBPropID.CDPID_PanelTitle).ToString();

            //Model is changed, set target index to 0.
            if (m_propForm.ModelName != m_ModelName && m_ModelName != "")
            {
                // When a model name was saved and the form reports a different one, the target is
                // reset to "0"; with no saved name the target is left alone.
                m_propForm.TargetName = "0";
            }
            m_propForm.UseReset = GetProperty(eCANDBPropID.CDPID_UseReset).ToString();
            m_propForm.IndexParamNameText = GetProperty(eCANDBPropID.CDPID_IndexParamName).ToString();

            //Specified parameter existence chaeck
            CheckParamName(m_propForm.IndexParamNameText);

            m_propForm.CANDBDefFilePath = m_CANDBDefFolderPath;

            //Show propertyFrom
            if (m_propForm.ShowDialog() == DialogResult.OK)
            {
                //Send PropertyForm's parameter to CANDBCommander and then save this.
                SetProperty(eCANDBPropID.CDPID_TargetIndex, int.Parse(m_propForm.TargetName));
                // Target name text and model name are stored without marking the settings
                // modified.
                SetProperty(eCANDBPropID.CDPID_TargetNameText, m_propForm.TargetNameText);
                SetProperty(eCANDBPropID.CDPID_ModelName, m_propForm.ModelName);


                SetProperty(eCANDBPropID.CDPID_ControlType, m_propForm.ControlType);
                SetProperty(eCANDBPropID.CDPID_SignalTitleLabel, m_propForm.SignalTitleLabel);
                SetProperty(eCANDBPropID.CDPID_SignalValueTitle, m_propForm.SignalValueTitle);
                SetProperty(eCANDBPropID.CDPID_ManualTitle, m_propForm.ManualTitle);
                SetProperty(eCANDBPropID.CDPID_SwitchTitle, m_propForm.SwitchTitle);


                SetProperty(eCANDBPropID.CDPID_MsgIDHex, m_propForm.MsgIDHex);

                SetProperty(eCANDBPropID.CDPID_Deci, m_propForm.Deci);
                SetProperty(eCANDBPropID.CDPID_Interval, m_propForm.Interval);
                SetProperty(eCANDBPropID.CDPID_ZeroPadding, m_propForm.ZeroPadding);
                SetProperty(eCANDBPropID.CDPID_ZeroPaddingDigits, m_propForm.ZeroPaddingDigits);
                SetProperty(eCANDBPropID.CDPID_DecimalPlaces, m_propForm.DecimalPlaces);

                SetProperty(eCANDBPropID.CDPID_SwitchSignalLabel, m_propForm.SignalValueLabel);
                SetProperty(eCANDBPropID.CDPID_SwitchManualLabel, m_propForm.CANManualDataLabel);
                SetProperty(eCANDBPropID.CDPID_SwitchSignalRawLabel, m_propForm.CANSignal);
                SetProperty(eCANDBPropID.CDPID_SwitchManualRawLabel, m_propForm.CANManualData);

                SetProperty(eCANDBPropID.CDPID_UseReset, m_propForm.UseReset);
                SetProperty(eCANDBPropID.CDPID_IndexParamName, m_propForm.IndexParamNameText);

                
                SetProperty(eCANDBPropID.CDPID_PanelTitle, m_propForm.PanelTitle);


                // The file is written on every OK, whether or not m_isModified changed.
                SaveCANMonitorConfig();
            }
            // The form is disposed after both OK and Cancel.
            m_propForm.Dispose();
        }


        /// <summary>Set the property.</summary>
        /// <returns>object</returns>
        public bool get_IsModified()
        {

            return m_isModified;
        }


        /// <summary>Set the property.</summary>
        /// <returns>object</returns>
        public void set_IsModified(ref bool __p1)
        {
            // The ref parameter is only read; the caller's variable is not changed.
            m_isModified = __p1;
        }

        /// <summary>Set the property.</summary>
        /// <param name="in_ePID">parameter.</param>
        /// <param name="in_rvProperty">parameter.</param>
        public void SetProperty(eCANDBPropID in_ePID, object in_rvProperty)
        {
            try
            {
                // Each case casts the value to its expected type; a mismatch, or null for a bool,
                // int or struct case, throws and is logged by the catch, leaving the setting
                // unchanged. Strings compare by value, so only a real change sets m_isModified.
                switch (in_ePID)
                {
                    case eCANDBPropID.CDPID_IsModified:
                        m_isModified = (bool)in_rvProperty;
                        break;

                    case eCANDBPropID.CDPID_ControlType:
                        if (m_ControlType != (string)in_rvProperty)
                        {
                            m_ControlType = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_SignalTitleLabel:

                        if (m_SignalTitleLabel != (string)in_rvProperty)
                        {
                            m_SignalTitleLabel = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_SignalValueTitle:

                        if (m_SignalValueTitle != (string)in_rvProperty)
                        {
                            m_SignalValueTitle = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_ManualTitle:

                        if (m_ManualTitle != (string)in_rvProperty)
                        {
                            m_ManualTitle = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_SwitchTitle:

                        if (m_SwitchTitle != (string)in_rvProperty)
                        {
                            m_SwitchTitle = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_MsgIDHex:

                        if (m_MsgIDHex != (bool)in_rvProperty)
                        {
                            m_MsgIDHex = (bool)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_Deci:

                        if (m_Deci != (string)in_rvProperty)
                        {
                            m_Deci = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_DecimalPlaces:

                        if (m_DecimalPlaces != (string)in_rvProperty)
                        {
                            m_DecimalPlaces = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_Interval:

                        if (m_Interval != (string)in_rvProperty)
                        {
                            m_Interval = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_ZeroPadding:

                        if (m_ZeroPadding != (string)in_rvProperty)
                        {
                            m_ZeroPadding = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_ZeroPaddingDigits:

                        if (m_ZeroPaddingDigits != (string)in_rvProperty)
                        {
                            m_ZeroPaddingDigits = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_SwitchSignalLabel:

                        if (m_SwitchSignalLabel != (string)in_rvProperty)
                        {
                            m_SwitchSignalLabel = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_SwitchManualLabel:

                        if (m_SwitchManualLabel != (string)in_rvProperty)
                        {
                            m_SwitchManualLabel = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_SwitchSignalRawLabel:

                        if (m_SwitchSignalRawLabel != (string)in_rvProperty)
                        {
                            m_SwitchSignalRawLabel = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_SwitchManualRawLabel:

                        if (m_SwitchManualRawLabel != (string)in_rvProperty)
                        {
                            m_SwitchManualRawLabel = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_TargetIndex:

                        if (m_targetIndex != (int)in_rvProperty)
                        {
                            m_targetIndex = (int)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    // This case, and the model name, default path, temp path and parameter-enable
                    // cases, store a change without setting m_isModified.
                    case eCANDBPropID.CDPID_TargetNameText:
                        if (m_TargetNameText != (string)in_rvProperty)
                        {
                            m_TargetNameText = (string)in_rvProperty;
                        }
                        break;

                    case eCANDBPropID.CDPID_ModelName:

                        if (m_ModelName != (string)in_rvProperty)
                        {
                            m_ModelName = (string)in_rvProperty;
                        }
                        break;
                    // Forwards a list or a single parameter to the model; a value of any other
                    // type is ignored without a message.
                    case eCANDBPropID.CDPID_CANdbParam:

                        if (in_rvProperty is List<SimModelParam>)
                        {
                            SetSimModelParam((List<SimModelParam>)in_rvProperty);
                        }
                        else if (in_rvProperty is SimModelParam)
                        {
                            SetSimModelParam((SimModelParam)in_rvProperty);
                        }
                        break;
                    // Point and Size are structs held in fields, so X, Y, Width and Height are
                    // updated in place; each coordinate is compared on its own.
                    case eCANDBPropID.CDPID_MainWindowLocation:
                        {
                            Point point = (Point)in_rvProperty;
                            if (m_mainLocation.X != point.X)
                            {
                                m_mainLocation.X = point.X;
                                m_isModified = true;
                            }
                            if (m_mainLocation.Y != point.Y)
                            {
                                m_mainLocation.Y = point.Y;
                                m_isModified = true;
                            }
                        }
                        break;
                    case eCANDBPropID.CDPID_MainWindowSize:
                        {
                            Size size = (Size)in_rvProperty;
                            if (m_mainSize.Width != size.Width)
                            {
                                m_mainSize.Width = size.Width;
                                m_isModified = true;
                            }
                            if (m_mainSize.Height != size.Height)
                            {
                                m_mainSize.Height = size.Height;
                                m_isModified = true;
                            }
                        }
                        break;

                    case eCANDBPropID.CDPID_MainWindowState:

                        if (mainWindowState != (FormWindowState)in_rvProperty)
                        {
                            mainWindowState = (FormWindowState)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_UseReset:

                        if (m_UseReset != (string)in_rvProperty)
                        {
                            m_UseReset = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_IndexParamName:

                        if (m_IndexParamName != (string)in_rvProperty)
                        {
                            m_IndexParamName = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    // Stores the index without a range check and writes it through the RDB write
                    // handle; the poller later checks whatever value the parameter holds.
                    case eCANDBPropID.CDPID_SelectCANDBIndex:
                        m_candbIndex = (int)in_rvProperty;
                        SetCANDBIndexToRDB(m_candbIndex);
                        break;

                    case eCANDBPropID.CDPID_PanelTitle:

                        if (m_PanelTitle != (string)in_rvProperty)
                        {
                            m_PanelTitle = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;

                    case eCANDBPropID.CDPID_DefaultPath:

                        if (m_DefaultPath != (string)in_rvProperty)
                        {
                            m_DefaultPath = (string)in_rvProperty;
                        }
                        break;

                    case eCANDBPropID.CDPID_CANDBtempPath:

                        if (m_CANDBtempPath != (string)in_rvProperty)
                        {
                            m_CANDBtempPath = (string)in_rvProperty;
                        }
                        break;
                    case eCANDBPropID.CDPID_SetParamEnable:
                        if (setParamEnable != (bool)in_rvProperty)
                        {
                            setParamEnable = (bool)in_rvProperty;
                        }
                        break;
                    case eCANDBPropID.CDPID_SplitterDistance:
                        if (m_splitterDistance != (string)in_rvProperty)
                        {
                            m_splitterDistance = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;
                    // Changing the project path here does not recompute the IO folder or temp
                    // path, which PostInitialize and the loader derived from it.
                    case eCANDBPropID.CDPID_ProjectPath:
                        if (m_projectPath != (string)in_rvProperty)
                        {
                            m_projectPath = (string)in_rvProperty;
                            m_isModified = true;
                        }
                        break;
                    // Internal Use begin 
                    case eCANDBPropID.CDPID_MdlExeMode:
                        if (m_mainThread != null)
                        {
                            m_mainThread.SetExecuteMode((ExecMode)in_rvProperty);
                        }
                        break;

                    // Logs the value's text as an error only while a main thread is set.
                    case eCANDBPropID.CDPID_SetErrLog:
                        if (m_mainThread != null)
                        {
                            m_log?.LogMessage(LogLevel.ERROR, in_rvProperty.ToString(), false);
                        }
                        break;

                    // Internal Use end
                    default:
                        // IDs with no case here, such as CDPID_IPAddress, CDPID_IOProjectPath and
                        // CDPID_MdlInterval, show the invalid-argument message.
                        MessageBox.Show(Properties.Resources.WARN_INVALID_ARGUMENT, Properties.Resources.CANDBLibrary);
                        break;
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.ERROR, string.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message), false);
            }
        }



        /// <summary>Get the property.</summary>
        /// <param name="in_ePID">parameter.</param>
        /// <returns>object</returns>
        public object GetProperty(eCANDBPropID in_ePID)
        {
            try
            {
                // Returns boxed values; IDs with no case, such as CDPID_BinFileName, return null,
                // as does any exception. String getters replace a null field with a fallback and
                // store it, and some fallbacks differ from the initial values: ControlType becomes
                // "0" though it starts as "1", and ZeroPadding becomes "true" though it starts as
                // "False".
                switch (in_ePID)
                {
                    case eCANDBPropID.CDPID_IsModified:
                        return m_isModified;

                    case eCANDBPropID.CDPID_ControlType:
                        if (m_ControlType == null)
                        {
                            m_ControlType = "0";
                        }
                        return m_ControlType;

                    case eCANDBPropID.CDPID_SignalTitleLabel:
                        if (m_SignalTitleLabel == null)
                        {
                            m_SignalTitleLabel = "";
                        }
                        return m_SignalTitleLabel;

                    case eCANDBPropID.CDPID_SignalValueTitle:
                        if (m_SignalValueTitle == null)
                        {
                            m_SignalValueTitle = "";
                        }
                        return m_SignalValueTitle;

                    case eCANDBPropID.CDPID_ManualTitle:
                        if (m_ManualTitle == null)
                        {
                            m_ManualTitle = "";
                        }
                        return m_ManualTitle;

                    case eCANDBPropID.CDPID_SwitchTitle:
                        if (m_SwitchTitle == null)
                        {
                            m_SwitchTitle = "";
                        }
                        return m_SwitchTitle;
                    case eCANDBPropID.CDPID_MsgIDHex:
                        return m_MsgIDHex;
                    case eCANDBPropID.CDPID_Deci:
                        if (m_Deci == null)
                        {
                            m_Deci = "true";
                        }
                        return m_Deci;
                    case eCANDBPropID.CDPID_Interval:
                        if (m_Interval == null)
                        {
                            m_Interval = "";
                        }
                        return m_Interval;

                    case eCANDBPropID.CDPID_ZeroPadding:
                        if (m_ZeroPadding == null)
                        {
                            m_ZeroPadding = "true";
                        }
                        return m_ZeroPadding;

                    case eCANDBPropID.CDPID_ZeroPaddingDigits:
                        if (m_ZeroPaddingDigits == null)
                        {
                            m_ZeroPaddingDigits = "0";
                        }
                        return m_ZeroPaddingDigits;

                    case eCANDBPropID.CDPID_DecimalPlaces:
                        if (m_DecimalPlaces == null)
                        {
                            m_DecimalPlaces = "0";
                        }
                        return m_DecimalPlaces;

                    case eCANDBPropID.CDPID_SwitchSignalLabel:
                        if (m_SwitchSignalLabel == null)
                        {
                            m_SwitchSignalLabel = "";
                        }
                        return m_SwitchSignalLabel;

                    case eCANDBPropID.CDPID_SwitchManualLabel:
                        if (m_SwitchManualLabel == null)
                        {
                            m_SwitchManualLabel = "";
                        }
                        return m_SwitchManualLabel;

                    case eCANDBPropID.CDPID_SwitchSignalRawLabel:
                        if (m_SwitchSignalRawLabel == null)
                        {
                            m_SwitchSignalRawLabel = "";
                        }
                        return m_SwitchSignalRawLabel;

                    case eCANDBPropID.CDPID_SwitchManualRawLabel:
                        if (m_SwitchManualRawLabel == null)
                        {
                            m_SwitchManualRawLabel = "";
                        }
                        return m_SwitchManualRawLabel;

                    case eCANDBPropID.CDPID_TargetIndex:

                        return m_targetIndex;

                    case eCANDBPropID.CDPID_TargetNameText:

                        return m_TargetNameText;

                    case eCANDBPropID.CDPID_ModelName:

                        return m_ModelName;

                    case eCANDBPropID.CDPID_UseReset:

                        if (m_UseReset == null)
                        {
                            m_UseReset = "False";
                        }
                        return m_UseReset;

                    case eCANDBPropID.CDPID_IndexParamName:

                        return m_IndexParamName;
                    case eCANDBPropID.CDPID_SelectCANDBIndex:
                        return m_candbIndex;

                    case eCANDBPropID.CDPID_PanelTitle:
                        return m_PanelTitle;

                    case eCANDBPropID.CDPID_DefaultPath:

                        return m_DefaultPath;
                    case eCANDBPropID.CDPID_CANDBtempPath:

                        return m_CANDBtempPath;

                    case eCANDBPropID.CDPID_IPAddress:
                        return m_ipAddress;
                    case eCANDBPropID.CDPID_IOProjectPath:
                        return m_ioProjPath;
                    // Internal Use Begin
                    case eCANDBPropID.CDPID_MdlExeMode:
                        // After Terminate, or before a main thread is given, ExecMode.UM is
                        // reported.
                        if (m_mainThread != null)
                        {
                            return m_mainThread.ModelExecMode;
                        }
                        else
                        {
                            return ExecMode.UM;
                        }
                    case eCANDBPropID.CDPID_MainWindowLocation:
                        return m_mainLocation;
                    case eCANDBPropID.CDPID_MainWindowSize:
                        return m_mainSize;
                    case eCANDBPropID.CDPID_MainWindowState:
                        return mainWindowState;
                    case eCANDBPropID.CDPID_MdlInterval:
                        return m_mdlInterval;
                    case eCANDBPropID.CDPID_SetParamEnable:
                        return setParamEnable;
                    case eCANDBPropID.CDPID_SplitterDistance:
                        return m_splitterDistance;
                    case eCANDBPropID.CDPID_ProjectPath:
                        return m_projectPath;
                    // Internal Use End                
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.ERROR, string.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message), false);
                return null;
            }
        }

        /// <summary>
        /// Forwards to the transfer object, which exists only in Run mode between Initialize and
        /// PreTerminate.
        /// </summary>
        internal void ShowMessageBox(string text, string caption)
        {
            m_CANDBFileTransfer.ShowMessageBox(text, caption);
        }
        #endregion



        #region Internal Methods


        /// <summary>
        /// Builds a 1-based two-column object array: row r holds the r-th parameter's index in
        /// column 1 and its value in column 2. Two parameters give bounds 1..2 by 1..2, with the
        /// second value at (2, 2).
        /// </summary>
        private void SetSimModelParam(List<SimModelParam> simModelParamList)
        {
            int max_cnt = simModelParamList.Count;
            Array varIn;

            varIn = Array.CreateInstance(typeof(object), new int[] { max_cnt, 2 },
                                                     new int[] { 1, 1 });
            for (int cnt = 0; cnt < max_cnt; cnt++)
            {
                SimModelParam simParam = simModelParamList[cnt];
                varIn.SetValue(simParam.Index, cnt + 1, 1);
                varIn.SetValue(simParam.Value, cnt + 1, 2);
            }
            m_mainThread.SetModelParam(varIn);

        }

        /// <summary>
        /// Same layout with one row: the index at (1, 1) and the value at (1, 2).
        /// </summary>
        private void SetSimModelParam(SimModelParam simModelParam)
        {

            Array varIn;

            varIn = Array.CreateInstance(typeof(object), new int[] { 1, 2 },
                                                     new int[] { 1, 1 });
            varIn.SetValue(simModelParam.Index, 1, 1);
            varIn.SetValue(simModelParam.Value, 1, 2);

            m_mainThread.SetModelParam(varIn);


        }

        /// <summary>
        /// Leaves 0 when the target index is below 1; otherwise converts the sampling interval from
        /// seconds to milliseconds, so 0.02 s gives 20.
        /// </summary>
        private void GetMdlInterval()
        {
            m_mdlInterval = 0;

            if (m_targetIndex < 1)
            {
                return;
            }

            m_mdlInterval = (int)(m_mainThread.Config.SamplingInterval * 1000);
        }

        /// <summary>
        /// Order matters: the config load sets the index parameter name the poller needs, the
        /// poller reads the current RDB index that picks the entry to load, and the transfer object
        /// must exist before the load hands it the file. Returns the load result, -1 on failure. A
        /// missing config only logs an informational message and loading continues with defaults.
        /// </summary>
        public int Initialize()
        {
            IsInitializing = true;
            if (!LoadCANMonitorConfig())
            {
                m_log?.LogMessage(LogLevel.INFO, "There is no CAN Configuration file. CAN Monitor will work with default setting.", false);
            }

            //IOライブラリ処理、パラメータインデックスタイマー生成
            CreateIndexTimer();
            CreateCANDBFileTransfer();
            int iRtn = LoadCANDBFile();
            IsInitializing = false;
            return iRtn;
        }

        /// <summary>
        /// Returns -1 when no list exists. On a non-negative load result the chosen position
        /// becomes current and is written back to the index parameter.
        /// </summary>
        private int LoadCANDBFile()
        {
            int result = 0;
            if ((m_CANDBListName != null) && (m_CANDBListName.Length > 0))
            {
                int selectIndex = 0;

                // m_candbIndex above -1 comes from the index parameter read in CreateIndexTimer.
                // It is used only when it lies within the list; otherwise the default at 0 is used.
                if (m_candbIndex > -1 && m_candbIndex < m_CANDBListName.Length)
                {
                    selectIndex = m_candbIndex;
                }
                result = LoadCANDBFile(selectIndex, m_CANDBListName[selectIndex]);
                if (result > -1)
                {
                    m_candbIndex = selectIndex;
                    SetCANDBIndexToRDB(selectIndex);
                }
            }
            else
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// When the name at in_selectIndex differs from in_SelectText, the list is scanned by name
        /// and the last match wins: names (default), A, A with position 0 and text A resolve to 2.
        /// If nothing matches, in_selectIndex is kept.
        /// </summary>
        internal int LoadCANDBFile(int in_selectIndex, string in_SelectText)
        {
            int index = in_selectIndex;
            if (m_CANDBListName[in_selectIndex] != in_SelectText)
            {
                for (int i = 0; i < m_CANDBCount; i++)
                {
                    if (m_CANDBListName[i] == in_SelectText)
                    {
                        index = i;
                    }
                }
            }

            // A file name containing ".bin" anywhere is rejected with an error message.
            if (m_CANDBListFile[index].Contains(".bin"))
            {
                MessageBox.Show(in_SelectText + Properties.Resources.Msg_SetupOfFileWrong, Properties.Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }

            // A bare file name goes under the IO folder; a path starting with AD-XPRTS\ is placed
            // under the model folder's grandparent, so a model folder C:\a\b\c gives
            // C:\a\AD-XPRTS\...; any other path with a backslash is used as written.
            string fileName = m_CANDBListFile[index].Replace("\"", "");
            if (fileName.IndexOf("\\") < 0)
            {
                fileName = System.IO.Path.Combine(m_projectPath, "IO", fileName);
            }
            else if (fileName.StartsWith("AD-XPRTS\\"))
            {
                fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(m_projectPath)), fileName);
            }

            // Entry 0 is resolved the same way but without the AD-XPRTS\ rule; if it is not found
            // under IO it is looked for in the model folder, and at that point a missing selected
            // file stops the load with the missing-file message.
            string defaultFileName = m_CANDBListFile[0].Replace("\"", "");
            if (defaultFileName.IndexOf("\\") < 0)
            {
                defaultFileName = System.IO.Path.Combine(m_projectPath, "IO", defaultFileName);
            }
            if (!System.IO.File.Exists(defaultFileName))
            {
                defaultFileName = System.IO.Path.Combine(m_projectPath, m_CANDBListFile[0].Replace("\"", ""));
                if (!System.IO.File.Exists(fileName))
                {
                    MessageBox.Show(m_CANDBListName[index] + Properties.Resources.Msg_NoCANDBFile, Properties.Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return -1;
                }
            }
            // A selected file not found at its resolved path is tried once more directly under the
            // model folder before the load fails.
            if (!System.IO.File.Exists(fileName))
            {
                fileName = System.IO.Path.Combine(m_projectPath, m_CANDBListFile[index].Replace("\"", ""));
                if (!System.IO.File.Exists(fileName))
                {
                    MessageBox.Show(m_CANDBListName[index] + Properties.Resources.Msg_NoCANDBFile, Properties.Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return -1;
                }
            }

            // The selected archive must pass CANSigInfoCheck.Compare against the default one,
            // using the unquoted temp folder; otherwise switching is refused and -1 returned.
            if (!CANSigInfoCheck.Compare(defaultFileName, fileName, m_CANDBtempPath.Replace("\"", "")))
            {
                MessageBox.Show(Properties.Resources.Msg_CannotChangeCANDB, Properties.Resources.CANDBLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }

            // The transfer result becomes the return value, so a negative value from it counts as
            // failure in the parameterless overload.
            return m_CANDBFileTransfer.TransferCANDBFile(in_selectIndex);
        }

        public bool GetUseIOConfig()
        {
            return m_UseIOConfig;
        }

        /// <summary>
        /// Returns the IO configuration file's full path, not its folder, or an empty string when
        /// IO configuration is off.
        /// </summary>
        private string GetIOProjectPath()
        {
            if (m_mainThread.Config.IOConfigEnable)
            {
                return m_mainThread.Config.IOConfigFilePath;
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion

        #region Model Execution Mode Change CallBack method
        /// <summary>
        /// The event may arrive on a thread other than the window's; BeginInvoke queues the update
        /// on the UI thread without waiting, while a call already on that thread updates directly.
        /// Exceptions are logged, not rethrown.
        /// </summary>
        private void mdlExeModeCallBack_NotifyEvent(object sender, EventArgs args)
        {
            try
            {
                m_log?.LogMessage(LogLevel.DEBUG, string.Format(Properties.Resources.Msg_StartMethod, System.Reflection.MethodBase.GetCurrentMethod().Name), false);
                if (m_mainWindow != null)
                {
                    if (m_mainWindow.InvokeRequired)
                    {
                        m_mainWindow.BeginInvoke(
                               (MethodInvoker)delegate ()
                               {
                                   m_mainWindow.UpdateMdlExeMode();
                               }
                                       );

                    }
                    else
                    {
                        m_mainWindow.UpdateMdlExeMode();
                    }
                }
                m_log?.LogMessage(LogLevel.DEBUG, string.Format(Properties.Resources.Msg_EndMethod, System.Reflection.MethodBase.GetCurrentMethod().Name), false);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.ERROR, string.Format("Exception occurred in {0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message), false);
            }
        }
        #endregion

        /// <summary>
        /// Chooses the parameter field's color: gray when the name equals the NotSet resource text,
        /// or when GetHandle returns 0 and the channel type is neither "Virtual String" nor
        /// "Virtual String Array"; normal when GetHandle returns anything else or the type is one
        /// of those two. It also stores the name in m_IndexParamName and needs the property form to
        /// exist.
        /// </summary>
        public void CheckParamName(string indexParamName)
        {
            m_IndexParamName = indexParamName;

            bool isGrayColor = false;
            short compoNum = -1;
            int indexParamHandle = -1;

            if (indexParamName == Properties.Resources.NotSet)
            {
                isGrayColor = true;
            }
            else if (RDBAccess.GetHandle(indexParamName,
                 "dEU",
                 ref indexParamHandle,
                 ref compoNum) == 0)
            {
                string typeStr = "";

                typeStr = RDBAccess.GetChanType(RDBAccess.GetChannelType(indexParamName));
                if (typeStr != "Virtual String" && typeStr != "Virtual String Array")
                {
                    isGrayColor = true;

                }
                else
                {
                    isGrayColor = false;
                }
            }
            else
            {
                isGrayColor = false;
            }

            //Color change
            m_propForm.IndexParamNameColor(isGrayColor);
        }

        /// <summary>
        /// Collects matches at every depth, not only the deepest: the root folder's files first,
        /// then each subfolder's full result in GetDirectories order. Returns null only when the
        /// root folder is missing and an empty array when nothing matches, which callers treat
        /// differently.
        /// </summary>
        public static string[] GetFilesMostDeep(string stRootPath, string stPattern)
        {
            System.Collections.Specialized.StringCollection r = new System.Collections.Specialized.StringCollection();

            // Stop it if the top folder does not exist 
            if (!System.IO.Directory.Exists(stRootPath))
                return null;

            foreach (string stFile in System.IO.Directory.GetFiles(stRootPath, stPattern))
            {
                r.Add(stFile);
            }

            foreach (string stFolder in System.IO.Directory.GetDirectories(stRootPath))
            {
                string[] astFiles = GetFilesMostDeep(stFolder, stPattern);
                if (astFiles != null)
                    r.AddRange(astFiles);
                // Every files of the sub-folder is assigned to "r" repeatedly 
            }

            // Outputs the assigned values to arrays 
            string[] arrayReturn = new string[r.Count];
            r.CopyTo(arrayReturn, 0);
            return arrayReturn;
        }

        /// <summary>
        /// Ends the window's own work before closing and disposing it; the field is cleared so a
        /// second call does nothing.
        /// </summary>
        public void CloseMainWindow()
        {
            if (m_mainWindow != null)
            {

                m_mainWindow.Terminate();
                m_mainWindow.Close();
                m_mainWindow.Dispose();
                m_mainWindow = null;
            }
        }

        /// <summary>
        /// Outside Run mode nothing is built and true is returned. The transfer object's
        /// index-parameter flag is false while the list and selection are set up and true
        /// afterwards. A current index below 0, or at or beyond the entry count, selects entry 0;
        /// the selection is left unset when IsTransferSkippedExecutingAndMultiCANDB is true.
        /// </summary>
        public bool CreateMainWindow()
        {
            m_log?.LogMessage(LogLevel.DEBUG, string.Format("Call {0}", System.Reflection.MethodBase.GetCurrentMethod().Name), false); // for debug

            if (m_mode == ModeEnum.Run)
            {
                m_mainWindow = new MainWindow(this);
                if (!CANMessageMonitorEnable)
                {
                    return false;
                }

                for (int i = 0; i < m_CANDBCount; i++)
                {
                    m_mainWindow.InitCANDBList(m_CANDBListName[i]);
                }

                m_CANDBFileTransfer.TransferProperty.IsSetIndexParamOK = false;
                int selectCANDBIndex = m_candbIndex;
                if (!IsTransferSkippedExecutingAndMultiCANDB)
                {
                    if (selectCANDBIndex < 0)
                    {
                        m_mainWindow.SelectCANDBIndex = 0;
                    }
                    else if (selectCANDBIndex < m_CANDBCount)
                    {
                        m_mainWindow.SelectCANDBIndex = selectCANDBIndex;
                    }
                    else
                    {
                        m_mainWindow.SelectCANDBIndex = 0;
                    }
                }
                // The title is the panel title alone when there is no main thread or model core,
                // otherwise the panel title, " - " and the driver name.
                m_mainWindow.Text = m_mainThread == null || m_mainThread.ModelCore == null ? m_PanelTitle : m_PanelTitle + " - " + m_mainThread.Config.DriverName;
                m_CANDBFileTransfer.TransferProperty.IsSetIndexParamOK = true;
            }
            return true;
        }

        /// <summary>
        /// Run mode only: the transfer object is obtained for the current model name, and its three
        /// events are wired to the handlers below, which PreTerminate removes.
        /// </summary>
        private void CreateCANDBFileTransfer()
        {
            if (m_mode == ModeEnum.Run)
            {
                m_CANDBFileTransfer = CANDBFileTransfer.GetCANDBFileTransfer(m_ModelName, this);
                m_CANDBFileTransfer.CANDBFileTransferred += new EventHandler(m_CANDBFileTransfer_CANDBFileTransferred);
                m_CANDBFileTransfer.CANDBFileTransferring += new EventHandler(m_CANDBFileTransfer_CANDBFileTransferring);
                m_CANDBFileTransfer.CallBackNotifyEvent += new System.EventHandler(m_CANDBFileTransfer_CallBackNotifyEvent);
            }
        }

        /// <summary>
        /// The EventArgs is cast to CANDBFileTransferredEventArgs, so any other type throws here;
        /// its index becomes the window's selection when a window exists.
        /// </summary>
        private void m_CANDBFileTransfer_CANDBFileTransferred(object sender, EventArgs e)
        {
            CANDBFileTransferredEventArgs transferredEventArgs = (CANDBFileTransferredEventArgs)e;
            if (m_mainWindow != null)
            {
                m_mainWindow.SelectCANDBIndex = transferredEventArgs.Index;
            }
            m_log?.LogMessage(LogLevel.DEBUG, "Sent CANDB file to target. Index: " + transferredEventArgs.Index.ToString(), false); // for debug
        }

        /// <summary>
        /// Runs before each transfer and copies the current list, count, address, paths, model name
        /// and reset settings into TransferProperty, so the transfer uses the values current at
        /// that moment. bool.Parse on m_UseReset throws for text other than true or false in some
        /// letter case.
        /// </summary>
        private void m_CANDBFileTransfer_CANDBFileTransferring(object sender, EventArgs e)
        {
            string[] strArray = m_projectPath.Split('\\');
            string aadID = strArray[strArray.Length - 3];

            //取得先ユーザーフォルダ
            string userfolderpath = "/home/rtuser/rtmodule/";

            m_CANDBFileTransfer.TransferProperty.IPAddress = m_ipAddress;
            m_CANDBFileTransfer.TransferProperty.ProjectPath = m_projectPath;
            m_CANDBFileTransfer.TransferProperty.CANDBListFile = m_CANDBListFile;
            m_CANDBFileTransfer.TransferProperty.CANDBListName = m_CANDBListName;
            m_CANDBFileTransfer.TransferProperty.IsUseReset = bool.Parse(m_UseReset);
            m_CANDBFileTransfer.TransferProperty.IndexParamName = m_IndexParamName;
            m_CANDBFileTransfer.TransferProperty.CANDBCount = m_CANDBCount;
            // The target folder is a fixed string, not derived from the project path.
            m_CANDBFileTransfer.TransferProperty.TargetPath = userfolderpath;
            m_CANDBFileTransfer.TransferProperty.CANDBtempPath = m_CANDBtempPath;
            m_CANDBFileTransfer.TransferProperty.ModelName = m_ModelName;

        }

        /// <summary>
        /// Refreshes only the index parameter name; every other TransferProperty value keeps what
        /// the transferring handler last copied.
        /// </summary>
        private void m_CANDBFileTransfer_CallBackNotifyEvent(object sender, EventArgs e)
        {
            m_CANDBFileTransfer.TransferProperty.IndexParamName = m_IndexParamName;
        }


    }
}
