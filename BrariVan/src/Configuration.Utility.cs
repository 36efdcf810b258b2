/*
 * Reads one driver's settings from the drv and INI configuration into fields that read-only
 * properties expose, sorts connected mapping entries into lists by remote type, and offers static
 * helpers that stage a model and its IO configuration into a working folder. Initialize calls
 * LoadConfiguration, which runs the base class load first and reads the remaining keys only when
 * that returns true, using DriverName, ModuleID and ConfigDrvPath afterwards. UpdateModel calls
 * CheckConfig, then CompareIOFiles with RebuildIOConfig, CopyModelFiles,
 * GetSamplingIntervalFromInfo with DrvWrite, and CopyIOConfigFiles, in that order; a failed check,
 * rebuild or model copy ends it early. Most helpers return true for failure and false for success,
 * while CompareFiles returns true when files differ. The mapping lists grow with each LoadMapping
 * call until ClearMapping empties them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;

using TorveVia.Interface.Common;
using TorveVia.Interface.Enum;

using Model;

using static Model.Core;

namespace BrariVan
{
    public partial class Configuration
    {
        #region Fields (10)
        /// <summary>
        /// LoadConfiguration always assigns Sequential to _vxinDriveMode, so Parallel and Disable
        /// are not produced by the load.
        /// </summary>
        public enum VxinDriveModeEnum
        {
            // 並列実行
            Parallel = 0,
            // 直列実行
            Sequential = 1,
            // 無効
            Disable = 2
        }

        /// <summary>
        /// LoadConfiguration parses the INI SystemType text into this enum ignoring case and stores
        /// UNKOWN when the text matches no member.
        /// </summary>
        public enum SystemTypeEnum
        {
            UNKOWN = 0,
            IBS,
            RTX,
            RTX_DIST,
            VELBELIA_DIST,
        }
        /// <summary>
        /// Loaded from the INI key Support1kHz, with the current value as the default.
        /// </summary>
        private bool _hSThread; // スレッド打ち上げ方式
        /// <summary>
        /// Loaded from the INI key DataRedTimeStampSeconds; it stays false unless that key sets it.
        /// </summary>
        private bool _dataRedTimeStampSeconds;

        /// <summary>
        /// Set from DATALOG_DEFAULTDIRPATH, whose fallback is $DATADIR followed by a backslash when
        /// the drv file lacks the key.
        /// </summary>
        private string _defaultDataLogFolderPath = String.Empty;
        /// <summary>
        /// Set from DATALOG_DEFAULTHDRPATH, falling back to the literal text &lt;default&gt;.
        /// </summary>
        private string _defaultDataLogHeaderFilePath = String.Empty;
        private bool _debugMode = false;

        /// <summary>
        /// VxinリモートシステムのデバイスID
        /// </summary>
        private int _deviceId;



        /// <summary>
        /// Holds the RT_MODULE_PATH value after it passes through INIReadEx; the static helpers
        /// derive the sibling .c, .levt, .lio and .info paths from this path by swapping its
        /// extension or joining its folder with its base name.
        /// </summary>
        private string _rtModuleFilePath = "";
        /// <summary>
        /// Built by ConstructInfoFilePath at the end of a successful load, so it stays empty before
        /// that.
        /// </summary>
        private string _infoName = "";
        /// <summary>
        /// Both mailslot names come from DriverName during load: remote is the local mailslot
        /// prefix plus the driver name, and local appends Test, so driver D1 gives \\.\mailslot\D1
        /// and \\.\mailslot\D1Test.
        /// </summary>
        private string _mailslotNameRemote = "";
        private string _mailslotNameLocal = "";
        /// <summary>
        /// When true, UpdateModel writes the model's SampleTime into the drv file; it is loaded
        /// with Convert.ToBoolean, so APPLY_DEFAULT_INTERVAL text other than true or false makes
        /// the load throw.
        /// </summary>
        private bool _applyDefultInterval = true;

        /// <summary>
        /// Both names are read from the drv file with an empty fallback; only the alias name is
        /// then given a module-specific default in LoadConfiguration.
        /// </summary>
        private String _akaFileName = String.Empty;
        private String _aliasFileName = String.Empty;
        /// <summary>
        /// Raw RESERVED_NAME text; empty when the key is absent.
        /// </summary>
        private String _reservedChPrefix = String.Empty;

        /// <summary>
        /// Polling period in milliseconds; an absent key keeps the current value, but present text
        /// that is not an integer resets it to 10.
        /// </summary>
        private int _pollingIntervalMs = 10;
        private string _iOConfigFilePath = String.Empty;
        /// <summary>
        /// Starts at the built-in configurator path and is replaced by IOCONFIGEXEPATH;
        /// RebuildIOConfig fails without launching anything when no file exists at this path.
        /// </summary>
        private string _iOConfigExeFilePath = k_filePath_IOConfiguratorPath;

        /// <summary>
        /// The status channel names start empty and are taken verbatim from WATCHDOG, STATUS and
        /// EXECUTIONSTATUS.
        /// </summary>
        private String _watchdogChName = String.Empty;
        private String _statusChName = String.Empty;
        private String _executionStatusChName = String.Empty;

        /// <summary>
        /// Overwritten only when VELBELIA_FORCE_LOAD parses as a Boolean.
        /// </summary>
        private bool _forceLoad = false;

        private VxinDriveModeEnum _vxinDriveMode = VxinDriveModeEnum.Sequential;
        /// <summary>
        /// During load [MID] is replaced by ModuleID to form the fallback for STOPWATCHSERIES, so
        /// ModuleID M1 gives valM1StopwatchSeries.
        /// </summary>
        private const string k_defaultStopwatchChName = "val[MID]StopwatchSeries";
        /// <summary>
        /// stopwatch系benchチャンネル名
        /// </summary>
        private string _stopwatchChName = String.Empty;
        /// <summary>
        /// Gets the same [MID] substitution and serves as the fallback for FOLDERXFERSTATUS.
        /// </summary>
        private const string k_defaultFolderXferStatusChName = "flg[MID]FolderTransferStatus";
        /// <summary>
	    /// Folder ファイル転送状態ベンチチャンネル名
	    /// </summary>
	    private string _folderXferStatusChName = String.Empty;
        /// <summary>
	    /// サイレントオプションベンチチャンネル名
	    /// </summary>
	    private string _silentOptionChName = "flgSysSilentOption";


        /// <summary>
	    /// モデルイベントプロシージャ名の拡張子名
	    /// </summary>
	    private string _modelEventProc = String.Empty;

        private const double k_tH_MinInterval = 0.0000001; //100ns

        /// <summary>
		/// ADXProject用ﾌｫﾙﾀﾞ名各定義
		/// </summary>
		private const String k_folderName_ANDSysEnv = "ANDSysEnv";

        /// <summary>
        /// ファイルパス定義
        /// </summary>
        private const string k_filePath_IOConfiguratorPath = "C:\\AND\\ad-xprts\\ad5445\\tcngi\\IOConfigurator.exe";

        /// <summary>
        /// ファイル拡張子定義
        /// </summary>
        private const string k_fileExtension_C = ".c";
        /// <summary>
        /// GetSamplingIntervalFromInfo opens the file named by swapping the module's extension for
        /// this one, and CopyModelFiles deletes and copies every top-level *.info file.
        /// </summary>
        private const string k_fileExtension_INFO = ".info";
        private const string k_fileExtension_LEVT = ".levt";
        private const string k_fileExtension_LIO = ".lio";
        private const string k_fileExtension_RTMODULE = ".rtmodule";
        /// <summary>
        /// These are suffixes joined to a module base name rather than extensions, so module abc
        /// gives abc_sig_prm_access.c, abc.rtmodule-info and abc_Log.txt.
        /// </summary>
        private const string k_fileExtension_SIGPRMACCC = "_sig_prm_access.c";
        private const string k_fileExtension_RTInfo = ".rtmodule-info";
        private const string k_fileExtension_LogTXT = "_Log.txt";
        /// <summary>
        /// Used as a suffix for the device-info file that CopyIOConfigFiles copies into an IO
        /// folder and that UpdateModel then renames.
        /// </summary>
        public const string k_fileExtension_IODEVINFO = ".iodevinfo";
        private const string k_fileExtension_RELAYCFG = ".relaycfg";

        /// <summary>
        /// Fixed names that CopyIOConfigFiles copies from the IO configuration folder into the
        /// working IO folder when they exist.
        /// </summary>
        public const string k_fileName_CANSIGINFO = "CANSignal.cansiginfo";
        public const string k_fileName_RELAYINFO = "Relay.relayinfo";
        public const string k_fileName_IOSIGINFO = "IOSignal.iosiginfo";
        public const string k_fileName_IOCFG_GZ = "iocfg.tar.gz";
        public const string k_fileName_IOCFG_GZ_MD5 = "iocfg.tar.gz.md5";
        /// <summary>
        /// Not in CopyIOConfigFiles' list; UpdateModel copies it separately into the VC IO folder.
        /// </summary>
        public const string k_fileName_IOCANDBCFG = "candbcfg.bin";
        /// <summary>
        /// Joined to the folder rather than to a module base name, so every module uses the same
        /// model_access.c.
        /// </summary>
        private const string k_fileName_MODELACCC = "model_access.c";

        /// <summary>
        /// info情報キー定義
        /// </summary>
        private const string k_infoKey_SampleTime = "SampleTime";

        /// <summary>
        /// VC/Models以下のディレクトリ名達
        /// </summary>
        private const string k_dirName_VC = "VC";
        /// <summary>
        /// UpdateModel joins SUPPORTDIR, VC, Models and the driver name to get the second copy
        /// destination for ADX systems.
        /// </summary>
        private const string k_dirName_MODELS = "Models";

        //ログデバッグ用変数
        private static TorveVia.Interface.Common.ILog _Log; //エラーログ
        /// <summary>
        /// Static, so one logger is shared by every Configuration instance; it stays null until
        /// something assigns it.
        /// </summary>
        public static TorveVia.Interface.Common.ILog Log
        {
            get { return _Log; }
            set { _Log = value; }
        }
        #endregion Fields

        #region Properties (4)


        public string InfoName
        {
            get { return _infoName; }
        }


        public int SkipCountScanRate { get; set; }

        /// <summary>
        /// Goes through SystemType, so it is true only when the stored type is VELBELIA_DIST and
        /// RemoteServer matches the resolved address.
        /// </summary>
        public bool IsVELBELIADist
        {
            get { return SystemType == SystemTypeEnum.VELBELIA_DIST; }
        }

        /// <summary>
        /// VELBELIA_DIST is reported only when RemoteServer equals the address resolved from
        /// VXISystemName. Any other remote server makes a distributed system behave as IBS. Every
        /// other stored type is returned unchanged.
        /// </summary>
        public SystemTypeEnum SystemType
        {
            get
            {
                SystemTypeEnum ret = _systemType;
                if (_systemType == SystemTypeEnum.VELBELIA_DIST)
                {
                    // Plain string equality; m_sysIPAddress holds either the first resolved
                    // address or the unresolved VXISystemName text, so RemoteServer must be
                    // written in exactly that form to match.
                    if (RemoteServer == m_sysIPAddress)
                    {
                        ret = SystemTypeEnum.VELBELIA_DIST;
                    }
                    else
                    {
                        ret = SystemTypeEnum.IBS;
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Starts as IBS but becomes UNKOWN after a load whose SystemType text does not parse.
        /// </summary>
        private SystemTypeEnum _systemType = SystemTypeEnum.IBS;
        /// <summary>
        ///  ClientIPアドレス
        /// </summary>
        private string m_sysIPAddress = String.Empty;

        public int SystemScanRate
        {
            get { return _systemScanRate; }
        }
        /// <summary>
        /// Stays 100 unless the INI key SystemScanRateHz supplies another value.
        /// </summary>
        private int _systemScanRate = 100;

        public bool HSThread
        {
            get { return _hSThread; }
        }

        public bool DataRedTimeStampSeconds
        {
            get { return _dataRedTimeStampSeconds; }
        }

        public string DefaultDataLogFolderPath
        {
            get { return _defaultDataLogFolderPath; }
        }

        public string DefaultDataLogHeaderFilePath
        {
            get { return _defaultDataLogHeaderFilePath; }
        }
        #endregion Properties

        #region Methods (5)
        // Public Methods (10) 
        public bool Initialize(string configDrvPath, string driverName, bool debugMode)
        {
            // The result is the inverse of LoadConfiguration, so false means the base load
            // succeeded and every key was read, and true covers a failed base load and any
            // exception, such as Convert.ToBoolean rejecting APPLY_DEFAULT_INTERVAL.
            bool ret = false;
            try
            {
                ret = !LoadConfiguration(configDrvPath, driverName, debugMode);
            }
            catch (Exception e)
            {
                ret = true;
            }
            return ret;
        }

        public bool DebugMode
        {
            get { return _debugMode; }
            set { _debugMode = value; }
        }
        /// <summary>
        /// ロードしたファイルパス
        /// </summary>
        public string RTModuleFilePath
        {
            get { return _rtModuleFilePath; }
            set { _rtModuleFilePath = value; }
        }
        /// <summary>
        /// リモートシステム、ローカルシステムの2つの名前
        /// </summary>
        public string MailslotNameRemote
        {
            get { return _mailslotNameRemote; }
            set { _mailslotNameRemote = value; }
        }
        public string MailslotNameLocal
        {
            get { return _mailslotNameLocal; }
            set { _mailslotNameLocal = value; }
        }

        /// <summary>
        /// サンプリングインターバル値が変更された際にドライバに設定する
        /// </summary>
        public bool ApplyDefaultInterval
        {
            get { return _applyDefultInterval; }
            set { _applyDefultInterval = value; }
        }

        /// <summary>
        /// CANのシグナルリスト
        /// </summary>
        public List<SettingInfo> MappingSignals { get { return _MappingSignals; } }
        /// <summary>
        /// LoadMapping fills these lists and only ClearMapping empties them; each property hands
        /// out the list object itself, so callers share it.
        /// </summary>
        private List<SettingInfo> _MappingSignals = new List<SettingInfo>();
        /// <summary>
        /// CANのパラメータリスト
        /// </summary>
        public List<MapInfo> MappingParameters { get { return _MappingParameters; } }
        private List<MapInfo> _MappingParameters = new List<MapInfo>();

        public List<MapInfo> ModelErrorItems { get { return _modelErrorItems; } }
        private List<MapInfo> _modelErrorItems = new List<MapInfo>();

        public List<SettingInfo> MappingSystemParametersGet { get { return _MappingSystemParametersGet; } }
        private List<SettingInfo> _MappingSystemParametersGet = new List<SettingInfo>();
        public List<MapInfo> MappingSystemParametersSet { get { return _MappingSystemParametersSet; } }
        private List<MapInfo> _MappingSystemParametersSet = new List<MapInfo>();

        public Boolean ForceLoad
        {
            get { return _forceLoad; }
            set { _forceLoad = value; }
        }

        /// <summary>
        /// VxinリモートシステムのデバイスID
        /// </summary>
        public int DeviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }


        /// <summary>
        /// マッピングされてるパラメータの総数
        /// </summary>
        public Int32 MappedParametersCount
        {
            get
            {
                // Sums Length over the entries instead of counting them: entries of length 4 and 2
                // give 6, and an empty list gives 0.
                Int32 totalCount = 0;
                foreach (MapInfo m in MappingParameters)
                {
                    totalCount += m.Length;
                }
                return totalCount;
            }
        }
        /// <summary>
        /// マッピングされてるシグナルの総数
        /// </summary>
        public Int32 MappedSignalsCount
        {
            get
            {
                // Same summation as above, over MappingSignals; the two system-parameter counts
                // below work the same way.
                Int32 totalCount = 0;
                foreach (SettingInfo s in MappingSignals)
                {
                    totalCount += s.Length;
                }
                return totalCount;
            }
        }

        /// <summary>
		/// マッピングされてるシステムパラメータの総数
		/// </summary>
		public Int32 MappedSystemParametersGetCount
        {
            get
            {
                Int32 totalCount = 0;
                foreach (SettingInfo s in MappingSystemParametersGet)
                {
                    totalCount += s.Length;
                }
                return totalCount;
            }
        }
        /// <summary>
        /// マッピングされてるシステムパラメータの総数
        /// </summary>
        public Int32 MappedSystemParametersSetCount
        {
            get
            {
                Int32 totalCount = 0;
                foreach (MapInfo m in MappingSystemParametersSet)
                {
                    totalCount += m.Length;
                }
                return totalCount;
            }
        }

        public String IOConfigFilePath
        {
            get { return _iOConfigFilePath; }
        }

        public String IOConfigExeFielPath
        {
            get { return _iOConfigExeFilePath; }
        }

        public String WatchdogChName
        {
            get { return _watchdogChName; }
        }

        public String StatusChName
        {
            get { return _statusChName; }
        }

        public String ExecutionStatusChName
        {
            get { return _executionStatusChName; }
        }

        public String StopwatchSeries
        {
            get { return _stopwatchChName; }
        }

        public String FolderXferStatusChName
        {
            get { return _folderXferStatusChName; }
        }

        public String SilentOptionChName
        {
            get { return _silentOptionChName; }
        }

        public String ModelEventProc {
            get { return _modelEventProc; }
        }

        public VxinDriveModeEnum VxinDriveMode {
            get { return _vxinDriveMode; }
        }

        public int PollingIntervalMs {
            get { return _pollingIntervalMs; }
        }

        /// <summary>
        /// AKAファイル名(<default>, *.aka)
        /// </summary>
        public String AkaFileName {
            get { return _akaFileName; }
        }

        /// <summary>
        /// ALSファイル名(空(指定なし), <default>, *.als)
        /// 空及び*.alsが指定された場合、自動検索(ModuleID.als)を行い、無ければ指定なし扱いとする
        /// </summary>
        public String AliasFileName
        {
            get { return _aliasFileName; }
        }

        /// <summary>
        /// "RESERVED_NAME"予約語
        /// </summary>
        public String ReservedChPrefix
        {
            get { return _reservedChPrefix; }
        }
        #endregion Methods

        /// <summary>
        /// Stages the model into the working folder and returns true when a step fails; silent
        /// suppresses every message box and, when the IO files differ, answers the rebuild question
        /// with yes.
        /// </summary>
        public static bool UpdateModel(Configuration config, bool silent)
        {
            bool ret = false;
            try
            {
                // CheckConfig returns true when the config is null, has an empty ModuleID, or
                // lacks the drv file, working folder or RT module file, so nothing is copied in
                // that case.
                if (CheckConfig(config))
                {
                    if (!silent) { MessageBox.Show("Failed while checking configuration.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                    return true;
                }

                string moveCurrentFolder = config.LocalModelFolderPath;

                //iocfgが有効でコンフィグのIOCONFIG_PATH値を参照しに行ってるか調べる
                if (config.IOConfigEnable && CompareIOFiles(config.RTModuleFilePath, config.IOConfigFilePath))
                {
                    // Rebuilding is offered only when the .levt or .lio beside the RT module
                    // differs from, or is missing next to, the IO configuration file; answering No
                    // skips the rebuild and the copy still runs.
                    if (silent || MessageBox.Show("Do you want to rebuild ioconfiguration?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // A failed rebuild ends the update before any file is copied.
                        if (RebuildIOConfig(config.RTModuleFilePath, config.IOConfigFilePath, config.IOConfigExeFielPath))
                        {
                            if (!silent) { MessageBox.Show("Failed while rebuilding the IOConfiguration files.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                            return true;
                        }
                    }
                }

                //ファイルコピー
                if (!CopyModelFiles(config.RTModuleFilePath, moveCurrentFolder, config.ModuleID))
                {
                    //Success!
                    if (!silent) { MessageBox.Show("Successfully updating Model under the working folder: " + Environment.NewLine + moveCurrentFolder, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information); }
                }
                else
                {
                    //Fail!
                    if (!silent) { MessageBox.Show("Error updating Model under the working folder: " + Environment.NewLine + moveCurrentFolder, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                    // A failed model copy ends the update, whereas failures in the later interval
                    // and IO steps only set ret and let the remaining steps run.
                    return true;
                }

                //サンプリングインターバルの更新
                if (config.ApplyDefaultInterval)
                {
                    // The .info path is the RT module path with its extension replaced, so
                    // abc.rtmodule becomes abc.info; a missing file throws, and the outer catch
                    // turns that into true.
                    double writeInterval = GetSamplingIntervalFromInfo(Path.ChangeExtension(config.RTModuleFilePath, k_fileExtension_INFO));
                    // 0 means no SampleTime was found, so nothing is written, and a value equal to
                    // the current SamplingInterval is skipped too; with SampleTime 0.001 and a
                    // current 0.01 the drv entry becomes 0.001.
                    if (writeInterval != 0 && writeInterval != config.SamplingInterval)
                    {
                        // DrvWrite returns true on failure, so the negated call is the success
                        // branch.
                        if (!DrvWrite(config.DriverName, "SYSCODEPARAM_SAMPINTERVAL", writeInterval.ToString(), config.ConfigDrvPath))
                        {
                            //Success!
                            if (!silent) { MessageBox.Show("Successfully applying sampling interval: " + writeInterval.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information); }
                        }
                        else
                        {
                            //Fail!
                            if (!silent) { MessageBox.Show("Error applying sampling interval.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                            ret = true;
                        }
                    }
                }

                //IOConfigファイルコピー
                if (config.IOConfigEnable)
                {
                    // Rebuilds the IO subfolder of the working folder from the IO configuration
                    // folder.
                    if (!CopyIOConfigFiles(moveCurrentFolder, config.IOConfigFilePath))
                    {
                        //Success!
                        if (!silent) { MessageBox.Show("Successfully updating IOConfigurator files the working folder:" + Environment.NewLine + moveCurrentFolder, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information); }
                    }
                    else
                    {
                        //Fail!
                        if (!silent) { MessageBox.Show("Error updating IOConfigurator files the working folder:" + Environment.NewLine + moveCurrentFolder, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                        ret = true;
                    }
                }

                //VXIテストシステムの場合，RTモジュールファイルとIOCFGファイルをVCフォルダにもコピー
                if (config.IsADXSystem)
                {
                    // ADX systems get a second copy of the same model files in the VC, Models and
                    // driver-name folders under SUPPORTDIR.
                    string dstDir = Path.Combine(Model.ImportedAPI.SUPPORTDIR, k_dirName_VC, k_dirName_MODELS, config.DriverName);
                    if (CopyModelFiles(config.RTModuleFilePath, dstDir, config.ModuleID))
                    {
                        //Fail!
                        if (!silent) { MessageBox.Show("Error updating Model under the working folder: " + Environment.NewLine + dstDir, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                        return true;
                    }
                    if (config.IOConfigEnable)
                    {
                        // After a successful IO copy, the device-info file named after the IO
                        // config file is renamed after the RT module, and the CAN database, .levt
                        // and .lio are added; File.Copy and File.Move here do not overwrite, so an
                        // existing target throws and the outer catch returns true.
                        if (!CopyIOConfigFiles(dstDir, config.IOConfigFilePath))
                        {
                            //コピー時の名前の対応が異なる
                            string iocfgName = Path.GetFileNameWithoutExtension(config.IOConfigFilePath);
                            string datadir = Path.GetDirectoryName(config.IOConfigFilePath);
                            string dstIoDir = Path.Combine(dstDir, "IO");
                            string rtmName = Path.GetFileNameWithoutExtension(config.RTModuleFilePath);

                            string srcIodevInfo = Path.Combine(dstIoDir, iocfgName) + k_fileExtension_IODEVINFO;
                            string dstIodevInfo = Path.Combine(dstIoDir, rtmName) + k_fileExtension_IODEVINFO;
                            if (File.Exists(srcIodevInfo))
                            {
                                // For IO config cfg and module abc, IO\cfg.iodevinfo becomes
                                // IO\abc.iodevinfo.
                                File.Move(srcIodevInfo, dstIodevInfo);
                            }

                            // The CAN database and the .levt and .lio come from the IO
                            // configuration folder, not from the RT module folder, and the latter
                            // two use the RT module's base name.
                            string srcCandb = Path.Combine(datadir, k_fileName_IOCANDBCFG);
                            string dstCandb = Path.Combine(dstIoDir, k_fileName_IOCANDBCFG);
                            if (File.Exists(srcCandb))
                            {
                                File.Copy(srcCandb, dstCandb);
                            }

                            string srcLevt = Path.Combine(datadir, rtmName) + k_fileExtension_LEVT;
                            string dstLevt = Path.Combine(dstIoDir, rtmName) + k_fileExtension_LEVT;
                            if (File.Exists(srcLevt))
                            {
                                File.Copy(srcLevt, dstLevt);
                            }

                            string srcLIO = Path.Combine(datadir, rtmName) + k_fileExtension_LIO;
                            string dstLIO = Path.Combine(dstIoDir, rtmName) + k_fileExtension_LIO;
                            if (File.Exists(srcLIO))
                            {
                                File.Copy(srcLIO, dstLIO);
                            }
                        }
                        else
                        {
                            //Fail!
                            if (!silent) { MessageBox.Show("Error updating IOConfigurator files the working folder:" + Environment.NewLine + dstDir, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                            ret = true;
                        }
                    }
                }
            }
            catch
            {
                // Any exception, including those from copy helpers that do not catch their own,
                // becomes a plain failure result with no message shown.
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Returns true when the source RT module is missing, or when the staged module matches it
        /// in content and last-write time and no staged IO file differs from its source; it returns
        /// false when a staged module or IO file is absent, anything differs, or an exception
        /// occurs.
        /// </summary>
        public static bool UpdateCheck(Configuration config, bool silent)
        {
            bool ret = false;
            try
            {
                // The staged copy is expected under the RT module's file name in the working
                // folder.
                string localFilePath = Path.Combine(config.LocalModelFolderPath, config.RTModuleName);
                if (!File.Exists(config.RTModuleFilePath))
                {
                    return true;//指定パスにファイルなし
                }
                if (!File.Exists(localFilePath))
                {
                    return false;//upload対象のファイルなし
                }
                if (config.IOConfigEnable)
                {
                    if (!Directory.Exists(config.LocalIOFolderPath))
                    {
                        return false;
                    }
                    string[] checkFiles = Directory.GetFiles(config.LocalIOFolderPath);
                    string moveIODir = Path.GetDirectoryName(config.IOConfigFilePath);

                    if (checkFiles.Length < 1)
                    {
                        return false;
                    }
                    // Only files present on both sides are compared, so a staged IO file with no
                    // counterpart in the IO configuration folder is ignored.
                    foreach (string checkFile in checkFiles)
                    {
                        string moveFile = Path.Combine(moveIODir, Path.GetFileName(checkFile));

                        if (File.Exists(moveFile))
                        {
                            if (CompareFiles(checkFile, moveFile, true))
                            {
                                //upload対象のファイル有り
                                return false;
                            }
                        }
                    }
                }
                // CompareFiles returns true on a difference, so ret is true only for identical
                // content and timestamps; CompareFiles also returns false on its own exception,
                // which reads here as identical.
                ret = !CompareFiles(localFilePath, config.RTModuleFilePath, true);
            }
            catch (Exception e)
            {
                if (!silent)
                {
                    MessageBox.Show("Failed while checking update:" + e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); 
                }
                ret = false;
            }
            return ret;
        }


        /// <summary>
        /// Checks in order and returns true at the first failed precondition; only the empty string
        /// is rejected for ModuleID.
        /// </summary>
        internal static bool CheckConfig(Configuration config)
        {
            bool ret = false;
            if (config == null)
            {
                return true;
            }
            if (config.ModuleID == string.Empty)
            {
                return true;
            }
            if (!File.Exists(config.ConfigDrvPath))
            {
                return true;
            }
            if (!Directory.Exists(config.LocalModelFolderPath))
            {
                return true;
            }
            if (!File.Exists(config.RTModuleFilePath))
            {
                return true;
            }
            return ret;
        }


        /// <summary>
        /// Uses the RT module's base name in both the module's folder and the IO config file's
        /// folder and ORs the .levt and .lio results, so for m\abc.rtmodule and io\x.cfg it
        /// compares m\abc.levt with io\abc.levt; a file missing on either side counts as a
        /// difference.
        /// </summary>
        internal static bool CompareIOFiles(string rtModuleFilePath, string ioConfigFilePath)
        {
            bool ret = false;
            string installFilePath = Path.GetFileNameWithoutExtension(rtModuleFilePath);
            string installPath = Path.GetDirectoryName(rtModuleFilePath);

            string bench = installPath + Path.DirectorySeparatorChar + installFilePath;

            string moduleIodir = Path.GetDirectoryName(ioConfigFilePath);
            string model = moduleIodir + Path.DirectorySeparatorChar + installFilePath;
            // Timestamps are not compared here, only existence and content.
            ret |= CompareFiles(bench + k_fileExtension_LEVT, model + k_fileExtension_LEVT, false);
            ret |= CompareFiles(bench + k_fileExtension_LIO, model + k_fileExtension_LIO, false);

            return ret;
        }

        /// <summary>
        /// Runs the configurator on the config file with /build and /hidden and returns true when
        /// the executable is missing, the launch throws, or the exit code is positive; zero and
        /// negative exit codes count as success.
        /// </summary>
        internal static bool RebuildIOConfig(string rtModuleFilePath, string ioConfigFilePath, string ioConfigExePath)
        {
            bool ret = false;
            try
            {
                if (!File.Exists(ioConfigExePath))
                {
                    return true;
                }

                // IOConfigurator.exe 起動
                Process prc = Process.Start("\"" + ioConfigExePath + "\"", "\"" + ioConfigFilePath + "\" /build /hidden");
                // 起動したIOConfigurator.exe終了まで待つ
                do
                {
                } while (!prc.WaitForExit(1000));

                // The wait loop above checks once a second with no upper bound, so this point is
                // reached only after the configurator exits.
                if (prc.ExitCode > 0)
                {
                    ret = true;
                }
            }
            catch (Exception)
            {
                ret = true;
            }
            return ret;
        }


        /// <summary>
        /// インストールした一時フォルダにモジュール類のｺﾋﾟｰを行う
        /// </summary>
        internal static bool CopyModelFiles(string rtModuleFilePath, string localModelFolderPath, string moduleID)
        {
            bool ret = false;

            //対象フォルダの旧ファイル削除
            string localModelFolderPath_ANDSysEnv = Path.Combine(localModelFolderPath, k_folderName_ANDSysEnv);//移動先AndSysEnvパス
            // Creating the target first keeps the GetFiles calls that follow from throwing.
            if (!Directory.Exists(localModelFolderPath))
            {
                Directory.CreateDirectory(localModelFolderPath);
            }

            string currentFileBaseName = string.Empty;
            // The previous module is identified by the first *.rtmodule in the target folder; with
            // no such file nothing is deleted, not even stale .info files.
            string[] currentModuleFirstFiles = Directory.GetFiles(localModelFolderPath, "*.rtmodule", SearchOption.TopDirectoryOnly);
            if (currentModuleFirstFiles != null && currentModuleFirstFiles.Length != 0)
            {//ここ以降は対象ファイルの存在チェックをしてないので、こちらで確認
                currentFileBaseName = Path.GetFileNameWithoutExtension(currentModuleFirstFiles[0]);
            }
            string currentFileBasePath = Path.Combine(localModelFolderPath, currentFileBaseName);
            if (!String.IsNullOrEmpty(currentFileBaseName))
            {
                // For a previous module old this removes old.c, old.levt, old.lio, old.rtmodule,
                // old_sig_prm_access.c, old.rtmodule-info and old_Log.txt, plus the shared
                // model_access.c and every top-level .info file.
                List<string> deleteTargetFiles = new List<string>() {
                        currentFileBasePath + k_fileExtension_C,
                        currentFileBasePath + k_fileExtension_LEVT,
                        currentFileBasePath + k_fileExtension_LIO,
                        currentFileBasePath + k_fileExtension_RTMODULE,
                        currentFileBasePath + k_fileExtension_SIGPRMACCC,
                        currentFileBasePath + k_fileExtension_RTInfo,
                        currentFileBasePath + k_fileExtension_LogTXT,
                        Path.Combine(localModelFolderPath, k_fileName_MODELACCC),
                    };
                string[] currentInfoFiles = Directory.GetFiles(localModelFolderPath, "*.info", SearchOption.TopDirectoryOnly);
                if (currentInfoFiles != null)
                {
                    deleteTargetFiles.AddRange(currentInfoFiles);
                }

                foreach (var item in deleteTargetFiles)
                {
                    // File.Delete does not throw for an absent file, so these paths need no
                    // existence check.
                    File.Delete(item);
                }
            }

            // The previous ANDSysEnv tree is removed whenever it exists, its result is not
            // checked, and the later copy merges into whatever remains.
            if (Directory.Exists(localModelFolderPath_ANDSysEnv))
            {
                Configuration.DeleteDirectory(localModelFolderPath_ANDSysEnv, true, 10);
            }

            //指定されたファイルを対象フォルダにコピー
            string rtModuleName = Path.GetFileNameWithoutExtension(rtModuleFilePath);
            
            // An empty base name, such as from a folder-only path, skips the whole copy and
            // returns false.
            if (!String.IsNullOrEmpty(rtModuleName))
            {
                string selectedModelFilePath = Path.GetDirectoryName(rtModuleFilePath);
                // Despite its name this list holds the source files to copy; .rtmodule-info and
                // the log are deleted above but are not copied, and existing targets are
                // overwritten.
                List<string> deleteTargetFiles = new List<string>() {
                        Path.Combine(selectedModelFilePath, rtModuleName) + k_fileExtension_C,
                        Path.Combine(selectedModelFilePath, rtModuleName) + k_fileExtension_LEVT,
                        Path.Combine(selectedModelFilePath, rtModuleName) + k_fileExtension_LIO,
                        Path.Combine(selectedModelFilePath, rtModuleName) + k_fileExtension_RTMODULE,
                        Path.Combine(selectedModelFilePath, rtModuleName) + k_fileExtension_SIGPRMACCC,
                        Path.Combine(selectedModelFilePath, k_fileName_MODELACCC),
                    };

                string[] selectedInfoFiles = Directory.GetFiles(selectedModelFilePath, "*.info", SearchOption.TopDirectoryOnly);
                if (selectedInfoFiles != null)
                {
                    deleteTargetFiles.AddRange(selectedInfoFiles);
                }

                foreach (string item in deleteTargetFiles)
                {
                    if (File.Exists(item))
                    {
                        File.Copy(item, Path.Combine(localModelFolderPath, Path.GetFileName(item)), true);
                    }
                }

                // AndSysEnvディレクトリをコピー---------------------------------------------------
                string srcPath_ANDSysEnv = Path.Combine(Path.GetDirectoryName(selectedModelFilePath), k_folderName_ANDSysEnv);  //コピー元AndSysEnvパス

                // ANDSysEnv is taken from the parent of the module's folder: a module in
                // proj\Model copies proj\ANDSysEnv into ANDSysEnv inside the target.
                if (Directory.Exists(srcPath_ANDSysEnv))
                {
                    if (CopyDirectory(srcPath_ANDSysEnv, localModelFolderPath_ANDSysEnv))
                    {
                        //ファイル移動失敗
                        return true;
                    }
                }
                //---------------------------------------------------
            }
            return ret;
        }

        /// <summary> 
        /// ディレクトリをコピーする
        /// </summary> 
        /// <param name="sourceDirName">コピー元ディレクトリのパス</param> 
        /// <param name="destDirName">コピー先ディレクトリのパス</param> 
        private static bool CopyDirectory(string sourceDirName, string destDirName)
        {
            // Recursive copy that returns true on failure; it stops at the first failing subfolder
            // and leaves the files already copied in place.
            bool ret = false;
            try
            {
                //コピー先のディレクトリがなければ作成する 
                if (!Directory.Exists(destDirName))
                {
                    // Attributes are copied only when the directory is newly created, so an
                    // existing target keeps its own.
                    Directory.CreateDirectory(destDirName);
                    //属性もコピー 
                    File.SetAttributes(destDirName, File.GetAttributes(sourceDirName));
                }

                //ディレクトリの末尾が"\"でない时は付加する 
                if (destDirName[destDirName.Length - 1] != Path.DirectorySeparatorChar)
                    destDirName = destDirName + Path.DirectorySeparatorChar;

                //コピー元のディレクトリにあるファイルをコピー先にコピーする 
                foreach (string fileName in Directory.GetFiles(sourceDirName))
                {
                    // The trailing separator added above lets each name be appended by plain
                    // concatenation; existing files are overwritten.
                    File.Copy(fileName, destDirName + Path.GetFileName(fileName), true);
                }

                //コピー元のディレクトリにあるディレクトリについて、 
                //再帰的にこのメソッドを呼び出す 
                foreach (string subFolderName in Directory.GetDirectories(sourceDirName))
                {
                    if (CopyDirectory(subFolderName, destDirName + Path.GetFileName(subFolderName)))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Clears read-only flags on every nested file, every nested folder and the root, deletes,
        /// then checks once a second for the folder to vanish, up to timeoutSec checks or with no
        /// limit when timeoutSec is negative; returns false on success, including a folder that
        /// never existed, and true on timeout or exception.
        /// </summary>
        public static bool DeleteDirectory(string directoryPath, bool recursive, int timeoutSec)
        {
            bool bReturn = false;
            try
            {
                // 指定されたディレクトリが存在するとき
                if (Directory.Exists(directoryPath))
                {
                    DirectoryInfo targetDirInfo = new DirectoryInfo(directoryPath);

                    // ディレクトリ内に存在する全てのサブディレクトリ、ファイル等の属性を解除
                    // 中に配置された読み取り専用ファイルは、削除エラーになるためここで属性を解除する
                    foreach (FileInfo fileInfo in targetDirInfo.EnumerateFiles("*", SearchOption.AllDirectories))
                    {
                        if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            fileInfo.Attributes &= ~FileAttributes.ReadOnly;
                        }
                    }

                    foreach (DirectoryInfo dirInfo in targetDirInfo.EnumerateDirectories("*", SearchOption.AllDirectories))
                    {
                        if ((dirInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            dirInfo.Attributes &= ~FileAttributes.ReadOnly;
                        }
                    }

                    if ((targetDirInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        targetDirInfo.Attributes &= ~FileAttributes.ReadOnly;
                    }

                    // ディレクトリ削除
                    Directory.Delete(targetDirInfo.FullName, recursive);

                    // With timeoutSec 10 the folder is checked up to 10 times with a one-second
                    // sleep after each miss; with 0 the loop never runs, so the result is true
                    // even if the delete worked.
                    for (int checkCount = 0; (timeoutSec < 0) || checkCount < timeoutSec; checkCount++)
                    {
                        if (!Directory.Exists(directoryPath))
                        {
                            bReturn = true;
                            break;
                        }

                        Thread.Sleep(1000);
                    }
                }
                else
                {
                    bReturn = true;
                }
            }
            catch (Exception)
            {
                bReturn = false;
            }

            // ブール値反転
            return !bReturn;
        }
        /// <summary>
        /// Returns the first non-zero number found in a SampleTime line, or 0 when there is none;
        /// the file is decoded as Shift-JIS, and a missing file throws to the caller.
        /// </summary>
        internal static double GetSamplingIntervalFromInfo(string infoFilePath)
        {
            double ret = 0;

            using (StreamReader sr = new StreamReader(infoFilePath, Encoding.GetEncoding("Shift-JIS")))
            {
                // Scanning continues while ret is 0, so when a matching line yields only 0 or
                // nothing parsable, later matching lines are tried.
                while (!sr.EndOfStream && (ret == 0))
                {
                    string line = sr.ReadLine(); //”\n”や”\r”や”\r\n”を改行として行を読み込む。
                    if (line.Contains(k_infoKey_SampleTime))
                    {
                        // Fields are tab-separated and tried in order, so SampleTime, a tab and
                        // 0.001 yields 0.001; each failed TryParse sets ret back to 0, and parsing
                        // follows the current culture.
                        string[] fields = line.Split('\t');
                        foreach (string field in fields)
                        {
                            if (Double.TryParse(field, out ret))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Recreates the IO subfolder of localModelDirPath and fills it from the IO config file's
        /// folder; returns true when the config file is missing or the old IO folder could not be
        /// removed, otherwise false, and copy exceptions propagate.
        /// </summary>
        internal static bool CopyIOConfigFiles(string localModelDirPath, string iOConfigFilePath)
        {
            bool ret = false;

            if (!File.Exists(iOConfigFilePath))
            {
                return true;
            }

            string localModelFolderPath_IO = Path.Combine(localModelDirPath, "IO");//移動先AndSysEnvパス

            // DeleteDirectory returns true on failure, so its value becomes the result, yet
            // copying still goes ahead.
            if (Directory.Exists(localModelFolderPath_IO))
            {
                ret = Configuration.DeleteDirectory(localModelFolderPath_IO, true, 10);
            }

            // CreateDirectory does nothing to an existing folder, so a folder that failed to
            // delete is reused.
            Directory.CreateDirectory(localModelFolderPath_IO);


            string iocfgName = Path.GetFileNameWithoutExtension(iOConfigFilePath);
            string iocfgPath = Path.GetDirectoryName(iOConfigFilePath);

            // The source is the extension constant joined to the config folder, and the copy is
            // named after the config file, so config cfg produces IO\cfg.iodevinfo.
            string srcIODevFile = Path.Combine(iocfgPath, k_fileExtension_IODEVINFO);
            string dstIODevFile = Path.Combine(localModelFolderPath_IO, iocfgName) + k_fileExtension_IODEVINFO;
            if (File.Exists(srcIODevFile))
            {
                File.Copy(srcIODevFile, dstIODevFile);
            }

            // Each listed file is copied only if it exists and never overwrites; the relay config
            // is named after the config file, such as cfg.relaycfg.
            List<string> needFiles = new List<string>() {
                        Path.Combine(iocfgPath, k_fileName_CANSIGINFO),
                        Path.Combine(iocfgPath, k_fileName_RELAYINFO),
                        Path.Combine(iocfgPath, k_fileName_IOSIGINFO),
                        Path.Combine(iocfgPath, k_fileName_IOCFG_GZ),
                        Path.Combine(iocfgPath, k_fileName_IOCFG_GZ_MD5),
                        Path.Combine(iocfgPath, iocfgName) + k_fileExtension_RELAYCFG,
                    };
            // Extra info files from the helper are appended, and a null or empty result adds
            // nothing.
            List<string> additionalInfos = MappingDialogHelper.GetAdditionalInfoFilePaths(iocfgPath);
            if (additionalInfos != null && additionalInfos.Count > 0)
            {
                needFiles.AddRange(additionalInfos);
            }

            foreach (var item in needFiles)
            {
                if (File.Exists(item))
                {
                    File.Copy(item, Path.Combine(localModelFolderPath_IO, Path.GetFileName(item)));
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns true when the files differ: either is missing, the lengths differ, a byte
        /// differs, or with time set the last-write times differ; identical path strings return
        /// false without touching the disk, and any exception also returns false.
        /// </summary>
        public static bool CompareFiles(string file1, string file2, bool time = false)
        {
            try
            {
                bool ret = false;
                if (file1 == file2)
                    return false;
                if (!File.Exists(file1))
                    return true;
                if (!File.Exists(file2))
                    return true;

                // Both files are opened for reading only, so read-only files can be compared.
                using (FileStream fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read))
                using (FileStream fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read))
                {
                    // With equal lengths the bytes are compared one by one until a mismatch, or
                    // until both streams report end with -1.
                    if (fs1.Length == fs2.Length)
                    {
                        int fz1;
                        int fz2;
                        do
                        {
                            fz1 = fs1.ReadByte();
                            fz2 = fs2.ReadByte();
                        } while ((fz1 == fz2) && (fz1 != -1));

                        if (fz1 != fz2)
                        {
                            ret = true;
                        }
                    }
                    else
                    {
                        ret = true;
                    }
                }

                // Timestamps are checked only after the contents match.
                if (!ret && time)
                {
                    ret = File.GetLastWriteTime(file1) != File.GetLastWriteTime(file2);
                }

                return ret;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 指定された文字列配列の要素同士を連結する
        /// </summary>
        /// <param name="fields">連結する文字列配列</param>
        /// <param name="separator">区切りに使うセパレーター</param>
        /// <returns>連結した文字列</returns>
        public static string MergeStringArray(string[] fields, string separator)
        {
            // A separator is added only once str is non-empty, so leading empty elements vanish:
            // {"", "a"} with a comma gives a, not ,a, while {"a", "", "b"} still gives a,,b.
            string str = "";
            foreach (string s in fields)
            {
                if (str.Length > 0) str += separator;
                str += s;
            }
            return str;
        }

        /// <summary>
        /// 指定したキー(セクション/プロパティ)に、指定した文字列を書く
        /// ただし、同名のデバイスは上から順に一つだけ書き換えます。
        /// </summary>
        /// <param name="driverName">								書き込み先のデバイス名</param>
        /// <param name="setting">									変更する設定</param>
        /// <param name="settingValue">								設定内容</param>
        /// <param name="configDrvPath">drvファイルのパス</param>
        /// <returns></returns>
        public static bool DrvWrite(string driverName, string setting, string settingValue, string configDrvPath)
        {
            // Returns true only when an exception occurs; reading, rewriting and saving the whole
            // file all happen inside the try.
            bool ret = false;
            try
            {
                char[] sep = { ',' };
                ArrayList lines = new ArrayList();
                /* ファイルを開いて1行ずつ走査していきます */

                using (StreamReader sr = new StreamReader(configDrvPath, FileUtility.k_encording_ShiftJIS))
                {
                    string line;

                    while ((line = sr.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                }

                int foundIndex = -1;
                bool found = false;
                // A line with at least three comma-separated fields whose first field equals
                // driverName, ignoring case, records its index, and if its second field equals
                // setting its third field is replaced; every matching line is rewritten, and
                // foundIndex ends at the driver's last line.
                for (int i = 0; i < lines.Count; ++i)
                {
                    string line = (string)lines[i];
                    bool ischanged = false;

                    string[] items = line.Split(sep);
                    if ((items.Length >= 3) && (items[0].Equals(driverName, System.StringComparison.CurrentCultureIgnoreCase) == true))
                    {
                        foundIndex = i;
                        if (items[1].Equals(setting, System.StringComparison.CurrentCultureIgnoreCase) == true)
                        {
                            //書き換える
                            items[2] = settingValue;
                            ischanged = true;
                            found = true;
                        }
                    }

                    if (ischanged)
                    {
                        // Rebuilding through MergeStringArray keeps any fields after the third.
                        string newline = MergeStringArray(items, sep[0].ToString());
                        lines[i] = newline;
                    }
                }

                /*
                 * 既存の設定を書き換えれなかった場合は、
                 * 該当のドライバ名の後に新たな行を追加します
                 */
                if (!found)
                {
                    // With no match the new line goes right after the driver's last line, or at
                    // the top when the driver has none; for lines D,A,1 and D,B,2 and setting C it
                    // lands at index 2.
                    int idx = foundIndex < 0 ? 0 : foundIndex + 1;
                    string newLine = driverName + sep[0] + setting + sep[0] + settingValue + sep[0] + "-12851";
                    lines.Insert(idx, newLine);
                }

                /* ファイルを書き換えます */
                using (StreamWriter sw = new StreamWriter(configDrvPath, false, FileUtility.k_encording_ShiftJIS))
                {
                    // The whole file is rewritten in Shift-JIS, one WriteLine per stored line.
                    foreach (var line in lines)
                    {
                        sw.WriteLine(line);
                    }
                }
            }
            catch (Exception)
            {
                ret = true;
            }
            return ret;
        }

        #region Methods (1)
        // Public Methods (1) 
        /// <summary>
        /// drvファイルからインフォメーションを取得
        /// </summary>
        /// <returns></returns>
        private bool LoadConfiguration(String configDrvPath, string driverName, bool debugMode)
        {
            // Returns the base load result; the keys below are read only when it is true, and
            // exceptions are left for Initialize to catch.
            bool ret = false;
            if (String.IsNullOrEmpty(configDrvPath))
            {
                // An empty path falls back to the helper's local configuration file.
                configDrvPath = MappingDialogHelper.GetLocalConfigFile();
            }

            DebugMode = debugMode;
            // One 512-character buffer serves every DrvReadEx call; each read passes the buffer
            // and its capacity, and the text is taken out with ToString before the next read
            // reuses it.
            StringBuilder buf = new StringBuilder(512);
            if (ret = base.LoadConfiguration(configDrvPath, driverName))
            {
                // The port is set to the RTX API value whatever SystemType is loaded.
                PortNum = (TorveVia.Interface.Enum.MAPort.TargetPortEnum)DevPortNumberEnum.API_RTX;
                _mailslotNameRemote = @"\\.\mailslot\" + DriverName;
                _mailslotNameLocal = _mailslotNameRemote + "Test";

                string systemTypeStr = Model.ImportedAPI.INI.Read("SystemType", "", "");
                // The parse ignores case; text that matches no member becomes UNKOWN, which
                // SystemType then reports unchanged.
                if (!Enum.TryParse<SystemTypeEnum>(systemTypeStr, true, out _systemType))
                {
                    _systemType = SystemTypeEnum.UNKOWN;
                }

                if (_systemType == SystemTypeEnum.VELBELIA_DIST)
                {
                    // VXISystemName is read with the current m_sysIPAddress as fallback and then
                    // resolved; other system types leave m_sysIPAddress unchanged.
                    systemTypeStr = Model.ImportedAPI.INI.Read("VXISystemName", m_sysIPAddress, "");
                    m_sysIPAddress = GetIPAddressFromHostName(systemTypeStr);
                }

                // Each INI read passes the current field as its default, so an absent key keeps
                // the earlier value.
                _systemScanRate = Model.ImportedAPI.INI.ReadLong("SystemScanRateHz", _systemScanRate, "");
                _hSThread = Model.ImportedAPI.INI.ReadBOOL("Support1kHz", _hSThread, "");
                _dataRedTimeStampSeconds = Model.ImportedAPI.INI.ReadBOOL("DataRedTimeStampSeconds", _dataRedTimeStampSeconds, "");

                _deviceId = Model.ImportedAPI.DrvReadLongEx(DriverName, "DEVICE_ID", _deviceId, ConfigDrvPath);
                // The current interval is passed as fallback text, so an absent key keeps it,
                // while present text that is not an integer resets it to 10.
                Model.ImportedAPI.DrvReadEx(DriverName, "POLLING_INTERVAL_MS", _pollingIntervalMs.ToString(), buf, buf.Capacity, ConfigDrvPath);
                int tempValue;
                if (Int32.TryParse(buf.ToString(), out tempValue))
                {
                    _pollingIntervalMs = tempValue;
                }
                else
                {
                    _pollingIntervalMs = 10;
                }
                Model.ImportedAPI.DrvReadEx(DriverName, "VELBELIA_FORCE_LOAD", _forceLoad ? "TRUE" : "FALSE", buf, buf.Capacity, ConfigDrvPath);

                bool tempForceLoad;
                // An unparsable VELBELIA_FORCE_LOAD keeps the previous value.
                if (Boolean.TryParse(buf.ToString(), out tempForceLoad))
                {
                    _forceLoad = tempForceLoad;
                }

                Model.ImportedAPI.DrvReadEx(DriverName, "RT_MODULE_PATH", _rtModuleFilePath, buf, buf.Capacity, ConfigDrvPath);
                // The RT module path is passed through INIReadEx with null section and key before
                // being stored, and IOCONFIG_PATH gets the same treatment below.
                Model.ImportedAPI.INIReadEx(null, null, buf.ToString(), buf, buf.Capacity, null);
                _rtModuleFilePath = buf.ToString();

                Model.ImportedAPI.DrvReadEx(DriverName, "APPLY_DEFAULT_INTERVAL", _applyDefultInterval ? "TRUE" : "FALSE", buf, buf.Capacity, ConfigDrvPath);
                // Convert.ToBoolean accepts only true or false, ignoring case and surrounding
                // spaces; any other text throws and skips the rest of the load.
                _applyDefultInterval = Convert.ToBoolean(buf.ToString());

                Model.ImportedAPI.DrvReadEx(DriverName, "AKA_FILE_NAME", String.Empty, buf, buf.Capacity, ConfigDrvPath);
                _akaFileName = buf.ToString();

                Model.ImportedAPI.DrvReadEx(DriverName, "ALS_FILE_NAME", String.Empty, buf, buf.Capacity, ConfigDrvPath);
                _aliasFileName = buf.ToString();

                // ModuleID M1 turns an empty or *.als entry into M1AliasDef.als.
                if (String.IsNullOrEmpty(_aliasFileName) || _aliasFileName == "*.als")
                {//空指定 or *.als指定はAUTO_FINDと同じ動き(AUTO_FINDはIF側で処理)
                    _aliasFileName = "[MID]AliasDef.als".Replace("[MID]", ModuleID);
                    //これにて必ず明示的なファイル名指定の状態にする
                }

                Model.ImportedAPI.DrvReadEx(DriverName, "RESERVED_NAME", String.Empty, buf, buf.Capacity, ConfigDrvPath);
                _reservedChPrefix = buf.ToString();

                Model.ImportedAPI.DrvReadEx(DriverName, "MODEL_EVENTPROC", _modelEventProc, buf, buf.Capacity, ConfigDrvPath);
                _modelEventProc = buf.ToString();

                Model.ImportedAPI.DrvReadEx(DriverName, "IOCONFIG_PATH", _iOConfigFilePath, buf, buf.Capacity, ConfigDrvPath);
                Model.ImportedAPI.INIReadEx(null, null, buf.ToString(), buf, buf.Capacity, null);
                _iOConfigFilePath = buf.ToString();
                Model.ImportedAPI.DrvReadEx(DriverName, "IOCONFIGEXEPATH", _iOConfigExeFilePath, buf, buf.Capacity, ConfigDrvPath);
                // Unlike the config path, the executable path is stored as read, without
                // INIReadEx.
                _iOConfigExeFilePath = buf.ToString();

                //Data Log 関連------------------------------
                Model.ImportedAPI.DrvReadEx(DriverName, "DATALOG_DEFAULTDIRPATH", "$DATADIR\\", buf, buf.Capacity, ConfigDrvPath);
                _defaultDataLogFolderPath = buf.ToString();

                Model.ImportedAPI.DrvReadEx(DriverName, "DATALOG_DEFAULTHDRPATH", "<default>", buf, buf.Capacity, ConfigDrvPath);
                _defaultDataLogHeaderFilePath = buf.ToString();
                //-------------------------------------------



                //ステータスベンチチャンネル関連----------------------
                Model.ImportedAPI.DrvReadEx(DriverName, "WATCHDOG", _watchdogChName, buf, buf.Capacity, ConfigDrvPath);
                _watchdogChName = buf.ToString();

                Model.ImportedAPI.DrvReadEx(DriverName, "STATUS", _statusChName, buf, buf.Capacity, ConfigDrvPath);
                _statusChName = buf.ToString();

                Model.ImportedAPI.DrvReadEx(DriverName, "EXECUTIONSTATUS", _executionStatusChName, buf, buf.Capacity, ConfigDrvPath);
                _executionStatusChName = buf.ToString();

                //Stopwatch series
                _stopwatchChName = k_defaultStopwatchChName.Replace("[MID]", ModuleID);
                // The ModuleID-specific default computed above is only the fallback, so a drv
                // entry overrides it.
                Model.ImportedAPI.DrvReadEx(DriverName, "STOPWATCHSERIES", _stopwatchChName, buf, buf.Capacity, ConfigDrvPath);
                _stopwatchChName = buf.ToString();

                //Folder ファイル転送状態
                _folderXferStatusChName = k_defaultFolderXferStatusChName.Replace("[MID]", ModuleID);
                Model.ImportedAPI.DrvReadEx(DriverName, "FOLDERXFERSTATUS", _folderXferStatusChName, buf, buf.Capacity, ConfigDrvPath);
                _folderXferStatusChName = buf.ToString();

                //サイレントオプション
                Model.ImportedAPI.DrvReadEx(DriverName, "SILENT_FLAG", _silentOptionChName, buf, buf.Capacity, ConfigDrvPath);
                _silentOptionChName = buf.ToString();


                //-------------------------------------------

                //並列処理・直列処理
                const VxinDriveModeEnum defaultVxinDriveMode = VxinDriveModeEnum.Sequential;
                _vxinDriveMode = defaultVxinDriveMode;

                // Built last from ModuleID, RTModuleName and ConfigDrvPath; after a failed base
                // load _infoName keeps its earlier value.
                _infoName = ConstructInfoFilePath(ModuleID, RTModuleName, ConfigDrvPath);
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Returns the input unchanged when it is already an IP literal, when DNS returns no
        /// address, or when resolution throws; otherwise returns the first address, which may be
        /// IPv6, as text.
        /// </summary>
        private string GetIPAddressFromHostName(string hostName)
        {
            string ip = hostName;
            try
            {
                IPAddress ipaddress;
                if(!IPAddress.TryParse(hostName, out ipaddress))
                {
                    IPAddress[] iparr = Dns.GetHostEntry(hostName).AddressList;
                    if (iparr != null && iparr.Length>0)
                    {
                        ip = iparr[0].ToString();
                    }
            }
            }
            catch (Exception)
            {
            }
            return ip;
        }

        /// <summary>
        /// マッピングセッティングファイルからマッピング情報の読込
        /// </summary>
        /// <param name="modelCore"></param>
        public bool LoadMapping(Core modelCore)
        {
            // Puts each Connected entry into the list for its remote type and each ModelErr entry
            // into ModelErrorItems, appending to what is there, so a second call without
            // ClearMapping duplicates entries; returns true when SettingInfoList is null or an
            // exception occurs.
            bool ret = false;
            try
            {
                if (modelCore.SettingInfoList != null)
                {
                    foreach (SettingInfo parameter in modelCore.SettingInfoList.Values)
                    {
                        if (parameter.MapStatus == Map.MapStatusEnum.Connected)
                        {
                            switch ((Map.eRemoteType)parameter.Type)
                            {
                                case Map.eRemoteType.None:
                                    break;
                                case Map.eRemoteType.Parameter:
                                    // Parameter, SystemSet and ModelErr entries are cast to
                                    // MapInfo; an entry that is not a MapInfo throws
                                    // InvalidCastException, which is shown in a message box and
                                    // returns true with the lists partly filled.
                                    _MappingParameters.Add((MapInfo)parameter);
                                    break;
                                case Map.eRemoteType.Signal:
                                    _MappingSignals.Add(parameter);
                                    break;
                                case Map.eRemoteType.SystemGet:
                                    _MappingSystemParametersGet.Add(parameter);
                                    break;
                                case Map.eRemoteType.SystemSet:
                                    _MappingSystemParametersSet.Add((MapInfo)parameter);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (parameter.MapStatus == Map.MapStatusEnum.ModelErr)
                        {
                            _modelErrorItems.Add((MapInfo)parameter);
                        }

                    }
                }
                else
                {
                    ret = true;
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, Application.ProductName);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// マッピング情報の全廃棄
        /// </summary>
        public void ClearMapping()
        {
            // Empties the lists LoadMapping appends to but keeps the list objects, so references
            // taken from the properties see them empty.
            _MappingParameters.Clear();
            _MappingSignals.Clear();
            _MappingSystemParametersGet.Clear();
            _MappingSystemParametersSet.Clear();
            _modelErrorItems.Clear();
        }
        #endregion Methods






    }
}
