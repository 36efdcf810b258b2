/*
 * Loads the model description that a model build writes out, plus optional IO description files,
 * and merges them into one set of subsystem, block, signal and parameter tables that later lookups
 * query by index, path or identifier. The constructor only stores paths. Init, or a direct
 * LoadConfig call, reads each file into its own data set. It shifts that set's system, subsystem
 * and block numbers by running offsets so numbers never clash across files, builds identifiers,
 * and copies rows into the shared tables, expanding arrays per element unless collapsing is
 * requested. Model-reference blocks are followed recursively, and synthetic ExportedGlobal and
 * SimulinkGlobal parents host data-object rows. The static NameVersion, reset on each load, steers
 * name unescaping, and Dispose clears every held table.
 */
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NordaTec.TcNgi.Components.InfoFileAccessor;
using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
using TorveVia.Interface.Enum.Model;
using TorveVia.Interface.Model;

namespace TorveVia.Model
{
    /// <summary>
    /// モデルの基本情報クラス
    /// </summary>
    public class ADXModelBasicInfo
    {
        /// <summary>
        /// Simulinkモデルのサブシステム情報DataTable
        /// </summary>
        public ModelInfoDataSet.SubSystemInfoDataTable SubSysDataTable { get { return _subSysDatatable; } }

        /// <summary>
        /// Null until LoadConfig passes its file checks; then it starts as an empty schema copy of
        /// the main file's table and receives the rows of every merged data set in load order.
        /// </summary>
        private ModelInfoDataSet.SubSystemInfoDataTable _subSysDatatable;

        /// <summary>
        /// Simulinkモデルのブロック情報DataTable
        /// </summary>
        public ModelInfoDataSet.BlockInfoDataTable BlockDataTable { get { return _blockDatatable; } }

        /// <summary>
        /// Filled like the subsystem table. GetBlockPath and GetBlockDataRow index it by row
        /// position with a block's Index, so they rely on rows being appended in Index order from
        /// 0.
        /// </summary>
        private ModelInfoDataSet.BlockInfoDataTable _blockDatatable;

        /// <summary>
        /// Simulinkモデルのシグナル情報DataTable
        /// </summary>
        public ModelInfoDataSet.SignalInfoDataTable SignalDataTable { get { return _signalDatatable; } }

        /// <summary>
        /// Set to case-insensitive after cloning, so Select filters on identifiers match regardless
        /// of letter case.
        /// </summary>
        private ModelInfoDataSet.SignalInfoDataTable _signalDatatable;

        /// <summary>
        /// Simulinkモデルのパラメータ情報DataTable
        /// </summary>
        public ModelInfoDataSet.ParameterInfoDataTable ParamDataTable { get { return _paramDatatable; } }

        /// <summary>
        /// Case-insensitive like the signal table; it holds one row per array element, or one per
        /// array when collapsing is on.
        /// </summary>
        private ModelInfoDataSet.ParameterInfoDataTable _paramDatatable;

        /// <summary>
        /// Simulinkモデルの基本情報DataTable
        /// </summary>
        public ModelInfoDataSet.ModelInfoDataTable ModelInfoDataTable { get { return _modelInfoDatatable; } }

        /// <summary>
        /// Unlike the other tables this is not a clone but the ModelInfo table object of the main
        /// data set itself.
        /// </summary>
        private ModelInfoDataSet.ModelInfoDataTable _modelInfoDatatable;

        /// <summary>
        /// SystemCode起因のパラメータの情報DataTable
        /// </summary>
        public DataTable SystemCodeParamsDataTable { get { return _systemCodeParamsDatatable; } }
        /// <summary>
        /// Built by LoadSystemCodeParameters with Index, Name, Type and DataType columns, all
        /// created without an explicit type, so they are string columns.
        /// </summary>
        private DataTable _systemCodeParamsDatatable;

        /// <summary>
        /// モデル区切り文字
        /// </summary>
        /// <remarks>モデルはサブシステム単位でツリー構造になっている</remarks>
        public const string k_modelSeparatorCharacter = "/";

        /// <summary>
        /// 出力ポートの名称に付与する接頭辞
        /// </summary>
        public const string k_modelName_PortPrefix = "o";

        /// <summary>
        /// バスシグナルの区切り文字
        /// </summary>
        private const string k_busObjDelimiter = "-";

        /// <summary>
        /// 2連スラッシュ
        /// </summary>
        private const string k_doubleSlash = "//";

        /// <summary>
        /// バックスラッシュ
        /// </summary>
        private const string k_backSlash = "\\";

        /// <summary>
        /// 改行コート
        /// </summary>
        private const string k_carriageReturn = "\\n";



        /// <summary>
        /// 空白
        /// </summary>
        private const string k_space = " ";

        /// <summary>
        /// ダブルクォーテーション
        /// </summary>
        private const string k_backSlaDoubleQuote = "\\\"";

        /// <summary>
        /// ダブルクォーテーション
        /// </summary>
        private const string k_doubleQuote = "\"";

        /// <summary>
        /// GetBlockArray swaps each "//" for this marker before splitting on "/" and swaps it back
        /// afterwards, so a doubled slash inside one name does not split it into segments.
        /// </summary>
        private const string k_tmpSlash = "|SLA|";

        /// <summary>
        /// Matches dimension text that starts with two sizes, e.g. "[3, 4]" gives x=3 and y=4; the
        /// collapsed parameter naming uses x to choose between "[]" and "[][]".
        /// </summary>
        private const string k_pattern_multiArrayDimensions = "^\\[(?<x>\\d+), (?<y>\\d+)\\]";
        private const string k_pattern_tripleArrayDimensions = "^\\[(?<x>\\d+), (?<y>\\d+), (?<z>\\d+)\\]";
        /// <summary>
        /// Matches two bracket groups at the end of a path, digits optional, e.g. "[2][3]" or
        /// "[][]"; GetNameExcludeArrayIndex strips them.
        /// </summary>
        private const string k_pattern_multiArrayFullPath = "\\[\\d*\\]\\[\\d*\\]$";
        /// <summary>
        /// Matches one bracket group at the end of a path, e.g. "[5]" with x=5, or the collapsed
        /// "[]" with x empty.
        /// </summary>
        private const string k_pattern_signalArrayFullPath = "\\[(?<x>\\d*)\\]$";
        /// <summary>
        /// Suffix for a collapsed signal, or a collapsed parameter whose first size is 1, e.g.
        /// identifier "Gain1/o1[]".
        /// </summary>
        public const string k_collapse_signalArray = "[]";
        /// <summary>
        /// Suffix for a collapsed parameter whose first size is above 1, chosen in
        /// CreateSignalParamDataTable.
        /// </summary>
        public const string k_collapse_multiArray = "[][]";
        /// <summary>
        /// デフォルトのサイズ定義
        /// </summary>
        internal const string k_defaultDimensions = "[1]";

        /// <summary>
        /// デフォルトのインデックス定義
        /// </summary>
        private const string k_defaultArrayIndex = "[0]";

        /// <summary>
        /// システム起因のパラメータファイル名
        /// </summary>
        public const string k_fileName_SystemParameters = "SystemParameters.xml";

        /// <summary>
        /// モデルのルート名称
        /// </summary>
        public const string k_modelRootName = "Model";

        /// <summary>
        /// ModelのExportedGlobal名称
        /// </summary>
        public const string k_exportedGlobal = "ExportedGlobal";

        /// <summary>
        /// ModelのSimulinkGlobal名称
        /// </summary>
        public const string k_simulinkGlobal = "SimulinkGlobal";

        /// <summary>
        /// モデル参照名称
        /// </summary>
        public const string k_modelReference = "ModelReference";

        #region IOInfo関連
        /// <summary>
        /// IOのルート名称
        /// </summary>
        private const string k_ioRootName = "IO";

        /// <summary>
        /// IODeviceInfoのルート名称
        /// </summary>
        private const string k_ioDevInfoRootName = "IODeviceInfo";

        /// <summary>
        /// CANのルート名称
        /// </summary>
        private const string k_canSigRootName = "CAN";

        /// <summary>
        /// Relayのルート名称
        /// </summary>
        private const string k_relayRootName = "Relay";

        /// <summary>
        /// IOSignalのルート名称
        /// </summary>
        private const string k_ioSignalRootName = "IOSignal";
        #endregion


        /// <summary>
        /// Column names of the ModelInfo table read from an info file.
        /// </summary>
        public const string k_columnName_ModelInfo_ModelVersion = "ModelVersion";
        public const string k_columnName_ModelInfo_SampleTime = "SampleTime";
        public const string k_columnName_ModelInfo_ModelChecksum = "ModelChecksum";
        public const string k_columnName_ModelInfo_BuildDirSuffix = "BuildDirSuffix";
        public const string k_columnName_ModelInfo_ExtensionFlag = "ExtensionFlag";
        public const string k_columnName_ModelInfo_2DSigMax = "2DSigMax";
        /// <summary>
        /// SetNameVersion reads this column from the first ModelInfo row of the first file loaded.
        /// </summary>
        public const string k_columnName_ModelInfo_Version = "Version";
        public const string k_columnName_ModelInfo_PrmMax = "PrmMax";
        public const string k_columnName_ModelInfo_SigMax = "SigMax";
        public const string k_columnName_ModelInfo_Name = "Name";

        /// <summary>
        /// 拡張子 "iodevinfo"
        /// </summary>
        private const string k_extention_ioDevInfo = ".iodevinfo";

        /// <summary>
        ///  拡張子 "info"
        /// </summary>
        private const string k_extention_Info = ".info";

        /// <summary>
        /// CAN情報のファイル名
        /// </summary>
        private const string k_fileName_CanSignal = "CANSignal.cansiginfo";

        /// <summary>
        /// Relay情報のファイル名
        /// </summary>
        private const string k_fileName_Relay = "Relay.relayinfo";

        /// <summary>
        /// IOSignal情報のファイル名
        /// </summary>
        private const string k_fileName_IOSignal = "IOSignal.iosiginfo";

        /// <summary>
        /// IOSignalの情報タイプ_コントロールモード
        /// </summary>
        private const string k_ioSigname_ControlMode = "ControlMode";

        /// <summary>
        /// IOSignalの情報タイプ_パターンコントロールモード
        /// </summary>
        private const string k_ioSigname_PatternModeMode = "PatternMode";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_stepStartEventType = "StepStartEventType";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_samplingDecimationCount = "SamplingDecimationCount";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_timerInterval = "TimerInterval";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_overrunErrorProcessType = "OverrunErrorProcessType";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_bufferOverrunErrorProcessType = "BufferOverrunErrorProcessType";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_overrunErrorCount = "OverrunErrorCount";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_bufferOverrunErrorCount = "BufferOverrunErrorCount";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_cPUUsage = "CPUUsage";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_stepProcessTime = "StepProcessTime";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_rTModuleChecksum0 = "RTModuleChecksum0";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_rTModuleChecksum1 = "RTModuleChecksum1";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_rTModuleChecksum2 = "RTModuleChecksum2";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_rTModuleChecksum3 = "RTModuleChecksum3";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_rTModuleModDate = "RTModuleModDate";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_rTModuleReconnected = "RTModuleReconnected";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_keepRTModuleAtRemove = "KeepRTModuleAtRemove";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_isConnected = "IsConnected";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_diskFreeSize = "DiskFreeSize";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_diskFreePercent = "DiskFreePercent";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_rTModulePath = "RTModulePath";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_uSBMemSize = "USBMemSize";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_uSBMemFreeSize = "USBMemFreeSize";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_uSBMemFreePercent = "USBMemFreePercent";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_daemonVersion = "DaemonVersion";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_systemCodeVersion = "SystemCodeVersion";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_ctrlCPUUsage = "CtrlCPUUsage";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_samplingInterval = "SamplingInterval";

        /// <summary>
        /// システム起因のパタメータインデックス
        /// </summary>
        public const string k_decimationCount = "DecimationCount";

        #region 名称バージョン
        /// <summary>
        /// モデルの名称・差分
        /// </summary>
        private static int NameVersion = -1;

        /// <summary>
        /// 名称バージョンリスト
        /// </summary>
        private static readonly List<Version> k_nameVersionList = new List<Version> { new Version("8.3")  };
        #endregion

        /// <summary>
        /// 配列形式指定
        /// </summary>
        private static Regex k_regexSingle = new Regex("\\[(?<x>\\d*)\\]$");
        /// <summary>
        /// Matches every run of digits, so GetArrayElements reads "[2, 3]" as the sizes 2 and 3.
        /// </summary>
        private static Regex k_regexElements = new Regex("\\d+");

        /// <summary>
        /// 情報ファイルのパス
        /// </summary>
        private string m_infoFilePath = string.Empty;

        /// <summary>
        /// システムコード起因のパラメータファイルのパス
        /// </summary>
        private string m_systemCodeParamFilePath = string.Empty;

        /// <summary>
        /// IOコンフィグの有効無効
        /// </summary>
        bool m_ioConfigEnable;

        /// <summary>
        /// IOコンフィグファイルパス
        /// </summary>
        private string m_ioConfigFilePath = string.Empty;

        /// <summary>
        /// 配列展開表示
        /// </summary>
        bool m_collapseArray;

        /// <summary>
        /// 最大のシグナルのインデックス
        /// </summary>
        internal int MaxSignalIndex { set; get; }

        /// <summary>
        /// 最大のパラメータのインデックス
        /// </summary>
        internal int MaxParamIndex { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ADXModelBasicInfo(string infoFilePath, string settingFilePath, bool ioConfigEnable, string ioConfigFilePath, bool collapseArray = false)
        {
            // Nothing is read here; the stored values feed LoadConfig when Init runs.
            this.m_infoFilePath = infoFilePath;
            // The system parameter file is expected next to the settings file. A bare file name
            // gives an empty directory, so the file is then looked up relative to the working
            // directory, and a null settingFilePath throws because Path.Combine rejects the null
            // directory.
            this.m_systemCodeParamFilePath = Path.Combine(Path.GetDirectoryName(settingFilePath), k_fileName_SystemParameters);
            this.m_ioConfigEnable = ioConfigEnable;
            this.m_ioConfigFilePath = ioConfigFilePath;
            this.m_collapseArray = collapseArray;
        }

        /// <summary>
        /// Loads or reloads every table from the paths given at construction.
        /// </summary>
        public void Init()
        {
            // Each successful call replaces all table fields with fresh ones; if either required
            // file is missing, LoadConfig returns early and the tables from any earlier load stay
            // as they were.
            this.LoadConfig(this.m_infoFilePath, this.m_systemCodeParamFilePath, this.m_ioConfigEnable, this.m_ioConfigFilePath, this.m_collapseArray);
        }

        /// <summary>
        /// dataSetのIdentifierを生成
        /// </summary>
        /// <param name="dataSet"></param>
        private static void SetIdentifier(ModelInfoDataSet dataSet)
        {
            // 基準はＭＡＰ取得出力を参考
            //  /ModelName_1/SystemBlock1/o1
            //  /ModelName_1/SystemBlock1/BusObject-BusObjInstance-Signal
            //  /ModelName_1/SystemBlock1/o2
            //  /ModelName_1/SystemBlock1/o3
            //  /ModelName_2/SystemBlock1/SystemBlock1-4/Ch_1:[1,4][1,1,1]
            //  /ModelName_2/SystemBlock1/SystemBlock2/o10004
            //  /ModelName_2/SystemBlock1/o10001
            //  /ModelName_2/SystemBlock1/o10002
            //  /ModelName_2/SystemBlock2/o104
            //  /ModelName_2/SystemBlock2/Ch_4:[4,1][1,1,1]
            //  /ModelName_3/SystemBlock1/o1
            //  /ModelName_3/SystemBlock1/o10001
            //  /ModelName_3/SystemBlock2/o114
            //  /ModelName_3/SystemBlock2/o211
            // signal
            foreach (ModelInfoDataSet.SignalInfoRow signalInfo in dataSet.SignalInfo)
            {
                // Only rows that are not Simulink data objects and whose block was resolved during
                // renumbering get a built identifier; data-object rows and rows whose BlkIdx
                // became -1 keep the identifier read from the file.
                if (signalInfo.IsSimDataObj == 0 && signalInfo.BlkIdx > -1)
                {
                    // Model/SubSys/SigPrefix.PrmIndex[Dim]
                    StringBuilder strBuilder = new StringBuilder(64);
                    // BlockInfoRow follows BlkIdx to the owning block, which is why
                    // CreateNewDataSet calls this only after it has renumbered blocks and remapped
                    // BlkIdx.
                    strBuilder.Append(signalInfo.BlockInfoRow.SLName);
                    strBuilder.Append(k_modelSeparatorCharacter);
                    strBuilder.Append(k_modelName_PortPrefix);
                    // For block SLName "Gain1" and PortIdx 2 the identifier so far is "Gain1/o2".
                    strBuilder.Append(signalInfo.PortIdx);
                    // バスの場合はバスシグナル階層をスラッシュ区切りで追加する
					if(signalInfo.BusObjIdx != "-1" && signalInfo.BusObjIdx != "[-1]")
					{
						// GetBusObjSuffix reads the identifier the file supplied, so this call
						// must come before that identifier is overwritten below; e.g. "Gain1/o2"
						// may become "Gain1/o2-BusA-sig".
						strBuilder.Append(GetBusObjSuffix(signalInfo, dataSet.BusObjInfo));
					}
                    // Overwrites the file's identifier; from here on the signal is found by this
                    // built form.
                    signalInfo.Identifier = strBuilder.ToString();
                }
            }

            // parameter
            foreach (ModelInfoDataSet.ParameterInfoRow paramInfo in dataSet.ParameterInfo)
            {
                // Same filter as for signals: data-object parameters and parameters without a
                // resolved block keep their file identifier.
                if (paramInfo.IsSimDataObj == 0 && paramInfo.BlkIdx > -1)
                {
                    // Model/SubSys/ParameterName
                    // ADX中ではモデル名を含める（ModelName/SystemBlock_1/C1[3]）
                    StringBuilder strBuilder = new StringBuilder(64);
                    // A parameter identifier is block name plus parameter name, with no port
                    // prefix.
                    strBuilder.Append(paramInfo.BlockInfoRow.SLName);
                    strBuilder.Append(k_modelSeparatorCharacter);
                    // Slashes inside the parameter name are doubled, e.g. "a/b" under "Gain1"
                    // gives "Gain1/a//b", which GetBlockArray keeps as one segment.
                    strBuilder.Append(paramInfo.Name.Replace(k_modelSeparatorCharacter, k_doubleSlash));
                    paramInfo.Identifier = strBuilder.ToString();
                }
            }
        }

        /// <summary>
        /// バス情報から識別子を取得する
        /// </summary>
        /// <param name="signal">信号やパラメータのラベルやスコープ名を重複なく表示するためにパラメータ情報テーブルで出力している配列要素ごとの信号名または、スコープ名</param>
        /// <param name="busObjInfoTable">バス情報テーブル</param>
        /// <returns>バス情報識別子</returns>
        private static string GetBusObjSuffix(ModelInfoDataSet.SignalInfoRow signal, ModelInfoDataSet.BusObjInfoDataTable busObjInfoTable)
        {
            // このメソッドではバスの識別子に含まれるバス名をバス情報テーブルから取得する
            String busObjSuffix = String.Empty;
            // Stays null if no level is visited, and StringBuilder.Append of a null string adds
            // nothing, so the caller then appends no suffix.
            StringBuilder builder = null;

            // Any exception here, such as Split on a null identifier, yields an empty suffix
            // instead of failing the whole load.
            try
            {
                // バスのインデックスを数値配列に変換
                int[] busIndexes = GetBusIndexes(signal.BusObjIdx);

                // バスのIdentifierの下位階層(taBus.Subcell.subCELL.subCELLARRAY.uiSYM_32BIT.8bitSigInstArray.B_A[2]
                // のようにバス表記を区切った配列
                string[] busParts = signal.Identifier.Split('.');

                // Each bus level needs one identifier part, matched from the end. Example:
                // identifier "a.b.c" and BusObjIdx "[3,7]" give indexes {3,7}; level 7 pairs with
                // "c" and level 3 with "b", giving "-N3-b-N7-c", where N3 and N7 are the object
                // names of bus rows 3 and 7. With too few parts the fallback uses only "-" and the
                // signal label.
                if (busParts.Length > busIndexes.Length)
                {
                    // バスのIdentifierからバスオブジェクトのインスタンス名を取得する
                    int signalIndex = busParts.Length - 1;

                    // バスインスタンス名はバス階層の末端から取得する
                    for (int busObjIndex = busIndexes.Length - 1; busObjIndex > -1; busObjIndex--)
                    {
                        // バス情報テーブルのインデックスからバスオブジェクト名を取得する
                        int target = busIndexes[busObjIndex];
                        // A typed-table key lookup that yields null when no bus row has that
                        // index.
                        ModelInfoDataSet.BusObjInfoRow busObjInfoRow = busObjInfoTable.FindByIndex(target);

                        // string addition
                        string oldBuilderString = builder?.ToString();
                        // A fresh builder is made each pass; when the bus row is not found nothing
                        // is appended to it, so the text of deeper levels is not carried forward
                        // from that level.
                        builder = new StringBuilder(64);
                        // add
                        // バスインスタンス名も取得できればバスシグナル名を識別子に追加する
                        if (busObjInfoRow != null)
                        {
                            // バスのオブジェクトとインスタンス名、信号名を結合してバスの識別子を作成する
                            builder.Append(k_busObjDelimiter).Append(busObjInfoRow.ObjectName).Append(k_busObjDelimiter).Append(busParts[signalIndex]).Append(oldBuilderString);
                        }

                        // 次のバス名を参照するためにバスのIdentifierの下位階層に移動する
                        --signalIndex;
                    }
                    // バスオブジェクト名-シグナル名
                    busObjSuffix = builder?.ToString();
                }
                else
                {
                    // 最低限の階層だけ返す
                    busObjSuffix = k_busObjDelimiter + signal.SigLabel;
                }
            }
            catch (Exception)
            {
                // Empty rather than null, so the caller appends nothing.
                busObjSuffix = String.Empty;
            }
            // Result starts with "-" when a level was found, e.g. "-N7-c", and is appended
            // directly after "o" plus the port number.
            return busObjSuffix;
        }
        /// <summary>
        /// Turns bus index text such as "[3,7]" or "[3, 7]" into {3, 7}; int.TryParse accepts the
        /// leading space left after splitting on commas.
        /// </summary>
        private static int[] GetBusIndexes(string busObjIdx)
        {
            int[] retVal = new int[0];

            // バスIdxが無い場合は終了
            if (String.IsNullOrEmpty(busObjIdx))
            {
                // Null or empty text gives an empty array, so the caller visits no bus level.
                return retVal;
            }

            // "[ ]"を除く
            busObjIdx = busObjIdx.Replace("[", "").Replace("]", "");

            // RemoveEmptyEntries drops blanks, so "3,,7" still yields two entries.
            string[] strArray = busObjIdx.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArray.Length > 0)
            {
                retVal = new int[strArray.Length];
                for (int i = 0; i < strArray.Length; i++)
                {
                    int tmpNumber;
                    if (int.TryParse(strArray[i], out tmpNumber))
                    {
                        // An entry that fails to parse leaves 0 in its slot, which the caller then
                        // treats as bus row 0.
                        retVal[i] = tmpNumber;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// フルパスをブロック単位の配列にして返す
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns>ブロック単位の配列</returns>
        public static string[] GetBlockArray(string fullPath)
        {
            // Splits a slash-separated path into its segments while keeping "//" as part of a
            // segment.
            string[] blockArray = null;

            // Example: "Model/Gain1/a//b" becomes "Model/Gain1/a|SLA|b", so the next split sees
            // only the single slashes.
            fullPath = fullPath.Replace(k_doubleSlash, k_tmpSlash);

            // StringSplitOptions.None keeps empty segments, so a leading "/" yields an empty first
            // element that callers such as GetFullPath then overwrite.
            blockArray = fullPath.Split(new string[] { k_modelSeparatorCharacter }, StringSplitOptions.None);

            for (int i = 0; i < blockArray.Length; i++)
            {
                // Restores the doubled slash, so the example yields "Model", "Gain1" and "a//b".
                blockArray[i] = blockArray[i].Replace(k_tmpSlash, k_doubleSlash);
            }
            // A null fullPath throws at the Replace above rather than returning null.
            return blockArray;
        }

        /// <summary>
        /// localマップ読み込み
        /// </summary>
        /// <param name="infoFilePath"></param>
        /// <param name="sysCodeParamFilePath"></param>
        /// <param name="ioConfigEnable"></param>
        /// <param name="ioConfigFilePath"></param>
        /// <param name="collapseArray"></param>
        public void LoadConfig(string infoFilePath, string sysCodeParamFilePath, bool ioConfigEnable, string ioConfigFilePath, bool collapseArray)
        {
            // マップを読み込む
            if (!System.IO.File.Exists(infoFilePath))
            {
                // A missing info file ends the load silently, with no tables built or replaced.
                return;
            }

            // システム起因のパラメータファイルのパスも確認する
            if (!System.IO.File.Exists(sysCodeParamFilePath))
            {
                // The system parameter file is also required even though it is read last.
                return;
            }

            // Running counters shared by every data set created in this load. Each creator takes
            // numbers starting at the current value and moves the counter past them, so all files
            // get disjoint system, subsystem and block numbers.
            int sysMaxIndex = 0;
            int subSysMaxIndex = 0;
            int blockIndex = 0;
            ModelInfoDataSet modelInfoDataSet = null;
            ModelInfoDataSet exportedGlobalDataSet = null;
            ModelInfoDataSet simGlobalDataSet = null;
            ModelInfoDataSet ioInfoDataSet = null;
            ModelInfoDataSet ioDevInfoDataSet = null;
            ModelInfoDataSet canInfoDataSet = null;
            ModelInfoDataSet relayInfoDataSet = null;
            ModelInfoDataSet ioSignalDataSet = null;
            Dictionary<int, ModelInfoDataSet> modelRefInfoDataSet = null;

            // NameVersion is static and shared by all instances; resetting it lets the first file
            // read in this load decide how names are unescaped.
            NameVersion = -1;

            //controlTable作成
            string folderPath = Path.GetDirectoryName(infoFilePath);
            // Optional IO files are looked up in an "IO" folder beside the info file.
            string ioFolderPath = Path.Combine(folderPath, k_ioRootName);
            // CreateNewDataSet fills this with the main model's ModelReference blocks, which
            // LoadModelRefInfoDataSets then follows.
            List<ModelInfoDataSet.BlockInfoRow> refBlockRowList = new List<ModelInfoDataSet.BlockInfoRow>();
            // Passing -1 as the root subsystem keeps the main model's top subsystem without a
            // parent.
            modelInfoDataSet = CreateNewDataSet(infoFilePath, k_modelRootName, ref sysMaxIndex, ref subSysMaxIndex, ref blockIndex, -1, refBlockRowList);
            // The two global parents each take the next system, subsystem and block number, so
            // they sit right after the main model's numbers.
            exportedGlobalDataSet = CreateNewDataSetParent(k_exportedGlobal, ref sysMaxIndex, ref subSysMaxIndex, ref blockIndex);
            simGlobalDataSet = CreateNewDataSetParent(k_simulinkGlobal, ref sysMaxIndex, ref subSysMaxIndex, ref blockIndex);
            // Reference files are read only after both global parents exist, so their numbers
            // follow those parents.
            if (refBlockRowList.Count > 0)
            {
                modelRefInfoDataSet = new Dictionary<int, ModelInfoDataSet>();
                // The returned list is used only for its count below, which decides whether
                // reference rows are merged.
                refBlockRowList = this.LoadModelRefInfoDataSets(folderPath, refBlockRowList, ref sysMaxIndex, ref subSysMaxIndex, ref blockIndex, ref modelRefInfoDataSet);
            }
            int maxSigIndex;
            int maxParamIndex;
            if (ioConfigEnable)
            {
                // IOSignal.iosiginfoファイルを読む場合はIODeviceInfoを作る
                int backSubSysIndex = subSysMaxIndex;
                ioInfoDataSet = CreateNewDataSetParent(k_ioRootName, ref sysMaxIndex, ref subSysMaxIndex, ref blockIndex);

                // Ioconfigを含むファイル名の情報ファイル指定
                string ioDevInfoFilePath = Path.Combine(ioFolderPath, Path.GetFileNameWithoutExtension(ioConfigFilePath) + k_extention_ioDevInfo);

                string canSigInfoFilePath = Path.Combine(ioFolderPath, k_fileName_CanSignal);

                string relayInfoFilePath = Path.Combine(ioFolderPath, k_fileName_Relay);

                string ioSignalInfoFilePath = Path.Combine(ioFolderPath, k_fileName_IOSignal);

                // Each IO file is optional; a missing one leaves its data set null, and
                // CreateDataTables skips null sets.
                if (File.Exists(ioDevInfoFilePath))
                {
                    ioDevInfoDataSet = CreateNewDataSet(ioDevInfoFilePath, k_ioDevInfoRootName, ref sysMaxIndex, ref subSysMaxIndex, ref blockIndex, backSubSysIndex, null);
                }

                if (File.Exists(canSigInfoFilePath))
                {
                    canInfoDataSet = CreateNewDataSet(canSigInfoFilePath, k_canSigRootName, ref sysMaxIndex, ref subSysMaxIndex, ref blockIndex, backSubSysIndex, null);
                }

                if (File.Exists(relayInfoFilePath))
                {
                    relayInfoDataSet = CreateNewDataSet(relayInfoFilePath, k_relayRootName, ref sysMaxIndex, ref subSysMaxIndex, ref blockIndex, backSubSysIndex, null);
                }

                if (File.Exists(ioSignalInfoFilePath))
                {
                    // The IO signal file is parsed with a different reader and does not advance
                    // the offsets.
                    ioSignalDataSet = CreateNewDataSetIOSignal(ioSignalInfoFilePath, k_ioSignalRootName, ref sysMaxIndex, ref subSysMaxIndex, ref blockIndex, backSubSysIndex);
                }
            }

            maxSigIndex = 0;
            maxParamIndex = 0;
            // DatasetからDateTableを作成
            this._subSysDatatable = modelInfoDataSet.SubSystemInfo.Clone() as ModelInfoDataSet.SubSystemInfoDataTable;
            this._blockDatatable = modelInfoDataSet.BlockInfo.Clone() as ModelInfoDataSet.BlockInfoDataTable;
            this._signalDatatable = modelInfoDataSet.SignalInfo.Clone() as ModelInfoDataSet.SignalInfoDataTable;
            this._paramDatatable = modelInfoDataSet.ParameterInfo.Clone() as ModelInfoDataSet.ParameterInfoDataTable;
            // Shared with the main data set rather than cloned, so ModelInfoDataTable is that data
            // set's table object.
            this._modelInfoDatatable = modelInfoDataSet.ModelInfo;

            // CaseSensitive→falseに変更。
            this._signalDatatable.CaseSensitive = false;
            // Without this, Select filters on identifiers in the parameter table would depend on
            // letter case.
            this._paramDatatable.CaseSensitive = false;

            // The main model is merged first with baseModel true, so its data-object rows are kept
            // and the two global parent rows are added after its own subsystem and block rows.
            CreateDataTables(modelInfoDataSet, ref this._subSysDatatable, ref this._blockDatatable, ref this._signalDatatable, ref this._paramDatatable, ref maxSigIndex, ref maxParamIndex, exportedGlobalDataSet, simGlobalDataSet, true, collapseArray);
            if (refBlockRowList.Count > 0)
            {
                // Reference data is appended after the main model, so its signal and parameter
                // indexes continue from the main model's counters.
                CreateModelReference(modelInfoDataSet, modelRefInfoDataSet, ref this._subSysDatatable, ref this._blockDatatable, ref this._signalDatatable, ref this._paramDatatable, ref maxSigIndex, ref maxParamIndex, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
            }
            if (ioConfigEnable)
            {
                // The IO parent set goes first, so its subsystem row precedes the IO file
                // subsystems that name it as parent.
                CreateDataTables(ioInfoDataSet, ref this._subSysDatatable, ref this._blockDatatable, ref this._signalDatatable, ref this._paramDatatable, ref maxSigIndex, ref maxParamIndex, null, null, false, collapseArray);
                CreateDataTables(ioDevInfoDataSet, ref this._subSysDatatable, ref this._blockDatatable, ref this._signalDatatable, ref this._paramDatatable, ref maxSigIndex, ref maxParamIndex, null, null, false, collapseArray);
                CreateDataTables(canInfoDataSet, ref this._subSysDatatable, ref this._blockDatatable, ref this._signalDatatable, ref this._paramDatatable, ref maxSigIndex, ref maxParamIndex, null, null, false, collapseArray);
                CreateDataTables(relayInfoDataSet, ref this._subSysDatatable, ref this._blockDatatable, ref this._signalDatatable, ref this._paramDatatable, ref maxSigIndex, ref maxParamIndex, null, null, false, collapseArray);
                // The counters hold the next free index, so subtracting one gives the last used
                // index, e.g. ten real signals numbered 0 to 9 leave 10 and give 9.
                this.MaxSignalIndex = maxSigIndex - 1;
                // Complex rows use two index slots, so this counts slots, not rows.
                this.MaxParamIndex = maxParamIndex - 1;

                // 最後のIOSignalのデータセット読み込みはIndexをコントロールに使わない
                CreateDataTables(ioSignalDataSet, ref this._subSysDatatable, ref this._blockDatatable, ref this._signalDatatable, ref this._paramDatatable, ref maxSigIndex, ref maxParamIndex, null, null, false, collapseArray);
            }
            else
            {
                // Without IO the maxima cover the main model and its references only.
                this.MaxSignalIndex = maxSigIndex - 1;
                this.MaxParamIndex = maxParamIndex - 1;
            }

            // データセット解放
            if (modelInfoDataSet != null)
            {
                // The rows have been copied by value into the held tables, so the per-file data
                // sets are released here.
                modelInfoDataSet.Dispose();
                modelInfoDataSet = null;
            }

            if (modelRefInfoDataSet != null)
            {
                // key=親のBlockIndex, Value=モデル参照DataSet
                modelRefInfoDataSet.Clear();
                // The key is the referencing block's renumbered index and the value is that
                // block's data set.
                modelRefInfoDataSet = null;
            }

            if (exportedGlobalDataSet != null)
            {
                exportedGlobalDataSet.Dispose();
                exportedGlobalDataSet = null;
            }

            if (simGlobalDataSet != null)
            {
                simGlobalDataSet.Dispose();
                simGlobalDataSet = null;
            }

            if (ioInfoDataSet != null)
            {
                ioInfoDataSet.Dispose();
                ioInfoDataSet = null;
            }

            if (ioDevInfoDataSet != null)
            {
                ioDevInfoDataSet.Dispose();
                ioDevInfoDataSet = null;
            }

            if (canInfoDataSet != null)
            {
                canInfoDataSet.Dispose();
                canInfoDataSet = null;
            }

            if (relayInfoDataSet != null)
            {
                relayInfoDataSet.Dispose();
                relayInfoDataSet = null;
            }

            if (ioSignalDataSet != null)
            {
                ioSignalDataSet.Dispose();
                ioSignalDataSet = null;
            }

            // システム起因のパラメータを読み込む
            this._systemCodeParamsDatatable = LoadSystemCodeParameters(sysCodeParamFilePath);
        }

        /// <summary>
        /// CreateNewDataSet
        /// </summary>
        /// <param name="infoFilePath"></param>
        /// <param name="name"></param>
        /// <param name="sysOffset"></param>
        /// <param name="subSysOffset"></param>
        /// <param name="blockOffset"></param>
        /// <param name="rootSubSysIndex">読み込みInfoフォルダのルートSubSysIndex</param>
        /// <param name="refBlockRowList">モデル参照ブロックの格納先</param>
        /// <returns></returns>
        private static ModelInfoDataSet CreateNewDataSet(string infoFilePath, string name, ref int sysOffset, ref int subSysOffset, ref int blockOffset, int rootSubSysIndex, List<ModelInfoDataSet.BlockInfoRow> refBlockRowList)
        {
            // The same reader is used for the main model, referenced models and the device, CAN
            // and relay files.
            ModelInfoDataSet ret = IODevInfoFile.Read(infoFilePath);
            if (NameVersion < 0)
            {
                // Only the first file read in a load sets NameVersion; this reads the Version
                // column of ModelInfo row 0 and throws if that table is empty.
                SetNameVersion(ret.ModelInfo.Rows[0][k_columnName_ModelInfo_Version].ToString());
            }
            // SystemInfo
            //===================
            Dictionary<int, int> SysIdx = new Dictionary<int, int>();
            // Walking backwards, when indexes ascend by row, no row briefly takes an Index still
            // held by an unshifted row; e.g. 0, 1, 2 with offset 1 are set in the order 3, 2, 1.
            for (int i = ret.SystemInfo.Count - 1; i > -1; i--)
            {
                ModelInfoDataSet.SystemInfoRow systemInfoRow = ret.SystemInfo[i];
                // Records old to new numbers for remapping SysIdx in blocks, signals and
                // parameters; a repeated Index in the file makes Add throw.
                SysIdx.Add(systemInfoRow.Index, systemInfoRow.Index + sysOffset);
                systemInfoRow.Index += sysOffset;
            }
            // update
            sysOffset += ret.SystemInfo.Count;

            // SubSystemInfo
            //===================
            int pIdx = -1;
            Dictionary<int, int> subSysIdx = new Dictionary<int, int>();
            // Old parent -1 maps to rootSubSysIndex, so a file's top subsystems hang under the
            // given node, or stay at -1 for the main model.
            subSysIdx.Add(-1, rootSubSysIndex);
            for (int i = ret.SubSystemInfo.Count - 1; i > -1; i--)
            {
                ModelInfoDataSet.SubSystemInfoRow subSysInfoRow = ret.SubSystemInfo[i];
                // Replaces the two-character text "\n", a backslash and an n, with a space rather
                // than a real line break.
                subSysInfoRow.SLName = subSysInfoRow.SLName.Replace(k_carriageReturn, k_space);
                // Name keeps the cleaned original; for the root the next step overwrites only
                // SLName.
                subSysInfoRow.Name = subSysInfoRow.SLName;
                if (subSysInfoRow.ParentIdx < 0)
                {
                    // The root's SLName becomes the passed name, e.g. "Model" or a referencing
                    // block's name; GetFullPath starts paths with SLName, while GetBlockPath uses
                    // Name for a true root.
                    subSysInfoRow.SLName = name;
                }
                subSysIdx.Add(subSysInfoRow.Index, subSysInfoRow.Index + subSysOffset);
                // Shifted by the offset, e.g. subsystem 2 with offset 10 becomes 12.
                subSysInfoRow.Index = subSysInfoRow.Index + subSysOffset;
            }
            foreach (ModelInfoDataSet.SubSystemInfoRow subSysInfoRow in ret.SubSystemInfo)
            {
                // Parents are remapped in a second pass because the map must hold every subsystem
                // first; an unknown parent becomes -1, a new root.
                subSysInfoRow.ParentIdx = subSysIdx.TryGetValue(subSysInfoRow.ParentIdx, out pIdx) ? pIdx : -1;
            }
            // update
            subSysOffset += ret.SubSystemInfo.Count;

            // BlockInfo, SignalInfo, ParameterInfo
            //======================================
            int i1 = 0;
            // Reused output slots for the TryGetValue calls below.
            int end = 0;
            int i2 = 0;
            // The key pairs the remapped system number with the block's original Index, so lookups
            // from signals and parameters must use their remapped SysIdx too.
            Dictionary<KeyValuePair<int, int>, int> block = new Dictionary<KeyValuePair<int, int>, int>();
            i1 = blockOffset;
            foreach (ModelInfoDataSet.BlockInfoRow blockInfoRow in ret.BlockInfo)
            {
                // Blocks also go through the version-dependent unescaping, while subsystems above
                // only get the "\n" replacement.
                blockInfoRow.SLName = ReplaceSLName(blockInfoRow.SLName);
                blockInfoRow.Name = blockInfoRow.SLName;
                // A block whose system is unknown gets SysIdx -1, and its key below uses that -1.
                blockInfoRow.SysIdx = SysIdx.TryGetValue(blockInfoRow.SysIdx, out i2) ? i2 : -1;
                blockInfoRow.SubSysIdx = subSysIdx.TryGetValue(blockInfoRow.SubSysIdx, out pIdx) ? pIdx : -1;

                // A repeated pair in one file makes Add throw.
                block.Add(new KeyValuePair<int, int>(blockInfoRow.SysIdx, blockInfoRow.Index), i1);
                // Blocks are renumbered consecutively from blockOffset in row order rather than
                // shifted, e.g. three blocks with offset 20 become 20, 21 and 22.
                blockInfoRow.Index = i1++;
                if (refBlockRowList != null)
                {
                    // Only callers that pass a list collect ModelReference blocks, which is how IO
                    // files are kept from starting reference loading.
                    if (blockInfoRow.Type == k_modelReference)
                    {
                        refBlockRowList.Add(blockInfoRow);
                    }
                }
            }
            // Points past this file's last block number.
            blockOffset = i1;

            foreach (ModelInfoDataSet.SignalInfoRow signalInfoRow in ret.SignalInfo)
            {
                signalInfoRow.SysIdx = SysIdx.TryGetValue(signalInfoRow.SysIdx, out i2) ? i2 : -1;
                // SysIdx is remapped first because the block key uses the new system number; an
                // unknown block gives BlkIdx -1, which makes SetIdentifier skip the row.
                signalInfoRow.BlkIdx = block.TryGetValue(new KeyValuePair<int, int>(signalInfoRow.SysIdx, signalInfoRow.BlkIdx), out end) ? end : -1;
            }
            foreach (ModelInfoDataSet.ParameterInfoRow parameterInfoRow in ret.ParameterInfo)
            {
                parameterInfoRow.SysIdx = SysIdx.TryGetValue(parameterInfoRow.SysIdx, out i2) ? i2 : -1;
                parameterInfoRow.BlkIdx = block.TryGetValue(new KeyValuePair<int, int>(parameterInfoRow.SysIdx, parameterInfoRow.BlkIdx), out end) ? end : -1;
            }
            foreach (ModelInfoDataSet.MdlRefSignalRow mdlRefSignalRow in ret.MdlRefSignal)
            {
                mdlRefSignalRow.SysIdx = SysIdx.TryGetValue(mdlRefSignalRow.SysIdx, out i2) ? i2 : -1;
                // Reference link rows are remapped the same way so CreateModelReference can reach
                // the referencing block's new Index through BlockInfoRow.
                mdlRefSignalRow.BlkIdx = block.TryGetValue(new KeyValuePair<int, int>(mdlRefSignalRow.SysIdx, mdlRefSignalRow.BlkIdx), out end) ? end : -1;
            }
            foreach (ModelInfoDataSet.MdlRefParameterRow mdlRefParameterRow in ret.MdlRefParameter)
            {
                mdlRefParameterRow.SysIdx = SysIdx.TryGetValue(mdlRefParameterRow.SysIdx, out i2) ? i2 : -1;
                mdlRefParameterRow.BlkIdx = block.TryGetValue(new KeyValuePair<int, int>(mdlRefParameterRow.SysIdx, mdlRefParameterRow.BlkIdx), out end) ? end : -1;
            }

            // 識別子の生成
            SetIdentifier(ret);
            // Returned with all numbers shifted, names cleaned and identifiers built, but not yet
            // merged into the held tables.
            return ret;
        }


        /// <summary>
        /// モデルバージョンによる名称の差分長を設定する
        /// </summary>
        /// <param name="versionStr"></param>
        private static void SetNameVersion(string versionStr)
        {
            // Defaults to 0, the older naming, when the text has no token or the model is older
            // than every listed version.
            NameVersion = 0;
            // The first space-separated token is taken as the version, e.g. "9.1 extra" gives
            // "9.1".
            string[] splitted = versionStr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (splitted != null && splitted.Length > 0)
            {
                // new Version throws on a token without a dot or with non-numeric parts, and that
                // exception leaves the load.
                Version mdlVer = new Version(splitted.First());
                for (int i = 0; i < k_nameVersionList.Count; i++)
                {
                    // Stops at the first listed version above the model's, so with the single
                    // entry 8.3 a model version of 9.1 gives 1, while 7.5 leaves 0; this relies on
                    // the list being in ascending order.
                    if (mdlVer.CompareTo(k_nameVersionList[i]) <= -1)
                    {
                        break;
                    }
                    NameVersion = i + 1;
                }
            }
        }

        /// <summary>
        /// 名称の誤読文字列の読み替え
        /// MATLAB７で、以下の文字はinfoファイルに出力されない。
        /// ¥n、"、¥表示が２重
        /// </summary>
        /// <param name="name"></param>
        private static string ReplaceSLName(string name)
        {
            // Replaces the literal backslash-n text with a space for every version.
            name = name.Replace(k_carriageReturn, k_space);
            // Only for the older naming (NameVersion 0) are backslash-escaped quotes and doubled
            // backslashes reduced, e.g. a\\b becomes a\b; newer names are kept as written.
            if (NameVersion == 0)
            {
                name = name.Replace(k_backSlaDoubleQuote, k_doubleQuote);
                name = name.Replace(k_backSlash + k_backSlash, k_backSlash);
            }
            return name;
        }

        /// <summary>
        /// ModuleReferenceのInfo読み込み
        /// </summary>
        /// <param name="folderPath"></param>
        /// <param name="refBlockRowList"></param>
        /// <param name="sysOffset"></param>
        /// <param name="subSysOffset"></param>
        /// <param name="blockOffset"></param>
        /// <param name="dataSets"></param>
        /// <returns></returns>
        private List<ModelInfoDataSet.BlockInfoRow> LoadModelRefInfoDataSets(string folderPath, List<ModelInfoDataSet.BlockInfoRow> refBlockRowList, ref int sysOffset, ref int subSysOffset, ref int blockOffset, ref Dictionary<int, ModelInfoDataSet> dataSets)
        {
            // One list is shared by all references at this level and collects the ModelReference
            // blocks found inside each one.
            List<ModelInfoDataSet.BlockInfoRow> nextBlockRowList = new List<ModelInfoDataSet.BlockInfoRow>();
            // Starts with the given reference blocks so the caller sees a nonzero count whenever
            // there was at least one.
            var retList = new List<ModelInfoDataSet.BlockInfoRow>(refBlockRowList);
            //${ProjectPath}/SampleNew_sfunc_grt_rtw/CGT6_SampleNew_sfunc_grt_rtw/model_ref_0.info
            foreach (var refBlockRow in refBlockRowList)
            {
                // Reference info file names are taken relative to the main info file's folder.
                string refMdlInfoPath = Path.Combine(folderPath, refBlockRow.MdlRefInfofile);
                if (File.Exists(refMdlInfoPath))
                {
                    // Keyed by the referencing block's new index, so a block whose data set is
                    // already loaded is not read again.
                    if (!dataSets.ContainsKey(refBlockRow.Index))
                    {
                        // 該当の ModelReference に対して Model.Info を作る
                        // Nameは出力先のファイル名(拡張子付き、可変のため)なので、ブロック名に変更する
                        dataSets.Add(refBlockRow.Index, CreateNewDataSet(refMdlInfoPath, refBlockRow.Name, ref sysOffset, ref subSysOffset, ref blockOffset, refBlockRow.SubSysIdx, nextBlockRowList));
                        if (nextBlockRowList.Count > 0)
                        {
                            // Nested references are loaded depth-first right away, so their
                            // numbers follow the file that references them.
                            retList.AddRange(nextBlockRowList);
                            // nextBlockRowList がモデル参照なら階層を潜る
                            this.LoadModelRefInfoDataSets(folderPath, nextBlockRowList, ref sysOffset, ref subSysOffset, ref blockOffset, ref dataSets);
                        }
                    }
                }
            }
            // The caller uses only the count of this list.
            return retList;
        }

        /// <summary>
        /// モデル参照の作成
        /// </summary>
        /// <param name="orgDataSet"></param>
        /// <param name="dataSets"></param>
        /// <param name="subSysDataTable"></param>
        /// <param name="blockDatatable"></param>
        /// <param name="signalInfoDataTable"></param>
        /// <param name="parameterInfoDataTable"></param>
        /// <param name="signalIndex"></param>
        /// <param name="paramIndex"></param>
        private static void CreateModelReference(ModelInfoDataSet orgDataSet, Dictionary<int, ModelInfoDataSet> dataSets, ref ModelInfoDataSet.SubSystemInfoDataTable subSysDataTable, ref ModelInfoDataSet.BlockInfoDataTable blockDatatable, ref ModelInfoDataSet.SignalInfoDataTable signalInfoDataTable, ref ModelInfoDataSet.ParameterInfoDataTable parameterInfoDataTable, ref int signalIndex, ref int paramIndex, ModelInfoDataSet exportedGlobalDataSet, ModelInfoDataSet simGlobalDataSet, bool collapseArray)
        {
            // -1 in a counter slot switches that kind off in CreateModelRefDataTables, so passing
            // sigIndex for a slot disables signals or parameters there.
            int sigIndex = -1;
            // First pass, only from the top call where both counters are live: with both slots -1,
            // CreateModelRefDataTables adds just the subsystem and block rows of every loaded
            // reference. Nested calls pass one -1 counter and skip this pass.
            if (signalIndex > -1 && paramIndex > -1)
            {
                foreach (ModelInfoDataSet dSet in dataSets.Values)
                {
                    CreateModelRefDataTables(dSet, ref subSysDataTable, ref blockDatatable, ref signalInfoDataTable, ref parameterInfoDataTable, ref sigIndex, ref sigIndex, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
                }
            }            
            // Second pass: for each signal link row of this data set, the referenced set's signals
            // are appended with the live signal counter and parameters switched off.
            if (signalIndex > -1)
            {
                foreach (ModelInfoDataSet.MdlRefSignalRow mdlRefSigRow in orgDataSet.MdlRefSignal)
                {
                    // BlockInfoRow follows the link row's remapped BlkIdx to the referencing
                    // block, whose index keys the dictionary.
                    if (dataSets.ContainsKey(mdlRefSigRow.BlockInfoRow.Index))
                    {
                        var childDSet = dataSets[mdlRefSigRow.BlockInfoRow.Index];
                        CreateModelRefDataTables(childDSet, ref subSysDataTable, ref blockDatatable, ref signalInfoDataTable, ref parameterInfoDataTable, ref signalIndex, ref sigIndex, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
                        // Descends only when the child itself links further references for
                        // signals; the recursion passes -1 for parameters.
                        if (childDSet.MdlRefSignal.Rows.Count > 0)
                        {
                            CreateModelReference(childDSet, dataSets, ref subSysDataTable, ref blockDatatable, ref signalInfoDataTable, ref parameterInfoDataTable, ref signalIndex, ref sigIndex, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
                        }
                    }
                }
            }
            // Third pass, parameters only, mirroring the signal pass with the signal counter
            // switched off.
            if (paramIndex > -1)
            {
                foreach (ModelInfoDataSet.MdlRefParameterRow mdlRefParamRow in orgDataSet.MdlRefParameter)
                {
                    if (dataSets.ContainsKey(mdlRefParamRow.BlockInfoRow.Index))
                    {
                        var childDSet = dataSets[mdlRefParamRow.BlockInfoRow.Index];
                        // Parameters are appended here, with signal output disabled. The recursion
                        // below passes the -1 sigIndex and paramIndex, so nested references under
                        // a parameter branch add only parameters.
                        CreateModelRefDataTables(childDSet, ref subSysDataTable, ref blockDatatable, ref signalInfoDataTable, ref parameterInfoDataTable, ref sigIndex, ref paramIndex, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
                        // Descends only when the child itself has parameter link rows.
                        if (childDSet.MdlRefParameter.Rows.Count > 0)
                        {
                            CreateModelReference(childDSet, dataSets, ref subSysDataTable, ref blockDatatable, ref signalInfoDataTable, ref parameterInfoDataTable, ref sigIndex, ref paramIndex, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works in one of three modes chosen by the counters: both negative adds structure rows
        /// only, otherwise signals and/or parameters are added for whichever counter is zero or
        /// above.
        /// </summary>
        private static void CreateModelRefDataTables(ModelInfoDataSet orgDataSet, ref ModelInfoDataSet.SubSystemInfoDataTable subSysDataTable, ref ModelInfoDataSet.BlockInfoDataTable blockDatatable, ref ModelInfoDataSet.SignalInfoDataTable signalInfoDataTable, ref ModelInfoDataSet.ParameterInfoDataTable parameterInfoDataTable, ref int signalIndex, ref int paramIndex, ModelInfoDataSet exportedGlobalDataSet, ModelInfoDataSet simGlobalDataSet, bool collapseArray)
        {
            // A missing data set adds nothing.
            if (orgDataSet == null)
            {
                return;
            }

            // サブシステム/ブロック情報テーブル作成
            if (signalIndex < 0 && paramIndex < 0)
            {
                // Structure rows are copied only in the both-negative mode, so each reference
                // contributes them once, from the first pass of CreateModelReference.
                foreach (var subSysRow in orgDataSet.SubSystemInfo)
                {
                    ModelInfoDataSet.SubSystemInfoRow newRow = subSysDataTable.NewRow() as ModelInfoDataSet.SubSystemInfoRow;
                    // Copying ItemArray copies values, so the new row no longer depends on the
                    // source data set.
                    newRow.ItemArray = subSysRow.ItemArray;
                    subSysDataTable.Rows.Add(newRow);
                }
                foreach (var blkRow in orgDataSet.BlockInfo)
                {
                    ModelInfoDataSet.BlockInfoRow newRow = blockDatatable.NewRow() as ModelInfoDataSet.BlockInfoRow;
                    newRow.ItemArray = blkRow.ItemArray;
                    blockDatatable.Rows.Add(newRow);
                }
            }


            // シグナル情報テーブル作成
            if (signalIndex > -1)
            {
                // baseModel true is passed, so data-object rows inside referenced models are also
                // moved under the global parents.
                signalInfoDataTable = CreateSignalParamDataTable(orgDataSet, signalInfoDataTable, ref signalIndex, exportedGlobalDataSet, simGlobalDataSet, true, collapseArray) as ModelInfoDataSet.SignalInfoDataTable;
            }

            // パラメータ情報テーブル作成
            if (paramIndex > -1)
            {
                parameterInfoDataTable = CreateSignalParamDataTable(orgDataSet, parameterInfoDataTable, ref paramIndex, exportedGlobalDataSet, simGlobalDataSet, true, collapseArray) as ModelInfoDataSet.ParameterInfoDataTable;
            }
        }

        /// <summary>
        /// 制御および観測に用いる各データテーブルを作成する
        /// </summary>
        /// <param name="orgDataSet"></param>
        /// <param name="signalInfoDataTable"></param>
        /// <param name="parameterInfoDataTable"></param>
        private static void CreateDataTables(ModelInfoDataSet orgDataSet, ref ModelInfoDataSet.SubSystemInfoDataTable subSysDataTable, ref ModelInfoDataSet.BlockInfoDataTable blockDatatable, ref ModelInfoDataSet.SignalInfoDataTable signalInfoDataTable, ref ModelInfoDataSet.ParameterInfoDataTable parameterInfoDataTable, ref int signalIndex, ref int paramIndex, ModelInfoDataSet exportedGlobalDataSet, ModelInfoDataSet simGlobalDataSet, bool baseModel, bool collapseArray)
        {
            // Optional IO data sets that were not found arrive as null and add nothing.
            if (orgDataSet == null)
            {
                return;
            }

            // サブシステム情報テーブル作成
            foreach (ModelInfoDataSet.SubSystemInfoRow subSysRow in orgDataSet.SubSystemInfo)
            {
                ModelInfoDataSet.SubSystemInfoRow newRow = subSysDataTable.NewRow() as ModelInfoDataSet.SubSystemInfoRow;
                newRow.ItemArray = subSysRow.ItemArray;
                subSysDataTable.Rows.Add(newRow);
            }
            // Only the base model with both global sets gets their subsystem rows, placed right
            // after its own subsystems.
            if (baseModel && exportedGlobalDataSet != null && simGlobalDataSet != null)
            {
                ModelInfoDataSet.SubSystemInfoRow newRow = subSysDataTable.NewRow() as ModelInfoDataSet.SubSystemInfoRow;
                // Each global parent set holds exactly one subsystem and one block, made by
                // CreateNewDataSetParent, so row 0 is that node.
                newRow.ItemArray = exportedGlobalDataSet.SubSystemInfo.Rows[0].ItemArray;
                subSysDataTable.Rows.Add(newRow);
                newRow = subSysDataTable.NewRow() as ModelInfoDataSet.SubSystemInfoRow;
                newRow.ItemArray = simGlobalDataSet.SubSystemInfo.Rows[0].ItemArray;
                subSysDataTable.Rows.Add(newRow);
            }


            foreach (ModelInfoDataSet.BlockInfoRow blkRow in orgDataSet.BlockInfo)
            {
                ModelInfoDataSet.BlockInfoRow newRow = blockDatatable.NewRow() as ModelInfoDataSet.BlockInfoRow;
                newRow.ItemArray = blkRow.ItemArray;
                blockDatatable.Rows.Add(newRow);
            }
            // The global parent blocks follow the base model's blocks, matching the order in which
            // their numbers were taken.
            if (baseModel && exportedGlobalDataSet != null && simGlobalDataSet != null)
            {
                ModelInfoDataSet.BlockInfoRow newRow = blockDatatable.NewRow() as ModelInfoDataSet.BlockInfoRow;
                newRow.ItemArray = exportedGlobalDataSet.BlockInfo.Rows[0].ItemArray;
                blockDatatable.Rows.Add(newRow);
                newRow = blockDatatable.NewRow() as ModelInfoDataSet.BlockInfoRow;
                newRow.ItemArray = simGlobalDataSet.BlockInfo.Rows[0].ItemArray;
                blockDatatable.Rows.Add(newRow);
            }

            // シグナル情報テーブル作成
            signalInfoDataTable = CreateSignalParamDataTable(orgDataSet, signalInfoDataTable, ref signalIndex, exportedGlobalDataSet, simGlobalDataSet, true, collapseArray) as ModelInfoDataSet.SignalInfoDataTable;

            // パラメータ情報テーブル作成
            parameterInfoDataTable = CreateSignalParamDataTable(orgDataSet, parameterInfoDataTable, ref paramIndex, exportedGlobalDataSet, simGlobalDataSet, baseModel, collapseArray) as ModelInfoDataSet.ParameterInfoDataTable;
        }

        /// <summary>
        /// 親データセットを作成する
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sysOffset"></param>
        /// <param name="subSysOffset"></param>
        /// <param name="blockOffset"></param>
        /// <returns></returns>
        private static ModelInfoDataSet CreateNewDataSetParent(string name, ref int sysOffset, ref int subSysOffset, ref int blockOffset)
        {
            // Builds a one-node data set with one system, one top-level subsystem and one block of
            // type SubSystem, all named after the node; e.g. with sysOffset 4 the system gets 4
            // and the counter moves to 5.
            ModelInfoDataSet dataSet = new ModelInfoDataSet();

            // SysIndex
            int sysIndex = sysOffset;
            sysOffset++;

            // SubSysIndex
            int subSysIndex = subSysOffset;
            subSysOffset++;

            // BlockIndex
            int blockIndex = blockOffset;
            blockOffset++;

            // SystemInfo
            ModelInfoDataSet.SystemInfoRow sysInfoRow = dataSet.SystemInfo.AddSystemInfoRow(sysIndex, name);

            // SubSystemInfo
            ModelInfoDataSet.SubSystemInfoRow subSysInfoRow = dataSet.SubSystemInfo.AddSubSystemInfoRow(subSysIndex, name, name, -1, string.Empty, string.Empty);

            // BlockInfo
            dataSet.BlockInfo.AddBlockInfoRow(blockIndex, subSysInfoRow, name, name, "SubSystem", sysInfoRow, string.Empty, 0);
            // Contains no signals or parameters of its own; data-object rows are pointed at it
            // later.
            return dataSet;
        }

        /// <summary>
        /// IOSignalの情報DataSet文字は変更できない。
        /// </summary>
        /// <param name="ioSignalInfoFielPath"></param>
        /// <returns></returns>
        private static ModelInfoDataSet CreateNewDataSetIOSignal(string ioSignalInfoFielPath, string name, ref int sysOffset, ref int subSysOffset, ref int blockOffset, int rootSubSysIndex)
        {
            // Builds the IO signal node like CreateNewDataSetParent, but without advancing the
            // counters, and with its subsystem under rootSubSysIndex, the IO parent.
            ModelInfoDataSet dataSet = new ModelInfoDataSet();

            // SysIndex
            int sysIndex = sysOffset;

            // SubSysIndex
            int subSysIndex = subSysOffset;

            // BlockIndex
            int blockIndex = blockOffset;

            // SystemInfo
            ModelInfoDataSet.SystemInfoRow sysInfoRow = dataSet.SystemInfo.AddSystemInfoRow(sysIndex, name);

            // SubSystemInfo
            ModelInfoDataSet.SubSystemInfoRow subSysInfoRow = dataSet.SubSystemInfo.AddSubSystemInfoRow(subSysIndex, name, name, rootSubSysIndex, string.Empty, string.Empty);

            // BlockInfo
            ModelInfoDataSet.BlockInfoRow blockInfoRow = dataSet.BlockInfo.AddBlockInfoRow(blockIndex, subSysInfoRow, name, name, "SubSystem", sysInfoRow, string.Empty, 0);


            // Iosiginfo
            IOSigInfo ioSigInfo = IOSigInfoFile.Read(ioSignalInfoFielPath);

            // Rows are copied into the model schema with scalar sizes and the IO signal root name
            // filled in.
            foreach (IOSigInfo.SignalInfoRow sigInfoRow in ioSigInfo.SignalInfo)
            {
                // Only rows mapped to a logical IO entry (LogicalIOIndex -1 or below is skipped)
                // are taken.
                if (sigInfoRow.LogicalIOIndex > -1)
                {
                    // フルパス取得
                    string fullPath = GetFullPath(ioSigInfo, sigInfoRow);

                    // 追加
                    dataSet.SignalInfo.AddSignalInfoRow(sigInfoRow.Index, string.Empty, sigInfoRow.Identifier, sysInfoRow, blockInfoRow, (int)SimDataType.None, 1, 1, "1", name, 0, 0, -1, -1, 0, fullPath, "-1", -1, 0, 0, 0, 0);
                }
            }

            // Parameters are taken the same way, with dimensions "[1, 1]".
            foreach (IOSigInfo.ParameterInfoRow paramInfoRow in ioSigInfo.ParameterInfo)
            {
                // Same LogicalIOIndex filter as for signals.
                if (paramInfoRow.LogicalIOIndex > -1)
                {
                    // フルパス取得
                    string fullPath = GetFullPath(ioSigInfo, paramInfoRow);

                    // 追加
                    dataSet.ParameterInfo.AddParameterInfoRow(paramInfoRow.Index, paramInfoRow.Name, paramInfoRow.Identifier, sysInfoRow, blockInfoRow, 1, 1, "[1, 1]", name, (int)SimDataType.None, string.Empty, -1, -1, 0, fullPath, 0, 0, 0, 0, 0, 0);
                }
            }
            // Its rows keep the indexes from the IO signal file rather than shifted numbers.
            return dataSet;
        }

        /// <summary>
        /// Appends rows of one data set to a signal or parameter table, chosen by the table's type,
        /// and advances the running index in the same way whether arrays are expanded or collapsed.
        /// </summary>
        private static DataTable CreateSignalParamDataTable(ModelInfoDataSet orgDataSet, DataTable dataTable, ref int index, ModelInfoDataSet exportedGlobalDataSet, ModelInfoDataSet simGlobalDataSet, bool baseModel, bool collapseArray)
        {
            // A new Regex is built on each call.
            var multiArrayRegex = new Regex(k_pattern_multiArrayDimensions);

            // シグナル情報テーブル作成
            // パラメータ情報テーブル作成
            if (dataTable is ModelInfoDataSet.SignalInfoDataTable)
            {
                var sigInfoTable = dataTable as ModelInfoDataSet.SignalInfoDataTable;
                foreach (ModelInfoDataSet.SignalInfoRow orgRow in orgDataSet.SignalInfo)
                {
                    // SimData対応
                    if (orgRow.IsSimDataObj == 1)
                    {
                        // Data-object rows are dropped for non-base sets, which have no global
                        // parents to point them at.
                        if (!baseModel)
                        {
                            continue;
                        }

                        ModelInfoDataSet simDataSet = null;
                        // StorageClass SimulinkGlobal selects the SimulinkGlobal parent; any other
                        // storage class, including empty, selects ExportedGlobal.
                        if (orgRow.StorageClass == k_simulinkGlobal)
                        {
                            simDataSet = simGlobalDataSet;
                        }
                        else
                        {
                            simDataSet = exportedGlobalDataSet;
                        }
                        // Changes the source row before copying, so the copy points at the global
                        // parent's system and block, and GetFullPath later paths it under that
                        // node.
                        orgRow.SysIdx = simDataSet.SystemInfo[0].Index;
                        orgRow.BlkIdx = simDataSet.BlockInfo[0].Index;
                    }

                    // 配列展開
                    for (int dim1 = 0; dim1 < orgRow.RowSize * orgRow.ColSize; dim1++)
                    {
                        // Expanded mode writes one row per element.
                        if (!collapseArray)
                        {
                            ModelInfoDataSet.SignalInfoRow newRow = sigInfoTable.NewRow() as ModelInfoDataSet.SignalInfoRow;
                            newRow.ItemArray = orgRow.ItemArray;
                            newRow.Index = index;
                            newRow.ColSize = 1;
                            // Scalar dimensions "1" become "[1]", the default GetArrayIndex checks
                            // for.
                            newRow.Dimensions = orgRow.Dimensions == "1" ? k_defaultDimensions : orgRow.Dimensions;
                            newRow.Identifier = orgRow.Identifier;
                            newRow.RowSize = 1;
                            newRow.SigLabel = orgRow.SigLabel;
                            // Example: RowSize 2 and ColSize 3 give six rows "id[0]" to "id[5]"; a
                            // row without a label keeps its label empty.
                            if (orgRow.RowSize * orgRow.ColSize > 1)
                            {
                                string arrIndex = "[" + dim1 + "]";
                                newRow.Identifier += arrIndex;
                                if (!string.IsNullOrEmpty(orgRow.SigLabel))
                                {
                                    newRow.SigLabel += arrIndex;
                                }
                            }
                            sigInfoTable.Rows.Add(newRow);
                            // Each element takes one index, or two when complex, e.g. a complex
                            // scalar at index 7 leaves the next row at 9.
                            index++;
                            if (orgRow.IsComplex > 0)
                            {
                                index++;
                            }
                        }
                        else if (dim1 == 0)
                        {
                            // Collapsed mode writes one row, on the first element, carrying the
                            // full sizes and the original dimensions.
                            ModelInfoDataSet.SignalInfoRow newRow = sigInfoTable.NewRow() as ModelInfoDataSet.SignalInfoRow;
                            newRow.ItemArray = orgRow.ItemArray;
                            newRow.Index = index;
                            newRow.ColSize = orgRow.ColSize;
                            newRow.Dimensions = orgRow.Dimensions;
                            newRow.Identifier = orgRow.Identifier;
                            newRow.RowSize = orgRow.RowSize;
                            newRow.SigLabel = orgRow.SigLabel;
                            if (orgRow.RowSize * orgRow.ColSize > 1)
                            {
                                // Multi-element signals get "[]" whatever their shape, unlike
                                // parameters below.
                                newRow.Identifier += k_collapse_signalArray;
                                if (!string.IsNullOrEmpty(orgRow.SigLabel))
                                {
                                    newRow.SigLabel += k_collapse_signalArray;
                                }
                            }
                            sigInfoTable.Rows.Add(newRow);
                            index++;
                            if (orgRow.IsComplex > 0)
                            {
                                index++;
                            }
                        }
                        else
                        {
                            // The remaining elements add no row but still advance the index, so a
                            // collapsed 2 by 3 complex signal still uses twelve slots, and later
                            // rows get the same indexes in both modes.
                            index++;
                            if (orgRow.IsComplex > 0)
                            {
                                index++;
                            }
                        }
                    }
                }
            }
            else if (dataTable is ModelInfoDataSet.ParameterInfoDataTable)
            {
                ModelInfoDataSet.ParameterInfoDataTable paramInfoTable = dataTable as ModelInfoDataSet.ParameterInfoDataTable;

                foreach (ModelInfoDataSet.ParameterInfoRow orgRow in orgDataSet.ParameterInfo)
                {
                    // SimData対応
                    if (orgRow.IsSimDataObj == 1)
                    {
                        if (!baseModel)
                        {
                            continue;
                        }

                        ModelInfoDataSet simDataSet = null;
                        if (orgRow.StorageClass == k_simulinkGlobal)
                        {
                            simDataSet = simGlobalDataSet;
                        }
                        else
                        {
                            simDataSet = exportedGlobalDataSet;
                        }
                        orgRow.SysIdx = simDataSet.SystemInfo[0].Index;
                        orgRow.BlkIdx = simDataSet.BlockInfo[0].Index;
                    }

                    // 配列展開
                    for (int dim1 = 0; dim1 < orgRow.RowSize * orgRow.ColSize; dim1++)
                    {
                        if (!collapseArray)
                        {
                            ModelInfoDataSet.ParameterInfoRow newRow = paramInfoTable.NewRow() as ModelInfoDataSet.ParameterInfoRow;
                            newRow.ItemArray = orgRow.ItemArray;
                            newRow.Index = index;
                            newRow.ColSize = 1;
                            // Parameter scalars are written "[1, 1]" and are normalised to "[1]"
                            // like signals.
                            newRow.Dimensions = orgRow.Dimensions == "[1, 1]" ? k_defaultDimensions : orgRow.Dimensions;
                            newRow.Identifier = orgRow.Identifier;
                            newRow.RowSize = 1;
                            newRow.Name = orgRow.Name;
                            // Parameters always have a name, so the element suffix is always
                            // added, e.g. "K[4]".
                            if (orgRow.RowSize * orgRow.ColSize > 1)
                            {
                                string arrIndex = "[" + dim1 + "]";
                                newRow.Identifier += arrIndex;
                                newRow.Name += arrIndex;
                            }
                            paramInfoTable.Rows.Add(newRow);
                            index++;
                            if (orgRow.IsComplex > 0)
                            {
                                index++;
                            }
                        }
                        else if (dim1 == 0)
                        {
                            ModelInfoDataSet.ParameterInfoRow newRow = paramInfoTable.NewRow() as ModelInfoDataSet.ParameterInfoRow;
                            newRow.ItemArray = orgRow.ItemArray;
                            newRow.Index = index;
                            newRow.ColSize = orgRow.ColSize;
                            newRow.Dimensions = orgRow.Dimensions;
                            newRow.Identifier = orgRow.Identifier;
                            newRow.RowSize = orgRow.RowSize;
                            newRow.Name = orgRow.Name;
                            if (orgRow.RowSize * orgRow.ColSize > 1)
                            {
                                // Example: dimensions "[3, 4]" give x=3, above 1, hence "[][]";
                                // "[1, 5]" or text not shaped like "[x, y]" keep "[]".
                                string collapseIndex = k_collapse_signalArray;
                                Match sigMatch = multiArrayRegex.Match(orgRow.Dimensions);
                                if(sigMatch.Success)
                                {
                                    int firstDim = 1;
                                    if (int.TryParse(sigMatch.Groups["x"].Value, out firstDim) && firstDim > 1)
                                    {
                                        collapseIndex = k_collapse_multiArray;
                                    }
                                }
                                newRow.Identifier += collapseIndex;
                                newRow.Name += collapseIndex;
                            }
                            // One row per collapsed parameter, indexed at the first element's
                            // slot.
                            paramInfoTable.Rows.Add(newRow);
                            index++;
                            if (orgRow.IsComplex > 0)
                            {
                                index++;
                            }
                        }
                        else
                        {
                            // Skipped elements still use their one or two slots.
                            index++;
                            if (orgRow.IsComplex > 0)
                            {
                                index++;
                            }
                        }
                    }
                }
            }
            // Returns the same table object that was passed in; a table of any other type comes
            // back unchanged with no rows added.
            return dataTable;
        }

        /// <summary>
        /// データセット作成
        /// IOSignal.iosiginfoのみ
        /// </summary>
        /// <param name="ioSigInfo"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private static string GetFullPath(IOSigInfo ioSigInfo, DataRow row)
        {
            // Builds a model-style path for an IO signal file row from its logical IO entry.
            string fullPath = string.Empty;
            int num = -1;

            // Reads LogicalIOIndex by column name so one method serves both signal and parameter
            // rows.
            num = Convert.ToInt32(row[k_columnName_IOSig_LogicalIOIndex]);

            // フルパス取得。
            // LogicalIOInfoが親
            IOSigInfo.LogicalIOInfoRow logicalIORow = ioSigInfo.LogicalIOInfo[num];

            fullPath = logicalIORow.BlockPath;
            if (row is IOSigInfo.SignalInfoRow)
            {
				// Signals get the port suffix "/o0".
				fullPath += "/" + k_modelName_PortPrefix + 0;
			}
			else if(row is IOSigInfo.ParameterInfoRow)
			{
                // Parameters get their own name as the last segment.
                var paramRow = row[k_columnName_IOSig_Name].ToString();
                fullPath = fullPath + "/" + paramRow;
            }

            if (logicalIORow.DataWidth > 1)
            {
                // Wide entries get the element index, e.g. DataWidth 4 and ElementIndex 2 add
                // "[2]".
                fullPath += string.Format("[{0}]", logicalIORow.ElementIndex);
            }

            string[] blockArray = GetBlockArray(fullPath);

            // The first segment is replaced by "Model"; e.g. "Bench/Ain/o0[2]" becomes
            // "Model/Ain/o0[2]", while a leading "/" gives an empty first segment and so
            // "Model/Bench/...".
            blockArray[0] = k_modelRootName;

            // Doubled slashes survive the split and rejoin unchanged.
            return string.Join(k_modelSeparatorCharacter, blockArray);
        }

        /// <summary>
        /// システム起因のパラメータのインフォファイルをdatatableに読み込む
        /// </summary>
        /// <param name="sysCodeParamPath"></param>
        /// <returns></returns>
        private static DataTable LoadSystemCodeParameters(string sysCodeParamPath)
        {
            BindingList<SystemParameter> systemParameters = null;
            // The table is returned even when loading fails, so callers always get the four
            // columns.
            DataTable loadTable = new DataTable();

            loadTable.Columns.Add(k_columnName_Index);
            loadTable.Columns.Add(k_columnName_Name);
            loadTable.Columns.Add(k_columnName_Type);
            loadTable.Columns.Add(k_columnName_DataType);
            string path = sysCodeParamPath;
            try
            {
                if (!System.IO.File.Exists(path))
                {
                    // A missing file gives an empty table, although LoadConfig has already
                    // required the file.
                    return loadTable;
                }

                // The file is read as an XML-serialized list of SystemParameter entries.
                XmlSerializer serializer = new XmlSerializer(typeof(BindingList<SystemParameter>));
                using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    systemParameters = (BindingList<SystemParameter>)serializer.Deserialize(fs);
                }

                foreach (SystemParameter param in systemParameters)
                {
                    DataRow row = loadTable.NewRow();
                    // Unknown names get Index -1.
                    row[k_columnName_Index] = GetSystemParameterIndexFromString(param.Name);
                    row[k_columnName_Name] = param.Name;
                    row[k_columnName_Type] = param.Type;
                    row[k_columnName_DataType] = GetSystemParameterDataTypeFromString(param.Name);
                    loadTable.Rows.Add(row);
                }
            }
            catch (Exception ex)
            {
                // Any failure shows a message box and returns the rows added before it, so a table
                // can be partly filled.
                MessageBox.Show("Error loading system parameters from: " + path + "\nError: " + ex.Message);
            }
            return loadTable;
        }

        /// <summary>
        /// フルパス（モデル）
        /// </summary>
        public string GetFullPath(DataRow row)
        {
            string parentPath = string.Empty;
            StringBuilder builder = new StringBuilder(32);

            List<string> nameList = new List<string>();
            // Builds "root/.../subsystem/identifier" by walking subsystem parents through Select
            // on the Index column.
            if (row == null)
            {
                return string.Empty;
            }

            // IOでNameだけのDataRowにあたる時の対応
            if (!row.Table.Columns.Contains(k_columnName_BlkIdx))
            {
                // Rows without BlkIdx, such as system parameter rows, are identified by their Name
                // alone.
                builder.Append(row[k_columnName_Name]);
                return builder.ToString();
            }

            // The cast throws if BlkIdx is not stored as int.
            int blkIdx = (int)row[k_columnName_BlkIdx];

            // Returns empty before any load and for rows without a resolved block.
            if (BlockDataTable == null || blkIdx < 0)
            {
                return string.Empty;
            }

            //親チェック
            ModelInfoDataSet.BlockInfoRow[] blockRow = BlockDataTable.Select(string.Format("{0}={1}", k_columnName_Index, blkIdx)) as ModelInfoDataSet.BlockInfoRow[];

            ModelInfoDataSet.SubSystemInfoRow subSysRow = null;
            ModelInfoDataSet.SubSystemInfoRow[] subSys = null;
            // Subsystems here are found by Index value rather than by row position.
            if (blockRow.Count() > 0)
            {
                subSys = SubSysDataTable.Select(string.Format("{0}={1}", k_columnName_Index, blockRow.First().SubSysIdx)) as ModelInfoDataSet.SubSystemInfoRow[];
                subSysRow = subSys.Count() > 0 ? subSys.First() : null;
            }
            // Climbs until a row without a parent or a missing parent; a reference root counts as
            // a step because its parent is the referencing block's subsystem.
            while (subSysRow != null)
            {
                nameList.Add(subSysRow.SLName);

                if (subSysRow.ParentIdx < 0)
                {
                    break;
                }

                subSys = SubSysDataTable.Select(string.Format("{0}={1}", k_columnName_Index, subSysRow.ParentIdx)) as ModelInfoDataSet.SubSystemInfoRow[];
                subSysRow = subSys.Count() > 0 ? subSys.First() : null;
            }
            // Names were collected leaf first, so they are appended in reverse; e.g. "Model", then
            // "Sub1", then identifier "Gain1/o1" gives "Model/Sub1/Gain1/o1".
            for (int i = nameList.Count - 1; i > -1; i--)
            {
                builder.Append(nameList[i] + k_modelSeparatorCharacter);
            }

            // Identifier already holds the block name and port or parameter part built by
            // SetIdentifier.
            builder.Append(row[k_columnName_Identifier]);
            return builder.ToString();
        }

        /// <summary>
        /// 現在選択しているブロック（モデル）
        /// </summary>
        public string GetBlockPath(DataRow row)
        {
            string parentPath = string.Empty;
            string blockName = string.Empty;
            List<string> nameList = new List<string>();
            if (row == null)
            {
                return parentPath;
            }

            // IOでNameだけのDataRowにあたる時の対応
            if (!row.Table.Columns.Contains(k_columnName_BlkIdx))
            {
                // Name-only rows return just their name, as in GetFullPath.
                parentPath = row[k_columnName_Name].ToString();
                return parentPath;
            }

            int blkIdx = (int)row[k_columnName_BlkIdx];

            if (BlockDataTable == null || blkIdx < 0)
            {
                // Empty before any load and for rows without a resolved block.
                return parentPath;
            }

            // Block and subsystem rows are taken by row position, relying on their Index matching
            // their position.
            ModelInfoDataSet.BlockInfoRow orgBlockRow = BlockDataTable[blkIdx];
            // The step to the parent runs only for non-root rows, since the root branch breaks
            // first.
            for (ModelInfoDataSet.SubSystemInfoRow subSysRow = SubSysDataTable[orgBlockRow.SubSysIdx]; subSysRow != null; subSysRow = SubSysDataTable[subSysRow.ParentIdx])
            {
                // Below the root the SLName is used; a true root contributes its Name, which keeps
                // the model's own name rather than "Model", e.g. "MyModel/Sub1/Gain1".
                if (subSysRow.ParentIdx > -1)
                {
                    nameList.Add(subSysRow.SLName);
                }
                else
                {
                    nameList.Add(subSysRow.Name);
                    break;
                }
            }
            for (int i = nameList.Count - 1; i > -1; i--)
            {
                parentPath = parentPath + nameList[i] + k_modelSeparatorCharacter;
            }
            // Ends with the block's own name, not a signal or parameter identifier.
            blockName = parentPath + orgBlockRow.SLName;
            return blockName;
        }

        /// <summary>
        /// モデル情報に該当するシグナル・パラメータの行を取得する
        /// </summary>
        /// <param name="mapInfo"></param>
        /// <returns></returns>
        public DataRow GetSignalParamDataRow(IADXModelInfo mapInfo)
        {
            DataRow ret = null;
            // By default the row is found by its Index matching the remote index.
            string filter = string.Format("[{0}]={1}", k_columnName_Index, mapInfo.RemoteIndex);

            // IO signal names are matched by identifier instead: "IO/IOSignal/Ain/x" splits into
            // four segments, and segments from the third on give "Ain/x", matched with DataType
            // 'IOSignal'.
            if (mapInfo.Name.StartsWith("IO/IOSignal/"))
            {
                string[] blocks = GetBlockArray(mapInfo.Name);
                var strLen = blocks.Length - 2;
                filter = string.Format("{0}='{1}' AND {2}='{3}'", k_columnName_DataType, k_ioSignalRootName, k_columnName_Identifier, string.Join(k_modelSeparatorCharacter, blocks, 2, strLen));
            }

            switch (mapInfo.Type)
            {
                case eRemoteType.SIGNAL:
                    DataRow[] signalRow = SignalDataTable.Select(filter);
                    if (signalRow.Length > 0)
                    {
                        // Only the first match is returned when several rows fit.
                        ret = signalRow.First() as ModelInfoDataSet.SignalInfoRow;
                    }
                    break;
                case eRemoteType.PARAMETER:
                    DataRow[] parameterRow = ParamDataTable.Select(filter);
                    if (parameterRow.Length > 0)
                    {
                        ret = parameterRow.First() as ModelInfoDataSet.ParameterInfoRow;
                    }
                    break;
                case eRemoteType.SYSTEMPARAMETER:
                case eRemoteType.SYSTEMSIGNAL:
                    // Both system kinds are looked up in the system parameter table by Index.
                    DataRow[] sparameterRow = SystemCodeParamsDataTable.Select(filter);
                    if (sparameterRow.Length > 0)
                    {
                        ret = sparameterRow.First();
                    }
                    break;
                // Any other type returns null.
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 配列番号データ
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        internal static string GetArrayIndex(IADXModelInfo info)
        {
            // "[0]" is returned for the default "[1]" size.
            string arrayIndex = k_defaultArrayIndex;
            try
            {
                int startIndex = info.StartingIndex;

                if (info.Dimensions != k_defaultDimensions)// "[1]"でなければ)
                {
                    // A single size such as "[8]" gives "[startIndex]", e.g. "[5]".
                    if (k_regexSingle.IsMatch(info.Dimensions))
                    {
                        arrayIndex = string.Format("[{0}]", startIndex);
                    }
                    else
                    {
                        // 初めて、インデックスを計算する
                        int[] arrays = GetArrayElements(info.Dimensions);
                        // Null when the dimensions contain no digits.
                        if (arrays != null)
                        {
                            // Row-major decomposition: dimensions "[2, 3]" with start 4 give 4 mod
                            // 3 = 1, then 4 / 3 = 1 and 1 mod 2 = 1, so "[1, 1]".
                            if (startIndex >= arrays.Last())
                            {
                                int[] arrayList = new int[arrays.Length];
                                int startIndexTmp = startIndex;
                                for (int i = arrays.Length - 1; i > -1; i--)
                                {
                                    arrayList[i] = startIndexTmp % arrays[i];
                                    startIndexTmp /= arrays[i];
                                    // Stops once the quotient is 0; earlier slots keep their
                                    // default 0.
                                    if (startIndexTmp < 1)
                                    {
                                        break;
                                    }
                                }

                                StringBuilder builder = new StringBuilder(32);
                                builder.Append("[" + arrayList[0]);
                                for (int i = 1; i < arrayList.Length; i++)
                                {
                                    builder.Append(", " + arrayList[i]);
                                }
                                builder.Append("]");
                                arrayIndex = builder.ToString();
                            }
                            else
                            {
                                // A start below the last size only affects the last position, e.g.
                                // "[2, 3]" with start 2 gives "[0, 2]", and three sizes give "[0,
                                // 0, 2]".
                                StringBuilder builder = new StringBuilder(32);
                                builder.Append("[");
                                for (int i = 1; i < arrays.Length; i++)
                                {
                                    builder.Append("0, ");
                                }
                                builder.Append(startIndex + "]");
                                arrayIndex = builder.ToString();
                            }
                        }
                        else
                        {
                            // Unparseable dimensions are shown as "?".
                            arrayIndex = "?"; // not defined
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions, such as a size of 0 causing division by zero or null dimensions,
                // also give "?".
                arrayIndex = "?"; // not defined
            }
            return arrayIndex;
        }

        /// <summary>
        /// マルチポートが存在しているかどうか
        /// </summary>
        /// <param name="dataRow"></param>
        /// <returns></returns>
        internal bool IsMultiPort(DataRow dataRow)
        {
            bool ret = false;
            // Null rows are never multi-port.
            if (dataRow == null)
            {
                return ret;
            }

            // Only rows of tables with a PortIdx column, such as signals, can be multi-port.
            if (!dataRow.Table.Columns.Contains(k_columnName_PortIdx))
            {
                return ret;
            }

            DataRow orgBlockDataRow = GetBlockDataRow(dataRow);
            if (orgBlockDataRow != null)
            {
                int sigInfoRowCount;
                // The owning block's signal count decides: more than one signal means more than
                // one port output.
                if (int.TryParse((orgBlockDataRow as ModelInfoDataSet.BlockInfoRow).SignalInfoCount.ToString(), out sigInfoRowCount))
                {
                    ret = sigInfoRowCount > 1;
                }
            }
            return ret;
        }

        /// <summary>
        /// ブロックのデータ
        /// </summary>
        /// <param name="dataRow"></param>
        /// <returns></returns>
        private DataRow GetBlockDataRow(DataRow dataRow)
        {
            DataRow backVal = null;
            int blkIdx = 0;

            if (dataRow.Table.Columns.Contains(k_columnName_BlkIdx))
            {
                // Non-numeric or negative BlkIdx gives null.
                if (int.TryParse(dataRow[k_columnName_BlkIdx].ToString(), out blkIdx) && blkIdx > -1)
                {
                    // The block is taken by row position, which relies on Index matching position.
                    backVal = this._blockDatatable[blkIdx];
                }
            }

            return backVal;
        }

        private static int[] GetArrayElements(string dimensions)
        {
            int[] ret = null;
            // Every digit run counts, e.g. "[2, 3, 4]" gives {2, 3, 4}; a run too long for int
            // leaves 0.
            MatchCollection matches = k_regexElements.Matches(dimensions);
            if (matches.Count > 0)
            {
                ret = new int[matches.Count];
                for (int i = 0; i < matches.Count; i++)
                {
                    int.TryParse(matches[i].Value, out ret[i]);
                }
            }

            // Null when no digits are present.
            return ret;
        }

        internal static long GetArrayLength(string dimensions)
        {
            // Product of all sizes, e.g. "[2, 3, 4]" gives 24; text without digits gives 0.
            int[] elements = GetArrayElements(dimensions);
            if (elements == null)
            {
                return 0;
            }
            // Using long keeps the product from overflowing int for large arrays.
            long size = 1;
            foreach (int elem in elements)
            {
                size *= elem;
            }
            return size;
        }

        public static string GetNameExcludeArrayIndex(string fullPath)
        {
            string ret = fullPath;
            // Removes a trailing element index: "a/b[2][3]" and "a/b[][]" lose both groups,
            // "a/b[5]" and "a/b[]" lose one; "[1, 2]" matches neither pattern and stays.
            if (fullPath.EndsWith("]"))
            {
                var reg = new Regex(k_pattern_multiArrayFullPath);
                if (!reg.IsMatch(fullPath))
                {
                    reg = new Regex(k_pattern_signalArrayFullPath);
                }
                ret = reg.Replace(ret, string.Empty);
            }
            return ret;
        }

        public static int GetRemoteStartingIndexByFullPath(string fullPath)
        {
            int startIndex = 0;
            string pattern = k_pattern_signalArrayFullPath;

            // Reads the last bracket group: "x[7]" gives 7, "x[2][3]" gives 3, and "x[]" or no
            // group gives 0.
            if ((System.Text.RegularExpressions.Regex.IsMatch(fullPath, pattern)))
            {
                int.TryParse(System.Text.RegularExpressions.Regex.Match(fullPath, pattern).Value.Replace("[", "").Replace("]", ""), out startIndex);
            }

            return startIndex;
        }

        /// <summary>
        /// システム起因のパラメータ名称から
        /// 内部インデックス取得
        /// </summary>
        /// <param name="systemParameter"></param>
        /// <returns></returns>
        public static int GetSystemParameterIndexFromString(string systemParameter)
        {
            int ret = -1;
            // Maps each known system parameter name to its fixed index used in the system table
            // and in lookups by remote index; any other name, including null, gives -1.
            switch (systemParameter)
            {
                case k_stepStartEventType:
                    ret = 1031701001;
                    break;
                case k_samplingDecimationCount:
                    ret = 1031701002;
                    break;
                case k_timerInterval:
                    ret = 1034701003;
                    break;
                case k_overrunErrorProcessType:
                    ret = 1031701004;
                    break;
                case k_bufferOverrunErrorProcessType:
                    ret = 1031701005;
                    break;
                case k_overrunErrorCount:
                    ret = 1031701006;
                    break;
                case k_bufferOverrunErrorCount:
                    ret = 1031701007;
                    break;
                case k_cPUUsage:
                    ret = 1031701008;
                    break;
                case k_stepProcessTime:
                    ret = 1034701009;
                    break;
                case k_rTModuleChecksum0:
                    ret = 1034701010;
                    break;
                case k_rTModuleChecksum1:
                    ret = 1034701011;
                    break;
                case k_rTModuleChecksum2:
                    ret = 1034701012;
                    break;
                case k_rTModuleChecksum3:
                    ret = 1034701013;
                    break;
                case k_rTModuleModDate:
                    ret = 1034701014;
                    break;
                case k_rTModuleReconnected:
                    ret = 1031701015;
                    break;
                case k_keepRTModuleAtRemove:
                    ret = 1031701016;
                    break;
                case k_isConnected:
                    ret = 1038701017;
                    break;
                case k_diskFreeSize:
                    ret = 1031701018;
                    break;
                case k_diskFreePercent:
                    ret = 1031701019;
                    break;
                case k_rTModulePath:
                    ret = 1038701020;
                    break;
                case k_uSBMemSize:
                    ret = 1031701021;
                    break;
                case k_uSBMemFreeSize:
                    ret = 1031701022;
                    break;
                case k_uSBMemFreePercent:
                    ret = 1031701023;
                    break;
                case k_daemonVersion:
                    ret = 1031701024;
                    break;
                case k_systemCodeVersion:
                    ret = 1031701025;
                    break;
                case k_ctrlCPUUsage:
                    ret = 1031701026;
                    break;
                case k_samplingInterval:
                    ret = 1034021009;
                    break;
                case k_decimationCount:
                    ret = 1031620004;
                    break;
                default:
                    ret = -1;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// システム起因のパラメータ名称から
        /// データタイプ取得
        /// </summary>
        /// <param name="systemParameter"></param>
        /// <returns></returns>
        public static string GetSystemParameterDataTypeFromString(string systemParameter)
        {
            string ret = string.Empty;
            // Only IsConnected maps to UINT32; every other name, known or unknown, maps to None.
            switch (systemParameter)
            {
                case k_stepStartEventType:
                    ret = SimDataType.None.ToString();
                    break;
                case k_samplingDecimationCount:
                    ret = SimDataType.None.ToString();
                    break;
                case k_timerInterval:
                    ret = SimDataType.None.ToString();
                    break;
                case k_overrunErrorProcessType:
                    ret = SimDataType.None.ToString();
                    break;
                case k_bufferOverrunErrorProcessType:
                    ret = SimDataType.None.ToString();
                    break;
                case k_overrunErrorCount:
                    ret = SimDataType.None.ToString();
                    break;
                case k_bufferOverrunErrorCount:
                    ret = SimDataType.None.ToString();
                    break;
                case k_cPUUsage:
                    ret = SimDataType.None.ToString();
                    break;
                case k_stepProcessTime:
                    ret = SimDataType.None.ToString();
                    break;
                case k_rTModuleChecksum0:
                    ret = SimDataType.None.ToString();
                    break;
                case k_rTModuleChecksum1:
                    ret = SimDataType.None.ToString();
                    break;
                case k_rTModuleChecksum2:
                    ret = SimDataType.None.ToString();
                    break;
                case k_rTModuleChecksum3:
                    ret = SimDataType.None.ToString();
                    break;
                case k_rTModuleModDate:
                    ret = SimDataType.None.ToString();
                    break;
                case k_rTModuleReconnected:
                    ret = SimDataType.None.ToString();
                    break;
                case k_keepRTModuleAtRemove:
                    ret = SimDataType.None.ToString();
                    break;
                case k_isConnected:
                    ret = SimDataType.UINT32.ToString();
                    break;
                case k_diskFreeSize:
                    ret = SimDataType.None.ToString();
                    break;
                case k_diskFreePercent:
                    ret = SimDataType.None.ToString();
                    break;
                case k_rTModulePath:
                    ret = SimDataType.None.ToString();
                    break;
                case k_uSBMemSize:
                    ret = SimDataType.None.ToString();
                    break;
                case k_uSBMemFreeSize:
                    ret = SimDataType.None.ToString();
                    break;
                case k_uSBMemFreePercent:
                    ret = SimDataType.None.ToString();
                    break;
                case k_daemonVersion:
                    ret = SimDataType.None.ToString();
                    break;
                case k_systemCodeVersion:
                    ret = SimDataType.None.ToString();
                    break;
                case k_ctrlCPUUsage:
                    ret = SimDataType.None.ToString();
                    break;
                case k_samplingInterval:
                    ret = SimDataType.None.ToString();
                    break;
                case k_decimationCount:
                    ret = SimDataType.None.ToString();
                    break;
                default:
                    ret = SimDataType.None.ToString();
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 保持しているテーブルを解放する
        /// </summary>
        public void Dispose()
        {
            // Each table is emptied and dropped; afterwards GetFullPath and GetBlockPath return
            // empty, and lookups need LoadConfig again.
            if (this._subSysDatatable != null)
            {
                this._subSysDatatable.Clear();
                this._subSysDatatable = null;
            }

            if (this._blockDatatable != null)
            {
                this._blockDatatable.Clear();
                this._blockDatatable = null;
            }

            if (this._signalDatatable != null)
            {
                this._signalDatatable.Clear();
                this._signalDatatable = null;
            }

            if (this._paramDatatable != null)
            {
                this._paramDatatable.Clear();
                this._paramDatatable = null;
            }

            if (this._modelInfoDatatable != null)
            {
                // Clearing this also empties the ModelInfo table object taken from the main data
                // set.
                this._modelInfoDatatable.Clear();
                this._modelInfoDatatable = null;
            }

            if (this._systemCodeParamsDatatable != null)
            {
                this._systemCodeParamsDatatable.Clear();
                this._systemCodeParamsDatatable = null;
            }
        }

        /// <summary>
        /// Column names used in the Select filters and row lookups above; these are static fields
        /// rather than constants.
        /// </summary>
        public static string k_columnName_Index = "Index";
        public static string k_columnName_RemoteIndex = "RemoteIndex";
        public static string k_columnName_Identifier = "Identifier";
        public static string k_columnName_SysIdx = "SysIdx";
        public static string k_columnName_DriverName = "DriverName";
        public static string k_columnName_SubSysIdx = "SubSysIdx";
        /// <summary>
        /// The presence of this column marks rows that belong to a block; rows without it are
        /// treated as name-only.
        /// </summary>
        public static string k_columnName_BlkIdx = "BlkIdx";
        /// <summary>
        /// The presence of this column marks signal rows for IsMultiPort.
        /// </summary>
        public static string k_columnName_PortIdx = "PortIdx";
        public static string k_columnName_SLName = "SLName";
        public static string k_columnName_Name = "Name";
        public static string k_columnName_ChannelName = "ChannelName";
        public static string k_columnName_CustomerName = "CustomerName";
        public static string k_columnName_Type = "Type";
        public static string k_columnName_Unint = "Unit";
        public static string k_columnName_MapStatus = "MapStatus";
        public static string k_columnName_StartingIndex = "StartingIndex";
        public static string k_columnName_Length = "Length";
        public static string k_columnName_ChannelType = "ChannelType";
        public static string k_columnName_Alias = "Alias";
        /// <summary>
        /// Used to pick out IO signal rows by root name, and as the data type column of the system
        /// table.
        /// </summary>
        public static string k_columnName_DataType = "DataType";
        public static string k_columnName_SigLabel = "SigLabel";
        public static string k_columnName_StorageClass = "StorageClass";
        public static string k_columnName_IsSImDataObj = "IsSimDataObj";

        /// <summary>
        /// IOSignatの信号名
        /// </summary>
        private static string k_columnName_IOSig_Name = "Name";

        /// <summary>
        /// IOSignatの論理アドレスインデックス
        /// </summary>
        private static string k_columnName_IOSig_LogicalIOIndex = "LogicalIOIndex";

        /// <summary>
        /// 列名：サイズ
        /// </summary>
        public static string k_columnName_Dimensions = "Dimensions";

        /// <summary>
        /// BlockInfoテーブル列名：信号数
        /// </summary>
        private static string k_columnName_SigInfoCount = "SignalInfoCount";
    }
}
