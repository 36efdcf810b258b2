/*
 * Builds and keeps the per-module mapping state between a simulation model's signals, parameters
 * and system code parameters and their RDB channels. The constructor only derives file locations
 * from the module ID and info file path. Init then loads the model tables through ModelBasicInfo
 * and reads the setting file into SettingInfoList. It merges both into AllSigParamSettingInfoList
 * and index-keyed signal and parameter views, flagging setting entries the model lacks as
 * ModelErr. Most other members read these dictionaries and the Aka and alias managers, which exist
 * only after Init. Edits come back through UpdateSettingInfoList, DeleteSettingInfo and the
 * Update* methods and are saved by WriteSettingInfo, the persistent-value writers and the
 * managers; several of these methods return true on failure rather than on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using NordaTec.TcNgi.Components.InfoFileAccessor;
using static NordaTec.TcNgi.Components.InfoFileAccessor.ModelInfoDataSet;


namespace Model
{
    #region Documentation
    /// <summary>
    /// Name: Core.cs
    /// Summary: This file contains client-based implementation for management of basic information for signals and parameters and channel mapping.
    /// Description: This class provides methods for converting signal spec file(s) and simulation model file into basic information for signals and parameters.
    /// Class Diagram: N/A
    /// Constructor(s): Core(string infoName, string driverName, string moduleID, string akaFileName, string aliasFileName, string reservedChPrefix, bool ioConfigEnable, string ioConfigFilePath, bool collapseArray, AutoAddChParser autoAddChParser, string execStatusCh)
    /// Method Summary:
    /// <para></para>
    /// Method: Init()
    /// <para>true: if there is an error initiating objects. false: otherwise. </para>
    /// Method: CheckSettingCompatibility()
    /// <para>true: compatible false: not compatible. </para>
    /// Method: CheckSignalMaximumCount(out int signalNum)
    /// <para>true: too much signal. false: acceptable signal number.</para>
    /// Method: CheckSignalHistoryMaximumCount(out int historyNum)
    /// <para>true: too much history. false: acceptable history number.</para>
    /// Method: CreateDefaultSettingInfoFile(string moduleID)
    /// <para>true: failed. false: created. </para>
    /// <para></para>
    /// <para></para>
    /// </summary>
    #endregion
	public class Core
    {
        #region fixed definition

        internal const int MaxIniLineLength = 26200;
        internal const int MaxPath = 520;
        private const string MappingFileName = "mapping.xml";
        private const string SystemParametersFileName = "SystemParameters.xml"; // Do not change it. Please follow the file name written in Info file.
        /// <summary>
        /// Fallback parameter limit that GetSignalParamLimitation applies when the info file's
        /// PrmMax is absent, not an integer, or below 1.
        /// </summary>
        private const int k_standardUpperLimit_ModelPrmCount = 349524;
        /// <summary>
        /// Appended to the module file's base name to form the info file name in
        /// ConstructInfoFilePath and GetInfoFilePath.
        /// </summary>
        public const string ModelInfoExtension = ".info";
        /// <summary>
        /// Joined directly to the module ID with no separator, so module "M1" gets a folder named
        /// "M1Model".
        /// </summary>
        private const string k_modelFolder = "Model";
        /// <summary>
        /// Name of the setting file inside the module's model folder; the file holds an
        /// XML-serialized List of SettingInfo.
        /// </summary>
        public const string k_settingInfoFile = "Model.setting";
        public const string k_defaultAliasFileName = "[MID]AliasDef.als";
        public const string k_default_undefinedAlias = "*.als";
        public const string k_folderName_IO = "IO";
        /// <summary>
        /// Separates the full path from the stored value on each PersistentVal.mss line; fields
        /// after the second are dropped when reading.
        /// </summary>
        private const char k_mss_separater = '\t';
        /// <summary>
        /// Separates the channel name from its value on each SysAdxSystemcodeParameterVal.ini line.
        /// </summary>
        private const char k_channel_separater = '=';

        /// <summary>
        /// Only forwarded to ModelBasicInfo together with the IO config path; Core does not read it
        /// otherwise.
        /// </summary>
        private bool m_ioConfigEnable = false;

        /// <summary>
        /// When true, an array stays as one entry whose name ends in "[]" or "[][]" instead of one
        /// entry per element; this changes CreateSettingInfo, parent lookups, index lookups and
        /// GetFullPathByWorkingIndex.
        /// </summary>
        private bool m_collapseArray = false;
        /// <summary>
        /// Optional. When set, it supplies the reserved-channel count and the free channel names
        /// and receives activated settings, replacing the ReservedChPrefix scan of RDB channel
        /// names.
        /// </summary>
        private AutoAddChParser m_autoAddChParser;

        #endregion

        #region private members

        private SettingInfoFileAccessor m_settingInfoAccessor = new SettingInfoFileAccessor();

        /// <summary>
        /// Entries read from the setting file, keyed by full path; Init adds nothing to it, but
        /// UpdateSettingInfoList and DeleteSettingInfo change it.
        /// </summary>
        private Dictionary<string, SettingInfo> _settingInfoList = null;

        /// <summary>
        /// All model entries plus setting entries the model lacks, keyed by each entry's Name;
        /// every lookup by path, index or channel searches this dictionary.
        /// </summary>
        private Dictionary<string, SettingInfo> _allSigParamSettingInfoList = null;

        /// <summary>
        /// Signal entries of the combined list keyed by RemoteIndex; built only in
        /// CreateAllSigParamList, so later deletions do not remove entries from it.
        /// </summary>
        private Dictionary<int, SettingInfo> _allSignalSettingInfoIndexList = null;

        /// <summary>
        /// Parameter counterpart of the signal index list, with the same build-once rule.
        /// </summary>
        private Dictionary<int, SettingInfo> _allParamSettingInfoIndexList = null;

        /// <summary>
        /// Entries removed during this session. The channel pickers skip their channels, and
        /// UpdateCustomerName and UpdateAlias process them.
        /// </summary>
        private Dictionary<string, SettingInfo> _deletedSettingInfoList = null;

        /// <summary>
        /// Entries whose PropertyChanged fired since Init, each recorded once by
        /// MapInfo_PropertyChanged.
        /// </summary>
        private List<MapInfo> _modifiedInfoList = null;

        /// <summary>
        /// Holds the model tables that CreateAllSigParamList, GetModelInfoValue and the data-row
        /// helpers read; Init calls its Init before any of them runs.
        /// </summary>
        public ModelBasicInfo ModelBasicInfo { get; }
        
        
        #region calneNix working dirs
        /// <summary>
        /// Full path of the model's .info file; its ancestor folders also give SUPPORTDIR and the
        /// fallback location of SystemParameters.xml.
        /// </summary>
        private string InfoFilePath { get; }
        public string DriverName { get; }
        internal string SettingFilePath { get; }
        internal string PersistentValFilePath { get; }
        internal string SysAdxSystemcodeParameterValFilePath { get; }
        /// <summary>
        /// Entries found in PersistentVal.mss during Init; stays null when that file did not exist,
        /// which makes UpdatePersistentValue return an empty array.
        /// </summary>
        internal Dictionary<string, SettingInfo> ReadPersistentValList { get; private set; }
        /// <summary>
        /// Entries found in the shared system code parameter file during Init, keyed by channel
        /// name; null when the file did not exist.
        /// </summary>
        internal Dictionary<string, SettingInfo> ReadSysAdxSystemcodeParameterValList { get; private set; }
        
        /// <summary>
        /// Number of reserved names, prefix plus 0 to N-1, that the channel pickers try; fixed at
        /// construction and never recounted.
        /// </summary>
        private int NumReserveChannels { get; }
        internal string AkaFilePath { get; }
        internal string AliasFilePath { get; }
        private string m_ioConfigFilePath = string.Empty;
        /// <summary>
        /// Reserved channel names are this prefix followed by a decimal counter, e.g. prefix "RSV"
        /// gives "RSV0", "RSV1" and so on.
        /// </summary>
        private string ReservedChPrefix { get; }

        #endregion
        #region for checking alias format

        internal string ModuleID { get; }

        /// <summary>
        /// Created in Init; UpdateCustomerName and SetDefaultCustomerNameAlias dereference it, so
        /// they need a successful Init first.
        /// </summary>
        internal AkaManager AkaFileManager { get; set; }

        /// <summary>
        /// Created in Init after the Aka manager loads; an Aka load failure leaves it unset.
        /// </summary>
        internal AliasManager AliasFileManager { get; set; }

        public bool CollapseArray
        {
            get { return m_collapseArray; }
        }
        #endregion

        #region Signal limitation
        // the variable "-1" indicates undefined. 
        public int SignalMaxCount { get; private set; } = -1;
        /// <summary>
        /// Limit for signals with TimeHistory set, taken from the info file's 2DSigMax field.
        /// </summary>
        public int SignalHistoryMaxCount { get; private set; } = -1;
        /// <summary>
        /// Taken from PrmMax; after GetSignalParamLimitation runs it is at least 1, since values
        /// below 1 fall back to k_standardUpperLimit_ModelPrmCount.
        /// </summary>
        public int ParameterMaxCount { get; private set; } = -1;
        /// <summary>
        /// Raw ExtensionFlag value from the info file, -1 when absent or not an integer.
        /// </summary>
        public int ExtensionFlag { get; private set; } = -1;
        
        #endregion

        /// <summary>
        /// First full path seen for each signal remote index, recorded while the combined list is
        /// built; GetFullPathByWorkingIndex reads it when arrays are not collapsed. These three
        /// maps are never cleared, so a repeated Init keeps the earlier name for an index already
        /// present.
        /// </summary>
        private Dictionary<int, string> m_signalNameList = new Dictionary<int, string>();
        private Dictionary<int, string> m_paramNameList = new Dictionary<int, string>();
        private Dictionary<int, string> m_sysparamNameList = new Dictionary<int, string>();

        // for model stop detection
        private static string ExecStatusChName { get; set; } = string.Empty;

        /// <summary>
        /// Process name whose presence means the RDB server is running; when no such process
        /// exists, IsModelStop reports stopped without reading anything.
        /// </summary>
        private const string k_proc_RDBServ = "rdbserv";
        private const double k_modelStop = 2; // 2: model stop
        /// <summary>
        /// When the current process has this name, IsModelStop reconnects to RDB before it reads
        /// the status channel.
        /// </summary>
        private const string k_proc_ModelMappingDialog = "ModelMappingDialog";
        #endregion

        #region Constructor(s) / Initializer
        /// <summary>
        /// Resolves every file path from the module ID and info file and counts reserved channels,
        /// but reads no model data, so Init must follow before the lists are used. The order
        /// matters: SUPPORTDIR is set before any $SUPPORTDIR-based path is resolved, and
        /// m_autoAddChParser and ReservedChPrefix are set before GetReservedChannelCount reads
        /// them.
        /// </summary>
        public Core(string infoName, string driverName, string moduleID, string akaFileName, string aliasFileName,
            string reservedChPrefix, bool ioConfigEnable, string ioConfigFilePath, bool collapseArray, AutoAddChParser autoAddChParser, string execStatusCh = "")
        {
            InfoFilePath = infoName; // info file path; 
            DriverName = driverName;
            ModuleID = moduleID; 

            // Three folder levels above the info file, e.g. A\B\C\D\m.info gives A\B.
            ImportedAPI.SUPPORTDIR = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(infoName)));
            // Aka
            AkaFilePath = FileUtility.GetiTestMacroAbsolutePath(Path.Combine(@"$SUPPORTDIR\DB\Customer", akaFileName));
            // Alias
            AliasFilePath = FileUtility.GetiTestMacroAbsolutePath(Path.Combine(@"$SUPPORTDIR\DB\Alias", aliasFileName));

            m_autoAddChParser = autoAddChParser;
            ReservedChPrefix = reservedChPrefix;
            NumReserveChannels = GetReservedChannelCount();

            // These Configure helpers also create the model folder when it does not exist yet.
            SettingFilePath = ConfigureSettingFilePath(ModuleID);
            PersistentValFilePath = ConfigurePersistentValFilePath(ModuleID);
            SysAdxSystemcodeParameterValFilePath = ConfigureSysAdxSystemcodeParameterValFilePath();

            m_ioConfigEnable = ioConfigEnable;
            m_ioConfigFilePath = ioConfigFilePath;

            m_collapseArray = collapseArray;

            // Static, so the most recently constructed Core decides which channel every
            // IsModelStop call reads.
            ExecStatusChName = execStatusCh;

            ModelBasicInfo = new ModelBasicInfo(infoName, SettingFilePath, m_ioConfigEnable, m_ioConfigFilePath, collapseArray);
        }
        
        /// <summary>
        /// Returns false only when the RDB server process is running, a status channel name is
        /// configured, the read returns 0 and the value read differs from 2. Every other case
        /// counts as stopped, including no server, no channel name and a failed read.
        /// </summary>
        internal static bool IsModelStop()
        {
            bool isModelStop = true;
            var processes = Process.GetProcessesByName(k_proc_RDBServ);
            if (processes.Length != 0)
            {
                string currProcName = Process.GetCurrentProcess().ProcessName;
                if (currProcName == k_proc_ModelMappingDialog)
                {
                    // Disconnects and connects again with "." so the read below goes over a new
                    // connection.
                    ImportedAPI.RDB.RDBDisconnect();
                    ImportedAPI.RDB.RDBConnectEx(".");
                }

                // Preset to the stopped value, so a failed read leaves the answer at stopped.
                double execStatus = k_modelStop; // 2: model stop
                if (!string.IsNullOrEmpty(ExecStatusChName))
                {
                    int result = ImportedAPI.RDB.RDBGetHandleRead(ExecStatusChName, "dEU", ref execStatus);
                    // A non-zero result means the read failed, and the preset stopped value is
                    // kept.
                    if (result == 0 && execStatus != k_modelStop)
                    {
                        return false;
                    }
                }
            }
            return isModelStop;
        }

        /// <summary>
        /// A parser's count takes precedence. Without a parser, the count is the number of RDB
        /// channel names that contain the prefix anywhere, not only at the start. With neither, the
        /// count is zero, and both channel pickers then return nothing.
        /// </summary>
        private int GetReservedChannelCount()
        {
            int count = 0;
            if (m_autoAddChParser != null)
            {
                count = m_autoAddChParser.AutoAddChCount;
            }
            else if (!string.IsNullOrEmpty(ReservedChPrefix))
            {
                var channels = ImportedAPI.RDB.ChannelNames;
                foreach (var str in channels)
                {
                    if (str.Contains(ReservedChPrefix))
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Initializes the objects of the Core class.
        /// </summary>
        /// <returns>true if there is an error initiating objects. false otherwise.</returns>
        public bool Init()
        {
            // Returns true on any failure and false on success. It first checks the required
            // files, showing one message box per missing file. Under a wait cursor it then loads
            // the model and the setting file, builds the combined lists, applies map status, data
            // types and persistent flags, and loads the Aka and alias files. CreateAllSigParamList
            // reads both SettingInfoList and ModelBasicInfo, and the Update* steps read the list
            // it builds, so these calls must keep this order.
            if (!File.Exists(InfoFilePath))
            {
                MessageBox.Show("Cannot find Info file." + Environment.NewLine + "File Name: " + InfoFilePath,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return true;
            }

            // The setting file must already exist; CreateDefaultSettingInfoFile writes an empty
            // one.
            if (!File.Exists(SettingFilePath))
            {
                MessageBox.Show("Cannot find Setting file." + Environment.NewLine + "File Name: " + SettingFilePath,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return true; 
            }

            // check system parameter file path
            if (!File.Exists(SystemParametersPath))
            {
                // Fallback location is the info file's grandparent folder, e.g. X\Y\m.info looks
                // in X. The file is moved, not copied, so it is gone from there afterwards.
                string configIFFolder = Path.GetDirectoryName(Path.GetDirectoryName(InfoFilePath));
                string orgSysParamPath = Path.Combine(configIFFolder, SystemParametersFileName);
                if (File.Exists(orgSysParamPath))
                {
                    File.Move(orgSysParamPath, SystemParametersPath);
                }
                else
                {
                    MessageBox.Show("Cannot find SystemParameter file." + Environment.NewLine + "File Name: " + SystemParametersPath,
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return true;
                }
            }

            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                ModelBasicInfo.Init(); 

                SettingInfoList = LoadSettingInfoList(SettingFilePath);

                if (m_autoAddChParser != null)
                {
                    m_autoAddChParser.ActivateChannels(SettingInfoList.Values.ToArray());
                }

                // The out arguments are the fields themselves, so while this runs
                // AllSigParamSettingInfoList already refers to the dictionary under construction,
                // and lookups made through the public helpers see the partly built list.
                CreateAllSigParamList(out _allSigParamSettingInfoList, out _allSignalSettingInfoIndexList, out _allParamSettingInfoIndexList);
                
                // Needs the combined list, so it has to follow CreateAllSigParamList.
                UpdateMapStatus();
                UpdateModelDataType();
                UpdatePersistentVal();
                UpdateSysAdxSystemcodeParameterVal();

                // Both lists start empty on each Init; the channel pickers, the Aka and alias
                // updates and the PropertyChanged handler read them, so they must exist before any
                // edit.
                DeletedSettingInfoList = new Dictionary<string, SettingInfo>();
                ModifiedInfoList = new List<MapInfo>();
                
                string localConfigFile = MappingDialogHelper.GetLocalConfigFile();
                AkaFileManager = new AkaManager(AkaFilePath, DriverName, localConfigFile);
                // A failed Aka load ends Init with true and no message here, before the alias
                // manager is created.
                if (!AkaFileManager.Load())
                {
                    return true;
                }
                AliasFileManager = new AliasManager(AliasFilePath, DriverName, localConfigFile);
                // if alias file dose not exist, create file.
                if (!File.Exists(AliasFilePath))
                {
                    // Saves the newly constructed manager so that a file exists before Load reads
                    // it.
                    AliasFileManager.Save();
                }
                AliasFileManager.Load();
                // Runs last and reads its limits from the model info table loaded above.
                GetSignalParamLimitation();
            }
            catch (OutOfMemoryException)
            {
                MessageBox.Show("OutOfMemory occurred. This rtmodule is too big. calneNix cannot load this rtmodule.",
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return true;
            }
            catch (Exception)
            {
                // Any other exception, such as a deserialization error or a repeated name in the
                // setting file or model, ends Init with true and no message.
                return true;
            }
            finally
            {
                // Restores whatever cursor was showing before, on every exit path out of the try.
                Cursor.Current = cursor;
            }
            return false;
        }

        /// <summary>
        /// Each limit keeps -1 when its info field is absent or not an integer, because
        /// GetModelInfoValue then returns an empty string and TryParse fails. For example, SigMax
        /// "500" gives 500, while an empty SigMax leaves -1.
        /// </summary>
        private void GetSignalParamLimitation()
        {
            try
            {
                if (int.TryParse(GetModelInfoValue("SigMax"), out int sigCount))
                {
                    SignalMaxCount = sigCount;
                }
                if (int.TryParse(GetModelInfoValue("2DSigMax"), out int hSigCount))
                {
                    SignalHistoryMaxCount = hSigCount;
                }
                if (int.TryParse(GetModelInfoValue("PrmMax"), out int prmCount))
                {
                    ParameterMaxCount = prmCount;
                }
                if (int.TryParse(GetModelInfoValue("ExtensionFlag"), out int extensionFlag))
                {
                    ExtensionFlag = extensionFlag;
                }
                if (ParameterMaxCount < 1)
                {
                    ParameterMaxCount = k_standardUpperLimit_ModelPrmCount;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region validation method(s)

        /// <summary>
        /// Checks whether the current setting file is compatible with MappingDialogS2.
        /// </summary>
        /// <returns>true if compatible. false otherwise.</returns>
        public bool CheckSettingCompatibility()
        {
            // Scans the raw setting file text for a closing Alias tag in any letter case, e.g.
            // "</alias>", and any such line marks the file incompatible. WriteSettingInfo clears
            // Alias on every entry it writes. Opening a setting file that does not exist throws.
            bool isCompatible = true;

            // Alias="" => Alias CDATA /, </Alias>
            Regex regex = new Regex("</Alias>", RegexOptions.IgnoreCase);
            using (StreamReader sr = new StreamReader(SettingFilePath))
            {
                string line = "";
                while ((line = sr.ReadLine()) != null)
                {
                    if (regex.Match(line).Success)
                    {
                        isCompatible = false;
                        break;
                    }
                }
            }

            return isCompatible;
        }

        /// <summary>
        /// Determines if the maximum signal number is exceeded in setting file.
        /// </summary>
        /// <param name="signalNum">On return, signal number defined in a work file.</param>
        /// <returns>true if maximum signal number in info file is exceeded. false otherwise.</returns>
        public bool CheckSignalMaximumCount(out int signalNum)
        {
            // Counts SettingInfoList, the setting file entries, not the combined model list.
            return CheckSignalMaximumCount(SettingInfoList.Values.ToList(), out signalNum);
        }

        /// <summary>
        /// Counts only signals that have a channel name. The limit applies only when SignalMaxCount
        /// is positive, so -1 or 0 means no limit. For example, a limit of 100 with 101 mapped
        /// signals returns true with signalNum 101.
        /// </summary>
        internal bool CheckSignalMaximumCount(List<SettingInfo> settingInfoList, out int signalNum)
        {
            var filtered = new List<SettingInfo>();
            foreach (SettingInfo si in settingInfoList)
            {
                if (si.Type == Map.eRemoteType.Signal && !string.IsNullOrEmpty(si.ChannelName))
                {
                    filtered.Add(si);
                }
            }
            signalNum = filtered.Count;
            return SignalMaxCount > 0 && signalNum > SignalMaxCount;
        }

        /// <summary>
        /// Determines if the maximum signal history number is exceeded in setting file.
        /// </summary>
        /// <param name="historyNum">On return, signal history number defined in a work file.</param>
        /// <returns>true if maximum signal history number in info file is exceeded. false otherwise.</returns>
        public bool CheckSignalHistoryMaximumCount(out int historyNum)
        {
            // Unlike the signal check, this uses the combined list and counts TimeHistory signals
            // whether or not they have a channel.
            return CheckSignalHistoryMaximumCount(this.AllSigParamSettingInfoList.Values.ToList(), out historyNum);
        }

        /// <summary>
        /// Same rule as the signal check: there is no limit unless SignalHistoryMaxCount is
        /// positive.
        /// </summary>
        internal bool CheckSignalHistoryMaximumCount(List<SettingInfo> settingInfoList, out int historyNum)
        {
            historyNum = 0;
            foreach (SettingInfo si in settingInfoList)
            {
                if (si.Type == Map.eRemoteType.Signal && si.TimeHistory)
                {
                    historyNum++;
                }
            }
            return SignalHistoryMaxCount > 0 && historyNum > SignalHistoryMaxCount;
        }

        /// <summary>
        /// Tries prefix+0, prefix+1 and so on up to NumReserveChannels-1. It returns the first name
        /// not held by SettingInfoList, additionalRefList or DeletedSettingInfoList, or an empty
        /// string when all are taken. For example, with prefix "RSV" and three reserved names, RSV0
        /// mapped and RSV1 in the deleted list give "RSV2".
        /// </summary>
        private string GetNextAvailableChannel(List<SettingInfo> additionalRefList)
        {
            string availableCh = string.Empty;
            string candidateCh = string.Empty;
            bool isValid = true;
            for (int i = 0; i < NumReserveChannels; i++)
            {
                isValid = true;
                candidateCh = ReservedChPrefix + i.ToString(); 
                foreach (SettingInfo settingInfo in SettingInfoList.Values)
                {
                    if (settingInfo.ChannelName == candidateCh)
                    {
                        isValid = false;
                        break;
                    }
                }
                if (isValid)
                {
                    foreach (SettingInfo settingInfo in additionalRefList)
                    {
                        if (settingInfo.ChannelName == candidateCh)
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
                if (isValid)
                {
                    // Channels of deleted entries are skipped too, so they are not handed out
                    // again while DeletedSettingInfoList holds them.
                    foreach (SettingInfo settingInfo in DeletedSettingInfoList.Values)
                    {
                        if (settingInfo.ChannelName == candidateCh)
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
                if (isValid)
                {
                    availableCh = candidateCh;
                    break;
                }
            }
            return availableCh;
        }

        /// <summary>
        /// Delegates to the parser when one is set. Otherwise it collects free reserved names in
        /// counter order, checking the combined list and the deleted list. The limit is tested only
        /// after an add, so a count of zero or less still yields one name when any is free. Fewer
        /// than count names come back when the reserve runs out.
        /// </summary>
        internal List<string> GetAvailableChannelList(int count)
        {
            var availableChList = new List<string>();
            if (m_autoAddChParser != null)
            {
                availableChList = m_autoAddChParser.GetAvailableChannelList(count);
            }
            else
            {
                string candidateCh = string.Empty;
                for (int i = 0; i < NumReserveChannels; i++)
                {
                    bool isValid = true;
                    candidateCh = ReservedChPrefix + i.ToString();
                    foreach (SettingInfo settingInfo in AllSigParamSettingInfoList.Values)
                    {
                        if (settingInfo.ChannelName == candidateCh)
                        {
                            isValid = false;
                            break;
                        }
                    }
                    if (isValid)
                    {
                        foreach (SettingInfo settingInfo in DeletedSettingInfoList.Values)
                        {
                            if (settingInfo.ChannelName == candidateCh)
                            {
                                isValid = false;
                                break;
                            }
                        }
                    }
                    if (isValid)
                    {
                        availableChList.Add(candidateCh);
                        if (availableChList.Count >= count)
                        {
                            break;
                        }
                    }
                }
            }

            return availableChList;
        }
        #endregion

        #region utility

        /// <summary>
        /// Points to SystemParameters.xml in this module's model folder under $SUPPORTDIR,
        /// recomputed on every read.
        /// </summary>
        private string SystemParametersPath
        {
            get
            {
                return FileUtility.GetiTestMacroAbsolutePath(Path.Combine(GetLocalModelFolderPath(ModuleID, string.Empty), SystemParametersFileName));
            }
        }
        /// <summary>
        /// An empty solutionFolderPath resolves $SUPPORTDIR\AD-XPRTS; otherwise the folder is
        /// joined as plain text, e.g. "C:\Sol" with module "M1" gives "C:\Sol\AD-XPRTS\M1Model". On
        /// an exception a message box is shown and an empty string returned.
        /// </summary>
        public static string GetLocalModelFolderPath(string moduleID, string solutionFolderPath = "")
        {
            string modelFolderPath = "";

            try
            {
                if(string.IsNullOrEmpty(solutionFolderPath))
                {
                    modelFolderPath = Path.Combine(FileUtility.GetiTestMacroAbsolutePath(@"$SUPPORTDIR" + @"\AD-XPRTS"), moduleID + k_modelFolder);
                }
                else
                {
                    modelFolderPath = solutionFolderPath + @"\AD-XPRTS\" + moduleID + k_modelFolder;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Couldn't get setting file path: " + e.Message);
            }

            return modelFolderPath;
        }
        /// <summary>
        /// Returns the setting file path and creates the model folder when needed. On failure it
        /// shows a message and returns whatever path had been built before the exception.
        /// </summary>
        private static string ConfigureSettingFilePath(string moduleId)
        {
            string settingFilePath = "";

            try
            {
                string localModelFolderPath = GetLocalModelFolderPath(moduleId);
                settingFilePath = Path.Combine(localModelFolderPath, k_settingInfoFile);

                if (!Directory.Exists(localModelFolderPath))
                {
                    Directory.CreateDirectory(localModelFolderPath);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Couldn't configure setting file path: " + e.Message);
            }

            return settingFilePath;
        }
        /// <summary>
        /// Creates the default setting file if there is not.
        /// </summary>
        public static bool CreateDefaultSettingInfoFile(string moduleID)
        {
            // Writes an empty List of SettingInfo to the module's setting file, replacing any
            // existing file, and creates the model folder if needed. WriteSettingInfo reports
            // write errors in its own message box.
            bool isError = false;
            string settingFilePath = ConfigureSettingFilePath(moduleID);
            WriteSettingInfo(new Dictionary<string, SettingInfo>(), settingFilePath);
            
            return isError;
        }

        /// <summary>
        /// Builds a placeholder Map of type None for each RDB channel name and returns null when
        /// RDB lists no channels. A repeated name makes Add throw; the message is shown and the
        /// dictionary built so far is returned.
        /// </summary>
        private static Dictionary<string, Map> GetRDBChannels(int deviceId)
        {
            Dictionary<string, Map> channelList = null;
            try
            {
                //Check curret device list channel list 
                string[] channelNames =ImportedAPI.RDB.ChannelNames;
                if (channelNames != null && channelNames.Length > 0)
                {
                    channelList = new Dictionary<string, Map>(channelNames.Length);
                    foreach (string name in channelNames)
                    {
                        Map map = new Map(name, "", Map.eRemoteType.None, 0, 0, false, Map.MapStatusEnum.None, "");
                        channelList.Add(name, map);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return channelList;
        }
        /// <summary>
        /// Use $(CONFIGDRV) to create a valid path for the info file.
        /// This method needs to be called by MappingDialog
        /// </summary>
        /// <param name="moduleID"></param>
        /// <param name="moduleFileName"></param>
        /// <param name="configDrvPath">Value of the environment arg: CONFIGDRV </param>
        /// <returns></returns>
        public static string ConstructInfoFilePath(string moduleID, string moduleFileName, string configDrvPath)
        {
            // configDrvPath names a file, and its folder becomes the solution folder; when that
            // file does not exist, the folder falls back to $SUPPORTDIR. The info name is the
            // module file's base name plus .info, e.g. "plant.dll" gives "plant.info". When the
            // info file does not exist its folder is created, but the file itself is not.
            string solutionFolderPath = "";
            if (File.Exists(configDrvPath))
            {
                solutionFolderPath = Path.GetDirectoryName(configDrvPath);
            }

            string infoFilePath = Path.Combine(GetLocalModelFolderPath(moduleID, solutionFolderPath),
                Path.GetFileNameWithoutExtension(moduleFileName) + ModelInfoExtension);
            if (!File.Exists(infoFilePath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(infoFilePath));
            }

            return infoFilePath;
        }

        //This is to be used by the code migration
        internal static string GetInfoFilePath(string moduleID, string moduleFileName, string solutionFolder)
        {
           // Builds the same path as ConstructInfoFilePath from a solution folder given directly,
           // with no existence checks and no folder creation.
           return Path.Combine(GetLocalModelFolderPath(moduleID, solutionFolder),
               Path.GetFileNameWithoutExtension(moduleFileName) + ModelInfoExtension);
        }

        #region Signal/Parameter Setting Info Reader/Writer
        /// <summary>
        /// Saves SettingInfoList to the setting file and returns true on failure.
        /// </summary>
        public bool WriteSettingInfo()
        {
            return WriteSettingInfo(this.SettingInfoList, this.SettingFilePath);
        }

        /// <summary>
        /// Serializes copies, so the live entries keep their aliases while each written entry has
        /// an empty Alias; aliases are stored through AliasFileManager instead. Returns true after
        /// showing the error.
        /// </summary>
        private static bool WriteSettingInfo(Dictionary<string, SettingInfo> settingInfoDictionary, string settingFilePath)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<SettingInfo>));
                using (StreamWriter streamWriter = new StreamWriter(settingFilePath))
                {
                    List<SettingInfo> settingInfoList = new List<SettingInfo>();
                    foreach (SettingInfo settingInfo in settingInfoDictionary.Values)
                    {
                        SettingInfo sinfo = new SettingInfo(settingInfo);
                        sinfo.Alias = string.Empty;
                        settingInfoList.Add(sinfo);
                    }
                    xmlSerializer.Serialize(streamWriter, settingInfoList);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error saving signal/parameter setting info: " + e.Message);
                return true;
            }
            return false;
        }

        /// <summary>
        /// PersistentVal.mss sits in this module's model folder, which is created if it does not
        /// exist.
        /// </summary>
        private static string ConfigurePersistentValFilePath(string moduleId)
        {
            string persistentValFilePath = "";

            try
            {
                string localModelFolderPath = GetLocalModelFolderPath(moduleId);
                persistentValFilePath = Path.Combine(localModelFolderPath, "PersistentVal.mss");

                if (!Directory.Exists(localModelFolderPath))
                {
                    Directory.CreateDirectory(localModelFolderPath);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Couldn't configure setting file path: " + e.Message);
            }

            return persistentValFilePath;
        }

        /// <summary>
        /// Collects parameters flagged PersistentValue from the combined list and rewrites the file
        /// with exactly those. Returns true after a message on failure.
        /// </summary>
        internal bool WritePersistentVal()
        {
            try
            {
                var wirteSettingInfos = new Dictionary<string, SettingInfo>();

                foreach (SettingInfo si in AllSigParamSettingInfoList.Values)
                {
                    if (si.Type == Map.eRemoteType.Parameter && si.PersistentValue)
                    {
                        wirteSettingInfos.Add(si.Name, si);
                    }
                }

                WritePersistentVal(wirteSettingInfos, PersistentValFilePath);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error saving PersistentVal.mss value setting info: " + e.Message);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resolves each remote index to a parameter entry through GetSettingInfoByIndex and skips
        /// unresolved ones. Two indices that resolve to the same entry make Add throw, and nothing
        /// here catches it.
        /// </summary>
        public void WritePersistentVal(List<int> remoteIndexs, string persistentValFilePath)
        {
            var settingInfos = new Dictionary<string, SettingInfo>();
            foreach (int remoteIndex in remoteIndexs)
            {
                var settingInfo = GetSettingInfoByIndex(Map.eRemoteType.Parameter, remoteIndex);
                if (settingInfo != null)
                {
                    settingInfos.Add(settingInfo.Name, settingInfo);
                }
            }

            WritePersistentVal(settingInfos, persistentValFilePath);
        }
        /// <summary>
        /// Reads the current file before the StreamWriter truncates it, so earlier stored values
        /// survive. Each parameter gets its old "path\tvalue" line if the file had one, otherwise
        /// just its path, and paths not in writeSettingInfos are dropped. For example, a file
        /// holding "M.P1\t3.5" written with {M.P1, M.P2} becomes "M.P1\t3.5" and "M.P2".
        /// </summary>
        internal void WritePersistentVal(Dictionary<string, SettingInfo> writeSettingInfos, string persistentValFilePath)
        {
            var rwPersistSysAdxSystemcodeParameterSettingInfos = ReadPersistentVal(persistentValFilePath);
            using (StreamWriter streamWriter = new StreamWriter(persistentValFilePath, false, FileUtility.k_encording_ShiftJIS))
            {
                foreach (SettingInfo si in writeSettingInfos.Values)
                {
                    if (si.Type != Map.eRemoteType.Parameter)
                    {
                        continue;
                    }

                    if (rwPersistSysAdxSystemcodeParameterSettingInfos.ContainsKey(si.Name))
                    {
                        streamWriter.WriteLine(rwPersistSysAdxSystemcodeParameterSettingInfos[si.Name].StringValue);
                    }
                    else
                    {
                        streamWriter.WriteLine(si.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only lines whose first tab field is a full path in the combined list and stores
        /// "path\tvalue" into that entry's StringValue, changing the shared entry; e.g. "A.B\t1\tx"
        /// stores "A.B\t1". For a repeated path the first occurrence is kept as the key, but
        /// StringValue holds the later line's text because the assignment comes before the key
        /// check. If the file does not exist, the result is an empty dictionary.
        /// </summary>
        public Dictionary<string, SettingInfo> ReadPersistentVal(string persistentValFilePath)
        {
            Dictionary<string, SettingInfo> readSettingInfos = new Dictionary<string, SettingInfo>();
            if (File.Exists(persistentValFilePath))
            {
                using (StreamReader streamReader = new StreamReader(persistentValFilePath, FileUtility.k_encording_ShiftJIS))
                {
                    string lineStr = null;
                    while ((lineStr = streamReader.ReadLine()) != null)
                    {
                        var split = lineStr.Split(k_mss_separater);
                        if (!string.IsNullOrEmpty(split[0]))
                        {
                            var info = GetSettingInfoByFullPath(split[0]);
                            if (info != null)
                            {
                                lineStr = split[0];
                                if (split.Length > 1)
                                {
                                    lineStr += k_mss_separater + split[1];
                                }
                                info.StringValue = lineStr;
                                if (!readSettingInfos.ContainsKey(info.Name))
                                {
                                    readSettingInfos.Add(info.Name, info);
                                }
                            }
                        }
                    }
                }
            }

            return readSettingInfos;
        }
        /// <summary>
        /// Unlike the other files, this one is shared by all modules: it sits directly in
        /// $SUPPORTDIR\AD-XPRTS, not in a module folder.
        /// </summary>
        private static string ConfigureSysAdxSystemcodeParameterValFilePath()
        {
            string systemcodeParamFilePath = "";
            try
            {
                string localModelFolderPath = FileUtility.GetiTestMacroAbsolutePath(@"$SUPPORTDIR" + @"\AD-XPRTS");
                systemcodeParamFilePath = Path.Combine(localModelFolderPath, "SysAdxSystemcodeParameterVal.ini");

                if (!Directory.Exists(localModelFolderPath))
                {
                    Directory.CreateDirectory(localModelFolderPath);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Couldn't configure setting file path: " + e.Message);
            }

            return systemcodeParamFilePath;
        }

        /// <summary>
        /// Takes SystemSet entries flagged PersistentValue from SettingInfoList, not from the
        /// combined list. Returns true after a message on failure, which includes the case where
        /// the file does not exist, because the writer reads it with File.ReadAllLines.
        /// </summary>
        internal bool WriteSysAdxSystemcodeParameterVal()
        {
            try
            {
                var wirteSettingInfos = new Dictionary<string, SettingInfo>();

                foreach (SettingInfo si in SettingInfoList.Values)
                {
                    if (si.Type == Map.eRemoteType.SystemSet && si.PersistentValue)
                    {
                        wirteSettingInfos.Add(si.Name, si);
                    }
                }

                WriteSysAdxSystemcodeParameterVal(wirteSettingInfos, SysAdxSystemcodeParameterValFilePath);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error saving SysAdxSystemcodeParameterVal.ini value setting info: " + e.Message);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resolves remote indices to SystemSet entries; as with parameters, two indices resolving
        /// to the same name make Add throw.
        /// </summary>
        public void WriteSysAdxSystemcodeParameterVal(List<int> remoteIndexs, string persistentValFilePath)
        {
            var settingInfos = new Dictionary<string, SettingInfo>();
            foreach (int remoteIndex in remoteIndexs)
            {
                var settingInfo = GetSettingInfoByIndex(Map.eRemoteType.SystemSet, remoteIndex);
                if (settingInfo != null)
                {
                    settingInfos.Add(settingInfo.Name, settingInfo);
                }
            }

            WriteSysAdxSystemcodeParameterVal(settingInfos, persistentValFilePath);
        }
        /// <summary>
        /// Merges with the existing file. Lines whose channel this module does not know are kept
        /// unchanged, while known channels are written only if they are in writeSettingInfos, using
        /// the old "channel=value" text or else "channel=". Lines with an empty channel field are
        /// discarded, and the result is sorted with the default string comparer. For example, "B=1"
        /// and "Z=2", with Z unknown and set {B, C}, give "B=1", "C=", "Z=2".
        /// </summary>
        internal void WriteSysAdxSystemcodeParameterVal(Dictionary<string, SettingInfo> writeSettingInfos, string systemcodeParamFilePath)
        {
            var rwPersistSysAdxSystemcodeParameterSettingInfos = ReadSysAdxSystemcodeParameterVal(systemcodeParamFilePath);
            var writeSettingInfoStringArray = new List<string>();
            // File.ReadAllLines throws FileNotFoundException when the file does not exist, even
            // though the read above accepts that case.
            foreach (string strLine in File.ReadAllLines(systemcodeParamFilePath))
            {
                var strArray = strLine.Split(k_channel_separater);
                if (string.IsNullOrEmpty(strArray[0]))
                {
                    continue;
                }

                var chName = strArray[0];
                if (!rwPersistSysAdxSystemcodeParameterSettingInfos.ContainsKey(chName))
                {
                    writeSettingInfoStringArray.Add(strLine);
                }
            }

            foreach (SettingInfo si in writeSettingInfos.Values)
            {
                if (si.Type != Map.eRemoteType.SystemSet)
                {
                    continue;
                }

                // The read list is keyed by channel name, so the lookup uses ChannelName here,
                // where the persistent-value writer uses Name.
                if (rwPersistSysAdxSystemcodeParameterSettingInfos.ContainsKey(si.ChannelName))
                {
                    writeSettingInfoStringArray.Add(rwPersistSysAdxSystemcodeParameterSettingInfos[si.ChannelName].StringValue);
                }
                else
                {
                    writeSettingInfoStringArray.Add(si.ChannelName + k_channel_separater);
                }
            }

            writeSettingInfoStringArray = writeSettingInfoStringArray.OrderBy(x => x).ToList();

            using (StreamWriter streamWriter = new StreamWriter(systemcodeParamFilePath, false, FileUtility.k_encording_ShiftJIS))
            {
                foreach (string strLine in writeSettingInfoStringArray)
                {
                    streamWriter.WriteLine(strLine);
                }
            }
        }

        /// <summary>
        /// Resolves each line's first '=' field as a channel or customer name in SettingInfoList,
        /// then takes the combined-list entry of the same name; lines matching neither are skipped.
        /// The result is keyed by that entry's ChannelName, and its StringValue becomes the first
        /// two fields, e.g. "CH=1=2" stores "CH=1".
        /// </summary>
        public Dictionary<string, SettingInfo> ReadSysAdxSystemcodeParameterVal(string systemcodeParamFilePath)
        {
            Dictionary<string, SettingInfo> readSettingInfos = new Dictionary<string, SettingInfo>();
            if (File.Exists(systemcodeParamFilePath))
            {
                using (StreamReader streamReader = new StreamReader(systemcodeParamFilePath, FileUtility.k_encording_ShiftJIS))
                {
                    string lineStr = null;
                    while ((lineStr = streamReader.ReadLine()) != null)
                    {
                        var split = lineStr.Split(k_channel_separater);
                        if (string.IsNullOrEmpty(split[0]))
                        {
                            continue;
                        }

                        var chNameSettingInfo = GetSettingInfoByChannelName(SettingInfoList, split[0]);
                        if (chNameSettingInfo == null)
                        {
                            continue;
                        }

                        var info = GetSettingInfoByFullPath(chNameSettingInfo.Name);
                        if (info == null)
                        {
                            continue;
                        }

                        lineStr = split[0];
                        if (split.Length > 1)
                        {
                            lineStr += k_channel_separater + split[1];
                        }
                        info.StringValue = lineStr;
                        if (!readSettingInfos.ContainsKey(info.ChannelName))
                        {
                            readSettingInfos.Add(info.ChannelName, info);
                        }
                    }
                }
            }

            return readSettingInfos;
        }

        /// <summary>
        /// Returns an empty array unless both files existed during Init. Otherwise it selects the
        /// Parameter and SystemSet entries of the combined list that are flagged PersistentValue,
        /// named in PersistentVal.mss, or whose channel appears in the system code file; the three
        /// branches reduce to that OR.
        /// </summary>
        internal SettingInfo[] UpdatePersistentValue()
        {
            if (ReadPersistentValList == null || ReadSysAdxSystemcodeParameterValList == null)
            {
                return new SettingInfo[0];
            }

            var updateId = new List<SettingInfo>();
            foreach (SettingInfo si in AllSigParamSettingInfoList.Values)
            {
                if (si.Type != Map.eRemoteType.SystemSet && si.Type != Map.eRemoteType.Parameter)
                {
                    continue;
                }

                bool isUpdate = false;
                if (ReadPersistentValList.ContainsKey(si.Name) && !si.PersistentValue)
                {
                    isUpdate = true;
                }
                else if (ReadSysAdxSystemcodeParameterValList.ContainsKey(si.ChannelName) && !si.PersistentValue)
                {
                    isUpdate = true;
                }
                else if (si.PersistentValue)
                {
                    isUpdate = true;
                }

                if (isUpdate)
                {
                    updateId.Add(si);
                }
            }

            return updateId.ToArray();
        }
        #endregion

        /// <summary>
        ///   Execute Ping command to server
        /// </summary>
        /// <param name="strIPAddress">IP address to ping</param>
        /// <returns>
        /// true:fail
        /// false:success
        /// </returns>
        public static bool PingCheck(string strIPAddress)
        {
            // Returns true for failure: an address that does not parse, or a reply other than
            // Success within 3000 ms. Exceptions from Ping.Send, such as PingException, reach the
            // caller.
            bool result = false;

            IPAddress ipAddress;
            if(IPAddress.TryParse(strIPAddress, out ipAddress))
            {
                using (Ping PingSender = new Ping())
                {
                    PingReply reply = PingSender.Send(ipAddress, 3000);
                    if (reply.Status != IPStatus.Success)
                    {
                        result = true;
                    }
                }
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Gets check sum values of the model.
        /// </summary>
        /// <returns>An array of check sum values of the model.</returns>
        public string[] GetModelCheckSum()
        {
            // Splits the ModelChecksum field on commas. If the first part does not parse as an
            // unsigned integer, the last character of every non-empty part is removed, e.g.
            // "A1L,B2L" gives "A1" and "B2". "123,456" comes back unchanged, and an empty field
            // yields one empty string.
            string[] sum = GetModelInfoValue("ModelChecksum").Split(',');
            uint n;
            // VBA special processing
            // Remove the last char 'L'
            // Does not support "F000L, F00FL" - Only supports "F000L"
            if (sum != null && sum.Length > 0
                && !uint.TryParse(sum[0], out n))
            {
                for (int i = 0; i < sum.Length; i++)
                {
                    if (!string.IsNullOrEmpty(sum[i]))
                    {
                        sum[i] = sum[i].Remove(sum[i].Length - 1);
                    }
                }
            }

            return sum;
        }

        /// <summary>
        /// Reads the named column of the first model info row. The result is empty when there is no
        /// row or when the column lookup throws, since that exception is swallowed.
        /// </summary>
        public string GetModelInfoValue(string columnName)
        {
            string value = string.Empty;
            if (ModelBasicInfo.ModelInfoDataTable.Rows.Count < 1)
            {
                return value;
            }
            try
            {
                // A DBNull cell converts to an empty string here.
                value = ModelBasicInfo.ModelInfoDataTable.Rows[0][columnName].ToString();
            }
            catch (Exception) { }
            return value;
        }

        #endregion

        #region public Properties
        /// <summary>
        /// This is a list of signals/parameters defined in setting signal/parameter setting file.
        /// </summary>
        /// It includes those which have not been mapped to RDB.
        public Dictionary<string, SettingInfo> SettingInfoList
        {
            get { return _settingInfoList; }
            set { _settingInfoList = value; }
        }

        public Dictionary<string, SettingInfo> AllSigParamSettingInfoList
        {
            get { return _allSigParamSettingInfoList; }
            set { _allSigParamSettingInfoList = value; }
        }

        /// <summary>
        /// Built only in CreateAllSigParamList, so an entry deleted later can still be reached here
        /// by index.
        /// </summary>
        public Dictionary<int, SettingInfo> AllSignalSettingInfoIndexList { get { return _allSignalSettingInfoIndexList; } }

        public Dictionary<int, SettingInfo> AllParamSettingInfoIndexList { get { return _allParamSettingInfoIndexList; } }

        internal Dictionary<string, SettingInfo> DeletedSettingInfoList
        {
            get { return _deletedSettingInfoList; }
            set { _deletedSettingInfoList = value; }
        }

        internal List<MapInfo> ModifiedInfoList
        {
            get { return _modifiedInfoList; }
            set { _modifiedInfoList = value; }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Reloads setting info list
        /// </summary>
        public void ReloadSettingInfoList()
        {
            // Rereads the setting file and reapplies map status and data types. It does not
            // rebuild the combined list or the index lists, so those keep the entries built at
            // Init.
            SettingInfoList = LoadSettingInfoList(SettingFilePath);
            UpdateMapStatus();
            UpdateModelDataType();
        }

        /// <summary>
        /// A setting file that does not exist yields an empty dictionary. Names must be unique,
        /// because a repeated one makes Add throw and Init turns that into a true return.
        /// </summary>
        private static Dictionary<string, SettingInfo> LoadSettingInfoList(string settingFilePath)
        {
            if (!File.Exists(settingFilePath))
            {
                return new Dictionary<string, SettingInfo>();
            }

            Dictionary<string, SettingInfo> settingInfoDictionary = new Dictionary<string, SettingInfo>();
            List<SettingInfo> settingInfoList = new List<SettingInfo>();
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<SettingInfo>));
            using (FileStream fileStream = new FileStream(settingFilePath, FileMode.Open, FileAccess.Read))
            {
                settingInfoList = (List<SettingInfo>)xmlSerializer.Deserialize(fileStream);
            }

            foreach (SettingInfo settingInfo in settingInfoList)
            {
                settingInfoDictionary.Add(settingInfo.Name, settingInfo);
            }
            return settingInfoDictionary;
        }

        /// <summary>
        /// Merges model signals, parameters and system code parameters with the setting file into
        /// one dictionary keyed by full path. Repeated names, linked entries whose storage cannot
        /// be resolved, and entries with a Null SimDataType are collected and removed at the end.
        /// Because removal also deletes the first copy, a repeated name disappears completely.
        /// Setting entries the model lacks are added as ModelErr, and finally signals and
        /// parameters are indexed by RemoteIndex.
        /// </summary>
        private void CreateAllSigParamList(out Dictionary<string, SettingInfo> allSigParamList, out Dictionary<int, SettingInfo> allSignalIndexList, out Dictionary<int, SettingInfo> allParamIndexList)
        {
            allSigParamList = new Dictionary<string, SettingInfo>();
            List<SettingInfo> signalList = CreateSettingInfoList(ModelBasicInfo.SignalDataTable);
            List<SettingInfo> paramList = CreateSettingInfoList(ModelBasicInfo.ParamDataTable);
            List<SettingInfo> sysparamList = CreateSettingInfoList(ModelBasicInfo.SystemCodeParamsDataTable);

            List<string> duplicatedNames = new List<string>(); // duplicatedNames duplicated
            List<string> invalidNames = new List<string>(); // duplicatedNames Invalid
            List<string> nullNames = new List<string>(); // stand along model.
            // Entries whose remote index lies beyond the model's maximum and that therefore refer
            // to another entry's storage; that storage gets a back-reference at the end.
            List<SettingInfo> linkageList = new List<SettingInfo>();

            // Signals are merged first, so a parameter named like a signal counts as a duplicate
            // and both are removed at the end.
            foreach (SettingInfo si in signalList)
            {
                if (allSigParamList.ContainsKey(si.Name))
                {
                    if (!duplicatedNames.Contains(si.Name))
                    {
                        duplicatedNames.Add(si.Name);
                    }
                    continue;
                }

                // Records the first name per index before any remapping below changes RemoteIndex.
                if (!m_signalNameList.ContainsKey(si.RemoteIndex))
                {
                    m_signalNameList.Add(si.RemoteIndex, si.Name);
                }

                // Additional process
                // disable customer name is duplicated.
                if (si.RemoteIndex > ModelBasicInfo.MaxSignalIndex)
                {
                    SignalInfoRow signalInfoRow = ModelBasicInfo.GetSignalParamDataRow(si) as SignalInfoRow;
                    if (signalInfoRow != null)
                    {
                        // The direct lookup comes first; in collapsed mode it also accepts an
                        // element that falls under a parent array entry.
                        si.RemoteIndex = GetSignalParamWorkingIndexByFullPath(allSigParamList, signalInfoRow.StorageClass);
                        if (si.RemoteIndex == -1)
                        {
                            if (!m_collapseArray)
                            {
                                // In per-element mode the index is the working index of the base
                                // name plus the starting index reported for the storage path, e.g.
                                // a base at 40 with starting index 2 gives 42. The row's
                                // StorageClass in the model table itself is rewritten to the base
                                // name.
                                int remoteStartIndex = ModelBasicInfo.GetRemoteStartingIndexByFullPath(signalInfoRow.StorageClass);
                                signalInfoRow.StorageClass = ModelBasicInfo.GetNameExcludeArrayIndex(signalInfoRow.StorageClass);
                                si.RemoteIndex = GetSignalParamWorkingIndexByFullPath(allSigParamList, signalInfoRow.StorageClass) + remoteStartIndex;
                            }
                            else
                            {
                                var remoteStartIndex = ModelBasicInfo.GetRemoteStartingIndexByFullPath(signalInfoRow.StorageClass);
                                if (remoteStartIndex > -1)
                                {
                                    // Collapsed mode tries the "[]" form and then the bare base
                                    // name. A result is applied only when one is found; otherwise
                                    // RemoteIndex stays -1.
                                    var storageClass1 = ModelBasicInfo.GetNameExcludeArrayIndex(signalInfoRow.StorageClass) + "[]";
                                    var storageClassIdx = GetSignalParamWorkingIndexByFullPath(allSigParamList,
                                        storageClass1);

                                    if (storageClassIdx == -1)
                                    {
                                        storageClass1 = ModelBasicInfo.GetNameExcludeArrayIndex(signalInfoRow.StorageClass);
                                        storageClassIdx = GetSignalParamWorkingIndexByFullPath(allSigParamList,
                                            storageClass1);
                                    }

                                    if (storageClassIdx > -1)
                                    {
                                        signalInfoRow.StorageClass = storageClass1;
                                        si.RemoteIndex = storageClassIdx + remoteStartIndex;
                                    }
                                }
                            }
                        }
                        // Unresolved links are marked for removal but are still added to
                        // linkageList.
                        if (si.RemoteIndex == -1)
                        {
                            invalidNames.Add(si.Name);
                        }
                        // The linked entry points at its storage and, when the storage has a
                        // signal row, takes that row's DataType as its model data type.
                        si.LinkedName = new string[] { signalInfoRow.StorageClass };
                        if (allSigParamList.TryGetValue(si.LinkedName.First(), out var foundSettings))
                        {
                            var signalRow = ModelBasicInfo.GetSignalParamDataRow(foundSettings) as SignalInfoRow;
                            if (signalRow != null)
                            {
                                si.ModelDataType = signalRow.DataType.ToString();
                            }
                        }
                        linkageList.Add(si);
                    }
                }
                // Null-typed entries are added for now and removed with nullNames at the end; the
                // matching setting entries are flagged ModelErr below.
                if (si.SimDataType == ModelBasicInfo.SimDataType.Null)
                {
                    if (!nullNames.Contains(si.Name))
                    {
                        nullNames.Add(si.Name);
                    }
                }
                allSigParamList.Add(si.Name, si);
            }

            // Same steps as for signals, checked against MaxParamIndex.
            foreach (SettingInfo si in paramList)
            {
                if (allSigParamList.ContainsKey(si.Name))
                {
                    if (!duplicatedNames.Contains(si.Name))
                    {
                        duplicatedNames.Add(si.Name);
                    }
                    continue;
                }

                if (!m_paramNameList.ContainsKey(si.RemoteIndex))
                {
                    m_paramNameList.Add(si.RemoteIndex, si.Name);
                }

                // Additional process
                // disable customer name is duplicated.
                if (si.RemoteIndex > ModelBasicInfo.MaxParamIndex)
                {
                    var paramInfoRow = ModelBasicInfo.GetSignalParamDataRow(si) as ParameterInfoRow;
                    if (paramInfoRow != null)
                    {
                        si.RemoteIndex = GetSignalParamWorkingIndexByFullPath(allSigParamList, paramInfoRow.StorageClass);
                        if (si.RemoteIndex == -1)
                        {
                            if (!m_collapseArray)
                            {
                                int remoteStartIndex = ModelBasicInfo.GetRemoteStartingIndexByFullPath(paramInfoRow.StorageClass);
                                paramInfoRow.StorageClass = ModelBasicInfo.GetNameExcludeArrayIndex(paramInfoRow.StorageClass);
                                si.RemoteIndex = GetSignalParamWorkingIndexByFullPath(allSigParamList, paramInfoRow.StorageClass) + remoteStartIndex;
                            }
                            else
                            {
                                var remoteStartIndex = ModelBasicInfo.GetRemoteStartingIndexByFullPath(paramInfoRow.StorageClass);
                                if (remoteStartIndex > -1)
                                {
                                    var storageClass1 = ModelBasicInfo.GetNameExcludeArrayIndex(paramInfoRow.StorageClass) + "[]";
                                    var storageClassIdx = GetSignalParamWorkingIndexByFullPath(allSigParamList,
                                        storageClass1);

                                    if (storageClassIdx == -1)
                                    {
                                        // Parameters fall back to the "[][]" form, where signals
                                        // fall back to the bare base name.
                                        storageClass1 = ModelBasicInfo.GetNameExcludeArrayIndex(paramInfoRow.StorageClass) + "[][]";
                                        storageClassIdx = GetSignalParamWorkingIndexByFullPath(allSigParamList,
                                            storageClass1);
                                    }

                                    if (storageClassIdx > -1)
                                    {
                                        paramInfoRow.StorageClass = storageClass1;
                                        si.RemoteIndex = storageClassIdx + remoteStartIndex;
                                    }
                                }
                            }
                        }
                        if (si.RemoteIndex == -1)
                        {
                            invalidNames.Add(si.Name);
                        }
                        si.LinkedName = new string[] { paramInfoRow.StorageClass };
                        if (allSigParamList.TryGetValue(si.LinkedName.First(), out var foundSettings))
                        {
                            var paramRow = ModelBasicInfo.GetSignalParamDataRow(foundSettings) as ParameterInfoRow;
                            if (paramRow != null)
                            {
                                si.ModelDataType = paramRow.DataType.ToString();
                            }
                        }
                        linkageList.Add(si);
                    }
                }
                if (si.SimDataType == ModelBasicInfo.SimDataType.Null)
                {
                    if (!nullNames.Contains(si.Name))
                    {
                        nullNames.Add(si.Name);
                    }
                }
                allSigParamList.Add(si.Name, si);
            }
            
            // System code parameters skip the duplicate check, so a name already present makes Add
            // throw, which Init reports as failure.
            foreach (SettingInfo si in sysparamList)
            {
                allSigParamList.Add(si.Name, si);
                if (!m_sysparamNameList.ContainsKey(si.RemoteIndex))
                {
                    m_sysparamNameList.Add(si.RemoteIndex, si.Name);
                }
            }

            // Setting entries unknown to the model are added as ModelErr unless a collapsed parent
            // covers them. The setting entry object itself is added, so both dictionaries share
            // it.
            foreach (SettingInfo settingInfo in SettingInfoList.Values)
            {
                if (!allSigParamList.ContainsKey(settingInfo.Name))
                {
                    if (GetParentSettingInfoByFullPath(allSigParamList, settingInfo.Name) != null)
                    {
                        continue;
                    }
                    settingInfo.DriverName = this.DriverName;
                    settingInfo.MapStatus = Map.MapStatusEnum.ModelErr;
                    allSigParamList.Add(settingInfo.Name, settingInfo);
                }
                // A name with a Null data type in the model leaves the setting entry flagged
                // ModelErr, while the model copy is removed below.
                if (nullNames.Contains(settingInfo.Name) && GetParentSettingInfoByFullPath(allSigParamList, settingInfo.Name) == null)
                {
                    settingInfo.DriverName = this.DriverName;
                    settingInfo.MapStatus = Map.MapStatusEnum.ModelErr;
                }
            }

            foreach (string moduleName in duplicatedNames)
            {
                allSigParamList.Remove(moduleName);
            }
            foreach (string moduleName in invalidNames)
            {
                allSigParamList.Remove(moduleName);
            }
            foreach (string moduleName in nullNames)
            {
                allSigParamList.Remove(moduleName);
            }
            // Adds each linked name to its storage entry's LinkedName; for example, storage "M.S"
            // gains "M.A" when "M.A" links to it. Storage entries removed above get nothing.
            foreach (SettingInfo settingInfo in linkageList)
            {
                if (settingInfo.LinkedName != null && settingInfo.LinkedName.Length > 0)
                {
                    var linkedName = settingInfo.LinkedName.First();
                    if (allSigParamList.TryGetValue(linkedName, out var foundSetting))
                    {
                        List<string> linkedNameList = new List<string>();
                        if (foundSetting.LinkedName != null)
                        {
                            linkedNameList.AddRange(foundSetting.LinkedName);
                        }
                        linkedNameList.Add(settingInfo.Name);
                        foundSetting.LinkedName = linkedNameList.ToArray();
                    }
                }
            }

            // A later entry with the same index replaces an earlier one, which happens when a
            // linked entry shares its storage's index.
            allSignalIndexList = new Dictionary<int, SettingInfo>();
            allParamIndexList = new Dictionary<int, SettingInfo>();

            foreach (SettingInfo settingInfo in allSigParamList.Values)
            {
                if (settingInfo.Type == Map.eRemoteType.Signal)
                {
                    allSignalIndexList[settingInfo.RemoteIndex] = settingInfo;
                }
                else if (settingInfo.Type == Map.eRemoteType.Parameter)
                {
                    allParamIndexList[settingInfo.RemoteIndex] = settingInfo;
                }
            }
        }

        /// <summary>
        /// Gets SettingInfo having the specified full path.
        /// </summary>
        /// <param name="fullPath">A specified full path.</param>
        /// <returns>SettingInfo having the specified full path. Null otherwise.</returns>
        public SettingInfo GetSettingInfoByFullPath(string fullPath)
        {
            return GetSettingInfoByFullPath(AllSigParamSettingInfoList, fullPath);
        }
        /// <summary>
        /// A null dictionary returns null instead of throwing.
        /// </summary>
        private SettingInfo GetSettingInfoByFullPath(Dictionary<string, SettingInfo> allSigParamSettingInfoList ,string fullPath)
        {
            SettingInfo settingInfo = null;
            if(allSigParamSettingInfoList != null)
            {
                allSigParamSettingInfoList.TryGetValue(fullPath, out settingInfo);
            }
            return settingInfo;
        }
        /// <summary>
        /// Gets SettingInfo having the specified parent signal full path. NODE.MODEL1.SIG0[0][0] -> NODE.MODEL1.SIG0[][]
        /// </summary>
        /// <param name="fullPath">full path that child nodes are loaded.</param>
        /// <returns>SettingInfo having the specified parent full path.</returns>
        public SettingInfo GetParentSettingInfoByFullPath(string fullPath)
        {
            return GetParentSettingInfoByFullPath(AllSigParamSettingInfoList, fullPath);
        }
        /// <summary>
        /// Parent entries exist only in collapsed mode. The base name is tried with "[]" first and
        /// then with "[][]", and null is returned when neither exists.
        /// </summary>
        private SettingInfo GetParentSettingInfoByFullPath(Dictionary<string, SettingInfo> allSigParamSettingInfoList, string fullPath)
        {
            if (!m_collapseArray)
            {
                return null;
            }
            string prefix = ModelBasicInfo.GetNameExcludeArrayIndex(fullPath);
            SettingInfo parentSettingInfo = GetSettingInfoByFullPath(allSigParamSettingInfoList, prefix + "[]");
            if (parentSettingInfo == null)
            {
                parentSettingInfo = GetSettingInfoByFullPath(allSigParamSettingInfoList, prefix + "[][]");
                if (parentSettingInfo == null)
                {
                    return null;
                }
            }
            return parentSettingInfo;
        }

        /// <summary>
        /// Gets SettingInfo having the specified Channel Name.
        /// </summary>
        /// <param name="fullPath">A specified Channel Name.</param>
        /// <returns>SettingInfo having the specified Channel Name. Null otherwise.</returns>
        public SettingInfo GetSettingInfoByChannelName(string channelName)  
        {
            return GetSettingInfoByChannelName(AllSigParamSettingInfoList, channelName);
        }

        /// <summary>
        /// Returns the first entry in enumeration order whose ChannelName or CustomerName equals
        /// the argument; an empty or null name returns null. A customer-name match on an earlier
        /// entry wins over a channel-name match on a later one.
        /// </summary>
        internal static SettingInfo GetSettingInfoByChannelName(Dictionary<string, SettingInfo> settingInfoList, string channelName)
        {
            SettingInfo settingInfo = null;
            if (!string.IsNullOrEmpty(channelName))
            {
                foreach (SettingInfo si in settingInfoList.Values)
                {
                    if (si.ChannelName == channelName)
                    {
                        settingInfo = si;
                    }
                    else if (si.CustomerName == channelName)
                    {
                        settingInfo = si;
                    }

                    if (settingInfo != null)
                    {
                        break;
                    }
                }
            }

            return settingInfo;
        }

        /// <summary>
        /// Gets SettingInfo child elements having the specified full path.
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        public SettingInfo[] GetSettingInfoElementsByFullPath(string fullPath)
        {
            // Needs an entry at exactly fullPath. Every "[digits]" group is stripped, then the
            // element names base[0] to base[size-1] are looked up and any that are absent are
            // skipped. For example, "M.A" with array size 3 tries "M.A[0]", "M.A[1]" and "M.A[2]".
            // Empty brackets stay in the base, since only digits inside brackets are removed.
            if (string.IsNullOrEmpty(fullPath))
            {
                return null;
            }
            
            var parentSetting = GetSettingInfoByFullPath(AllSigParamSettingInfoList, fullPath);
            if (parentSetting == null)
            {
                return null;
            }

            string parsedFullPath = Regex.Replace(fullPath, @"\[\d+\]", String.Empty);
            List<SettingInfo> settingInfoList = new List<SettingInfo>();
            for (int c = 0; c < parentSetting?.GetArraySize(); c++)
            {
                SettingInfo settingInfo = GetSettingInfoByFullPath(AllSigParamSettingInfoList, parsedFullPath + "[" + c.ToString() + "]");
                if (settingInfo != null)
                {
                    settingInfoList.Add(settingInfo);
                }
            }
            return settingInfoList.ToArray();
        }

        /// <summary>
        /// Maps data rows to combined-list entries by full path and skips rows without one. For a
        /// row that is neither a signal nor a parameter row, a null row ends the scan and returns
        /// the entries gathered so far. A Type text that is not an eRemoteType name makes
        /// Enum.Parse throw.
        /// </summary>
        internal List<SettingInfo> GetSettingInfoFromAll(List<DataRow> dataRowlList)
        {
            var settingInfoList = new List<SettingInfo>();
            if (dataRowlList.Count < 1)
            {
                return settingInfoList;
            }
            if (AllSigParamSettingInfoList == null)
            {
                return settingInfoList;
            }
            foreach (DataRow row in dataRowlList)
            {
                if (row is SignalInfoRow == false && row is ParameterInfoRow == false)
                {
                    if (row != null)
                    {
                        var type = (Map.eRemoteType) Enum.Parse(typeof(Map.eRemoteType), row["Type"].ToString());
                    }
                    else
                    {
                        return settingInfoList;
                    }
                }

                var fullPath = ModelBasicInfo.GetFullPath(row);
                SettingInfo settingInfo = null;
                if (AllSigParamSettingInfoList.TryGetValue(fullPath, out settingInfo))
                {
                    settingInfoList.Add(settingInfo);
                }
            }
            return settingInfoList;
        }

        /// <summary>
        /// Each row may expand to several entries, one per array element when arrays are not
        /// collapsed.
        /// </summary>
        private List<SettingInfo> CreateSettingInfoList(DataTable dataTable)
        {
            List<SettingInfo> settingInfoList = new List<SettingInfo>();
            if (dataTable.Rows.Count < 1)
            {
                return settingInfoList;
            }
            foreach (DataRow row in dataTable.Rows)
            {
                List<SettingInfo> si = CreateSettingInfo(row);               
                if(si != null && si.Count > 0)
                {
                    settingInfoList.AddRange(si);
                }
            }
            return settingInfoList;
        }
        /// <summary>
        /// Returns null for a null row or a row without a full path, and the entries built so far
        /// if anything throws. An existing setting entry with the same path is cloned so user
        /// settings carry over. Otherwise a fresh entry gets the name, the starting index and a
        /// length of ColSize*RowSize, e.g. 3 by 4 gives 12, or 1 when the table has no ColSize
        /// column.
        /// </summary>
        private List<SettingInfo> CreateSettingInfo(DataRow row)
        {
            List<SettingInfo> siList = new List<SettingInfo>();
            try
            {
                SettingInfo settingInfo = null;
                Map.eRemoteType type = Map.eRemoteType.None;
                string fullPath = string.Empty;
                if (row is SignalInfoRow)
                {
                    type = Map.eRemoteType.Signal;
                }
                else if (row is ParameterInfoRow)
                {
                    type = Map.eRemoteType.Parameter;
                }
                else if (row != null)
                {
                    // Rows of other tables carry their type as an eRemoteType name in the Type
                    // column.
                    type = (Map.eRemoteType)Enum.Parse(typeof(Map.eRemoteType), row["Type"].ToString());
                }
                else
                {
                    return null;
                }

                fullPath = ModelBasicInfo.GetFullPath(row);
                if (string.IsNullOrEmpty(fullPath))
                {
                    return null;
                }
                
                settingInfo = new SettingInfo();
                SettingInfo si;
                if (SettingInfoList.TryGetValue(fullPath, out si))
                {
                    settingInfo.Clone(si);
                }
                else
                {
                    settingInfo.Type = type;
                    settingInfo.Name = fullPath;
                    // for basic information
                    settingInfo.StartingIndex = ModelBasicInfo.GetRemoteStartingIndexByFullPath(fullPath);
                    
                    settingInfo.Length = row.Table.Columns.Contains("ColSize")
                        ? ((int) row["ColSize"] * (int) row["RowSize"])
                        : 1;
                }
                settingInfo.DriverName = DriverName;
                settingInfo.MapStatus = Map.MapStatusEnum.None;
                // Taken from the row even for cloned setting entries, so the remote index always
                // reflects the current model.
                settingInfo.RemoteIndex = Convert.ToInt32(row["Index"]);
                if (type == Map.eRemoteType.Signal || type == Map.eRemoteType.Parameter)
                {
                    settingInfo.ModelDataType = row["DataType"].ToString();
                    settingInfo.Dimensions = row["Dimensions"].ToString();
                    settingInfo.ArrayIndex = ModelBasicInfo.GetArrayIndex(settingInfo);
                }
                else
                {
                    // System sharable parameter has no data types.
                    settingInfo.ModelDataType = row["DataType"].ToString();
                    // System code parameters are treated as single-element arrays.
                    settingInfo.Dimensions = "[1]";
                    settingInfo.ArrayIndex = "[0]";
                }

                if (type == Map.eRemoteType.Signal)
                {
                    settingInfo.SigLabel = row["SigLabel"].ToString();
                }

                // Scalars, and every row in collapsed mode, yield one entry; other arrays yield
                // one entry per element from GetArrayElementList. Each entry is wired to
                // MapInfo_PropertyChanged so later edits land in ModifiedInfoList.
                if (ModelBasicInfo.IsScalar(row) || m_collapseArray)
                {
                    settingInfo.PropertyChanged += MapInfo_PropertyChanged;
                    siList.Add(settingInfo);
                }
                else
                {
                    var baseFullPath = ModelBasicInfo.GetNameExcludeArrayIndex(settingInfo.Name);
                    var baseSigLabel = ModelBasicInfo.GetNameExcludeArrayIndex(settingInfo.SigLabel);
                    var arrList = ModelBasicInfo.GetArrayElementList(row);
                    foreach (var ae in arrList)
                    {
                        var element = GetElementSettingInfo(settingInfo, baseFullPath, baseSigLabel, ae.Index, ae.StartIndex, ae.ArrayIndex);
                        element.PropertyChanged += MapInfo_PropertyChanged;
                        siList.Add(element);
                    }
                }
            }
            catch (Exception) { }
            return siList;
        }

        /// <summary>
        /// The element name is the base path plus "[startIndex]", e.g. "M.V" and 2 give "M.V[2]",
        /// and a non-empty signal label gets the same suffix. An existing setting entry for that
        /// element is cloned and takes the parent's driver, data type and dimensions; otherwise the
        /// parent is copied with length 1. Status resets to None, and the remote and array indices
        /// come from the arguments.
        /// </summary>
        public SettingInfo GetElementSettingInfo(SettingInfo parentSettingInfo, string baseFullPath, string baseSigLabel, int remoteIndex, int startIndex, string arrayIndex)
        {
            SettingInfo settingInfo = null;
            var index = $"[{startIndex}]";
            string fullPath = baseFullPath + index;
            SettingInfo info;
            if (SettingInfoList.TryGetValue(fullPath, out info))
            {
                settingInfo = new SettingInfo();
                settingInfo.Clone(info);
                settingInfo.DriverName = parentSettingInfo.DriverName;
                settingInfo.ModelDataType = parentSettingInfo.ModelDataType;
                settingInfo.Dimensions = parentSettingInfo.Dimensions;
            }
            else
            {
                settingInfo = new SettingInfo(parentSettingInfo)
                {
                    Name = fullPath,
                    StartingIndex = startIndex,
                    Length = 1,
                };
            }
            settingInfo.MapStatus = Map.MapStatusEnum.None;
            settingInfo.RemoteIndex = remoteIndex;
            settingInfo.ArrayIndex = arrayIndex;

            if (!string.IsNullOrEmpty(baseSigLabel))
            {
                settingInfo.SigLabel = baseSigLabel + index;
            }

            return settingInfo;
        }

        /// <summary>
        /// Records each changed entry once. ModifiedInfoList must already exist when an event
        /// fires; Init creates it.
        /// </summary>
        private void MapInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var mapInfo = sender as MapInfo;
            if (!_modifiedInfoList.Contains(mapInfo))
            {
                _modifiedInfoList.Add(mapInfo);
            }
        }

        /// <summary>
        /// Gets a signal setting info having a specified index.
        /// </summary>
        /// <param name="index">        
        /// Index must be between 0 and MaxSignalIndex specified in Model Info file.
        /// This sample code does not check the correctness of a specified index. 
        /// However, the behavior may be out of intended specification if it is not between 0 and MaxSignalIndex.
        /// </param>
        /// <returns>Signal SettingInfo having a specified index.</returns>
        public SettingInfo GetSettingInfoByIndex(Map.eRemoteType type, int index)
        {
            return GetSettingInfoByIndex(AllSigParamSettingInfoList, type, index,m_collapseArray);
        }
        /// <summary>
        /// In collapsed mode, for signals and parameters, this returns the first entry of the type,
        /// in enumeration order, whose RemoteIndex equals index. For a name ending in "[]" or
        /// "[][]" it also matches when index falls in RemoteIndex to RemoteIndex+length-1, e.g.
        /// "X[]" at 10 with length 4 covers 10 to 13. Otherwise the type works as a bit mask: an
        /// entry matches when every bit of its Type is set in type and its RemoteIndex equals
        /// index.
        /// </summary>
        private static SettingInfo GetSettingInfoByIndex(Dictionary<string, SettingInfo> allSigParamSettingInfoList, Map.eRemoteType type, int index, bool collapseArray)
        {
            SettingInfo info = null;
            if (collapseArray)
            {
                if (type == Map.eRemoteType.Signal || type == Map.eRemoteType.Parameter)
                {
                    foreach (var value in allSigParamSettingInfoList.Values)
                    {
                        if (value.Type != type)
                            continue;

                        if (value.RemoteIndex == index)
                        {
                            info = value;
                            break;
                        }

                        if (value.RemoteIndex < index)
                        {
                            if (value.Name.EndsWith("[]") || value.Name.EndsWith("[][]"))
                            {
                                if (index < (ModelBasicInfo.GetArrayLength(value.Dimensions) + value.RemoteIndex))
                                {
                                    info = value;
                                    break;
                                }
                            }
                        }
                    }

                    return info;
                }
            }

            foreach (var value in allSigParamSettingInfoList.Values)
            {
                if (value.RemoteIndex != index)
                    continue;

                if ((type & value.Type) != value.Type)
                    continue;

                info = value;
                break;
            }

            return info;
        }

        /// <summary>
        /// Reads the Identifier column of the model row behind the entry at fullPath; the path must
        /// resolve to a row.
        /// </summary>
        private string GetIdentifierByFullPath(string fullPath)
        {
            SettingInfo info = GetSettingInfoByFullPath(fullPath);
            DataRow row = ModelBasicInfo.GetSignalParamDataRow(info);
            return row["Identifier"].ToString();
        }

        /// <summary>
        /// Gets a signal/parameter having a specified index from the model.
        /// </summary>
        /// <param name="index">        
        /// Index must be between 0 and MaxSignalIndex/MaxParamIndex.
        /// Otherwise, no DataRow will be returned.
        /// </param>
        /// <param name="type">Input a type of variable in DataRow. <see cref=">MapInfo.eRemoteType">MapInfo.eRemoteType</see></param> 
        /// <returns>a data row corresponding to a specified index.</returns>

        public DataRow GetSignalParamDataRowByIndex(int index, Map.eRemoteType type)
        {
            // Resolves the entry with GetSettingInfoByIndex, so in collapsed mode an element index
            // yields its parent array's row.
            var si = GetSettingInfoByIndex(type, index);
            return ModelBasicInfo.GetSignalParamDataRow(si);
        }

        /// <summary>
        /// Gets index bounds by type.
        /// </summary>
        /// <param name="type">The type of the setting info.</param>
        /// <returns></returns>
        public int[] GetIndexBoundsByType(string type)
        {
            // Returns the first signal index, the highest later signal index, the first parameter
            // index and the highest later parameter index for names starting with type plus "/".
            // Slots 0 and 2 hold the first match in enumeration order, not the minimum, and slots
            // 1 and 3 stay -1 when only one entry matches. For example, signals at 5, 3 and 9 give
            // 5 and 9, while 5 and 3 alone give 5 and 3.
            var index = new int[]{-1, -1, -1, -1};
            type += @"/";
            foreach (SettingInfo si in AllSigParamSettingInfoList.Values)
            {
                if (si.Name.StartsWith(type))
                {
                    if (si.Type == Map.eRemoteType.Signal)
                    {
                        if (index[0] < 0)
                        {
                            index[0] = si.RemoteIndex;
                        }
                        else if (index[1] < si.RemoteIndex)
                        {
                            index[1] = si.RemoteIndex; 
                        }
                    }
                    else if (si.Type == Map.eRemoteType.Parameter)
                    {
                        if (index[2] < 0)
                        {
                            index[2] = si.RemoteIndex;
                        }
                        else if (index[3] < si.RemoteIndex)
                        {
                            index[3] = si.RemoteIndex;
                        }
                    }
                }
            }
            return index;
        }
        /// <summary>
        /// Updates map status of model info setting list.
        /// </summary>
        private void UpdateMapStatus()
        {
            // Copies status from the combined-list entry. Unless that entry is ModelErr, the
            // status is recomputed from RDB: no channel gives Defined, a negative channel type
            // gives RDBErr, and anything else gives Connected. Both entries end with the same
            // status, and setting entries without a combined-list match keep theirs.
            foreach (SettingInfo settingInfo in SettingInfoList.Values)
            {
                var info = GetSettingInfoByFullPath(settingInfo.Name);
                if (info != null)
                {
                    settingInfo.MapStatus = info.MapStatus;
                    if (info.MapStatus != Map.MapStatusEnum.ModelErr)
                    {
                        if (settingInfo.ChannelName != string.Empty)
                        {
                            if (ImportedAPI.RDB.GetChannelType(settingInfo.ChannelName) < 0)
                            {
                                info.MapStatus = Map.MapStatusEnum.RDBErr;
                            }
                            else
                            {
                                info.MapStatus = Map.MapStatusEnum.Connected;
                            }
                        }
                        else
                        {
                            info.MapStatus = Map.MapStatusEnum.Defined;
                        }
                    }
                    settingInfo.MapStatus = info.MapStatus;
                }
            }
        }
        /// <summary>
        /// Copies the model's data type onto each setting entry that has a combined-list match.
        /// </summary>
        private void UpdateModelDataType()
        {
            foreach (SettingInfo settingInfo in SettingInfoList.Values)
            {
                var info = GetSettingInfoByFullPath(settingInfo.Name);
                if(info != null)
                {
                    settingInfo.ModelDataType = info.ModelDataType;
                }
            }
        }

        /// <summary>
        /// Leaves ReadPersistentValList null when the file does not exist. Each listed parameter is
        /// flagged PersistentValue on its combined-list entry and on the setting entry of the same
        /// name.
        /// </summary>
        private void UpdatePersistentVal()
        {
            // Check file existence
            var readFilePath = PersistentValFilePath;
            if (!File.Exists(readFilePath))
            {
                return;
            }

            ReadPersistentValList = ReadPersistentVal(readFilePath);
            foreach (var value in ReadPersistentValList.Values)
            {
                value.PersistentValue = true;
                if (SettingInfoList.ContainsKey(value.Name))
                {
                    SettingInfoList[value.Name].PersistentValue = value.PersistentValue;
                }
            }

        }

        /// <summary>
        /// Same for the shared system code file. Setting entries are matched by Name, although the
        /// read list is keyed by ChannelName.
        /// </summary>
        private void UpdateSysAdxSystemcodeParameterVal()
        {
            // Check file existence
            var systemCodeParamFilePath = SysAdxSystemcodeParameterValFilePath;
            if (!File.Exists(systemCodeParamFilePath))
            {
                return;
            }

            ReadSysAdxSystemcodeParameterValList = ReadSysAdxSystemcodeParameterVal(systemCodeParamFilePath);
            foreach (var value in ReadSysAdxSystemcodeParameterValList.Values)
            {
                value.PersistentValue = true;
                if (SettingInfoList.ContainsKey(value.Name))
                {
                    SettingInfoList[value.Name].PersistentValue = value.PersistentValue;
                }
            }
        }

        /// <summary>
        /// Paths absent from the combined list report ModelErr.
        /// </summary>
        public Map.MapStatusEnum GetMapStatus(string fullPath)
        {
            Map.MapStatusEnum result = Map.MapStatusEnum.ModelErr;
            SettingInfo si;
            if (AllSigParamSettingInfoList.TryGetValue(fullPath, out si))
            {
                result = si.MapStatus;
            }

            return result;
        }


        /// <summary>
        /// Gets the signal/parameter working in-index corresponding to a specified Full Path.
        /// </summary>
        /// <param name="fullPath">Full path must be one-dimensional signal/parameter.</param>
        /// <returns>In-index corresponding to a specified Full Path.</returns>
        public int GetSignalParamWorkingIndexByFullPath(string fullPath)
        {
            return GetSignalParamWorkingIndexByFullPath(AllSigParamSettingInfoList, fullPath);
        }
        /// <summary>
        /// A direct hit returns the entry's RemoteIndex. Otherwise, in collapsed mode, the result
        /// is the parent's index plus the element's starting index, e.g. a parent at 100 with
        /// starting index 3 gives 103; it is -1 if neither applies. The parent lookup reads
        /// AllSigParamSettingInfoList, which during CreateAllSigParamList is the same dictionary as
        /// the argument.
        /// </summary>
        private int GetSignalParamWorkingIndexByFullPath(Dictionary<string, SettingInfo> allSigParamSettingInfoList, string fullPath)
        {
            int idx = -1;
            SettingInfo settingInfo;
            if (allSigParamSettingInfoList.TryGetValue(fullPath, out settingInfo))
            {
                idx = settingInfo.RemoteIndex;
            }
            else
            {
                SettingInfo pSettingInfo = GetParentSettingInfoByFullPath(fullPath);
                if (pSettingInfo != null)
                {
                    idx = pSettingInfo.RemoteIndex + ModelBasicInfo.GetRemoteStartingIndexByFullPath(fullPath);
                }
            }

            return idx;
        }

        /// <summary>
        /// Collapsed mode asks GetSettingInfoByIndex, which can return a parent array name for an
        /// element index. Otherwise the name maps built at Init are used. An unknown index returns
        /// null, because TryGetValue sets its out value to null, while a type outside the four
        /// listed returns an empty string.
        /// </summary>
        public string GetFullPathByWorkingIndex(Map.eRemoteType type, int index)
        {
            var result = string.Empty;
            if (m_collapseArray)
            {
                var si = GetSettingInfoByIndex(type, index);
                if (si != null)
                {
                    result = si.Name;
                }
                return result;
            }

            switch (type)
            {
                case Map.eRemoteType.Signal:
                    m_signalNameList.TryGetValue(index, out result);
                    break;
                case Map.eRemoteType.Parameter:
                    m_paramNameList.TryGetValue(index, out result);
                    break;
                case Map.eRemoteType.SystemGet:
                case Map.eRemoteType.SystemSet:
                    m_sysparamNameList.TryGetValue(index, out result);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Updates setting info list updated within ##KEYWORD2## and put them into SettingInfoList.
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public bool UpdateSettingInfoList(SettingInfo[] settings)
        {
            // Returns whether anything changed, and false for null input. A known entry that
            // differs from the incoming one is overwritten when CompareToDefault(true) returns
            // true and removed otherwise. An unknown entry is added as a copy only when
            // CompareToDefault(true) returns true. Only SettingInfoList is touched.
            bool isChanged = false;
            if (settings == null)
            {
                return false;
            }

            foreach (var setting in settings)
            {
                if (SettingInfoList.ContainsKey(setting.Name))
                {
                    if (!SettingInfoList[setting.Name].Compare(setting, true))
                    {
                        if (setting.CompareToDefault(true))
                        {
                            SettingInfoList[setting.Name].Clone(setting);
                            isChanged = true;
                        }
                        else
                        {
                            SettingInfoList.Remove(setting.Name);
                            isChanged = true;
                        }
                    }
                }
                else if (setting.CompareToDefault(true))
                {
                    var newInfo = new SettingInfo();
                    newInfo.Clone(setting);
                    SettingInfoList.Add(setting.Name, newInfo);
                    isChanged = true;
                }
            }
            return isChanged;
        }

        /// <summary>
        /// Copies each setting onto the combined-list entry of the same name; a name not in that
        /// list makes the indexer throw KeyNotFoundException. The parser, if any, then receives the
        /// same settings.
        /// </summary>
        internal void UpdateAllSettingInfoList(SettingInfo[] settings)
        {
            if (settings != null)
            {
                foreach (var setting in settings)
                {
                    AllSigParamSettingInfoList[setting.Name].Clone(setting);
                }

                if (m_autoAddChParser != null)
                {
                    m_autoAddChParser.ActivateChannels(settings);
                }
            }
        }

        /// <summary>
        /// Updates customer names in setting info list and Aka file.
        /// (Appropriately, to be called from updatedSettingInfoList.)
        /// </summary>
        /// <returns>true if Aka file is updated. false otherwise.</returns>
        public bool UpdateCustomerName()
        {
            // Does nothing unless the Aka manager is enabled. Deleted entries are updated first,
            // then every combined-list entry with its channel and customer name. The file is saved
            // once, and only if some update reported a change.
            bool isChanged = false;
            if (AkaFileManager.Enable)
            {
                //deleted information
                foreach (KeyValuePair<string, SettingInfo> keyValue in DeletedSettingInfoList)
                {
                    string chName = keyValue.Key;
                    SettingInfo info = keyValue.Value;
                    // Only deletions stored under their own full path are handled here, with the
                    // channel name passed as both arguments.
                    if (chName == info.Name)
                    {
                        isChanged |= AkaFileManager.Update(info.ChannelName, info.ChannelName);
                    }
                }
                foreach (SettingInfo settingInfo in AllSigParamSettingInfoList.Values)
                {
                    isChanged |= AkaFileManager.Update(settingInfo.ChannelName, settingInfo.CustomerName);
                }
                
                // for Save AKA
                if (isChanged)
                {
                    AkaFileManager.Save();
                }
            }
            return isChanged;
        }

        /// <summary>
        /// Applies the items as channel-to-name pairs and saves once on change. Unlike the
        /// parameterless form, it does not check Enable.
        /// </summary>
        internal bool UpdateCustomerName(List<BaseManager.FileItem> akaItems)
        {
            bool isChanged = false;
            if (akaItems == null)
            {
                return false;
            }
            foreach (BaseManager.FileItem akaItem in akaItems)
            {
                isChanged |= AkaFileManager.Update(akaItem.ChannelName, akaItem.Name);
            }
            // for Save AKA
            if (isChanged)
            {
                AkaFileManager.Save();
            }
            return isChanged;
        }

        /// <summary>
        /// Updates alias in setting info list and Alias file.
        /// (Appropriately, to be called from updatedSettingInfoList.)
        /// </summary>
        /// <returns>true if Alias file is updated. false otherwise.</returns>
        public bool UpdateAlias()
        {
            // Same steps as UpdateCustomerName, using the alias manager and each entry's Alias.
            bool isChanged = false;
            if(AliasFileManager.Enable)
            {
                //deleted information
                foreach (KeyValuePair<string, SettingInfo> keyValue in DeletedSettingInfoList)
                {
                    string chName = keyValue.Key;
                    SettingInfo info = keyValue.Value;
                    if (chName == info.Name)
                    {
                        isChanged |= AliasFileManager.Update(info.ChannelName, info.ChannelName);
                    }
                }

                //new infomation
                foreach (SettingInfo settingInfo in AllSigParamSettingInfoList.Values)
                {
                    isChanged |= AliasFileManager.Update(settingInfo.ChannelName, settingInfo.Alias);
                }
                
                // for save Alias
                if (isChanged)
                {
                    AliasFileManager.Save();
                }
            }
            return isChanged;
        }
        /// <summary>
        /// Updates alias in setting info list and Alias file.
        /// (Appropriately, to be called from updatedSettingInfoList.)
        /// </summary>
        /// <returns>true if Alias file is updated. false otherwise.</returns>
        internal bool UpdateAlias(List<BaseManager.FileItem> aliasItems)
        {
            // Applies alias items and saves once on change, without the Enable check.
            bool isChanged = false;
            if (aliasItems == null)
            {
                return false;
            }
            foreach (BaseManager.FileItem aliasItem in aliasItems)
            {
                isChanged |= AliasFileManager.Update(aliasItem.ChannelName, aliasItem.Name);
            }
            // for OK
            if (isChanged)
            {
                AliasFileManager.Save();
            }
            return isChanged;
        }

        /// <summary>
        /// Returns 0 when aliases changed and the setting file was written. It returns -1 when no
        /// alias changed or the alias manager is disabled, and -2 when aliases changed but
        /// WriteSettingInfo failed.
        /// </summary>
        public int UpdateAliasFormat()
        {
            int result = 0;
            if (UpdateAlias())
            {
                if (WriteSettingInfo())
                {
                    result = -2;
                }
            }
            else
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Fills only empty customer names and aliases. ToList copies the caller's duplicate-check
        /// list, so one working copy goes to every customer-name call and the caller's list is left
        /// as it was; alias generation gets null instead.
        /// </summary>
        public bool SetDefaultCustomerNameAlias(List<SettingInfo> settingInfoList, List<string> in_duplicateCheckList)
        {
            bool isChanged = false;
            var checkWork = (in_duplicateCheckList != null) ? in_duplicateCheckList.ToList() : new List<string>();
            foreach(var settingInfo in settingInfoList)
            {
                if (string.IsNullOrEmpty(settingInfo.CustomerName))
                {
                    settingInfo.CustomerName = AkaFileManager.CreateDefaultName(settingInfo, this, checkWork);
                }

                if (string.IsNullOrEmpty(settingInfo.Alias))
                {
                    settingInfo.Alias = AliasFileManager.CreateDefaultName(settingInfo, this, null);
                }
            }
            return isChanged;
        }

        /// <summary>
        /// It deletes setting information from dictionary and add the deleted information for the deleted list.
        /// </summary>
        /// <param name="key"></param>
        internal void DeleteSettingInfo(string key, SettingInfo settingInfo)
        {
            // Keeps the first deleted entry stored per key, then removes the key from both
            // dictionaries; the index lists still hold the entry.
            if (!DeletedSettingInfoList.ContainsKey(key))
            {
                DeletedSettingInfoList.Add(key, settingInfo);
            }
            DeleteSettingInfoFromSettingInfoList(key);
            DeleteSettingInfoFromAll(key);
        }
        private void DeleteSettingInfoFromSettingInfoList(string key)
        {
            // Skips a null or empty key, since Dictionary.Remove throws on a null key.
            if (!string.IsNullOrEmpty(key))
            {
                SettingInfoList.Remove(key);
            }
        }
        private void DeleteSettingInfoFromAll(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                AllSigParamSettingInfoList.Remove(key);
            }
        }

        /// <summary>
        /// Only signals and parameters have a data type here; other types, or entries without a
        /// model row, give an empty string.
        /// </summary>
        public string GetDataType(SettingInfo settingInfo)
        {
            string result = string.Empty;
            DataRow row = null;
            switch (settingInfo.Type)
            {
                case Map.eRemoteType.Signal:
                    row = ModelBasicInfo.GetSignalParamDataRow(settingInfo);
                    if (row != null)
                    {
                        result = ((SignalInfoRow)row).DataType.ToString();
                    }
                    break;
                case Map.eRemoteType.Parameter:
                    row = ModelBasicInfo.GetSignalParamDataRow(settingInfo);
                    if (row != null)
                    {
                        result = ((ParameterInfoRow)row).DataType.ToString();
                    }
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns the row's FixedPointIdx, or -1 for other types or when there is no model row.
        /// </summary>
        public int GetFixedPoint(SettingInfo settingInfo)
        {
            int result = -1;
            DataRow row = null;
            switch (settingInfo.Type)
            {
                case Map.eRemoteType.Signal:
                    row = ModelBasicInfo.GetSignalParamDataRow(settingInfo);
                    if (row != null)
                    {
                        result = ((SignalInfoRow)row).FixedPointIdx;
                    }
                    break;
                case Map.eRemoteType.Parameter:
                    row = ModelBasicInfo.GetSignalParamDataRow(settingInfo);
                    if (row != null)
                    {
                        result = ((ParameterInfoRow)row).FixedPointIdx;
                    }
                    break;
                default:
                    break;
            }
            return result;
        }


        #endregion


        /// <summary>
        /// Returns null for a null core; otherwise a new dictionary each call holding the setting
        /// entries with status ModelErr, keyed by name.
        /// </summary>
        public static Dictionary<string, SettingInfo> GetModelErrorList(Core core)
        {
            if (core == null)
            {
                return null;
            }
            
            var errorList = new Dictionary<string, SettingInfo>();
            foreach(var si in core.SettingInfoList.Values)
            {
                if (si.MapStatus == Map.MapStatusEnum.ModelErr)
                {
                    errorList.Add(si.Name, si);
                }
            }
            
            return errorList;
        }

        /// <summary>
        /// Runs the action synchronously on the calling thread after starting a Stopwatch;
        /// exceptions from the action reach the caller.
        /// </summary>
        internal static void Watch(Action action)
				{
            var sw = Stopwatch.StartNew();
            
            action();
           
				}
    }
}
