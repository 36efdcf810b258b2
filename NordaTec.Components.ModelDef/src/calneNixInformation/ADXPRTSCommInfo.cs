/*
 * Builds one ADXPRTSComm driver's settings from its Config.drv section and from the model files
 * under the solution's support directory. Initialize first lets the base class load the section's
 * entries. It then reads the IP address and the RT_MODULE_PATH value, whose file name becomes the
 * model name. Next it finds the "<ModuleID>Model" folder and the "<model>.info" file in it,
 * records their write times and takes the build target from the info file's BuildDirSuffix line.
 * Last it reads the sampling and error-handling parameters. Properties return the stored text as
 * it was read, or map it to an enum or an index each time they are read.
 */
using NordaTec.VSATesting.Components.CommonDef;
using NordaTec.Components.ModelDef.Properties;
using System;
using System.Net;
using System.IO;

namespace NordaTec.Components.ModelDef.calneNixInformation
{
    /// <summary>
    /// ADXPRTSCommDriverのドライバ情報
    /// </summary>
    internal class ADXPRTSCommInfo : DriverInformation
    {
        /// <summary>
        /// DEVICE_ID
        /// </summary>
        public const string kDEVICE_ID = "DEVICE_ID";

        /// <summary>
        /// DRIVER NAME
        /// </summary>
        public const string kDRIVER_NAME = "DRIVER NAME";

        /// <summary>
        /// ENABLED
        /// </summary>
        public const string kENABLED = "ENABLED";

        /// <summary>
        /// LOAD FILE
        /// </summary>
        public const string kLOAD_FILE = "LOAD FILE";

        /// <summary>
        /// LOADABLE
        /// </summary>
        public const string kLOADABLE = "LOADABLE";

        /// <summary>
        /// MODULE_ID
        /// </summary>
        public const string kMODULE_ID = "MODULE_ID";

        /// <summary>
        /// ADXPRTS_AUTO_RECONNECT
        /// </summary>
        public const string kADXPRTS_AUTO_RECONNECT = "ADXPRTS_AUTO_RECONNECT";

        /// <summary>
        /// ADXPRTS_ITESTDRIVEM
        /// </summary>
        public const string kADXPRTS_ITESTDRIVEM = "ADXPRTS_ITESTDRIVEM";

        /// <summary>
        /// ADXPRTS_RECONNECT_NUMBER_TRIES
        /// </summary>
        public const string kADXPRTS_RECONNECT_NUMBER_TRIES = "ADXPRTS_RECONNECT_NUMBER_TRIES";

        /// <summary>
        /// ADXPRTS_RECONNECT_SECONDS
        /// </summary>
        public const string kADXPRTS_RECONNECT_SECONDS = "ADXPRTS_RECONNECT_SECONDS";

        /// <summary>
        /// AKA_FILE_NAME
        /// </summary>
        public const string kAKA_FILE_NAME = "AKA_FILE_NAME";

        /// <summary>
        /// APPLY_DEFAULT_INTERVAL
        /// </summary>
        public const string kAPPLY_DEFAULT_INTERVAL = "APPLY_DEFAULT_INTERVAL";

        /// <summary>
        /// BUS_SPEED
        /// </summary>
        public const string kBUS_SPEED = "BUS_SPEED";

        /// <summary>
        /// DATALOG_DEFAULTDIRPATH
        /// </summary>
        public const string kDATALOG_DEFAULTDIRPATH = "DATALOG_DEFAULTDIRPATH";

        /// <summary>
        /// ETHERNET_INET
        /// </summary>
        public const string kETHERNET_INET = "ETHERNET_INET";

        /// <summary>
        /// EXECUTIONSTATUS
        /// </summary>
        public const string kEXECUTIONSTATUS = "EXECUTIONSTATUS";

        /// <summary>
        /// GPIB_ADDR
        /// </summary>
        public const string kGPIB_ADDR = "GPIB_ADDR";

        /// <summary>
        /// IOCONFIG_ENABLE
        /// </summary>
        public const string kIOCONFIG_ENABLE = "IOCONFIG_ENABLE";

        /// <summary>
        /// IOCONFIG_PATH
        /// </summary>
        public const string kIOCONFIG_PATH = "IOCONFIG_PATH";

        /// <summary>
        /// ISADXSYSTEM
        /// </summary>
        public const string kISADXSYSTEM = "ISADXSYSTEM";

        /// <summary>
        /// NETWORK_ID
        /// </summary>
        public const string kNETWORK_ID = "NETWORK_ID";

        /// <summary>
        /// POLLING_INTERVAL_MS
        /// </summary>
        public const string kPOLLING_INTERVAL_MS = "POLLING_INTERVAL_MS";

        /// <summary>
        /// RESERVED_NAME
        /// </summary>
        public const string kRESERVED_NAME = "RESERVED_NAME";

        /// <summary>
        /// RT_MODULE_PATH
        /// </summary>
        public const string kRT_MODULE_PATH = "RT_MODULE_PATH";

        /// <summary>
        /// SERIAL_NUMBER
        /// </summary>
        public const string kSERIAL_NUMBER = "SERIAL_NUMBER";

        /// <summary>
        /// STATUS
        /// </summary>
        public const string kSTATUS = "STATUS";

        /// <summary>
        /// SYSCODEPARAM_MONTHDATADECICNT
        /// </summary>
        public const string kSYSCODEPARAM_MONTHDATADECICNT = "SYSCODEPARAM_MONTHDATADECICNT";

        /// <summary>
        /// SYSCODEPARAM_SAMPINTERVAL
        /// </summary>
        public const string kSYSCODEPARAM_SAMPINTERVAL = "SYSCODEPARAM_SAMPINTERVAL";

        /// <summary>
        /// SYSCODEPARAM_STEPSTARTTYPE
        /// </summary>
        public const string kSYSCODEPARAM_STEPSTARTTYPE = "SYSCODEPARAM_STEPSTARTTYPE";

        /// <summary>
        /// SYSPARAM_BUFOVRERR
        /// </summary>
        public const string kSYSPARAM_BUFOVRERR = "SYSPARAM_BUFOVRERR";

        /// <summary>
        /// SYSPARAM_OVRRUNERR
        /// </summary>
        public const string kSYSPARAM_OVRRUNERR = "SYSPARAM_OVRRUNERR";

        /// <summary>
        /// SYSPARAM_THMONINTVL
        /// </summary>
        public const string kSYSPARAM_THMONINTVL = "SYSPARAM_THMONINTVL";

        /// <summary>
        /// WATCHDOG
        /// </summary>
        public const string kWATCHDOG = "WATCHDOG";

        /// <summary>
        /// ADXPRTSフォルダー名
        /// </summary>
        public const string kADXPRTS_FOLDERNAME = "AD-XPRTS";

        /// <summary>
        /// IOフォルダー名
        /// </summary>
        public const string kADXPRTS_IO_FOLDERNAME = "IO";

        /// <summary>
        /// ModelName suffix
        /// </summary>
        public const string kModel = "Model";

        /// <summary>
        /// info file suffix
        /// </summary>
        public const string kInfoFile = ".info";

        /// <summary>
        /// kDefault_MEFPath
        /// </summary>
        public const string kDefault_MEFPath = "*.rtmodule";

        /// <summary>
        /// kDefault_IOPFPath
        /// </summary>
        public const string kDefault_IOPFPath = "*.ioproj";

        /// <summary>
        /// STEP開始条件(サンプリングクロック)
        /// </summary>
        public const string kStepStartType_SamplingClock = "Sampling Clock";

        /// <summary>
        /// STEP開始条件(タイマ)
        /// </summary>
        public const string kStepStartType_Timer = "Timer";

        /// <summary>
        /// STOP
        /// </summary>
        public const string kErrorProcess_Stop = "Stop";

        /// <summary>
        /// IGNORE
        /// </summary>
        public const string kErrorProcess_Ignore = "Ignore";

        /// <summary>
        /// SubSystem Information key in Info file
        /// </summary>
        private const string k_InfoFilekey_SubSystem_Info = "SubSystem_Info";

        /// <summary>
        /// Suffix to btbuild directory
        /// </summary>
        private const string k_InfoFilekey_BuildDirSuffix = "BuildDirSuffix";

        /// <summary>
        /// These fragments are matched with Contains against the whole BuildDirSuffix line,
        /// after it is lowercased, so a line written "WinPC" matches "winpc".
        /// </summary>
        private const string k_BuildDirSuffixType_AD5410 = "ad5410";
        private const string k_BuildDirSuffixType_AD5435 = "ad5435";
        private const string k_BuildDirSuffixType_AD5440 = "ad5440";
        private const string k_BuildDirSuffixType_AD5445 = "ad5445";
        private const string k_BuildDirSuffixType_AD5454 = "ad5454";
        /// <summary>
        /// "cadx" does not have a version of its own; SetEnvironmentFromInfoFileString maps it to
        /// AD5454, the same as "ad5454".
        /// </summary>
        private const string k_BuildDirSuffixType_CADX = "cadx";
        private const string k_BuildDirSuffixType_WinPC = "winpc";
        private const string k_BuildDirSuffixType_AD5436 = "ad5436";
        /// <summary>
        /// This fragment selects DevEnvVersion.HELIOS even though its text differs from that
        /// member's name.
        /// </summary>
        private const string k_BuildDirSuffixType_HELIOS = "vs2000";

        /// <summary>
        /// Raw RT_MODULE_PATH value. Its file name without extension becomes mModelName.
        /// </summary>
        private string mRealTimeModulePath = "";

        /// <summary>
        /// Raw ETHERNET_INET text. Initialize never leaves it null, because
        /// GetDriverInformationAsString returns "" for a missing or blank value. It is parsed only
        /// when IPAddress() is called.
        /// </summary>
        private string mIPAddress = "";

        /// <summary>
        /// Stays "" when RT_MODULE_PATH contains invalid path characters. In that case the info
        /// file that Initialize looks for is named just ".info".
        /// </summary>
        private string mModelName = "";

        /// <summary>
        /// This and the next two write times stay DateTime.MinValue for any folder or file that
        /// Initialize did not find or did not reach.
        /// </summary>
        private DateTime mModelfolderLastWriteTime = DateTime.MinValue;

        private DateTime mInfoFileLastWriteTime = DateTime.MinValue;

        private DateTime mIOFolderLastWriteTime = DateTime.MinValue;

        /// <summary>
        /// Stays Unknown until an info file supplies a BuildDirSuffix line with a recognised
        /// target.
        /// </summary>
        private DevEnvVersion mDevEnvVersion = DevEnvVersion.Unknown;

        /// <summary>
        /// This and the other system parameter fields below are set only when both the model folder
        /// and its info file exist. Otherwise they keep 0, "" or false.
        /// </summary>
        private int mMonTHDataDeciCnt;

        private double mSampInterval;

        /// <summary>
        /// Kept exactly as read. StepStartType maps it to an enum on every read.
        /// </summary>
        private string mStepStartType = "";

        private string mBufOvrErr = "";

        private string mOvrRunErr = "";

        private double mTHMonIntvl;

        private bool mIOConfigEnable;

        /// <summary>
        /// AvailableIOConfigPath compares this value with kDefault_IOPFPath.
        /// </summary>
        private string mIOConfigPath = "";

        private bool mIsADXSystem;
        #region プロパティー
        /// <summary>
        /// RealTimeModulePath
        /// </summary>
        public string RealTimeModulePath
        {
            get
            {
                return mRealTimeModulePath;
            }
        }

        /// <summary>
        /// IPAddressString
        /// </summary>
        public string IPAddressString
        {
            get
            {
                return mIPAddress;
            }
        }

        /// <summary>
        /// IPAddress
        /// </summary>
        public IPAddress IPAddress()
        {
            try
            {
                return System.Net.IPAddress.Parse(mIPAddress);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// ModelName
        /// </summary>
        public string ModelName
        {
            get
            {
                return mModelName;
            }
        }

        /// <summary>
        /// ModelFolderLastWriteTime
        /// </summary>
        public DateTime ModelFolderLastWriteTime
        {
            get
            {
                return mModelfolderLastWriteTime;
            }
        }

        /// <summary>
        /// InfoFileLastWriteTime
        /// </summary>
        public DateTime InfoFileLastWriteTime
        {
            get
            {
                return mInfoFileLastWriteTime;
            }
        }

        /// <summary>
        /// IOFolderLastWriteTime
        /// </summary>
        public DateTime IOFolderLastWriteTime
        {
            get
            {
                return mIOFolderLastWriteTime;
            }
        }

        /// <summary>
        /// DevEnvVersion
        /// </summary>
        public DevEnvVersion DevEnvVersion
        {
            get
            {
                return mDevEnvVersion;
            }
        }

        /// <summary>
        /// MonTHDataDeciCnt
        /// </summary>
        public int MonTHDataDeciCnt
        {
            get
            {
                return mMonTHDataDeciCnt;
            }
        }

        /// <summary>
        /// SampInterval
        /// </summary>
        public double SampInterval
        {
            get
            {
                return mSampInterval;
            }
        }

        /// <summary>
        /// 文字列のStepStartType
        /// </summary>
        public string StepStartTypeString
        {
            get
            {
                return mStepStartType;
            }
        }

        /// <summary>
        /// Enumに変換したStepStartType
        /// </summary>
        public StepStartEventType StepStartType
        {
            get
            {
                // Empty or unrecognised text maps to SamplingClock, so this property cannot tell a
                // missing setting from an explicit "Sampling Clock". StepStartTypeString keeps
                // that difference.
                return GetStepStartType(mStepStartType);
            }
        }

        /// <summary>
        /// 文字列のBufOvrErr
        /// </summary>
        public string BufOvrErrString
        {
            get
            {
                return mBufOvrErr;
            }
        }

        /// <summary>
        /// Enumに変換したBufOvrErr
        /// </summary>
        public ErrorProcess BufOvrErr
        {
            get
            {
                // Empty or unrecognised text maps to Stop, as GetErrorProcess does for OvrRunErr
                // as well.
                return GetErrorProcess(mBufOvrErr);
            }
        }

        /// <summary>
        /// 文字列のOvrRunErr
        /// </summary>
        public string OvrRunErrString
        {
            get
            {
                return mOvrRunErr;
            }
        }

        /// <summary>
        /// Enumに変換したOvrRunErr
        /// </summary>
        public ErrorProcess OvrRunErr
        {
            get
            {
                return GetErrorProcess(mOvrRunErr);
            }
        }

        /// <summary>
        /// THMonIntvl
        /// </summary>
        public double THMonIntvl
        {
            get
            {
                return mTHMonIntvl;
            }
        }

        /// <summary>
        /// IOConfigEnable
        /// </summary>
        public bool IOConfigEnable
        {
            get
            {
                return mIOConfigEnable;
            }
        }

        /// <summary>
        /// IOConfigPath
        /// </summary>
        public string IOConfigPath
        {
            get
            {
                return mIOConfigPath;
            }
        }

        /// <summary>
        /// Defaultでない場合のIOConfigPath
        /// </summary>
        public string AvailableIOConfigPath
        {
            get
            {
                // Only the exact wildcard "*.ioproj" is suppressed. Any other value, including "",
                // is returned unchanged.
                if (mIOConfigPath != kDefault_IOPFPath)
                {
                    return mIOConfigPath;
                }

                return "";
            }
        }

        /// <summary>
        /// IsADXSystem
        /// </summary>
        public bool IsADXSystem
        {
            get
            {
                return mIsADXSystem;
            }
        }

        /// <summary>
        /// DriverIndex
        /// </summary>
        public int DriverIndex
        {
            get
            {
                // Recomputed from DriverName on every read. The result is -1 when the text after
                // the "ADXPRTSComm" prefix length is not a number.
                return GetDriverIndex(DriverName);
            }
        }
        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="section">section</param>
        /// <param name="solutionInfo">ソリューション情報</param>
        /// <returns>失敗：-1，成功：0</returns>
        internal override int Initialize(string section, BaseSolutionInformation solutionInfo)
        {
            // The whole body is wrapped, so any exception becomes -1. One example is Path.Combine
            // receiving a null SupportDir. Fields assigned before the exception keep their new
            // values.
            try
            {
                if (solutionInfo == null)
                {
                    return -1;
                }

                // The base loads this section's entries and sets DRIVER NAME, MODULE_ID, ENABLED
                // and STATUS. Every read below comes from those entries.
                if (base.Initialize(section, solutionInfo) != 0)
                {
                    return -1;
                }

                // The base also succeeds when the section has no lines and returns an empty list,
                // so an empty section is rejected here instead. A null Count never reaches this
                // point, because the base has already returned -1 in that case.
                if (Count == 0)
                {
                    return -1;
                }

                //IPAddress
                mIPAddress = base.GetDriverInformationAsString(ADXPRTSCommInfo.kETHERNET_INET);

                mRealTimeModulePath = base.GetDriverInformationAsString(ADXPRTSCommInfo.kRT_MODULE_PATH);

                // The model name is taken only when the path holds no invalid characters. For
                // example "C:\Models\Pump.rtmodule" gives "Pump". Otherwise mModelName stays "".
                if (mRealTimeModulePath.IndexOfAny(Path.GetInvalidPathChars()) < 0)
                {
                    //RT_MODULE_PATHのファイル名をモデル名とする
                    mModelName = Path.GetFileNameWithoutExtension(mRealTimeModulePath);
                }

                //ADXモデルディレクトリー
                string modelFolderPath = Path.Combine(solutionInfo.SupportDir, kADXPRTS_FOLDERNAME);
                // The model folder is "<SupportDir>\AD-XPRTS\<ModuleID>Model". For example
                // ModuleID "3" gives "...\AD-XPRTS\3Model", and a null ModuleID gives
                // "...\AD-XPRTS\Model". ADXPRTSCommSolutionInfo.GetModelDir builds the same path.
                modelFolderPath = Path.Combine(modelFolderPath, this.ModuleID + kModel);

                // A missing folder is reported through Error.Detect but still returns 0. The
                // parameters below then keep their defaults and DevEnvVersion stays Unknown.
                if (!Directory.Exists(modelFolderPath))
                {
                    Error.Detect(Resources.Error_NotFoundModuleModelFolder, modelFolderPath);
                    return 0;
                }

                mModelfolderLastWriteTime = Directory.GetLastWriteTime(modelFolderPath);

                //info file
                string infoFilePath = Path.Combine(modelFolderPath, mModelName + kInfoFile);
                // A missing "<ModelName>.info" in the model folder gets the same treatment: it is
                // reported, 0 is returned and the fields read later keep their defaults.
                if (!File.Exists(infoFilePath))
                {
                    Error.Detect(Resources.Error_NotFoundModelInfoFile, infoFilePath);
                    return 0;
                }

                // Get Device Environment Version
                this.GetEnviromentFromInfoFile(infoFilePath);

                // GetEnviromentFromInfoFile's bool result is not checked here. An info file
                // without a BuildDirSuffix line still counts as success and leaves DevEnvVersion
                // Unknown.
                mInfoFileLastWriteTime = File.GetLastWriteTime(infoFilePath);


                //IO
                string ioPath = Path.Combine(modelFolderPath, kADXPRTS_IO_FOLDERNAME);
                // The IO subfolder is optional. Without it the write time stays MinValue and
                // initialization continues.
                if (Directory.Exists(ioPath))
                {
                    mIOFolderLastWriteTime = Directory.GetLastWriteTime(ioPath);
                }

                // A value that is missing or cannot be converted becomes 0, 0.0 or "" through the
                // base's GetDriverInformationAs* helpers.
                mMonTHDataDeciCnt = this.GetDriverInformationAsInt32(kSYSCODEPARAM_MONTHDATADECICNT);

                mSampInterval = base.GetDriverInformationAsDouble(kSYSCODEPARAM_SAMPINTERVAL);

                mStepStartType = base.GetDriverInformationAsString(kSYSCODEPARAM_STEPSTARTTYPE);

                mBufOvrErr = base.GetDriverInformationAsString(kSYSPARAM_BUFOVRERR);

                mOvrRunErr = base.GetDriverInformationAsString(kSYSPARAM_OVRRUNERR);

                mTHMonIntvl = base.GetDriverInformationAsDouble(kSYSPARAM_THMONINTVL);

                // Convert.ToBoolean gives true only for text such as "True" or "true". Values such
                // as "1" or "yes" cannot be converted and read as false.
                mIOConfigEnable = base.GetDriverInformationAsBoolean(kIOCONFIG_ENABLE);

                mIOConfigPath = base.GetDriverInformationAsString(kIOCONFIG_PATH);
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Reads info file, and gets Device Information from it.
        /// </summary>
        /// <param name="infoFilePath">Drv Info file path</param>
        /// <returns>true:  SubSystem key found,
        ///          false: Otherwise.</returns>
        private bool GetEnviromentFromInfoFile(string infoFilePath)
        {
            // Scans the lines in order and stops at the first one containing "BuildDirSuffix",
            // passing that whole line on. If a line containing "SubSystem_Info" comes first, the
            // scan ends with false. A missing file, a file with neither key, or any I/O error also
            // gives false.
            try
            {
                // Check file existence
                if (!File.Exists(infoFilePath))
                {
                    return false;
                }

                // This file is read with Encoding.Default, unlike Config.drv, which ConfigDrv
                // reads as code page 932.
                using (StreamReader infoReader = new StreamReader(infoFilePath, System.Text.Encoding.Default))
                {
                    string newLine;
                    while ((newLine = infoReader.ReadLine()) != null)
                    {
                        // Ignore empty line
                        if (string.IsNullOrWhiteSpace(newLine))
                        {
                            continue;
                        }

                        // Locate SubSystem information in info
                        if (newLine.Contains(k_InfoFilekey_BuildDirSuffix))
                        {
                            // Contains matches anywhere in the line, so "$BuildDirSuffix,WinPC"
                            // qualifies whatever comes before the key.
                            SetEnvironmentFromInfoFileString(newLine);
                            return true;
                        }

                        // This test comes after the BuildDirSuffix test, so a line holding both
                        // keys is still treated as the suffix line.
                        if (newLine.Contains(k_InfoFilekey_SubSystem_Info))
                        {
                            // Does not process anymore
                            return false;
                        }
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets development environment from string read from info.
        /// </summary>
        /// <param name="targetString">Format<br/>
        /// $BuildDirSuffix,&lt;SubSystem&gt;<br/>
        /// Example: $BuildDirSuffix,WinPC</param>
        /// <returns></returns>
        private bool SetEnvironmentFromInfoFileString(string targetString)
        {
            // Lowercasing first makes the fragment tests case-insensitive. The key text
            // "builddirsuffix" contains none of the fragments, so only the value part decides. For
            // example "$BuildDirSuffix,WinPC" becomes "$builddirsuffix,winpc", which selects
            // WinPC.
            targetString = targetString.ToLowerInvariant();
            // The tests run in this order and the first hit wins, so a value naming two targets
            // resolves to whichever is tested first. For example, a line containing both "ad5410"
            // and "winpc" gives AD5410.
            if (targetString.Contains(k_BuildDirSuffixType_AD5410))
            {
                mDevEnvVersion = DevEnvVersion.AD5410;
            }
            else if (targetString.Contains(k_BuildDirSuffixType_AD5435))
            {
                mDevEnvVersion = DevEnvVersion.AD5435;
            }
            else if (targetString.Contains(k_BuildDirSuffixType_AD5440))
            {
                mDevEnvVersion = DevEnvVersion.AD5440;
            }
            else if (targetString.Contains(k_BuildDirSuffixType_AD5445))
            {
                mDevEnvVersion = DevEnvVersion.AD5445;
            }
            else if (targetString.Contains(k_BuildDirSuffixType_AD5454) || targetString.Contains(k_BuildDirSuffixType_CADX))
            {
                mDevEnvVersion = DevEnvVersion.AD5454;
            }
            else if (targetString.Contains(k_BuildDirSuffixType_WinPC))
            {
                mDevEnvVersion = DevEnvVersion.WinPC;
            }
            else if (targetString.Contains(k_BuildDirSuffixType_AD5436))
            {
                mDevEnvVersion = DevEnvVersion.AD5436;
            }
            else if (targetString.Contains(k_BuildDirSuffixType_HELIOS))
            {
                mDevEnvVersion = DevEnvVersion.HELIOS;
            }
            else
            {
                // An unrecognised value resets any earlier result to Unknown and returns false.
                mDevEnvVersion = DevEnvVersion.Unknown;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Step start condition translation
        /// </summary>
        /// <param name="type">クラスの変数宣言のStepStartType</param>
        /// <returns>Condition Enum</returns>
        private StepStartEventType GetStepStartType(string type)
        {
            // Matches "Sampling Clock" and "Timer" exactly and case-sensitively. Text such as
            // "timer" or "" falls to the default and gives SamplingClock.
            switch (type)
            {
                case kStepStartType_SamplingClock:
                    return StepStartEventType.SamplingClock;
                case kStepStartType_Timer:
                    return StepStartEventType.Timer;
                default:
                    return StepStartEventType.SamplingClock;
            }
        }
        /// <summary>
        /// Error process translation
        /// </summary>
        /// <param name="errProc">クラスの変数宣言のBufOvrErr，OvrRunErr</param>
        /// <returns>Process Enum</returns>
        private ErrorProcess GetErrorProcess(string errProc)
        {
            // Matches "Stop" and "Ignore" exactly and case-sensitively. Anything else, including
            // "", gives Stop.
            switch (errProc)
            {
                case kErrorProcess_Stop:
                    return ErrorProcess.Stop;
                case kErrorProcess_Ignore:
                    return ErrorProcess.Ignore;
                default:
                    return ErrorProcess.Stop;
            }
        }

        /// <summary>
        /// Get driver index number. Driver name follows in XXXXXNNN.
        /// Where XXXXX is common name and NNN is the index number.
        /// If failed to analize, returns '-1'.
        /// </summary>
        /// <param name="driverName">Driver name</param>
        /// <returns>Index number. Returns '-1' if failed.</returns>
        private int GetDriverIndex(string driverName)
        {
            try
            {
                // Skips as many characters as "ADXPRTSComm" has (11) without checking that the
                // name really starts with that prefix. For example "ADXPRTSComm12" leaves "12" and
                // returns 12. A name shorter than 11 characters, or a null name, throws here, and
                // the catch below turns that into -1.
                string numberString = driverName.Substring(ADXPRTSCommSolutionInfo.kDriverType_ADXPRTSComm.Length);
                int numberValue = 0;
                // int.TryParse also accepts surrounding whitespace and a sign, so "ADXPRTSComm-1"
                // returns -1, the same value as a failure.
                if (int.TryParse(numberString, out numberValue))
                {
                    return numberValue;
                }
            }
            catch (Exception)
            {
                // Pass through				
            }
            // Also reached when the remaining text is not a number, as in "ADXPRTSCommA".
            return -1;
        }

        /// <summary>
        /// STEP開始条件
        /// </summary>
        internal enum StepStartEventType
        {
            /// <summary>
            /// SamplingClock
            /// </summary>
            SamplingClock,

            /// <summary>
            /// Timer
            /// </summary>
            Timer,
        }

        /// <summary>
        /// エラー発生時の処理
        /// </summary>
        internal enum ErrorProcess
        {
            /// <summary>
            /// Stop
            /// </summary>
            Stop,

            /// <summary>
            /// Ignore
            /// </summary>
            Ignore,
        }

    }
}
