/*
 * Builds and maintains parameter definitions for one or more models, keyed by model index, with a
 * per-model table of initial values addressed by each definition's MDIndex. Update rebuilds a
 * model's block parameters from model data rows and records the MDIndex range each source
 * occupies. AddParameterDefinition then adds I/O-signal parameters that take their default from a
 * block parameter already registered. Initial values are loaded on demand through
 * PrepareInitValueTable, which may recompute MDIndex values, and UpdateDefaultValue copies them
 * into the definitions, converting fixed-point entries in place. A default system-code file
 * supplies template parameters that AddSystemCodeParameter, AdjustSystemCodeParameter and
 * DisintegrateIntervalParameter copy in, while IntegrateIntervalParameter folds one of them back.
 */
using NordaTec.Components.ModelDef.calneNixInformation;
using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
using NordaTec.TcNgi.Components.InfoListAccessor;
using NordaTec.VSATesting.Components.CommonDef;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NordaTec.Components.ModelDef
{
    internal class ParameterDefManager : CommonDefManager<ParameterDefinition>, IDisposable
    {
        #region Constants

        /// <summary>
        /// Read from Configuration.ExecuteDir each time system-code templates are needed; a missing
        /// file makes LoadSystemCodeParameter report an error and return null.
        /// </summary>
        private const string K_SYSTEMCODEPARAMETERDEFAULTFILE = "SystemCodeParameter.default";
        private const string K_FILEID_PARAMETER = "Parameter";
        /// <summary>
        /// Parameter sources as found in row.Source. Update starts its range tracking at info, and
        /// relayinfo parameters are always enabled and are left out of the not-copied and not-used
        /// lists.
        /// </summary>
        private const string K_SOURCE_INFO = "info";
        private const string K_SOURCE_RELAYINFO = "relayinfo";
        private const string K_NAME_DELIMITER = "_";
        /// <summary>
        /// Appended to a block-and-name ID to find the first element of an array parameter when the
        /// exact element is not registered.
        /// </summary>
        private const string K_DIMENSIONARRAY_SUFFIX = "[0]";

        #endregion

        #region Member Field

        // メソッドやプロパティの内部で Dispose が失敗しても、
        // Dispose が重複して呼ばれても大丈夫なように真偽値を持たせる
        bool disposedValue = false;

        /// <summary>
        /// Initial values per model index. Each list is indexed by a definition's MDIndex, and
        /// array elements occupy the positions that follow their head element.
        /// </summary>
        private Dictionary<int, IList<double>> _InitValueTable;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves _InitValueTable null and sets no Namer.
        /// </summary>
        private ParameterDefManager() : base(null)
        {
        }

        public ParameterDefManager(ModelDefinition owner) : base(owner)
        {
            _InitValueTable = new Dictionary<int, IList<double>>();
            Namer = new UniqueNamer();
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Runs the base disposal first, then clears the table once, however many times Dispose is
        /// called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_InitValueTable != null)
                    {
                        _InitValueTable.Clear();
                        _InitValueTable = null;
                    }
                }

                disposedValue = true;
            }
        }

        #endregion

        #region Public Property

        /// <summary>
        /// The setter swaps the whole table; CopyFrom uses it to install a copy from another
        /// manager.
        /// </summary>
        public Dictionary<int, IList<double>> InitValueTable
        {
            get
            {
                return _InitValueTable;
            }
            set
            {
                _InitValueTable = value;
            }
        }

        #endregion

        #region Protected Property

        protected override string FileID
        {
            get
            {
                return K_FILEID_PARAMETER;
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Removing a model also drops its initial values, so a later PrepareInitValueTable reloads
        /// them.
        /// </summary>
        public override void Remove(int modelIndex)
        {
            base.Remove(modelIndex);
            _InitValueTable.Remove(modelIndex);
        }

        public override void Clear()
        {
            base.Clear();
            _InitValueTable.Clear();
        }

        /// <summary>
        /// Rebuilds the block parameters of systemDefinition's model from the
        /// modelDataSet.Parameter rows, which are expected to be grouped by source, starting with
        /// info. MDIndex advances by each row's element count whether or not its definition is
        /// kept, so the indexes stay aligned with the model data. Example with double rows info
        /// 1x1, info 2x3, relayinfo 1x1: MDIndex 0, 1 and 7, with bounds info (0,6) and relayinfo
        /// (7,7).
        /// </summary>
        public void Update(SystemDefinition systemDefinition, ModelDataSet modelDataSet)
        {
            int modelIndex = systemDefinition.ModelIndex;
            // Only Block parameters of this model are removed; system parameters stay.
            RemoveModelParameter(modelIndex);

            systemDefinition.ParameterIndexBounds.Clear();

            // Non-relay parameters take their Enabled state from this default setting.
            bool parameterEnabled = DefaultSetting.ParameterEnabled;

            string currentSource = K_SOURCE_INFO;
            int firstIndex = 0;
            int mdIndex = 0;

            // トータルINFO使用信号と同一の名称が存在する事故を防ぐため
            Dictionary<string, string> nameDictonary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            foreach (ModelDataSet.ParameterRow row in modelDataSet.Parameter.Rows)
            {
                // A source change closes the range of the previous source at mdIndex - 1. If the
                // first row is not info, info is recorded as (0,-1).
                if(currentSource != row.Source)
                {
                    systemDefinition.ParameterIndexBounds[currentSource]
                        = new IndexBounds(firstIndex, mdIndex - 1);
                    currentSource = row.Source;
                    firstIndex = mdIndex;
                }

                ParameterDefinition parameterDefinition = CreateDefinition();
                // Load gets the running mdIndex and the shared name dictionary, which compares
                // names ignoring case.
                if(parameterDefinition.Load(row, modelDataSet.Block, modelDataSet.SubSystem, nameDictonary, mdIndex, modelIndex))
                {
                    // A duplicate key or a failed load disposes the new definition, but the row's
                    // size is still counted below.
                    if (!this.ContainsKey(parameterDefinition.Key))
                    {
                        bool isRelayArray = false;
                        switch (parameterDefinition.Source)
                        {
                            // Relay parameters are always enabled. A relay array is added as a
                            // scalar head followed by separate element definitions.
                            case K_SOURCE_RELAYINFO:
                                parameterDefinition.Enabled = true;
                                isRelayArray = parameterDefinition.IsArray;
                                break;
                            default:
                                parameterDefinition.Enabled = parameterEnabled;
                                break;
                        }
                        this.Add(parameterDefinition);
                        if (isRelayArray)
                        {
                            // IsArray is cleared only after Add. The elements are then created
                            // without values from the initial-value table.
                            parameterDefinition.IsArray = false;
                            AddArrayElement(parameterDefinition, false);
                        }
                    }
                    else
                    {
                        parameterDefinition.Dispose();
                        parameterDefinition = null;
                    }
                }
                else
                {
                    parameterDefinition.Dispose();
                    parameterDefinition = null;
                }

                // Element count of the row; for example, a 2x3 row counts 6.
                int size = row.ColSize * row.RowSize;
                // When all data types are supported, complex rows take two slots per element, so a
                // 3x1 complex row advances mdIndex by 6.
                if (systemDefinition.SupportAllModelDataType)
                {
                    if (row.IsComplex > 0)
                    {
                        size *= 2;
                    }
                    mdIndex += size;
                }
                else
                {
                    ModelDataType modelDataType = ModelDataType.Double;
                    ModelDataSetUtil.GetModelDataType(row, out modelDataType);
                    // Otherwise only double and double-word types are accepted. Double words are
                    // counted in pairs: a 2x2 double-word row advances mdIndex by 2, and an odd
                    // count throws NotSupportedException. Any other type throws
                    // UnsupportedDataTypeException.
                    switch (modelDataType)
                    {
                        case ModelDataType.Double:
                            mdIndex += size;
                            break;
                        case ModelDataType.DoubleWord:
                        case ModelDataType.DoubleWordUnsigned:
                            if (size % 2 != 0)
                            {
                                throw new NotSupportedException();
                            }
                            mdIndex += (size / 2);
                            break;
                        default:
                            throw new UnsupportedDataTypeException(row);
                    }
                }
            }
            // Closes the range of the last source seen.
            systemDefinition.ParameterIndexBounds[currentSource]
                = new IndexBounds(firstIndex, mdIndex - 1);

            // With more than one system definition, the model-0 system parameters selected by
            // IsExtraSystemParameterDefinition are removed.
            if (SysDM.Count > 1)
            {
                // 追加で生成された SystemCode パラメータの定義を削除する
                RemoveExtraSystemParameterDefinition();
            }

            // InitName runs last, after all of the model's definitions are added.
            InitName(modelIndex);
        }

        /// <summary>
        /// Adds a parameter for each row of iOSigInfo.ParameterInfo whose first logical I/O row
        /// resolves to a block ID with a registered block parameter; rows without such a source are
        /// skipped. The model's initial values must already be in _InitValueTable, because the
        /// indexer throws KeyNotFoundException otherwise.
        /// </summary>
        public void AddParameterDefinition(SystemDefinition systemDefinition, IOSigInfo iOSigInfo, string nodeName = "")
        {
            int modelIndex = systemDefinition.ModelIndex;
            IList<double> initValue = _InitValueTable[modelIndex];
            bool parameterEnabled = DefaultSetting.ParameterEnabled;

            foreach (IOSigInfo.ParameterInfoRow row in iOSigInfo.ParameterInfo)
            {
                IOSigInfo.LogicalIOInfoRow logicalIORow = IOSigInfoFileAccessorUtil.GetLogicalIOInfoRow(row, 0);
                string sourceID = string.Empty;
                ParameterDefinition source = null;
                int elementIndex = 0;

                if (logicalIORow != null && !string.IsNullOrEmpty(logicalIORow.BlockPath))
                {
                    string blockID = GetBlockIDInSource(modelIndex, logicalIORow);

                    if (!string.IsNullOrEmpty(blockID))
                    {
                        // Example: block ID B and row name Gain give B_Gain.
                        string plainID = blockID + K_NAME_DELIMITER + row.Name;

                        // Scalar signals look up the plain ID only. Wider signals use sourceID
                        // B_Gain[n], where n is the element index, or 0 when that is not positive.
                        if (logicalIORow.DataWidth == 1)
                        {
                            sourceID = plainID;
                            source = ItemOf(sourceID);
                        }
                        else
                        {
                            if (logicalIORow.ElementIndex > 0)
                            {
                                elementIndex = logicalIORow.ElementIndex;
                            }
                            sourceID = String.Format("{0}[{1}]", plainID, elementIndex);

                            // Element 0 is never looked up by its exact ID here; it is found
                            // through the [0] suffix lookup below.
                            if (elementIndex > 0)
                            {
                                source = ItemOf(sourceID);
                            }

                            // The fallbacks try B_Gain[0] and then B_Gain. sourceID keeps the [n]
                            // form even when a fallback matched.
                            if (source == null)
                            {
                                source = ItemOf(plainID + K_DIMENSIONARRAY_SUFFIX);
                            }

                            if (source == null)
                            {
                                source = ItemOf(plainID);
                            }
                        }
                    }
                }

                if (source != null)
                {
                    ParameterDefinition parameterDefinition = CreateDefinition();
                    // Load receives both the resolved source and the sourceID string.
                    if (parameterDefinition.Load(row, logicalIORow, sourceID, source, modelIndex, nodeName))
                    {
                        if (!this.ContainsKey(parameterDefinition.Key))
                        {
                            parameterDefinition.Enabled = parameterEnabled;

                            // An exception here, such as an index past the list end, is discarded.
                            // The definition is still added, with the default that Load gave it.
                            try
                            {
                                if (source != null)
                                {
                                    // An element of an array source reads its value directly from
                                    // the table: source MDIndex 10 and element 3 read
                                    // initValue[13]. Otherwise the source's own default is copied.
                                    if (elementIndex > 0 && source.IsArray)
                                    {
                                        parameterDefinition.DefaultValue = initValue[source.MDIndex + elementIndex];
                                    }
                                    else
                                    {
                                        parameterDefinition.DefaultValue = source.DefaultValue;
                                    }
                                }
                                else
                                {
                                    parameterDefinition.DefaultValue = 0;
                                }
                            }
                            catch (Exception)
                            {
                            }
                            this.Add(parameterDefinition);
                        }
                        else
                        {
                            parameterDefinition.Dispose();
                            parameterDefinition = null;
                        }
                    }
                    else
                    {
                        parameterDefinition.Dispose();
                        parameterDefinition = null;
                    }
                }
            }
            InitName(modelIndex);
        }

        /// <summary>
        /// Copies initial values into this model's Block definitions by MDIndex. Does nothing when
        /// the model has no table entry or its list is empty.
        /// </summary>
        public void UpdateDefaultValue(int modelIndex)
        {
            if (!_InitValueTable.ContainsKey(modelIndex))
            {
                return;
            }

            IList<double> initValue = _InitValueTable[modelIndex];
            if(initValue.Count < 1)
            {
                return;
            }

            foreach (ParameterDefinition parameterDefinition in this.Values)
            {
                if (parameterDefinition.ModelIndex != modelIndex)
                {
                    continue;
                }

                if (parameterDefinition.ParameterType != ParameterType.Block)
                {
                    continue;
                }

                // Fixed-point values are converted to real values, and the list entries for the
                // whole array are overwritten with the converted values.
                if (parameterDefinition.ModelDataType == ModelDataType.FixedPoint)
                {
                    parameterDefinition.DefaultValue = ConvertFixedPointInitValue(parameterDefinition, initValue);
                }
                else
                {
                    parameterDefinition.DefaultValue = initValue[parameterDefinition.MDIndex];
                }
            }
        }

        /// <summary>
        /// Numbers each Block definition within its array, in enumeration order and across all
        /// models: a head with ArraySize 3 gets 1, the next two Block definitions get 2 and 3, and
        /// a scalar gets 1. The first Block definition whose ArrayIndex is not -1 stops the pass.
        /// </summary>
        public void UpdateArrayIndex()
        {
            bool inArray = false;
            int count = 1;
            int arraySize = 0;

            foreach(ParameterDefinition parameterDefnition in this.Values)
            {
                if(parameterDefnition.ParameterType != ParameterType.Block)
                {
                    continue;
                }

                if (parameterDefnition.ArrayIndex != -1)
                {
                    // パラメータ情報の更新を行う前に動作している
                    return;
                }

                if (inArray)
                {
                    count++;
                    // Reaching arraySize closes the array, so the next definition starts a new
                    // count.
                    if(count == arraySize)
                    {
                        inArray = false;
                        arraySize = 0;
                    }
                }
                else
                {
                    count = 1;
                    if (parameterDefnition.ArraySize > 1)
                    {
                        inArray = true;
                        arraySize = parameterDefnition.ArraySize;
                    }
                }
                
                parameterDefnition.ArrayIndex = count;
            }
        }

        /// <summary>
        /// Copies every template parameter from the default system-code file into this manager
        /// under modelIndex. Returns false after reporting an error when the file cannot be loaded.
        /// Each template is re-indexed before it is copied, and the loaded template model is
        /// disposed afterwards.
        /// </summary>
        public bool AddSystemCodeParameter(int modelIndex)
        {
            string filePath = Path.Combine(Configuration.ExecuteDir, K_SYSTEMCODEPARAMETERDEFAULTFILE);
            ModelDefinition systemCodeDefinition = LoadSystemCodeParameter(filePath);
            if (systemCodeDefinition == null)
            {
                Error.Detect(Properties.Resources.Error_FailedToCreateSystemCodeParameterDefinition);
                return false;
            }

            foreach (ParameterDefinition parameterDefinition in systemCodeDefinition.PrmDM.Values)
            {
                parameterDefinition.ChangeModelIndex(modelIndex);

                ParameterDefinition newPd = new ParameterDefinition(this);
                newPd.CopyFrom(parameterDefinition);
                this.Add(newPd);
            }

            systemCodeDefinition.Dispose();
            return true;
        }

        /// <summary>
        /// Applies the reference definitions to this model's definitions and reports mismatches in
        /// the two lists; passing null for either list skips it. referenceSysDM must hold a system
        /// definition for modelIndex.
        /// </summary>
        public void ApplyParameterDefinition(
            Dictionary<string, ParameterDefinition> referencePrmDs,
            SystemDefManager referenceSysDM,
            bool ignoreDefaultValue,
            bool adoptSpecifiedValue,
            int modelIndex,
            List<ParameterDefinition> notCopiedPrmDs,
            List<ParameterDefinition> notUsedRefPrmDs)
        {
            // 既存の定義から削除
            foreach (ParameterDefinition p in Values)
            {
                if (p.ModelIndex == modelIndex)
                {
                    // This model's names leave the namer here and are set again by InitName at the
                    // end.
                    this.Namer.Remove(p);
                }
            }

            SourceType refSourceType = referenceSysDM.GetSystemDefinition(modelIndex).ModelSourceType;

            // Array parameters in the reference are expanded into element definitions before Apply
            // runs, so the elements are applied as well.
            InsertArrayElement(referencePrmDs, refSourceType, modelIndex);

            // 参照元をコピー
            foreach (ParameterDefinition p in Values)
            {
                if (p.ModelIndex == modelIndex)
                {
                    p.Apply(referencePrmDs, refSourceType, ignoreDefaultValue, adoptSpecifiedValue);
                    // Data type and limits are checked only for systems that support all model
                    // data types.
                    UpdateDataTypeAndLimits(p);

                    // 取り込まれないパラメータ
                    if (notCopiedPrmDs != null
                        && !p.IsAlreadyCopied
                        && p.ParameterType == ParameterType.Block
                        && p.Source != K_SOURCE_RELAYINFO)
                    {
                        notCopiedPrmDs.Add(p);
                    }
                }
            }

            // 使用されないパラメータ
            if (notUsedRefPrmDs != null)
            {
                foreach (ParameterDefinition p in referencePrmDs.Values)
                {
                    // A reference array is reported once, through its head or first element
                    // (ArrayIndex of 1 or less). Disabled and relay parameters are never reported.
                    if (!p.IsAlreadyCopied
                        && p.Enabled
                        && p.ParameterType == ParameterType.Block
                        && (!p.IsArray || p.ArrayIndex <= 1)
                        && p.Source != K_SOURCE_RELAYINFO)
                    {
                        notUsedRefPrmDs.Add(p);
                    }
                }
            }

            InitName(modelIndex);
        }

        /// <summary>
        /// Passes parameterDefinition's row and column sizes and the model's RTW file version to
        /// every element from GetArrayElements, and renames the elements only after all of them
        /// have the new shape. A missing system returns early; an empty element set, like any other
        /// exception, ends the call silently in the catch.
        /// </summary>
        public void AdjustArrayPropertyChanged(ParameterDefinition parameterDefinition)
        {
            try
            {
                SystemDefinition systemDefinition = SysDM.GetSystemDefinition(parameterDefinition.ModelIndex);
                if (systemDefinition == null)
                {
                    return;
                }

                Version version = systemDefinition.RTWFileVersion;

                SortedDictionary<int, ParameterDefinition> arrayElements = GetArrayElements(parameterDefinition);
                if (arrayElements.Count < 1)
                {
                    throw new InvalidOperationException("Element is not found.");
                }

                foreach (var pair in arrayElements)
                {
                    pair.Value.AdjustArrayPropertyChanged(parameterDefinition.RowSize, parameterDefinition.ColumnSize, version);
                }

                foreach (var pair in arrayElements)
                {
                    pair.Value.InitName(false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For each model with a 1034701003 parameter, copies its default into that model's
        /// 1034021009 parameter when the 1031701001 value maps to the Timer start event type, then
        /// removes the 1034701003 parameter in every case. Each such model needs both other
        /// parameters, or the lookups throw KeyNotFoundException. A model index seen twice for one
        /// index makes Add throw.
        /// </summary>
        public void IntegrateIntervalParameter()
        {
            Dictionary<int, ParameterDefinition> stepStartIntervalMap = new Dictionary<int, ParameterDefinition>();
            Dictionary<int, ParameterDefinition> offsetParameterMap1 = new Dictionary<int, ParameterDefinition>();
            Dictionary<int, ParameterDefinition> offsetParameterMap2 = new Dictionary<int, ParameterDefinition>();

            foreach (ParameterDefinition parameter in this.Values)
            {
                switch (parameter.Index)
                {
                    // SYSTEM-SYSTEM.Sampling interval 
                    case 1034021009:
                        stepStartIntervalMap.Add(parameter.ModelIndex, parameter);
                        break;
                    // SYSTEM-SYSTEM.Step start interval 
                    case 1034701003:
                        offsetParameterMap1.Add(parameter.ModelIndex, parameter);
                        break;
                    // SYSTEM-SYSTEM.Step start type
                    case 1031701001:
                        offsetParameterMap2.Add(parameter.ModelIndex, parameter);
                        break;
                }
            }

            if(offsetParameterMap1.Count > 0)
            {
                foreach (var pair in offsetParameterMap1)
                {
                    if (CommonUtil.GetStepStartEventType(offsetParameterMap2[pair.Key].DefaultValue) == StepStartEventType.Timer)
                    {
                        stepStartIntervalMap[pair.Key].DefaultValue = pair.Value.DefaultValue;
                    }
                    this.Remove(pair.Value);
                }
            }

            stepStartIntervalMap.Clear();
            offsetParameterMap1.Clear();
            offsetParameterMap2.Clear();
        }

        /// <summary>
        /// Reverses IntegrateIntervalParameter: for each 1034021009 parameter, a copy of the
        /// template 1034701003 parameter is inserted with that parameter's model index and default
        /// value. Values are snapshotted with ToList because Insert changes the collection during
        /// the loop.
        /// </summary>
        public void DisintegrateIntervalParameter()
        {
            string filePath = Path.Combine(Configuration.ExecuteDir, K_SYSTEMCODEPARAMETERDEFAULTFILE);
            ModelDefinition systemCodeDefinition = LoadSystemCodeParameter(filePath);
            if (systemCodeDefinition == null)
            {
                return;
            }

            // SYSTEM-SYSTEM.Step start interval 
            ParameterDefinition offsetParameter = null;
            foreach (ParameterDefinition parameter in systemCodeDefinition.PrmDM.Values)
            {
                if (parameter.Index == 1034701003)
                {
                    offsetParameter = parameter;
                    break;
                }
            }

            // SYSTEM-SYSTEM.Sampling interval 
            foreach (ParameterDefinition paramter in this.Values.ToList<ParameterDefinition>())
            {
                // Sampling interval
                if (paramter.Index == 1034021009)
                {
                    // The single template object is re-indexed before each copy, so each copy
                    // takes the current parameter's model index.
                    offsetParameter.ChangeModelIndex(paramter.ModelIndex);

                    ParameterDefinition newPd = new ParameterDefinition(this);
                    newPd.CopyFrom(offsetParameter);
                    newPd.DefaultValue = paramter.DefaultValue;

                    this.Insert(newPd, paramter, false);
                }
            }

            systemCodeDefinition.Dispose();
        }

        /// <summary>
        /// Sets the eight system-code parameters of modelIndex from the communication info. A copy
        /// of the template is added when this manager has no definition with the template's key,
        /// and other template parameters are skipped by continue. Returns false only when the
        /// default file cannot be loaded.
        /// </summary>
        public bool AdjustSystemCodeParameter(int modelIndex, ADXPRTSCommInfo aDXPRTSCommInfo, ParameterDefManager parameterDefManager)
        {
            string filePath = Path.Combine(Configuration.ExecuteDir, K_SYSTEMCODEPARAMETERDEFAULTFILE);
            ModelDefinition systemCodeDefinition = LoadSystemCodeParameter(filePath);
            if (systemCodeDefinition == null)
            {
                return false;
            }

            foreach (ParameterDefinition parameter in systemCodeDefinition.PrmDM.Values)
            {
                parameter.ChangeModelIndex(modelIndex);

                double val = 0.0;

                switch (parameter.Index)
                {
                    // Sampling interval 
                    case 1034021009:
                        val = aDXPRTSCommInfo.SampInterval;
                        break;
                    // Step start event 
                    case 1031701002:
                        // The step start event keeps the value found in parameterDefManager: first
                        // for modelIndex, then for model 0 when modelIndex is above 0, and
                        // otherwise the template default.
                        ParameterDefinition originalParameter = parameterDefManager.GetSystemCodeParameter(modelIndex, parameter.Index);
                        if (originalParameter != null)
                        {
                            val = originalParameter.DefaultValue;
                        }
                        else
                        {
                            val = parameter.DefaultValue;
                        }
                        break;
                    // Overrun error 
                    case 1031701004:
                        val = Convert.ToDouble(aDXPRTSCommInfo.OvrRunErr);
                        break;
                    // Output buffer overflow error 
                    case 1031701005:
                        val = Convert.ToDouble(aDXPRTSCommInfo.BufOvrErr);
                        break;
                    // Number of dispersed transfers per MON-TH transfer cycle 
                    case 1031620004:
                        val = Convert.ToDouble(aDXPRTSCommInfo.MonTHDataDeciCnt);
                        break;
                    // Step start type
                    case 1031701001:
                        val = Convert.ToDouble(aDXPRTSCommInfo.StepStartType);
                        break;
                    // Step start interval 
                    case 1034701003:
                        val = aDXPRTSCommInfo.SampInterval;
                        break;
                    // MON-TH transfer interval
                    case 1034701027:
                        val = aDXPRTSCommInfo.THMonIntvl;
                        break;
                    default:
                        continue;
                }

                // An existing definition keeps its other settings; only its DefaultValue changes.
                ParameterDefinition newPd = ItemOf(parameter.Key);

                if (newPd == null)
                {
                    newPd = new ParameterDefinition(this);
                    newPd.CopyFrom(parameter);
                    this.Add(newPd);
                }

                newPd.DefaultValue = val;
            }

            systemCodeDefinition.Dispose();
            return true;
        }

        #endregion

        #region Protected Method

        protected override ParameterDefinition CreateDefinition()
        {
            return new ParameterDefinition(this);
        }

        /// <summary>
        /// Only the non-preprocess pass copies the table. The new dictionary still refers to the
        /// same value lists, so in-place changes such as fixed-point conversion show in both
        /// managers.
        /// </summary>
        protected override void CopyFrom(DefinitionManager<ParameterDefinition> manager, bool preprocess)
        {
            if (!preprocess)
            {
                ParameterDefManager rhs = manager as ParameterDefManager;
                InitValueTable = new Dictionary<int, IList<double>>(rhs.InitValueTable);
            }
        }

        /// <summary>
        /// Collects first and removes afterwards, so Values is not changed while it is enumerated.
        /// Any exception is discarded, which can leave only part of the model's parameters removed.
        /// </summary>
        protected void RemoveModelParameter(int modelIndex)
        {
            try
            {
                List<ParameterDefinition> removeList = new List<ParameterDefinition>();
                foreach (ParameterDefinition parameterDefinition in this.Values)
                {
                    if (parameterDefinition.ModelIndex == modelIndex)
                    {
                        if (parameterDefinition.ParameterType == ParameterType.Block)
                        {
                            removeList.Add(parameterDefinition);
                        }
                    }
                }
                foreach (ParameterDefinition parameterDefinition in removeList)
                {
                    this.Remove(parameterDefinition);
                }
                removeList.Clear();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The single-argument form always fills element defaults from the initial-value table;
        /// InsertArrayElement calls this form.
        /// </summary>
        protected override void AddArrayElement(ParameterDefinition parameterDefinition)
        {
            AddArrayElement(parameterDefinition, true);
        }

        /// <summary>
        /// Adds element definitions 2..ArraySize after a head definition; a head with ArraySize
        /// below 2 adds nothing. Example: head Index 100, MDIndex 40, ArraySize 3 gives elements
        /// numbered 2 and 3 with Index 101 and 102 and MDIndex 41 and 42.
        /// </summary>
        protected void AddArrayElement(ParameterDefinition parameterDefinition, bool setDefaultValue = true)
        {
            if (parameterDefinition.ArraySize < 2)
            {
                return;
            }

            IList<double> initValue = null;
            // With setDefaultValue, the table is loaded and MDIndex checked first. If no values
            // are loaded for the model, initValue stays null and the elements keep the defaults
            // LoadArrayInfo gave them.
            if (setDefaultValue)
            {
                PrepareInitValueTable(parameterDefinition);
                this._InitValueTable.TryGetValue(parameterDefinition.ModelIndex, out initValue);
            }

            int index = parameterDefinition.Index;
            int mdIndex = parameterDefinition.MDIndex;
            ParameterDefinition prevArrayElement = parameterDefinition;

            SystemDefinition system = SysDM.GetSystemDefinition(parameterDefinition.ModelIndex);
            // Without a system definition, no elements are added.
            if (system == null)
            {
                return;
            }
            Version version = system.RTWFileVersion;

            for (int index2 = 2; index2 <= parameterDefinition.ArraySize; ++index2)
            {
                ++index;
                ++mdIndex;

                ParameterDefinition newPd = CreateDefinition();
                newPd.LoadArrayInfo(parameterDefinition, index2, index, version, mdIndex);

                if (initValue != null)
                {
                    newPd.DefaultValue = initValue[mdIndex];
                }

                // An existing definition with the same key is replaced.
                ParameterDefinition duplicatedPd = ItemOf(newPd.Key);
                if (duplicatedPd != null)
                {
                    this.Remove(duplicatedPd);
                }

                // Each element is added after the previous one, keeping the order head, 2, 3.
                AddNext(newPd, prevArrayElement);
                prevArrayElement = newPd;
            }
        }

        /// <summary>
        /// Collects the System-type parameters that IsExtraSystemParameterDefinition selects, then
        /// removes them, so Values is not changed during enumeration.
        /// </summary>
        protected void RemoveExtraSystemParameterDefinition()
        {
            List<ParameterDefinition> removeList = new List<ParameterDefinition>();
            foreach (ParameterDefinition parameterDefinition in this.Values)
            {
                if (parameterDefinition.ParameterType == ParameterType.System
                    && IsExtraSystemParameterDefinition(parameterDefinition))
                {
                    removeList.Add(parameterDefinition);
                }
            }
            foreach(ParameterDefinition parameterDefinition in removeList)
            {
                this.Remove(parameterDefinition);
            }
            removeList.Clear();
        }

        /// <summary>
        /// True only for model 0 and exactly the eight indexes that AdjustSystemCodeParameter sets
        /// per model.
        /// </summary>
        protected bool IsExtraSystemParameterDefinition(ParameterDefinition parameterDefinition)
        {
            if (parameterDefinition.ModelIndex != 0)
            {
                return false;
            }
            switch (parameterDefinition.Index)
            {
                // Sampling interval
                case 1034021009:
                // Step start event 
                case 1031701002:
                // Overrun error 
                case 1031701004:
                // Output buffer overflow error 
                case 1031701005:
                // Number of dispersed transfers per MON-TH transfer cycle 
                case 1031620004:
                // Step start type
                case 1031701001:
                // Step start interval 
                case 1034701003:
                // MON-TH transfer interval
                case 1034701027:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the model's initial values when they are absent, and recomputes MDIndex for the
        /// whole model when this definition has none (-1). Callers then read the table by MDIndex.
        /// </summary>
        protected void PrepareInitValueTable(ParameterDefinition parameterDefinition)
        {
            int modelIndex = parameterDefinition.ModelIndex;
            if (!_InitValueTable.ContainsKey(modelIndex))
            {
                LoadDefaultValue(modelIndex);
            }

            if(parameterDefinition.MDIndex == -1)
            {
                RevalidateMDIndex(modelIndex);
            }
        }

        /// <summary>
        /// Nothing is loaded when the model has no system definition or its source type has no
        /// reader, so the table can still lack the model afterwards.
        /// </summary>
        protected void LoadDefaultValue(int modelIndex)
        {
            SystemDefinition systemDefinition = SysDM.GetSystemDefinition(modelIndex);
            if (systemDefinition == null)
            {
                return;
            }

            ModelSourceFile modelSourceFile = CreateFile(systemDefinition.ModelSourceType);
            if (modelSourceFile == null)
            {
                return;
            }
            modelSourceFile.LoadInitValue(systemDefinition);
            modelSourceFile.Dispose();
        }

        /// <summary>
        /// Returns null for other source types, for which LoadDefaultValue loads nothing.
        /// </summary>
        protected ModelSourceFile CreateFile(SourceType sourceType)
        {
            switch (sourceType)
            {
                case SourceType.HeaderFile:
                    return new HeaderFile(Owner);
                case SourceType.InfoFile:
                    return new InfoFile(Owner);
            }
            return null;
        }

        /// <summary>
        /// Recomputes MDIndex for this model's Block parameters. When all data types are supported,
        /// MDIndex equals Index.
        /// </summary>
        protected void RevalidateMDIndex(int modelIndex)
        {
            try
            {
                if (SysDM.GetSystemDefinition(modelIndex).SupportAllModelDataType)
                {
                    foreach (ParameterDefinition parameterDefinition in this.Values)
                    {
                        if (parameterDefinition.ModelIndex != modelIndex)
                        {
                            continue;
                        }

                        if (parameterDefinition.ParameterType != ParameterType.Block)
                        {
                            continue;
                        }
                        parameterDefinition.MDIndex = parameterDefinition.Index;
                    }
                    return; // ダブル Float は MD インデックスはシンボル No と同じ。アレイ対応
                }

                SortedList<int, ParameterDefinition> parameterList = new SortedList<int, ParameterDefinition>();
                foreach (ParameterDefinition parameterDefinition in this.Values)
                {
                    if (parameterDefinition.ModelIndex != modelIndex)
                    {
                        continue;
                    }

                    if (parameterDefinition.ParameterType != ParameterType.Block)
                    {
                        continue;
                    }
                    // Two Block parameters with the same Index make Add throw, and the catch then
                    // leaves all MDIndex values unchanged.
                    parameterList.Add(parameterDefinition.Index, parameterDefinition);
                }

                // Parameters are walked in Index order, and each gap in Index beyond the previous
                // array counts twice: Index 0 size 1 gets 0, Index 1 size 3 gets 1, and Index 6
                // gets 1 + 3 + 2*2 = 8.
                int prevMDIndex = 0;
                int prevIndex = 0;
                int prevArraySize = 0;
                int modelOffset = 0;
                foreach (ParameterDefinition parameterDefinition in parameterList.Values)
                {
                    modelOffset = ((parameterDefinition.Index - prevIndex) - prevArraySize);
                    parameterDefinition.MDIndex = (prevMDIndex + prevArraySize + (modelOffset * 2));
                    prevIndex = parameterDefinition.Index;
                    prevMDIndex = parameterDefinition.MDIndex;
                    prevArraySize = parameterDefinition.ArraySize;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Converts ArraySize entries starting at MDIndex from integer to real values using the
        /// fixed-point exponent, slope and bias, writes them back into initValue and returns the
        /// first. Any exception returns 0, and entries already converted stay converted.
        /// </summary>
        protected double ConvertFixedPointInitValue(ParameterDefinition parameterDefinition, IList<double> initValue)
        {
            try
            {
                FixedPointDefinition fpDefinition = FpDM.ItemOf(parameterDefinition.FixedPointIDInSource);
                int fixedExp = fpDefinition.FixedExp;
                double fracSlope = fpDefinition.FracSlope;
                double bias = fpDefinition.Bias;

                for (int i = 0; i < parameterDefinition.ArraySize; i++)
                {
                    int mdIndex = parameterDefinition.MDIndex + i;
                    double realValue = FixedPointConverter.Int2Real(initValue[mdIndex], fixedExp, fracSlope, bias);
                    initValue[mdIndex] = realValue;
                }
                return initValue[parameterDefinition.MDIndex];
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Returns a new ModelDefinition loaded from filePath, which the caller must dispose. A
        /// missing file reports an error and returns null; a load failure returns null without
        /// reporting one.
        /// </summary>
        protected ModelDefinition LoadSystemCodeParameter(string filePath)
        {
            if (!File.Exists(filePath))
            {
                Error.Detect(Properties.Resources.Error_NotFoundSystemCodeParameterFile, filePath);
                return null;
            }

            try
            {
                ModelDefinition systemCodeDefinition = new ModelDefinition(DMs.PrmDM);
                using (ModelDefFile file = new ModelDefFile())
                {
                    file.Load(filePath, systemCodeDefinition);
                }
                return systemCodeDefinition;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Expands this model's parameters whose IDInSource contains a bracket when the reference
        /// reports them as non-array with size 1: IsArray is cleared and element definitions are
        /// added. The list is snapshotted because AddArrayElement adds and removes definitions.
        /// </summary>
        protected void InsertArrayElement(Dictionary<string, ParameterDefinition> dictionary, SourceType sourceType, int modelIndex)
        {
            try
            {
                foreach (var parameterDefinition in this.Values.ToList<ParameterDefinition>())
                {
                    if (parameterDefinition.ModelIndex != modelIndex)
                    {
                        continue;
                    }

                    if (parameterDefinition.IsArrayInfoReadOnly)
                    {
                        continue;
                    }

                    if (!parameterDefinition.IDInSource.Contains("["))
                    {
                        continue;
                    }

                    bool isArray = false;
                    int arraySize = 0;
                    if (parameterDefinition.GetArrayInfo(dictionary, sourceType, ref isArray, ref arraySize))
                    {
                        if (!isArray && arraySize == 1)
                        {
                            parameterDefinition.IsArray = false;
                            AddArrayElement(parameterDefinition);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For systems that support all model data types, checks the data type and limits against
        /// the model data type and fixed-point definition. When a check returns false, the value
        /// left in its ref argument is written back.
        /// </summary>
        protected void UpdateDataTypeAndLimits(ParameterDefinition parameterDefinition)
        {
            try
            {
                if (!SysDM.GetSystemDefinition(parameterDefinition.ModelIndex).SupportAllModelDataType)
                {
                    return;
                }

                FixedPointDefinition fixedPointDefinition = FpDM.ItemOf(parameterDefinition.FixedPointIDInSource);

                DataType dataType = parameterDefinition.DataType;
                if (!CommonUtil.ValidateDataType(parameterDefinition.ModelDataType, ref dataType))
                {
                    parameterDefinition.DataType = dataType;
                }

                double upperLimit = parameterDefinition.UpperLimit;
                if (!CommonUtil.ValidateUpperLimit(parameterDefinition.ModelDataType, fixedPointDefinition, ref upperLimit))
                {
                    parameterDefinition.UpperLimit = upperLimit;
                }

                double lowerLimit = parameterDefinition.LowerLimit;
                if (!CommonUtil.ValidateLowerLimit(parameterDefinition.ModelDataType, fixedPointDefinition, ref lowerLimit))
                {
                    parameterDefinition.LowerLimit = lowerLimit;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns null when no definition has this index for the model, nor for model 0 when
        /// modelIndex is above 0.
        /// </summary>
        protected ParameterDefinition GetSystemCodeParameter(int modelIndex, int index)
        {
            // 同じインデックスのパラメータを抽出する
            List<ParameterDefinition> items = this.Values.ToList<ParameterDefinition>().FindAll(item => item.Index == index);
            
            // 指定モデルのパラメータを検索する
            ParameterDefinition val = items.Find(item => item.ModelIndex == modelIndex);
            
            // 見つからなければ共通 (modelIndex 0) のパラメータを使う
            if (val == null && modelIndex > 0)
            {
                val = items.Find(item => item.ModelIndex == 0);
            }
            return val;
        }

        #endregion
    }
}
