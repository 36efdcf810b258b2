/*
 * Turns the driver sections of a config.drv file into Core objects and manages one shared mapping
 * dialog over them. GetAllCores lists the driver names found in the file and calls CreateCore for
 * each one. CreateCore reads that driver's entries, expands macro paths and builds a Core, passing
 * in an AutoAddChParser that is kept in a static field once obtained. CreateStaticMappingForm must
 * run before DisplayStaticMappingForm, because the form lives in a static field and the display
 * call returns null without it. The remaining helpers locate the local config file, list info
 * files and read one system value.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using NordaTec.TcNgi.Components.InfoListAccessor;
using System.Windows.Forms;

namespace Model
{
    public class MappingDialogHelper
    {
        /// <summary>
        /// Entry keys looked up in a driver's section of config.drv with DrvReadEx; only some of
        /// them are read in this class.
        /// </summary>
        public const string k_drvEntry_Enabled = "ENABLED";
        public const string k_drvEntry_LoadFile = "LOAD FILE";
        public const string k_drvEntry_DeviceID = "DEVICE_ID";
        public const string k_drvEntry_EthernetInet = "ETHERNET_INET";
                        public const string k_drvEntry_SysCode_StepStartType = "SYSCODEPARAM_STEPSTARTTYPE";
        public const string k_drvEntry_SysCode_SamplingInterval = "SYSCODEPARAM_SAMPINTERVAL";
        public const string k_drvEntry_SysCode_MonTHDeciCnt = "SYSCODEPARAM_MONTHDATADECICNT";
        public const string k_drvEntry_SysCode_OverrunErrProcType = "SYSPARAM_OVRRUNERR";
        public const string k_drvEntry_SysCode_BufferOverrunErrProcType = "SYSPARAM_BUFOVRERR";
        public const string k_drvEntry_SysCode_SamplingDecimationCount = "SYSPARAM_SMPDECICNT";
        public const string k_drvEntry_SysCode_THMonitorInterval = "SYSPARAM_THMONINTVL";
        public const string k_drvEntry_ApplyDefaultInterval = "APPLY_DEFAULT_INTERVAL";
        public const string k_drvEntry_RTModulePath = "RT_MODULE_PATH";
        public const string k_drvEntry_DriverName = "DRIVER NAME";
        public const string k_drvEntry_PollingIntervalMS = "POLLING_INTERVAL_MS";
        public const string k_drvEntry_AkaFileName = "AKA_FILE_NAME";
        public const string k_drvEntry_AlsFileName = "ALS_FILE_NAME";
        public const string k_drvEntry_ReservedName = "RESERVED_NAME";
        public const string k_drvEntry_ModuleID = "MODULE_ID";
        public const string k_drvEntry_DataLogDefaultDirPath = "DATALOG_DEFAULTDIRPATH";
        public const string k_drvEntry_DataLogDefaultHeaderFilePath = "DATALOG_DEFAULTHDRPATH";
        public const string k_drvEntry_ForceLoad = "ADXPRTS_FORCE_LOAD";
        public const string k_drvEntry_AutoReconnect = "ADXPRTS_AUTO_RECONNECT";
        public const string k_drvEntry_ReconnectNumTries = "ADXPRTS_RECONNECT_NUMBER_TRIES";
        public const string k_drvEntry_ReconnectSec = "ADXPRTS_RECONNECT_SECONDS";
        public const string k_drvEntry_CalneNixDriveMode = "ADXPRTS_ITESTDRIVEM";
        public const string k_drvEntry_IOConfig_Enable = "IOCONFIG_ENABLE";
        public const string k_drvEntry_IOConfig_Path = "IOCONFIG_PATH";
        public const string k_drvEntry_IOConfig_ExePath = "IOCONFIGEXEPATH";
        public const string k_drvEntry_WatchdogCh = "WATCHDOG";
        public const string k_drvEntry_SilentOptionCh = "SILENT_FLAG";
        public const string k_drvEntry_MaxLogJournalCount = "MAX_LOGJOURNALCOUNT";
        public const string k_drvEntry_StatusCh = "STATUS";
        public const string k_drvEntry_ExecStatusCh = "EXECUTIONSTATUS";
        public const string k_drvEntry_StopwatchSeries = "STOPWATCHSERIES";
        public const string k_drvEntry_FolderXFerStatusCh = "FOLDERXFERSTATUS";
        public const string k_drvEntry_ModelEventProc = "MODEL_EVENTPROC";
        public const string k_drvEntry_IsADXSystem = "ISADXSYSTEM";            
        public const string k_drvEntry_AkaDefaultName_Signal = "AKADEFAMACRO_SIG";
        public const string k_drvEntry_AkaDefaultName_Param = "AKADEFAMACRO_PARAM";
        public const string k_drvEntry_AliasDefaultName_Signal = "ALIASDEFAMACRO_SIG";
        public const string k_drvEntry_AliasDefaultName_Param = "ALIASDEFAMACRO_PARAM";
        public const string k_drvEntry_AliasDefaultName_Param2 = "ALIASDEFAMACRO_PARA";
        public const string k_drvEntry_Silent = "SILENT";

        public const string k_persistentValFile = "PersistentVal.mss";

        public const string k_sysAdxSystemcodeParameterValFile = "SysAdxSystemcodeParameterVal.ini";

        /// <summary>
        /// Lines of config.drv that start with this text are treated as driver entries by
        /// GetDriverNameList.
        /// </summary>
        private const string k_driverNamePrefix = "ADXPRTSComm";

        /// <summary>
        /// Cached for the process: CreateCore builds it only while it is null, so a null result
        /// from GetAutoAddChParser is retried on the next call and a non-null one is reused by
        /// every later Core.
        /// </summary>
        private static AutoAddChParser AutoAddChP;
        /// <summary>
        /// The single dialog shared by CreateStaticMappingForm and DisplayStaticMappingForm; it is
        /// replaced and disposed only inside CreateStaticMappingForm.
        /// </summary>
        private static MappingForm StaticMappingForm;
        #region 内部用の小物スタティックメソッド群

        #region CreateCore
        /// <summary>
        /// Core作成
        /// </summary>
        /// <param name="configDrvPath"></param>
        /// <param name="driverName"></param>
        /// <param name="collapseArray"></param>
        /// <returns></returns>
        public static Core CreateCore(string configDrvPath, string driverName, bool collapseArray)
        {
            // Returns null when the file is missing, when the driver is marked DISABLED, or when
            // Core.Init returns true. Exceptions are not caught here, such as a FormatException
            // from an IOCONFIG_ENABLE value that is neither true nor false.
            if (!File.Exists(configDrvPath))
            {
                return null;
            }

            // One 512-character buffer is reused for every read, so each value is copied out with
            // ToString before the next read overwrites it.
            StringBuilder buf = new StringBuilder(512);

            // 無効設定の場合は無視
            ImportedAPI.DrvReadEx(driverName, k_drvEntry_Enabled, "", buf, buf.Capacity, configDrvPath);
            // The comparison ignores case, so disabled or Disabled also skips the driver; any
            // other value, including an empty one, continues.
            if (string.Equals(buf.ToString(), "DISABLED", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            // Module Path
            ImportedAPI.DrvReadEx(driverName, k_drvEntry_RTModulePath, "", buf, buf.Capacity, configDrvPath);
            // The raw module path is passed as the default of a read with no section and no key,
            // and the expanded result is written back into the same buffer.
            ImportedAPI.INIReadEx(null, null, buf.ToString(), buf, buf.Capacity, null);
            string rtmPath = buf.ToString();

            // DeviceID
            ImportedAPI.DrvReadLongEx(driverName, k_drvEntry_DeviceID, -1, configDrvPath);
            
            // Module ID
            ImportedAPI.DrvReadEx(driverName, k_drvEntry_ModuleID, "", buf, buf.Capacity, configDrvPath);
            string moduleId = buf.ToString();

            // InfoFilePath
            string iOProjPath = Core.GetInfoFilePath(moduleId, rtmPath, Path.GetDirectoryName(configDrvPath));

            // AKAファイルパス
            ImportedAPI.DrvReadEx(driverName, k_drvEntry_AkaFileName, "", buf, buf.Capacity, configDrvPath);
            string akaFilePath = buf.ToString();

            // ALSファイルパス   
            ImportedAPI.DrvReadEx(driverName, k_drvEntry_AlsFileName, "", buf, buf.Capacity, configDrvPath);
            string alsFilePath = buf.ToString();
            // ドライバパラメータファイルパスリードで値が無ければ、AliasDef.alsを設定する
            if (string.IsNullOrEmpty(alsFilePath) || alsFilePath == "*.als")
            {
                // An empty ALS entry or the wildcard *.als becomes the module ID followed by
                // AliasDef.als; for example module ID M01 gives M01AliasDef.als.
                alsFilePath = "[MID]AliasDef.als".Replace("[MID]", moduleId);
            }

            // 予約語識別名
            ImportedAPI.DrvReadEx(driverName, k_drvEntry_ReservedName, "", buf, buf.Capacity, configDrvPath);
            string reservedName = buf.ToString();

            //Secs Iオブジェクト使用有無
            ImportedAPI.DrvReadEx(driverName, k_drvEntry_IOConfig_Enable, "FALSE", buf, buf.Capacity, configDrvPath);
            // Convert.ToBoolean accepts true or false in any letter case, so the default FALSE
            // gives false.
            bool ioEnabled = Convert.ToBoolean(buf.ToString());

            //Secs Iオブジェクト定義ファイルパス
            ImportedAPI.DrvReadEx(driverName, k_drvEntry_IOConfig_Path, "", buf, buf.Capacity, configDrvPath);
            //"$～"はマクロ
            ImportedAPI.INIReadEx(null, null, buf.ToString(), buf, buf.Capacity, null);
            string ioFilePath = buf.ToString();

            //パラメータ実行ステータス用チャネル名
            ImportedAPI.DrvReadEx(driverName, k_drvEntry_ExecStatusCh, "", buf, buf.Capacity, configDrvPath);
            string paramExecStatusCh = buf.ToString();

            // Must run before the Core is built, because the parser, which may still be null, is
            // passed into its constructor.
            if (AutoAddChP == null) { AutoAddChP = AutoAddChParser.GetAutoAddChParser(); }

            Core core = new Core(iOProjPath, driverName, moduleId, akaFilePath, alsFilePath, reservedName,
                                 ioEnabled, ioFilePath, collapseArray, AutoAddChP, paramExecStatusCh);

            // When Init returns true the new Core is dropped and null is returned, which
            // GetAllCores treats as a skipped driver.
            if (core.Init())
            {
                return null;
            }

            return core;
        }
        #endregion

        #region GetLocalConfigFile
        /// <summary>
        /// ローカルのConfig.drvを取得する
        /// </summary>
        /// <returns></returns>
        public static string GetLocalConfigFile()
        {
            // config.drv取得
            return FileUtility.GetiTestMacroAbsolutePath("$SUPPORTDIR\\config.drv");
        }
        #endregion

        #region GetDriverNameList
        /// <summary>
        /// Reads config.drv line by line and keeps the text before the first comma of each line
        /// that starts with k_driverNamePrefix, in first-seen order and without duplicates. For
        /// example a line ADXPRTSComm1,x gives ADXPRTSComm1, and a matching line with no comma is
        /// kept whole. The prefix test is case-sensitive, and StreamReader throws if the file is
        /// missing.
        /// </summary>
        public static List<string> GetDriverNameList(string configDrvPath)
        {
            List<string> driverList = new List<string>();

            using (StreamReader sr = new StreamReader(configDrvPath))
            {
                while (sr.EndOfStream == false)
                {
                    string work = sr.ReadLine();
                    if (work.StartsWith(k_driverNamePrefix))
                    {
                        string driverName = work.Split(',').First();
                        if (driverList.Contains(driverName) == false)
                        {
                            driverList.Add(driverName);
                        }
                    }
                }
            }

            return driverList;
        }

        #endregion

        /// <summary>
        /// 全モデルのCoreをCoreListで取得する。
        /// </summary>
        /// <returns></returns>
        public static CoreList GetAllCores(string configDrvPath, bool collapseArray=false)
        {
            // A missing file gives null, but a file with no usable driver gives an empty CoreList,
            // so callers must tell the two apart.
            if (!File.Exists(configDrvPath))
            {
                return null;
            }

            CoreList modelCoreList = new CoreList();

            // 対象ドライバ名列挙
            List<string> driverList = GetDriverNameList(configDrvPath);
            foreach (string driverName in driverList)
            {

                // Core生成
                Core modelCore = CreateCore(configDrvPath, driverName, collapseArray);
                // Drivers for which CreateCore returns null are left out without any record.
                if (modelCore != null)
                {
                    modelCoreList.Add(driverName, modelCore);
                }
            }

            return modelCoreList;
        }

        /// <param name="modelCoreList"></param>
        /// <param name="dialogMode"></param>
        /// <param name="hideFuncs"></param>
        /// <param name="forceFlg"></param>
        public static bool CreateStaticMappingForm(CoreList modelCoreList, MappingForm.DialogModeEnum dialogMode, MappingForm.FuncFilterEnum hideFuncs, bool forceFlg = false)
        {
            // Rebuilds the shared form when forced, when none exists, or when the existing form
            // reports ReloadRequired, disposing the old one first. Otherwise the existing form and
            // its cores are kept and the arguments are ignored. The method returns true on every
            // path.
            if (forceFlg || StaticMappingForm == null || StaticMappingForm.ReloadRequired)
            {
                if (StaticMappingForm != null)
                {
                    StaticMappingForm.Dispose();
                    StaticMappingForm = null;
                }

                // Without a core list the form is always modeless, whatever dialogMode says, and
                // it loads its cores on demand through RequiredUpdateCoreListEvent.
                if (modelCoreList == null)
                {
                    StaticMappingForm = new MappingForm(
                        MappingForm.DialogModeEnum.Modeless,
                        hideFuncs);
                    StaticMappingForm.RequiredUpdateCoreListEvent +=
                        (s, e) =>
                        {
                            // Each time the event fires, the cores are rebuilt from the local
                            // config.drv with collapseArray left false, and the captured
                            // modelCoreList parameter is overwritten with the new list.
                            string configFilePath = GetLocalConfigFile();
                            modelCoreList = GetAllCores(configFilePath);
                            e.CoreList = modelCoreList;
                        };
                }
                else
                {
                    StaticMappingForm = new MappingForm(modelCoreList, dialogMode, hideFuncs);
                }
            }
            return true;
        }

        #endregion

        /// <param name="targetDriver"></param>
        /// <param name="previousItem"></param>
        /// <param name="multiSelect"></param>
        /// <param name="hidePanes"></param>
        /// <returns></returns>
        public static List<SettingInfo> DisplayStaticMappingForm(string targetDriver, string previousItem, bool multiSelect, MappingForm.PaneFilterEnum hidePanes)
        {
            List<SettingInfo> settingInfoList = null;

            // Returns null when no form has been built yet or when the dialog closes with anything
            // other than OK.
            if (StaticMappingForm != null)
            {
                if (StaticMappingForm.ShowDialog(targetDriver, previousItem, multiSelect, hidePanes) == DialogResult.OK)
                {
                    settingInfoList = StaticMappingForm.SelectedSettingInfoList;
                }
            }
            return settingInfoList;
        }

        public static List<string> GetAdditionalInfoFilePaths(string iOProjDirPath)
        {
            var additionalPaths = new List<string>();
            // Returns infolist.def first and then each file it names, resolved against
            // iOProjDirPath and without duplicates; if infolist.def is absent the list is empty.
            // Path.Combine returns a FileName that is already absolute unchanged.
            string infoListFilePath = Path.Combine(iOProjDirPath, "infolist.def");

            if (File.Exists(infoListFilePath) == false)
            {
                return additionalPaths;
            }

            additionalPaths.Add(infoListFilePath);

            foreach (var infoDef in InfoListFile.Read(infoListFilePath))
            {
                string fileNameAbsolutePath = Path.Combine(iOProjDirPath, infoDef.FileName);
                if (additionalPaths.Contains(fileNameAbsolutePath) == false)
                {
                    additionalPaths.Add(fileNameAbsolutePath);
                }
            }

            return additionalPaths;
        }

        /// <summary>
        /// システム変数voSysReadonly値を返す
        /// </summary>
        /// <returns></returns>
        public static bool? GetSysReadonly()
        {
            bool? returnVal = null;

            double dbSysReadonly = 0.0;
            // Reads the dEU value of voSysReadonly by name. Only a return of exactly 0 counts as
            // success, and then any nonzero value maps to true and 0.0 maps to false; every other
            // return gives null.
            int retLen = ImportedAPI.RDB.RDBGetHandleRead(
                "voSysReadonly",
                "dEU",
                ref dbSysReadonly);
            if (retLen == 0)
            {
                returnVal = Convert.ToBoolean(dbSysReadonly);
            }
            return returnVal;
        }
    }
}
