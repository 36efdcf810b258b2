/*
 * Builds merged, renumbered tables of subsystems, blocks, signals and parameters from three kinds
 * of source: a model info file, the info files of the models it references, and, when enabled, IO
 * configuration files. It also builds a table of system parameters read from an XML file next to
 * the settings file. LoadConfig reads each source with CreateNewDataSet. Running system, subsystem
 * and block offsets are passed by ref through every reader, so indexes stay unique across sources.
 * CreateDataTables and CreateModelReference then copy the rows into the shared tables, give
 * signals and parameters consecutive indexes and expand arrays into element lists. Lookup methods
 * walk these tables to build full paths, block paths and rows for map entries; the static
 * NameVersion, set from the first file of each load, controls how block names are unescaped.
 */
#pragma warning disable 1591
namespace Model
{
    using NordaTec.TcNgi.Components.InfoFileAccessor;
    using NordaTec.TcNgi.Components.InfoListAccessor;
    using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    /// <summary>
    /// Each instance holds the merged tables that LoadConfig builds. The static members convert
    /// names, dimensions and array indexes and need no loaded instance, except that ReplaceSLName
    /// reads the static NameVersion.
    /// </summary>
    public class ModelBasicInfo
    {
        #region + Constructors

        /// <summary>
        /// Only stores its arguments; nothing is read until Init. The system parameter file is
        /// always looked for in the settings file's folder under k_fileName_SystemParameters, and
        /// the settings file itself is not opened here. A null settingFilePath makes
        /// Path.GetDirectoryName return null, and Path.Combine then throws ArgumentNullException.
        /// </summary>
        public ModelBasicInfo(string infoFilePath, string settingFilePath, bool ioConfigEnable, string ioConfigFilePath, bool collapseArray = false)
        {
            m_infoFilePath = infoFilePath;
            m_systemCodeParamFilePath = Path.Combine(Path.GetDirectoryName(settingFilePath), k_fileName_SystemParameters);
            m_ioConfigEnable = ioConfigEnable;
            m_ioConfigFilePath = ioConfigFilePath;
            m_collapseArray = collapseArray;
        }

        #endregion

        #region + Public methods

        /// <summary>
        /// Load configuration information.
        /// </summary>
        public void Init()
        {
            // Runs LoadConfig with the stored values. If the info file or the system parameter
            // file is missing, LoadConfig returns at once and the table properties keep their
            // earlier values, which are null before the first successful load.
            LoadConfig(m_infoFilePath, m_systemCodeParamFilePath, m_ioConfigEnable, m_ioConfigFilePath, m_collapseArray);
        }

        /// <summary>
        /// Identifier is returned as is for IO signal sets, for data objects and for rows whose
        /// BlkIdx is -1. Other signals get a name built from the owning block, the port number and,
        /// for bus signals, a bus suffix; for example block SLName "Gain1" with PortIdx 2 gives
        /// "Gain1/o2". Reading signal.BlockInfoRow relies on BlkIdx pointing at a block of the same
        /// data set, which CreateNewDataSet arranges.
        /// </summary>
        private static string GetModelName(ModelInfoDataSet.SignalInfoRow signal, ModelInfoDataSet.BusObjInfoDataTable busDataTable, bool isIOSignal)
        {
            string name = signal.Identifier;
            if (!isIOSignal && signal.IsSimDataObj == 0 && signal.BlkIdx > -1)
            {
                StringBuilder modelName = new StringBuilder(64);
                modelName.Append(signal.BlockInfoRow.SLName); //sub system name
                modelName.Append(k_modelSeparatorCharacter);
                modelName.Append(k_modelName_PortPrefix);
                modelName.Append(signal.PortIdx);
                if (IsBusObject(signal))
                {
                    modelName.Append(GetBusObjSuffix(signal, busDataTable));
                }

                name = modelName.ToString();
            }

            return name;
        }

        /// <summary>
        /// Parameters are named after their block and their own Name rather than a port. Each slash
        /// in Name is doubled so that GetBlockArray keeps it inside one part: block "K" with Name
        /// "a/b" gives "K/a//b", which GetBlockArray splits into "K" and "a//b".
        /// </summary>
        private static string GetModelName(ModelInfoDataSet.ParameterInfoRow param, bool isIOSignal)
        {
            string name = param.Identifier;
            if (!isIOSignal && param.IsSimDataObj == 0 && param.BlkIdx > -1)
            {
                StringBuilder modelName = new StringBuilder(64);
                modelName.Append(param.BlockInfoRow.SLName);
                modelName.Append(k_modelSeparatorCharacter);
                modelName.Append(param.Name.Replace(k_modelSeparatorCharacter, k_doubleSlash));
                name = modelName.ToString();
            }

            return name;
        }

        /// <summary>
        /// Any BusObjIdx other than exactly "-1" or "[-1]" marks a bus, so an empty string also
        /// counts as a bus here. Bus signals are left out of the alias check in
        /// CreateSignalDataTable and get a bus suffix in GetModelName.
        /// </summary>
        private static bool IsBusObject(ModelInfoDataSet.SignalInfoRow signalRow)
        {
            return !signalRow.BusObjIdx.Equals("[-1]") && !signalRow.BusObjIdx.Equals("-1");
        }

        /// <summary>
        /// Pairs each bus index with the identifier part at the same distance from the end and
        /// builds the text from the innermost bus outward, so the outermost bus comes first. Trace:
        /// BusObjIdx "[3,5]" and Identifier "top.a.b" give the words top, a and b. Index 5 pairs
        /// with "b", giving "-" plus row 5's ObjectName plus "-b". Index 3 then pairs with "a", and
        /// "-" plus row 3's ObjectName plus "-a" is put in front. With no more words than indexes,
        /// "-" plus SigLabel is used instead, and any exception yields an empty suffix.
        /// </summary>
        private static string GetBusObjSuffix(ModelInfoDataSet.SignalInfoRow signal, ModelInfoDataSet.BusObjInfoDataTable busObjInfoTable) //-bus[0]-bus[0]
        {
            string suffix = string.Empty;
            StringBuilder builder = null;
            try
            {
                int[] busIndexes = GetBusIndexes(signal.BusObjIdx);
                string[] words = signal.Identifier.Split('.');
                if (words.Length > busIndexes.Length)
                {
                    int n = words.Length - 1;
                    for (int i = busIndexes.Length - 1; i > -1; i--)
                    {
                        int index = busIndexes[i];
                        ModelInfoDataSet.BusObjInfoRow busRow = busObjInfoTable.FindByIndex(index);
                        // preString holds the text built for the buses after this one. It is read
                        // before the builder is replaced so that the new part can be put in front
                        // of it.
                        string preString = builder?.ToString();
                        builder = new StringBuilder(64);
                        if (busRow != null)
                        {
                            builder.Append("-").Append(busRow.ObjectName).Append("-").Append(words[n]).Append(preString);
                        }

                        n--;
                    }

                    suffix = builder?.ToString();
                }
                else
                {
                    suffix = "-" + signal.SigLabel;
                }
            }
            catch (Exception)
            {
                suffix = string.Empty;
            }

            return suffix;
        }

        /// <summary>
        /// Strips every bracket and splits on commas, so "[3,5]" gives {3, 5} and "-1" gives {-1}.
        /// Null, empty or "[]" give an empty array, and an entry that does not parse as int stays 0
        /// in the result.
        /// </summary>
        private static int[] GetBusIndexes(string busObjIdx)
        {
            int[] busIndexes = {};
            if (string.IsNullOrEmpty(busObjIdx))
            {
                return busIndexes;
            }

            busObjIdx = busObjIdx.Replace("[", "").Replace("]", "");
            string[] indexStrs = busObjIdx.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (indexStrs.Length > 0)
            {
                busIndexes = new int[indexStrs.Length];
                for (int i = 0; i < indexStrs.Length; i++)
                {
                    if (int.TryParse(indexStrs[i], out int id))
                    {
                        busIndexes[i] = id;
                    }
                }
            }

            return busIndexes;
        }

        /// <summary>
        /// Splits a slash-separated path into its parts, keeping each doubled slash (a slash inside
        /// a name) within one part. "//" is swapped to k_tmpSlash before the split and back after
        /// it, so "Model/K/a//b" gives "Model", "K" and "a//b". A part that already contained
        /// k_tmpSlash also comes back as "//".
        /// </summary>
        public static string[] GetBlockArray(string fullPath)
        {
            string[] arr = null;
            fullPath = fullPath.Replace(k_doubleSlash, k_tmpSlash);
            arr = fullPath.Split(new[] { k_modelSeparatorCharacter }, StringSplitOptions.None);
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = arr[i].Replace(k_tmpSlash, k_doubleSlash);
            }

            return arr;
        }

        /// <summary>
        /// Load configuration information.
        /// </summary>
        /// <param name="infoFilePath"></param>
        public void LoadConfig(string infoFilePath, string sysCodeParamFilePath, bool ioConfigEnable, string ioConfigFilePath, bool collapseArray)
        {
            if (!File.Exists(infoFilePath))
            {
                return;
            }

            if (!File.Exists(sysCodeParamFilePath))
            {
                return;
            }

            // Running offsets shared by every reader call below. Each call uses the current values
            // as its first indexes and advances them past what it added, so system, subsystem and
            // block indexes stay unique across all sources.
            int sysOffset = 0;
            int subSysOffset = 0;
            int blockOffset = 0;
            ModelInfoDataSet exportedGlobalDataSet = null;
            ModelInfoDataSet simGlobalDataSet = null;
            Dictionary<int, ModelInfoDataSet> modelRefDataSets = null;
            ModelInfoDataSet ioDataSet = null;
            List<ModelInfoDataSet> modelRefDataSetList = new List<ModelInfoDataSet>();
            List<ModelInfoDataSet> ioSignalDataSetList = new List<ModelInfoDataSet>();
            // Reset so that the first info file read below sets NameVersion again from its own
            // ModelInfo Version. That value then governs name unescaping for every later file in
            // this load.
            NameVersion = -1;

            string folderPath = Path.GetDirectoryName(infoFilePath);
            string ioConfigFolderPath = Path.Combine(folderPath, k_ioRootName);
            List<ModelInfoDataSet.BlockInfoRow> refBlockRowList = new List<ModelInfoDataSet.BlockInfoRow>();
            // The base model is read first, so its indexes start at 0. Its top subsystem takes
            // k_modelRootName as SLName and stays parentless because rootSubSysIndex is -1. Each
            // of its blocks of type k_modelReference is collected into refBlockRowList.
            ModelInfoDataSet orgDataSet = CreateNewDataSet(infoFilePath, k_modelRootName, ref sysOffset, ref subSysOffset, ref blockOffset, -1, refBlockRowList);
            // Each global parent set holds one system, one subsystem and one block, taking the
            // next indexes after the base model, exported first. They later receive the data
            // object rows of the base and referenced models.
            exportedGlobalDataSet = CreateNewDataSetParent(k_exportedGlobal, ref sysOffset, ref subSysOffset, ref blockOffset);
            simGlobalDataSet = CreateNewDataSetParent(k_simulinkGlobal, ref sysOffset, ref subSysOffset, ref blockOffset);
            // Get model reference infos
            if (refBlockRowList.Count > 0)
            {
                // Reads the info file of each referenced model, and in turn of any models it
                // references, keyed by the Index of the referencing block. refBlockRowList is
                // replaced by the original rows plus the nested ones found.
                modelRefDataSets = new Dictionary<int, ModelInfoDataSet>();
                refBlockRowList = LoadModelRefInfoDataSets(folderPath, refBlockRowList, ref sysOffset, ref subSysOffset, ref blockOffset, ref modelRefDataSets);
            }

            if (ioConfigEnable)
            {
                List<InfoDef> infoDefList = new List<InfoDef>();
                List<InfoDef> ioSigDefList = new List<InfoDef>();
                // The standard list starts with three fixed entries: the CAN signal file, the
                // relay file, and a device info file named after the IO config file with its
                // extension replaced by k_extention_ioDevInfo. For example, "rig.ioconfig" gives
                // "rig.iodevinfo".
                InfoDef info = new InfoDef
                {
                    InfoType = INFO_TYPE.INFOLIST_TYPE_STANDARD,
                    FileName = Path.GetFileNameWithoutExtension(ioConfigFilePath) + k_extention_ioDevInfo,
                    NodeName = k_ioDevInfoRootName,
                };
                infoDefList.Add(info);
                InfoDef canSigInfo = new InfoDef
                {
                    InfoType = INFO_TYPE.INFOLIST_TYPE_STANDARD,
                    FileName = k_fileName_CanSignal,
                    NodeName = k_canSigRootName,
                };
                infoDefList.Add(canSigInfo);
                InfoDef relayInfo = new InfoDef
                {
                    InfoType = INFO_TYPE.INFOLIST_TYPE_STANDARD,
                    FileName = k_fileName_Relay,
                    NodeName = k_relayRootName,
                };
                infoDefList.Add(relayInfo);
                InfoDef ioSignalInfo = new InfoDef
                {
                    InfoType = INFO_TYPE.INFOLIST_TYPE_IOSIGNALINFO,
                    FileName = k_fileName_IOSignal,
                    NodeName = k_ioSignalRootName,
                };
                // The IO signal file goes to a separate list and its node name is registered, so
                // GetSignalParamDataRow resolves names under "IO/IOSignal/" by identifier rather
                // than by index.
                m_signalInfoNodeList.Add(k_ioSignalRootName);
                ioSigDefList.Add(ioSignalInfo);
                string infoListPath = Path.Combine(ioConfigFolderPath, k_fileName_INFOLIST);//infolist.def
                // infolist.def in the IO folder is optional. Entries of standard type join the
                // standard list; every other type is treated as an IO signal file and its node
                // name is registered like the fixed one.
                if (File.Exists(infoListPath))
                {
                    IEnumerable<InfoDef> defList = InfoListFile.Read(infoListPath);
                    foreach (InfoDef def in defList)
                    {
                        if (def.InfoType == INFO_TYPE.INFOLIST_TYPE_STANDARD)
                        {
                            infoDefList.Add(def);
                        }
                        else
                        {
                            m_signalInfoNodeList.Add(def.NodeName);
                            ioSigDefList.Add(def);
                        }
                    }
                }

                // Get IO signal & param infos
                int rootSubSysIndex = subSysOffset;
                // rootSubSysIndex is read before the IO parent set is created, and
                // CreateNewDataSetParent uses the current offset before advancing it. So this
                // value is the IO parent's subsystem index, and the top subsystem of every IO file
                // hangs under it.
                ioDataSet = CreateNewDataSetParent(k_ioRootName, ref sysOffset, ref subSysOffset, ref blockOffset);
                if (infoDefList.Count > 0)
                {
                    foreach (InfoDef info2 in infoDefList)
                    {
                        string filePath = Path.Combine(ioConfigFolderPath, info2.FileName);
                        // Listed files that are absent are skipped without notice. Standard IO
                        // files are read with the regular reader and a null list, so their
                        // ModelReference blocks are not followed.
                        if (File.Exists(filePath))
                        {
                            modelRefDataSetList.Add(CreateNewDataSet(filePath, info2.NodeName, ref sysOffset, ref subSysOffset, ref blockOffset, rootSubSysIndex, null));
                        }
                    }
                }

                if (ioSigDefList.Count > 0)
                {
                    foreach (InfoDef info3 in ioSigDefList)
                    {
                        string filePath = Path.Combine(ioConfigFolderPath, info3.FileName);
                        if (File.Exists(filePath))
                        {
                            // IO signal files are turned into data sets by
                            // CreateNewDataSetIOSignal, not by the regular reader.
                            ioSignalDataSetList.Add(CreateNewDataSetIOSignal(filePath, info3.NodeName, ref sysOffset, ref subSysOffset, ref blockOffset, rootSubSysIndex));
                        }
                    }
                }
            }

            int signalIndex = 0, paramIndex = 0;
            // DataTable.Clone copies the schema only, so each merged table starts empty, with the
            // base model's columns and typed rows. ModelInfo, by contrast, is the base model's own
            // table, not a copy.
            _subSysDatatable = ((DataTable)orgDataSet.SubSystemInfo).Clone() as ModelInfoDataSet.SubSystemInfoDataTable;
            _blockDatatable = ((DataTable)orgDataSet.BlockInfo).Clone() as ModelInfoDataSet.BlockInfoDataTable;
            _signalDatatable = ((DataTable)orgDataSet.SignalInfo).Clone() as ModelInfoDataSet.SignalInfoDataTable;
            _paramDatatable = ((DataTable)orgDataSet.ParameterInfo).Clone() as ModelInfoDataSet.ParameterInfoDataTable;
            _modelInfoDatatable = orgDataSet.ModelInfo;

            // Case-insensitive string comparison applies to the Select filters in
            // GetSignalParamDataRow, so identifier matches there ignore case.
            _signalDatatable.CaseSensitive = false;
            _paramDatatable.CaseSensitive = false;

            // Elements holds the per-element list of an array row and exists only in the merged
            // tables. It stays unset for scalars, and for arrays when collapseArray is set.
            _signalDatatable.Columns.Add(k_columnName_Elements, typeof(BindingList<ArrayElement>));
            _paramDatatable.Columns.Add(k_columnName_Elements, typeof(BindingList<ArrayElement>));

            // The base model is copied first with baseModel true, so its signals and parameters
            // number from 0. The two global parent rows follow its own subsystems and blocks.
            CreateDataTables(orgDataSet, ref _subSysDatatable, ref _blockDatatable, ref _signalDatatable, ref _paramDatatable, ref signalIndex, ref paramIndex, exportedGlobalDataSet, simGlobalDataSet, true, collapseArray);

            if (refBlockRowList.Count > 0)
            {
                // Referenced models are copied next; their signal and parameter numbers continue
                // from where the base model stopped.
                CreateModelReference(orgDataSet, modelRefDataSets, ref _subSysDatatable, ref _blockDatatable, ref _signalDatatable, ref _paramDatatable, ref signalIndex, ref paramIndex, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
            }

            if (ioConfigEnable)
            {
                // IO rows come after all model rows: first the IO parent, then the standard IO
                // files, both with baseModel false and without global sets.
                CreateDataTables(ioDataSet, ref _subSysDatatable, ref _blockDatatable, ref _signalDatatable, ref _paramDatatable, ref signalIndex, ref paramIndex, null, null, false, collapseArray);
                foreach (ModelInfoDataSet modelDs in modelRefDataSetList)
                {
                    CreateDataTables(modelDs, ref _subSysDatatable, ref _blockDatatable, ref _signalDatatable, ref _paramDatatable, ref signalIndex, ref paramIndex, null, null, false, collapseArray);
                }

                // The maxima are taken before the IO signal sets are copied. They cover the model,
                // the referenced models and the standard IO files, while IO signal rows get
                // numbers above them. Example: 120 signal positions used so far give
                // MaxSignalIndex 119, and the first IO signal row gets Index 120.
                MaxSignalIndex = signalIndex - 1;
                MaxParamIndex = paramIndex - 1;
                foreach (ModelInfoDataSet ioDataSetRow in ioSignalDataSetList)
                {
                    CreateDataTables(ioDataSetRow, ref _subSysDatatable, ref _blockDatatable, ref _signalDatatable, ref _paramDatatable, ref signalIndex, ref paramIndex, null, null, false, collapseArray, true);
                }
            }
            else
            {
                MaxSignalIndex = signalIndex - 1;
                MaxParamIndex = paramIndex - 1;
            }

            // Loaded last and independently of the other tables; the existence check at the top
            // means this file is present at this point.
            _systemCodeParamsDatatable = LoadSystemCodeParameters(sysCodeParamFilePath);
        }

        /// <summary>
        /// Reads one info file and renumbers it in place so that its indexes fit after everything
        /// read before. Systems and subsystems are shifted by the offsets, and blocks are
        /// renumbered one after another from blockOffset. Every reference to them in blocks,
        /// signals, parameters and model reference rows is rewritten through lookup tables, and
        /// references that match nothing become -1. Example: with sysOffset 2, a file with systems
        /// 0 and 1 gets 2 and 3 and leaves sysOffset at 4.
        /// </summary>
        private static ModelInfoDataSet CreateNewDataSet(string infoFilePath, string name, ref int sysOffset, ref int subSysOffset, ref int blockOffset, int rootSubSysIndex, List<ModelInfoDataSet.BlockInfoRow> refBlockRowList)
        {
            ModelInfoDataSet dataSet = IODevInfoFile.Read(infoFilePath);
            if (NameVersion < 0)
            {
                // Only the first file of a load sets NameVersion, from the Version column of its
                // first ModelInfo row, so that file must hold at least one ModelInfo row.
                SetNameVersion(dataSet.ModelInfo.Rows[0][k_columnName_ModelInfo_Version].ToString());
            }
            Dictionary<int, int> sysConvDic = new Dictionary<int, int>();
            // The loop runs from the last row to the first. With rows in ascending Index order and
            // a positive offset, each row moves above every row not yet shifted, so no two rows
            // hold the same Index midway. A repeated Index in the file makes Dictionary.Add throw.
            for (int i = dataSet.SystemInfo.Count - 1; i > -1; i--)
            {
                ModelInfoDataSet.SystemInfoRow row = dataSet.SystemInfo[i];
                sysConvDic.Add(row.Index, row.Index + sysOffset);
                row.Index += sysOffset;
            }

            sysOffset += dataSet.SystemInfo.Count;
            int newIndex = -1;
            Dictionary<int, int> subSysConvDic = new Dictionary<int, int>();
            // Key -1 sends the file's top subsystems under rootSubSysIndex. For the base model
            // this is -1, so they stay roots; for a referenced model it is the referencing block's
            // subsystem; for an IO file it is the IO parent.
            subSysConvDic.Add(-1, rootSubSysIndex);
            for (int i = dataSet.SubSystemInfo.Count - 1; i > -1; i--)
            {
                ModelInfoDataSet.SubSystemInfoRow row = dataSet.SubSystemInfo[i];
                // The literal pair backslash and n is turned into a space. Name keeps the file's
                // own name, while a top subsystem's SLName becomes the name argument; GetFullPath
                // uses SLName and GetBlockPath uses Name for the root.
                row.SLName = row.SLName.Replace("\\n", " ");
                row.Name = row.SLName;
                if (row.ParentIdx < 0)
                {
                    row.SLName = name;
                }

                subSysConvDic.Add(row.Index, row.Index + subSysOffset);
                row.Index += subSysOffset;
            }

            // Parents are remapped in a second pass, after every Index has been shifted. A
            // ParentIdx not found in the file becomes -1, which makes that subsystem a root.
            foreach (ModelInfoDataSet.SubSystemInfoRow row in dataSet.SubSystemInfo)
            {
                row.ParentIdx = subSysConvDic.TryGetValue(row.ParentIdx, out newIndex) ? newIndex : -1;
            }

            subSysOffset += dataSet.SubSystemInfo.Count;
            int blockIdx = blockOffset;
            int sysIdx = 0;
            int subSysIdx = 0;
            // Block keys pair the already converted SysIdx with the block's original Index. The
            // signal, parameter and model reference loops below build their keys the same way
            // after converting their own SysIdx, so the two must stay in step. A repeated pair in
            // the file makes Dictionary.Add throw.
            Dictionary<KeyValuePair<int, int>, int> blkConvDic = new Dictionary<KeyValuePair<int, int>, int>();
            foreach (ModelInfoDataSet.BlockInfoRow row in dataSet.BlockInfo)
            {
                row.SLName = ReplaceSLName(row.SLName);
                row.Name = row.SLName;
                row.SysIdx = sysConvDic.TryGetValue(row.SysIdx, out sysIdx) ? sysIdx : -1;
                row.SubSysIdx = subSysConvDic.TryGetValue(row.SubSysIdx, out newIndex) ? newIndex : -1;
                blkConvDic.Add(new KeyValuePair<int, int>(row.SysIdx, row.Index), blockIdx);
                // Blocks get consecutive numbers in row order, whatever their original Index
                // values, and blockOffset ends one past the last.
                row.Index = blockIdx++;
                // Model reference blocks are collected only when a list is given; the IO readers
                // pass null.
                if (refBlockRowList != null && row.Type == k_modelReference)
                {
                    refBlockRowList.Add(row);
                }
            }

            blockOffset = blockIdx;

            foreach (ModelInfoDataSet.SignalInfoRow row in dataSet.SignalInfo)
            {
                row.SysIdx = sysConvDic.TryGetValue(row.SysIdx, out sysIdx) ? sysIdx : -1;
                // SysIdx is converted first so that the key matches the ones built for blocks. A
                // signal whose block is not found gets BlkIdx -1, which GetModelName and the path
                // methods treat as having no block.
                row.BlkIdx = blkConvDic.TryGetValue(new KeyValuePair<int, int>(row.SysIdx, row.BlkIdx), out blockIdx) ? blockIdx : -1;
                // Dimensions are rewritten in place only when ConvertDimensions reports a change.
                if (ConvertDimensions(row.Dimensions, out string convDimensions))
                {
                    row.Dimensions = convDimensions;
                }
            }

            foreach (ModelInfoDataSet.ParameterInfoRow row in dataSet.ParameterInfo)
            {
                row.SysIdx = sysConvDic.TryGetValue(row.SysIdx, out sysIdx) ? sysIdx : -1;
                row.BlkIdx = blkConvDic.TryGetValue(new KeyValuePair<int, int>(row.SysIdx, row.BlkIdx), out blockIdx) ? blockIdx : -1;
                if (ConvertDimensions(row.Dimensions, out string convDimensions))
                {
                    row.Dimensions = convDimensions;
                }
            }

            foreach (ModelInfoDataSet.MdlRefSignalRow row in dataSet.MdlRefSignal)
            {
                row.SysIdx = sysConvDic.TryGetValue(row.SysIdx, out sysIdx) ? sysIdx : -1;
                row.BlkIdx = blkConvDic.TryGetValue(new KeyValuePair<int, int>(row.SysIdx, row.BlkIdx), out blockIdx) ? blockIdx : -1;
            }

            foreach (ModelInfoDataSet.MdlRefParameterRow row in dataSet.MdlRefParameter)
            {
                row.SysIdx = sysConvDic.TryGetValue(row.SysIdx, out sysIdx) ? sysIdx : -1;
                row.BlkIdx = blkConvDic.TryGetValue(new KeyValuePair<int, int>(row.SysIdx, row.BlkIdx), out blockIdx) ? blockIdx : -1;
            }

            return dataSet;
        }

        /// <summary>
        /// NameVersion becomes the count of leading entries of k_nameVersionList that do not exceed
        /// the first space-separated token of the version text. With the list holding 8.3, "8.2"
        /// gives 0 while "8.3" and "9.1" give 1. Blank text leaves 0, and a first token that
        /// Version cannot parse throws.
        /// </summary>
        private static void SetNameVersion(string versionStr)
        {
            NameVersion = 0;
            string[] splited = versionStr.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (splited == null || splited.Length == 0)
            {
                return;
            }

            Version modelVersion = new Version(splited.First());
            for (int i = 0; i < k_nameVersionList.Count; i++)
            {
                if (modelVersion.CompareTo(k_nameVersionList[i]) <= -1)
                {
                    break;
                }

                NameVersion = i + 1;
            }
        }

        /// <summary>
        /// Every name has each literal backslash-n pair turned into a space. Only when NameVersion
        /// is 0, a model version below 8.3, are escaped quotes and doubled backslashes also
        /// unescaped. The quote step runs first, so a backslash followed by a quote counts as a
        /// quote, not as a backslash.
        /// </summary>
        private static string ReplaceSLName(string name)
        {
            name = name.Replace("\\n", " ");
            if (NameVersion == 0)
            {
                name = name.Replace("\\\"", "\"");
                name = name.Replace("\\\\", "\\");
            }

            return name;
        }

        // [1], [1,1], [1,x], [x,1], [x,x], [1 x x] is changed [1, x], [x,x], [1, x x]
        private static bool ConvertDimensions(string dimensions, out string newDimensions)
        {
            newDimensions = dimensions;
            bool result = false;
            if (dimensions.Equals("1"))
            {
                newDimensions = k_defaultDimensions;
                result = true;
            }
            else
            {
                Match match = k_regexVector.Match(dimensions);
                if (match.Success)
                {
                    newDimensions = string.Format(k_format_VectorDimensions, match.Groups["x"].Value);
                    result = true;
                }
                else
                {
                    match = k_regexMatrix.Match(dimensions);
                    if (match.Success)
                    {
                        int rows = int.Parse(match.Groups["x"].Value);
                        int cols = int.Parse(match.Groups["y"].Value);
                        if (rows == 1 && cols == 1)
                        {
                            newDimensions = k_defaultDimensions;
                            result = true;
                        }
                        else if (rows == 1 && cols > 1)
                        {
                            result = true;
                        }
                        else if (rows > 1 && cols == 1)
                        {
                            newDimensions = string.Format(k_format_VectorDimensions, rows);
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// For each ModelReference block whose info file exists in folderPath and whose Index is
        /// not loaded yet, reads that file with the block's Name as top name and the block's
        /// subsystem as parent, so the referenced model nests under the referencing block.
        /// ModelReference blocks found in it are added to the result and followed by a recursive
        /// call that shares the same offsets and dictionary.
        /// </summary>
        private List<ModelInfoDataSet.BlockInfoRow> LoadModelRefInfoDataSets(string folderPath, List<ModelInfoDataSet.BlockInfoRow> refBlockRowList, ref int sysOffset, ref int subSysOffset, ref int blockOffset, ref Dictionary<int, ModelInfoDataSet> dataSets)
        {
            List<ModelInfoDataSet.BlockInfoRow> newRefBlockRowList = new List<ModelInfoDataSet.BlockInfoRow>();
            List<ModelInfoDataSet.BlockInfoRow> refBlockRowListResult = new List<ModelInfoDataSet.BlockInfoRow>(refBlockRowList);
            foreach (ModelInfoDataSet.BlockInfoRow refBlockRow in refBlockRowList)
            {
                string infoFilePath = Path.Combine(folderPath, refBlockRow.MdlRefInfofile);
                // The Index check keeps a block from being read twice when it shows up again
                // through a nested list.
                if (File.Exists(infoFilePath) && !dataSets.ContainsKey(refBlockRow.Index))
                {
                    dataSets.Add(refBlockRow.Index, CreateNewDataSet(infoFilePath, refBlockRow.Name, ref sysOffset, ref subSysOffset, ref blockOffset, refBlockRow.SubSysIdx, newRefBlockRowList));
                    if (newRefBlockRowList.Count > 0)
                    {
                        refBlockRowListResult.AddRange(newRefBlockRowList);
                        // Recursion call
                        LoadModelRefInfoDataSets(folderPath, newRefBlockRowList, ref sysOffset, ref subSysOffset, ref blockOffset, ref dataSets);
                    }
                }
            }

            return refBlockRowListResult;
        }

        /// <summary>
        /// Copies referenced models into the merged tables, using the sign of the two counters as a
        /// mode: -1 means that kind of row is not wanted in this call. The top call, with both
        /// counters at 0 or above, first copies the subsystems and blocks of every loaded set. It
        /// then follows the MdlRefSignal rows, appending each referenced set's signals and
        /// recursing with the parameter counter at -1. The MdlRefParameter rows are followed the
        /// same way for parameters, so nested calls never copy structure again.
        /// </summary>
        private static void CreateModelReference(ModelInfoDataSet orgDataSet, Dictionary<int, ModelInfoDataSet> dataSets, ref ModelInfoDataSet.SubSystemInfoDataTable subSysDataTable, ref ModelInfoDataSet.BlockInfoDataTable blockDatatable, ref ModelInfoDataSet.SignalInfoDataTable signalInfoDataTable, ref ModelInfoDataSet.ParameterInfoDataTable parameterInfoDataTable, ref int signalIndex, ref int paramIndex, ModelInfoDataSet exportedGlobalDataSet, ModelInfoDataSet simGlobalDataSet, bool collapseArray)
        {
            // n stays -1 and stands for the counter that is not advanced; passing it for both
            // counters asks for structure only.
            int n = -1;
            if (signalIndex > -1 && paramIndex > -1)
            {
                foreach (ModelInfoDataSet dataSet in dataSets.Values)
                {
                    CreateModelRefDataTables(dataSet, ref subSysDataTable, ref blockDatatable, ref signalInfoDataTable, ref parameterInfoDataTable, ref n, ref n, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
                }
            }

            if (signalIndex > -1)
            {
                foreach (ModelInfoDataSet.MdlRefSignalRow mdlRefRow in orgDataSet.MdlRefSignal)
                {
                    // Each MdlRefSignal row whose block has a loaded set appends all of that set's
                    // signals once. Signal numbers therefore follow the order of these rows, depth
                    // first through nested references.
                    if (dataSets.ContainsKey(mdlRefRow.BlockInfoRow.Index))
                    {
                        ModelInfoDataSet dataSet = dataSets[mdlRefRow.BlockInfoRow.Index];
                        CreateModelRefDataTables(dataSet, ref subSysDataTable, ref blockDatatable, ref signalInfoDataTable, ref parameterInfoDataTable, ref signalIndex, ref n, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
                        if (dataSet.MdlRefSignal.Rows.Count > 0)
                        {
                            CreateModelReference(dataSet, dataSets, ref subSysDataTable, ref blockDatatable, ref signalInfoDataTable, ref parameterInfoDataTable, ref signalIndex, ref n, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
                        }
                    }
                }
            }

            if (paramIndex > -1)
            {
                foreach (ModelInfoDataSet.MdlRefParameterRow mdlRefRow in orgDataSet.MdlRefParameter)
                {
                    if (dataSets.ContainsKey(mdlRefRow.BlockInfoRow.Index))
                    {
                        ModelInfoDataSet dataSet = dataSets[mdlRefRow.BlockInfoRow.Index];
                        CreateModelRefDataTables(dataSet, ref subSysDataTable, ref blockDatatable, ref signalInfoDataTable, ref parameterInfoDataTable, ref n, ref paramIndex, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
                        if (dataSet.MdlRefParameter.Rows.Count > 0)
                        {
                            CreateModelReference(dataSet, dataSets, ref subSysDataTable, ref blockDatatable, ref signalInfoDataTable, ref parameterInfoDataTable, ref n, ref paramIndex, exportedGlobalDataSet, simGlobalDataSet, collapseArray);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With both counters negative, only subsystem and block rows are copied. With a counter at
        /// 0 or above, the signals or parameters of that kind are appended and that counter is
        /// advanced. baseModel is passed as true, so data objects of referenced models also move
        /// onto the global parents.
        /// </summary>
        private static void CreateModelRefDataTables(ModelInfoDataSet orgDataSet, ref ModelInfoDataSet.SubSystemInfoDataTable subSysDataTable, ref ModelInfoDataSet.BlockInfoDataTable blockDatatable, ref ModelInfoDataSet.SignalInfoDataTable signalInfoDataTable, ref ModelInfoDataSet.ParameterInfoDataTable parameterInfoDataTable, ref int signalIndex, ref int paramIndex, ModelInfoDataSet exportedGlobalDataSet, ModelInfoDataSet simGlobalDataSet, bool collapseArray)
        {
            if (orgDataSet == null)
            {
                return;
            }

            if (signalIndex < 0 && paramIndex < 0)
            {
                foreach (ModelInfoDataSet.SubSystemInfoRow row in orgDataSet.SubSystemInfo)
                {
                    ModelInfoDataSet.SubSystemInfoRow newRow = subSysDataTable.NewRow() as ModelInfoDataSet.SubSystemInfoRow;
                    newRow.ItemArray = row.ItemArray;
                    subSysDataTable.Rows.Add(newRow);
                }

                foreach (ModelInfoDataSet.BlockInfoRow row in orgDataSet.BlockInfo)
                {
                    ModelInfoDataSet.BlockInfoRow newRow = blockDatatable.NewRow() as ModelInfoDataSet.BlockInfoRow;
                    newRow.ItemArray = row.ItemArray;
                    blockDatatable.Rows.Add(newRow);
                }
            }

            if (signalIndex > -1)
            {
                signalInfoDataTable = CreateSignalDataTable(orgDataSet, signalInfoDataTable, ref signalIndex, exportedGlobalDataSet, simGlobalDataSet, true, collapseArray, false);
            }

            if (paramIndex > -1)
            {
                parameterInfoDataTable = CreateParamDataTable(orgDataSet, parameterInfoDataTable, ref paramIndex, exportedGlobalDataSet, simGlobalDataSet, true, collapseArray, false);
            }
        }

        /// <summary>
        /// Copies one data set into the merged tables in a fixed order: subsystems, the two global
        /// subsystem rows when this is the base model, blocks, the two global block rows, then
        /// signals and parameters. Signals are always built with baseModel true, while parameters
        /// use the caller's flag. isIOSignal keeps IO signal identifiers from being renamed after
        /// their blocks.
        /// </summary>
        private static void CreateDataTables(ModelInfoDataSet orgDataSet, ref ModelInfoDataSet.SubSystemInfoDataTable subSysDataTable, ref ModelInfoDataSet.BlockInfoDataTable blockDatatable, ref ModelInfoDataSet.SignalInfoDataTable signalInfoDataTable, ref ModelInfoDataSet.ParameterInfoDataTable parameterInfoDataTable, ref int signalIndex, ref int paramIndex, ModelInfoDataSet exportedGlobalDataSet, ModelInfoDataSet simGlobalDataSet, bool baseModel, bool collapseArray, bool isIOSignal = false)
        {
            if (orgDataSet == null)
            {
                return;
            }

            foreach (ModelInfoDataSet.SubSystemInfoRow row in orgDataSet.SubSystemInfo)
            {
                ModelInfoDataSet.SubSystemInfoRow newRow = subSysDataTable.NewRow() as ModelInfoDataSet.SubSystemInfoRow;
                newRow.ItemArray = row.ItemArray;
                subSysDataTable.Rows.Add(newRow);
            }

            if (baseModel && exportedGlobalDataSet != null && simGlobalDataSet != null)
            {
                ModelInfoDataSet.SubSystemInfoRow exportedRow = subSysDataTable.NewRow() as ModelInfoDataSet.SubSystemInfoRow;
                // Row 0 is the only row that CreateNewDataSetParent puts into each global set.
                exportedRow.ItemArray = exportedGlobalDataSet.SubSystemInfo.Rows[0].ItemArray;
                subSysDataTable.Rows.Add(exportedRow);
                ModelInfoDataSet.SubSystemInfoRow simGlobalRow = subSysDataTable.NewRow() as ModelInfoDataSet.SubSystemInfoRow;
                simGlobalRow.ItemArray = simGlobalDataSet.SubSystemInfo.Rows[0].ItemArray;
                subSysDataTable.Rows.Add(simGlobalRow);
            }

            foreach (ModelInfoDataSet.BlockInfoRow row in orgDataSet.BlockInfo)
            {
                ModelInfoDataSet.BlockInfoRow newRow = blockDatatable.NewRow() as ModelInfoDataSet.BlockInfoRow;
                newRow.ItemArray = row.ItemArray;
                blockDatatable.Rows.Add(newRow);
            }

            if (baseModel && exportedGlobalDataSet != null && simGlobalDataSet != null)
            {
                ModelInfoDataSet.BlockInfoRow exportedBlkRow = blockDatatable.NewRow() as ModelInfoDataSet.BlockInfoRow;
                exportedBlkRow.ItemArray = exportedGlobalDataSet.BlockInfo.Rows[0].ItemArray;
                blockDatatable.Rows.Add(exportedBlkRow);
                ModelInfoDataSet.BlockInfoRow simGlobalBlkRow = blockDatatable.NewRow() as ModelInfoDataSet.BlockInfoRow;
                simGlobalBlkRow.ItemArray = simGlobalDataSet.BlockInfo.Rows[0].ItemArray;
                blockDatatable.Rows.Add(simGlobalBlkRow);
            }

            signalInfoDataTable = CreateSignalDataTable(orgDataSet, signalInfoDataTable, ref signalIndex, exportedGlobalDataSet, simGlobalDataSet, true, collapseArray, isIOSignal);
            parameterInfoDataTable = CreateParamDataTable(orgDataSet, parameterInfoDataTable, ref paramIndex, exportedGlobalDataSet, simGlobalDataSet, baseModel, collapseArray, isIOSignal);
        }

        /// <summary>
        /// Creates a set with one system, one root subsystem and one block of type "SubSystem", all
        /// called name. Each takes the current offset and advances it by one; with subSysOffset 7,
        /// for example, the subsystem gets Index 7 and the offset becomes 8.
        /// </summary>
        private static ModelInfoDataSet CreateNewDataSetParent(string name, ref int sysOffset, ref int subSysOffset, ref int blockOffset)
        {
            ModelInfoDataSet dataSet = new ModelInfoDataSet();
            ModelInfoDataSet.SystemInfoRow sysRow = dataSet.SystemInfo.AddSystemInfoRow(sysOffset++, name);
            ModelInfoDataSet.SubSystemInfoRow subSysRow = dataSet.SubSystemInfo.AddSubSystemInfoRow(subSysOffset++, name, name, -1, string.Empty, string.Empty);
            dataSet.BlockInfo.AddBlockInfoRow(blockOffset++, subSysRow, name, name, "SubSystem", sysRow, string.Empty, 0);

            return dataSet;
        }

        /// <summary>
        /// Builds a data set for one IO signal file. It has a system, a subsystem under
        /// rootSubSysIndex and one block, as in CreateNewDataSetParent. It also gets one signal or
        /// parameter row for each file row whose LogicalIOIndex is 0 or above, with a full path
        /// from GetFullPath. Rows keep the file's Index until CreateSignalDataTable and
        /// CreateParamDataTable renumber them.
        /// </summary>
        private static ModelInfoDataSet CreateNewDataSetIOSignal(string ioSignalInfoFielPath, string name, ref int sysOffset, ref int subSysOffset, ref int blockOffset, int rootSubSysIndex)
        {
            ModelInfoDataSet dataSet = new ModelInfoDataSet();
            ModelInfoDataSet.SystemInfoRow sysRow = dataSet.SystemInfo.AddSystemInfoRow(sysOffset++, name);
            ModelInfoDataSet.SubSystemInfoRow subSysRow = dataSet.SubSystemInfo.AddSubSystemInfoRow(subSysOffset++, name, name, rootSubSysIndex, string.Empty, string.Empty);
            ModelInfoDataSet.BlockInfoRow blockRow = dataSet.BlockInfo.AddBlockInfoRow(blockOffset++, subSysRow, name, name, "SubSystem", sysRow, string.Empty, 0);
            IOSigInfo ioSigInfo = SignalInfoFile.Read(ioSignalInfoFielPath);
            foreach (IOSigInfo.SignalInfoRow row in ioSigInfo.SignalInfo)
            {
                if (row.LogicalIOIndex > -1)
                {
                    string fullPath = GetFullPath(ioSigInfo, row);
                    dataSet.SignalInfo.AddSignalInfoRow(row.Index, string.Empty, row.Identifier, sysRow, blockRow, 0, 1, 1, "1", name, 0, 0, -1, -1, 0, fullPath, "-1", -1, ushort.MinValue, ushort.MinValue, 0, byte.MinValue);
                }
            }

            foreach (IOSigInfo.ParameterInfoRow row in ioSigInfo.ParameterInfo)
            {
                if (row.LogicalIOIndex > -1)
                {
                    string fullPath = GetFullPath(ioSigInfo, row);
                    dataSet.ParameterInfo.AddParameterInfoRow(row.Index, row.Name, row.Identifier, sysRow, blockRow, 1, 1, "[1, 1]", name, 0, string.Empty, -1, -1, 0, fullPath, 0, 0, ushort.MinValue, ushort.MinValue, 0, 0);
                }
            }

            return dataSet;
        }

        /// <summary>
        /// Appends the signals of one data set to the merged table and advances index by the
        /// positions each signal uses: one per scalar and one per array element, doubled for
        /// complex values. Data objects are moved onto a global parent, or dropped when baseModel
        /// is false. A non-bus signal with the same SysIdx, BlkIdx, PortIdx and Identifier as an
        /// earlier one in this call is treated as an alias: no row is added, but its positions are
        /// still counted, so later signals keep the same numbers.
        /// </summary>
        private static ModelInfoDataSet.SignalInfoDataTable CreateSignalDataTable(ModelInfoDataSet orgDataSet, ModelInfoDataSet.SignalInfoDataTable signalInfoDataTable, ref int index, ModelInfoDataSet exportedGlobalDataSet, ModelInfoDataSet simGlobalDataSet, bool baseModel, bool collapseArray, bool isIOSignal)
        {
            Dictionary<SignalInfoRowKey, ModelInfoDataSet.SignalInfoRow> tempSigInfoTable = new Dictionary<SignalInfoRowKey, ModelInfoDataSet.SignalInfoRow>();
            foreach (ModelInfoDataSet.SignalInfoRow row in orgDataSet.SignalInfo)
            {
                if (row.IsSimDataObj == 1)
                {
                    if (!baseModel)
                    {
                        continue;
                    }

                    ModelInfoDataSet globalDataSet = null;
                    // Storage class k_simulinkGlobal sends the row to its global parent set; any
                    // other storage class goes to the exported one.
                    if (row.StorageClass == k_simulinkGlobal)
                    {
                        globalDataSet = simGlobalDataSet;
                    }
                    else
                    {
                        globalDataSet = exportedGlobalDataSet;
                    }

                    // The source row itself is rewritten to point at the global parent's system
                    // and block, which also changes the key used for the alias check below.
                    row.SysIdx = globalDataSet.SystemInfo[0].Index;
                    row.BlkIdx = globalDataSet.BlockInfo[0].Index;
                }

                string modelName = GetModelName(row, orgDataSet.BusObjInfo, isIOSignal);
                // The check runs before this row is recorded, so the first of a group of aliases
                // is kept and later ones are skipped. Bus signals are never recorded.
                bool duplicationFlag = DuplicationCheckInSignalTable(tempSigInfoTable, row);
                if (!duplicationFlag && !IsBusObject(row))
                {
                    tempSigInfoTable.Add(CreateSignalInfoRowKey(row), row);
                }

                if (IsScalar(row))
                {
                    if (!duplicationFlag)
                    {
                        ModelInfoDataSet.SignalInfoRow newRow = CopyScalarSignalInfoRow(signalInfoDataTable, row);
                        newRow.Index = index;
                        newRow.Identifier = modelName;
                        signalInfoDataTable.Rows.Add(newRow);
                    }

                    // Positions still advance for a skipped alias, and a complex scalar takes two:
                    // starting at 10, the next signal gets 12.
                    index++;
                    if (row.IsComplex > 0)
                    {
                        index++;
                    }
                }
                else
                {
                    // An array becomes one row whose Index is the first element's position and
                    // whose Identifier, and any SigLabel, end in "[]". Example: a [2, 3] complex
                    // signal starting at 10 has elements at 10, 12, 14, 16, 18 and 20, and the
                    // next signal starts at 22.
                    ModelInfoDataSet.SignalInfoRow newRow = CopyScalarSignalInfoRow(signalInfoDataTable, row);
                    newRow.Index = index;
                    newRow.Identifier = modelName + k_collapse_signalArray;
                    if (!string.IsNullOrEmpty(row.SigLabel))
                    {
                        newRow.SigLabel += k_collapse_signalArray;
                    }

                    BindingList<ArrayElement> arrayElmLst = new BindingList<ArrayElement>();
                    int[] elements = GetArrayElements(row.Dimensions);
                    for (int i = 0; i < row.RowSize * row.ColSize; i++)
                    {
                        if (!duplicationFlag && !collapseArray)
                        {
                            // Each element is named by its element number, e.g. "Gain1/o0[4]", and
                            // carries its per-dimension index from GetArrayIndexStr. With
                            // collapseArray, or for a skipped alias, no list is built, but
                            // positions are counted all the same.
                            arrayElmLst.Add(new ArrayElement(index, $"{modelName}[{i}]", i, GetArrayIndexStr(i, elements)));
                        }

                        index++;
                        if (row.IsComplex > 0)
                        {
                            index++;
                        }
                    }

                    // Only a non-empty list is stored, so collapsed arrays leave Elements unset
                    // and GetArrayElementList returns null for them.
                    if (arrayElmLst?.Count > 0)
                    {
                        newRow[k_columnName_Elements] = arrayElmLst;
                    }

                    if (!duplicationFlag)
                    {
                        signalInfoDataTable.Rows.Add(newRow);
                    }
                }
            }

            return signalInfoDataTable;
        }

        /// <summary>
        /// Works like CreateSignalDataTable but without the alias check, so every parameter row is
        /// added. Arrays get a "[][]" suffix when the dimensions read "[x, y]" with x above 1, and
        /// "[]" otherwise, on both Identifier and Name. Example: "[3, 4]" gives "[][]", while "[1,
        /// 4]" and "[4]" give "[]"; after ConvertDimensions, a column "[4, 1]" already reads "[1,
        /// 4]".
        /// </summary>
        private static ModelInfoDataSet.ParameterInfoDataTable CreateParamDataTable(ModelInfoDataSet orgDataSet, ModelInfoDataSet.ParameterInfoDataTable parameterInfoDataTable, ref int index, ModelInfoDataSet exportedGlobalDataSet, ModelInfoDataSet simGlobalDataSet, bool baseModel, bool collapseArray, bool isIOSignal)
        {
            Regex matrixRegex = new Regex(k_pattern_matrixDimensions);

            foreach (ModelInfoDataSet.ParameterInfoRow row in orgDataSet.ParameterInfo)
            {
                if (row.IsSimDataObj == 1)
                {
                    if (!baseModel)
                    {
                        continue;
                    }

                    ModelInfoDataSet globalDataSet = null;
                    if (row.StorageClass == k_simulinkGlobal)
                    {
                        globalDataSet = simGlobalDataSet;
                    }
                    else
                    {
                        globalDataSet = exportedGlobalDataSet;
                    }

                    row.SysIdx = globalDataSet.SystemInfo[0].Index;
                    row.BlkIdx = globalDataSet.BlockInfo[0].Index;
                }

                string modelName = GetModelName(row, isIOSignal);
                if (IsScalar(row))
                {
                    ModelInfoDataSet.ParameterInfoRow newRow = CopyScalarParamInfoRow(parameterInfoDataTable, row);
                    newRow.Index = index;
                    newRow.Identifier = modelName;
                    parameterInfoDataTable.Rows.Add(newRow);

                    index++;
                    if (row.IsComplex > 0)
                    {
                        index++;
                    }
                }
                else
                {
                    ModelInfoDataSet.ParameterInfoRow newRow = CopyScalarParamInfoRow(parameterInfoDataTable, row);
                    newRow.Index = index;
                    newRow.Identifier = modelName;
                    string collapse = k_collapse_signalArray;
                    Match match = matrixRegex.Match(row.Dimensions);
                    if (match.Success && int.TryParse(match.Groups["x"].Value, out int value) && value > 1)
                    {
                        collapse = k_collapse_multiArray;
                    }

                    newRow.Identifier += collapse;
                    newRow.Name += collapse;
                    BindingList<ArrayElement> arrayElmLst = new BindingList<ArrayElement>();
                    int[] elements = GetArrayElements(row.Dimensions);
                    for (int i = 0; i < row.RowSize * row.ColSize; i++)
                    {
                        if (!collapseArray)
                        {
                            arrayElmLst.Add(new ArrayElement(index, $"{modelName}[{i}]", i, GetArrayIndexStr(i, elements)));
                        }

                        index++;
                        if (row.IsComplex > 0)
                        {
                            index++;
                        }
                    }

                    if (arrayElmLst?.Count > 0)
                    {
                        newRow[k_columnName_Elements] = arrayElmLst;
                    }

                    parameterInfoDataTable.Rows.Add(newRow);
                }
            }

            return parameterInfoDataTable;
        }

        /// <summary>
        /// A row whose table lacks ColSize, such as the system parameter table, counts as scalar.
        /// Otherwise RowSize times ColSize must be exactly 1, so a 1x1 row is scalar and a 1x3 row
        /// is not.
        /// </summary>
        public static bool IsScalar(DataRow row)
        {
            return !row.Table.Columns.Contains(k_columnName_ColSize) || ((int)row[k_columnName_RowSize] * (int)row[k_columnName_ColSize] == 1);
        }

        /// <summary>
        /// Copies every value of the source row, Index and Identifier included, into a new row of
        /// the target table that is not yet added. Callers overwrite what differs and decide
        /// whether to add it; GetSignalParamDataRow returns such a copy without adding it.
        /// </summary>
        private static ModelInfoDataSet.SignalInfoRow CopyScalarSignalInfoRow(ModelInfoDataSet.SignalInfoDataTable dataTable, ModelInfoDataSet.SignalInfoRow row)
        {
            ModelInfoDataSet.SignalInfoRow newRow = dataTable.NewRow() as ModelInfoDataSet.SignalInfoRow;
            newRow.ItemArray = row.ItemArray;

            return newRow;
        }

        private static ModelInfoDataSet.ParameterInfoRow CopyScalarParamInfoRow(ModelInfoDataSet.ParameterInfoDataTable dataTable, ModelInfoDataSet.ParameterInfoRow row)
        {
            ModelInfoDataSet.ParameterInfoRow newRow = dataTable.NewRow() as ModelInfoDataSet.ParameterInfoRow;
            newRow.ItemArray = row.ItemArray;
            return newRow;
        }

        /// <summary>
        /// Throws ArgumentNullException on null. The key takes the row's current SysIdx, BlkIdx,
        /// PortIdx and Identifier, so for data objects it uses the global parent's indexes set just
        /// before.
        /// </summary>
        private static SignalInfoRowKey CreateSignalInfoRowKey(ModelInfoDataSet.SignalInfoRow row)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            return new SignalInfoRowKey()
            {
                SysIdx = row.SysIdx,
                BlkIdx = row.BlkIdx,
                PortIdx = row.PortIdx,
                Identifier = row.Identifier,
            };
        }

        /// <summary>
        /// Check if any blocks signals/parameters have the same identifier.
        /// Treat as Alias.
        /// </summary>
        /// <param name="sigDataTable"></param>
        /// <param name="sigRow"></param>
        /// <returns>ture: alias.  false: not alias.</returns>
        private static bool DuplicationCheckInSignalTable(Dictionary<SignalInfoRowKey, ModelInfoDataSet.SignalInfoRow> sigDataTable, ModelInfoDataSet.SignalInfoRow sigRow)
        {
            bool result = false;
            if (sigDataTable == null)
            {
                return result;
            }

            if (sigRow == null)
            {
                return result;
            }

            if (IsBusObject(sigRow))
            {
                return result;
            }

            if (sigDataTable.ContainsKey(CreateSignalInfoRowKey(sigRow)))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Get full path of IO signal or param.
        /// </summary>
        /// <param name="ioSigInfo"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private static string GetFullPath(IOSigInfo ioSigInfo, DataRow row)
        {
            string fullPath = string.Empty;
            int logicalIOIdx = -1;
            logicalIOIdx = Convert.ToInt32(row[k_columnName_IOSig_LogicalIOIndex]);
            // The logical IO row is looked up by the given row's LogicalIOIndex value;
            // CreateNewDataSetIOSignal calls this only for values of 0 or above.
            IOSigInfo.LogicalIOInfoRow logicalIORow = ioSigInfo.LogicalIOInfo[logicalIOIdx];
            string blockPath = logicalIORow.BlockPath;
            if (row is IOSigInfo.SignalInfoRow)
            {
                blockPath += "/o0";
            }
            else if (row is IOSigInfo.ParameterInfoRow)
            {
                string sigName = row[k_columnName_IOSig_Name].ToString();
                blockPath += "/" + sigName;
            }

            if (logicalIORow.DataWidth > 1)
            {
                blockPath += string.Format("[{0}]", logicalIORow.ElementIndex);
            }

            string[] blockArr = GetBlockArray(blockPath);
            blockArr[0] = k_modelRootName;
            fullPath = string.Join(k_modelSeparatorCharacter, blockArr);

            return fullPath;
        }

        /// <summary>
        /// Returns a table with Index, Name, Type and DataType columns, all holding strings because
        /// no column type is given. Names are mapped to their index and data type by the two switch
        /// methods, so an unknown name gets Index -1 and the double data type. A missing file gives
        /// an empty table; any read or parse error shows a message box and returns the rows added
        /// until then.
        /// </summary>
        private static DataTable LoadSystemCodeParameters(string sysCodeParamPath)
        {
            BindingList<SystemParameter> systemCodeParamList = null;
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(k_columnName_Index);
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add(k_columnName_Type);
            dataTable.Columns.Add(k_columnName_DataType);

            string file = sysCodeParamPath;
            try
            {
                if (!File.Exists(file))
                {
                    return dataTable;
                }

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(BindingList<SystemParameter>));

                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    systemCodeParamList = (BindingList<SystemParameter>)xmlSerializer.Deserialize(fs);
                }

                foreach (SystemParameter param in systemCodeParamList)
                {
                    DataRow dataRow = dataTable.NewRow();
                    dataRow[k_columnName_Index] = GetSystemParameterIndexFromString(param.Name);
                    dataRow["Name"] = param.Name;
                    dataRow[k_columnName_Type] = param.Type;
                    dataRow[k_columnName_DataType] = GetSystemParameterDataTypeFromString(param.Name);

                    dataTable.Rows.Add(dataRow);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error loading system parameters from: " + file + "\nError: " + e.Message);
            }

            return dataTable;
        }

        /// <summary>
        /// Get full path of signal or param in model.
        /// </summary>
        /// <param name="row">Signal or Param</param>
        /// <returns>Full path</returns>
        public string GetFullPath(DataRow row)
        {
            string fullPath = string.Empty;
            StringBuilder pathStr = new StringBuilder(32);
            List<string> blockList = new List<string>();

            if (row == null)
            {
                return string.Empty;
            }

            if (!row.Table.Columns.Contains(k_columnName_BlkIdx))
            {
                pathStr.Append(row["Name"]);
                return pathStr.ToString();
            }

            int blkIdx = (int)row[k_columnName_BlkIdx];
            if (null == BlockDataTable || blkIdx < 0)
            {
                return string.Empty;
            }

            ModelInfoDataSet.BlockInfoRow[] blocks = BlockDataTable.Select(string.Format("{0}={1}", k_columnName_Index, blkIdx)) as ModelInfoDataSet.BlockInfoRow[];
            ModelInfoDataSet.SubSystemInfoRow subSysRow = null;
            ModelInfoDataSet.SubSystemInfoRow[] subSysRows = null;
            if (blocks?.Count() > 0)
            {
                subSysRow = (subSysRows = SubSysDataTable.Select(string.Format("{0}={1}", k_columnName_Index, blocks.First().SubSysIdx)) as ModelInfoDataSet.SubSystemInfoRow[])?.Count() > 0 ? subSysRows.First() : null;
            }

            // The walk stops at a subsystem with a negative ParentIdx, or when a parent Index
            // matches no row.
            while (null != subSysRow)
            {
                blockList.Add(subSysRow.SLName);
                if (subSysRow.ParentIdx < 0)
                {
                    break;
                }

                subSysRow = (subSysRows = SubSysDataTable.Select(string.Format("{0}={1}", k_columnName_Index, subSysRow.ParentIdx)) as ModelInfoDataSet.SubSystemInfoRow[])?.Count() > 0 ? subSysRows.First() : null;
            }

            for (int i = blockList.Count - 1; i > -1; i--)
            {
                pathStr.Append(blockList[i] + k_modelSeparatorCharacter);
            }

            pathStr.Append(row[k_columnName_Identifier]);
            return pathStr.ToString();
        }

        /// <summary>
        /// Builds the path of the row's block rather than of the row: subsystem names from the root
        /// down, then the block's SLName. Unlike GetFullPath, the root contributes its Name, the
        /// file's own top name, instead of its SLName. Rows are taken by position in the merged
        /// tables, so this depends on each row sitting at the position equal to its Index. That
        /// holds when rows were added in the order their indexes were assigned.
        /// </summary>
        public string GetBlockPath(DataRow row)
        {
            string blockPath = string.Empty;
            string path = string.Empty;
            List<string> blockList = new List<string>();

            if (row == null)
            {
                return blockPath;
            }

            if (!row.Table.Columns.Contains(k_columnName_BlkIdx))
            {
                blockPath = row["Name"].ToString();
                return blockPath;
            }

            int blkIdx = (int)row[k_columnName_BlkIdx];
            if (null == BlockDataTable || blkIdx < 0)
            {
                return blockPath;
            }

            ModelInfoDataSet.BlockInfoRow blockRow = BlockDataTable[blkIdx];
            ModelInfoDataSet.SubSystemInfoRow subSysRow = SubSysDataTable[blockRow.SubSysIdx];
            while (null != subSysRow)
            {
                if (subSysRow.ParentIdx > -1)
                {
                    blockList.Add(subSysRow.SLName);
                }
                else
                {
                    blockList.Add(subSysRow.Name);
                    break;
                }

                subSysRow = SubSysDataTable[subSysRow.ParentIdx];
            }

            for (int i = blockList.Count - 1; i > -1; i--)
            {
                path = path + blockList[i] + k_modelSeparatorCharacter;
            }

            blockPath = path + blockRow.SLName;
            return blockPath;
        }

        /// <summary>
        /// Finds the table row for a map entry. By default it filters on Index, using RemoteIndex
        /// minus StartingIndex when StartingIndex is 0 or above; RemoteIndex 25 with StartingIndex
        /// 5, for example, looks up Index 20, the array row. The result is either a row of the
        /// merged tables or, for one element of an array, a new detached copy renamed to that
        /// element. It is null when nothing matches or the type is not handled.
        /// </summary>
        public DataRow GetSignalParamDataRow(MapInfo mapInfo)
        {
            DataRow dataRow = null;
            int remoteIdx = mapInfo.StartingIndex < 0 ? mapInfo.RemoteIndex : mapInfo.RemoteIndex - mapInfo.StartingIndex; // one start
            string filter = string.Format("[{0}]={1}", k_columnName_Index, remoteIdx);

            // Names under "IO/<node>/" for a registered IO signal node are looked up by DataType
            // and Identifier instead, where the Identifier is the path without its first two
            // parts. Single quotes are doubled for the filter syntax. Example:
            // "IO/IOSignal/Model/Sub/In1/o0" filters on DataType 'IOSignal' and Identifier
            // 'Model/Sub/In1/o0'.
            foreach (string node in m_signalInfoNodeList)
            {
                if (mapInfo.Name.StartsWith("IO/" + node + "/"))
                {
                    string[] pathArr = GetBlockArray(mapInfo.Name);
                    int len = pathArr.Length;
                    filter = string.Format("{0}='{1}' AND {2}='{3}'", k_columnName_DataType, node.Replace("'", "''"), k_columnName_Identifier, string.Join(k_modelSeparatorCharacter, pathArr, 2, len - 2).Replace("'", "''"));
                    break;
                }
            }

            switch (mapInfo.Type)
            {
                case Map.eRemoteType.Signal:
                    DataRow[] sigRows = SignalDataTable.Select(filter);
                    if (sigRows.Length > 0)
                    {
                        ModelInfoDataSet.SignalInfoRow signalRow = sigRows.First() as ModelInfoDataSet.SignalInfoRow;
                        // Scalars, and arrays mapped as a whole (StartingIndex -1), return the
                        // table row itself. For a single element, the copy takes RemoteIndex, and
                        // the array name has its trailing "[]" replaced by the element number:
                        // "Gain1/o0[]" with StartingIndex 5 becomes "Gain1/o0[5]". SigLabel is
                        // renamed the same way.
                        if (IsScalar(signalRow) || mapInfo.StartingIndex == -1)
                        {
                            dataRow = signalRow;
                        }
                        else
                        {
                            ModelInfoDataSet.SignalInfoRow newRow = CopyScalarSignalInfoRow(SignalDataTable, signalRow);
                            newRow.Index = mapInfo.RemoteIndex;
                            newRow.Identifier = GetNameExcludeArrayIndex(signalRow.Identifier) + string.Format("[{0}]", mapInfo.StartingIndex);
                            if (!string.IsNullOrEmpty(newRow.SigLabel))
                            {
                                newRow.SigLabel = GetNameExcludeArrayIndex(signalRow.SigLabel) + string.Format("[{0}]", mapInfo.StartingIndex);
                            }

                            dataRow = newRow;
                        }
                    }

                    break;

                case Map.eRemoteType.Parameter:
                    DataRow[] paramRows = ParamDataTable.Select(filter);
                    if (paramRows.Length > 0)
                    {
                        ModelInfoDataSet.ParameterInfoRow paramRow = paramRows.First() as ModelInfoDataSet.ParameterInfoRow;
                        // Parameters have no whole-array case: any non-scalar row is copied and
                        // renamed with StartingIndex, after a "[]" or "[][]" suffix is stripped
                        // from both Identifier and Name.
                        if (IsScalar(paramRow))
                        {
                            dataRow = paramRow;
                        }
                        else
                        {
                            ModelInfoDataSet.ParameterInfoRow newRow = CopyScalarParamInfoRow(ParamDataTable, paramRow);
                            newRow.Index = mapInfo.RemoteIndex;
                            newRow.Identifier = GetNameExcludeArrayIndex(paramRow.Identifier) + string.Format("[{0}]", mapInfo.StartingIndex);
                            newRow.Name = GetNameExcludeArrayIndex(paramRow.Name) + string.Format("[{0}]", mapInfo.StartingIndex);
                            dataRow = newRow;
                        }
                    }

                    break;

                case Map.eRemoteType.SystemGet:
                case Map.eRemoteType.SystemSet:
                    // System parameters take the first row that matches the filter, which is the
                    // Index filter unless the name fell under a registered IO node.
                    DataRow[] sysParamRows = SystemCodeParamsDataTable.Select(filter);
                    if (sysParamRows.Length > 0)
                    {
                        dataRow = sysParamRows.First();
                    }

                    break;
            }

            return dataRow;
        }

        /// <summary>
        /// Returns null for scalars, and also for arrays whose Elements cell was never set, because
        /// the as cast turns DBNull into null.
        /// </summary>
        public static BindingList<ArrayElement> GetArrayElementList(DataRow parentRow)
        {
            if (IsScalar(parentRow))
            {
                return null;
            }
            return parentRow[k_columnName_Elements] as BindingList<ArrayElement>;
        }

        /// <summary>
        /// Turns a flat element number into a bracketed index per dimension, with the first
        /// dimension varying fastest. "[1]" gives "[0]", and a single "[n]" gives "[idx]".
        /// Otherwise, for dimensions "[3, 4]" and idx 7: 7 mod 3 is 1, then 7 div 3 is 2 and 2 mod
        /// 4 is 2, giving "[1, 2]". For idx 2, below the first size, the result is "[2, 0]".
        /// Dimensions without digits, or any exception, give "?".
        /// </summary>
        internal static string GetArrayIndex(MapInfo info)
        {
            string arrayIdxStr = k_defaultArrayIndex;
            try
            {
                int idx = info.StartingIndex; // zero start
                if (info.Dimensions != k_defaultDimensions)
                {
                    if (k_regexSingle.IsMatch(info.Dimensions))
                    {
                        arrayIdxStr = string.Format("[{0}]", idx);
                    }
                    else
                    {
                        int[] elements = GetArrayElements(info.Dimensions);
                        if (elements != null)
                        {
                            if (idx >= elements.First())
                            {
                                int[] arrayIndexes = new int[elements.Length];
                                int temp = idx;
                                for (int i = 0; i < elements.Length; i++)
                                {
                                    // The loop stops once the quotient drops below 1, leaving the
                                    // later dimensions at 0.
                                    arrayIndexes[i] = temp % elements[i];
                                    temp /= elements[i];
                                    if (temp < 1)
                                    {
                                        break;
                                    }
                                }

                                StringBuilder builder = new StringBuilder(32);
                                builder.Append("[" + arrayIndexes[0].ToString());
                                for (int i = 1; i < arrayIndexes.Length; i++)
                                {
                                    builder.Append(", " + arrayIndexes[i].ToString());
                                }

                                builder.Append("]");
                                arrayIdxStr = builder.ToString();
                            }
                            else
                            {
                                StringBuilder builder = new StringBuilder(32);
                                builder.Append("[");
                                builder.Append(idx);
                                for (int i = 1; i < elements.Length; i++)
                                {
                                    builder.Append(", 0");
                                }

                                builder.Append("]");
                                arrayIdxStr = builder.ToString();
                            }
                        }
                        else
                        {
                            arrayIdxStr = "?";
                        }
                    }
                }
            }
            catch (Exception)
            {
                arrayIdxStr = "?";
            }

            return arrayIdxStr;
        }

        /// <summary>
        /// Applies the same decomposition as GetArrayIndex to an element number and the sizes from
        /// GetArrayElements. A single size gives "[startIdx]". Example: sizes {1, 6} with startIdx
        /// 3 give 3 mod 1 = 0, then 3 mod 6 = 3, so "[0, 3]". Any exception gives "?".
        /// </summary>
        internal static string GetArrayIndexStr(int startIdx, int[] elements)
        {
            string arrayIdxStr = k_defaultArrayIndex;
            try
            {
                if (elements.Length == 1)
                {
                    arrayIdxStr = string.Format("[{0}]", startIdx);
                }
                else if (elements != null)
                {
                    if (startIdx >= elements.First())
                    {
                        int[] arrayIndexes = new int[elements.Length];
                        int temp = startIdx;
                        for (int i = 0; i < elements.Length; i++)
                        {
                            arrayIndexes[i] = temp % elements[i];
                            temp /= elements[i];
                            if (temp < 1)
                            {
                                break;
                            }
                        }

                        StringBuilder builder = new StringBuilder(32);
                        builder.Append("[" + arrayIndexes[0].ToString());
                        for (int i = 1; i < arrayIndexes.Length; i++)
                        {
                            builder.Append(", " + arrayIndexes[i].ToString());
                        }

                        builder.Append("]");
                        arrayIdxStr = builder.ToString();
                    }
                    else
                    {
                        StringBuilder builder = new StringBuilder(32);
                        builder.Append("[");
                        builder.Append(startIdx);
                        for (int i = 1; i < elements.Length; i++)
                        {
                            builder.Append(", 0");
                        }

                        builder.Append("]");
                        arrayIdxStr = builder.ToString();
                    }
                }
                else
                {
                    arrayIdxStr = "?";
                }
            }
            catch (Exception)
            {
                arrayIdxStr = "?";
            }

            return arrayIdxStr;
        }

        /// <summary>
        /// True only when the row's table has PortIdx, its block is found and that block's
        /// SignalInfoCount is above 1. Null rows and rows of tables without PortIdx give false.
        /// </summary>
        internal bool IsMultiPort(DataRow dataRow)
        {
            bool result = false;
            if (dataRow == null)
            {
                return result;
            }

            if (!dataRow.Table.Columns.Contains(k_columnName_PortIdx))
            {
                return result;
            }

            DataRow blockRow = GetBlockDataRow(dataRow);
            if (null != blockRow)
            {
                if (int.TryParse(((ModelInfoDataSet.BlockInfoRow)blockRow).SignalInfoCount.ToString(), out int count))
                {
                    result = count > 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Looks the block up by position in the merged block table, as GetBlockPath does. A BlkIdx
        /// below 0, or one that is not numeric, gives null.
        /// </summary>
        private DataRow GetBlockDataRow(DataRow dataRow)
        {
            DataRow blockRow = null;
            if (dataRow.Table.Columns.Contains(k_columnName_BlkIdx))
            {
                if (int.TryParse(dataRow[k_columnName_BlkIdx].ToString(), out int idx) && idx > -1)
                {
                    blockRow = _blockDatatable[idx];
                }
            }

            return blockRow;
        }

        /// <summary>
        /// Collects every run of digits as one size, so "[2, 3]" gives {2, 3}, "1" gives {1}, and
        /// text with no digits gives null. A run too long for int leaves 0 in its place.
        /// </summary>
        private static int[] GetArrayElements(string dimensions)
        {
            int[] result = null;
            MatchCollection matchs = k_regexElements.Matches(dimensions);
            if (matchs.Count > 0)
            {
                result = new int[matchs.Count];
                for (int i = 0; i < matchs.Count; i++)
                {
                    int.TryParse(matchs[i].Value, out result[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Multiplies all sizes into a long, so "[2, 3]" gives 6 and text without digits gives 0.
        /// </summary>
        internal static long GetArrayLength(string dimensions)
        {
            int[] elements = GetArrayElements(dimensions);
            if (elements == null)
            {
                return 0;
            }

            long length = 1;
            foreach (int i in elements)
            {
                length *= i;
            }

            return length;
        }

        #region Base name

        public static string GetNameExcludeArrayIndex(string fullPath)
        {
            // get "xxx[x][x]" or "xxx[x]" fromat string.
            // ex1. SR_HP1Cyl[2][5] => SR_HP1Cyl
            // ex2. SR_HP1Cyl[1]    => SR_HP1Cyl
            string name = fullPath;
            // Only the last trailing pair "[..][..]", or failing that the last "[..]", is removed,
            // and the brackets may be empty: "p[][]" gives "p" and "a[1][2][3]" gives "a[1]".
            // Names that do not end in "]" come back unchanged.
            if (fullPath.EndsWith("]"))
            {
                Regex reg = new Regex(k_pattern_multiArrayFullPath);
                if (!reg.IsMatch(fullPath))
                {
                    reg = new Regex(k_pattern_signalArrayFullPath);
                }

                name = reg.Replace(name, string.Empty);
            }

            return name;
        }

        /// <summary>
        /// Get starting index from full path.
        /// ex1. full path: SR_HP1Cyl[15]
        ///      index: 15
        /// ex1. full path: SR_HP1Cyl
        ///      index: 0
        /// </summary>
        /// <param name="fullPath">Full path of model.</param>
        /// <returns>Starting index of the model.</returns>
        public static int GetRemoteStartingIndexByFullPath(string fullPath)
        {
            int result = 0;
            string pattern = k_pattern_signalArrayFullPath;
            if (Regex.IsMatch(fullPath, pattern))
            {
                if (!int.TryParse(Regex.Match(fullPath, pattern).Value.Replace("[", "").Replace("]", ""), out result))
                {
                    result = -1;
                }
            }

            return result;
        }
        #endregion
        #region System Parameter

        /// <summary>
        /// Maps each known system parameter name to its fixed index by exact, case-sensitive match;
        /// any other name gives -1. LoadSystemCodeParameters stores the result in the Index column,
        /// which GetSignalParamDataRow filters on.
        /// </summary>
        public static int GetSystemParameterIndexFromString(string systemParameter)
        {
            int index = -1;
            switch (systemParameter)
            {
                case k_stepStartEventType:
                    index = 1031701001;
                    break;
                case k_samplingDecimationCount:
                    index = 1031701002;
                    break;
                case k_timerInterval:
                    index = 1034701003;
                    break;
                case k_overrunErrorProcessType:
                    index = 1031701004;
                    break;
                case k_bufferOverrunErrorProcessType:
                    index = 1031701005;
                    break;
                case k_overrunErrorCount:
                    index = 1031701006;
                    break;
                case k_bufferOverrunErrorCount:
                    index = 1031701007;
                    break;
                case k_stepProcessTime:
                    index = 1034701009;
                    break;
                case k_rTModuleChecksum0:
                    index = 1034701010;
                    break;
                case k_rTModuleChecksum1:
                    index = 1034701011;
                    break;
                case k_rTModuleChecksum2:
                    index = 1034701012;
                    break;
                case k_rTModuleChecksum3:
                    index = 1034701013;
                    break;
                case k_rTModuleModDate:
                    index = 1034701014;
                    break;
                case k_rTModuleReconnected:
                    index = 1031701015;
                    break;
                case k_keepRTModuleAtRemove:
                    index = 1031701016;
                    break;
                case k_isConnected:
                    index = 1038701017;
                    break;
                case k_diskFreeSize:
                    index = 1031701018;
                    break;
                case k_diskFreePercent:
                    index = 1031701019;
                    break;
                case k_rTModulePath:
                    index = 1038701020;
                    break;
                case k_uSBMemSize:
                    index = 1031701021;
                    break;
                case k_uSBMemFreeSize:
                    index = 1031701022;
                    break;
                case k_uSBMemFreePercent:
                    index = 1031701023;
                    break;
                case k_daemonVersion:
                    index = 1031701024;
                    break;
                case k_systemCodeVersion:
                    index = 1031701025;
                    break;
                case k_ctrlCPUUsage:
                    index = 1031701026;
                    break;
                case k_samplingInterval:
                    index = 1034021009;
                    break;
                case k_decimationCount:
                    index = 1031620004;
                    break;
                case k_thMonitorInterval:
                    index = 1034701027;
                    break;
                case k_numOfCPU:
                    index = 1031701042;
                    break;
                case k_cPUUsage:
                    index = 1031701008;
                    break;
                case k_cpu1Usage:
                    index = 1031701043;
                    break;
                case k_cpu2Usage:
                    index = 1031701044;
                    break;
                case k_cpu3Usage:
                    index = 1031701045;
                    break;
                case k_cpu4Usage:
                    index = 1031701046;
                    break;
                case k_cpu5Usage:
                    index = 1031701047;
                    break;
                case k_cpu6Usage:
                    index = 1031701048;
                    break;
                case k_cpu7Usage:
                    index = 1031701049;
                    break;
                case k_memSize:
                    index = 1034701037;
                    break;
                case k_memUsedSize:
                    index = 1034701038;
                    break;
                case k_memUsedPercent:
                    index = 1031701039;
                    break;
                case k_memMaxUsedSize:
                    index = 1034701040;
                    break;
                case k_memMaxUsedPercent:
                    index = 1031701041;
                    break;
                default:
                    index = -1;
                    break;
            }

            return index;
        }

        /// <summary>
        /// Every known name maps to the double data type except k_isConnected, which maps to
        /// boolean. Unknown names also get double, so there is no empty result.
        /// </summary>
        public static string GetSystemParameterDataTypeFromString(string systemParameter)
        {
            string dataType = string.Empty;
            switch (systemParameter)
            {
                case k_stepStartEventType:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_samplingDecimationCount:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_timerInterval:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_overrunErrorProcessType:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_bufferOverrunErrorProcessType:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_overrunErrorCount:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_bufferOverrunErrorCount:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_stepProcessTime:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_rTModuleChecksum0:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_rTModuleChecksum1:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_rTModuleChecksum2:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_rTModuleChecksum3:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_rTModuleModDate:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_rTModuleReconnected:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_keepRTModuleAtRemove:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_isConnected:
                    dataType = SimDataType.SS_BOOLEAN.ToString();
                    break;
                case k_diskFreeSize:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_diskFreePercent:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_rTModulePath:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_uSBMemSize:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_uSBMemFreeSize:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_uSBMemFreePercent:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_daemonVersion:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_systemCodeVersion:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_ctrlCPUUsage:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_samplingInterval:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_decimationCount:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_thMonitorInterval:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_numOfCPU:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_cPUUsage:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_cpu1Usage:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_cpu2Usage:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_cpu3Usage:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_cpu4Usage:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_cpu5Usage:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_cpu6Usage:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_cpu7Usage:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_memSize:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_memUsedSize:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_memUsedPercent:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_memMaxUsedSize:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                case k_memMaxUsedPercent:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
                default:
                    dataType = SimDataType.SS_DOUBLE.ToString();
                    break;
            }

            return dataType;
        }
        #endregion
        #endregion

        #region + Private methods + fields

        /// <summary>
        /// Matches each run of digits; GetArrayElements reads sizes with it.
        /// </summary>
        private static Regex k_regexElements = new Regex(@"\d+");

        /// <summary>
        /// Matches text ending in one bracket that holds only digits, such as "[5]"; GetArrayIndex
        /// uses it to spot single-dimension text.
        /// </summary>
        private static Regex k_regexSingle = new Regex(k_pattern_signalArrayFullPath);

        /// <summary>
        /// Matches text starting with one bracketed number, such as "[4]", but not "[1, 4]",
        /// because a closing bracket must follow the digits.
        /// </summary>
        public static Regex k_regexVector = new Regex(k_pattern_vectorDimensions);

        /// <summary>
        /// Matches text starting with two numbers separated by a comma and exactly one space, so
        /// "[2,3]" does not match.
        /// </summary>
        public static Regex k_regexMatrix = new Regex(k_pattern_matrixDimensions);

        private string m_infoFilePath = string.Empty;

        private string m_systemCodeParamFilePath = string.Empty;

        private string m_ioConfigFilePath = string.Empty;

        /// <summary>
        /// Node names of the IO signal files registered during LoadConfig; GetSignalParamDataRow
        /// resolves names that start with "IO/" plus one of them by identifier.
        /// </summary>
        private List<string> m_signalInfoNodeList = new List<string>();

        /// <summary>
        /// Shared by every instance. It is -1 until a load reads its first info file, then 0 for
        /// models below 8.3 and 1 from 8.3 on; ReplaceSLName reads it.
        /// </summary>
        private static int NameVersion = -1;

        /// <summary>
        /// Dimensions for model name converting
        /// 8.2 : [1,...]
        /// 8.3 : [1, ...]
        /// </summary>
        private static readonly List<Version> k_nameVersionList = new List<Version>() { new Version("8.3") };

        public const string k_modelSeparatorCharacter = "/";

        public const string k_modelName_PortPrefix = "o";

        private const string k_busObjDelimiter = "-";

        /// <summary>
        /// Marks a slash inside a name; GetModelName writes it for parameter names, and
        /// GetBlockArray keeps it within one part.
        /// </summary>
        private const string k_doubleSlash = "//";

        private const string k_backSlash = "\\";

        private const string k_carriageReturn = "\\n";

        private const string k_space = " ";

        private const string k_backSlaDoubleQuote = "\\\"";

        private const string k_doubleQuote = "\"";

        /// <summary>
        /// Placeholder that keeps doubled slashes out of the split in GetBlockArray.
        /// </summary>
        private const string k_tmpSlash = "|SLA|";

        private const string k_pattern_vectorDimensions = @"^\[(?<x>\d+)]";

        private const string k_pattern_matrixDimensions = @"^\[(?<x>\d+), (?<y>\d+)\]";

        private const string k_pattern_tripleArrayDimensions = @"^\[(?<x>\d+), (?<y>\d+), (?<z>\d+)\]";

        /// <summary>
        /// Two trailing bracket pairs with optional digits, such as "[2][5]" or "[][]".
        /// </summary>
        private const string k_pattern_multiArrayFullPath = @"\[\d*\]\[\d*\]$";

        /// <summary>
        /// One trailing bracket with optional digits, captured as x; it also matches the last pair
        /// of "[2][5]".
        /// </summary>
        private const string k_pattern_signalArrayFullPath = @"\[(?<x>\d*)\]$";

        /// <summary>
        /// Suffix that marks an array row in the merged tables; parameters with more than one row
        /// use "[][]" instead.
        /// </summary>
        public const string k_collapse_signalArray = "[]";

        public const string k_collapse_multiArray = "[][]";

        /// <summary>
        /// Dimension text of a scalar after ConvertDimensions.
        /// </summary>
        public const string k_defaultDimensions = "[1]";

        public const string k_defaultArrayIndex = "[0]";

        /// <summary>
        /// Output form of a vector in ConvertDimensions, with the size as the second entry.
        /// </summary>
        private const string k_format_VectorDimensions = "[1, {0}]";

        /// <summary>
        /// Data type codes. The two calibration entries take 11 and 12, Null is -1, and the later
        /// names are aliases that share the values above.
        /// </summary>
        public enum SimDataType : int
        {
            SS_DOUBLE = 0,
            SS_SINGLE,
            SS_INT8,
            SS_UINT8,
            SS_INT16,
            SS_UINT16,
            SS_INT32,
            SS_UINT32,
            SS_BOOLEAN,
            SS_INT64,
            SS_UINT64,
            Null = -1,

            // the kinds of calibration parameter the driver (029) flags on their channels
            DYNAMIC_CALIBRATION_PARAM = SS_UINT64 + 1,
            RESTART_CALIBRATION_PARAM,

            // the names the driver (029) uses
            Double = SS_DOUBLE,
            Single = SS_SINGLE,
            INT8 = SS_INT8,
            UINT8 = SS_UINT8,
            INT16 = SS_INT16,
            UINT16 = SS_UINT16,
            INT32 = SS_INT32,
            Int32 = SS_INT32,
            UINT32 = SS_UINT32,
            UInt32 = SS_UINT32,
            Boolean = SS_BOOLEAN,
        }

        public const string k_fileName_SystemParameters = "SystemParameters.xml";

        public const string k_columnName_Index = "Index";

        public const string k_columnName_RemoteIndex = "RemoteIndex";

        public const string k_columnName_Identifier = "Identifier";

        public const string k_columnName_SysIdx = "SysIdx";

        public const string k_columnName_DriverName = "DriverName";

        public const string k_columnName_SubSysIdx = "SubSysIdx";

        public const string k_columnName_BlkIdx = "BlkIdx";

        public const string k_columnName_PortIdx = "PortIdx";

        public const string k_columnName_SLName = "SLName";

        public const string k_columnName_Name = "Name";

        public const string k_columnName_ChannelName = "ChannelName";

        public const string k_columnName_CustomerName = "CustomerName";

        public const string k_columnName_Type = "Type";

        public const string k_columnName_Unint = "Unit";

        public const string k_columnName_MapStatus = "MapStatus";

        public const string k_columnName_StartingIndex = "StartingIndex";

        public const string k_columnName_Length = "Length";

        public const string k_columnName_ChannelType = "ChannelType";

        public const string k_columnName_Alias = "Alias";

        public const string k_columnName_DataType = "DataType";

        public const string k_columnName_SigLabel = "SigLabel";

        public const string k_columnName_StorageClass = "StorageClass";

        public const string k_columnName_IsSImDataObj = "IsSimDataObj";

        private const string k_columnName_IOSig_Name = "Name";

        private const string k_columnName_IOSig_LogicalIOIndex = "LogicalIOIndex";

        public const string k_columnName_Dimensions = "Dimensions";

        private const string k_columnName_SigInfoCount = "SignalInfoCount";

        public const string k_columnName_RowSize = "RowSize";

        public const string k_columnName_ColSize = "ColSize";

        public const string k_columnName_Elements = "Elements";

        public const string k_modelRootName = "Model";

        public const string k_exportedGlobal = "ExportedGlobal";

        public const string k_simulinkGlobal = "SimulinkGlobal";

        public const string k_modelReference = "ModelReference";

        private const string k_ioRootName = "IO";

        private const string k_ioDevInfoRootName = "IODeviceInfo";

        private const string k_canSigRootName = "CAN";

        private const string k_relayRootName = "Relay";

        private const string k_ioSignalRootName = "IOSignal";

        public const string k_columnName_ModelInfo_ModelVersion = "ModelVersion";

        public const string k_columnName_ModelInfo_SampleTime = "SampleTime";

        public const string k_columnName_ModelInfo_ModelChecksum = "ModelChecksum";

        public const string k_columnName_ModelInfo_BuildDirSuffix = "BuildDirSuffix";

        public const string k_columnName_ModelInfo_ExtensionFlag = "ExtensionFlag";

        public const string k_columnName_ModelInfo_2DSigMax = "2DSigMax";

        public const string k_columnName_ModelInfo_Version = "Version";

        public const string k_columnName_ModelInfo_PrmMax = "PrmMax";

        public const string k_columnName_ModelInfo_SigMax = "SigMax";

        public const string k_columnName_ModelInfo_Name = "Name";

        private const string k_extention_ioDevInfo = ".iodevinfo";

        private const string k_extention_Info = ".info";

        private const string k_fileName_CanSignal = "CANSignal.cansiginfo";

        private const string k_fileName_Relay = "Relay.relayinfo";

        private const string k_fileName_IOSignal = "IOSignal.iosiginfo";

        public const string k_fileName_INFOLIST = "infolist.def";

        private const string k_ioSigname_ControlMode = "ControlMode";

        private const string k_ioSigname_PatternModeMode = "PatternMode";

        public const string k_stepStartEventType = "StepStartEventType";

        public const string k_samplingDecimationCount = "SamplingDecimationCount";

        public const string k_timerInterval = "TimerInterval";

        public const string k_overrunErrorProcessType = "OverrunErrorProcessType";

        public const string k_bufferOverrunErrorProcessType = "BufferOverrunErrorProcessType";

        public const string k_overrunErrorCount = "OverrunErrorCount";

        public const string k_bufferOverrunErrorCount = "BufferOverrunErrorCount";

        public const string k_stepProcessTime = "StepProcessTime";

        public const string k_rTModuleChecksum0 = "RTModuleChecksum0";

        public const string k_rTModuleChecksum1 = "RTModuleChecksum1";

        public const string k_rTModuleChecksum2 = "RTModuleChecksum2";

        public const string k_rTModuleChecksum3 = "RTModuleChecksum3";

        public const string k_rTModuleModDate = "RTModuleModDate";

        public const string k_rTModuleReconnected = "RTModuleReconnected";

        public const string k_keepRTModuleAtRemove = "KeepRTModuleAtRemove";

        public const string k_isConnected = "IsConnected";

        public const string k_diskFreeSize = "DiskFreeSize";

        public const string k_diskFreePercent = "DiskFreePercent";

        public const string k_rTModulePath = "RTModulePath";

        public const string k_uSBMemSize = "USBMemSize";

        public const string k_uSBMemFreeSize = "USBMemFreeSize";

        public const string k_uSBMemFreePercent = "USBMemFreePercent";

        public const string k_daemonVersion = "DaemonVersion";

        public const string k_systemCodeVersion = "SystemCodeVersion";

        public const string k_ctrlCPUUsage = "CtrlCPUUsage";

        public const string k_samplingInterval = "SamplingInterval";

        public const string k_decimationCount = "DecimationCount";

        public const string k_thMonitorInterval = "THMonitorInterval";

        public const string k_numOfCPU = "NumOfCPU";

        public const string k_cPUUsage = "CPUUsage";

        public const string k_cpu1Usage = "CPU1Usage";

        public const string k_cpu2Usage = "CPU2Usage";

        public const string k_cpu3Usage = "CPU3Usage";

        public const string k_cpu4Usage = "CPU4Usage";

        public const string k_cpu5Usage = "CPU5Usage";

        public const string k_cpu6Usage = "CPU6Usage";

        public const string k_cpu7Usage = "CPU7Usage";

        public const string k_memSize = "MemSize";

        public const string k_memUsedSize = "MemUsedSize";

        public const string k_memUsedPercent = "MemUsedPercent";

        public const string k_memMaxUsedSize = "MemMaxUsedSize";

        public const string k_memMaxUsedPercent = "MemMaxUsedPercent";

        private bool m_ioConfigEnable;

        private bool m_collapseArray;

        /// <summary>
        /// The merged tables are null until the first successful LoadConfig, and again after
        /// Dispose.
        /// </summary>
        private ModelInfoDataSet.SubSystemInfoDataTable _subSysDatatable = null;

        private ModelInfoDataSet.BlockInfoDataTable _blockDatatable = null;

        private ModelInfoDataSet.SignalInfoDataTable _signalDatatable = null;

        private ModelInfoDataSet.ParameterInfoDataTable _paramDatatable = null;

        private ModelInfoDataSet.ModelInfoDataTable _modelInfoDatatable = null;

        #region + Properties

        public ModelInfoDataSet.SubSystemInfoDataTable SubSysDataTable
        {
            get
            {
                return _subSysDatatable;
            }
        }

        public ModelInfoDataSet.BlockInfoDataTable BlockDataTable
        {
            get
            {
                return _blockDatatable;
            }
        }

        public ModelInfoDataSet.SignalInfoDataTable SignalDataTable
        {
            get
            {
                return _signalDatatable;
            }
        }

        public ModelInfoDataSet.ParameterInfoDataTable ParamDataTable
        {
            get
            {
                return _paramDatatable;
            }
        }

        public ModelInfoDataSet.ModelInfoDataTable ModelInfoDataTable
        {
            get
            {
                return _modelInfoDatatable;
            }
        }

        public DataTable SystemCodeParamsDataTable
        {
            get
            {
                return _systemCodeParamsDatatable;
            }
        }

        /// <summary>
        /// Last signal index used by model, referenced model and standard IO rows, before the IO
        /// signal files are added; -1 when there are none.
        /// </summary>
        internal int MaxSignalIndex
        {
            get;
            set;
        }

        internal int MaxParamIndex
        {
            get;
            set;
        }

        #endregion
        /// <summary>
        /// Built by LoadSystemCodeParameters at the end of LoadConfig.
        /// </summary>
        private DataTable _systemCodeParamsDatatable = null;

        #region + IDisposable members


        /// <summary>
        /// Empties and drops every table. ModelInfoDataTable is the base model's own ModelInfo
        /// table, so that table is emptied as well. A second call does nothing because every field
        /// is already null, and afterwards the properties return null.
        /// </summary>
        public void Dispose()
        {
            if (_subSysDatatable != null)
            {
                _subSysDatatable.Clear();
                _subSysDatatable = null;
            }

            if (_blockDatatable != null)
            {
                _blockDatatable.Clear();
                _blockDatatable = null;
            }

            if (_signalDatatable != null)
            {
                _signalDatatable.Clear();
                _signalDatatable = null;
            }

            if (_paramDatatable != null)
            {
                _paramDatatable.Clear();
                _paramDatatable = null;
            }

            if (_modelInfoDatatable != null)
            {
                _modelInfoDatatable.Clear();
                _modelInfoDatatable = null;
            }

            if (_systemCodeParamsDatatable != null)
            {
                _systemCodeParamsDatatable.Clear();
                _systemCodeParamsDatatable = null;
            }
        }

        #endregion

        #endregion
    }
}
#pragma warning restore 1591
