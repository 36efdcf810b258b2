using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TorveVia.ADXProject.ProjXfer {
    using TorveVia.calneNixCommon;

    /// <summary>
    /// This class provides the method to Load/Save ParameterDefinition information.
    /// All ParameterDefinition information is stored in this class.
    /// </summary>
    internal class ParameterDefManager : CommonDefManager<ParameterDefinition> {
        #region Definition constraint

        /// <summary>
        /// Default file name for SystemCode parameter
        /// </summary>
        private const string K_SYSTEMCODEPARAMETERDEFAULTFILE = "SystemCodeParameter.default";

        /// <summary>
        /// File ID for ParameterDefinitions
        /// </summary>
        private const string K_FILEID_PARAMETER = "Parameter";

        /// <summary>
        /// Parameter source (IO signal info file)
        /// </summary>
        private const string K_SOURCE_INFO = "info";

        /// <summary>
        /// Parameter source (IO signal info file) for relay provider
        /// </summary>
        private const string K_SOURCE_RELAYINFO = "relayinfo";

        /// <summary>
        /// Delimiter for names
        /// </summary>
        private const string K_NAME_DELIMITER = "_";

        /// <summary>
        /// Suffix for a dimension array
        /// </summary>
        private const string K_DIMENSIONARRAY_SUFFIX = "[0]";

        #endregion Definition constraint

        #region Member Variables

        /// <summary>
        /// true iff object is already disposed
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Table of the initial values
        /// </summary>
        private Dictionary<int, IList<double>> _InitValueTable = null;

        #endregion Member Variables

        #region Constructor/Destructor

        /// <summary>
        /// This Constructor for TMP\Projectxx\ProjectxxMsg.IOMap
        /// BlockDM is SystemDM's BlockDM
        /// </summary>
        /// <param name="owner">ModelDefinition instance as owner</param>
        /// <exception cref="ArgumentNullException">owner is null</exception> 
        /// <exception cref="ArgumentNullException">owner.SigDM is null</exception> 
        /// <exception cref="ArgumentException">Invalid owner</exception>
        private ParameterDefManager() : base(null) {
        }

        /// <summary>
        /// This Constructor for TMP\Projectxx\ModelName.IOSigInfo
        /// BlockDM is ModelDefinitio's BlockDM
        /// </summary>
        /// <param name="owner">ModelDefinition instance as owner</param>
        /// <exception cref="ArgumentNullException">owner is null</exception> 
        /// <exception cref="ArgumentNullException">owner.SigDM is null</exception> 
        /// <exception cref="ArgumentException">Invalid owner</exception>
        public ParameterDefManager(ModelDefinition owner) : base(owner) {
            // One initial-value list per model index; AddParameterDefinition reads it by index, so
            // it must be filled before that call.
            _InitValueTable = new Dictionary<int, IList<double>>();
            Namer = new UniqueNamer();
        }

        /// <summary>
        /// Release all resources used by this object.
        /// </summary>
        /// <param name="disposing">true iff this was called by Dispose()</param>
        protected override void Dispose(bool disposing) {
            // Base disposal runs first, so the base manager is already torn down before the table
            // is released.
            base.Dispose(disposing);
            if (!this.disposedValue) {
                if (disposing) {
                    if (_InitValueTable != null) {
                        // The table is cleared and dropped only on an explicit Dispose; the
                        // finalizer path leaves it alone.
                        _InitValueTable.Clear();
                        _InitValueTable = null;
                    }
                }
                this.disposedValue = true;
            }
        }

        #endregion Constructor/Destructor

        #region Properties

        /// <summary>
        /// Table of the initial values
        /// </summary>
        public Dictionary<int, IList<double>> InitValueTable {
            get { return _InitValueTable; }
            set { _InitValueTable = value; }
        }

        /// <summary>
        /// File ID for this Manager.
        /// </summary>
        protected override string FileID => K_FILEID_PARAMETER;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Removes a specified ModelDefinition.
        /// </summary>
        /// <param name="modelIndex">Model index</param>
        /// <exception cref="ArgumentOutOfRangeException">modelIndex is out of range.</exception>
        /// <exception cref="InvalidOperationException">Owner is not found.</exception>
        public override void Remove(int modelIndex) {
            base.Remove(modelIndex);
            // The initial-value list of the removed model is dropped too, so no stale values
            // remain under that index.
            _InitValueTable.Remove(modelIndex);
        }

        /// <summary>
        /// Clears all ModelDefinitions.
        /// </summary>
        public override void Clear() {
            base.Clear();
            _InitValueTable.Clear();
        }

        /// <summary>
        /// Add ParameterDefinition from IOSigInfoFile
        /// </summary>
        /// <param name="systemDefinition">SystemDefinition</param>
        /// <param name="iOSigInfo">IOSigInfo instance</param>
        /// <param name="nodeName">Name of model as ADX one</param>
        public void AddParameterDefinition(SystemDefinition systemDefinition, IOSigInfo iOSigInfo, string nodeName = "") {
            int modelIndex = systemDefinition.ModelIndex;
            // The indexer throws KeyNotFoundException when no list was loaded for this model, so
            // the caller must prepare it first.
            IList<double> initValue = _InitValueTable[modelIndex];
            bool enabled = DefaultSetting.ParameterEnabled;

            foreach (var paramInfo in iOSigInfo.ParameterInfo) {
                // Only the first logical IO row of each parameter is used to locate its block and
                // element.
                IOSigInfo.LogicalIOInfoRow logicalIOInfoRow = IOSigInfoFileAccessorUtil.GetLogicalIOInfoRow(paramInfo, 0);
                string idInSource = string.Empty;
                ParameterDefinition redefined = null;
                int elementIndex = 0;

                // Ignore illegal parameters
                if (logicalIOInfoRow == null || string.IsNullOrEmpty(logicalIOInfoRow.BlockPath)) {
                    continue;
                }

                // Search same ParameterDefinition in definition of block parameter in case that HEADERFILE
                string blockID = GetBlockIDInSource(modelIndex, logicalIOInfoRow);
                // A parameter whose block has no ID in the source cannot be matched to a
                // definition, so it is skipped.
                if (string.IsNullOrEmpty(blockID)) {
                    continue;
                }

                // Source IDs take the form block ID, underscore, parameter name, for example
                // "blk_gain".
                string prmIDInSource = blockID + K_NAME_DELIMITER + paramInfo.Name;
                // A width of 1 means a scalar, which is looked up by its plain ID with no
                // subscript.
                if (logicalIOInfoRow.DataWidth == 1) {
                    idInSource = prmIDInSource;
                    redefined = ItemOf(idInSource);
                }
                else {
                    // Search indexed parameter or array parameter matched by size
                    if (logicalIOInfoRow.ElementIndex > 0) {
                        // A zero or negative element index falls back to 0, so an element row
                        // without an index maps to "[0]".
                        elementIndex = logicalIOInfoRow.ElementIndex;
                    }
                    // For example a gain at element 3 becomes "blk_gain[3]"; element 0 is not
                    // looked up by this ID and falls through to the checks below.
                    idInSource = string.Format("{0}[{1}]", prmIDInSource, elementIndex);
                    if (elementIndex > 0) {
                        redefined = ItemOf(idInSource);
                    }

                    if (redefined == null) {
                        // Set OFFSET suffix to search for a two-dimension array
                        redefined = ItemOf(prmIDInSource + K_DIMENSIONARRAY_SUFFIX);
                    }

                    if (redefined == null) {
                        redefined = ItemOf(prmIDInSource);
                    }
                }

                // Parameters with no matching definition in the source are not added.
                if (redefined == null) {
                    continue;
                }

                // Create ParameterDefinition
                ParameterDefinition parameterDefinition = CreateDefinition();

                if (parameterDefinition.Load(paramInfo, logicalIOInfoRow, idInSource, redefined, modelIndex, nodeName)) {
                    // A key that already exists keeps the earlier definition; the new one is
                    // disposed instead of added.
                    if (!ContainsKey(parameterDefinition.Key)) {
                        parameterDefinition.Enabled = enabled;
                        // Set default value
                        try {
                            if (redefined != null) {
                                if (elementIndex > 0 && redefined.IsArray) {
                                    // Elements after the first take their start value from the
                                    // table at the array's MDIndex plus the element offset. For
                                    // MDIndex 10 and element 3 that is initValue[13].
                                    parameterDefinition.DefaultValue = initValue[redefined.MDIndex + elementIndex];
                                }
                                else {
                                    parameterDefinition.DefaultValue = redefined.DefaultValue;
                                }
                            }
                            else {
                                parameterDefinition.DefaultValue = 0.0;
                            }
                        }
                        catch (Exception) {
                            //do nothing
                        }
                        Add(parameterDefinition);
                    }
                    else {
                        parameterDefinition.Dispose();
                    }
                }
                else {
                    parameterDefinition.Dispose();
                }
            }

            // Names are rebuilt once after all additions, so each new definition gets a unique
            // name.
            InitName(modelIndex);
        }

        /// <summary>
        /// Sets the initial values to the DefaultValue properties of ParameterDefinition instances
        /// </summary>
        /// <param name="modelIndex">Index of model</param>
        public void UpdateDefaultValue(int modelIndex) {
            if (!_InitValueTable.ContainsKey(modelIndex)) {
                return;
            }
            IList<double> initValue = _InitValueTable[modelIndex];
            // An empty list means no start values were loaded, so existing defaults are kept.
            if (initValue.Count < 1) {
                return;
            }
            foreach (ParameterDefinition parameterDefinition in Values) {
                if (parameterDefinition.ModelIndex != modelIndex
                        || parameterDefinition.ParameterType != ParameterType.Model) {
                    continue;
                }
                if (parameterDefinition.ModelDataType == ModelDataType.FixedPoint) {
                    // Fixed-point values are stored as raw integers and are turned into real
                    // values first; this also rewrites the shared list in place.
                    parameterDefinition.DefaultValue = ConvertFixedPointInitValue(parameterDefinition, initValue);
                }
                else {
                    parameterDefinition.DefaultValue = initValue[parameterDefinition.MDIndex];
                }
            }
        }

        /// <summary>
        /// Update ArrayIndex property
        /// </summary>
        public void UpdateArrayIndex() {
            // Numbers Model parameters 1..ArraySize across each array run, in enumeration order; a
            // scalar gets 1. For array sizes 3,1 the result is 1,2,3,1.
            bool findArray = false;
            int arrayIndex = 0;
            int arraySize = 0;
            foreach (ParameterDefinition parameterDefinition in Values) {
                if (parameterDefinition.ParameterType != ParameterType.Model) {
                    continue;
                }
                if (parameterDefinition.ArrayIndex != -1) {
                    // The first Model parameter that already has an index stops the whole pass, so
                    // numbering runs only while indexes are still unset (-1).
                    return;
                }
                if (findArray) {
                    arrayIndex++;
                    if (arrayIndex == arraySize) {
                        findArray = false;
                        arraySize = 0;
                    }
                }
                else {
                    arrayIndex = 1;
                    if (parameterDefinition.ArraySize > 1) {
                        findArray = true;
                        arraySize = parameterDefinition.ArraySize;
                    }
                }
                parameterDefinition.ArrayIndex = arrayIndex;
            }
        }

        /// <summary>
        /// Add Systen code parameter
        /// </summary>
        /// <param name="modelIndex">modelindex</param>
        /// <returns>Result</returns>
        public bool AddSystemCodeParameter(int modelIndex) {
            // The reference parameters come from a default file in the executable directory; if it
            // is missing or fails to load, the method returns false.
            string file = Path.Combine(Configuration.ExecuteDir, K_SYSTEMCODEPARAMETERDEFAULTFILE);
            ModelDefinition referenceModel = LoadSystemCodeParameter(file);
            if (referenceModel == null) {
                return false;
            }

            foreach (ParameterDefinition parameterDefinition in referenceModel.PrmDM.Values) {
                // The reference definition is moved to the target model before copying, so the
                // copy carries the new model index.
                parameterDefinition.ChangeModelIndex(modelIndex);
                ParameterDefinition copiedPrmDef = new ParameterDefinition(this);
                copiedPrmDef.CopyFrom(parameterDefinition);
                Add(copiedPrmDef);
            }
            referenceModel.Dispose();
            return true;
        }

        /// <summary>
        /// Applies reference ParameterDefinitions.
        /// </summary>
        /// <param name="referencePrmDs">Reference ParameterDefinition object</param>
        /// <param name="referenceSysDM">Reference SystemDefManager object</param>
        /// <param name="ignoreDefaultValue">Flag indicating whether default value is ignored</param>
        /// <param name="adoptSpecifiedValue">Flag indicating whether specified value is adopted</param>
        /// <param name="modelIndex">Model index</param>
        /// <param name="notCopiedPrmDs">Parameters in referencePrmDs that added a parameter of this Manager but is not copied the value between them.</param> 
        /// <param name="notUsedRefPrmDs">Parameters in referencePrmDs that does not use a parameter of this Manager.</param> 
        public void ApplyParameterDefinition(Dictionary<string, ParameterDefinition> referencePrmDs,
                                                SystemDefManager referenceSysDM,
                                                bool ignoreDefaultValue,
                                                bool adoptSpecifiedValue,
                                                int modelIndex,
                                                List<ParameterDefinition> notCopiedPrmDs,
                                                List<ParameterDefinition> notUsedRefPrmDs) {
            // Names of this model are released first so that applying the reference can reassign
            // them without clashing.
            foreach (ParameterDefinition parameterDefinition in Values) {
                if (parameterDefinition.ModelIndex != modelIndex) {
                    continue;
                }
                Namer.Remove(parameterDefinition);
            }

            SourceType refSourceType = referenceSysDM.GetSystemDefinition(modelIndex).ModelSourceType;
            // Array elements are expanded before Apply, so each element can find its own reference
            // entry.
            InsertArrayElement(referencePrmDs, refSourceType, modelIndex);

            foreach (ParameterDefinition parameterDefinition in Values) {
                if (parameterDefinition.ModelIndex != modelIndex) {
                    continue;
                }
                parameterDefinition.Apply(referencePrmDs, refSourceType, ignoreDefaultValue, adoptSpecifiedValue);
                UpdateDataTypeAndLimits(parameterDefinition);
                if (notCopiedPrmDs != null) {
                    // Only Model parameters that are not relay-sourced and that got no copied
                    // value are reported.
                    if (parameterDefinition.IsAlreadyCopied || parameterDefinition.ParameterType != ParameterType.Model) {
                        continue;
                    }
                    if (parameterDefinition.Source != K_SOURCE_RELAYINFO) {
                        notCopiedPrmDs.Add(parameterDefinition);
                    }
                }
            }

            if (notUsedRefPrmDs != null) {
                foreach (ParameterDefinition parameterDefinition in referencePrmDs.Values) {
                    // Reference parameters that were never consumed are reported; for an array
                    // only the first element counts, so it is listed once.
                    if (parameterDefinition.IsAlreadyCopied || !parameterDefinition.Enabled || parameterDefinition.ParameterType != ParameterType.Model) {
                        continue;
                    }
                    if (parameterDefinition.IsArray) {
                        // Only array[0] is evaluated.
                        if (parameterDefinition.ArrayIndex > 1) {
                            continue;
                        }
                    }
                    if (parameterDefinition.Source != K_SOURCE_RELAYINFO) {
                        notUsedRefPrmDs.Add(parameterDefinition);
                    }
                }
            }

            // Name must be reinitialized
            InitName(modelIndex);
        }

        /// <summary>
        /// Adjusts the array size property
        /// </summary>
        /// <param name="parameterDefinition">ParameterDefinition to be adjusted</param>
        public void AdjustArrayPropertyChanged(ParameterDefinition parameterDefinition) {
            try {
                SystemDefinition systemDefinition = SysDM.GetSystemDefinition(parameterDefinition.ModelIndex);
                if (systemDefinition == null) {
                    return;
                }

                Version ver = systemDefinition.RTWFileVersion;
                // An empty element set throws here, and the catch below swallows it, leaving the
                // elements unchanged.
                SortedDictionary<int, ParameterDefinition> arrayElements = GetArrayElements(parameterDefinition);
                if (arrayElements.Count < 1) {
                    throw new InvalidOperationException("Element is not found.");
                }

                foreach (ParameterDefinition element in arrayElements.Values) {
                    // All elements are resized before any is renamed, so names are computed from
                    // the final row and column sizes.
                    element.AdjustArrayPropertyChanged(parameterDefinition.RowSize, parameterDefinition.ColumnSize, ver);
                }

                foreach (ParameterDefinition element in arrayElements.Values) {
                    element.InitName(false);
                }
            }
            catch (Exception) {
                //do nothing
            }
        }

        /// <summary>
        /// Integrates IntervalParameter
        /// </summary>
        public void IntegrateIntervalParameter() {
            Dictionary<int, ParameterDefinition> stepSizeInterval = new Dictionary<int, ParameterDefinition>();
            Dictionary<int, ParameterDefinition> offsetInterval = new Dictionary<int, ParameterDefinition>();
            Dictionary<int, ParameterDefinition> stepStartEvent = new Dictionary<int, ParameterDefinition>();
            foreach (ParameterDefinition parameterDefinition in Values) {
                switch (parameterDefinition.Index) {
                    case 1034021009: //Step size (Interval)
                        // Dictionary.Add throws if a model has two parameters with the same code.
                        stepSizeInterval.Add(parameterDefinition.ModelIndex, parameterDefinition);
                        break;

                    case 1034701003: //Offset (Interval)
                        offsetInterval.Add(parameterDefinition.ModelIndex, parameterDefinition);
                        break;

                    case 1031701001: //Step start event
                        stepStartEvent.Add(parameterDefinition.ModelIndex, parameterDefinition);
                        break;
                }
            }

            if (offsetInterval.Count > 0) {
                foreach (ParameterDefinition parameterDefinition in offsetInterval.Values) {
                    // With a timer step start the offset value is folded into the step size before
                    // the offset parameter is removed. Each model needs a step start event and a
                    // step size entry; a missing one throws KeyNotFoundException.
                    if (CommonUtil.GetStepStartEventType(stepStartEvent[parameterDefinition.ModelIndex].DefaultValue) == StepStartEventType.Timer) {
                        stepSizeInterval[parameterDefinition.ModelIndex].DefaultValue = parameterDefinition.DefaultValue;
                    }
                    Remove(parameterDefinition);
                }
            }
            stepSizeInterval.Clear();
            offsetInterval.Clear();
            stepStartEvent.Clear();
        }

        /// <summary>
        /// Disintegrates IntervalParameter
        /// </summary>
        public void DisintegrateIntervalParameter() {
            string file = Path.Combine(Configuration.ExecuteDir, K_SYSTEMCODEPARAMETERDEFAULTFILE);
            ModelDefinition referenceModel = LoadSystemCodeParameter(file);
            ParameterDefinition referenceOffsetParamDef = null;

            // Nothing is done if the default file could not be loaded.
            if (referenceModel == null) {
                return;
            }
            foreach (ParameterDefinition parameterDefinition in referenceModel.PrmDM.Values) {
                if (parameterDefinition.Index == 1034701003) //Offset (Interval)
                {
                    referenceOffsetParamDef = parameterDefinition;
                    break;
                }
            }

            // A snapshot is taken because Insert changes the collection while it is walked.
            foreach (ParameterDefinition parameterDefinition in Values.ToList()) {
                if (parameterDefinition.Index == 1034021009) //Step size (Interval)
                {
                    // The one reference offset definition is moved to each model in turn; copying
                    // right away keeps each copy's index correct.
                    referenceOffsetParamDef.ChangeModelIndex(parameterDefinition.ModelIndex);
                    ParameterDefinition copiedPrmDef = new ParameterDefinition(this);
                    copiedPrmDef.CopyFrom(referenceOffsetParamDef);
                    // The split offset starts from the current step size value, the reverse of
                    // IntegrateIntervalParameter.
                    copiedPrmDef.DefaultValue = parameterDefinition.DefaultValue;
                    Insert(copiedPrmDef, parameterDefinition, false);
                }
            }
            referenceModel.Dispose();
        }

        /// <summary>
        /// Creates a new ParameterDefinition instance.
        /// </summary>
        /// <returns>A newly created ParameterDefinition instance.</returns>
        protected override ParameterDefinition CreateDefinition() {
            return new ParameterDefinition(this);
        }

        /// <summary>
        /// Copy ModelDefManager to this Manager from an old instance
        /// </summary>
        /// <param name="manager">an old Manager instance to be copied.</param>
        /// <param name="preprocess">flag indicating an instantiation to be copied, which is after method or before one.</param>
        protected override void CopyFrom(DefinitionManager<ParameterDefinition> manager, bool preprocess) {
            if (!preprocess) {
                ParameterDefManager prmDM = manager as ParameterDefManager;
                // Only the post-copy pass copies the table, as a shallow copy: the value lists
                // stay shared with the old manager.
                this.InitValueTable = new Dictionary<int, IList<double>>(prmDM.InitValueTable);
            }
        }

        /// <summary>
        /// Removes the ParameterDefinitions of the model from this Manager temporarily
        /// </summary>
        /// <param name="modelIndex">Index of model</param>
        protected void RemoveModelParameter(int modelIndex) {
            try {
                // Targets are collected first because removing while enumerating Values would
                // break the enumeration.
                List<ParameterDefinition> removed = new List<ParameterDefinition>();
                foreach (ParameterDefinition parameterDefinition in Values) {
                    if (parameterDefinition.ModelIndex != modelIndex || parameterDefinition.ParameterType != ParameterType.Model) {
                        continue;
                    }
                    removed.Add(parameterDefinition);
                }
                foreach (ParameterDefinition parameterDefinition in removed) {
                    Remove(parameterDefinition);
                }
                removed.Clear();
            }
            catch (Exception) {
                //do nothing
            }
        }

        /// <summary>
        /// Adds ParameterDefinitions as array elements of the specified ParameterDefinition.
        /// </summary>
        /// <param name="parameterDefinition">ParameterDefinition instance</param>
        protected override void AddArrayElement(ParameterDefinition parameterDefinition) {
            AddArrayElement(parameterDefinition, true);
        }

        /// <summary>
        /// Adds ParameterDefinitions as array elements of the specified ParameterDefinition.
        /// </summary>
        /// <param name="parameterDefinition">ParameterDefinition instance</param>
        /// <param name="setDefaultValue">true if SetDefaultValue(true) is called, false otherwise</param>
        protected void AddArrayElement(ParameterDefinition parameterDefinition, bool setDefaultValue = true) {
            // Scalars and one-element arrays get no extra elements; the definition itself is
            // element 1.
            if (parameterDefinition.ArraySize < 2) {
                return;
            }
            
            IList<double> initValueTable = null;
            if (setDefaultValue) {
                PrepareInitValueTable(parameterDefinition);
                // The table is loaded on demand here; if LoadDefaultValue could not fill it, no
                // default values are set.
                _InitValueTable.TryGetValue(parameterDefinition.ModelIndex, out initValueTable);
            }

            int index = parameterDefinition.Index;
            int mdIndex = parameterDefinition.MDIndex;
            ParameterDefinition position = parameterDefinition;

            // Get SystemDefinition
            SystemDefinition systemDefinition = SysDM.GetSystemDefinition(parameterDefinition.ModelIndex);
            if (systemDefinition == null) {
                return;
            }
            Version rtwFileVersion = systemDefinition.RTWFileVersion;

            // Elements 2..ArraySize get consecutive Index and MDIndex values after the head. Head
            // Index 100 with size 3 gives 101 and 102.
            for (int i = 2; i <= parameterDefinition.ArraySize; i++) {
                index++; //Increment index 
                mdIndex++; //Increment mdIndex 
                ParameterDefinition arrayPrmDef = CreateDefinition();
                arrayPrmDef.LoadArrayInfo(parameterDefinition, i, index, rtwFileVersion, mdIndex);

                // Set DefaultValue 
                if (initValueTable != null) {
                    // Reads past the end of the list throw, and this method does not catch that.
                    arrayPrmDef.DefaultValue = initValueTable[mdIndex];
                }

                // Remove defintion if exists.
                // Ex. Multi dimension array is changed to one dimension array by RTW change, and Index is also changed.
                ParameterDefinition existArrayPrm = ItemOf(arrayPrmDef.Key);
                // An existing definition with the same key is replaced, so there are no duplicates
                // when the layout changes.
                if (existArrayPrm != null) {
                    Remove(existArrayPrm);
                }

                // Add definition
                AddNext(arrayPrmDef, position);
                // Each element is placed after the previous one, which keeps the array in element
                // order.
                position = arrayPrmDef;
            }
        }

        /// <summary>
        /// Removes the definitions of a system-based parameter.
        /// </summary>
        protected void RemoveExtraSystemParameterDefinition() {
            List<ParameterDefinition> removed = new List<ParameterDefinition>();
            foreach (ParameterDefinition parameterDefinition in Values) {
                if (parameterDefinition.ParameterType != ParameterType.System) {
                    continue;
                }
                if (!IsExtraSystemParameterDefinition(parameterDefinition)) {
                    continue;
                }
                removed.Add(parameterDefinition);
            }
            foreach (ParameterDefinition parameterDefinition in removed) {
                Remove(parameterDefinition);
            }
            removed.Clear();
        }

        /// <summary>
        /// Verifies the ParameterDefinition instance is an extra system based parameter
        /// </summary>
        /// <param name="parameterDefinition">ParameterDefinition object.</param>
        /// <returns>true iff the ParameterDefinition instance is an extra system based parameter.</returns>
        protected bool IsExtraSystemParameterDefinition(ParameterDefinition parameterDefinition) {
            // Only model 0's copies of these codes count as extra; the same codes in other models
            // are kept.
            if (parameterDefinition.ModelIndex != 0) {
                return false;
            }
            int index = parameterDefinition.Index;

            if (index == 1034021009) //Step size (Interval) (Always delete.)
            {
                return true;
            }
            else if (index == 1031701002) //Final time
            {
                return true;
            }
            else if (index == 1031701004) //Total time
            {
                return true;
            }
            else if (index == 1031701005) //Remaining time
            {
                return true;
            }
            else if (index == 1031620004) //Number of sampling (Fixed interval only)
            {
                return true;
            }
            else if (index == 1031701001) //Step Start Event 
            {
                return true;
            }
            else if (index == 1034701003) //Offset (Interval only)
            {
                return true;
            }
            else if (index == 1034701027) //Scan pattern (SW input only)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prepares the initial value table.
        /// </summary>
        /// <param name="parameterDefinition">ParameterDefinition object.</param>
        protected void PrepareInitValueTable(ParameterDefinition parameterDefinition) {
            int modelIndex = parameterDefinition.ModelIndex;
            // Prepare initial value table
            if (!_InitValueTable.ContainsKey(modelIndex)) {
                // A missing table entry is loaded from the model source only once; later calls
                // reuse it.
                LoadDefaultValue(modelIndex);
            }
            // In case ModelDefinition without RTW
            if (parameterDefinition.MDIndex == -1) {
                // An MDIndex of -1 means no initial-value position was assigned, so positions are
                // derived from Index.
                RevalidateMDIndex(modelIndex);
            }
        }

        /// <summary>
        /// Loads the system model default value
        /// </summary>
        /// <param name="modelIndex">SystemDefinition will be loaded.</param>
        protected void LoadDefaultValue(int modelIndex) {
            SystemDefinition systemDefinition = SysDM.GetSystemDefinition(modelIndex);
            if (systemDefinition == null) {
                return;
            }

            // Create Model Source File Object and Load Source
            ModelSourceFile sourceFile = CreateFile(systemDefinition.ModelSourceType);
            // A RTWReport source gives a null file, and nothing is loaded.
            if (sourceFile == null) {
                return;
            }
            sourceFile.LoadInitValue(systemDefinition);
            sourceFile.Dispose();
        }

        /// <summary>
        /// Creates a new ModelSourceFile object according to source type.
        /// </summary>
        /// <param name="sourceType">SourceType</param>
        /// <returns>A newly created ModelSourceFile object.</returns>
        protected ModelSourceFile CreateFile(SourceType sourceType) {
            switch (sourceType) {
                case SourceType.HeaderFile:
                    return new HeaderFile(Owner);

                case SourceType.RTWReport:
                    return null; // unsupported.
            }
            return null;
        }

        /// <summary>
        /// Revalidates MDIndex property in case ModelDefinition without RTW
        /// </summary>
        /// <param name="modelIndex">Index of model</param>
        protected void RevalidateMDIndex(int modelIndex) {
            try {
                // When all data types are supported, the MDIndex is the Index itself.
                if (SysDM.GetSystemDefinition(modelIndex).SupportAllModelDataType) {
                    foreach (ParameterDefinition parameterDefinition in Values) {
                        if (parameterDefinition.ModelIndex != modelIndex || parameterDefinition.ParameterType != ParameterType.Model) {
                            continue;
                        }
                        parameterDefinition.MDIndex = parameterDefinition.Index;
                    }
                }
                else {
                    SortedList<int, ParameterDefinition> ascendingOrder = new SortedList<int, ParameterDefinition>();
                    foreach (ParameterDefinition parameterDefinition in Values) {
                        if (parameterDefinition.ModelIndex != modelIndex || parameterDefinition.ParameterType != ParameterType.Model) {
                            continue;
                        }
                        // SortedList.Add throws on a duplicate Index; the catch then leaves later
                        // parameters unassigned.
                        ascendingOrder.Add(parameterDefinition.Index, parameterDefinition); //Sort
                    }

                    int lastInitIndex = 0;
                    int lastIndexInModel = 0;
                    int lastArraySize = 0;
                    int arrayOffset;
                    foreach (ParameterDefinition parameterDefinition in ascendingOrder.Values) {
                        // Index and MDIndex are equal when type is string
                        arrayOffset = parameterDefinition.Index - lastIndexInModel - lastArraySize;
                        parameterDefinition.MDIndex = lastInitIndex + lastArraySize + arrayOffset * 2; //Compensate the offset value of the uint16_T array
                        lastIndexInModel = parameterDefinition.Index;
                        lastInitIndex = parameterDefinition.MDIndex;
                        //Set ArraySize for next check
                        lastArraySize = parameterDefinition.ArraySize;
                    }
                }
            }
            catch (Exception) {
                //do nothing
            }
        }

        /// <summary>
        /// Converts initial value to real value in case of fixed point
        /// </summary>
        /// <param name="parameterDefinition">ParameterDefinition to be converted.</param>
        /// <param name="initValue">The initial value list.</param>
        /// <returns>The converted initial value.</returns>
        protected double ConvertFixedPointInitValue(ParameterDefinition parameterDefinition, IList<double> initValue) {
            try {
                FixedPointDefinition fixedPointDefinition = FpDM.ItemOf(parameterDefinition.FixedPointIDInSource);
                int fixedExp = fixedPointDefinition.FixedExp;
                double fracSlope = fixedPointDefinition.FracSlope;
                double bias = fixedPointDefinition.Bias;

                for (int i = 0; i < parameterDefinition.ArraySize; i++) {
                    int mdIndex = parameterDefinition.MDIndex + i;
                    // The list is converted in place for all elements, so calling this twice on
                    // the same list converts it twice.
                    double intValue = FixedPointConverter.Int2Real(initValue[mdIndex], fixedExp, fracSlope, bias);
                    initValue[mdIndex] = intValue;
                }
                // The head element's value is returned; the other elements are read later from the
                // converted list.
                return initValue[parameterDefinition.MDIndex];
            }
            catch (Exception) {
            }
            // A missing fixed-point definition or an index past the end gives 0.0.
            return 0.0;
        }

        /// <summary>
        /// Loads system code parameter
        /// </summary>
        /// <param name="filePath">File name</param>
        /// <returns>A ModelDefinition object that has the system code parameter. If Failed then null.</returns>
        protected ModelDefinition LoadSystemCodeParameter(string filePath) {
            if (!File.Exists(filePath)) {
                return null;
            }

            try {
                // The temporary model is built against this project's parameter manager. The
                // caller owns it and must dispose it.
                ModelDefinition referenceModel = new ModelDefinition(DMs.PrmDM);
                using (ModelDefFile modelDefFile = new ModelDefFile()) {
                    modelDefFile.Load(filePath, referenceModel);
                }
                return referenceModel;
            }
            catch (Exception) {
                //do nothing
            }
            return null;
        }

        /// <summary>
        /// Inserts scalar ParameterDefinitions for array.
        /// Ver2.5 has an ArraySize property for array, but previous version files(~Ver2.4) do not has it,
        /// so this method inserts scalar ParameterDefinitions.
        /// </summary>
        /// <param name="dictionary">dictionary of names in source</param>
        /// <param name="sourceType">SourceType</param>
        /// <param name="modelIndex">Index of model</param>
        protected void InsertArrayElement(Dictionary<string, ParameterDefinition> dictionary, SourceType sourceType, int modelIndex) {
            try {
                foreach (ParameterDefinition parameterDefinition in Values.ToList()) {
                    if (parameterDefinition.ModelIndex != modelIndex) {
                        continue;
                    }
                    if (parameterDefinition.IsArrayInfoReadOnly) {
                        continue;
                    }
                    // Only IDs with a subscript can be old-format array elements that need
                    // expanding into scalars.
                    if (parameterDefinition.IDInSource.Contains("[")) {
                        bool hasArrayInfo = false;
                        int arraySize = 0;
                        if (parameterDefinition.GetArrayInfo(dictionary, sourceType, ref hasArrayInfo, ref arraySize)) {
                            if (!hasArrayInfo && arraySize == 1) {
                                // Change structure's member array(not scalar, Ex:"#Unit$param[1][2]") to scalar
                                parameterDefinition.IsArray = false;
                                AddArrayElement(parameterDefinition, true);
                            }
                        }
                    }
                }
            }
            catch (Exception) {
                //do nothing
            }
        }

        /// <summary>
        /// Updates the data type and limits.
        /// </summary>
        /// <param name="parameterDefinition">ParameterDefinition object to be updated.</param>
        protected void UpdateDataTypeAndLimits(ParameterDefinition parameterDefinition) {
            try {
                // Ignore unless all model data types are supported
                if (!SysDM.GetSystemDefinition(parameterDefinition.ModelIndex).SupportAllModelDataType) {
                    return;
                }

                //Ensures a data type with MATLAB version
                FixedPointDefinition fixedPointDefinition = FpDM.ItemOf(parameterDefinition.FixedPointIDInSource);
                DataType dataType = parameterDefinition.DataType;
                // Each validator returns false when it has corrected the value through the ref
                // argument; only then is the fix written back.
                if (!CommonUtil.ValidateDataType(parameterDefinition.ModelDataType, ref dataType)) {
                    parameterDefinition.DataType = dataType;
                }

                //Ensures an upper limit range with MATLAB version
                double upperLimit = parameterDefinition.UpperLimit;
                if (!CommonUtil.ValidateUpperLimit(parameterDefinition.ModelDataType, fixedPointDefinition, ref upperLimit)) {
                    parameterDefinition.UpperLimit = upperLimit;
                }

                //Ensures a lower limit range with MATLAB version
                double lowerLimit = parameterDefinition.LowerLimit;
                if (!CommonUtil.ValidateLowerLimit(parameterDefinition.ModelDataType, fixedPointDefinition, ref lowerLimit)) {
                    parameterDefinition.LowerLimit = lowerLimit;
                }
            }
            catch (Exception) {
                //do nothing
            }
        }

        /// <summary>
        /// Gets system code definition 
        /// </summary>
        /// <param name="modelIndex">Model index of parameter</param>
        /// <param name="index">Unique cording</param>
        /// <returns>Parameter definition</returns>
        protected ParameterDefinition GetSystemCodeParameter(int modelIndex, int index) {
            // A parameter of the given model comes first; for a model above 0, model 0's shared
            // entry is the fallback.
            List<ParameterDefinition> paramList = Values.ToList().FindAll(item => item.Index == index);
            ParameterDefinition parameter = paramList.Find(item => item.ModelIndex == modelIndex);
            if (parameter == null && modelIndex > 0) {
                parameter = paramList.Find(item => item.ModelIndex == 0);
            }
            return parameter;
        }

        #endregion Methods
    }
}
